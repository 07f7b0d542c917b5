namespace Mireto.DP.Ide.Forms
{
    partial class SplashScreenForm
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
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose( );
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Mireto.DP.Ide.Forms.SplashScreenForm));
            this.lblDaysRemeaningValue = new System.Windows.Forms.Label();
            this.lblDaysRemeaning = new System.Windows.Forms.Label();
            this.lblLicenseTypeValue = new System.Windows.Forms.Label();
            this.lblLicenseType = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.lblVersionValue = new System.Windows.Forms.Label();
            this.lblCopyrights = new System.Windows.Forms.Label();
            this.tlpHeader = new System.Windows.Forms.TableLayoutPanel();
            this.DP_SplashPanel.SuspendLayout();
            this.tlpHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // DP_SplashPanel
            // 
            resources.ApplyResources(this.DP_SplashPanel, "DP_SplashPanel");
            this.DP_SplashPanel.Controls.Add(this.tlpHeader);
            this.DP_SplashPanel.Controls.Add(this.lblCopyrights);
            this.DP_SplashPanel.FormIcon = null;
            this.DP_SplashPanel.ShowAnimation = false;
            this.DP_SplashPanel.TimerInterval = 60000;
            // 
            // DP_SplashControl
            // 
            this.DP_SplashControl.TimerInterval = 5000;
            // 
            // lblDaysRemeaningValue
            // 
            resources.ApplyResources(this.lblDaysRemeaningValue, "lblDaysRemeaningValue");
            this.lblDaysRemeaningValue.BackColor = System.Drawing.Color.Transparent;
            this.lblDaysRemeaningValue.ForeColor = System.Drawing.Color.White;
            this.lblDaysRemeaningValue.Name = "lblDaysRemeaningValue";
            this.lblDaysRemeaningValue.TextChanged += new System.EventHandler(this.lblDaysRemeaningValue_TextChanged);
            // 
            // lblDaysRemeaning
            // 
            resources.ApplyResources(this.lblDaysRemeaning, "lblDaysRemeaning");
            this.lblDaysRemeaning.BackColor = System.Drawing.Color.Transparent;
            this.lblDaysRemeaning.ForeColor = System.Drawing.Color.White;
            this.lblDaysRemeaning.Name = "lblDaysRemeaning";
            // 
            // lblLicenseTypeValue
            // 
            resources.ApplyResources(this.lblLicenseTypeValue, "lblLicenseTypeValue");
            this.lblLicenseTypeValue.BackColor = System.Drawing.Color.Transparent;
            this.lblLicenseTypeValue.ForeColor = System.Drawing.Color.White;
            this.lblLicenseTypeValue.Name = "lblLicenseTypeValue";
            // 
            // lblLicenseType
            // 
            resources.ApplyResources(this.lblLicenseType, "lblLicenseType");
            this.lblLicenseType.BackColor = System.Drawing.Color.Transparent;
            this.lblLicenseType.ForeColor = System.Drawing.Color.White;
            this.lblLicenseType.Name = "lblLicenseType";
            // 
            // lblVersion
            // 
            resources.ApplyResources(this.lblVersion, "lblVersion");
            this.lblVersion.BackColor = System.Drawing.Color.Transparent;
            this.lblVersion.ForeColor = System.Drawing.Color.White;
            this.lblVersion.Name = "lblVersion";
            // 
            // lblVersionValue
            // 
            resources.ApplyResources(this.lblVersionValue, "lblVersionValue");
            this.lblVersionValue.ForeColor = System.Drawing.Color.White;
            this.lblVersionValue.Name = "lblVersionValue";
            // 
            // lblCopyrights
            // 
            resources.ApplyResources(this.lblCopyrights, "lblCopyrights");
            this.lblCopyrights.BackColor = System.Drawing.Color.Transparent;
            this.lblCopyrights.ForeColor = System.Drawing.Color.White;
            this.lblCopyrights.MaximumSize = new System.Drawing.Size(446, 0);
            this.lblCopyrights.Name = "lblCopyrights";
            // 
            // tlpHeader
            // 
            resources.ApplyResources(this.tlpHeader, "tlpHeader");
            this.tlpHeader.BackColor = System.Drawing.Color.Transparent;
            this.tlpHeader.Controls.Add(this.lblVersion, 1, 1);
            this.tlpHeader.Controls.Add(this.lblDaysRemeaning, 1, 2);
            this.tlpHeader.Controls.Add(this.lblVersionValue, 2, 1);
            this.tlpHeader.Controls.Add(this.lblLicenseType, 1, 0);
            this.tlpHeader.Controls.Add(this.lblDaysRemeaningValue, 2, 2);
            this.tlpHeader.Controls.Add(this.lblLicenseTypeValue, 2, 0);
            this.tlpHeader.Name = "tlpHeader";
            // 
            // SplashScreenForm
            // 
            resources.ApplyResources(this, "$this");
            this.ColorScheme = Syncfusion.Windows.Forms.Office2007Theme.Blue;
            this.Name = "SplashScreenForm";
            this.DP_SplashPanel.ResumeLayout(false);
            this.DP_SplashPanel.PerformLayout();
            this.tlpHeader.ResumeLayout(false);
            this.tlpHeader.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblDaysRemeaningValue;
        private System.Windows.Forms.Label lblDaysRemeaning;
        private System.Windows.Forms.Label lblLicenseTypeValue;
        private System.Windows.Forms.Label lblLicenseType;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label lblVersionValue;
        private System.Windows.Forms.Label lblCopyrights;
        private System.Windows.Forms.TableLayoutPanel tlpHeader;
    }
}
