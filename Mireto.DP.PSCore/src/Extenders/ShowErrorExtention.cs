using System;
using System.Windows.Forms;
using Mireto.DP.PSCore.Exceptions;
using Mireto.DP.PSCore.Forms;
using Mireto.DP.PSCore.Interfaces;



namespace Mireto.DP.PSCore.Extenders
{
    /// <summary>
    /// Defines a method for displaying application system errors
    /// </summary>
    public static class ShowErrorExtention
    {
        /// <summary>
        ///  Shows exception in message box
        /// </summary>
        /// <param name="obj">Exception thor</param>
        /// <param name="message">Error message</param>
        /// <param name="isUnhandled">True if the exception come from bottom of the application</param>
        public static void ShowError(this IShowError obj, string message, bool isUnhandled)
        {
            // The caller is used as the owner only when it is itself a Form; otherwise the main
            // form's instance is used, and it may be null, in which case the dialog is shown
            // without an owner.
            var form = obj as Form ?? CoreMainForm.Instance;
            if (form != null && form.InvokeRequired)
            {
                // Invoke blocks until the dialog has been shown on the form's UI thread, then
                // re-enters this method there, where InvokeRequired is false.
                form.Invoke(
                    (MethodInvoker) (() => ShowError(obj, message, isUnhandled))
                );
                return;
            }
            ShowError(form, message, isUnhandled);
        }

        /// <summary>
        ///  Shows exception in message box
        /// </summary>
        /// <param name="obj">Exception thor</param>
        /// <param name="exception">Exception to be shown</param>
        public static void ShowError(this IShowError obj, Exception exception)
        {
            // Communication faults are not logged here and get a plain information box rather than
            // the error dialog.
            if (exception is CommException)
            {
                ShowCommError(obj, (CommException) exception);
            }
            else
            {
                // Every other exception is logged before anything is shown, so the log entry
                // exists even if showing the dialog fails.
                Logger.Write(exception);

                if (exception is UnauthorizedAccessException)
                {
                    ShowError(obj, exception.Message);
                }
                else if (exception is ApplicationException)
                {
                    ShowError(obj, exception.Message);
                }
                else
                {
                    // Anything that is neither an access error nor an ApplicationException is
                    // shown with the unhandled-error flag set.
                    ShowUnhandledError(obj, exception.Message);
                }
            }
        }

        /// <summary>
        ///  Shows CommException exception in message box
        /// </summary>
        /// <param name="obj">Exception thor</param>
        /// <param name="exception">Exception to be shown</param>
        public static void ShowCommError(this IShowError obj, CommException exception)
        {
            MessageBox.Show(
                exception.Message,
                PSCoreResources.CommIOCaption,
                MessageBoxButtons.OK,
                MessageBoxIcon.Information
                );
        }

        /// <summary>
        ///  Shows error in message box
        /// </summary>
        /// <param name="obj">Exception thor</param>
        /// <param name="message">Error message</param>
        public static void ShowError(this IShowError obj, string message)
        {
            ShowError(obj, message, false);
        }

        /// <summary>
        /// Shows the error
        /// </summary>
        /// <param name="message">The message.</param>
        public static void ShowError(string message)
        {
            // The null cast selects the private Form overload, so the dialog is shown with no
            // owner and no thread marshalling.
            ShowError((Form) null, message);
        }

        private static void ShowError(Form form, string message)
        {
            ShowError(form, message, false);
        }

        private static void ShowError(Form form, string message, bool isUnhandled)
        {
            // A disposed form cannot own a dialog, so the dialog is shown without an owner
            // instead.
            if (form != null && form.IsDisposed)
            {
                form = null;
            }

            ErrorDialogForm.Show(form, message, isUnhandled);
        }

        /// <summary>
        ///  Shows error message about unhandled exception in message box
        /// </summary>
        /// <param name="obj">Exception thor</param>
        /// <param name="message">Error message</param>
        public static void ShowUnhandledError(this IShowError obj, string message)
        {
            ShowError(obj, message, true);
        }
    }
}
