/*
 * Minimal help form with font-based scaling and a 284 by 262 client area; Dispose releases the
 * components container when disposing, which nothing here ever assigns.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Kuineator.Components.Dialog
{
    public class HelpDialog : Form
    {
        private System.ComponentModel.IContainer components = null;

        public HelpDialog()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // HelpDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Name = "HelpDialog";
            this.Text = "ヘルプ";
            this.ResumeLayout(false);

        }
    }
}
