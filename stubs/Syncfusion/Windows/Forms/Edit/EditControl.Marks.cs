// Stand-in for Syncfusion's EditControl (part): bookmarks, custom bookmarks and line backgrounds,
// kept on their lines while text is edited and shown in the indicator margin.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Edit.Interfaces;
using Syncfusion.Windows.Forms.Edit.Utils;

namespace Syncfusion.Windows.Forms.Edit
{
    public partial class EditControl
    {
        private const int GLYPH_WIDTH = 16;

        private IndicatorMargin m_margin;
        private readonly BookmarksCollection m_bookmarks = new BookmarksCollection();
        private readonly List<ICustomBookmark> m_customBookmarks = new List<ICustomBookmark>();
        private readonly Dictionary<int, List<IBackgroundFormat>> m_lineFormats = new Dictionary<int, List<IBackgroundFormat>>();
        private bool m_showLineNumbers = true;
        private Color m_lineNumbersColor = Color.Gray;

        private void InitMargin()
        {
            m_margin = new IndicatorMargin(this) { Dock = DockStyle.Left, BackColor = SystemColors.Control };
            Controls.Add(m_margin);
            m_margin.UpdateWidth();
            m_box.VScroll += delegate { m_margin.Invalidate(); };
            m_box.Resize += delegate { m_margin.Invalidate(); };
        }

        #region Margin options

        internal bool ShowIndicatorMargin
        {
            get { return m_margin.Visible; }
            set { m_margin.Visible = value; }
        }

        internal Color IndicatorMarginBackColor
        {
            get { return m_margin.BackColor; }
            set { m_margin.BackColor = value; }
        }

        internal bool ShowLineNumbers
        {
            get { return m_showLineNumbers; }
            set
            {
                m_showLineNumbers = value;
                m_margin.UpdateWidth();
            }
        }

        /// <summary>The colour of the line numbers in the margin.</summary>
        public Color SelectionMarginForegroundColor
        {
            get { return m_lineNumbersColor; }
            set
            {
                m_lineNumbersColor = value;
                m_margin.Invalidate();
            }
        }

        #endregion

        #region Bookmarks

        public BookmarksCollection Bookmarks
        {
            get { return m_bookmarks; }
        }

        public ReadOnlyCollection<ICustomBookmark> CustomBookmarks
        {
            get { return m_customBookmarks.AsReadOnly(); }
        }

        public void BookmarkAdd(int line)
        {
            if (BookmarkAt(line) == null)
            {
                m_bookmarks.Add(new Bookmark(line));
                m_margin.Invalidate();
            }
        }

        public void BookmarkRemove(int line)
        {
            var bookmark = BookmarkAt(line);
            if (bookmark != null)
            {
                m_bookmarks.Remove(bookmark);
                m_margin.Invalidate();
            }
        }

        /// <summary>Sets or removes the bookmark of the caret's line.</summary>
        public void BookmarkToggle()
        {
            if (BookmarkAt(CurrentLine) == null)
                BookmarkAdd(CurrentLine);
            else
                BookmarkRemove(CurrentLine);
        }

        /// <summary>Moves the caret to the next bookmarked line, wrapping round.</summary>
        public void BookmarkNext()
        {
            MoveToBookmark(1);
        }

        public void BookmarkPrevious()
        {
            MoveToBookmark(-1);
        }

        private void MoveToBookmark(int direction)
        {
            int current = CurrentLine * direction;
            var lines = m_bookmarks.Cast<Bookmark>().Select(b => b.Line * direction).OrderBy(l => l).ToList();
            if (lines.Count > 0)
                CurrentLine = direction * lines.Where(l => l > current).DefaultIfEmpty(lines[0]).First();
        }

        public void BookmarkClear()
        {
            m_bookmarks.Clear();
            m_margin.Invalidate();
        }

        private Bookmark BookmarkAt(int line)
        {
            return m_bookmarks.Cast<Bookmark>().FirstOrDefault(b => b.Line == line);
        }

        /// <summary>Adds a bookmark drawn by the painter (a line may hold several).</summary>
        public void SetCustomBookmark(int line, BookmarkPaintEventHandler painter)
        {
            m_customBookmarks.Add(new CustomBookmark(line, painter));
            m_margin.Invalidate();
        }

        public void RemoveCustomBookmark(int line, BookmarkPaintEventHandler painter)
        {
            var bookmark = m_customBookmarks.FirstOrDefault(b => b.Line == line && Equals(b.Painter, painter));
            if (bookmark != null)
            {
                m_customBookmarks.Remove(bookmark);
                m_margin.Invalidate();
            }
        }

        #endregion

        #region Line backgrounds

        /// <summary>A line background: backColor fills the line, foreColor is its frame (BorderColor).</summary>
        public IBackgroundFormat RegisterBackColorFormat(Color backColor, Color foreColor)
        {
            return new BackgroundFormat(backColor, foreColor);
        }

        /// <summary>Puts the format on the line, over its others or (replace) instead of them.</summary>
        public void SetLineBackColor(int line, bool replace, IBackgroundFormat format)
        {
            List<IBackgroundFormat> formats;
            if (replace || !m_lineFormats.TryGetValue(line, out formats))
                m_lineFormats[line] = formats = new List<IBackgroundFormat>();
            formats.Add(format);
            RepaintMarks();
        }

        public void RemoveLineBackColor(int line)
        {
            if (m_lineFormats.Remove(line))
                RepaintMarks();
        }

        /// <summary>The formats on the line, the last one shown; empty when none.</summary>
        public LineBackColorFormat[] GetLineBackColorFormats(int line)
        {
            List<IBackgroundFormat> formats;
            return m_lineFormats.TryGetValue(line, out formats)
                ? formats.Select(f => new LineBackColorFormat(f)).ToArray()
                : new LineBackColorFormat[0];
        }

        /// <summary>The colour the line is marked with: the last format's back colour, else its frame colour.</summary>
        private Color LineMarkColor(int line)
        {
            List<IBackgroundFormat> formats;
            if (!m_lineFormats.TryGetValue(line, out formats) || formats.Count == 0)
                return Color.Empty;
            var format = formats[formats.Count - 1];
            Color color = !format.BackColor.IsEmpty && format.BackColor.A > 0 ? format.BackColor : format.BorderColor;
            return color.A > 0 ? color : Color.Empty;
        }

        private void RepaintMarks()
        {
            m_margin.Invalidate();
            m_box.Invalidate();
        }

        /// <summary>
        /// Frames the marked lines over the painted text (a RichTextBox under Mono paints no
        /// character backgrounds); the margin beside them is filled in the same colour.
        /// </summary>
        private void PaintLineFrames()
        {
            if (m_lineFormats.Count == 0 || m_margin.PaintSuspended > 0)
                return;
            EnsureLines();
            using (var g = m_box.CreateGraphics())
            {
                foreach (var line in m_lineFormats.Keys)
                {
                    Color color = LineMarkColor(line);
                    if (color.IsEmpty || line > m_lines.Length)
                        continue;
                    int top = LineTop(line - 1);
                    if (top + m_box.Font.Height < 0 || top > m_box.ClientSize.Height)
                        continue;
                    // Syncfusion fills a marked line's background; this stub instead draws a
                    // two-pixel frame around the line in the mark colour.
                    using (var pen = new Pen(color, 2))
                        g.DrawRectangle(pen, 1, top + 1, m_box.ClientSize.Width - 3, m_box.Font.Height - 1);
                }
            }
        }

        #endregion

        /// <summary>Drops all bookmarks and line backgrounds (a new file).</summary>
        private void ClearMarks()
        {
            m_bookmarks.Clear();
            m_customBookmarks.Clear();
            m_lineFormats.Clear();
        }

        /// <summary>
        /// Moves marks below afterLine by delta lines; with lines removed (delta below zero) the
        /// marks on the removed lines go.
        /// </summary>
        private void ShiftMarks(int afterLine, int delta)
        {
            Func<int, int> shift = line => line <= afterLine ? line : delta < 0 && line <= afterLine - delta ? 0 : line + delta;
            foreach (var bookmark in m_bookmarks.Cast<Bookmark>().ToList())
            {
                bookmark.Line = shift(bookmark.Line);
                if (bookmark.Line == 0)
                    m_bookmarks.Remove(bookmark);
            }
            foreach (CustomBookmark bookmark in m_customBookmarks.ToList())
            {
                bookmark.Line = shift(bookmark.Line);
                if (bookmark.Line == 0)
                    m_customBookmarks.Remove(bookmark);
            }
            var formats = m_lineFormats.ToList();
            m_lineFormats.Clear();
            foreach (var pair in formats)
            {
                if (shift(pair.Key) > 0)
                    m_lineFormats[shift(pair.Key)] = pair.Value;
            }
        }

        /// <summary>Top of a 0-based line in the box's client coordinates.</summary>
        private int LineTop(int line)
        {
            int index = m_lineStarts[line];
            if (line > 0 && index >= m_box.TextLength)
                return LineTop(line - 1) + m_box.Font.Height;
            return m_box.GetPositionFromCharIndex(index).Y;
        }

        private void PaintMargin(Graphics g)
        {
            EnsureLines();
            int lineHeight = m_box.Font.Height;
            int glyphLeft = m_margin.Width - GLYPH_WIDTH - 2;
            int line = LineOf(m_box.GetCharIndexFromPosition(new Point(1, 1)));
            for (; line < m_lines.Length; line++)
            {
                int top = LineTop(line);
                if (top > m_margin.Height)
                    break;
                if (top + lineHeight < 0)
                    continue;
                Color mark = LineMarkColor(line + 1);
                if (!mark.IsEmpty)
                {
                    using (var brush = new SolidBrush(mark))
                        g.FillRectangle(brush, 0, top, glyphLeft, lineHeight);
                }
                if (m_showLineNumbers)
                {
                    TextRenderer.DrawText(g, (line + 1).ToString(), m_box.Font, new Rectangle(0, top, glyphLeft, lineHeight),
                                          m_lineNumbersColor, TextFormatFlags.Right | TextFormatFlags.NoPadding);
                }
                var cell = new Rectangle(glyphLeft, top, GLYPH_WIDTH, Math.Max(lineHeight, GLYPH_WIDTH));
                if (BookmarkAt(line + 1) != null)
                {
                    var glyph = new Rectangle(cell.Left + 2, cell.Top + 2, 11, lineHeight - 4);
                    g.FillRectangle(Brushes.SteelBlue, glyph);
                    g.DrawRectangle(Pens.Navy, glyph);
                }
                foreach (var bookmark in m_customBookmarks.Where(b => b.Line == line + 1 && b.Painter != null))
                    bookmark.Painter(this, new BookmarkPaintEventArgs(g, cell));
            }
        }

        private void OnMarginClick(int y)
        {
            EnsureLines();
            int line = LineOf(m_box.GetCharIndexFromPosition(new Point(1, y)));
            if (y >= LineTop(line) + m_box.Font.Height && line == m_lines.Length - 1)
                return;
            if (IndicatorMarginClick != null)
                IndicatorMarginClick(this, new IndicatorClickEventArgs(line + 1));
        }

        /// <summary>The margin left of the text: line numbers, bookmarks, custom bookmarks.</summary>
        private class IndicatorMargin : Control
        {
            private readonly EditControl m_owner;

            internal IndicatorMargin(EditControl owner)
            {
                m_owner = owner;
                SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            }

            internal int PaintSuspended { get; set; }

            internal void UpdateWidth()
            {
                int numbers = m_owner.m_showLineNumbers ? TextRenderer.MeasureText("99999", m_owner.m_box.Font).Width : 0;
                Width = numbers + GLYPH_WIDTH + 4;
                Invalidate();
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                if (PaintSuspended == 0)
                    m_owner.PaintMargin(e.Graphics);
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                if (e.Button == MouseButtons.Left)
                    m_owner.OnMarginClick(e.Y);
            }
        }
    }
}
