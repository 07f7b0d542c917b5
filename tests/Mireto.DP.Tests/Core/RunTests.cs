/*
 * Each test builds a small solution in a new folder, runs it through an execution presenter as the
 * IDE does, and checks the output file, the log, the error report and the messages the presenter
 * raised. MakeProject writes the script, two inputs, a lookup table and an out.txt that already
 * holds "old", then saves a one-project solution. Run loads that saved solution again by its file
 * name, wires the presenter's events and blocks until processing finishes. So a test that changes
 * the project after MakeProject saves the solution again before it calls Run. Each test sets the
 * license type first and runs its body inside ProgramDomain.Run.
 */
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
        /// <summary>
        /// Config picks text input, TaskInit loads the lookup table and writes the header once,
        /// FileInit and FileDone log once per input file, the unlabelled lines run per record, and
        /// TaskDone writes the trailer once.
        /// </summary>
        internal const string FiveSections =
            "; a script with all five sections\r\n" +
            "Config\r\n$CfgInpFileType = 'Text'\r\nEnd\r\n" +
            "TaskInit\r\nLookupFile 'codes' 'lookup.csv'\r\nOutEnd 'HEADER'\r\nOutCSV ',' 'Init'\r\nEnd\r\n" +
            "FileInit\r\nLogMsg 'file start'\r\nEnd\r\n" +
            "name = Parse $Data '' ','\r\ncode = Lookup name 'codes'\r\n" +
            "OutCSV name 'Quoted'\r\nOutCSV code 'Unquoted'\r\nOutCSV '' 'Done'\r\n" +
            "FileDone\r\nLogMsg 'file done'\r\nEnd\r\n" +
            "TaskDone\r\nOutEnd 'TRAILER'\r\nEnd\r\n";

        /// <summary>
        /// "old" is the line MakeProject puts in out.txt, kept because the output is appended; then
        /// HEADER, one line per record across both inputs with the name quoted and the looked-up
        /// code unquoted, and TRAILER last.
        /// </summary>
        internal const string Expected = "old\r\nHEADER\r\n\"alpha\",A\r\n\"beta\",B\r\n\"gamma\",G\r\nTRAILER\r\n";

        /// <summary>A solution with one project: the script, two inputs matched by in*.txt, a lookup file.</summary>
        internal static ProjectFile MakeProject(string dir, string script)
        {
            CrashAndStop.AutoClose = 'A';
            File.WriteAllText(Path.Combine(dir, "s.dps"), script);
            File.WriteAllText(Path.Combine(dir, "in1.txt"), "alpha,1\r\nbeta,2\r\n");
            File.WriteAllText(Path.Combine(dir, "in2.txt"), "gamma,3\r\n");
            File.WriteAllText(Path.Combine(dir, "lookup.csv"), "alpha,A\r\nbeta,B\r\ngamma,G\r\n");
            // Tests check this "old" line to tell appending (kept), overwriting (gone) and a run
            // that wrote nothing (only line).
            File.WriteAllText(Path.Combine(dir, "out.txt"), "old\r\n");
            // An earlier test's solution, saved, closes without asking.
            SolutionFile.Instance?.Save();
            // A new solution file in the test's own folder, so no two tests share their files.
            SolutionFile.New(Path.Combine(dir, "sol.dpsln"));
            ProjectFile project = SolutionFile.Instance.AddNewProject(Path.Combine(dir, "p.dpp"));
            project.ScriptFiles.Add("s.dps");
            // The wildcard takes in1.txt and in2.txt, and the expected output lists alpha and beta
            // before gamma.
            project.InputFiles.Add("in*.txt");
            project.OutputFiles.Add("out.txt");
            project.LogFiles.Add("log.txt");
            project.OutputAppend = true;
            project.PPSSettings.Display = false;
            // Run reads the solution back from this file, so the project settings above count only
            // once saved.
            SolutionFile.Instance.Save();
            return project;
        }

        /// <summary>Runs the open solution and returns the messages and errors the presenter raised.</summary>
        internal static List<string> Run(Action<IExecutionPresenter> subscribe = null)
        {
            var messages = new List<string>();
            var done = new ManualResetEvent(false);
            // The presenter works on a fresh load of the saved file, not on the in-memory instance
            // the test just edited.
            IExecutionPresenter presenter = ExecutionPresenterFactory.Create(SolutionFile.Load(SolutionFile.Instance.FileName));
            presenter.MessageRaised += (s, e) => messages.Add(e.Message);
            presenter.ShowError += (s, e) => messages.Add("ERROR " + e.Exception.Message);
            presenter.ProcessingFinished += (s, e) => done.Set();
            // The caller's handlers are attached before Run starts, so they see the first events
            // of the run.
            subscribe?.Invoke(presenter);
            presenter.Run();
            // Fails the test if ProcessingFinished does not come within 60000 ms, instead of
            // hanging the test run.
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
                // Splitting on "file done" gives one more piece than there are matches: three
                // pieces, minus one, means FileDone ran once for each of the two inputs.
                Assert.Equal(2, log.Split(new[] { "file done" }, StringSplitOptions.None).Length - 1);
                Assert.Contains("in2.txt", log);
            });
        }

        /// <summary>Blocks and loops, procedures, If/Otherwise, text, numbers, counters, dates, binary and reading control.</summary>
        private const string Language =
            "; blocks, loops, procedures, text, numbers, dates, binary and reading control\r\n" +
            "TaskInit\r\n" +
            "o = $ActualOFN\r\n" +
            "OutFile '*.txt'\r\n" +
            "OutEnd 'kept'\r\n" +
            "OutFile o\r\n" +
            "n = '0'\r\n" +
            "i = '0'\r\n" +
            "Begin\r\n" +
            "Inc i\r\n" +
            "Begin i #= '2'\r\n" +
            "Continue\r\n" +
            "End\r\n" +
            "Begin i #> '4'\r\n" +
            "Break\r\n" +
            "End\r\n" +
            "Output i\r\n" +
            "Again\r\n" +
            "OutEnd ''\r\n" +
            "t = Calc '6' '*' '7'\r\n" +
            "OutEnd t\r\n" +
            "y = '2024'\r\n" +
            "m = '01'\r\n" +
            "dd = '31'\r\n" +
            "AddDays y m dd '1'\r\n" +
            "Output y\r\n" +
            "Output m\r\n" +
            "OutEnd dd\r\n" +
            "s = 'a-b-c'\r\n" +
            "Change s '-' '+'\r\n" +
            "OutEnd s\r\n" +
            "p = Parse s '+'\r\n" +
            "Output p\r\n" +
            "If s COMPRISES 'b+$' Then Output ' b+$'\r\n" +
            "If s MATCHES 'a+b+[^a]' Then Output ' class '\r\n" +
            "$PrevData = 'ABC'\r\n" +
            "Output $PrevData\r\n" +
            "ParseName '   ' 'No' w w w w w\r\n" +
            "Output w\r\n" +
            "LookupFile 'hol' 'hol.csv'\r\n" +
            "dd = '24'\r\n" +
            "m = '12'\r\n" +
            "AddWeekDays y m dd '1' 'hol'\r\n" +
            "OutEnd dd\r\n" +
            "w = '  pad  '\r\n" +
            "TrimChar w\r\n" +
            "OutEnd w\r\n" +
            "b = TextToBinary '258' 'I2U'\r\n" +
            "h = BinaryToText b 'HEX'\r\n" +
            "OutEnd h\r\n" +
            "c = '5'\r\n" +
            "x = Add c '3'\r\n" +
            "Output x\r\n" +
            "Output c\r\n" +
            "x = Sub c\r\n" +
            "Output x\r\n" +
            "x = YesNo 'Y' 'yes' 'no'\r\n" +
            "OutEnd x\r\n" +
            "v = SetFromFile 'big.txt'\r\n" +
            "l = Len v\r\n" +
            "Output l\r\n" +
            "v = SetFromFile 'bin.dat' 'Binary'\r\n" +
            "h = BinaryToText v 'HEX'\r\n" +
            "Output h\r\n" +
            "b = TextToBinary '4' 'R6S'\r\n" +
            "h = BinaryToText b 'HEX'\r\n" +
            "OutEnd h\r\n" +
            "LookupFile 'mc' 'mc.csv'\r\n" +
            "s = 'abc A.C'\r\n" +
            "MassChange s 'mc' 'IgnoreCase'\r\n" +
            "OutEnd s\r\n" +
            "OutCSV '' 'Init'\r\n" +
            "OutCSV 'Sep ;' 'Control'\r\n" +
            "OutCSV 'p' 'Unquoted'\r\n" +
            "OutCSV 'q' 'Unquoted'\r\n" +
            "OutCSV '' 'Done'\r\n" +
            "End\r\n" +
            "Inc n\r\n" +
            "first = $Data\r\n" +
            "ReadNext\r\n" +
            "Begin $Success = 'N'\r\n" +
            "OutEnd 'no more'\r\n" +
            "Else\r\n" +
            "x = ChangeCase $Data 'Uppercase'\r\n" +
            "Call Show x\r\n" +
            "End\r\n" +
            "If first ^ 'alpha' Then OutEnd 'first is alpha'\r\n" +
            "Otherwise OutEnd first\r\n" +
            "z = Padded n '3' 'Left' '0'\r\n" +
            "OutEnd z\r\n" +
            "Procedure Show\r\n" +
            "OutEnd Show\r\n" +
            "End\r\n";

        [Fact]
        public void RunsTheLanguagesCommandsOverTheRecords()
        {
            // The expected text follows the script. The loop writes 1, 3 and 4 because 2 is
            // skipped and 5 breaks it, giving "134". Calc '6' '*' '7' gives 42, and 2024-01-31
            // plus one day gives 20240201.
            ProgramDomain.Run(() =>
            {
                DpPrivileges.Instance.LicenseType = DpLicenseType.Business;
                string dir = TestFiles.NewFolder();
                // Turning appending off makes the run overwrite out.txt, so the expected text
                // starts with "134" rather than "old".
                MakeProject(dir, Language).OutputAppend = false;
                File.WriteAllText(Path.Combine(dir, "hol.csv"), "\"2023 12 25\",Christmas\r\n");
                File.WriteAllText(Path.Combine(dir, "big.txt"), new string('a', 40000));
                File.WriteAllBytes(Path.Combine(dir, "bin.dat"), new byte[] { 0x41, 0xFF, 0x00, 0x80 });
                File.WriteAllText(Path.Combine(dir, "mc.csv"), "a.c,X\r\n");
                // A multi-byte character, in an input whose byte order mark selects UTF-8.
                File.WriteAllText(Path.Combine(dir, "in2.txt"), "gamma\u20ac,3\r\n", new System.Text.UTF8Encoding(true));
                // Saved again: OutputAppend was changed after MakeProject's own save.
                SolutionFile.Instance.Save();

                Run();

                Assert.Equal("134\r\n42\r\n20240201\r\na+b+c\r\nb+c class ABC25\r\npad\r\n02 01\r\n887yes\r\n" +
                             "4000041 FF 00 8083 00 00 00 00 00\r\nabc X\r\np;q\r\n" +
                             "BETA,2\r\nfirst is alpha\r\n001\r\nno more\r\ngamma\u20ac,3\r\n002\r\n",
                             File.ReadAllText(Path.Combine(dir, "out.txt")));
                // The script's OutFile '*.txt' and OutEnd 'kept' send that line to the engine's
                // fallback output file, while the rest goes to out.txt.
                Assert.Equal("kept\r\n", File.ReadAllText(Always.PathOrMyDir(Engine.FallbackOutfile)));
            });
        }

        [Fact]
        public void EachRunCountsItsRecordsFromOne()
        {
            ProgramDomain.Run(() =>
            {
                DpPrivileges.Instance.LicenseType = DpLicenseType.Basic;
                string dir = TestFiles.NewFolder();
                // $ReadLines is written for every record, so the output starts with the record
                // numbers 1 and 2.
                MakeProject(dir, "Output $ReadLines\r\nOutEnd ''\r\n").OutputAppend = false;
                SolutionFile.Instance.Save();
                string output = Path.Combine(dir, "out.txt");

                Run();
                string first = File.ReadAllText(output);
                // The second run overwrites out.txt; the same text both times means the count
                // started again from 1 rather than going on from the first run.
                Run();

                Assert.StartsWith("1\r\n2\r\n", first);
                Assert.Equal(first, File.ReadAllText(output));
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

                // Only the first ten characters of the resource text are matched, so what the
                // message carries after them does not matter.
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

                // The run is cancelled at its first progress change.
                List<string> messages = Run(presenter => presenter.ProgressBarValueChanging += (s, e) => Engine.EngineCancelled = true);

                Assert.Contains(CoreResources.Stopped_Cancelled_Manually, messages);
                // "old" plus only the first record shows that the run stopped before the next one
                // was written.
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
                // This replaces the in*.txt wildcard with a name that does not exist in the
                // folder.
                project.InputFiles[0] = "absent.txt";
                SolutionFile.Instance.Save();

                List<string> messages = Run();

                Assert.Contains(messages, m => m.StartsWith("ERROR ") && m.Contains("absent.txt"));
                // Nothing was appended, so the run was refused before any output was written.
                Assert.Equal("old\r\n", File.ReadAllText(Path.Combine(dir, "out.txt")));
            });
        }

        [Fact]
        public void RefusesAnAdvancedCommandWhenTheEditionAndEvaluationDoNotAllowIt()
        {
            ProgramDomain.Run(() =>
            {
                DpPrivileges.Instance.LicenseType = DpLicenseType.Free;
                // Moves the start of the feature evaluation into the past for this Free edition.
                ProtectionSystem.Instance.FeaturesEveluationSystem.Config.FesStartDate.Date = DateTime.Now.AddDays(-40);
                string dir = TestFiles.NewFolder();
                MakeProject(dir, FiveSections);

                List<string> messages = Run();

                // A refusal message that names LookupFile, with out.txt left as it was, shows the
                // script did not run.
                Assert.Contains(messages, m => m.Contains("LookupFile"));
                Assert.Equal("old\r\n", File.ReadAllText(Path.Combine(dir, "out.txt")));
            });
        }
    }
}
