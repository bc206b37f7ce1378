/*
 * Main window of the editor: a menu strip over a dock panel, with six tool windows built once and
 * re-docked from the View menu, while file commands go to the edit manager kept statically on
 * PropertyManager. Printing runs through the PrintingManager's document, whose PrintPage events
 * come back to doc_set_PrintPage. printline carries the next row across those calls and is reset
 * once the last page is out.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Kuineator.Components;
using Kuineator.Components.Dialog;
using Kuineator.Components.Window;
using Kuineator.Settings;
using Kuineator.Tools;
using PropertyManager = Kuineator.Tools.PropertyManager;
using Fireball.Syntax;
using WeifenLuo.WinFormsUI.Docking;

namespace Kuineator
{
    /// <summary>
    /// The main form: a menu strip over the dock panel that holds the edit tabs and the tool
    /// windows.
    /// </summary>
    class Kuineator : Form
    {
        //ファイルの文字コード
        public const string SHIFTJIS = "shift_jis";

        /// <summary>
        /// Built in the constructor around dockPanel1; the File menu's project command writes
        /// projectnum on it.
        /// </summary>
        public PropertyManager property;

        public PrintingManager printmag;

        //次に印刷する行
        private int printline;

        //新規タブの番号
        private int newnum;

        public DockPanel dockPanel1;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem newToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem openProjectToolStripMenuItem;
        private ToolStripMenuItem closeToolStripMenuItem;
        private ToolStripMenuItem closeOtherToolStripMenuItem;
        private ToolStripMenuItem closeAllToolStripMenuItem;
        private ToolStripMenuItem printToolStripMenuItem;
        private ToolStripMenuItem printPreviewToolStripMenuItem;
        private ToolStripMenuItem pageSetupToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem viewToolStripMenuItem;
        private ToolStripMenuItem startPageToolStripMenuItem;
        private ToolStripMenuItem toolBoxToolStripMenuItem;
        private ToolStripMenuItem outLineToolStripMenuItem;
        private ToolStripMenuItem bookMarkToolStripMenuItem;
        private ToolStripMenuItem tabMagToolStripMenuItem;
        private ToolStripMenuItem manualToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem helpDialogToolStripMenuItem;
        private StartPageWindow startPageWindow1;
        private ToolBoxWindow toolBoxWindow1;
        private OutLineWindow outLineWindow1;
        private BookMarkWindow bookMarkWindow1;
        private TabMagWindow tabMagWindow1;
        private ManualWindow manualWindow1;

        /// <summary>
        /// LexerPrim is filled before any tab's lexer reads it; the managers get the dock panel.
        /// </summary>
        public Kuineator()
        {
            // Must come first: it creates dockPanel1, which PropertyManager receives two lines
            // below, and the tool windows the View menu shows.
            InitializeComponent();
            LexerPrim.Instance();
            this.property = new PropertyManager(this.dockPanel1);
            this.printmag = new PrintingManager();
            // Subscribed once for the form's life, so any print or preview of doc_set draws its
            // pages through doc_set_PrintPage.
            this.printmag.doc_set.PrintPage += new PrintPageEventHandler(this.doc_set_PrintPage);
        }

        //新規作成
        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Incremented before use, so the first new tab is named 新規1 and the next 新規2; it is
            // never lowered, so a closed tab's number is not reused.
            this.newnum++;
            PropertyManager.editmag.AddWindow("新規" + this.newnum, true);
        }

        //開く
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            // Cancelling the dialog opens nothing; the file is read in the encoding named by
            // FileControl.CharacterCode, the same one saving writes in.
            if (dialog.ShowDialog() == DialogResult.OK)
                PropertyManager.editmag.AddWindow(dialog.FileName,
                    new StreamReader(dialog.FileName, Encoding.GetEncoding(FileControl.CharacterCode)));
        }

        //プロジェクトを開く
        private void openProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // projectnum becomes the new count, which is the one-based position of the project
                // just added: the first opened gives 1, the second 2.
                PropertyManager.project.projects.Add(new Project(dialog.FileName));
                this.property.projectnum = PropertyManager.project.projects.Count;
            }
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PropertyManager.editmag.RemoveWindow();
        }

        private void closeOtherToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PropertyManager.editmag.OtherRemoveWindow();
        }

        private void closeAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PropertyManager.editmag.AllRemoveWindow();
        }

        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PrintControl.printDisplay(this.printmag);
        }

        private void printPreviewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PrintControl.printPreview(this.printmag);
            // Mono's preview leaves its own controller on the document, so the next print or
            // preview would go to the old preview.
            this.printmag.doc_set.PrintController = new StandardPrintController();
        }

        private void pageSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PrintControl.printSetup(this.printmag);
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Draws the active tab's lines from the top margin down, one line each, clipped to the
        /// margins, and asks for another page while lines remain. With no active tab the page
        /// stays blank.
        /// </summary>
        private void doc_set_PrintPage(object sender, PrintPageEventArgs e)
        {
            SyntaxDocument doc = PropertyManager.editmag.getDocument();
            // Returning here leaves printline untouched and HasMorePages at its default of false,
            // so the job ends after this page.
            if (doc == null)
                return;
            // Line height comes from the form's font, which is also the drawing font, not the
            // editor's. Rows fit while their bottom stays within the margin: with margins 100 to
            // 1000 and a height of 18, y runs 100, 118, … 982, so 50 rows go on each page.
            float height = this.Font.GetHeight(e.Graphics);
            float y = e.MarginBounds.Top;
            // Clipping keeps a long row from drawing past the right margin; rows are not wrapped,
            // so the rest of such a row is not printed.
            e.Graphics.SetClip(e.MarginBounds);
            for (; this.printline < doc.Lines.Length && y + height <= e.MarginBounds.Bottom; this.printline++)
            {
                // A row may still end in '\r', since the document's text joins rows with "\r\n";
                // removing it passes only the row's own text to DrawString.
                e.Graphics.DrawString(doc.Lines[this.printline].Replace("\r", ""), this.Font, Brushes.Black, e.MarginBounds.Left, y);
                y += height;
            }
            // Reset to 0 after the last page, so the next print or preview starts from the first
            // row; left at the end, the next job would draw one empty page and stop.
            e.HasMorePages = this.printline < doc.Lines.Length;
            if (!e.HasMorePages)
                this.printline = 0;
        }

        //表示メニュー　閉じても同じウィンドウをもう一度出す
        private void startPageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.startPageWindow1.Show(this.dockPanel1, DockState.Document);
        }

        private void toolBoxToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.toolBoxWindow1.Show(this.dockPanel1, DockState.DockLeft);
        }

        private void outLineToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.outLineWindow1.Show(this.dockPanel1, DockState.DockRight);
        }

        private void bookMarkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.bookMarkWindow1.Show(this.dockPanel1, DockState.DockBottom);
        }

        private void tabMagToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.tabMagWindow1.Show(this.dockPanel1, DockState.DockLeft);
        }

        private void manualToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.manualWindow1.Show(this.dockPanel1, DockState.DockRight);
        }

        private void helpDialogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new HelpDialog().ShowDialog();
        }

        /// <summary>
        /// WinForms docks from the back of the z-order forward, so menuStrip1, added last, takes
        /// the top edge first and dockPanel1 fills what remains below it.
        /// </summary>
        private void InitializeComponent()
        {
            this.dockPanel1 = new DockPanel();
            this.menuStrip1 = new MenuStrip();
            this.fileToolStripMenuItem = new ToolStripMenuItem();
            this.newToolStripMenuItem = new ToolStripMenuItem();
            this.openToolStripMenuItem = new ToolStripMenuItem();
            this.openProjectToolStripMenuItem = new ToolStripMenuItem();
            this.closeToolStripMenuItem = new ToolStripMenuItem();
            this.closeOtherToolStripMenuItem = new ToolStripMenuItem();
            this.closeAllToolStripMenuItem = new ToolStripMenuItem();
            this.printToolStripMenuItem = new ToolStripMenuItem();
            this.printPreviewToolStripMenuItem = new ToolStripMenuItem();
            this.pageSetupToolStripMenuItem = new ToolStripMenuItem();
            this.exitToolStripMenuItem = new ToolStripMenuItem();
            this.viewToolStripMenuItem = new ToolStripMenuItem();
            this.startPageToolStripMenuItem = new ToolStripMenuItem();
            this.toolBoxToolStripMenuItem = new ToolStripMenuItem();
            this.outLineToolStripMenuItem = new ToolStripMenuItem();
            this.bookMarkToolStripMenuItem = new ToolStripMenuItem();
            this.tabMagToolStripMenuItem = new ToolStripMenuItem();
            this.manualToolStripMenuItem = new ToolStripMenuItem();
            this.helpToolStripMenuItem = new ToolStripMenuItem();
            this.helpDialogToolStripMenuItem = new ToolStripMenuItem();
            this.startPageWindow1 = new StartPageWindow();
            this.toolBoxWindow1 = new ToolBoxWindow();
            this.outLineWindow1 = new OutLineWindow();
            this.bookMarkWindow1 = new BookMarkWindow();
            this.tabMagWindow1 = new TabMagWindow();
            this.manualWindow1 = new ManualWindow();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dockPanel1
            // 
            this.dockPanel1.Dock = DockStyle.Fill;
            this.dockPanel1.DocumentStyle = DocumentStyle.DockingWindow;
            this.dockPanel1.Name = "dockPanel1";
            this.dockPanel1.Theme = new VS2005Theme();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Name = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.openProjectToolStripMenuItem,
            this.closeToolStripMenuItem,
            this.closeOtherToolStripMenuItem,
            this.closeAllToolStripMenuItem,
            this.printToolStripMenuItem,
            this.printPreviewToolStripMenuItem,
            this.pageSetupToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Text = "ファイル";
            this.newToolStripMenuItem.Text = "新規作成";
            this.newToolStripMenuItem.Click += new EventHandler(this.newToolStripMenuItem_Click);
            this.openToolStripMenuItem.Text = "開く…";
            this.openToolStripMenuItem.Click += new EventHandler(this.openToolStripMenuItem_Click);
            this.openProjectToolStripMenuItem.Text = "プロジェクトを開く…";
            this.openProjectToolStripMenuItem.Click += new EventHandler(this.openProjectToolStripMenuItem_Click);
            this.closeToolStripMenuItem.Text = "閉じる";
            this.closeToolStripMenuItem.Click += new EventHandler(this.closeToolStripMenuItem_Click);
            this.closeOtherToolStripMenuItem.Text = "他を閉じる";
            this.closeOtherToolStripMenuItem.Click += new EventHandler(this.closeOtherToolStripMenuItem_Click);
            this.closeAllToolStripMenuItem.Text = "すべて閉じる";
            this.closeAllToolStripMenuItem.Click += new EventHandler(this.closeAllToolStripMenuItem_Click);
            this.printToolStripMenuItem.Text = "印刷…";
            this.printToolStripMenuItem.Click += new EventHandler(this.printToolStripMenuItem_Click);
            this.printPreviewToolStripMenuItem.Text = "印刷プレビュー";
            this.printPreviewToolStripMenuItem.Click += new EventHandler(this.printPreviewToolStripMenuItem_Click);
            this.pageSetupToolStripMenuItem.Text = "ページ設定…";
            this.pageSetupToolStripMenuItem.Click += new EventHandler(this.pageSetupToolStripMenuItem_Click);
            this.exitToolStripMenuItem.Text = "終了";
            this.exitToolStripMenuItem.Click += new EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.startPageToolStripMenuItem,
            this.toolBoxToolStripMenuItem,
            this.outLineToolStripMenuItem,
            this.bookMarkToolStripMenuItem,
            this.tabMagToolStripMenuItem,
            this.manualToolStripMenuItem});
            this.viewToolStripMenuItem.Text = "表示";
            this.startPageToolStripMenuItem.Text = "スタートページ";
            this.startPageToolStripMenuItem.Click += new EventHandler(this.startPageToolStripMenuItem_Click);
            this.toolBoxToolStripMenuItem.Text = "ツールボックス";
            this.toolBoxToolStripMenuItem.Click += new EventHandler(this.toolBoxToolStripMenuItem_Click);
            this.outLineToolStripMenuItem.Text = "アウトライン";
            this.outLineToolStripMenuItem.Click += new EventHandler(this.outLineToolStripMenuItem_Click);
            this.bookMarkToolStripMenuItem.Text = "ブックマーク";
            this.bookMarkToolStripMenuItem.Click += new EventHandler(this.bookMarkToolStripMenuItem_Click);
            this.tabMagToolStripMenuItem.Text = "タブ管理";
            this.tabMagToolStripMenuItem.Click += new EventHandler(this.tabMagToolStripMenuItem_Click);
            this.manualToolStripMenuItem.Text = "マニュアル";
            this.manualToolStripMenuItem.Click += new EventHandler(this.manualToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.helpDialogToolStripMenuItem});
            this.helpToolStripMenuItem.Text = "ヘルプ";
            this.helpDialogToolStripMenuItem.Text = "ヘルプ";
            this.helpDialogToolStripMenuItem.Click += new EventHandler(this.helpDialogToolStripMenuItem_Click);
            // 
            // tool windows: hidden, not disposed, when closed
            // 
            this.startPageWindow1.Text = "スタートページ";
            this.startPageWindow1.HideOnClose = true;
            this.toolBoxWindow1.Text = "ツールボックス";
            this.toolBoxWindow1.HideOnClose = true;
            this.outLineWindow1.Text = "アウトライン";
            this.outLineWindow1.HideOnClose = true;
            this.bookMarkWindow1.Text = "ブックマーク";
            this.bookMarkWindow1.HideOnClose = true;
            this.tabMagWindow1.Text = "タブ管理";
            this.tabMagWindow1.HideOnClose = true;
            this.manualWindow1.Text = "マニュアル";
            this.manualWindow1.HideOnClose = true;
            // 
            // Kuineator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.dockPanel1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Kuineator";
            this.Text = "Kuineator";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
