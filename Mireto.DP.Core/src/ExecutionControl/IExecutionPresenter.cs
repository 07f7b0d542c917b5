using System;
using System.Threading;
using Mireto.DP.Core.Common.EventArguments;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Common.EventArguments;

namespace Mireto.DP.Core.ExecutionControl
{
	/// <summary>
	/// Runs a solution, a project or several projects on a processing thread and reports the run
	/// through its events (raised on that thread).
	/// </summary>
	public interface IExecutionPresenter
	{
		event EventHandler<ProgressBarValueChangingEventArgs> ProgressBarValueChanging;
		event EventHandler<MessageEventArgs> MessageRaised;
		event EventHandler<DebuggerEventArgs> DebugStepOver;
		event EventHandler<FileProcessedEventArgs> FileProcessed;
		event EventHandler<ShowErrorEventArgs> ShowError;
		event EventHandler<CustomEventArgs<ProjectFile>> ExecutionCompleted;
		event EventHandler<CustomEventArgs<CustomizeOptionsEventArgs, ProjectFile>> CustomizeOptions;
		event EventHandler BeforeRun;
		event EventHandler ProcessingFinished;
		event EventHandler<DownloadProgressEventArgs> DownloadProgressChanged;
		event EventHandler<HighlightLinesEventArgs> HighlightLines;

		bool DebugEnabled { get; set; }

		Thread ProcessingThread { get; }

		void Run();
	}
}
