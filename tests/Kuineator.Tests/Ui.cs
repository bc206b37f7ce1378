/*
 * Shared helpers start the main form, drive it through menus and document edits, and write
 * Shift_JIS fixture files. The assembly attribute turns off parallel test runs, so forms and the
 * static state behind them serve one test at a time. Start and Click call Application.DoEvents, so
 * queued window messages are handled before a test reads any state.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Fireball.Syntax;
using Fireball.Windows.Forms;
using Kuineator.Components.Window;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Kuineator.Tests
{
    /// <summary>
    /// Starts the main form as Program.Main does and drives it the way a user does.
    /// </summary>
    static class Ui
    {
        public static Kuineator Start()
        {
            Kuineator form = new Kuineator();
            form.Show();
            form.Activate();
            // Showing and activating queue window messages, and DoEvents handles them before the
            // form is handed to the test.
            Application.DoEvents();
            return form;
        }

        public static void Click(Kuineator form, string menu, string item)
        {
            // Only the top level and its direct drop-down items are searched. An unmatched pair
            // throws ArgumentException with "menu > item" as the message.
            foreach (ToolStripMenuItem top in form.MainMenuStrip.Items)
            {
                if (top.Text != menu)
                    continue;
                foreach (ToolStripItem each in top.DropDownItems)
                {
                    if (each.Text == item)
                    {
                        each.PerformClick();
                        Application.DoEvents();
                        return;
                    }
                }
            }
            throw new ArgumentException(menu + " > " + item);
        }

        public static EditWindow Active(Kuineator form)
        {
            // Returns null when nothing is active. The cast throws if the active content is a tool
            // window rather than an edit tab.
            return (EditWindow)form.dockPanel1.ActiveContent;
        }

        public static CodeEditorControl Editor(EditWindow window)
        {
            // Relies on the editor control being the tab's first child.
            return (CodeEditorControl)window.Controls[0];
        }

        /// <summary>
        /// Types text at the end of the document one character at a time, '\n' being Enter.
        /// </summary>
        public static void Type(SyntaxDocument doc, string text)
        {
            foreach (char c in text)
            {
                // Lines are read again for each character because "\n" adds a line. For "ab", the
                // next character goes in at column 2 of row 0.
                string[] lines = doc.Lines;
                doc.InsertText(c.ToString(), lines[lines.Length - 1].Length, lines.Length - 1);
            }
        }

        public static string ShiftJisFile(string name, string text)
        {
            // Fixtures share one temp subfolder, and a repeated name overwrites the file, so each
            // run starts from the given text.
            string dir = Path.Combine(Path.GetTempPath(), "kuineator-tests");
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name);
            File.WriteAllBytes(path, Encoding.GetEncoding("shift_jis").GetBytes(text));
            return path;
        }
    }
}
