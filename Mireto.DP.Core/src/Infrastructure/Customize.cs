/*
 * Sets up the engine's description and defaults for a parsing run, and writes the run's headers to
 * the log, through static hooks. Specifications fills Engine.EngineInfo with a version, optional
 * embedded "about" text, default option flags, file names and a list of allowed configuration
 * keys. TaskInit logs the files and the enabled options, using the enable flags and captions held
 * in Engine.EngineInfo, so what it prints depends on what Specifications set. FileInit logs each
 * input file, Main hands processing to the script runner, and FileDone and TaskDone do nothing.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;

using Mireto.DP.Core.Helpers;
using Mireto.DP.Core.Infrastructure.EngineUnits;
using Mireto.DP.Core.Infrastructure.ScriptUnits;
using Mireto.DP.Core.Localization;

using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Extenders;
using Mireto.DP.PSCore.Services;

namespace Mireto.DP.Core.Infrastructure
{
    #region public class Customize
    public class Customize
    {
        #region public static void Specifications()
        public static void Specifications()
        {
            Assembly asm = Assembly.GetEntryAssembly();

            Engine.EngineInfo.ParsingProject = "DPPT";
            // The version is taken from the entry assembly, not this one, so it reflects the host
            // program; it is also the {0} argument of the AdditionalInfo template below.
            Engine.EngineInfo.ProgramVersion = asm.GetAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;
            Engine.EngineInfo.PgmSerialNumber = "PARSOMTC-070302";

            // Unlike the version, the about text comes from a resource embedded in this assembly,
            // and it is loaded only when the application is not deployable.
            if (!ApplicationSettings.IsDeployable)
            {
                Assembly thisAsm = Assembly.GetExecutingAssembly();
                string packageNameFormat = "Mireto.DP.Core.{0}";

                // For a non-default UI culture the format gains a culture segment, so the path
                // becomes e.g. "Mireto.DP.Core.fr_FR.About-AdditionalInfo.htm"; '-' is replaced
                // by '_' to match how the resource name is built.
                if (!LanguageService.Instance.IsCurrentCultureDefault)
                    packageNameFormat = String.Format("{0}.{1}", 
                        String.Format(packageNameFormat, CultureInfo.CurrentUICulture.Name.Replace('-', '_')), "{0}");

                // With the default culture the name stays
                // "Mireto.DP.Core.About-AdditionalInfo.htm".
                string resPath = String.Format(packageNameFormat, "About-AdditionalInfo.htm");
                // A missing resource yields a null stream, so AdditionalInfo is left untouched.
                // The HTML is used as a format string: any literal braces in it must be doubled,
                // or String.Format throws a FormatException.
                using (Stream instream = thisAsm.GetManifestResourceStream(resPath))
                    if (instream != null)
                        using (StreamReader sr = new StreamReader(instream))
                            Engine.EngineInfo.AdditionalInfo = String.Format(sr.ReadToEnd(), Engine.EngineInfo.ProgramVersion);
            }

            Engine.EngineInfo.AllowManualRead = true;
            Engine.EngineInfo.InpFileType = "Text";
            Engine.EngineInfo.HtmlDelimLineSeparator = "SPACE";
            Engine.EngineInfo.RecLen = 0;
            Engine.EngineInfo.OutFileType = "Text";
            Engine.EngineInfo.OdbcConnStr = "";
            Engine.EngineInfo.EnableOptionX = true;
            Engine.EngineInfo.EnableOptionY = true;
            Engine.EngineInfo.EnableOptionZ = true;
            Engine.EngineInfo.DefaultIFN = "";
            Engine.EngineInfo.DefaultOFN = "Output.txt";
            // Each key, the first included, is preceded by '/', so the list starts with a slash
            // and has none at the end.
            Engine.EngineInfo.CfgAllowed = @"/$CfgCopyright/$CfgVersion/$CfgProgrammer/$CfgEmail/$CfgLicense" +
                                           "/$CfgEnableOptionX/$CfgCaptionX/$CfgHintX" +
                                           "/$CfgEnableOptionY/$CfgCaptionY/$CfgHintY" +
                                           "/$CfgEnableOptionZ/$CfgCaptionZ/$CfgHintZ" +
                                           "/$CfgDefaultIFN/$CfgDefaultOFN" +
                                           "/$CfgOutFileType/$CfgInpFileType" +
                                           "/$CfgHtmlDelimLineSeparator/$CfgDelimiter/$CfgRecLen" +
                                           "/$CfgODBCConnection" +
                                           "/$CfgShowPPSNote";

        } // public static void Specifications()
        #endregion

        private const bool _scripting = false;
        /// <summary>
        /// The value is a compile-time constant, so this property returns false on every call.
        /// </summary>
        public static bool Scripting { get { return _scripting; } }

        /// <summary>
        /// Logs one dotted caption/value line for a single option, and skips options that are
        /// disabled.
        /// </summary>
        public static void TaskInit_show_option(string
            default_caption, // Default option caption.
            string override_caption, // Optional: override the option caption for customer.
            bool enabled,    // Optional: display option only if this is true. Can't be false if want display of N/A!
            string value     // Display this value (e.g. character or number wedged into enabled option).
            )
        {
            if (!enabled) return; // Option not enabled, don't show something that's not on.

            // Only the exact empty string falls back to the default caption. Any other override,
            // whitespace included, is used as given.
            string capt = (override_caption == "") ? default_caption : override_caption;
            // The caption is passed by reference, so the trimmed text replaces it before it is
            // logged.
            Engine.TrimChar(ref capt, "A&");

            Engine.LogMsg(Strings.Dotted(capt, value));

        } // public static void TaskInit_show_option()

        #region public static void TaskInit()
        public static void TaskInit()
        {
            Strings.DottedConfig(20, '.', 2);
            Engine.LogMsg(LogFileRes.Files_Caption);
            Engine.LogMsgLF();
            // The task header shows the input mask, while FileInit logs the actual input name for
            // each file.
            Engine.LogMsg(Strings.Dotted(LogFileRes.Input_Caption, Engine.IFNMask));
            Engine.LogMsg(Strings.Dotted(LogFileRes.Output_Caption, Engine.ActualOFN));
            Engine.LogMsg(Strings.Dotted(LogFileRes.Script_Caption, Script.ActualSFN));
            Engine.LogMsgLF();

            Engine.LogMsg(LogFileRes.Parameters_Caption);
            Engine.LogMsgLF();

            // Each line appears only if its EnableOption flag is true, and a non-empty
            // CaptionX/Y/Z replaces the localized default caption.
            TaskInit_show_option(LogFileRes.OptionX_Caption, Engine.EngineInfo.CaptionX, Engine.EngineInfo.EnableOptionX, Engine.OptionX);
            TaskInit_show_option(LogFileRes.OptionY_Caption, Engine.EngineInfo.CaptionY, Engine.EngineInfo.EnableOptionY, Engine.OptionY);
            TaskInit_show_option(LogFileRes.OptionZ_Caption, Engine.EngineInfo.CaptionZ, Engine.EngineInfo.EnableOptionZ, Engine.OptionZ);

            // This message is logged whatever the option flags, right after the option lines.
            Engine.LogMsg(LogFileRes.None_Message);
            Engine.LogMsgLF();
            Engine.LogMsg(LogFileRes.Processing_Caption);
        } // public static void TaskInit()
        #endregion

        #region public static void FileInit()
        /// <summary>
        /// Logs a blank separator and then the actual input file name for the file about to be
        /// processed.
        /// </summary>
        public static void FileInit()
        {
            Engine.LogMsgLF();
            Engine.LogMsg(Strings.Dotted(LogFileRes.Input_file_Caption, Engine.ActualIFN));
        } // public static void FileInit()

        #endregion

        #region public static void Main()
        /// <summary>
        /// All per-file work is delegated to the script runner; this hook adds no logic of its own.
        /// </summary>
        public static void Main()
        {
            Script.ExecuteScript();
        } // public static void Main()
        #endregion

        #region public static void FileDone()
        /// <summary>
        /// Empty hook: nothing is logged or cleaned up after each file.
        /// </summary>
        public static void FileDone()
        {
        } // public static void FileDone()
        #endregion

        #region public static void TaskDone()
        /// <summary>
        /// Empty hook: the task ends without writing a closing summary.
        /// </summary>
        public static void TaskDone()
        {
        } // public static void TaskDone()
        #endregion

    } // public class Customize
    #endregion

} // namespace Mireto.DP.Core.Infrastructure
