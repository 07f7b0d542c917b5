/*
 * Lets the user edit the ordered search path list held in Always.MySearchPath and the default
 * output folder kept in Engine.EngineInfo. On load, FormCreate calls FormShow, which restores the
 * window placement and copies the stored list into lstDirs without trailing backslashes. It also
 * enables or disables the output-folder controls according to UseDefOutDir. The Move, Add and Drop
 * buttons rearrange lstDirs, and each calls SetButtons to refresh which buttons are enabled. OK
 * rebuilds the shared list with trailing backslashes and saves it and the output folder through
 * the Always INI helpers. F1 assembles an HTML help page through HelpText, and closing saves the
 * window placement and calls HelpText.HtDone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Syncfusion.Windows.Forms;

using Mireto.DP.Core.Infrastructure;
using Mireto.DP.Core.Infrastructure.EngineUnits;
using Mireto.DP.Core.Helpers;
using Mireto.DP.Core.Helpers.AlwaysUnits;
using Mireto.DP.PSCore.Common.BaseForms;

using DefinePaths.Units;


namespace DefinePaths
{
	/// <summary>
	/// Modal dialog whose edits reach the shared settings only through btnOKClick; Cancel leaves
	/// Always.MySearchPath and EngineInfo untouched.
	/// </summary>
	public class TfrmDefinePaths : BaseCommonForm
	{
		public Syncfusion.Windows.Forms.ButtonAdv btnAdd;
		public Syncfusion.Windows.Forms.ButtonAdv btnCancel;
		public Syncfusion.Windows.Forms.ButtonAdv btnDefaultOutDir;
		public Syncfusion.Windows.Forms.ButtonAdv btnDrop;
		public Syncfusion.Windows.Forms.ButtonAdv btnHelp;
		public Syncfusion.Windows.Forms.ButtonAdv btnMoveDn;
		public Syncfusion.Windows.Forms.ButtonAdv btnMoveUp;
		public Syncfusion.Windows.Forms.ButtonAdv btnOK;

		/// <summary>
		/// Holds the default output folder without its trailing backslash while the dialog is open;
		/// it shows Engine.NotUsed when UseDefOutDir is off.
		/// </summary>
		public ComboBox cboDefaultOutDir;
		private IContainer components;

		public Label Label1;
		public Label lblDefOutDir;
		/// <summary>
		/// Items are folder paths without a trailing backslash, and their order is the order in
		/// which the search path is tried.
		/// </summary>
		public ListBox lstDirs;
		public Panel Panel1;
		public Panel Panel2;
		private ToolTip toolTip1;

		/// <summary>
		/// Always.MyDir minus its final character, set in FormShow, so "C:\App\" becomes "C:\App".
		/// It is the fallback folder when lstDirs is empty and the home folder named in the help
		/// text.
		/// </summary>
		private string MyTruncDir = string.Empty;

		public TfrmDefinePaths()
		{
			// Only builds the controls; the list is filled later by the Load handler.
			InitializeComponent();
		}

		/// <summary>
		/// Disposes the components container, which owns the tooltip, before the base form cleans
		/// up.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Setting DialogResult closes the modal dialog without copying anything back.
		/// </summary>
		public void btnCancelClick(Object Sender, EventArgs _e1)
		{
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Rebuilds Always.MySearchPath from lstDirs in display order and adds back the backslash
		/// that FormShow strips, so "C:\Data" is stored as "C:\Data\". The list must be complete
		/// before PutINIStringList persists it.
		/// </summary>
		public void btnOKClick(Object Sender, EventArgs _e1)
		{
			Always.MySearchPath.Clear();

			for (int i = 0; i < lstDirs.Items.Count; ++i)
			{
				Always.MySearchPath.Add(lstDirs.Items[i] + "\\");
			}

			Always.PutINIStringList("MySearchPath", ref Always.MySearchPath);

			// The combo text is saved in slashed form, while FormShow displays it unslashed; the
			// two SlashedDir calls must stay in step. A switched-off folder shows Engine.NotUsed,
			// which is not saved.
			if (Engine.EngineInfo.UseDefOutDir)
			{
				Engine.EngineInfo.DefaultOutDir = Always.SlashedDir(cboDefaultOutDir.Text, true);

				// The combo's entries and its text are saved separately, the text under the key
				// "cboDefaultOutDir.Text".
				Always.PutINIComboBox(cboDefaultOutDir);
				Always.PutINI("cboDefaultOutDir.Text", Engine.EngineInfo.DefaultOutDir);
			}
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Sender is not used, and FormCreate passes null. Every entry in lstDirs is rebuilt from
		/// the shared list, so any unsaved edits from a previous showing are discarded.
		/// </summary>
		public void FormShow(Object Sender)
		{
			string ItemFound;

			Always.GetINIWindow(this);

			MyTruncDir = Always.MyDir;

			if (MyTruncDir.Length != 0)
				MyTruncDir = MyTruncDir.Substring(0, MyTruncDir.Length - 1);

			// With no stored list, the home folder becomes the only entry. This seeds the shared
			// list itself and not only the display.
			if (Always.MySearchPath == null)
			{
				Always.MySearchPath = new List<string>();
				Always.MySearchPath.Add(Always.MyDir);
			}

			lstDirs.Items.Clear();

			for (int i = 0; i < Always.MySearchPath.Count; ++i)
			{
				ItemFound = Always.MySearchPath[i];

				// Blank entries are skipped. Each remaining entry goes through TidyPath and loses
				// one trailing backslash, and the second check drops an entry that is empty after
				// that removal.
				if (ItemFound != "")
				{
					ItemFound = Always.TidyPath(ItemFound);

					if (ItemFound[ItemFound.Length - 1] == '\\')
					{
						ItemFound = ItemFound.Substring(0, ItemFound.Length - 1);
					}

					if (ItemFound != "")
					{
						lstDirs.Items.Add(ItemFound);
					}
				}
			}

			// The combo is loaded with the unslashed saved folder as its default, and its text is
			// then unslashed again; btnOKClick reverses this with SlashedDir(..., true).
			if (Engine.EngineInfo.UseDefOutDir)
			{
				btnDefaultOutDir.Enabled = true;
				cboDefaultOutDir.Enabled = true;
				lblDefOutDir.Enabled = true;
				cboDefaultOutDir.BackColor = SystemColors.Window;
				Always.GetINIComboBox(cboDefaultOutDir, Always.SlashedDir(Engine.EngineInfo.DefaultOutDir, false));
				cboDefaultOutDir.Text = Always.SlashedDir(cboDefaultOutDir.Text, false);
			}
			else
			{
				btnDefaultOutDir.Enabled = false;
				cboDefaultOutDir.Enabled = false;
				lblDefOutDir.Enabled = false;
				cboDefaultOutDir.BackColor = SystemColors.Control;
				cboDefaultOutDir.Text = Engine.NotUsed;
			}

			// Nothing is selected after the refill, so SetButtons sets the buttons for index -1.
			lstDirs.Focus();
			SetButtons();
		}

		public void FormClose(Object Sender, EventArgs _e1)
		{
			// Runs on the Closed event for both OK and Cancel, so the window placement is saved
			// either way.
			Always.PutINIWindow(this);
			HelpText.HtDone();
		}

		public void btnHelpClick(Object Sender, EventArgs _e1)
		{
			// Relies on MyDir ending in a separator, since the file name is appended directly.
			string MyAbout = Always.MyDir + "HELP-DefineSearchPath.htm";
			var p = new Process {StartInfo = {FileName = MyAbout}};
			p.Start();
		}

		public void FormKeyDown(Object Sender, KeyEventArgs _e1)
		{
			Keys key = _e1.KeyCode;

			// KeyPreview is set in InitializeComponent, so F1 reaches the form even while a child
			// control has focus.
			switch (key)
			{
				case Keys.F1:

					ShowHelp();

					break;
			}
		}

		public void lstDirsClick(Object Sender, EventArgs _e1)
		{
			// Clicking the list may change the selection, so the button states are recomputed.
			SetButtons();
		}

		public void btnMoveUpClick(Object Sender, EventArgs _e1)
		{
			int CurItem;
			string TempItem;

			CurItem = lstDirs.SelectedIndex;

			// Returns when nothing is selected (-1) or the top item is selected (0). For example,
			// selecting index 2 in [A,B,C] swaps it with index 1, giving [A,C,B] with C still
			// selected at index 1.
			if (CurItem <= 0) return;

			TempItem = lstDirs.Items[CurItem - 1].ToString();
			lstDirs.Items[CurItem - 1] = lstDirs.Items[CurItem];
			lstDirs.Items[CurItem] = TempItem;

			lstDirs.SelectedIndex = CurItem - 1;
			SetButtons();
		}

		public void btnMoveDnClick(Object Sender, EventArgs _e1)
		{
			int CurItem = lstDirs.SelectedIndex;

			if (CurItem == -1) return;

			// The last item cannot move down. Selecting index 0 in [A,B,C] gives [B,A,C] with A
			// selected at index 1.
			if (CurItem < lstDirs.Items.Count - 1)
			{
				string TempItem = lstDirs.Items[CurItem + 1].ToString();
				lstDirs.Items[CurItem + 1] = lstDirs.Items[CurItem];
				lstDirs.Items[CurItem] = TempItem;

				lstDirs.SelectedIndex = CurItem + 1;
				SetButtons();
			}
		}

		public void btnDropClick(Object Sender, EventArgs _e1)
		{
			int CurItem = lstDirs.SelectedIndex;

			if (CurItem == -1) return;

			lstDirs.Items.RemoveAt(CurItem);

			// After removal, the item that slid into the same index is selected; if the last item
			// was removed, the one before it is selected. Dropping index 2 of 3 items selects
			// index 1, and dropping the only item sets -1, which clears the selection.
			if (CurItem <= (lstDirs.Items.Count - 1))
			{
				lstDirs.SelectedIndex = CurItem;
			}
			else
			{
				lstDirs.SelectedIndex = CurItem - 1;
			}

			btnOK.Focus();
			SetButtons();
		}

		public void btnAddClick(Object Sender, EventArgs _e1)
		{
			int InsertHere;

			// The folder dialog opens at the selected folder when there is one; otherwise it
			// starts from an empty string.
			string NewFolder = "";

			InsertHere = lstDirs.SelectedIndex;

			if (InsertHere == -1)
			{
				InsertHere = 0;
			}
			else
				NewFolder = lstDirs.Items[InsertHere].ToString();

			// A false return from GetFolderDialog adds nothing. Otherwise NewFolder holds the
			// chosen folder and is inserted at the selected index, which puts it above the
			// selected entry, or at the top when nothing is selected.
			if (Units.DefinePaths.GetFolderDialog("Select a folder to add to the list", ref NewFolder))
			{
				// if the folder is already in the list, don't add it again

				int TestPos = lstDirs.Items.IndexOf(NewFolder);

				if (TestPos != -1)
				{
					Always.Hey(NewFolder + "  \r\nis already on the list");
				}
				else
				{
					lstDirs.Items.Insert(InsertHere, NewFolder);
					lstDirs.SelectedIndex = InsertHere;
					SetButtons();
				}
			}

			btnOK.Focus();
		}

		/// <summary>
		/// Enables buttons from the current selection and count. With 3 items and index 2 selected,
		/// Move Up is on, Move Down is off and Drop is on. Add is enabled only while fewer than 100
		/// folders are listed.
		/// </summary>
		private void SetButtons()
		{
			int CurItem;

			CurItem = lstDirs.SelectedIndex;

			btnMoveUp.Enabled = (CurItem > 0);
			btnMoveDn.Enabled = (CurItem < lstDirs.Items.Count - 1);
			btnAdd.Enabled = (lstDirs.Items.Count < 100);
			btnDrop.Enabled = (!(CurItem == -1));
		}

		/// <summary>
		/// Assembles the help page from HtInit, HtTx and HtLF calls, filling in live values: the
		/// project name, the saved default output folder, the log file names, the home folder and
		/// the first listed folder.
		/// </summary>
		private void ShowHelp()
		{
			lstDirs.Focus();

			HelpText.HtInit();

			HelpText.HtTx("<H1>The Define Search Path Dialog</H1>");
			HelpText.HtLF();

			HelpText.HtTx("<H2>Table of Contents</H2>");
			HelpText.HtLF();

			HelpText.HtTx("You can click on any section title below to jump directly to that section.");
			HelpText.HtLF();

			// Each href anchor here must match a name attribute written further down, or the
			// table-of-contents link will not jump.
			HelpText.HtTx("  <a href=\"#INTRODUC\">Introduction</a>");
			HelpText.HtTx("  <a href=\"#HOWTHESP\">How the Search Path Works</a>");
			HelpText.HtTx("    <a href=\"#EXCEPT01\">Exception # 1 — Default Output Folder");
			HelpText.HtTx("    <a href=\"#EXCEPT02\">Exception # 2 — " + Engine.EngineInfo.ParsingProject + " Log Files");
			HelpText.HtTx("  <a href=\"#EXAMPLES\">Using the Search Path</a>");
			HelpText.HtTx("    <a href=\"#INPUTFIL\">Example # 1 — Input Files");
			HelpText.HtTx("    <a href=\"#LOOKUPFL\">Example # 2 — Lookup Files");
			HelpText.HtTx("  <a href=\"#OVERRIDE\">Overriding the Search Path</a>");
			HelpText.HtTx("  <a href=\"#MODIFYLS\">Modifying the Path List</a>");

			HelpText.HtLF();

			HelpText.HtTx("<a name=\"INTRODUC\"><H2>Introduction</H2>");
			HelpText.HtLF();

			HelpText.HtTx("You do not have to define the Search Path to use " + Engine.EngineInfo.ParsingProject + '.');
			HelpText.HtLF();

			HelpText.HtTx("However, defining the Search Path can save you time. For example, it lets " +
						  Engine.EngineInfo.ParsingProject +
						  " know where to find your frequently-used files.");

			HelpText.HtLF();

			HelpText.HtTx("<a name=\"HOWTHESP\"><H2>How the Search Path Works</H2>");
			HelpText.HtLF();

			HelpText.HtTx("When " + Engine.EngineInfo.ParsingProject +
						  " needs to find a file, it consults the Search Path. It starts by looking in the first folder " +
						  "listed in the Search Path, then tries each one in turn, until it finds the file.");

			HelpText.HtLF();

			HelpText.HtTx("The Search Path list tells " + Engine.EngineInfo.ParsingProject + " where to look for:");
			HelpText.HtTx("<hl>");
			HelpText.HtTx("• Input files ");

			// The Scripts bullet appears only when Customize.Scripting is set.
			if (Customize.Scripting)
			{
				HelpText.HtTx("• Scripts ");
			}

			HelpText.HtTx("• Support files");

			HelpText.HtTx("</hl>");

			HelpText.HtTx("There are two situations where the Search Path is <b>not</b> used...");
			HelpText.HtLF();

			HelpText.HtTx("<a name=\"EXCEPT01\"><h3>Exception # 1 — Default Output Folder</h3>");
			HelpText.HtLF();

			HelpText.HtTx("The Output File input box is not affected by the Search Path. There is a separate input box on the Define Search " +
						  "Path dialog for the default output folder.");

			HelpText.HtLF();

			HelpText.HtTx("With the current setting, if you do not explicitly specify a folder for the output file, it will be placed in:");
			HelpText.HtTx("<hl>");
			// Shows the saved EngineInfo.DefaultOutDir, not any unsaved text in the combo.
			HelpText.HtTx("  " + Always.SlashedDir(Engine.EngineInfo.DefaultOutDir, false));

			HelpText.HtTx("</hl>");
			HelpText.HtTx('(' + Engine.EngineInfo.ParsingProject + " has a time-saving feature: you can click on the Output File caption to copy" +
						   " the name of the folder where the input file is located.)");

			HelpText.HtLF();

			HelpText.HtTx("<a name=\"EXCEPT02\"><h3>Exception # 2 — " + Engine.EngineInfo.ParsingProject + " Log Files</h3>");
			HelpText.HtLF();

			HelpText.HtTx(Engine.EngineInfo.ParsingProject + " generates two logging files:");
			HelpText.HtTx("<hl>");
			// Only the file part of each log path is shown, via Always.FileName.
			HelpText.HtTx("  " + Always.FileName(Engine.EngineInfo.LogMsgFname));
			HelpText.HtTx("  " + Always.FileName(Engine.EngineInfo.ErrMsgFname));
			HelpText.HtTx("</hl>");

			HelpText.HtTx("These can be viewed via the Support File input box. They will always be located in the home folder:");
			HelpText.HtTx("<hl>");
			HelpText.HtTx("  " + MyTruncDir);

			HelpText.HtTx("</hl>");

			HelpText.HtTx("These are the only files with this restriction. Any other file name entered in the Support File input box will be located by using the Search Path.");
			HelpText.HtLF();

			HelpText.HtTx("<a name=\"EXAMPLES\"><h2>Using the Search Path</h2>");
			HelpText.HtLF();

			HelpText.HtTx("<a name=\"INPUTFIL\"><h3>Example # 1 — Input Files</h3>");
			HelpText.HtLF();

			HelpText.HtTx("If most of your input files typically reside in the same folder, add the name of that folder to the Search Path list. To ensure that your folder has priority, move it higher up on the list than the home folder for " +
						  Engine.EngineInfo.ParsingProject + '.');

			HelpText.HtLF();

			HelpText.HtTx(Engine.EngineInfo.ParsingProject +
						  " will then know where your input files are located. You will not have to specify the folder name each time you process a new input file.");

			HelpText.HtLF();

			HelpText.HtTx("If you have multiple files with the same name (in different folders) you can explicitly specify the path. The method for doing this is described in more detail <a href=\"#OVERRIDE\">below</a>.");
			HelpText.HtLF();

			HelpText.HtTx("<a name=\"LOOKUPFL\"><h3>Example # 2 — Lookup Files</h3>");
			HelpText.HtLF();

			HelpText.HtTx("If your Data Parse application uses prepackaged Lookup files and you need to modify them, you can use the Search Path to your advantage.");

			HelpText.HtLF();

			HelpText.HtTx("Put your modified copies of the Lookup files in a folder you have created, then add that folder to the Search Path. To ensure that your folder has priority, move it higher up on the list than the home folder for " +
						  Engine.EngineInfo.ParsingProject + '.');

			HelpText.HtLF();

			HelpText.HtTx("When you upgrade " + Engine.EngineInfo.ParsingProject + " you will not have to reinstall your copies of the Lookup files, since the program will find your personal copies before the ones included in its installation package.");
			HelpText.HtLF();

			HelpText.HtTx("<a name=\"OVERRIDE\"><H2>Overriding the Search Path</H2>");
			HelpText.HtLF();

			HelpText.HtTx("The search procedure takes place whenever you specify a filename without an explicit path (i.e. folder name). Consider this filename:");

			HelpText.HtTx("<hl>");
			HelpText.HtTx("  MyFile.txt");
			HelpText.HtTx("</hl>");

			HelpText.HtTx("This filename does not have an explicit path, so " + Engine.EngineInfo.ParsingProject +
						  " will search for it by looking in each folder specified in the Search Path, starting with the first one on the list and trying each one in turn.");

			HelpText.HtLF();

			HelpText.HtTx("Now consider this example:");
			HelpText.HtTx("<hl>");
			// Uses the first search path folder as the sample path; the home folder when the list
			// was emptied with Drop.
			HelpText.HtTx("  " + (lstDirs.Items.Count > 0 ? lstDirs.Items[0] : MyTruncDir) + "\\MyFile.txt");

			HelpText.HtTx("</hl>");
			HelpText.HtTx("This \"fully-qualified\" filename does have an explicit path, so " + Engine.EngineInfo.ParsingProject + " will use that specific file and will <b>not</b> do any searching.");

			HelpText.HtLF();

			HelpText.HtTx("<a name=\"MODIFYLS\"><H2>Modifying the Path List</H2>");
			HelpText.HtLF();

			HelpText.HtTx("You can add, remove and rearrange the folders in your Search Path, using the Define Search Path dialog. However, you cannot remove the home folder for this program, which is:");
			HelpText.HtTx("<hl>");
			HelpText.HtTx("  " + MyTruncDir);

			HelpText.HtTx("</hl>");
			HelpText.HtTx("The home folder is typically placed last on the Search Path list.");

			HelpText.HtLF();

			HelpText.HtTx("Removing a folder from the list does not affect the folder itself. That is to say, when you remove a folder from the Search Path list, you do not delete the actual folder.");
		}

		public void FormCreate(Object Sender, EventArgs _e1)
		{
			// Load handler; forwards to FormShow so the controls are filled from the shared
			// settings each time the form loads.
			FormShow(null);
		}

		public void cboDefaultOutDirExit(Object Sender, EventArgs _e1)
		{
			// Runs when focus leaves the combo. A blank entry is replaced without any of the
			// checks below.
			if (cboDefaultOutDir.Text.Length == 0)
			{
				// A blank entry falls back to the first search path folder, as the tooltip says (the
				// home folder when the list was emptied with Drop).
				cboDefaultOutDir.Text = Always.SlashedDir(lstDirs.Items.Count > 0 ? lstDirs.Items[0].ToString() : MyTruncDir, false);
				Always.UpdateComboBox(cboDefaultOutDir, "");
				return;
			}

			string NewPath = Always.TidyPath(cboDefaultOutDir.Text);

			// Only a drive-letter path such as "c:\Data" is accepted; its drive letter is made
			// upper case ("C:\Data").
			if (NewPath.Length >= 2 && NewPath[1] == ':')
			{
				// For example, "d:\Out" becomes "D:\Out". Every rejection below puts focus back in
				// the combo and returns without calling UpdateComboBox.
				NewPath = char.ToUpper(NewPath[0]).ToString() + NewPath.Substring(1);
				cboDefaultOutDir.Text = NewPath;
			}
			else
			{
				MessageBox.Show("Please specify the complete path name, including the drive letter   ", Engine.EngineInfo.ParsingProject,
								MessageBoxButtons.OK);
				cboDefaultOutDir.Focus();
				return;
			}
			// Rejects a bare drive, either "D:" (length 2) or "D:\" (length 3 ending in a
			// backslash).
			if (NewPath.Length == 2 || (NewPath.Length == 3 && NewPath[2] == '\\'))
			{
				MessageBox.Show("You cannot use the root directory as the default output directory   ", Engine.EngineInfo.ParsingProject, MessageBoxButtons.OK);
				cboDefaultOutDir.Focus();
				return;
			}
			if (!Directory.Exists(NewPath))
			{
				DialogResult Result = MessageBox.Show("The folder you specified does not exist:   " + '\r' + '\r' + NewPath + "   " +
													  '\r' + '\r' + "Do you want to create it?", Engine.EngineInfo.ParsingProject,
													  MessageBoxButtons.YesNo);

				// Declining restores the saved folder in unslashed form, and control still reaches
				// UpdateComboBox.
				if (Result != DialogResult.Yes)
				{
					cboDefaultOutDir.Text = Always.SlashedDir(Engine.EngineInfo.DefaultOutDir, false);
				}
				else
				{
					try
					{
						Directory.CreateDirectory(NewPath);
					}
					catch (Exception ex)
					{
						// A failed CreateDirectory restores the saved folder and reports the
						// exception message, then returns before UpdateComboBox.
						string ErrMsg = ex.Message;

						cboDefaultOutDir.Text = Always.SlashedDir(Engine.EngineInfo.DefaultOutDir, false);

						MessageBox.Show("Could not create folder" + '\r' + '\r' + NewPath + '\r' + '\r' + ErrMsg + '\r' + '\r' +
										"Previous setting has been restored   ", Engine.EngineInfo.ParsingProject, MessageBoxButtons.OK);
						cboDefaultOutDir.Focus();

						return;
					}
					Always.Hey("Folder created   " + '\r' + '\r' + NewPath + "   ");
				}
			}
			Always.UpdateComboBox(cboDefaultOutDir, "");
		}

		public void btnDefaultOutDirClick(Object Sender, EventArgs _e1)
		{
			// The dialog starts from the combo's current text. The text is replaced only when
			// GetFolderDialog returns true, and the chosen folder does not go through the checks
			// in cboDefaultOutDirExit here.
			string SelectedFolder = cboDefaultOutDir.Text;

			if (Units.DefinePaths.GetFolderDialog("Select the default output folder", ref SelectedFolder))
			{
				cboDefaultOutDir.Text = SelectedFolder;
			}


			btnOK.Focus();
		}

		/// <summary>
		/// Builds and lays out the controls and wires the handlers: Leave goes to
		/// cboDefaultOutDirExit, Load to FormCreate, Closed to FormClose and KeyDown to
		/// FormKeyDown. btnOK and btnCancel also carry DialogResult values, so either one closes
		/// the dialog after its click handler runs.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefinePaths.TfrmDefinePaths));
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.cboDefaultOutDir = new System.Windows.Forms.ComboBox();
			this.Panel1 = new System.Windows.Forms.Panel();
			this.Label1 = new System.Windows.Forms.Label();
			this.lstDirs = new System.Windows.Forms.ListBox();
			this.btnMoveUp = new Syncfusion.Windows.Forms.ButtonAdv();
			this.btnMoveDn = new Syncfusion.Windows.Forms.ButtonAdv();
			this.btnAdd = new Syncfusion.Windows.Forms.ButtonAdv();
			this.btnDrop = new Syncfusion.Windows.Forms.ButtonAdv();
			this.btnOK = new Syncfusion.Windows.Forms.ButtonAdv();
			this.btnCancel = new Syncfusion.Windows.Forms.ButtonAdv();
			this.btnHelp = new Syncfusion.Windows.Forms.ButtonAdv();
			this.Panel2 = new System.Windows.Forms.Panel();
			this.lblDefOutDir = new System.Windows.Forms.Label();
			this.btnDefaultOutDir = new Syncfusion.Windows.Forms.ButtonAdv();
			
			this.Panel1.SuspendLayout();
			this.Panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// cboDefaultOutDir
			// 
			this.cboDefaultOutDir.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			
			this.cboDefaultOutDir.ItemHeight = 17;
			this.cboDefaultOutDir.Location = new System.Drawing.Point(18, 35);
			this.cboDefaultOutDir.Name = "cboDefaultOutDir";
			this.cboDefaultOutDir.Size = new System.Drawing.Size(369, 25);
			this.cboDefaultOutDir.TabIndex = 1;
			this.toolTip1.SetToolTip(this.cboDefaultOutDir, "Leave blank to use the first folder on the Search Path list");
			this.cboDefaultOutDir.Leave += new System.EventHandler(this.cboDefaultOutDirExit);
			// 
			// Panel1
			// 
			this.Panel1.BackColor = System.Drawing.SystemColors.Window;
			this.Panel1.Controls.Add(this.Label1);
			this.Panel1.Controls.Add(this.lstDirs);
			this.Panel1.Controls.Add(this.btnMoveUp);
			this.Panel1.Controls.Add(this.btnMoveDn);
			this.Panel1.Controls.Add(this.btnAdd);
			this.Panel1.Controls.Add(this.btnDrop);
			this.Panel1.Location = new System.Drawing.Point(17, 16);
			this.Panel1.Name = "Panel1";
			this.Panel1.Size = new System.Drawing.Size(508, 206);
			this.Panel1.TabIndex = 3;
			// 
			// Label1
			// 
			this.Label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			
			this.Label1.Location = new System.Drawing.Point(19, 11);
			this.Label1.Name = "Label1";
			this.Label1.Size = new System.Drawing.Size(345, 17);
			this.Label1.TabIndex = 0;
			this.Label1.Text = "&Search path:";
			// 
			// lstDirs
			// 
			this.lstDirs.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			
			this.lstDirs.ItemHeight = 17;
			this.lstDirs.Location = new System.Drawing.Point(17, 35);
			this.lstDirs.Name = "lstDirs";
			this.lstDirs.Size = new System.Drawing.Size(369, 140);
			this.lstDirs.TabIndex = 0;
			this.lstDirs.Click += new System.EventHandler(this.lstDirsClick);
			// 
			// btnMoveUp
			// 
			this.btnMoveUp.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.WindowsXP;
			this.btnMoveUp.BackColor = System.Drawing.SystemColors.Control;
			this.btnMoveUp.Location = new System.Drawing.Point(402, 35);
			this.btnMoveUp.Name = "btnMoveUp";
			this.btnMoveUp.Size = new System.Drawing.Size(90, 33);
			this.btnMoveUp.TabIndex = 1;
			this.btnMoveUp.TabStop = false;
			this.btnMoveUp.Text = "Move &Up";
			this.btnMoveUp.UseVisualStyle = true;
			this.btnMoveUp.UseVisualStyleBackColor = false;
			this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUpClick);
			// 
			// btnMoveDn
			// 
			this.btnMoveDn.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.WindowsXP;
			this.btnMoveDn.BackColor = System.Drawing.SystemColors.Control;
			this.btnMoveDn.Location = new System.Drawing.Point(402, 75);
			this.btnMoveDn.Name = "btnMoveDn";
			this.btnMoveDn.Size = new System.Drawing.Size(90, 33);
			this.btnMoveDn.TabIndex = 2;
			this.btnMoveDn.TabStop = false;
			this.btnMoveDn.Text = "Move &Down";
			this.btnMoveDn.UseVisualStyle = true;
			this.btnMoveDn.UseVisualStyleBackColor = false;
			this.btnMoveDn.Click += new System.EventHandler(this.btnMoveDnClick);
			// 
			// btnAdd
			// 
			this.btnAdd.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.WindowsXP;
			this.btnAdd.BackColor = System.Drawing.SystemColors.Control;
			this.btnAdd.Location = new System.Drawing.Point(402, 117);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(90, 33);
			this.btnAdd.TabIndex = 3;
			this.btnAdd.TabStop = false;
			this.btnAdd.Text = "&Add to List";
			this.btnAdd.UseVisualStyle = true;
			this.btnAdd.UseVisualStyleBackColor = false;
			this.btnAdd.Click += new System.EventHandler(this.btnAddClick);
			// 
			// btnDrop
			// 
			this.btnDrop.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.WindowsXP;
			this.btnDrop.BackColor = System.Drawing.SystemColors.Control;
			this.btnDrop.Location = new System.Drawing.Point(402, 157);
			this.btnDrop.Name = "btnDrop";
			this.btnDrop.Size = new System.Drawing.Size(90, 33);
			this.btnDrop.TabIndex = 4;
			this.btnDrop.TabStop = false;
			this.btnDrop.Text = "Drop from List";
			this.btnDrop.UseVisualStyle = true;
			this.btnDrop.UseVisualStyleBackColor = false;
			this.btnDrop.Click += new System.EventHandler(this.btnDropClick);
			// 
			// btnOK
			// 
			this.btnOK.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.WindowsXP;
			this.btnOK.BackColor = System.Drawing.SystemColors.Control;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(103, 324);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(90, 33);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyle = true;
			this.btnOK.UseVisualStyleBackColor = false;
			this.btnOK.Click += new System.EventHandler(this.btnOKClick);
			// 
			// btnCancel
			// 
			this.btnCancel.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.WindowsXP;
			this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(225, 324);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(90, 33);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyle = true;
			this.btnCancel.UseVisualStyleBackColor = false;
			this.btnCancel.Click += new System.EventHandler(this.btnCancelClick);
			// 
			// btnHelp
			// 
			this.btnHelp.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.WindowsXP;
			this.btnHelp.BackColor = System.Drawing.SystemColors.Control;
			this.btnHelp.Location = new System.Drawing.Point(346, 324);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new System.Drawing.Size(90, 33);
			this.btnHelp.TabIndex = 2;
			this.btnHelp.TabStop = false;
			this.btnHelp.Text = "&Help";
			this.btnHelp.UseVisualStyle = true;
			this.btnHelp.UseVisualStyleBackColor = false;
			this.btnHelp.Click += new System.EventHandler(this.btnHelpClick);
			// 
			// Panel2
			// 
			this.Panel2.BackColor = System.Drawing.SystemColors.Window;
			this.Panel2.Controls.Add(this.lblDefOutDir);
			this.Panel2.Controls.Add(this.btnDefaultOutDir);
			this.Panel2.Controls.Add(this.cboDefaultOutDir);
			this.Panel2.Location = new System.Drawing.Point(17, 235);
			this.Panel2.Name = "Panel2";
			this.Panel2.Size = new System.Drawing.Size(508, 74);
			this.Panel2.TabIndex = 4;
			// 
			// lblDefOutDir
			// 
			this.lblDefOutDir.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			
			this.lblDefOutDir.Location = new System.Drawing.Point(20, 11);
			this.lblDefOutDir.Name = "lblDefOutDir";
			this.lblDefOutDir.Size = new System.Drawing.Size(353, 17);
			this.lblDefOutDir.TabIndex = 0;
			this.lblDefOutDir.Text = "Default &output folder:";
			// 
			// btnDefaultOutDir
			// 
			this.btnDefaultOutDir.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.WindowsXP;
			this.btnDefaultOutDir.BackColor = System.Drawing.SystemColors.Control;
			this.btnDefaultOutDir.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			
			this.btnDefaultOutDir.Location = new System.Drawing.Point(402, 34);
			this.btnDefaultOutDir.Name = "btnDefaultOutDir";
			this.btnDefaultOutDir.Size = new System.Drawing.Size(90, 27);
			this.btnDefaultOutDir.TabIndex = 0;
			this.btnDefaultOutDir.TabStop = false;
			this.btnDefaultOutDir.Text = "&Browse";
			this.btnDefaultOutDir.UseVisualStyle = true;
			this.btnDefaultOutDir.UseVisualStyleBackColor = false;
			this.btnDefaultOutDir.Click += new System.EventHandler(this.btnDefaultOutDirClick);

			// 
			// TfrmDefinePaths
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(540, 370);
			this.ColorScheme = Syncfusion.Windows.Forms.Office2007Theme.Blue;
			this.Controls.Add(this.Panel1);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.Panel2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Location = new System.Drawing.Point(501, 139);
			this.Name = "TfrmDefinePaths";
			this.Text = "Define Search Path";
			this.Load += new System.EventHandler(this.FormCreate);
			this.Closed += new System.EventHandler(this.FormClose);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormKeyDown);
			this.Panel1.ResumeLayout(false);
			this.Panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
