/*
 * Asks whether to add a project as new or as a copy, recording the clicked button as a
 * ProjectAddingTasks value that callers read through GetResult. Both yes buttons close the dialog
 * with OK and set their value in their click handlers. The no button closes with Cancel and leaves
 * the default DoNothing.
 */
using Mireto.DP.PSCore;
using System;
using System.Windows.Forms;
using Mireto.DP.PSCore.Common.BaseForms;
using Mireto.DP.PSCore.Interfaces;

namespace Mireto.DP.Ide.Forms
{
    public partial class OfferCreateProjectDialogForm : BaseValidationForm, IResultable<ProjectAddingTasks>
    {
        private ProjectAddingTasks m_result;

        public OfferCreateProjectDialogForm()
        {
            InitializeComponent();
            m_result = ProjectAddingTasks.DoNothing;
        }


        public OfferCreateProjectDialogForm(SolutionFile solutionFile) : this()
        {
            if (solutionFile != null)
            {
                // The label's resource text is used as the format string for the solution file. A
                // null solution leaves that text unformatted.
                lblContentText.Text = string.Format(lblContentText.Text, solutionFile);
            }
        }

        public ProjectAddingTasks GetResult()
        {
            return m_result;
        }

        private void baYesAddNew_Click(object sender, EventArgs e)
        {
            m_result = ProjectAddingTasks.AddNew;
        }

        private void baYesAddCopy_Click(object sender, EventArgs e)
        {
            m_result = ProjectAddingTasks.AddCopy;
        }
    }
}
