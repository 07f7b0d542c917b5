/*
 * Keeps the main IDE window's persisted state in step with what the user does: bookmark rows in
 * the solution's bookmark table, the most-recent-first lists of opened files and solutions, and
 * the window state. The recent lists move through the same steps each time: move the path to the
 * front, trim to ten, persist through AppStateSerializer, then rebuild the menu captions. Entries
 * already open in an editor, or the open solution, are left out of the menus. The rest of the file
 * handles window load, close and MDI child activation, plus events raised by script processing:
 * progress, debugger steps, output files, errors and option dialogs. Most of these handlers can
 * arrive off the UI thread, so they re-enter themselves through Invoke before touching controls.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using System.Xml.Linq;
using Mireto.DP.Controls;
using Mireto.DP.Controls.Models;
using Mireto.DP.Core.Common;
using Mireto.DP.Core.Common.EventArguments;
using Mireto.DP.Core.Infrastructure;
using Mireto.DP.Core.Infrastructure.EngineUnits;
using Mireto.DP.Core.Infrastructure.ScriptUnits;
using Mireto.DP.Ide.Localization;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Common;
using Mireto.DP.PSCore.Common.EventArguments;
using Mireto.DP.PSCore.Data;
using Mireto.DP.PSCore.Extenders;
using Mireto.DP.PSCore.Helpers;
using Mireto.DP.PSCore.Interfaces;
using Syncfusion.Runtime.Serialization;
using Syncfusion.Windows.Forms.Edit.Utils;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using BaseCommonForm = Mireto.DP.PSCore.Common.BaseForms.BaseCommonForm;

namespace Mireto.DP.Ide.Forms
{
    public partial class MainForm : BaseCommonForm, IMainForm
    {
        #region Solution Eplorer

        private BookmarksData UpdateBookmarks(int parentId, string filepath, BookmarksCollection bookmarks)
        {
            if (SolutionFile.Instance == null)
                return null;

            // Rows are matched to the file by an exact FILE_LOCATION string comparison, and ToList
            // takes them as a fixed list before any removal.
            var existingBookmarks = SolutionFile.Instance.BookmarksDS.Bookmarks
                .Cast<BookmarksData.BookmarksRow>()
                .Where(bookmark => bookmark.FILE_LOCATION == filepath).ToList();

            int existingCount = existingBookmarks.Count;
            for (int i = 0; i < existingCount; i++)
            {
                // existingBookmarks is a snapshot list: removing a row from the table leaves it
                // unchanged, so each index reads the next row.
                BookmarksData.BookmarksRow bookmarkRow = existingBookmarks[i];

                bool isStayed = false;
                // A row is kept if any current bookmark sits on the same line.
                foreach (Bookmark  bookmark in bookmarks)
                {
                    if (bookmarkRow.LINE_NUMBER == bookmark.Line)
                    {
                        isStayed = true;
                        break;
                    }                    
                }

                if (!isStayed)
                {
                    SolutionFile.Instance.BookmarksDS.Bookmarks.RemoveBookmarksRow(bookmarkRow);
                }
            }
            foreach (Bookmark bookm in bookmarks)
            {
                // Local copy captured by the lambda below.
                Bookmark bm = bookm;
                // This checks against the original list. The rows removed above had no bookmark on
                // their line, so a match found here is always a kept row, and no second row is
                // added for it.
                bool isExisting = existingBookmarks.Any(bookmark => bookmark.LINE_NUMBER == bm.Line);
                if (!isExisting)
                {
                    var newBookmark = SolutionFile.Instance.BookmarksDS.Bookmarks.NewBookmarksRow();
                    newBookmark.PARENT_ID = parentId;
                    newBookmark.FILE_LOCATION = filepath;
                    newBookmark.LINE_NUMBER = bookm.Line;
                    newBookmark.TYPE = "I";
                    SolutionFile.Instance.BookmarksDS.Bookmarks.AddBookmarksRow(newBookmark);
                    // The default name embeds the row's ID through the localized format string.
                    newBookmark.NAME = String.Format(MainFormRes.Default_Bookmark_Name, newBookmark.ID);
                }
            }
            return SolutionFile.Instance.BookmarksDS;
        }
        #endregion

        /// <summary>
        /// Moves the path to the front of the recent-file list and removes every earlier copy.
        /// Example: [a, b, c] plus b gives [b, a, c]. It then persists the list and rebuilds the
        /// menu. Null or empty paths are ignored.
        /// </summary>
        public void addToRecentFiles(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
                return;

            // Remove the file from the recent list.
            int i = m_recentFiles.IndexOf(filePath);
            while (i != -1)
            {
                m_recentFiles.RemoveAt(i);
                i = m_recentFiles.IndexOf(filePath);
            }

            // Insert the file at the front.
            m_recentFiles.Insert(0, filePath);

            // Constrain the unit so we don't get too many items.
            if (m_recentFiles.Count > 10)
            {
                // With ten entries plus a new one the count is eleven, and this drops the last,
                // oldest entry.
                m_recentFiles.RemoveAt(10);
            }
            // Serialize the file list.
            serializeRecentlyViewedFileList();
            // Repopulate the file list sub menu.
            this.RefreshRecentFiles();
        }

        /// <summary>
        /// Rebuilds without excluding any form from the open-editor check.
        /// </summary>
        private void RefreshRecentFiles()
        {
            this.RefreshRecentFiles(null);
        }
        /// <summary>
        /// Fills the recent-file menu from m_recentFiles, then hides every file that is open in a
        /// code editor. currentForm is skipped, so a closing editor's file shows in the menu again.
        /// </summary>
        private void RefreshRecentFiles(Form currentForm)
        {
            // Bind the file menu list
            recentFileListBarItem.ChildCaptions.Clear();
            string[] items = new string[m_recentFiles.Count];
            m_recentFiles.CopyTo(items, 0);
            recentFileListBarItem.ChildCaptions.AddRange(items);

            foreach (var form in MdiChildren)
            {
                if (form is CodeEditorBase && !ReferenceEquals(form, currentForm))
                {
                    var codeEditorBase = (CodeEditorBase) form;
                    // The comparison is against the editor's FileName exactly as stored, so
                    // another spelling of the same path stays listed.
                    if (recentFileListBarItem.ChildCaptions.Contains(codeEditorBase.DPEditControl.FileName))
                    {
                        recentFileListBarItem.ChildCaptions.Remove(codeEditorBase.DPEditControl.FileName);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the list of recently viewed solutions with the specified file path.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        public void addToRecentProjects(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
                return;

            // Remove the file from the recent list.
            int i = m_recentProjects.IndexOf(filePath);

            while (i != -1)
            {
                m_recentProjects.RemoveAt(i);
                i = m_recentProjects.IndexOf(filePath);
            }

            // Insert the file at the front.
            m_recentProjects.Insert(0, filePath);

            // Constrain the unit so we don't get too many items.
            if (m_recentProjects.Count > 10)
            {
                m_recentProjects.RemoveAt(10);
            }

            if (startPageForm != null)
            {
                startPageForm.LoadRecentFiles(m_recentProjects);
            }
            // Serialize the file list.
            serializeRecentlyViewedProjectList();
            // Repopulate the file list sub menu.
            RefreshRecentProjects();
        }

        /// <summary>
        /// Fills the recent-solution menu from m_recentProjects and hides the solution that is open
        /// now.
        /// </summary>
        private void RefreshRecentProjects()
        {
            // Bind the file menu list
            recentSolutionListBarItem.ChildCaptions.Clear();
            var items = new string[m_recentProjects.Count];
            m_recentProjects.CopyTo(items, 0);
            recentSolutionListBarItem.ChildCaptions.AddRange(items);

            // When no solution is open, or its file is not listed, nothing is hidden.
            if (SolutionFile.Instance == null || !recentSolutionListBarItem.ChildCaptions.Contains(SolutionFile.Instance.FileName))
                return;
            recentSolutionListBarItem.ChildCaptions.Remove(SolutionFile.Instance.FileName);
        }

        #region Main Form routines

        /// <summary>
        /// Language, configurable items and the license caption are set up even when the window
        /// starts minimized and out of the taskbar. In that case the docking, start page and MDI
        /// wiring after that check are skipped. ResumeLayout in the finally block still runs on
        /// that early return.
        /// </summary>
        private void DPIdeMainForm_Load(object sender, EventArgs e)
        {
            if (DesignMode)
                return;
            SuspendLayout();
            try
            {
                InitLanguage();
                RefreshConfigurableItems();
                InitializeByPrivileges();

                if (!ShowInTaskbar && WindowState == FormWindowState.Minimized)
                    return;

                DP_MainFrameBarManager.LockHostedFormForMDIChanges = true;

                solutionExplorerView.MainForm = this;
                MdiChildActivate += OnMdiChildActivate;
                OpenStartPage();

                DP_DockingManager.CaptionButtons["CloseButton"].ImageIndex = 92;

                Activate();
            }
            finally
            {
                ResumeLayout();
            }
        }

        private void OnMdiChildActivate(object sender, EventArgs e)
        {
            // Mono raises MdiChildActivate again from Activate of the active child: that nested
            // call is skipped.
            if (ActiveMdiChild == null || m_activatingMdiChild)
                return;
            m_activatingMdiChild = true;
            try
            {
                ActiveMdiChild.Activate();
            }
            finally
            {
                m_activatingMdiChild = false;
            }

            // Checks the Window menu entry whose text equals the active child's caption and
            // unchecks all the others. Children that share a caption are all checked.
            foreach (BarItem barItem in windowParentBarItem.Items)
            {
                barItem.Checked = barItem.Text == ActiveMdiChild.Text;
            }
        }

        /// <summary>
        /// A command-line run that closes after processing or ends successfully skips closing the
        /// solution. Otherwise a false result from SolutionFile.Close cancels the window close.
        /// </summary>
        private void DPIdeMainForm_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                SuspendLayout();

                if (m_commandLineParams != null &&
                    (m_commandLineParams.CloseAfterProcessing || m_commandLineParams.EndSuccessful)) return;

                if (!SolutionFile.Close())
                    e.Cancel = true;
            }
            finally
            {
                ResumeLayout();
            }
        }

        /// <summary>
        /// The activation handler is detached first, so closing each child does not run it again.
        /// The dock layout and parameters are saved before the helper threads, temp files and the
        /// application are shut down.
        /// </summary>
        private void DPIde_MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                SuspendLayout();

                MdiChildActivate -= OnMdiChildActivate;
                foreach (Form form in MdiChildren)
                    form.Close();

                DP_DockingManager.SaveDockState();

                if (m_processingThread!=null && m_processingThread.IsAlive)
                    m_processingThread.Abort();

                SaveParameters();

                ProgressBarForm.CloseThread();
                DownloadProgressForm.CloseThread();
                FileSystemHelper.ClearTempPath();
                Application.Exit();
            }
            finally
            {
                ResumeLayout();
            }
        }

        /// <summary>
        /// Adds one element named WINDOW_STATE_ELEMENT that holds the serialized WindowState. The
        /// restore handler below reads the same element back.
        /// </summary>
        private void DPIde_MainForm_SavingParameters(object sender, SavingParametersEventArgs e)
        {
            var stateElem = new XElement(WINDOW_STATE_ELEMENT);
            var element = SerializerHelper.SerializeObject(WindowState);
            stateElem.Add(element);
            e.Elements.Add(stateElem);
        }

        /// <summary>
        /// Takes the state from the element's first node. When the element is missing, the current
        /// WindowState is left unchanged.
        /// </summary>
        private void DPIde_MainForm_RestoringParameters(object sender, RestoringParametersEventArgs e)
        {
            var stateElem = e.Item.Element(WINDOW_STATE_ELEMENT);
            if (stateElem != null)
                WindowState = SerializerHelper.DeserializeObject<FormWindowState>(stateElem.FirstNode);
        }

        /// <summary>
        /// The caption is formatted with the license type from the privileges singleton.
        /// </summary>
        private void InitializeByPrivileges()
        {
            Text = string.Format(IdeResources.MainCaption, Protection.DpPrivileges.Instance.LicenseType);
        }

        #region  "Processing error files" 

        internal void ShowError(Exception exc)
        {
            ShowErrorExtention.ShowError(this, exc);
        }

        /// <summary>
        /// Callable from any thread: off the UI thread the call re-enters itself through Invoke,
        /// which waits until the message has been shown.
        /// </summary>
        internal void ShowError(string message)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => ShowError(message)));
                return;
            }
            base.ShowError(message);
        }
        #endregion

        #endregion

        #region  "Editor routines"

        /// <summary>
        /// Each tab control the MDI manager creates gets visible tab primitives and a gap of 7.
        /// </summary>
        private void tabbedMDIManager_TabControlAdded(object sender, TabbedMDITabControlEventArgs args)
        {
            tabControl = args.TabControl;
            tabControl.TabPrimitivesHost.Visible = true;
            tabControl.TabGap = 7;
        }

        /// <summary>
        /// Runs for every new MDI child. Close and activation tracking is wired for any Form, and
        /// bookmark and watch events only for code editors. Controls that are not forms get only
        /// the editing-mode refresh.
        /// </summary>
        private void tabbedMDIManager_BeforeMDIChildAdded(object sender, MDIChildAddCancelEventArgs args)
        {
            RefreshEditingMode();

            if (!(args.NewControl is Form))
                return;
            ((Form) args.NewControl).Closed += mdiChildForm_Closed;
            ((Form) args.NewControl).Activated += mdiChildForm_Activated;
            if (args.NewControl is CodeEditorBase)
                ((CodeEditorBase) args.NewControl).BookmarksChanged += codeEditor_BookmarksChanged;
            if (args.NewControl is CodeEditorBase)
                ((CodeEditorBase) args.NewControl).WatchAdding += codeEditor_WatchAdding;
        }

        /// <summary>
        /// Print stays enabled only while the active child is a code editor. Close is enabled for
        /// any child.
        /// </summary>
        void mdiChildForm_Activated(object sender, EventArgs e)
        {
            Print_BarItem.Enabled = sender is CodeEditorBase;
            Close_BarItem.Enabled = true;
        }

        /// <summary>
        /// The closed form is passed so it is left out of the Save check and its file shows in the
        /// recent list again. Close and Print are disabled when no child is active or the active
        /// one is the form that closed.
        /// </summary>
        private void mdiChildForm_Closed(object sender, EventArgs e)
        {
            RefreshEditingMode((Form)sender);

             if(ActiveMdiChild == null || ActiveMdiChild.Equals(sender))
             {
                 Close_BarItem.Enabled = false;
                 Print_BarItem.Enabled = false;
             }
            
            RefreshRecentFiles((Form) sender);
        }


        #endregion

        #region Seriliazers 

        /// <summary>
        /// Sets a single separator just before the first item whose ID starts with "_". Its index
        /// counts only the visible items before that item. Example: A visible, B hidden, C visible,
        /// then _D gives a separator at 2. If no such item exists, the separators are left as they
        /// are.
        /// </summary>
        private void ContextMenuItem_BeforePopup(object sender, CancelEventArgs e)
        {
            var menuItem = sender as ParentBarItem;
            if (menuItem == null)
                return;
            int i = 0;
            int visibleItemsCount = 0;
            while (i < menuItem.Items.Count)
            {
                BarItem barItem = menuItem.Items[i];
                if (barItem.ID.StartsWith("_"))
                {
                    menuItem.SeparatorIndices.Clear();
                    menuItem.SeparatorIndices.Add(visibleItemsCount);
                    break;
                }
                if (barItem.Visible)
                    visibleItemsCount++;
                i++;
            }
        }

        /// <summary>
        /// Stored under "projectlist", the key loadFromSerializer reads back.
        /// </summary>
        private void serializeRecentlyViewedProjectList()
        {
            AppStateSerializer serializer = AppStateSerializer.GetSingleton();
            serializer.SerializeObject("projectlist", m_recentProjects, true);
        }

        /// <summary>
        /// Stored under "filelist", the key loadFromSerializer reads back.
        /// </summary>
        private void serializeRecentlyViewedFileList()
        {
            var serializer = AppStateSerializer.GetSingleton();
            serializer.SerializeObject("filelist", m_recentFiles, true);
        }

        /// <summary>
        /// Loads both recent lists at startup. Each stored path that still exists on disk is
        /// appended in stored order, and any earlier copy is removed first. Example: stored [a, b,
        /// a] becomes [b, a], and missing files are dropped. Entries already in the lists that are
        /// not stored stay.
        /// </summary>
        private void loadFromSerializer()
        {
            var serializer = AppStateSerializer.GetSingleton();
            object obj = serializer.DeserializeObject("projectlist");
            StringCollection projectList = obj as StringCollection;
            recentSolutionListBarItem.ChildCaptions.Clear();
            if (projectList != null)
            {
                for (int n = 0; n < projectList.Count; n++)
                {
                    string solItemPath = projectList[n];
                    int i = m_recentProjects.IndexOf(solItemPath);

                    while (i > -1)
                    {
                        m_recentProjects.Remove(solItemPath);
                        i = m_recentProjects.IndexOf(solItemPath);
                    }
                    if (File.Exists(solItemPath))
                        m_recentProjects.Add(solItemPath);
                }
            }
            if(startPageForm!=null)
            {
                // The start page gets the list as it was deserialized, including missing paths and
                // possibly null, not the filtered m_recentProjects.
                startPageForm.LoadRecentFiles(projectList);
            }
            RefreshRecentProjects();
            obj = serializer.DeserializeObject("filelist");
            projectList = obj as StringCollection;
            recentFileListBarItem.ChildCaptions.Clear();
            if (projectList != null)
            {
                for (int n = 0; n < projectList.Count; n++)
                {
                    string solItemPath = projectList[n];
                    int i = m_recentFiles.IndexOf(solItemPath);

                    while (i > -1)
                    {
                        m_recentFiles.Remove(solItemPath);
                        i = m_recentFiles.IndexOf(solItemPath);
                    }
                    if (File.Exists(solItemPath)) m_recentFiles.Add(solItemPath);
                }
            }
            RefreshRecentFiles();
        }

        #endregion
        #region  "Docked controls manipulation"

        /// <summary>
        /// Hot tracking is turned off again after every dock state change.
        /// </summary>
        private void dockingManager1_DockStateChanged(object sender, DockStateChangeEventArgs arg)
        {
            SetHotTrackFalse();
        }

        /// <summary>
        /// The same is done once a saved dock layout finishes loading.
        /// </summary>
        private void dockingManager1_NewDockStateEndLoad(object sender, EventArgs e)
        {
            SetHotTrackFalse();
        }

        /// <summary>
        /// Turns off hot tracking on the tab control of every docked control that sits in a tabbed
        /// group. Controls without a DockHost parent, or not under a tab controller, are skipped.
        /// </summary>
        private void SetHotTrackFalse()
        {
            foreach (Control control in DP_DockingManager.ControlsArray)
            {
                var dockHost = control.Parent as DockHost;
                if (dockHost == null) continue;
                var dockHostController = dockHost.InternalController as DockHostController;
                if (dockHostController == null || !(dockHostController.ParentController is DockTabController))
                    continue;
                DockTabControl dockTabControl =
                    ((DockTabController) dockHostController.ParentController).TabControl;
                dockTabControl.HotTrack = false;

            }
        }
        #endregion

        /// <summary>
        /// Besides activating the control, this clears its hidden-on-load flag so it also shows on
        /// the next start, and makes it visible if it is hidden.
        /// </summary>
        public void ActivateDockControl(Control control)
        {
            DP_DockingManager.ActivateControl(control);
            DP_DockingManager.SetHiddenOnLoad(control, false);
            if (!DP_DockingManager.GetDockVisibility(control))
                DP_DockingManager.SetDockVisibility(control, true);
        }


        /// <summary>
        /// Refreshes the 'Save' button state by searching for code editors.
        /// </summary>
        private bool RefreshEditingMode(Form currentTab = null)
        {
            // Save is enabled when any code editor other than currentTab is open. Example: closing
            // the only editor passes it as currentTab, so Save turns off.
            var isSaveEnabled = (MdiChildren.Any(form => form is CodeEditorBase && (currentTab == null || !form.Equals(currentTab))));

            Save_BarItem.Enabled = isSaveEnabled;

            // IsEditing also stays true while a solution is open, even with no editor.
            IsEditing = SolutionFile.Instance != null || isSaveEnabled;
            return IsEditing;
        }

        /// <summary>
        /// Only a command-line run marked EndSuccessful ends the process here.
        /// </summary>
        private void DPIde_MainForm_EndSuccessful(object sender, EventArgs e)
        {
            if(m_commandLineParams!=null && m_commandLineParams.EndSuccessful)
                MainPresenter.KillCurrentProcess();
        }

        private void executionPresenter_ShowError(object sender, ShowErrorEventArgs e)
        {

            // In that same command-line mode the window is brought back to Normal so the error is
            // seen.
            if (m_commandLineParams != null && m_commandLineParams.EndSuccessful)
                WindowState = FormWindowState.Normal;
        }

        #region  "Backgound processing thread handling"


        /// <summary>
        /// Invoke waits until the UI thread has updated the progress form.
        /// </summary>
        private void DPIde_MainForm_DownloadProgressChanged(object sender, DownloadProgressEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => DPIde_MainForm_DownloadProgressChanged(sender, e)));
            }
            else
                DownloadProgressForm.OnUpdateProgress(sender, e, this);
        }

        private void DPIde_MainForm_ProcessingFinished(object sender, EventArgs e)
        {
            // The run is over (its thread only ends): a new one may start.
            m_processingThread = null;
            // In a command-line run, CloseAfterProcessing ends the process and EndSuccessful
            // restores the window. The restore is marshalled to the UI thread and skipped once the
            // form is disposed.
            MethodInvoker method;
            if (m_commandLineParams != null)
            {
                if (m_commandLineParams.CloseAfterProcessing)
                {
                    MainPresenter.KillCurrentProcess();
                }
                if (m_commandLineParams.EndSuccessful && !IsDisposed)
                {
                    if (InvokeRequired)
                    {
                        method = () => { WindowState = FormWindowState.Normal; };
                        Invoke(method);
                    }
                    else
                        WindowState = FormWindowState.Normal;
                }
            }

            // When deployable, the solution's projects are replaced by one fresh project with
            // display on and no script files, and then Run starts again. Otherwise test mode is
            // reset, the command-line parameters are cleared and the window is activated on the UI
            // thread.
            if (IsDeployable)
            {
                var file = SolutionFile.Instance;
                if (file != null)
                {
                    file.Projects.Clear(); // remove existing test project
                    // create project and add it to solution
                    var projectFile = new ProjectFile(file) {PPSSettings = {Display = true}};

                    projectFile.ScriptFiles.Clear();

                    file.Projects.Add(projectFile);
                }

                Run();
            }
            else
            {
                CrashAndStop.AutoClose = 'N';
                Engine.TestMode = false;
                m_commandLineParams = null;
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(Activate));
                    return;
                }
                Activate();
            }
        }

        /// <summary>
        /// Stop is enabled first, and Run/Debug and Start are set from its negation. The
        /// lines-written counter is reset to 0 and shown.
        /// </summary>
        private void DPIde_MainForm_BeforeRun(object sender, EventArgs e)
        {
            biStopRunning.Enabled = true;
            RunDebug_BarItem.Enabled = StartExec_BarItem.Enabled = !biStopRunning.Enabled;
            lblLinesWrittenValue.Text = "0";
            lblLinesWritten.Visible = lblLinesWrittenValue.Visible = true;
        }

        private void DPIde_MainForm_HelpRequest(object sender, EventArgs e)
        {
            new HelpCommandLineForm().ShowDialog();
        }

        private void DPIde_MainForm_ProgressBarValueChanging(object sender, ProgressBarValueChangingEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => DPIde_MainForm_ProgressBarValueChanging(sender, e)));
                return;
            }
            // In a command-line run no owner form is passed to the progress form.
            ProgressBarForm.OnUpdateProgress(sender, e, m_commandLineParams != null ? null : this);

            // The status bar counter follows the count carried by each progress event.
            lblLinesWrittenValue.Text = e.LinesWrittenCount.ToString();
        }

        #endregion

        private void DPIde_MainForm_ExecutionCompleted(object sender, CustomEventArgs<ProjectFile> e)
        {
            // Completion events that arrive while the form is disposing are ignored.
            if (!Disposing)
            OnExecutionCompleted(e.FirstArg);
        }

        /// <summary>
        /// Any error raised during execution is shown and then stops the run.
        /// </summary>
        private void DPIde_MainForm_ShowError(object sender, ShowErrorEventArgs e)
        {
            ShowError(e.Exception);
            StopRunning();
        }

        private void DPIde_MainForm_CustomizeOptions(object sender, CustomEventArgs<CustomizeOptionsEventArgs, ProjectFile> e)
        {
            OptionsShow(e.FirstArg, e.SecondArg);
        }

        private void DPIde_MainForm_MessageRaised(object sender, MessageEventArgs e)
        {
            consoleLogView.AddOutputText(e.Message);
        }

        /// <summary>
        /// Saves the debugger arguments, opens or activates the editor for the file and draws the
        /// current line there. Enabled is forced to true around that step and then put back to its
        /// earlier value. Afterwards the watches are refreshed and the run and step buttons are
        /// enabled.
        /// </summary>
        private void DPIde_MainForm_DebugStepOver(object sender, DebuggerEventArgs e)
        {

            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => DPIde_MainForm_DebugStepOver(sender, e)));
                return;
            }
            m_debuggerEventArgs = e;
            bool saveEnabled = Enabled;
            Enabled = true;
            
            CodeEditorBase codeEditor = ActivateChildForm(e.FileName, true);
            if (codeEditor != null)
                codeEditor.DrawDebugLine(e.ScriptLine.LineNumber);
            Enabled = saveEnabled;
             
            watchWindowView.RefreshValues();
            RunDebug_BarItem.Enabled = StartExec_BarItem.Enabled = StepIn_BarItem.Enabled = StepOver_BarItem.Enabled = true;
            
        }

        private void DPIde_MainForm_HighlightLines(object sender, HighlightLinesEventArgs e)
        {
            // Kept in m_highlightArgs for use after the event returns.
            m_highlightArgs = e;
            // The line the script stopped at is highlighted too.
            e.HighlightedLines.Add(Script.ScrLineNum);
        }

        /// <summary>
        /// The output path is the project directory joined with the current output file. When not
        /// deployable, every open editor that shows that path reloads it. With OutputAutoView the
        /// output is opened as a standalone viewer when deployable, and otherwise in an editor tab.
        /// </summary>
        private void DPIde_MainForm_FileProcessed(object sender, FileProcessedEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => DPIde_MainForm_FileProcessed(sender, e)));
                return;
            }

            string outputFileName = FileSystemHelper.PathCombine(e.Project.ProjectDir, e.CurrentOutputFile);
            if (!IsDeployable)
            {
                // Searches Application.OpenForms, so editors that are not MDI children are
                // reloaded too.
                var list = (from Form form in Application.OpenForms where form is CodeEditorBase select (CodeEditorBase)form).ToList();

                list.ForEach(ceb =>
                {
                    if (ceb.DPEditControl.FileName == outputFileName)
                        ceb.LoadFile(outputFileName);
                });
            }
            if (e.Project.OutputAutoView)
            {
                // Enabled is forced to true while the viewer opens and then restored.
                var saveEnabled = Enabled;
                Enabled = true;
                if(IsDeployable)
                {
                    CodeEditorBase codeEditor = CodeEditorBase.Create(CodeType.Output, outputFileName);
                    if (codeEditor != null)
                    {
                        codeEditor.Tag = MainFormRes.Output_File_Viewer_Caption;
                        codeEditor.ShowAsViewer(this);
                    }
                }
                else 
                    openFileInCodeEditor(outputFileName, CodeType.Output);
                Enabled = saveEnabled;
            }
        }

        /// <summary>
        /// Shows the project options dialog for a run; a null project returns at once. The form is
        /// reused unless it is missing or disposed, and the main window is disabled only when a new
        /// form is created. OK copies the edited project into pfile and the X, Y and Z values back
        /// into the options. Cancel restores the script file name, stops the run and disposes the
        /// dialog.
        /// </summary>
        private void OptionsShow(CustomizeOptionsEventArgs e, ProjectFile pfile)
        {
            if(e.Project == null)return;

            // Off the UI thread the call re-enters itself through Invoke, so the locked block runs
            // on the UI thread.
            if (InvokeRequired)
                Invoke(new MethodInvoker(() => OptionsShow(e, pfile)));
            else
            lock (m_optionsLocker)
            {
                var projectViewModel = new ProjectViewModel()
                {
                    Options = e.Options,
                    OriginalProject = pfile,
                    TempProject = e.Project as ProjectFile,
                    ProcessFilePosition = e.ProcessFilePosition,
                    Note = e.Note,
                    AboutScriptInfo = e.AboutScriptInfo,
                };

                if (m_projectViewForm == null || m_projectViewForm.IsDisposed)
                {
                    if (m_projectViewForm != null) m_projectViewForm.Dispose();
                    m_projectViewForm = new ProjectViewForm(projectViewModel, this);
                    if (IsDeployable) m_projectViewForm.ShowInTaskbar = true;
                    Enabled = false;
                }

                // The handler is attached on every call; each add replaces the earlier one (see
                // ProjectViewForm.ProjectFormClosed), so a reused form runs only this call's.
                m_projectViewForm.ProjectFormClosed +=
                    (sender, args) =>
                    {
                        var dialogResult = ((ProjectViewForm) sender).DialogResult;
                        if (dialogResult == DialogResult.OK)
                        {
                            // The temporary project's edits are written into the original project,
                            // and the explorer is reloaded to show them.
                            m_projectViewForm.ProjectView.UpdateProject(pfile);
                            solutionExplorerView.Reload();

                            // The dialog raised before a project's script is compiled has no options.
                            if (e.Options != null)
                            {
                                // The values picked in the dialog go back into the running
                                // script's options.
                                e.Options.X.Value = e.Project.OptionX.Value;
                                e.Options.Y.Value = e.Project.OptionY.Value;
                                e.Options.Z.Value = e.Project.OptionZ.Value;
                            }

                            pfile.ClearBackupedScriptFileName();
                            e.Project.ClearBackupedScriptFileName();
                        }
                        else if(dialogResult == DialogResult.Cancel )
                        {
                            pfile.RestoreScriptFileName();
                            StopRunning(IsDeployable);
                            ((Form)sender).Dispose();
                        }
                    };

                // The dialog is shown for any position of 0 or more, for position -2, or when the
                // script file does not exist. Example: position -1 with an existing script file
                // shows nothing.
                if (e.ProcessFilePosition > -1)
                {
                    m_projectViewForm.LoadProject(projectViewModel);
                    m_projectViewForm.ShowDialog(this);
                }
                else if (!File.Exists(m_projectViewForm.ProjectView.ScriptFile) || e.ProcessFilePosition == -2)
                {
                    m_projectViewForm.LoadProject(projectViewModel);
                    m_projectViewForm.ShowDialog(this);
                }
            }
        }
    }
}
