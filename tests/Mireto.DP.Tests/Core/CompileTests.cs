/*
 * Compiles three scripts after the same engine setup the other engine tests use, with the error
 * report written to report.txt in a fresh folder. A valid script returns true. A quote left open
 * on the third line returns false, and the report names both the script line and the line of the
 * file. An array element followed directly by a literal is refused too.
 */
using System.IO;
using Mireto.DP.Core.Helpers.AlwaysUnits;
using Mireto.DP.Core.Infrastructure;
using Mireto.DP.Core.Infrastructure.EngineUnits;
using Mireto.DP.Core.Infrastructure.ScriptUnits;
using Xunit;

namespace Mireto.DP.Tests.Core
{
    public class CompileTests
    {
        [Fact]
        public void CompilesAGoodScriptAndReportsASyntaxErrorWithItsLine()
        {
            ProgramDomain.Run(() =>
            {
                string dir = TestFiles.NewFolder();
                Always.InitAlways();
                Engine.initialization();
                Customize.Specifications();
                CrashAndStop.AutoClose = 'A';
                Engine.EngineInfo.ErrMsgFname = Path.Combine(dir, "report.txt");

                string good = TestFiles.Write(dir, "good.dps", "; copies each record\r\nOutput $Data\r\nOutEnd '$CRLF'\r\n");
                Assert.True(Script.CompilePossibleScript(good));

                string bad = TestFiles.Write(dir, "bad.dps", "; broken\r\nOutput $Data\r\nOutput 'unclosed\r\n");
                Assert.False(Script.CompilePossibleScript(bad));
                string report = File.ReadAllText(Engine.EngineInfo.ErrMsgFname);
                Assert.Contains("Script line 3", report);
                Assert.Contains("Line 3 of bad.dps", report);
                Assert.Contains("Line ends with an incomplete quoted literal", report);

                // i holds '1' and the next line puts a literal right after a(i); the report file
                // is read again so that its latest content is the one checked.
                string array = TestFiles.Write(dir, "array.dps", "; an array element followed by a literal\r\ni = '1'\r\na(i) 'x'\r\n");
                Assert.False(Script.CompilePossibleScript(array));
                Assert.Contains("The variable A is followed by the", File.ReadAllText(Engine.EngineInfo.ErrMsgFname));
            });
        }
    }
}
