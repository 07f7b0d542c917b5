/*
 * Runs an array of project files on one background thread, creating an ExecutionManager for each
 * project and re-raising that manager's events as this presenter's own events. Run raises a start
 * message and BeforeRun, then calls the subclass's RunExecutionUnit, which decides what to run and
 * normally calls RunProjects. The worker thread is created lazily through the virtual
 * GetProcessingThread and cached, so a subclass can choose the thread body. The worker holds
 * m_locker for the whole run and reruns a project whenever its manager reports ScriptFileChanged.
 * On every way out, the worker ends with an end message and ProcessingFinished.
 */
using System;
using System.Threading;
using Mireto.DP.Core.Common.EventArguments;
using Mireto.DP.Core.Helpers.AlwaysUnits;
using Mireto.DP.Core.Infrastructure;
using Mireto.DP.Core.Infrastructure.EngineUnits;
using Mireto.DP.Core.Infrastructure.EngineUnits.Exceptions;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Common.EventArguments;

namespace Mireto.DP.Core.ExecutionControl
{
	/// <summary>
	/// T is the unit that the subclass reads in RunExecutionUnit to pick the projects to run.
	/// </summary>
	public abstract class BaseExecutionPresenter<T>: IExecutionPresenter
	{
		#region Variables

		private Thread m_processingThread;
		/// <summary>
		/// The lock is shared with subclasses, so their worker bodies also run one at a time within
		/// an instance.
		/// </summary>
		protected readonly object m_locker;

		#region Events

		public event EventHandler<ProgressBarValueChangingEventArgs> ProgressBarValueChanging;
		public event EventHandler<MessageEventArgs> MessageRaised;
		public event EventHandler<DebuggerEventArgs> DebugStepOver;
		public event EventHandler<FileProcessedEventArgs> FileProcessed;

		public event EventHandler<ShowErrorEventArgs> ShowError;

		public event EventHandler<CustomEventArgs<ProjectFile>> ExecutionCompleted;
		public event EventHandler<CustomEventArgs<CustomizeOptionsEventArgs, ProjectFile>> CustomizeOptions;
		
		public event EventHandler BeforeRun;
		public event EventHandler ProcessingFinished;
		public event EventHandler<DownloadProgressEventArgs> DownloadProgressChanged;
		public event EventHandler<HighlightLinesEventArgs> HighlightLines;

		#endregion

		public T ExecutionUnit { get; protected set; }

		public bool DebugEnabled
		{
			// Forwards to a static flag, so setting it on one presenter changes it for every
			// presenter and script.
			get { return Mireto.DP.Core.Infrastructure.ScriptUnits.Script.DebugEnabled; }
			set { Mireto.DP.Core.Infrastructure.ScriptUnits.Script.DebugEnabled = value; }
		}

		public Thread ProcessingThread
		{
			get
			{
				// The thread is built once and then reused; because a Thread can be started only
				// once, RunProjects can succeed only once per instance.
				if (m_processingThread == null)
					m_processingThread = GetProcessingThread();

				return m_processingThread;
			}
		}

		#endregion

		#region Constructors

		protected BaseExecutionPresenter(T executionUnit)
		{
			ExecutionUnit = executionUnit;
			m_locker = new object();
		}

		#endregion

		#region Methods

		protected void OnProcessingFinished(object sender, EventArgs e)
		{
			if (ProcessingFinished != null)
				ProcessingFinished(this, new EventArgs());
		}

		protected void OnFileProcessed(object sender, FileProcessedEventArgs e)
		{
			if (FileProcessed != null)
				FileProcessed(sender, e);
		}

		protected void OnCustomizeOptions(object sender, CustomEventArgs<CustomizeOptionsEventArgs, ProjectFile> e)
		{
			if (CustomizeOptions != null)
				CustomizeOptions(sender, e);
		}

		protected void OnMessageRaised(object sender, MessageEventArgs e)
		{
			if (MessageRaised != null)
				MessageRaised(sender, e);
		}

		protected void OnDownloadProgressChanging(object sender, DownloadProgressEventArgs e)
		{
			// Unlike the other relays, this one passes null as the sender instead of the manager.
			if (DownloadProgressChanged != null)
				DownloadProgressChanged(null, e);
		}

		protected void OnProgressBarValueChanging(object sender, ProgressBarValueChangingEventArgs e)
		{
			if (ProgressBarValueChanging != null)
				ProgressBarValueChanging(sender, e);
		}

		protected void OnExecutionCompleted(object sender, CustomEventArgs<ProjectFile> e)
		{
			// The search path is cleared before listeners run, so any handler already sees it
			// empty.
			Always.MySearchPath.Clear();

			if (ExecutionCompleted != null)
				ExecutionCompleted(sender, e);
		}

		protected void OnShowError(object sender, ShowErrorEventArgs e)
		{
			if (ShowError != null)
				ShowError(sender, e);
		}

		protected virtual void OnBeforeRun()
		{
			if (BeforeRun != null)
				BeforeRun(this, new EventArgs());
		}

		private void OnHighlightLines(object sender, HighlightLinesEventArgs e)
		{
			if (HighlightLines != null)
				HighlightLines(sender, e);
		}

		protected virtual Thread GetProcessingThread()
		{
			// The thread gets the array from RunProjects as its object parameter and casts it back
			// to ProjectFile[].
			return new Thread(StartProcessing);
		}

		protected void RaiseMessage(string message)
		{
			OnMessageRaised(this, new MessageEventArgs(message));
		}

		public void Run()
		{
			RaiseMessage(CoreResources.Start_Processing);
			OnBeforeRun();
			RunExecutionUnit();
		}

		protected abstract void RunExecutionUnit();

		protected void RunProjects(ProjectFile[] projectFiles)
		{
			// Thread.Start(object) returns at once; the projects then run on the worker thread.
			ProcessingThread.Start(projectFiles);
		}

		protected void StartProcessing(object projectFiles)
		{
			lock (m_locker)
			{
				try
				{
					var projectFileArray = (ProjectFile[]) projectFiles;
					if (projectFileArray.Length > 0)
					{
						// The position carried into a rerun of a project; it is reset to 0 once
						// handed over, so the next project starts from 0.
						int inputFilePosition = 0;

						for (var itemIndex = 0; itemIndex < projectFileArray.Length; itemIndex++)
						{
							var projectFile = projectFileArray[itemIndex];

							var executionManager = ExecutionManager.CreateExecutionManager(projectFile);
							executionManager.InputFilePosition = inputFilePosition; // Record actual file position.
							inputFilePosition = 0;

							var projectInfo = executionManager.TempProjectInfo;

							// The dialog is raised only when someone subscribes and the project's
							// settings ask to display it; it gets index -1 and a null third
							// argument.
							if (CustomizeOptions != null && projectInfo.PPSSettings.Display)
								// Raise options dialog to show it for user.
								CustomizeOptions(this,
												 new CustomEventArgs<CustomizeOptionsEventArgs, ProjectFile>(
													 new CustomizeOptionsEventArgs(projectInfo, -1, null), projectFile));

							// Handlers are attached to each new manager, so every project's events
							// reach the same presenter events.
							executionManager.ProgressBarValueChanging += OnProgressBarValueChanging;

							executionManager.DownloadProgressChanged += OnDownloadProgressChanging;

							executionManager.MessageRaised += OnMessageRaised;

							executionManager.DebugStepOver += (sender, e) =>
							{
								if (DebugStepOver != null)
									DebugStepOver(sender, e);
							};

							executionManager.FileProcessed += OnFileProcessed;

							executionManager.HighlightLines += OnHighlightLines;

							// The lambda captures this iteration's projectFile, so each forwarded
							// options request names its own project.
							executionManager.CustomizeOptions += (sender, e) =>
							OnCustomizeOptions(sender,
											   new CustomEventArgs<CustomizeOptionsEventArgs, ProjectFile>(
												   e, projectFile));

							executionManager.ShowError += OnShowError;
							executionManager.ExecutionCompleted += OnExecutionCompleted;

							executionManager.Run();

							// Example: with projects [A, B], if A reports a changed script at
							// position 5, itemIndex drops to -1 and the loop raises it back to 0,
							// so A runs again starting at position 5.
							if (!executionManager.ScriptFileChanged)
								continue;
							inputFilePosition = executionManager.InputFilePosition;
							itemIndex--; // Not increment for next project - do it again.
						}
					}
					else
					{
						// With an empty array nothing runs; the event is raised directly, not
						// through OnExecutionCompleted, so the search path is not cleared here.
						if (ExecutionCompleted != null)
							ExecutionCompleted(this, new CustomEventArgs<ProjectFile>(null));
					}
				}
				catch (ThreadAbortException)
				{
				}
				catch (EParseStop) // After error subcompile has been stopped - just do nothing.
				{
				}
				finally
				{
					// This runs whether the loop ends normally, an abort or EParseStop is
					// swallowed, or another exception passes through.
					RaiseMessage(CoreResources.End_Processing);
					OnProcessingFinished(this, new EventArgs());
				}
			}
		}
		#endregion
	}
}
