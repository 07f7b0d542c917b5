using Mireto.DP.Core.Infrastructure;
using Mireto.DP.PSCore;

namespace Mireto.DP.Controls.Models
{
    /// <summary>
    /// What the project view shows before a run: the project being edited, the project it was
    /// copied from, the position of the process file, the script's options, a note and the
    /// script's about information.
    /// </summary>
    public class ProjectViewModel
    {
        /// <summary>The copy of the project that the view edits.</summary>
        public ProjectFile TempProject { get; set; }

        /// <summary>The solution's project; a changed script file is written to it as well.</summary>
        public ProjectFile OriginalProject { get; set; }

        /// <summary>Index of the input and output files to show.</summary>
        public int ProcessFilePosition { get; set; }

        /// <summary>Options X, Y and Z of the script; null when it has none.</summary>
        public Options Options { get; set; }

        /// <summary>Text shown above the files; none when null or empty.</summary>
        public string Note { get; set; }

        /// <summary>Author, support and copyright of the script; null disables About.</summary>
        public AboutScriptInfo AboutScriptInfo { get; set; }
    }
}
