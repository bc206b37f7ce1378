/*
 * Static helpers open the standard print, preview and page-setup dialogs over one
 * PrintingManager's shared PrintDocument and settings objects, so choices made in setup carry into
 * printing. Printing starts only when the print dialog returns OK, and only the preview dialog is
 * disposed afterwards.
 */
using System.Windows.Forms;

using Kuineator.Tools;

namespace Kuineator.Settings
{
    class PrintControl
    {
        public static void printDisplay(PrintingManager manager)
        {
            PrintDialog dialog = new PrintDialog();
            dialog.Document = manager.doc_set;
            dialog.PrinterSettings = manager.print_set;
            if (dialog.ShowDialog() == DialogResult.OK)
                dialog.Document.Print();
        }

        public static void printPreview(PrintingManager manager)
        {
            PrintPreviewDialog dialog = new PrintPreviewDialog();
            dialog.Document = manager.doc_set; 
            dialog.ShowDialog();
            dialog.Dispose();
        }

        public static void printSetup(PrintingManager manager)
        {
            PageSetupDialog dialog = new PageSetupDialog();
            dialog.Document = manager.doc_set;
            dialog.PageSettings = manager.page_set;
            dialog.PrinterSettings = manager.print_set;
            dialog.ShowDialog(); 
        }
    }
}
