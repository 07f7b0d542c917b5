using System.Collections.Generic;

namespace Mireto.DP.PSCore.Interfaces
{
    /// <summary>
    /// One project of a solution: its files, output settings and options X, Y and Z.
    /// File names are kept as stored: relative to <see cref="ProjectDir"/> when the file lies
    /// below it, otherwise absolute, and links as they are.
    /// </summary>
    public interface IProjectFile
    {
        List<string> ScriptFiles { get; }
        List<string> InputFiles { get; }
        List<string> OutputFiles { get; }
        List<string> SupportFiles { get; }
        List<string> LogFiles { get; set; }
        List<string> HelpFiles { get; }

        /// <summary>Full path of the folder that holds the project file.</summary>
        string ProjectDir { get; }

        /// <summary>File name of the project file, with its extension.</summary>
        string ProjectName { get; set; }

        bool OutputAppend { get; set; }
        bool OutputAutoView { get; set; }

        ProjectOption OptionX { get; }
        ProjectOption OptionY { get; }
        ProjectOption OptionZ { get; }

        PPSSettings PPSSettings { get; set; }

        void ClearBackupedScriptFileName();
    }
}
