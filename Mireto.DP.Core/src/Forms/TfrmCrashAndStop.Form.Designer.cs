namespace Mireto.DP.Core.Forms
{
    partial class TfrmCrashAndStop
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TfrmCrashAndStop));
            this.Label2 = new System.Windows.Forms.Label();
            this.lblErrorCategory = new System.Windows.Forms.Label();
            this.Label4 = new System.Windows.Forms.Label();
            this.lblErrorDescription = new System.Windows.Forms.Label();
            this.Label3 = new System.Windows.Forms.Label();
            this.lblErrorCode = new System.Windows.Forms.Label();
            this.Label5 = new System.Windows.Forms.Label();
            this.lblStep = new System.Windows.Forms.Label();
            this.btnOK = new Syncfusion.Windows.Forms.ButtonAdv();
            this.memMsg = new System.Windows.Forms.TextBox();
            this.Panel1 = new System.Windows.Forms.Panel();
            this.lblBanner = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.Panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // Label2
            // 
            resources.ApplyResources(this.Label2, "Label2");
            this.Label2.Name = "Label2";
            // 
            // lblErrorCategory
            // 
            resources.ApplyResources(this.lblErrorCategory, "lblErrorCategory");
            this.lblErrorCategory.Name = "lblErrorCategory";
            // 
            // Label4
            // 
            resources.ApplyResources(this.Label4, "Label4");
            this.Label4.Name = "Label4";
            // 
            // lblErrorDescription
            // 
            resources.ApplyResources(this.lblErrorDescription, "lblErrorDescription");
            this.lblErrorDescription.Name = "lblErrorDescription";
            // 
            // Label3
            // 
            resources.ApplyResources(this.Label3, "Label3");
            this.Label3.Name = "Label3";
            // 
            // lblErrorCode
            // 
            resources.ApplyResources(this.lblErrorCode, "lblErrorCode");
            this.lblErrorCode.Name = "lblErrorCode";
            // 
            // Label5
            // 
            resources.ApplyResources(this.Label5, "Label5");
            this.Label5.Name = "Label5";
            // 
            // lblStep
            // 
            resources.ApplyResources(this.lblStep, "lblStep");
            this.lblStep.Name = "lblStep";
            // 
            // btnOK
            // 
            this.btnOK.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Windows7;
            this.btnOK.BackColor = System.Drawing.SystemColors.Control;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyle = true;
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOKClick);
            // 
            // memMsg
            // 
            this.memMsg.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.memMsg, "memMsg");
            this.memMsg.Name = "memMsg";
            this.memMsg.ReadOnly = true;
            // 
            // Panel1
            // 
            this.Panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(165)))), ((int)(((byte)(181)))));
            this.Panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Panel1.Controls.Add(this.lblBanner);
            resources.ApplyResources(this.Panel1, "Panel1");
            this.Panel1.Name = "Panel1";
            // 
            // lblBanner
            // 
            resources.ApplyResources(this.lblBanner, "lblBanner");
            this.lblBanner.Name = "lblBanner";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // TfrmCrashAndStop
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ColorScheme = Syncfusion.Windows.Forms.Office2007Theme.Blue;
            this.Controls.Add(this.Label2);
            this.Controls.Add(this.lblErrorCategory);
            this.Controls.Add(this.Label4);
            this.Controls.Add(this.lblErrorDescription);
            this.Controls.Add(this.Label3);
            this.Controls.Add(this.lblErrorCode);
            this.Controls.Add(this.Label5);
            this.Controls.Add(this.lblStep);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.memMsg);
            this.Controls.Add(this.Panel1);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "TfrmCrashAndStop";
            this.Load += new System.EventHandler(this.TfrmCrashAndStop_Load);
            this.Closed += new System.EventHandler(this.FormClose);
            this.Panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    
        public System.Windows.Forms.Label Label2;
        public System.Windows.Forms.Label lblErrorCategory;
        public System.Windows.Forms.Label Label4;
        public System.Windows.Forms.Label lblErrorDescription;
        public System.Windows.Forms.Label Label3;
        public System.Windows.Forms.Label lblErrorCode;
        public System.Windows.Forms.Label Label5;
        public System.Windows.Forms.Label lblStep;
        public Syncfusion.Windows.Forms.ButtonAdv btnOK;
        public System.Windows.Forms.TextBox memMsg;
        public System.Windows.Forms.Panel Panel1;
        public System.Windows.Forms.Label lblBanner;
        #endregion
    
    }
}
