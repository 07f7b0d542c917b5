/*
 * Provides a dialog that asks for a link in one text box and returns the typed text through
 * GetResult. When the form's Validating event fires, the handler rejects empty text and text that
 * IsLink does not accept, marks the box with SetError, and cancels validation. Layout and texts
 * come from the form's resources in InitializeComponent.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms;
using Mireto.DP.Controls.Controls;
using Mireto.DP.PSCore.Common.BaseForms;
using Mireto.DP.PSCore.Extenders;
using Mireto.DP.PSCore.Interfaces;

namespace Mireto.DP.Ide.Forms
{
  public class AddUrlDialogForm : BaseDialogForm, IResultable<string>
  {
    #region Fields

    private IContainer components;
    private LogoControl logoControl;
    private TableLayoutPanel tableLayoutPanel1;
    private Label lblDescription;
    private TextBox tbUrl;

    #endregion Fields

    #region Public Methods

    public AddUrlDialogForm()
    {
      InitializeComponent();
    }

    #endregion Public Methods

    #region IResultable

    public string GetResult()
    {
      // Returns the text exactly as typed, without trimming.
      return tbUrl.Text;
    }

    #endregion

    #region Event Handlers

    private void AddUrlDialogForm_Validating( object sender, System.ComponentModel.CancelEventArgs e )
    {
      bool error = false;

      // Emptiness is checked first, so IsLink only sees non-empty text and each failure gets its
      // own message.
      if ( tbUrl.Text == string.Empty )
      {
        SetError(tbUrl, IdeResources.EmptyLinkEntered);
        error = true;
      }

      else if ( !tbUrl.Text.IsLink() )
      {
        SetError(tbUrl, IdeResources.InvalidLinkEntered);
        error = true;
      }

      // Cancel is true only if a check failed, so valid input passes.
      e.Cancel = error;
    }

    #endregion Event Handlers

    #region Designer

    protected override void Dispose( bool disposing )
    {
      if ( disposing && components != null )
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(AddUrlDialogForm));
      logoControl = new LogoControl();
      tableLayoutPanel1 = new TableLayoutPanel();
      lblDescription = new Label();
      tbUrl = new TextBox();
      ((ISupportInitialize)errorProvider).BeginInit();
      pnlContent.SuspendLayout();
      tableLayoutPanel1.SuspendLayout();
      SuspendLayout();
      // 
      // pnlContent
      // 
      pnlContent.Controls.Add(tableLayoutPanel1);
      pnlContent.Controls.Add(logoControl);
      resources.ApplyResources(pnlContent, "pnlContent");
      // 
      // logoControl
      // 
      resources.ApplyResources(logoControl, "logoControl");
      logoControl.MaximumSize = new Size(0, 65);
      logoControl.MinimumSize = new Size(400, 65);
      logoControl.Name = "logoControl";
      logoControl.TabStop = false;
      // 
      // tableLayoutPanel1
      // 
      resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
      tableLayoutPanel1.Controls.Add(lblDescription, 0, 0);
      tableLayoutPanel1.Controls.Add(tbUrl, 0, 1);
      tableLayoutPanel1.Name = "tableLayoutPanel1";
      // 
      // lblDescription
      // 
      resources.ApplyResources(lblDescription, "lblDescription");
      lblDescription.Name = "lblDescription";
      // 
      // tbUrl
      // 
      resources.ApplyResources(tbUrl, "tbUrl");
      tbUrl.Name = "tbUrl";
      // 
      // AddUrlDialogForm
      // 
      resources.ApplyResources(this, "$this");
      AutoScaleMode = AutoScaleMode.Font;
      ColorScheme = Office2007Theme.Blue;
      Name = "AddUrlDialogForm";
      Validating += new CancelEventHandler(AddUrlDialogForm_Validating);
      ((ISupportInitialize)errorProvider).EndInit();
      pnlContent.ResumeLayout(false);
      tableLayoutPanel1.ResumeLayout(false);
      tableLayoutPanel1.PerformLayout();
      ResumeLayout(false);
    }

    #endregion Designer
  }
}
