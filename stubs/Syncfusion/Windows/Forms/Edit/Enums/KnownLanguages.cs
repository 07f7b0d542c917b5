// Stand-in for Syncfusion's Edit.Enums.KnownLanguages: the built-in language choice (plain text).
namespace Syncfusion.Windows.Forms.Edit.Enums
{
    public enum KnownLanguages
    {
        /// <summary>No language: plain text without highlighting.</summary>
        None
    }
}
