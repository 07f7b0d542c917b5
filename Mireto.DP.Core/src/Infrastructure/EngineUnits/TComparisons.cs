/*
 * Pairs a comparison type string with its TCompare value; the constructor only stores both fields.
 */
using Mireto.DP.Core.Infrastructure.EngineUnits.Enums.Commands;

namespace Mireto.DP.Core.Infrastructure.EngineUnits
{
	public struct TComparisons
	{
		public TCompare Cmp;
		public string CompType;

		public TComparisons(string compType, TCompare cmp)
		{
			CompType = compType;
			Cmp = cmp;
		}
	}
}
