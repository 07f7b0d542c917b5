using Mireto.DP.PSCore.Common.BaseForms;
using Mireto.DP.PSCore.Helpers;

namespace Mireto.DP.Ide.Forms
{
    /// <summary>
    /// Help command line form
    /// </summary>
    public partial class HelpCommandLineForm : BaseDialogForm
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HelpCommandLineForm"/> class.
        /// </summary>
        public HelpCommandLineForm()
        {
            InitializeComponent();

            // Only an OK button is shown, placed where Cancel would sit.
            ButtonCancel.Visible = false;
            ButtonOK.Location = ButtonCancel.Location;

            // The resource text holds a {0} placeholder, filled with the per-user data folder.
            tbContent.Text = string.Format(tbContent.Text, FileSystemHelper.UserAppDataPath);
            tbContent.SelectionStart = 0;
        }
    }
}
