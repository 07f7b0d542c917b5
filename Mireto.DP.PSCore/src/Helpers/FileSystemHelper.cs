/*
 * Static helpers for folders, file dialogs, path conversion, temp files and hashing. The folder
 * properties build paths under the user's documents, the application data and the common
 * application data folders, and create each folder when it is read. The open and save dialogs
 * start in the directory or file given to them and otherwise in StartDialogPath, which a
 * DefineStartDialogPath handler can override. PathCombine and GetRelativePath convert between
 * base-relative and absolute paths through Uri, then FromUriToPath turns '/' back into the
 * platform separator. GetNextFileName and GetNextDirName probe the disk with a counter until a
 * name is free.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;
using Mireto.DP.PSCore.Extenders;
using Mireto.DP.PSCore.Attributes;
using Mireto.DP.PSCore.Services;
using Mireto.DP.PSCore.Common.EventArguments;

namespace Mireto.DP.PSCore.Helpers
{
    public static class FileSystemHelper
    {
        /// <summary>
        /// Default start folder, computed on the first read of StartDialogPath and kept after that;
        /// the value a handler supplies is never stored here.
        /// </summary>
        private static string m_startDialogPath;
        /// <summary>
        /// Raised with a null sender on every read of StartDialogPath; a handler that sets FirstArg
        /// overrides the default folder, and because all handlers share one args object, the last
        /// one to set it wins.
        /// </summary>
        public static event EventHandler<CustomEventArgs<string>> DefineStartDialogPath;
        /// <summary>
        /// Relative "company\product" part used by both application data paths; it takes the short
        /// company from the entry assembly's attribute and falls back to Application.CompanyName
        /// when there is no entry assembly.
        /// </summary>
        public static string ApplicationInnerPath 
        {
            get
            {
                Assembly entryAssembly = Assembly.GetEntryAssembly();
                if (entryAssembly != null)
                {
                    string shortCompany = entryAssembly.GetAttribute<AssemblyShortCompanyAttribute>().ShortCompany;
                    return string.Format("{0}\\{1}", shortCompany, Application.ProductName);
                }

                return string.Format("{0}\\{1}", Application.CompanyName, Application.ProductName);
            }
        }
        
        /// <summary>
        /// Personal folder plus the product name, created if missing, so even reading this property
        /// can write to disk.
        /// </summary>
        public static string MyDocumentsPath
        {
            get
            {
                string documentsPath = string.Format("{0}\\{1}",
                    Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                    Application.ProductName);
                if (!Directory.Exists(documentsPath))
                {
                    Directory.CreateDirectory(documentsPath);
                }
                return documentsPath;
            }
        }

        /// <summary>
        /// Includes ProductVersion, so each version gets its own folder, e.g. AppData\&lt;short
        /// company&gt;\&lt;product&gt;\&lt;version&gt;.
        /// </summary>
        public static string UserAppDataPath 
        {
            get
            {
                string appDataPath = string.Format("{0}\\{1}\\{2}",
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    ApplicationInnerPath, Application.ProductVersion);
                
                if (!Directory.Exists(appDataPath))
                {
                    Directory.CreateDirectory(appDataPath);
                }
                return appDataPath;
            } 
        }

        /// <summary>
        /// Unlike UserAppDataPath, this has no version part, so every version of the product shares
        /// the folder.
        /// </summary>
        public static string CommonAppDataPath 
        { 
            get
            {
                string appDataPath = string.Format("{0}\\{1}",
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    ApplicationInnerPath);
                if (!Directory.Exists(appDataPath))
                {
                    Directory.CreateDirectory(appDataPath);
                }
                return appDataPath;
            }
        }

        /// <summary>
        /// A handler's path takes priority over the cached "&lt;documents&gt;\Solutions\" default,
        /// and whichever path is chosen is created if missing.
        /// </summary>
        public static string StartDialogPath
        {
            get
            {
                string startDialogPath = null;
                if (DefineStartDialogPath != null)
                {
                    CustomEventArgs<string> e = new CustomEventArgs<string>(null);
                    DefineStartDialogPath(null, e);
                    startDialogPath = e.FirstArg;
                }

                if (m_startDialogPath == null)
                {
                    m_startDialogPath = string.Format("{0}\\Solutions\\", MyDocumentsPath);
                }

                string path = startDialogPath ?? m_startDialogPath;
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                return path;
            }

        }

        /// <summary>
        /// Uses the "All Files" filter, so the dialog still opens whenever the file is missing.
        /// </summary>
        public static string GetFileName(string defaultFileName)
        {
            return GetFileName(defaultFileName, "All Files (*.*)|*.*");
        }

        /// <summary>
        /// Returns defaultFileName without any dialog when it exists. If it is missing and the
        /// filter is empty, it returns null. Otherwise it opens a dialog aimed at the missing
        /// file's folder and returns the user's choice, or null on cancel.
        /// </summary>
        public static string GetFileName(string defaultFileName, string filterString)
        {
            string fileName = null;
            if (File.Exists(defaultFileName))
            {
                fileName = defaultFileName;
            }
            else if (!string.IsNullOrEmpty(filterString))
            {
                fileName = OpenFileDialog(filterString, defaultFileName, false);
            }
            return fileName;
        }

        public static string OpenFileDialog(string filterString, string searchForFile, bool allowMultiSelect)
        {
            return OpenFileDialog(filterString, searchForFile, allowMultiSelect, null);
        }

        /// <summary>
        /// Returns the chosen paths joined by ';', or null on cancel. A directory in searchForFile
        /// sets the start folder and honours allowMultiSelect. A file path opens its parent folder
        /// under a search title and ignores allowMultiSelect and title. An empty value starts in
        /// StartDialogPath and honours both.
        /// </summary>
        public static string OpenFileDialog(string filterString, string searchForFile, bool allowMultiSelect, string title)
        {
            string fileName = null;
            using (System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog())
            {
                openFileDialog.Filter = filterString;

                try
                {
                    if (!string.IsNullOrEmpty(searchForFile))
                    {
                        if (Directory.Exists(searchForFile))
                        {
                            openFileDialog.InitialDirectory = searchForFile;

                            if (allowMultiSelect)
                            {
                                openFileDialog.Multiselect = true;
                            }
                        }
                        else
                        {
                            openFileDialog.InitialDirectory = Path.GetDirectoryName(searchForFile);
                            // The resource text is used as a format string with the sought file's
                            // name as its argument.
                            openFileDialog.Title = string.Format(PSCoreResources.OpenFileDialog_Search_Title, Path.GetFileName(searchForFile));
                        }
                    }
                    else
                    {
                        openFileDialog.InitialDirectory = StartDialogPath;

                        if (allowMultiSelect)
                        {
                            openFileDialog.Multiselect = true;
                        }

                        if (!string.IsNullOrEmpty(title))
                        {
                            openFileDialog.Title = title;
                        }
                    }

                    if (openFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        // A single selection gives one path with no ';'; two give
                        // "C:\x\a.txt;C:\x\b.txt".
                        fileName = string.Join(";", openFileDialog.FileNames);
                    }
                }
                finally
                {
                    if (openFileDialog != null)
                    {
                        openFileDialog.Dispose();
                    }
                }
            }

            return fileName;
        }

        public static string OpenFileDialog(string filterString)
        {
            return OpenFileDialog(filterString, false);
        }

        /// <summary>
        /// A null searchForFile sends the dialog to StartDialogPath.
        /// </summary>
        public static string OpenFileDialog(string filterString, bool allowMultiSelect)
        {
            return OpenFileDialog(filterString, null, allowMultiSelect, null);
        }

        public static string OpenFileDialog(string filterString, string searchForFile)
        {
            return OpenFileDialog(filterString, searchForFile, false, null);
        }

        public static string SaveFileDialog(string filterString)
        {
            return SaveFileDialog(filterString, null);
        }

        public static string SaveFileDialog(string filterString, string defaultFileName)
        {
            return SaveFileDialog(filterString, defaultFileName, true);
        }

        public static string SaveFileDialog(string filterString, string defaultFileName, bool promptReplace)
        {
            return SaveFileDialog(filterString, defaultFileName, promptReplace, null);
        }

        /// <summary>
        /// Returns the chosen path or null on cancel. A directory in defaultFileName becomes the
        /// start folder, a file path gives both the folder and a prefilled name, and an empty value
        /// falls back to StartDialogPath.
        /// </summary>
        public static string SaveFileDialog(string filterString, string defaultFileName, bool promptReplace, string title)
        {
            string fileName = null;
            using (System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog())
            {
                saveFileDialog.Filter = filterString;

                try
                {
                    if (!string.IsNullOrEmpty(defaultFileName))
                    {
                        if (Directory.Exists(defaultFileName))
                        {
                            saveFileDialog.InitialDirectory = defaultFileName;
                        }
                        else
                        {
                            saveFileDialog.InitialDirectory = Path.GetDirectoryName(defaultFileName);
                            saveFileDialog.FileName = Path.GetFileName(defaultFileName);
                        }
                    }
                    else
                    {
                        saveFileDialog.InitialDirectory = StartDialogPath;
                    }

                    saveFileDialog.OverwritePrompt = promptReplace;

                    // With overwrite prompting off, a resource text becomes the title; the
                    // explicit title below is applied after it, so it wins.
                    if (!promptReplace)
                    {
                        saveFileDialog.Title = PSCoreResources.SaveFileDialog_Open_not_existing_file;
                    }

                    // Only null is skipped here, so an empty string clears the title.
                    if (title != null)
                    {
                        saveFileDialog.Title = title;
                    }

                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        fileName = saveFileDialog.FileName;
                    }
                }
                finally
                {
                    if (saveFileDialog != null)
                    {
                        saveFileDialog.Dispose();
                    }
                }
            }

            return fileName;
        }

        /// <summary>
        /// Turns a rooted targetPath into one relative to basePath. It returns targetPath unchanged
        /// when basePath is empty or targetPath.IsLink() holds. A relative target also passes
        /// through, apart from the separator conversion.
        /// </summary>
        public static string GetRelativePath(string basePath, string targetPath)
        {
            string result;
            if (string.IsNullOrEmpty(basePath) || targetPath.IsLink())
            {
                result = targetPath;
            }
            else
            {
                bool isRootedNetworkPath = false;
                // A single leading backslash is removed before the Uri work and put back at the
                // end.
                if (targetPath.StartsWith("\\"))
                {
                    targetPath = targetPath.Remove(0, 1);
                    isRootedNetworkPath = true;
                }

                if (Path.IsPathRooted(targetPath))
                {
                    Uri uri;

                    // Uri treats a base without a trailing separator as a file. So base "C:\a\b\"
                    // and target "C:\a\c\d.txt" give "../c/d.txt", but base "C:\a\b" gives
                    // "c/d.txt". UnescapeDataString then undoes escapes such as %20.
                    if (Uri.TryCreate(basePath, UriKind.Absolute, out uri))
                    {
                        result = uri.MakeRelativeUri(new Uri(targetPath)).OriginalString;
                        result = Uri.UnescapeDataString(result);
                    }
                    else
                    {
                        // Path.Combine returns its second argument when that is rooted, so here
                        // the target comes back unchanged.
                        result = Path.Combine(basePath, targetPath);
                    }
                    
                }
                else
                {
                    result = targetPath;
                }

                // Converts the '/' separators from MakeRelativeUri, e.g. "../c/d.txt" to
                // "..\c\d.txt" on Windows.
                result = FromUriToPath(result);


                if (isRootedNetworkPath)
                {
                    result = result.Insert(0, "\\");
                }
            }



            return result;             
        }

        /// <summary>
        /// Only '/' and the "%20" escape are converted; any other escaped sequence stays as it is.
        /// </summary>
        private static string FromUriToPath(string uriString)
        {            
            uriString = uriString.Replace('/', Path.DirectorySeparatorChar);
            uriString = uriString.Replace("%20", " ");

            return uriString;
        }

        public static string PathCombine(string basePath, string relativePath)
        {
            return PathCombine(basePath, relativePath, false);
        }

        /// <summary>
        /// Resolves relativePath against basePath, resolving ".." through Uri when basePath is
        /// rooted. A link is returned unchanged. When isRootSecure is set and the path climbs above
        /// basePath's root, the result is an empty string, which callers must treat as refused.
        /// </summary>
        public static string PathCombine(string basePath, string relativePath, bool isRootSecure)
        {
            if (relativePath.IsLink())
            {
                return relativePath;
            }

            basePath = basePath.Trim();
            // The trailing separator makes Uri treat the base's last segment as a folder rather
            // than a file that the relative part would replace.
            if (!basePath.EndsWith("\\"))
            {
                basePath += "\\";
            }

            // Only one leading backslash is removed from each path, so "\\server" becomes
            // "\server".
            if (basePath.StartsWith("\\"))
            {
                basePath = basePath.Remove(0, 1);
            }

            if (relativePath.StartsWith("\\"))
            {
                relativePath = relativePath.Remove(0, 1);
            }

            string path;
            if (string.IsNullOrEmpty(relativePath))
            {
                path = basePath;
            }
            else if (!Path.IsPathRooted(relativePath))
            {
                if (Path.IsPathRooted(basePath))
                {
                    // RootSecure is consulted only when asked for, and only on this Uri branch;
                    // the Path.Combine branch below never checks.
                    if (!isRootSecure || RootSecure(basePath, relativePath))
                    {
                        path = Uri.UnescapeDataString(new Uri(new Uri(basePath), relativePath).OriginalString);
                    }
                    else
                    {
                        path = string.Empty;
                    }
                }
                else
                {
                    // Neither path is rooted, so Path.Combine simply joins them and ".." parts
                    // stay in the result.
                    path = Path.Combine(basePath, relativePath);
                }
            }
            else
            {
                // A rooted relativePath ignores the base entirely.
                path = relativePath;
            }

            path = FromUriToPath(path);
            return path;
        }

        /// <summary>
        /// Counts how far ".." parts climb against the segments of the base Uri; the count starts at 2.
        /// Example: "C:\a\b\" has segments "/", "C:/", "a/", "b/", which is 4, so up to two ".."
        /// parts pass.
        /// </summary>
        private static bool RootSecure(string basePath, string relativePath)
        {
            // Uri needs an absolute base; PathCombine calls this only after checking that basePath
            // is rooted.
            if (!Path.IsPathRooted(basePath))
            {
                throw new ArgumentException();
            }

            int basePathParts = new Uri(basePath).Segments.Length;
            // Holds 2 plus the deepest net climb seen so far. For "..\..\x", depth goes -1, -2,
            // -1, so this becomes 4, which passes for a four-segment base like "C:\a\b\", while a
            // third ".." would give 5 and fail.
            int relativePathParts = 2;
            int depth = 0;
            // Both separators split the path; empty parts and "." change nothing.
            foreach (string part in relativePath.Split('\\', '/'))
            {
                if (part == "..")
                {
                    depth--;
                    relativePathParts = Math.Max(relativePathParts, 2 - depth);
                }
                else if (part.Length > 0 && part != ".")
                {
                    // Descending first offsets later climbs: "x\..\.." reaches depth -1, so this
                    // only rises to 3.
                    depth++;
                }
            }

            return relativePathParts <= basePathParts;
        }

        /// <summary>   Compute hash value for file path </summary>
        /// <returns>   Return the value.</returns>
        public static string ComputeHash(string path)
        {            
            string md5Hash; 
            // The reader is used only for its underlying stream, so the raw file bytes are hashed,
            // not decoded text.
            using (StreamReader sr = new StreamReader(path))
            {
                // Create an instance of Provider to compute the hash value from the stream
                MD5 MD5SP = MD5.Create();
                // An MD5 digest is 16 bytes, which Base64 encodes as 24 characters.
                md5Hash = Convert.ToBase64String(MD5SP.ComputeHash(sr.BaseStream));
            }

            return md5Hash;
        }

        /// <summary>
        /// Creates the folder if it is missing. If it exists and clearIfExists is set, it deletes
        /// every subfolder recursively and then every file, but keeps the folder itself.
        /// </summary>
        public static void CreateDirectory(string directoryPath, bool clearIfExists)
        {
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }
            else if (clearIfExists)
            {
                DirectoryInfo clearDirectory = new DirectoryInfo(directoryPath);
                foreach (DirectoryInfo direcroty in clearDirectory.GetDirectories())
                {
                    direcroty.Delete(true);
                }

                foreach (FileInfo file in clearDirectory.GetFiles())
                {
                    file.Delete();
                }
            }
        }

        /// <summary>
        /// Removes the application's whole temp folder (see GetTempPath) with all its contents.
        /// </summary>
        public static void ClearTempPath()
        {
            string tempPath = GetTempPath();
            if (Directory.Exists(tempPath))
            {
                Directory.Delete(tempPath, true);
            }
        }

        /// <summary>
        /// The system temp path already ends with a separator, so appending the executable's name
        /// without extension gives e.g. "...\Temp\MyApp"; this does not create the folder.
        /// </summary>
        public static string GetTempPath()
        {
            return string.Format("{0}{1}", Path.GetTempPath(), Path.GetFileNameWithoutExtension(Application.ExecutablePath));
        }

        public static string GetTempFileName()
        {
            // GetRandomFileName yields a name with an extension; a "yyMMdd-HHmmss" timestamp in
            // brackets is inserted between name and extension. Neither the file nor the folder is
            // created.
            string tempFileName = Path.GetRandomFileName();
            string extention = Path.GetExtension(tempFileName);
            string name = Path.GetFileNameWithoutExtension(tempFileName);
            return string.Format(@"{0}\{1}({2}){3}", GetTempPath(), name, DateTime.Now.ToString("yyMMdd-HHmmss"), extention);
        }

        /// <summary>
        /// Prefixes "\" to a non-empty, non-rooted path: "data" becomes "\data"; empty and rooted
        /// paths pass through.
        /// </summary>
        private static string GetRootedPath(string path)
        {
            return string.Format("{0}{1}", string.IsNullOrEmpty(path) || Path.IsPathRooted(path) ? string.Empty : @"\", path);
        }

        /// <summary>
        /// Moves by copy and delete. Returns false only when newName already exists; a missing
        /// oldName still returns true with nothing copied.
        /// </summary>
        public static bool RenameFile(string oldName, string newName)
        {
            bool result = false;
            if (!File.Exists(newName))
            {
                if (File.Exists(oldName))
                {
                    File.Copy(oldName, newName);
                    File.Delete(oldName);
                }

                result = true;
            }

            return result;
        }

        /// <summary>
        /// Trims, roots and, when there is no extension, marks the path as a folder: "data" becomes
        /// "\data\" on Windows, while "a.txt" becomes "\a.txt". An empty or blank string comes back
        /// empty.
        /// </summary>
        public static string GetCorrectPath(string path)
        {
            path = path.Trim();
            if (path != string.Empty)
            {
                path = GetRootedPath(path);
                if (!path.EndsWith(Path.DirectorySeparatorChar.ToString()) &&
                    string.IsNullOrEmpty(Path.GetExtension(path)))
                {
                    path += Path.DirectorySeparatorChar;
                }
            }

            return path;
        }

        /// <summary>
        /// Any string that parses as an absolute URI counts, so a web address passes as well as a
        /// drive path.
        /// </summary>
        public static bool IsPathRooted(string path)
        {
            Uri uri;
            return Uri.TryCreate(path, UriKind.Absolute, out uri);
        }

        /// <summary>
        /// Fills the template's {0} with "" first and then 1, 2, ... until no such file or folder
        /// exists. "New{0}" yields "New", then "New1", "New2". It returns only the name; when the
        /// parent folder is missing it returns the first candidate without probing.
        /// </summary>
        private static string GetNextName(string parentDirPath, string template, bool isDirTemplate)
        {
            string result;
            if (Directory.Exists(parentDirPath))
            {
                int counter = 0;

                do
                {
                    result = string.Format(template, counter == 0 ? string.Empty : counter.ToString());

                    if (isDirTemplate ? Directory.Exists(PathCombine(parentDirPath, result)) :
                        File.Exists(PathCombine(parentDirPath, result)))
                    {
                        counter++;
                        continue;
                    }

                    break;     
                } 
                while (true);
            }
            else
            {
                result = string.Format(template, string.Empty);
            }
            return result;
        }

        public static string GetNextFileName(string parentDirPath, string template)
        {
            return GetNextName(parentDirPath, template, false);
        }

        public static string GetNextDirName(string parentDirPath, string template)
        {
            return GetNextName(parentDirPath, template, true);
        }

        /// <summary>
        /// When the current culture is not the default, it puts the culture name before the path:
        /// "/help/a.htm" under "de-DE" becomes "/de-DE/help/a.htm". A leading slash is kept if the
        /// input had one, and an empty path becomes "de-DE/".
        /// </summary>
        public static string PathCombineLocalizable(string basePath, string relativePath)
        {
            bool isRootedLink;
            if (string.IsNullOrEmpty(relativePath))
            {
                relativePath = string.Empty;
                isRootedLink = false;
            }
            else
            {
                relativePath = relativePath.Trim();
                isRootedLink = relativePath[0] == '/' || relativePath[0] == '\\';
            }

            if (!LanguageService.Instance.IsCurrentCultureDefault)
            {
                relativePath = string.Format("{0}{1}/{2}", isRootedLink ? "/" : string.Empty,
                    System.Globalization.CultureInfo.CurrentUICulture.Name, relativePath.Trim(new char[] {'/', '\\'}));
            }

            return PathCombine(basePath, relativePath);
        }
    }
}
