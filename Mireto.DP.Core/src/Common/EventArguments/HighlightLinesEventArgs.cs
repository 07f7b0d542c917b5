using System;
using System.Collections.Generic;

namespace Mireto.DP.Core.Common.EventArguments
{
	/// <summary>
	/// Specificies event data for the CrashAndStopEventHandler delegate
	/// </summary>
	public class HighlightLinesEventArgs : EventArgs
	{
		/// <summary>
		/// Gets or sets the Regex text
		/// </summary>
		public string Regex { get; private set; }

		/// <summary>
		/// Gets or sets the file name
		/// </summary>
		public string FileName { get; private set; }

		/// <summary>
		/// Gets or sets the lines that need to be highlighted
		/// </summary>
		public List<int> HighlightedLines { get; private set; }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="fileName">The file name</param>
		private HighlightLinesEventArgs(string fileName)
		{
			// Every constructor chains through here, so HighlightedLines is never null. Only the
			// list reference is fixed; its contents can still be changed.
			FileName = fileName;
			HighlightedLines = new List<int>();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="regex">The Regex text</param>
		/// <param name="fileName">The file name</param>
		public HighlightLinesEventArgs(string regex, string fileName)
			: this(fileName)
		{
			// Set after the chained constructor. It may be null, for example when
			// EParse.MatchRegex was never assigned.
			Regex = regex;
		}
	}
}
