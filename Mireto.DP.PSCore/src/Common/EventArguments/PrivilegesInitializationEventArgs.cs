using System;
using Mireto.DP.PSCore.Interfaces;

namespace Mireto.DP.PSCore.Common.EventArguments
{
    /// <summary>
    /// Raised by <see cref="CoreDpPrivileges.Initialize"/>; the handler sets the privileges.
    /// </summary>
    public class PrivilegesInitializationEventArgs : EventArgs
    {
        public IDpPrivileges Privileges { get; set; }
    }
}
