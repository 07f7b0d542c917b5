/*
 * Turns the user's choice of starting content for a new script into initial file text;
 * pre-populated is checked when the form is built, so FileContent yields the template text unless
 * the user picks another option.
 */
using System;
using Mireto.DP.PSCore.Common.BaseForms;
using Mireto.DP.PSCore.Localization;

namespace Mireto.DP.Ide.Forms
{
    public partial class NewScriptDialogForm : BaseDialogForm
    {
        public NewScriptDialogForm()
        {
            InitializeComponent();
        }
        /* --- PROPERTIES --- */
        public string FileContent
        {
            get
            {
                if (rbaPrePopulated.Checked)
                {
                    return FileTypes.NewScriptText;//NEW Script
                }
                if (rbaBlank.Checked)
                {
                    return string.Empty;
                }
                // Reached when the script wizard option is selected, since it is neither of the
                // two handled cases.
                throw new NotImplementedException(IdeResources.Other_cases_except_Pre_Populated_or_Blank_is_not_implemented);
            }
        }
    }
}
