using System;
using Mireto.DP.PSCore.Interfaces;

namespace Mireto.DP.Core.Common.EventArguments
{
	/// <summary>
	/// Specifies event data for the FileProcessedEventHandler delegate
	/// </summary>
	public class FileProcessedEventArgs : EventArgs
	{
		/// <summary>
		/// All fields are readonly, so the data cannot change while handlers run.
		/// </summary>
		private readonly int m_index;
		private readonly IProjectFile m_project;
		private readonly string m_currentInputFile;
		private readonly string m_currentOutputFile;

		/// <summary>
		/// Gets the current project setup options
		/// </summary>
		public IProjectFile Project
		{
			get { return m_project; }
		}

		/// <summary>
		/// Gets number of the input file
		/// </summary>
		public int Index
		{
			get { return m_index; }
		}

		/// <summary>
		/// Gets input filename
		/// </summary>
		public string CurrentInputFile
		{
			get { return m_currentInputFile; }
		}

		/// <summary>
		/// Gets output filename
		/// </summary>
		public string CurrentOutputFile
		{
			get { return m_currentOutputFile; }
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public FileProcessedEventArgs(int index, IProjectFile project, string currentInputFile, string currentOutputFile)
		{
			m_index = index;
			m_project = project;
			m_currentInputFile = currentInputFile;
			m_currentOutputFile = currentOutputFile;
		}
	}
}
