/*
 * Writes a project with a script, two inputs and two outputs into a fresh folder, then loads it
 * into one ProjectView twice. ProcessFilePosition picks which input and output pair the view
 * shows. Changeable.InputFileName decides whether the input combo box can be edited. UpdateProject
 * writes an edited output name back into the project at that position.
 */
using System.IO;
using Mireto.DP.Controls.Controls;
using Mireto.DP.Controls.Models;
using Mireto.DP.Core.Helpers.AlwaysUnits;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Localization;
using Syncfusion.Windows.Forms.Tools;
using Xunit;

namespace Mireto.DP.Tests.Controls
{
    public class ProjectViewTests
    {
        [Fact]
        public void ShowsTheProcessFileAndWritesTheEditedOutputBack()
        {
            ProgramDomain.Run(() =>
            {
                string dir = TestFiles.NewFolder();
                Always.InitAlways();
                TestFiles.Write(dir, "p.dps", "; script\r\n");
                // The project file lies in dir, and the relative file names added below are
                // expected to resolve against it, for example in2.txt to dir\in2.txt.
                ProjectFile project = ProjectFile.CreateNew(null, Path.Combine(dir, "p" + FileTypes.ProjectExt));
                project.ScriptFiles.Add("p.dps");
                project.InputFiles.AddRange(new[] { "in1.txt", "in2.txt" });
                project.OutputFiles.AddRange(new[] { "out1.txt", "out2.txt" });
                project.PPSSettings.Changeable.InputFileName = false;
                var view = ViewHost.Show(new ProjectView());

                // Position 1 selects the second entries, in2.txt and out2.txt.
                view.LoadProject(new ProjectViewModel { TempProject = project, OriginalProject = project, ProcessFilePosition = 1 });
                var input = ViewHost.Field<XComboBoxControl>(view, "xcbcInputFile");
                Assert.Equal(Path.Combine(dir, "in2.txt"), input.FullFileName);
                Assert.Equal(Path.Combine(dir, "out2.txt"), ViewHost.Field<XComboBoxControl>(view, "xcbcOutputFile").FullFileName);
                Assert.True(view.StartButton.Enabled);
                // InputFileName is not changeable, so the input control's inner combo box is
                // disabled.
                Assert.False(ViewHost.Field<ComboBoxAdv>(input, "cbaContent").Enabled);

                // The dialog is reused for the next project, whose input may be changed.
                ProjectFile next = project.Clone();
                next.PPSSettings.Changeable.InputFileName = true;
                view.LoadProject(new ProjectViewModel { TempProject = next, OriginalProject = next, ProcessFilePosition = 0 });
                Assert.True(ViewHost.Field<ComboBoxAdv>(input, "cbaContent").Enabled);
                // At position 0 the full path is stored back as the relative name "new.txt",
                // replacing out1.txt and leaving out2.txt.
                ViewHost.Field<XComboBoxControl>(view, "xcbcOutputFile").FullFileName = Path.Combine(dir, "new.txt");
                view.UpdateProject();
                Assert.Equal(new[] { "new.txt", "out2.txt" }, next.OutputFiles);
                ViewHost.Close(view);
            });
        }
    }
}
