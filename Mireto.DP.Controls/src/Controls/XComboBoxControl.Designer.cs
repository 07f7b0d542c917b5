namespace Mireto.DP.Controls.Controls
{
    partial class XComboBoxControl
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XComboBoxControl));
            this.cbaContent = new Syncfusion.Windows.Forms.Tools.ComboBoxAdv();
            this.baBrowse = new Syncfusion.Windows.Forms.ButtonAdv();
            this.ilContent = new System.Windows.Forms.ImageList(this.components);
            this.baClear = new Syncfusion.Windows.Forms.ButtonAdv();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.baView = new Syncfusion.Windows.Forms.ButtonAdv();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.cbaContent)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbaContent
            // 
            this.cbaContent.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(251)))));
            resources.ApplyResources(this.cbaContent, "cbaContent");
            this.cbaContent.Name = "cbaContent";
            this.cbaContent.Style = Syncfusion.Windows.Forms.VisualStyle.Office2007;
            this.cbaContent.SelectedIndexChanged += new System.EventHandler(this.cbaContent_SelectedIndexChanged);
            this.cbaContent.Leave += new System.EventHandler(this.cbaContent_Leave);
            this.cbaContent.Enter += new System.EventHandler(this.cbaContent_Enter);
            this.cbaContent.TextChanged += new System.EventHandler(this.cbaContent_TextChanged);
            // 
            // baBrowse
            // 
            resources.ApplyResources(this.baBrowse, "baBrowse");
            this.baBrowse.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Office2007;
            this.baBrowse.ImageList = this.ilContent;
            this.baBrowse.MaximumSize = new System.Drawing.Size(200, 21);
            this.baBrowse.MinimumSize = new System.Drawing.Size(25, 21);
            this.baBrowse.Name = "baBrowse";
            this.toolTip.SetToolTip(this.baBrowse, resources.GetString("baBrowse.ToolTip"));
            this.baBrowse.UseVisualStyle = true;
            this.baBrowse.Click += new System.EventHandler(this.baBrowse_Click);
            // 
            // ilContent
            // 
            this.ilContent.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilContent.ImageStream")));
            this.ilContent.TransparentColor = System.Drawing.Color.Magenta;
            this.ilContent.Images.SetKeyName(0, "view_btn.png");
            this.ilContent.Images.SetKeyName(1, "clear_btn.png");
            this.ilContent.Images.SetKeyName(2, "browse.png");
            this.ilContent.Images.SetKeyName(3, "clear_left.png");
            this.ilContent.Images.SetKeyName(4, "kviewshell.png");
            // 
            // baClear
            // 
            resources.ApplyResources(this.baClear, "baClear");
            this.baClear.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Office2007;
            this.baClear.ImageList = this.ilContent;
            this.baClear.MaximumSize = new System.Drawing.Size(200, 21);
            this.baClear.MinimumSize = new System.Drawing.Size(25, 21);
            this.baClear.Name = "baClear";
            this.toolTip.SetToolTip(this.baClear, resources.GetString("baClear.ToolTip"));
            this.baClear.UseVisualStyle = true;
            this.baClear.UseVisualStyleBackColor = false;
            this.baClear.Click += new System.EventHandler(this.baClear_Click);
            // 
            // baView
            // 
            resources.ApplyResources(this.baView, "baView");
            this.baView.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Office2007;
            this.baView.ImageList = this.ilContent;
            this.baView.MaximumSize = new System.Drawing.Size(200, 21);
            this.baView.MinimumSize = new System.Drawing.Size(25, 21);
            this.baView.Name = "baView";
            this.toolTip.SetToolTip(this.baView, resources.GetString("baView.ToolTip"));
            this.baView.UseVisualStyle = true;
            this.baView.Click += new System.EventHandler(this.baView_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.cbaContent, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.baView, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.baBrowse, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.baClear, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // XComboBoxControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tableLayoutPanel1);
            this.MaximumSize = new System.Drawing.Size(5000, 21);
            this.MinimumSize = new System.Drawing.Size(100, 21);
            this.Name = "XComboBoxControl";
            this.EnabledChanged += new System.EventHandler(this.XComboBoxControl_EnabledChanged);
            ((System.ComponentModel.ISupportInitialize)(this.cbaContent)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Syncfusion.Windows.Forms.Tools.ComboBoxAdv cbaContent;
        private Syncfusion.Windows.Forms.ButtonAdv baBrowse;
        private Syncfusion.Windows.Forms.ButtonAdv baClear;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ImageList ilContent;
        private Syncfusion.Windows.Forms.ButtonAdv baView;
    }
}
