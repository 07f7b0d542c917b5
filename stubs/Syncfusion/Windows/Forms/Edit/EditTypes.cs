// Stand-in for Syncfusion's Edit event types and the small settings objects of its EditControl.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Edit.Interfaces;
using Syncfusion.Windows.Forms.Edit.Utils;

namespace Syncfusion.Windows.Forms.Edit
{
    public delegate void ContextChoiceEventHandler(IContextChoiceController controller);

    public delegate void ContextChoiceCloseEventHandler(IContextChoiceController controller, DialogResult dialogResult);

    public delegate void IndicatorClickEventHandler(object sender, IndicatorClickEventArgs e);

    public delegate void BookmarkPaintEventHandler(object sender, BookmarkPaintEventArgs e);

    public class IndicatorClickEventArgs : EventArgs
    {
        public IndicatorClickEventArgs(int lineIndex)
        {
            LineIndex = lineIndex;
        }

        /// <summary>The 1-based line clicked in the indicator margin.</summary>
        public int LineIndex { get; private set; }
    }

    public class BookmarkPaintEventArgs : EventArgs
    {
        public BookmarkPaintEventArgs(Graphics graphics, Rectangle clipRectangle)
        {
            Graphics = graphics;
            ClipRectangle = clipRectangle;
        }

        public Graphics Graphics { get; private set; }

        /// <summary>The bookmark's cell in the indicator margin.</summary>
        public Rectangle ClipRectangle { get; private set; }
    }

    /// <summary>The list handed to ContextChoiceOpen: the program fills Items.</summary>
    public class ContextChoiceController : IContextChoiceController
    {
        private readonly ContextChoiceItemsCollection m_items = new ContextChoiceItemsCollection();

        public ContextChoiceItemsCollection Items
        {
            get { return m_items; }
        }
    }

    /// <summary>Raises Popup (sender: the PopupMenu about to be shown) before the context menu opens.</summary>
    public class ContextMenuProvider
    {
        public event EventHandler Popup;

        internal void OnPopup(object menu)
        {
            if (Popup != null)
                Popup(menu, EventArgs.Empty);
        }
    }

    public class ContextMenuManager
    {
        private readonly ContextMenuProvider m_provider = new ContextMenuProvider();

        public ContextMenuProvider ContextMenuProvider
        {
            get { return m_provider; }
        }
    }

    /// <summary>Status bar layout; the stand-in shows no status bar and only keeps the values.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class StatusBarSettings
    {
        private readonly StatusBarPanelSettings m_statusPanel = new StatusBarPanelSettings();
        private readonly StatusBarPanelSettings m_textPanel = new StatusBarPanelSettings();

        public StatusBarPanelSettings StatusPanel
        {
            get { return m_statusPanel; }
        }

        public StatusBarPanelSettings TextPanel
        {
            get { return m_textPanel; }
        }
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class StatusBarPanelSettings
    {
        public int MinWidth { get; set; }
        public StatusBarPanelAutoSize AutoSize { get; set; }
    }
}
