/*
 * Entry point: it turns on visual styles and GDI text rendering by default, then runs the
 * Kuineator form's message loop until that form closes.
 */
using System;
using System.Windows.Forms;

namespace Kuineator
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Kuineator());
        }
    }
}
