using System;

namespace Mireto.DP.Core.Infrastructure.EngineUnits.Exceptions
{
	/// <summary>
	/// Emitted by OPENX when moving to the next file, not a true Exception.
	/// </summary>
	public class ENextFile : Exception
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public ENextFile()
		{
		}
	}
}
