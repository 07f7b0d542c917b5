using System;

namespace Mireto.DP.PSCore.Exceptions
{
    /// <summary>
    /// A failure to communicate with an outside application or device. It is shown as
    /// information rather than as an error.
    /// </summary>
    [Serializable]
    public class CommException : Exception
    {
        public CommException()
            : base(PSCoreResources.CommIOException)
        {
        }

        public CommException(string message)
            : base(message)
        {
        }

        public CommException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
