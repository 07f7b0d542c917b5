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
        private void OnExecutionCompleted(IProjectFile pfile)
        {
            if (InvokeRequired)
            {
                if (m_commandLineParams != null && m_commandLineParams.CloseAfterProcessing)
                {
                    ProgressBarForm.CloseThread();
                    DownloadProgressForm.CloseThread();
                    return;
                }
                MethodInvoker methodInvoker = () => OnExecutionCompleted(pfile);
                Invoke(methodInvoker);
                return;
            }
            m_debuggerEventArgs = null;
            biStopRunning.Enabled = false;
            Enabled = true;
            ProgressBarForm.DisableControls();
            RunDebug_BarItem.Enabled = StartExec_BarItem.Enabled = !biStopRunning.Enabled;
            if (pfile != null && pfile.ScriptFiles.Count > 0)
            {
                var childForm = FindChildForm(FileSystemHelper.PathCombine(pfile.ProjectDir, pfile.ScriptFiles[0]));
                if (childForm != null)
                    childForm.DrawDebugLine(-1);
            }
            if (m_highlightArgs != null)
            {
                CodeEditorBase childWindow = ActivateChildForm(m_highlightArgs.FileName, true, CodeType.Script);
                if (childWindow != null)
                    childWindow.HighlightLines(m_highlightArgs);
            }
        }

        #region Bookmarks

        private void TreeViewBookmarks_NodeRemoving(object sender, CustomEventArgs<DataRow> e)
        {
            RemoveBookmarksRow((BookmarksData.BookmarksRow)e.FirstArg);
        }

        private DataRow RemoveBookmarksRow(BookmarksData.BookmarksRow row)
        {
            string fileLocation = row.FILE_LOCATION;
            foreach (DataRow child in ((DataRow)row).Table.Select(string.Format("PARENT_ID = {0}", row.ID)))
            {
                RemoveBookmarksRow(child as BookmarksData.BookmarksRow);
            }
            ((DataRow)row).Delete();
            if (string.IsNullOrEmpty(fileLocation))
                return row;
            Form childFormPresentInChildWindow = CheckFormPresentInChildWindow(fileLocation);
            codeEditorForm = childFormPresentInChildWindow as CodeEditorBase;
            if (codeEditorForm != null && SolutionFile.Instance != null)
                codeEditorForm.RestoreBookmarks(SolutionFile.Instance.BookmarksDS.Bookmarks);
            return row;
        }

        private void TreeViewBookmarks_DoubleClick(object sender, EventArgs e)
        {
            var multiColumnTreeView = bookmarkWindowView.TreeView;
            if (multiColumnTreeView.SelectedNode == null || multiColumnTreeView.SelectedNode[bookmarkWindowView.GetColumnIndexByValue("TYPE")].Text == "G")
                return;
            string text = multiColumnTreeView.SelectedNode[bookmarkWindowView.GetColumnIndexByValue("FILE_LOCATION")].Text;
            int num = Convert.ToInt32(multiColumnTreeView.SelectedNode[bookmarkWindowView.GetColumnIndexByValue("LINE_NUMBER")].Text);
            Form mdiForm = openFileInCodeEditor(text);
            codeEditorForm = mdiForm as CodeEditorBase;
            if (codeEditorForm == null)
                return;
            codeEditorForm.RestoreBookmarks(SolutionFile.Instance.BookmarksDS.Bookmarks);
            codeEditorForm.DPEditControl.CurrentLine = num;
        }

        private void SolutionFile_UpdateBookmarksWindow(object sender, CustomEventArgs<BookmarksData> e)
        {
            bookmarkWindowView.DataSource = e.FirstArg;
        }

        #endregion
        #region SolutionExplorer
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
            solutionExplorerView.Reload();
        }

        #endregion

        #region solutionExplorerView events
        private void solutionExplorerView_ShowProperties(object sender, CustomEventArgs<object, bool> e)
        {
            propertiesView.propertyGrid.SelectedObject = e.FirstArg;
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
                    e.FirstArg = form.GetResult();
                }
            }
        }
        private void solutionExplorerView_ShowOrderFiles(object sender, FileOrderChangeEventArgs e)
        {
            using (var fileOrderForm = new FileOrderForm(e.FileList, e.BaseDirectory))
            {
                fileOrderForm.Text = e.Caption;
                if (fileOrderForm.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                e.FileList = fileOrderForm.GetResult();
                if (sender is SolutionExplorerView)
                    ((SolutionExplorerView)sender).Reload();
            }
        }

        void solutionExplorerView_RunItems(object sender, EventArgs e)
        {
            Run(false);
        }

        private void solutionExplorerView_ItemRenaming(object sender, ItemRenamingEventArgs e)
        {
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
            using (DefinePaths.TfrmDefinePaths pathFrom = new DefinePaths.TfrmDefinePaths())
                return pathFrom.ShowDialog() == DialogResult.OK;
        }
        #endregion

        public void PathsSetup()
        {
            if (DefinePaths())
            {
                solutionExplorerView.Reload();
            }
        }

        #region Watch window
        private void SolutionFile_UpdateWatchWindow(object sender, CustomEventArgs<WatchData> e)
        {
            watchWindowView.DataSource = e.FirstArg;
        }
        #endregion

        private void ProjectFile_ScriptFileCreation(object sender, CustomEventArgs<string> e)
        {
            using (var dlgForm = new NewScriptForNewProjectDialogForm())
            {
                if (dlgForm.ShowDialog(this) == DialogResult.OK)
                    e.FirstArg = dlgForm.GetResult();
            }
        }

        private void SolutionFile_AddToRecentList(object sender, CustomEventArgs<SolutionFile> e)
        {
            if (e.FirstArg != null && !IsDeployable)
                addToRecentProjects(e.FirstArg.FileName);
        }

        private void SolutionFile_InstanceClosed(object sender, EventArgs e)
        {
            debugParentBarItem.Visible = RunDebug_BarItem.Visible = CloseSln_BarItem.Enabled = Add_ParentBarItem.Enabled = StartExec_BarItem.Visible = biStopRunning.Visible = biSaveProject.Enabled = biSaveSolution.Enabled = NewFile_Script.Enabled = FileNew_Data.Enabled = FileNew_ProjectBarItem.Enabled = false;
            RefreshEditingMode(null);
            RefreshRecentProjects();
        }

        private void SolutionFile_InstanceCreated(object sender, CustomEventArgs<SolutionFile> e)
        {
            debugParentBarItem.Visible = RunDebug_BarItem.Visible = CloseSln_BarItem.Enabled = Add_ParentBarItem.Enabled = StartExec_BarItem.Visible = biStopRunning.Visible = biSaveProject.Enabled = biSaveSolution.Enabled = FileNew_ProjectBarItem.Enabled = NewFile_Script.Enabled = FileNew_Data.Enabled = true;
            lblLinesWritten.Visible = lblLinesWrittenValue.Visible = false;
            IsEditing = true;
            ActivateDockControl(solutionExplorerView);
        }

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
                item2.Checked = item2.ID == item.ID;
            }
            foreach (BarItem item2 in Office2007ParentBarItem.Items)
            {
                item2.Checked = false;
            }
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

        private void InitLanguage()
        {
            LanguageService languageService = LanguageService.Instance;
            System.Collections.Generic.IList<Mireto.DP.PSCore.Services.DataObjects.Language> languages = languageService.GetAvailableLanguages();
            foreach (var language in languages)
            {
                var item = new BarItem(language.GetCultureInfo().DisplayName);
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
                    InitializeByPrivileges();
                    if (SolutionFile.Instance != null)
                        SolutionFile_InstanceCreated(null, new CustomEventArgs<SolutionFile>(SolutionFile.Instance));
                    ApplicationSettings.Settings.CurrentLocale = langInner.CultureName;
                    ApplicationSettings.Settings.Save();
                };
                pbiLanguage.Items.Add(item);
                item.Checked = language.IsSelected; 
            }
        }

        private void biCheckForNewVersion_Click(object sender, EventArgs e)
        {
            MainPresenter.ReportingNewVersion(ApplicationSettings.Settings);
        }
    }
}
