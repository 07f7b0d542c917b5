namespace Mireto.DP.Controls.Controls {
    partial class SolutionExplorerView {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SolutionExplorerView));
            Syncfusion.Windows.Forms.Tools.TreeNodeAdvStyleInfo treeNodeAdvStyleInfo1 = new Syncfusion.Windows.Forms.Tools.TreeNodeAdvStyleInfo();
            this.panelSolutionExplorer = new System.Windows.Forms.Panel();
            this.tvSolutionExplorer = new Syncfusion.Windows.Forms.Tools.TreeViewAdv();
            this.dockingImageList = new System.Windows.Forms.ImageList(this.components);
            this.solutionExplorerToolBar = new Syncfusion.Windows.Forms.Tools.XPMenus.XPToolBar();
            this.viewCodeBarItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.viewDesignerBarItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.refreshBarItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.showAllFilesBarItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.propertiesBarItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.popupMenu = new Syncfusion.Windows.Forms.Tools.XPMenus.PopupMenu(this.components);
            this.parentBarItem = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();

            this.panelSolutionExplorer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tvSolutionExplorer)).BeginInit();
            this.SuspendLayout();
            // 
            // panelSolutionExplorer
            // 
            this.panelSolutionExplorer.AccessibleDescription = null;
            this.panelSolutionExplorer.AccessibleName = null;
            resources.ApplyResources(this.panelSolutionExplorer, "panelSolutionExplorer");
            this.panelSolutionExplorer.BackgroundImage = null;
            this.panelSolutionExplorer.Controls.Add(this.tvSolutionExplorer);
            this.panelSolutionExplorer.Controls.Add(this.solutionExplorerToolBar);
            this.panelSolutionExplorer.Font = null;
            this.panelSolutionExplorer.Name = "panelSolutionExplorer";
            // 
            // tvSolutionExplorer
            // 
            this.tvSolutionExplorer.AccessibleDescription = null;
            this.tvSolutionExplorer.AccessibleName = null;
            resources.ApplyResources(this.tvSolutionExplorer, "tvSolutionExplorer");
            this.tvSolutionExplorer.BackgroundImage = null;
            // 
            // tvSolutionExplorer.BaseStylePairs
            // 
            treeNodeAdvStyleInfo1.EnsureDefaultOptionedChild = true;
            this.tvSolutionExplorer.BaseStylePairs.AddRange(new Syncfusion.Windows.Forms.Tools.StyleNamePair[] {
            new Syncfusion.Windows.Forms.Tools.StyleNamePair("Standard", treeNodeAdvStyleInfo1)});
            this.tvSolutionExplorer.Font = null;
            // 
            // tvSolutionExplorer.HelpTextControl
            // 
            this.tvSolutionExplorer.HelpTextControl.AccessibleDescription = null;
            this.tvSolutionExplorer.HelpTextControl.AccessibleName = null;
            this.tvSolutionExplorer.HelpTextControl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tvSolutionExplorer.HelpTextControl.Anchor")));
            this.tvSolutionExplorer.HelpTextControl.AutoScroll = ((bool)(resources.GetObject("tvSolutionExplorer.HelpTextControl.AutoScroll")));
            this.tvSolutionExplorer.HelpTextControl.AutoSize = ((bool)(resources.GetObject("tvSolutionExplorer.HelpTextControl.AutoSize")));
            this.tvSolutionExplorer.HelpTextControl.AutoSizeMode = ((System.Windows.Forms.AutoSizeMode)(resources.GetObject("tvSolutionExplorer.HelpTextControl.AutoSizeMode")));
            this.tvSolutionExplorer.HelpTextControl.BackgroundImage = null;
            this.tvSolutionExplorer.HelpTextControl.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("tvSolutionExplorer.HelpTextControl.BackgroundImageLayout")));
            this.tvSolutionExplorer.HelpTextControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tvSolutionExplorer.HelpTextControl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tvSolutionExplorer.HelpTextControl.Dock")));
            this.tvSolutionExplorer.HelpTextControl.Font = null;
            this.tvSolutionExplorer.HelpTextControl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tvSolutionExplorer.HelpTextControl.ImeMode")));
            this.tvSolutionExplorer.HelpTextControl.Location = ((System.Drawing.Point)(resources.GetObject("tvSolutionExplorer.HelpTextControl.Location")));
            this.tvSolutionExplorer.HelpTextControl.Name = "helpText";
            this.tvSolutionExplorer.HelpTextControl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tvSolutionExplorer.HelpTextControl.RightToLeft")));
            this.tvSolutionExplorer.HelpTextControl.Size = ((System.Drawing.Size)(resources.GetObject("tvSolutionExplorer.HelpTextControl.Size")));
            this.tvSolutionExplorer.HelpTextControl.TabIndex = ((int)(resources.GetObject("tvSolutionExplorer.HelpTextControl.TabIndex")));
            this.tvSolutionExplorer.HelpTextControl.Text = resources.GetString("tvSolutionExplorer.HelpTextControl.Text");
            this.tvSolutionExplorer.HelpTextControl.Visible = ((bool)(resources.GetObject("tvSolutionExplorer.HelpTextControl.Visible")));
            this.tvSolutionExplorer.LabelEdit = true;
            this.tvSolutionExplorer.LeftImageList = this.dockingImageList;
            this.tvSolutionExplorer.Name = "tvSolutionExplorer";
            // 
            // tvSolutionExplorer.ToolTipControl
            // 
            this.tvSolutionExplorer.ToolTipControl.AccessibleDescription = null;
            this.tvSolutionExplorer.ToolTipControl.AccessibleName = null;
            this.tvSolutionExplorer.ToolTipControl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tvSolutionExplorer.ToolTipControl.Anchor")));
            this.tvSolutionExplorer.ToolTipControl.AutoScroll = ((bool)(resources.GetObject("tvSolutionExplorer.ToolTipControl.AutoScroll")));
            this.tvSolutionExplorer.ToolTipControl.AutoSize = ((bool)(resources.GetObject("tvSolutionExplorer.ToolTipControl.AutoSize")));
            this.tvSolutionExplorer.ToolTipControl.AutoSizeMode = ((System.Windows.Forms.AutoSizeMode)(resources.GetObject("tvSolutionExplorer.ToolTipControl.AutoSizeMode")));
            this.tvSolutionExplorer.ToolTipControl.BackColor = System.Drawing.SystemColors.Info;
            this.tvSolutionExplorer.ToolTipControl.BackgroundImage = null;
            this.tvSolutionExplorer.ToolTipControl.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("tvSolutionExplorer.ToolTipControl.BackgroundImageLayout")));
            this.tvSolutionExplorer.ToolTipControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tvSolutionExplorer.ToolTipControl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tvSolutionExplorer.ToolTipControl.Dock")));
            this.tvSolutionExplorer.ToolTipControl.Font = null;
            this.tvSolutionExplorer.ToolTipControl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tvSolutionExplorer.ToolTipControl.ImeMode")));
            this.tvSolutionExplorer.ToolTipControl.Location = ((System.Drawing.Point)(resources.GetObject("tvSolutionExplorer.ToolTipControl.Location")));
            this.tvSolutionExplorer.ToolTipControl.Name = "toolTip";
            this.tvSolutionExplorer.ToolTipControl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tvSolutionExplorer.ToolTipControl.RightToLeft")));
            this.tvSolutionExplorer.ToolTipControl.Size = ((System.Drawing.Size)(resources.GetObject("tvSolutionExplorer.ToolTipControl.Size")));
            this.tvSolutionExplorer.ToolTipControl.TabIndex = ((int)(resources.GetObject("tvSolutionExplorer.ToolTipControl.TabIndex")));
            this.tvSolutionExplorer.ToolTipControl.Text = resources.GetString("tvSolutionExplorer.ToolTipControl.Text");
            this.tvSolutionExplorer.ToolTipControl.Visible = ((bool)(resources.GetObject("tvSolutionExplorer.ToolTipControl.Visible")));
            this.tvSolutionExplorer.AfterSelect += new System.EventHandler(this.tvSolutionExplorer_AfterSelect);
            this.tvSolutionExplorer.NodeEditorValidating += new Syncfusion.Windows.Forms.Tools.TreeNodeAdvCancelableEditEventHandler(this.tvSolutionExplorer_NodeEditorValidating);
            this.tvSolutionExplorer.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tvSolutionExplorer_KeyDown);
            this.tvSolutionExplorer.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.tvSolutionExplorer_MouseDoubleClick);
            this.tvSolutionExplorer.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvSolutionExplorer_MouseDown);
            this.tvSolutionExplorer.BeforeEdit += new Syncfusion.Windows.Forms.Tools.TreeViewAdvBeforeEditEventHandler(this.tvSolutionExplorer_BeforeEdit);
            this.tvSolutionExplorer.NodeEditorValidated += new Syncfusion.Windows.Forms.Tools.TreeNodeAdvEditEventHandler(this.tvSolutionExplorer_NodeEditorValidated);
            // 
            // dockingImageList
            // 
            this.dockingImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("dockingImageList.ImageStream")));
            this.dockingImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.dockingImageList.Images.SetKeyName(0, "");
            this.dockingImageList.Images.SetKeyName(1, "");
            this.dockingImageList.Images.SetKeyName(2, "");
            this.dockingImageList.Images.SetKeyName(3, "");
            this.dockingImageList.Images.SetKeyName(4, "");
            this.dockingImageList.Images.SetKeyName(5, "");
            this.dockingImageList.Images.SetKeyName(6, "");
            this.dockingImageList.Images.SetKeyName(7, "ParseEngine.ico");
            this.dockingImageList.Images.SetKeyName(8, "POM.ico");
            this.dockingImageList.Images.SetKeyName(9, "Folder.ico");
            this.dockingImageList.Images.SetKeyName(10, "Remember kids, always read your READMEs!.ico");
            this.dockingImageList.Images.SetKeyName(11, "Acquired Files.ico");
            this.dockingImageList.Images.SetKeyName(12, "Configuration Files or Utilities.ico");
            this.dockingImageList.Images.SetKeyName(13, "System Files, or Gears. Sprint sucks..ico");
            // 
            // solutionExplorerToolBar
            // 
            this.solutionExplorerToolBar.AccessibleDescription = null;
            this.solutionExplorerToolBar.AccessibleName = null;
            resources.ApplyResources(this.solutionExplorerToolBar, "solutionExplorerToolBar");
            this.solutionExplorerToolBar.BackColor = System.Drawing.Color.Transparent;
            this.solutionExplorerToolBar.BackgroundImage = null;
            this.solutionExplorerToolBar.Bar.BarName = ((string)(resources.GetString("resource.BarName")));
            this.solutionExplorerToolBar.Bar.Caption = null;
            this.solutionExplorerToolBar.Bar.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.viewCodeBarItem,
            this.viewDesignerBarItem,
            this.refreshBarItem,
            this.showAllFilesBarItem,
            this.propertiesBarItem});
            this.solutionExplorerToolBar.Bar.Manager = null;
            this.solutionExplorerToolBar.Bar.SeparatorIndices.AddRange(new int[] {
            ((int)(resources.GetObject("resource.SeparatorIndices"))),
            ((int)(resources.GetObject("resource.SeparatorIndices1")))});
            this.solutionExplorerToolBar.Font = null;
            this.solutionExplorerToolBar.Name = "solutionExplorerToolBar";
            this.solutionExplorerToolBar.SeparatorIndices.AddRange(new int[] {
            2,
            4});
            this.solutionExplorerToolBar.Style = Syncfusion.Windows.Forms.VisualStyle.Office2007Outlook;
            // 
            // viewCodeBarItem
            // 
            resources.ApplyResources(this.viewCodeBarItem, "viewCodeBarItem");
            this.viewCodeBarItem.ID = "viewCodeBarItem";
            this.viewCodeBarItem.ImageList = this.dockingImageList;
            this.viewCodeBarItem.Click += new System.EventHandler(this.onBarItem_Click);
            // 
            // viewDesignerBarItem
            // 
            resources.ApplyResources(this.viewDesignerBarItem, "viewDesignerBarItem");
            this.viewDesignerBarItem.ID = "viewDesignerBarItem";
            this.viewDesignerBarItem.ImageList = this.dockingImageList;
            this.viewDesignerBarItem.Click += new System.EventHandler(this.onBarItem_Click);
            // 
            // refreshBarItem
            // 
            resources.ApplyResources(this.refreshBarItem, "refreshBarItem");
            this.refreshBarItem.HandleDoubleClick = true;
            this.refreshBarItem.ID = "refreshBarItem";
            this.refreshBarItem.ImageList = this.dockingImageList;
            this.refreshBarItem.Click += new System.EventHandler(this.onBarItem_Click);
            // 
            // showAllFilesBarItem
            // 
            resources.ApplyResources(this.showAllFilesBarItem, "showAllFilesBarItem");
            this.showAllFilesBarItem.ID = "showAllFilesBarItem";
            this.showAllFilesBarItem.ImageList = this.dockingImageList;
            this.showAllFilesBarItem.UpdateUIOnAppIdle = true;
            this.showAllFilesBarItem.Click += new System.EventHandler(this.onBarItem_Click);
            // 
            // propertiesBarItem
            // 
            resources.ApplyResources(this.propertiesBarItem, "propertiesBarItem");
            this.propertiesBarItem.ID = "propertiesBarItem";
            this.propertiesBarItem.ImageList = this.dockingImageList;
            this.propertiesBarItem.Click += new System.EventHandler(this.onBarItem_Click);
            // 
            // popupMenu.ParentBarItem
            // 
            this.popupMenu.ParentBarItem = this.parentBarItem;
            // 
            // parentBarItem
            // 
            resources.ApplyResources(this.parentBarItem, "parentBarItem");
            // 
            // SolutionExplorerView
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.panelSolutionExplorer);
            this.Font = null;
            this.Name = "SolutionExplorerView";
            this.panelSolutionExplorer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tvSolutionExplorer)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ImageList dockingImageList;
        private System.Windows.Forms.Panel panelSolutionExplorer;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem propertiesBarItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem refreshBarItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem showAllFilesBarItem;
        public Syncfusion.Windows.Forms.Tools.XPMenus.XPToolBar solutionExplorerToolBar;
        private Syncfusion.Windows.Forms.Tools.TreeViewAdv tvSolutionExplorer;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem viewCodeBarItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem viewDesignerBarItem;
        private static Syncfusion.Windows.Forms.Tools.TreeNodeAdv m_solutionNode;
        private Syncfusion.Windows.Forms.Tools.XPMenus.PopupMenu popupMenu;
        private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem parentBarItem;
    }
}
