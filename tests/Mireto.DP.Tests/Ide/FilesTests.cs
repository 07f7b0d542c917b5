/*
 * Drives the main window's file menu, solution explorer and properties grid through its own
 * controls and private handlers, each test inside ProgramDomain.Run. WithMainForm runs the
 * window's message loop and starts the scenario from a timer once the window is visible. Within a
 * scenario, Answering runs an action while a second timer answers each modal dialog it opens with
 * the next queued helper (FileName, Click, Close or a local one). OpenSolution writes the
 * two-project solution most tests start from, and ClickMenuItem reaches the explorer's context
 * menu through a simulated right click. A failure caught inside either timer is rethrown after its
 * loop with the original stack.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Mireto.DP.Controls.Controls;
using Mireto.DP.Controls.Localization;
using Mireto.DP.Ide;
using Mireto.DP.Ide.Forms;
using Mireto.DP.Ide.Localization;
using Mireto.DP.Ide.Protection;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Forms;
using Mireto.DP.PSCore.Localization;
using Mireto.DP.Tests.Controls;
using Syncfusion.Runtime.Serialization;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using Xunit;

namespace Mireto.DP.Tests.Ide
{
    /// <summary>File menu, solution explorer and properties through the main window's own handlers.</summary>
    public class FilesTests
    {
        #region Driving the main window and its dialogs

        /// <summary>Runs the main window behind the gate; scenario runs once it is shown, then the window closes.</summary>
        private static void WithMainForm(Action<MainForm> scenario)
        {
            // Every scenario runs under the Basic license; MainPresenter's private static
            // IntialazeInfrastructure is then called by reflection before the window's loop
            // starts.
            DpPrivileges.Instance.LicenseType = DpLicenseType.Basic;
            typeof(MainPresenter).GetMethod("IntialazeInfrastructure", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            Exception error = null;
            bool ran = false;
            var timer = new Timer { Interval = 300 };
            timer.Tick += (sender, e) =>
            {
                MainForm form = MainForm.Instance;
                // MainForm.Instance is read on each tick, and nothing happens until it is visible,
                // so the scenario runs inside the running loop and can open modal dialogs.
                if (!form.Visible)
                    return;
                timer.Stop();
                ran = true;
                // An exception from the scenario is kept instead of thrown, so the solution is
                // still saved and the window still closes, which ends Application.Run; the
                // exception is rethrown afterwards.
                try
                {
                    scenario(form);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                // Nothing is left to ask about on closing.
                if (SolutionFile.Instance != null)
                    SolutionFile.Instance.Save();
                form.Close();
            };
            timer.Start();
            // The quit message a main window's closing leaves (Application.Exit) would end the
            // next run at once: it is taken off the queue before and after.
            Application.DoEvents();
            Application.Run(MainForm.Instance);
            Application.DoEvents();
            timer.Dispose();
            // ExceptionDispatchInfo keeps the scenario's own stack trace, and ran makes the test
            // fail if the scenario never started.
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
            Assert.True(ran);
        }

        private static BarItem Item(MainForm form, string name)
        {
            return ViewHost.Field<BarItem>(form, name);
        }

        /// <summary>
        /// Runs action and answers the modal dialogs it opens, one answer each, in order (an answer
        /// that leaves its dialog open is followed by the next one on the same dialog). A dialog
        /// beyond the answers is cancelled and fails the test.
        /// </summary>
        private static void Answering(Action action, params Action<Form>[] answers)
        {
            // Answers are used in the order dialogs appear: an answer that leaves its dialog open,
            // such as a refused entry, is followed by the next answer on that same dialog at a
            // later tick.
            var queue = new Queue<Action<Form>>(answers);
            Exception error = null;
            using (var timer = new Timer { Interval = 250 })
            {
                timer.Tick += (sender, e) =>
                {
                    // The dialog in front is taken as the last visible modal form in
                    // Application.OpenForms; the timer is stopped while it is handled so the tick
                    // cannot run again inside it, and it restarts afterwards to wait for the next
                    // dialog.
                    Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(form => form.Modal && form.Visible);
                    if (dialog == null)
                        return;
                    timer.Stop();
                    try
                    {
                        // An editor reads EditorConfig.xml beside the program (here the test
                        // host) and else asks for it: it is given the test's copy.
                        if (dialog.Text == string.Format(PSCoreResources.OpenFileDialog_Search_Title, "EditorConfig.xml"))
                            FileName(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EditorConfig.xml"))(dialog);
                        else if (queue.Count == 0)
                            throw new InvalidOperationException("Unexpected dialog " + dialog.GetType().Name + " " + Message(dialog));
                        else
                            queue.Dequeue()(dialog);
                    }
                    catch (Exception ex)
                    {
                        // Only the first failure is kept; cancelling the dialog lets the action
                        // return, so the failure can be rethrown once it has.
                        error = error ?? ex;
                        dialog.DialogResult = DialogResult.Cancel;
                    }
                    timer.Start();
                };
                timer.Start();
                // action runs on this thread; each modal dialog it opens runs a nested message
                // loop, in which this timer keeps ticking.
                action();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
            // An answer left in the queue means a dialog the test expected never opened.
            Assert.Empty(queue);
        }

        /// <summary>Types the path into a file dialog and presses its Open/Save button.</summary>
        private static Action<Form> FileName(string path)
        {
            return dialog =>
            {
                List<Control> all = ViewHost.Descendants(dialog).ToList();
                // The editable combo box is the dialog's file name box; the button is matched with
                // its & accelerator removed, so the same helper serves both open and save dialogs.
                all.OfType<ComboBox>().Single(box => box.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                all.OfType<Button>().First(button => button.Text.Replace("&", "") == "Open" || button.Text.Replace("&", "") == "Save").PerformClick();
            };
        }

        /// <summary>Clicks the dialog's named button (or checks its named radio button).</summary>
        private static Action<Form> Click(string name)
        {
            return dialog =>
            {
                // Controls.Find with true searches all nested containers, so named controls inside
                // panels are found as well.
                Control control = dialog.Controls.Find(name, true).FirstOrDefault();
                if (control == null)
                    throw new InvalidOperationException("No " + name + " in " + dialog.GetType().Name + " " + Message(dialog));
                if (control is RadioButton)
                    ((RadioButton)control).Checked = true;
                else
                    ((Button)control).PerformClick();
            };
        }

        /// <summary>Closes the dialog with result, after adding its message to shown.</summary>
        private static Action<Form> Close(DialogResult result, List<string> shown)
        {
            return dialog =>
            {
                shown.Add(Message(dialog));
                dialog.DialogResult = result;
            };
        }

        /// <summary>The text of a message box or error dialog.</summary>
        private static string Message(Form dialog)
        {
            // An ErrorDialogForm keeps its message in the first text box of its panels; other
            // message boxes keep it in a private msgbox_text field, and any other dialog gives its
            // title.
            if (dialog is ErrorDialogForm)
                return dialog.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<TextBox>()).First().Text;
            FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return text != null ? (string)text.GetValue(dialog) : dialog.Text;
        }

        private static SolutionExplorerView Explorer(MainForm form)
        {
            return ViewHost.Field<SolutionExplorerView>(form, "solutionExplorerView");
        }

        private static TreeViewAdv Tree(MainForm form)
        {
            return ViewHost.Field<TreeViewAdv>(Explorer(form), "tvSolutionExplorer");
        }

        /// <summary>
        /// Writes sol.dpsln with projects p1 (script p1.dps, inputs in1.txt and in2.txt) and p2 in
        /// dir and opens it as the start page's links do.
        /// </summary>
        private static void OpenSolution(MainForm form, string dir)
        {
            TestFiles.Write(dir, "p1.dps", "; script\r\n");
            // p1 lists one script and two inputs, and p2 is empty; the tree paths the tests use
            // follow from this: Nodes[0].Nodes[0] is p1, its Nodes[1] holds in1.txt and in2.txt,
            // and Nodes[0].Nodes[0].Nodes[0].Nodes[0] is the script.
            TestFiles.Write(dir, "p1.dpp", "<project><scriptFiles><file>p1.dps</file></scriptFiles><inputFiles><file>in1.txt</file><file>in2.txt</file></inputFiles></project>");
            TestFiles.Write(dir, "p2.dpp", "<project />");
            form.OpenFile(TestFiles.Write(dir, "sol.dpsln", "<solution><projects><project>p1.dpp</project><project>p2.dpp</project></projects></solution>"));
        }

        /// <summary>Right-clicks the node, which builds the explorer's context menu for it; then clicks the item.</summary>
        private static void ClickMenuItem(MainForm form, TreeNodeAdv node, string item)
        {
            node.EnsureVisible();
            Application.DoEvents();
            var bounds = node.Bounds;
            // EnsureVisible and DoEvents let the node's bounds be laid out first; the private
            // right-button MouseDown handler is then called directly, at a point two pixels inside
            // the node, to build the popup menu for it.
            ViewHost.Raise(Explorer(form), "tvSolutionExplorer_MouseDown", Tree(form), new MouseEventArgs(MouseButtons.Right, 1, bounds.X + 2, bounds.Y + 2, 0));
            ViewHost.ClickMenuItem(Explorer(form), item);
        }

        /// <summary>Types the new name into the edit box the explorer's Rename item opens.</summary>
        private static void Rename(MainForm form, TreeNodeAdv node, string name)
        {
            ClickMenuItem(form, node, SolutionExplorerRes.Rename_Menu_Item);
            TreeViewAdv tree = Tree(form);
            Application.DoEvents();
            // The Rename item opens one TextBox inside the tree; EndEdit(false) commits the typed
            // name instead of cancelling it.
            tree.Controls.OfType<TextBox>().Single().Text = name;
            tree.EndEdit(false);
        }

        private static string[] Texts(TreeNodeAdv node)
        {
            return node.Nodes.Cast<TreeNodeAdv>().Select(child => child.Text).ToArray();
        }

        #endregion

        [Fact]
        public void ANewSolutionWithItsFirstProjectIsSavedClosedAndReopenedFromTheRecentListAfterARestart()
        {
            ProgramDomain.Run(() =>
            {
                string dir = TestFiles.NewFolder();
                string solutionFile = Path.Combine(dir, "sol" + FileTypes.SolutionExt);
                WithMainForm(form =>
                {
                    // The answers follow the order in which the dialogs open: the solution's file
                    // name, the Yes button that adds a new project, the project's file name, and
                    // then the baPreLoad button.
                    Answering(Item(form, "biNewSolution").PerformClick,
                        FileName(solutionFile), Click("baYesAddNew"),
                        FileName(Path.Combine(dir, "first" + FileTypes.ProjectExt)), Click("baPreLoad"));
                    Assert.Equal(new[] { "first" }, SolutionFile.Instance.Projects.Select(project => project.ToString()));
                    Assert.Equal(FileTypes.NewScriptText, File.ReadAllText(Path.Combine(dir, "first.dps")));
                    // Tree path: the solution, then project first, then its first folder, whose
                    // children hold the new script.
                    Assert.Equal(new[] { "first.dps" }, Texts(Tree(form).Nodes[0].Nodes[0].Nodes[0]));

                    Item(form, "biSaveSolution").PerformClick();
                    Item(form, "CloseSln_BarItem").PerformClick();
                    Assert.Null(SolutionFile.Instance);
                    Assert.Empty(Tree(form).Nodes.Cast<TreeNodeAdv>());
                });

                // A restart: the recent lists are read back from their file.
                typeof(AppStateSerializer).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                WithMainForm(form =>
                {
                    Assert.Contains(solutionFile, form.startPageForm.RecentFiles);
                    var recent = ViewHost.Field<ListBarItem>(form, "recentSolutionListBarItem");
                    // ListBarItem.PerformClick takes the index of a caption; reopening the
                    // solution with its one project and script shows that both were saved before
                    // the restart.
                    recent.PerformClick(recent.ChildCaptions.IndexOf(solutionFile));
                    Assert.Equal(solutionFile, SolutionFile.Instance.FileName);
                    Assert.Equal(new[] { "first" }, Texts(Tree(form).Nodes[0]));
                    Assert.Equal(new[] { "first.dps" }, SolutionFile.Instance.Projects[0].ScriptFiles);
                    SolutionFile.Close();
                });
            });
        }

        [Fact]
        public void TheExplorerAddsAnExistingProjectAndAUrlInputAndTheUrlDialogRefusesAnEmptyOrInvalidLink()
        {
            ProgramDomain.Run(() =>
            {
                string dir = TestFiles.NewFolder();
                // other.dpp lies in a second fresh folder, so the added project keeps that folder
                // as its ProjectDir rather than the solution's.
                string other = TestFiles.Write(TestFiles.NewFolder(), "other.dpp", "<project><inputFiles><file>x.txt</file></inputFiles></project>");
                WithMainForm(form =>
                {
                    OpenSolution(form, dir);
                    TreeViewAdv tree = Tree(form);
                    Answering(() => ClickMenuItem(form, tree.Nodes[0], SolutionExplorerRes.Add_Existing_Project_Menu_Item), FileName(other));
                    Assert.Equal(new[] { "p1", "p2", "other" }, Texts(tree.Nodes[0]));
                    Assert.Equal(Path.GetDirectoryName(other), SolutionFile.Instance.Projects[2].ProjectDir);

                    var errors = new List<string>();
                    // Each URL answer types a link, presses OK and records the error provider's
                    // message. The empty link and the bare file name keep the dialog open with an
                    // error, so all three answers go to the same dialog, and the valid link closes
                    // it with no error.
                    Action<Form> url(string text) => dialog =>
                    {
                        Control box = dialog.Controls.Find("tbUrl", true).Single();
                        box.Text = text;
                        dialog.Controls.Find("ButtonOK", true).OfType<Button>().Single().PerformClick();
                        errors.Add(ViewHost.Field<ErrorProvider>(dialog, "errorProvider").GetError(box));
                    };
                    Answering(() => ClickMenuItem(form, tree.Nodes[0].Nodes[0].Nodes[1], SolutionExplorerRes.Add_URL_as_Input_File_Menu_Item),
                        url(""), url("data.txt"), url("http://127.0.0.1/data.txt"));
                    Assert.Equal(new[] { IdeResources.EmptyLinkEntered, IdeResources.InvalidLinkEntered, "" }, errors);
                    ProjectFile p1 = SolutionFile.Instance.Projects[0];
                    Assert.Equal(new[] { "in1.txt", "in2.txt", "http://127.0.0.1/data.txt" }, p1.InputFiles);
                    // The URL input gets an output named after its file name with _out added, so
                    // data.txt gives data_out.txt, and the tree shows the link by its file name.
                    Assert.Equal("data_out.txt", p1.OutputFiles.Last());
                    Assert.Equal(new[] { "in1.txt", "in2.txt", "data.txt" }, Texts(tree.Nodes[0].Nodes[0].Nodes[1]));
                });
            });
        }

        [Fact]
        public void RenamingAProjectAndAnOpenFileRenamesThemOnDiskAndANameThatIsTakenIsRefused()
        {
            ProgramDomain.Run(() =>
            {
                string dir = TestFiles.NewFolder();
                WithMainForm(form =>
                {
                    OpenSolution(form, dir);
                    TreeViewAdv tree = Tree(form);
                    var shown = new List<string>();
                    // Renaming p1 to p2, a name the solution already has, shows a message that is
                    // closed with OK and leaves the project name unchanged.
                    Answering(() => Rename(form, tree.Nodes[0].Nodes[0], "p2"), Close(DialogResult.OK, shown));
                    Assert.Equal(new[] { string.Format(MainFormRes.Rename_is_not_possible_Project_Exists, "p2") }, shown);
                    Assert.Equal("p1.dpp", SolutionFile.Instance.Projects[0].ProjectName);

                    Rename(form, tree.Nodes[0].Nodes[0], "main");
                    Assert.Equal("main.dpp", SolutionFile.Instance.Projects[0].ProjectName);
                    Assert.True(File.Exists(Path.Combine(dir, "main.dpp")));
                    Assert.False(File.Exists(Path.Combine(dir, "p1.dpp")));

                    // The script, open in an editor, is renamed on disk and the editor follows it.
                    Answering(() => ClickMenuItem(form, tree.Nodes[0].Nodes[0].Nodes[0].Nodes[0], SolutionExplorerRes.Edit_Menu_Item));
                    Rename(form, tree.Nodes[0].Nodes[0].Nodes[0].Nodes[0], "main.dps");
                    Assert.Equal(new[] { "main.dps" }, SolutionFile.Instance.Projects[0].ScriptFiles);
                    Assert.Equal("; script\r\n", File.ReadAllText(Path.Combine(dir, "main.dps")));
                    Assert.False(File.Exists(Path.Combine(dir, "p1.dps")));
                    Assert.Equal(Path.Combine(dir, "main.dps"), form.MdiChildren.OfType<CodeEditorBase>().Single().DPEditControl.FileName);
                });
            });
        }

        [Fact]
        public void TheOrderDialogsReorderTheFilesOfAFolderAndTheProjects()
        {
            ProgramDomain.Run(() =>
            {
                string dir = TestFiles.NewFolder();
                WithMainForm(form =>
                {
                    OpenSolution(form, dir);
                    TreeViewAdv tree = Tree(form);
                    // Selects the first item of the named list, moves it down one place and
                    // confirms; with two items this swaps them.
                    Action<Form> moveFirstDown(string list) => dialog =>
                    {
                        dialog.Controls.Find(list, true).OfType<ListBox>().Single().SelectedIndex = 0;
                        Click("baDown")(dialog);
                        Click("ButtonOK")(dialog);
                    };
                    Answering(() => ClickMenuItem(form, tree.Nodes[0].Nodes[0].Nodes[1], SolutionExplorerRes.Change_Order_Of_Files_Menu_Item), moveFirstDown("lbItems"));
                    Assert.Equal(new[] { "in2.txt", "in1.txt" }, SolutionFile.Instance.Projects[0].InputFiles);
                    Assert.Equal(new[] { "in2.txt", "in1.txt" }, Texts(tree.Nodes[0].Nodes[0].Nodes[1]));

                    Answering(() => ClickMenuItem(form, tree.Nodes[0], SolutionExplorerRes.Change_Order_of_Projects_Menu_Item), moveFirstDown("lbProjects"));
                    Assert.Equal(new[] { "p2", "p1" }, SolutionFile.Instance.Projects.Select(project => project.ToString()));
                    Assert.Equal(new[] { "p2", "p1" }, Texts(tree.Nodes[0]));
                });
            });
        }

        [Fact]
        public void ClosingASolutionWithAChangedProjectAsksToSaveItAndCancelKeepsItOpen()
        {
            ProgramDomain.Run(() =>
            {
                string dir = TestFiles.NewFolder();
                WithMainForm(form =>
                {
                    OpenSolution(form, dir);
                    // The explorer's "Append" check box of p1 (Processing Parameters, Output File Settings).
                    Tree(form).Nodes[0].Nodes[0].Nodes[6].Nodes[0].Nodes[1].Checked = true;
                    var shown = new List<string>();
                    // Cancel in the save prompt stops the close, so the solution stays open; Yes
                    // then saves p1 and closes the solution, and the saved file holds the changed
                    // append flag.
                    Answering(Item(form, "CloseSln_BarItem").PerformClick, Close(DialogResult.Cancel, shown));
                    Assert.NotNull(SolutionFile.Instance);

                    Answering(Item(form, "CloseSln_BarItem").PerformClick, Close(DialogResult.Yes, shown));
                    Assert.Null(SolutionFile.Instance);
                    string prompt = string.Format(PSCoreResources.SaveChangedProjectPrompt, "p1");
                    Assert.Equal(new[] { prompt, prompt }, shown);
                    Assert.Contains("<outputAppend>true</outputAppend>", File.ReadAllText(Path.Combine(dir, "p1.dpp")));
                });
            });
        }

        [Fact]
        public void NewScriptAndDataFilesGoIntoTheSelectedProjectAndWithoutOneTheyAreRefused()
        {
            ProgramDomain.Run(() =>
            {
                string dir = TestFiles.NewFolder();
                WithMainForm(form =>
                {
                    OpenSolution(form, dir);
                    TreeViewAdv tree = Tree(form);
                    var shown = new List<string>();
                    // With the solution node selected no project is selected, so the new-script
                    // command only shows a message and adds nothing.
                    tree.SelectedNode = tree.Nodes[0];
                    Answering(Item(form, "NewFile_Script").PerformClick, Close(DialogResult.OK, shown));
                    Assert.Equal(new[] { MainFormRes.No_project_is_currently_selected_in_Solution_Explorer }, shown);

                    tree.SelectedNode = tree.Nodes[0].Nodes[1];
                    // With p2 selected, the new-script dialog takes the blank option and OK, then
                    // the file name; the new data file needs only a file name and also gets the
                    // output data_out.txt.
                    Answering(Item(form, "NewFile_Script").PerformClick, Click("rbaBlank"), Click("ButtonOK"), FileName(Path.Combine(dir, "blank.dps")));
                    Answering(Item(form, "FileNew_Data").PerformClick, FileName(Path.Combine(dir, "data.txt")));
                    ProjectFile p2 = SolutionFile.Instance.Projects[1];
                    Assert.Equal(new[] { "blank.dps" }, p2.ScriptFiles);
                    Assert.Equal(new[] { "data.txt" }, p2.InputFiles);
                    Assert.Equal(new[] { "data_out.txt" }, p2.OutputFiles);
                    Assert.Equal("", File.ReadAllText(Path.Combine(dir, "blank.dps")));
                    // Both new files are open in editors, in the order they were created.
                    Assert.Equal(new[] { "blank.dps", "data.txt" }, form.MdiChildren.OfType<CodeEditorBase>().Select(editor => Path.GetFileName(editor.DPEditControl.FileName)));
                });
            });
        }

        [Fact]
        public void TheSelectedProjectIsShownInThePropertiesGridAndItsEditsReachTheProject()
        {
            ProgramDomain.Run(() =>
            {
                string dir = TestFiles.NewFolder();
                WithMainForm(form =>
                {
                    OpenSolution(form, dir);
                    TreeViewAdv tree = Tree(form);
                    tree.SelectedNode = tree.Nodes[0].Nodes[0];
                    PropertyGrid grid = ViewHost.Field<PropertiesView>(form, "propertiesView").propertyGrid;
                    ProjectFile p1 = SolutionFile.Instance.Projects[0];
                    // Selecting p1's node puts the project object itself into the grid, so edits
                    // made in the grid land on it directly.
                    Assert.Same(p1, grid.SelectedObject);

                    GridItem root = grid.SelectedGridItem;
                    while (root.Parent != null)
                        root = root.Parent;
                    // The grid is walked from its root item; the filter keeps the OutputAppend
                    // entry whose parent item has no value, and Single requires that there is
                    // exactly one.
                    GridItem append = All(root).Single(item => item.PropertyDescriptor != null && item.PropertyDescriptor.Name == "OutputAppend" && item.Parent.Value == null);
                    append.Select();
                    // ToggleValue is looked up by reflection, public or not, to flip the boolean;
                    // the change has to reach both the project and the explorer's Append check
                    // box.
                    append.GetType().GetMethod("ToggleValue", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(append, null);
                    Assert.True(p1.OutputAppend);
                    Assert.True(tree.Nodes[0].Nodes[0].Nodes[6].Nodes[0].Nodes[1].Checked);
                });
            });
        }

        /// <summary>
        /// Yields a grid item, then all of its descendants, depth first.
        /// </summary>
        private static IEnumerable<GridItem> All(GridItem item)
        {
            yield return item;
            foreach (GridItem child in item.GridItems)
                foreach (GridItem descendant in All(child))
                    yield return descendant;
        }
    }
}
