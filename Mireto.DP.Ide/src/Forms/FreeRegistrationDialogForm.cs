/*
 * Dialog that reads a registration key typed into its text box and hands it to the caller through
 * GetResult, while its button opens a web page in the default browser.
 */
using Mireto.DP.Ide.Protection.RegistrationInfo;
using Mireto.DP.PSCore.Common.BaseForms;
using Mireto.DP.PSCore.Interfaces;
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Mireto.DP.Ide.Forms
{
    public partial class FreeRegistrationDialogForm : BaseDialogForm, IResultable<KeyRegistrationInfo>
    {       
        public FreeRegistrationDialogForm()
        {      
            InitializeComponent();           
        }

        #region IResultable<KeyRegistrationInfo> implementation

        /// <summary>
        /// Builds a new result from the text box's current text on each call, with no validation or
        /// trimming.
        /// </summary>
        public KeyRegistrationInfo GetResult()
        {
            return new KeyRegistrationInfo
            {
                Key = tbCode.Text
            };
        }

        #endregion // IResultable<KeyRegistrationInfo> implementation  

        private void baGetFreeRegCode_Click(object sender, EventArgs e)
        {
            // Opens the page through the shell.
            Process.Start("http://www.vendor-site.example/freedownloadregister.aspx");
        }
    }
}
