/*
 * Lets the user edit the settings of one process file inside a project: the script, input, output,
 * support and log file pickers, the append and auto-open check boxes, and three optional parameter
 * combo boxes. LoadProject fills the controls from a view model and enables each one according to
 * the project's Changeable flags. UpdateProject later writes the edited values back into the
 * project. The host must call LoadProject first, because the Changeable properties and
 * UpdateProject read the loaded project. Requests to view a file, set up paths or show script
 * information are raised as events for the host to handle, and choosing a new script file closes
 * the form with Retry.
 */
using Mireto.DP.Controls.EventArguments;
using Mireto.DP.Core.Infrastructure;
using Mireto.DP.Core.Helpers.AlwaysUnits;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Common.BaseControls;
using Mireto.DP.PSCore.Common.BaseForms;
using Mireto.DP.PSCore.Common.EventArguments;
using Mireto.DP.PSCore.Helpers;
using Mireto.DP.PSCore.Interfaces;
using Syncfusion.Windows.Forms.Tools;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Mireto.DP.Controls.Models;

namespace Mireto.DP.Controls.Controls
{
	/// <summary> Project User Control that shows when several Process Files are included in a Project File. </summary>
	public partial class ProjectView : BaseUserControl
	{
		/// <summary> Occurs when user wants to see a file in a file viewer. </summary>
		public event EventHandler<ViewFileEventArgs> ViewFile;

		/// <summary> Occurs when user wants to set up Paths List. </summary>
		public event EventHandler PathsSetup;

		/// <summary> Occurs when user wants to see author, support and copyright information about the script. </summary>
		public event EventHandler<CustomEventArgs<AboutScriptInfo>> AboutScript;

		private int m_pnlOptionsHeight;
        /// <summary>
        /// Passed to AboutScript handlers. It is cleared whenever the Start button ends up
        /// disabled, and the About button is enabled only while it is non-null.
        /// </summary>
        private AboutScriptInfo m_aboutScriptInfo;

		/// <summary> Constructor. </summary>
		public ProjectView()
		{
			InitializeComponent();
			// In design mode the runtime handlers and localized file filters are not attached.
			if (DesignMode)
				return;

			// Every picker forwards its view request through XComboBox_ViewFile, so a host
			// subscribes only to this control's ViewFile event.
			xcbcScriptFile.ViewFile += XComboBox_ViewFile;
			xcbcScriptFile.FilterString = Mireto.DP.PSCore.Localization.FileTypes.Script;
			xcbcInputFile.ViewFile += XComboBox_ViewFile;
			xcbcInputFile.FilterString = Mireto.DP.PSCore.Localization.FileTypes.InputFiles;
			xcbcOutputFile.ViewFile += XComboBox_ViewFile;
			xcbcOutputFile.FilterString = Mireto.DP.PSCore.Localization.FileTypes.OutputFiles;
			xcbcSupportFile.ViewFile += XComboBox_ViewFile;
			xcbcSupportFile.FilterString = Mireto.DP.PSCore.Localization.FileTypes.SupportFile;
			xcbcLogFile.ViewFile += XComboBox_ViewFile;
			xcbcLogFile.FilterString = Mireto.DP.PSCore.Localization.FileTypes.LogFile;

			m_pnlOptionsHeight = -1;
		}

		#region Properties
		/// <summary> Gets only FullFileName in ScriptFile input TextBox. </summary>
		public string ScriptFile
		{
			get
			{
				return xcbcScriptFile.FullFileName;
			}
		}

		/// <summary> Index of N-th Process File in a Project File. </summary>
		public int ProcessFilePosition { get; private set; }
		
		/// <summary> Gets a StartButton of the BaseForm. </summary>
		[System.ComponentModel.Browsable(true)]
		public Syncfusion.Windows.Forms.ButtonAdv StartButton
		{
			get { return baStart; }
		}

		/// <summary> Gets a CancelButton of the BaseForm. </summary>
		[System.ComponentModel.Browsable(true)]
		public Syncfusion.Windows.Forms.ButtonAdv CancelButton
		{
			get { return baCancel; }
		}

		/// <summary> IMainForm property. </summary>
		public IMainForm MainForm
		{
			get
			{
				return this.mainForm;
			}
			set
			{
				this.mainForm = value;
			}
		}
        /// <summary> Changeable property </summary>
		private bool ChangeableScriptFiles
		{
			get
			{
				// Each Changeable property reads its flag from the loaded project. Its setter
				// stores the flag and sets the matching control's Enabled state in one chained
				// assignment, so the flag and the control always match.
				return project.PPSSettings.Changeable.ScriptFileName;
			}
			set
			{
				xcbcScriptFile.Enabled = project.PPSSettings.Changeable.ScriptFileName = value;
			}
		}
		/// <summary> Changeable property </summary>
		private bool ChangeableInputFiles
		{
			get
			{
				return project.PPSSettings.Changeable.InputFileName;
			}
			set
			{
				xcbcInputFile.Enabled = project.PPSSettings.Changeable.InputFileName = value;
			}
		}
		/// <summary> Changeable property </summary>
		private bool ChangeableOutputFiles
		{
			get
			{
				return project.PPSSettings.Changeable.OutputFileName;
			}
			set
			{
				xcbcOutputFile.Enabled = project.PPSSettings.Changeable.OutputFileName = value;
			}
		}
		/// <summary> Changeable property </summary>
		private bool ChangeableAppendOutput
		{
			get
			{
				return project.PPSSettings.Changeable.AppendOutput;
			}
			set
			{
				chkAppend.Enabled = project.PPSSettings.Changeable.AppendOutput = value;
			}
		}
		/// <summary> Changeable property </summary>
		private bool ChangeableDisplayOutput
		{
			get
			{
				return project.PPSSettings.Changeable.DisplayOutput;
			}
			set
			{
				chkAutoOpen.Enabled = project.PPSSettings.Changeable.DisplayOutput = value;
			}
		}
		/// <summary> Changeable property </summary>
		private bool ChangeableLogFiles
		{
			get
			{
				return project.PPSSettings.Changeable.LogFileName;
			}
			set
			{
				xcbcLogFile.Enabled = project.PPSSettings.Changeable.LogFileName = value;
			}
		}
		/// <summary> Changeable property </summary>
		private bool ChangeableSupportFiles
		{
			get
			{
				return project.PPSSettings.Changeable.SupportFileName;
			}
			set
			{
				xcbcSupportFile.Enabled = project.PPSSettings.Changeable.SupportFileName = value;
			}
		}
		/// <summary> Changeable property </summary>
		private bool ChangeablePaths
		{
			get
			{
				return project.PPSSettings.Changeable.Paths;
			}
			set
			{
				baPaths.Enabled = project.PPSSettings.Changeable.Paths = value;
			}
		}

		/// <summary> Gets or sets availibility of the first optional parameter editing. </summary>
		public bool EnableOptionX
		{
			get
			{
				return this.cbOptionX.Enabled;
			}
			set
			{
				// With a project loaded, enabling an option shows the project's stored value and
				// disabling it shows the empty-option text. Without a project, only the Enabled
				// state changes.
				if (this.project != null)
					this.cbOptionX.Text = value ? this.project.OptionX.Value : ControlsResources.Option_Empty;

				this.cbOptionX.Enabled = value;
			}
		}
		/// <summary> Gets or sets availibility of the second optional parameter editing. </summary>
		public bool EnableOptionY
		{
			get
			{
				return this.cbOptionY.Enabled;
			}
			set
			{
				if (this.project != null)
					this.cbOptionY.Text = value ? this.project.OptionY.Value : ControlsResources.Option_Empty;

				this.cbOptionY.Enabled = value;
			}
		}
		/// <summary> Gets or sets availibility of the third optional parameter editing. </summary>
		public bool EnableOptionZ
		{
			get
			{
				return this.cbOptionZ.Enabled;
			}
			set
			{
				if (this.project != null)
					this.cbOptionZ.Text = value ? this.project.OptionZ.Value : ControlsResources.Option_Empty;

				this.cbOptionZ.Enabled = value;
			}
		}
        #endregion

        /// <summary> Updates the Project when user clicks the Start button. </summary>
        public ProjectFile UpdateProject()
		{
			// Writes the form values into the loaded project and returns it, or returns null if
			// nothing is loaded.
			return this.UpdateProject(null);
		}

		/// <summary> Updates the Project according to the values in the form. </summary>
		public ProjectFile UpdateProject(ProjectFile pfile)
		{
			// When a separate project is passed in, the loaded project is updated first, so both
			// get the same edits. For example, UpdateProject(copy) writes this.project and then
			// writes copy.
			if (pfile == null)
				pfile = this.project;
			else
				this.UpdateProject(null);

			// A negative ProcessFilePosition means no process file is selected, so nothing is
			// written.
			if (pfile != null && this.ProcessFilePosition > -1)
			{
				// The flags always come from the loaded project, even when the target is pfile, so
				// pfile's own Changeable settings are ignored.
				ChangeableInPPS changeable = this.project.PPSSettings.Changeable;
				// The script is shared by all process files and is kept at index 0; the entry is
				// added if the list is empty. A file name is written only when its picker reports
				// an edit.
				if (changeable.ScriptFileName && this.xcbcScriptFile.IsChanged)
				{
					string scriptFileName = pfile.GetCorrectFileName(this.xcbcScriptFile.FullFileName);
					if (pfile.ScriptFiles.Count < 1)
						pfile.ScriptFiles.Add(scriptFileName);
					else
						pfile.ScriptFiles[0] = scriptFileName;
				}
				// Input and output names are indexed by process file, so these lists must already
				// have an entry at ProcessFilePosition.
				if (changeable.InputFileName && this.xcbcInputFile.IsChanged)
					pfile.InputFiles[this.ProcessFilePosition] = pfile.GetCorrectFileName(this.xcbcInputFile.FullFileName);
				if (changeable.OutputFileName && this.xcbcOutputFile.IsChanged)
					pfile.OutputFiles[this.ProcessFilePosition] = pfile.GetCorrectFileName(this.xcbcOutputFile.FullFileName);
				// The check boxes are written whenever they are changeable, without any edit
				// check.
				if (changeable.AppendOutput)
					pfile.OutputAppend = this.chkAppend.Checked;
				if (changeable.DisplayOutput)
					pfile.OutputAutoView = this.chkAutoOpen.Checked;
				if (changeable.SupportFileName && this.xcbcSupportFile.IsChanged)
				{
					string supportFileName = pfile.GetCorrectFileName(this.xcbcSupportFile.FullFileName);
					if (pfile.SupportFiles.Count < 1)
						pfile.SupportFiles.Add(supportFileName);
					else
						pfile.SupportFiles[0] = supportFileName;
				}
				if (changeable.LogFileName && this.xcbcLogFile.IsChanged)
				{
					string logFileName = pfile.GetCorrectFileName(this.xcbcLogFile.FullFileName);
					if (pfile.LogFiles.Count < 1)
						pfile.LogFiles.Add(logFileName);
					else
						pfile.LogFiles[0] = logFileName;
				}

				// The options ignore the Changeable flags; a disabled option is stored as an empty
				// string.
				pfile.OptionX.Value = this.EnableOptionX ? this.cbOptionX.Text : string.Empty;
				pfile.OptionY.Value = this.EnableOptionY ? this.cbOptionY.Text : string.Empty;
				pfile.OptionZ.Value = this.EnableOptionZ ? this.cbOptionZ.Text : string.Empty;
			}
			
			return pfile;
		}

		/// <summary> Loads a single ProcessFile from a ProjectFile. </summary>
		/// <param name="viewModel">Holds the temporary and original ProjectFiles, the position of the ProcessFile to load, options and note.</param>
		public void LoadProject(ProjectViewModel viewModel)
		{
			// Without a temporary project nothing is loaded, and the controls keep their previous
			// contents.
			if (viewModel.TempProject == null) return;

            m_aboutScriptInfo = viewModel.AboutScriptInfo;
			this.lblNote.Visible = !String.IsNullOrEmpty(viewModel.Note);
			if (!String.IsNullOrEmpty(viewModel.Note))
			{
				// Limiting the width to the current width makes long notes wrap, with the height
				// capped at 2000. The appended newline and space add a blank line under the text.
				this.lblNote.MaximumSize = new System.Drawing.Size(this.lblNote.Size.Width, 2000);
				this.lblNote.Text = viewModel.Note + "\n ";
			}

			// The reload handler is detached while the pickers are filled, so loading a script
			// name does not close the form with Retry. It is attached again once all lists and
			// options are loaded.
			this.xcbcScriptFile.FullFileNameChanged -= this.xcbcScriptFile_FullFileNameChanged;
			this.ProcessFilePosition = viewModel.ProcessFilePosition;
			this.project = viewModel.TempProject;
			this.m_originalProject = viewModel.OriginalProject;

			// This must come after project is assigned, because it reads the project's Changeable
			// flags.
			this.InitializeEnabledState();
			// All pickers use the project directory as their default directory.
			this.xcbcScriptFile.DefaultDir =
				this.xcbcInputFile.DefaultDir =
				this.xcbcOutputFile.DefaultDir =
				this.xcbcLogFile.DefaultDir =
				this.xcbcSupportFile.DefaultDir = project.ProjectDir;

			// Each list becomes pairs of full name as key and bare file name as display text.
			// Script, log and support pickers select index 0, while input and output pickers
			// select this process file's position.
			if (project.ScriptFiles != null)
				this.xcbcScriptFile.LoadItems(
					project.ScriptFiles.ConvertAll<KeyValuePair<string, string>>(item => new KeyValuePair<string, string>(item, System.IO.Path.GetFileName(item))), 0); 
			if (project.InputFiles != null)
				this.xcbcInputFile.LoadItems(
					project.InputFiles.ConvertAll<KeyValuePair<string, string>>(item => new KeyValuePair<string, string>(item, System.IO.Path.GetFileName(item))), viewModel.ProcessFilePosition);
			if (project.OutputFiles != null)
				this.xcbcOutputFile.LoadItems(
					project.OutputFiles.ConvertAll<KeyValuePair<string, string>>(item => new KeyValuePair<string, string>(item, System.IO.Path.GetFileName(item))), viewModel.ProcessFilePosition);

			this.chkAppend.Checked = project.OutputAppend;
			this.chkAutoOpen.Checked = project.OutputAutoView;
			if (project.LogFiles != null)
				this.xcbcLogFile.LoadItems(
					project.LogFiles.ConvertAll<KeyValuePair<string, string>>(item => new KeyValuePair<string, string>(item, System.IO.Path.GetFileName(item))), 0);
			if (project.SupportFiles != null)
				this.xcbcSupportFile.LoadItems(
					project.SupportFiles.ConvertAll<KeyValuePair<string, string>>(item => new KeyValuePair<string, string>(item, System.IO.Path.GetFileName(item))), 0);

			// The option combo boxes are filled here because InitOptionComboBox depends on the
			// Enabled state that the EnableOption setters apply.
			this.InitializeOptions(viewModel.Options);
			this.xcbcScriptFile.FullFileNameChanged += this.xcbcScriptFile_FullFileNameChanged;
			// Focus goes to Start so the S shortcut in baStart_KeyDown works right away.
			this.baStart.Select();

			// The first script name is combined with the project directory. If there is no script,
			// null is passed, which disables Start.
			this.InitializeButtons((project.ScriptFiles != null && !String.IsNullOrEmpty(project.ScriptFiles.FirstOrDefault())) ?
				FileSystemHelper.PathCombine(project.ProjectDir, project.ScriptFiles.First()) : null);
		}
		
		private void InitializeButtons(string scriptFileName)
		{
			// File.Exists returns false for a null, empty or missing path. When Start is disabled
			// the script information is dropped, which also disables About.
			this.StartButton.Enabled = System.IO.File.Exists(scriptFileName);
			if (!this.StartButton.Enabled)
				m_aboutScriptInfo = null;
            this.baAbout.Enabled = (m_aboutScriptInfo != null);
		}

		private void InitializeOptions(Options options)
		{
			// Null options disable all three combo boxes. With a project loaded, they then show
			// the empty-option text.
			if (options == null)
			{
				this.EnableOptionX = this.EnableOptionY = this.EnableOptionZ = false;
				return;
			}

			this.EnableOptionX = options.X.Enabled;
			this.EnableOptionY = options.Y.Enabled;
			this.EnableOptionZ = options.Z.Enabled;

			this.toolTip.SetToolTip(this.lblOptionX, options.X.Hint);
			this.toolTip.SetToolTip(this.lblOptionY, options.Y.Hint);
			this.toolTip.SetToolTip(this.lblOptionZ, options.Z.Hint);

			this.lblOptionX.Text = options.X.CurrentCaption;
			this.lblOptionY.Text = options.Y.CurrentCaption;
			this.lblOptionZ.Text = options.Z.CurrentCaption;

			this.InitOptionComboBox(this.cbOptionX, options.X.Value);
			this.InitOptionComboBox(this.cbOptionY, options.Y.Value);
			this.InitOptionComboBox(this.cbOptionZ, options.Z.Value);
		}

		private void InitOptionComboBox(ComboBoxBaseDataBound cbOption, string optionVal)
		{
			// A value is added only when it is non-null, the combo box is enabled and the value is
			// not yet listed. The index returned by Add selects it; for example, with two items a
			// new value gets index 2. An existing value leaves the selection unchanged.
			if (optionVal == null || !cbOption.Enabled || cbOption.Items.Contains(optionVal)) return;

			cbOption.SelectedIndex = cbOption.Items.Add(optionVal);
		}
		
		private void InitializeEnabledState()
		{
			if (project == null) return;	// necessary for designer
			// Assigning each property to itself sends the stored flag through the setter, so the
			// matching control's Enabled state follows the project.
			ChangeableAppendOutput = ChangeableAppendOutput;
			ChangeableDisplayOutput = ChangeableDisplayOutput;
			ChangeableScriptFiles = ChangeableScriptFiles;
			ChangeableInputFiles = ChangeableInputFiles;
			ChangeableLogFiles = ChangeableLogFiles;
			ChangeableOutputFiles = ChangeableOutputFiles;
			ChangeablePaths = ChangeablePaths;
			ChangeableSupportFiles = ChangeableSupportFiles;
		}
        
		/// <summary> Clears the ProjectView's form. </summary>
		public void UnloadProject()
		{
			// Only the option texts are cleared; the file pickers and the loaded project stay as
			// they are.
			this.cbOptionX.Text = string.Empty;
			this.cbOptionY.Text = string.Empty;
			this.cbOptionZ.Text = string.Empty;
		}

		/// <summary> Sets up options visibility. </summary>
		public void SetOptionsVisibility(bool optionsVisible)
		{
			this.pnlOptions.Visible = optionsVisible;
		}

		/// <summary> Shows help files. </summary>
		public void HelpRequest()
		{
			// Only the first help file is opened, resolved against the project directory and
			// started with the program the system associates with it.
			if (project == null || project.HelpFiles.Count <= 0)
			{
				MessageBox.Show(ControlsResources.Help_Not_Found, ControlsResources.Help_Not_Found_Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			var filename = FileSystemHelper.PathCombine(project.ProjectDir, project.HelpFiles[0]);
			Process.Start(filename);
		}

		private void XComboBox_ViewFile(object sender, ViewFileEventArgs e)
		{
			if (ViewFile != null)
				ViewFile(sender, e);
		}

		private void baStart_KeyDown(object sender, KeyEventArgs e)
		{
			// Plain S or Ctrl+S on the focused Start button sets the form's DialogResult to OK;
			// with Alt or Shift held the key is ignored.
			if (e.Alt || e.Shift || e.KeyCode != Keys.S) return;
			var frm = FindForm();
			if (frm != null)
				frm.DialogResult = DialogResult.OK;
		}

		private void baPaths_Click(object sender, EventArgs e)
		{
			if (this.PathsSetup != null)
				this.PathsSetup(this, new EventArgs());
		}

		private void xcbcScriptFile_FullFileNameChanged(object sender, EventArgs e)
		{
			// Start and About are checked again against the newly chosen name.
			string scriptFileName = xcbcScriptFile.FullFileName;
			this.InitializeButtons(scriptFileName);

			var frm = FindForm();
			// Only inside a BaseCommonForm, and only when Always.CanLocateFile succeeds (it may
			// rewrite the name through ref), is the new script stored at index 0 of both the
			// temporary and the original project. The form's handle is then destroyed, and its
			// DialogResult is set to Retry.
			if (frm is BaseCommonForm && Always.CanLocateFile(ref scriptFileName))
			{
				if (this.project.ScriptFiles.Count < 1)
					this.project.ScriptFiles.Add(string.Empty);
				this.project.ScriptFiles[0] = scriptFileName;
				project.BackupScriptFileName();

				this.m_originalProject.BackupScriptFileName();
				if (this.m_originalProject.ScriptFiles.Count < 1)
					this.m_originalProject.ScriptFiles.Add(string.Empty);
				this.m_originalProject.ScriptFiles[0] = scriptFileName;

				((BaseCommonForm)frm).DestroyHandle();
				frm.DialogResult = DialogResult.Retry;
			}
		}

		/// <summary>
		/// Each of these handlers sets the tooltip of the matching label to the picker's full file
		/// name.
		/// </summary>
		private void xcbcScriptFile_TooltipChanged(object sender, EventArgs e)
		{
			toolTip.SetToolTip(this.lblScript, xcbcScriptFile.FullFileName);
		}
		private void xcbcInputFile_FullFileNameChanged(object sender, EventArgs e)
		{
			toolTip.SetToolTip(this.lblInputFile, xcbcInputFile.FullFileName);
		}
		private void xcbcOutputFile_FullFileNameChanged(object sender, EventArgs e)
		{
			toolTip.SetToolTip(this.lblOutputFile, xcbcOutputFile.FullFileName);
		}
		private void xcbcSupportFile_FullFileNameChanged(object sender, EventArgs e)
		{
			toolTip.SetToolTip(this.lblSupportFile, xcbcSupportFile.FullFileName);
		}
		private void xcbcLogFile_FullFileNameChanged(object sender, EventArgs e)
		{
			toolTip.SetToolTip(this.lblLogFile, xcbcLogFile.FullFileName);
		}

		private void baHelp_Click(object sender, EventArgs e)
		{
			HelpRequest();
		}

		private void baAbout_Click(object sender, System.EventArgs e)
		{
			// The stored script information is sent with the event, and the About button is
			// enabled only when that information is non-null.
			if (this.AboutScript != null)
                this.AboutScript(this, new CustomEventArgs<AboutScriptInfo>(m_aboutScriptInfo));
		}
	}
}
