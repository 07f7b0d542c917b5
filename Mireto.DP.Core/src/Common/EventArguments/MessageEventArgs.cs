using System;

namespace Mireto.DP.Core.Common.EventArguments
{
	/// <summary>
	/// Specificies event data for the OutputWindowEventHandler delegate
	/// </summary>
	public class MessageEventArgs : EventArgs
	{
		private readonly string m_message;

		/// <summary>
		/// Gets the debugger purse meessage or traced script error
		/// </summary>
		public string Message
		{
			get { return m_message; }
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public MessageEventArgs(string message)
		{
			// Fixed at construction; null is stored as given.
			m_message = message;
		}
	}
}
