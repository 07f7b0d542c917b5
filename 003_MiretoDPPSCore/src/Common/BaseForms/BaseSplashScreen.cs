using System.Threading;
using System.Windows.Forms;

namespace Mireto.DP.PSCore.Common.BaseForms
{
    /// <summary>
    /// Shows a T splash form on a thread-pool thread, so the UI thread stays free while it runs its
    /// own modal loop.
    /// </summary>
    public class BaseSplashScreen<T>
        where T : BaseSplashForm, new()
    {
        public BaseCommonForm OwnerForm { get; set; }

        /// <summary>
        /// Returns at once; the splash stays open until the form closes itself.
        /// </summary>
        public static void Show()
        {
            ThreadPool.QueueUserWorkItem((obj =>
            {
                OnThreadStart();
            }));
        }

        private static void OnThreadStart()
        {
            Thread currentThread = Thread.CurrentThread;
            
            using (BaseSplashForm form = new T())
            {
                form.TopMost = true;
                // ShowDialog blocks this pool thread until the form closes.
                form.ShowDialog();
            }

            currentThread.Abort();
        }
    }
}
