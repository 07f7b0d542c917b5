namespace Mireto.DP.Ide.Forms
{
    partial class PurchaseForm
    {
        /// <summary>
        /// Designer variable used to keep track of non-visual components.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes resources used by the control.
        /// </summary>
        /// <param name="disposing">
        /// <b>true</b> if managed resources should be disposed; otherwise, <b>false</b>.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Mireto.DP.Ide.Forms.PurchaseForm));
            this.lblContentPart1 = new System.Windows.Forms.Label();
            this.lblContentPart2 = new System.Windows.Forms.Label();
            this.logoControl = new Mireto.DP.Controls.Controls.LogoControl();
            this.tbCode = new System.Windows.Forms.TextBox();
            this.lblCode = new System.Windows.Forms.Label();
            this.pnlSubmit = new System.Windows.Forms.Panel();
            this.baPurchase = new Syncfusion.Windows.Forms.ButtonAdv();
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
            this.pnlContent.Controls.Add(this.lblContentPart2);
            this.pnlContent.Controls.Add(this.lblContentPart1);
            this.pnlContent.Controls.Add(this.logoControl);
            resources.ApplyResources(this.pnlContent, "pnlContent");
            // 
            // lblContentPart1
            // 
            resources.ApplyResources(this.lblContentPart1, "lblContentPart1");
            this.lblContentPart1.Name = "lblContentPart1";
            // 
            // lblContentPart2
            // 
            resources.ApplyResources(this.lblContentPart2, "lblContentPart2");
            this.lblContentPart2.Name = "lblContentPart2";
            // 
            // logoControl
            // 
            resources.ApplyResources(this.logoControl, "logoControl");
            this.logoControl.MaximumSize = new System.Drawing.Size(0, 65);
            this.logoControl.MinimumSize = new System.Drawing.Size(400, 65);
            this.logoControl.Name = "logoControl";
            // 
            // tbCode
            // 
            resources.ApplyResources(this.tbCode, "tbCode");
            this.tbCode.Name = "tbCode";
            // 
            // lblCode
            // 
            resources.ApplyResources(this.lblCode, "lblCode");
            this.lblCode.Name = "lblCode";
            // 
            // pnlSubmit
            // 
            this.pnlSubmit.Controls.Add(this.baPurchase);
            resources.ApplyResources(this.pnlSubmit, "pnlSubmit");
            this.pnlSubmit.Name = "pnlSubmit";
            // 
            // baPurchase
            // 
            this.baPurchase.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Office2007;
            resources.ApplyResources(this.baPurchase, "baPurchase");
            this.baPurchase.Name = "baPurchase";
            this.baPurchase.UseVisualStyle = true;
            this.baPurchase.Click += new System.EventHandler(this.baSubmit_Click);
            // 
            // PurchaseForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ColorScheme = Syncfusion.Windows.Forms.Office2007Theme.Blue;
            this.Name = "PurchaseForm";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.pnlContent.ResumeLayout(false);
            this.pnlContent.PerformLayout();
            this.pnlSubmit.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Label lblContentPart1;
        private System.Windows.Forms.Label lblContentPart2;
        private Mireto.DP.Controls.Controls.LogoControl logoControl;
        private System.Windows.Forms.TextBox tbCode;
        private System.Windows.Forms.Label lblCode;
        private System.Windows.Forms.Panel pnlSubmit;
        private Syncfusion.Windows.Forms.ButtonAdv baPurchase;
    }
}
