using System;
using System.Reflection;

namespace Mireto.DP.PSCore.Attributes
{
    /// <summary>
    /// Represents assembly short company attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class AssemblyShortCompanyAttribute : Attribute
    {
        #region === AssemblyShortCompanyAttribute::Properties ======
        /// <summary>
        /// Gets name of the short company.
        /// </summary>
        public string ShortCompany
        {
            // Set only by the constructor. The attribute may be placed on an assembly only, so it
            // is read through reflection on that assembly.
            get;
            private set;
        }
        #endregion === AssemblyShortCompanyAttribute::Properties ======

        #region === AssemblyShortCompanyAttribute::Constructors ======
        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyShortCompanyAttribute"/> class.
        /// </summary>
        /// <param name="shortCompany">The name of short company.</param>
        public AssemblyShortCompanyAttribute(string shortCompany)
        {
            // Stored as given; may be null.
            ShortCompany = shortCompany;
        }
        #endregion === AssemblyShortCompanyAttribute::Constructors ======
    } // AssemblyShortCompanyAttribute class
}
