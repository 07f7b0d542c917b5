// Stand-in for Syncfusion's Localizer: the editor's message texts, which the program may replace.
namespace Syncfusion.Windows.Forms.Localization
{
    public static class Localizer
    {
        public static string DEF_MSG_SAVE_MODIFIED = "The text has been changed. Do you want to save the changes?";
        public static string DEF_MSG_SAVE_MODIFIED_CAPTION = "Save changes";
        public static string DEF_MSG_FOUND_NOTHING = "The searched text was not found.";
    }
}
