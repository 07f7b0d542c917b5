using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Mireto.DP.PSCore.Common;
using Mireto.DP.PSCore.Interfaces;

namespace Mireto.DP.PSCore.CommandLine
{
    /// <summary>
    /// Represents the set of parameters of each project that 
    /// must be changed using command line methods of PSCore.
    /// </summary>
    [Serializable]
    [XmlRoot("root")]
    public class CmdSolutionParameters : IInstanceSaver<CmdSolutionParameters>
    {
        private readonly InstanceSaver<CmdSolutionParameters> m_instanceSaver;

        /// <summary>
        /// Kept out of the XML so only the project list is written and read.
        /// </summary>
        [XmlIgnore]
        public InstanceSaver<CmdSolutionParameters> InstanceSaver
        {
            get
            {
                return m_instanceSaver;
            }
        }

        /// <summary>
        /// Gets or sets a collection of project properties whose parameters
        /// will be changed using command line methods of PSCore.
        /// </summary>
        [XmlArray("projects", IsNullable=true)]
        [XmlArrayItem("project", IsNullable=true)]
        public List<CmdProjectProperties> ProjectsProperties
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CmdSolutionParameters"/> class.
        /// </summary>
        public CmdSolutionParameters()
        {
            // The saver is bound to this instance. XML serialization creates instances through
            // this public parameterless constructor, so it runs on load too.
            m_instanceSaver = new InstanceSaver<CmdSolutionParameters>(this);
            // Starts as an empty list, so a new instance never has a null collection.
            ProjectsProperties = new List<CmdProjectProperties>();
        }

        /// <summary>
        /// Loads new instance of the <see cref="CmdSolutionParameters"/> class 
        /// from the XML file.
        /// </summary>
        /// <param name="fileName">The name of the file to load.</param>
        public static CmdSolutionParameters Load(string fileName)
        {
            return InstanceSaver<CmdSolutionParameters>.Load(fileName);
        }
    }
}
