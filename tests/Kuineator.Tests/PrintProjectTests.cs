/*
 * Exercises printing and project loading from the main form. Printing goes through
 * form.printmag.doc_set, whose PrintController the tests swap. A PreviewPrintController counts
 * pages without output. A StandardPrintController sends the active tab's text out to a printer,
 * and the test then looks for that text in a PDF. The project test captures Console output while a
 * Project is built and added to PropertyManager's list, then copies the count into
 * form.property.projectnum.
 */
using System;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using Kuineator.Components.Window;
using Kuineator.Tools;
using PropertyManager = Kuineator.Tools.PropertyManager;
using Xunit;

namespace Kuineator.Tests
{
    public class PrintProjectTests
    {
        [Theory]
        [InlineData(5, false)]
        [InlineData(200, true)]
        public void PreviewPrintsTheActiveTabOnAsManyPagesAsItNeeds(int lines, bool more)
        {
            using (Kuineator form = Ui.Start())
            {
                Ui.Click(form, "ファイル", "新規作成");
                // The text is "line", then "\r\nline 1" and so on, so `lines` is the total line
                // count. 5 lines fit on one page, while 200 need more.
                StringBuilder text = new StringBuilder("line");
                for (int i = 1; i < lines; i++)
                {
                    text.Append("\r\nline " + i);
                }
                EditWindow tab = Ui.Active(form);
                tab.syntaxDocument1.Text = text.ToString();
                PreviewPrintController preview = new PreviewPrintController();
                form.printmag.doc_set.PrintController = preview;
                form.printmag.doc_set.Print();
                // GetPreviewPageInfo returns one entry per printed page.
                Assert.Equal(more, preview.GetPreviewPageInfo().Length > 1);
            }
        }

        [Fact]
        public void PrintPutsTheActiveTabsTextOnThePdfPrinter()
        {
            // Ticks make the marker unique to this run, so an older PDF holding similar text
            // cannot satisfy the test.
            string marker = "printed " + DateTime.Now.Ticks;
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "PDF");
            // Starting one second before now allows for timestamp rounding, so a file written at
            // once still counts as new.
            DateTime start = DateTime.Now.AddSeconds(-1);
            using (Kuineator form = Ui.Start())
            {
                Ui.Click(form, "ファイル", "新規作成");
                Ui.Active(form).syntaxDocument1.Text = marker;
                form.printmag.doc_set.PrintController = new StandardPrintController();
                form.printmag.doc_set.Print();
            }
            // Polls up to 60 times at 500 ms, about 30 seconds, because the PDF appears only after
            // the print job is handled outside the form. Each recent PDF is converted with
            // pdftotext, whose "-" argument sends the text to standard output.
            for (int i = 0; i < 60; i++)
            {
                System.Threading.Thread.Sleep(500);
                foreach (string pdf in Directory.Exists(dir) ? Directory.GetFiles(dir, "*.pdf") : new string[0])
                {
                    if (File.GetLastWriteTime(pdf) < start)
                        continue;
                    System.Diagnostics.Process text = System.Diagnostics.Process.Start(
                        new System.Diagnostics.ProcessStartInfo("pdftotext", "\"" + pdf + "\" -") { RedirectStandardOutput = true, UseShellExecute = false });
                    if (text.StandardOutput.ReadToEnd().Contains(marker))
                        return;
                }
            }
            Assert.Fail("no PDF in " + dir + " holds " + marker);
        }

        [Fact]
        public void OpenProjectListsEachEntryAndCountsTheProject()
        {
            // The expected output has one line per file line: "<a>" for "<a>", an empty line for
            // "x", and "<c>" for "b <c>". Each line written is thus the angle-bracketed part of
            // its line.
            string path = Ui.ShiftJisFile("p.kproj", "<a>\nx\nb <c>\n");
            using (Kuineator form = Ui.Start())
            {
                TextWriter console = Console.Out;
                StringWriter written = new StringWriter();
                Console.SetOut(written);
                try
                {
                    PropertyManager.project.projects.Add(new Project(path));
                    // projects is reached through the type, so it is static state shared across
                    // tests. A count of 1 holds only if no earlier test left a project in it.
                    form.property.projectnum = PropertyManager.project.projects.Count;
                }
                finally
                {
                    // Restoring Console.Out in finally keeps a throwing constructor from leaving
                    // later tests writing into the StringWriter.
                    Console.SetOut(console);
                }
                Assert.Equal("<a>\n\n<c>\n", written.ToString());
                Assert.Equal(1, form.property.projectnum);
            }
        }
    }
}
