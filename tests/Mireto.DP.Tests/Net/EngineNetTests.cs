/*
 * Runs projects whose input is a web address or the clipboard, and scripts that call PostToURL and
 * SendToDB, then checks the output files, the clipboard and the run messages. Each test works
 * inside ProgramDomain.Run, sets the license type and takes a fresh folder from TestFiles.
 * RunProject then sets the project's first input and output and starts a run through RunTests.
 * StandInServer supplies live and dead web addresses. The SendToDB tests need the PostgreSQL
 * database named in Database to be reachable.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Mireto.DP.Core;
using Mireto.DP.Core.ExecutionControl;
using Mireto.DP.Core.Helpers.AlwaysUnits;
using Mireto.DP.Core.Infrastructure.EngineUnits;
using Mireto.DP.Core.Infrastructure.EngineUnits.Enums;
using Mireto.DP.Ide.Protection;
using Mireto.DP.PSCore;
using Mireto.DP.Tests.Core;
using Xunit;

namespace Mireto.DP.Tests.Net
{
    /// <summary>Projects whose input is a URL or the clipboard, and the PostToURL and SendToDB commands.</summary>
    public class EngineNetTests
    {
        /// <summary>The local PostgreSQL that .ci/run starts, through unixODBC and the psqlODBC driver.</summary>
        private const string Database = "Driver={PostgreSQL Unicode};Server=localhost;Port=5432;Database=dptest;Uid=dptest;Pwd=dptest";

        /// <summary>RunTests' project with this input and output (not appended), run as the IDE runs it.</summary>
        private static List<string> RunProject(string dir, string script, string input, string output, System.Action<IExecutionPresenter> subscribe = null)
        {
            // Only slot 0 of InputFiles and OutputFiles is replaced. The solution is saved before
            // RunTests.Run, and subscribe, if given, goes on to it so a test can hook the
            // presenter's events.
            ProjectFile project = RunTests.MakeProject(dir, script);
            project.InputFiles[0] = input;
            project.OutputFiles[0] = output;
            project.OutputAppend = false;
            SolutionFile.Instance.Save();
            return RunTests.Run(subscribe);
        }

        [Fact]
        public void DownloadsAUrlInputWithProgressAndProcessesIt()
        {
            ProgramDomain.Run(() =>
            {
                // The program domain is kept from one test to the next, so each test sets its own
                // license type rather than inherit the last one.
                DpPrivileges.Instance.LicenseType = DpLicenseType.Basic;
                string dir = TestFiles.NewFolder();
                using (var server = new StandInServer())
                {
                    string url = server.Serve("colors.txt", "red,1\r\ngreen,2\r\n");
                    var percents = new List<int>();

                    // Each DownloadProgressChanged event adds its PercentCompleted to percents, in
                    // the order the events are raised.
                    List<string> messages = RunProject(dir, "Output $Data\r\nOutEnd '!'\r\n", url, "out.txt",
                        presenter => presenter.DownloadProgressChanged += (s, e) => percents.Add(e.PercentCompleted));

                    Assert.Contains(CoreResources.Success_Script, messages);
                    // Each input line is written out with '!' after it, so "red,1" becomes
                    // "red,1!\r\n".
                    Assert.Equal("red,1!\r\ngreen,2!\r\n", File.ReadAllText(Path.Combine(dir, "out.txt")));
                    // Only the first and last reports are checked: 0 at the start and 100 at the
                    // end.
                    Assert.Equal(0, percents.First());
                    Assert.Equal(100, percents.Last());
                }
            });
        }

        [Fact]
        public void ReadsTheClipboardAsInputAndWritesTheOutputToIt()
        {
            ProgramDomain.Run(() =>
            {
                DpPrivileges.Instance.LicenseType = DpLicenseType.Basic;
                string dir = TestFiles.NewFolder();
                // The text is set before the run because the input name "Clipboard" makes the run
                // read the clipboard.
                Clipboard.SetText("one\r\ntwo\r\n");
                RunProject(dir, "Output $Data\r\nOutEnd '!'\r\n", "Clipboard", "out.txt");
                Assert.Equal("one!\r\ntwo!\r\n", File.ReadAllText(Path.Combine(dir, "out.txt")));

                // With "Clipboard" as the output, the processed lines end up as the clipboard
                // text, which GetText then reads back.
                RunProject(TestFiles.NewFolder(), "Output $Data\r\nOutEnd '!'\r\n", "in1.txt", "Clipboard");
                Assert.Equal("alpha,1!\r\nbeta,2!\r\n", Clipboard.GetText());
            });
        }

        [Fact]
        public void PostsToAUrlAndKeepsTheAnswerAndTheReturnCodes()
        {
            ProgramDomain.Run(() =>
            {
                DpPrivileges.Instance.LicenseType = DpLicenseType.Business;
                string dir = TestFiles.NewFolder();
                string down = StandInServer.DownUrl();
                using (var server = new StandInServer())
                {
                    string answer = Path.Combine(dir, "answer.txt");
                    const string names = "res = ''\r\ncookies = ''\r\nheader = ''\r\nreceived = ''\r\ncode = ''\r\n";
                    // TaskInit posts before any input is open.
                    string script = "TaskInit\r\n" + names + "PostToURL '" + server.Url + "post' res 'init' cookies header received code\r\nOutEnd received\r\nEnd\r\n" + names +
                                    "PostToURL '" + server.Url + "post' '" + answer + "' res $Data cookies header received code\r\n" +
                                    "OutEnd received\r\n" +
                                    "PostToURL '" + server.Url + "missing.txt' res '' cookies header received code\r\nOutEnd code\r\n" +
                                    "PostToURL '" + down + "post' res 'x' cookies header received code\r\nOutEnd code\r\n";
                    TestFiles.Write(dir, "form.txt", "name=alpha&n=1\r\n");

                    // The answer file from the first run is deleted before RunTests.Run runs the
                    // saved project again. The check at the end therefore only passes if the
                    // second run wrote it anew.
                    RunProject(dir, script, "form.txt", "out.txt");
                    File.Delete(answer);
                    RunTests.Run();

                    Assert.Equal("name=alpha&n=1", File.ReadAllText(answer));
                    // The lines come in script order: received from the TaskInit post, then from
                    // the post of form.txt, then the code for missing.txt, then the code for the
                    // server that is down.
                    Assert.Equal("2\r\n2\r\n404\r\n400\r\n", File.ReadAllText(Path.Combine(dir, "out.txt")));
                }
            });
        }

        [Fact]
        public void SendsSqlThroughOdbcAndWritesTheRowsToTheResultFile()
        {
            ProgramDomain.Run(() =>
            {
                DpPrivileges.Instance.LicenseType = DpLicenseType.Business;
                string dir = TestFiles.NewFolder();
                string rows = Path.Combine(dir, "rows.txt");
                // The Config block sets the ODBC connection and ',' as the delimiter. TaskInit
                // sends the query once, and each row is written to rows with its columns joined by
                // ',', so g = 2 gives "2,4".
                string script = "Config\r\n$CfgODBCConnection = '" + Database + "'\r\n$CfgDelimiter = ','\r\nEnd\r\n" +
                                "TaskInit\r\nres = ''\r\nerror = ''\r\n" +
                                "SendToDB 'SELECT g, g * g FROM generate_series(1, 3) AS g' '" + rows + "' res error\r\nEnd\r\n" +
                                "Output $Data\r\nOutEnd ''\r\n";

                List<string> messages = RunProject(dir, script, "in1.txt", "out.txt");

                Assert.Contains(CoreResources.Success_Script, messages);
                Assert.Equal(new[] { "1,1", "2,4", "3,9" }, File.ReadAllLines(rows));
            });
        }

        [Fact]
        public void StopsTheRunWithTheDatabaseErrorForBadSql()
        {
            ProgramDomain.Run(() =>
            {
                DpPrivileges.Instance.LicenseType = DpLicenseType.Business;
                string dir = TestFiles.NewFolder();
                string script = "Config\r\n$CfgODBCConnection = '" + Database + "'\r\nEnd\r\n" +
                                "res = ''\r\nerror = ''\r\nSendToDB 'SELEC 1' res error\r\n";

                List<string> messages = RunProject(dir, script, "in1.txt", "out.txt");

                // "SELEC 1" fails at the database. The run ends with EE_Impossible, the messages
                // carry the statement's text, and the error file named by ErrMsgFname, resolved
                // through Always.PathOrMyDir, names SendToDB.
                Assert.Equal(TEngineError.EE_Impossible, Engine.EngineError);
                Assert.Contains(messages, m => m.Contains("SELEC"));
                Assert.Contains("SendToDB", File.ReadAllText(Always.PathOrMyDir(Engine.EngineInfo.ErrMsgFname)));
            });
        }
    }
}
