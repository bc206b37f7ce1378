// Stand-in for the Fireball code editor (Fireball.Syntax and Fireball.Windows.Forms), of which no
// package is served here. It holds only what the editor calls: a document kept as rows, and an
// editing control with an auto-completion list. It draws no syntax colours, tab guides or
// whitespace marks.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Fireball.Syntax
{
    /// <summary>
    /// A point in a document: a column on a row.
    /// </summary>
    public class TextPoint
    {
        public int Column;

        public int Row;

        public TextPoint(int column, int row)
        {
            this.Column = column;
            this.Row = row;
        }
    }

    /// <summary>
    /// The text from (FirstColumn, FirstRow) up to, not including, (LastColumn, LastRow).
    /// </summary>
    public class TextRange
    {
        public int FirstColumn;

        public int FirstRow;

        public int LastColumn;

        public int LastRow;

        public TextRange(int firstColumn, int firstRow, int lastColumn, int lastRow)
        {
            this.FirstColumn = firstColumn;
            this.FirstRow = firstRow;
            this.LastColumn = lastColumn;
            this.LastRow = lastRow;
        }
    }

    /// <summary>
    /// The text as rows. Text joins them with "\r\n", so every row of Lines but the last keeps its
    /// '\r'. Lines returns the same array until the text changes; Change is raised after every
    /// change.
    /// </summary>
    public class SyntaxDocument
    {
        private List<string> rows = new List<string>(new string[] { "" });

        private string[] lines;

        public event EventHandler Change;

        public string Text
        {
            get { return string.Join("\r\n", this.rows.ToArray()); }
            set
            {
                this.rows = new List<string>(value.Replace("\r\n", "\n").Split('\n'));
                this.OnChange();
            }
        }

        public string[] Lines
        {
            get
            {
                if (this.lines == null)
                    this.lines = this.Text.Split('\n');
                return this.lines;
            }
        }

        /// <summary>
        /// Inserts text at column on row; each '\n' in it breaks the row.
        /// </summary>
        public void InsertText(string text, int column, int row)
        {
            string line = this.rows[row];
            string joined = line.Substring(0, column) + text.Replace("\r\n", "\n") + line.Substring(column);
            this.rows.RemoveAt(row);
            this.rows.InsertRange(row, joined.Split('\n'));
            this.OnChange();
        }

        public void DeleteRange(TextRange range)
        {
            string joined = this.rows[range.FirstRow].Substring(0, range.FirstColumn)
                + this.rows[range.LastRow].Substring(range.LastColumn);
            this.rows.RemoveRange(range.FirstRow, range.LastRow - range.FirstRow + 1);
            this.rows.Insert(range.FirstRow, joined);
            this.OnChange();
        }

        private void OnChange()
        {
            this.lines = null;
            if (this.Change != null)
                this.Change(this, EventArgs.Empty);
        }
    }
}

namespace Fireball.Windows.Forms
{
    using Fireball.Syntax;

    /// <summary>
    /// Edits a SyntaxDocument in a text area that breaks rows with '\n': typing changes the
    /// document, and a change made to the document shows at once with the caret kept. The
    /// auto-completion list lies over the text at AutoListPosition; double-click, or Enter on a
    /// selected item, puts the item in place of the word before the caret.
    /// </summary>
    public class CodeEditorControl : UserControl
    {
        private TextBox textBox;

        private ListBox autoList;

        private SyntaxDocument document;

        private bool autoListVisible;

        private TextPoint autoListPosition = new TextPoint(0, 0);

        private bool showTabGuides;

        private bool showWhitespace;

        public CodeEditorControl()
        {
            this.autoList = new ListBox();
            this.autoList.Visible = false;
            this.autoList.Size = new Size(120, 100);
            this.autoList.DoubleClick += new EventHandler(this.autoList_DoubleClick);
            this.autoList.KeyDown += new KeyEventHandler(this.autoList_KeyDown);
            this.textBox = new TextBox();
            this.textBox.Multiline = true;
            this.textBox.AcceptsReturn = true;
            this.textBox.AcceptsTab = true;
            this.textBox.ScrollBars = ScrollBars.Both;
            this.textBox.WordWrap = false;
            this.textBox.Font = new Font(FontFamily.GenericMonospace, 10F);
            this.textBox.Dock = DockStyle.Fill;
            this.textBox.TextChanged += new EventHandler(this.textBox_TextChanged);
            this.Controls.Add(this.autoList);
            this.Controls.Add(this.textBox);
        }

        public SyntaxDocument Document
        {
            get { return this.document; }
            set
            {
                this.document = value;
                this.document.Change += new EventHandler(this.document_Change);
                this.document_Change(this, EventArgs.Empty);
            }
        }

        public bool ShowTabGuides
        {
            get { return this.showTabGuides; }
            set { this.showTabGuides = value; }
        }

        public bool ShowWhitespace
        {
            get { return this.showWhitespace; }
            set { this.showWhitespace = value; }
        }

        public bool AutoListVisible
        {
            get { return this.autoListVisible; }
            set
            {
                this.autoListVisible = value;
                if (value)
                    this.PlaceAutoList();
                this.autoList.Visible = value;
            }
        }

        public TextPoint AutoListPosition
        {
            get { return this.autoListPosition; }
            set
            {
                this.autoListPosition = value;
                this.PlaceAutoList();
            }
        }

        public void AutoListClear()
        {
            this.autoList.Items.Clear();
        }

        public void AutoListAdd(string text)
        {
            this.autoList.Items.Add(text);
        }

        /// <summary>
        /// Puts the list just below the character at AutoListPosition.
        /// </summary>
        private void PlaceAutoList()
        {
            string[] lines = this.document.Lines;
            int row = Math.Min(this.autoListPosition.Row, lines.Length - 1);
            int index = Math.Min(this.autoListPosition.Column, lines[row].Length);
            for (int i = 0; i < row; i++)
            {
                // The text area breaks rows with '\n' alone, where each of these rows has its '\r'.
                index += lines[i].Length;
            }
            Point point = this.textBox.GetPositionFromCharIndex(Math.Min(index, this.textBox.TextLength));
            this.autoList.Location = new Point(point.X, point.Y + this.textBox.Font.Height);
            this.autoList.BringToFront();
        }

        private void document_Change(object sender, EventArgs e)
        {
            string text = this.document.Text.Replace("\r\n", "\n");
            if (this.textBox.Text.Replace("\r\n", "\n") != text)
            {
                int caret = this.textBox.SelectionStart;
                this.textBox.Text = text;
                this.textBox.SelectionStart = Math.Min(caret, this.textBox.TextLength);
            }
        }

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            if (this.document != null && this.textBox.Text.Replace("\r\n", "\n") != this.document.Text.Replace("\r\n", "\n"))
                this.document.Text = this.textBox.Text;
        }

        private void autoList_DoubleClick(object sender, EventArgs e)
        {
            this.PickAutoListItem();
        }

        private void autoList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                this.PickAutoListItem();
        }

        /// <summary>
        /// Replaces the letters, digits and underscores just before the caret with the selected
        /// item, and moves the caret behind it.
        /// </summary>
        private void PickAutoListItem()
        {
            if (this.autoList.SelectedItem == null)
                return;
            string text = this.textBox.Text;
            int caret = this.textBox.SelectionStart;
            int start = caret;
            while (start > 0 && (char.IsLetterOrDigit(text[start - 1]) || text[start - 1] == '_'))
            {
                start--;
            }
            string item = (string)this.autoList.SelectedItem;
            this.textBox.Text = text.Substring(0, start) + item + text.Substring(caret);
            this.textBox.SelectionStart = start + item.Length;
            this.textBox.Focus();
        }
    }
}
