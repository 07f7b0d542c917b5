/*
 * Event data carrying a BaseRegistrationInfo in a public field, which handlers can read or
 * replace.
 */
using System;
using Mireto.DP.Ide.Protection.RegistrationInfo;

namespace Mireto.DP.Ide.Protection.Common.EventArguments
{
    public class RegistrationInfoGettingEventArgs : EventArgs
    {
        public BaseRegistrationInfo RegistrationInfo;

        public RegistrationInfoGettingEventArgs(BaseRegistrationInfo registrationInfo)
        {
            RegistrationInfo = registrationInfo;
        }
    }
}
