using System;

namespace Mireto.DP.PSCore.Common.EventArguments
{
    /// <summary>
    /// Progress of a download. A negative <see cref="BytesReceived"/> carries no byte count, and
    /// a <see cref="PercentCompleted"/> of 100 or more means the download has ended.
    /// </summary>
    public class DownloadProgressEventArgs : EventArgs
    {
        /// <summary>Least time between two progress reports that are passed on.</summary>
        private static readonly TimeSpan m_raisingInterval = TimeSpan.FromMilliseconds(250);
        private static DateTime m_lastRaised = DateTime.MinValue;

        public DownloadProgressEventArgs(Uri url, long bytesReceived, int percentCompleted)
        {
            Url = url;
            BytesReceived = bytesReceived;
            PercentCompleted = percentCompleted;
        }

        public Uri Url { get; private set; }

        public long BytesReceived { get; private set; }

        public int PercentCompleted { get; private set; }

        /// <summary>The error the download ended with, if any.</summary>
        public Exception Error { get; set; }

        /// <summary>
        /// True when a progress report may be passed on now: at most one report per
        /// 250 ms, so the progress window is not flooded. Reading it while true starts the next
        /// interval.
        /// </summary>
        public static bool NeedRaising
        {
            get
            {
                DateTime now = DateTime.Now;
                if (now - m_lastRaised < m_raisingInterval)
                {
                    return false;
                }
                m_lastRaised = now;
                return true;
            }
        }
    }
}
