/*
 * Holds one project's name and a newline-separated block of name=value lines read from XML, and
 * applies the append and auto-view settings from that block to a ProjectFile. Reconfigure applies
 * them only when IsParametersApplicable confirms that both /APP and /DAP are present with the
 * value Y or N. Otherwise the project file is left unchanged. Each lookup splits the text again
 * and returns the first matching line.
 */
using System;
using System.Xml.Serialization;

namespace Mireto.DP.PSCore.CommandLine
{
    /// <summary>
    /// Represents a project properties that will be changed 
    /// using command line methods of PSCore.
    /// </summary>
    [Serializable]
    public class CmdProjectProperties
    {
        /// <summary>
        /// Gets or sets name of the project whose properties are changed in command line.
        /// </summary>
        [XmlAttribute("name")]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the project parameters.
        /// </summary>
        [XmlText]
        public string Parameters
        {
            get;
            set;
        }

        public void Reconfigure(ProjectFile projectFile)
        {
            if (Parameters == null)
            {
                return;
            }
            // An empty line is inserted before splitting, so the parameter lines start at index 1
            // and index 0 is blank; GetParameterByName rebuilds the same array shape.
            string[] paramLines = Parameters.Insert(0, "\n").Split('\n');
            CommandLineParams cmdParams = new CommandLineParams(paramLines);
            // CommandLineParams parses the lines, but its values are copied to the project file
            // only after /APP and /DAP pass the checks below.
            if (IsParametersApplicable)
            {
                // Apply parameters
                projectFile.OutputAppend = cmdParams.Append.Value;
                projectFile.OutputAutoView = cmdParams.Autoview.Value;
            }
        }

        private bool IsParametersApplicable
        {
            get
            {
                bool applicable = true;
                // A missing /APP returns false at once. A missing /DAP also gives false, as does a
                // value that is not exactly Y or N for either parameter. This includes a parameter
                // given without '=', or a lowercase "y", because only names are upper-cased.
                applicable &= ContainsParameterByName("/APP");
                if (applicable)
                {
                    string val = GetParameterByName("/APP").Value;
                    applicable &= val == "Y" || val == "N";
                }
                else
                {
                    return false;
                }
                applicable &= ContainsParameterByName("/DAP");
                if (applicable)
                {
                    string val = GetParameterByName("/DAP").Value;
                    applicable &= val == "Y" || val == "N";
                }
                return applicable;
            }
        }

        private bool ContainsParameterByName(string paramName)
        {
            return GetParameterByName(paramName) != null;
        }

        private CmdParameter GetParameterByName(string paramName)
        {
            return GetParameterByName(paramName, 0);
        }

        private CmdParameter GetParameterByName(string paramName, int startIndex)
        {
            string[] paramLines = Parameters.Insert(0, "\n").Split('\n');
            for (int i = startIndex; i < paramLines.Length; i++)
            {
                string[] nameAndValue = paramLines[i].Split('=');
                // Names are trimmed and upper-cased, so "  /app = Y" matches "/APP"; the name
                // passed in must already be upper case.
                string name = nameAndValue[0].Trim().ToUpper();
                if (name == paramName)
                {
                    CmdParameter cmdParam = new CmdParameter() { Name = name };
                    if (nameAndValue.Length > 1)
                    {
                        // Only the text between the first and second '=' is kept, then trimmed and
                        // stripped of double quotes, so /APP="Y" gives Y. With no '=' on the line,
                        // Value stays null.
                        cmdParam.Value = nameAndValue[1].Trim().Replace("\"", string.Empty);
                    }
                    return cmdParam;
                }
            }
            return null;
        }

    } // CmdProjectProperties class
}
