using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Mireto.DP.Controls.Controls;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Localization;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Tools.XPMenus;

namespace Mireto.DP.Ide.Forms {
	partial class MainForm {
		// Menus that hold the Edit items of MainForm.cs. An editor's own "Edit" menu (same ID) is
		// merged into editParentBarItem while the editor is active.
		private ParentBarItem editParentBarItem;
		private ParentBarItem findParentBarItem;
		private ParentBarItem bookmarksParentBarItem;

		protected override IContainer Components {
			get { return components; }
		}

		/// <summary>A menu or toolbar item; <paramref name="id"/> names the command.</summary>
		private static BarItem NewItem(string id, string text) {
			return new BarItem(text) { ID = id };
		}

		/// <summary>A menu with its items; a null in <paramref name="items"/> starts a new group.</summary>
		private static ParentBarItem NewMenu(string id, string text, params BarItem[] items) {
			var menu = new ParentBarItem(text) { ID = id, Style = Syncfusion.Windows.Forms.VisualStyle.Office2007 };
			Fill(menu.Items, menu.SeparatorIndices, items);
			return menu;
		}

		private static void Fill(BarItemCollection target, IntCollection separators, BarItem[] items) {
			var list = new System.Collections.Generic.List<BarItem>();
			foreach (BarItem item in items) {
				if (item == null)
					separators.Add(list.Count);
				else
					list.Add(item);
			}
			target.AddRange(list.ToArray());
		}

		private void InitializeComponent() {
			this.components = new Container();
			this.DP_ImageList_1 = new ImageList(this.components);
			this.DP_DockingImageList = new ImageList(this.components);
			this.DP_MainFrameBarManager = new MainFrameBarManager(this.components, this);
			this.DP_DockingManager = new DockingManager(this.components);
			this.tabbedMDIManager = new TabbedMDIManager();
			this.solutionExplorerView = new SolutionExplorerView();
			this.propertiesView = new PropertiesView();
			this.bookmarkWindowView = new BookmarkWindowView();
			this.watchWindowView = new WatchWindowView();
			this.consoleLogView = new ConsoleLogView();
			this.pnlStatus = new Panel();
			this.lblLinesWritten = new Label();
			this.lblLinesWrittenValue = new Label();
			((ISupportInitialize)(this.DP_MainFrameBarManager)).BeginInit();
			((ISupportInitialize)(this.DP_DockingManager)).BeginInit();
			this.pnlStatus.SuspendLayout();
			this.SuspendLayout();
			// 
			// image lists (no images: bar items show their text)
			// 
			this.DP_ImageList_1.ColorDepth = ColorDepth.Depth32Bit;
			this.DP_ImageList_1.ImageSize = new Size(16, 16);
			this.DP_DockingImageList.ColorDepth = ColorDepth.Depth32Bit;
			this.DP_DockingImageList.ImageSize = new Size(16, 16);
			// 
			// File
			// 
			this.biNewSolution = NewItem("NewSolution", "New &Solution...");
			this.FileNew_ProjectBarItem = NewItem("NewProject", "&Project...");
			this.NewFile_Script = NewItem("NewScript", "S&cript");
			this.FileNew_Data = NewItem("NewData", "&Data File");
			this.New_ParentBarItem = NewMenu("New", "&New", this.biNewSolution, this.FileNew_ProjectBarItem, this.NewFile_Script, this.FileNew_Data);
			this.biSolution = NewItem("OpenSolution", "Open &Solution...");
			this.FileOPen_ProjectBarItem = NewItem("OpenProject", "&Project...");
			this.FileOpen_ScriptBarItem = NewItem("OpenScript", "S&cript...");
			this.FileOpen_DataBarItem = NewItem("OpenData", "&Data File...");
			this.Open_ParentBarItem = NewMenu("Open", "&Open", this.biSolution, this.FileOPen_ProjectBarItem, this.FileOpen_ScriptBarItem, this.FileOpen_DataBarItem);
			this.FileAdd_NewProj_bi = NewItem("AddNewProject", "&New Project...");
			this.FileAdd_ExistingProj_bi = NewItem("AddExistingProject", "&Existing Project...");
			this.biCopyProject = NewItem("AddCopyOfProject", "&Copy of Existing Project...");
			this.Add_ParentBarItem = NewMenu("Add", "A&dd", this.FileAdd_NewProj_bi, this.FileAdd_ExistingProj_bi, this.biCopyProject);
			this.Close_BarItem = NewItem("Close", "&Close");
			this.CloseAll_BarItem = NewItem("CloseAll", "Close A&ll");
			this.CloseSln_BarItem = NewItem("CloseSolution", "Close Solu&tion");
			this.Save_BarItem = NewItem("Save", "&Save");
			this.SaveAll_BarItem = NewItem("SaveAll", "Save &All");
			this.biSaveProject = NewItem("SaveProject", "Save &Project");
			this.biSaveSolution = NewItem("SaveSolution", "Save Sol&ution");
			this.Print_BarItem = NewItem("Print", "&Print...");
			this.Print_BarItem.Click += (sender, e) => PrintDocument();
			this.recentFileListBarItem = new ListBarItem("Recent Files") { ID = "RecentFilesList" };
			this.pbiRecentFiles = NewMenu("RecentFiles", "Recent &Files", this.recentFileListBarItem);
			this.recentSolutionListBarItem = new ListBarItem("Recent Solutions") { ID = "RecentSolutionsList" };
			this.pbiRecentSolutions = NewMenu("RecentSolutions", "Recent Solution&s", this.recentSolutionListBarItem);
			this.Exit_BarItem = NewItem("Exit", "E&xit");
			this.fileParentBarItem = NewMenu("File", "&File",
				this.New_ParentBarItem, this.Open_ParentBarItem, this.Add_ParentBarItem, null,
				this.Close_BarItem, this.CloseAll_BarItem, this.CloseSln_BarItem, null,
				this.Save_BarItem, this.SaveAll_BarItem, this.biSaveProject, this.biSaveSolution, null,
				this.Print_BarItem, null,
				this.pbiRecentFiles, this.pbiRecentSolutions, null,
				this.Exit_BarItem);
			this.fileParentBarItem.MergeOrder = 0;
			this.biNewSolution.Click += (sender, e) => NewSolution();
			this.FileNew_ProjectBarItem.Click += (sender, e) => AddNewProject();
			this.NewFile_Script.Click += (sender, e) => NewScript();
			this.FileNew_Data.Click += (sender, e) => NewDataFile();
			this.biSolution.Click += (sender, e) => openFileDialog(FileTypes.Solution, CodeType.SolutionFile);
			this.FileOPen_ProjectBarItem.Click += (sender, e) => openFileDialog(FileTypes.Project, CodeType.Project);
			this.FileOpen_ScriptBarItem.Click += (sender, e) => openFileDialog(FileTypes.Script, CodeType.Code);
			this.FileOpen_DataBarItem.Click += (sender, e) => openFileDialog(FileTypes.Data, CodeType.Data);
			this.FileAdd_NewProj_bi.Click += (sender, e) => AddNewProject();
			this.FileAdd_ExistingProj_bi.Click += (sender, e) => AddExistingProject();
			this.biCopyProject.Click += (sender, e) => CopyExistingProject();
			this.Close_BarItem.Click += (sender, e) => { if (ActiveMdiChild != null) ActiveMdiChild.Close(); };
			this.CloseAll_BarItem.Click += (sender, e) => CloseAll();
			this.CloseSln_BarItem.Click += (sender, e) => SolutionFile.Close();
			this.Save_BarItem.Click += (sender, e) => { if (ActiveMdiChild is CodeEditorBase) ((CodeEditorBase)ActiveMdiChild).Save(); };
			this.SaveAll_BarItem.Click += (sender, e) => SaveAll();
			this.biSaveProject.Click += (sender, e) => SaveProject();
			this.biSaveSolution.Click += (sender, e) => SolutionFile.Instance.Save();
			this.recentFileListBarItem.Click += (sender, e) => OpenFile(this.recentFileListBarItem.ChildCaption);
			this.recentSolutionListBarItem.Click += (sender, e) => OpenFile(this.recentSolutionListBarItem.ChildCaption);
			this.Exit_BarItem.Click += (sender, e) => Close();
			// 
			// Edit
			// 
			this.QuickFind_BarItem = NewItem("QuickFind", "&Quick Find");
			this.QuickReplace_BarItem = NewItem("QuickReplace", "Quick &Replace");
			this.FindInFiles_BarItem = NewItem("FindInFiles", "&Find in Files");
			this.ReplaceInFiles_BarItem = NewItem("ReplaceInFiles", "R&eplace in Files");
			this.FindSymbol_BarItem = NewItem("FindSymbol", "Find &Symbol");
			this.findParentBarItem = NewMenu("FindAndReplace", "&Find and Replace",
				this.QuickFind_BarItem, this.QuickReplace_BarItem, this.FindInFiles_BarItem, this.ReplaceInFiles_BarItem, this.FindSymbol_BarItem);
			this.biToggleBookmark = NewItem("ToggleBookmark", "&Toggle Bookmark");
			this.EnableBM_BarItem = NewItem("EnableBookmark", "&Enable Bookmark");
			this.EnableAllBM_BarItem = NewItem("EnableAllBookmarks", "Enable &All Bookmarks");
			this.PrevBM_BarItem = NewItem("PreviousBookmark", "&Previous Bookmark");
			this.NextBM_BarItem = NewItem("NextBookmark", "&Next Bookmark");
			this.PrevBmInFolder_BarItem = NewItem("PreviousBookmarkInFolder", "Previous Bookmark in &Folder");
			this.bNextBmInFolder_BarItem = NewItem("NextBookmarkInFolder", "Next Bookmark in F&older");
			this.PrevBmInDoc_BarItem = NewItem("PreviousBookmarkInDocument", "Previous Bookmark in &Document");
			this.NextBmInDoc_BarItem = NewItem("NextBookmarkInDocument", "Next Bookmark in Doc&ument");
			this.ClearBM_BarItem = NewItem("ClearBookmarks", "&Clear Bookmarks");
			this.ClearBmInDoc_BarItem = NewItem("ClearBookmarksInDocument", "C&lear Bookmarks in Document");
			this.bookmarksParentBarItem = NewMenu("BookmarksMenu", "&Bookmarks",
				this.biToggleBookmark, this.EnableBM_BarItem, this.EnableAllBM_BarItem, null,
				this.PrevBM_BarItem, this.NextBM_BarItem, null,
				this.PrevBmInFolder_BarItem, this.bNextBmInFolder_BarItem, this.PrevBmInDoc_BarItem, this.NextBmInDoc_BarItem, null,
				this.ClearBM_BarItem, this.ClearBmInDoc_BarItem);
			this.editParentBarItem = NewMenu("Edit", "&Edit", this.findParentBarItem, this.bookmarksParentBarItem);
			this.editParentBarItem.MergeOrder = 1;
			this.QuickFind_BarItem.Click += (sender, e) => RunEditorCommand("Quick Find");
			this.QuickReplace_BarItem.Click += (sender, e) => RunEditorCommand("Quick Replace");
			this.FindInFiles_BarItem.Click += new EventHandler(this.NotImplemented_Click);
			this.ReplaceInFiles_BarItem.Click += new EventHandler(this.NotImplemented_Click);
			this.FindSymbol_BarItem.Click += new EventHandler(this.NotImplemented_Click);
			this.biToggleBookmark.Click += (sender, e) => RunEditorCommand("ToggleBookmark");
			this.EnableBM_BarItem.Click += (sender, e) => RunEditorCommand("AddBookmark");
			this.EnableAllBM_BarItem.Click += new EventHandler(this.NotImplemented_Click);
			this.PrevBM_BarItem.Click += (sender, e) => GoToBookmark(false, false);
			this.NextBM_BarItem.Click += (sender, e) => GoToBookmark(true, false);
			this.PrevBmInFolder_BarItem.Click += (sender, e) => GoToBookmark(false, true);
			this.bNextBmInFolder_BarItem.Click += (sender, e) => GoToBookmark(true, true);
			this.PrevBmInDoc_BarItem.Click += (sender, e) => RunEditorCommand("PrevBookmark");
			this.NextBmInDoc_BarItem.Click += (sender, e) => RunEditorCommand("NextBookmark");
			this.ClearBM_BarItem.Click += (sender, e) => ClearAllBookmarks();
			this.ClearBmInDoc_BarItem.Click += (sender, e) => RunEditorCommand("ClearBookmark");
			// 
			// View
			// 
			this.SlnExplorer_BarItem = NewItem("SolutionExplorer", "Solution &Explorer");
			this.Properties_BarItem = NewItem("PropertiesWindow", "&Properties Window");
			this.BookMark_BarItem = NewItem("BookmarkWindow", "&Bookmark Window");
			this.ConsoleLog_BarItem = NewItem("ConsoleLog", "&Console Log");
			this.FullScreen_BarItem = NewItem("FullScreen", "F&ull Screen");
			this.VS2005_BarItem = NewItem("menuVisualStyles_Default", "&VS2005");
			this.Office2003_BarItem = NewItem("menuVisualStyles_Office2003", "&Office2003");
			this.VisualStylesParentBarItem = NewMenu("VisualStyles", "&Visual Style", this.VS2005_BarItem, this.Office2003_BarItem);
			this.Blue2007_BarItem = NewItem("menuVisualStyles_Office2007_Blue", "&Blue");
			this.Black2007_BarItem = NewItem("menuVisualStyles_Office2007_Black", "B&lack");
			this.Silver2007_BarItem = NewItem("menuVisualStyles_Office2007_Silver", "&Silver");
			this.Office2007ParentBarItem = NewMenu("Office2007", "Office 200&7", this.Blue2007_BarItem, this.Black2007_BarItem, this.Silver2007_BarItem);
			this.View_ParentBarItem = NewMenu("View", "&View",
				this.SlnExplorer_BarItem, this.Properties_BarItem, this.BookMark_BarItem, this.ConsoleLog_BarItem, null,
				this.FullScreen_BarItem, null,
				this.VisualStylesParentBarItem, this.Office2007ParentBarItem);
			this.View_ParentBarItem.MergeOrder = 2;
			this.SlnExplorer_BarItem.Click += (sender, e) => ActivateDockControl(this.solutionExplorerView);
			this.Properties_BarItem.Click += (sender, e) => ActivateDockControl(this.propertiesView);
			this.BookMark_BarItem.Click += (sender, e) => ActivateDockControl(this.bookmarkWindowView);
			this.ConsoleLog_BarItem.Click += (sender, e) => ActivateDockControl(this.consoleLogView);
			this.FullScreen_BarItem.Click += (sender, e) => ToggleFullScreen();
			// 
			// Build
			// 
			this.BuildSln_BarItem = NewItem("BuildSolution", "&Build Solution");
			this.Build_ParentBarItem = NewMenu("Build", "&Build", this.BuildSln_BarItem);
			this.Build_ParentBarItem.MergeOrder = 4;
			this.BuildSln_BarItem.Click += new EventHandler(this.NotImplemented_Click);
			// 
			// Debug (ID and MergeOrder as the editor's "menuDebug", which is merged into it)
			// 
			this.RunDebug_BarItem = NewItem("Run", "&Run");
			this.StartExec_BarItem = NewItem("StartWithoutDebugging", "Start &Without Debugging");
			this.biStopRunning = NewItem("StopRunning", "&Stop");
			this.biStopRunning.Enabled = false;
			this.StepIn_BarItem = NewItem("StepIn", "Step &Into");
			this.StepOver_BarItem = NewItem("StepOver", "Step &Over");
			this.AddWatch_BarItem = NewItem("AddWatch", "Add &Watch");
			this.debugParentBarItem = NewMenu("menuDebug", "&Debug",
				this.RunDebug_BarItem, this.StartExec_BarItem, this.biStopRunning, null,
				this.StepIn_BarItem, this.StepOver_BarItem, null,
				this.AddWatch_BarItem);
			this.debugParentBarItem.MergeOrder = 5;
			this.RunDebug_BarItem.Shortcut = Shortcut.F5;
			this.StartExec_BarItem.Shortcut = Shortcut.CtrlF5;
			this.biStopRunning.Shortcut = Shortcut.ShiftF5;
			this.StepIn_BarItem.Shortcut = Shortcut.F11;
			this.StepOver_BarItem.Shortcut = Shortcut.F10;
			this.StepIn_BarItem.Enabled = this.StepOver_BarItem.Enabled = false;
			this.RunDebug_BarItem.Click += (sender, e) => Run(true);
			this.StartExec_BarItem.Click += (sender, e) => Run(false);
			this.biStopRunning.Click += (sender, e) => StopRunning();
			this.StepIn_BarItem.Click += (sender, e) => ResumeDebugging(true);
			this.StepOver_BarItem.Click += (sender, e) => ResumeDebugging(true);
			this.AddWatch_BarItem.Click += (sender, e) => AddWatch(ActiveMdiChild is CodeEditorBase ? ((CodeEditorBase) ActiveMdiChild).DPEditControl.SelectedText : null);
			// 
			// Tools
			// 
			this.biPaths = NewItem("DefinePaths", "Define &Paths...");
			this.biPaths.Click += (sender, e) => PathsSetup();
			this.biPreferences = NewItem("Preferences", "P&references...");
			this.biPreferences.Click += new EventHandler(this.biPreferences_Click);
			this.pbiLanguage = NewMenu("Language", "&Language");
			this.pbiTools = NewMenu("Tools", "&Tools", this.biPaths, this.biPreferences, null, this.pbiLanguage);
			this.pbiTools.MergeOrder = 6;
			// 
			// Window
			// 
			this.Cascade_BarItem = NewItem("Cascade", "&Cascade");
			this.TileHorizontal_BarItem = NewItem("TileHorizontal", "Tile &Horizontally");
			this.TileVertical_BarItem = NewItem("TileVertical", "Tile &Vertically");
			this.HorizontalTab_BarItem = NewItem("NewHorizontalTabGroup", "New Hori&zontal Tab Group");
			this.VerticalTab_BarItem = NewItem("NewVerticalTabGroup", "New V&ertical Tab Group");
			this.biCloseAllTabs = NewItem("CloseAllDocuments", "C&lose All Documents");
			this.windowParentBarItem = NewMenu("Window", "&Window",
				this.Cascade_BarItem, this.TileHorizontal_BarItem, this.TileVertical_BarItem, null,
				this.HorizontalTab_BarItem, this.VerticalTab_BarItem, null,
				this.biCloseAllTabs);
			this.windowParentBarItem.MergeOrder = 7;
			this.Cascade_BarItem.Click += (sender, e) => ArrangeDocuments(MdiLayout.Cascade);
			this.TileHorizontal_BarItem.Click += (sender, e) => ArrangeDocuments(MdiLayout.TileHorizontal);
			this.TileVertical_BarItem.Click += (sender, e) => ArrangeDocuments(MdiLayout.TileVertical);
			this.HorizontalTab_BarItem.Click += (sender, e) => NewTabGroup(Localization.MainFormRes.Help_On_Create_New_Horizontal_Group_Error);
			this.VerticalTab_BarItem.Click += (sender, e) => NewTabGroup(Localization.MainFormRes.Help_On_Create_New_Vertical_Group_Error);
			this.biCloseAllTabs.Click += (sender, e) => CloseDocuments(null);
			// 
			// Help
			// 
			this.biDPHelp = NewItem("DPHelp", "DP &Help");
			this.biDPManual = NewItem("DPManual", "DP &Manual");
			this.biHelpIntro = NewItem("HelpIntro", "&Introduction");
			this.biHelpRunningScript = NewItem("HelpRunningScript", "&Running a Script");
			this.biHelpCreatingSolution = NewItem("HelpCreatingSolution", "&Creating a Solution");
			this.biHelpLearningWithSamples = NewItem("HelpLearningWithSamples", "&Learning with Samples");
			this.biHelpCommunity = NewItem("HelpCommunity", "C&ommunity");
			this.biHelpTutorialsOnline = NewItem("HelpTutorialsOnline", "Tutorials &Online");
			this.pbiTutorials = NewMenu("Tutorials", "&Tutorials",
				this.biHelpIntro, this.biHelpRunningScript, this.biHelpCreatingSolution, this.biHelpLearningWithSamples, null,
				this.biHelpCommunity, this.biHelpTutorialsOnline);
			this.biDPWiki = NewItem("DPWiki", "DP &Wiki");
			this.biDPForums = NewItem("DPForums", "DP &Forums");
			this.biCheckForNewVersion = NewItem("CheckForNewVersion", "Check for &New Version");
			this.biPurchase = NewItem("Purchase", "&Purchase...");
			this.About_BarItem = NewItem("About", "&About...");
			this.Help_ParentBarItem = NewMenu("Help", "&Help",
				this.biDPHelp, this.biDPManual, this.pbiTutorials, null,
				this.biDPWiki, this.biDPForums, null,
				this.biCheckForNewVersion, this.biPurchase, null,
				this.About_BarItem);
			this.Help_ParentBarItem.MergeOrder = 8;
			this.biDPHelp.Click += new EventHandler(this.NotImplemented_Click);
			this.biDPManual.Click += new EventHandler(this.NotImplemented_Click);
			this.biHelpIntro.Click += new EventHandler(this.NotImplemented_Click);
			this.biHelpRunningScript.Click += new EventHandler(this.NotImplemented_Click);
			this.biHelpCreatingSolution.Click += new EventHandler(this.NotImplemented_Click);
			this.biHelpLearningWithSamples.Click += new EventHandler(this.NotImplemented_Click);
			this.biHelpCommunity.Click += new EventHandler(this.NotImplemented_Click);
			this.biHelpTutorialsOnline.Click += new EventHandler(this.NotImplemented_Click);
			this.biDPWiki.Click += new EventHandler(this.NotImplemented_Click);
			this.biDPForums.Click += new EventHandler(this.NotImplemented_Click);
			this.biCheckForNewVersion.Click += new EventHandler(this.biCheckForNewVersion_Click);
			this.biPurchase.Click += new EventHandler(this.biPurchase_Click);
			this.About_BarItem.Click += new EventHandler(this.About_BarItem_Click);
			// 
			// pbiCloseMenu: menu of a document tab. Items whose ID starts with "_" form the
			// second group (ContextMenuItem_BeforePopup).
			// 
			this.biClose = NewItem("Close", "&Close");
			this.biCloseAllButThis = NewItem("_CloseAllButThis", "Close All &But This");
			this.biCloseAll = NewItem("_CloseAll", "Close &All");
			this.biClose.Click += (sender, e) => { if (ActiveMdiChild != null) ActiveMdiChild.Close(); };
			this.biCloseAllButThis.Click += (sender, e) => CloseDocuments(ActiveMdiChild);
			this.biCloseAll.Click += (sender, e) => CloseDocuments(null);
			this.pbiCloseMenu = NewMenu("CloseMenu", "Close", this.biClose, this.biCloseAllButThis, this.biCloseAll);
			this.pbiCloseMenu.BeforePopup += new CancelEventHandler(this.ContextMenuItem_BeforePopup);
			// 
			// visual styles
			// 
			this.VS2005_BarItem.Click += (sender, e) => ChangeTheme(VS2005_BarItem, Syncfusion.Windows.Forms.VisualStyle.Default);
			this.Office2003_BarItem.Click += (sender, e) => ChangeTheme(Office2003_BarItem, Syncfusion.Windows.Forms.VisualStyle.Office2003);
			this.Blue2007_BarItem.Click += new EventHandler(this.OnOfficeThemeSelected);
			this.Black2007_BarItem.Click += new EventHandler(this.OnOfficeThemeSelected);
			this.Silver2007_BarItem.Click += new EventHandler(this.OnOfficeThemeSelected);
			// 
			// bars
			// 
			this.mainMenuBar = new Bar(this.DP_MainFrameBarManager, "MainMenu");
			this.mainMenuBar.BarStyle = BarStyle.IsMainMenu | BarStyle.Visible;
			this.mainMenuBar.Caption = "Main Menu";
			this.mainMenuBar.Items.AddRange(new BarItem[] {
				this.fileParentBarItem, this.editParentBarItem, this.View_ParentBarItem, this.Build_ParentBarItem,
				this.debugParentBarItem, this.pbiTools, this.windowParentBarItem, this.Help_ParentBarItem});
			this.mainToolBar = new Bar(this.DP_MainFrameBarManager, "MainToolBar");
			this.mainToolBar.BarStyle = BarStyle.Visible;
			this.mainToolBar.Caption = "Standard";
			Fill(this.mainToolBar.Items, this.mainToolBar.SeparatorIndices, new BarItem[] {
				this.biNewSolution, this.biSolution, this.Save_BarItem, this.SaveAll_BarItem, null,
				this.QuickFind_BarItem, null,
				this.SlnExplorer_BarItem, this.Properties_BarItem, this.ConsoleLog_BarItem});
			this.DebugToolBar = new Bar(this.DP_MainFrameBarManager, "DebugToolBar");
			this.DebugToolBar.BarStyle = BarStyle.Visible;
			this.DebugToolBar.Caption = "Debug";
			Fill(this.DebugToolBar.Items, this.DebugToolBar.SeparatorIndices, new BarItem[] {
				this.RunDebug_BarItem, this.StartExec_BarItem, this.biStopRunning, null,
				this.StepIn_BarItem, this.StepOver_BarItem, null,
				this.AddWatch_BarItem});
			// 
			// DP_MainFrameBarManager
			// 
			this.DP_MainFrameBarManager.ImageList = this.DP_ImageList_1;
			this.DP_MainFrameBarManager.Style = Syncfusion.Windows.Forms.VisualStyle.Office2007;
			// Each bar is placed above the ones before it: the debug bar below the standard one.
			this.DP_MainFrameBarManager.Bars.Add(this.mainMenuBar);
			this.DP_MainFrameBarManager.Bars.Add(this.DebugToolBar);
			this.DP_MainFrameBarManager.Bars.Add(this.mainToolBar);
			// 
			// tabbedMDIManager
			// 
			this.tabbedMDIManager.ContextMenuItem = this.pbiCloseMenu;
			this.tabbedMDIManager.ImageList = this.DP_DockingImageList;
			this.tabbedMDIManager.TabControlAdded += new TabbedMDITabControlEventHandler(this.tabbedMDIManager_TabControlAdded);
			this.tabbedMDIManager.BeforeMDIChildAdded += new MDIChildAddCancelEventHandler(this.tabbedMDIManager_BeforeMDIChildAdded);
			// 
			// docked views
			// 
			this.solutionExplorerView.Name = "solutionExplorerView";
			this.solutionExplorerView.Text = "Solution Explorer";
			this.solutionExplorerView.ShowProperties += this.solutionExplorerView_ShowProperties;
			this.solutionExplorerView.ShowOrderProjects += this.solutionExplorerView_ShowOrderProjects;
			this.solutionExplorerView.AddProjectToSolution += this.solutionExplorerView_AddProjectToSolution;
			this.solutionExplorerView.AddUrlRequest += this.solutionExplorerView_AddUrlRequest;
			this.solutionExplorerView.ShowOrderFiles += this.solutionExplorerView_ShowOrderFiles;
			this.solutionExplorerView.RunItems += this.solutionExplorerView_RunItems;
			this.solutionExplorerView.ItemRenaming += this.solutionExplorerView_ItemRenaming;
			this.solutionExplorerView.DefinePaths += this.solutionExplorerView_DefinePaths;
			this.propertiesView.Name = "propertiesView";
			this.propertiesView.Text = "Properties";
			this.propertiesView.PropertyChanged += this.propertiesView_PropertyChanged;
			this.bookmarkWindowView.Name = "bookmarkWindowView";
			this.bookmarkWindowView.Text = "Bookmarks";
			this.bookmarkWindowView.DataMember = "Bookmarks";
			this.bookmarkWindowView.IDColumn = "ID";
			this.bookmarkWindowView.ParentIDColumn = "PARENT_ID";
			this.bookmarkWindowView.NodeRemoving += this.TreeViewBookmarks_NodeRemoving;
			this.bookmarkWindowView.TreeView.DoubleClick += new EventHandler(this.TreeViewBookmarks_DoubleClick);
			this.watchWindowView.Name = "watchWindowView";
			this.watchWindowView.Text = "Watch";
			this.consoleLogView.Name = "consoleLogView";
			this.consoleLogView.Text = "Console Log";
			// 
			// pnlStatus
			// 
			this.lblLinesWrittenValue.AutoSize = true;
			this.lblLinesWrittenValue.Dock = DockStyle.Left;
			this.lblLinesWrittenValue.Name = "lblLinesWrittenValue";
			this.lblLinesWrittenValue.Padding = new Padding(0, 4, 0, 0);
			this.lblLinesWrittenValue.Text = "0";
			this.lblLinesWritten.AutoSize = true;
			this.lblLinesWritten.Dock = DockStyle.Left;
			this.lblLinesWritten.Name = "lblLinesWritten";
			this.lblLinesWritten.Padding = new Padding(4, 4, 0, 0);
			this.lblLinesWritten.Text = "Lines written:";
			this.pnlStatus.Controls.Add(this.lblLinesWrittenValue);
			this.pnlStatus.Controls.Add(this.lblLinesWritten);
			this.pnlStatus.Dock = DockStyle.Bottom;
			this.pnlStatus.Height = 22;
			this.pnlStatus.Name = "pnlStatus";
			// 
			// MainForm
			// 
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(1024, 720);
			this.ColorScheme = Syncfusion.Windows.Forms.Office2007Theme.Blue;
			this.Controls.Add(this.pnlStatus);
			this.IsMdiContainer = true;
			this.Name = "MainForm";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "DP";
			this.Load += new EventHandler(this.DPIdeMainForm_Load);
			this.Closing += new CancelEventHandler(this.DPIdeMainForm_Closing);
			this.FormClosed += new FormClosedEventHandler(this.DPIde_MainForm_FormClosed);
			this.SavingParameters += this.DPIde_MainForm_SavingParameters;
			this.RestoringParameters += this.DPIde_MainForm_RestoringParameters;
			// 
			// DP_DockingManager: solution explorer over properties on the right, console log,
			// watch and bookmarks as tabs at the bottom.
			// 
			this.DP_DockingManager.HostControl = this;
			this.DP_DockingManager.ImageList = this.DP_DockingImageList;
			this.DP_DockingManager.PersistState = true;
			this.DP_DockingManager.VisualStyle = Syncfusion.Windows.Forms.VisualStyle.Office2007;
			this.DP_DockingManager.DockStateChanged += new DockStateChangeEventHandler(this.dockingManager1_DockStateChanged);
			this.DP_DockingManager.NewDockStateEndLoad += new EventHandler(this.dockingManager1_NewDockStateEndLoad);
			this.DP_DockingManager.DockControl(this.solutionExplorerView, this, DockingStyle.Right, 260);
			this.DP_DockingManager.DockControl(this.propertiesView, this.solutionExplorerView, DockingStyle.Bottom, 260);
			this.DP_DockingManager.DockControl(this.consoleLogView, this, DockingStyle.Bottom, 170);
			this.DP_DockingManager.DockControl(this.watchWindowView, this.consoleLogView, DockingStyle.Tabbed, 170);
			this.DP_DockingManager.DockControl(this.bookmarkWindowView, this.consoleLogView, DockingStyle.Tabbed, 170);
			this.DP_DockingManager.SetDockLabel(this.solutionExplorerView, "Solution Explorer");
			this.DP_DockingManager.SetDockLabel(this.propertiesView, "Properties");
			this.DP_DockingManager.SetDockLabel(this.consoleLogView, "Console Log");
			this.DP_DockingManager.SetDockLabel(this.watchWindowView, "Watch");
			this.DP_DockingManager.SetDockLabel(this.bookmarkWindowView, "Bookmarks");
			this.pnlStatus.ResumeLayout(false);
			this.pnlStatus.PerformLayout();
			this.ResumeLayout(false);
			((ISupportInitialize)(this.DP_MainFrameBarManager)).EndInit();
			// The docked windows are sized from the laid out form.
			this.PerformLayout();
			((ISupportInitialize)(this.DP_DockingManager)).EndInit();
		}
	}
}
