using System;
using System.IO;
using System.Linq;
using System.Threading;
using Mireto.DP.Core.Common.EventArguments;
using Mireto.DP.Core.Forms;
using Mireto.DP.Core.Helpers.AlwaysUnits;
using Mireto.DP.Core.Infrastructure;
using Mireto.DP.Core.Infrastructure.EngineUnits;
using Mireto.DP.Core.Infrastructure.EngineUnits.Enums;
using Mireto.DP.Core.Infrastructure.EngineUnits.Enums.Commands;
using Mireto.DP.Core.Infrastructure.EngineUnits.Exceptions;
using Mireto.DP.Core.Infrastructure.ScriptUnits;
using Mireto.DP.Core.Localization;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Common.EventArguments;
using Mireto.DP.PSCore.Extenders;
using Mireto.DP.PSCore.Helpers;
using Mireto.DP.PSCore.Interfaces;

namespace Mireto.DP.Core.ExecutionControl
{
	/// <summary>
	/// Runs one project through the engine: compiles its script, then for each pair of input and
	/// output files runs the Config, TaskInit, FileInit, Main, FileDone and TaskDone steps, and
	/// reports the run through its events. Run is synchronous and runs on the processing thread.
	/// </summary>
	public class ExecutionManager
	{
		#region Variables

		private readonly ProjectFile m_project;
		private readonly ProjectFile m_tempProject;

		#endregion

		#region Events

		public event EventHandler<ProgressBarValueChangingEventArgs> ProgressBarValueChanging;
		public event EventHandler<DownloadProgressEventArgs> DownloadProgressChanged;
		public event EventHandler<MessageEventArgs> MessageRaised;
		public event EventHandler<DebuggerEventArgs> DebugStepOver;
		public event EventHandler<FileProcessedEventArgs> FileProcessed;
		public event EventHandler<HighlightLinesEventArgs> HighlightLines;
		public event EventHandler<CustomizeOptionsEventArgs> CustomizeOptions;
		public event EventHandler<ShowErrorEventArgs> ShowError;
		public event EventHandler<CustomEventArgs<ProjectFile>> ExecutionCompleted;

		#endregion

		#region Properties

		/// <summary>Index of the input file the run starts with (and, after a run, stopped at).</summary>
		public int InputFilePosition { get; set; }

		/// <summary>A copy of the project that the Setup dialog may change for this run.</summary>
		public IProjectFile TempProjectInfo
		{
			get { return m_tempProject; }
		}

		/// <summary>True when the Setup dialog gave the project another script, so it must run again.</summary>
		public bool ScriptFileChanged { get; private set; }

		#endregion

		#region Constructors

		private ExecutionManager(ProjectFile projectFile)
		{
			m_project = projectFile;
			m_tempProject = (ProjectFile)projectFile.Clone();
		}

		public static ExecutionManager CreateExecutionManager(ProjectFile projectFile)
		{
			return new ExecutionManager(projectFile);
		}

		#endregion

		#region Methods

		public void Run()
		{
			Engine.DownloadProgressChanged += Engine_DownloadProgressChanged;
			Engine.ShowNoteMessage += Engine_ShowNoteMessage;
			Engine.AbortAll += Engine_AbortAll;
			Script.DebugStepOver += Script_DebugStepOver;
			TfrmCrashAndStop.MessageRaised += TfrmCrashAndStop_MessageRaised;
			try
			{
				RaiseMessage(string.Format(CoreResources.Start_Project, m_project.ProjectName));
				if (Validate())
					RunProject();
			}
			catch (Exception e) when (!(e is EParseStop) && !(e is ThreadAbortException))
			{
				OnShowError(new ShowErrorEventArgs(e));
			}
			finally
			{
				Engine.DownloadProgressChanged -= Engine_DownloadProgressChanged;
				Engine.ShowNoteMessage -= Engine_ShowNoteMessage;
				Engine.AbortAll -= Engine_AbortAll;
				Script.DebugStepOver -= Script_DebugStepOver;
				TfrmCrashAndStop.MessageRaised -= TfrmCrashAndStop_MessageRaised;
			}
			if (ExecutionCompleted != null)
				ExecutionCompleted(this, new CustomEventArgs<ProjectFile>(m_project));
			// A cancelled run ends the presenter's run too, not just this project.
			if (Engine.EngineCancelled)
				throw new EParseStop(string.Empty);
		}

		/// <summary>Checks the project's files before anything runs; false after reporting the first fault.</summary>
		private bool Validate()
		{
			string fault = null;
			if (m_project.InputFiles.Count == 0)
				fault = CoreResources.Project_Has_No_Input_Files;
			else if (m_project.OutputFiles.Count == 0)
				fault = CoreResources.Project_Has_No_Output_Files;
			else if (m_project.InputFiles.Count != m_project.OutputFiles.Count)
				fault = CoreResources.Project_Input_Output_Count_Not_Match;
			for (int i = 0; fault == null && i < m_project.InputFiles.Count; i++)
			{
				string input = m_project.InputFiles[i], output = m_project.OutputFiles[i];
				if (string.IsNullOrEmpty(input))
					fault = CoreResources.Input_File_Can_Not_Be_Blank;
				else if (!IsSpecialFile(input) && !Always.StackWildCarded(input) && !File.Exists(GetFullName(input)))
					fault = string.Format(CoreResources.Input_File_Can_Not_Be_Found, GetFullName(input));
				else if (string.Equals(GetFullName(input), GetFullName(output), StringComparison.OrdinalIgnoreCase))
					fault = CoreResources.Input_and_output_file_names_must_be_different;
				else if (string.Equals(Path.GetExtension(output), ".bak", StringComparison.OrdinalIgnoreCase))
					fault = CoreResources.The_output_file_may_not_use_a_bak_extension;
				else if (output.TrimStart('+').IndexOfAny(new[] { '?', '*', '<', '>' }) > -1)
					fault = CoreResources.You_cannot_use_the_characters_in_the_output_file_name;
			}
			if (fault == null)
				return true;
			OnShowError(new ShowErrorEventArgs(fault));
			return false;
		}

		private void RunProject()
		{
			Engine.initialization();
			Customize.Specifications();
			Engine.EngineCancelled = false;
			// A run counts from the values held before any run, not from the last run's.
			Engine.ReadLines = Engine.ActualIFN = string.Empty;
			Engine.OptionX = m_tempProject.OptionX.Value ?? string.Empty;
			Engine.OptionY = m_tempProject.OptionY.Value ?? string.Empty;
			Engine.OptionZ = m_tempProject.OptionZ.Value ?? string.Empty;
			Engine.EngineInfo.ErrMsgFname = Engine.EngineInfo.ParsingProject + "-Error.txt";
			if (m_project.LogFiles.Count > 0 && !string.IsNullOrEmpty(m_project.LogFiles[0]))
				Engine.EngineInfo.LogMsgFname = GetFullName(m_project.LogFiles[0]);

			// The search path is rebuilt for each run: the defined paths, then the project's folder.
			Always.GetINIStringList("MySearchPath", ref Always.MySearchPath);
			Always.AddMyDirIfNotExists();
			Always.MySearchPath.Insert(0, m_project.ProjectDir);

			string scriptFile = GetFullName(m_tempProject.ScriptFiles.FirstOrDefault() ?? string.Empty);
			EnginePlus.OpenEnginePlus(true);
			try
			{
				RaiseMessage(string.Format(CoreResources.Start_Script, scriptFile));
				if (!Compile(scriptFile))
				{
					RaiseMessage(string.Format(CoreResources.Stopped_Script_Error, Script.ActualSFN));
					return;
				}
				RaiseMessage(CoreResources.Loaded_Script);

				RunStep("Config", TParseCmd.pcmdConfig);
				if (!CustomizeRun(scriptFile))
					return;

				for (int i = InputFilePosition; i < m_project.InputFiles.Count && !Engine.EngineCancelled; i++)
				{
					InputFilePosition = i;
					RunTask(GetFullName(m_project.InputFiles[i]), GetFullName(m_project.OutputFiles[i]));
					if (FileProcessed != null)
						FileProcessed(this, new FileProcessedEventArgs(i, m_project, m_project.InputFiles[i], m_project.OutputFiles[i]));
				}
				RaiseMessage(CoreResources.Success_Script);
			}
			catch (EParse e)
			{
				CrashAndStop.HandleStop(e, true);
				RaiseMessage(Engine.EngineError == TEngineError.EE_EngineCancel
								 ? CoreResources.Stopped_Cancelled_Manually
								 : string.Format(CoreResources.Stopped_Script_Error, e.Message));
			}
			catch (EParseStop e)
			{
				// A Stop command or a licence limit ends the whole run; the presenter stops on it.
				if (!string.IsNullOrEmpty(e.Message))
				{
					CrashAndStop.HandleStop(e.Message, false);
					RaiseMessage(string.Format(CoreResources.Stopped_Script_Error, e.Message));
				}
				throw;
			}
			finally
			{
				if (Engine.EngineOpen)
					Engine.CloseEngine();
				Script.CloseScript();
				EnginePlus.CloseEnginePlus();
			}
		}

		/// <summary>
		/// Compiles the script; a script that cannot be read (one encrypted under another key, for
		/// one) is reported through CrashAndStop as a compile error.
		/// </summary>
		private static bool Compile(string scriptFile)
		{
			try
			{
				return Script.CompilePossibleScript(scriptFile);
			}
			catch (Exception e) when (!(e is EParseStop) && !(e is ThreadAbortException))
			{
				Engine.EngineError = TEngineError.EE_CompileError;
				CrashAndStop.HandleStop(new EParse(string.Format(ScriptRes.Could_not_open_script_file, scriptFile) + "\r\n\r\n" + e.Message), true);
				return false;
			}
		}

		/// <summary>
		/// Offers the Setup dialog with the options the script's Config set, then writes the chosen
		/// values to the engine. False when the dialog gave the project another script.
		/// </summary>
		private bool CustomizeRun(string scriptFile)
		{
			var options = new Options().Initialize();
			if (CustomizeOptions != null && m_project.PPSSettings.Display)
			{
				var aboutScriptInfo = new AboutScriptInfo(scriptFile, Script.Cfg.Copyright, Script.Cfg.Version,
														  Script.Cfg.Programmer, Script.Cfg.Email, Script.Cfg.License);
				var e = new CustomizeOptionsEventArgs(m_tempProject, InputFilePosition, Engine.ShowPPSNoteMsg, aboutScriptInfo)
							{ Options = options };
				CustomizeOptions(this, e);
				if (GetFullName(m_tempProject.ScriptFiles.FirstOrDefault() ?? string.Empty) != scriptFile)
				{
					ScriptFileChanged = true;
					return false;
				}
			}
			options.UpdateEngine();
			return true;
		}

		/// <summary>One task: the input (a wildcard may match several files) into one output file.</summary>
		private void RunTask(string input, string output)
		{
			Engine.OpenEngine(ref input, output);
			Engine.OpenOutputFile(output, m_project.OutputAppend ? "Append" : "New");
			Engine.StepName = "TaskInit";
			Customize.TaskInit();
			RunStep("TaskInit", TParseCmd.pcmdTaskInit);

			Engine.OpenInputFile(input);
			bool nextStep;
			do
			{
				Customize.FileInit();
				RunStep("FileInit", TParseCmd.pcmdFileInit);
				nextStep = RunMain();
				RunStep("FileDone", TParseCmd.pcmdFileDone);
				Customize.FileDone();
			} while (!nextStep && !Engine.EngineCancelled && Engine.HaveAnotherInputFile());

			RunStep("TaskDone", TParseCmd.pcmdTaskDone);
			Customize.TaskDone();
			Engine.CloseEngine();
		}

		/// <summary>Runs Main once a record; true when NextStep ended the Main step.</summary>
		private bool RunMain()
		{
			Engine.StepName = "Main";
			int percent = -1;
			try
			{
				while (Engine.HaveData())
				{
					try
					{
						Customize.Main();
					}
					catch (ENextRecord)
					{
					}
					int newPercent = Engine.InputFileSize > 0 ? (int)(Engine.ApparentBytesIn * 100 / Engine.InputFileSize) : 100;
					if (newPercent != percent && ProgressBarValueChanging != null)
						ProgressBarValueChanging(this, new ProgressBarValueChangingEventArgs(Engine.ApparentBytesIn, Engine.LinesOutCount, Engine.InputFileSize));
					percent = newPercent;
				}
			}
			catch (ENextFile)
			{
			}
			catch (ENextStep)
			{
				return true;
			}
			return false;
		}

		private static void RunStep(string stepName, TParseCmd section)
		{
			Engine.StepName = stepName;
			try
			{
				Script.ExecuteScript(section);
			}
			catch (ENextStep)
			{
			}
		}

		private static bool IsSpecialFile(string name)
		{
			return name.IsLink() || string.Equals(name, "None", StringComparison.OrdinalIgnoreCase)
				   || string.Equals(name, "Clipboard", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>A project file name resolved against the project's folder; links, None and Clipboard stay.</summary>
		private string GetFullName(string name)
		{
			if (name == string.Empty || IsSpecialFile(name))
				return name;
			string prefix = name.StartsWith("+") ? "+" : string.Empty;
			return prefix + FileSystemHelper.PathCombine(m_project.ProjectDir, name.Substring(prefix.Length));
		}

		private void RaiseMessage(string message)
		{
			if (MessageRaised != null)
				MessageRaised(this, new MessageEventArgs(message));
		}

		private void OnShowError(ShowErrorEventArgs e)
		{
			if (ShowError != null)
				ShowError(this, e);
		}

		private void Engine_DownloadProgressChanged(object sender, DownloadProgressEventArgs e)
		{
			if (DownloadProgressChanged != null)
				DownloadProgressChanged(sender, e);
		}

		private void Engine_ShowNoteMessage(object sender, MessageEventArgs e)
		{
			if (MessageRaised != null)
				MessageRaised(this, e);
		}

		private static void Engine_AbortAll(object sender, EventArgs e)
		{
			Engine.EngineCancelled = true;
		}

		private void Script_DebugStepOver(object sender, DebuggerEventArgs e)
		{
			if (DebugStepOver != null)
				DebugStepOver(sender, e);
		}

		private void TfrmCrashAndStop_MessageRaised(object sender, CrashAndStopEventArgs e)
		{
			if (MessageRaised != null)
				MessageRaised(this, e.MessageArgs);
			if (HighlightLines != null && e.HighlightArgs != null)
				HighlightLines(this, e.HighlightArgs);
		}

		#endregion
	}
}
