using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using Mireto.DP.PSCore.CommandLine;
using Mireto.DP.PSCore.Common.EventArguments;
using Mireto.DP.PSCore.Data;
using Mireto.DP.PSCore.Helpers;
using Mireto.DP.PSCore.Localization;

namespace Mireto.DP.PSCore
{
    /// <summary>
    /// A solution: the ordered projects to run, and the bookmarks, breakpoints and watches kept
    /// with them. One solution at a time is open (<see cref="Instance"/>).
    /// The solution file (extension <see cref="FileTypes.SolutionExt"/>) is XML:
    /// &lt;solution&gt;&lt;projects&gt;&lt;project&gt;path of a project file, relative to the
    /// solution's folder when it lies below it&lt;/project&gt;...&lt;/projects&gt;
    /// &lt;bookmarks&gt;, &lt;breakpoints&gt; and &lt;watches&gt; each holding its data set as
    /// DataSet.GetXml writes it&lt;/solution&gt;. Each project lives in its own project file.
    /// </summary>
    public class SolutionFile
    {
        #region === SolutionFile::Constants =========================

        private const string ROOT_ELEMENT_NAME = "solution";
        private const string PROJECTS_ELEMENT_NAME = "projects";
        private const string PROJECT_ELEMENT_NAME = "project";
        private const string BOOKMARKS_ELEMENT_NAME = "bookmarks";
        private const string BREAKPOINTS_ELEMENT_NAME = "breakpoints";
        private const string WATCHES_ELEMENT_NAME = "watches";

        #endregion === SolutionFile::Constants =========================

        /// <summary>The solution file's XML as last loaded or saved; null when never saved.</summary>
        private string m_savedXml;

        #region === SolutionFile::Events ============================

        /// <summary>Raised when a solution has become the open one.</summary>
        public static event EventHandler<CustomEventArgs<SolutionFile>> InstanceCreated;

        /// <summary>Raised when the open solution has been closed.</summary>
        public static event EventHandler InstanceClosed;

        /// <summary>Raised when the solution tree must be built again.</summary>
        public static event EventHandler UpdateSolutionExplorer;

        /// <summary>Raised with the open solution's bookmarks (null once it is closed).</summary>
        public static event EventHandler<CustomEventArgs<BookmarksData>> UpdateBookmarksWindow;

        /// <summary>Raised with the open solution's watches (null once it is closed).</summary>
        public static event EventHandler<CustomEventArgs<WatchData>> UpdateWatchWindow;

        /// <summary>Raised when a solution file was opened or created, for the recent list.</summary>
        public static event EventHandler<CustomEventArgs<SolutionFile>> AddToRecentList;

        #endregion === SolutionFile::Events ============================

        #region === SolutionFile::Constructors ======================

        /// <summary>A new, empty solution that will be saved as <paramref name="fileName"/>.</summary>
        public SolutionFile(string fileName)
        {
            FileName = Path.GetFullPath(fileName);
            Projects = new BindingList<ProjectFile>();
            BookmarksDS = new BookmarksData();
            BreakpointsDS = new BreakpointsData();
            WatchDS = new WatchData();
        }

        #endregion === SolutionFile::Constructors ======================

        #region === SolutionFile::Properties ========================

        /// <summary>The open solution; null when none is open.</summary>
        public static SolutionFile Instance { get; private set; }

        /// <summary>Full path of the solution file.</summary>
        public string FileName { get; private set; }

        /// <summary>Full path of the folder that holds the solution file.</summary>
        public string SolutionDir
        {
            get { return Path.GetDirectoryName(FileName); }
        }

        /// <summary>The projects in the order they run.</summary>
        public BindingList<ProjectFile> Projects { get; private set; }

        public BookmarksData BookmarksDS { get; private set; }

        public BreakpointsData BreakpointsDS { get; private set; }

        public WatchData WatchDS { get; private set; }

        /// <summary>True when the solution file or one of its projects differs from its file.</summary>
        public bool IsModified
        {
            get { return ToXml().ToString() != m_savedXml || Projects.Any(project => project.IsModified); }
        }

        #endregion === SolutionFile::Properties ========================

        #region === SolutionFile::Methods ===========================

        /// <summary>
        /// Closes the open solution and opens a new, empty one saved as
        /// <paramref name="fileName"/>. False when the user kept the open solution.
        /// </summary>
        public static bool New(string fileName)
        {
            if (!Close())
            {
                return false;
            }
            var solution = new SolutionFile(fileName);
            solution.Save();
            SetInstance(solution);
            return true;
        }

        /// <summary>
        /// Closes the open solution and opens the one in <paramref name="fileName"/>. False when
        /// the user kept the open solution; throws when the file cannot be read.
        /// </summary>
        public static bool Open(string fileName)
        {
            var solution = Load(fileName);
            if (!Close())
            {
                return false;
            }
            SetInstance(solution);
            return true;
        }

        /// <summary>
        /// Reads a solution file and its projects, without opening it. Throws when a file is
        /// missing or cannot be read.
        /// </summary>
        public static SolutionFile Load(string fileName)
        {
            var solution = new SolutionFile(fileName);
            XElement root = XDocument.Load(solution.FileName).Element(ROOT_ELEMENT_NAME);
            if (root == null)
            {
                throw new InvalidDataException(string.Format("{0} is not a solution file.", solution.FileName));
            }

            XElement projects = root.Element(PROJECTS_ELEMENT_NAME);
            if (projects != null)
            {
                foreach (XElement project in projects.Elements(PROJECT_ELEMENT_NAME))
                {
                    string projectFileName = FileSystemHelper.PathCombine(solution.SolutionDir, project.Value.Trim());
                    solution.Projects.Add(ProjectFile.Load(projectFileName, solution));
                }
            }
            ReadData<BookmarksData>(root.Element(BOOKMARKS_ELEMENT_NAME), solution.BookmarksDS.Bookmarks);
            ReadData<BreakpointsData>(root.Element(BREAKPOINTS_ELEMENT_NAME), solution.BreakpointsDS.Breakpoints);
            ReadData<WatchData>(root.Element(WATCHES_ELEMENT_NAME), solution.WatchDS.Watch);

            solution.m_savedXml = solution.ToXml().ToString();
            return solution;
        }

        /// <summary>
        /// Closes the open solution, first asking to save each changed project and the changed
        /// solution. False when the user cancelled; the solution then stays open.
        /// </summary>
        public static bool Close()
        {
            SolutionFile solution = Instance;
            if (solution == null)
            {
                return true;
            }

            foreach (ProjectFile project in solution.Projects.Where(project => project.IsModified).ToList())
            {
                switch (Ask(string.Format(PSCoreResources.SaveChangedProjectPrompt, project), PSCoreResources.SaveChangedProjectTitle))
                {
                    case DialogResult.Yes:
                        project.Save();
                        break;
                    case DialogResult.Cancel:
                        return false;
                }
            }
            if (solution.ToXml().ToString() != solution.m_savedXml)
            {
                switch (Ask(string.Format(PSCoreResources.SaveChangedSolutionPrompt, solution), PSCoreResources.SaveChngedSolutionTitle))
                {
                    case DialogResult.Yes:
                        solution.SaveSolutionFile();
                        break;
                    case DialogResult.Cancel:
                        return false;
                }
            }

            Instance = null;
            if (InstanceClosed != null)
            {
                InstanceClosed(null, EventArgs.Empty);
            }
            if (UpdateBookmarksWindow != null)
            {
                UpdateBookmarksWindow(null, new CustomEventArgs<BookmarksData>(null));
            }
            if (UpdateWatchWindow != null)
            {
                UpdateWatchWindow(null, new CustomEventArgs<WatchData>(null));
            }
            OnUpdateSolutionExplorer();
            return true;
        }

        /// <summary>Saves every project that has a file name, then the solution file.</summary>
        public void Save()
        {
            foreach (ProjectFile project in Projects.Where(project => !string.IsNullOrEmpty(project.ProjectName)))
            {
                project.Save();
            }
            SaveSolutionFile();
        }

        /// <summary>
        /// Creates a new project file (see <see cref="ProjectFile.CreateNew"/>) and adds the
        /// project to the solution.
        /// </summary>
        public ProjectFile AddNewProject(string projectFileName)
        {
            if (File.Exists(projectFileName) && !ConfirmOverwrite())
            {
                return null;
            }
            return AddProject(ProjectFile.CreateNew(this, projectFileName));
        }

        /// <summary>
        /// Adds the project in an existing project file. A project that is already in the
        /// solution is returned without adding it again.
        /// </summary>
        public ProjectFile AddExistingProject(string projectFileName)
        {
            string fullName = Path.GetFullPath(projectFileName);
            ProjectFile existing = Projects.FirstOrDefault(project => project.FileName == fullName);
            return existing ?? AddProject(ProjectFile.Load(fullName, this));
        }

        /// <summary>
        /// Copies the project in <paramref name="sourceFileName"/> to a new project file and adds
        /// the copy. File entries that were relative to the source's folder are made to point at
        /// the same files from the copy's folder.
        /// </summary>
        public ProjectFile AddCopyOfProject(string sourceFileName, string projectFileName)
        {
            if (File.Exists(projectFileName) && !ConfirmOverwrite())
            {
                return null;
            }
            ProjectFile source = ProjectFile.Load(sourceFileName, this);
            ProjectFile copy = source.Clone();
            copy.SetFileName(projectFileName);
            foreach (var files in new[] { copy.ScriptFiles, copy.InputFiles, copy.OutputFiles, copy.SupportFiles, copy.LogFiles, copy.HelpFiles })
            {
                for (int i = 0; i < files.Count; i++)
                {
                    files[i] = copy.GetCorrectFileName(FileSystemHelper.PathCombine(source.ProjectDir, files[i]));
                }
            }
            copy.Save();
            return AddProject(copy);
        }

        /// <summary>
        /// A copy of the solution whose project list can be changed on its own. With
        /// <paramref name="sameProjects"/> the copy's list holds this solution's project objects
        /// (to reorder them), otherwise copies of them. The data sets are shared.
        /// </summary>
        public SolutionFile Clone(bool sameProjects)
        {
            var clone = (SolutionFile) MemberwiseClone();
            clone.Projects = new BindingList<ProjectFile>();
            foreach (ProjectFile project in Projects)
            {
                if (sameProjects)
                {
                    clone.Projects.Add(project);
                }
                else
                {
                    ProjectFile copy = project.Clone();
                    copy.Solution = clone;
                    clone.Projects.Add(copy);
                }
            }
            return clone;
        }

        /// <summary>The solution's name, without folder and extension.</summary>
        public override string ToString()
        {
            return Path.GetFileNameWithoutExtension(FileName);
        }

        /// <summary>
        /// The folder where file dialogs for the solution's files start: the open solution's
        /// folder, or the default documents folder when no solution is open. No trailing
        /// separator.
        /// </summary>
        public static string GetSearchPath()
        {
            string path = Instance != null ? Instance.SolutionDir : FileSystemHelper.StartDialogPath;
            return path.TrimEnd('\\', '/');
        }

        /// <summary>
        /// Opens the solution a command line names: the solution file given with -s, or a
        /// solution made in memory from the project file given with -project (named like the
        /// project, in its folder). With a command file, the projects it names are reconfigured.
        /// Returns null when neither file is given or the file cannot be read; throws when the
        /// command file cannot be read.
        /// </summary>
        public static SolutionFile CreateSolution(CommandLineParams parameters)
        {
            SolutionFile solution = null;
            try
            {
                if (!string.IsNullOrEmpty(parameters.SolutionFile))
                {
                    solution = Load(parameters.SolutionFile);
                }
                else if (!string.IsNullOrEmpty(parameters.ProjectFile))
                {
                    solution = new SolutionFile(Path.ChangeExtension(parameters.ProjectFile, FileTypes.SolutionExt));
                    solution.Projects.Add(ProjectFile.Load(parameters.ProjectFile, solution));
                    solution.m_savedXml = solution.ToXml().ToString();
                }
            }
            catch (Exception ex) when (IsFileError(ex))
            {
                // The caller reports a missing or unreadable solution itself.
                return null;
            }
            if (solution == null)
            {
                return null;
            }

            if (!string.IsNullOrEmpty(parameters.CmdFile))
            {
                CmdSolutionParameters cmdParameters;
                try
                {
                    cmdParameters = CmdSolutionParameters.Load(parameters.CmdFile);
                }
                catch (Exception ex) when (IsFileError(ex))
                {
                    throw new ApplicationException(PSCoreResources.CmdFileNotExistsOrCorrupted.Replace("<cmd>", parameters.CmdFile), ex);
                }
                foreach (CmdProjectProperties properties in cmdParameters.ProjectsProperties)
                {
                    foreach (ProjectFile project in solution.Projects.Where(project =>
                        string.Equals(project.ToString(), properties.Name, StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(project.ProjectName, properties.Name, StringComparison.OrdinalIgnoreCase)))
                    {
                        properties.Reconfigure(project);
                    }
                }
            }

            if (!Close())
            {
                return null;
            }
            SetInstance(solution);
            return solution;
        }

        /// <summary>The errors of reading a file that is missing, unreachable or not of its kind.</summary>
        private static bool IsFileError(Exception ex)
        {
            return ex is IOException || ex is UnauthorizedAccessException || ex is XmlException ||
                ex is InvalidOperationException || ex is ArgumentException || ex is NotSupportedException;
        }

        private ProjectFile AddProject(ProjectFile project)
        {
            project.Solution = this;
            Projects.Add(project);
            OnUpdateSolutionExplorer();
            return project;
        }

        private void SaveSolutionFile()
        {
            XDocument document = new XDocument(ToXml());
            document.Save(FileName);
            m_savedXml = document.Root.ToString();
        }

        private XElement ToXml()
        {
            return new XElement(ROOT_ELEMENT_NAME,
                new XElement(PROJECTS_ELEMENT_NAME,
                    Projects.Where(project => !string.IsNullOrEmpty(project.ProjectName)).Select(project =>
                        new XElement(PROJECT_ELEMENT_NAME, Path.Combine(project.BaseDirectory, project.ProjectName)))),
                new XElement(BOOKMARKS_ELEMENT_NAME, XElement.Parse(BookmarksDS.GetXml())),
                new XElement(BREAKPOINTS_ELEMENT_NAME, XElement.Parse(BreakpointsDS.GetXml())),
                new XElement(WATCHES_ELEMENT_NAME, XElement.Parse(WatchDS.GetXml())));
        }

        /// <summary>
        /// Reads a data set written by GetXml and adds its rows as new rows, so that deleting
        /// one later removes it at once.
        /// </summary>
        private static void ReadData<T>(XElement element, DataTable table)
            where T : DataSet, new()
        {
            if (element == null || !element.HasElements)
            {
                return;
            }
            using (var loaded = new T())
            {
                using (var reader = element.Elements().First().CreateReader())
                {
                    loaded.ReadXml(reader, XmlReadMode.IgnoreSchema);
                }
                foreach (DataRow row in loaded.Tables[table.TableName].Rows)
                {
                    table.LoadDataRow(row.ItemArray, false);
                }
            }
        }

        private static void SetInstance(SolutionFile solution)
        {
            Instance = solution;
            if (InstanceCreated != null)
            {
                InstanceCreated(null, new CustomEventArgs<SolutionFile>(solution));
            }
            if (AddToRecentList != null && File.Exists(solution.FileName))
            {
                AddToRecentList(null, new CustomEventArgs<SolutionFile>(solution));
            }
            if (UpdateBookmarksWindow != null)
            {
                UpdateBookmarksWindow(null, new CustomEventArgs<BookmarksData>(solution.BookmarksDS));
            }
            if (UpdateWatchWindow != null)
            {
                UpdateWatchWindow(null, new CustomEventArgs<WatchData>(solution.WatchDS));
            }
            OnUpdateSolutionExplorer();
        }

        private static void OnUpdateSolutionExplorer()
        {
            if (UpdateSolutionExplorer != null)
            {
                UpdateSolutionExplorer(null, EventArgs.Empty);
            }
        }

        private static DialogResult Ask(string text, string caption)
        {
            return MessageBox.Show(CoreMainForm.Instance, text, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }

        private static bool ConfirmOverwrite()
        {
            return MessageBox.Show(CoreMainForm.Instance, PSCoreResources.Confirm_Save_As, PSCoreResources.Confirm_Save_As_Caption,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        #endregion === SolutionFile::Methods ===========================
    }
}
