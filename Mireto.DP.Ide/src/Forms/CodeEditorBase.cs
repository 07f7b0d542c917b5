/*
 * Hosts one text file in a code editor window and keeps the editor, the bar-item commands and the
 * open solution's breakpoint and bookmark tables in step. Create checks the file size, the private
 * constructor loads the file and configuration, and then the solution's breakpoints and bookmarks
 * for that path are re-applied. Menu items, RunCommand and keyboard shortcuts all end in
 * OnBarItemClick or in Save/SaveAs. Each of these compares the editor text with the snapshot
 * m_loadedText, which is taken on load and on save, to drive the "*" caption and the save prompt
 * on close. While debugging, the yellow current line, the red breakpoint lines and the
 * red-bordered highlight lines are painted with three background formats created once in the
 * constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using Mireto.DP.Controls;
using Mireto.DP.Core.Common.EventArguments;
using Mireto.DP.Core.Infrastructure.ScryptUnits;
using Mireto.DP.Ide.EditControlAddings;
using Mireto.DP.Ide.Forms;
using Mireto.DP.Ide.Localization;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Common.BaseForms;
using Mireto.DP.PSCore.Common.EventArguments;
using Mireto.DP.PSCore.Data;
using Mireto.DP.PSCore.Helpers;
using Mireto.DP.PSCore.Interfaces;
using Mireto.DP.PSCore.Localization;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Edit;
using Syncfusion.Windows.Forms.Edit.Dialogs;
using Syncfusion.Windows.Forms.Edit.Enums;
using Syncfusion.Windows.Forms.Edit.Implementation.Config;
using Syncfusion.Windows.Forms.Edit.Implementation.Enums;
using Syncfusion.Windows.Forms.Edit.Implementation.Parser;
using Syncfusion.Windows.Forms.Edit.Interfaces;
using Syncfusion.Windows.Forms.Edit.Utils;
using Syncfusion.Windows.Forms.Localization;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using BookmarksChangedEventArgs = Mireto.DP.Ide.EventArguments.BookmarksChangedEventArgs;

namespace Mireto.DP.Ide.Forms
{
    public partial class CodeEditorBase : BaseMDIChildForm, ICodeEditor
    {
        /// <summary>
        /// Breakpoint line background, applied together with the red circle painted by
        /// CustomBookmarkPainter.
        /// </summary>
        private readonly IBackgroundFormat formatRed;
        /// <summary>
        /// Background of the line the debugger currently stands on; see DrawDebugLine and
        /// ToggleBreakpoint.
        /// </summary>
        private readonly IBackgroundFormat formatYellow;
        /// <summary>
        /// Border-only format used by HighlightLines. ClearHighlight finds its lines by comparing
        /// their last format's border colour with this format's ForeColor.
        /// </summary>
        private readonly IBackgroundFormat formatRedBorder;
        /// <summary>
        /// Line last painted by DrawDebugLine; -1 means no debug line is shown.
        /// </summary>
        private int m_oldDebugLine = -1;

        /// <summary>
        /// True whenever the text differs from the snapshot taken by RawLoadFile or SaveAs, so
        /// undoing back to the saved text clears it.
        /// </summary>
        private bool IsModified
        {
            get { return m_loadedText != DPEditControl.Text; }
        }

        /// <summary>
        /// Whether the current file passed Scrypt.Scryptified; it decides whether RawLoadFile
        /// forces UTF-8.
        /// </summary>
        private bool Scriptified
        {
            get
            {
                return scriptified;
            }

            set
            {
                // The setter also sets ConvertOnLoad to the opposite value, so the flag must be
                // set before a load for the editor to treat that file accordingly.
                scriptified = value;
                DPEditControl.ConvertOnLoad = !value;
            }
        }

        readonly CodeType m_fileType;
        public CodeType FileType
        {
            get
            {
                return m_fileType;
            }
        }

        /// <summary>
        /// Breakpoints, watches, highlighting and the intellisense popup all require a script file
        /// that has a real path and an open solution.
        /// </summary>
        public bool IsDebuggerable
        {
            get
            {
                return FileType == CodeType.Code
                    && !IsNew
                    && SolutionFile.Instance != null;
            }
        }

        /// <summary>
        /// A file counts as new while the editor's FileName and DisplayedFileName differ. SaveAs
        /// uses this to force the save dialog.
        /// </summary>
        public bool IsNew
        {
            get { return !DPEditControl.FileName.Equals(DPEditControl.DisplayedFileName); }
        }

        /// <summary>
        /// Scans every project of the open solution and collects those whose file list, joined with
        /// ProjectDir, equals the editor's FileName by exact string comparison. Returns an empty
        /// list when no solution is open.
        /// </summary>
        public List<ProjectFile> OwnerProjects
        {
            get
            {
                var ret = new List<ProjectFile>();
                if (SolutionFile.Instance != null)
                {
                    foreach (var projectFile in SolutionFile.Instance.Projects)
                    {
                        var pf = projectFile;
                        projectFile.GetAllFilesList().ForEach(filename =>
                        {
                            if (FileSystemHelper.PathCombine(pf.ProjectDir, filename) == DPEditControl.FileName)
                            {
                                ret.Add(pf);
                            }
                        });
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Raised after bookmark commands so listeners can update the solution's bookmark table;
        /// the args carry the full Bookmarks list, an optional affected bookmark and a
        /// DataRowState.
        /// </summary>
        public event EventHandler<BookmarksChangedEventArgs> BookmarksChanged;

        /// <summary>
        /// Raised from the context menu's watch item with the selected text as payload.
        /// </summary>
        public event EventHandler<CustomEventArgs<string>> WatchAdding;

        /// <summary>
        /// Filter for the save dialog, chosen by CodeType in the constructor.
        /// </summary>
        private readonly string m_filterString;

        /// <summary>
        /// Text snapshot behind IsModified.
        /// </summary>
        private string m_loadedText;
        private readonly string m_configXmlName;
        /// <summary>
        /// The intellisense section of the config file, read on first use by
        /// DPEditControl_ContextChoiceOpen and kept afterwards.
        /// </summary>
        private XDocument m_intellisenseXDoc;
        private bool scriptified;


        #region Constructors

        /// <summary>
        /// Runs the designer setup, then registers the three background formats. The field
        /// initialisers of the typed constructor run after this, so the formats already exist when
        /// breakpoints are restored.
        /// </summary>
        private CodeEditorBase()
        {
            InitializeComponent();

            formatRed = DPEditControl.RegisterBackColorFormat(Color.Red, Color.Transparent);
            formatYellow = DPEditControl.RegisterBackColorFormat(Color.Yellow, Color.Transparent);
            formatRedBorder = DPEditControl.RegisterBackColorFormat(Color.Empty, Color.Red);

            DPEditControl.TextChanged += DPEditControl_TextChanged;
        }

        /// <summary>
        /// Private so that instances come only from Create, which checks the size first. The file
        /// type must be stored before RawLoadFile, because ApplyConfiguration and IsDebuggerable
        /// read it.
        /// </summary>
        private CodeEditorBase(CodeType type, string fileName)
            : this()
        {
            m_fileType = type;

            // The config file is EditorConfig.xml next to the executable; in non-deployable builds
            // PathCombineLocalizable is used to build that path instead.
            m_configXmlName = ApplicationSettings.IsDeployable
                ? FileSystemHelper.GetFileName(FileSystemHelper.PathCombine(Application.StartupPath, "EditorConfig.xml"))
                : FileSystemHelper.GetFileName(FileSystemHelper.PathCombineLocalizable(Application.StartupPath, "EditorConfig.xml"));
            DPEditControl.LoadConfig(m_configXmlName, Application.StartupPath);

            switch(type)
            {
                case CodeType.Design:
                    m_filterString = FileTypes.SupportFile;
                    break;
                case CodeType.GlobalData:
                    m_filterString = FileTypes.Data;
                    break;
                case CodeType.Data:
                    m_filterString = FileTypes.Data;
                    // Data files get no outlining collapse markers.
                    DPEditControl.ShowOutliningCollapsers = false;
                    break;
                case CodeType.Code:
                    m_filterString = FileTypes.Script;
                    // Init scriptified state
                    Scriptified = Scrypt.Scryptified(fileName);
                    break;
                default:
                    m_filterString = FileTypes.Data;
                    // Any other type never converts on load.
                    DPEditControl.ConvertOnLoad = false;
                    break;
            }

            // Loads without the size check, which Create has already done.
            RawLoadFile(fileName);
            // Replaces the designer's 7.07-point fonts on every bar item with one shared
            // 8.25-point sans-serif font.
            var defaultFont = new Font(FontFamily.GenericSansSerif, 8.25f);
            for(int i = 0; i < childMenuBar.Items.Count; ++i)
            {
                childMenuBar.Items[i].CustomTextFont = defaultFont;
            }

            // Restore breakpoints and bookmarks for current file if Solution is opened
            if (SolutionFile.Instance != null)
            {
                // Runs after the load because both restores match rows against the editor's
                // FileName.
                RestoreBreakpoints(SolutionFile.Instance.BreakpointsDS.Breakpoints);

                RestoreBookmarks(SolutionFile.Instance.BookmarksDS.Bookmarks);
            }

            // The breakpoint menu item is enabled only for script files. ToggleBreakpoint still
            // checks IsDebuggerable itself.
            biToggleBreakpoint.Enabled = type == CodeType.Code;

            // Runs last, after the file, configuration, breakpoints and bookmarks are in place.
            DPEditControl.RestoreSettingsForFile();
        }

        #endregion

        #region Event Handlers
        /// <summary>
        /// Single dispatcher for all designer bar items and for RunCommand. It switches on the
        /// item's ID string, so a case label must match the designer ID exactly. Any exception is
        /// logged and shown in a message box instead of propagating.
        /// </summary>
        void OnBarItemClick(object sender, EventArgs e)
        {
            var b = sender as BarItem;
            if (b == null)
            {
                return;
            }
            try
            {
                switch (b.ID)
                {
                    case "Undo":
                        DPEditControl.Undo();
                        break;
                    case "Redo":
                        DPEditControl.Redo();
                        break;
                    case "Cut":
                        DPEditControl.Cut();
                        break;
                    case "Copy":
                        DPEditControl.Copy();
                        break;
                    case "Paste":
                        DPEditControl.Paste();
                        break;
                    // Two labels per command accept both spellings, for example "SelectAll" from a
                    // RunCommand caller and "Select All" from the designer item.
                    case "SelectAll":
                    case "Select All":
                        DPEditControl.SelectAll();
                        break;
                    case "Quick Find":
                        ShowFindDialog();
                        break;
                    case "Find Again":
                        DPEditControl.FindControl.FindNext();
                        break;
                    case "Quick Replace":
                        DPEditControl.ShowReplaceDialog();
                        break;
                    // With a valid selection the whole selection is commented; otherwise only the
                    // caret line.
                    case "Comment":
                        {
                            var selectionRange = DPEditControl.Selection;
                            if (selectionRange != null && selectionRange.Start.IsValid)
                            {
                                DPEditControl.CommentSelection();
                            }
                            else
                            {
                                DPEditControl.CommentLine();
                            }
                        }
                        break;
                    case "Uncomment":
                        {
                            var selectionRange = DPEditControl.Selection;
                            if (selectionRange != null && selectionRange.Start.IsValid)
                            {
                                DPEditControl.UncommentSelection();
                            }
                            else
                            {
                                DPEditControl.UnCommentLine();
                            }
                        }
                        break;
                    case "Indent":
                        DPEditControl.IndentSelection();
                        break;
                    case "Outdent":
                        DPEditControl.OutdentSelection();
                        break;
                    case "AddBookmark":
                        // The event reports the last entry of Bookmarks as the added one.
                        DPEditControl.BookmarkAdd(DPEditControl.CurrentLine);
                        if (BookmarksChanged != null)
                        {
                            BookmarksChanged(
                                this,
                                new BookmarksChangedEventArgs(
                                    DPEditControl.Bookmarks,
                                    DPEditControl.Bookmarks[DPEditControl.Bookmarks.Count - 1],
                                    DataRowState.Added));
                        }
                        break;
                    case "PrevBookmark":
                    case "PrevBookmarks":
                        DPEditControl.BookmarkPrevious();
                        break;
                    case "NextBookmark":
                        DPEditControl.BookmarkNext();
                        break;
                    // No designer item uses this ID; callers of RunCommand can reach it.
                    case "RemoveBookmark":
                        DPEditControl.BookmarkRemove(DPEditControl.CurrentLine);
                        break;
                    case "ClearBookmark":
                        DPEditControl.BookmarkClear();
                        if (BookmarksChanged != null)
                        {
                            BookmarksChanged(
                                this,
                                new BookmarksChangedEventArgs(DPEditControl.Bookmarks, null, DataRowState.Deleted));
                        }
                        break;
                    case "ClearAllBookmarks":
                        // Clearing across all files is handed to the main window rather than done
                        // locally.
                        MainForm.Instance.ClearAllBookmarks();
                        break;
                    case "ToggleBookmark":
                        DPEditControl.BookmarkToggle();
                        if (BookmarksChanged != null)
                        {
                            BookmarksChanged(
                                this,
                                new BookmarksChangedEventArgs(
                                    DPEditControl.Bookmarks,
                                    null,
                                    DataRowState.Modified));
                        }
                        break;
                    case "Make_Uppercase":
                        {
                            var selectionRange = DPEditControl.Selection;
                            // Without a valid selection nothing changes; otherwise the selected
                            // text is replaced by its upper-case form.
                            if (selectionRange == null || !selectionRange.Start.IsValid)
                            {
                                break;
                            }
                            DPEditControl.SelectedText = DPEditControl.SelectedText.ToUpper();
                        }
                        break;
                    case "Make_Lowercase":
                        {
                            var selectionRange = DPEditControl.Selection;
                            if (selectionRange == null || !selectionRange.Start.IsValid)
                            {
                                break;
                            }
                            DPEditControl.SelectedText = DPEditControl.SelectedText.ToLower();
                        }
                        break;
                    case "EditorSettings":
                        {
                            try
                            {
                                // Reloads the configurator from the XML file before opening the
                                // dialog, so the dialog starts from the saved settings. A failure
                                // is logged and reported with a localised message.
                                if (DPEditControl != null)
                                {
                                    // Update the configurator using the external file...
                                    DPEditControl.Configurator.Open(FileSystemHelper.GetFileName(m_configXmlName));

                                    // Retrieve the configuration interface from the lexems interface...
                                    var configLanguage = ((LexemParser)DPEditControl.Parser).Formats as IConfigLanguage;

                                    // Open the ConfigurationDialog...
                                    var dlg = new ConfigurationDialog(DPEditControl.Configurator,
                                                                      configLanguage);
                                    dlg.ShowDialog();
                                }
                            }
                            catch (Exception ex)
                            {
                                Logger.Write(ex);
                                MessageBox.Show(
                                    string.Format(IdeResources.Language_Configuration_Dialog_Error, "\r\n", ex.Message),
                                    IdeResources.Language_Configuration_Dialog_Error_Caption, MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);
                            }
                        }
                        break;
                    case "Delete":
                        // Deletes the span between selection Start and End.
                        DPEditControl.DeleteText(DPEditControl.Selection.Start, DPEditControl.Selection.End);
                        break;
                    case "Goto":
                        DPEditControl.ShowGoToDialog();
                        break;

                    case "menuDebug_ToggleBreakpoint":
                    {
                        // Acts on the caret line. The margin click in
                        // DPEditControl_IndicatorMarginClick uses the clicked line instead.
                        ToggleBreakpoint(DPEditControl.CurrentLine);
                    }
                        break;
                }

            }
            catch (Exception ex)
            {
                Logger.Write(ex);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Runs the editor's own command with that ID, as its menu item does (the main window's
        /// Edit menu acts on the active editor through it).
        /// </summary>
        public void RunCommand(string id)
        {
            // A throwaway BarItem carries only the ID, so any ID the switch knows works, including
            // aliases with no menu item.
            OnBarItemClick(new BarItem { ID = id }, EventArgs.Empty);
        }

        /// <summary>
        /// Adjusts the edit control's built-in context menu each time it opens; it is hooked up in
        /// DPEditControl_MenuFill. The positions used (submenus 0, 1 and 3, inserts at 4 and 5,
        /// group at 7) are fixed indices into that default menu.
        /// </summary>
        void DPEditControl_MenuPopup(object sender, EventArgs e)
        {
            PopupMenu m = (PopupMenu)sender;
            m.ParentBarItem.Office2007Theme = this.ColorScheme;
            m.ParentBarItem.Style = this.VisualStyle;

            // The watch item is added only when debugging applies and is disabled while no text is
            // selected.
            if (IsDebuggerable)
            {
                m.ParentBarItem.Items.Add(new BarItem(CodeEditorBaseRes.Add_Watch_Menu_Item,
                                                      new EventHandler(AddWatch_Click))
                                              {Enabled = !String.IsNullOrEmpty(DPEditControl.SelectedText),});
            }

            BarItem trimSpacesOnSaveBarItem = new BarItem(CodeEditorBaseRes.Trim_Spaces_On_Save_Menu_Item, new EventHandler(TrimSpacesOnSave_Click))
            {
                Checked = DPEditControl.GetCustomSettings().TrimSpacesOnSave,
            };
            // Inserting at 4 shifts the later default entries down by one; the intellisense item
            // at 5 shifts them again. The fixed indices after this point assume that layout.
            m.ParentBarItem.Items.Insert(4, trimSpacesOnSaveBarItem);
            m.ParentBarItem.BeginGroupAt(trimSpacesOnSaveBarItem);

            if (IsDebuggerable)
            {
                BarItem intellisenseBarItem = new BarItem(CodeEditorBaseRes.Intellisense_Menu_Item, new EventHandler(Intellisense_Click))
                {
                    Checked = DPEditControl.GetCustomSettings().IntellisenseEnabled,
                };
                m.ParentBarItem.Items.Insert(5, intellisenseBarItem);
            }

            // Starts a group at item 7 only when that many items exist, since the count depends on
            // whether the debugger items were added.
            if (7 < m.ParentBarItem.Items.Count)
            {
                m.ParentBarItem.BeginGroupAt(m.ParentBarItem.Items[7]);
            }

            // Each click in submenu 3 raises BookmarksChanged. The handler is removed before it is
            // added so that repeated popups attach it only once.
            foreach (BarItem item in ((ParentBarItem)m.ParentBarItem.Items[3]).Items)
            {
                item.Click -= DPEditControl_MenuCollapse;
                item.Click += DPEditControl_MenuCollapse;
            }

            // add Save, SaveAs and Close command
            {
                // Entries 2, 3 and 4 of submenu 1 are swapped for items that call this form's
                // Close, Save and SaveAs. Each new item keeps the old text, and for Save and
                // SaveAs the shortcut too, and the replaced item is disposed.
                var submenuItems = ((ParentBarItem)m.ParentBarItem.Items[1]).Items;
                for (int i = 0; i < submenuItems.Count; i++)
                {
                    BarItem item = submenuItems[i];
                    switch (i)
                    {
                        case 2:
                            var closebarItem = new BarItem(item.Text, new EventHandler(CloseBarItem_Click));
                            submenuItems[i] = closebarItem;
                            item.Dispose();
                            break;
                        case 3:
                            var savebarItem = new BarItem(item.Text, new EventHandler(SaveBarItem_Click));
                            savebarItem.Shortcut = item.Shortcut;
                            submenuItems[i] = savebarItem;
                            item.Dispose();
                            break;
                        case 4:
                            var saveAsBarItem = new BarItem(item.Text, new EventHandler(SaveAsBarItem_Click));
                            saveAsBarItem.Shortcut = item.Shortcut;
                            submenuItems[i] = saveAsBarItem;
                            item.Dispose();
                            break;
                    }
                }
            }

            //add Find Again 
            {
                var parentItem = (ParentBarItem)m.ParentBarItem.Items[0];
                for (int i = 0; i < parentItem.Items.Count; i++)
                {
                    // Puts the designer's Find Again item right after entry 6. The Contains check
                    // stops a second insert on later popups, and clearing the custom font lets the
                    // menu's own font apply.
                    if (i == 6 && !parentItem.Items.Contains(biFindAgain))
                    {
                        biFindAgain.CustomTextFont = null;
                        parentItem.Items.Insert(i + 1, biFindAgain);
                    }
                }
            }
        }

        /// <summary>
        /// Flips the check mark and stores the new state in the editor's custom settings.
        /// DPEditControl_ContextChoiceBeforeOpen and DPEditControl_ContextChoiceOpen read that
        /// setting.
        /// </summary>
        void Intellisense_Click(object sender, EventArgs e)
        {
            var item = (BarItem) sender;
            item.Checked = !item.Checked;
            DPEditControl.GetCustomSettings().IntellisenseEnabled = item.Checked;
        }

        /// <summary>
        /// Stores the check state that SaveAs reads before writing.
        /// </summary>
        void TrimSpacesOnSave_Click(object sender, EventArgs e)
        {
            var item = (BarItem)sender;
            item.Checked = !item.Checked;
            DPEditControl.GetCustomSettings().TrimSpacesOnSave = item.Checked;
        }

        void SaveAsBarItem_Click(object sender, EventArgs e)
        {
            // Null makes SaveAs always ask for a name.
            SaveAs(null);
        }

        void SaveBarItem_Click(object sender, EventArgs e)
        {
            Save();
        }

        void CloseBarItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        void AddWatch_Click(object sender, EventArgs e)
        {
            if (WatchAdding != null)
            {
                WatchAdding(sender, new CustomEventArgs<string>(DPEditControl.SelectedText));
            }
        }

        /// <summary>
        /// Attached to the items of context submenu 3; reports all bookmarks as modified.
        /// </summary>
        void DPEditControl_MenuCollapse(object sender, EventArgs e)
        {
            if (BookmarksChanged != null)
            {
                BookmarksChanged(
                    this,
                    new BookmarksChangedEventArgs(DPEditControl.Bookmarks, null, DataRowState.Modified));
            }
        }

        private void DPEditControl_MenuFill(object sender, EventArgs e)
        {
            // Attaches the popup handler that rewrites the context menu.
            DPEditControl.ContextMenuManager.ContextMenuProvider.Popup += DPEditControl_MenuPopup;
        }
        #endregion

        #region Base Methods

        /// <summary>
        /// For script files the Scryptified state is refreshed from the new file before loading, so
        /// ConvertOnLoad is already right. Returns false without loading when the size check is
        /// declined.
        /// </summary>
        public bool LoadFile(string filename)
        {
            if(m_fileType == CodeType.Code && filename != FileTypes.ScriptExt)
            {
                Scriptified = Scrypt.Scryptified(filename);
            }
            return CheckOnMaxSize(filename) && RawLoadFile(filename);
        }

        /// <summary>
        /// Load failures are logged and give false rather than throwing. The finally block still
        /// sets the encoding, takes the text snapshot and refreshes the caption, so IsModified
        /// matches whatever text ended up in the editor.
        /// </summary>
        private bool RawLoadFile(string filename)
        {
            bool res;
            try
            {
                res = DPEditControl.LoadFile(filename);
                DPEditControl.ApplyConfiguration(m_fileType);
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
                res = false;
            }
            finally
            {
                if (!Scriptified)
                {
                    // Files not marked Scriptified are always treated as UTF-8.
                    DPEditControl.SetEncoding(Encoding.UTF8);
                }
                m_loadedText = DPEditControl.Text;
                RefreshCaption();
            }
            return res;
        }

        public void Save()
        {
            // Passing FileName still goes through the dialog when IsNew is true.
            SaveAs(DPEditControl.FileName);
        }

        /// <summary>
        /// Saves the text as <paramref name="fileName"/>; null, or a new text, asks for the name
        /// first. Trailing spaces are trimmed when the editor's setting says so, and the editor's
        /// settings for the file are kept. Cancelling the dialog saves nothing.
        /// </summary>
        public void SaveAs(string fileName)
        {
            if (fileName == null || IsNew)
            {
                fileName = FileSystemHelper.SaveFileDialog(m_filterString, DPEditControl.DisplayedFileName);
                if (string.IsNullOrEmpty(fileName))
                    return;
            }
            if (DPEditControl.GetCustomSettings().TrimSpacesOnSave)
            {
                // Multiline mode makes $ match before each line feed, and \r? lets the run of
                // spaces or tabs end just before a carriage return. For example "x = 1 \t\r\n"
                // becomes "x = 1\r\n".
                string trimmed = Regex.Replace(DPEditControl.Text, @"[ \t]+(?=\r?$)", string.Empty, RegexOptions.Multiline);
                // Assigns only when something was trimmed, which avoids a needless text change.
                if (trimmed != DPEditControl.Text)
                    DPEditControl.Text = trimmed;
            }
            DPEditControl.SaveFile(fileName);
            DPEditControl.SaveSettings();
            // Snapshot after saving, so the caption loses its "*" and closing no longer prompts.
            m_loadedText = DPEditControl.Text;
            RefreshCaption();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Replaces every bookmark in the editor with the table's rows for this file path; rows of
        /// other files are ignored.
        /// </summary>
        public void RestoreBookmarks(BookmarksData.BookmarksDataTable table)
        {
            DPEditControl.BookmarkClear();
            var bookmarks = table.Cast<BookmarksData.BookmarksRow>().Where(row => row.FILE_LOCATION == DPEditControl.FileName);
            foreach (var row in bookmarks)
            {
                DPEditControl.BookmarkAdd(row.LINE_NUMBER);
            }
        }

        /// <summary>
        /// Does nothing unless IsDebuggerable. Each matching row gets the red marker and the red
        /// background.
        /// </summary>
        public void RestoreBreakpoints(BreakpointsData.BreakpointsDataTable data)
        {
            if (IsDebuggerable)
            {
                foreach (var row in data.Cast<BreakpointsData.BreakpointsRow>().Where(bm => bm.FILE_LOCATION == DPEditControl.FileName))
                {
                    DPEditControl.SetCustomBookmark(row.LINE_NUMBER, CustomBookmarkPainter);
                    DPEditControl.SetLineBackColor(row.LINE_NUMBER, true, formatRed);
                }
            }
        }

        /// <summary>
        /// Makes the table's rows for this file match the editor's custom bookmarks. First it
        /// deletes rows whose line has no bookmark, then it adds a row for each bookmark with no
        /// row.
        /// </summary>
        void UpdateBreakpoints(BreakpointsData.BreakpointsDataTable data)
        {
            var breakpoints = data.Cast<BreakpointsData.BreakpointsRow>().Where(bp => bp.FILE_LOCATION == DPEditControl.FileName).ToList();
            var count = 0;
            {
                var initialCount = breakpoints.Count;
                for(int i = 0; i < initialCount; i++)
                {
                    // The list shrinks as rows are dropped, so the read index is shifted back by
                    // the number already removed. For example, with three rows where the second is
                    // stale, the third row is read at index 1 once count is 1. The loop bound is
                    // fixed at the starting count.
                    var row = breakpoints[i - count];
                    if (!DPEditControl.CustomBookmarks.Cast<ICustomBookmark>().Any(bp => row.LINE_NUMBER == bp.Line))
                    {
                        ++count;
                        breakpoints.Remove(row);
                        data.RemoveBreakpointsRow(row);
                    }
                }
            }

            foreach (ICustomBookmark bp in DPEditControl.CustomBookmarks)
            {
                bool found = breakpoints.Any(breakpoint => breakpoint.LINE_NUMBER == bp.Line);
                if (!found)
                {
                    var breakpoint = data.NewBreakpointsRow();
                    breakpoint.FILE_LOCATION = DPEditControl.FileName;
                    breakpoint.LINE_NUMBER = bp.Line;
                    data.AddBreakpointsRow(breakpoint);
                    // NAME is filled in after the row is added, so it uses the ID the row holds
                    // once it is in the table.
                    breakpoint.NAME = string.Format(CodeEditorBaseRes.Default_Breakpoint_Name_Template, breakpoint.ID);
                }
            }
        }

        /// <summary>
        /// Moves the yellow debug-line marker. 0 is ignored. -1 removes the old marker without
        /// drawing a new one. Any other value also scrolls the caret to that line.
        /// </summary>
        public void DrawDebugLine(int lineNumber)
        {
            if (!IsDebuggerable || lineNumber == 0)
            {
                return;
            }

            if (m_oldDebugLine > -1)
            {
                var found = SolutionFile.Instance.BreakpointsDS.Breakpoints.Cast<BreakpointsData.BreakpointsRow>()
                    .Any(bp => bp.FILE_LOCATION == DPEditControl.FileName && bp.LINE_NUMBER == m_oldDebugLine);
                if (found)
                {
                    DPEditControl.SetLineBackColor(m_oldDebugLine, true, formatRed);
                    DPEditControl.RemoveCustomBookmark(m_oldDebugLine, CustomBookmarkPainter);
                    DPEditControl.SetCustomBookmark(m_oldDebugLine, CustomBookmarkPainter);
                }
                else
                {
                    DPEditControl.RemoveLineBackColor(m_oldDebugLine);
                    DPEditControl.RemoveCustomBookmark(m_oldDebugLine, CustomBookmarkPainter);
                }   
            }

            if (lineNumber > -1)
            {
                DPEditControl.SetLineBackColor(lineNumber, true, formatYellow);
                DPEditControl.CurrentLine = lineNumber;
            }

            m_oldDebugLine = lineNumber;
        }

        /// <summary>
        /// Painting is suspended while the lines are scanned. A line is cleared only if its last
        /// background format has formatRedBorder's colour as its border, so other formats that were
        /// applied later stay in place.
        /// </summary>
        public void ClearHighlight(HighlightLinesEventArgs args)
        {
            DPEditControl.SuspendPainting();
            for (int i = 0; i < args.HighlightedLines.Count; ++i)
            {
                var lineFormats = DPEditControl.GetLineBackColorFormats(args.HighlightedLines[i]);
                if (lineFormats != null && lineFormats.Length > 0
                    && lineFormats[lineFormats.Length - 1].Format.BorderColor == formatRedBorder.ForeColor)
                {
                    DPEditControl.RemoveLineBackColor(args.HighlightedLines[i]);
                }
            }
            DPEditControl.ResumePainting();
        }

        /// <summary>
        /// Uses the same args object that ClearHighlight later takes. Every line matched here is
        /// appended to HighlightedLines so it can be cleared afterwards.
        /// </summary>
        public void HighlightLines(HighlightLinesEventArgs args)
        {
            if (!IsDebuggerable || args == null)
            {
                return;
            }
            // The lines the caller listed (the line a script stopped at) are marked as well.
            foreach (int line in args.HighlightedLines)
                DPEditControl.SetLineBackColor(line, false, formatRedBorder);
            if (args.Regex == null)
                return;

            // The suffix extends the match over one or more characters that are not CR, LF or
            // parentheses.
            string pattern = args.Regex + "[^(\r\n)]+";

            try
            {
                DPEditControl.SuspendPainting();
                FindResult result;
                result = DPEditControl.FindRegex(1, 0, pattern, true, false);

                while (result.Result.Success)
                {
                    for (int n = result.StartPoint.Line; n <= result.EndPoint.Line; n++)
                    {
                        DPEditControl.SetLineBackColor(n, false, formatRedBorder);
                        args.HighlightedLines.Add(n);
                    }
                    result = DPEditControl.FindRegex(result.EndPoint.Line + 1, 0, pattern, true, false);
                }
            }
            finally
            {
                DPEditControl.ResumePainting();
            }
        }

        /// <summary>
        /// Does nothing unless IsDebuggerable. A line counts as having a breakpoint when a custom
        /// bookmark sits on it.
        /// </summary>
        void ToggleBreakpoint(int lineIndex)
        {
            if (!IsDebuggerable)
            {
                return;
            }
            // (un)set bookmark
            DPEditControl.BeginInit();
            var set = true;
            foreach (ICustomBookmark bm in DPEditControl.CustomBookmarks)
            {
                if (bm.Line == lineIndex)
                {
                    set = false;
                    break;
                }
            }
            if (set)
            {
                DPEditControl.SetCustomBookmark(lineIndex, CustomBookmarkPainter);
                // A new breakpoint on the current debug line stays yellow, and removing one from
                // that line keeps the yellow background.
                DPEditControl.SetLineBackColor(lineIndex, true,
                                               m_oldDebugLine == lineIndex ? formatYellow : formatRed);
            }
            else
            {
                DPEditControl.RemoveCustomBookmark(lineIndex, CustomBookmarkPainter);
                if (m_oldDebugLine != lineIndex)
                {
                    DPEditControl.RemoveLineBackColor(lineIndex);
                }
            }

            DPEditControl.GetLineBackColorFormats(lineIndex);

            // Writes the new state to the solution's breakpoint table before EndInit ends the init
            // block.
            UpdateBreakpoints(SolutionFile.Instance.BreakpointsDS.Breakpoints);
            DPEditControl.EndInit();
        }

        /// <summary>
        /// In viewer mode Tag must hold a format string that takes the file name as {0} and the
        /// last write time as {1}. The caption is left unchanged if the file is missing. Otherwise
        /// the caption is the displayed name, with a "*" while the text is modified.
        /// </summary>
        void RefreshCaption()
        {
            if (IsViewerVindow)
            {
                if (File.Exists(DPEditControl.FileName))
                {
                    var dateTime = File.GetLastWriteTime(DPEditControl.FileName).ToString("yyyy-MM-dd HH:mm");
                    Text = string.Format(Tag.ToString(), Path.GetFileName(DPEditControl.FileName), dateTime);
                }
            }
            else
            {
                Text = Path.GetFileName(DPEditControl.DisplayedFileName);
                if (IsModified)
                {
                    if (!Text.Contains("*"))
                        Text += "*";
                }
                else
                {
                    Text = Text.Replace("*", String.Empty);
                }
            }
        }

        void ShowFindDialog()
        {
            DPEditControl.ShowFindDialog();
        }

        /// <summary>
        /// Makes the editor read-only first. The caption is refreshed after the base call so that
        /// it uses the viewer format.
        /// </summary>
        public override void ShowAsViewer(Form form)
        {
            DPEditControl.ReadOnly = true;
            base.ShowAsViewer(form);
            RefreshCaption();
        }

        #endregion

        /// <summary>
        /// Prompts only when the text differs from the snapshot. Yes saves, No closes without
        /// saving, and Cancel keeps the form open.
        /// </summary>
        private void CodeEditorBase_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!IsModified) return;

            var result = MessageBox.Show(this, Localizer.DEF_MSG_SAVE_MODIFIED,
                            Localizer.DEF_MSG_SAVE_MODIFIED_CAPTION, MessageBoxButtons.YesNoCancel,
                            MessageBoxIcon.Question);
            switch (result)
            {
                case DialogResult.Yes:
                    Save();
                    break;
                case DialogResult.Cancel:
                    e.Cancel = true;
                    break;
            }
        }

        private void DPEditControl_IndicatorMarginClick(object sender, IndicatorClickEventArgs e)
        {
            ToggleBreakpoint(e.LineIndex);
        }

        /// <summary>
        /// Draws a 15×15 red circle at the top-left of the marker area.
        /// </summary>
        private void CustomBookmarkPainter(Object sender, BookmarkPaintEventArgs e)
        {
            e.Graphics.FillEllipse(new SolidBrush(Color.Red), e.ClipRectangle.Left, 
				e.ClipRectangle.Top, 15, 15);
        }

        void DPEditControl_TextChanged(object sender, EventArgs e)
        {
            RefreshCaption();
        }

        /// <summary>
        /// The designer sets KeyPreview, so the form sees these keys before the editor. Ctrl+S
        /// saves, Ctrl+Shift+S always asks for a name, and Escape closes the window only in viewer
        /// mode.
        /// </summary>
        void CodeEditorBase_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
            case Keys.S:
                if (!e.Control)
                {
                    return;
                }
                if (e.Shift)
                {
                    SaveAs(null);
                }
                else
                {
                    Save();
                }
                break;
            case Keys.Escape:
                if (IsViewerVindow)
                {
                    Close();
                    e.Handled = true;
                }
                break;
            }
        }

        void CodeEditorBase_Load(object sender, EventArgs e)
        {
            // The find control is given this form as owner before it is initialised.
            DPEditControl.FindControl.Owner = this;
            DPEditControl.InitializeFindControl();
        }

        /// <summary>
        /// Fills the completion list from the config file. The ContextChoiceandContextPrompt
        /// element whose configName equals the current language is parsed once and cached. When
        /// there is no such element an empty document is cached, so the file is not read again.
        /// </summary>
        void DPEditControl_ContextChoiceOpen(IContextChoiceController controller)
        {
            if (!IsDebuggerable || !DPEditControl.GetCustomSettings().IntellisenseEnabled)
            {
                return;
            }

            if (m_intellisenseXDoc == null)
            {
                using (var xmlReader = new XmlTextReader(m_configXmlName) { XmlResolver = null })
                {
                    while (xmlReader.ReadToFollowing("ContextChoiceandContextPrompt"))
                    {
                        if (xmlReader.GetAttribute("configName") == DPEditControl.Language.Language)
                        {
                            m_intellisenseXDoc = XDocument.Parse(xmlReader.ReadOuterXml());
                            break;
                        }
                    }
                }
                if (m_intellisenseXDoc == null)
                {
                    m_intellisenseXDoc = new XDocument();
                }
            }

            var xmlItems = m_intellisenseXDoc.Descendants("item");
            foreach (XElement item in xmlItems)
            {
                XAttribute name = null, tip = null;

                // Collect the correct attributes...
                foreach (var att in item.Attributes())
                {
                    // Attribute names are compared case-insensitively. Items with no name
                    // attribute are skipped, and the tooltip is optional.
                    switch (att.Name.LocalName.ToLower())
                    {
                        case "name":
                            name = att;
                            break;
                        case "tooltip":
                            tip = att;
                            break;
                    }
                }

                // If we found the correct attributes, add the item...
                if (name != null)
                {
                    if (tip == null)
                    {
                        controller.Items.Add(name.Value);
                    }
                    else
                    {
                        controller.Items.Add(name.Value, tip.Value);
                    }

                }
            }
        }

        /// <summary>
        /// Empties the list on close so the next open does not add the same entries again.
        /// </summary>
        void DPEditControl_ContextChoiceClose(IContextChoiceController controller, DialogResult dialogresult)
        {
            ((CollectionBase)controller.Items).Clear();
        }

        /// <summary>
        /// Cancels the popup when debugging does not apply, when intellisense is off, or when any
        /// lexem on the stack at the caret column is a comment or a quoted string.
        /// </summary>
        void DPEditControl_ContextChoiceBeforeOpen(object sender, CancelEventArgs e)
        {
            // do not show if intellisense disabled
            e.Cancel = !IsDebuggerable ||
                       !DPEditControl.GetCustomSettings().IntellisenseEnabled;
            if (e.Cancel) return;

            // do not show if context is commented or string
            var line = DPEditControl.GetLine(DPEditControl.CurrentLine);
            foreach (IStackData stackDataObject in line.GetStackByColumn(DPEditControl.CurrentColumn))
            {
                if (stackDataObject.Lexem != null)
                {
                    var type = stackDataObject.Lexem.Config.Type;
                    e.Cancel = type == FormatType.Comment || type == FormatType.QuoteString;
                    if (e.Cancel) return;
                }
            }
        }

        /// <summary>
        /// Returns null when the file is too large and the user declines to open it.
        /// </summary>
        public static CodeEditorBase Create(CodeType type, string fileName)
        {
            return CheckOnMaxSize(fileName) ? new CodeEditorBase(type, fileName) : null;
        }

        /// <summary>
        /// A missing file always passes. An existing file passes when its length in bytes is below
        /// 80% of ApplicationSettings.RamSize; for example, with a RamSize of 1000 the limit is
        /// 800. Otherwise the user decides through a Yes/No warning shown over the main window.
        /// </summary>
        private static bool CheckOnMaxSize(string filename)
        {
            FileInfo fileInfo = new FileInfo(filename);
            if (fileInfo.Exists)
            {
                double physMemSize = ApplicationSettings.RamSize*0.8;
                var result = fileInfo.Length < physMemSize;
                if (!result) 
                {
                    DialogResult dialogResult =
                        MessageBox.Show(MainForm.Instance, ControlsResources.TooLargeFile,
                                        IdeResources.Warning,
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    return dialogResult == DialogResult.Yes;
                }
            }
            return true;
        }
    }
}
