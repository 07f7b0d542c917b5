using System;
using Mireto.DP.PSCore.Common.EventArguments;
using Mireto.DP.PSCore.Interfaces;

namespace Mireto.DP.PSCore
{
    /// <summary>
    /// Hands the licence privileges of the IDE to the core. The IDE subscribes to
    /// <see cref="PrivilegesInitialization"/>, supplies its privileges there and calls
    /// <see cref="Initialize"/>.
    /// </summary>
    public static class CoreDpPrivileges
    {
        private static IDpPrivileges m_privileges;

        public static event EventHandler<PrivilegesInitializationEventArgs> PrivilegesInitialization;

        /// <summary>
        /// Asks the subscribers for the privileges and keeps what they hand in.
        /// </summary>
        public static void Initialize()
        {
            var e = new PrivilegesInitializationEventArgs();
            if (PrivilegesInitialization != null)
            {
                PrivilegesInitialization(null, e);
            }
            m_privileges = e.Privileges;
        }

        /// <summary>
        /// The privileges handed in by the last <see cref="Initialize"/>; before it, every feature
        /// is off and the size limit is 0.
        /// </summary>
        public static class Privileges
        {
            public static long MaxInputFileSize
            {
                get { return m_privileges == null ? 0 : m_privileges.MaxInputFileSize; }
            }

            public static bool AdvancedCommandsEnabled
            {
                get { return m_privileges != null && m_privileges.AdvancedCommandsEnabled; }
            }

            public static bool BinaryCommandsEnabled
            {
                get { return m_privileges != null && m_privileges.BinaryCommandsEnabled; }
            }

            public static string LicenseTypeText
            {
                get { return m_privileges == null ? null : m_privileges.LicenseTypeText; }
            }

            public static string KeyForScrambling
            {
                get { return m_privileges == null ? null : m_privileges.KeyForScrambling; }
            }
        }
    }
}
