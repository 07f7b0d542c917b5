using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Mireto.DP.Core;
using Mireto.DP.Core.ExecutionControl;
using Mireto.DP.Core.Infrastructure;
using Mireto.DP.Core.Helpers.AlwaysUnits;
using Mireto.DP.Core.Infrastructure.EngineUnits;
using Mireto.DP.Ide.Protection;
using Mireto.DP.PSCore;
using Xunit;

namespace Mireto.DP.Tests.Core
{
    /// <summary>Projects made on disk and run through the execution presenters, as the IDE runs them.</summary>
    public class RunTests
    {
        internal const string FiveSections =
            "; a script with all five sections\r\n" +
            "Config\r\n$CfgInpFileType = 'Text'\r\nEnd\r\n" +
            "TaskInit\r\nLookupFile 'codes' 'lookup.csv'\r\nOutEnd 'HEADER'\r\nOutCSV ',' 'Init'\r\nEnd\r\n" +
            "FileInit\r\nLogMsg 'file start'\r\nEnd\r\n" +
            "name = Parse $Data '' ','\r\ncode = Lookup name 'codes'\r\n" +
            "OutCSV name 'Quoted'\r\nOutCSV code 'Unquoted'\r\nOutCSV '' 'Done'\r\n" +
            "FileDone\r\nLogMsg 'file done'\r\nEnd\r\n" +
            "TaskDone\r\nOutEnd 'TRAILER'\r\nEnd\r\n";

        internal const string Expected = "old\r\nHEADER\r\n\"alpha\",A\r\n\"beta\",B\r\n\"gamma\",G\r\nTRAILER\r\n";

        /// <summary>A solution with one project: the script, two inputs matched by in*.txt, a lookup file.</summary>
        internal static ProjectFile MakeProject(string dir, string script)
        {
            CrashAndStop.AutoClose = 'A';
            File.WriteAllText(Path.Combine(dir, "s.dps"), script);
            File.WriteAllText(Path.Combine(dir, "in1.txt"), "alpha,1\r\nbeta,2\r\n");
            File.WriteAllText(Path.Combine(dir, "in2.txt"), "gamma,3\r\n");
            File.WriteAllText(Path.Combine(dir, "lookup.csv"), "alpha,A\r\nbeta,B\r\ngamma,G\r\n");
            File.WriteAllText(Path.Combine(dir, "out.txt"), "old\r\n");
            // An earlier test's solution, saved, closes without asking.
            SolutionFile.Instance?.Save();
            SolutionFile.New(Path.Combine(dir, "sol.dpsln"));
            ProjectFile project = SolutionFile.Instance.AddNewProject(Path.Combine(dir, "p.dpp"));
            project.ScriptFiles.Add("s.dps");
            project.InputFiles.Add("in*.txt");
            project.OutputFiles.Add("out.txt");
            project.LogFiles.Add("log.txt");
            project.OutputAppend = true;
            project.PPSSettings.Display = false;
            SolutionFile.Instance.Save();
            return project;
        }

        /// <summary>Runs the open solution and returns the messages and errors the presenter raised.</summary>
        internal static List<string> Run(Action<IExecutionPresenter> subscribe = null)
        {
            var messages = new List<string>();
            var done = new ManualResetEvent(false);
            IExecutionPresenter presenter = ExecutionPresenterFactory.Create(SolutionFile.Load(SolutionFile.Instance.FileName));
            presenter.MessageRaised += (s, e) => messages.Add(e.Message);
            presenter.ShowError += (s, e) => messages.Add("ERROR " + e.Exception.Message);
            presenter.ProcessingFinished += (s, e) => done.Set();
            subscribe?.Invoke(presenter);
            presenter.Run();
            Assert.True(done.WaitOne(60000));
            return messages;
        }

        [Fact]
        public void RunsAProjectWithAllSectionsOverWildcardInputsIntoAppendedOutput()
        {
            ProgramDomain.Run(() =>
            {
                DpPrivileges.Instance.LicenseType = DpLicenseType.Basic;
                string dir = TestFiles.NewFolder();
                MakeProject(dir, FiveSections);

                List<string> messages = Run();

                Assert.Equal(Expected, File.ReadAllText(Path.Combine(dir, "out.txt")));
                Assert.Contains(CoreResources.Success_Script, messages);
                string log = File.ReadAllText(Path.Combine(dir, "log.txt"));
                Assert.Equal(2, log.Split(new[] { "file done" }, StringSplitOptions.None).Length - 1);
                Assert.Contains("in2.txt", log);
            });
        }

        [Fact]
        public void ReportsARuntimeErrorWithItsScriptLine()
        {
            ProgramDomain.Run(() =>
            {
                DpPrivileges.Instance.LicenseType = DpLicenseType.Basic;
                string dir = TestFiles.NewFolder();
                MakeProject(dir, "; the table is never loaded\r\nOutput $Data\r\ncode = Lookup $Data 'missing'\r\nOutput code\r\n");

                List<string> messages = Run();

                Assert.Contains(messages, m => m.StartsWith(CoreResources.Stopped_Script_Error.Substring(0, 10)));
                string report = File.ReadAllText(Always.PathOrMyDir(Engine.EngineInfo.ErrMsgFname));
                Assert.Contains("Script line 3", report);
                Assert.Contains("missing", report);
            });
        }

        [Fact]
        public void StopsWhenTheRunIsCancelled()
        {
            ProgramDomain.Run(() =>
            {
                DpPrivileges.Instance.LicenseType = DpLicenseType.Basic;
                string dir = TestFiles.NewFolder();
                MakeProject(dir, "Output $Data\r\nOutEnd ''\r\n");

                List<string> messages = Run(presenter => presenter.ProgressBarValueChanging += (s, e) => Engine.EngineCancelled = true);

                Assert.Contains(CoreResources.Stopped_Cancelled_Manually, messages);
                Assert.Equal("old\r\nalpha,1\r\n", File.ReadAllText(Path.Combine(dir, "out.txt")));
            });
        }

        [Fact]
        public void RefusesAProjectWhoseInputFileIsMissing()
        {
            ProgramDomain.Run(() =>
            {
                DpPrivileges.Instance.LicenseType = DpLicenseType.Basic;
                string dir = TestFiles.NewFolder();
                ProjectFile project = MakeProject(dir, "Output $Data\r\n");
                project.InputFiles[0] = "absent.txt";
                SolutionFile.Instance.Save();

                List<string> messages = Run();

                Assert.Contains(messages, m => m.StartsWith("ERROR ") && m.Contains("absent.txt"));
                Assert.Equal("old\r\n", File.ReadAllText(Path.Combine(dir, "out.txt")));
            });
        }

        [Fact]
        public void RefusesAnAdvancedCommandWhenTheEditionAndEvaluationDoNotAllowIt()
        {
            ProgramDomain.Run(() =>
            {
                DpPrivileges.Instance.LicenseType = DpLicenseType.Free;
                ProtectionSystem.Instance.FeaturesEveluationSystem.Config.FesStartDate.Date = DateTime.Now.AddDays(-40);
                string dir = TestFiles.NewFolder();
                MakeProject(dir, FiveSections);

                List<string> messages = Run();

                Assert.Contains(messages, m => m.Contains("LookupFile"));
                Assert.Equal("old\r\n", File.ReadAllText(Path.Combine(dir, "out.txt")));
            });
        }
    }
}
