using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools.XPMenus;

namespace Mireto.DP.Ide.Forms
{
    partial class CodeEditorBase
    {
        private IContainer components;

        private BarItem biFindAgain;
        private ParentBarItem Advanced_ParentBarItem;
        private ParentBarItem Bookmarks_ParentBarItem;
        private ChildFrameBarManager childMenuBar;
        private BarItem ClearAllBookmarks_BarItem;
        private BarItem ClearBookmarks_BarItem;
        private BarItem CommentSelection_BarItem;
        private ParentBarItem Config_ParentBarItem;
        private BarItem Copy_BarItem;
        private BarItem Cut_BarItem;
        private BarItem DecIndent_BarItem;
        private BarItem Delete_BarItem;
        private Bar EditChild_ToolBar;
        internal Bar EditChildToolBar;
        private ParentBarItem EditConfig_ParentBarItem;
        private BarItem EditorSettings_BarItem;
        internal ParentBarItem EditParentBarItem;
        private BarItem EnableBookmark_BarItem;
        private BarItem EncapsulateField_BarItem;
        private BarItem ExtractInterface_BarItem;
        private BarItem ExtractMethod_BarItem;
        private BarItem Find_BarItem;
        private ParentBarItem FindReplace_ParentBarItem;
        private BarItem Goto_BarItem;
        private ImageList imageList2;
        private BarItem IncIndent_BarItem;
        private BarItem NextBookmark_BarItem;
        private ParentBarItem parentBarItem1;
        private BarItem Paste_BarItem;
        internal Syncfusion.Windows.Forms.Edit.EditControl DPEditControl;
        private BarItem PrevBookmark_BarItem;
        private BarItem PromoteVar_BarItem;
        private BarItem Redo_BarItem;
        private BarItem RemoveParam_BarItem;
        private BarItem Rename_BbarItem;
        private BarItem ReorderParam_BarItem;
        private BarItem Replace_BarItem;
        private BarItem SelectAll_BarItem;
        private BarItem ToggleBookmark_BarItem;
        private BarItem ToLower_BarItem;
        private BarItem ToUpper_BarItem;
        private BarItem UnCommentSelection_BarItem;
        private BarItem Undo_BarItem;
        private BarItem biToggleBreakpoint;
        private ParentBarItem pbiDebug;

        protected override IContainer Components
        {
            get { return components; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Syncfusion.Windows.Forms.Edit.Implementation.Config.Config config1 = new Syncfusion.Windows.Forms.Edit.Implementation.Config.Config();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CodeEditorBase));
            this.DPEditControl = new Syncfusion.Windows.Forms.Edit.EditControl();
            this.childMenuBar = new ChildFrameBarManager(this);
            this.EditChild_ToolBar = new Bar(this.childMenuBar, "EditChild_Menu");
            this.EditParentBarItem = new ParentBarItem();
            this.Undo_BarItem = new BarItem();
            this.imageList2 = new ImageList(this.components);
            this.Redo_BarItem = new BarItem();
            this.Cut_BarItem = new BarItem();
            this.Copy_BarItem = new BarItem();
            this.Paste_BarItem = new BarItem();
            this.Delete_BarItem = new BarItem();
            this.SelectAll_BarItem = new BarItem();
            this.FindReplace_ParentBarItem = new ParentBarItem();
            this.Find_BarItem = new BarItem();
            this.biFindAgain = new BarItem();
            this.Replace_BarItem = new BarItem();
            this.Goto_BarItem = new BarItem();
            this.Advanced_ParentBarItem = new ParentBarItem();
            this.ToUpper_BarItem = new BarItem();
            this.ToLower_BarItem = new BarItem();
            this.CommentSelection_BarItem = new BarItem();
            this.UnCommentSelection_BarItem = new BarItem();
            this.IncIndent_BarItem = new BarItem();
            this.DecIndent_BarItem = new BarItem();
            this.Bookmarks_ParentBarItem = new ParentBarItem();
            this.ToggleBookmark_BarItem = new BarItem();
            this.EnableBookmark_BarItem = new BarItem();
            this.PrevBookmark_BarItem = new BarItem();
            this.NextBookmark_BarItem = new BarItem();
            this.ClearBookmarks_BarItem = new BarItem();
            this.ClearAllBookmarks_BarItem = new BarItem();
            this.pbiDebug = new ParentBarItem();
            this.biToggleBreakpoint = new BarItem();
            this.EditChildToolBar = new Bar(this.childMenuBar, "Edit");
            this.Config_ParentBarItem = new ParentBarItem();
            this.EditorSettings_BarItem = new BarItem();
            this.EditConfig_ParentBarItem = new ParentBarItem();
            this.parentBarItem1 = new ParentBarItem();
            this.Rename_BbarItem = new BarItem();
            this.ExtractMethod_BarItem = new BarItem();
            this.EncapsulateField_BarItem = new BarItem();
            this.ExtractInterface_BarItem = new BarItem();
            this.PromoteVar_BarItem = new BarItem();
            this.RemoveParam_BarItem = new BarItem();
            this.ReorderParam_BarItem = new BarItem();
            ((System.ComponentModel.ISupportInitialize)(this.DPEditControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.childMenuBar)).BeginInit();
            this.SuspendLayout();
            // 
            // DPEditControl
            // 
            this.DPEditControl.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.DPEditControl.ChangedLinesMarkingLineColor = System.Drawing.Color.PaleGoldenrod;
            this.DPEditControl.Configurator = config1;
            this.DPEditControl.DefaultNewLineStyle = Syncfusion.IO.NewLineStyle.Control;
            resources.ApplyResources(this.DPEditControl, "DPEditControl");
            this.DPEditControl.MarkChangedLines = true;
            this.DPEditControl.Name = "DPEditControl";
            this.DPEditControl.PrintDocumentName = true;
            this.DPEditControl.PrintPageNumber = true;
            this.DPEditControl.SavedLinesMarkingLineColor = System.Drawing.Color.PaleGreen;
            this.DPEditControl.SaveOnClose = false;
            this.DPEditControl.ScrollPosition = new System.Drawing.Point(0, 0);
            this.DPEditControl.SelectionMarginForegroundColor = System.Drawing.Color.DarkRed;
            this.DPEditControl.SharedFileMode = true;
            this.DPEditControl.ShowIndentationBlockBorders = true;
            this.DPEditControl.StatusBarSettings.StatusPanel.MinWidth = 70;
            this.DPEditControl.StatusBarSettings.TextPanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.DPEditControl.TabSize = 3;
            this.DPEditControl.VirtualSpaceMode = true;
            this.DPEditControl.VisualColumn = 1;
            this.DPEditControl.ContextChoiceOpen += new Syncfusion.Windows.Forms.Edit.ContextChoiceEventHandler(this.DPEditControl_ContextChoiceOpen);
            this.DPEditControl.ContextChoiceBeforeOpen += new System.ComponentModel.CancelEventHandler(this.DPEditControl_ContextChoiceBeforeOpen);
            this.DPEditControl.IndicatorMarginClick += new Syncfusion.Windows.Forms.Edit.IndicatorClickEventHandler(this.DPEditControl_IndicatorMarginClick);
            this.DPEditControl.MenuFill += new System.EventHandler(this.DPEditControl_MenuFill);
            this.DPEditControl.ContextChoiceClose += new Syncfusion.Windows.Forms.Edit.ContextChoiceCloseEventHandler(this.DPEditControl_ContextChoiceClose);
            // 
            // childMenuBar
            // 
            this.childMenuBar.BarPositionInfo = ((System.IO.MemoryStream)(resources.GetObject("childMenuBar.BarPositionInfo")));
            this.childMenuBar.Bars.Add(this.EditChild_ToolBar);
            this.childMenuBar.Bars.Add(this.EditChildToolBar);
            this.childMenuBar.Categories.Add(resources.GetString("childMenuBar.Categories"));
            this.childMenuBar.Categories.Add(resources.GetString("childMenuBar.Categories1"));
            this.childMenuBar.Categories.Add(resources.GetString("childMenuBar.Categories2"));
            this.childMenuBar.Categories.Add(resources.GetString("childMenuBar.Categories3"));
            this.childMenuBar.Categories.Add(resources.GetString("childMenuBar.Categories4"));
            this.childMenuBar.Categories.Add(resources.GetString("childMenuBar.Categories5"));
            this.childMenuBar.CategoriesToIgnoreInCustDialog.AddRange(new int[] {
            ((int)(resources.GetObject("childMenuBar.CategoriesToIgnoreInCustDialog")))});
            this.childMenuBar.CurrentBaseFormType = "Mireto.DP.PSCore.Common.BaseForms.BaseMDIChildForm";
            this.childMenuBar.Form = this;
            this.childMenuBar.Items.AddRange(new BarItem[] {
            this.Find_BarItem,
            this.Undo_BarItem,
            this.biFindAgain,
            this.Redo_BarItem,
            this.Replace_BarItem,
            this.Cut_BarItem,
            this.Copy_BarItem,
            this.Paste_BarItem,
            this.Delete_BarItem,
            this.SelectAll_BarItem,
            this.FindReplace_ParentBarItem,
            this.Goto_BarItem,
            this.Bookmarks_ParentBarItem,
            this.Advanced_ParentBarItem,
            this.EditParentBarItem,
            this.ToggleBookmark_BarItem,
            this.EnableBookmark_BarItem,
            this.PrevBookmark_BarItem,
            this.NextBookmark_BarItem,
            this.ClearBookmarks_BarItem,
            this.ClearAllBookmarks_BarItem,
            this.ToUpper_BarItem,
            this.ToLower_BarItem,
            this.CommentSelection_BarItem,
            this.UnCommentSelection_BarItem,
            this.IncIndent_BarItem,
            this.DecIndent_BarItem,
            this.Config_ParentBarItem,
            this.EditConfig_ParentBarItem,
            this.EditorSettings_BarItem,
            this.pbiDebug,
            this.biToggleBreakpoint});
            this.childMenuBar.Style = Syncfusion.Windows.Forms.VisualStyle.Office2007;
            // 
            // EditChild_ToolBar
            // 
            resources.ApplyResources(this.EditChild_ToolBar, "EditChild_ToolBar");
            this.EditChild_ToolBar.BarStyle = ((BarStyle)((((BarStyle.AllowQuickCustomizing | BarStyle.IsMainMenu)
                        | BarStyle.RotateWhenVertical)
                        | BarStyle.Visible)));
            this.EditChild_ToolBar.Items.AddRange(new BarItem[] {
            this.EditParentBarItem,
            this.pbiDebug});
            this.EditChild_ToolBar.Manager = this.childMenuBar;
            // 
            // EditParentBarItem
            // 
            this.EditParentBarItem.CategoryIndex = 0;
            this.EditParentBarItem.CustomTextFont = new Font("Microsoft Sans Serif", 7.071428F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.EditParentBarItem.ID = "Edit";
            this.EditParentBarItem.Items.AddRange(new BarItem[] {
            this.Undo_BarItem,
            this.Redo_BarItem,
            this.Cut_BarItem,
            this.Copy_BarItem,
            this.Paste_BarItem,
            this.Delete_BarItem,
            this.SelectAll_BarItem,
            this.FindReplace_ParentBarItem,
            this.Advanced_ParentBarItem,
            this.Bookmarks_ParentBarItem});
            this.EditParentBarItem.MergeOrder = 1;
            this.EditParentBarItem.SeparatorIndices.AddRange(new int[] {
            ((int)(resources.GetObject("EditParentBarItem.SeparatorIndices"))),
            ((int)(resources.GetObject("EditParentBarItem.SeparatorIndices1"))),
            ((int)(resources.GetObject("EditParentBarItem.SeparatorIndices2"))),
            ((int)(resources.GetObject("EditParentBarItem.SeparatorIndices3")))});
            this.EditParentBarItem.Style = Syncfusion.Windows.Forms.VisualStyle.Office2007;
            resources.ApplyResources(this.EditParentBarItem, "EditParentBarItem");
            // 
            // Undo_BarItem
            // 
            this.Undo_BarItem.CategoryIndex = 0;
            this.Undo_BarItem.CustomTextFont = new Font("Microsoft Sans Serif", 7.071428F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.Undo_BarItem.ID = "Undo";
            resources.ApplyResources(this.Undo_BarItem, "Undo_BarItem");
            this.Undo_BarItem.ImageList = this.imageList2;
            this.Undo_BarItem.Click += new System.EventHandler(this.OnBarItemClick);
            // 
            // imageList2
            // 
            this.imageList2.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList2.Images.SetKeyName(0, "");
            this.imageList2.Images.SetKeyName(1, "");
            this.imageList2.Images.SetKeyName(2, "");
            this.imageList2.Images.SetKeyName(3, "");
            this.imageList2.Images.SetKeyName(4, "");
            this.imageList2.Images.SetKeyName(5, "");
            this.imageList2.Images.SetKeyName(6, "");
            this.imageList2.Images.SetKeyName(7, "");
            this.imageList2.Images.SetKeyName(8, "");
            this.imageList2.Images.SetKeyName(9, "");
            this.imageList2.Images.SetKeyName(10, "");
            this.imageList2.Images.SetKeyName(11, "");
            this.imageList2.Images.SetKeyName(12, "");
            this.imageList2.Images.SetKeyName(13, "");
            this.imageList2.Images.SetKeyName(14, "");
            this.imageList2.Images.SetKeyName(15, "");
            this.imageList2.Images.SetKeyName(16, "");
            this.imageList2.Images.SetKeyName(17, "");
            this.imageList2.Images.SetKeyName(18, "");
            this.imageList2.Images.SetKeyName(19, "");
            this.imageList2.Images.SetKeyName(20, "");
            this.imageList2.Images.SetKeyName(21, "");
            this.imageList2.Images.SetKeyName(22, "");
            this.imageList2.Images.SetKeyName(23, "");
            this.imageList2.Images.SetKeyName(24, "");
            this.imageList2.Images.SetKeyName(25, "");
            this.imageList2.Images.SetKeyName(26, "");
            this.imageList2.Images.SetKeyName(27, "");
            this.imageList2.Images.SetKeyName(28, "");
            this.imageList2.Images.SetKeyName(29, "");
            this.imageList2.Images.SetKeyName(30, "");
            this.imageList2.Images.SetKeyName(31, "");
            this.imageList2.Images.SetKeyName(32, "");
            this.imageList2.Images.SetKeyName(33, "");
            this.imageList2.Images.SetKeyName(34, "");
            this.imageList2.Images.SetKeyName(35, "");
            this.imageList2.Images.SetKeyName(36, "");
            this.imageList2.Images.SetKeyName(37, "");
            this.imageList2.Images.SetKeyName(38, "");
            this.imageList2.Images.SetKeyName(39, "");
            // 
            // Redo_BarItem
            // 
            this.Redo_BarItem.CategoryIndex = 0;
            this.Redo_BarItem.CustomTextFont = new Font("Microsoft Sans Serif", 7.071428F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.Redo_BarItem.ID = "Redo";
            resources.ApplyResources(this.Redo_BarItem, "Redo_BarItem");
            this.Redo_BarItem.ImageList = this.imageList2;
            this.Redo_BarItem.Click += new System.EventHandler(this.OnBarItemClick);
            // 
            // Cut_BarItem
            // 
            this.Cut_BarItem.CategoryIndex = 0;
            this.Cut_BarItem.CustomTextFont = new Font("Microsoft Sans Serif", 7.071428F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.Cut_BarItem.ID = "Cut";
            resources.ApplyResources(this.Cut_BarItem, "Cut_BarItem");
            this.Cut_BarItem.ImageList = this.imageList2;
            this.Cut_BarItem.Click += new System.EventHandler(this.OnBarItemClick);
            // 
            // Copy_BarItem
            // 
            this.Copy_BarItem.CategoryIndex = 0;
            this.Copy_BarItem.CustomTextFont = new Font("Microsoft Sans Serif", 7.071428F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.Copy_BarItem.ID = "Copy";
            resources.ApplyResources(this.Copy_BarItem, "Copy_BarItem");
            this.Copy_BarItem.ImageList = this.imageList2;
            this.Copy_BarItem.Click += new System.EventHandler(this.OnBarItemClick);
            // 
            // Paste_BarItem
            // 
            this.Paste_BarItem.CategoryIndex = 0;
            this.Paste_BarItem.CustomTextFont = new Font("Microsoft Sans Serif", 7.071428F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.Paste_BarItem.ID = "Paste";
            resources.ApplyResources(this.Paste_BarItem, "Paste_BarItem");
            this.Paste_BarItem.ImageList = this.imageList2;
            this.Paste_BarItem.Click += new System.EventHandler(this.OnBarItemClick);
            // 
            // Delete_BarItem
            // 
            this.Delete_BarItem.CategoryIndex = 0;
            this.Delete_BarItem.CustomTextFont = new Font("Microsoft Sans Serif", 7.071428F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.Delete_BarItem.ID = "Delete";
            resources.ApplyResources(this.Delete_BarItem, "Delete_BarItem");
            this.Delete_BarItem.Click += new System.EventHandler(this.OnBarItemClick);
            // 
            // SelectAll_BarItem
            // 
            this.SelectAll_BarItem.CategoryIndex = 0;
            this.SelectAll_BarItem.CustomTextFont = new Font("Microsoft Sans Serif", 7.071428F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.SelectAll_BarItem.ID = "Select All";
            resources.ApplyResources(this.SelectAll_BarItem, "SelectAll_BarItem");
            this.SelectAll_BarItem.Click += new System.EventHandler(this.OnBarItemClick);
            // 
            // FindReplace_ParentBarItem
            // 
            this.FindReplace_ParentBarItem.CategoryIndex = 0;
            this.FindReplace_ParentBarItem.CustomTextFont = new Font("Microsoft Sans Serif", 7.071428F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.FindReplace_ParentBarItem.ID = "Find and Replace";
            this.FindReplace_ParentBarItem.Items.AddRange(new BarItem[] {
            this.Find_BarItem,
            this.biFindAgain,
            this.Replace_BarItem,
            this.Goto_BarItem});
            this.FindReplace_ParentBarItem.Style = Syncfusion.Windows.Forms.VisualStyle.Office2007;
            resources.ApplyResources(this.FindReplace_ParentBarItem, "FindReplace_ParentBarItem");
            // 
            // Find_BarItem
            // 
            this.Find_BarItem.CategoryIndex = 1;
            this.Find_BarItem.CustomTextFont = new Font("Microsoft Sans Serif", 7.071428F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.Find_BarItem.ID = "Quick Find";
            resources.ApplyResources(this.Find_BarItem, "Find_BarItem");
            this.Find_BarItem.ImageList = this.imageList2;
            this.Find_BarItem.Click += new System.EventHandler(this.OnBarItemClick);
            // 
            // biFindAgain
            // 
            this.biFindAgain.CategoryIndex = 1;
            this.biFindAgain.CustomTextFont = new Font("Microsoft Sans Serif", 7.071428F);
            this.biFindAgain.ID = "Find Again";
            resources.ApplyResources(this.biFindAgain, "biFindAgain");
            this.biFindAgain.Click += new System.EventHandler(this.OnBarItemClick);
            // 
            // Replace_BarItem
            // 
            this.Replace_BarItem.CategoryIndex = 1;
            this.Replace_BarItem.CustomTextFont = new Font("Microsoft Sans Serif", 7.071428F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.Replace_BarItem.ID = "Quick Replace";
            resources.ApplyResources(this.Replace_BarItem, "Replace_BarItem");
            this.Replace_BarItem.Click += new System.EventHandler(this.OnBarItemClick);
            // 
            // Goto_BarItem
            // 
            this.Goto_BarItem.CategoryIndex = 1;
            this.Goto_BarItem.CustomTextFont = new Font("Microsoft Sans Serif", 7.071428F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.Goto_BarItem.ID = "Goto";
            resources.ApplyResources(this.Goto_BarItem, "Goto_BarItem");
            this.Goto_BarItem.Click += new System.EventHandler(this.OnBarItemClick);
            // 
            // Advanced_ParentBarItem
            // 
            this.Advanced_ParentBarItem.CategoryIndex = 0;
            this.Advanced_ParentBarItem.CustomTextFont = new Font("Microsoft Sans Serif", 7.071428F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.Advanced_ParentBarItem.ID = "Advanced";
            this.Advanced_ParentBarItem.Items.AddRange(new BarItem[] {
            this.ToUpper_BarItem,
            this.ToLower_BarItem,
            this.CommentSelection_BarItem,
            this.UnCommentSelection_BarItem,
            this.IncIndent_BarItem,
            this.DecIndent_BarItem});
            this.Advanced_ParentBarItem.SeparatorIndices.AddRange(new int[] {
            ((int)(resources.GetObject("Advanced_ParentBarItem.SeparatorIndices")))});
            this.Advanced_ParentBarItem.Style = Syncfusion.Windows.Forms.VisualStyle.Office2007;
            resources.ApplyResources(this.Advanced_ParentBarItem, "Advanced_ParentBarItem");
            // 
            // ToUpper_BarItem
            // 
            this.ToUpper_BarItem.CategoryIndex = 3;
            this.ToUpper_BarItem.CustomTextFont = new Font("Microsoft Sans Serif", 7.071428F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.ToUpper_BarItem.ID = "Make_Uppercase";
            resources.ApplyResources(this.ToUpper_BarItem, "ToUpper_BarItem");
            this.ToUpper_BarItem.Click += new System.EventHandler(this.OnBarItemClick);
            // 
            // ToLower_BarItem
            // 
            this.ToLower_BarItem.CategoryIndex = 3;
            this.ToLower_BarItem.CustomTextFont = new Font("Microsoft Sans Serif", 7.071428F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.ToLower_BarItem.ID = "Make_Lowercase";
            resources.ApplyResources(this.ToLower_BarItem, "ToLower_BarItem");
            this.ToLower_BarItem.Click += new System.EventHandler(this.OnBarItemClick);
            // 
            // CommentSelection_BarItem
            // 
            this.CommentSelection_BarItem.CategoryIndex = 3;
            this.CommentSelection_BarItem.CustomTextFont = new Font("Microsoft Sans Serif", 7.071428F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.CommentSelection_BarItem.ID = "Comment";
            resources.ApplyResources(this.CommentSelection_BarItem, "CommentSelection_BarItem");
            this.CommentSelection_BarItem.ImageList = this.imageList2;
            this.CommentSelection_BarItem.Click += new System.EventHandler(this.OnBarItemClick);
            // 
            // UnCommentSelection_BarItem
            // 
            this.UnCommentSelection_BarItem.CategoryIndex = 3;
            this.UnCommentSelection_BarItem.CustomTextFont = new Font("Microsoft Sans Serif", 7.071428F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.UnCommentSelection_BarItem.ID = "Uncomment";
            resources.ApplyResources(this.UnCommentSelection_BarItem, "UnCommentSelection_BarItem");
            this.UnCommentSelection_BarItem.ImageList = this.imageList2;
            this.UnCommentSelection_BarItem.Click += new System.EventHandler(this.OnBarItemClick);
            // 
            // IncIndent_BarItem
            // 
            this.IncIndent_BarItem.CategoryIndex = 3;
            this.IncIndent_BarItem.CustomTextFont = new Font("Microsoft Sans Serif", 7.071428F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.IncIndent_BarItem.ID = "Indent";
            resources.ApplyResources(this.IncIndent_BarItem, "IncIndent_BarItem");
            this.IncIndent_BarItem.ImageList = this.imageList2;
            this.IncIndent_BarItem.Click += new System.EventHandler(this.OnBarItemClick);
            // 
            // DecIndent_BarItem
            // 
            this.DecIndent_BarItem.CategoryIndex = 3;
            this.DecIndent_BarItem.CustomTextFont = new Font("Microsoft Sans Serif", 7.071428F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.DecIndent_BarItem.ID = "Outdent";
            resources.ApplyResources(this.DecIndent_BarItem, "DecIndent_BarItem");
            this.DecIndent_BarItem.ImageList = this.imageList2;
            this.DecIndent_BarItem.Click += new System.EventHandler(this.OnBarItemClick);
            // 
            // Bookmarks_ParentBarItem
            // 
            this.Bookmarks_ParentBarItem.CategoryIndex = 0;
            this.Bookmarks_ParentBarItem.CustomTextFont = new Font("Microsoft Sans Serif", 7.071428F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.Bookmarks_ParentBarItem.ID = "Bookmarks";
            this.Bookmarks_ParentBarItem.Items.AddRange(new BarItem[] {
            this.ToggleBookmark_BarItem,
            this.EnableBookmark_BarItem,
            this.PrevBookmark_BarItem,
            this.NextBookmark_BarItem,
            this.ClearBookmarks_BarItem,
            this.ClearAllBookmarks_BarItem});
            this.Bookmarks_ParentBarItem.SeparatorIndices.AddRange(new int[] {
            ((int)(resources.GetObject("Bookmarks_ParentBarItem.SeparatorIndices"))),
            ((int)(resources.GetObject("Bookmarks_ParentBarItem.SeparatorIndices1")))});
            this.Bookmarks_ParentBarItem.Style = Syncfusion.Windows.Forms.VisualStyle.Office2007;
            resources.ApplyResources(this.Bookmarks_ParentBarItem, "Bookmarks_ParentBarItem");
            // 
            // ToggleBookmark_BarItem
            // 
            this.ToggleBookmark_BarItem.CategoryIndex = 2;
            this.ToggleBookmark_BarItem.CustomTextFont = new Font("Microsoft Sans Serif", 7.071428F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.ToggleBookmark_BarItem.ID = "ToggleBookmark";
            resources.ApplyResources(this.ToggleBookmark_BarItem, "ToggleBookmark_BarItem");
            this.ToggleBookmark_BarItem.ImageList = this.imageList2;
            this.ToggleBookmark_BarItem.Click += new System.EventHandler(this.OnBarItemClick);
            // 
            // EnableBookmark_BarItem
            // 
            this.EnableBookmark_BarItem.CategoryIndex = 2;
            this.EnableBookmark_BarItem.CustomTextFont = new Font("Microsoft Sans Serif", 7.071428F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.EnableBookmark_BarItem.ID = "AddBookmark";
            resources.ApplyResources(this.EnableBookmark_BarItem, "EnableBookmark_BarItem");
            this.EnableBookmark_BarItem.Click += new System.EventHandler(this.OnBarItemClick);
            // 
            // PrevBookmark_BarItem
            // 
            this.PrevBookmark_BarItem.CategoryIndex = 2;
            this.PrevBookmark_BarItem.CustomTextFont = new Font("Microsoft Sans Serif", 7.071428F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.PrevBookmark_BarItem.ID = "PrevBookmarks";
            resources.ApplyResources(this.PrevBookmark_BarItem, "PrevBookmark_BarItem");
            this.PrevBookmark_BarItem.ImageList = this.imageList2;
            this.PrevBookmark_BarItem.Click += new System.EventHandler(this.OnBarItemClick);
            // 
            // NextBookmark_BarItem
            // 
            this.NextBookmark_BarItem.CategoryIndex = 2;
            this.NextBookmark_BarItem.CustomTextFont = new Font("Microsoft Sans Serif", 7.071428F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.NextBookmark_BarItem.ID = "NextBookmark";
            resources.ApplyResources(this.NextBookmark_BarItem, "NextBookmark_BarItem");
            this.NextBookmark_BarItem.ImageList = this.imageList2;
            this.NextBookmark_BarItem.Click += new System.EventHandler(this.OnBarItemClick);
            // 
            // ClearBookmarks_BarItem
            // 
            this.ClearBookmarks_BarItem.CategoryIndex = 2;
            this.ClearBookmarks_BarItem.CustomTextFont = new Font("Microsoft Sans Serif", 7.071428F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.ClearBookmarks_BarItem.ID = "ClearBookmark";
            resources.ApplyResources(this.ClearBookmarks_BarItem, "ClearBookmarks_BarItem");
            this.ClearBookmarks_BarItem.ImageList = this.imageList2;
            this.ClearBookmarks_BarItem.Click += new System.EventHandler(this.OnBarItemClick);
            // 
            // ClearAllBookmarks_BarItem
            // 
            this.ClearAllBookmarks_BarItem.CategoryIndex = 2;
            this.ClearAllBookmarks_BarItem.CustomTextFont = new Font("Microsoft Sans Serif", 7.071428F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.ClearAllBookmarks_BarItem.ID = "ClearAllBookmarks";
            resources.ApplyResources(this.ClearAllBookmarks_BarItem, "ClearAllBookmarks_BarItem");
            this.ClearAllBookmarks_BarItem.Click += new System.EventHandler(this.OnBarItemClick);
            // 
            // pbiDebug
            // 
            this.pbiDebug.CategoryIndex = 5;
            this.pbiDebug.CustomTextFont = new Font("Microsoft Sans Serif", 7.071428F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.pbiDebug.ID = "menuDebug";
            this.pbiDebug.Items.AddRange(new BarItem[] {
            this.biToggleBreakpoint});
            this.pbiDebug.MergeOrder = 5;
            this.pbiDebug.SeparatorIndices.AddRange(new int[] {
            ((int)(resources.GetObject("pbiDebug.SeparatorIndices")))});
            this.pbiDebug.Style = Syncfusion.Windows.Forms.VisualStyle.Office2007;
            resources.ApplyResources(this.pbiDebug, "pbiDebug");
            this.pbiDebug.UpdateUIMFCStyle = true;
            // 
            // biToggleBreakpoint
            // 
            this.biToggleBreakpoint.CategoryIndex = 5;
            this.biToggleBreakpoint.CustomTextFont = new Font("Microsoft Sans Serif", 7.071428F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.biToggleBreakpoint.ID = "menuDebug_ToggleBreakpoint";
            resources.ApplyResources(this.biToggleBreakpoint, "biToggleBreakpoint");
            this.biToggleBreakpoint.Click += new System.EventHandler(this.OnBarItemClick);
            // 
            // EditChildToolBar
            // 
            resources.ApplyResources(this.EditChildToolBar, "EditChildToolBar");
            this.EditChildToolBar.Items.AddRange(new BarItem[] {
            this.Undo_BarItem,
            this.Redo_BarItem,
            this.Cut_BarItem,
            this.Copy_BarItem,
            this.Paste_BarItem,
            this.CommentSelection_BarItem,
            this.UnCommentSelection_BarItem,
            this.IncIndent_BarItem,
            this.DecIndent_BarItem,
            this.ToggleBookmark_BarItem,
            this.PrevBookmark_BarItem,
            this.NextBookmark_BarItem,
            this.ClearBookmarks_BarItem});
            this.EditChildToolBar.Manager = this.childMenuBar;
            this.EditChildToolBar.MenuItemMergeOrder = 1;
            this.EditChildToolBar.SeparatorIndices.AddRange(new int[] {
            ((int)(resources.GetObject("EditChildToolBar.SeparatorIndices"))),
            ((int)(resources.GetObject("EditChildToolBar.SeparatorIndices1")))});
            // 
            // Config_ParentBarItem
            // 
            this.Config_ParentBarItem.CategoryIndex = 0;
            this.Config_ParentBarItem.CustomTextFont = new Font("Microsoft Sans Serif", 7.071428F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.Config_ParentBarItem.ID = "Config";
            this.Config_ParentBarItem.Items.AddRange(new BarItem[] {
            this.EditorSettings_BarItem});
            this.Config_ParentBarItem.Style = Syncfusion.Windows.Forms.VisualStyle.Office2007;
            resources.ApplyResources(this.Config_ParentBarItem, "Config_ParentBarItem");
            // 
            // EditorSettings_BarItem
            // 
            this.EditorSettings_BarItem.CategoryIndex = 4;
            this.EditorSettings_BarItem.CustomTextFont = new Font("Microsoft Sans Serif", 7.071428F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.EditorSettings_BarItem.ID = "EditorSettings";
            resources.ApplyResources(this.EditorSettings_BarItem, "EditorSettings_BarItem");
            this.EditorSettings_BarItem.Click += new System.EventHandler(this.OnBarItemClick);
            // 
            // EditConfig_ParentBarItem
            // 
            this.EditConfig_ParentBarItem.CategoryIndex = 4;
            this.EditConfig_ParentBarItem.Customizable = false;
            this.EditConfig_ParentBarItem.CustomTextFont = new Font("Microsoft Sans Serif", 7.071428F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.EditConfig_ParentBarItem.ID = "EditConfig";
            resources.ApplyResources(this.EditConfig_ParentBarItem, "EditConfig_ParentBarItem");
            // 
            // parentBarItem1
            // 
            this.parentBarItem1.CategoryIndex = 0;
            this.parentBarItem1.CustomTextFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.parentBarItem1.ID = "&Refactor";
            this.parentBarItem1.Items.AddRange(new BarItem[] {
            this.Rename_BbarItem,
            this.ExtractMethod_BarItem,
            this.EncapsulateField_BarItem,
            this.ExtractInterface_BarItem,
            this.PromoteVar_BarItem,
            this.RemoveParam_BarItem,
            this.ReorderParam_BarItem});
            this.parentBarItem1.MergeOrder = 3;
            this.parentBarItem1.SeparatorIndices.AddRange(new int[] {
            ((int)(resources.GetObject("parentBarItem1.SeparatorIndices"))),
            ((int)(resources.GetObject("parentBarItem1.SeparatorIndices1")))});
            resources.ApplyResources(this.parentBarItem1, "parentBarItem1");
            // 
            // Rename_BbarItem
            // 
            this.Rename_BbarItem.CategoryIndex = 0;
            this.Rename_BbarItem.CustomTextFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Rename_BbarItem.ID = "Rename";
            resources.ApplyResources(this.Rename_BbarItem, "Rename_BbarItem");
            // 
            // ExtractMethod_BarItem
            // 
            this.ExtractMethod_BarItem.CategoryIndex = 0;
            this.ExtractMethod_BarItem.CustomTextFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ExtractMethod_BarItem.ID = "Extract Method";
            resources.ApplyResources(this.ExtractMethod_BarItem, "ExtractMethod_BarItem");
            // 
            // EncapsulateField_BarItem
            // 
            this.EncapsulateField_BarItem.CategoryIndex = 0;
            this.EncapsulateField_BarItem.CustomTextFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.EncapsulateField_BarItem.ID = "Encapsulate Field";
            resources.ApplyResources(this.EncapsulateField_BarItem, "EncapsulateField_BarItem");
            // 
            // ExtractInterface_BarItem
            // 
            this.ExtractInterface_BarItem.CategoryIndex = 0;
            this.ExtractInterface_BarItem.CustomTextFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ExtractInterface_BarItem.ID = "Extract Interface";
            resources.ApplyResources(this.ExtractInterface_BarItem, "ExtractInterface_BarItem");
            // 
            // PromoteVar_BarItem
            // 
            this.PromoteVar_BarItem.CategoryIndex = 0;
            this.PromoteVar_BarItem.CustomTextFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.PromoteVar_BarItem.ID = "Promote Local Variable to Parameter";
            resources.ApplyResources(this.PromoteVar_BarItem, "PromoteVar_BarItem");
            // 
            // RemoveParam_BarItem
            // 
            this.RemoveParam_BarItem.CategoryIndex = 0;
            this.RemoveParam_BarItem.CustomTextFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.RemoveParam_BarItem.ID = "Remove Parameters";
            resources.ApplyResources(this.RemoveParam_BarItem, "RemoveParam_BarItem");
            // 
            // ReorderParam_BarItem
            // 
            this.ReorderParam_BarItem.CategoryIndex = 0;
            this.ReorderParam_BarItem.CustomTextFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ReorderParam_BarItem.ID = "Reorder Parameters";
            resources.ApplyResources(this.ReorderParam_BarItem, "ReorderParam_BarItem");
            // 
            // CodeEditorBase
            // 
            resources.ApplyResources(this, "$this");
            this.ColorScheme = Syncfusion.Windows.Forms.Office2007Theme.Blue;
            this.Controls.Add(this.DPEditControl);
            this.KeyPreview = true;
            this.Name = "CodeEditorBase";
            this.Load += new System.EventHandler(this.CodeEditorBase_Load);
            this.FormClosing += new FormClosingEventHandler(this.CodeEditorBase_FormClosing);
            this.KeyDown += new KeyEventHandler(this.CodeEditorBase_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.DPEditControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.childMenuBar)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
