using System;
using Mireto.DP.Core.Infrastructure;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Interfaces;

namespace Mireto.DP.Core.Common.EventArguments
{
    /// <summary>
    /// Event data for the Setup wizard, giving the chosen project, its process file position, an
    /// optional note and script info.
    /// </summary>
    public class CustomizeOptionsEventArgs : EventArgs
    {
        private Options _options;
        private IProjectFile _project;
        private string _note;

        /// <summary>
        /// Gets the set process file position
        /// </summary>
        public int ProcessFilePosition
        {
            get { return _processFilePosition; }
        }

        /// <summary>
        /// Gets  the selected project setup options
        /// </summary>
        public Options Options
        {
            // No constructor sets Options, so it stays null until code in this assembly assigns it
            // through the internal setter.
            get { return _options; }
            internal set { _options = value; }
        }

        /// <summary>
        /// Gets the selected project file
        /// </summary>
        public IProjectFile Project
        {
            get { return _project; }
            private set { _project = value; }
        }

        /// <summary>
        /// Gets getter or setter to show an important note for the project on 
        /// the second page of the Setup wizard.
        /// </summary>
        public string Note
        {
            get { return _note; }
            private set { _note = value; }
        }

        private readonly int _processFilePosition;

        private AboutScriptInfo _aboutScriptInfo;

        public AboutScriptInfo AboutScriptInfo
        {
            get { return _aboutScriptInfo; }
            private set { _aboutScriptInfo = value; }
        }

        /// <summary>
        /// Leaves Note null, so there is no note to show.
        /// </summary>
        public CustomizeOptionsEventArgs(IProjectFile currentProject, int processFilePosition, AboutScriptInfo aboutScriptInfo)
            : this(currentProject, processFilePosition, null, aboutScriptInfo)
        {
        }

        public CustomizeOptionsEventArgs(IProjectFile currentProject, int processFilePosition, string note, AboutScriptInfo aboutScriptInfo)
        {
            Project = currentProject;
            // Set only here, through a readonly field, so the position cannot change after
            // construction.
            _processFilePosition = processFilePosition;
            Note = note;
            AboutScriptInfo = aboutScriptInfo;
        }
    }

} 
