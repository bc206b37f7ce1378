// Stand-in for DockPanelSuite's VS2005 theme (package DockPanelSuite.ThemeVS2005, which is not
// served here). It sets every factory that a DockPanel needs and draws plain tabs and captions;
// it is not the published theme. Under Mono it also makes the panel follow focus (see Strip).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;

namespace WeifenLuo.WinFormsUI.Docking
{
    /// <summary>
    /// A plain theme: flat tabs, a caption bar on tool window panes, square dock indicators.
    /// </summary>
    public class VS2005Theme : ThemeBase
    {
        public VS2005Theme()
        {
            this.Measures.SplitterSize = 4;
            this.Extender.AutoHideStripFactory = new Factory();
            this.Extender.AutoHideWindowFactory = new Factory();
            this.Extender.WindowSplitterControlFactory = new Factory();
            this.Extender.DockPaneSplitterControlFactory = new Factory();
            this.Extender.DockWindowFactory = new Factory();
            this.Extender.DockPaneCaptionFactory = new Factory();
            this.Extender.DockPaneStripFactory = new Factory();
            this.Extender.DockIndicatorFactory = new Factory();
            this.Extender.DockOutlineFactory = new Factory();
            this.Extender.PaneIndicatorFactory = new Factory();
            this.Extender.PanelIndicatorFactory = new Factory();
        }

        private class Factory : DockPanelExtender.IAutoHideStripFactory, DockPanelExtender.IAutoHideWindowFactory,
            DockPanelExtender.IWindowSplitterControlFactory, DockPanelExtender.IDockPaneSplitterControlFactory,
            DockPanelExtender.IDockWindowFactory, DockPanelExtender.IDockPaneCaptionFactory,
            DockPanelExtender.IDockPaneStripFactory, DockPanelExtender.IDockIndicatorFactory,
            DockPanelExtender.IDockOutlineFactory, DockPanelExtender.IPaneIndicatorFactory,
            DockPanelExtender.IPanelIndicatorFactory
        {
            public AutoHideStripBase CreateAutoHideStrip(DockPanel panel)
            {
                return new AutoHideStrip(panel);
            }

            public DockPanel.AutoHideWindowControl CreateAutoHideWindow(DockPanel panel)
            {
                return new DockPanel.AutoHideWindowControl(panel);
            }

            public SplitterBase CreateSplitterControl(ISplitterHost host)
            {
                return new SplitterBase();
            }

            public DockPane.SplitterControlBase CreateSplitterControl(DockPane pane)
            {
                return new DockPane.SplitterControlBase(pane);
            }

            public DockWindow CreateDockWindow(DockPanel dockPanel, DockState dockState)
            {
                return new PlainDockWindow(dockPanel, dockState);
            }

            public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane)
            {
                return new Caption(pane);
            }

            public DockPaneStripBase CreateDockPaneStrip(DockPane pane)
            {
                return new Strip(pane);
            }

            public DockPanel.DockDragHandler.DockIndicator CreateDockIndicator(DockPanel.DockDragHandler dockDragHandler)
            {
                return new DockPanel.DockDragHandler.DockIndicator(dockDragHandler);
            }

            public DockOutlineBase CreateDockOutline()
            {
                return new Outline();
            }

            public DockPanel.IPaneIndicator CreatePaneIndicator(ThemeBase theme)
            {
                return new Indicator(DockStyle.Fill);
            }

            public DockPanel.IPanelIndicator CreatePanelIndicator(DockStyle style, ThemeBase theme)
            {
                return new Indicator(style);
            }
        }

        /// <summary>
        /// Shows no auto-hide tabs. Mono ignores the empty Region that keeps the strip, which is
        /// as big as the panel, from covering it, so the strip stays behind the dock windows.
        /// </summary>
        private class AutoHideStrip : AutoHideStripBase
        {
            public AutoHideStrip(DockPanel panel) : base(panel)
            {
            }

            protected override void OnLayout(LayoutEventArgs levent)
            {
                base.OnLayout(levent);
                this.SendToBack();
            }

            protected override Rectangle GetTabBounds(Tab tab)
            {
                return Rectangle.Empty;
            }

            protected override IDockContent HitTest(Point point)
            {
                return null;
            }

            /// <summary>
            /// The strip takes no height and gives every tab empty bounds and no hit, so
            /// auto-hidden windows get no tab to slide them back out, unlike the published VS2005
            /// theme, which draws a tab for each along the panel's edge.
            /// </summary>
            protected override int MeasureHeight()
            {
                return 0;
            }
        }

        private class PlainDockWindow : DockWindow
        {
            public PlainDockWindow(DockPanel dockPanel, DockState dockState) : base(dockPanel, dockState)
            {
            }
        }

        /// <summary>
        /// The caption of a tool window pane: its text on a bar, darker while the pane is active.
        /// </summary>
        private class Caption : DockPaneCaptionBase
        {
            public Caption(DockPane pane) : base(pane)
            {
                this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            }

            protected override int MeasureHeight()
            {
                return this.Font.Height + 6;
            }

            protected override void OnRefreshChanges()
            {
                this.Invalidate();
            }

            /// <summary>
            /// The bar holds only the text: there are no close, auto-hide or options buttons as on
            /// the published VS2005 caption.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                bool active = this.DockPane.IsActivated;
                e.Graphics.FillRectangle(active ? SystemBrushes.ActiveCaption : SystemBrushes.InactiveCaption, this.ClientRectangle);
                TextRenderer.DrawText(e.Graphics, this.DockPane.CaptionText, this.Font, new Point(3, 3),
                    active ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText);
            }
        }

        /// <summary>
        /// One tab per content, laid out from the left; the active one is drawn raised. Clicking a
        /// tab activates it (DockPaneStripBase does that through HitTest).
        /// DockPanelSuite finds the active pane through a Win32 focus hook that it leaves out under
        /// Mono, where it sets no active pane whenever it refreshes, so DockPanel.ActiveContent
        /// stays null. There the strip makes its pane the active one while focus is in it.
        /// </summary>
        private class Strip : DockPaneStripBase
        {
            private const BindingFlags Hidden = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

            private DockPanel panel;

            public Strip(DockPane pane) : base(pane)
            {
                this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
                if (Type.GetType("Mono.Runtime") != null)
                {
                    this.panel = pane.DockPanel;
                    pane.Enter += new EventHandler(this.Follow);
                    this.panel.ActivePaneChanged += new EventHandler(this.Follow);
                }
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing && this.panel != null)
                    this.panel.ActivePaneChanged -= new EventHandler(this.Follow);
                base.Dispose(disposing);
            }

            protected override int MeasureHeight()
            {
                return this.Font.Height + 8;
            }

            protected override void OnRefreshChanges()
            {
                this.Invalidate();
                this.Follow(this, EventArgs.Empty);
            }

            /// <summary>
            /// Does what the panel's focus manager does after its hook, for this pane: sets it as
            /// the active pane, then the active content, document pane and document, and raises
            /// the events of what changed.
            /// </summary>
            private void Follow(object sender, EventArgs e)
            {
                DockPane pane = this.panel == null ? null : this.panel.ActivePane;
                // Only wired up under Mono; elsewhere panel is null and this returns at once. It
                // also returns when focus is outside this pane and the pane is not the active one,
                // or when the pane is active and the panel already shows its active content.
                if (this.panel == null || !(this.DockPane.ContainsFocus || pane == this.DockPane)
                    || (pane == this.DockPane && this.panel.ActiveContent == this.DockPane.ActiveContent))
                    return;
                object manager = typeof(DockPanel).GetField("m_focusManager", Hidden).GetValue(this.panel);
                Type type = manager.GetType();
                IDockContent content = this.panel.ActiveContent;
                IDockContent document = this.panel.ActiveDocument;
                if (pane != this.DockPane)
                {
                    MethodInfo setIsActivated = typeof(DockPane).GetMethod("SetIsActivated", Hidden);
                    if (pane != null)
                        setIsActivated.Invoke(pane, new object[] { false });
                    type.GetField("m_activePane", Hidden).SetValue(manager, this.DockPane);
                    setIsActivated.Invoke(this.DockPane, new object[] { true });
                }
                type.GetMethod("SetActiveContent", Hidden).Invoke(manager, null);
                type.GetMethod("SetActiveDocumentPane", Hidden).Invoke(manager, null);
                type.GetMethod("SetActiveDocument", Hidden).Invoke(manager, null);
                if (content != this.panel.ActiveContent)
                    typeof(DockPanel).GetMethod("OnActiveContentChanged", Hidden).Invoke(this.panel, new object[] { EventArgs.Empty });
                if (document != this.panel.ActiveDocument)
                    typeof(DockPanel).GetMethod("OnActiveDocumentChanged", Hidden).Invoke(this.panel, new object[] { EventArgs.Empty });
                if (pane != this.DockPane)
                    typeof(DockPanel).GetMethod("OnActivePaneChanged", Hidden).Invoke(this.panel, new object[] { EventArgs.Empty });
            }

            /// <summary>
            /// Empty, and GetTabBounds lays tabs out from the left with no limit, so tabs past the
            /// strip's width are cut off rather than scrolled into view as in the published theme.
            /// </summary>
            protected override void EnsureTabVisible(IDockContent content)
            {
            }

            protected override Rectangle GetTabBounds(Tab tab)
            {
                int x = 0;
                foreach (Tab each in this.Tabs)
                {
                    int width = TextRenderer.MeasureText(each.Content.DockHandler.TabText, this.Font).Width + 12;
                    if (each == tab)
                        return new Rectangle(x, 0, width, this.Height);
                    x += width;
                }
                return Rectangle.Empty;
            }

            protected override int HitTest(Point point)
            {
                for (int i = 0; i < this.Tabs.Count; i++)
                {
                    if (this.GetTabBounds(this.Tabs[i]).Contains(point))
                        return i;
                }
                return -1;
            }

            public override GraphicsPath GetOutline(int index)
            {
                GraphicsPath path = new GraphicsPath();
                if (index >= 0 && index < this.Tabs.Count)
                    path.AddRectangle(this.RectangleToScreen(this.GetTabBounds(this.Tabs[index])));
                return path;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.FillRectangle(SystemBrushes.ControlDark, this.ClientRectangle);
                foreach (Tab tab in this.Tabs)
                {
                    Rectangle bounds = this.GetTabBounds(tab);
                    bool active = tab.Content == this.DockPane.ActiveContent;
                    e.Graphics.FillRectangle(active ? SystemBrushes.Window : SystemBrushes.Control, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height);
                    TextRenderer.DrawText(e.Graphics, tab.Content.DockHandler.TabText, this.Font, bounds, SystemColors.ControlText,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
            }
        }

        /// <summary>
        /// Draws no outline; DockOutlineBase keeps where a dragged pane would land.
        /// </summary>
        private class Outline : DockOutlineBase
        {
            /// <summary>
            /// Nothing is shown while a window is dragged, unlike the published outline, which
            /// draws a translucent preview where it would dock.
            /// </summary>
            protected override void OnShow()
            {
            }

            protected override void OnClose()
            {
            }
        }

        /// <summary>
        /// A square drop target. A panel indicator answers its own side; the pane indicator is split
        /// into a centre (Fill) and four edges.
        /// </summary>
        private class Indicator : Control, DockPanel.IPaneIndicator, DockPanel.IPanelIndicator
        {
            private DockStyle style;

            private DockStyle status = DockStyle.None;

            public Indicator(DockStyle style)
            {
                this.style = style;
                this.Size = new Size(30, 30);
                this.BackColor = SystemColors.Highlight;
            }

            public DockStyle Status
            {
                get { return this.status; }
                set { this.status = value; }
            }

            public GraphicsPath DisplayingGraphicsPath
            {
                get
                {
                    GraphicsPath path = new GraphicsPath();
                    path.AddRectangle(new Rectangle(Point.Empty, this.Size));
                    return path;
                }
            }

            public DockStyle HitTest(Point pt)
            {
                if (!this.Visible || !this.ClientRectangle.Contains(this.PointToClient(pt)))
                    return DockStyle.None;
                if (this.style != DockStyle.Fill)
                    return this.style;
                Point p = this.PointToClient(pt);
                // Instead of the published theme's image-based cross, the box is cut into thirds:
                // at width 30 the third is 10, so x below 10 gives Left, x of 20 or more gives
                // Right, and only then y decides Top or Bottom, leaving Fill for the middle;
                // corners thus count as Left or Right.
                int third = this.Width / 3;
                if (p.X < third)
                    return DockStyle.Left;
                if (p.X >= 2 * third)
                    return DockStyle.Right;
                if (p.Y < third)
                    return DockStyle.Top;
                if (p.Y >= 2 * third)
                    return DockStyle.Bottom;
                return DockStyle.Fill;
            }
        }
    }
}
