/*
 * Asks whether a new project should start with a template script, a blank one or none; each OK
 * button's click handler stores the matching text, which callers read through GetResult after the
 * dialog closes.
 */
using System;
using Mireto.DP.PSCore.Common.BaseForms;
using Mireto.DP.PSCore.Interfaces;
using Mireto.DP.PSCore.Localization;

namespace Mireto.DP.Ide.Forms
{
    public partial class NewScriptForNewProjectDialogForm : BaseValidationForm, IResultable<string>
    {
        /// <summary>
        /// Stays null when the cancel button closes the dialog, so callers can tell no script apart
        /// from an empty one.
        /// </summary>
        private string m_result = default(string);
        public NewScriptForNewProjectDialogForm()
        {
            InitializeComponent();
        }
        /* --- METHODS --- */
        public string GetResult()
        {
            return m_result;
        }
        /* --- EVENTS --- */
        private void baPreLoad_Click(object sender, EventArgs e)
        {
            m_result = FileTypes.NewScriptText;
        }
        private void baBlank_Click(object sender, EventArgs e)
        {
            m_result = string.Empty;
        }
    }
}
