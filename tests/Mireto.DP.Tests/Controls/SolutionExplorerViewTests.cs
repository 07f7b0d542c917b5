/*
 * Tests SolutionExplorerView against a solution that ViewHost.OpenSolution creates in a fresh
 * folder, with projects p1 and p2 and p1's inputs in1.txt and in2.txt. After Reload fills the
 * private TreeViewAdv, the tests select, check, rename or right-click nodes. They then assert both
 * the tree and the SolutionFile objects. Dialog requests from the view are answered by test
 * handlers on its events, as the IDE would answer them, and context menu items are picked by their
 * captions.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Mireto.DP.Controls.Controls;
using Mireto.DP.Controls.EventArguments;
using Mireto.DP.Controls.Localization;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Localization;
using Syncfusion.Windows.Forms.Tools;
using Xunit;

namespace Mireto.DP.Tests.Controls
{
    public class SolutionExplorerViewTests
    {
        [Fact]
        public void ShowsTheSolutionsProjectsAndWritesCheckBoxesToTheProject()
        {
            ProgramDomain.Run(() =>
            {
                string dir = TestFiles.NewFolder();
                SolutionFile solution = ViewHost.OpenSolution(dir);
                var view = ViewHost.Show(new SolutionExplorerView());
                // The tree is empty until Reload builds it from the open solution.
                view.Reload();
                var tree = ViewHost.Field<TreeViewAdv>(view, "tvSolutionExplorer");

                TreeNodeAdv solutionNode = tree.Nodes.Cast<TreeNodeAdv>().Single();
                Assert.Equal("sol", solutionNode.Text);
                Assert.Equal(new[] { "p1", "p2" }, solutionNode.Nodes.Cast<TreeNodeAdv>().Select(node => node.Text));
                TreeNodeAdv p1 = solutionNode.Nodes[0];
                // Each project has seven group nodes in this order. The tests rely on index 1 for
                // Input Files and index 6 for Processing Parameters.
                Assert.Equal(new[] { FileTypes.ScriptFilesCaption, FileTypes.InputFilesCaption, FileTypes.OutputFilesCaption,
                    FileTypes.SupportFilesCaption, SolutionExplorerRes.LogFilesCaption, SolutionExplorerRes.HelpFilesCaption, "Processing Parameters" },
                    p1.Nodes.Cast<TreeNodeAdv>().Select(node => node.Text));
                Assert.Equal(new[] { "in1.txt", "in2.txt" }, p1.Nodes[1].Nodes.Cast<TreeNodeAdv>().Select(node => node.Text));
                // Nodes show the bare file name, while HelpText holds the full path in the
                // solution folder.
                Assert.Equal(Path.Combine(dir, "in1.txt"), p1.Nodes[1].Nodes[0].HelpText);

                // Selecting the script shows its file in the properties pane.
                object shown = null;
                // ShowProperties fires during selection, before the next line reads the captured
                // FirstArg.
                view.ShowProperties += (sender, e) => shown = e.FirstArg;
                tree.SelectedNode = p1.Nodes[0].Nodes[0];
                Assert.Equal(Path.Combine(dir, "p1.dps"), ((FileInfo)shown).FullName);

                // This is the second entry under the first group of Processing Parameters. The
                // asserts tie it to the project's OutputAppend.
                TreeNodeAdv append = p1.Nodes[6].Nodes[0].Nodes[1];
                Assert.False(solution.Projects[0].OutputAppend);
                // Checking the node writes straight to the project object.
                append.Checked = true;
                Assert.True(solution.Projects[0].OutputAppend);
                ViewHost.Close(view);
            });
        }

        [Fact]
        public void RenamingAProjectRenamesItInTheSolutionAndTellsTheIde()
        {
            ProgramDomain.Run(() =>
            {
                string dir = TestFiles.NewFolder();
                SolutionFile solution = ViewHost.OpenSolution(dir);
                var view = ViewHost.Show(new SolutionExplorerView());
                view.Reload();
                var tree = ViewHost.Field<TreeViewAdv>(view, "tvSolutionExplorer");
                ItemRenamingEventArgs raised = null;
                view.ItemRenaming += (sender, e) => raised = e;

                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                tree.BeginEdit(tree.SelectedNode);
                TextBox box = tree.Controls.OfType<TextBox>().Single();
                // The edit box shows the project name without its .dpp extension.
                Assert.Equal("p1", box.Text);
                box.Text = "renamed";
                // Editing ends with false as the argument, and the rename is kept as the asserts
                // show.
                tree.EndEdit(false);

                Assert.Equal(CodeType.Project, raised.CodeType);
                // The event gives full paths with the .dpp extension added back. The solution
                // stores "renamed.dpp", and the node shows "renamed".
                Assert.Equal(Path.Combine(dir, "p1.dpp"), raised.OldName);
                Assert.Equal(Path.Combine(dir, "renamed.dpp"), raised.NewName);
                Assert.Equal("renamed.dpp", solution.Projects[0].ProjectName);
                Assert.Equal("renamed", tree.Nodes[0].Nodes[0].Text);
                ViewHost.Close(view);
            });
        }

        [Fact]
        public void ARenameTheIdeRefusesKeepsTheOldName()
        {
            ProgramDomain.Run(() =>
            {
                string dir = TestFiles.NewFolder();
                SolutionFile solution = ViewHost.OpenSolution(dir);
                var view = ViewHost.Show(new SolutionExplorerView());
                view.Reload();
                var tree = ViewHost.Field<TreeViewAdv>(view, "tvSolutionExplorer");
                // Every ItemRenaming event is cancelled.
                view.ItemRenaming += (sender, e) => e.Cancel = true;

                // This is p1, then Input Files, then in2.txt.
                TreeNodeAdv input = tree.Nodes[0].Nodes[0].Nodes[1].Nodes[1];
                tree.SelectedNode = input;
                tree.BeginEdit(input);
                tree.Controls.OfType<TextBox>().Single().Text = "other.txt";
                tree.EndEdit(false);

                // After the cancelled rename, both the project's list and the tree keep the old
                // names.
                Assert.Equal(new[] { "in1.txt", "in2.txt" }, solution.Projects[0].InputFiles);
                Assert.Equal(new[] { "in1.txt", "in2.txt" }, tree.Nodes[0].Nodes[0].Nodes[1].Nodes.Cast<TreeNodeAdv>().Select(node => node.Text));
                ViewHost.Close(view);
            });
        }

        [Fact]
        public void ContextMenuReordersAddsAndRemoves()
        {
            ProgramDomain.Run(() =>
            {
                string dir = TestFiles.NewFolder();
                SolutionFile solution = ViewHost.OpenSolution(dir);
                var view = ViewHost.Show(new SolutionExplorerView());
                view.Reload();
                var tree = ViewHost.Field<TreeViewAdv>(view, "tvSolutionExplorer");
                string caption = null;
                // task starts as DoNothing, so the later assert proves the handler ran with
                // AddFromExisting.
                ProjectAddingTasks task = ProjectAddingTasks.DoNothing;
                // As the IDE answers: the order dialogs reorder the lists in place.
                view.ShowOrderFiles += (sender, e) =>
                {
                    caption = e.Caption;
                    // ArrayList.Adapter wraps the list, so Reverse changes it in place, turning
                    // in1, in2 into in2, in1. Reload then shows the new order.
                    ArrayList.Adapter(e.FileList).Reverse();
                    ((SolutionExplorerView)sender).Reload();
                };
                view.ShowOrderProjects += (sender, e) =>
                {
                    // The first project moves to the end, so p1, p2 become p2, p1. SecondArg is
                    // set true, and the tree shows the new order without this handler calling
                    // Reload.
                    var first = e.FirstArg.Projects[0];
                    e.FirstArg.Projects.RemoveAt(0);
                    e.FirstArg.Projects.Add(first);
                    e.SecondArg = true;
                };
                view.AddProjectToSolution += (sender, e) => task = e.SecondArg;

                RightClick(view, tree, tree.Nodes[0].Nodes[0].Nodes[1]);
                ViewHost.ClickMenuItem(view, SolutionExplorerRes.Change_Order_Of_Files_Menu_Item);
                // The order dialog gets the caption for input files because the Input Files group
                // was right-clicked.
                Assert.Equal(SolutionExplorerRes.Change_Order_Of_Input_Files_Caption, caption);
                Assert.Equal(new[] { "in2.txt", "in1.txt" }, tree.Nodes[0].Nodes[0].Nodes[1].Nodes.Cast<TreeNodeAdv>().Select(node => node.Text));

                // After the reverse, Nodes[0] is in2.txt, so removing it leaves in1.txt.
                RightClick(view, tree, tree.Nodes[0].Nodes[0].Nodes[1].Nodes[0]);
                ViewHost.ClickMenuItem(view, SolutionExplorerRes.Remove_Menu_Item);
                Assert.Equal(new[] { "in1.txt" }, solution.Projects[0].InputFiles);
                Assert.Single(tree.Nodes[0].Nodes[0].Nodes[1].Nodes.Cast<TreeNodeAdv>());

                RightClick(view, tree, tree.Nodes[0]);
                ViewHost.ClickMenuItem(view, SolutionExplorerRes.Add_Copy_of_Existing_Project_Menu_Item);
                Assert.Equal(ProjectAddingTasks.AddFromExisting, task);
                RightClick(view, tree, tree.Nodes[0]);
                ViewHost.ClickMenuItem(view, SolutionExplorerRes.Change_Order_of_Projects_Menu_Item);
                Assert.Equal(new[] { "p2", "p1" }, tree.Nodes[0].Nodes.Cast<TreeNodeAdv>().Select(node => node.Text));

                // After the reorder, Nodes[0] is p2, so removing it leaves p1 alone.
                RightClick(view, tree, tree.Nodes[0].Nodes[0]);
                ViewHost.ClickMenuItem(view, SolutionExplorerRes.Remove_Menu_Item);
                Assert.Equal("p1", solution.Projects.Single().ToString());
                Assert.Equal(new[] { "p1" }, tree.Nodes[0].Nodes.Cast<TreeNodeAdv>().Select(node => node.Text));
                ViewHost.Close(view);
            });
        }

        /// <summary>
        /// Opens the view's context menu for a node by calling the private MouseDown handler with a
        /// right button press 2 px inside the node.
        /// </summary>
        private static void RightClick(SolutionExplorerView view, TreeViewAdv tree, TreeNodeAdv node)
        {
            // The node is scrolled into view and messages are pumped so its Bounds are current.
            node.EnsureVisible();
            Application.DoEvents();
            var bounds = node.Bounds;
            // MouseEventArgs takes tree client coordinates, unlike the screen coordinates
            // DragEventArgs takes.
            ViewHost.Raise(view, "tvSolutionExplorer_MouseDown", tree, new MouseEventArgs(MouseButtons.Right, 1, bounds.X + 2, bounds.Y + 2, 0));
        }
    }
}
