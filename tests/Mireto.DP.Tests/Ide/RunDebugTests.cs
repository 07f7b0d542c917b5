/*
 * Drives the IDE's main window to test running and debugging. Each test gives Drive a script, a
 * change to the project and a list of steps. Drive saves and closes the solution, then runs the
 * window's message loop. In that loop one timer answers the editor's request for EditorConfig.xml,
 * and another opens the solution and calls the steps one per tick, repeating a step until it
 * returns true. Helpers reach private fields through ViewHost to click bar items and to tell a
 * halted run from a finished one. Errors caught on a tick close the window and are thrown again
 * after the loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Mireto.DP.Controls.Controls;
using Mireto.DP.Core;
using Mireto.DP.Core.Forms;
using Mireto.DP.Core.Infrastructure;
using Mireto.DP.Ide;
using Mireto.DP.Ide.Forms;
using Mireto.DP.Ide.Protection;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Forms;
using Mireto.DP.PSCore.Localization;
using Mireto.DP.Tests.Controls;
using Mireto.DP.Tests.Core;
using Mireto.DP.Tests.Net;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using Xunit;

namespace Mireto.DP.Tests.Ide
{
    /// <summary>Run, Stop and the debugger through the main window's Debug menu and run-time windows.</summary>
    public class RunDebugTests
    {
        #region Driving the main window

        /// <summary>
        /// Saves the project (made by <see cref="RunTests.MakeProject"/>, changed by change) and
        /// closes it; behind the gate, the main window opens its solution and, on a timer, runs
        /// each step in turn until the step returns true (a step that waits returns false). Then
        /// the window closes.
        /// </summary>
        private static void Drive(string dir, string script, Action<ProjectFile> change, params Func<MainForm, bool>[] steps)
        {
            // The licence type is set directly, and MainPresenter's private static infrastructure
            // step is run by reflection, so the window starts behind the registration gate.
            DpPrivileges.Instance.LicenseType = DpLicenseType.Basic;
            typeof(MainPresenter).GetMethod("IntialazeInfrastructure", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            // The presenter wires the progress window's Cancel to MainForm.StopRunning.
            new MainPresenter();
            // The project is saved and the solution closed before the window runs, so the window's
            // first step opens it from disk with the change already in place.
            ProjectFile project = RunTests.MakeProject(dir, script);
            change?.Invoke(project);
            SolutionFile.Instance.Save();
            SolutionFile.Close();

            // An editor reads EditorConfig.xml beside the program (here the test host) and else
            // asks for it: it is given the test's copy.
            var configTimer = new Timer { Interval = 200 };
            // The dialog is found by its formatted title. Its editable path box gets the full path
            // of the test's EditorConfig.xml in the base directory, then Open is clicked, matched
            // after the mnemonic ampersand is removed. A tick with no such dialog does nothing, so
            // each request is answered for as long as the timer runs.
            configTimer.Tick += (sender, e) =>
            {
                Form config = OpenForm<Form>(string.Format(PSCoreResources.OpenFileDialog_Search_Title, "EditorConfig.xml"));
                if (config == null)
                    return;
                List<Control> all = ViewHost.Descendants(config).ToList();
                all.OfType<ComboBox>().First(box => box.DropDownStyle == ComboBoxStyle.DropDown).Text = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EditorConfig.xml");
                all.OfType<Button>().First(button => button.Text.Replace("&", "") == "Open").PerformClick();
            };
            configTimer.Start();
            // Counts finished steps, and -1 means the solution is not open yet. With three steps
            // the ticks go: open the solution (done 0), step 0 true (done 1), step 1 false
            // (retried on the next tick), step 1 true (done 2), step 2 true (done 3). Since 3
            // equals the step count, that tick falls through to shut the window.
            int done = -1;
            Exception error = null;
            // One 90-second limit covers the whole drive, not each step.
            DateTime deadline = DateTime.Now.AddSeconds(90);
            var timer = new Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                MainForm form = MainForm.Instance;
                // Ticks do nothing until the main window is shown.
                if (!form.Visible)
                    return;
                if (error == null)
                {
                    try
                    {
                        // An error the program shows fails the test (the next tick ends it).
                        var errorDialog = OpenForm<ErrorDialogForm>();
                        if (errorDialog != null)
                        {
                            // Setting DialogResult on a modally shown form closes it, so the
                            // program's dialog loop returns. The text of every control in the
                            // dialog becomes the exception message.
                            errorDialog.DialogResult = DialogResult.OK;
                            throw new InvalidOperationException(string.Join(" ", ViewHost.Descendants(errorDialog).Select(control => control.Text)));
                        }
                        // The message names the index of the step that was still returning false.
                        if (DateTime.Now > deadline)
                            throw new TimeoutException("Step " + done + " did not finish");
                        if (done == -1)
                            form.OpenFile(Path.Combine(dir, "sol.dpsln"));
                        else if (!steps[done](form))
                            return;
                        if (++done < steps.Length)
                            return;
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                        return;
                    }
                }
                // The timer stops first so no later tick runs a step. Then any run still going is
                // stopped, and an open solution is saved before the window closes.
                timer.Stop();
                form.StopRunning();
                if (SolutionFile.Instance != null)
                    SolutionFile.Instance.Save();
                form.Close();
                // A close that failed (the error is kept) still ends the window.
                if (!form.IsDisposed)
                    form.Dispose();
            };
            timer.Start();
            // A main window posts a quit message on closing (Application.Exit), which would end
            // the next message loop at once: one left by an earlier window is taken first, and
            // this window's after it closes.
            Application.DoEvents();
            Application.Run(MainForm.Instance);
            Application.DoEvents();
            // Both timers are disposed only after the loop, since their ticks fire inside it.
            timer.Dispose();
            configTimer.Dispose();
            // ExceptionDispatchInfo throws the kept exception with its original stack trace, so an
            // assertion that fails inside a step reports where it failed.
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
            // Fails if the window closed before every step had returned true.
            Assert.Equal(steps.Length, done);
        }

        /// <summary>
        /// Returns true so a click can serve as a whole step or as the last statement of one.
        /// </summary>
        private static bool Click(MainForm form, string item)
        {
            ViewHost.Field<BarItem>(form, item).PerformClick();
            return true;
        }

        /// <summary>True once the run is over and the Run command is offered again.</summary>
        private static bool Finished(MainForm form)
        {
            // Both must hold. A run thread that has ended while Run is not yet enabled again, or
            // the reverse, still counts as not finished.
            return ViewHost.Field<object>(form, "m_processingThread") == null && ViewHost.Field<BarItem>(form, "RunDebug_BarItem").Enabled;
        }

        private static bool Halted(MainForm form)
        {
            // A halt at a breakpoint is recognised by Step Over being enabled.
            return ViewHost.Field<BarItem>(form, "StepOver_BarItem").Enabled;
        }

        private static string ConsoleText(MainForm form)
        {
            // Reads the text of the console log view's private tbOutput control, where the run's
            // messages are asserted.
            return ViewHost.Field<Control>(ViewHost.Field<ConsoleLogView>(form, "consoleLogView"), "tbOutput").Text;
        }

        private static T OpenForm<T>(string text = null) where T : Form
        {
            // Returns the first visible form of type T whose caption equals text, when text is
            // given, or null. Hidden forms of the type are passed over.
            return Application.OpenForms.OfType<T>().FirstOrDefault(form => form.Visible && (text == null || form.Text == text));
        }

        /// <summary>Opens the script and sets a breakpoint on the line with the editor's Toggle Breakpoint.</summary>
        private static void SetBreakpoint(MainForm form, string script, int line)
        {
            form.OpenFile(script);
            CodeEditorBase editor = Editor(form, script);
            // The caret is put on the line first, because Toggle Breakpoint acts on the current
            // line.
            editor.DPEditControl.CurrentLine = line;
            ViewHost.Field<BarItem>(editor, "biToggleBreakpoint").PerformClick();
        }

        private static CodeEditorBase Editor(MainForm form, string file)
        {
            // Matched on the edit control's full file name; returns null when no open editor shows
            // the file.
            return form.MdiChildren.OfType<CodeEditorBase>().FirstOrDefault(editor => editor.DPEditControl.FileName == file);
        }

        #endregion

        [Fact]
        public void RunRunsTheSolutionShowsProgressMessagesAndTheOutput()
        {
            ProgramDomain.Run(() =>
            {
                string dir = TestFiles.NewFolder();
                string output = Path.Combine(dir, "out.txt");
                bool progressShown = false;
                // OutputAutoView is switched on so the output file opens in an editor, which the
                // last step reads back. progressShown is or-ed in on every tick, because the
                // progress window may already be gone by the tick on which the run is seen to have
                // finished.
                Drive(dir, RunTests.FiveSections, project => project.OutputAutoView = true,
                    form => Click(form, "RunDebug_BarItem"),
                    form => (progressShown |= OpenForm<ProgressBarForm>() != null) && Finished(form),
                    form =>
                    {
                        Assert.Equal(RunTests.Expected, File.ReadAllText(output));
                        Assert.Contains(CoreResources.Success_Script, ConsoleText(form));
                        Assert.Contains(CoreResources.End_Processing, ConsoleText(form));
                        Assert.True(progressShown);
                        Assert.Equal("4", ViewHost.Field<Label>(form, "lblLinesWrittenValue").Text);
                        Assert.True(ViewHost.Field<Label>(form, "lblLinesWrittenValue").Visible);
                        Assert.Equal(RunTests.Expected, Editor(form, output).DPEditControl.Text, ignoreLineEndingDifferences: true);
                        return true;
                    });
            });
        }

        [Fact]
        public void TheProjectOptionsDialogBeforeTheRunSetsAnOption()
        {
            ProgramDomain.Run(() =>
            {
                string dir = TestFiles.NewFolder();
                // With PPSSettings.Display on, Start shows the project options dialog before the
                // run. The second step waits for it, sets cbOptionX and presses its Start button,
                // and the value chosen there is what Output $OptionX writes.
                Drive(dir, "Output $OptionX\r\nOutEnd ''\r\n", project => project.PPSSettings.Display = true,
                    form => Click(form, "StartExec_BarItem"),
                    form =>
                    {
                        var dialog = OpenForm<ProjectViewForm>();
                        if (dialog == null)
                            return false;
                        ViewHost.Field<Control>(dialog.ProjectView, "cbOptionX").Text = "chosen";
                        dialog.ProjectView.StartButton.PerformClick();
                        return true;
                    },
                    Finished,
                    form =>
                    {
                        Assert.Equal("old\r\nchosen\r\nchosen\r\nchosen\r\n", File.ReadAllText(Path.Combine(dir, "out.txt")));
                        return true;
                    });
            });
        }

        [Fact]
        public void CancelInTheProgressWindowStopsTheRun()
        {
            ProgramDomain.Run(() =>
            {
                string dir = TestFiles.NewFolder();
                Drive(dir, "Output $Data\r\nOutEnd ''\r\n",
                    project => File.WriteAllText(Path.Combine(dir, "in2.txt"), string.Concat(Enumerable.Repeat("gamma,3\r\n", 200000))),
                    form => Click(form, "StartExec_BarItem"),
                    form =>
                    {
                        var progress = OpenForm<ProgressBarForm>();
                        if (progress == null)
                            return false;
                        ViewHost.Field<ButtonAdv>(progress, "baCancel").PerformClick();
                        return true;
                    },
                    Finished,
                    form =>
                    {
                        Assert.Contains(CoreResources.Stopped_Cancelled_Manually, ConsoleText(form));
                        // Each line is 9 characters, so writing every line would take 200,000 × 9
                        // = 1,800,000 characters. A shorter out.txt shows the run ended early.
                        Assert.True(new FileInfo(Path.Combine(dir, "out.txt")).Length < 200000 * 9);
                        return true;
                    });
            });
        }

        [Fact]
        public void AScriptErrorOpensTheCrashReportAndHighlightsItsLine()
        {
            ProgramDomain.Run(() =>
            {
                string dir = TestFiles.NewFolder();
                string script = Path.Combine(dir, "s.dps");
                string step = null;
                // The script's third line looks up a table that was never loaded, so the run fails
                // there. The crash report's step label must mention 3 and also appear in the
                // console, and the editor must mark that script line with a red border.
                Drive(dir, "; the table is never loaded\r\nOutput $Data\r\ncode = Lookup $Data 'missing'\r\nOutput code\r\n",
                    project => CrashAndStop.AutoClose = 'N',
                    form => Click(form, "StartExec_BarItem"),
                    form =>
                    {
                        var report = OpenForm<TfrmCrashAndStop>();
                        if (report == null)
                            return false;
                        step = report.lblStep.Text;
                        report.btnOK.PerformClick();
                        return true;
                    },
                    Finished,
                    form =>
                    {
                        CrashAndStop.AutoClose = 'A';
                        Assert.Contains("3", step);
                        Assert.Contains(step, ConsoleText(form));
                        Assert.Contains("missing", ConsoleText(form));
                        var formats = Editor(form, script).DPEditControl.GetLineBackColorFormats(3);
                        Assert.Equal(System.Drawing.Color.Red, formats.Last().Format.BorderColor);
                        return true;
                    });
            });
        }

        [Fact]
        public void ABreakpointHaltsTheRunTheWatchShowsValuesStepOverMovesOneLineAndRunContinues()
        {
            ProgramDomain.Run(() =>
            {
                string dir = TestFiles.NewFolder();
                string script = Path.Combine(dir, "s.dps");
                Drive(dir, "; debugged\r\nTaskInit\r\ntitle = 'HEADER'\r\nOutEnd title\r\nEnd\r\nOutput $Data\r\nOutEnd ''\r\n", null,
                    form =>
                    {
                        SetBreakpoint(form, script, 3);
                        CodeEditorBase editor = Editor(form, script);
                        // Single asserts that Toggle Breakpoint stored exactly one breakpoint row
                        // in the solution's data set.
                        var breakpoint = SolutionFile.Instance.BreakpointsDS.Breakpoints.Rows.Cast<PSCore.Data.BreakpointsData.BreakpointsRow>().Single();
                        Assert.Equal(script, breakpoint.FILE_LOCATION);
                        Assert.Equal(3, breakpoint.LINE_NUMBER);
                        // Add Watch of the editor's context menu, for the selected name.
                        var box = ViewHost.Field<RichTextBox>(editor.DPEditControl, "m_box");
                        box.Select(box.Text.IndexOf("title"), 5);
                        // The editor's AddWatch_Click handler is raised directly, as the context
                        // menu item would raise it.
                        ViewHost.Raise(editor, "AddWatch_Click", editor, EventArgs.Empty);
                        return Click(form, "RunDebug_BarItem");
                    },
                    Halted,
                    form =>
                    {
                        CodeEditorBase editor = Editor(form, script);
                        var watch = ViewHost.Field<WatchWindowView>(form, "watchWindowView").dgvWatch;
                        Assert.Equal(3, editor.DPEditControl.CurrentLine);
                        // A yellow back colour marks the line where execution is halted.
                        Assert.Equal(System.Drawing.Color.Yellow, editor.DPEditControl.GetLineBackColorFormats(3).Last().Format.BackColor);
                        Assert.Equal("title", watch.Rows[0].Cells["colNAME"].Value);
                        Assert.Equal(string.Empty, watch.Rows[0].Cells["colVALUE"].Value);
                        return Click(form, "StepOver_BarItem");
                    },
                    Halted,
                    form =>
                    {
                        Assert.Equal(4, Editor(form, script).DPEditControl.CurrentLine);
                        Assert.Equal("HEADER", ViewHost.Field<WatchWindowView>(form, "watchWindowView").dgvWatch.Rows[0].Cells["colVALUE"].Value);
                        // Run from a halt carries the run on to its end, as the full output
                        // asserted below shows.
                        return Click(form, "RunDebug_BarItem");
                    },
                    Finished,
                    form =>
                    {
                        Assert.Equal("old\r\nHEADER\r\nalpha,1\r\nbeta,2\r\ngamma,3\r\n", File.ReadAllText(Path.Combine(dir, "out.txt")));
                        return true;
                    });
            });
        }
    
        [Fact]
        public void StopEndsARunHaltedAtABreakpoint()
        {
            ProgramDomain.Run(() =>
            {
                string dir = TestFiles.NewFolder();
                string script = Path.Combine(dir, "s.dps");
                // The breakpoint sits on Output $Data, so the run halts before any record is
                // written. After Stop, out.txt holds only old.
                Drive(dir, "; stopped\r\nOutput $Data\r\nOutEnd ''\r\n", null,
                    form =>
                    {
                        SetBreakpoint(form, script, 2);
                        return Click(form, "RunDebug_BarItem");
                    },
                    Halted,
                    form => Click(form, "biStopRunning"),
                    Finished,
                    form =>
                    {
                        Assert.Contains(CoreResources.Stopped_Cancelled_Manually, ConsoleText(form));
                        Assert.Equal("old\r\n", File.ReadAllText(Path.Combine(dir, "out.txt")));
                        return true;
                    });
            });
        }

        [Fact]
        public void AUrlInputIsDownloadedInTheDownloadWindowAndProcessed()
        {
            ProgramDomain.Run(() =>
            {
                string dir = TestFiles.NewFolder();
                // StandInServer serves colors.txt at the returned URL. That URL replaces the first
                // input file, so the run has to download it before processing.
                using (var server = new StandInServer())
                {
                    string url = server.Serve("colors.txt", "red,1\r\ngreen,2\r\n");
                    Drive(dir, "Output $Data\r\nOutEnd ''\r\n", project => project.InputFiles[0] = url,
                        form => Click(form, "StartExec_BarItem"),
                        Finished,
                        form =>
                        {
                            // The download window is read from its private static m_instance field
                            // after the run. It must name colors.txt and be hidden again by then.
                            var download = (DownloadProgressForm)typeof(DownloadProgressForm).GetField("m_instance", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                            Assert.Equal("colors.txt", ViewHost.Field<Label>(download, "lblFileNameValue").Text);
                            Assert.False(download.Visible);
                            Assert.Equal("old\r\nred,1\r\ngreen,2\r\n", File.ReadAllText(Path.Combine(dir, "out.txt")));
                            return true;
                        });
                }
            });
        }
    }
}
