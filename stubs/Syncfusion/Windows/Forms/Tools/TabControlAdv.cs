// Stand-in for Syncfusion's TabControlAdv/TabPageAdv over the Windows Forms TabControl/TabPage.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    /// <summary>The tab header strip's extra buttons (shown or not).</summary>
    public class TabPrimitivesHost
    {
        public bool Visible { get; set; }
    }

    /// <summary>Renderer type set through TabControlAdv.TabStyle (the tabs look like Windows Forms tabs).</summary>
    public class TabRendererWhidbey { }

    public class TabControlAdv : TabControl, ISupportInitialize
    {
        private int m_tabGap;

        public TabControlAdv()
        {
            TabPrimitivesHost = new TabPrimitivesHost();
        }

        public TabPrimitivesHost TabPrimitivesHost { get; private set; }

        /// <summary>Extra horizontal room around each tab's text.</summary>
        public int TabGap
        {
            get { return m_tabGap; }
            set
            {
                m_tabGap = value;
                Padding = new Point(Math.Max(value, 0), Padding.Y);
            }
        }

        public Type TabStyle { get; set; }

        public bool ThemesEnabled { get; set; }

        /// <summary>Set on the tab strip of a TabbedMDIManager (docked just above the MDI area).</summary>
        internal bool IsMdiTabStrip { get; set; }

        public void BeginInit() { }

        public void EndInit() { }

        protected override Control.ControlCollection CreateControlsInstance()
        {
            return new PageCollection(this);
        }

        /// <summary>
        /// Takes tab pages only and leaves out (and does not order) any other control, such as the
        /// icon window an ErrorProvider puts beside a tab page it marks (its icon is then not shown).
        /// </summary>
        private class PageCollection : ControlCollection
        {
            public PageCollection(TabControl owner) : base(owner) { }

            public override void Add(Control value)
            {
                if (value is TabPage)
                    base.Add(value);
            }

            public override void SetChildIndex(Control child, int newIndex)
            {
                if (Contains(child))
                    base.SetChildIndex(child, newIndex);
            }
        }
    }

    public class TabPageAdv : TabPage
    {
        public TabPageAdv() { }

        public TabPageAdv(string text) : base(text) { }

        public Image Image { get; set; }

        public Size ImageSize { get; set; }

        public bool ThemesEnabled { get; set; }
    }
}
