using System.Windows.Forms;
using Syncfusion.Windows.Forms;

namespace Mireto.DP.Ide.Forms
{
    partial class OfferCreateProjectDialogForm
    {
        /// <summary> 
        /// Gerekli tasarımcı değişkeni.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lblContentText;
        private ButtonAdv baYesAddCopy;
        private ButtonAdv baYesAddNew;
        private System.Windows.Forms.TableLayoutPanel tlpButtons;
        private ButtonAdv baNo;

        /// <summary> 
        /// Kullanılan tüm kaynakları temizleyin.
        /// </summary>
        /// <param name="disposing">yönetilen kaynaklar dispose edilmeliyse doğru; aksi halde yanlış.</param>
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
        /// Tasarımcı desteği için gerekli metot - bu metodun 
        /// içeriğini kod düzenleyici ile değiştirmeyin.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (OfferCreateProjectDialogForm));
            this.lblContentText = new System.Windows.Forms.Label();
            this.baYesAddNew = new ButtonAdv();
            this.baYesAddCopy = new ButtonAdv();
            this.tlpButtons = new System.Windows.Forms.TableLayoutPanel();
            this.baNo = new ButtonAdv();
            ((System.ComponentModel.ISupportInitialize) (this.errorProvider)).BeginInit();
            this.pnlContent.SuspendLayout();
            this.tlpButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlContent
            // 
            resources.ApplyResources(this.pnlContent, "pnlContent");
            this.pnlContent.Controls.Add(this.lblContentText);
            this.pnlContent.Controls.Add(this.tlpButtons);
            // 
            // lblContentText
            // 
            resources.ApplyResources(this.lblContentText, "lblContentText");
            this.lblContentText.Name = "lblContentText";
            // 
            // baYesAddNew
            // 
            this.baYesAddNew.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Metro;
            this.baYesAddNew.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.baYesAddNew, "baYesAddNew");
            this.baYesAddNew.Name = "baYesAddNew";
            this.baYesAddNew.UseVisualStyle = true;
            this.baYesAddNew.Click += new System.EventHandler(this.baYesAddNew_Click);
            // 
            // baYesAddCopy
            // 
            this.baYesAddCopy.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Metro;
            this.baYesAddCopy.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.baYesAddCopy, "baYesAddCopy");
            this.baYesAddCopy.Name = "baYesAddCopy";
            this.baYesAddCopy.UseVisualStyle = true;
            this.baYesAddCopy.Click += new System.EventHandler(this.baYesAddCopy_Click);
            // 
            // tlpButtons
            // 
            resources.ApplyResources(this.tlpButtons, "tlpButtons");
            this.tlpButtons.Controls.Add(this.baYesAddCopy, 0, 0);
            this.tlpButtons.Controls.Add(this.baYesAddNew, 0, 0);
            this.tlpButtons.Controls.Add(this.baNo, 0, 1);
            this.tlpButtons.Name = "tlpButtons";
            // 
            // baNo
            // 
            this.baNo.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Metro;
            this.baNo.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.baNo, "baNo");
            this.baNo.Name = "baNo";
            this.baNo.UseVisualStyle = true;
            // 
            // OfferCreateProjectDialogForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ColorScheme = Syncfusion.Windows.Forms.Office2007Theme.Blue;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OfferCreateProjectDialogForm";
            ((System.ComponentModel.ISupportInitialize) (this.errorProvider)).EndInit();
            this.pnlContent.ResumeLayout(false);
            this.pnlContent.PerformLayout();
            this.tlpButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
