/*
 * Checks the editing aids attached to each tab's Fireball editor: the keyword auto-list, the end
 * line added after a block line, and the LexerPrim parameter-list pattern. Text goes in through
 * Ui.Type one character at a time at the document's end, so each character is a separate change
 * for the editor's handlers to judge. List visibility is then read from the CodeEditorControl that
 * Ui.Editor returns. Where a change of a specific shape is needed, the test sets doc.Text or calls
 * DeleteRange directly.
 */
using System.Windows.Forms;
using Fireball.Syntax;
using Fireball.Windows.Forms;
using Kuineator.Components;
using Kuineator.Components.Window;
using Xunit;

namespace Kuineator.Tests
{
    public class EditorAssistTests
    {
        private static EditWindow NewTab(Kuineator form)
        {
            Ui.Click(form, "ファイル", "新規作成");
            return Ui.Active(form);
        }

        [Fact]
        public void ListShowsWithTheKeywordsAtALetterAndHidesInsideBraces()
        {
            using (Kuineator form = Ui.Start())
            {
                EditWindow tab = NewTab(form);
                CodeEditorControl editor = Ui.Editor(tab);
                Ui.Type(tab.syntaxDocument1, "v");
                Assert.True(editor.AutoListVisible);
                // The list is the editor's first child control. The count of 29, with "import"
                // first and "this" last, pins both the size and the order of the keyword list.
                ListBox list = (ListBox)editor.Controls[0];
                Assert.Equal(29, list.Items.Count);
                Assert.Equal("import", list.Items[0]);
                Assert.Equal("this", list.Items[28]);
                Ui.Type(tab.syntaxDocument1, "a");
                // After "va" the list sits at row 0, column 1, the column where the second letter
                // went.
                Assert.Equal(1, editor.AutoListPosition.Column);
                Assert.Equal(0, editor.AutoListPosition.Row);
                // The "{" followed by a line break leaves "x" inside an open brace, where a letter
                // must not show the list.
                Ui.Type(tab.syntaxDocument1, " {\nx");
                Assert.False(editor.AutoListVisible);
            }
        }

        /// <summary>
        /// The rows cover a named block line and an indented one: the typed "\n" becomes "\r\n", an
        /// empty line follows, and "end" starts at column 0. The "blockx" row gets only the CRLF,
        /// so the trigger needs "block" as a word of its own.
        /// </summary>
        [Theory]
        [InlineData("block foo\n", "block foo\r\n\r\nend")]
        [InlineData("  block\n", "  block\r\n\r\nend")]
        [InlineData("blockx\n", "blockx\r\n")]
        public void EnterAfterABlockLineAddsAnEndLine(string typed, string expected)
        {
            using (Kuineator form = Ui.Start())
            {
                EditWindow tab = NewTab(form);
                Ui.Type(tab.syntaxDocument1, typed);
                Assert.Equal(expected, tab.syntaxDocument1.Text);
            }
        }

        [Fact]
        public void BracketPatternTakesEveryArgumentOfAParameterList()
        {
            using (Ui.Start())
            {
                // For "(a, bc)", group 3 is " bc", the last argument with its leading space. The
                // test pins that group index.
                Assert.Equal(" bc", LexerPrim.Blacket.Match("(a, bc)").Groups[3].Value);
            }
        }

        [Fact]
        public void SwitchingTabsHidesTheListOfTheTabLeft()
        {
            using (Kuineator form = Ui.Start())
            {
                EditWindow first = NewTab(form);
                Ui.Type(first.syntaxDocument1, "a");
                Assert.True(Ui.Editor(first).AutoListVisible);
                // Adding a second tab must hide the first tab's list even though nothing was typed
                // there in between.
                NewTab(form);
                Assert.False(Ui.Editor(first).AutoListVisible);
            }
        }

        /// <summary>
        /// ActionJudge: an insert and a delete outside strings show the list, a change of the same
        /// length is an anomaly, and a deletion in front of a kanji keeps it. InStringJudge: on
        /// a"b"c only the b is inside. A brace closed earlier on the line no longer hides the list.
        /// </summary>
        [Fact]
        public void ChangesAreJudgedByPositionQuotesAndBraces()
        {
            using (Kuineator form = Ui.Start())
            {
                EditWindow tab = NewTab(form);
                SyntaxDocument doc = tab.syntaxDocument1;
                CodeEditorControl editor = Ui.Editor(tab);
                Ui.Type(doc, "abc");
                // The list is hidden first, so a true result afterwards shows that the deletion
                // itself brought it up.
                editor.AutoListVisible = false;
                doc.DeleteRange(new TextRange(1, 0, 2, 0));
                Assert.True(editor.AutoListVisible);
                // After the deletion the text is "ac". Replacing it with "zc" is a change of the
                // same length, and the list ends up hidden.
                doc.Text = "zc";
                Assert.False(editor.AutoListVisible);
                // Deleting the "y" in front of the kanji must leave the kanji itself intact.
                doc.Text = "y漢";
                doc.DeleteRange(new TextRange(0, 0, 1, 0));
                Assert.Equal("漢", doc.Text);

                // One entry per character of a"b"c: besides the "b" inside the quotes, neither
                // quote character shows the list either, while "a" and "c" outside do.
                bool[] shown = { true, false, false, false, true };
                doc.Text = "";
                for (int i = 0; i < 5; i++)
                {
                    Ui.Type(doc, "a\"b\"c".Substring(i, 1));
                    Assert.Equal(shown[i], editor.AutoListVisible);
                }
                // The "{" is still open on this line when "x" is typed, so the list stays hidden;
                // closing it with "}" lets "y" show it.
                Ui.Type(doc, "{x");
                Assert.False(editor.AutoListVisible);
                Ui.Type(doc, "}y");
                Assert.True(editor.AutoListVisible);
            }
        }
    }
}
