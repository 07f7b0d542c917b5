using Mireto.DP.PSCore.Common.BaseForms;

namespace Mireto.DP.PSCore
{
    /// <summary>
    /// The IDE's main window as seen from code that cannot reference the IDE: used as dialog
    /// owner and to marshal calls to the UI thread. Null until a main window exists.
    /// </summary>
    public static class CoreMainForm
    {
        /// <summary>
        /// Set by <see cref="BaseCommonForm"/> when a form that implements
        /// <see cref="Interfaces.IMainForm"/> is created.
        /// </summary>
        public static BaseCommonForm Instance { get; set; }
    }
}
