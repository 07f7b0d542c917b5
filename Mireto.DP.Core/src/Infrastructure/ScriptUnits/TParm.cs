/*
 * A parameter node that links to the next one through Next. Each node carries a value, an array
 * root and index, a type character, an increment and a from–to range.
 */
namespace Mireto.DP.Core.Infrastructure.ScriptUnits
{
	public class TParm
    {
		public TValue ArrayIdx;
		public TValue ArrayRoot;
		public char VarType;
		public sbyte Increment;
		public TParm Next;
		public int RangeFrom;
		public int RangeTo;
		public TValue Value;
    }
}
