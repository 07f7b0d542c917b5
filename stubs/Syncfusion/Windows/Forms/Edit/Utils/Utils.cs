// Stand-in for Syncfusion's Edit.Utils: bookmark collections, positions, search results and the
// context choice item list used with the EditControl stand-in.
using System.Collections;
using System.Drawing;
using System.Text.RegularExpressions;
using Syncfusion.Windows.Forms.Edit.Interfaces;

namespace Syncfusion.Windows.Forms.Edit.Utils
{
    public class Bookmark : IBookmark
    {
        public Bookmark(int line)
        {
            Line = line;
        }

        public int Line { get; internal set; }
    }

    public class CustomBookmark : Bookmark, ICustomBookmark
    {
        public CustomBookmark(int line, BookmarkPaintEventHandler painter) : base(line)
        {
            Painter = painter;
        }

        public BookmarkPaintEventHandler Painter { get; private set; }
    }

    /// <summary>The editor's plain bookmarks in the order they were set.</summary>
    public class BookmarksCollection : CollectionBase
    {
        public Bookmark this[int index]
        {
            get { return (Bookmark)InnerList[index]; }
        }

        internal void Add(Bookmark bookmark)
        {
            InnerList.Add(bookmark);
        }

        internal void Remove(Bookmark bookmark)
        {
            InnerList.Remove(bookmark);
        }
    }

    /// <summary>A 1-based line and column; not valid when it points nowhere (empty selection).</summary>
    public class CoordinatePoint
    {
        public CoordinatePoint(int line, int column, bool isValid)
        {
            Line = line;
            Column = column;
            IsValid = isValid;
        }

        public int Line { get; private set; }
        public int Column { get; private set; }
        public bool IsValid { get; private set; }
    }

    public class TextRange
    {
        public TextRange(CoordinatePoint start, CoordinatePoint end)
        {
            Start = start;
            End = end;
        }

        public CoordinatePoint Start { get; private set; }
        public CoordinatePoint End { get; private set; }
    }

    public class FindResult
    {
        public FindResult(Match result, CoordinatePoint startPoint, CoordinatePoint endPoint)
        {
            Result = result;
            StartPoint = startPoint;
            EndPoint = endPoint;
        }

        public Match Result { get; private set; }
        public CoordinatePoint StartPoint { get; private set; }
        public CoordinatePoint EndPoint { get; private set; }
    }

    public class BackgroundFormat : IBackgroundFormat
    {
        internal BackgroundFormat(Color backColor, Color foreColor)
        {
            BackColor = backColor;
            ForeColor = foreColor;
        }

        public Color BackColor { get; private set; }
        public Color ForeColor { get; private set; }

        public Color BorderColor
        {
            get { return ForeColor; }
        }
    }

    /// <summary>One background set on a line.</summary>
    public class LineBackColorFormat
    {
        internal LineBackColorFormat(IBackgroundFormat format)
        {
            Format = format;
        }

        public IBackgroundFormat Format { get; private set; }
    }

    /// <summary>The words offered by the context choice list, each with an optional tooltip.</summary>
    public class ContextChoiceItemsCollection : CollectionBase
    {
        public void Add(string text)
        {
            Add(text, null);
        }

        public void Add(string text, string tooltip)
        {
            InnerList.Add(new ContextChoiceItem(text, tooltip));
        }

        internal ContextChoiceItem this[int index]
        {
            get { return (ContextChoiceItem)InnerList[index]; }
        }
    }

    internal class ContextChoiceItem
    {
        internal ContextChoiceItem(string text, string tooltip)
        {
            Text = text;
            Tooltip = tooltip;
        }

        internal string Text { get; private set; }
        internal string Tooltip { get; private set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
