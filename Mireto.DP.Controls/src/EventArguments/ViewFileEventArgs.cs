using System;
using Mireto.DP.PSCore;

namespace Mireto.DP.Controls.EventArguments
{
    /// <summary>
    /// Event data of a request to show a file in a viewer of the given code type.
    /// </summary>
    public class ViewFileEventArgs : EventArgs
    {
        public ViewFileEventArgs(string fileName, CodeType codeType)
        {
            FileName = fileName;
            CodeType = codeType;
        }

        /// <summary>Full path of the file to show.</summary>
        public string FileName { get; private set; }

        public CodeType CodeType { get; private set; }
    }
}
