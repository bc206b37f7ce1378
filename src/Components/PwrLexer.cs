/*
 * Watches edits in a Fireball code editor and drives its auto-completion list. Each TextChanged
 * call compares the document's current lines with the snapshot in lines: Matches finds the first
 * changed row, MatchesWord finds the first changed column, and ActionJudge classifies the edit
 * with the LexerPrim codes. ParserText then asks InJudge and InStringJudge whether that point lies
 * inside braces or a quoted string. Outside them the list is shown, inside them it is hidden, and
 * a new line after a block header gets an end line. Every position is measured against the
 * snapshot, so it is refreshed after each handled change.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using Fireball.Windows.Forms;
using Fireball.Syntax;
using System.Windows.Forms;

namespace Kuineator.Components
{
    class PwrLexer
    {
        /// <summary>
        /// The editor whose auto list is shown, hidden and positioned here.
        /// </summary>
        private CodeEditorControl control;

        private SyntaxDocument doc;

        /// <summary>
        /// The lines as they were after the last handled change. They are compared with doc.Lines
        /// to locate each edit.
        /// </summary>
        private string[] lines;

        /// <summary>
        /// Starts false, so the first qualifying multibyte change is the one whose character is
        /// removed.
        /// </summary>
        private bool multibyteDeleted = false;

        public PwrLexer(SyntaxDocument document,CodeEditorControl editor)
        {
            this.control = editor;
            this.doc = document;
            // Clears any completion entries, so the list starts empty for this document.
            editor.AutoListClear();

            editor.ShowTabGuides = true;
            editor.ShowWhitespace = true;

            this.lines = document.Lines;
        }

        public void TextChanged()
        {
            // This compares array references, not contents. It returns only when the document
            // gives back the very array stored in lines.
            if (this.doc.Lines == this.lines) return;
            // Old ["ab"] and new ["abc"] give row 0 and pos 2: the first row that differs and the
            // first column within it.
            int row = Matches(doc.Lines, lines);
            int pos = MatchesWord(row);

            // row equals doc.Lines.Length when trailing lines were removed, and there is no
            // character to inspect then.
            if (row < doc.Lines.Length)
            {
                if (pos < doc.Lines[row].Length)
                {
                    // This handles characters of more than two UTF-8 bytes (three for typical kana
                    // or kanji, two for accented Latin). multibyteDeleted alternates, so one such
                    // change deletes the character and the next leaves it. A deletion that only
                    // brings such a character to pos is not one of them.
                    if (Encoding.UTF8.GetByteCount(doc.Lines[row].Substring(pos, 1)) > 2
                        && ActionJudge(row, pos) != LexerPrim.DELETE)
                    {
                        if (multibyteDeleted)
                            multibyteDeleted = false;
                        else
                        {
                            multibyteDeleted = true;
                            doc.DeleteRange(new TextRange(pos, row, pos + 1, row));
                        }
                    }
                }
                
            }

            this.ParserText(row, pos);

            // Refreshed only after parsing, because ParserText's delete branch reads the removed
            // character from the old snapshot.
            this.lines = this.doc.Lines;
            // Keeps a visible list anchored at the changed column.
            if(this.control.AutoListVisible)
                this.control.AutoListPosition = new TextPoint(pos, row);
        }

        private void ParserText(int row, int pos)
        {
            try
            {
                // Relies on LexerPrim.Instance having run. Otherwise every code is 0 and each edit
                // takes the ANOMALY branch.
                int TextState = ActionJudge(row, pos);

                if (TextState == LexerPrim.ANOMALY)
                {
                    if (this.control.AutoListVisible)
                        this.control.AutoListVisible = false;
                    return;
                }
                else if (TextState == LexerPrim.INSERT)
                {
                    char TextChar;
                    // An empty changed row is treated as a typed newline, '\r'.
                    if (doc.Lines[row] == "")
                        TextChar = '\r';
                    else
                        TextChar = doc.Lines[row][pos];
                    Console.Write(TextChar.ToString() + "\n");
                    // Outside braces and strings, a newline may add an end line and any other
                    // character shows the list. Inside them, the list is hidden.
                    if (!InJudge(row, pos))
                    {
                        if (TextChar == '\r')
                        {
                            Console.Write(row + "\n");
                            this.parseNewLine(row);
                        }
                        else if(!this.control.AutoListVisible)
                            this.control.AutoListVisible = true;
                    }
                    else
                    {
                        if (control.AutoListVisible)
                            this.control.AutoListVisible = false;
                    }
                }
                else
                {
                    char TextChar;
                    // Reads the removed character from the old snapshot, since it is gone from
                    // doc.
                    if (lines[row] == "")
                        TextChar = '\r';
                    else
                        TextChar = lines[row][pos];
                    Console.Write(TextChar.ToString() + "\n");
                    // Tests the deletion point in the new text. The list is shown only outside
                    // braces and strings.
                    if (!InJudge(row, pos))
                    {
                        if (!this.control.AutoListVisible)
                            this.control.AutoListVisible = true;
                    }
                    else
                    {
                        if (control.AutoListVisible)
                            this.control.AutoListVisible = false;
                    }
                }
                
                
            }
            catch
            {
                // Any exception, such as an index past a row's end, hides the list instead of
                // propagating.
                this.control.AutoListVisible = false;
                return;
            }
        }

        private void ParserAllText()
        {

        }

        private void SyntaxHighLight(int row, int start, int end)
        {

        }
        private void SyntaxHighLightALL()
        {

        }

        /// <summary>
        /// Returns the first line index whose text differs once '\r' is removed, or the shorter
        /// length when one array is a prefix of the other. ["x","y","z"] against ["x","q"] gives 1,
        /// and ["x","y"] against ["x"] also gives 1.
        /// </summary>
        private int Matches(string[] a, string[] b)
        {
            int min;
            if (a.Length < b.Length)
                min = a.Length;
            else
                min = b.Length;
            for (int i = 0; i < min; i++)
            {

                if(a[i].Replace("\r","") != b[i].Replace("\r",""))
                    return i;
            }
            return min;
        }

        /// <summary>
        /// Returns the column of the first differing character in row, or 0 when row is past the
        /// end of either array. '\r' is not stripped here. "int" against "inxt" gives 2, and "ab"
        /// against "abc" gives 2, the shorter length.
        /// </summary>
        private int MatchesWord(int row)
        {
            if (this.doc.Lines.Length == row)
            {
                return 0;
            }
            else if (this.lines.Length == row)
            {
                return 0;
            }
            else
            {
                int min;
                if (doc.Lines[row].Length < lines[row].Length)
                    min = doc.Lines[row].Length;
                else
                    min = lines[row].Length;

                for (int i = 0; i < min; i++)
                {
                    if (doc.Lines[row][i] != lines[row][i])
                        return i;
                }
                
                return min;
            }
        }

        /// <summary>
        /// Flattens (row, pos) into a text offset, counting one separator after each earlier line.
        /// A row past the end gives the full text length, and pos is clamped to the row's length.
        /// For lines ["ab","cde"], (1, 2) gives 3 + 2 = 5.
        /// </summary>
        private int LinesTextConvert(int row,int pos)
        {
            if(doc.Lines.Length <= row)
            {
                return doc.Text.Length;
            }

            int sum = 0;
            for (int i = 0; i < row; i++)
            {
                 sum += doc.Lines[i].Length + 1;
            }

            if (this.doc.Lines[row].Length <= pos)
                return sum + doc.Lines[row].Length;
            else
                return sum + pos;
        }

        /// <summary>
        /// The inverse of the overload above: it subtracts each line's length plus one while pos
        /// lies beyond that line. For ["ab","cde"], 5 gives [1, 2] and 3 gives [1, 0]. An offset at
        /// or past the text length gives the end of the last line.
        /// </summary>
        private int[] LinesTextConvert(int pos)
        {
            if(this.doc.Text.Length <= pos)
            {
                return new int[]{this.doc.Lines.Length - 1,this.doc.Lines[this.doc.Lines.Length - 1].Length};
            }
            int i;
            for (i= 0; i < this.doc.Lines.Length && pos > this.doc.Lines[i].Length;i++)
            {
                pos -= this.doc.Lines[i].Length + 1;
            }
            if (this.doc.Lines.Length == i)
            {
                return new int[] { this.doc.Lines.Length - 1,
                                   this.doc.Lines[this.doc.Lines.Length - 1].Length };
            }
            else
                return new int[] { i,pos };
        }

        /// <summary>
        /// The checks run in a fixed order. A row or column equal to the new length means text was
        /// removed there, and one equal to the old length means text was added. After that, line
        /// counts and then row lengths decide. Old "ab" to new "abc" gives pos 2, which equals the
        /// old length, so the result is INSERT. The reverse edit hits the new length first and
        /// gives DELETE. Same-size replacements and any exception give ANOMALY.
        /// </summary>
        private int ActionJudge(int row,int pos)
        {
            try
            {
                if (row == doc.Lines.Length)
                    return LexerPrim.DELETE;
                else if (row == lines.Length)
                    return LexerPrim.INSERT;
                else if (pos == doc.Lines[row].Length)
                    return LexerPrim.DELETE;
                else if (pos == lines[row].Length)
                    return LexerPrim.INSERT;
                else if (lines.Length < doc.Lines.Length)
                    return LexerPrim.INSERT;
                else if (lines.Length > doc.Lines.Length)
                    return LexerPrim.DELETE;
                else if (lines[row].Length < doc.Lines[row].Length)
                    return LexerPrim.INSERT;
                else if (doc.Lines[row].Length < lines[row].Length)
                    return LexerPrim.DELETE;
                return LexerPrim.ANOMALY;
            }
            catch { return LexerPrim.ANOMALY; }
        }

        /// <summary>
        /// Returns true when pos is on a brace or quote, follows an unclosed '{' counted from the
        /// top of the document, or sits inside a string. For an empty row it judges the last
        /// character of the row above by brace state alone, so a new line after "func f {" counts
        /// as inside. An empty row 0 makes row -1 and throws, and ParserText catches that.
        /// </summary>
        private bool InJudge(int row,int pos)
        {
            bool emptyRow = false;
            if (doc.Lines[row] == "")
            {
                row--;
                pos = doc.Lines[row].Length-1;
                emptyRow = true;
            }
            else
            {
                if (doc.Lines[row][pos] == '{' || doc.Lines[row][pos] == '}')
                    return true;
                else if (doc.Lines[row][pos] == '"' || doc.Lines[row][pos] == '\'')
                    return true;
            }
                
            // A '{' inside a string is ignored. A '}' always closes, and sta moves to it so string
            // scanning restarts there.
            bool outsideBraces = true;
            // The brace state is a single flag, not a depth: "{{}" leaves the scan outside braces
            // after its '}'.
            int sta = 0;
            int wk = 0;
            for (int i = 0; i < row; i++)
            {
                wk = 0;
                // sta resets for each row, so string checks never span lines, while the brace flag
                // carries over.
                sta = 0;
                while (wk < doc.Lines[i].Length)
                {
                    if (outsideBraces)
                    {
                        wk = doc.Lines[i].IndexOf('{', wk);
                        if (wk == -1) break;
                        if (!InStringJudge(i, wk, sta))
                            outsideBraces = false;
                        wk++;
                    }
                    else
                    {
                        wk = doc.Lines[i].IndexOf('}', wk);
                        if (wk == -1) break;
                        sta = wk;
                        wk++;
                        outsideBraces = true;
                    }
                }
            }
            sta = 0;
            wk = 0;
            // The current row is scanned only up to pos. A '{' exactly at pos still counts, which
            // matters in the empty-row case, where pos is the last character of the row above.
            while (wk < pos)
            {
                if (outsideBraces)
                {
                    wk = doc.Lines[row].IndexOf('{', wk);
                    if (wk == -1 || wk > pos) break;
                    if (!InStringJudge(row, wk, sta))
                        outsideBraces = false;
                    wk++;
                }
                else
                {
                    wk = doc.Lines[row].IndexOf('}', wk);
                    if (wk == -1 || wk > pos) break;
                    sta = wk;
                    wk++;
                    outsideBraces = true;
                }
            }
            if(emptyRow)
                return !outsideBraces;
            else if(outsideBraces)
                return InStringJudge(row, pos, sta);
            return true;
        }

        /// <summary>
        /// Walks quote pairs from start. Mode 0 jumps to the nearer of the next '"' or '\'', and
        /// modes 1 and 2 jump to the matching closing quote, so a quote of the other kind inside a
        /// string is skipped. cnt ends as the number of quotes found at or before pos, and an odd
        /// count means inside a string. For the line a "bc" d, pos 4 finds only the quote at 2 (cnt
        /// 1, inside), and pos 7 finds 2 and 5 (cnt 2, outside).
        /// </summary>
        private bool InStringJudge(int row, int pos, int start)
        {
            if (doc.Lines[row].Length <= pos || pos == -1)
                return false;
                
                
            if (this.doc.Lines[row][pos] == '"' || this.doc.Lines[row][pos] == '\'')
                return true;
            int cnt = -1;   //隠しカウント
            int mode = 0;   //' or " 
            for (int i = start; i <= pos && i > -1; cnt++)
            {
                if (mode == 0)
                {
                    // Stepping back one lets the first search include a quote at start itself.
                    if (i == start)
                        i--;
                    int doubleQuote = this.doc.Lines[row].IndexOf('"', i + 1);
                    int singleQuote = this.doc.Lines[row].IndexOf('\'', i + 1);
                    if (doubleQuote < singleQuote)
                    {
                        if (doubleQuote > -1)
                        {
                            i = doubleQuote;
                            mode = 1;
                        }
                        else
                        {
                            i = singleQuote;
                            mode = 2;
                        }
                    }
                    else if (singleQuote > -1)
                    {
                        i = singleQuote;
                        mode = 2;
                    }
                    else
                    {
                        i = doubleQuote;
                        mode = 1;
                    }
                }
                else if (mode== 1)
                {
                    i = this.doc.Lines[row].IndexOf('"', i + 1);
                    mode = 0;
                }
                else
                {
                    i = this.doc.Lines[row].IndexOf('\'', i + 1);
                    mode = 0;
                }
                
            }
            if (cnt % 2 == 1)
                return true;
            return false;
        }

        private void parseNewLine(int row)
        {
            // Adds an end line when the line above starts, after optional whitespace, with block
            // followed by a non-alphanumeric character. After Enter at the end of "block x", the
            // lines become "block x", "", "end". A bare "block" at the end of a line does not
            // match.
            Regex re = new Regex(@"^[\t\s]*block[^a-zA-Z0-9]");
            if (re.IsMatch(this.doc.Lines[row - 1]))
            {
                // The snapshot is refreshed before the insert, so a later comparison sees only the
                // added text as new.
                this.lines = doc.Lines;
                this.doc.InsertText("\nend",0, row);
            }
        }

        private void InsertString(string str, int pos, int row)
        {
            // Refreshes the snapshot before editing, as parseNewLine does, and DeleteString does
            // the same.
            this.lines = this.doc.Lines;
            this.doc.InsertText(str, pos, row);
        }

        private void DeleteString(int spos, int srow, int epos, int erow)
        {
            this.lines = this.doc.Lines;
            this.doc.DeleteRange(new TextRange(spos, srow, epos, erow));
        }
    }
}
