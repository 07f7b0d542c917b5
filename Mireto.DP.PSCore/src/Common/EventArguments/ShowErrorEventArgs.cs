using System;

namespace Mireto.DP.PSCore.Common.EventArguments
{
    /// <summary>
    /// Asks the listener to show an error. A plain message travels as an
    /// <see cref="ApplicationException"/>, which is shown without the unhandled-error text.
    /// </summary>
    public class ShowErrorEventArgs : EventArgs
    {
        public ShowErrorEventArgs(string message)
            : this(new ApplicationException(message))
        {
        }

        public ShowErrorEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }
}
