/*
 * Tests command-line support in two ways: CommandLineParams parsing on its own, and whole runs of
 * the main window started with arguments. StartWith hooks the window's Shown event to call
 * RunCommandLine. A 300 ms timer then polls for a dialog of the given type, the optional follow-up
 * and the expected output, and closes the window once done or after 60 seconds. Every run uses the
 * RunTests project, whose out.txt holds "old" before a run, and the tests differ by license type
 * and arguments.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Mireto.DP.Core;
using Mireto.DP.Ide.Forms;
using Mireto.DP.Ide.Protection;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.CommandLine;
using Mireto.DP.PSCore.Forms;
using Mireto.DP.Tests.Controls;
using Mireto.DP.Tests.Core;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using Xunit;

namespace Mireto.DP.Tests.Ide
{
    public class CommandLineTests
    {
        /// <summary>
        /// Writes $OptionX and then $Data for each record, so /X=7 gives lines such as "7alpha,1",
        /// while a run without /X gives "alpha,1".
        /// </summary>
        private const string Script = "Output $OptionX\r\nOutput $Data\r\nOutEnd ''\r\n";

        /// <summary>
        /// Collects the text of a control and of all its children, depth first, one per line, so a
        /// dialog's message can be found wherever it sits.
        /// </summary>
        private static string Texts(Control control)
        {
            return control.Text + "\n" + string.Join("\n", control.Controls.Cast<Control>().Select(Texts));
        }

        /// <summary>
        /// Starts the main window as the program does with these arguments and waits until the
        /// output file holds expected (or a dialog of type T shows, whose text is returned; with
        /// afterDialog, that then runs and the wait goes on).
        /// </summary>
        private static string StartWith<T>(string[] args, string output, string expected, Action<MainForm> afterDialog = null) where T : Form
        {
            string shown = null;
            bool afterDialogRan = false;
            DateTime until = DateTime.Now.AddSeconds(60);
            MainForm form = MainForm.Instance;
            // RunCommandLine starts only once the window is shown, inside the loop Application.Run
            // starts, where the timer below can find and close its dialogs.
            form.Shown += (sender, e) => form.RunCommandLine(args);
            var timer = new Timer { Interval = 300 };
            timer.Tick += (sender, e) =>
            {
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault();
                if (dialog != null)
                {
                    shown = Texts(dialog);
                    dialog.Close();
                    return;
                }
                // The follow-up runs once, on the first tick after the dialog was closed; after
                // that the wait for the output goes on as if no dialog had shown.
                if (shown != null && afterDialog != null && !afterDialogRan)
                {
                    afterDialogRan = true;
                    afterDialog(form);
                    return;
                }
                // The wait goes on while no dialog has shown (or the follow-up has run), the
                // output differs and 60 seconds have not passed. A dialog without a follow-up ends
                // the wait at once: with expected "never", the run stops as soon as the error
                // dialog has been closed.
                if ((shown == null || afterDialogRan) && File.ReadAllText(output) != expected && DateTime.Now < until)
                    return;
                timer.Stop();
                if (form.IsDisposed)
                    return;
                // The run changed the solution's projects; saved, the window closes without asking.
                SolutionFile.Instance?.Save();
                form.Close();
            };
            timer.Start();
            Application.Run(form);
            return shown;
        }

        [Fact]
        public void ReadsSwitchesAndOverridesAndRefusesUnknownOnes()
        {
            ProgramDomain.Run(() =>
            {
                // Both - and / prefixes are read; /X=7 sets OptionX, Y and N answers (lower-case n
                // too) become booleans for /APP and /DAP, and /RUN without a close switch leaves
                // CloseAfterProcessing false.
                var parameters = new CommandLineParams(new[] { "dp.exe", "-s", "a.dpsln", "/X=7", "/APP=Y", "/DAP=n", "/LOG=l.txt", "/RUN" });
                Assert.Equal("a.dpsln", parameters.SolutionFile);
                Assert.Equal("7", parameters.OptionX);
                Assert.Null(parameters.OptionY);
                Assert.True(parameters.Append);
                Assert.False(parameters.Autoview);
                Assert.Equal("l.txt", parameters.LogFile);
                Assert.True(parameters.StartProcessing);
                Assert.False(parameters.CloseAfterProcessing);
                Assert.True(new CommandLineParams(new[] { "dp.exe", "/?" }).HelpRequested);

                // An unknown switch, a yes/no switch with another value, and -s without a file
                // name all throw.
                Assert.ThrowsAny<Exception>(() => new CommandLineParams(new[] { "dp.exe", "/BOGUS" }));
                Assert.ThrowsAny<Exception>(() => new CommandLineParams(new[] { "dp.exe", "/APP=maybe" }));
                Assert.ThrowsAny<Exception>(() => new CommandLineParams(new[] { "dp.exe", "-s" }));
            });
        }

        [Fact]
        public void RunsTheNamedSolutionWithTheOverridesOfTheCommandLine()
        {
            ProgramDomain.Run(() =>
            {
                DpPrivileges.Instance.LicenseType = DpLicenseType.Business;
                string dir = TestFiles.NewFolder();
                RunTests.MakeProject(dir, Script);
                string output = Path.Combine(dir, "out.txt");
                const string expected = "7alpha,1\r\n7beta,2\r\n7gamma,3\r\n";

                StartWith<ErrorDialogForm>(new[] { "dp.exe", "-s", SolutionFile.Instance.FileName, "/X=7", "/APP=N", "/DAP=N", "/RUN" }, output, expected);

                Assert.Equal(expected, File.ReadAllText(output));
            });
        }

        [Fact]
        public void ACommandFileReconfiguresTheProject()
        {
            ProgramDomain.Run(() =>
            {
                DpPrivileges.Instance.LicenseType = DpLicenseType.Business;
                string dir = TestFiles.NewFolder();
                RunTests.MakeProject(dir, Script);
                // The command file names project p twice: the first entry carries /APP=N and
                // /DAP=N on separate lines and the second has none; with no /X the output lines
                // have no prefix.
                string commands = TestFiles.Write(dir, "commands.xml", "<root><projects><project name=\"p\">/APP=N\n/DAP=N</project><project name=\"p\" /></projects></root>");
                string output = Path.Combine(dir, "out.txt");
                const string expected = "alpha,1\r\nbeta,2\r\ngamma,3\r\n";

                StartWith<ErrorDialogForm>(new[] { "dp.exe", "-s", SolutionFile.Instance.FileName, "/CMD=" + commands, "/RUN" }, output, expected);

                Assert.Equal(expected, File.ReadAllText(output));
            });
        }

        [Fact]
        public void AfterACommandLineRunThatFailsRunRunsTheOpenSolution()
        {
            ProgramDomain.Run(() =>
            {
                DpPrivileges.Instance.LicenseType = DpLicenseType.Business;
                string dir = TestFiles.NewFolder();
                RunTests.MakeProject(dir, Script);
                string output = Path.Combine(dir, "out.txt");
                const string expected = "old\r\nalpha,1\r\nbeta,2\r\ngamma,3\r\n";

                // The missing solution brings up an error dialog; once it is closed, the Start bar
                // item runs the solution that is still open, and its lines are appended after
                // "old".
                string shown = StartWith<ErrorDialogForm>(new[] { "dp.exe", "-s", Path.Combine(dir, "missing.dpsln"), "/RUN" }, output, expected,
                    form => ViewHost.Field<BarItem>(form, "StartExec_BarItem").PerformClick());

                Assert.Contains("missing.dpsln", shown);
                Assert.Equal(expected, File.ReadAllText(output));
            });
        }

        [Fact]
        public void WithoutCommandLineModeInTheEditionNothingRuns()
        {
            ProgramDomain.Run(() =>
            {
                DpPrivileges.Instance.LicenseType = DpLicenseType.Basic;
                string dir = TestFiles.NewFolder();
                RunTests.MakeProject(dir, Script);
                string output = Path.Combine(dir, "out.txt");

                // Under the Basic license the command line is refused with an error dialog, and
                // "never" matches no output, so the dialog alone ends the wait.
                string shown = StartWith<ErrorDialogForm>(new[] { "dp.exe", "-s", SolutionFile.Instance.FileName, "/RUN" }, output, "never");

                Assert.Contains(CoreResources.CommandLine_Not_Supported, shown);
                Assert.Equal("old\r\n", File.ReadAllText(output));
            });
        }
    }
}
