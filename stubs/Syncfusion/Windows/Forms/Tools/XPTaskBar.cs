// Stand-in for Syncfusion's XPTaskBar/XPTaskBarBox: a panel stacking boxes from the top, each box a
// header line with its Text above a child area PreferredChildPanelHeight pixels high.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public class XPTaskBar : Panel, ISupportInitialize
    {
        public XPTaskBar()
        {
            AutoScroll = true;
        }

        public bool ThemesEnabled { get; set; }

        public int VerticalPadding { get; set; }

        public void BeginInit() { }

        public void EndInit() { }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is XPTaskBarBox)
            {
                e.Control.Dock = DockStyle.Top;
                // Boxes added later go below the earlier ones.
                Controls.SetChildIndex(e.Control, 0);
            }
        }
    }

    public class XPTaskBarBox : Panel
    {
        private const int HeaderHeight = 22;
        private int m_childHeight = 100;

        public XPTaskBarBox()
        {
            Padding = new Padding(0, HeaderHeight, 0, 0);
            Height = HeaderHeight + m_childHeight;
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public int PreferredChildPanelHeight
        {
            get { return m_childHeight; }
            set
            {
                m_childHeight = Math.Max(0, value);
                Height = HeaderHeight + m_childHeight + Padding.Bottom;
            }
        }

        public Color HeaderBackColor { get; set; }

        public int HeaderImageIndex { get; set; }

        public bool HitTaskBoxArea { get; set; }

        public Color HotTrackColor { get; set; }

        public Color ItemBackColor { get; set; }

        /// <summary>
        /// ShowCollapseButton is only stored here and no button is drawn, so the box can never
        /// collapse; Syncfusion's box shows a collapse button that folds its child area.
        /// </summary>
        public bool ShowCollapseButton { get; set; }

        public int PADX { get; set; }

        public int PADY { get; set; }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var header = new Rectangle(0, 0, Width, HeaderHeight);
            if (!HeaderBackColor.IsEmpty)
                using (var brush = new SolidBrush(HeaderBackColor))
                    e.Graphics.FillRectangle(brush, header);
            using (var font = new Font(Font, FontStyle.Bold))
                TextRenderer.DrawText(e.Graphics, Text, font, new Rectangle(4, 0, Width - 8, HeaderHeight), ForeColor,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            e.Graphics.DrawLine(SystemPens.ControlDark, 2, HeaderHeight - 2, Width - 4, HeaderHeight - 2);
        }
    }
}
