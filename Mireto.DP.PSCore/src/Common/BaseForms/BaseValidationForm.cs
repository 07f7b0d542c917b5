using System.ComponentModel;
using System.Windows.Forms;

namespace Mireto.DP.PSCore.Common.BaseForms
{
    /// <summary>
    /// A form whose content sits in <see cref="pnlContent"/> and that marks invalid input with
    /// <see cref="errorProvider"/>.
    /// </summary>
    public class BaseValidationForm : BaseCommonForm
    {
        private IContainer components;
        protected Panel pnlContent;
        protected ErrorProvider errorProvider;

        public BaseValidationForm()
        {
            InitializeComponent();
        }

        /// <summary>Shows the message beside the control; null or empty clears it.</summary>
        public void SetError(Control control, string message)
        {
            errorProvider.SetError(control, message);
        }

        /// <summary>Clears the validation state before new content is loaded.</summary>
        protected virtual void InitializeVariables()
        {
            errorProvider.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            errorProvider = new ErrorProvider(components);
            pnlContent = new Panel();
            ((ISupportInitialize) errorProvider).BeginInit();
            SuspendLayout();
            errorProvider.ContainerControl = this;
            pnlContent.Dock = DockStyle.Fill;
            pnlContent.Name = "pnlContent";
            pnlContent.TabIndex = 0;
            ClientSize = new System.Drawing.Size(420, 260);
            Controls.Add(pnlContent);
            Name = "BaseValidationForm";
            StartPosition = FormStartPosition.CenterParent;
            ((ISupportInitialize) errorProvider).EndInit();
            ResumeLayout(false);
        }
    }
}
