using System;
using System.Collections;

namespace Mireto.DP.Controls.EventArguments
{
    /// <summary>
    /// Event data of a request to reorder a project's file list. FileList is the project's own
    /// list, so a handler may reorder it in place.
    /// </summary>
    public class FileOrderChangeEventArgs : EventArgs
    {
        public FileOrderChangeEventArgs(IList fileList, string caption, string baseDirectory)
        {
            FileList = fileList;
            Caption = caption;
            BaseDirectory = baseDirectory;
        }

        public IList FileList { get; set; }

        /// <summary>Caption of the dialog that reorders the list.</summary>
        public string Caption { get; private set; }

        /// <summary>Folder the list's relative names are relative to.</summary>
        public string BaseDirectory { get; private set; }
    }
}
