// Stand-in for Syncfusion's Edit.Interfaces: the views of bookmarks, formats, lexems and the
// context choice list that the EditControl stand-in hands out.
using System.Drawing;
using Syncfusion.Windows.Forms.Edit.Implementation.Enums;
using Syncfusion.Windows.Forms.Edit.Utils;

namespace Syncfusion.Windows.Forms.Edit.Interfaces
{
    /// <summary>A line background: BackColor fills the line, BorderColor (= ForeColor) frames it.</summary>
    public interface IBackgroundFormat
    {
        Color BackColor { get; }
        Color ForeColor { get; }
        Color BorderColor { get; }
    }

    /// <summary>A bookmark on a 1-based line.</summary>
    public interface IBookmark
    {
        int Line { get; }
    }

    /// <summary>A bookmark drawn in the indicator margin by its own painter (breakpoints).</summary>
    public interface ICustomBookmark : IBookmark
    {
        BookmarkPaintEventHandler Painter { get; }
    }

    public interface IContextChoiceController
    {
        ContextChoiceItemsCollection Items { get; }
    }

    public interface ILexemConfig
    {
        FormatType Type { get; }
    }

    public interface ILexem
    {
        ILexemConfig Config { get; }
    }

    public interface IStackData
    {
        ILexem Lexem { get; }
    }

    /// <summary>One language of the configuration file.</summary>
    public interface IConfigLanguage
    {
        string Language { get; }
    }
}
