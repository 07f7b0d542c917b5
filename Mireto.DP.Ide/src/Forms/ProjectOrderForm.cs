/*
 * Lets the user reorder a solution's projects on a copy made with Clone(true), so the passed
 * solution keeps its order until ReorderProjects writes the new order back. The list box is bound
 * to the copy's project list. The up and down handlers move the selected project one place and
 * then rebind the list. Selection changes enable only the moves that stay inside the list.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Common.BaseForms;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;

namespace Mireto.DP.Ide.Forms
{
    /// <summary>
    ///     A <see cref="Form">form</see> used to order the order in which projects will be executed in a solution
    /// </summary>
    public class ProjectOrderForm : BaseDialogForm
    {
        private readonly SolutionFile m_solutionFile;
        private readonly SolutionFile m_tempSolutionFile;
        private IContainer components;
        private ListBox lbProjects;
        private ButtonAdv baUp;
        private ButtonAdv baDown;

        public ProjectOrderForm(SolutionFile solutionFile)
        {
            InitializeComponent();
            m_solutionFile = solutionFile;
            m_tempSolutionFile = solutionFile.Clone(true);
            // With list change events off, the bound list box is not told about each RemoveAt and
            // Insert, which is why the move handlers rebind it afterwards.
            m_tempSolutionFile.Projects.RaiseListChangedEvents = false;
        }

        private void lbProjects_SelectedIndexChanged(object sender, EventArgs e)
        {
            // For example, with three projects and index 0 selected, Down is enabled (0 < 2) and
            // Up is disabled.
            baDown.Enabled = lbProjects.SelectedIndex < lbProjects.Items.Count - 1;
            baUp.Enabled = lbProjects.SelectedIndex > 0;
        }

        private void ProjectOrderForm_Load(object sender, EventArgs e)
        {
            lbProjects.DataSource = m_tempSolutionFile.Projects;
            lbProjects.DisplayMember = "ProjectName";
        }

        private void baUp_Click(object sender, EventArgs e)
        {
            ProjectFile p = m_tempSolutionFile.Projects[lbProjects.SelectedIndex];
            int i = lbProjects.SelectedIndex;
            m_tempSolutionFile.Projects.RemoveAt(i);
            // The pre-decrement reinserts the project one slot higher, so a project at index 2
            // moves to index 1.
            m_tempSolutionFile.Projects.Insert(--i, p);
            lbProjects.SelectedIndex = i;
            // Clearing and resetting DataSource makes the list box show the order it was not
            // notified of.
            lbProjects.DataSource = null;
            lbProjects.DataSource = m_tempSolutionFile.Projects;
        }

        private void baDown_Click(object sender, EventArgs e)
        {
            ProjectFile p = m_tempSolutionFile.Projects[lbProjects.SelectedIndex];
            m_tempSolutionFile.Projects.RemoveAt(lbProjects.SelectedIndex);
            // For example, a project at index 1 is removed and reinserted at index 2.
            m_tempSolutionFile.Projects.Insert(lbProjects.SelectedIndex + 1, p);
            lbProjects.SelectedIndex++;
            lbProjects.DataSource = null;
            lbProjects.DataSource = m_tempSolutionFile.Projects;
        }

        public void ReorderProjects()
        {
            // Events stay off while the list is cleared and refilled, so the empty intermediate
            // state raises no change notifications.
            m_solutionFile.Projects.RaiseListChangedEvents = false;
            m_solutionFile.Projects.Clear();
            foreach(ProjectFile f in m_tempSolutionFile.Projects)
            {
                m_solutionFile.Projects.Add(f);
            }
            m_solutionFile.Projects.RaiseListChangedEvents = true;
        }

        #region Form Leave Code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Form Leave Code

        #region Designer generated code

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectOrderForm));
            this.lbProjects = new System.Windows.Forms.ListBox();
            this.baUp = new Syncfusion.Windows.Forms.ButtonAdv();
            this.baDown = new Syncfusion.Windows.Forms.ButtonAdv();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.pnlContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlContent
            // 
            this.pnlContent.Controls.Add(this.baUp);
            this.pnlContent.Controls.Add(this.baDown);
            this.pnlContent.Controls.Add(this.lbProjects);
            resources.ApplyResources(this.pnlContent, "pnlContent");
            // 
            // lbProjects
            // 
            resources.ApplyResources(this.lbProjects, "lbProjects");
            this.lbProjects.FormattingEnabled = true;
            this.lbProjects.Name = "lbProjects";
            this.lbProjects.SelectedIndexChanged += new System.EventHandler(this.lbProjects_SelectedIndexChanged);
            // 
            // baUp
            // 
            resources.ApplyResources(this.baUp, "baUp");
            this.baUp.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Office2007;
            this.baUp.ButtonType = Syncfusion.Windows.Forms.Tools.ButtonTypes.Up;
            this.baUp.Name = "baUp";
            this.baUp.UseVisualStyle = true;
            this.baUp.Click += new System.EventHandler(this.baUp_Click);
            // 
            // baDown
            // 
            resources.ApplyResources(this.baDown, "baDown");
            this.baDown.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Office2007;
            this.baDown.ButtonType = Syncfusion.Windows.Forms.Tools.ButtonTypes.Down;
            this.baDown.Name = "baDown";
            this.baDown.UseVisualStyle = true;
            this.baDown.Click += new System.EventHandler(this.baDown_Click);
            // 
            // ProjectOrderForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ColorScheme = Syncfusion.Windows.Forms.Office2007Theme.Blue;
            this.Name = "ProjectOrderForm";
            this.Load += new System.EventHandler(this.ProjectOrderForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.pnlContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion Designer generated code
    }
}
