using System.ComponentModel;
using Mireto.DP.PSCore;

namespace Mireto.DP.Controls.EventArguments
{
    /// <summary>
    /// Event data of a rename in the solution explorer, raised after the model took the new
    /// name; a handler renames the file on disk and sets Cancel to undo the rename.
    /// </summary>
    public class ItemRenamingEventArgs : CancelEventArgs
    {
        public ItemRenamingEventArgs(string oldName, string newName, CodeType codeType)
        {
            OldName = oldName;
            NewName = newName;
            CodeType = codeType;
        }

        /// <summary>Full path of the item before the rename.</summary>
        public string OldName { get; private set; }

        /// <summary>Full path of the item after the rename.</summary>
        public string NewName { get; private set; }

        /// <summary>CodeType.Project for a project, CodeType.ProjectFile for a file of a project.</summary>
        public CodeType CodeType { get; private set; }
    }
}
