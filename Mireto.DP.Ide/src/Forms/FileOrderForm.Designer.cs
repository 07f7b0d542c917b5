namespace Mireto.DP.Ide.Forms
{
    partial class FileOrderForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListBox lbItems;
        private Syncfusion.Windows.Forms.ButtonAdv baUp;
        private Syncfusion.Windows.Forms.ButtonAdv baDown;
        private System.Windows.Forms.Label lblFullFileName;
        private System.Windows.Forms.Panel pnlList;
        private System.Windows.Forms.ToolTip toolTip;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileOrderForm));
            this.lbItems = new System.Windows.Forms.ListBox();
            this.baUp = new Syncfusion.Windows.Forms.ButtonAdv();
            this.baDown = new Syncfusion.Windows.Forms.ButtonAdv();
            this.lblFullFileName = new System.Windows.Forms.Label();
            this.pnlList = new System.Windows.Forms.Panel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.pnlContent.SuspendLayout();
            this.pnlList.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlContent
            // 
            this.pnlContent.Controls.Add(this.pnlList);
            this.pnlContent.Controls.Add(this.lblFullFileName);
            resources.ApplyResources(this.pnlContent, "pnlContent");
            // 
            // lbItems
            // 
            resources.ApplyResources(this.lbItems, "lbItems");
            this.lbItems.FormattingEnabled = true;
            this.lbItems.Name = "lbItems";
            this.lbItems.SelectedIndexChanged += new System.EventHandler(this.lbItems_SelectedIndexChanged);
            // 
            // baUp
            // 
            resources.ApplyResources(this.baUp, "baUp");
            this.baUp.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Metro;
            this.baUp.ButtonType = Syncfusion.Windows.Forms.Tools.ButtonTypes.Up;
            this.baUp.Name = "baUp";
            this.baUp.UseVisualStyle = true;
            this.baUp.Click += new System.EventHandler(this.baUp_Click);
            // 
            // baDown
            // 
            resources.ApplyResources(this.baDown, "baDown");
            this.baDown.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Metro;
            this.baDown.ButtonType = Syncfusion.Windows.Forms.Tools.ButtonTypes.Down;
            this.baDown.Name = "baDown";
            this.baDown.UseVisualStyle = true;
            this.baDown.Click += new System.EventHandler(this.baDown_Click);
            // 
            // lblFullFileName
            // 
            this.lblFullFileName.AutoEllipsis = true;
            resources.ApplyResources(this.lblFullFileName, "lblFullFileName");
            this.lblFullFileName.Name = "lblFullFileName";
            // 
            // pnlList
            // 
            this.pnlList.Controls.Add(this.baUp);
            this.pnlList.Controls.Add(this.baDown);
            this.pnlList.Controls.Add(this.lbItems);
            resources.ApplyResources(this.pnlList, "pnlList");
            this.pnlList.Name = "pnlList";
            // 
            // FileOrderForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ColorScheme = Syncfusion.Windows.Forms.Office2007Theme.Blue;
            this.Name = "FileOrderForm";
            this.Load += new System.EventHandler(this.FileOrderForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.pnlContent.ResumeLayout(false);
            this.pnlList.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
