using System;

namespace Mireto.DP.Core.Infrastructure.EngineUnits.Exceptions
{
	/// <summary>
	/// Emitted by RUN_STEP when moving on to next step, not a true Exception
	/// </summary>
	public class ENextStep : Exception
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public ENextStep()
		{
		}
	}
}
