using System;
using Mireto.DP.Core.Infrastructure;
using Mireto.DP.Core.Infrastructure.EngineUnits;

namespace Mireto.DP.Core.Common.EventArguments
{
	/// <summary>
	/// Specifies event data for the ProgressBarValueChangedEventHandler delegate
	/// </summary>
	public class ProgressBarValueChangingEventArgs : EventArgs
	{
		/// <summary>
		/// Neither constructor checks NewValue against Maximum.
		/// </summary>
		private readonly long m_newValue;
		private readonly long m_linesWrittenCount;
		private readonly long m_maximum;

		/// <summary>
		/// Gets new position of the progress bar
		/// </summary>
		public long NewValue
		{
			get { return m_newValue; }
		}

		/// <summary>
		/// Gets max value of progress bar
		/// </summary>
		public long Maximum
		{
			get { return m_maximum; }
		}

		/// <summary>
		/// Gets quantity of the output records whish allready written
		/// </summary>
		public long LinesWrittenCount
		{
			get { return m_linesWrittenCount; }
		}

		/// <summary>
		/// Gets note text
		/// </summary>
		public string Note { get; private set; }

		/// <summary>
		/// Constructor
		/// </summary>
		public ProgressBarValueChangingEventArgs(long newValue, long linesWrittenCount, long maximum)
			: this(newValue, linesWrittenCount, maximum, Engine.ShowNoteMsg)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public ProgressBarValueChangingEventArgs(long newValue, long linesWrittenCount, long maximum, string note)
		{
			// With the three-argument constructor, this holds Engine.ShowNoteMsg as read at
			// construction time. Later changes to it are not seen.
			Note = note;
			m_newValue = newValue;
			m_linesWrittenCount = linesWrittenCount;
			m_maximum = maximum;
		}
	}
}
