using System;

namespace Mireto.DP.PSCore
{
    ///<summary>Represents about script form info.</summary>
    public class AboutScriptInfo
    {
        //<summary>Gets the script file name.</summary>
        public string ScriptFileName
        {
            // Set only by the constructor, so an instance never changes after it is created.
            get;
            private set;
        }

        //<summary>Gets script copyright.</summary>
        public string Copyright
        {
            get;
            private set;
        }

        //<summary>Gets script version.</summary>
        public string Version
        {
            get;
            private set;
        }

        //<summary>Gets script programmer.</summary>
        public string Programmer
        {
            get;
            private set;
        }

        //<summary>Gets script programmer's email.</summary>
        public string Email
        {
            get;
            private set;
        }

        //<summary>Gets script writing license.</summary>
        public string License
        {
            get;
            private set;
        }

        //<summary>Initializes a new instance of the AboutScriptInfo class.</summary>
        //<param name="scriptFileName">The script file name.</param>
        //<param name="copyright">Script copyright.</param>
        //<param name="version">Script version.</param>
        //<param name="programmer">Script programmer.</param>
        //<param name="email">Script programmer's email.</param>
        //<param name="license">Script programmer's license.</param>
        public AboutScriptInfo(string scriptFileName, string copyright, string version, 
            string programmer, string email, string license)
        {
            // Values are stored exactly as given, with no checks, so any of them may be null or
            // empty.
            ScriptFileName = scriptFileName;
            Copyright = copyright;
            Version = version;
            Programmer = programmer;
            Email = email;
            License = license;
        }
    } // AboutScriptInfo class
}
