/*
 * Adds a bottom button bar to the validating form. Cancel and Escape close it through the Cancel
 * button's preset DialogResult. OK and Enter go through ButtonOK_Click, which clears old error
 * marks, raises Validating and sets DialogResult only if no handler cancelled.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Syncfusion.Windows.Forms;

namespace Mireto.DP.PSCore.Common.BaseForms
{
    /// <summary>
    /// An OK/Cancel dialog: the content panel above a bottom bar with the two buttons. OK
    /// closes the dialog only when the form's Validating handlers accept the input.
    /// </summary>
    public class BaseDialogForm : BaseValidationForm
    {
        private Panel pnlButtons;
        private ButtonAdv m_buttonOK;
        private ButtonAdv m_buttonCancel;

        public BaseDialogForm()
        {
            InitializeComponent();
        }

        public ButtonAdv ButtonOK
        {
            get { return m_buttonOK; }
        }

        public ButtonAdv ButtonCancel
        {
            get { return m_buttonCancel; }
        }

        /// <summary>
        /// Clearing errorProvider first lets the handlers mark only the current faults; leaving
        /// DialogResult unset keeps the dialog open.
        /// </summary>
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            errorProvider.Clear();
            var validating = new CancelEventArgs();
            OnValidating(validating);
            if (validating.Cancel)
            {
                return;
            }
            OnValidated(EventArgs.Empty);
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            pnlButtons = new Panel();
            m_buttonOK = new ButtonAdv();
            m_buttonCancel = new ButtonAdv();
            pnlButtons.SuspendLayout();
            SuspendLayout();
            // 
            // m_buttonOK
            // 
            m_buttonOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            m_buttonOK.Appearance = ButtonAppearance.Metro;
            m_buttonOK.Location = new System.Drawing.Point(252, 8);
            m_buttonOK.Name = "ButtonOK";
            m_buttonOK.Size = new System.Drawing.Size(75, 25);
            m_buttonOK.TabIndex = 0;
            m_buttonOK.Text = "OK";
            m_buttonOK.UseVisualStyle = true;
            m_buttonOK.Click += ButtonOK_Click;
            // 
            // m_buttonCancel
            // 
            m_buttonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            m_buttonCancel.Appearance = ButtonAppearance.Metro;
            m_buttonCancel.DialogResult = DialogResult.Cancel;
            m_buttonCancel.Location = new System.Drawing.Point(335, 8);
            m_buttonCancel.Name = "ButtonCancel";
            m_buttonCancel.Size = new System.Drawing.Size(75, 25);
            m_buttonCancel.TabIndex = 1;
            m_buttonCancel.Text = "Cancel";
            m_buttonCancel.UseVisualStyle = true;
            // 
            // pnlButtons
            // 
            pnlButtons.Controls.Add(m_buttonOK);
            pnlButtons.Controls.Add(m_buttonCancel);
            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.Name = "pnlButtons";
            pnlButtons.Size = new System.Drawing.Size(420, 41);
            pnlButtons.TabIndex = 1;
            // 
            // BaseDialogForm
            // 
            AcceptButton = m_buttonOK;
            CancelButton = m_buttonCancel;
            Controls.Add(pnlButtons);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "BaseDialogForm";
            ShowInTaskbar = false;
            pnlButtons.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
