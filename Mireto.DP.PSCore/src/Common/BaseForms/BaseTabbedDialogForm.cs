/*
 * Docks a tab control over the inherited content panel, above the OK/Cancel bar; derived dialogs
 * reach it and its first page through the protected fields.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;

namespace Mireto.DP.PSCore.Common.BaseForms
{
    /// <summary>
    /// An OK/Cancel dialog whose content is a tab control, starting with a Properties page.
    /// </summary>
    public class BaseTabbedDialogForm : BaseDialogForm
    {
        protected TabControlAdv tcaContent;
        protected TabPageAdv tpaProperties;

        public BaseTabbedDialogForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            tcaContent = new TabControlAdv();
            tpaProperties = new TabPageAdv();
            ((ISupportInitialize) tcaContent).BeginInit();
            tcaContent.SuspendLayout();
            pnlContent.SuspendLayout();
            SuspendLayout();
            // 
            // tcaContent
            // 
            tcaContent.Controls.Add(tpaProperties);
            tcaContent.Dock = DockStyle.Fill;
            tcaContent.Name = "tcaContent";
            tcaContent.TabIndex = 0;
            // 
            // tpaProperties
            // 
            tpaProperties.Name = "tpaProperties";
            tpaProperties.Text = "Properties";
            // 
            // pnlContent
            // 
            pnlContent.Controls.Add(tcaContent);
            // 
            // BaseTabbedDialogForm
            // 
            ClientSize = new System.Drawing.Size(520, 420);
            Name = "BaseTabbedDialogForm";
            ((ISupportInitialize) tcaContent).EndInit();
            tcaContent.ResumeLayout(false);
            pnlContent.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
