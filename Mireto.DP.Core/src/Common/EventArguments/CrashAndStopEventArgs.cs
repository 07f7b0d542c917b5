using System;

namespace Mireto.DP.Core.Common.EventArguments
{
	/// <summary>
	/// Specifies event data for the CrashAndStopEventHandler delegate
	/// </summary>
    public class CrashAndStopEventArgs : EventArgs
    {
		/// <summary>
		/// Gets the Exceed debugger information
		/// </summary>
		public DebuggerEventArgs DebuggerArgs { get; private set; }

		/// <summary>
		/// Gets the Exceed debugger message
		/// </summary>
        public MessageEventArgs MessageArgs { get; private set; }

		/// <summary>
		/// Gets the disclosed script file name as a value to the Regex property and line of
		///  script code where the script terminated with a runtime error.
		/// </summary>
		public HighlightLinesEventArgs HighlightArgs { get; private set; }

		/// <summary>
		/// Constructor
		/// </summary>
        public CrashAndStopEventArgs(DebuggerEventArgs debuggerArgs, MessageEventArgs messageArgs, HighlightLinesEventArgs highlightArgs)
        {
            // The three parts are stored as given, with no null check, and private setters keep
            // them fixed after construction.
            DebuggerArgs = debuggerArgs;
            MessageArgs = messageArgs;
            HighlightArgs = highlightArgs;
        }
    }
} 
