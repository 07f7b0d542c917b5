using System;
using System.ComponentModel;

namespace Mireto.DP.PSCore.Extenders
{
    public static class ControlExtension
    {
        /// <summary>
        /// Runs <paramref name="func"/> on the control's own thread, waits for it and returns its
        /// result.
        /// </summary>
        public static object InvokeEx<T>(this T control, Func<T, object> func)
            where T : ISynchronizeInvoke
        {
            return control.InvokeRequired ? control.Invoke(func, new object[] { control }) : func(control);
        }
    }
}
