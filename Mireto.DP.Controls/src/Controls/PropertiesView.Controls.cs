/*
 * A properties panel control that wraps a PropertyGrid with its own two-button toolbar for
 * switching between categorized and alphabetical sorting. It also re-raises each grid edit as its
 * own PropertyChanged event. The constructor calls InitializeComponent, which builds the child
 * controls, loads layout and images from resources, and attaches the click and value-changed
 * handlers.
 */
namespace Mireto.DP.Controls.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using Mireto.DP.PSCore.Common.BaseControls;
    using Mireto.DP.PSCore.Common.EventArguments;
    using Syncfusion.Windows.Forms;
    using Syncfusion.Windows.Forms.Tools.XPMenus;

    public class PropertiesView : BaseUserControl
    {
        public PropertiesView()
        {
            this.InitializeComponent();
        }

        private void alphabeticBarItem_Click(object sender, EventArgs e)
        {
            // Shows every property in one flat alphabetical list, with no category headings.
            this.propertyGrid.PropertySort = PropertySort.Alphabetical;
        }

        private void catergorizedBarItem_Click(object sender, EventArgs e)
        {
            // Groups properties by category and sorts them alphabetically inside each group.
            this.propertyGrid.PropertySort = PropertySort.CategorizedAlphabetical;
        }

        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on an explicit Dispose, not from the finalizer.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid's built-in toolbar is hidden, so the two custom bar items are the only sort
        /// controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertiesView));
            this.dockingImageList = new System.Windows.Forms.ImageList(this.components);
            this.panelProperties = new System.Windows.Forms.Panel();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.propertiesToolBar = new Syncfusion.Windows.Forms.Tools.XPMenus.XPToolBar();
            this.catergorizedBarItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.alphabeticBarItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.panelProperties.SuspendLayout();
            base.SuspendLayout();
            this.dockingImageList.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("dockingImageList.ImageStream");
            this.dockingImageList.TransparentColor = Color.Transparent;
            this.dockingImageList.Images.SetKeyName(0, "");
            this.dockingImageList.Images.SetKeyName(1, "");
            this.panelProperties.AccessibleDescription = null;
            this.panelProperties.AccessibleName = null;
            resources.ApplyResources(this.panelProperties, "panelProperties");
            this.panelProperties.BackgroundImage = null;
            this.panelProperties.Controls.Add(this.propertyGrid);
            this.panelProperties.Controls.Add(this.propertiesToolBar);
            this.panelProperties.Font = null;
            this.panelProperties.Name = "panelProperties";
            this.propertyGrid.AccessibleDescription = null;
            this.propertyGrid.AccessibleName = null;
            resources.ApplyResources(this.propertyGrid, "propertyGrid");
            this.propertyGrid.BackColor = SystemColors.Control;
            this.propertyGrid.BackgroundImage = null;
            this.propertyGrid.LineColor = SystemColors.Control;
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.ToolbarVisible = false;
            this.propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
            this.propertiesToolBar.AccessibleDescription = null;
            this.propertiesToolBar.AccessibleName = null;
            resources.ApplyResources(this.propertiesToolBar, "propertiesToolBar");
            this.propertiesToolBar.BackColor = Color.Transparent;
            this.propertiesToolBar.BackgroundImage = null;
            this.propertiesToolBar.Bar.BarName = resources.GetString("resource.BarName");
            this.propertiesToolBar.Bar.Caption = null;
            this.propertiesToolBar.Bar.Items.AddRange(new BarItem[] { this.catergorizedBarItem, this.alphabeticBarItem });
            this.propertiesToolBar.Bar.Manager = null;
            this.propertiesToolBar.Bar.SeparatorIndices.AddRange(new int[] { (int)resources.GetObject("resource.SeparatorIndices"), (int)resources.GetObject("resource.SeparatorIndices1") });
            this.propertiesToolBar.Name = "propertiesToolBar";
            this.propertiesToolBar.SeparatorIndices.AddRange(new int[] { 2, 4 });
            this.propertiesToolBar.Style = VisualStyle.Office2007;
            this.catergorizedBarItem.CustomTextFont = new Font("Microsoft Sans Serif", 8.25f);
            resources.ApplyResources(this.catergorizedBarItem, "catergorizedBarItem");
            this.catergorizedBarItem.ImageList = this.dockingImageList;
            this.catergorizedBarItem.Click += new EventHandler(this.catergorizedBarItem_Click);
            this.alphabeticBarItem.CustomTextFont = new Font("Microsoft Sans Serif", 8.25f);
            resources.ApplyResources(this.alphabeticBarItem, "alphabeticBarItem");
            this.alphabeticBarItem.ImageList = this.dockingImageList;
            this.alphabeticBarItem.Click += new EventHandler(this.alphabeticBarItem_Click);
            base.AccessibleDescription = null;
            base.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            base.Controls.Add(this.panelProperties);
            this.Font = null;
            base.Name = "PropertiesView";
            this.panelProperties.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // With no handlers attached, the edit is not reported anywhere.
            if (this.PropertyChanged != null)
            {
                // Subscribers get the grid's selected object, not the property that changed or its
                // old value.
                this.PropertyChanged(this, new CustomEventArgs<object>(this.propertyGrid.SelectedObject));
            }
        }

        private BarItem alphabeticBarItem;
        private BarItem catergorizedBarItem;
        private System.ComponentModel.IContainer components;
        private ImageList dockingImageList;
        private Panel panelProperties;
        /// <summary>
        /// Public, so code outside the control can reach the toolbar and grid directly.
        /// </summary>
        public XPToolBar propertiesToolBar;
        public PropertyGrid propertyGrid;

        /// <summary>
        /// Browsable(true) lists this event in the designer's event list.
        /// </summary>
        [Browsable(true)]
        public event EventHandler<CustomEventArgs<object>> PropertyChanged;
    }
}
