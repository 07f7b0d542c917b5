namespace Mireto.DP.Ide.Forms
{
    partial class HelpCommandLineForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HelpCommandLineForm));
            this.tbContent = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.pnlContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            resources.ApplyResources(this.errorProvider, "errorProvider");
            // 
            // pnlContent
            // 
            this.pnlContent.AccessibleDescription = null;
            this.pnlContent.AccessibleName = null;
            resources.ApplyResources(this.pnlContent, "pnlContent");
            this.pnlContent.BackgroundImage = null;
            this.pnlContent.Controls.Add(this.tbContent);
            this.errorProvider.SetError(this.pnlContent, resources.GetString("pnlContent.Error"));
            this.pnlContent.Font = null;
            this.errorProvider.SetIconAlignment(this.pnlContent, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("pnlContent.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.pnlContent, ((int)(resources.GetObject("pnlContent.IconPadding"))));
            // 
            // tbContent
            // 
            this.tbContent.AccessibleDescription = null;
            this.tbContent.AccessibleName = null;
            resources.ApplyResources(this.tbContent, "tbContent");
            this.tbContent.BackColor = System.Drawing.SystemColors.Window;
            this.tbContent.BackgroundImage = null;
            this.errorProvider.SetError(this.tbContent, resources.GetString("tbContent.Error"));
            this.tbContent.Font = null;
            this.errorProvider.SetIconAlignment(this.tbContent, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("tbContent.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.tbContent, ((int)(resources.GetObject("tbContent.IconPadding"))));
            this.tbContent.Name = "tbContent";
            this.tbContent.ReadOnly = true;
            // 
            // HelpCommandLineForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.ColorScheme = Syncfusion.Windows.Forms.Office2007Theme.Blue;
            this.Font = null;
            this.Name = "HelpCommandLineForm";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.pnlContent.ResumeLayout(false);
            this.pnlContent.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TextBox tbContent;
    }
}
