/*
 * Carries a file name and a scramble type as event data; the name is fixed when the object is
 * built, while the scramble type can be changed later.
 */
using Mireto.DP.Core.Infrastructure.ScryptUnits;
using System;

namespace Mireto.DP.Core.Common.EventArguments
{
    public class ScrambleEventArgs : EventArgs
    {
        #region Fields
        private string _fileName;
        private ScrambleType _scrambleType;
        #endregion

        #region Properties
        public string FileName
        {
            get { return this._fileName; }
            // Only the constructor sets this, so handlers cannot change the file name.
            private set { this._fileName = value; }
        }
        public ScrambleType ScrambleType
        {
            get { return this._scrambleType; }
            // Public, so any holder of the object may replace the type.
            set { this._scrambleType = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Chains to the two-argument constructor with ScrambleType.None.
        /// </summary>
        public ScrambleEventArgs(string fileName)
            : this(fileName, ScrambleType.None)
        { }
        public ScrambleEventArgs(string fileName, ScrambleType scrambleType)
        {
            this.FileName = fileName;
            this.ScrambleType = scrambleType;
        }
        #endregion
    }
}
