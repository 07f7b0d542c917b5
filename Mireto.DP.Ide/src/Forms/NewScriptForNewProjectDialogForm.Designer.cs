namespace Mireto.DP.Ide.Forms
{
partial class NewScriptForNewProjectDialogForm {
    
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
        if (disposing && (components != null)) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewScriptForNewProjectDialogForm));
            this.lblDescription = new System.Windows.Forms.Label();
            this.baPreLoad = new Syncfusion.Windows.Forms.ButtonAdv();
            this.baBlank = new Syncfusion.Windows.Forms.ButtonAdv();
            this.baDoNothing = new Syncfusion.Windows.Forms.ButtonAdv();
            this.tlpButtons = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.pnlContent.SuspendLayout();
            this.tlpButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlContent
            // 
            resources.ApplyResources(this.pnlContent, "pnlContent");
            this.pnlContent.Controls.Add(this.tlpButtons);
            this.pnlContent.Controls.Add(this.lblDescription);
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.MaximumSize = new System.Drawing.Size(0, 58);
            this.lblDescription.MinimumSize = new System.Drawing.Size(0, 58);
            this.lblDescription.Name = "lblDescription";
            // 
            // baPreLoad
            // 
            this.baPreLoad.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Metro;
            this.baPreLoad.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.baPreLoad, "baPreLoad");
            this.baPreLoad.Name = "baPreLoad";
            this.baPreLoad.UseVisualStyle = true;
            this.baPreLoad.Click += new System.EventHandler(this.baPreLoad_Click);
            // 
            // baBlank
            // 
            this.baBlank.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Metro;
            this.baBlank.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.baBlank, "baBlank");
            this.baBlank.Name = "baBlank";
            this.baBlank.UseVisualStyle = true;
            this.baBlank.Click += new System.EventHandler(this.baBlank_Click);
            // 
            // baDoNothing
            // 
            this.baDoNothing.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Metro;
            this.baDoNothing.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.baDoNothing, "baDoNothing");
            this.baDoNothing.Name = "baDoNothing";
            this.baDoNothing.UseVisualStyle = true;
            // 
            // tlpButtons
            // 
            resources.ApplyResources(this.tlpButtons, "tlpButtons");
            this.tlpButtons.Controls.Add(this.baPreLoad, 0, 0);
            this.tlpButtons.Controls.Add(this.baBlank, 0, 1);
            this.tlpButtons.Controls.Add(this.baDoNothing, 0, 2);
            this.tlpButtons.Name = "tlpButtons";
            // 
            // NewScriptForNewProjectDialogForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ColorScheme = Syncfusion.Windows.Forms.Office2007Theme.Blue;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewScriptForNewProjectDialogForm";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.pnlContent.ResumeLayout(false);
            this.pnlContent.PerformLayout();
            this.tlpButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.Label lblDescription;
    private Syncfusion.Windows.Forms.ButtonAdv baDoNothing;
    private Syncfusion.Windows.Forms.ButtonAdv baBlank;
    private Syncfusion.Windows.Forms.ButtonAdv baPreLoad;
    private System.Windows.Forms.TableLayoutPanel tlpButtons;
}
}
