using System;

namespace Mireto.DP.Core.Infrastructure.EngineUnits.Exceptions
{
	/// <summary>
	/// Emit by READ_RECORD when moving to the next record, not a true Exception
	/// </summary>
	public class ENextRecord : Exception
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public ENextRecord()
		{
		}
	}
}
