/*
 * Dialog that shows purchase status and takes a registration key. The constructor reads the
 * current privilege state; when the product is already paid for, the key box is hidden and the
 * form shrinks by that box's height. The purchase button opens the store page through
 * Process.Start, and GetResult wraps whatever text the key box holds.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Syncfusion.Windows.Forms;
using Mireto.DP.Ide.Protection;
using Mireto.DP.Ide.Protection.RegistrationInfo;
using Mireto.DP.PSCore.Common.BaseForms;
using Mireto.DP.PSCore.Helpers;
using Mireto.DP.PSCore.Interfaces;

namespace Mireto.DP.Ide.Forms
{
    public partial class PurchaseForm : BaseDialogForm, IResultable<KeyRegistrationInfo>
    {
        private bool m_isRegistered;

        public PurchaseForm()
        {
            InitializeComponent();
            IsRegistered = DpPrivileges.Instance.IsNotFree;
        }

        private bool IsRegistered
        {
            get { return m_isRegistered; }
            set
            {
                m_isRegistered = value;
                // Only a true value changes the layout, and each true assignment subtracts the box
                // height again; false leaves the controls as they are.
                if (m_isRegistered)
                {
                    lblCode.Text = IdeResources.PurchaseForm_PurchasedText;
                    tbCode.Visible = false;
                    Height -= tbCode.Height;
                }
            }
        }

        private void baSubmit_Click(object sender, EventArgs e)
        {
            Process.Start("http://www.vendor-store.example/purchaselicense.aspx");
        }

        public KeyRegistrationInfo GetResult()
        {
            return new KeyRegistrationInfo
                {
                    Key = tbCode.Text
                };
        }
    }
}
