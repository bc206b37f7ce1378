/*
 * Checks the main form's shell: the menu bar, the dock panel's theme and layout, the tool windows
 * under the 表示 menu, and the help dialog. Each test starts a fresh form with Ui.Start and clicks
 * items through Ui.Click, which processes pending messages after each click.
 */
using System.Windows.Forms;
using Kuineator.Components.Dialog;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace Kuineator.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void StartShowsMenusOverTheThemedDockPanel()
        {
            using (Kuineator form = Ui.Start())
            {
                Assert.Equal(new string[] { "ファイル", "表示", "ヘルプ" },
                    new string[] { form.MainMenuStrip.Items[0].Text, form.MainMenuStrip.Items[1].Text, form.MainMenuStrip.Items[2].Text });
                Assert.IsType<VS2005Theme>(form.dockPanel1.Theme);
                Assert.True(form.dockPanel1.Visible);
                // The dock panel fills the client area below the menu strip, so its height is the
                // client height minus the menu's.
                Assert.Equal(form.ClientSize.Height - form.MainMenuStrip.Height, form.dockPanel1.Height);
            }
        }

        [Fact]
        public void ViewMenuShowsEachWindowOnceWhereItBelongs()
        {
            using (Kuineator form = Ui.Start())
            {
                // items and states are parallel arrays, and Contents[i] is read by index. The test
                // therefore needs each click to add exactly one content, in click order.
                string[] items = { "スタートページ", "ツールボックス", "アウトライン", "ブックマーク", "タブ管理", "マニュアル" };
                DockState[] states = { DockState.Document, DockState.DockLeft, DockState.DockRight,
                    DockState.DockBottom, DockState.DockLeft, DockState.DockRight };
                for (int i = 0; i < items.Length; i++)
                {
                    Ui.Click(form, "表示", items[i]);
                    DockContent window = (DockContent)form.dockPanel1.Contents[i];
                    Assert.Equal(items[i], window.Text);
                    Assert.Equal(states[i], window.DockState);
                    Assert.True(window.Visible);
                }
                // Index 4 is the "タブ管理" window, going by the click order above.
                DockContent tabs = (DockContent)form.dockPanel1.Contents[4];
                // Closing only hides the window. Clicking its menu item again must reshow the same
                // object and not add a seventh content.
                tabs.Pane.CloseActiveContent();
                Assert.False(tabs.Visible);
                Ui.Click(form, "表示", "タブ管理");
                Assert.Equal(6, form.dockPanel1.Contents.Count);
                Assert.True(tabs.Visible);
            }
        }

        [Fact]
        public void HelpOpensTheHelpDialog()
        {
            using (Kuineator form = Ui.Start())
            {
                Form seen = null;
                // A Windows Forms timer ticks on the UI thread from the message loop, so it can
                // reach a dialog opened by the click, close it and stop itself. If no HelpDialog
                // ever appears, seen stays null and the assertion fails.
                Timer timer = new Timer();
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    foreach (Form open in Application.OpenForms)
                    {
                        if (open is HelpDialog)
                        {
                            seen = open;
                            open.Close();
                            timer.Stop();
                            return;
                        }
                    }
                };
                timer.Start();
                Ui.Click(form, "ヘルプ", "ヘルプ");
                Assert.NotNull(seen);
                Assert.Equal("ヘルプ", seen.Text);
            }
        }
    }
}
