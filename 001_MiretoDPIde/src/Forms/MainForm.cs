using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;

using Mireto.DP.Core.Common;
using Mireto.DP.Core.Common.EventArguments;
using Mireto.DP.Core.Common.SolutionClasses;
using Mireto.DP.Core.ComponentFactory;
using Mireto.DP.BusWrapper.FactoryClasses;
using Mireto.DP.Core.Interfaces;
using Mireto.DP.Ide.Classes;
using Mireto.DP.Ide.Classes.EventArgumentClasses;
using Mireto.DP.PSCore.CommandLine;
using Mireto.DP.PSCore.Common.BaseForms;
using Mireto.DP.PSCore.Interfaces;
using Mireto.DP.Preferences.Common.Access;
using Mireto.DP.Controls.Controls;
using Mireto.DP.Settings.Classes;
using Mireto.DP.Settings.Classes.FormSettings;
using Mireto.DP.Settings.Classes.FormSettings.Bookmarks;
using Mireto.DP.Settings.Classes.FormSettings.Project;
using Mireto.DP.Settings.Classes.FormSettings.Properties;
using Mireto.DP.Settings.Classes.FormSettings.Solution;
using Mireto.DP.Settings.Classes.FormSettings.SolutionExplorer;
using Mireto.DP.Settings.Classes.FormSettings.Watches;
using Mireto.DP.Settings.Classes.Ide;
using Mireto.DP.SymPacket.Classes;
using Mireto.DP.UtilityClasses;
using Mireto.DP.Preferences.Enums;
using Mireto.DP.Core.Enums;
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
