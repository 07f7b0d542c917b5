using System;

namespace Mireto.DP.Core.Infrastructure.EngineUnits.Enums
{
	/// <summary>
	/// Engine errors. Each of the first twenty values is the index of its entry in Engine.EngineErrors;
	/// the other names stand for one of those entries.
	/// </summary>
	public enum TEngineError
	{
		EE_None = 0,
		EE_EngineCancel,
		EE_NumericExpected,
		EE_ParseFET,
		EE_ReadUntilHitEOF,
		EE_ReadForHitEOF,
		EE_LookupDataNotFound,
		EE_BadParm,
		EE_Script,
		EE_BookmarkNotFound,
		EE_CmdOutOfContext,
		EE_MaxDataSize,
		EE_MaxReadSize,
		EE_NotSupported,
		EE_LookupFileData,
		EE_FileProblem,
		EE_CompileError,
		EE_Arithmetic,
		EE_OpenEngine,
		EE_Impossible,

		EE_UserAbort6 = EE_Impossible,
		Crash = EE_BadParm,
		EE_Access = EE_LookupFileData,
		EE_Unimplemented = EE_LookupFileData,
		EE_EOF = EE_ReadForHitEOF,
		EE_NoDelimiter = EE_ReadUntilHitEOF,
		EE_TooLong = EE_MaxReadSize,
		EE_Obsolete = EE_NotSupported
	}

	/// <summary>Input and output file formats ($CfgInpFileType, $CfgOutFileType).</summary>
	public enum TFileFormat
	{
		ffmtUnknown,
		ffmtDelimited,
		ffmtText,
		ffmtTextLF,
		ffmtTextCR,
		ffmtBinary,
		ffmtHtmlDelimited
	}

	/// <summary>Kinds of a command; Advanced and Binary commands are licence features.</summary>
	[Flags]
	public enum CommandTypeFlags
	{
		None = 0,
		Auxilary = 1,
		Advanced = 2,
		Binary = 4
	}

	/// <summary>Operators of Engine.CalcOps, by index.</summary>
	public enum TCalcOps
	{
		Calc_Start,
		Calc_Plus,
		Calc_Minus,
		Calc_Times,
		Calc_Divide,
		Calc_Highest,
		Calc_Lowest,
		Calc_End
	}

	/// <summary>Which match a scan reports.</summary>
	public enum Tfp_posn
	{
		fp_any,
		fp_first,
		fp_last
	}
}
