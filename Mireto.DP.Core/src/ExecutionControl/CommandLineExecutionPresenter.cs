/*
 * Interprets parsed command-line parameters. A help request raises HelpRequest and exits the
 * application. Otherwise it builds a solution, sets the auto-close mode and test mode, and, when
 * asked to start, runs ProjectsToRun or every solution project on its own worker thread. That
 * worker overwrites each project's options with any values given on the command line before
 * running it, and raises EndSuccessful after the loop. Failures are reported through ShowError,
 * and ProcessingFinished is raised even when no thread was started.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Mireto.DP.Core.Common.EventArguments;
using Mireto.DP.Core.Infrastructure;
using Mireto.DP.Core.Infrastructure.EngineUnits;
using Mireto.DP.Core.Infrastructure.EngineUnits.Exceptions;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.CommandLine;
using Mireto.DP.PSCore.Common.EventArguments;
using Application = System.Windows.Forms.Application;

namespace Mireto.DP.Core.ExecutionControl
{
	public class CommandLineExecutionPresenter: BaseExecutionPresenter<CommandLineParams>
	{
		public event EventHandler HelpRequest;
		public event EventHandler EndSuccessful;

		/// <summary>
		/// Null means run all projects of the solution; a caller sets it before Run to limit the
		/// run.
		/// </summary>
		public ProjectFile[] ProjectsToRun;

		public CommandLineExecutionPresenter(CommandLineParams executionUnit) : base(executionUnit)
		{
			ProjectsToRun = null;
		}

		protected override void RunExecutionUnit()
		{
			// With no parameters it returns before any event, including ProcessingFinished.
			if (ExecutionUnit == null)
				return;

			try
			{
				if (ExecutionUnit.HelpRequested)
				{
					if (HelpRequest != null)
						HelpRequest(this, new EventArgs());

					Application.Exit();
				}
				else
				{
					var solution = SolutionFile.CreateSolution(ExecutionUnit);

					if (solution != null)
					{
						// Close-after-processing takes precedence when both flags are set; with
						// neither set, AutoClose is left unchanged.
						if (ExecutionUnit.CloseAfterProcessing)
							CrashAndStop.AutoClose = 'A';
						else if (ExecutionUnit.EndSuccessful)
							CrashAndStop.AutoClose = 'S';

						Engine.TestMode = ExecutionUnit.TestMode;

						if (ExecutionUnit.StartProcessing)
						{
							DebugEnabled = false; // Trick to avoid code open and scroll to debug point (for F5 only).
							RunProjects(ProjectsToRun ?? solution.Projects.ToArray());
						}
					}
					else
					{
						// In this branch SolutionFile is null or empty, so File.Exists returns
						// false and the next test depends on CmdFile alone.
						if (!String.IsNullOrEmpty(ExecutionUnit.SolutionFile))
							OnShowError(this,
										new ShowErrorEventArgs(String.Format(
											CoreResources.Solution_with_path_not_exists_or_corrupted,
											ExecutionUnit.SolutionFile)));
						else if (!String.IsNullOrEmpty(ExecutionUnit.CmdFile) && !System.IO.File.Exists(ExecutionUnit.SolutionFile)) 
							OnShowError(this, new ShowErrorEventArgs(CoreResources.No_Solution_For_Command_Line));
						else
							OnShowError(this, new ShowErrorEventArgs(CoreResources.Wrong_Number_of_Parameters));
					}
					// Raised here only when nothing runs: a running project reports its own
					// completion, and this raise would clear the search path the run still uses.
					if (!ProcessingThread.IsAlive)
						OnExecutionCompleted(this, new CustomEventArgs<ProjectFile>(null));
				}
			}
			catch (Exception ex)
			{
				// Any exception raised here, including one from starting the thread, is shown as
				// an error and not rethrown.
				OnShowError(this, new ShowErrorEventArgs(ex));
			}
			// When nothing runs (no start flag, no solution, an error), listeners still get
			// ProcessingFinished, so the caller leaves command-line mode.
			if (ProcessingThread.ThreadState == ThreadState.Unstarted)
				OnProcessingFinished(this, new EventArgs());
		}

		/// <summary>
		/// Replaces the base worker, so StartProcessingCommandLine runs instead of StartProcessing
		/// and no options dialog is raised before each project.
		/// </summary>
		protected override Thread GetProcessingThread()
		{
			return new Thread(StartProcessingCommandLine);
		}

		private void StartProcessingCommandLine(object projectFiles)
		{
			lock (m_locker)
			{
				int inputFilePosition = 0;

				try
				{
					// When the object is not a ProjectFile[], nothing runs and EndSuccessful is
					// not raised, but the finally block still reports the end.
					var projectFileArray = projectFiles as ProjectFile[];

					if (projectFileArray != null)
					{
						for (var itemIndex = 0; itemIndex < projectFileArray.Length; itemIndex++)
						{
							var projectFile = projectFileArray[itemIndex];

							// Override launcher options with parameters from command line.
							projectFile.OptionX.Value = ExecutionUnit.OptionX ?? projectFile.OptionX.Value;
							projectFile.OptionY.Value = ExecutionUnit.OptionY ?? projectFile.OptionY.Value;
							projectFile.OptionZ.Value = ExecutionUnit.OptionZ ?? projectFile.OptionZ.Value;
							// Each command-line value that is null keeps the project's own
							// setting.
							projectFile.OutputAutoView = ExecutionUnit.Autoview ?? projectFile.OutputAutoView;
							projectFile.OutputAppend = ExecutionUnit.Append ?? projectFile.OutputAppend;

							// A given log file replaces the project's whole list with a
							// single-item list.
							projectFile.LogFiles = ExecutionUnit.LogFile == null
													   ? projectFile.LogFiles
													   : new[] { ExecutionUnit.LogFile }.ToList();


							// The overrides are written before the manager is created from the
							// project, so the manager sees them. DebugStepOver and HighlightLines
							// are not wired here.
							var executionManager = ExecutionManager.CreateExecutionManager(projectFile);
							executionManager.InputFilePosition = inputFilePosition; // Record actual file position.
							inputFilePosition = 0;

							executionManager.ProgressBarValueChanging += OnProgressBarValueChanging;
							executionManager.DownloadProgressChanged += OnDownloadProgressChanging;
							executionManager.MessageRaised += OnMessageRaised;
							executionManager.ShowError += OnShowError;
							executionManager.ExecutionCompleted += OnExecutionCompleted;
							executionManager.CustomizeOptions += (sender, e) =>
							OnCustomizeOptions(sender,
									   new CustomEventArgs<CustomizeOptionsEventArgs, ProjectFile>(
										   e, projectFile));

							executionManager.FileProcessed += OnFileProcessed;

							executionManager.Run();

							if (!executionManager.ScriptFileChanged)
								continue;
							inputFilePosition = executionManager.InputFilePosition;
							// A rerun applies the command-line overrides again before the project
							// runs a second time.
							itemIndex--; // Not increment for next project - do it again.
						}
						
						// This is reached only when every project finishes without an exception
						// leaving the loop; a swallowed abort or EParseStop skips it.
						if (EndSuccessful != null)
							EndSuccessful(this, new EventArgs());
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
					RaiseMessage(CoreResources.End_Processing);
					OnProcessingFinished(this, new EventArgs());
				}
			}
		}
	}
}
