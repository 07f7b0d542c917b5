/*
 * Exposes process-wide settings as static members: deployment mode, input and output folder paths,
 * the current user name, the settings store, physical and free RAM read through WMI, and the
 * locales for which satellite folders exist. The static constructor runs before any member is
 * read, so IsDeployable is already decided when the folder paths are built, and both RAM fields
 * already hold their double.MaxValue marker. The user name, total RAM and locale list are computed
 * on first read and cached in static fields. FreeRamSize is queried again on every read.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using Mireto.DP.PSCore.Properties;
using System.Windows.Forms;
using System.Management;
using Mireto.DP.PSCore.Extenders;
using System.Globalization;

namespace Mireto.DP.PSCore
{
    /// <summary>Represents an application setting.</summary>
    public class ApplicationSettings
    {
        #region === ApplicationSettings::Constants class ===========

        /// <summary>
        /// Folder names that the two StandAloneDir properties append to the startup path or use as
        /// relative paths.
        /// </summary>
        static private class Constants
        {
            internal const string INPUT_FILES_DIR_NAME = "InputFiles";

            internal const string OUTPUT_FILES_DIR_NAME = "OutputFiles";
        }
        #endregion === ApplicationSettings::Constants class ===========

        #region === ApplicationSettings::Fields ====================
        public const string EDITOR_CONFIG_FILE_NAME = "EditorConfig.xml";
        private static string m_currentUserName;
        /// <summary>
        /// double.MaxValue here, set by the static constructor, means total RAM has not been read
        /// yet.
        /// </summary>
        private static double m_ramSize;
        private static double m_freeRamSize;
        private static IList<string> m_supportedLocales;
        #endregion === ApplicationSettings::Fields ====================
        
        #region === ApplicationSettings::Properties ================
        /// <summary>
        /// Gets or sets boolean value indicating whether application is deployable. 
        /// The false value indicates that application is not deployed and uses 
        /// Visual Studio to run.
        /// </summary>
        public static bool IsDeployable
        {
            get;
            set;
        }

        public static string InputFilesInStandAloneDir
        {
            get
            {
                // When deployed, this yields an absolute path such as StartupPath +
                // "\InputFiles\". Otherwise it yields the relative "InputFiles\", which resolves
                // against the current working directory. Either way the result ends in a
                // backslash, so a file name can be appended directly.
                return string.Format("{0}{1}\\", IsDeployable ?
                    Application.StartupPath + "\\" :
                    string.Empty, Constants.INPUT_FILES_DIR_NAME);
            }
        }

        public static string OutputFilesInStandAloneDir
        {
            get
            {
                // Built the same way as InputFilesInStandAloneDir, with the output folder name.
                return string.Format("{0}{1}\\", IsDeployable ? 
                    Application.StartupPath + "\\" :
                    string.Empty, Constants.OUTPUT_FILES_DIR_NAME);
            }
        }

        /// <summary>Gets the name of the current user.</summary>
        public static string CurrentUserName
        {
            get
            {
                // Reads Environment.UserName once and caches it for every later call.
                return m_currentUserName ?? (m_currentUserName =
                    Environment.UserName);
            }
        }

        /// <summary>Gets the application setting storage.</summary>
        public static Settings Settings
        {
            get 
            {
                return Settings.Default;
            }
        }

        public static double RamSize
        {
            get
            {
                // WMI is queried only while the double.MaxValue marker remains. A failed query, or
                // one that returns no rows, leaves the marker in place, so the next read retries
                // and this read returns double.MaxValue.
                if (m_ramSize == double.MaxValue)
                {
                    try
                    {
                        ManagementObjectSearcher searcher =
                            new ManagementObjectSearcher("Select * From Win32_ComputerSystem");

                        foreach (ManagementObject info in searcher.Get())
                        {
                            // TotalPhysicalMemory is reported in bytes; only the first returned
                            // row is used.
                            m_ramSize = Convert.ToDouble(info["TotalPhysicalMemory"]);
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Write(ex);
                    }
                }

                return m_ramSize;
            }
        }

        public static double FreeRamSize
        {
            get
            {
                try
                {
                    ManagementObjectSearcher searcher =
                        new ManagementObjectSearcher("Select * From Win32_OperatingSystem");

                    foreach (ManagementObject info in searcher.Get())
                    {
                        // FreePhysicalMemory is reported in kilobytes, so it is multiplied by 1024
                        // to give bytes like RamSize; for example, 2,097,152 KB becomes
                        // 2,147,483,648.
                        m_freeRamSize = Convert.ToDouble(info["FreePhysicalMemory"]) * 1024;
                        break;
                    }
                }
                catch (Exception ex)
                {
                    // On failure the previous reading is returned, or double.MaxValue if no
                    // reading has succeeded yet.
                    Logger.Write(ex);
                }

                return m_freeRamSize;
            }
        }

        /// <summary>
        /// Gets list of application supported locales.
        /// </summary>
        public static IList<string> SupportedLocales
        {
            get
            {
                if (m_supportedLocales == null)
                {
                    // Pairs every framework culture with every subfolder of the startup folder and
                    // keeps the culture names that exactly match a folder name (case-sensitive).
                    // For example, a "de" folder yields "de", while cultures without such a folder
                    // are left out. The list is built once and is not refreshed if folders change
                    // later.
                    m_supportedLocales = 
                    (
                        from culture in CultureInfo.GetCultures(CultureTypes.FrameworkCultures)
                        from dir in new DirectoryInfo(Application.StartupPath).GetDirectories()
                        select new { culture, dir }
                    ).Where(e => e.culture.Name == e.dir.Name).Select(e => e.culture.Name).ToList();

                    // The entry assembly's neutral resource language is placed first when no
                    // matching folder already added it.
                    string neutralResourceCultureName = Assembly.GetEntryAssembly().
                        GetAttribute<NeutralResourcesLanguageAttribute>().CultureName;
                    if (!m_supportedLocales.Contains(neutralResourceCultureName))
                    {
                        m_supportedLocales.Insert(0, neutralResourceCultureName);
                    }
                }

                return m_supportedLocales;
            }
        }
        #endregion === ApplicationSettings::Properties ================

        #region === ApplicationSettings::Constructors ================
        /// <summary>
        /// Initializes the <see cref="ApplicationSettings"/> class.
        /// </summary>
        static ApplicationSettings()
        {
            Assembly entryAssembly = Assembly.GetEntryAssembly();
            if (entryAssembly != null)
            {
                // IsDeployable is true when the entry assembly's name differs from the
                // executable's file name without extension. With no entry assembly it keeps its
                // default of false.
                IsDeployable = entryAssembly.GetName().Name !=
                    Path.GetFileNameWithoutExtension(Application.ExecutablePath);
            }
            // double.MaxValue marks both RAM values as not yet read; RamSize relies on this marker
            // to decide whether to query.
            m_ramSize = double.MaxValue;
            m_freeRamSize = double.MaxValue;
        }
        #endregion === ApplicationSettings::Constructors ================
    } // ApplicationSettings class
}
