// Stand-in for Syncfusion's Edit FormatType: what a lexem of the configured language is.
namespace Syncfusion.Windows.Forms.Edit.Implementation.Enums
{
    public enum FormatType
    {
        Text,
        KeyWord,
        Comment,
        QuoteString
    }
}
