using System;
using System.Threading;
using Mireto.DP.Core.Infrastructure.ScriptUnits;

namespace Mireto.DP.Core.Common.EventArguments
{
	/// <summary>
	/// Specificies event data for the DebuggerEventHandler delegate
	/// </summary>
	public class DebuggerEventArgs : EventArgs
	{
		/// <summary>
		/// Created unsignaled, so WaitLocker blocks until ReleaseLocker is called.
		/// </summary>
		private readonly AutoResetEvent m_autoResetEvent;
		private TScriptLine m_scriptLine;
		private string m_fileName;

		/// <summary>
		/// Gets the line of script code where the script terminated with a runtime error, 
		/// with markup if the code is readable.
		/// Line of script code where the script terminated with a runtime error. 
		/// </summary>
		public TScriptLine ScriptLine
		{
			get { return m_scriptLine; }
		}

		/// <summary>
		/// Gets the disclosed script file name as a value to the Regex property and line of
		///  script code where the script terminated with a runtime error.
		/// </summary>
		public string FileName
		{
			get { return m_fileName; }
		}

		/// <summary>
		/// Gets or sets true if the script is running by Step Over command. Otherwise is False.
		/// When StepOver becomes to be True, script runs to end without stops.
		/// </summary>
		public bool StepOver { get; set; }

		/// <summary>
		/// Constructor without params
		/// </summary>
		public DebuggerEventArgs()
		{
			m_autoResetEvent = new AutoResetEvent(false);
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public DebuggerEventArgs(TScriptLine scriptLine, string filename)
			: this()
		{
			SetParams(scriptLine, filename);
		}

		#region Public methods
		/// <summary>
		/// Returns the same instance so one object can be refilled with a new line and file and
		/// passed on again.
		/// </summary>
		public DebuggerEventArgs SetParams(TScriptLine scriptLine, string filename)
		{
			m_scriptLine = scriptLine;
			m_fileName = filename;

			return this;
		}

		/// <summary>
		/// Signals the waiting handle that an event has occurred.
		/// </summary>
		public void ReleaseLocker()
		{
			// An AutoResetEvent lets exactly one waiter through, then resets. A Set made before
			// anyone waits stays signaled until the next wait, so the signal is not lost.
			m_autoResetEvent.Set();
		}

		/// <summary>
		/// Blocks current thread until WaitHandle receives a signal
		/// </summary>
		public void WaitLocker()
		{
			// With one handle this waits only for that event. Each call consumes one
			// ReleaseLocker.
			WaitHandle.WaitAll(new WaitHandle[] { m_autoResetEvent });
		}
		#endregion Public methods
	}
}
