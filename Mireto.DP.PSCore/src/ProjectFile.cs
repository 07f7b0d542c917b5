using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Mireto.DP.PSCore.Attributes;
using Mireto.DP.PSCore.Common.EventArguments;
using Mireto.DP.PSCore.Extenders;
using Mireto.DP.PSCore.Interfaces;
using Mireto.DP.PSCore.Localization;

namespace Mireto.DP.PSCore
{
    /// <summary>
    /// One runnable project: script, input, output, support, log and help files, output
    /// settings and the values of options X, Y and Z. It is kept in its own XML file (extension
    /// <see cref="FileTypes.ProjectExt"/>) written by <see cref="XmlSerializer"/>; the file's
    /// folder and name are not stored in it.
    /// </summary>
    [XmlRoot("project")]
    public class ProjectFile : IProjectFile
    {
        #region === ProjectFile::Fields ============================

        private string m_backupedScriptFileName;
        private bool m_isScriptFileNameBackuped;
        /// <summary>The XML as last loaded or saved; null when the project was never saved.</summary>
        private string m_savedXml;

        #endregion === ProjectFile::Fields ============================

        /// <summary>
        /// Raised when a new project is created, to ask for the text of its first script:
        /// a handler sets FirstArg; null means the project gets no script.
        /// </summary>
        public static event EventHandler<CustomEventArgs<string>> ScriptFileCreation;

        #region === ProjectFile::Constructors ======================

        public ProjectFile()
            : this(null)
        {
        }

        /// <summary>
        /// An empty project of the solution, placed in the solution's folder until it is saved
        /// under a file name.
        /// </summary>
        public ProjectFile(SolutionFile solution)
        {
            Solution = solution;
            ProjectDir = solution != null ? solution.SolutionDir : string.Empty;
            ProjectName = string.Empty;
            ScriptFiles = new List<string>();
            InputFiles = new List<string>();
            OutputFiles = new List<string>();
            SupportFiles = new List<string>();
            LogFiles = new List<string>();
            HelpFiles = new List<string>();
            OptionX = new ProjectOption();
            OptionY = new ProjectOption();
            OptionZ = new ProjectOption();
            PPSSettings = new PPSSettings();
        }

        #endregion === ProjectFile::Constructors ======================

        #region === ProjectFile::Properties ========================

        [XmlIgnore]
        public SolutionFile Solution { get; internal set; }

        /// <summary>Full path of the folder that holds the project file.</summary>
        [XmlIgnore]
        public string ProjectDir { get; private set; }

        /// <summary>File name of the project file, with its extension.</summary>
        [XmlIgnore]
        public string ProjectName { get; set; }

        /// <summary>
        /// The project file's folder as the solution stores it: relative to the solution's
        /// folder when it lies below it (empty for the same folder), otherwise absolute.
        /// </summary>
        [XmlIgnore]
        public string BaseDirectory
        {
            get { return Solution == null ? ProjectDir : GetStoredPath(Solution.SolutionDir, ProjectDir); }
        }

        /// <summary>Full path of the project file.</summary>
        [XmlIgnore]
        public string FileName
        {
            get { return Path.Combine(ProjectDir, ProjectName); }
        }

        [XmlArray("scriptFiles"), XmlArrayItem("file")]
        public List<string> ScriptFiles { get; private set; }

        [XmlArray("inputFiles"), XmlArrayItem("file")]
        public List<string> InputFiles { get; private set; }

        [XmlArray("outputFiles"), XmlArrayItem("file")]
        public List<string> OutputFiles { get; private set; }

        [XmlArray("supportFiles"), XmlArrayItem("file")]
        public List<string> SupportFiles { get; private set; }

        [XmlArray("logFiles"), XmlArrayItem("file")]
        public List<string> LogFiles { get; set; }

        [XmlArray("helpFiles"), XmlArrayItem("file")]
        public List<string> HelpFiles { get; private set; }

        /// <summary>Whether output is appended to existing output files.</summary>
        [XmlElement("outputAppend")]
        [DisplayNameLocalized(typeof(DisplayNameRes), "Append_Output")]
        public bool OutputAppend { get; set; }

        /// <summary>Whether each output file is opened for viewing once written.</summary>
        [XmlElement("outputAutoView")]
        [DisplayNameLocalized(typeof(DisplayNameRes), "Display_Output")]
        public bool OutputAutoView { get; set; }

        [XmlElement("optionX")]
        public ProjectOption OptionX { get; set; }

        [XmlElement("optionY")]
        public ProjectOption OptionY { get; set; }

        [XmlElement("optionZ")]
        public ProjectOption OptionZ { get; set; }

        [XmlElement("pps")]
        [DisplayName("Processing Parameters Screen")]
        public PPSSettings PPSSettings { get; set; }

        /// <summary>
        /// True when the project differs from its file, or was never saved. A project without a
        /// file name cannot be saved and never counts as modified.
        /// </summary>
        [XmlIgnore]
        public bool IsModified
        {
            get { return !string.IsNullOrEmpty(ProjectName) && ToXml() != m_savedXml; }
        }

        #endregion === ProjectFile::Properties ========================

        #region === ProjectFile::Methods ===========================

        /// <summary>
        /// Turns a chosen path into the form the project stores: relative to
        /// <see cref="ProjectDir"/> when the file lies below it, otherwise unchanged (absolute
        /// paths and links).
        /// </summary>
        public string GetCorrectFileName(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || fileName.IsLink() || string.IsNullOrEmpty(ProjectDir))
            {
                return fileName;
            }
            return GetStoredPath(ProjectDir, fileName);
        }

        /// <summary>
        /// Adds the output file that pairs with an input file: the input's name with "_out"
        /// before its extension, in the input's folder when the input lies in the project's
        /// folder, otherwise (absolute paths, links) in the project's folder.
        /// </summary>
        public void AddOutputFileByInput(string inputFileName)
        {
            string folder = string.Empty;
            string name = inputFileName ?? string.Empty;
            if (name.IsLink())
            {
                name = Path.GetFileName(new Uri(name.Trim()).AbsolutePath);
            }
            else
            {
                if (!Path.IsPathRooted(name))
                {
                    folder = Path.GetDirectoryName(name) ?? string.Empty;
                }
                name = Path.GetFileName(name);
            }
            string extension = Path.GetExtension(name);
            if (string.IsNullOrEmpty(extension))
            {
                extension = FileTypes.DataExt;
            }
            string baseName = Path.GetFileNameWithoutExtension(name);
            if (string.IsNullOrEmpty(baseName))
            {
                baseName = "output";
            }
            OutputFiles.Add(Path.Combine(folder, baseName + "_out" + extension));
        }

        /// <summary>All file entries of the project, in stored form, list after list.</summary>
        public List<string> GetAllFilesList()
        {
            return ScriptFiles.Concat(InputFiles).Concat(OutputFiles).Concat(SupportFiles)
                .Concat(LogFiles).Concat(HelpFiles).ToList();
        }

        /// <summary>
        /// Remembers the first script file name, so a later change of it can be undone by
        /// <see cref="RestoreScriptFileName"/>. Only the first call after a clear counts.
        /// </summary>
        public void BackupScriptFileName()
        {
            if (m_isScriptFileNameBackuped)
            {
                return;
            }
            m_backupedScriptFileName = ScriptFiles.FirstOrDefault();
            m_isScriptFileNameBackuped = true;
        }

        /// <summary>Puts back the script file name remembered by <see cref="BackupScriptFileName"/>.</summary>
        public void RestoreScriptFileName()
        {
            if (!m_isScriptFileNameBackuped)
            {
                return;
            }
            if (m_backupedScriptFileName == null)
            {
                if (ScriptFiles.Count > 0)
                {
                    ScriptFiles.RemoveAt(0);
                }
            }
            else if (ScriptFiles.Count > 0)
            {
                ScriptFiles[0] = m_backupedScriptFileName;
            }
            else
            {
                ScriptFiles.Add(m_backupedScriptFileName);
            }
            ClearBackupedScriptFileName();
        }

        /// <summary>Forgets the remembered script file name; the change is kept.</summary>
        public void ClearBackupedScriptFileName()
        {
            m_backupedScriptFileName = null;
            m_isScriptFileNameBackuped = false;
        }

        /// <summary>A copy with its own lists and settings, in the same solution and file.</summary>
        public ProjectFile Clone()
        {
            var clone = (ProjectFile) MemberwiseClone();
            clone.ScriptFiles = new List<string>(ScriptFiles);
            clone.InputFiles = new List<string>(InputFiles);
            clone.OutputFiles = new List<string>(OutputFiles);
            clone.SupportFiles = new List<string>(SupportFiles);
            clone.LogFiles = new List<string>(LogFiles);
            clone.HelpFiles = new List<string>(HelpFiles);
            clone.OptionX = new ProjectOption { Value = OptionX.Value };
            clone.OptionY = new ProjectOption { Value = OptionY.Value };
            clone.OptionZ = new ProjectOption { Value = OptionZ.Value };
            clone.PPSSettings = (PPSSettings) PPSSettings.Clone();
            return clone;
        }

        /// <summary>Writes the project to <see cref="FileName"/>.</summary>
        public void Save()
        {
            string xml = ToXml();
            File.WriteAllText(FileName, xml, Encoding.UTF8);
            m_savedXml = xml;
        }

        /// <summary>Writes the project under another file name, which it keeps from then on.</summary>
        public void SaveAs(string fileName)
        {
            SetFileName(fileName);
            Save();
        }

        /// <summary>The project's name without extension, as the solution tree shows it.</summary>
        public override string ToString()
        {
            return Path.GetFileNameWithoutExtension(ProjectName ?? string.Empty);
        }

        /// <summary>
        /// Reads a project file. Throws when the file is missing or is not a project.
        /// </summary>
        public static ProjectFile Load(string fileName, SolutionFile solution)
        {
            ProjectFile project;
            using (var reader = new StreamReader(fileName))
            {
                project = (ProjectFile) new XmlSerializer(typeof(ProjectFile)).Deserialize(reader);
            }
            project.Solution = solution;
            project.SetFileName(fileName);
            project.m_savedXml = project.ToXml();
            return project;
        }

        /// <summary>
        /// Creates and saves a new project file. <see cref="ScriptFileCreation"/> is asked for a
        /// first script; when it hands back text, a script named after the project is written
        /// beside it (an existing file of that name is kept) and added to the project.
        /// </summary>
        public static ProjectFile CreateNew(SolutionFile solution, string fileName)
        {
            var project = new ProjectFile(solution);
            project.SetFileName(fileName);

            var e = new CustomEventArgs<string>(null);
            if (ScriptFileCreation != null)
            {
                ScriptFileCreation(project, e);
            }
            if (e.FirstArg != null)
            {
                string scriptFileName = Path.ChangeExtension(project.FileName, FileTypes.ScriptExt);
                if (!File.Exists(scriptFileName))
                {
                    File.WriteAllText(scriptFileName, e.FirstArg);
                }
                project.ScriptFiles.Add(project.GetCorrectFileName(scriptFileName));
            }

            project.Save();
            return project;
        }

        internal void SetFileName(string fileName)
        {
            string fullName = Path.GetFullPath(fileName);
            ProjectDir = Path.GetDirectoryName(fullName);
            ProjectName = Path.GetFileName(fullName);
        }

        private string ToXml()
        {
            using (var writer = new Utf8StringWriter())
            {
                new XmlSerializer(typeof(ProjectFile)).Serialize(writer, this);
                return writer.ToString();
            }
        }

        /// <summary>Declares UTF-8, the encoding the file is written in.</summary>
        private class Utf8StringWriter : StringWriter
        {
            public override Encoding Encoding
            {
                get { return Encoding.UTF8; }
            }
        }

        /// <summary>
        /// The path relative to <paramref name="baseDir"/> when it lies below that folder
        /// (empty for the folder itself), otherwise the path unchanged.
        /// </summary>
        internal static string GetStoredPath(string baseDir, string path)
        {
            if (string.IsNullOrEmpty(baseDir) || string.IsNullOrEmpty(path) || !Path.IsPathRooted(path))
            {
                return path;
            }
            var comparison = Path.DirectorySeparatorChar == '\\' ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            string folder = baseDir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            if (string.Equals(path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), folder, comparison))
            {
                return string.Empty;
            }
            folder += Path.DirectorySeparatorChar;
            return path.StartsWith(folder, comparison) ? path.Substring(folder.Length) : path;
        }

        #endregion === ProjectFile::Methods ===========================
    }
}
