// Stand-in for Syncfusion's TabbedMDIManager: the MDI children of a form are shown maximized, with a
// tab strip above the MDI area holding one tab per child; choosing a tab activates its child, and a
// right click on a tab shows ContextMenuItem as a menu.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools.XPMenus;

namespace Syncfusion.Windows.Forms.Tools
{
    public class TabbedMDITabControlEventArgs : EventArgs
    {
        public TabbedMDITabControlEventArgs(TabControlAdv tabControl)
        {
            TabControl = tabControl;
        }

        public TabControlAdv TabControl { get; private set; }
    }

    public delegate void TabbedMDITabControlEventHandler(object sender, TabbedMDITabControlEventArgs args);

    public class MDIChildAddCancelEventArgs : CancelEventArgs
    {
        public MDIChildAddCancelEventArgs(Control newControl)
        {
            NewControl = newControl;
        }

        public Control NewControl { get; private set; }
    }

    public delegate void MDIChildAddCancelEventHandler(object sender, MDIChildAddCancelEventArgs args);

    public class TabbedMDIManager : Component
    {
        private Form m_container;
        private MdiClient m_client;
        private TabControlAdv m_strip;
        private PopupMenu m_popup;
        private bool m_syncing;

        public TabbedMDIManager() { }

        public TabbedMDIManager(IContainer container) : this()
        {
            container?.Add(this);
        }

        public event TabbedMDITabControlEventHandler TabControlAdded;

        /// <summary>Raised when a form becomes an MDI child, before it gets its tab; Cancel: no tab.</summary>
        public event MDIChildAddCancelEventHandler BeforeMDIChildAdded;

        public Form MdiParent { get { return m_container; } }

        /// <summary>The tab strip (null while not attached).</summary>
        public TabControlAdv TabControl { get { return m_strip; } }

        public ImageList ImageList { get; set; }

        /// <summary>
        /// The type is copied to the strip at attach time, but TabControlAdv in these stubs ignores
        /// it, so tabs always look like Windows Forms tabs. In Syncfusion the type chooses the tab
        /// renderer.
        /// </summary>
        public Type TabStyle { get; set; }

        /// <summary>Items of the menu shown on a right click on a tab.</summary>
        public ParentBarItem ContextMenuItem { get; set; }

        public void AttachToMdiContainer(Form form)
        {
            if (form == null || form == m_container)
                return;
            DetachFromMdiContainer(m_container, false);
            form.IsMdiContainer = true;
            m_container = form;
            m_client = form.Controls.OfType<MdiClient>().First();
            m_strip = new TabControlAdv { Dock = DockStyle.Top, Height = 24, IsMdiTabStrip = true, Visible = false, TabStop = false };
            m_strip.TabStyle = TabStyle;
            m_strip.ImageList = ImageList;
            m_strip.SelectedIndexChanged += Strip_SelectedIndexChanged;
            m_strip.MouseUp += Strip_MouseUp;
            form.Controls.Add(m_strip);
            HostLayout.Arrange(form);
            m_client.ControlAdded += Client_ControlAdded;
            m_client.ControlRemoved += Client_ControlRemoved;
            form.MdiChildActivate += Form_MdiChildActivate;
            TabControlAdded?.Invoke(this, new TabbedMDITabControlEventArgs(m_strip));
            foreach (var child in form.MdiChildren)
                AddChild(child);
        }

        public void DetachFromMdiContainer(Form form, bool invokeLayoutMdi)
        {
            if (form == null || form != m_container)
                return;
            m_client.ControlAdded -= Client_ControlAdded;
            m_client.ControlRemoved -= Client_ControlRemoved;
            form.MdiChildActivate -= Form_MdiChildActivate;
            foreach (var child in form.MdiChildren)
                if (child.WindowState == FormWindowState.Maximized)
                    child.WindowState = FormWindowState.Normal;
            form.Controls.Remove(m_strip);
            m_strip.Dispose();
            m_strip = null;
            m_client = null;
            m_container = null;
            if (invokeLayoutMdi)
                form.LayoutMdi(MdiLayout.Cascade);
        }

        private TabPage FindPage(Form child)
        {
            return m_strip?.TabPages.Cast<TabPage>().FirstOrDefault(p => p.Tag == child);
        }

        private void Client_ControlAdded(object sender, ControlEventArgs e)
        {
            var child = e.Control as Form;
            if (child != null)
                AddChild(child);
        }

        private void AddChild(Form child)
        {
            if (FindPage(child) != null)
                return;
            var args = new MDIChildAddCancelEventArgs(child);
            BeforeMDIChildAdded?.Invoke(this, args);
            if (args.Cancel)
                return;
            var page = new TabPageAdv(child.Text) { Tag = child };
            child.TextChanged += Child_TextChanged;
            child.WindowState = FormWindowState.Maximized;
            m_syncing = true;
            try
            {
                m_strip.TabPages.Add(page);
                m_strip.SelectedTab = page;
                m_strip.Visible = true;
            }
            finally
            {
                m_syncing = false;
            }
        }

        private void Child_TextChanged(object sender, EventArgs e)
        {
            var page = FindPage((Form)sender);
            if (page != null)
                page.Text = ((Form)sender).Text;
        }

        private void Client_ControlRemoved(object sender, ControlEventArgs e)
        {
            var child = e.Control as Form;
            if (child == null)
                return;
            child.TextChanged -= Child_TextChanged;
            var page = FindPage(child);
            if (page == null)
                return;
            m_syncing = true;
            try
            {
                m_strip.TabPages.Remove(page);
                page.Dispose();
                m_strip.Visible = m_strip.TabPages.Count > 0;
            }
            finally
            {
                m_syncing = false;
            }
        }

        private void Form_MdiChildActivate(object sender, EventArgs e)
        {
            var child = m_container.ActiveMdiChild;
            var page = child == null ? null : FindPage(child);
            if (page == null || m_strip.SelectedTab == page)
                return;
            m_syncing = true;
            try
            {
                m_strip.SelectedTab = page;
            }
            finally
            {
                m_syncing = false;
            }
        }

        private void Strip_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_syncing)
                return;
            var child = m_strip.SelectedTab == null ? null : m_strip.SelectedTab.Tag as Form;
            if (child != null && child != m_container.ActiveMdiChild)
                child.Activate();
        }

        private void Strip_MouseUp(object sender, MouseEventArgs e)
        {
            for (int i = 0; i < m_strip.TabCount; i++)
            {
                if (!m_strip.GetTabRect(i).Contains(e.Location))
                    continue;
                var child = m_strip.TabPages[i].Tag as Form;
                if (e.Button == MouseButtons.Middle && child != null)
                    child.Close();
                else if (e.Button == MouseButtons.Right && ContextMenuItem != null)
                {
                    m_strip.SelectedIndex = i;
                    if (m_popup == null)
                        m_popup = new PopupMenu();
                    m_popup.ParentBarItem = ContextMenuItem;
                    m_popup.Show(m_strip, e.Location);
                }
                return;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DetachFromMdiContainer(m_container, false);
                m_popup?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
