using System;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Helpers;

namespace Mireto.DP.Controls.Controls
{
	partial class ProjectView
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectView));
			this.pnlOptions = new System.Windows.Forms.Panel();
			this.tlpOptions = new System.Windows.Forms.TableLayoutPanel();
			this.cbOptionX = new Syncfusion.Windows.Forms.Tools.ComboBoxAdv();
			this.lblOptionX = new Syncfusion.Windows.Forms.Tools.AutoLabel();
			this.cbOptionY = new Syncfusion.Windows.Forms.Tools.ComboBoxAdv();
			this.lblOptionY = new Syncfusion.Windows.Forms.Tools.AutoLabel();
			this.lblOptionZ = new Syncfusion.Windows.Forms.Tools.AutoLabel();
			this.cbOptionZ = new Syncfusion.Windows.Forms.Tools.ComboBoxAdv();
			this.chkAppend = new Syncfusion.Windows.Forms.Tools.CheckBoxAdv();
			this.chkAutoOpen = new Syncfusion.Windows.Forms.Tools.CheckBoxAdv();
			this.pnlContent = new System.Windows.Forms.Panel();
			this.tlpContent = new System.Windows.Forms.TableLayoutPanel();
			this.xcbcScriptFile = new Mireto.DP.Controls.Controls.XComboBoxControl();
			this.lblScript = new System.Windows.Forms.Label();
			this.lblInputFile = new System.Windows.Forms.Label();
			this.lblOutputFile = new System.Windows.Forms.Label();
			this.lblSupportFile = new System.Windows.Forms.Label();
			this.lblLogFile = new System.Windows.Forms.Label();
			this.xcbcOutputFile = new Mireto.DP.Controls.Controls.XComboBoxControl();
			this.xcbcInputFile = new Mireto.DP.Controls.Controls.XComboBoxControl();
			this.xcbcSupportFile = new Mireto.DP.Controls.Controls.XComboBoxControl();
			this.xcbcLogFile = new Mireto.DP.Controls.Controls.XComboBoxControl();
			this.baStart = new Syncfusion.Windows.Forms.ButtonAdv();
			this.tlpCommandButtons = new System.Windows.Forms.TableLayoutPanel();
			this.baPaths = new Syncfusion.Windows.Forms.ButtonAdv();
			this.baHelp = new Syncfusion.Windows.Forms.ButtonAdv();
			this.baCancel = new Syncfusion.Windows.Forms.ButtonAdv();
			this.baAbout = new Syncfusion.Windows.Forms.ButtonAdv();
			this.lblNote = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.pnlOptions.SuspendLayout();
			this.tlpOptions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cbOptionX)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbOptionY)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbOptionZ)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAppend)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAutoOpen)).BeginInit();
			this.pnlContent.SuspendLayout();
			this.tlpContent.SuspendLayout();
			this.tlpCommandButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlOptions
			// 
			resources.ApplyResources(this.pnlOptions, "pnlOptions");
			this.tlpContent.SetColumnSpan(this.pnlOptions, 3);
			this.pnlOptions.Controls.Add(this.tlpOptions);
			this.pnlOptions.Name = "pnlOptions";
			// 
			// tlpOptions
			// 
			resources.ApplyResources(this.tlpOptions, "tlpOptions");
			this.tlpOptions.Controls.Add(this.cbOptionX, 1, 0);
			this.tlpOptions.Controls.Add(this.lblOptionX, 0, 0);
			this.tlpOptions.Controls.Add(this.cbOptionY, 1, 1);
			this.tlpOptions.Controls.Add(this.lblOptionY, 0, 1);
			this.tlpOptions.Controls.Add(this.lblOptionZ, 0, 2);
			this.tlpOptions.Controls.Add(this.cbOptionZ, 1, 2);
			this.tlpOptions.Name = "tlpOptions";
			// 
			// cbOptionX
			// 
			this.cbOptionX.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(251)))));
			this.tlpOptions.SetColumnSpan(this.cbOptionX, 2);
			resources.ApplyResources(this.cbOptionX, "cbOptionX");
			this.cbOptionX.Name = "cbOptionX";
			this.cbOptionX.Style = Syncfusion.Windows.Forms.VisualStyle.Office2007;
			// 
			// lblOptionX
			// 
			resources.ApplyResources(this.lblOptionX, "lblOptionX");
			this.lblOptionX.DX = -97;
			this.lblOptionX.DY = 3;
			this.lblOptionX.Gap = 51;
			this.lblOptionX.LabeledControl = this.cbOptionX;
			this.lblOptionX.Name = "lblOptionX";
			// 
			// cbOptionY
			// 
			this.cbOptionY.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(251)))));
			this.tlpOptions.SetColumnSpan(this.cbOptionY, 2);
			resources.ApplyResources(this.cbOptionY, "cbOptionY");
			this.cbOptionY.Name = "cbOptionY";
			this.cbOptionY.Style = Syncfusion.Windows.Forms.VisualStyle.Office2007;
			// 
			// lblOptionY
			// 
			resources.ApplyResources(this.lblOptionY, "lblOptionY");
			this.lblOptionY.DX = -99;
			this.lblOptionY.DY = 4;
			this.lblOptionY.Gap = 51;
			this.lblOptionY.LabeledControl = this.cbOptionY;
			this.lblOptionY.Name = "lblOptionY";
			// 
			// lblOptionZ
			// 
			resources.ApplyResources(this.lblOptionZ, "lblOptionZ");
			this.lblOptionZ.DX = -99;
			this.lblOptionZ.DY = 4;
			this.lblOptionZ.Gap = 51;
			this.lblOptionZ.LabeledControl = this.cbOptionZ;
			this.lblOptionZ.Name = "lblOptionZ";
			// 
			// cbOptionZ
			// 
			this.cbOptionZ.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(251)))));
			this.tlpOptions.SetColumnSpan(this.cbOptionZ, 2);
			resources.ApplyResources(this.cbOptionZ, "cbOptionZ");
			this.cbOptionZ.Name = "cbOptionZ";
			this.cbOptionZ.Style = Syncfusion.Windows.Forms.VisualStyle.Office2007;
			// 
			// chkAppend
			// 
			resources.ApplyResources(this.chkAppend, "chkAppend");
			this.chkAppend.Name = "chkAppend";
			this.chkAppend.ThemesEnabled = false;
			// 
			// chkAutoOpen
			// 
			resources.ApplyResources(this.chkAutoOpen, "chkAutoOpen");
			this.chkAutoOpen.Name = "chkAutoOpen";
			this.chkAutoOpen.ThemesEnabled = false;
			// 
			// pnlContent
			// 
			resources.ApplyResources(this.pnlContent, "pnlContent");
			this.pnlContent.BackColor = System.Drawing.SystemColors.Window;
			this.pnlContent.Controls.Add(this.tlpContent);
			this.pnlContent.Name = "pnlContent";
			// 
			// tlpContent
			// 
			resources.ApplyResources(this.tlpContent, "tlpContent");
			this.tlpContent.Controls.Add(this.xcbcScriptFile, 1, 0);
			this.tlpContent.Controls.Add(this.pnlOptions, 0, 7);
			this.tlpContent.Controls.Add(this.chkAppend, 1, 4);
			this.tlpContent.Controls.Add(this.lblScript, 0, 0);
			this.tlpContent.Controls.Add(this.chkAutoOpen, 1, 3);
			this.tlpContent.Controls.Add(this.lblInputFile, 0, 1);
			this.tlpContent.Controls.Add(this.lblOutputFile, 0, 2);
			this.tlpContent.Controls.Add(this.lblSupportFile, 0, 5);
			this.tlpContent.Controls.Add(this.lblLogFile, 0, 6);
			this.tlpContent.Controls.Add(this.xcbcOutputFile, 1, 2);
			this.tlpContent.Controls.Add(this.xcbcInputFile, 1, 1);
			this.tlpContent.Controls.Add(this.xcbcSupportFile, 1, 5);
			this.tlpContent.Controls.Add(this.xcbcLogFile, 1, 6);
			this.tlpContent.Controls.Add(this.baStart, 0, 9);
			this.tlpContent.Controls.Add(this.tlpCommandButtons, 0, 10);
			this.tlpContent.Controls.Add(this.lblNote, 0, 8);
			this.tlpContent.Name = "tlpContent";
			// 
			// xcbcScriptFile
			// 
			this.xcbcScriptFile.BackColor = System.Drawing.SystemColors.Window;
			this.xcbcScriptFile.CodeType = CodeType.Script;
			this.tlpContent.SetColumnSpan(this.xcbcScriptFile, 2);
			this.xcbcScriptFile.DefaultDir = null;
			this.xcbcScriptFile.DisplayMember = "Value";
			resources.ApplyResources(this.xcbcScriptFile, "xcbcScriptFile");
			this.xcbcScriptFile.FilterString = null;
			this.xcbcScriptFile.FullFileName = null;
			this.xcbcScriptFile.MaximumSize = new System.Drawing.Size(5000, 21);
			this.xcbcScriptFile.MinimumSize = new System.Drawing.Size(100, 21);
			this.xcbcScriptFile.Name = "xcbcScriptFile";
			this.xcbcScriptFile.SelectedIndex = -1;
			this.xcbcScriptFile.Tag = "Script File - {0} - {1}";
			this.xcbcScriptFile.ValueMember = "Key";
			this.xcbcScriptFile.FullFileNameChanged += new System.EventHandler(this.xcbcScriptFile_TooltipChanged);
			// 
			// lblScript
			// 
			resources.ApplyResources(this.lblScript, "lblScript");
			this.lblScript.Name = "lblScript";
			// 
			// lblInputFile
			// 
			resources.ApplyResources(this.lblInputFile, "lblInputFile");
			this.lblInputFile.Name = "lblInputFile";
			// 
			// lblOutputFile
			// 
			resources.ApplyResources(this.lblOutputFile, "lblOutputFile");
			this.lblOutputFile.Name = "lblOutputFile";
			// 
			// lblSupportFile
			// 
			resources.ApplyResources(this.lblSupportFile, "lblSupportFile");
			this.lblSupportFile.Name = "lblSupportFile";
			// 
			// lblLogFile
			// 
			resources.ApplyResources(this.lblLogFile, "lblLogFile");
			this.lblLogFile.Name = "lblLogFile";
			// 
			// xcbcOutputFile
			// 
			this.xcbcOutputFile.BackColor = System.Drawing.SystemColors.Window;
			this.xcbcOutputFile.BrowseDialogMode = FileDialogMode.Save;
			this.xcbcOutputFile.CodeType = CodeType.OutputFile;
			this.tlpContent.SetColumnSpan(this.xcbcOutputFile, 2);
			this.xcbcOutputFile.DefaultDir = null;
			this.xcbcOutputFile.DisplayMember = "Value";
			resources.ApplyResources(this.xcbcOutputFile, "xcbcOutputFile");
			this.xcbcOutputFile.FilterString = null;
			this.xcbcOutputFile.FullFileName = null;
			this.xcbcOutputFile.MaximumSize = new System.Drawing.Size(5000, 21);
			this.xcbcOutputFile.MinimumSize = new System.Drawing.Size(100, 21);
			this.xcbcOutputFile.Name = "xcbcOutputFile";
			this.xcbcOutputFile.SelectedIndex = -1;
			this.xcbcOutputFile.Tag = "Output File - {0} - {1}";
			this.xcbcOutputFile.ValueMember = "Key";
			this.xcbcOutputFile.FullFileNameChanged += new System.EventHandler(this.xcbcOutputFile_FullFileNameChanged);
			// 
			// xcbcInputFile
			// 
			this.xcbcInputFile.BackColor = System.Drawing.SystemColors.Window;
			this.xcbcInputFile.CodeType = CodeType.OutputFile;
			this.tlpContent.SetColumnSpan(this.xcbcInputFile, 2);
			this.xcbcInputFile.DefaultDir = null;
			this.xcbcInputFile.DisplayMember = "Value";
			resources.ApplyResources(this.xcbcInputFile, "xcbcInputFile");
			this.xcbcInputFile.FilterString = null;
			this.xcbcInputFile.FullFileName = null;
			this.xcbcInputFile.MaximumSize = new System.Drawing.Size(5000, 21);
			this.xcbcInputFile.MinimumSize = new System.Drawing.Size(100, 21);
			this.xcbcInputFile.Name = "xcbcInputFile";
			this.xcbcInputFile.SelectedIndex = -1;
			this.xcbcInputFile.Tag = "Input File - {0} - {1}";
			this.xcbcInputFile.ValueMember = "Key";
			this.xcbcInputFile.FullFileNameChanged += new System.EventHandler(this.xcbcInputFile_FullFileNameChanged);
			// 
			// xcbcSupportFile
			// 
			this.xcbcSupportFile.BackColor = System.Drawing.SystemColors.Window;
			this.xcbcSupportFile.CodeType = CodeType.SupportFile;
			this.tlpContent.SetColumnSpan(this.xcbcSupportFile, 2);
			this.xcbcSupportFile.DefaultDir = null;
			this.xcbcSupportFile.DisplayMember = "Value";
			resources.ApplyResources(this.xcbcSupportFile, "xcbcSupportFile");
			this.xcbcSupportFile.FilterString = null;
			this.xcbcSupportFile.FullFileName = null;
			this.xcbcSupportFile.MaximumSize = new System.Drawing.Size(5000, 21);
			this.xcbcSupportFile.MinimumSize = new System.Drawing.Size(100, 21);
			this.xcbcSupportFile.Name = "xcbcSupportFile";
			this.xcbcSupportFile.SelectedIndex = -1;
			this.xcbcSupportFile.Tag = "Support File - {0} - {1}";
			this.xcbcSupportFile.ValueMember = "Key";
			this.xcbcSupportFile.FullFileNameChanged += new System.EventHandler(this.xcbcSupportFile_FullFileNameChanged);
			// 
			// xcbcLogFile
			// 
			this.xcbcLogFile.BackColor = System.Drawing.SystemColors.Window;
			this.xcbcLogFile.BrowseDialogMode = FileDialogMode.Save;
			this.xcbcLogFile.CodeType = CodeType.LogFile;
			this.tlpContent.SetColumnSpan(this.xcbcLogFile, 2);
			this.xcbcLogFile.DefaultDir = null;
			this.xcbcLogFile.DisplayMember = "Value";
			resources.ApplyResources(this.xcbcLogFile, "xcbcLogFile");
			this.xcbcLogFile.FilterString = null;
			this.xcbcLogFile.FullFileName = null;
			this.xcbcLogFile.MaximumSize = new System.Drawing.Size(5000, 21);
			this.xcbcLogFile.MinimumSize = new System.Drawing.Size(100, 21);
			this.xcbcLogFile.Name = "xcbcLogFile";
			this.xcbcLogFile.SelectedIndex = -1;
			this.xcbcLogFile.Tag = "Log File - {0} - {1}";
			this.xcbcLogFile.ValueMember = "Key";
			this.xcbcLogFile.FullFileNameChanged += new System.EventHandler(this.xcbcLogFile_FullFileNameChanged);
			// 
			// baStart
			// 
			this.baStart.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Metro;
			this.tlpContent.SetColumnSpan(this.baStart, 3);
			resources.ApplyResources(this.baStart, "baStart");
			this.baStart.Name = "baStart";
			this.baStart.UseVisualStyle = true;
			this.baStart.KeyDown += new System.Windows.Forms.KeyEventHandler(this.baStart_KeyDown);
			// 
			// tlpCommandButtons
			// 
			resources.ApplyResources(this.tlpCommandButtons, "tlpCommandButtons");
			this.tlpContent.SetColumnSpan(this.tlpCommandButtons, 3);
			this.tlpCommandButtons.Controls.Add(this.baPaths, 0, 0);
			this.tlpCommandButtons.Controls.Add(this.baHelp, 2, 0);
			this.tlpCommandButtons.Controls.Add(this.baCancel, 1, 0);
			this.tlpCommandButtons.Controls.Add(this.baAbout, 3, 0);
			this.tlpCommandButtons.Name = "tlpCommandButtons";
			// 
			// baPaths
			// 
			this.baPaths.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Metro;
			resources.ApplyResources(this.baPaths, "baPaths");
			this.baPaths.Name = "baPaths";
			this.baPaths.UseVisualStyle = true;
			this.baPaths.Click += new System.EventHandler(this.baPaths_Click);
			// 
			// baHelp
			// 
			this.baHelp.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Metro;
			resources.ApplyResources(this.baHelp, "baHelp");
			this.baHelp.Name = "baHelp";
			this.baHelp.UseVisualStyle = true;
			this.baHelp.Click += new System.EventHandler(this.baHelp_Click);
			// 
			// baCancel
			// 
			this.baCancel.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Metro;
			resources.ApplyResources(this.baCancel, "baCancel");
			this.baCancel.Name = "baCancel";
			this.baCancel.UseVisualStyle = true;
			// 
			// baAbout
			// 
			this.baAbout.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Metro;
			resources.ApplyResources(this.baAbout, "baAbout");
			this.baAbout.Name = "baAbout";
			this.baAbout.UseVisualStyle = true;
			this.baAbout.UseVisualStyleBackColor = false;
			this.baAbout.Click += new System.EventHandler(this.baAbout_Click);
			// 
			// lblNote
			// 
			resources.ApplyResources(this.lblNote, "lblNote");
			this.tlpContent.SetColumnSpan(this.lblNote, 3);
			this.lblNote.Name = "lblNote";
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.pnlContent);
			this.Name = "ProjectView";
			this.pnlOptions.ResumeLayout(false);
			this.pnlOptions.PerformLayout();
			this.tlpOptions.ResumeLayout(false);
			this.tlpOptions.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.cbOptionX)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbOptionY)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbOptionZ)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAppend)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAutoOpen)).EndInit();
			this.pnlContent.ResumeLayout(false);
			this.pnlContent.PerformLayout();
			this.tlpContent.ResumeLayout(false);
			this.tlpContent.PerformLayout();
			this.tlpCommandButtons.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
		
		private Syncfusion.Windows.Forms.Tools.AutoLabel lblOptionX;
		private Syncfusion.Windows.Forms.Tools.AutoLabel lblOptionY;
		private Syncfusion.Windows.Forms.Tools.AutoLabel lblOptionZ;
		private Syncfusion.Windows.Forms.Tools.CheckBoxAdv chkAppend;
		private Syncfusion.Windows.Forms.Tools.CheckBoxAdv chkAutoOpen;
		private Syncfusion.Windows.Forms.Tools.ComboBoxAdv cbOptionX;
		private Syncfusion.Windows.Forms.Tools.ComboBoxAdv cbOptionY;
		private Syncfusion.Windows.Forms.Tools.ComboBoxAdv cbOptionZ;
		private Syncfusion.Windows.Forms.ButtonAdv baStart;
		private System.Windows.Forms.Label lblScript;
		private System.Windows.Forms.Label lblInputFile;
		private System.Windows.Forms.Label lblOutputFile;
		private System.Windows.Forms.Label lblSupportFile;
		private System.Windows.Forms.Label lblLogFile;
		private XComboBoxControl xcbcOutputFile;
		private XComboBoxControl xcbcInputFile;
		private XComboBoxControl xcbcSupportFile;
		private XComboBoxControl xcbcLogFile;
		private System.Windows.Forms.Panel pnlOptions;
		private ProjectFile project;
		private Syncfusion.Windows.Forms.ButtonAdv baPaths;
		private System.Windows.Forms.Panel pnlContent;
		private System.Windows.Forms.TableLayoutPanel tlpContent;
		private System.Windows.Forms.TableLayoutPanel tlpOptions;
		private Syncfusion.Windows.Forms.ButtonAdv baCancel;
		private Syncfusion.Windows.Forms.ButtonAdv baHelp;
		private Mireto.DP.PSCore.Interfaces.IMainForm mainForm;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.TableLayoutPanel tlpCommandButtons;
		private XComboBoxControl xcbcScriptFile;
        private ProjectFile m_originalProject;
		private System.Windows.Forms.Label lblNote;
		private Syncfusion.Windows.Forms.ButtonAdv baAbout;
	}
}
