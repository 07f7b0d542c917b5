using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;

using Mireto.DP.Core;
using Mireto.DP.Core.Common;
using Mireto.DP.Core.Common.EventArguments;
using Mireto.DP.Core.ExecutionControl;
using Mireto.DP.Core.Infrastructure.EngineUnits;
using Mireto.DP.Core.Infrastructure.ScriptUnits;
using Mireto.DP.Ide.Localization;
using Mireto.DP.Ide.Protection;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.CommandLine;
using Mireto.DP.PSCore.Helpers;
using Mireto.DP.PSCore.Localization;
using Mireto.DP.PSCore.Common.BaseForms;
using Mireto.DP.PSCore.Interfaces;
using Mireto.DP.Controls.Controls;
using Syncfusion.Windows.Forms.Edit;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Tools.XPMenus;

// ReSharper disable once InconsistentNaming
namespace Mireto.DP.Ide.Forms {
	/// <summary>
	/// Summary description for MainForm.
	/// </summary>
	public partial class MainForm : BaseCommonForm, IMainForm {
		/// <summary>
		/// Element name under which the window state is stored. Saved and loaded settings must use
		/// the same string, so renaming it loses the state saved earlier.
		/// </summary>
		private const string WINDOW_STATE_ELEMENT = "windowState";
		private IContainer components;
		private ProjectViewForm m_projectViewForm;
		private BarItem About_BarItem;
		private ParentBarItem Add_ParentBarItem;
		private BarItem AddWatch_BarItem;
		private BarItem biToggleBookmark;
		private BarItem Black2007_BarItem;
		private BarItem Blue2007_BarItem;
		private BarItem bNextBmInFolder_BarItem;
		private BarItem BookMark_BarItem;
		private ParentBarItem Build_ParentBarItem;
		private BarItem BuildSln_BarItem;
		private BarItem Cascade_BarItem;
		private BarItem ClearBM_BarItem;
		private BarItem ClearBmInDoc_BarItem;
		private BarItem Close_BarItem;
		private BarItem CloseAll_BarItem;
		private BarItem CloseSln_BarItem;
		/// <summary>
		/// Public so other code can reach the active editor form. It may be null whenever no editor
		/// is open.
		/// </summary>
		public CodeEditorBase codeEditorForm;
		public ParentBarItem debugParentBarItem;
		private Bar DebugToolBar;
		private BarItem EnableAllBM_BarItem;
		private BarItem EnableBM_BarItem;
		private BarItem Exit_BarItem;
		private BarItem FileAdd_ExistingProj_bi;
		private BarItem FileAdd_NewProj_bi;
		private BarItem FileNew_Data;
		private BarItem FileNew_ProjectBarItem;
		private BarItem FileOpen_DataBarItem;
		private BarItem FileOPen_ProjectBarItem;
		private BarItem FileOpen_ScriptBarItem;
		private ParentBarItem fileParentBarItem;
		private BarItem FindInFiles_BarItem;
		private BarItem FindSymbol_BarItem;
		private BarItem FullScreen_BarItem;
		private ParentBarItem Help_ParentBarItem;
		private BarItem HorizontalTab_BarItem;
		private Bar mainMenuBar;
		private Bar mainToolBar;
		private ParentBarItem New_ParentBarItem;
		private BarItem NewFile_Script;
		private BarItem NextBM_BarItem;
		private BarItem NextBmInDoc_BarItem;
		private BarItem Office2003_BarItem;
		private ParentBarItem Office2007ParentBarItem;
		private ParentBarItem Open_ParentBarItem;
		private BarItem ConsoleLog_BarItem;
		private ImageList DP_DockingImageList;
		internal ImageList DP_ImageList_1;
		private DockingManager DP_DockingManager;
		private MainFrameBarManager DP_MainFrameBarManager;
		private BarItem PrevBM_BarItem;
		private BarItem PrevBmInDoc_BarItem;
		private BarItem PrevBmInFolder_BarItem;
		private BarItem Print_BarItem;
		private BarItem Properties_BarItem;
		private BarItem QuickFind_BarItem;
		private BarItem QuickReplace_BarItem;
		private ListBarItem recentSolutionListBarItem;
		private ParentBarItem pbiRecentSolutions;
		private BarItem ReplaceInFiles_BarItem;
		private BarItem RunDebug_BarItem;
		private BarItem Save_BarItem;
		private BarItem SaveAll_BarItem;
		private BarItem Silver2007_BarItem;
		private BarItem SlnExplorer_BarItem;
		private BarItem StartExec_BarItem;
		private BarItem StepIn_BarItem;
		private BarItem StepOver_BarItem;
		private BarItem TileHorizontal_BarItem;
		private BarItem TileVertical_BarItem;
		private BarItem VerticalTab_BarItem;
		private ParentBarItem View_ParentBarItem;
		private ParentBarItem VisualStylesParentBarItem;
		private BarItem VS2005_BarItem;
		private ParentBarItem windowParentBarItem;
		private BookmarkWindowView bookmarkWindowView;
		internal SolutionExplorerView solutionExplorerView;
		private WatchWindowView watchWindowView;
		private PropertiesView propertiesView;
		private ConsoleLogView consoleLogView;
		private BarItem biStopRunning;
		private Panel pnlStatus;
		private Label lblLinesWritten;
		private Label lblLinesWrittenValue;
		private BarItem biCheckForNewVersion;
		private BarItem biPurchase;
		private ParentBarItem pbiTools;
		private BarItem biPaths;
		private BarItem biDPHelp;
		private BarItem biDPManual;
		private BarItem biDPWiki;
		private TabbedMDIManager tabbedMDIManager;
		private BarItem biCloseAllTabs;
		private BarItem biCloseAllButThis;
		private ParentBarItem pbiCloseMenu;
		private BarItem biNewSolution;
		private BarItem biSolution;
		private BarItem biCopyProject;
		private BarItem biSaveSolution;
		private BarItem biSaveProject;
		private BarItem biCloseAll;
		private ParentBarItem pbiRecentFiles;
		private ListBarItem recentFileListBarItem;
		private BarItem biDPForums;
		private BarItem biClose;
		private BarItem biPreferences;
		private ParentBarItem pbiTutorials;
		private BarItem biHelpIntro;
		private BarItem biHelpRunningScript;
		private BarItem biHelpCreatingSolution;
		private BarItem biHelpLearningWithSamples;
		private BarItem biHelpCommunity;
		private BarItem biHelpTutorialsOnline;
		private ParentBarItem pbiLanguage;
		/// <summary>
		/// Public command line values for this run. Code outside the form may read them, so it must
		/// not assume they are private.
		/// </summary>
		public CommandLineParams m_commandLineParams;
		private DebuggerEventArgs m_debuggerEventArgs;
		public StartPage startPageForm;
		private bool m_fullScreen;

		/// <summary>
		/// One static reference shared by every caller. Nothing in the shown code clears it, so it
		/// can still point to a form after that form is disposed.
		/// </summary>
		private static MainForm m_instance;

		private string m_lastSolutionFolder;
		/// <summary>
		/// Handle of a background worker. Any access to controls from that thread must be
		/// marshalled back to the UI thread.
		/// </summary>
		private Thread m_processingThread;
		private HighlightLinesEventArgs m_highlightArgs;
		private TabControlAdv tabControl;

		private readonly StringCollection m_recentFiles = new StringCollection();
		private readonly StringCollection m_recentProjects = new StringCollection();
		/// <summary>Serializes the project options dialog between the runs that ask for it.</summary>
		private readonly object m_optionsLocker = new object();
		private string m_theme;
		/// <summary>Set while OnMdiChildActivate activates the active child.</summary>
		private bool m_activatingMdiChild;

		#region Construction and instance

		public MainForm() {
			InitializeComponent();
			tabbedMDIManager.AttachToMdiContainer(this);

			SolutionFile.InstanceCreated += SolutionFile_InstanceCreated;
			SolutionFile.InstanceClosed += SolutionFile_InstanceClosed;
			SolutionFile.UpdateSolutionExplorer += SolutionFile_UpdateSolutionExplorer;
			SolutionFile.UpdateBookmarksWindow += SolutionFile_UpdateBookmarksWindow;
			SolutionFile.UpdateWatchWindow += SolutionFile_UpdateWatchWindow;
			SolutionFile.AddToRecentList += SolutionFile_AddToRecentList;
			ProjectFile.ScriptFileCreation += ProjectFile_ScriptFileCreation;
			Disposed += MainForm_Disposed;

			// No solution is open yet: the solution commands start as after a close.
			SolutionFile_InstanceClosed(null, EventArgs.Empty);
			loadFromSerializer();
			RestoreParameters();
		}

		/// <summary>
		/// The main window, created on first use; a closed (disposed) one is replaced by a new one.
		/// </summary>
		public static MainForm Instance {
			get {
				if (m_instance == null || m_instance.IsDisposed)
					m_instance = new MainForm();
				return m_instance;
			}
		}

		/// <summary>Detaches a disposed main window from the program-wide events and from Core.</summary>
		private void MainForm_Disposed(object sender, EventArgs e) {
			SolutionFile.InstanceCreated -= SolutionFile_InstanceCreated;
			SolutionFile.InstanceClosed -= SolutionFile_InstanceClosed;
			SolutionFile.UpdateSolutionExplorer -= SolutionFile_UpdateSolutionExplorer;
			SolutionFile.UpdateBookmarksWindow -= SolutionFile_UpdateBookmarksWindow;
			SolutionFile.UpdateWatchWindow -= SolutionFile_UpdateWatchWindow;
			SolutionFile.AddToRecentList -= SolutionFile_AddToRecentList;
			ProjectFile.ScriptFileCreation -= ProjectFile_ScriptFileCreation;
			if (CoreMainForm.Instance == this)
				CoreMainForm.Instance = null;
		}

		private bool IsDeployable {
			get { return ApplicationSettings.IsDeployable; }
		}

		/// <summary>True while a solution or an editor is open: Save All has something to save.</summary>
		private bool IsEditing {
			get { return SaveAll_BarItem.Enabled; }
			set { SaveAll_BarItem.Enabled = value; }
		}

		/// <summary>
		/// The look kept in the settings: "VS2005", "Office2003" or "Office2007". Sets the visual
		/// style of the form, its bars and its docked windows.
		/// </summary>
		private string Theme {
			get { return m_theme; }
			set {
				m_theme = value;
				VisualStyle = value == "Office2003" ? Syncfusion.Windows.Forms.VisualStyle.Office2003
					: value == "Office2007" ? Syncfusion.Windows.Forms.VisualStyle.Office2007
					: Syncfusion.Windows.Forms.VisualStyle.Default;
				DP_MainFrameBarManager.Style = VisualStyle;
				DP_DockingManager.VisualStyle = VisualStyle;
			}
		}

		/// <summary>Applies the look saved in the settings and checks its menu item.</summary>
		private void RefreshConfigurableItems() {
			ColorScheme = ApplicationSettings.Settings.CurrentColorScheme;
			DP_MainFrameBarManager.Office2007Theme = ColorScheme;
			Theme = ApplicationSettings.Settings.CurrentTheme;
			SetThemeButtonChecked();
		}

		/// <summary>Opens the start page as the first document, listing the recent solutions.</summary>
		private void OpenStartPage() {
			startPageForm = new StartPage();
			startPageForm.LoadRecentFiles(m_recentProjects);
			startPageForm.ShowAsChild(this);
		}

		#endregion

		#region Running

		/// <summary>Runs without the debugger (see <see cref="Run(bool)"/>).</summary>
		public void Run() {
			Run(false);
		}

		/// <summary>
		/// Runs on a processing thread: the command line's solution when the program was started
		/// with one, else the project selected in the solution explorer (shown in bold), else the
		/// projects the active editor's file belongs to, else the whole open solution. A run halted
		/// in the debugger goes on instead (see <see cref="Run(bool, object)"/>). May be called from
		/// any thread.
		/// </summary>
		public void Run(bool debug) {
			if (InvokeRequired) {
				Invoke(new MethodInvoker(() => Run(debug)));
				return;
			}
			object item = solutionExplorerView.CurrentProject;
			var editor = ActiveMdiChild as CodeEditorBase;
			if (item == null && editor != null && editor.OwnerProjects.Count > 0)
				item = editor.OwnerProjects.Distinct().ToArray();
			Run(debug, item ?? SolutionFile.Instance);
		}

		/// <summary>
		/// Runs the item (the solution, a project or several projects) on a processing thread and
		/// reports back through the handlers attached here. While a run is halted in the debugger,
		/// it goes on instead: with <paramref name="debug"/> to the next breakpoint, without it to
		/// the end. While another run is going on, nothing happens.
		/// </summary>
		private void Run(bool debug, object item) {
			if (m_debuggerEventArgs != null) {
				Script.DebugEnabled = debug;
				ResumeDebugging(false);
				return;
			}
			if (m_processingThread != null && m_processingThread.IsAlive)
				return;

			IExecutionPresenter presenter;
			if (m_commandLineParams != null) {
				var commandLinePresenter = (CommandLineExecutionPresenter) ExecutionPresenterFactory.Create(m_commandLineParams);
				commandLinePresenter.HelpRequest += DPIde_MainForm_HelpRequest;
				commandLinePresenter.EndSuccessful += DPIde_MainForm_EndSuccessful;
				commandLinePresenter.ShowError += executionPresenter_ShowError;
				presenter = commandLinePresenter;
			}
			else if (SolutionFile.Instance == null) {
				ShowError(MainFormRes.No_Open_Solution);
				return;
			}
			else if (item is ProjectFile)
				presenter = ExecutionPresenterFactory.Create((ProjectFile) item);
			else if (item is ProjectFile[])
				presenter = ExecutionPresenterFactory.Create((ProjectFile[]) item);
			else
				presenter = ExecutionPresenterFactory.Create(SolutionFile.Instance);

			presenter.DebugEnabled = debug;
			presenter.ProgressBarValueChanging += DPIde_MainForm_ProgressBarValueChanging;
			presenter.MessageRaised += DPIde_MainForm_MessageRaised;
			presenter.DebugStepOver += DPIde_MainForm_DebugStepOver;
			presenter.FileProcessed += DPIde_MainForm_FileProcessed;
			presenter.ShowError += DPIde_MainForm_ShowError;
			presenter.ExecutionCompleted += DPIde_MainForm_ExecutionCompleted;
			presenter.CustomizeOptions += DPIde_MainForm_CustomizeOptions;
			presenter.BeforeRun += DPIde_MainForm_BeforeRun;
			presenter.ProcessingFinished += DPIde_MainForm_ProcessingFinished;
			presenter.DownloadProgressChanged += DPIde_MainForm_DownloadProgressChanged;
			presenter.HighlightLines += DPIde_MainForm_HighlightLines;

			// Lines highlighted by an earlier run lose their mark and are not highlighted again.
			if (m_highlightArgs != null) {
				CodeEditorBase highlighted = FindChildForm(m_highlightArgs.FileName);
				if (highlighted != null)
					highlighted.ClearHighlight(m_highlightArgs);
				m_highlightArgs = null;
			}
			m_processingThread = presenter.ProcessingThread;
			presenter.Run();
		}

		/// <summary>
		/// Asks the engine to stop the running project (the projects after it do not run, see
		/// DPIde_MainForm_ExecutionCompleted); a run halted in the debugger is let go so that it
		/// sees the request. May be called from any thread.
		/// </summary>
		public void StopRunning() {
			Engine.EngineCancelled = true;
			ReleaseDebugger(false);
		}

		/// <summary>
		/// Lets a run halted in the debugger go on: with <paramref name="step"/> to the next script
		/// line, else to the next breakpoint. Each halt is let go once, so a later halt is not
		/// passed over. False when no run is halted. May be called from any thread.
		/// </summary>
		private bool ReleaseDebugger(bool step) {
			DebuggerEventArgs debuggerEventArgs = Interlocked.Exchange(ref m_debuggerEventArgs, null);
			if (debuggerEventArgs == null)
				return false;
			debuggerEventArgs.StepOver = step;
			debuggerEventArgs.ReleaseLocker();
			return true;
		}

		/// <summary>
		/// Step Into, Step Over (<paramref name="step"/>) and Run while halted: the halted run goes
		/// on, and the commands wait for the next halt.
		/// </summary>
		private void ResumeDebugging(bool step) {
			if (ReleaseDebugger(step))
				RunDebug_BarItem.Enabled = StartExec_BarItem.Enabled = StepIn_BarItem.Enabled = StepOver_BarItem.Enabled = false;
		}

		/// <summary>
		/// Runs the solution named on the command line the program was started with (element 0,
		/// the program itself, is skipped). Command-line mode is an edition feature: without it
		/// the user is told and nothing runs.
		/// </summary>
		public void RunCommandLine(string[] args) {
			if (args.Length < 2)
				return;
			if (!DpPrivileges.Instance.CommandLineModeEnabled) {
				ShowError(CoreResources.CommandLine_Not_Supported);
				return;
			}
			try {
				m_commandLineParams = new CommandLineParams(args);
			}
			catch (Exception e) {
				ShowError(e);
				return;
			}
			Run();
		}

		/// <summary>Stops the run; with <paramref name="exitApplication"/> the program ends too.</summary>
		public void StopRunning(bool exitApplication) {
			StopRunning();
			if (exitApplication)
				MainPresenter.KillCurrentProcess();
		}

		#endregion

		#region Documents

		/// <summary>The kind of a file from its extension: solution, project, script or data.</summary>
		private static CodeType GetCodeType(string fileName) {
			string extension = Path.GetExtension(fileName);
			if (string.Equals(extension, FileTypes.SolutionExt, StringComparison.OrdinalIgnoreCase))
				return CodeType.SolutionFile;
			if (string.Equals(extension, FileTypes.ProjectExt, StringComparison.OrdinalIgnoreCase))
				return CodeType.Project;
			if (string.Equals(extension, FileTypes.ScriptExt, StringComparison.OrdinalIgnoreCase))
				return CodeType.Code;
			return CodeType.Data;
		}

		/// <summary>The open window (editor) that shows the file, or null.</summary>
		private Form CheckFormPresentInChildWindow(string fileName) {
			return MdiChildren.OfType<CodeEditorBase>().FirstOrDefault(editor => editor.DPEditControl.FileName == fileName);
		}

		private CodeEditorBase FindChildForm(string fileName) {
			return CheckFormPresentInChildWindow(fileName) as CodeEditorBase;
		}

		/// <summary>
		/// Brings the file's editor forward; when none is open and <paramref name="open"/> is set,
		/// opens one. Null when there is no editor.
		/// </summary>
		private CodeEditorBase ActivateChildForm(string fileName, bool open, CodeType codeType = CodeType.Code) {
			CodeEditorBase editor = FindChildForm(fileName);
			if (editor != null)
				editor.Activate();
			else if (open)
				editor = openFileInCodeEditor(fileName, codeType) as CodeEditorBase;
			return editor;
		}

		private Form openFileInCodeEditor(string fileName) {
			return openFileInCodeEditor(fileName, GetCodeType(fileName));
		}

		/// <summary>
		/// Shows the file in an editor tab (the open one if there is one) and puts it on the recent
		/// files list. Null when the user declined to open a too large file.
		/// </summary>
		private Form openFileInCodeEditor(string fileName, CodeType codeType) {
			Form form = CheckFormPresentInChildWindow(fileName);
			if (form == null) {
				CodeEditorBase editor = CodeEditorBase.Create(codeType, fileName);
				if (editor == null)
					return null;
				editor.ShowAsChild(this);
				addToRecentFiles(fileName);
				form = editor;
			}
			form.Activate();
			return form;
		}

		/// <summary>
		/// Opens a solution file as the solution, a project file in its solution (see
		/// <see cref="OpenProject"/>), any other file in an editor. Unknown: the kind follows the
		/// extension. False when nothing was opened.
		/// </summary>
		private bool OpenDocument(string fileName, CodeType codeType) {
			if (codeType == CodeType.Unknown)
				codeType = GetCodeType(fileName);
			if (codeType == CodeType.SolutionFile)
				return SolutionFile.Open(fileName);
			if (codeType == CodeType.Project)
				return OpenProject(fileName);
			return openFileInCodeEditor(fileName, codeType) != null;
		}

		public void OpenFile(string fileName, CodeType codeType) {
			OpenDocument(fileName, codeType);
		}

		public void OpenFile(string fileName) {
			OpenDocument(fileName, CodeType.Unknown);
		}

		/// <summary>
		/// Lets the user choose a file with the filter and opens it (see <see cref="OpenFile(string, CodeType)"/>).
		/// True when a file was opened.
		/// </summary>
		public bool openFileDialog(string filter, CodeType codeType) {
			string fileName = FileSystemHelper.OpenFileDialog(filter, SolutionFile.GetSearchPath());
			return !string.IsNullOrEmpty(fileName) && OpenDocument(fileName, codeType);
		}

		#endregion

		#region Solutions and projects

		/// <summary>
		/// Asks where to save a new solution, opens it empty, then offers to add a first project.
		/// </summary>
		public void NewSolution() {
			string fileName = FileSystemHelper.SaveFileDialog(FileTypes.Solution, null, true, MainFormRes.Create_New_Solution_Window_Title);
			if (string.IsNullOrEmpty(fileName) || !SolutionFile.New(fileName))
				return;
			using (var offerForm = new OfferCreateProjectDialogForm(SolutionFile.Instance)) {
				if (offerForm.ShowDialog(this) == DialogResult.OK)
					AddProjectToSolution(offerForm.GetResult());
			}
		}

		/// <summary>The open solution; shows that none is open and returns null otherwise.</summary>
		private SolutionFile GetOpenSolution() {
			if (SolutionFile.Instance == null)
				ShowError(MainFormRes.No_Open_Solution);
			return SolutionFile.Instance;
		}

		/// <summary>Asks for the name of a new project file in the solution's folder and adds the project.</summary>
		private void AddNewProject() {
			SolutionFile solution = GetOpenSolution();
			if (solution == null)
				return;
			string fileName = FileSystemHelper.SaveFileDialog(FileTypes.Project,
				Path.Combine(solution.SolutionDir, IdeResources.DefaultProjectName + FileTypes.ProjectExt), false,
				MainFormRes.Create_New_Project_Window_Title);
			if (!string.IsNullOrEmpty(fileName))
				solution.AddNewProject(fileName);
		}

		private void AddExistingProject() {
			SolutionFile solution = GetOpenSolution();
			if (solution == null)
				return;
			string fileName = FileSystemHelper.OpenFileDialog(FileTypes.Project, null, false, MainFormRes.Open_Add_Existing_Project_Window_Title);
			if (!string.IsNullOrEmpty(fileName))
				solution.AddExistingProject(fileName);
		}

		/// <summary>
		/// Opens a project in the solution of the same name beside it, which is made when there is
		/// none yet; the project is added to it unless it is already there.
		/// </summary>
		private bool OpenProject(string fileName) {
			string solutionFileName = Path.ChangeExtension(fileName, FileTypes.SolutionExt);
			if (!(File.Exists(solutionFileName) ? SolutionFile.Open(solutionFileName) : SolutionFile.New(solutionFileName)))
				return false;
			return SolutionFile.Instance.AddExistingProject(fileName) != null;
		}

		/// <summary>The project selected in the solution explorer; shows that none is and returns null otherwise.</summary>
		private ProjectFile GetSelectedProject() {
			ProjectFile project = SolutionFile.Instance == null ? null : solutionExplorerView.CurrentProject;
			if (project == null)
				ShowError(MainFormRes.No_project_is_currently_selected_in_Solution_Explorer);
			return project;
		}

		/// <summary>
		/// Asks how a new script starts (<see cref="NewScriptDialogForm"/>) and where it goes, writes
		/// it, adds it to the selected project's scripts and opens it.
		/// </summary>
		private void NewScript() {
			ProjectFile project = GetSelectedProject();
			if (project == null)
				return;
			using (var dialog = new NewScriptDialogForm()) {
				if (dialog.ShowDialog(this) == DialogResult.OK)
					AddNewFile(project, project.ScriptFiles, FileTypes.Script, FileTypes.ScriptExt, dialog.FileContent, CodeType.Code);
			}
		}

		/// <summary>
		/// Asks where a new, empty data file goes, writes it, adds it to the selected project's
		/// inputs (with the output that pairs with it, as the solution explorer does) and opens it.
		/// </summary>
		private void NewDataFile() {
			ProjectFile project = GetSelectedProject();
			if (project == null)
				return;
			if (AddNewFile(project, project.InputFiles, FileTypes.Data, FileTypes.DataExt, string.Empty, CodeType.Data)
				&& project.OutputFiles.Count < project.InputFiles.Count) {
				project.AddOutputFileByInput(project.InputFiles[project.InputFiles.Count - 1]);
				solutionExplorerView.Reload();
			}
		}

		/// <summary>
		/// Asks for the name of a new file in the project's folder, writes the text into it, adds
		/// it to the list and opens it. False when the user cancelled.
		/// </summary>
		private bool AddNewFile(ProjectFile project, System.Collections.Generic.List<string> files, string filter, string extension, string text, CodeType codeType) {
			string fileName = FileSystemHelper.SaveFileDialog(filter, Path.Combine(project.ProjectDir, FileTypes.NewFileName + extension));
			if (string.IsNullOrEmpty(fileName))
				return false;
			File.WriteAllText(fileName, text);
			files.Add(project.GetCorrectFileName(fileName));
			solutionExplorerView.Reload();
			openFileInCodeEditor(fileName, codeType);
			return true;
		}

		/// <summary>Saves the project selected in the solution explorer.</summary>
		private void SaveProject() {
			ProjectFile project = GetSelectedProject();
			if (project != null)
				project.Save();
		}

		/// <summary>Saves every open editor's text, then the open solution with its projects.</summary>
		private void SaveAll() {
			foreach (CodeEditorBase editor in MdiChildren.OfType<CodeEditorBase>())
				editor.Save();
			if (SolutionFile.Instance != null)
				SolutionFile.Instance.Save();
		}

		/// <summary>Closes the documents one by one; stops at one that stays open (its save prompt was cancelled).</summary>
		private void CloseAll() {
			foreach (Form form in MdiChildren) {
				form.Close();
				if (!form.IsDisposed)
					return;
			}
		}

		/// <summary>Asks for a project to copy, then for the copy's file name, and adds the copy.</summary>
		private void CopyExistingProject() {
			SolutionFile solution = GetOpenSolution();
			if (solution == null)
				return;
			string sourceFileName = FileSystemHelper.OpenFileDialog(FileTypes.Project, null, false, MainFormRes.Open_Add_Copy_of_Project_Window_Title);
			if (string.IsNullOrEmpty(sourceFileName))
				return;
			string fileName = FileSystemHelper.SaveFileDialog(FileTypes.Project,
				Path.Combine(solution.SolutionDir, Path.GetFileName(sourceFileName)), false,
				MainFormRes.Create_New_Project_Window_Title);
			if (!string.IsNullOrEmpty(fileName))
				solution.AddCopyOfProject(sourceFileName, fileName);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Releases the form's resources. Managed members are released only when disposing is true,
		/// meaning Dispose was called from code rather than from a finalizer. The base class is
		/// always given the call, in both cases, so its own cleanup still runs.
		/// </summary>
		protected override void Dispose(bool disposing) {
			// Both members are released only when components exists. If components is null,
			// tabbedMDIManager is not released here either, even during an explicit Dispose.
			if (disposing && components != null) {
				// The tabbed document manager is released on its own, before the container. The
				// shown code never adds it to components, so the container's Dispose cannot be
				// relied on to reach it. Keep this call ahead of components.Dispose so the manager
				// is gone before the controls in the container are torn down.
				tabbedMDIManager.Dispose();
				components.Dispose();
			}
			// Must stay last and outside the if block. Skipping it, or calling it before the
			// members above, would leave the underlying form and its handle to be released out of
			// order.
			base.Dispose(disposing);
		}

		#endregion
	}
}
