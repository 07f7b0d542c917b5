// Stand-in for Syncfusion's DockingManager: docks real controls onto the sides of the host form.
// Each docked control sits in a DockHost (its Parent); controls docked "Tabbed" with another share a
// DockTabControl; each side is a panel with a splitter. A caption line shows the label and a close
// button that hides the control (SetDockVisibility). State (visibility, sizes) is kept through the
// AppStateSerializer by SaveDockState/LoadDockState.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Syncfusion.Runtime.Serialization;

namespace Syncfusion.Windows.Forms.Tools
{
    public enum DockingStyle { Top, Bottom, Left, Right, Fill, Tabbed, None }

    public class DockStateChangeEventArgs : EventArgs
    {
        public DockStateChangeEventArgs(Control[] controls)
        {
            Controls = controls;
        }

        public Control[] Controls { get; private set; }
    }

    public delegate void DockStateChangeEventHandler(object sender, DockStateChangeEventArgs arg);

    public class CaptionButton
    {
        public CaptionButton(string name)
        {
            Name = name;
            ImageIndex = -1;
            Visible = true;
        }

        public string Name { get; private set; }

        public int ImageIndex { get; set; }

        public bool Visible { get; set; }
    }

    public class CaptionButtonsCollection : IEnumerable<CaptionButton>
    {
        private readonly List<CaptionButton> m_buttons = new List<CaptionButton> { new CaptionButton("CloseButton") };

        /// <summary>The button of that name (made on first use).</summary>
        public CaptionButton this[string name]
        {
            get
            {
                var button = m_buttons.Find(b => b.Name == name);
                if (button == null)
                    m_buttons.Add(button = new CaptionButton(name));
                return button;
            }
        }

        public int Count { get { return m_buttons.Count; } }

        public IEnumerator<CaptionButton> GetEnumerator() { return m_buttons.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class DockControllerBase { }

    public class DockHostController : DockControllerBase
    {
        internal DockHostController(DockHost host)
        {
            Host = host;
        }

        public DockHost Host { get; private set; }

        /// <summary>The DockTabController when the control is tabbed with others, else null.</summary>
        public DockControllerBase ParentController { get; internal set; }
    }

    public class DockTabController : DockControllerBase
    {
        internal DockTabController()
        {
            TabControl = new DockTabControl { Dock = DockStyle.Fill, Alignment = TabAlignment.Bottom };
        }

        public DockTabControl TabControl { get; private set; }
    }

    public class DockTabControl : TabControl { }

    /// <summary>The panel a docked control lives in.</summary>
    public class DockHost : Panel
    {
        internal DockHost(Control control)
        {
            DockedControl = control;
            Dock = DockStyle.Fill;
            InternalController = new DockHostController(this);
            control.Dock = DockStyle.Fill;
            Controls.Add(control);
        }

        public Control DockedControl { get; private set; }

        public object InternalController { get; private set; }

        internal string Label;
        internal int ImageIndex = -1;
        internal bool DockVisible = true;
        internal bool HiddenOnLoad;
        internal DockGroup Group;
    }

    /// <summary>Controls shown together in one place of a side (one, or several as tabs).</summary>
    internal class DockGroup : Panel
    {
        private readonly DockingManager m_manager;
        private readonly Label m_title = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, AutoEllipsis = true };
        private readonly Label m_close = new Label { Dock = DockStyle.Right, Width = 20, TextAlign = ContentAlignment.MiddleCenter, ImageAlign = ContentAlignment.MiddleCenter, Cursor = Cursors.Hand };
        private readonly Panel m_content = new Panel { Dock = DockStyle.Fill };
        private readonly DockTabController m_tabs = new DockTabController();
        private readonly Dictionary<DockHost, TabPage> m_pages = new Dictionary<DockHost, TabPage>();

        internal readonly List<DockHost> Hosts = new List<DockHost>();
        internal readonly DockZone Zone;
        internal readonly Splitter Splitter = new Splitter();
        internal int RequestedSize;

        internal DockGroup(DockingManager manager, DockZone zone)
        {
            m_manager = manager;
            Zone = zone;
            var caption = new Panel { Dock = DockStyle.Top, Height = 20, BackColor = SystemColors.ActiveCaption };
            m_title.ForeColor = m_close.ForeColor = SystemColors.ActiveCaptionText;
            m_close.Click += (s, e) =>
            {
                var host = ActiveHost;
                if (host != null)
                    m_manager.SetDockVisibility(host.DockedControl, false);
            };
            caption.Controls.Add(m_title);
            caption.Controls.Add(m_close);
            Controls.Add(m_content);
            Controls.Add(caption);
            m_tabs.TabControl.SelectedIndexChanged += (s, e) => UpdateCaption();
        }

        internal IEnumerable<DockHost> VisibleHosts { get { return Hosts.Where(h => h.DockVisible); } }

        internal DockHost ActiveHost
        {
            get
            {
                var visible = VisibleHosts.ToList();
                if (visible.Count == 1)
                    return visible[0];
                var page = m_tabs.TabControl.SelectedTab;
                return visible.FirstOrDefault(h => m_pages.ContainsKey(h) && m_pages[h] == page);
            }
        }

        internal void Select(DockHost host)
        {
            TabPage page;
            if (m_pages.TryGetValue(host, out page) && page.Parent == m_tabs.TabControl)
                m_tabs.TabControl.SelectedTab = page;
            UpdateCaption();
        }

        internal void Relayout()
        {
            var visible = VisibleHosts.ToList();
            var tabControl = m_tabs.TabControl;
            tabControl.ImageList = m_manager.ImageList;
            SuspendLayout();
            if (visible.Count <= 1)
            {
                if (tabControl.Parent == m_content)
                    m_content.Controls.Remove(tabControl);
                foreach (var host in Hosts)
                {
                    ((DockHostController)host.InternalController).ParentController = null;
                    if (visible.Contains(host))
                    {
                        if (host.Parent != m_content)
                            m_content.Controls.Add(host);
                    }
                    else if (host.Parent != null)
                        host.Parent.Controls.Remove(host);
                }
            }
            else
            {
                var selected = ActiveHost;
                foreach (var host in Hosts)
                {
                    TabPage page;
                    if (!m_pages.TryGetValue(host, out page))
                        m_pages[host] = page = new TabPage();
                    page.Text = host.Label ?? host.DockedControl.Text;
                    page.ImageIndex = host.ImageIndex;
                    ((DockHostController)host.InternalController).ParentController = m_tabs;
                    if (host.DockVisible)
                    {
                        if (host.Parent != page)
                            page.Controls.Add(host);
                    }
                    else if (host.Parent != null)
                        host.Parent.Controls.Remove(host);
                }
                var pages = visible.Select(h => m_pages[h]).ToList();
                foreach (var page in tabControl.TabPages.Cast<TabPage>().ToList())
                    if (!pages.Contains(page))
                        tabControl.TabPages.Remove(page);
                for (int i = 0; i < pages.Count; i++)
                    if (tabControl.TabPages.IndexOf(pages[i]) != i)
                    {
                        tabControl.TabPages.Remove(pages[i]);
                        tabControl.TabPages.Insert(i, pages[i]);
                    }
                if (tabControl.Parent != m_content)
                    m_content.Controls.Add(tabControl);
                if (selected != null)
                    tabControl.SelectedTab = m_pages[selected];
            }
            ResumeLayout();
            UpdateCaption();
        }

        internal void UpdateCaption()
        {
            var host = ActiveHost;
            m_title.Text = host == null ? string.Empty : host.Label ?? host.DockedControl.Text;
            var button = m_manager.CaptionButtons["CloseButton"];
            var images = m_manager.ImageList;
            m_close.Visible = button.Visible;
            if (images != null && button.ImageIndex >= 0 && button.ImageIndex < images.Images.Count)
            {
                m_close.Image = images.Images[button.ImageIndex];
                m_close.Text = string.Empty;
            }
            else
            {
                m_close.Image = null;
                m_close.Text = "X";
            }
        }
    }

    /// <summary>One side of the host form: a panel with a splitter, holding groups one below another.</summary>
    internal class DockZone : Panel
    {
        internal readonly DockStyle Side;
        internal readonly Splitter Splitter;
        internal readonly List<DockGroup> Groups = new List<DockGroup>();

        internal DockZone(DockStyle side)
        {
            Side = side;
            Dock = side;
            Splitter = new Splitter { Dock = side };
        }

        private bool Vertical { get { return Side == DockStyle.Left || Side == DockStyle.Right; } }

        internal void Relayout()
        {
            var visible = Groups.Where(g => g.VisibleHosts.Any()).ToList();
            Visible = Splitter.Visible = visible.Count > 0;
            SuspendLayout();
            Controls.Clear();
            for (int i = visible.Count - 1; i >= 0; i--)
            {
                var group = visible[i];
                group.Relayout();
                if (i == visible.Count - 1)
                {
                    group.Dock = DockStyle.Fill;
                }
                else
                {
                    group.Dock = Vertical ? DockStyle.Top : DockStyle.Left;
                    int share = (Vertical ? Height : Width) / visible.Count;
                    int size = group.RequestedSize > 0 ? Math.Min(group.RequestedSize, Math.Max(share, 50)) : share;
                    if (Vertical)
                        group.Height = size;
                    else
                        group.Width = size;
                    group.Splitter.Dock = group.Dock;
                    Controls.Add(group.Splitter);
                }
                Controls.Add(group);
            }
            ResumeLayout();
        }
    }

    public class DockingManager : Component, ISupportInitialize
    {
        private readonly List<DockHost> m_hosts = new List<DockHost>();
        private readonly Dictionary<DockStyle, DockZone> m_zones = new Dictionary<DockStyle, DockZone>();
        private bool m_initializing;

        public DockingManager()
        {
            CaptionButtons = new CaptionButtonsCollection();
        }

        public DockingManager(IContainer container) : this()
        {
            container?.Add(this);
        }

        /// <summary>The form (or control) the controls are docked on.</summary>
        public Control HostControl { get; set; }

        public Form HostForm
        {
            get { return HostControl as Form; }
            set { HostControl = value; }
        }

        public ImageList ImageList { get; set; }

        public CaptionButtonsCollection CaptionButtons { get; private set; }

        /// <summary>Whether EndInit loads the state saved by SaveDockState.</summary>
        public bool PersistState { get; set; }

        /// <summary>
        /// Stored only, like Office2007Theme and ThemesEnabled below: the stub never reads them, so
        /// captions and tabs keep system colours. Syncfusion's DockingManager draws its docked
        /// windows in the chosen visual style and theme.
        /// </summary>
        public VisualStyle VisualStyle { get; set; }

        public Office2007Theme Office2007Theme { get; set; }

        public bool ThemesEnabled { get; set; }

        /// <summary>The docked controls, in the order they were docked.</summary>
        public Control[] ControlsArray { get { return m_hosts.Select(h => h.DockedControl).ToArray(); } }

        public event DockStateChangeEventHandler DockStateChanged;

        public event EventHandler NewDockStateEndLoad;

        public void BeginInit()
        {
            m_initializing = true;
        }

        public void EndInit()
        {
            m_initializing = false;
            LoadDockState();
        }

        private DockHost FindHost(Control control)
        {
            return control == null ? null : m_hosts.Find(h => h.DockedControl == control);
        }

        /// <summary>
        /// Docks control on a side of the host form (parent = the host form), or beside or tabbed with
        /// an already docked control (parent = that control); size is the width or height on the side.
        /// </summary>
        public void DockControl(Control control, Control parent, DockingStyle style, int size)
        {
            if (control == null)
                return;
            if (HostControl == null)
                HostControl = parent as Form ?? parent?.FindForm();
            var host = FindHost(control);
            if (host == null)
            {
                host = new DockHost(control) { Label = control.Text };
                m_hosts.Add(host);
            }
            else
                RemoveFromGroup(host);

            var parentHost = FindHost(parent);
            DockZone zone;
            // The stub only docks on a side or as a tab. Unlike Syncfusion's DockingManager, it
            // never floats or auto-hides a control and offers no dragging to redock one, so a
            // control's place comes only from DockControl calls.
            if (parentHost != null && parentHost.Group != null && (style == DockingStyle.Tabbed || style == DockingStyle.Fill))
            {
                zone = parentHost.Group.Zone;
                parentHost.Group.Hosts.Add(host);
                host.Group = parentHost.Group;
            }
            else
            {
                zone = parentHost != null && parentHost.Group != null ? parentHost.Group.Zone : GetZone(style, size);
                var group = new DockGroup(this, zone) { RequestedSize = size };
                int index = parentHost != null && parentHost.Group != null ? zone.Groups.IndexOf(parentHost.Group) : zone.Groups.Count - 1;
                bool before = style == DockingStyle.Top || style == DockingStyle.Left;
                zone.Groups.Insert(before ? Math.Max(index, 0) : index + 1, group);
                group.Hosts.Add(host);
                host.Group = group;
            }
            host.DockVisible = true;
            zone.Relayout();
            OnDockStateChanged(control);
        }

        private DockZone GetZone(DockingStyle style, int size)
        {
            var side = style == DockingStyle.Top ? DockStyle.Top : style == DockingStyle.Bottom ? DockStyle.Bottom
                : style == DockingStyle.Right ? DockStyle.Right : DockStyle.Left;
            DockZone zone;
            if (m_zones.TryGetValue(side, out zone))
                return zone;
            zone = new DockZone(side);
            if (side == DockStyle.Left || side == DockStyle.Right)
                zone.Width = size > 0 ? size : 200;
            else
                zone.Height = size > 0 ? size : 150;
            m_zones[side] = zone;
            var host = HostControl;
            if (host != null)
            {
                host.SuspendLayout();
                host.Controls.Add(zone);
                host.Controls.Add(zone.Splitter);
                host.Controls.SetChildIndex(zone, 0);
                host.Controls.SetChildIndex(zone.Splitter, 0);
                HostLayout.Arrange(host);
                host.ResumeLayout();
            }
            return zone;
        }

        private void RemoveFromGroup(DockHost host)
        {
            var group = host.Group;
            if (group == null)
                return;
            group.Hosts.Remove(host);
            host.Group = null;
            host.Parent?.Controls.Remove(host);
            if (group.Hosts.Count == 0)
                group.Zone.Groups.Remove(group);
            group.Zone.Relayout();
        }

        public void SetDockLabel(Control control, string label)
        {
            var host = FindHost(control);
            if (host == null)
                return;
            host.Label = label;
            host.Group?.Relayout();
        }

        public void SetDockIcon(Control control, int imageIndex)
        {
            var host = FindHost(control);
            if (host == null)
                return;
            host.ImageIndex = imageIndex;
            host.Group?.Relayout();
        }

        public void SetHiddenOnLoad(Control control, bool hidden)
        {
            var host = FindHost(control);
            if (host != null)
                host.HiddenOnLoad = hidden;
        }

        public bool GetDockVisibility(Control control)
        {
            var host = FindHost(control);
            return host != null && host.DockVisible;
        }

        public void SetDockVisibility(Control control, bool visible)
        {
            var host = FindHost(control);
            if (host == null || host.DockVisible == visible)
                return;
            host.DockVisible = visible;
            host.Group?.Zone.Relayout();
            OnDockStateChanged(control);
        }

        /// <summary>Shows the control, brings its tab to the front and focuses it.</summary>
        public void ActivateControl(Control control)
        {
            var host = FindHost(control);
            if (host == null)
                return;
            SetDockVisibility(control, true);
            host.Group?.Select(host);
            control.Focus();
        }

        private void OnDockStateChanged(Control control)
        {
            if (!m_initializing)
                DockStateChanged?.Invoke(this, new DockStateChangeEventArgs(new[] { control }));
        }

        private string StateKey
        {
            get { return "DockingManager." + (HostControl == null ? string.Empty : HostControl.Name); }
        }

        /// <summary>Saves each docked control's visibility and hidden-on-load flag, and the side sizes.</summary>
        public void SaveDockState()
        {
            // Only visibility, the hidden-on-load flag and each side's width or height are
            // written. Syncfusion's saved dock state also records where each control is docked and
            // whether it floats, so here positions on reload come from the DockControl calls, not
            // from the saved state.
            var state = new Dictionary<string, string>();
            foreach (var host in m_hosts)
                if (!string.IsNullOrEmpty(host.DockedControl.Name))
                    state["control." + host.DockedControl.Name] = host.DockVisible + "," + host.HiddenOnLoad;
            foreach (var zone in m_zones.Values)
                state["side." + zone.Side] = (zone.Side == DockStyle.Left || zone.Side == DockStyle.Right ? zone.Width : zone.Height).ToString();
            AppStateSerializer.GetSingleton().SerializeObject(StateKey, state, true);
        }

        /// <summary>Applies the saved state (when PersistState), hides the controls marked hidden on load, raises NewDockStateEndLoad.</summary>
        public void LoadDockState()
        {
            var state = PersistState ? AppStateSerializer.GetSingleton().DeserializeObject(StateKey) as Dictionary<string, string> : null;
            string value;
            foreach (var host in m_hosts)
            {
                bool visible = host.DockVisible;
                if (state != null && state.TryGetValue("control." + host.DockedControl.Name, out value))
                {
                    var parts = value.Split(',');
                    bool flag;
                    if (bool.TryParse(parts[0], out flag))
                        visible = flag;
                    if (parts.Length > 1 && bool.TryParse(parts[1], out flag))
                        host.HiddenOnLoad = flag;
                }
                if (host.HiddenOnLoad)
                    visible = false;
                host.DockVisible = visible;
            }
            foreach (var zone in m_zones.Values)
            {
                int size;
                if (state != null && state.TryGetValue("side." + zone.Side, out value) && int.TryParse(value, out size) && size > 0)
                {
                    if (zone.Side == DockStyle.Left || zone.Side == DockStyle.Right)
                        zone.Width = size;
                    else
                        zone.Height = size;
                }
                zone.Relayout();
            }
            NewDockStateEndLoad?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>Keeps the order of docked controls on a host: fill last, the MDI tab strip just before it.</summary>
    internal static class HostLayout
    {
        internal static void Arrange(Control host)
        {
            var controls = host.Controls.Cast<Control>().ToList();
            foreach (var control in controls)
            {
                var tabs = control as TabControlAdv;
                if (tabs != null && tabs.IsMdiTabStrip)
                    host.Controls.SetChildIndex(control, 0);
            }
            foreach (var control in controls)
                if (control.Dock == DockStyle.Fill)
                    host.Controls.SetChildIndex(control, 0);
        }
    }
}
