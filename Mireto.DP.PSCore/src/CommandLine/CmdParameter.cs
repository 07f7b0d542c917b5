using System;
using System.Xml.Serialization;

namespace Mireto.DP.PSCore.CommandLine
{
    /// <summary>
    /// Represents a command line parameter that must be used to change project properties.
    /// </summary>
    [Serializable]
    [XmlRoot("param")]
    public class CmdParameter
    {
        /// <summary>
        /// Gets or sets the name of command parameter.
        /// </summary>
        [XmlAttribute("name")]
        public string Name
        {
            // When produced by CmdProjectProperties, holds the trimmed, upper-cased name.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the value of current parameter.
        /// </summary>
        [XmlAttribute("value")]
        public string Value
        {
            // Null when the line has no '='. Otherwise trimmed, with every double quote removed.
            get;
            set;
        }
    }
}
