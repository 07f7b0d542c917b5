using System;
using Mireto.DP.PSCore.Localization;

namespace Mireto.DP.PSCore.CommandLine
{
    /// <summary>
    /// The parameters of a command-line run. Element 0 of the arguments (the program) is
    /// skipped. Switches, case-insensitive:
    /// -s &lt;solution file&gt;, -project &lt;project file&gt;, a bare file name (a project file
    /// by its extension, otherwise a solution file), /CMD=&lt;command file&gt;,
    /// /X=, /Y=, /Z= (option values), /LOG=&lt;log file&gt;, /APP=Y|N (append output),
    /// /DAP=Y|N (display output), /RUN (start processing), /CLOSE (close after processing),
    /// /END (close when processing ended successfully), /TEST (test mode), /? or -help.
    /// Double quotes in values are removed. Any other switch is refused.
    /// </summary>
    public class CommandLineParams
    {
        public CommandLineParams(string[] args)
        {
            for (int i = 1; i < args.Length; i++)
            {
                string arg = (args[i] ?? string.Empty).Trim();
                if (arg.Length == 0)
                {
                    continue;
                }

                string upperArg = arg.ToUpperInvariant();
                if (upperArg == "-S" || upperArg == "-PROJECT")
                {
                    if (i + 1 >= args.Length)
                    {
                        throw NotAllowed(arg);
                    }
                    string fileName = Unquote(args[++i]);
                    if (upperArg == "-S")
                    {
                        SolutionFile = fileName;
                    }
                    else
                    {
                        ProjectFile = fileName;
                    }
                }
                else if (upperArg == "/?" || upperArg == "-HELP")
                {
                    HelpRequested = true;
                }
                else if (arg.StartsWith("/") && IsSwitch(arg))
                {
                    ReadSwitch(arg);
                }
                else if (!arg.StartsWith("-"))
                {
                    string fileName = Unquote(arg);
                    if (fileName.EndsWith(FileTypes.ProjectExt, StringComparison.OrdinalIgnoreCase))
                    {
                        ProjectFile = fileName;
                    }
                    else
                    {
                        SolutionFile = fileName;
                    }
                }
                else
                {
                    throw NotAllowed(arg);
                }
            }
        }

        #region === CommandLineParams::Properties ===================

        public bool HelpRequested { get; private set; }

        public bool CloseAfterProcessing { get; private set; }

        public bool EndSuccessful { get; private set; }

        public bool StartProcessing { get; private set; }

        public bool TestMode { get; private set; }

        public string SolutionFile { get; private set; }

        public string ProjectFile { get; private set; }

        public string CmdFile { get; private set; }

        public string LogFile { get; private set; }

        /// <summary>Value for option X; null when not given.</summary>
        public string OptionX { get; private set; }

        public string OptionY { get; private set; }

        public string OptionZ { get; private set; }

        /// <summary>Append output (/APP); null when not given.</summary>
        public bool? Append { get; private set; }

        /// <summary>Display output once written (/DAP); null when not given.</summary>
        public bool? Autoview { get; private set; }

        #endregion === CommandLineParams::Properties ===================

        /// <summary>Reads one /NAME or /NAME=VALUE switch.</summary>
        private void ReadSwitch(string arg)
        {
            int separator = arg.IndexOf('=');
            string name = (separator < 0 ? arg : arg.Substring(0, separator)).Trim().ToUpperInvariant();
            string value = separator < 0 ? null : Unquote(arg.Substring(separator + 1));

            switch (separator < 0 ? name : name + "=")
            {
                case "/RUN":
                    StartProcessing = true;
                    break;
                case "/CLOSE":
                    CloseAfterProcessing = true;
                    break;
                case "/END":
                    EndSuccessful = true;
                    break;
                case "/TEST":
                    TestMode = true;
                    break;
                case "/X=":
                    OptionX = value;
                    break;
                case "/Y=":
                    OptionY = value;
                    break;
                case "/Z=":
                    OptionZ = value;
                    break;
                case "/LOG=":
                    LogFile = value;
                    break;
                case "/CMD=":
                    CmdFile = value;
                    break;
                case "/APP=":
                    Append = ReadYesNo(arg, value);
                    break;
                case "/DAP=":
                    Autoview = ReadYesNo(arg, value);
                    break;
                default:
                    throw NotAllowed(arg);
            }
        }

        /// <summary>
        /// A switch has no further '/' before its '='; anything else starting with '/' is an
        /// absolute path (as on Unix).
        /// </summary>
        private static bool IsSwitch(string arg)
        {
            int separator = arg.IndexOf('=');
            return (separator < 0 ? arg : arg.Substring(0, separator)).IndexOf('/', 1) < 0;
        }

        private static bool ReadYesNo(string arg, string value)
        {
            switch (value.ToUpperInvariant())
            {
                case "Y":
                    return true;
                case "N":
                    return false;
                default:
                    throw NotAllowed(arg);
            }
        }

        private static string Unquote(string value)
        {
            return value.Trim().Replace("\"", string.Empty);
        }

        private static ApplicationException NotAllowed(string arg)
        {
            return new ApplicationException(PSCoreResources.Cmd_parameter_did_not_allowed.Replace("<cmd>", arg));
        }
    }
}
