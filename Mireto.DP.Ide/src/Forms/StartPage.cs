/*
 * Runs the IDE start page: a quick-links tab with recent files and open, create and run links, and
 * a community tab with two feed grids. After the designer layout is built, the constructor shows
 * or hides the tabs from settings. Each RssListSource raises ListInitialized once its list is
 * ready, and the matching handler rewrites the date column, or turns the first row into an error
 * row, before resizing the grid's columns. LoadRecentFiles fills m_recentFiles and passes it to
 * DisplayFiles. DisplayFiles builds link rows whose clicks reach the MDI parent through
 * OpenForEdit and OpenAndRun.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using Mireto.DP.Controls;
using Mireto.DP.Controls.Controls;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Common.BaseForms;
using Mireto.DP.PSCore.Interfaces;
using Mireto.DP.PSCore.Localization;

using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Tools;

using ApplicationSettings = Mireto.DP.PSCore.ApplicationSettings;
using TextBox = Syncfusion.Windows.Forms.Tools.TextBoxExt;

#endregion

namespace Mireto.DP.Ide.Forms
{
    /// <summary>
    /// MDI child start page. The quick-links and community tabs are shown or hidden from
    /// application settings, and the two feed grids are filled by RssListSource components.
    /// </summary>
    public class StartPage : BaseMDIChildForm
    {
        private const string DATE_FORMAT = "yyyy-MM-dd HH:mm:ss";
        /// <summary>
        /// Short timestamp text. It is used for the "now" time on error rows in both grids and for
        /// forum dates that parse.
        /// </summary>
        private const string WIKI_DATE_FORMAT = "MMM d HH:mm";
        /// <summary>
        /// Paths last loaded by LoadRecentFiles. It stays null in the designer because the
        /// constructor returns before it is created, so LoadRecentFiles creates it when it is
        /// missing.
        /// </summary>
        private List<string> m_recentFiles;

        public StartPage()
        {
            // Must come first, because the tab refresh below uses tcaContent and both tab pages,
            // which only exist after this call. The feed sources also read their addresses from
            // ApplicationSettings here.
            InitializeComponent();

            // In the designer no settings are read and no tabs are rearranged.
            if (DesignMode)
                return;

            // Quick links are refreshed before community, so when both are enabled the quick-links
            // tab comes first.
            RefreshQuickLinksTab();
            RefreshCommunityTab();

            // Created after the tab refresh. RecentFiles returns an empty list until
            // LoadRecentFiles runs.
            m_recentFiles = new List<string>();
        }

        /// <summary>
        /// The getter returns the live list, not a copy. Assigning a list does not rebuild the
        /// table; only LoadRecentFiles or a direct DisplayFiles call redraws it.
        /// </summary>
        public List<string> RecentFiles
        {
            get { return m_recentFiles; }
            set { m_recentFiles = value; }
        }

        /// <summary>
        /// Gives the base form the designer container, which is null until InitializeComponent
        /// assigns it.
        /// </summary>
        protected override System.ComponentModel.IContainer Components
        {
            get { return components; }
        }

        private void WikiList_Initialized(object sender, EventArgs e)
        {
            // Error branch: the list source has an ERROR_MESSAGE column and at least one row. The
            // bound columns the grid expects are added first, so the assignments below find them.
            // The first row is then reused to show the error.
            if (rlsWiki.List.Table.Columns.Contains("ERROR_MESSAGE") && rlsWiki.List.Count > 0)
            {
                // Columns.Add(name) adds plain columns for every grid mapping the error table
                // lacks, so the title, content and date cells bound below have somewhere to go.
                foreach (GridBoundColumn gridColum in dbgLatestWikiItems.GridBoundColumns)
                {
                    if (!rlsWiki.List.Table.Columns.Contains(gridColum.MappingName))
                        rlsWiki.List.Table.Columns.Add(gridColum.MappingName);
                }
                // Any rows after the first are left as they came from the source.
                rlsWiki.List[0]["updated"] = DateTime.Now.ToString(WIKI_DATE_FORMAT);
                rlsWiki.List[0]["title"] = IdeResources.Connection_Error;
                rlsWiki.List[0]["content"] = rlsWiki.List[0]["ERROR_MESSAGE"];
            }
            else
            {
                foreach (DataRow row in rlsWiki.List.Table.Rows)
                {
                    // Only the first bound column, the date column, is rewritten.
                    string columName = dbgLatestWikiItems.GridBoundColumns[0].MappingName;
                    string strDate = row[columName].ToString();

                    strDate = strDate.Replace('T', ' ');
                    // Turns the feed timestamp into display text by replacing 'T' with a space and
                    // cutting any zone suffix ('-', '+' or 'Z') that follows the time. For example,
                    // "2020-01-02T03:04:05-06:00" becomes "2020-01-02 03:04:05". Values without a
                    // time part or zone suffix are kept as they are.
                    int timeStart = strDate.IndexOf(' ');
                    int zoneStart = strDate.LastIndexOfAny(new char[] { '-', '+', 'Z' });
                    if (timeStart >= 0 && zoneStart > timeStart)
                        strDate = strDate.Remove(zoneStart);
                    row[columName] = strDate;
                }
            }
            // The grid is refreshed after the row text changes so the rewritten dates or the error
            // row appear. The column widths are then reapplied for the current width.
            dbgLatestWikiItems.Model.Refresh();
            ResetSizeLatestWiki();
        }

        private void DPFmList_Initialized(object sender, EventArgs e)
        {
            // Same error handling as the wiki list. Here the message goes into the title column.
            if (rlsDPFm.List.Table.Columns.Contains("ERROR_MESSAGE") && rlsDPFm.List.Count > 0)
            {
                foreach (GridBoundColumn gridColum in dbgDPFm.GridBoundColumns)
                {
                    if (!rlsDPFm.List.Table.Columns.Contains(gridColum.MappingName))
                        rlsDPFm.List.Table.Columns.Add(gridColum.MappingName);
                }
                rlsDPFm.List[0]["pubDate"] = DateTime.Now.ToString(WIKI_DATE_FORMAT);
                // The forum grid has only date and title columns, so the whole error text goes
                // into the title.
                rlsDPFm.List[0]["title"] = rlsDPFm.List[0]["ERROR_MESSAGE"];
            }
            else if (dbgDPFm.GridBoundColumns.Count > 0)
            {
                foreach (DataRow row in rlsDPFm.List.Table.Rows)
                {
                    string columName = dbgDPFm.GridBoundColumns[0].MappingName;
                    string strDate = row[columName].ToString();
                    // Invariant culture makes parsing independent of the user's regional settings.
                    CultureInfo culture = CultureInfo.InvariantCulture;
                    DateTime date;
                    // AdjustToUniversal converts the parsed time to UTC before formatting. Values
                    // that do not parse are kept as their original text.
                    if (DateTime.TryParse(strDate, culture, DateTimeStyles.AdjustToUniversal, out date))
                        strDate = date.ToString(WIKI_DATE_FORMAT);
                    row[columName] = strDate;
                }
            }
            dbgDPFm.Model.Refresh();
            ResetSizeDPFm();
        }

        private void linkLabelRun_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Run links are built only by DisplayFiles, which stores the full path in LinkData.
            LinkLabel.Link link = e.Link;
            // LinkData holds the full path set in DisplayFiles. Without it there is nothing to
            // open.
            if (link.LinkData == null)
            {
                ShowError(IdeResources.Could_not_load_project);
                return;
            }
            string fileName = link.LinkData.ToString();
            // Opens the file first and runs only if the open went through. There is no File.Exists
            // check here, unlike the Open link.
            OpenAndRun(fileName);
        }

        private void linkLabelEdit_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            LinkLabel.Link link = e.Link;
            if (link.LinkData == null)
            {
                ShowError(IdeResources.Could_not_load_project);
                return;
            }
            string fileName = link.LinkData.ToString();
            // Paths that have vanished since the list was built are ignored without a message.
            if (File.Exists(fileName))
                OpenForEdit(fileName);
        }

        private void llOpenProject_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The dialog's result is ignored here. Whatever was chosen is simply opened.
            MainForm.Instance.openFileDialog(FileTypes.Solution, CodeType.Unknown);
        }

        private void llCreateProject_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            MainForm.Instance.NewSolution();
        }
        
        private void llRunProject_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Runs only if the dialog reports that a solution was opened.
            if (MainForm.Instance.openFileDialog(FileTypes.Solution, CodeType.Unknown))
            {
                // Running goes through the MDI parent rather than MainForm.Instance. If the page
                // has no MainForm as parent, an error is shown instead of running.
                IMainForm mainForm = this.MdiParent as MainForm;
                if (mainForm == null)
                {
                    ShowError(IdeResources.Could_not_run_solution);
                    return;
                }
                mainForm.Run(false);
            }
        }

        private void xtbWikiLatest_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the wiki box's child panel as tall as the task bar's parent.
            xtbbWikiLatestItems.PreferredChildPanelHeight = xtbbWikiLatestItems.Parent.Height;
        }

        private void dbgLatestWikiItems_CellClick(object sender, GridCellClickEventArgs e)
        {
            // Row 0 is the column header, so grid row N maps to list row N - 1. Only left clicks
            // on data cells open the link, and only when the feed has an "id" column.
            if (e.RowIndex > 0 && e.ColIndex > 0 && e.MouseEventArgs.Button == MouseButtons.Left && rlsWiki.List.Table.Columns.Contains("id"))
            {
                // The Atom entry's id is used as the target. OpenWebLink drops ids that are not
                // absolute http or https URIs.
                OpenWebLink(rlsWiki.List[e.RowIndex - 1]["id"]);
            }
        }

        private void dbgLatestWikiItems_CellCursor(object sender, GridCellCursorEventArgs e)
        {
            if (e.RowIndex > 0 && e.ColIndex > 0)
                e.Cursor = Cursors.Hand;
            // Cancel is always set, so this cursor choice is final. Data cells get the hand cursor
            // and the header keeps its own.
            e.Cancel = true;
        }

        /// <summary>
        /// Same as the wiki grid, but uses the "link" column.
        /// </summary>
        private void gdbgDPFm_CellClick(object sender, GridCellClickEventArgs e)
        {
            if (e.RowIndex > 0 && e.ColIndex > 0 && e.MouseEventArgs.Button == MouseButtons.Left && rlsDPFm.List.Table.Columns.Contains("link"))
            {
                // With row headers hidden, grid column 1 is the first bound column, so any data
                // cell in a row opens that row's link.
                OpenWebLink(rlsDPFm.List[e.RowIndex - 1]["link"]);
            }
        }

        /// <summary>
        /// Static, so it uses no form state. Null, relative, or non-web values do nothing and show
        /// no error.
        /// </summary>
        private static void OpenWebLink(object value)
        {
            Uri uri;
            // Only absolute http or https URIs reach Process.Start. Any other feed value, such as
            // a file path or another scheme, is ignored.
            if (value != null
                && Uri.TryCreate(value.ToString(), UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                // The absolute URI string is passed to Process.Start, which opens it through the
                // shell.
                Process.Start(uri.AbsoluteUri);
            }
        }

        private void gdbgDPFm_CellCursor(object sender, GridCellCursorEventArgs e)
        {
            if (e.RowIndex > 0 && e.ColIndex > 0)
                e.Cursor = Cursors.Hand;
            // As in the wiki grid, Cancel makes this cursor choice final.
            e.Cancel = true;
        }

        private void tpaCommunity_SizeChanged(object sender, EventArgs e)
        {
            // Both grids share the community tab, so a resize of the tab refits both sets of
            // column widths.
            ResetSizeLatestWiki();
            ResetSizeDPFm();
        }

        private void tpaCommunity_Paint(object sender, PaintEventArgs e)
        {
            // Column widths are reapplied on every paint as well as on resize.
            ResetSizeLatestWiki();
            ResetSizeDPFm();
        }

        /// <summary>
        /// Example: the collection [A, B, A], with all three files present, yields [B, A]. The
        /// second A removes the first copy before it is added.
        /// </summary>
        public void LoadRecentFiles(System.Collections.Specialized.StringCollection collection)
        {
            // Covers the designer case, where the constructor never created the list.
            if (m_recentFiles == null)
                m_recentFiles = new List<string>(collection.Count);
            m_recentFiles.Clear();
            if (collection != null)
                for (int i = 0; i < collection.Count; i++)
                {
                    string item = collection[i];
                    // Any earlier copy of the same path is removed before adding. Each file then
                    // appears once, at the position of its last occurrence in the collection.
                    m_recentFiles.RemoveAll(delegate (string ti)
                                                {
                                                    return ti == item;
                                                });
                    // Files that no longer exist on disk are left out of the list.
                    if (File.Exists(item))
                        m_recentFiles.Add(item);
                }

            // The recent-files box grows to the rows actually added plus the panel's vertical
            // padding.
            int height =  DisplayFiles(m_recentFiles, this.tlpProjects);
            // This replaces the designer's preferred height of 150, so the box fits the rows
            // shown.
            xttbRecentFiles.PreferredChildPanelHeight = (height + 
                pnlRecent.Padding.Top + pnlRecent.Padding.Bottom);
        }

        /// <summary>
        /// Rebuilds the table with one row per file: name, Run link, Open link. Returns the summed
        /// row height, or 0 for a null list. Both links carry the full path in LinkData.
        /// </summary>
        public int DisplayFiles(IList<String> recentFilesList, TableLayoutPanel tlp)
        {
            if (recentFilesList == null)
                return 0;
            // Rows are filled left to right across three columns: the name at 0, Run at 1 and Open
            // at 2.
            int row = 0, col = 0;
            tlp.Controls.Clear();
            int newControlsHeight = 0;
            foreach (string fileName in recentFilesList)
            {
                FileInfo fileInfo = new FileInfo(fileName);
                // Only the file name is shown. The full path goes into LinkData on both links.
                Label label = new Label { Text = fileInfo.Name, AutoSize = true, Margin = new Padding(0, 3, 0, 3), };
                tlp.Controls.Add(label, col, row);
                col++;
                LinkLabel linkRun = new LinkLabel { Text = IdeResources.Start_Page_Run_Caption, LinkBehavior = LinkBehavior.NeverUnderline };
                // Setting Text creates the single default link that spans the whole caption, so
                // Links[0] exists here.
                linkRun.Links[0].LinkData = fileInfo.FullName;
                linkRun.LinkClicked += linkLabelRun_LinkClicked;
                linkRun.AutoSize = true;
                tlp.Controls.Add(linkRun, col, row);
                col++;
                LinkLabel linkEdit = new LinkLabel { Text = IdeResources.Start_Page_Open_Caption, LinkBehavior = LinkBehavior.NeverUnderline };
                linkEdit.Links[0].LinkData = fileInfo.FullName;
                linkEdit.LinkClicked += linkLabelEdit_LinkClicked;
                linkEdit.AutoSize = true;
                tlp.Controls.Add(linkEdit, col, row);

                // Resets to column 0 for the next file's row.
                col = 0;
                row++;
                // Row height is measured from the label only, including its padding and margins,
                // so links taller than the label are not counted.
                newControlsHeight += label.Height + label.Padding.Top + label.Padding.Bottom + label.Margin.Top + label.Margin.Bottom;
                // Stops once the table's RowCount is reached. Later files are not shown.
                if (row > tlp.RowCount - 1)
                    break;
            }
            return newControlsHeight;
        }

        /// <summary>
        /// Returns false only when the page has no MainForm as MDI parent. The error is shown here,
        /// so callers need not show one.
        /// </summary>
        private bool OpenForEdit(string fileName)
        {
            IMainForm mainForm = this.MdiParent as MainForm;
            if (mainForm == null)
            {
                ShowError(IdeResources.Could_not_load_solution);
                return false;
            }
            mainForm.OpenFile(fileName, CodeType.Unknown);
            return true;
        }

        private void OpenAndRun(string fileName)
        {
            // OpenForEdit already showed its own error when it returned false.
            if (!OpenForEdit(fileName)) return;
            // Looks up the parent again for the run step. The error shown here differs from the
            // one OpenForEdit shows.
            IMainForm mainForm = this.MdiParent as MainForm;
            if (mainForm == null)
                ShowError(IdeResources.Could_not_run_project);
            else
                mainForm.Run(false);
        }

        public void RefreshCommunityTab()
        {
            // The page is removed before it is optionally added again. Repeated calls therefore
            // never duplicate the tab, and a re-added tab goes to the end.
            tcaContent.TabPages.Remove(tpaCommunity);
            if (ApplicationSettings.Settings.LoadCommunityTab)
                tcaContent.TabPages.Add(tpaCommunity);

        }

        /// <summary>
        /// The tab is removed and re-added at the end. If this is called alone while the community
        /// tab is shown, quick links move after community, unlike the order the constructor sets.
        /// </summary>
        public void RefreshQuickLinksTab()
        {
            tcaContent.TabPages.Remove(tpaQuickLinks);
            if (ApplicationSettings.Settings.LoadQuickLinksTab)
                tcaContent.TabPages.Add(tpaQuickLinks);
        }

        /// <summary>
        /// Index 0 is the header column, so widths start at 1. This matches the ColIndex &gt; 0
        /// checks in the click and cursor handlers.
        /// </summary>
        private void ResetSizeDPFm()
        {
            // BeginUpdate/EndUpdate wrap the width changes so the grid repaints once. The finally
            // block runs even if a width assignment throws.
            dbgDPFm.BeginUpdate();
            try
            {
                // The first column gets 20% and the second gets the remainder. For a width of 500
                // that is 100 and 400.
                dbgDPFm.Model.ColWidths[1] = (int)(dbgDPFm.Width * 0.2);
                // The second width is the remainder, so odd widths leave no gap. For a width of
                // 503 the widths are 100 and 403.
                dbgDPFm.Model.ColWidths[2] = (int)(dbgDPFm.Width - dbgDPFm.Model.ColWidths[1]);
            }
            finally
            {
                dbgDPFm.EndUpdate();
                dbgDPFm.Refresh();
            }
        }
        private void ResetSizeLatestWiki()
        {
            dbgLatestWikiItems.BeginUpdate();
            try
            {
                // The columns get 20%, 30% and the remainder. For a width of 1000 that is 200, 300
                // and 500.
                dbgLatestWikiItems.Model.ColWidths[1] = (int)(dbgLatestWikiItems.Width * 0.2);
                dbgLatestWikiItems.Model.ColWidths[2] = (int)(dbgLatestWikiItems.Width * 0.3);
                // The last column takes what is left after truncation. For a width of 1001 the
                // widths are 200, 300 and 501.
                dbgLatestWikiItems.Model.ColWidths[3] = (int)(dbgLatestWikiItems.Width - dbgLatestWikiItems.Model.ColWidths[1] - dbgLatestWikiItems.Model.ColWidths[2]);
            }
            finally
            {
                dbgLatestWikiItems.EndUpdate();
                dbgLatestWikiItems.Refresh();
            }
        }

    #region Component designer

        /// <summary>
        /// Disposes the designer container, including both RssListSource components created with
        /// it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. rlsWiki reads Atom entry elements from WikiFeedAddress and rlsDPFm
        /// reads item elements from ForumFeedAddress. The order in each GridBoundColumns range
        /// decides which column is index 0, the date column the handlers rewrite: gbcDate for the
        /// wiki grid and gbcUpdated for the forum grid.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StartPage));
            Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle9 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
            Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle10 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
            Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle11 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
            Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle12 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
            Syncfusion.Windows.Forms.Grid.GridStyleInfo gridStyleInfo2 = new Syncfusion.Windows.Forms.Grid.GridStyleInfo();
            Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle1 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
            Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle2 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
            Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle3 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
            Syncfusion.Windows.Forms.Grid.GridBaseStyle gridBaseStyle4 = new Syncfusion.Windows.Forms.Grid.GridBaseStyle();
            Syncfusion.Windows.Forms.Grid.GridStyleInfo gridStyleInfo1 = new Syncfusion.Windows.Forms.Grid.GridStyleInfo();
            this.xtbRecentSolutions = new Syncfusion.Windows.Forms.Tools.XPTaskBar();
            this.xttbRecentFiles = new Syncfusion.Windows.Forms.Tools.XPTaskBarBox();
            this.pnlRecent = new System.Windows.Forms.Panel();
            this.tlpProjects = new System.Windows.Forms.TableLayoutPanel();
            this.xtbbOpenRunCreate = new Syncfusion.Windows.Forms.Tools.XPTaskBarBox();
            this.pnlOpenCreate = new System.Windows.Forms.Panel();
            this.llRunProject = new System.Windows.Forms.LinkLabel();
            this.lblRun = new System.Windows.Forms.Label();
            this.llCreateProject = new System.Windows.Forms.LinkLabel();
            this.llOpenProject = new System.Windows.Forms.LinkLabel();
            this.lblOpen = new System.Windows.Forms.Label();
            this.lblCreate = new System.Windows.Forms.Label();
            this.xtbWikiLatest = new Syncfusion.Windows.Forms.Tools.XPTaskBar();
            this.xtbbWikiLatestItems = new Syncfusion.Windows.Forms.Tools.XPTaskBarBox();
            this.tcaContent = new Syncfusion.Windows.Forms.Tools.TabControlAdv();
            this.tpaQuickLinks = new Syncfusion.Windows.Forms.Tools.TabPageAdv();
            this.tpaCommunity = new Syncfusion.Windows.Forms.Tools.TabPageAdv();
            this.tlpContent = new System.Windows.Forms.TableLayoutPanel();
            this.pnllatestWikiItems = new System.Windows.Forms.Panel();
            this.dbgLatestWikiItems = new Syncfusion.Windows.Forms.Grid.GridDataBoundGrid();
            this.rlsWiki = new Mireto.DP.Controls.RssListSource(this.components);
            this.gbcDate = new Syncfusion.Windows.Forms.Grid.GridBoundColumn();
            this.gbcTitle = new Syncfusion.Windows.Forms.Grid.GridBoundColumn();
            this.gbcContent = new Syncfusion.Windows.Forms.Grid.GridBoundColumn();
            this.pnlDPFm = new System.Windows.Forms.Panel();
            this.dbgDPFm = new Syncfusion.Windows.Forms.Grid.GridDataBoundGrid();
            this.rlsDPFm = new Mireto.DP.Controls.RssListSource(this.components);
            this.gbcUpdated = new Syncfusion.Windows.Forms.Grid.GridBoundColumn();
            this.gbcSubject = new Syncfusion.Windows.Forms.Grid.GridBoundColumn();
            this.xtbDPFm = new Syncfusion.Windows.Forms.Tools.XPTaskBar();
            this.xtbbDPFm = new Syncfusion.Windows.Forms.Tools.XPTaskBarBox();
            this.logoControl = new Mireto.DP.Controls.Controls.LogoControl();
            ((System.ComponentModel.ISupportInitialize)(this.xtbRecentSolutions)).BeginInit();
            this.xtbRecentSolutions.SuspendLayout();
            this.xttbRecentFiles.SuspendLayout();
            this.pnlRecent.SuspendLayout();
            this.xtbbOpenRunCreate.SuspendLayout();
            this.pnlOpenCreate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtbWikiLatest)).BeginInit();
            this.xtbWikiLatest.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tcaContent)).BeginInit();
            this.tcaContent.SuspendLayout();
            this.tpaQuickLinks.SuspendLayout();
            this.tpaCommunity.SuspendLayout();
            this.tlpContent.SuspendLayout();
            this.pnllatestWikiItems.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dbgLatestWikiItems)).BeginInit();
            this.pnlDPFm.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dbgDPFm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtbDPFm)).BeginInit();
            this.xtbDPFm.SuspendLayout();
            this.SuspendLayout();
            // 
            // xtbRecentSolutions
            // 
            this.xtbRecentSolutions.BackColor = System.Drawing.Color.White;
            this.xtbRecentSolutions.Controls.Add(this.xttbRecentFiles);
            this.xtbRecentSolutions.Controls.Add(this.xtbbOpenRunCreate);
            resources.ApplyResources(this.xtbRecentSolutions, "xtbRecentSolutions");
            this.xtbRecentSolutions.MinimumSize = new System.Drawing.Size(0, 0);
            this.xtbRecentSolutions.Name = "xtbRecentSolutions";
            this.xtbRecentSolutions.ThemesEnabled = true;
            this.xtbRecentSolutions.VerticalPadding = 1;
            // 
            // xttbRecentFiles
            // 
            this.xttbRecentFiles.Controls.Add(this.pnlRecent);
            this.xttbRecentFiles.HeaderBackColor = System.Drawing.Color.White;
            this.xttbRecentFiles.HeaderImageIndex = -1;
            this.xttbRecentFiles.HitTaskBoxArea = false;
            this.xttbRecentFiles.HotTrackColor = System.Drawing.Color.Empty;
            this.xttbRecentFiles.ItemBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.xttbRecentFiles, "xttbRecentFiles");
            this.xttbRecentFiles.Name = "xttbRecentFiles";
            this.xttbRecentFiles.PreferredChildPanelHeight = 150;
            this.xttbRecentFiles.ShowCollapseButton = false;
            // 
            // pnlRecent
            // 
            this.pnlRecent.Controls.Add(this.tlpProjects);
            resources.ApplyResources(this.pnlRecent, "pnlRecent");
            this.pnlRecent.Name = "pnlRecent";
            // 
            // tlpProjects
            // 
            resources.ApplyResources(this.tlpProjects, "tlpProjects");
            this.tlpProjects.Name = "tlpProjects";
            // 
            // xtbbOpenRunCreate
            // 
            this.xtbbOpenRunCreate.Controls.Add(this.pnlOpenCreate);
            this.xtbbOpenRunCreate.HeaderBackColor = System.Drawing.Color.White;
            this.xtbbOpenRunCreate.HeaderImageIndex = -1;
            this.xtbbOpenRunCreate.HitTaskBoxArea = false;
            this.xtbbOpenRunCreate.HotTrackColor = System.Drawing.Color.Empty;
            this.xtbbOpenRunCreate.ItemBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.xtbbOpenRunCreate, "xtbbOpenRunCreate");
            this.xtbbOpenRunCreate.Name = "xtbbOpenRunCreate";
            this.xtbbOpenRunCreate.PADX = 0;
            this.xtbbOpenRunCreate.PADY = 2;
            this.xtbbOpenRunCreate.PreferredChildPanelHeight = 100;
            this.xtbbOpenRunCreate.ShowCollapseButton = false;
            // 
            // pnlOpenCreate
            // 
            this.pnlOpenCreate.Controls.Add(this.llRunProject);
            this.pnlOpenCreate.Controls.Add(this.lblRun);
            this.pnlOpenCreate.Controls.Add(this.llCreateProject);
            this.pnlOpenCreate.Controls.Add(this.llOpenProject);
            this.pnlOpenCreate.Controls.Add(this.lblOpen);
            this.pnlOpenCreate.Controls.Add(this.lblCreate);
            resources.ApplyResources(this.pnlOpenCreate, "pnlOpenCreate");
            this.pnlOpenCreate.Name = "pnlOpenCreate";
            // 
            // llRunProject
            // 
            resources.ApplyResources(this.llRunProject, "llRunProject");
            this.llRunProject.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.llRunProject.Name = "llRunProject";
            this.llRunProject.TabStop = true;
            this.llRunProject.UseCompatibleTextRendering = true;
            this.llRunProject.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llRunProject_LinkClicked);
            // 
            // lblRun
            // 
            resources.ApplyResources(this.lblRun, "lblRun");
            this.lblRun.Name = "lblRun";
            // 
            // llCreateProject
            // 
            resources.ApplyResources(this.llCreateProject, "llCreateProject");
            this.llCreateProject.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.llCreateProject.Name = "llCreateProject";
            this.llCreateProject.TabStop = true;
            this.llCreateProject.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llCreateProject_LinkClicked);
            // 
            // llOpenProject
            // 
            resources.ApplyResources(this.llOpenProject, "llOpenProject");
            this.llOpenProject.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.llOpenProject.Name = "llOpenProject";
            this.llOpenProject.TabStop = true;
            this.llOpenProject.UseCompatibleTextRendering = true;
            this.llOpenProject.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llOpenProject_LinkClicked);
            // 
            // lblOpen
            // 
            resources.ApplyResources(this.lblOpen, "lblOpen");
            this.lblOpen.Name = "lblOpen";
            // 
            // lblCreate
            // 
            resources.ApplyResources(this.lblCreate, "lblCreate");
            this.lblCreate.Name = "lblCreate";
            // 
            // xtbWikiLatest
            // 
            this.xtbWikiLatest.BackColor = System.Drawing.SystemColors.Window;
            this.xtbWikiLatest.Controls.Add(this.xtbbWikiLatestItems);
            resources.ApplyResources(this.xtbWikiLatest, "xtbWikiLatest");
            this.xtbWikiLatest.MinimumSize = new System.Drawing.Size(0, 0);
            this.xtbWikiLatest.Name = "xtbWikiLatest";
            this.xtbWikiLatest.ThemesEnabled = true;
            this.xtbWikiLatest.VerticalPadding = 1;
            this.xtbWikiLatest.SizeChanged += new System.EventHandler(this.xtbWikiLatest_SizeChanged);
            // 
            // xtbbWikiLatestItems
            // 
            this.xtbbWikiLatestItems.HeaderBackColor = System.Drawing.SystemColors.Window;
            this.xtbbWikiLatestItems.HeaderImageIndex = -1;
            this.xtbbWikiLatestItems.HitTaskBoxArea = false;
            this.xtbbWikiLatestItems.HotTrackColor = System.Drawing.Color.Empty;
            this.xtbbWikiLatestItems.ItemBackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.xtbbWikiLatestItems, "xtbbWikiLatestItems");
            this.xtbbWikiLatestItems.Name = "xtbbWikiLatestItems";
            this.xtbbWikiLatestItems.PreferredChildPanelHeight = 200;
            this.xtbbWikiLatestItems.ShowCollapseButton = false;
            // 
            // tcaContent
            // 
            resources.ApplyResources(this.tcaContent, "tcaContent");
            this.tcaContent.Controls.Add(this.tpaQuickLinks);
            this.tcaContent.Controls.Add(this.tpaCommunity);
            this.tcaContent.Name = "tcaContent";
            this.tcaContent.TabStyle = typeof(Syncfusion.Windows.Forms.Tools.TabRendererWhidbey);
            // 
            // tpaQuickLinks
            // 
            this.tpaQuickLinks.Controls.Add(this.xtbRecentSolutions);
            this.tpaQuickLinks.Image = null;
            this.tpaQuickLinks.ImageSize = new System.Drawing.Size(16, 16);
            resources.ApplyResources(this.tpaQuickLinks, "tpaQuickLinks");
            this.tpaQuickLinks.Name = "tpaQuickLinks";
            this.tpaQuickLinks.ThemesEnabled = false;
            // 
            // tpaCommunity
            // 
            this.tpaCommunity.Controls.Add(this.tlpContent);
            this.tpaCommunity.Image = null;
            this.tpaCommunity.ImageSize = new System.Drawing.Size(16, 16);
            resources.ApplyResources(this.tpaCommunity, "tpaCommunity");
            this.tpaCommunity.Name = "tpaCommunity";
            this.tpaCommunity.ThemesEnabled = false;
            this.tpaCommunity.Paint += new System.Windows.Forms.PaintEventHandler(this.tpaCommunity_Paint);
            this.tpaCommunity.SizeChanged += new System.EventHandler(this.tpaCommunity_SizeChanged);
            // 
            // tlpContent
            // 
            resources.ApplyResources(this.tlpContent, "tlpContent");
            this.tlpContent.Controls.Add(this.pnllatestWikiItems, 0, 1);
            this.tlpContent.Controls.Add(this.pnlDPFm, 0, 0);
            this.tlpContent.Name = "tlpContent";
            // 
            // pnllatestWikiItems
            // 
            this.pnllatestWikiItems.Controls.Add(this.dbgLatestWikiItems);
            this.pnllatestWikiItems.Controls.Add(this.xtbWikiLatest);
            resources.ApplyResources(this.pnllatestWikiItems, "pnllatestWikiItems");
            this.pnllatestWikiItems.Name = "pnllatestWikiItems";
            // 
            // dbgLatestWikiItems
            // 
            this.dbgLatestWikiItems.AllowDragSelectedCols = true;
            this.dbgLatestWikiItems.AllowSelection = ((Syncfusion.Windows.Forms.Grid.GridSelectionFlags)((Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Row | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Cell)
            | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Keyboard));
            gridBaseStyle9.Name = "Row Header";
            gridBaseStyle9.StyleInfo.BaseStyle = "Header";
            gridBaseStyle9.StyleInfo.CellType = "RowHeaderCell";
            gridBaseStyle9.StyleInfo.Enabled = true;
            gridBaseStyle9.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Left;
            gridBaseStyle9.StyleInfo.TextAlign = Syncfusion.Windows.Forms.Grid.GridTextAlign.Default;
            gridBaseStyle9.StyleInfo.Themed = true;
            gridBaseStyle10.Name = "Column Header";
            gridBaseStyle10.StyleInfo.BaseStyle = "Header";
            gridBaseStyle10.StyleInfo.CellType = "ColumnHeaderCell";
            gridBaseStyle10.StyleInfo.Enabled = false;
            gridBaseStyle10.StyleInfo.Font.Bold = false;
            gridBaseStyle10.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Left;
            gridBaseStyle11.Name = "Standard";
            gridBaseStyle11.StyleInfo.BorderMargins.Bottom = 0;
            gridBaseStyle11.StyleInfo.BorderMargins.Top = 0;
            gridBaseStyle11.StyleInfo.CheckBoxOptions.CheckedValue = "True";
            gridBaseStyle11.StyleInfo.CheckBoxOptions.UncheckedValue = "False";
            gridBaseStyle11.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Window);
            gridBaseStyle11.StyleInfo.TextAlign = Syncfusion.Windows.Forms.Grid.GridTextAlign.Left;
            gridBaseStyle11.StyleInfo.TextMargins.Bottom = 5;
            gridBaseStyle11.StyleInfo.TextMargins.Top = 5;
            gridBaseStyle12.Name = "Header";
            gridBaseStyle12.StyleInfo.Borders.Bottom = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
            gridBaseStyle12.StyleInfo.Borders.Left = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
            gridBaseStyle12.StyleInfo.Borders.Right = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
            gridBaseStyle12.StyleInfo.Borders.Top = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
            gridBaseStyle12.StyleInfo.CellType = "Header";
            gridBaseStyle12.StyleInfo.Font.Bold = true;
            gridBaseStyle12.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
            gridBaseStyle12.StyleInfo.ShowButtons = Syncfusion.Windows.Forms.Grid.GridShowButtons.Show;
            gridBaseStyle12.StyleInfo.TextAlign = Syncfusion.Windows.Forms.Grid.GridTextAlign.Left;
            gridBaseStyle12.StyleInfo.TextMargins.Bottom = 1;
            gridBaseStyle12.StyleInfo.TextMargins.Top = 1;
            gridBaseStyle12.StyleInfo.VerticalAlignment = Syncfusion.Windows.Forms.Grid.GridVerticalAlignment.Middle;
            this.dbgLatestWikiItems.BaseStylesMap.AddRange(new Syncfusion.Windows.Forms.Grid.GridBaseStyle[] {
            gridBaseStyle9,
            gridBaseStyle10,
            gridBaseStyle11,
            gridBaseStyle12});
            this.dbgLatestWikiItems.ControllerOptions = ((Syncfusion.Windows.Forms.Grid.GridControllerOptions)((Syncfusion.Windows.Forms.Grid.GridControllerOptions.ClickCells | Syncfusion.Windows.Forms.Grid.GridControllerOptions.SelectCells)));
            this.dbgLatestWikiItems.DataMember = "";
            this.dbgLatestWikiItems.DataSource = this.rlsWiki;
            this.dbgLatestWikiItems.DefaultRowHeight = 26;
            this.dbgLatestWikiItems.EnableAddNew = false;
            this.dbgLatestWikiItems.EnableEdit = false;
            this.dbgLatestWikiItems.EnableRemove = false;
            this.dbgLatestWikiItems.ForceUpdateAfterListChangedEvent = false;
            this.dbgLatestWikiItems.GridBoundColumns.AddRange(new Syncfusion.Windows.Forms.Grid.GridBoundColumn[] {
            this.gbcDate,
            this.gbcTitle,
            this.gbcContent});
            resources.ApplyResources(this.dbgLatestWikiItems, "dbgLatestWikiItems");
            this.dbgLatestWikiItems.Name = "dbgLatestWikiItems";
            this.dbgLatestWikiItems.Office2007ScrollBars = true;
            this.dbgLatestWikiItems.OptimizeInsertRemoveCells = true;
            this.dbgLatestWikiItems.Properties.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dbgLatestWikiItems.Properties.RowHeaders = false;
            this.dbgLatestWikiItems.ShowCurrentCellBorderBehavior = Syncfusion.Windows.Forms.Grid.GridShowCurrentCellBorder.SingleSolidBorder;
            this.dbgLatestWikiItems.SmartSizeBox = false;
            this.dbgLatestWikiItems.SmoothControlResize = false;
            this.dbgLatestWikiItems.SortBehavior = Syncfusion.Windows.Forms.Grid.GridSortBehavior.DoubleClick;
            gridStyleInfo2.AutoSize = true;
            gridStyleInfo2.Clickable = true;
            gridStyleInfo2.FloatCell = true;
            gridStyleInfo2.FloodCell = true;
            gridStyleInfo2.ReadOnly = false;
            gridStyleInfo2.WrapText = true;
            this.dbgLatestWikiItems.TableStyle = gridStyleInfo2;
            this.dbgLatestWikiItems.ThemesEnabled = true;
            this.dbgLatestWikiItems.CellCursor += new Syncfusion.Windows.Forms.Grid.GridCellCursorEventHandler(this.dbgLatestWikiItems_CellCursor);
            this.dbgLatestWikiItems.CellClick += new Syncfusion.Windows.Forms.Grid.GridCellClickEventHandler(this.dbgLatestWikiItems_CellClick);
            // 
            // rlsWiki
            // 
            this.rlsWiki.ItemNodeName = "{http://www.w3.org/2005/Atom}entry";
            this.rlsWiki.Uri = ApplicationSettings.Settings.WikiFeedAddress;
            this.rlsWiki.ListInitialized += new System.EventHandler(this.WikiList_Initialized);
            // 
            // gbcDate
            // 
            resources.ApplyResources(this.gbcDate, "gbcDate");
            this.gbcDate.StyleInfo.AutoSize = true;
            this.gbcDate.StyleInfo.CellType = "Static";
            this.gbcDate.StyleInfo.CellValueType = typeof(System.DateTime);
            this.gbcDate.StyleInfo.Format = "";
            this.gbcDate.StyleInfo.Text = "";
            // 
            // gbcTitle
            // 
            resources.ApplyResources(this.gbcTitle, "gbcTitle");
            this.gbcTitle.StyleInfo.AutoSize = true;
            this.gbcTitle.StyleInfo.CellType = "Static";
            // 
            // gbcContent
            // 
            resources.ApplyResources(this.gbcContent, "gbcContent");
            this.gbcContent.StyleInfo.CellType = "Static";
            this.gbcContent.StyleInfo.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.gbcContent.StyleInfo.TriState = false;
            this.gbcContent.StyleInfo.WrapText = false;
            // 
            // pnlDPFm
            // 
            this.pnlDPFm.Controls.Add(this.dbgDPFm);
            this.pnlDPFm.Controls.Add(this.xtbDPFm);
            resources.ApplyResources(this.pnlDPFm, "pnlDPFm");
            this.pnlDPFm.Name = "pnlDPFm";
            // 
            // dbgDPFm
            // 
            this.dbgDPFm.AllowDragSelectedCols = true;
            this.dbgDPFm.AllowSelection = ((Syncfusion.Windows.Forms.Grid.GridSelectionFlags)((Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Row | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Cell)
            | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Keyboard));
            gridBaseStyle1.Name = "Row Header";
            gridBaseStyle1.StyleInfo.BaseStyle = "Header";
            gridBaseStyle1.StyleInfo.CellType = "RowHeaderCell";
            gridBaseStyle1.StyleInfo.Enabled = true;
            gridBaseStyle1.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Left;
            gridBaseStyle1.StyleInfo.TextAlign = Syncfusion.Windows.Forms.Grid.GridTextAlign.Default;
            gridBaseStyle2.Name = "Column Header";
            gridBaseStyle2.StyleInfo.BaseStyle = "Header";
            gridBaseStyle2.StyleInfo.CellType = "ColumnHeaderCell";
            gridBaseStyle2.StyleInfo.Enabled = false;
            gridBaseStyle2.StyleInfo.Font.Bold = false;
            gridBaseStyle2.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Left;
            gridBaseStyle2.StyleInfo.TextAlign = Syncfusion.Windows.Forms.Grid.GridTextAlign.Left;
            gridBaseStyle3.Name = "Standard";
            gridBaseStyle3.StyleInfo.CheckBoxOptions.CheckedValue = "True";
            gridBaseStyle3.StyleInfo.CheckBoxOptions.UncheckedValue = "False";
            gridBaseStyle3.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Window);
            gridBaseStyle3.StyleInfo.TextAlign = Syncfusion.Windows.Forms.Grid.GridTextAlign.Left;
            gridBaseStyle3.StyleInfo.TextMargins.Bottom = 5;
            gridBaseStyle3.StyleInfo.TextMargins.Top = 5;
            gridBaseStyle4.Name = "Header";
            gridBaseStyle4.StyleInfo.Borders.Bottom = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
            gridBaseStyle4.StyleInfo.Borders.Left = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
            gridBaseStyle4.StyleInfo.Borders.Right = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
            gridBaseStyle4.StyleInfo.Borders.Top = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
            gridBaseStyle4.StyleInfo.CellType = "Header";
            gridBaseStyle4.StyleInfo.Font.Bold = true;
            gridBaseStyle4.StyleInfo.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
            gridBaseStyle4.StyleInfo.TextAlign = Syncfusion.Windows.Forms.Grid.GridTextAlign.Left;
            gridBaseStyle4.StyleInfo.TextMargins.Bottom = 1;
            gridBaseStyle4.StyleInfo.TextMargins.Top = 1;
            gridBaseStyle4.StyleInfo.VerticalAlignment = Syncfusion.Windows.Forms.Grid.GridVerticalAlignment.Middle;
            this.dbgDPFm.BaseStylesMap.AddRange(new Syncfusion.Windows.Forms.Grid.GridBaseStyle[] {
            gridBaseStyle1,
            gridBaseStyle2,
            gridBaseStyle3,
            gridBaseStyle4});
            this.dbgDPFm.ControllerOptions = ((Syncfusion.Windows.Forms.Grid.GridControllerOptions)((Syncfusion.Windows.Forms.Grid.GridControllerOptions.ClickCells | Syncfusion.Windows.Forms.Grid.GridControllerOptions.SelectCells)));
            this.dbgDPFm.DataSource = this.rlsDPFm;
            this.dbgDPFm.DefaultRowHeight = 26;
            resources.ApplyResources(this.dbgDPFm, "dbgDPFm");
            this.dbgDPFm.EnableAddNew = false;
            this.dbgDPFm.EnableEdit = false;
            this.dbgDPFm.EnableRemove = false;
            this.dbgDPFm.ForceUpdateAfterListChangedEvent = false;
            this.dbgDPFm.GridBoundColumns.AddRange(new Syncfusion.Windows.Forms.Grid.GridBoundColumn[] {
            this.gbcUpdated,
            this.gbcSubject});
            this.dbgDPFm.Name = "dbgDPFm";
            this.dbgDPFm.Office2007ScrollBars = true;
            this.dbgDPFm.OptimizeInsertRemoveCells = true;
            this.dbgDPFm.Properties.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dbgDPFm.Properties.RowHeaders = false;
            this.dbgDPFm.ShowCurrentCellBorderBehavior = Syncfusion.Windows.Forms.Grid.GridShowCurrentCellBorder.SingleSolidBorder;
            this.dbgDPFm.SmartSizeBox = false;
            this.dbgDPFm.SmoothControlResize = false;
            this.dbgDPFm.SortBehavior = Syncfusion.Windows.Forms.Grid.GridSortBehavior.DoubleClick;
            gridStyleInfo1.AllowEnter = false;
            gridStyleInfo1.AutoSize = true;
            gridStyleInfo1.FloatCell = true;
            gridStyleInfo1.FloodCell = true;
            this.dbgDPFm.TableStyle = gridStyleInfo1;
            this.dbgDPFm.ThemesEnabled = true;
            this.dbgDPFm.CellCursor += new Syncfusion.Windows.Forms.Grid.GridCellCursorEventHandler(this.gdbgDPFm_CellCursor);
            this.dbgDPFm.CellClick += new Syncfusion.Windows.Forms.Grid.GridCellClickEventHandler(this.gdbgDPFm_CellClick);
            // 
            // rlsDPFm
            // 
            this.rlsDPFm.ItemNodeName = "item";
            this.rlsDPFm.Uri = ApplicationSettings.Settings.ForumFeedAddress;
            this.rlsDPFm.ListInitialized += new System.EventHandler(this.DPFmList_Initialized);
            // 
            // gbcUpdated
            // 
            resources.ApplyResources(this.gbcUpdated, "gbcUpdated");
            this.gbcUpdated.StyleInfo.AutoSize = false;
            this.gbcUpdated.StyleInfo.CellType = "Static";
            this.gbcUpdated.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Left;
            this.gbcUpdated.StyleInfo.Text = "";
            this.gbcUpdated.StyleInfo.TextAlign = Syncfusion.Windows.Forms.Grid.GridTextAlign.Left;
            this.gbcUpdated.StyleInfo.TextMargins.Bottom = 5;
            this.gbcUpdated.StyleInfo.TextMargins.Top = 5;
            // 
            // gbcSubject
            // 
            resources.ApplyResources(this.gbcSubject, "gbcSubject");
            this.gbcSubject.StyleInfo.AutoSize = true;
            this.gbcSubject.StyleInfo.CellAppearance = Syncfusion.Windows.Forms.Grid.GridCellAppearance.Flat;
            this.gbcSubject.StyleInfo.CellType = "Static";
            this.gbcSubject.StyleInfo.TextAlign = Syncfusion.Windows.Forms.Grid.GridTextAlign.Left;
            this.gbcSubject.StyleInfo.TextMargins.Bottom = 5;
            this.gbcSubject.StyleInfo.TextMargins.Top = 5;
            this.gbcSubject.StyleInfo.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.gbcSubject.StyleInfo.TriState = false;
            this.gbcSubject.StyleInfo.WrapText = false;
            // 
            // xtbDPFm
            // 
            this.xtbDPFm.BackColor = System.Drawing.Color.White;
            this.xtbDPFm.Controls.Add(this.xtbbDPFm);
            resources.ApplyResources(this.xtbDPFm, "xtbDPFm");
            this.xtbDPFm.MinimumSize = new System.Drawing.Size(0, 0);
            this.xtbDPFm.Name = "xtbDPFm";
            this.xtbDPFm.ThemesEnabled = true;
            this.xtbDPFm.VerticalPadding = 1;
            // 
            // xtbbDPFm
            // 
            this.xtbbDPFm.HeaderBackColor = System.Drawing.Color.White;
            this.xtbbDPFm.HeaderImageIndex = -1;
            this.xtbbDPFm.HitTaskBoxArea = false;
            this.xtbbDPFm.HotTrackColor = System.Drawing.Color.Empty;
            this.xtbbDPFm.ItemBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.xtbbDPFm, "xtbbDPFm");
            this.xtbbDPFm.Name = "xtbbDPFm";
            this.xtbbDPFm.ShowCollapseButton = false;
            // 
            // logoControl
            // 
            resources.ApplyResources(this.logoControl, "logoControl");
            this.logoControl.MaximumSize = new System.Drawing.Size(0, 65);
            this.logoControl.MinimumSize = new System.Drawing.Size(400, 65);
            this.logoControl.Name = "logoControl";
            // 
            // StartPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ColorScheme = Syncfusion.Windows.Forms.Office2007Theme.Blue;
            this.Controls.Add(this.tcaContent);
            this.Controls.Add(this.logoControl);
            this.Name = "StartPage";
            ((System.ComponentModel.ISupportInitialize)(this.xtbRecentSolutions)).EndInit();
            this.xtbRecentSolutions.ResumeLayout(false);
            this.xttbRecentFiles.ResumeLayout(false);
            this.pnlRecent.ResumeLayout(false);
            this.xtbbOpenRunCreate.ResumeLayout(false);
            this.pnlOpenCreate.ResumeLayout(false);
            this.pnlOpenCreate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtbWikiLatest)).EndInit();
            this.xtbWikiLatest.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tcaContent)).EndInit();
            this.tcaContent.ResumeLayout(false);
            this.tpaQuickLinks.ResumeLayout(false);
            this.tpaCommunity.ResumeLayout(false);
            this.tlpContent.ResumeLayout(false);
            this.pnllatestWikiItems.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dbgLatestWikiItems)).EndInit();
            this.pnlDPFm.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dbgDPFm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtbDPFm)).EndInit();
            this.xtbDPFm.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    #endregion

        #region Fields

        /// <summary>
        /// Designer container. Both RssListSource components are created with it, and Dispose
        /// releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private XPTaskBar xtbRecentSolutions;
        /// <summary>
        /// Recent-files box. LoadRecentFiles overwrites its child panel height.
        /// </summary>
        private XPTaskBarBox xttbRecentFiles;
        private Panel pnlRecent;
        /// <summary>
        /// Target of DisplayFiles. Its RowCount caps how many recent files are listed.
        /// </summary>
        private TableLayoutPanel tlpProjects;
        private LogoControl logoControl;
        private Panel pnlOpenCreate;
        private LinkLabel llCreateProject;
        private LinkLabel llOpenProject;
        private Label lblOpen;
        private Label lblCreate;
        private LinkLabel llRunProject;
        private Label lblRun;
        private XPTaskBar xtbWikiLatest;
        private XPTaskBarBox xtbbWikiLatestItems;
        /// <summary>
        /// Wiki feed source. Its table columns come from the feed, so handlers check for "id" and
        /// "ERROR_MESSAGE" before using them.
        /// </summary>
        private RssListSource rlsWiki;
        private TabControlAdv tcaContent;
        private TabPageAdv tpaQuickLinks;
        private TabPageAdv tpaCommunity;
        /// <summary>
        /// Read-only grid over rlsWiki with date, title and content columns in that order.
        /// </summary>
        private GridDataBoundGrid dbgLatestWikiItems;
        private GridBoundColumn gbcTitle;
        private GridBoundColumn gbcDate;
        private GridBoundColumn gbcContent;
        /// <summary>
        /// Read-only grid over rlsDPFm with date and subject columns in that order.
        /// </summary>
        private GridDataBoundGrid dbgDPFm;
        private XPTaskBar xtbDPFm;
        private XPTaskBarBox xtbbDPFm;
        /// <summary>
        /// Forum feed source. Clicks use its "link" column when that column exists.
        /// </summary>
        private RssListSource rlsDPFm;
        private GridBoundColumn gbcSubject;
        private GridBoundColumn gbcUpdated;
        private XPTaskBarBox xtbbOpenRunCreate;
        private Panel pnllatestWikiItems;
        private Panel pnlDPFm;
        private TableLayoutPanel tlpContent;
        #endregion
    }
}
