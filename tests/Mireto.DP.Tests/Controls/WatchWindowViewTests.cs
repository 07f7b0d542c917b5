/*
 * Compiles a script that copies each record so the engine has a current step, then shows a
 * WatchWindowView bound to a WatchData table that watches two names, and checks its grid after
 * RefreshValues. The engine setup runs in the same order as in the compile tests, and the error
 * report goes to report.txt in a fresh test folder.
 */
using System.IO;
using Mireto.DP.Controls.Controls;
using Mireto.DP.Core.Helpers.AlwaysUnits;
using Mireto.DP.Core.Infrastructure;
using Mireto.DP.Core.Infrastructure.EngineUnits;
using Mireto.DP.Core.Infrastructure.ScriptUnits;
using Mireto.DP.PSCore.Data;
using Xunit;

namespace Mireto.DP.Tests.Controls
{
    public class WatchWindowViewTests
    {
        [Fact]
        public void EachStepShowsTheWatchedVariablesOfTheCompiledScript()
        {
            ProgramDomain.Run(() =>
            {
                string dir = TestFiles.NewFolder();
                Always.InitAlways();
                Engine.initialization();
                Customize.Specifications();
                CrashAndStop.AutoClose = 'A';
                Engine.EngineInfo.ErrMsgFname = Path.Combine(dir, "report.txt");
                // The checks below compare against Engine.StepName, so this compile has to succeed
                // and leave a non-empty step name.
                Assert.True(Script.CompilePossibleScript(TestFiles.Write(dir, "w.dps", "; copies each record\r\nOutput $Data\r\nOutEnd '$CRLF'\r\n")));

                var watches = new WatchData();
                watches.Watch.Rows.Add("$StepName");
                watches.Watch.Rows.Add("$NoSuchVariable");
                var view = ViewHost.Show(new WatchWindowView());
                view.DataSource = watches;
                view.RefreshValues();

                Assert.NotEmpty(Engine.StepName);
                // Row 0 watches $StepName, so its value equals the engine's step name and it is
                // flagged as a special variable; row 1 names an unknown variable and gets an empty
                // string, not null.
                Assert.Equal(Engine.StepName, view.dgvWatch.Rows[0].Cells["colVALUE"].Value);
                Assert.Equal(true, view.dgvWatch.Rows[0].Cells["colIS_SPECIAL_VAR"].Value);
                Assert.Equal(string.Empty, view.dgvWatch.Rows[1].Cells["colVALUE"].Value);
                ViewHost.Close(view);
            });
        }
    }
}
