/*
 * Calls AddOutputText and AddSeparator on a ConsoleLogView from a second thread while the UI
 * thread pumps messages, then checks the private output text box. The separator added before any
 * output does not appear, and the remaining pieces are joined by CRLF.
 */
using System.Threading;
using System.Windows.Forms;
using Mireto.DP.Controls.Controls;
using Syncfusion.Windows.Forms.Tools;
using Xunit;

namespace Mireto.DP.Tests.Controls
{
    public class ConsoleLogViewTests
    {
        [Fact]
        public void MessagesFromTheRunningEngineThreadAreAddedLineByLine()
        {
            ProgramDomain.Run(() =>
            {
                var view = ViewHost.Show(new ConsoleLogView { SeparatorString = "----" });
                view.AddSeparator();
                var engine = new Thread(() =>
                {
                    view.AddOutputText("first");
                    view.AddSeparator();
                    view.AddOutputText("second");
                });
                engine.Start();
                // The UI thread keeps handling messages until the worker ends, so any work the
                // view hands back to it can run.
                while (engine.IsAlive)
                    Application.DoEvents();

                Assert.Equal("first\r\n----\r\nsecond", ViewHost.Field<TextBoxExt>(view, "tbOutput").Text);
                ViewHost.Close(view);
            });
        }
    }
}
