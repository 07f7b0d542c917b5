using System.Windows.Forms;

namespace Mireto.DP.PSCore.Common.BaseForms
{
    /// <summary>
    /// Shows a T splash form, modeless, on the UI thread: the main window's message loop runs it,
    /// as no two threads may draw windows at once under Mono.
    /// </summary>
    public class BaseSplashScreen<T>
        where T : BaseSplashForm, new()
    {
        public BaseCommonForm OwnerForm { get; set; }

        /// <summary>
        /// Returns at once; the splash stays open until the form closes itself, which disposes it.
        /// </summary>
        public static void Show()
        {
            BaseSplashForm form = new T();
            form.TopMost = true;
            form.Show();
        }
    }
}
