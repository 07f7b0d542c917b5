/*
 * Error-table entry: the crash report prints its category, description and level, skips that
 * section when Test is EE_None, and leaves out empty fields.
 */
using Mireto.DP.Core.Infrastructure.EngineUnits.Enums;

namespace Mireto.DP.Core.Infrastructure.EngineUnits
{
	public struct TEngineErrorInfo
	{
		public string Category;
		public string Description;
		public int ErrorLevel;
		public TEngineError Test;

		public TEngineErrorInfo(TEngineError test, string category, string description, int errorLevel)
		{
			ErrorLevel = errorLevel;
			Category = category;
			Description = description;
			Test = test;
		}
	}
}
