using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Mireto.DP.Controls.Controls;
using Mireto.DP.Controls.EventArguments;
using Mireto.DP.Controls.Models;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Common.BaseForms;
using Mireto.DP.PSCore.Common.EventArguments;
using Mireto.DP.PSCore.Interfaces;

namespace Mireto.DP.Ide.Forms
{
    /// <summary>
    /// Form that is used to manage a project, allowing the user to visualize the values that will be used when executing the specified project and to execute the project
    /// </summary>
    public class ProjectViewForm : BaseValidationForm
    {
        #region Fields

        private ProjectFile m_projectFile;
        private bool m_tempOwnerEnabledState;
        private IContainer components;
        private ProjectView projectView;
        private LogoControl logoControl;

        #endregion Fields

        #region Event Handling

        /// <summary>
        /// Fired when this <see cref="ProjectViewForm"/> is closed, in order to reset manually the <see cref="Form.DialogResult"/> so that no complete closing will be 
        /// canceled because of the result
        /// </summary>
        public event EventHandler<FormClosedEventArgs> ProjectFormClosed
        {
            add
            {
                // Each add drops any earlier handler, so at most one subscriber is ever notified.
                ProjectFormClosedDelegate = null;
                ProjectFormClosedDelegate += value;
            }
            remove
            {
                ProjectFormClosedDelegate -= value;
            }
        }
        private EventHandler<FormClosedEventArgs> ProjectFormClosedDelegate; 

        #endregion Event Handling

        #region Constructor(s)

        /// <summary>
        ///  Initializes a new instance of the <see cref="ProjectViewForm"/> class
        /// </summary>
        private ProjectViewForm()
        {
            InitializeComponent();
            if (DesignMode)
                return;

            AcceptButton = projectView.StartButton;
            CancelButton = projectView.CancelButton;
            projectView.StartButton.Click += StartButton_Click;
            projectView.CancelButton.Click += CancelButton_Click;
            projectView.AboutScript += projectView_AboutScript;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectViewForm"/> class
        /// </summary>
        /// <param name="viewModel">The view model to load</param>
        /// <param name="mainForm">The reference to the main form of the IDE</param>
        public ProjectViewForm(ProjectViewModel viewModel, IMainForm mainForm)
            : this()
        {
            if (DesignMode)
                return;

            this.projectView.MainForm = mainForm;
            LoadProject(viewModel);
        } 

        #endregion Constructor(s)

        #region Properties

        /// <summary>
        /// Gets the reference to the project file that is currently loaded into this instance
        /// </summary>
        public ProjectFile ProjectFile
        {
            get { return m_projectFile; }
        }

        /// <summary>
        /// Gets the project portion of the form
        /// </summary>
        [Browsable(true)]
        public ProjectView ProjectView
        {
            get { return projectView; }
        }

        #endregion Properties

        #region Event Handling

        /// <summary>
        /// Setting DialogResult already closes a modal form, so Close is only needed when the form
        /// is shown modeless.
        /// </summary>
        private void StartButton_Click(object sender, System.EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.OK;
            if (!Modal)
                Close();
        }

        private void CancelButton_Click(object sender, System.EventArgs e)
        {
            if (!Modal)
                Close();
        }

        private void ProjectViewForm_Load(object sender, System.EventArgs e)
        {
            if (DesignMode)
                return;

            if (this.Owner != null)
                m_tempOwnerEnabledState = this.Owner.Enabled;

            // GetFileNameWithoutExtension strips both folder and extension from the project name.
            // For example, "C:\p\Build.prj" gives "Build".
            Text = string.Format(IdeResources.PPSCaption, m_projectFile.Solution, System.IO.Path.GetFileNameWithoutExtension(m_projectFile.ProjectName));

            // The options area is shown only if at least one of options X, Y or Z is enabled.
            bool vVisible = projectView.EnableOptionX || projectView.EnableOptionY || projectView.EnableOptionZ;
            this.Visible = true;
            // Making sure that the form is visible first
            
            projectView.SetOptionsVisibility(vVisible);
            
            // Getting all opened forms that are IViewerWindow instances and bring them up if needed (if they are not MDI children)
            System.Windows.Forms.Application.OpenForms.OfType<IViewerWindow>().ToList().ForEach(form =>
                {   // For each of the IViewerWindow
                    // The ToList snapshot keeps OpenForms from being enumerated while viewers are
                    // re-shown. This cast assumes every IViewerWindow is a BaseCommonForm; any
                    // other type throws InvalidCastException.
                    BaseCommonForm viewer = (BaseCommonForm)form;
                    if (!viewer.IsMdiChild)
                    {   // If it's not a desendent of another form, just changing its owner so that it's shown on top of this window too
                        viewer.DestroyHandle();
                        viewer.Visible = false;
                        viewer.Show(MainForm.Instance);
                    }
                });
        }

        private void ProjectViewForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // A close from the title bar leaves no result set, so one is derived from whether
            // Start is enabled.
            if (e.CloseReason == CloseReason.UserClosing)
                DialogResult = projectView.StartButton.Enabled ? DialogResult.OK : DialogResult.Cancel;

            // The owner is always re-enabled on close, whatever state it had before.
            if (this.Owner != null)
                this.Owner.Enabled = true;

            // Because of the add accessor, this calls only the last handler attached.
            if (ProjectFormClosedDelegate != null)
                ProjectFormClosedDelegate(this, e);
        }

        private void projectView_PathsSetup(object sender, EventArgs e)
        {   // Forwarding the event
            MainForm.Instance.PathsSetup();
        }

        private void projectView_ViewFile(object sender, ViewFileEventArgs e)
        {   // Opens a file viewer depending on the specified code type
            IViewerWindow vWindow = CodeEditorBase.Create(e.CodeType, e.FileName);
            // Create returns null for a code type with no viewer; nothing opens in that case.
            if (vWindow == null)
                return;
            // Viewer windows can be re-shown later, so the Tag of the sending control is copied to
            // link the viewer back to it.
            vWindow.Tag = ((Control)sender).Tag; // Making sure that we get back to the proper ProjectView tag after
            vWindow.ShowAsViewer(null);
        }

        private void ProjectViewForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Confirmation is asked only when the form closes with a Cancel result and no close
            // reason. Answering No keeps the form open.
            if (DialogResult == DialogResult.Cancel && e.CloseReason == CloseReason.None)
                if (MessageBox.Show(this, IdeResources.Project_View_Cancel_Processing, IdeResources.Project_View_Cancel_Processing_Caption, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.No)
                    e.Cancel = true;
        }

        private void ProjectViewForm_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so F1 reaches the form even when a child control has focus.
            // KeyData includes modifiers, so Shift+F1 does not match.
            if (e.KeyData == (Keys.F1))
                this.ProjectView.HelpRequest();
        }

        private void projectView_AboutScript(object sender, CustomEventArgs<AboutScriptInfo> e)
        {
            // A form shown with ShowDialog is not disposed on close, hence the using block.
            using (AboutScriptDialog formAboutScript = new AboutScriptDialog(e.FirstArg))
                formAboutScript.ShowDialog(this);
        } 

        #endregion Event Handling

        #region Public methods

        /// <summary>
        /// Loads the specified view model into this form
        /// </summary>
        /// <param name="viewModel">The view model to load</param>
        public void LoadProject(ProjectViewModel viewModel)
        {
            // Variables are reset before the new project is stored, so the form can be reloaded
            // with another view model.
            this.InitializeVariables();
            m_projectFile = viewModel.TempProject;
            projectView.LoadProject(viewModel);
        } 

        #endregion Public methods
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectViewForm));
            this.projectView = new Mireto.DP.Controls.Controls.ProjectView();
            this.logoControl = new Mireto.DP.Controls.Controls.LogoControl();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.pnlContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlContent
            // 
            resources.ApplyResources(this.pnlContent, "pnlContent");
            this.pnlContent.Controls.Add(this.projectView);
            this.pnlContent.Controls.Add(this.logoControl);
            // 
            // projectView
            // 
            resources.ApplyResources(this.projectView, "projectView");
            this.projectView.EnableOptionX = true;
            this.projectView.EnableOptionY = true;
            this.projectView.EnableOptionZ = true;
            this.projectView.MainForm = null;
            this.projectView.MaximumSize = new System.Drawing.Size(800, 2000);
            this.projectView.Name = "projectView";
            this.projectView.PathsSetup += new System.EventHandler(this.projectView_PathsSetup);
            this.projectView.ViewFile += new System.EventHandler<Mireto.DP.Controls.EventArguments.ViewFileEventArgs>(this.projectView_ViewFile);
            // 
            // logoControl
            // 
            resources.ApplyResources(this.logoControl, "logoControl");
            this.logoControl.MaximumSize = new System.Drawing.Size(0, 65);
            this.logoControl.MinimumSize = new System.Drawing.Size(400, 65);
            this.logoControl.Name = "logoControl";
            this.logoControl.TabStop = false;
            // 
            // ProjectViewForm
            // 
            resources.ApplyResources(this, "$this");
            this.ColorScheme = Syncfusion.Windows.Forms.Office2007Theme.Blue;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProjectViewForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.ProjectViewForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ProjectViewForm_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProjectViewForm_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ProjectViewForm_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.pnlContent.ResumeLayout(false);
            this.pnlContent.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
