/*
 * A dialog that asks for a deployable name and hands the typed text back through GetResult.
 * InitializeComponent attaches DeployableNamingForm_Validating to the form's Validating event.
 * That handler rejects an empty name or one with a character that is not allowed in a file name.
 * It reports the problem through SetError and cancels validation.
 */
namespace Mireto.DP.Ide.Forms {
	using System;
	using System.Windows.Forms;

	using Mireto.DP.Ide;
	using System.IO;
    using System.ComponentModel;

	public class DeployableNamingForm : Mireto.DP.PSCore.Common.BaseForms.BaseDialogForm , Mireto.DP.PSCore.Interfaces.IResultable<string>{
        private System.ComponentModel.IContainer components;
        private Label lblContent;
        private TextBox tbDepName;
        private TableLayoutPanel tableLayoutPanel1;



		public DeployableNamingForm() {
			InitializeComponent();			
		}


		#region IResultable Members

		public string GetResult()
		{
			// Returns the text exactly as typed, with no trimming, so a name made only of spaces
			// passes both checks and comes back unchanged.
			return this.tbDepName.Text;
		}

		#endregion

        private void DeployableNamingForm_Validating(object sender, CancelEventArgs e)
        {
            // The flag is true while the name is acceptable; only the empty
            // string fails this first check.
            bool isValid = (tbDepName.Text != string.Empty);
            if (!isValid)
            {
                SetError(tbDepName, IdeResources.Deployable_name_must_be_non_empty);
            }
            else
            {
                // Runs only for a non-empty name; IndexOfAny returns -1 when none of the invalid
                // file-name characters occur, so "a/b" fails because '/' is found at index 1.
                isValid = (tbDepName.Text.IndexOfAny(Path.GetInvalidFileNameChars()) < 0);
                if (!isValid)
                {
                    // The list of forbidden characters is put into the message with the NUL
                    // character stripped, since NUL cannot be shown as text.
                    SetError(tbDepName,
                        string.Format(IdeResources.Deployable_name_may_contain_all_characters_except,
                        new string(Path.GetInvalidFileNameChars()).Replace("\0", string.Empty)));
                }
            }
            // Cancelling keeps validation from succeeding while either check has failed.
            e.Cancel = !isValid;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( DeployableNamingForm ) );
          this.lblContent = new System.Windows.Forms.Label();
          this.tbDepName = new System.Windows.Forms.TextBox();
          this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
          ( (System.ComponentModel.ISupportInitialize)( this.errorProvider ) ).BeginInit();
          this.pnlContent.SuspendLayout();
          this.tableLayoutPanel1.SuspendLayout();
          this.SuspendLayout();
          // 
          // pnlContent
          // 
          this.pnlContent.Controls.Add( this.tableLayoutPanel1 );
          resources.ApplyResources( this.pnlContent, "pnlContent" );
          // 
          // lblContent
          // 
          resources.ApplyResources( this.lblContent, "lblContent" );
          this.lblContent.Name = "lblContent";
          // 
          // tbDepName
          // 
          resources.ApplyResources( this.tbDepName, "tbDepName" );
          this.tbDepName.Name = "tbDepName";
          // 
          // tableLayoutPanel1
          // 
          resources.ApplyResources( this.tableLayoutPanel1, "tableLayoutPanel1" );
          this.tableLayoutPanel1.Controls.Add( this.tbDepName, 0, 1 );
          this.tableLayoutPanel1.Controls.Add( this.lblContent, 0, 0 );
          this.tableLayoutPanel1.Name = "tableLayoutPanel1";
          // 
          // DeployableNamingForm
          // 
          resources.ApplyResources( this, "$this" );
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.ColorScheme = Syncfusion.Windows.Forms.Office2007Theme.Blue;
          this.Name = "DeployableNamingForm";
          this.Validating += new System.ComponentModel.CancelEventHandler( this.DeployableNamingForm_Validating );
          ( (System.ComponentModel.ISupportInitialize)( this.errorProvider ) ).EndInit();
          this.pnlContent.ResumeLayout( false );
          this.tableLayoutPanel1.ResumeLayout( false );
          this.tableLayoutPanel1.PerformLayout();
          this.ResumeLayout( false );
        }
        #endregion
    }
}
