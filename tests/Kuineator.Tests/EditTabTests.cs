/*
 * Drives the editor's tab lifecycle through the main form's menus and checks what each close
 * command writes to disk. Fixture files come from Ui.ShiftJisFile. The Open helper loads them, and
 * each tab is then edited through its syntaxDocument1. The assertions compare raw file bytes with
 * Shift_JIS encodings of the expected text, so both the encoding and the "\r\n" line breaks are
 * checked. Every test creates and disposes its own form, while the static PropertyManager.editmag
 * keeps track of which tabs are open and so which get saved.
 */
using System.IO;
using System.Text;
using Kuineator.Components.Window;
using Kuineator.Settings;
using Kuineator.Tools;
using PropertyManager = Kuineator.Tools.PropertyManager;
using Xunit;

namespace Kuineator.Tests
{
    public class EditTabTests
    {
        /// <summary>
        /// Opens a file as ファイル > 開く… does once its dialog has answered.
        /// </summary>
        private static EditWindow Open(Kuineator form, string path)
        {
            // The reader decodes with FileControl.CharacterCode, so the text a tab receives
            // follows that setting. DoEvents runs pending window messages before Ui.Active reads
            // dockPanel1.ActiveContent, and the helper relies on that to return the tab it just
            // added.
            PropertyManager.editmag.AddWindow(path, new StreamReader(path, Encoding.GetEncoding(FileControl.CharacterCode)));
            System.Windows.Forms.Application.DoEvents();
            return Ui.Active(form);
        }

        private static byte[] ShiftJis(string text)
        {
            // Expected bytes come from the same codec the fixtures are written with, so a
            // comparison fails if a save uses another encoding or alters "\r\n".
            return Encoding.GetEncoding("shift_jis").GetBytes(text);
        }

        [Fact]
        public void NewTabsAreEmptyAndNumbered()
        {
            using (Kuineator form = Ui.Start())
            {
                // The expected titles assume numbering starts at 1 on a fresh form and rises by
                // one per new tab. A new tab has no path, which sets it apart from an opened file.
                Ui.Click(form, "ファイル", "新規作成");
                EditWindow first = Ui.Active(form);
                Ui.Click(form, "ファイル", "新規作成");
                EditWindow second = Ui.Active(form);
                Assert.Equal("新規1", first.Text);
                Assert.Equal("新規2", second.Text);
                Assert.Equal("", second.syntaxDocument1.Text);
                Assert.Null(second.path);
            }
        }

        [Fact]
        public void OpenDecodesShiftJisAndTitlesTheTabWithTheFileName()
        {
            // The file holds a kanji line and a CRLF, so the later text check covers both decoding
            // and line breaks.
            string path = Ui.ShiftJisFile("open.kn", "漢字の行\r\nblock a");
            using (Kuineator form = Ui.Start())
            {
                EditWindow read = Open(form, path);
                Assert.Equal("open.kn", read.Text);
                Assert.Equal(path, read.path);
                Assert.Equal("漢字の行\r\nblock a", read.syntaxDocument1.Text);

                // The one-argument AddWindow overload gets no reader. The test requires it to give
                // the same title and decoded text as the reader-based call.
                PropertyManager.editmag.AddWindow(path);
                System.Windows.Forms.Application.DoEvents();
                Assert.Equal("open.kn", Ui.Active(form).Text);
                Assert.Equal("漢字の行\r\nblock a", Ui.Active(form).syntaxDocument1.Text);
            }
        }

        [Fact]
        public void CloseSavesTheActiveTabInShiftJis()
        {
            string path = Ui.ShiftJisFile("close.kn", "元の文");
            using (Kuineator form = Ui.Start())
            {
                EditWindow window = Open(form, path);
                // Text is set directly, with no save command, so whatever reaches the file
                // afterwards comes from the close alone.
                window.syntaxDocument1.Text = "x = 新しい文\r\nend";
                Ui.Click(form, "ファイル", "閉じる");
                Assert.True(window.IsDisposed);
                Assert.Equal(ShiftJis("x = 新しい文\r\nend"), File.ReadAllBytes(path));
                // The closed tab is no longer tracked, so closing all leaves its file alone.
                File.WriteAllBytes(path, ShiftJis("他で変更"));
                Ui.Click(form, "ファイル", "すべて閉じる");
                Assert.Equal(ShiftJis("他で変更"), File.ReadAllBytes(path));
            }
        }

        [Fact]
        public void CloseOthersSavesAndClosesAllButTheActiveTab()
        {
            // Each file gets distinct content and each tab a distinct edit, so a save to the wrong
            // path would show up as mismatched bytes.
            string[] paths = { Ui.ShiftJisFile("o1.kn", "一"), Ui.ShiftJisFile("o2.kn", "二"), Ui.ShiftJisFile("o3.kn", "三") };
            using (Kuineator form = Ui.Start())
            {
                EditWindow[] windows = new EditWindow[3];
                for (int i = 0; i < 3; i++)
                {
                    windows[i] = Open(form, paths[i]);
                    windows[i].syntaxDocument1.Text = "v変更" + i;
                }
                // DoEvents lets the activation of the middle tab take effect, so the close-others
                // command sees windows[1] as the one to keep.
                windows[1].Activate();
                System.Windows.Forms.Application.DoEvents();
                Ui.Click(form, "ファイル", "他を閉じる");
                Assert.True(windows[0].IsDisposed);
                Assert.False(windows[1].IsDisposed);
                Assert.True(windows[2].IsDisposed);
                Assert.Equal(ShiftJis("v変更0"), File.ReadAllBytes(paths[0]));
                // The kept tab is not saved: its file still holds "二" even though its document now
                // reads "v変更1".
                Assert.Equal(ShiftJis("二"), File.ReadAllBytes(paths[1]));
                Assert.Equal(ShiftJis("v変更2"), File.ReadAllBytes(paths[2]));
            }
        }

        [Fact]
        public void CloseAllSavesAndClosesEveryTab()
        {
            string[] paths = { Ui.ShiftJisFile("a1.kn", "一"), Ui.ShiftJisFile("a2.kn", "二") };
            using (Kuineator form = Ui.Start())
            {
                EditWindow first = Open(form, paths[0]);
                EditWindow second = Open(form, paths[1]);
                first.syntaxDocument1.Text = "a甲";
                second.syntaxDocument1.Text = "b乙";
                // Both tabs carry unsaved edits, so passing requires a save of every tracked tab
                // to its own path, not just the active one.
                Ui.Click(form, "ファイル", "すべて閉じる");
                Assert.True(first.IsDisposed && second.IsDisposed);
                Assert.Equal(ShiftJis("a甲"), File.ReadAllBytes(paths[0]));
                Assert.Equal(ShiftJis("b乙"), File.ReadAllBytes(paths[1]));
            }
        }
    }
}
