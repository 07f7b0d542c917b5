namespace Mireto.DP.PSCore.Common.BaseForms
{
    partial class BaseMDIChildForm
    {
        private System.ComponentModel.IContainer components;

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
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(288, 266);
            this.ColorScheme = Syncfusion.Windows.Forms.Office2007Theme.Blue;
            this.Name = "BaseMDIChildForm";
            this.Text = "BaseMDIChildForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.BaseMDIChildForm_FormClosed);
            this.ResumeLayout(false);
        }
    }
}
