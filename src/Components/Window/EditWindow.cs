using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Kuineator.Settings;
using Fireball.Syntax;
using Fireball.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace Kuineator.Components.Window
{
    /// <summary>
    /// One edit tab: a code editor over its document, watched by a PwrLexer. path stays null until
    /// the tab has a file.
    /// </summary>
    class EditWindow : DockContent
    {
        public SyntaxDocument syntaxDocument1;

        private CodeEditorControl codeEditorControl1;

        private PwrLexer lexer;

        public string path;

        //ファイルを開く
        public EditWindow(string path)
            : this(Path.GetFileName(path), File.ReadAllText(path, Encoding.GetEncoding(FileControl.CharacterCode)))
        {
            this.path = path;
        }

        //新規作成
        public EditWindow(string tabname, int n)
            : this(tabname, "")
        {
        }

        /// <summary>
        /// The text is in the document before the lexer takes its first snapshot, so it does not
        /// read as typed. The lexer clears the auto-completion list, so the keywords come after.
        /// </summary>
        public EditWindow(string tabname, string text)
        {
            InitializeComponent();
            this.Text = tabname;
            this.syntaxDocument1.Text = text;
            this.lexer = new PwrLexer(this.syntaxDocument1, this.codeEditorControl1);
            foreach (string word in new string[] { LexerPrim.IMPORT, LexerPrim.RETURN, LexerPrim.BREAK,
                LexerPrim.CONTINUE, LexerPrim.THROW, LexerPrim.ASSERT, LexerPrim.ALIAS, LexerPrim.VAR,
                LexerPrim.CONST, LexerPrim.DO, LexerPrim.ENUM, LexerPrim.BLOCK, LexerPrim.IF,
                LexerPrim.ELSEIF, LexerPrim.ELSE, LexerPrim.SWITCH, LexerPrim.CASE, LexerPrim.DEFAULT,
                LexerPrim.WHILE, LexerPrim.FOR, LexerPrim.FOREACH, LexerPrim.IFDEF, LexerPrim.TRY,
                LexerPrim.CATCH, LexerPrim.FINALLY, LexerPrim.FUNC, LexerPrim.CLASS, LexerPrim.END,
                LexerPrim.THIS })
            {
                this.codeEditorControl1.AutoListAdd(word);
            }
            this.syntaxDocument1.Change += new EventHandler(this.syntaxDocument1_Change);
        }

        /// <summary>
        /// Writes the text to path in the FileControl encoding. A tab with no path asks for one
        /// first, and nothing is written if that is cancelled.
        /// </summary>
        public void WindowSave()
        {
            if (this.path == null)
            {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.FileName = this.Text;
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;
                this.path = dialog.FileName;
            }
            File.WriteAllText(this.path, this.syntaxDocument1.Text, Encoding.GetEncoding(FileControl.CharacterCode));
        }

        /// <summary>
        /// Runs on every active-content change of the panel (the sender); hides the list once this
        /// window is no longer the active content.
        /// </summary>
        public void EditWindow_Deactivate(object sender, EventArgs e)
        {
            if (((DockPanel)sender).ActiveContent != this && this.codeEditorControl1.AutoListVisible)
                this.codeEditorControl1.AutoListVisible = false;
        }

        private void syntaxDocument1_Change(object sender, EventArgs e)
        {
            this.lexer.TextChanged();
        }

        private void InitializeComponent()
        {
            this.syntaxDocument1 = new SyntaxDocument();
            this.codeEditorControl1 = new CodeEditorControl();
            this.SuspendLayout();
            // 
            // codeEditorControl1
            // 
            this.codeEditorControl1.Dock = DockStyle.Fill;
            this.codeEditorControl1.Document = this.syntaxDocument1;
            this.codeEditorControl1.Name = "codeEditorControl1";
            // 
            // EditWindow
            // 
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Controls.Add(this.codeEditorControl1);
            this.Name = "EditWindow";
            this.ResumeLayout(false);

        }
    }
}
