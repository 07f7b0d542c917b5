namespace Mireto.DP.Ide.Forms
{
partial class NewScriptDialogForm {
    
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewScriptDialogForm));
            this.rbaBlank = new Syncfusion.Windows.Forms.Tools.RadioButtonAdv();
            this.rbaScriptWizard = new Syncfusion.Windows.Forms.Tools.RadioButtonAdv();
            this.rbaPrePopulated = new Syncfusion.Windows.Forms.Tools.RadioButtonAdv();
            this.lblDescription = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.pnlContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rbaBlank)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbaScriptWizard)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbaPrePopulated)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlContent
            // 
            this.pnlContent.Controls.Add(this.lblDescription);
            this.pnlContent.Controls.Add(this.rbaPrePopulated);
            this.pnlContent.Controls.Add(this.rbaScriptWizard);
            this.pnlContent.Controls.Add(this.rbaBlank);
            resources.ApplyResources(this.pnlContent, "pnlContent");
            // 
            // rbaBlank
            // 
            resources.ApplyResources(this.rbaBlank, "rbaBlank");
            this.rbaBlank.Name = "rbaBlank";
            this.rbaBlank.ThemesEnabled = false;
            // 
            // rbaScriptWizard
            // 
            resources.ApplyResources(this.rbaScriptWizard, "rbaScriptWizard");
            this.rbaScriptWizard.Name = "rbaScriptWizard";
            this.rbaScriptWizard.ThemesEnabled = true;
            // 
            // rbaPrePopulated
            // 
            this.rbaPrePopulated.Checked = true;
            resources.ApplyResources(this.rbaPrePopulated, "rbaPrePopulated");
            this.rbaPrePopulated.Name = "rbaPrePopulated";
            this.rbaPrePopulated.ThemesEnabled = false;
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // NewScriptDialogForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ColorScheme = Syncfusion.Windows.Forms.Office2007Theme.Blue;
            this.Name = "NewScriptDialogForm";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.pnlContent.ResumeLayout(false);
            this.pnlContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rbaBlank)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbaScriptWizard)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbaPrePopulated)).EndInit();
            this.ResumeLayout(false);

    }

    #endregion

    private Syncfusion.Windows.Forms.Tools.RadioButtonAdv rbaPrePopulated;
    private Syncfusion.Windows.Forms.Tools.RadioButtonAdv rbaScriptWizard;
    private Syncfusion.Windows.Forms.Tools.RadioButtonAdv rbaBlank;
    private System.Windows.Forms.Label lblDescription;
}
}
