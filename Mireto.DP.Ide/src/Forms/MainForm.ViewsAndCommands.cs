/*
 * Wires the main window's dock views (solution explorer, properties, bookmarks, watch) and the
 * solution's events to the MDI code editors and the menu bar items, and carries the theme,
 * language, full-screen, print, purchase and window-layout commands. Bookmark rows live in
 * SolutionFile.Instance.BookmarksDS. The tree, the editors and the navigation commands edit those
 * rows, and the open editors reload their markers from the table through RestoreBookmarks.
 * Handlers that can be raised off the UI thread re-enter themselves through Invoke before touching
 * controls. The shared state is the codeEditorForm field, the full-screen flag with the window
 * state saved before it, and ApplicationSettings.Settings, which is saved after each theme or
 * locale change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using Mireto.DP.Controls;
using Mireto.DP.Controls.Controls;
using Mireto.DP.Controls.EventArguments;
using Mireto.DP.Core.Common.EventArguments;
using Mireto.DP.Ide;
using Mireto.DP.Ide.Forms;
using Mireto.DP.Ide.Protection;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Common;
using Mireto.DP.PSCore.Common.BaseForms;
using Mireto.DP.PSCore.Common.EventArguments;
using Mireto.DP.PSCore.Data;
using Mireto.DP.PSCore.Extenders;
using Mireto.DP.PSCore.Helpers;
using Mireto.DP.PSCore.Interfaces;
using Mireto.DP.PSCore.Services;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using DialogResult = System.Windows.Forms.DialogResult;
using ListViewItem = System.Windows.Forms.ListViewItem;
using VisualStyle = Syncfusion.Windows.Forms.VisualStyle;
using System.Linq;
using System.Drawing.Printing;

namespace Mireto.DP.Ide.Forms
{
    public partial class MainForm : BaseCommonForm, IMainForm
    {
        /// <summary>
        /// Puts the run and debug UI back to idle after a run; it can be called from a worker
        /// thread, in which case it re-enters itself on the UI thread.
        /// </summary>
        private void OnExecutionCompleted(IProjectFile pfile)
        {
            if (InvokeRequired)
            {
                // This check is only reached off the UI thread. In command-line mode with
                // close-after-processing, the progress windows' threads are closed and the form
                // itself is left untouched.
                if (m_commandLineParams != null && m_commandLineParams.CloseAfterProcessing)
                {
                    ProgressBarForm.CloseThread();
                    DownloadProgressForm.CloseThread();
                    return;
                }
                MethodInvoker methodInvoker = () => OnExecutionCompleted(pfile);
                // Invoke blocks until the UI-thread call finishes; inside that call InvokeRequired
                // is false, so the idle-state code below runs.
                Invoke(methodInvoker);
                return;
            }
            m_debuggerEventArgs = null;
            biStopRunning.Enabled = false;
            Enabled = true;
            ProgressBarForm.DisableControls();
            // biStopRunning was just disabled, so Run and Start always end up enabled here.
            RunDebug_BarItem.Enabled = StartExec_BarItem.Enabled = !biStopRunning.Enabled;
            StepIn_BarItem.Enabled = StepOver_BarItem.Enabled = false;
            // The debug marker is cleared only in the editor of the project's first script file;
            // -1 draws no debug line.
            if (pfile != null && pfile.ScriptFiles.Count > 0)
            {
                var childForm = FindChildForm(FileSystemHelper.PathCombine(pfile.ProjectDir, pfile.ScriptFiles[0]));
                if (childForm != null)
                    childForm.DrawDebugLine(-1);
            }
            // If highlight data is pending, the editor of that file is activated (or opened) and
            // its lines are highlighted once the run is over.
            if (m_highlightArgs != null)
            {
                CodeEditorBase childWindow = ActivateChildForm(m_highlightArgs.FileName, true, CodeType.Code);
                if (childWindow != null)
                    childWindow.HighlightLines(m_highlightArgs);
            }
        }

        #region Bookmarks

        private void TreeViewBookmarks_NodeRemoving(object sender, CustomEventArgs<DataRow> e)
        {
            RemoveBookmarksRow((BookmarksData.BookmarksRow)e.FirstArg);
        }

        /// <summary>
        /// Deletes the row and, depth-first, every row whose PARENT_ID points at it, so removing a
        /// folder removes its whole subtree. For example, a row with ID 5 selects its children with
        /// the filter "PARENT_ID = 5". FILE_LOCATION is read before Delete because a deleted row's
        /// fields can no longer be read. If the row had a file and that file is open in an editor,
        /// the editor reloads its markers from the table so the removed bookmark disappears.
        /// </summary>
        private DataRow RemoveBookmarksRow(BookmarksData.BookmarksRow row)
        {
            string fileLocation = row.FILE_LOCATION;
            foreach (DataRow child in row.Table.Select(string.Format("PARENT_ID = {0}", row.ID)))
            {
                RemoveBookmarksRow(child as BookmarksData.BookmarksRow);
            }
            row.Delete();
            if (string.IsNullOrEmpty(fileLocation))
                return row;
            Form childFormPresentInChildWindow = CheckFormPresentInChildWindow(fileLocation);
            // This assigns the form-wide codeEditorForm field, which the double-click handler also
            // sets.
            codeEditorForm = childFormPresentInChildWindow as CodeEditorBase;
            if (codeEditorForm != null && SolutionFile.Instance != null)
                codeEditorForm.RestoreBookmarks(SolutionFile.Instance.BookmarksDS.Bookmarks);
            return row;
        }

        private void TreeViewBookmarks_DoubleClick(object sender, EventArgs e)
        {
            var multiColumnTreeView = bookmarkWindowView.TreeView;
            // Rows whose TYPE column reads "G" don't navigate; only the other rows open a file at
            // a line.
            if (multiColumnTreeView.SelectedNode == null || multiColumnTreeView.SelectedNode[bookmarkWindowView.GetColumnIndexByValue("TYPE")].Text == "G")
                return;
            string fileLocation = multiColumnTreeView.SelectedNode[bookmarkWindowView.GetColumnIndexByValue("FILE_LOCATION")].Text;
            // Convert.ToInt32 throws if the LINE_NUMBER cell doesn't hold an integer.
            int lineNumber = Convert.ToInt32(multiColumnTreeView.SelectedNode[bookmarkWindowView.GetColumnIndexByValue("LINE_NUMBER")].Text);
            Form mdiForm = openFileInCodeEditor(fileLocation);
            codeEditorForm = mdiForm as CodeEditorBase;
            if (codeEditorForm == null)
                return;
            // The markers are restored before the caret moves, so the editor shows the table's
            // bookmarks at the line it jumps to.
            codeEditorForm.RestoreBookmarks(SolutionFile.Instance.BookmarksDS.Bookmarks);
            codeEditorForm.DPEditControl.CurrentLine = lineNumber;
        }

        private void SolutionFile_UpdateBookmarksWindow(object sender, CustomEventArgs<BookmarksData> e)
        {
            // The window is rebound to the whole dataset that the event passes, replacing the
            // previous source.
            bookmarkWindowView.DataSource = e.FirstArg;
        }

        #endregion
        #region SolutionExplorer
        /// <summary>
        /// Can be raised off the UI thread; it re-posts itself through the explorer control's
        /// Invoke and reloads only on that thread.
        /// </summary>
        private void SolutionFile_UpdateSolutionExplorer(object sender,EventArgs e)
        {
            if (solutionExplorerView.InvokeRequired)
            {
                solutionExplorerView.Invoke(new MethodInvoker(() => this.SolutionFile_UpdateSolutionExplorer(sender, e)));
                return;
            }
            solutionExplorerView.Reload();
        }
        #endregion

        #region PropertyWindow
        private void propertiesView_PropertyChanged(object sender, CustomEventArgs<object> e)
        {
            // Any property edit reloads the whole explorer tree so it shows the object's new
            // values.
            solutionExplorerView.Reload();
        }

        #endregion

        #region solutionExplorerView events
        private void solutionExplorerView_ShowProperties(object sender, CustomEventArgs<object, bool> e)
        {
            propertiesView.propertyGrid.SelectedObject = e.FirstArg;
            // The second argument decides whether the properties window is also brought to the
            // front.
            if (e.SecondArg)
                ActivateDockControl(propertiesView);
        }

        private void solutionExplorerView_ShowOrderProjects(object sender, CustomEventArgs<SolutionFile, bool> e)
        {
            using (var projectOrderForm = new ProjectOrderForm(e.FirstArg))
            {
                if (projectOrderForm.ShowDialog() == DialogResult.OK)
                {
                    projectOrderForm.ReorderProjects();
                    // The flag is set only on OK; on cancel it keeps whatever value the sender
                    // passed in.
                    e.SecondArg = true;
                }
            }
        }

        private void solutionExplorerView_AddProjectToSolution(object sender, CustomEventArgs<SolutionFile, ProjectAddingTasks> e)
        {
            AddProjectToSolution(e.SecondArg);
        }

        private void AddProjectToSolution(ProjectAddingTasks task)
        {
            // AddFromExisting and AddCopy share the copy path; any other value does nothing.
            switch (task)
            {
                case ProjectAddingTasks.AddNew:
                    AddNewProject();
                    break;
                case ProjectAddingTasks.AddExisting:
                    AddExistingProject();
                    break;
                case ProjectAddingTasks.AddFromExisting:
                case ProjectAddingTasks.AddCopy:
                    CopyExistingProject();
                    break;
            }
        }

        private void solutionExplorerView_AddUrlRequest(object sender, CustomEventArgs<string> e)
        {
            using (AddUrlDialogForm form = new AddUrlDialogForm())
            {
                DialogResult dialogResult = form.ShowDialog(this);
                if (dialogResult == DialogResult.OK)
                {
                    // On cancel the event's string is left as it was.
                    e.FirstArg = form.GetResult();
                }
            }
        }
        private void solutionExplorerView_ShowOrderFiles(object sender, FileOrderChangeEventArgs e)
        {
            using (var fileOrderForm = new FileOrderForm(e.FileList, e.BaseDirectory))
            {
                fileOrderForm.Text = e.Caption;
                // On cancel neither the file list nor the explorer changes.
                if (fileOrderForm.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                // The reordered list is written back into the event arguments for the sender to
                // use; only an explorer sender is reloaded.
                e.FileList = fileOrderForm.GetResult();
                if (sender is SolutionExplorerView)
                    ((SolutionExplorerView)sender).Reload();
            }
        }

        /// <summary>Run Solution or Run Project of the explorer's menu: runs the selected node's item.</summary>
        void solutionExplorerView_RunItems(object sender, EventArgs e)
        {
            Run(false, solutionExplorerView.CurrentSelectedItem);
        }

        private void solutionExplorerView_ItemRenaming(object sender, ItemRenamingEventArgs e)
        {
            // For a project, only the project file on disk is renamed. A failed rename shows the
            // name without its extension and cancels the edit in the explorer.
            if (e.CodeType == CodeType.Project)
            {
                if (!FileSystemHelper.RenameFile(e.OldName, e.NewName))
                {
                    ShowError(string.Format(Localization.MainFormRes.Rename_is_not_possible_Project_Exists, Path.GetFileNameWithoutExtension(e.NewName)));
                    e.Cancel = true;
                }
            }
            else
            {
                // Other items are renamed on disk only when an editor has that file open and
                // neither the old nor the new name is a link. The editor then reloads from the new
                // path. A file that no editor shows is not renamed by this handler.
                foreach (var childForm in MdiChildren)
                {
                    CodeEditorBase cBase = childForm as CodeEditorBase;
                    if (cBase != null && cBase.DPEditControl.FileName == e.OldName && !e.OldName.IsLink() && !e.NewName.IsLink())
                    {
                        if (FileSystemHelper.RenameFile(e.OldName, e.NewName))
                            cBase.LoadFile(e.NewName);
                        else
                        {
                            ShowError(string.Format(Localization.MainFormRes.Rename_is_not_possible_File_Exists, Path.GetFileName(e.NewName)));
                            e.Cancel = true;
                        }
                    }
                }
            }
        }

        private void solutionExplorerView_DefinePaths(object sender, CustomEventArgs<SolutionFile, bool> e)
        {
            e.SecondArg = DefinePaths();
        }

        private bool DefinePaths()
        {
            // Returns true only when the paths dialog closes with OK; the dialog is disposed
            // either way.
            using (DefinePaths.TfrmDefinePaths pathFrom = new DefinePaths.TfrmDefinePaths())
                return pathFrom.ShowDialog() == DialogResult.OK;
        }
        #endregion

        public void PathsSetup()
        {
            // The explorer is reloaded only when the paths dialog was accepted.
            if (DefinePaths())
            {
                solutionExplorerView.Reload();
            }
        }

        #region Watch window
        private void SolutionFile_UpdateWatchWindow(object sender, CustomEventArgs<WatchData> e)
        {
            // Mono's grid fails to follow its binding to a list that is replaced: it is unbound
            // meanwhile.
            object bindingSource = watchWindowView.dgvWatch.DataSource;
            watchWindowView.dgvWatch.DataSource = null;
            watchWindowView.DataSource = e.FirstArg;
            // The same binding object is put back after the data changes, so the grid re-reads it
            // against the new list.
            watchWindowView.dgvWatch.DataSource = bindingSource;
        }

        private void codeEditor_WatchAdding(object sender, CustomEventArgs<string> e)
        {
            AddWatch(e.FirstArg);
        }

        /// <summary>
        /// Adds the variable to the open solution's watches and shows the watch window; without a
        /// name the user types one into the window.
        /// </summary>
        private void AddWatch(string name)
        {
            // Without an open solution there is nowhere to keep watches, so even the window stays
            // hidden.
            if (SolutionFile.Instance == null)
                return;
            // The name is trimmed before it is stored: "  x " adds the row "x". A name that is
            // only spaces adds no row but still shows the window.
            if (!string.IsNullOrEmpty(name) && name.Trim().Length > 0)
                SolutionFile.Instance.WatchDS.Watch.Rows.Add(name.Trim());
            ActivateDockControl(watchWindowView);
        }
        #endregion

        private void ProjectFile_ScriptFileCreation(object sender, CustomEventArgs<string> e)
        {
            using (var dlgForm = new NewScriptForNewProjectDialogForm())
            {
                // The script name is handed back through the event only on OK; on cancel it stays
                // as passed.
                if (dlgForm.ShowDialog(this) == DialogResult.OK)
                    e.FirstArg = dlgForm.GetResult();
            }
        }

        private void SolutionFile_AddToRecentList(object sender, CustomEventArgs<SolutionFile> e)
        {
            // Deployable builds never add the solution to the recent list.
            if (e.FirstArg != null && !IsDeployable)
                addToRecentProjects(e.FirstArg.FileName);
        }

        private void SolutionFile_InstanceClosed(object sender, EventArgs e)
        {
            // With no solution open, the debug and run items are hidden and every item that acts
            // on a solution is disabled. The editing mode is then reset and the recent list is
            // rebuilt.
            debugParentBarItem.Visible = RunDebug_BarItem.Visible = CloseSln_BarItem.Enabled = Add_ParentBarItem.Enabled = StartExec_BarItem.Visible = biStopRunning.Visible = biSaveProject.Enabled = biSaveSolution.Enabled = NewFile_Script.Enabled = FileNew_Data.Enabled = FileNew_ProjectBarItem.Enabled = false;
            RefreshEditingMode(null);
            RefreshRecentProjects();
        }

        private void SolutionFile_InstanceCreated(object sender, CustomEventArgs<SolutionFile> e)
        {
            // Mirrors the close handler with every flag true, and hides the line counters. The
            // language switch also calls it to put these items back after the menus are
            // relabelled.
            debugParentBarItem.Visible = RunDebug_BarItem.Visible = CloseSln_BarItem.Enabled = Add_ParentBarItem.Enabled = StartExec_BarItem.Visible = biStopRunning.Visible = biSaveProject.Enabled = biSaveSolution.Enabled = FileNew_ProjectBarItem.Enabled = NewFile_Script.Enabled = FileNew_Data.Enabled = true;
            lblLinesWritten.Visible = lblLinesWrittenValue.Visible = false;
            IsEditing = true;
            ActivateDockControl(solutionExplorerView);
        }

        /// <summary>
        /// Clears both theme menus, then checks the item matching the saved theme and, for
        /// Office2007, the saved color scheme. A theme or scheme it doesn't list leaves every item
        /// unchecked.
        /// </summary>
        private void SetThemeButtonChecked()
        {
            foreach (BarItem item in Office2007ParentBarItem.Items)
            {
                item.Checked = false;
            }
            foreach (BarItem item in VisualStylesParentBarItem.Items)
            {
                item.Checked = false;
            }
            switch (ApplicationSettings.Settings.CurrentTheme)
            {
                case "VS2005":
                    foreach (BarItem item in VisualStylesParentBarItem.Items)
                    {
                        if (item.ID == "menuVisualStyles_Default")
                        {
                            item.Checked = true;
                            break;
                        }
                    }
                    break;
                case "Office2003":
                    foreach (BarItem item in VisualStylesParentBarItem.Items)
                    {
                        if (item.ID == "menuVisualStyles_Office2003")
                        {
                            item.Checked = true;
                            break;
                        }
                    }
                    break;
                case  "Office2007":
                    switch(ApplicationSettings.Settings.CurrentColorScheme)
                    {
                        case Office2007Theme.Blue:
                             foreach (BarItem item in Office2007ParentBarItem.Items)
                            {
                                if (item.ID == "menuVisualStyles_Office2007_Blue")
                                {
                                    item.Checked = true;
                                    break;
                                }
                            }    
                            break;
                        case Office2007Theme.Black:
                             foreach (BarItem item in Office2007ParentBarItem.Items)
                            {
                                if (item.ID == "menuVisualStyles_Office2007_Black")
                                {
                                    item.Checked = true;
                                    break;
                                }
                            }
                            break;
                        case Office2007Theme.Silver:
                             foreach (BarItem item in Office2007ParentBarItem.Items)
                            {
                                if (item.ID == "menuVisualStyles_Office2007_Silver")
                                {
                                    item.Checked = true;
                                    break;
                                }
                            }    
                            break;
                    }
                    break;
            }
        }
        

        private void ChangeTheme(BarItem item, VisualStyle type)
        {
            foreach (BarItem item2 in VisualStylesParentBarItem.Items)
            {
                // Only the chosen item stays checked in the visual-styles menu, and the Office2007
                // menu is cleared entirely.
                item2.Checked = item2.ID == item.ID;
            }
            foreach (BarItem item2 in Office2007ParentBarItem.Items)
            {
                item2.Checked = false;
            }
            // Only Default and Office2003 change Theme; any other style keeps the current theme
            // name, which is still saved below.
            switch (type)
            {
                case VisualStyle.Default:
                    Theme = "VS2005";
                    break;
                case VisualStyle.Office2003:
                    Theme = "Office2003";
                    break;
            }
            ApplicationSettings.Settings.CurrentTheme = Theme;
            ApplicationSettings.Settings.Save();
        }

        /// <summary>
        /// Maps the clicked item's ID to a color scheme. A sender that isn't a BarItem, or an ID
        /// not listed, keeps the current ColorScheme, but the theme still becomes Office2007 and is
        /// saved.
        /// </summary>
        private void OnOfficeThemeSelected(object sender, EventArgs e)
        {
            BarItem itemSelected = sender as BarItem;
            Office2007ParentBarItem.Checked = true;
            if (itemSelected != null)
            {
                switch(itemSelected.ID)
                {
                    case "menuVisualStyles_Office2007_Blue":
                        ColorScheme = Office2007Theme.Blue;
                        break;
                    case "menuVisualStyles_Office2007_Black":
                        ColorScheme = Office2007Theme.Black;
                        break;
                    case "menuVisualStyles_Office2007_Silver":
                        ColorScheme = Office2007Theme.Silver;
                        break;
                    
                }
                foreach (BarItem item in Office2007ParentBarItem.Items)
                {
                    item.Checked = item.ID == itemSelected.ID;
                }
            }
            foreach (BarItem item in VisualStylesParentBarItem.Items)
            {
                item.Checked = false;
            }
            ApplicationSettings.Settings.CurrentColorScheme = ColorScheme;
            Theme = "Office2007";
            ApplicationSettings.Settings.CurrentTheme = Theme;
            ApplicationSettings.Settings.Save();

        }

        /// <summary>
        /// Builds one menu item per available language, shown by its culture's display name.
        /// Clicking an item checks only that item, switches the thread culture, relabels the form,
        /// reapplies privileges, restores the open solution's menu state and saves the locale.
        /// </summary>
        private void InitLanguage()
        {
            LanguageService languageService = LanguageService.Instance;
            System.Collections.Generic.IList<Mireto.DP.PSCore.Services.DataObjects.Language> languages = languageService.GetAvailableLanguages();
            foreach (var language in languages)
            {
                var item = new BarItem(language.GetCultureInfo().DisplayName);
                // The handler captures this loop-local copy, so each item switches to its own
                // language.
                var langInner = language;
                item.Click += (sender, e) =>
                {
                    foreach(BarItem i in pbiLanguage.Items)
                    {
                        i.Checked = false;
                    }
                    item.Checked = true;
                    FormLanguageSwitchSingleton.Instance.ChangeCurrentThreadCulture(langInner.GetCultureInfo());
                    FormLanguageSwitchSingleton.Instance.ChangeLanguage(this);
                    // Relabelling can reset item states, so privileges are reapplied and then the
                    // solution handler re-enables its items.
                    InitializeByPrivileges();
                    if (SolutionFile.Instance != null)
                        SolutionFile_InstanceCreated(null, new CustomEventArgs<SolutionFile>(SolutionFile.Instance));
                    ApplicationSettings.Settings.CurrentLocale = langInner.CultureName;
                    ApplicationSettings.Settings.Save();
                };
                pbiLanguage.Items.Add(item);
                // The initial check mark comes from the language the service reports as selected.
                item.Checked = language.IsSelected; 
            }
        }

        private void biCheckForNewVersion_Click(object sender, EventArgs e)
        {
            MainPresenter.ReportingNewVersion(ApplicationSettings.Settings);
        }

        #region Editor, find, bookmarks, tools, look and window commands

        /// <summary>
        /// Window state and bounds saved when entering full screen and restored on leaving it.
        /// </summary>
        private FormWindowState m_windowStateBeforeFullScreen;
        private System.Drawing.Rectangle m_boundsBeforeFullScreen;

        /// <summary>The editor of the active document; null when none is active.</summary>
        private CodeEditorBase ActiveEditor
        {
            get { return ActiveMdiChild as CodeEditorBase; }
        }

        /// <summary>Runs the active editor's own command with that ID; without an editor, nothing.</summary>
        private void RunEditorCommand(string id)
        {
            CodeEditorBase editor = ActiveEditor;
            if (editor != null)
                editor.RunCommand(id);
        }

        /// <summary>The commands whose function no file implements say so.</summary>
        private void NotImplemented_Click(object sender, EventArgs e)
        {
            ShowError(Localization.MainFormRes.This_functionality_is_not_implemented);
        }

        /// <summary>
        /// Keeps the solution's bookmarks of the editor's file in step with the editor's; new ones
        /// go to the folder of the bookmark window's selection.
        /// </summary>
        private void codeEditor_BookmarksChanged(object sender, Mireto.DP.Ide.EventArguments.BookmarksChangedEventArgs e)
        {
            // The sender must be a CodeEditorBase or the cast throws. New bookmarks get the
            // bookmark window's current folder as parent, and the window is rebound only when
            // UpdateBookmarks returns data.
            BookmarksData bookmarks = UpdateBookmarks(bookmarkWindowView.CurrentParentId, ((CodeEditorBase) sender).DPEditControl.FileName, e.Bookmarks);
            if (bookmarks != null)
                bookmarkWindowView.DataSource = bookmarks;
        }

        /// <summary>
        /// Shows the solution's next (or previous) bookmark after the active editor's line, in file
        /// and line order and going round; with <paramref name="inFolder"/> only those of the
        /// bookmark window's current folder.
        /// </summary>
        private void GoToBookmark(bool next, bool inFolder)
        {
            // Without an open solution there are no bookmarks to move between.
            if (SolutionFile.Instance == null)
                return;
            int folder = bookmarkWindowView.CurrentParentId;
            // Only rows of TYPE "I" count. They are ordered by ordinal file path and then by line,
            // so the order matches the ordinal comparison used below.
            var rows = SolutionFile.Instance.BookmarksDS.Bookmarks.Cast<BookmarksData.BookmarksRow>()
                .Where(row => row.TYPE == "I" && (!inFolder || row.PARENT_ID == folder))
                .OrderBy(row => row.FILE_LOCATION, StringComparer.Ordinal).ThenBy(row => row.LINE_NUMBER).ToList();
            if (rows.Count == 0)
                return;
            CodeEditorBase editor = ActiveEditor;
            string file = editor == null ? string.Empty : editor.DPEditControl.FileName;
            int line = editor == null ? 0 : editor.DPEditControl.CurrentLine;
            // Negative means the row lies before the caret's file and line, zero means at it,
            // positive means after it. Example: with bookmarks a:3, a:10 and b:2 and the caret at
            // a:10, next gives b:2 and previous gives a:3. Next from b:2 wraps round to a:3.
            Func<BookmarksData.BookmarksRow, int> compare = row =>
                string.CompareOrdinal(row.FILE_LOCATION, file) != 0 ? string.CompareOrdinal(row.FILE_LOCATION, file) : row.LINE_NUMBER.CompareTo(line);
            BookmarksData.BookmarksRow target = next
                ? rows.FirstOrDefault(row => compare(row) > 0) ?? rows.First()
                : rows.LastOrDefault(row => compare(row) < 0) ?? rows.Last();
            // The target file is opened or activated; the caret moves only if that gives an
            // editor.
            editor = openFileInCodeEditor(target.FILE_LOCATION) as CodeEditorBase;
            if (editor != null)
                editor.DPEditControl.CurrentLine = target.LINE_NUMBER;
        }

        /// <summary>Removes every bookmark of the solution and of the open editors; folders stay.</summary>
        internal void ClearAllBookmarks()
        {
            // The open editors' markers are cleared even when no solution is open.
            foreach (CodeEditorBase editor in MdiChildren.OfType<CodeEditorBase>())
                editor.DPEditControl.BookmarkClear();
            if (SolutionFile.Instance == null)
                return;
            BookmarksData.BookmarksDataTable table = SolutionFile.Instance.BookmarksDS.Bookmarks;
            // The matching rows are copied to a list first, because removing rows while
            // enumerating the table would break the enumeration. Folder rows are kept.
            foreach (BookmarksData.BookmarksRow row in table.Cast<BookmarksData.BookmarksRow>().Where(row => row.TYPE == "I").ToList())
                table.RemoveBookmarksRow(row);
            bookmarkWindowView.RefreshData();
        }

        /// <summary>Switches between the window and the whole screen without a frame.</summary>
        private void ToggleFullScreen()
        {
            // The flag flips first and decides which way to switch.
            m_fullScreen = !m_fullScreen;
            if (m_fullScreen)
            {
                m_windowStateBeforeFullScreen = WindowState;
                // Leaving the maximized state before reading Bounds makes the saved bounds those
                // of a normal window.
                WindowState = FormWindowState.Normal;
                m_boundsBeforeFullScreen = Bounds;
                FormBorderStyle = FormBorderStyle.None;
                // Covers the whole of the screen that contains the form, not the screen's working
                // area.
                Bounds = Screen.FromControl(this).Bounds;
            }
            else
            {
                FormBorderStyle = FormBorderStyle.Sizable;
                // Bounds are restored before WindowState, so a window that was maximized before
                // maximizes again over its old normal bounds.
                Bounds = m_boundsBeforeFullScreen;
                WindowState = m_windowStateBeforeFullScreen;
            }
            FullScreen_BarItem.Checked = m_fullScreen;
        }

        private void PrintDocument()
        {
            CodeEditorBase editor = ActiveEditor;
            // Without an active editor, printing does nothing.
            if (editor != null)
                editor.DPEditControl.Print();
        }

        private void biPreferences_Click(object sender, EventArgs e)
        {
            using (var preferencesForm = new PreferencesDialogForm())
                preferencesForm.ShowDialog(this);
        }

        /// <summary>
        /// Asks for the paid key and registers it (the key check refuses a wrong one); the caption
        /// then shows the edition.
        /// </summary>
        private void biPurchase_Click(object sender, EventArgs e)
        {
            using (var purchaseForm = new PurchaseForm())
            {
                // When the product is already purchased the form only says so.
                if (purchaseForm.ShowDialog(this) != DialogResult.OK || DpPrivileges.Instance.IsNotFree)
                    return;
                string key = purchaseForm.GetResult().Key;
                // An empty key registers nothing, but the privileges are still reapplied below.
                if (!string.IsNullOrEmpty(key))
                    DpPrivileges.Instance.BUSRegister(key);
            }
            // Reapplying the privileges updates the menus and the caption to the current edition.
            InitializeByPrivileges();
        }

        private void About_BarItem_Click(object sender, EventArgs e)
        {
            using (var aboutForm = new AboutForm())
                aboutForm.ShowDialog(this);
        }

        /// <summary>
        /// Lays the documents out as asked; they leave their maximized tabs (a document opened
        /// later is maximized again).
        /// </summary>
        private void ArrangeDocuments(MdiLayout layout)
        {
            // The children are set to Normal first so that LayoutMdi can arrange them.
            foreach (Form form in MdiChildren)
                form.WindowState = FormWindowState.Normal;
            LayoutMdi(layout);
        }

        /// <summary>
        /// The tabbed documents form one group and no new group is made: without an open file the
        /// command's own error says so, otherwise the not-implemented message.
        /// </summary>
        private void NewTabGroup(string noFileError)
        {
            ShowError(MdiChildren.OfType<CodeEditorBase>().Any() ? Localization.MainFormRes.This_functionality_is_not_implemented : noFileError);
        }

        /// <summary>Closes every document but <paramref name="except"/>; one whose close is cancelled stays.</summary>
        private void CloseDocuments(Form except)
        {
            // MdiChildren returns an array, so closing forms inside the loop doesn't change what
            // is iterated.
            foreach (Form form in MdiChildren)
            {
                if (form != except)
                    form.Close();
            }
        }

        #endregion
    }
}
