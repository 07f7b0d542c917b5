/*
 * Tests a BookmarkWindowView bound to an in-memory BookmarksData table, each inside
 * ProgramDomain.Run. Every test builds fresh rows with NewBookmarks, shows and binds the view with
 * ShowBookmarks, acts on the tree, then checks the rows and the tree. Private toolbar items and
 * event handlers are reached by their field or method names through ViewHost.Field and
 * ViewHost.Raise. Each test ends with ViewHost.Close.
 */
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Mireto.DP.Controls.Controls;
using Mireto.DP.PSCore.Data;
using Syncfusion.Windows.Forms.Tools.MultiColumnTreeView;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using Xunit;

namespace Mireto.DP.Tests.Controls
{
    public class BookmarkWindowViewTests
    {
        [Fact]
        public void ShowsBookmarksInTheirFoldersAndDeletesAFolderWithItsBookmarks()
        {
            ProgramDomain.Run(() =>
            {
                BookmarksData data = NewBookmarks();
                BookmarkWindowView view = ShowBookmarks(data);
                MultiColumnTreeView tree = view.TreeView;

                // Only rows with PARENT_ID -1 are top-level nodes, in row order. b2's PARENT_ID of
                // 1 is expected to place it under Folder 1.
                Assert.Equal(new[] { "Folder 1", "b3" }, tree.Nodes.Cast<TreeNodeAdv>().Select(node => node.Text));
                TreeNodeAdv b2 = tree.Nodes[0].Nodes[0];
                Assert.Equal("b2", b2.Text);
                // Column positions are looked up by data column name, so the check does not depend
                // on column order.
                Assert.Equal("a.dps", b2[view.GetColumnIndexByValue("FILE_LOCATION")].Text);
                Assert.Equal("5", b2[view.GetColumnIndexByValue("LINE_NUMBER")].Text);

                // Creating a folder is expected to add a fourth row of TYPE "G" named "Folder 4".
                // It appears as the third top-level node, after Folder 1 and b3.
                ViewHost.Field<BarItem>(view, "biCreateFolder").PerformClick();
                Assert.Equal("Folder 4", tree.Nodes[2].Text);
                Assert.Equal("G", data.Bookmarks.Rows[3]["TYPE"]);

                var removed = new List<string>();
                // FirstArg is read as a data row, so each NodeRemoving event records the NAME of
                // the row being removed.
                view.NodeRemoving += (sender, e) => removed.Add((string)e.FirstArg["NAME"]);
                tree.SelectedNode = tree.Nodes[0];
                ViewHost.Field<BarItem>(view, "biDeleteItem").PerformClick();
                // Deleting a folder removes its bookmark b2 before the folder itself, and this
                // order is asserted. The rows also leave the table, so only b3 and Folder 4 remain
                // in both the data and the tree.
                Assert.Equal(new[] { "b2", "Folder 1" }, removed);
                Assert.Equal(new[] { "b3", "Folder 4" }, data.Bookmarks.Cast<DataRow>().Select(row => (string)row["NAME"]));
                Assert.Equal(new[] { "b3", "Folder 4" }, tree.Nodes.Cast<TreeNodeAdv>().Select(node => node.Text));
                ViewHost.Close(view);
            });
        }

        [Fact]
        public void RenamingABookmarkWritesItsName()
        {
            ProgramDomain.Run(() =>
            {
                BookmarksData data = NewBookmarks();
                BookmarkWindowView view = ShowBookmarks(data);
                MultiColumnTreeView tree = view.TreeView;

                // Nodes[1] is b3, the third row, so Rows[2] must take the new name. The edit goes
                // through the TextBox the tree adds while editing, and EndEdit commits it.
                tree.SelectedNode = tree.Nodes[1];
                tree.BeginEdit(tree.SelectedNode);
                tree.Controls.OfType<TextBox>().Single().Text = "renamed";
                tree.EndEdit();

                Assert.Equal("renamed", data.Bookmarks.Rows[2]["NAME"]);
                ViewHost.Close(view);
            });
        }

        [Fact]
        public void ABookmarkDroppedOnABookmarkJoinsItsFolder()
        {
            ProgramDomain.Run(() =>
            {
                BookmarksData data = NewBookmarks();
                BookmarkWindowView view = ShowBookmarks(data);
                MultiColumnTreeView tree = view.TreeView;

                TreeNodeAdv b3 = tree.Nodes[1];
                // The folder is expanded and messages are pumped so b2's node has laid-out Bounds
                // to aim at.
                tree.ExpandAll();
                Application.DoEvents();
                Rectangle target = tree.Nodes[0].Nodes[0].Bounds;
                // DragEventArgs carries screen coordinates, so a point 2 px inside b2 is converted
                // from tree coordinates.
                Point screen = tree.PointToScreen(new Point(target.X + 2, target.Y + 2));
                // The private DragDrop handler is called directly with b3's node as the dragged
                // data, instead of performing a real mouse drag.
                ViewHost.Raise(view, "mctvTreeView_DragDrop", tree,
                    new DragEventArgs(new DataObject(b3), 0, screen.X, screen.Y, DragDropEffects.Move, DragDropEffects.Move));

                // b3 takes b2's parent, Folder 1 (ID 1), instead of becoming a child of b2.
                Assert.Equal(1, data.Bookmarks.Rows[2]["PARENT_ID"]);
                view.RefreshData();
                // After RefreshData, Folder 1 lists b2 and then b3.
                Assert.Equal(new[] { "b2", "b3" }, tree.Nodes[0].Nodes.Cast<TreeNodeAdv>().Select(node => node.Text));
                ViewHost.Close(view);
            });
        }

        /// <summary>Folder 1 holding bookmark b2 (a.dps, line 5), and bookmark b3 at the top.</summary>
        private static BookmarksData NewBookmarks()
        {
            var data = new BookmarksData();
            // Each array holds PARENT_ID, TYPE, NAME, FILE_LOCATION and LINE_NUMBER. PARENT_ID -1
            // marks a top-level row, and b2's 1 points at the first row.
            foreach (var values in new[] { new object[] { -1, "G", "Folder 1", "", 0 }, new object[] { 1, "I", "b2", "a.dps", 5 }, new object[] { -1, "I", "b3", "b.dps", 7 } })
            {
                BookmarksData.BookmarksRow row = data.Bookmarks.NewBookmarksRow();
                row.PARENT_ID = (int)values[0];
                row.TYPE = (string)values[1];
                row.NAME = (string)values[2];
                row.FILE_LOCATION = (string)values[3];
                row.LINE_NUMBER = (int)values[4];
                data.Bookmarks.AddBookmarksRow(row);
            }
            return data;
        }

        /// <summary>The view as the main window sets it up, then given the solution's bookmarks.</summary>
        private static BookmarkWindowView ShowBookmarks(BookmarksData data)
        {
            var view = ViewHost.Show(new BookmarkWindowView());
            // The ID and parent column names and DataMember are set before DataSource is assigned.
            view.IDColumn = "ID";
            view.ParentIDColumn = "PARENT_ID";
            view.DataMember = "Bookmarks";
            view.DataSource = data;
            // Pending messages are processed so the tree is filled before the test reads it.
            Application.DoEvents();
            return view;
        }
    }
}
