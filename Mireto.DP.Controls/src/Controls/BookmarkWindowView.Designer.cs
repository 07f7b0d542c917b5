namespace Mireto.DP.Controls.Controls
{
    partial class BookmarkWindowView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BookmarkWindowView));
            Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeNodeAdvSubItemStyleInfo treeNodeAdvSubItemStyleInfo1 = new Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeNodeAdvSubItemStyleInfo();
            Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeNodeAdvStyleInfo treeNodeAdvStyleInfo1 = new Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeNodeAdvStyleInfo();
            Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeColumnAdvStyleInfo treeColumnAdvStyleInfo1 = new Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeColumnAdvStyleInfo();
            Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeColumnAdv treeColumnAdv1 = new Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeColumnAdv();
            Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeColumnAdv treeColumnAdv2 = new Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeColumnAdv();
            Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeColumnAdv treeColumnAdv3 = new Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeColumnAdv();
            Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeColumnAdv treeColumnAdv4 = new Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeColumnAdv();
            Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeColumnAdv treeColumnAdv5 = new Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeColumnAdv();
            Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeColumnAdv treeColumnAdv6 = new Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeColumnAdv();
            this.mctvTreeView = new Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.MultiColumnTreeView();
            this.xpToolBar = new Syncfusion.Windows.Forms.Tools.XPMenus.XPToolBar();
            this.biCreateFolder = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.ilHeader = new System.Windows.Forms.ImageList(this.components);
            this.biDeleteItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            ((System.ComponentModel.ISupportInitialize)(this.mctvTreeView)).BeginInit();
            this.SuspendLayout();
            // 
            // mctvTreeView
            // 
            this.mctvTreeView.AccessibleDescription = null;
            this.mctvTreeView.AccessibleName = null;
            this.mctvTreeView.AllowDrop = true;
            resources.ApplyResources(this.mctvTreeView, "mctvTreeView");
            this.mctvTreeView.AutoAdjustMultiLineHeight = true;
            this.mctvTreeView.BackgroundImage = null;
            treeNodeAdvStyleInfo1.ClosedImage = null;
            treeNodeAdvStyleInfo1.CollapsedImage = null;
            treeNodeAdvStyleInfo1.ExpandedImage = null;
            treeNodeAdvStyleInfo1.LeftImage = null;
            resources.ApplyResources(treeNodeAdvStyleInfo1, "treeNodeAdvStyleInfo1");
            treeNodeAdvStyleInfo1.NoChildrenImage = null;
            treeNodeAdvStyleInfo1.OpenImage = null;
            treeNodeAdvStyleInfo1.RightImage = null;
            treeNodeAdvStyleInfo1.ShowCheckBox = true;
            treeNodeAdvStyleInfo1.ShowOptionButton = false;
            treeNodeAdvStyleInfo1.ThemesEnabled = true;
            resources.ApplyResources(treeColumnAdvStyleInfo1, "treeColumnAdvStyleInfo1");
            this.mctvTreeView.BaseStylePairs.AddRange(new Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.StyleNamePair[] {
            new Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.StyleNamePair("Standard - SubItem", treeNodeAdvSubItemStyleInfo1),
            new Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.StyleNamePair("Standard", treeNodeAdvStyleInfo1),
            new Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.StyleNamePair("Standard - Column", treeColumnAdvStyleInfo1)});
            resources.ApplyResources(treeColumnAdv1, "treeColumnAdv1");
            treeColumnAdv1.Highlighted = false;
            treeColumnAdv1.LeftImage = null;
            treeColumnAdv1.RightImage = null;
            treeColumnAdv1.Width = 200;
            resources.ApplyResources(treeColumnAdv2, "treeColumnAdv2");
            treeColumnAdv2.Highlighted = false;
            treeColumnAdv2.LeftImage = null;
            treeColumnAdv2.RightImage = null;
            treeColumnAdv2.Visible = false;
            treeColumnAdv2.Width = 0;
            resources.ApplyResources(treeColumnAdv3, "treeColumnAdv3");
            treeColumnAdv3.Highlighted = false;
            treeColumnAdv3.LeftImage = null;
            treeColumnAdv3.RightImage = null;
            treeColumnAdv3.Visible = false;
            treeColumnAdv3.Width = 0;
            resources.ApplyResources(treeColumnAdv4, "treeColumnAdv4");
            treeColumnAdv4.Highlighted = false;
            treeColumnAdv4.LeftImage = null;
            treeColumnAdv4.RightImage = null;
            treeColumnAdv4.Width = 800;
            resources.ApplyResources(treeColumnAdv5, "treeColumnAdv5");
            treeColumnAdv5.Highlighted = false;
            treeColumnAdv5.LeftImage = null;
            treeColumnAdv5.RightImage = null;
            resources.ApplyResources(treeColumnAdv6, "treeColumnAdv6");
            treeColumnAdv6.Highlighted = false;
            treeColumnAdv6.LeftImage = null;
            treeColumnAdv6.RightImage = null;
            treeColumnAdv6.Visible = false;
            treeColumnAdv6.Width = 0;
            this.mctvTreeView.Columns.AddRange(new Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeColumnAdv[] {
            treeColumnAdv1,
            treeColumnAdv2,
            treeColumnAdv3,
            treeColumnAdv4,
            treeColumnAdv5,
            treeColumnAdv6});
            this.mctvTreeView.ColumnsHeaderBackground = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Control);
            this.mctvTreeView.Font = null;
            this.mctvTreeView.FullRowSelect = true;
            // 
            // 
            // 
            this.mctvTreeView.HelpTextControl.AccessibleDescription = null;
            this.mctvTreeView.HelpTextControl.AccessibleName = null;
            this.mctvTreeView.HelpTextControl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mctvTreeView.HelpTextControl.Anchor")));
            this.mctvTreeView.HelpTextControl.AutoScroll = ((bool)(resources.GetObject("mctvTreeView.HelpTextControl.AutoScroll")));
            this.mctvTreeView.HelpTextControl.AutoSize = ((bool)(resources.GetObject("mctvTreeView.HelpTextControl.AutoSize")));
            this.mctvTreeView.HelpTextControl.AutoSizeMode = ((System.Windows.Forms.AutoSizeMode)(resources.GetObject("mctvTreeView.HelpTextControl.AutoSizeMode")));
            this.mctvTreeView.HelpTextControl.BackgroundImage = null;
            this.mctvTreeView.HelpTextControl.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("mctvTreeView.HelpTextControl.BackgroundImageLayout")));
            this.mctvTreeView.HelpTextControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mctvTreeView.HelpTextControl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mctvTreeView.HelpTextControl.Dock")));
            this.mctvTreeView.HelpTextControl.Font = null;
            this.mctvTreeView.HelpTextControl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mctvTreeView.HelpTextControl.ImeMode")));
            this.mctvTreeView.HelpTextControl.Location = ((System.Drawing.Point)(resources.GetObject("mctvTreeView.HelpTextControl.Location")));
            this.mctvTreeView.HelpTextControl.Name = "m_helpText";
            this.mctvTreeView.HelpTextControl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mctvTreeView.HelpTextControl.RightToLeft")));
            this.mctvTreeView.HelpTextControl.Size = ((System.Drawing.Size)(resources.GetObject("mctvTreeView.HelpTextControl.Size")));
            this.mctvTreeView.HelpTextControl.TabIndex = ((int)(resources.GetObject("mctvTreeView.HelpTextControl.TabIndex")));
            this.mctvTreeView.HelpTextControl.Text = resources.GetString("mctvTreeView.HelpTextControl.Text");
            this.mctvTreeView.HelpTextControl.Visible = ((bool)(resources.GetObject("mctvTreeView.HelpTextControl.Visible")));
            this.mctvTreeView.HotTracking = true;
            this.mctvTreeView.KeepDragCapturePoint = true;
            this.mctvTreeView.LabelEdit = true;
            this.mctvTreeView.Name = "mctvTreeView";
            this.mctvTreeView.Office2007ScrollBars = true;
            this.mctvTreeView.ShowCheckBoxes = true;
            this.mctvTreeView.ThemesEnabled = true;
            // 
            // 
            // 
            this.mctvTreeView.ToolTipControl.AccessibleDescription = null;
            this.mctvTreeView.ToolTipControl.AccessibleName = null;
            this.mctvTreeView.ToolTipControl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mctvTreeView.ToolTipControl.Anchor")));
            this.mctvTreeView.ToolTipControl.AutoScroll = ((bool)(resources.GetObject("mctvTreeView.ToolTipControl.AutoScroll")));
            this.mctvTreeView.ToolTipControl.AutoSize = ((bool)(resources.GetObject("mctvTreeView.ToolTipControl.AutoSize")));
            this.mctvTreeView.ToolTipControl.AutoSizeMode = ((System.Windows.Forms.AutoSizeMode)(resources.GetObject("mctvTreeView.ToolTipControl.AutoSizeMode")));
            this.mctvTreeView.ToolTipControl.BackColor = System.Drawing.SystemColors.Info;
            this.mctvTreeView.ToolTipControl.BackgroundImage = null;
            this.mctvTreeView.ToolTipControl.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("mctvTreeView.ToolTipControl.BackgroundImageLayout")));
            this.mctvTreeView.ToolTipControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mctvTreeView.ToolTipControl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mctvTreeView.ToolTipControl.Dock")));
            this.mctvTreeView.ToolTipControl.Font = null;
            this.mctvTreeView.ToolTipControl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("mctvTreeView.ToolTipControl.ImeMode")));
            this.mctvTreeView.ToolTipControl.Location = ((System.Drawing.Point)(resources.GetObject("mctvTreeView.ToolTipControl.Location")));
            this.mctvTreeView.ToolTipControl.Name = "m_toolTip";
            this.mctvTreeView.ToolTipControl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mctvTreeView.ToolTipControl.RightToLeft")));
            this.mctvTreeView.ToolTipControl.Size = ((System.Drawing.Size)(resources.GetObject("mctvTreeView.ToolTipControl.Size")));
            this.mctvTreeView.ToolTipControl.TabIndex = ((int)(resources.GetObject("mctvTreeView.ToolTipControl.TabIndex")));
            this.mctvTreeView.ToolTipControl.Text = resources.GetString("mctvTreeView.ToolTipControl.Text");
            this.mctvTreeView.ToolTipControl.Visible = ((bool)(resources.GetObject("mctvTreeView.ToolTipControl.Visible")));
            this.mctvTreeView.AfterSelect += new System.EventHandler(this.mctvTreeView_AfterSelect);
            this.mctvTreeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.mctvTreeView_ItemDrag);
            this.mctvTreeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mctvTreeView_KeyDown);
            this.mctvTreeView.DragOver += new System.Windows.Forms.DragEventHandler(this.mctvTreeView_DragOver);
            this.mctvTreeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.mctvTreeView_DragDrop);
            this.mctvTreeView.NodeEditorValidated += new Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.TreeNodeAdvEditEventHandler(this.mctvTreeView_NodeEditorValidated);
            // 
            // xpToolBar
            // 
            this.xpToolBar.AccessibleDescription = null;
            this.xpToolBar.AccessibleName = null;
            resources.ApplyResources(this.xpToolBar, "xpToolBar");
            this.xpToolBar.BackColor = System.Drawing.Color.Transparent;
            this.xpToolBar.BackgroundImage = null;
            // 
            // 
            // 
            this.xpToolBar.Bar.BarName = resources.GetString("resource.BarName");
            this.xpToolBar.Bar.Caption = null;
            this.xpToolBar.Bar.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.biCreateFolder,
            this.biDeleteItem});
            this.xpToolBar.Bar.Manager = null;
            this.xpToolBar.Font = null;
            this.xpToolBar.Name = "xpToolBar";
            this.xpToolBar.Style = Syncfusion.Windows.Forms.VisualStyle.Office2007;
            this.xpToolBar.ThemesEnabled = true;
            // 
            // biCreateFolder
            // 
            resources.ApplyResources(this.biCreateFolder, "biCreateFolder");
            this.biCreateFolder.ID = "Create Folder";
            this.biCreateFolder.ImageList = this.ilHeader;
            this.biCreateFolder.Click += new System.EventHandler(this.biCreateFolder_Click);
            // 
            // ilHeader
            // 
            this.ilHeader.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilHeader.ImageStream")));
            this.ilHeader.TransparentColor = System.Drawing.Color.Magenta;
            this.ilHeader.Images.SetKeyName(0, "folder_new.png");
            this.ilHeader.Images.SetKeyName(1, "Delete_Bookmark.png");
            // 
            // biDeleteItem
            // 
            resources.ApplyResources(this.biDeleteItem, "biDeleteItem");
            this.biDeleteItem.ID = "Delete Item";
            this.biDeleteItem.ImageList = this.ilHeader;
            this.biDeleteItem.Click += new System.EventHandler(this.biDeleteItem_Click);
            // 
            // BookmarkWindowView
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.mctvTreeView);
            this.Controls.Add(this.xpToolBar);
            this.Font = null;
            this.Name = "BookmarkWindowView";
            this.Load += new System.EventHandler(this.BookmarkWindowView_Load);
            ((System.ComponentModel.ISupportInitialize)(this.mctvTreeView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Syncfusion.Windows.Forms.Tools.MultiColumnTreeView.MultiColumnTreeView mctvTreeView;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem biCreateFolder;
        public Syncfusion.Windows.Forms.Tools.XPMenus.XPToolBar xpToolBar;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem biDeleteItem;
        private System.Windows.Forms.ImageList ilHeader;
    }
}
