/*
 * Shows the loaded SolutionFile.Instance as a tree and turns user actions on that tree into edits
 * of the project's file lists. The tree has one solution node with a node per project, each
 * holding script, input, output, support, log and help folders and a "Processing Parameters"
 * branch of checkbox nodes. Context-menu clicks, double-clicks, Enter/Delete keys, label edits and
 * toolbar items change those lists directly and then call Reload, which rebuilds the whole tree
 * from the solution while keeping expanded nodes and the selection by their text paths. Work the
 * control does not do itself, such as adding or ordering projects, defining paths, asking for a
 * URL, external renaming, running and showing properties, is raised as events, and some results
 * are read back from the event args. Project nodes map to SolutionFile.Instance.Projects by their
 * index under the solution node, so the tree has to be rebuilt after the project list changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Mireto.DP.Controls.Enums;
using Mireto.DP.Controls.EventArguments;
using Mireto.DP.Controls.Extensions;
using Mireto.DP.Controls.Localization;
using Mireto.DP.Controls.TagObjects;
using Mireto.DP.Core.Common.EventArguments;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Common.EventArguments;
using Mireto.DP.PSCore.Extenders;
using Mireto.DP.PSCore.Helpers;
using Mireto.DP.PSCore.Interfaces;
using Mireto.DP.PSCore.Localization;

using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Tools.XPMenus;

using BarItem = Syncfusion.Windows.Forms.Tools.XPMenus.BarItem;

namespace Mireto.DP.Controls.Controls {
    public partial class SolutionExplorerView : PSCore.Common.BaseControls.BaseUserControl, IShowError, ISolutionExplorer {
        #region Member Variables

        /// <summary>
        /// Host form that receives file-open requests; OpenFile calls it without a check, so it
        /// must be set before any file node is opened.
        /// </summary>
        private IMainForm mainForm;
        /// <summary>
        /// Kept in a field rather than a local so the handler built in BeforeEdit can unsubscribe
        /// itself from the edit box after it has run once.
        /// </summary>
        private EventHandler NodeTextBox_GotFocus;

        #endregion Member Variables

        #region Event Declarations

        /// <summary>
        /// The bool is true when the toolbar Properties item asked for the properties and false
        /// when the request follows a plain selection change in AfterSelect.
        /// </summary>
        public event EventHandler<CustomEventArgs<object, bool>> ShowProperties;
        /// <summary>
        /// The handler sets SecondArg to true to make ChangeOrder_Click reload the tree after the
        /// projects were reordered; left false, nothing is rebuilt.
        /// </summary>
        public event EventHandler<CustomEventArgs<SolutionFile, bool>> ShowOrderProjects;
        /// <summary>
        /// Carries the solution and which kind of add was chosen; RaiseAddProjectToSolution does
        /// not reload afterwards, so the host has to refresh the view.
        /// </summary>
        public event EventHandler<CustomEventArgs<SolutionFile, ProjectAddingTasks>> AddProjectToSolution;
        /// <summary>
        /// As with ShowOrderProjects, SecondArg set to true by the handler triggers a Reload in
        /// DefinePaths_Click.
        /// </summary>
        public event EventHandler<CustomEventArgs<SolutionFile, bool>> DefinePaths;
        public event EventHandler<ScrambleEventArgs> ScrambleEncrypt;
        public event EventHandler<ScrambleEventArgs> UnscrambleDecrypt;
        public event EventHandler<ScrambleEventArgs> ScrambleEncryptState;
        /// <summary>
        /// Raised while a label edit is validated, with the old and new full paths and whether a
        /// project or a project file is renamed; a handler that sets Cancel makes the validation
        /// write the old name back into the project lists.
        /// </summary>
        public event EventHandler<ItemRenamingEventArgs> ItemRenaming;
        /// <summary>
        /// Raised by the Run item of both the solution and the project menu; the args carry
        /// nothing, so a handler has to read the selection from the control itself.
        /// </summary>
        public event EventHandler RunItems;
        /// <summary>
        /// Receives the project's list object for one folder, a caption and the project directory;
        /// ChangeFilesOrder does not reload the tree after raising it.
        /// </summary>
        public event EventHandler<FileOrderChangeEventArgs> ShowOrderFiles;
        /// <summary>
        /// The handler puts the URL into FirstArg; null or empty there means no URL was given and
        /// AddUrl adds nothing.
        /// </summary>
        public event EventHandler<CustomEventArgs<string>> AddUrlRequest;

        #endregion Event Declarations

        #region Constructor

        /// <summary>
        /// Builds the designer parts only; the tree stays empty until Reload is called with a
        /// loaded solution.
        /// </summary>
        public SolutionExplorerView() {
            InitializeComponent();
        }

        #endregion Constructor        

        #region Public Properties

        /// <summary>
        /// Must be assigned by the host before files are opened, since both OpenFile overloads call
        /// through it directly.
        /// </summary>
        public IMainForm MainForm {
            get {
                return mainForm;
            }
            set {
                mainForm = value;
            }
        }

        /// <summary>
        /// Walks from the selected node up to its project node and uses that node's position among
        /// the solution node's children as index into SolutionFile.Instance.Projects. Example: a
        /// file under the second project leads to a project node with Index 1, so Projects[1] is
        /// returned. The result is null when nothing is selected or no solution is loaded.
        /// </summary>
        public ProjectFile CurrentProject {
            get {
                ProjectFile currentProject = null;
                if(tvSolutionExplorer.SelectedNode != null && SolutionFile.Instance != null) {
                    TreeNodeAdv projectNode = GetProjectNode(tvSolutionExplorer.SelectedNode);
                    // Index > -1 guards the lookup for a walk that ends at a node without a place
                    // among siblings; the index is trusted to match the project list order as
                    // buildProjectTreeNodes created it.
                    if(projectNode != null && projectNode.Index > -1 && SolutionFile.Instance != null)
                        currentProject = SolutionFile.Instance.Projects[projectNode.Index];
                }
                return currentProject;
            }
        }

        /// <summary>
        /// Maps the selected node to the object a property view can show: the solution, the current
        /// project, or a FileInfo for an existing file. Folders, checkbox nodes and files whose
        /// path does not exist give null.
        /// </summary>
        public object CurrentSelectedItem {
            get {
                object result = null;
                TreeNodeAdv node = tvSolutionExplorer.SelectedNode;
                if(node != null)
                    switch(node.GetTagObject().NodeType) {
                        case NodeType.Solution:
                            result = SolutionFile.Instance;
                            break;
                        case NodeType.Project:
                            result = CurrentProject;
                            break;
                        case NodeType.File:
                            // HelpText holds the full path (project directory joined with the
                            // stored name) as set in buildProjectTreeNodes, while Text shows only
                            // the file name part.
                            var fileName = node.HelpText;
                            if(File.Exists(fileName))
                                result = new FileInfo(fileName);
                            break;
                    }

                return result;
            }
        }

        /// <summary>
        /// Backed by a static field that buildProjectTreeNodes overwrites, so it refers to the
        /// solution node built by the most recent call, shared by every instance of this control.
        /// </summary>
        private static TreeNodeAdv SolutionNode {
            get {
                return m_solutionNode;
            }
        }

        #endregion Public Properties

        #region Node Editing Berfore/After/Validating

        /// <summary>
        /// Runs when a label edit is confirmed. The new label is first written into the project's
        /// list by RenameFile, which returns the old name; then the new full path is built and
        /// ItemRenaming is raised. If a handler cancels, RenameFile runs again with the old name to
        /// undo the list change. Reload then rebuilds the tree from the lists in either case, and
        /// any exception cancels the edit and is shown to the user.
        /// </summary>
        private void tvSolutionExplorer_NodeEditorValidating(object sender, TreeNodeAdvCancelableEditEventArgs e) {
            //Make sure to have all of the required parameters:
            ProjectFile projectFile = CurrentProject;

            try {
                TreeNodeAdv eventNode = e.Node;
                // Without a node there is nothing to rename, so the edit is cancelled and ended
                // before any list is touched.
                if(eventNode == null) {
                    e.Cancel = true;
                    e.ContinueEditing = !e.Cancel;
                    tvSolutionExplorer.EndEdit(true);
                    return;
                }

                TreeNodeAdv parentNode = eventNode.Parent;
                // Returns without setting e.Cancel, so the typed text stays as entered but no
                // project list is changed.
                if(parentNode == null || CurrentProject == null)
                    return;

                //Rename file and update projectFile.
                string oldName = RenameFile(eventNode, projectFile, eventNode.GetTagObject().FileName, e.Label);

                //Preparing FileName
                string ItemName = FileSystemHelper.PathCombine(projectFile.ProjectDir, e.Label);
                // A node whose parent is the solution is a project, which gets the project
                // extension; any other node is a project file. Example: label "Sales" on a project
                // gives ProjectDir joined with "Sales" plus FileTypes.ProjectExt.
                CodeType codeType = parentNode.GetTagObject().NodeType.Equals(NodeType.Solution) ? CodeType.Project : CodeType.ProjectFile;
                ItemName += (codeType == CodeType.Project) ? FileTypes.ProjectExt : string.Empty;

                //Rename file with ext manager.
                var renameEvent = new ItemRenamingEventArgs(FileSystemHelper.PathCombine(projectFile.ProjectDir, oldName), ItemName, codeType);
                // The event is skipped only when the old name equals the label plus the project
                // extension, which is the case of a project that kept its name; the new name is
                // still applied by the RenameFile call above.
                if(ItemRenaming != null && oldName != e.Label + FileTypes.ProjectExt)
                    ItemRenaming(this, renameEvent);
                //e.Cancel should equal false if renameEvent.Cancel is false.
                e.Cancel = renameEvent.Cancel;

                //Undo Logic
                if(renameEvent.Cancel)
                    RenameFile(eventNode, projectFile, e.Label, oldName.EndsWith(FileTypes.ProjectExt) ? oldName.Remove(oldName.Length - FileTypes.ProjectExt.Length, FileTypes.ProjectExt.Length) : oldName);

                // Rebuilds the tree even after a cancelled rename, so the shown labels come from
                // the restored lists rather than the typed text.
                Reload();
            }
            catch(Exception ex) {
                // A failure inside RenameFile, such as a node in a folder it doesn't handle, lands
                // here and cancels the edit.
                e.Cancel = true;
                e.ContinueEditing = !e.Cancel;
                this.ShowError(ex);
            }

            // Keeps ContinueEditing the opposite of Cancel on every path that reaches this point,
            // including after the catch block.
            e.ContinueEditing = !e.Cancel;
        }

        /// <summary>
        /// Runs after an accepted edit. The typed text is treated as a path relative to the project
        /// directory: HelpText gets the full path, the tag stores the typed text, and the shown
        /// Text is cut back to the file name. Example: typing "sub\a.txt" stores "sub\a.txt" but
        /// shows "a.txt".
        /// </summary>
        private void tvSolutionExplorer_NodeEditorValidated(object sender, TreeNodeAdvEditEventArgs e) {
            var projectFile = CurrentProject;
            if(projectFile != null && e.Node != null) {
                e.Node.HelpText = FileSystemHelper.PathCombine(projectFile.ProjectDir, e.Node.Text);
                e.Node.GetTagObject().FileName = e.Node.Text;
                e.Node.Text = Path.GetFileName(e.Node.HelpText);
            }
        }

        /// <summary>
        /// Writes newName into the list that matches the parent folder, at the node's position
        /// among its siblings, which relies on the tree children being in the same order as the
        /// list entries. It returns the node's previously stored name, or for a project the
        /// previous ProjectName. Example: renaming project "A" plus extension to "B" returns "A"
        /// plus extension and sets ProjectName to "B" plus the extension.
        /// </summary>
        private string RenameFile(TreeNodeAdv node, IProjectFile projectFile, string oldName, string newName) {
            if(node == null || node.Parent == null) return null;
            TreeNodeAdv parentNode = node.Parent;
            // Falls back to an empty string so a node whose tag has no stored name still yields a
            // non-null old name for the caller.
            string currentName = node.GetTagObject().FileName ?? string.Empty; ;
            // Position among siblings, used as the index into the folder's list in the cases
            // below.
            int index = parentNode.Nodes.IndexOf(node);
            switch(parentNode.GetTagObject().NodeType) {
                case NodeType.ScriptFolder:
                    projectFile.ScriptFiles[index] = newName;
                    break;
                case NodeType.LogFolder:
                    projectFile.LogFiles[index] = newName;
                    break;
                case NodeType.InputFolder:
                    projectFile.InputFiles[index] = newName;
                    break;
                case NodeType.OutputFolder:
                    projectFile.OutputFiles[index] = newName;
                    break;
                case NodeType.HelpFolder:
                    projectFile.HelpFiles[index] = newName;
                    break;
                case NodeType.SupportFolder:
                    projectFile.SupportFiles[index] = newName;
                    break;
                default:
                    // Any other parent is accepted only when it is the solution, meaning the node
                    // is a project; the extension is appended here so the caller passes the bare
                    // label.
                    if(parentNode.GetTagObject().NodeType.Equals(NodeType.Solution)) {
                        currentName = projectFile.ProjectName;
                        newName += FileTypes.ProjectExt;
                        projectFile.ProjectName = newName;
                    }
                    else {
                        // Thrown for parents such as the settings branch; NodeEditorValidating
                        // catches it and cancels the edit.
                        throw new ArgumentException(string.Format(ControlsResources.Option_is_not_implemented, parentNode.Text));
                    }
                    break;
            }
            return currentName;
        }

        #endregion //Node Editing Berfore/After/Validating

        #region MouseDown Context Menu Callback

        /// <summary>
        /// Decides before a label edit opens whether the node may be renamed. Nodes without a tag,
        /// folders, the solution, entries under a paths folder and checkbox nodes are refused. For
        /// file nodes the edit box is switched to the stored relative name, since the shown Text
        /// holds only the file name part.
        /// </summary>
        private void tvSolutionExplorer_BeforeEdit(object sender, TreeNodeAdvBeforeEditEventArgs e) {
            //Verify File exist (at least, when opened):
            TreeNodeAdv node = e.Node;
            if(node.GetTagObject() == null ||
                node.GetTagObject().IsFolder ||
                node.GetTagObject().NodeType.Equals(NodeType.Solution) ||
                node.Parent != null && node.Parent.GetTagObject().NodeType.Equals(NodeType.PathsFolder) ||
                node.ShowCheckBox) {
                e.Cancel = true;
                return;
            }

            // The edit box is filled on its first focus rather than now; after running once the
            // handler unsubscribes so later focus changes keep what the user typed.
            NodeTextBox_GotFocus =
               (textBoxSender, args) => {
                   TextBox textBox = e.TextBox;
                   textBox.Text = node.GetTagObject().FileName;
                   textBox.GotFocus -= NodeTextBox_GotFocus;
               };

            // A project keeps its shown name in the box.
            if(e.Node.GetTagObject().NodeType.Equals(NodeType.Project))
                return;
            e.TextBox.GotFocus += NodeTextBox_GotFocus;
        }

        /// <summary>
        /// Builds and shows the context menu on a right click. The clicked node is selected first,
        /// so the menu callbacks that read SelectedNode and CurrentProject act on that node. The
        /// menu items are cleared and rebuilt from the node type on every click.
        /// </summary>
        private void tvSolutionExplorer_MouseDown(object sender, MouseEventArgs e) {
            TreeNodeAdv node = tvSolutionExplorer.GetNodeAtPoint(new Point(e.X, e.Y));
            if(node == null || e.Button != MouseButtons.Right)
                return;

            tvSolutionExplorer.SelectedNode = node;

            // When the control sits on the application's base form, the menu takes over that
            // form's color scheme and visual style.
            var form = FindForm() as PSCore.Common.BaseForms.BaseCommonForm;
            if(form != null) {
                popupMenu.ParentBarItem.Office2007Theme = form.ColorScheme;
                popupMenu.ParentBarItem.Style = form.VisualStyle;
            }

            ParentBarItem parentBarItem = popupMenu.ParentBarItem;
            parentBarItem.Items.Clear();

            SolutionExplorerTagObject tagObject = node.GetTagObject();
            // For a file node, this is the type of its folder. For nodes just below the root, such
            // as project nodes, it falls back to the script folder. The solution node's Parent is
            // the tree's hidden Root, whose own Parent is null.
            NodeType type = node.Parent.Parent != null ? node.Parent.GetTagObject().NodeType : NodeType.ScriptFolder;

            switch(tagObject.NodeType) {
                #region Solution

                case NodeType.Solution:
                    // The container's Tag must be set before items are added, as AddItemToParent
                    // copies it onto each item and ChangeOrder_Click reads it back from the
                    // clicked item.
                    parentBarItem.Tag = NodeType.Solution;
                    AddItemToParent(parentBarItem, SolutionExplorerRes.Run_Solution_Menu_Item, Run_Click);
                    AddLineToParent(parentBarItem);
                    AddItemToParent(parentBarItem, SolutionExplorerRes.Expand_Solution_Menu_Item, Expand_Click);
                    AddItemToParent(parentBarItem, SolutionExplorerRes.Collapse_Solution_Menu_Item, Collapse_Click);
                    AddLineToParent(parentBarItem);
                    AddItemToParent(parentBarItem, SolutionExplorerRes.Add_New_Project_Menu_Item, AddNewProject_Click);
                    AddItemToParent(parentBarItem, SolutionExplorerRes.Add_Copy_of_Existing_Project_Menu_Item, AddCopyOfExistingProject_Click);
                    AddItemToParent(parentBarItem, SolutionExplorerRes.Add_Existing_Project_Menu_Item, AddExistingProject_Click);
                    AddLineToParent(parentBarItem);
                    AddItemToParent(parentBarItem, SolutionExplorerRes.Change_Order_of_Projects_Menu_Item, ChangeOrder_Click);
                    break;

                #endregion

                #region File

                case NodeType.File:
                    // For a file node the Tag is the type of its folder, so the menu callbacks can
                    // tell which list the file belongs to.
                    parentBarItem.Tag = type;
                    parentBarItem.ID = node.Text;

                    // Copies the full path from HelpText, which works even when the file does not
                    // exist.
                    AddItemToParent(parentBarItem, SolutionExplorerRes.Copy_full_filepath_to_clipboard_Menu_Item, (senderObj, arg) => Clipboard.SetText(node.HelpText));
                    // Edit is offered only for local files that exist; links and missing files get
                    // no Edit entry or separator.
                    if(!node.HelpText.IsLink() && File.Exists(node.HelpText)) {
                        AddItemToParent(parentBarItem, SolutionExplorerRes.Edit_Menu_Item, (sendObj, args) => ProcessNodeSelection());
                        AddLineToParent(parentBarItem);
                    }

                    // Input, output, log and support files get an entry that picks a file name
                    // through ChooseFile; script and help files get one that chooses an existing
                    // file. Only the input folder's rename entry mentions wildcards. The F2 and
                    // Del shortcuts are shown on the items, while the Delete key itself is handled
                    // in tvSolutionExplorer_KeyDown.
                    if(type.Equals(NodeType.InputFolder)) {
                        AddItemToParent(parentBarItem, SolutionExplorerRes.Specify_file_name_Menu_Item, SpecifyFileName_Click);
                        AddItemToParent(parentBarItem, SolutionExplorerRes.Rename_or_enter_Wildcard_specification_Menu_Item, Shortcut.F2, Rename_Click);
                        AddItemToParent(parentBarItem, SolutionExplorerRes.Remove_Menu_Item, Shortcut.Del, Remove_Click);
                    }
                    else if(type.Equals(NodeType.OutputFolder)) {
                        AddItemToParent(parentBarItem, SolutionExplorerRes.Specify_file_name_Menu_Item, SpecifyFileName_Click);
                        AddItemToParent(parentBarItem, SolutionExplorerRes.Rename_Menu_Item, Shortcut.F2, Rename_Click);
                        AddItemToParent(parentBarItem, SolutionExplorerRes.Remove_Menu_Item, Shortcut.Del, Remove_Click);
                    }
                    else if(type.Equals(NodeType.LogFolder)) {
                        AddItemToParent(parentBarItem, SolutionExplorerRes.Specify_file_name_Menu_Item, SpecifyFileName_Click);
                        AddItemToParent(parentBarItem, SolutionExplorerRes.Rename_Menu_Item, Shortcut.F2, Rename_Click);
                        AddItemToParent(parentBarItem, SolutionExplorerRes.Remove_Menu_Item, Shortcut.Del, Remove_Click);
                    }
                    else if(type.Equals(NodeType.ScriptFolder)) {
                        AddItemToParent(parentBarItem, SolutionExplorerRes.Choose_file_Menu_Item, ChooseFile_Click);
                        AddItemToParent(parentBarItem, SolutionExplorerRes.Rename_Menu_Item, Shortcut.F2, Rename_Click);
                        AddItemToParent(parentBarItem, SolutionExplorerRes.Remove_Menu_Item, Shortcut.Del, Remove_Click);
                    }
                    else if(type.Equals(NodeType.HelpFolder)) {
                        AddItemToParent(parentBarItem, SolutionExplorerRes.Choose_file_Menu_Item, ChooseFile_Click);
                        AddItemToParent(parentBarItem, SolutionExplorerRes.Rename_Menu_Item, Shortcut.F2, Rename_Click);
                        AddItemToParent(parentBarItem, SolutionExplorerRes.Remove_Menu_Item, Shortcut.Del, Remove_Click);
                    }
                    else
                    if(type.Equals(NodeType.SupportFolder)) {
                        AddItemToParent(parentBarItem, SolutionExplorerRes.Specify_file_name_Menu_Item, SpecifyFileName_Click);
                        AddItemToParent(parentBarItem, SolutionExplorerRes.Rename_Menu_Item, Shortcut.F2, Rename_Click);
                        AddItemToParent(parentBarItem, SolutionExplorerRes.Remove_Menu_Item, Shortcut.Del, Remove_Click);
                    }
                    break;

                #endregion

                #region Project

                case NodeType.Project:
                    // Project items carry NodeType.Project as Tag and the project's full path as
                    // ID.
                    parentBarItem.Tag = tagObject.NodeType;
                    parentBarItem.ID = node.HelpText;
                    AddItemToParent(parentBarItem, SolutionExplorerRes.Run_Project_Menu_Item, Run_Click);
                    AddLineToParent(parentBarItem);
                    AddItemToParent(parentBarItem, SolutionExplorerRes.Expand_Project_Menu_Item, Expand_Click);
                    AddItemToParent(parentBarItem, SolutionExplorerRes.Collapse_Project_Menu_Item, Collapse_Click);
                    AddLineToParent(parentBarItem);
                    AddItemToParent(parentBarItem, SolutionExplorerRes.Rename_Menu_Item, Shortcut.F2, Rename_Click);
                    AddItemToParent(parentBarItem, SolutionExplorerRes.Remove_Menu_Item, Shortcut.Del, Remove_Click);
                    break;

                #endregion

                #region Project Children

                // Remaining node types get items only when their tag marks them as a folder and
                // the type is one of those listed; any other node adds nothing and no menu is
                // shown below.
                default:
                    if(tagObject.IsFolder) {
                        parentBarItem.Tag = tagObject.NodeType;
                        parentBarItem.ID = node.Text;

                        // Only the input folder offers blank entries and URLs, as both lead to
                        // output entries being paired with the new input entries.
                        if(tagObject.NodeType.Equals(NodeType.InputFolder)) {
                            AddItemToParent(parentBarItem, SolutionExplorerRes.Add_New_Input_File_Menu_Item, AddNewInputFile_Click);
                            AddItemToParent(parentBarItem, SolutionExplorerRes.Add_Existing_Input_File_Menu_Item, AddExistingInputFiles_Click);
                            AddItemToParent(parentBarItem, SolutionExplorerRes.Add_Blank_Input_File_Menu_Item, AddBlankInputFile_Click);
                            AddItemToParent(parentBarItem, SolutionExplorerRes.Add_URL_as_Input_File_Menu_Item, AddUrlAsInputFile_Click);
                            AddLineToParent(parentBarItem);
                            AddItemToParent(parentBarItem, SolutionExplorerRes.Change_Order_Of_Files_Menu_Item, ChangeOrder_Click);
                        }
                        else if(tagObject.NodeType.Equals(NodeType.OutputFolder)) {
                            AddItemToParent(parentBarItem, SolutionExplorerRes.Add_New_Output_File_Menu_Item, AddNewOutputFile_Click);
                            AddItemToParent(parentBarItem, SolutionExplorerRes.Add_Existing_Output_File_Menu_Item, AddExistingOutputFiles_Click);
                            AddItemToParent(parentBarItem, SolutionExplorerRes.Add_Blank_Output_File_Menu_Item, AddBlankOutputFile_Click);
                            AddLineToParent(parentBarItem);
                            AddItemToParent(parentBarItem, SolutionExplorerRes.Change_Order_Of_Files_Menu_Item, ChangeOrder_Click);
                        }
                        else
                            if(tagObject.NodeType.Equals(NodeType.PathsFolder)) {
                            AddItemToParent(parentBarItem, SolutionExplorerRes.Define_Path_Menu_Item, DefinePaths_Click);
                        }
                        else
                            if(tagObject.NodeType.Equals(NodeType.LogFolder)) {
                            AddItemToParent(parentBarItem, SolutionExplorerRes.Add_New_Log_File_Menu_Item, AddNewLogFile_Click);
                            AddItemToParent(parentBarItem, SolutionExplorerRes.Add_Existing_Log_File_Menu_Item, AddExistingLogFiles_Click);
                            AddLineToParent(parentBarItem);
                            AddItemToParent(parentBarItem, SolutionExplorerRes.Change_Order_Of_Files_Menu_Item, ChangeOrder_Click);
                        }
                        else
                            if(tagObject.NodeType.Equals(NodeType.HelpFolder)) {
                            AddItemToParent(parentBarItem, SolutionExplorerRes.Add_New_Help_File_Menu_Item, AddNewHelpFile_Click);
                            AddItemToParent(parentBarItem, SolutionExplorerRes.Add_Existing_Help_File_Menu_Item, AddExistingHelpFiles_Click);
                            AddLineToParent(parentBarItem);
                            AddItemToParent(parentBarItem, SolutionExplorerRes.Change_Order_Of_Files_Menu_Item, ChangeOrder_Click);
                        }
                        else
                            if(tagObject.NodeType.Equals(NodeType.SupportFolder)) {
                            AddItemToParent(parentBarItem, SolutionExplorerRes.Add_New_Support_File_Menu_Item, AddNewSupportFile_Click);
                            AddItemToParent(parentBarItem, SolutionExplorerRes.Add_Existing_Support_File_Menu_Item, AddExistingSupportFiles_Click);
                            AddLineToParent(parentBarItem);
                            AddItemToParent(parentBarItem, SolutionExplorerRes.Change_Order_Of_Files_Menu_Item, ChangeOrder_Click);
                        }
                        else
                            if(tagObject.NodeType.Equals(NodeType.ScriptFolder)) {
                            AddItemToParent(parentBarItem, SolutionExplorerRes.Add_New_Script_File_Menu_Item, AddNewScriptFile_Click);
                            AddItemToParent(parentBarItem, SolutionExplorerRes.Add_Existing_Script_File, AddExistingScriptFiles_Click);
                            AddLineToParent(parentBarItem);
                            AddItemToParent(parentBarItem, SolutionExplorerRes.Change_Order_Of_Files_Menu_Item, ChangeOrder_Click);
                        }
                    }
                    break;

                    #endregion
            }

            // Nodes such as checkbox entries produce no items, so the menu is shown only when
            // something was added, one pixel left of the cursor.
            if(parentBarItem.Items.Count > 0) 
                popupMenu.Show(tvSolutionExplorer, new Point((e.Location.X - 1), e.Location.Y));            
        }

        #endregion //MouseDown Context Menu Callback

        #region Context Menu BarItem Callback

        /// <summary>
        /// Used for both the solution and the project menu; the host decides what to run.
        /// </summary>
        private void Run_Click(object sender, EventArgs e) {
            if(RunItems != null)
                RunItems(this, new EventArgs());
        }

        /// <summary>
        /// BeginUpdate/EndUpdate in try/finally keep the tree from repainting once per expanded
        /// node and make sure drawing resumes even if the expand throws.
        /// </summary>
        private void Expand_Click(object sender, EventArgs e) {
            try {
                tvSolutionExplorer.BeginUpdate();
                tvSolutionExplorer.SelectedNode.ExpandAll();
            }
            finally {
                tvSolutionExplorer.EndUpdate();
            }
        }

        /// <summary>
        /// Keeps the selected node open and fully collapses each child, so collapsing a solution
        /// still lists its projects and collapsing a project still lists its folders.
        /// </summary>
        private void Collapse_Click(object sender, EventArgs e) {
            try {
                tvSolutionExplorer.BeginUpdate();
                tvSolutionExplorer.SelectedNode.Expanded = true;
                foreach(TreeNodeAdv node in tvSolutionExplorer.SelectedNode.Nodes) node.CollapseAll();
            }
            finally {
                tvSolutionExplorer.EndUpdate();
            }
        }

        private void AddCopyOfExistingProject_Click(object sender, EventArgs e) {
            RaiseAddProjectToSolution(ProjectAddingTasks.AddFromExisting);
        }

        private void AddNewProject_Click(object sender, EventArgs e) {
            RaiseAddProjectToSolution(ProjectAddingTasks.AddNew);
        }

        private void AddExistingProject_Click(object sender, EventArgs e) {
            RaiseAddProjectToSolution(ProjectAddingTasks.AddExisting);
        }

        /// <summary>
        /// Does nothing without a loaded solution or a subscriber, and does not reload afterwards.
        /// </summary>
        private void RaiseAddProjectToSolution(ProjectAddingTasks task) {
            if(SolutionFile.Instance == null || AddProjectToSolution == null) return;
            var args = new CustomEventArgs<SolutionFile, ProjectAddingTasks>(SolutionFile.Instance, task);
            AddProjectToSolution(this, args);
        }

        /// <summary>
        /// Chooses the list to reorder from the clicked item's Tag, which AddItemToParent copied
        /// from the menu container's NodeType. The solution case goes through ShowOrderProjects and
        /// reloads only when the handler sets SecondArg.
        /// </summary>
        private void ChangeOrder_Click(object sender, EventArgs e) {
            var barItemSender = sender as BarItem;
            if(barItemSender == null) return;

            var projectFile = CurrentProject;
            switch((NodeType)barItemSender.Tag) {
                case NodeType.InputFolder:
                    if(projectFile == null) break;
                    ChangeFilesOrder(projectFile.InputFiles, SolutionExplorerRes.Change_Order_Of_Input_Files_Caption, projectFile.ProjectDir);
                    break;

                case NodeType.OutputFolder:
                    if(projectFile == null) break;
                    ChangeFilesOrder(projectFile.OutputFiles, SolutionExplorerRes.Change_Order_Of_Output_Files_Caption, projectFile.ProjectDir);
                    break;

                case NodeType.LogFolder:
                    ChangeFilesOrder(projectFile.LogFiles, SolutionExplorerRes.Change_Order_Of_Log_Files_Caption, projectFile.ProjectDir);
                    break;

                case NodeType.HelpFolder:
                    if(projectFile == null) break;
                    ChangeFilesOrder(projectFile.HelpFiles, SolutionExplorerRes.Change_Order_Of_Help_Files_Caption, projectFile.ProjectDir);
                    break;

                case NodeType.SupportFolder:
                    if(projectFile == null) break;
                    ChangeFilesOrder(projectFile.SupportFiles, SolutionExplorerRes.Change_Order_Of_Support_Files_Caption, projectFile.ProjectDir);
                    break;

                case NodeType.ScriptFolder:
                    if(projectFile == null) break;
                    ChangeFilesOrder(projectFile.ScriptFiles, SolutionExplorerRes.Change_Order_Of_Script_Files_Caption, projectFile.ProjectDir);
                    break;

                case NodeType.Solution:
                    if(SolutionFile.Instance != null && ShowOrderProjects != null) {
                        var args = new CustomEventArgs<SolutionFile, bool>(SolutionFile.Instance, false);
                        ShowOrderProjects(this, args);
                        if(args.SecondArg) Reload();
                    }
                    break;
            }
        }

        /// <summary>
        /// ChooseFile shows a save-type dialog for input, output, log and support folders and
        /// writes the picked name into the list; the tree is reloaded only when a name was
        /// returned.
        /// </summary>
        private void SpecifyFileName_Click(object sender, EventArgs e) {
            var fileName = ChooseFile(tvSolutionExplorer.SelectedNode);
            if(!string.IsNullOrEmpty(fileName))
                Reload();
        }

        /// <summary>
        /// Starts the label edit, which runs BeforeEdit, NodeEditorValidating and
        /// NodeEditorValidated in turn.
        /// </summary>
        private void Rename_Click(object sender, EventArgs e) {
            tvSolutionExplorer.BeginEdit(tvSolutionExplorer.SelectedNode);
        }

        /// <summary>
        /// Delegates to RemoveNode, the same path the Delete key takes.
        /// </summary>
        private void Remove_Click(object sender, EventArgs e) {
            RemoveNode(tvSolutionExplorer.SelectedNode);
        }

        /// <summary>
        /// Shares ChooseFile with SpecifyFileName_Click; the dialog type depends on the node's
        /// folder, not on which menu item was used.
        /// </summary>
        private void ChooseFile_Click(object sender, EventArgs e) {
            var fileName = ChooseFile(tvSolutionExplorer.SelectedNode);
            if(!string.IsNullOrEmpty(fileName))
                Reload();
        }

        /// <summary>
        /// After a new input file is added, one output entry is derived for each input that has no
        /// output at the same position. Example: 3 inputs and 2 outputs after the add run the loop
        /// once at index 2, add one output and reload. If the outputs already reach the input
        /// count, the loop does not run.
        /// </summary>
        private void AddNewInputFile_Click(object sender, EventArgs e) {
            var projectFile = CurrentProject;
            // AddNewFile has already reloaded the tree when it added something; an empty result
            // means the dialog was cancelled or the name was a duplicate.
            var fileName = AddNewFile(projectFile, projectFile.InputFiles, FileTypes.Data);
            if(string.IsNullOrEmpty(fileName)) return;
            var wasAdded = false;
            for(var fileIndex = projectFile.OutputFiles.Count; fileIndex < projectFile.InputFiles.Count; fileIndex++) {
                var inputFileName = projectFile.InputFiles[fileIndex];
                projectFile.AddOutputFileByInput(inputFileName);
                wasAdded = true;
            }
            if(wasAdded)
                Reload();
        }

        /// <summary>
        /// Output files are added without any pairing, unlike input files.
        /// </summary>
        private void AddNewOutputFile_Click(object sender, EventArgs e) {
            var projectFile = CurrentProject;
            AddNewFile(projectFile, projectFile.OutputFiles, FileTypes.Data);
        }

        private void AddNewLogFile_Click(object sender, EventArgs e) {
            var projectFile = CurrentProject;
            AddNewFile(projectFile, projectFile.LogFiles, FileTypes.LogFile);
        }

        private void AddNewHelpFile_Click(object sender, EventArgs e) {
            var projectFile = CurrentProject;
            AddNewFile(projectFile, projectFile.HelpFiles, FileTypes.HelpFile);
        }

        private void AddNewSupportFile_Click(object sender, EventArgs e) {
            var projectFile = CurrentProject;
            AddNewFile(projectFile, projectFile.SupportFiles, FileTypes.SupportFile);
        }

        private void AddNewScriptFile_Click(object sender, EventArgs e) {
            var projectFile = CurrentProject;
            // Only the input handlers pair outputs; the other folders just add the entry.
            AddNewFile(projectFile, projectFile.ScriptFiles, FileTypes.Script);
        }

        /// <summary>
        /// Same pairing of outputs to inputs as AddNewInputFile_Click, done only when at least one
        /// picked file was added; duplicates are rejected inside AddExistingFiles.
        /// </summary>
        private void AddExistingInputFiles_Click(object sender, EventArgs e) {
            var projectFile = CurrentProject;
            var fileNames = AddExistingFiles(projectFile, projectFile.InputFiles, FileTypes.Data);
            if(fileNames.Count > 0) {
                var wasAdded = false;
                // Starts at the current output count, so only inputs beyond the existing outputs
                // get a derived output.
                for(var fileIndex = projectFile.OutputFiles.Count; fileIndex < projectFile.InputFiles.Count; fileIndex++) {
                    var inputFileName = projectFile.InputFiles[fileIndex];
                    projectFile.AddOutputFileByInput(inputFileName);
                    wasAdded = true;
                }
                if(wasAdded)
                    Reload();
            }
        }

        private void AddExistingOutputFiles_Click(object sender, EventArgs e) {
            var projectFile = CurrentProject;
            AddExistingFiles(projectFile, projectFile.OutputFiles, FileTypes.Data);
        }

        private void AddExistingLogFiles_Click(object sender, EventArgs e) {
            var projectFile = CurrentProject;
            AddExistingFiles(projectFile, projectFile.LogFiles, FileTypes.LogFile);
        }

        private void AddExistingHelpFiles_Click(object sender, EventArgs e) {
            var projectFile = CurrentProject;
            AddExistingFiles(projectFile, projectFile.HelpFiles, FileTypes.HelpFile);
        }

        private void AddExistingSupportFiles_Click(object sender, EventArgs e) {
            var projectFile = CurrentProject;
            AddExistingFiles(projectFile, projectFile.SupportFiles, FileTypes.SupportFile);
        }

        private void AddExistingScriptFiles_Click(object sender, EventArgs e) {
            var projectFile = CurrentProject;
            AddExistingFiles(projectFile, projectFile.ScriptFiles, FileTypes.Script);
        }

        /// <summary>
        /// Adds an empty input entry without a dialog. AddNewFileRaw already reloads; a second
        /// reload follows when a paired output entry was added.
        /// </summary>
        private void AddBlankInputFile_Click(object sender, EventArgs e) {
            var projectFile = CurrentProject;
            AddNewFileRaw(projectFile.InputFiles, string.Empty);

            //Add empty default outputFile
            var wasAdded = false;
            for(var fileIndex = projectFile.OutputFiles.Count; fileIndex < projectFile.InputFiles.Count; fileIndex++) {
                var inputFileName = projectFile.InputFiles[fileIndex];
                projectFile.AddOutputFileByInput(inputFileName);
                wasAdded = true;
            }

            if(wasAdded)
                Reload();
        }

        /// <summary>
        /// Adds an empty output entry; AddNewFileRaw reloads the tree.
        /// </summary>
        private void AddBlankOutputFile_Click(object sender, EventArgs e) {
            var projectFile = CurrentProject;
            AddNewFileRaw(projectFile.OutputFiles, string.Empty);
        }

        /// <summary>
        /// The URL is asked from the host via AddUrlRequest; when one is added, outputs are paired
        /// with the inputs as for the other input handlers.
        /// </summary>
        private void AddUrlAsInputFile_Click(object sender, EventArgs e) {
            var projectFile = CurrentProject;
            var fileName = AddUrl(projectFile.InputFiles);
            if(!string.IsNullOrEmpty(fileName)) {
                var wasAdded = false;
                for(var fileIndex = projectFile.OutputFiles.Count; fileIndex < projectFile.InputFiles.Count; fileIndex++) {
                    var inputFileName = projectFile.InputFiles[fileIndex];
                    projectFile.AddOutputFileByInput(inputFileName);
                    wasAdded = true;
                }
                if(wasAdded)
                    Reload();
            }
        }

        /// <summary>
        /// Hands the paths dialog to the host and reloads only when the handler sets SecondArg.
        /// </summary>
        private void DefinePaths_Click(object sender, EventArgs e) {
            if(SolutionFile.Instance == null || DefinePaths == null) return;
            var args = new CustomEventArgs<SolutionFile, bool>(SolutionFile.Instance, false);
            DefinePaths(this, args);
            if(args.SecondArg) Reload();
        }

        #endregion //Context Menu BarItem Callback

        #region Context Menu Populate

        /// <summary>
        /// Overload for items without a keyboard shortcut.
        /// </summary>
        private BarItem AddItemToParent(ParentBarItem barItemContainer, string itemText, EventHandler click) {
            return AddItemToParent(barItemContainer, itemText, Shortcut.None, click);
        }

        /// <summary>
        /// The text "-" makes AddItemToParent skip the click handler and shortcut, which makes the
        /// item a separator.
        /// </summary>
        private BarItem AddLineToParent(ParentBarItem barItemContainer) {
            return AddItemToParent(barItemContainer, "-", Shortcut.None, null);
        }

        /// <summary>
        /// Every item, separators included, copies the container's current Tag, so the Tag has to
        /// be set before the items for a node type are added.
        /// </summary>
        private BarItem AddItemToParent(ParentBarItem barItemContainer, string itemText, Shortcut shortcut, EventHandler click) {
            var item = new BarItem(itemText);
            if(!itemText.Equals("-")) {
                item.Click += click;
                item.Shortcut = shortcut;
            }

            item.Tag = barItemContainer.Tag;
            barItemContainer.Items.Add(item);
            return item;
        }

        #endregion //Context Menu Populate

        #region FileHandling
        /// <summary>
        /// Does nothing without a subscriber; the tree is not reloaded here after the handler
        /// returns.
        /// </summary>
        private void ChangeFilesOrder(IList files, string caption, string baseDirectory) {
            if(ShowOrderFiles != null)
                ShowOrderFiles(this, new FileOrderChangeEventArgs(files, caption, baseDirectory));
        }

        /// <summary>
        /// Shows a save dialog starting in the solution's search path and turns the picked path
        /// into the project's form through GetCorrectFileName. A name already in the list is
        /// rejected with a warning and an empty string is returned; otherwise the entry is added
        /// and the tree reloaded, and the dialog's own path is returned.
        /// </summary>
        private string AddNewFile(ProjectFile pf, System.Collections.Generic.ICollection<string> files, string filter) {
            var fileName = FileSystemHelper.SaveFileDialog(filter, SolutionFile.GetSearchPath() + @"\", true);
            if(!string.IsNullOrEmpty(fileName)) {
                var correctFileName = pf.GetCorrectFileName(fileName);

                // The duplicate check compares the converted name, so two different paths that
                // convert to the same entry count as duplicates.
                if(files.Contains(correctFileName)) {
                    MessageBox.Show(this, string.Format(ControlsResources.Error_Adding_Duplicate, fileName),
                        ControlsResources.Error_Adding_Duplicate_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    fileName = string.Empty;
                }
                else {
                    AddNewFileRaw(files, correctFileName);
                }
            }
            return fileName;
        }

        /// <summary>
        /// Adds with no duplicate check, so repeated blank entries are possible, and reloads at
        /// once so the new entry appears in the tree.
        /// </summary>
        private void AddNewFileRaw(System.Collections.Generic.ICollection<string> files, string fileName) {
            files.Add(fileName);
            Reload();
        }

        /// <summary>
        /// Opens a multi-select dialog whose result is a single string of paths joined by ';'. Each
        /// path is converted and checked against the list, which by then already holds the files
        /// added earlier in this loop. Example: "a.txt;b.txt" with a.txt already present warns for
        /// a.txt, adds b.txt, reloads once and returns a one-item list with b.txt.
        /// </summary>
        private System.Collections.ICollection AddExistingFiles(ProjectFile pf, System.Collections.Generic.ICollection<string> files, string filter) {
            List<string> fileNames = new List<string>();
            var inputFiles = FileSystemHelper.OpenFileDialog(filter, SolutionFile.GetSearchPath(), true);
            if(!string.IsNullOrEmpty(inputFiles)) {
                var wasAdded = false;
                foreach(var inputFile in inputFiles.Split(';')) {
                    var correcInputFile = pf.GetCorrectFileName(inputFile);
                    if(files.Contains(correcInputFile)) {
                        MessageBox.Show(this, string.Format(ControlsResources.Error_Adding_Duplicate, inputFile),
                            ControlsResources.Error_Adding_Duplicate_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else {
                        files.Add(correcInputFile);
                        wasAdded = true;
                        fileNames.Add(correcInputFile);
                    }
                }
                // A single reload covers all files added in this call.
                if(wasAdded)
                    Reload();
            }
            return fileNames;
        }

        /// <summary>
        /// Asks the host for a URL through AddUrlRequest. Without a subscriber, or when no URL is
        /// given, an empty or null value comes back. The URL is stored as given, without
        /// GetCorrectFileName, and a duplicate is warned about and gives an empty result.
        /// </summary>
        private string AddUrl(System.Collections.Generic.ICollection<string> files) {
            var newUrl = string.Empty;
            if(AddUrlRequest != null) {
                var raisedArgs = new CustomEventArgs<string>(null);
                AddUrlRequest(this, raisedArgs);
                newUrl = raisedArgs.FirstArg;
                if(string.IsNullOrEmpty(newUrl))
                    return newUrl;
                if(files.Contains(newUrl)) {
                    MessageBox.Show(this, string.Format(ControlsResources.Error_Adding_Duplicate, newUrl),
                        ControlsResources.Error_Adding_Duplicate_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    newUrl = string.Empty;
                }
                else {
                    files.Add(newUrl);
                    Reload();
                }
            }
            return newUrl;
        }
        #endregion //FileHandling

        #region SolutionExplorerTree [Nodes] Handling
        /// <summary>
        /// Removes the file's entry by value, so if a list holds the same name twice, the first
        /// match goes. The tree node is then removed without a reload. A removed project reloads
        /// the tree, as project nodes map to SolutionFile.Projects by index.
        /// </summary>
        private void RemoveNode(TreeNodeAdv node) {
            // The solution node and root-level nodes are ignored, as their parent has no folder
            // type to choose a list from.
            if(node == null || node.Parent == null) return;

            var parentNode = node.Parent;
            var folderType = parentNode.GetTagObject().NodeType;
            var currentProject = CurrentProject;
            var fileName = node.GetTagObject().FileName;

            switch(folderType) {
                case NodeType.ScriptFolder:
                    currentProject.ScriptFiles.Remove(fileName);
                    // Callers pass the selected node, so removing SelectedNode removes the same
                    // node given as the argument.
                    tvSolutionExplorer.SelectedNode.Remove();
                    break;
                case NodeType.InputFolder:
                    currentProject.InputFiles.Remove(fileName);
                    tvSolutionExplorer.SelectedNode.Remove();
                    break;
                case NodeType.OutputFolder:
                    currentProject.OutputFiles.Remove(fileName);
                    tvSolutionExplorer.SelectedNode.Remove();
                    break;
                case NodeType.LogFolder:
                    currentProject.LogFiles.Remove(fileName);
                    tvSolutionExplorer.SelectedNode.Remove();
                    break;
                case NodeType.SupportFolder:
                    currentProject.SupportFiles.Remove(fileName);
                    tvSolutionExplorer.SelectedNode.Remove();
                    break;
                case NodeType.HelpFolder:
                    currentProject.HelpFiles.Remove(fileName);
                    tvSolutionExplorer.SelectedNode.Remove();
                    break;
                default:
                    // A project is removed from the solution by reference to CurrentProject, which
                    // was resolved from the selection before the switch.
                    if(node.GetTagObject().NodeType.Equals(NodeType.Project)) {
                        if(SolutionFile.Instance != null) {
                            SolutionFile.Instance.Projects.Remove(currentProject);
                            Reload();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Adds the nodes built from the solution and opens every node; Reload collapses them again
        /// right after this call.
        /// </summary>
        private void PopulateTreeView(SolutionFile solutionFile) {
            tvSolutionExplorer.Nodes.AddRange(buildProjectTreeNodes(solutionFile));
            tvSolutionExplorer.ExpandAll();
        }

        /// <summary>
        /// Public so the host can empty the view, for example when no solution is loaded.
        /// </summary>
        public void ClearTreeView() {
            tvSolutionExplorer.Nodes.Clear();
        }

        /// <summary>
        /// Rebuilds the tree from SolutionFile.Instance while keeping what the user sees. The
        /// selected and expanded nodes, and every node, are recorded as text paths; then the tree
        /// is cleared, rebuilt and collapsed. Paths that did not exist before count as new: the
        /// first becomes the selection and all of them are expanded. Example: after adding "c.txt"
        /// to an input folder, the path ending in "Input Files" caption then "c.txt" is new, so
        /// that node is selected and opened.
        /// </summary>
        public void Reload() {
            try {
                tvSolutionExplorer.BeginUpdate();

                string selectedNodePath = tvSolutionExplorer.GetPathFromNode(tvSolutionExplorer.SelectedNode);

                //Encapsulate State
                List<string> currentPathsExpanded = SaveExpandedNodesPaths();
                List<string> currentNodesPaths = GetAllNodesPaths();
                ClearTreeView();
                PopulateTreeView(SolutionFile.Instance);
                // Undoes the ExpandAll done by PopulateTreeView, so only the recorded paths are
                // opened again.
                tvSolutionExplorer.CollapseAll();

                //Select and expand the first new node
                List<string> newNodesPaths = GetAllNodesPaths();
                List<string> newNodes = FindNewNodes(newNodesPaths, currentNodesPaths);
                if(newNodes != null && newNodes.Count > 0) {
                    selectedNodePath = newNodes[0];
                    currentPathsExpanded.AddRange(newNodes);
                }

                //Restore Expanded Status to Paths
                RestoreExpandedNodesFromPaths(currentPathsExpanded);
                // Runs after the restore so the project's Display setting wins over the recorded
                // state for the Changeable folders.
                CorrectExpandedNodes(tvSolutionExplorer.Nodes);
                // Nodes are matched by text path, so nodes with the same text under the same
                // parent cannot be told apart when the selection is restored.
                tvSolutionExplorer.SelectedNode =
                    tvSolutionExplorer.GetNodeFromPath(selectedNodePath);
            }
            finally {
                tvSolutionExplorer.EndUpdate();
            }
        }

        /// <summary>
        /// Recursively sets each folder whose text equals the display name of the PPSSettings
        /// Changeable property to open or closed by that project's PPSSettings.Display flag. The
        /// folder is found by its text, so another folder with the same caption would be treated
        /// the same way.
        /// </summary>
        private void CorrectExpandedNodes(TreeNodeAdvCollection nodes) {
            if(nodes == null || nodes.Count < 1)
                return;

            foreach(TreeNodeAdv node in nodes) {
                if(node.GetTagObject().IsFolder && node.Text == typeof(PPSSettings).GetProperty("Changeable").GetDisplayName())
                {
                    TreeNodeAdv projectNode = GetProjectNode(node);
                    // The project is looked up by the position of its node under the solution, the
                    // same mapping CurrentProject uses.
                    if(projectNode == null || projectNode.Index <= -1 || SolutionFile.Instance == null)
                        continue;
                    ProjectFile project = SolutionFile.Instance.Projects[projectNode.Index];
                    node.Expanded = project.PPSSettings.Display;
                }
                CorrectExpandedNodes(node.Nodes);
            }
        }

        /// <summary>
        /// Returns the paths in the new list that have no match in the old one, counting repeated
        /// paths. Each match removes the old entry, and each new path is removed from the current
        /// list, so both lists passed in are changed. Example: old [A, B, B] and current [A, B, B,
        /// B] leave the last B unmatched, so the result is [B].
        /// </summary>
        private List<string> FindNewNodes(IList<string> currentNodesPaths, IList<string> oldNodesPaths) {
            var newNodes = new List<string>();
            for(var i = 0; i < currentNodesPaths.Count; i++) {
                var currentNodePath = currentNodesPaths[i];
                var oldNodeIndexPath = oldNodesPaths.IndexOf(currentNodePath);

                if(oldNodeIndexPath < 0) {
                    newNodes.Add(currentNodePath);
                    // The post-decrement keeps i on the same position after the removal, so the
                    // next path is not skipped.
                    currentNodesPaths.RemoveAt(i--);
                    continue;
                }

                oldNodesPaths.RemoveAt(oldNodeIndexPath);
            }

            return newNodes;
        }

        /// <summary>
        /// Lists every node path in depth-first order, each parent before its children.
        /// </summary>
        private List<string> GetAllNodesPaths() {
            var paths = new List<string>();
            GetAllNodesPaths(tvSolutionExplorer.Nodes, paths);

            return paths;
        }

        private void GetAllNodesPaths(TreeNodeAdvCollection nodes, ICollection<string> paths) {
            if(nodes == null || nodes.Count < 1) return;

            foreach(TreeNodeAdv node in nodes) {
                // Paths are built from node texts joined with the tree's PathSeparator, the same
                // form GetNodeFromPath accepts in Reload.
                paths.Add(node.GetPath(tvSolutionExplorer.PathSeparator));
                GetAllNodesPaths(node.Nodes, paths);
            }
        }

        /// <summary>
        /// Paths that no longer lead to a node, such as removed files, are skipped.
        /// </summary>
        private void RestoreExpandedNodesFromPaths(List<string> paths) {
            paths.ForEach(path => {
                TreeNodeAdv node = tvSolutionExplorer.GetNodeFromPath(path);
                if(node != null) node.Expand();
            });
        }

        /// <summary>
        /// Records the top-level expanded nodes, then descends; the recursion goes only into
        /// expanded nodes, so an expanded node under a collapsed ancestor is not recorded.
        /// </summary>
        private List<string> SaveExpandedNodesPaths() {
            var paths = new List<string>();

            foreach(TreeNodeAdv node in tvSolutionExplorer.Nodes) {
                if(node.Expanded)
                    paths.Add(node.GetPath(tvSolutionExplorer.PathSeparator));

                SaveExpandedNodesPaths(node, paths);
            }

            return paths;
        }

        private void SaveExpandedNodesPaths(TreeNodeAdv node, ICollection<string> paths) {
            // Stops at collapsed nodes, which is why the inner state of a collapsed branch is not
            // saved.
            if(node == null || !node.Expanded) return;

            foreach(TreeNodeAdv subNode in node.Nodes) {
                if(subNode.Expanded)
                    paths.Add(subNode.GetPath(tvSolutionExplorer.PathSeparator));

                SaveExpandedNodesPaths(subNode, paths);
            }
        }

        /// <summary>
        /// Builds the tree for a solution and returns an array holding only the solution node, or
        /// an empty array for no solution. As a side effect it replaces the static solution node
        /// read by SolutionNode. Each project gets script, input, output, support, log and help
        /// folders in that order, then the settings branch; RenameFile relies on file nodes
        /// following the order of their lists.
        /// </summary>
        public static TreeNodeAdv[] buildProjectTreeNodes(SolutionFile solutionFile) {
            var nodes = new List<TreeNodeAdv>(16);

            if(solutionFile == null)
                return nodes.ToArray();

            // Image indices here and below refer to entries of dockingImageList, which the tree
            // uses as its LeftImageList.
            m_solutionNode = new TreeNodeAdv(solutionFile.ToString()) {
                LeftImageIndices = new[] { 9 },
                HelpText = solutionFile.FileName,
                TagObject = new SolutionExplorerTagObject(NodeType.Solution, solutionFile.FileName)
            };
            foreach(var project in solutionFile.Projects) {
                var subNodes = new List<TreeNodeAdv>(16);
                // Declared before the Display handler and assigned further down; the handler reads
                // the variable when the checkbox changes, so it sees the folder once it is built.
                TreeNodeAdv changeableInPPSFolder = null;
                // The checkbox handlers write through this reference, so changes go straight into
                // the project object in memory.
                var curProjCopied = project;

                #region All Strings
                var scriptFileNode = new TreeNodeAdv(FileTypes.ScriptFilesCaption) {
                    TagObject = new SolutionExplorerTagObject(NodeType.ScriptFolder),
                    LeftImageIndices = new[] { 9 }
                };
                subNodes.Add(scriptFileNode);
                var scriptFileSubNodes = new List<TreeNodeAdv>(project.ScriptFiles.Count);
                foreach(var file in project.ScriptFiles) {
                    // Each file node shows only the file name, keeps the full path in HelpText for
                    // opening and the stored list entry in its tag for renaming and removing.
                    var subNode = new TreeNodeAdv(Path.GetFileName(file)) {
                        LeftImageIndices = new[] { 5 },
                        HelpText = FileSystemHelper.PathCombine(project.ProjectDir, file),
                        TagObject = new SolutionExplorerTagObject(NodeType.File, file)
                    };
                    scriptFileSubNodes.Add(subNode);
                }

                scriptFileNode.Nodes.AddRange(scriptFileSubNodes.ToArray());
                var inputFileNode = new TreeNodeAdv(FileTypes.InputFilesCaption) {
                    TagObject = new SolutionExplorerTagObject(NodeType.InputFolder),
                    LeftImageIndices = new[] { 9 }
                };
                subNodes.Add(inputFileNode);
                var inputFileSubNodes = new List<TreeNodeAdv>(project.InputFiles.Count);
                foreach(var file in project.InputFiles) {
                    var subNode = new TreeNodeAdv(Path.GetFileName(file)) {
                        LeftImageIndices = new[] { 6 },
                        HelpText = FileSystemHelper.PathCombine(project.ProjectDir, file),
                        TagObject = new SolutionExplorerTagObject(NodeType.File, file)
                    };
                    inputFileSubNodes.Add(subNode);
                }
                inputFileNode.Nodes.AddRange(inputFileSubNodes.ToArray());
                
                var outputFileNode = new TreeNodeAdv(FileTypes.OutputFilesCaption) {
                    TagObject = new SolutionExplorerTagObject(NodeType.OutputFolder),
                    LeftImageIndices = new[] { 9 }
                };
                subNodes.Add(outputFileNode);
                var outputFileSubNodes = new List<TreeNodeAdv>(project.OutputFiles.Count);
                foreach(var file in project.OutputFiles) {
                    var subNode = new TreeNodeAdv(Path.GetFileName(file)) {
                        LeftImageIndices = new[] { 6 },
                        HelpText = FileSystemHelper.PathCombine(project.ProjectDir, file),
                        TagObject = new SolutionExplorerTagObject(NodeType.File, file)
                    };
                    outputFileSubNodes.Add(subNode);
                }
                outputFileNode.Nodes.AddRange(outputFileSubNodes.ToArray());
                
                var supportFilesNode = new TreeNodeAdv(FileTypes.SupportFilesCaption) {
                    TagObject = new SolutionExplorerTagObject(NodeType.SupportFolder),
                    LeftImageIndices = new[] { 9 }
                };
                subNodes.Add(supportFilesNode);
                var supportFileSubNodes = new List<TreeNodeAdv>(project.SupportFiles.Count);
                foreach(var file in project.SupportFiles) {
                    var subNode = new TreeNodeAdv(Path.GetFileName(file)) {
                        LeftImageIndices = new[] { 6 },
                        HelpText = FileSystemHelper.PathCombine(project.ProjectDir, file),
                        TagObject = new SolutionExplorerTagObject(NodeType.File, file)
                    };
                    supportFileSubNodes.Add(subNode);
                }
                supportFilesNode.Nodes.AddRange(supportFileSubNodes.ToArray());
                
                var logFileNode = new TreeNodeAdv(SolutionExplorerRes.LogFilesCaption) {
                    TagObject = new SolutionExplorerTagObject(NodeType.LogFolder),
                    LeftImageIndices = new[] { 9 }
                };
                subNodes.Add(logFileNode);
                var logFileSubNodes = new List<TreeNodeAdv>(project.LogFiles.Count);
                foreach(var file in project.LogFiles) {
                    var subNode = new TreeNodeAdv(Path.GetFileName(file)) {
                        LeftImageIndices = new[] { 6 },
                        HelpText = FileSystemHelper.PathCombine(project.ProjectDir, file),
                        TagObject = new SolutionExplorerTagObject(NodeType.File, file)
                    };
                    logFileSubNodes.Add(subNode);
                }
                logFileNode.Nodes.AddRange(logFileSubNodes.ToArray());

                var helpFileNode = new TreeNodeAdv(SolutionExplorerRes.HelpFilesCaption) {
                    TagObject = new SolutionExplorerTagObject(NodeType.HelpFolder),
                    LeftImageIndices = new[] { 9 }
                };
                subNodes.Add(helpFileNode);
                var helpFileSubNodes = new List<TreeNodeAdv>(project.HelpFiles.Count);
                foreach(var file in project.HelpFiles) {
                    var subNode = new TreeNodeAdv(Path.GetFileName(file)) {
                        LeftImageIndices = new[] { 6 },
                        HelpText = FileSystemHelper.PathCombine(project.ProjectDir, file),
                        TagObject = new SolutionExplorerTagObject(NodeType.File, file)
                    };
                    helpFileSubNodes.Add(subNode);
                }
                helpFileNode.Nodes.AddRange(helpFileSubNodes.ToArray());

                // The settings branch holds checkbox nodes bound to project properties instead of
                // files, so no file list stands behind it.
                var defaultNode = new TreeNodeAdv("Processing Parameters") {
                    TagObject = new SolutionExplorerTagObject(NodeType.DefaultFolder),
                    LeftImageIndices = new[] { 10 }
                };
                var outputSettings = new TreeNodeAdv("Output File Settings")
                {
                    TagObject = new SolutionExplorerTagObject(NodeType.DefaultFolder),
                    LeftImageIndices = new[] { 11 }
                };
                // AddCheckedNode reads the initial state from the named property, and the handler
                // writes every change back to the project.
                var outputAutoViewNode = AddCheckedNode(outputSettings, project, "OutputAutoView");
                outputAutoViewNode.CheckStateChanged += (sender, args) => curProjCopied.OutputAutoView = outputAutoViewNode.Checked;
                var outputAppendNode = AddCheckedNode(outputSettings, project, "OutputAppend");
                outputAppendNode.CheckStateChanged += (sender, args) => curProjCopied.OutputAppend = outputAppendNode.Checked;
                defaultNode.Nodes.Add(outputSettings);

                var switchedTree = new TreeNodeAdv(project.GetType().GetProperty("PPSSettings").GetDisplayName())
                {
                    TagObject = new SolutionExplorerTagObject(NodeType.DefaultFolder),
                    LeftImageIndices = new[] { 12 }
                };
                var displayNode = AddCheckedNode(switchedTree, project.PPSSettings, "Display");
                // Besides storing the flag, toggling Display opens or closes the Changeable folder
                // at once, matching what CorrectExpandedNodes applies on the next Reload.
                displayNode.CheckStateChanged += (sender, args) =>
                {
                    curProjCopied.PPSSettings.Display = displayNode.Checked;
                    if (changeableInPPSFolder == null)
                        return;
                    if (curProjCopied.PPSSettings.Display)
                        changeableInPPSFolder.ExpandAll();
                    else
                        changeableInPPSFolder.CollapseAll();
                };

                // Starts expanded or collapsed according to Display, the same rule
                // CorrectExpandedNodes uses when the tree is reloaded.
                changeableInPPSFolder = new TreeNodeAdv(project.PPSSettings.GetType().GetProperty("Changeable").GetDisplayName())
                {
                    TagObject = new SolutionExplorerTagObject(NodeType.DefaultFolder),
                    Expanded = curProjCopied.PPSSettings.Display,
                    LeftImageIndices = new[] { 13 }
                };
                var scriptFileNameNode = AddCheckedNode(changeableInPPSFolder, project.PPSSettings.Changeable, "ScriptFileName");
                scriptFileNameNode.CheckStateChanged += (sender, args) => curProjCopied.PPSSettings.Changeable.ScriptFileName = scriptFileNameNode.Checked;
                var inputFileNameNode = AddCheckedNode(changeableInPPSFolder, project.PPSSettings.Changeable, "InputFileName");
                inputFileNameNode.CheckStateChanged += (sender, args) => curProjCopied.PPSSettings.Changeable.InputFileName = inputFileNameNode.Checked;
                var outputFileNameNode = AddCheckedNode(changeableInPPSFolder, project.PPSSettings.Changeable, "OutputFileName");
                outputFileNameNode.CheckStateChanged += (sender, args) => curProjCopied.PPSSettings.Changeable.OutputFileName = outputFileNameNode.Checked;
                var displayOutputNode = AddCheckedNode(changeableInPPSFolder, project.PPSSettings.Changeable, "DisplayOutput");
                displayOutputNode.CheckStateChanged += (sender, args) => curProjCopied.PPSSettings.Changeable.DisplayOutput = displayOutputNode.Checked;
                var appendOutputNode = AddCheckedNode(changeableInPPSFolder, project.PPSSettings.Changeable, "AppendOutput");
                appendOutputNode.CheckStateChanged += (sender, args) => curProjCopied.PPSSettings.Changeable.AppendOutput = appendOutputNode.Checked;
                var supportFileNameNode = AddCheckedNode(changeableInPPSFolder, project.PPSSettings.Changeable, "SupportFileName");
                supportFileNameNode.CheckStateChanged += (sender, args) => curProjCopied.PPSSettings.Changeable.SupportFileName = supportFileNameNode.Checked;
                var logFileNameNode = AddCheckedNode(changeableInPPSFolder, project.PPSSettings.Changeable, "LogFileName");
                logFileNameNode.CheckStateChanged += (sender, args) => curProjCopied.PPSSettings.Changeable.LogFileName = logFileNameNode.Checked;

                switchedTree.Nodes.Add(changeableInPPSFolder);
                defaultNode.Nodes.Add(switchedTree);

                subNodes.Add(defaultNode);

                #endregion

                // A project without a name is shown with the default name. HelpText joins the name
                // with ProjectDir, while the tag's file name joins it with BaseDirectory.
                var treeNode = new TreeNodeAdv(string.IsNullOrEmpty(project.ProjectName) ? SolutionExplorerRes.Default_Project_Name : project.ToString()) {
                    HelpText = FileSystemHelper.PathCombine(project.ProjectDir, project.ProjectName),
                    TagObject = new SolutionExplorerTagObject(NodeType.Project, FileSystemHelper.PathCombine(project.BaseDirectory, project.ProjectName))
                };
                treeNode.Nodes.AddRange(subNodes.ToArray());
                treeNode.LeftImageIndices = new[] { 7 };
                // Projects are added in list order, which keeps a project node's index equal to
                // its index in the solution's project list.
                m_solutionNode.Nodes.Add(treeNode);
            }
            nodes.Add(m_solutionNode);

            return nodes.ToArray();
        }

        /// <summary>
        /// Creates a checkbox node for a property found by name through reflection: the text is its
        /// display name and the check state comes from parsing the value's string as a bool. With a
        /// null instance or an unknown property name the node has empty text and is unchecked, and
        /// a value that doesn't parse as a bool also leaves it unchecked.
        /// </summary>
        private static TreeNodeAdv AddCheckedNode(TreeNodeAdv parentNode, object parentInstance, string propertyName) {
            var displayName = string.Empty;
            var @checked = false;
            if(parentInstance != null) {
                var displayProp = parentInstance.GetType().GetProperty(propertyName);
                if(displayProp != null) {
                    displayName = displayProp.GetDisplayName();
                    bool.TryParse(displayProp.GetValue(parentInstance, null).ToString(), out @checked);
                }
            }
            var node = new TreeNodeAdv(displayName) {
                ShowCheckBox = true,
                Checked = @checked,
                TagObject = new SolutionExplorerTagObject(NodeType.Check)
            };
            parentNode.Nodes.Add(node);

            return node;
        }

        /// <summary>
        /// Climbs parent by parent until it reaches a project node, a node without a tag, or a node
        /// without a parent, and returns that node. Example: a file node goes to its folder, then
        /// to the project, which is returned; a project node is returned as it is.
        /// </summary>
        private TreeNodeAdv GetProjectNode(TreeNodeAdv node) {
            if(node != null && node.Parent != null
                && node.GetTagObject() != null && !node.GetTagObject().NodeType.Equals(NodeType.Project))
                return GetProjectNode(node.Parent);

            return node;
        }

        /// <summary>
        /// Handles double-click, Enter and the Edit menu item for file and checkbox nodes in a
        /// project. Entries under a paths folder are started as processes by their text, and
        /// checkbox nodes are toggled. A missing local file first asks for a replacement through
        /// SelectFile and stops if none is picked. Links and files that still don't exist are not
        /// opened, script files are opened as parse engine files and any other file with the
        /// default type.
        /// </summary>
        private void ProcessNodeSelection() {
            var selectedNode = tvSolutionExplorer.SelectedNode;
            if(selectedNode == null || selectedNode.GetTagObject() == null
                || (selectedNode.GetTagObject().NodeType != NodeType.File
                && selectedNode.GetTagObject().NodeType != NodeType.Check)
                || CurrentProject == null)
                return;

            if(selectedNode.Parent != null && selectedNode.Parent.GetTagObject().NodeType.Equals(NodeType.PathsFolder)) {
                // The node text itself is passed to Process.Start, so the entry must hold
                // something the system can start.
                System.Diagnostics.Process.Start(selectedNode.Text);
                return;
            }

            if(selectedNode.ShowCheckBox) {
                // Toggling Checked raises CheckStateChanged, whose handler from
                // buildProjectTreeNodes writes the new value into the project.
                selectedNode.Checked = !selectedNode.Checked;
                return;
            }

            var fileName = selectedNode.HelpText;
            if(selectedNode.Parent != null && !fileName.IsLink() && !File.Exists(fileName)) {
                string newFileName = SelectFile(selectedNode);
                if(!string.IsNullOrEmpty(newFileName)) {
                    // SelectFile has already written the picked file into the project's list; the
                    // reload shows it, and the picked path is what gets opened below.
                    fileName = newFileName;
                    Reload();
                }
                else {
                    return;
                }
            }

            // Checked again because the picked replacement may be a path that doesn't exist yet,
            // or the original path may be a link.
            if(!File.Exists(fileName) || fileName.IsLink()) {
                return;
            }

            if(selectedNode.Parent != null && selectedNode.Parent.GetTagObject().NodeType.Equals(NodeType.ScriptFolder)) {
                OpenFile(fileName, CodeType.ParseEngineFile);
                return;
            }

            OpenFile(fileName);
        }
        #endregion //SolutionExplorerTree [Nodes] Handling

        #region Open [and Select] File to MainForm

        /// <summary>
        /// Passes the code type so the main form can open the file in a suitable editor.
        /// </summary>
        private void OpenFile(string fileName, CodeType type) {
            mainForm.OpenFile(fileName, type);
        }

        private void OpenFile(string fileName) {
            mainForm.OpenFile(fileName);
        }

        /// <summary>
        /// Searching mode makes open-type dialogs start at the node's current path, used when a
        /// missing file has to be located.
        /// </summary>
        private string SelectFile(TreeNodeAdv node) {
            return ChooseFile(node, true);
        }

        /// <summary>
        /// Non-searching mode, used by the menu items; open-type dialogs then start without a
        /// suggested path.
        /// </summary>
        private string ChooseFile(TreeNodeAdv node) {
            return ChooseFile(node, false);
        }

        /// <summary>
        /// Lets the user pick a different file for a node and writes it into the matching list,
        /// where the entry is found by its stored relative name. When isSearching is true,
        /// open-type dialogs start at the node's current path.
        /// </summary>
        private string ChooseFile(TreeNodeAdv node, bool isSearching) {
            var projectFile = CurrentProject;
            var currentFileName = node.GetTagObject().FileName;
            string selectedFileName;
            switch(node.Parent.GetTagObject().NodeType) {
                case NodeType.LogFolder:
                    selectedFileName = saveFileDialog(FileTypes.LogFile, FileSystemHelper.PathCombine(projectFile.ProjectDir, node.Text));
                    if(!string.IsNullOrEmpty(selectedFileName)) {
                        // The list entry is found by the stored relative name; if the name is
                        // listed twice, the first occurrence is replaced. Save-type folders such
                        // as this one always suggest the node's current path, whatever isSearching
                        // says.
                        projectFile.LogFiles[projectFile.LogFiles.IndexOf(currentFileName)] = projectFile.GetCorrectFileName(selectedFileName);
                    }
                    break;
                case NodeType.ScriptFolder:
                    selectedFileName = openFileDialog(FileTypes.Script, isSearching ? FileSystemHelper.PathCombine(projectFile.ProjectDir, node.Text) : null);
                    if(!string.IsNullOrEmpty(selectedFileName)) {
                        projectFile.ScriptFiles[projectFile.ScriptFiles.IndexOf(currentFileName)] = projectFile.GetCorrectFileName(selectedFileName);
                    }
                    break;
                case NodeType.InputFolder:
                    selectedFileName = saveFileDialog(FileTypes.Data, FileSystemHelper.PathCombine(projectFile.ProjectDir, node.Text));
                    if(!string.IsNullOrEmpty(selectedFileName)) {
                        projectFile.InputFiles[projectFile.InputFiles.IndexOf(currentFileName)] = projectFile.GetCorrectFileName(selectedFileName);
                    }
                    break;
                case NodeType.OutputFolder:
                    selectedFileName = saveFileDialog(FileTypes.Data, FileSystemHelper.PathCombine(projectFile.ProjectDir, node.Text));
                    if(!string.IsNullOrEmpty(selectedFileName)) {
                        projectFile.OutputFiles[projectFile.OutputFiles.IndexOf(currentFileName)] = projectFile.GetCorrectFileName(selectedFileName);
                    }
                    break;
                case NodeType.HelpFolder:
                    selectedFileName = openFileDialog(FileTypes.HelpFile, isSearching ? FileSystemHelper.PathCombine(projectFile.ProjectDir, node.Text) : null);
                    if(!string.IsNullOrEmpty(selectedFileName)) {
                        projectFile.HelpFiles[projectFile.HelpFiles.IndexOf(currentFileName)] = projectFile.GetCorrectFileName(selectedFileName);
                    }
                    break;
                case NodeType.SupportFolder:
                    selectedFileName = saveFileDialog(FileTypes.SupportFile, FileSystemHelper.PathCombine(projectFile.ProjectDir, node.Text));
                    if(!string.IsNullOrEmpty(selectedFileName)) {
                        projectFile.SupportFiles[projectFile.SupportFiles.IndexOf(currentFileName)] = projectFile.GetCorrectFileName(selectedFileName);
                    }
                    break;
                default:
                    // Any other folder only shows a dialog; nothing is written back to the
                    // project, but the picked name is still returned.
                    selectedFileName = openFileDialog(FileTypes.Data, isSearching ? node.Text : null);
                    break;
            }

            return selectedFileName;
        }
        #endregion //Open [and Select] File to MainForm

        #region OpenFileDialog/SaveFileDialog
        /// <summary>
        /// Thin wrapper so ChooseFile picks a dialog kind per folder with one call shape.
        /// </summary>
        private string openFileDialog(string Filter, string searchForFile) {
            return FileSystemHelper.OpenFileDialog(Filter, searchForFile);
        }

        private string saveFileDialog(string filter, string defaultFileName) {
            return FileSystemHelper.SaveFileDialog(filter, defaultFileName);
        }
        #endregion //OpenFileDialog/SaveFileDialog

        #region SolutionExplorerView Events [tsmi, node clickings, bar buttons]
        /// <summary>
        /// Dispatches toolbar clicks by the item IDs set in the designer. Refresh rebuilds the
        /// tree, Show All Files expands every node, Properties raises ShowProperties for the
        /// current selection, and the view code and view designer items do nothing.
        /// </summary>
        private void onBarItem_Click(object sender, EventArgs e) {
            switch(((BarItem)sender).ID) {
                case "refreshBarItem":
                    Reload();
                    break;
                case "viewCodeBarItem":
                case "viewDesignerBarItem":
                    break;
                case "showAllFilesBarItem":
                    tvSolutionExplorer.ExpandAll();
                    break;
                case "propertiesBarItem":
                    if(ShowProperties != null)
                        ShowProperties(this, new CustomEventArgs<object, bool>(CurrentSelectedItem, true));
                    break;
            }
        }

        private void tvSolutionExplorer_MouseDoubleClick(object sender, MouseEventArgs e) {
            // Clicking empty space selects nothing, and ProcessNodeSelection then returns at once
            // because there is no selected node.
            tvSolutionExplorer.SelectedNode = tvSolutionExplorer.GetNodeAtPoint(new Point(e.X, e.Y));
            ProcessNodeSelection();
        }

        /// <summary>
        /// Enter opens the selection like a double-click, and Delete removes it through the same
        /// path as the Remove menu item.
        /// </summary>
        private void tvSolutionExplorer_KeyDown(object sender, KeyEventArgs e) {
            if(tvSolutionExplorer.SelectedNodes.Count == 0)
                return;

            switch(e.KeyCode) {
                case Keys.Return:
                    ProcessNodeSelection();
                    break;
                case Keys.Delete:
                    RemoveNode(tvSolutionExplorer.SelectedNode);
                    break;
            }
        }

        /// <summary>
        /// Enables the Properties item only for nodes with a tag that is not a folder and, when
        /// enabled, raises ShowProperties with the false flag. It then shows the project that holds
        /// the selection in bold and every other project in regular style.
        /// </summary>
        private void tvSolutionExplorer_AfterSelect(object sender, EventArgs e) {
            // if it doesn't have a valid TagObject at this point, it can't be a file
            propertiesBarItem.Enabled = tvSolutionExplorer.SelectedNode != null && tvSolutionExplorer.SelectedNode.GetTagObject() != null && !tvSolutionExplorer.SelectedNode.GetTagObject().IsFolder;
            if(propertiesBarItem.Enabled) {
                if(ShowProperties != null)
                    ShowProperties(this, new CustomEventArgs<object, bool>(CurrentSelectedItem, false));
            }

            // set the selected project to bold, to help with identifying which project is selected in the
            // case of a multi-project solution.
            foreach(TreeNodeAdv node in SolutionNode.Nodes) {
                // A new Font is created for every project node on each selection change, and the
                // project is looked up again from the selection for each of them.
                node.Font = node == GetProjectNode(tvSolutionExplorer.SelectedNode) ? new System.Drawing.Font(node.Font, System.Drawing.FontStyle.Bold) : new System.Drawing.Font(node.Font, System.Drawing.FontStyle.Regular);
            }
        }

        #endregion //SolutionExplorerView Events [tsmi, node clickings, bar buttons]
    }
}
