namespace Mireto.DP.Ide.Forms
{
    partial class FreeRegistrationDialogForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lblHeader;        
        private System.Windows.Forms.Label lblCode;
        private System.Windows.Forms.TextBox tbCode;
        private Controls.Controls.LogoControl logoControl;      
        private System.Windows.Forms.Panel pnlSubmit;      
        private Syncfusion.Windows.Forms.ButtonAdv baGetFreeRegCode;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FreeRegistrationDialogForm));
            this.lblHeader = new System.Windows.Forms.Label();
            this.lblCode = new System.Windows.Forms.Label();
            this.tbCode = new System.Windows.Forms.TextBox();
            this.baGetFreeRegCode = new Syncfusion.Windows.Forms.ButtonAdv();
            this.pnlSubmit = new System.Windows.Forms.Panel();
            this.logoControl = new Controls.Controls.LogoControl();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.pnlContent.SuspendLayout();
            this.pnlSubmit.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlContent
            // 
            this.pnlContent.Controls.Add(this.tbCode);
            this.pnlContent.Controls.Add(this.lblCode);
            this.pnlContent.Controls.Add(this.pnlSubmit);
            this.pnlContent.Controls.Add(this.lblHeader);
            this.pnlContent.Controls.Add(this.logoControl);
            resources.ApplyResources(this.pnlContent, "pnlContent");
            // 
            // lblHeader
            // 
            resources.ApplyResources(this.lblHeader, "lblHeader");
            this.lblHeader.Name = "lblHeader";
            // 
            // lblCode
            // 
            resources.ApplyResources(this.lblCode, "lblCode");
            this.lblCode.Name = "lblCode";
            // 
            // tbCode
            // 
            resources.ApplyResources(this.tbCode, "tbCode");
            this.tbCode.Name = "tbCode";
            // 
            // baGetFreeRegCode
            // 
            this.baGetFreeRegCode.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Metro;
            resources.ApplyResources(this.baGetFreeRegCode, "baGetFreeRegCode");
            this.baGetFreeRegCode.Name = "baGetFreeRegCode";
            this.baGetFreeRegCode.UseVisualStyle = true;
            this.baGetFreeRegCode.Click += new System.EventHandler(this.baGetFreeRegCode_Click);
            // 
            // pnlSubmit
            // 
            this.pnlSubmit.Controls.Add(this.baGetFreeRegCode);
            resources.ApplyResources(this.pnlSubmit, "pnlSubmit");
            this.pnlSubmit.Name = "pnlSubmit";
            // 
            // logoControl
            // 
            resources.ApplyResources(this.logoControl, "logoControl");
            this.logoControl.MaximumSize = new System.Drawing.Size(0, 65);
            this.logoControl.MinimumSize = new System.Drawing.Size(400, 70);
            this.logoControl.Name = "logoControl";
            // 
            // FreeRegistrationDialogForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ColorScheme = Syncfusion.Windows.Forms.Office2007Theme.Blue;
            this.Name = "FreeRegistrationDialogForm";
            this.ShowInTaskbar = true;
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.pnlContent.ResumeLayout(false);
            this.pnlContent.PerformLayout();
            this.pnlSubmit.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
