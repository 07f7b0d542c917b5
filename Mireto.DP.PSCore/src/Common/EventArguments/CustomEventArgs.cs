using System;

namespace Mireto.DP.PSCore.Common.EventArguments
{
    /// <summary>
    /// Event data carrying one value; a handler may write an answer back into it.
    /// </summary>
    public class CustomEventArgs<T> : EventArgs
    {
        public CustomEventArgs(T firstArg)
        {
            FirstArg = firstArg;
        }

        public T FirstArg { get; set; }
    }

    /// <summary>
    /// Event data carrying two values; a handler may write an answer back into the second.
    /// </summary>
    public class CustomEventArgs<T1, T2> : EventArgs
    {
        public CustomEventArgs(T1 firstArg, T2 secondArg)
        {
            FirstArg = firstArg;
            SecondArg = secondArg;
        }

        public T1 FirstArg { get; private set; }

        public T2 SecondArg { get; set; }
    }
}
