/*
 * Carries a file name and a scramble type as event data; the name is fixed at construction, while
 * the type can still be changed afterwards.
 */
using System;
using Mireto.DP.Core.Infrastructure.ScryptUnits;

namespace Mireto.DP.Core.Common.EventArguments
{
	public class ScrambleEventArgs : EventArgs
	{
	    public string FileName
	    {
	        get;
	        private set;
	    }

	    public ScrambleType ScrambleType
	    {
	        get;
	        set;
	    }

        /// <summary>
        /// Chains to the two-argument constructor with ScrambleType.None.
        /// </summary>
        public ScrambleEventArgs(string fileName)
	        : this(fileName, ScrambleType.None)
	    {
	    }

        public ScrambleEventArgs(string fileName, ScrambleType scrambleType)
        {
            this.FileName = fileName;
            this.ScrambleType = scrambleType;
        }
	}
}
