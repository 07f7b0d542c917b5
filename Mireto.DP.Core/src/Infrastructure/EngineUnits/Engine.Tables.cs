/*
 * Holds the Engine class's shared static state: localized labels, file names and masks, output and
 * CSV settings, Y/N flag strings, and the lookup tables for comparison operators, conversion
 * types, engine errors and script commands. Every field is static, and every field that is not
 * readonly is public and writable, so a value set during one run stays visible to all later
 * callers until something reassigns it. The initializers run once, when the class is first used,
 * so the readonly values are captured then from the resources and the entry assembly.
 */
#define TRACER

using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Mireto.DP.Core.Infrastructure.EngineUnits.Enums;
using Mireto.DP.Core.Infrastructure.EngineUnits.Enums.Commands;
using Mireto.DP.Core.Localization;
using Mireto.DP.PSCore.Extenders;

namespace Mireto.DP.Core.Infrastructure.EngineUnits
{
	public partial class Engine
	{
		/// <summary>
		/// These two labels are copied from EngineRes once, at type initialization, so later
		/// changes to what EngineRes returns are not seen here.
		/// </summary>
		public static readonly String A_Variable = EngineRes.A_Variable;
		public static readonly string NotUsed = EngineRes.NotUsed;
		/// <summary>
		/// Read once from the entry assembly's AssemblyInformationalVersionAttribute through the
		/// AssemblyExtension.GetAttribute helper.
		/// </summary>
		public static readonly string Version = AssemblyExtension.GetAttribute<AssemblyInformationalVersionAttribute>(Assembly.GetEntryAssembly()).InformationalVersion;

		public static string ActualIFN = string.Empty;
		public static string ActualOFN = string.Empty;
		/// <summary>
		/// This buffer holds BuffSize + 1 chars.
		/// </summary>
		public static char[] Buff = new char[BuffSize + 1];
		/// <summary>
		/// The output byte count is kept as text, starting as "0", not as a number.
		/// </summary>
		public static string BytesOutCount = "0";
		/// <summary>
		/// The first and last entries are the markers "$S$" and "$E$", with the six operator tokens
		/// between them at indices 1 through 6.
		/// </summary>
		public static string[] CalcOps = { "$S$", "+", "-", "*", "/", "HIGHEST", "LOWEST", "$E$" };
		public static string ClipboardInpfile = "Clipboard-Inp.txt";
		public static string ClipboardOutfile = "Clipboard-Out.txt";

		/// <summary>
		/// Tokens fall into three groups: "#"-prefixed, plain, and "LEN"-prefixed, followed by word
		/// tokens. Each reversed spelling maps to the same TCompare value as its usual form, so
		/// "#&lt;=" and "#=&lt;" both give Cmp_NLE, and "&gt;=" and "=&gt;" both give Cmp_SGE. The
		/// entries are not ordered by token length, so "&lt;" comes before "&lt;=".
		/// </summary>
		public static TComparisons[] Comparisons =
		{
			new TComparisons("#<", TCompare.Cmp_NLT),
			new TComparisons("#<=", TCompare.Cmp_NLE),
			new TComparisons("#<>", TCompare.Cmp_NNE),
			new TComparisons("#=", TCompare.Cmp_NEQ),
			new TComparisons("#=<", TCompare.Cmp_NLE),
			new TComparisons("#=>", TCompare.Cmp_NGE),
			new TComparisons("#>", TCompare.Cmp_NGT),
			new TComparisons("#>=", TCompare.Cmp_NGE),
			new TComparisons("^", TCompare.Cmp_IN),
			new TComparisons("~", TCompare.Cmp_NI),
			new TComparisons("=", TCompare.Cmp_SEQ),
			new TComparisons("<>", TCompare.Cmp_SNE),
			new TComparisons("<", TCompare.Cmp_SLT),
			new TComparisons(">", TCompare.Cmp_SGT),
			new TComparisons("<=", TCompare.Cmp_SLE),
			new TComparisons("=<", TCompare.Cmp_SLE),
			new TComparisons("=>", TCompare.Cmp_SGE),
			new TComparisons(">=", TCompare.Cmp_SGE),
			new TComparisons("IS", TCompare.Cmp_SA),
			new TComparisons("LEN<", TCompare.Cmp_LLT),
			new TComparisons("LEN<=", TCompare.Cmp_LLE),
			new TComparisons("LEN<>", TCompare.Cmp_LNE),
			new TComparisons("LEN=", TCompare.Cmp_LEQ),
			new TComparisons("LEN=<", TCompare.Cmp_LLE),
			new TComparisons("LEN=>", TCompare.Cmp_LGE),
			new TComparisons("LEN>", TCompare.Cmp_LGT),
			new TComparisons("LEN>=", TCompare.Cmp_LGE),
			new TComparisons("LONGER", TCompare.Cmp_LG),
			new TComparisons("SAMELEN", TCompare.Cmp_SL),
			new TComparisons("SHORTER", TCompare.Cmp_SH),
			new TComparisons("MATCHES", TCompare.Cmp_MA),
			new TComparisons("COMPRISES", TCompare.Cmp_CO)
		};

		/// <summary>
		/// Allocated with 11 bytes, all zero until written.
		/// </summary>
		public static byte[] CvtTypArray = new byte[11];

		// indices are zero-based, must keep in sync
		public static string CvtTypCodes = "I1U I1S I2U I2S I4U I4S I8S R4S R6S R8S R10S R8$ HEX BIN BIC";
		/// <summary>
		/// Each key character lines up by position with the space-separated code of the same index
		/// in CvtTypCodes and with the same index in CvtTypLens. All three have 15 entries. For
		/// example, 'A' at index 0 pairs with "I1U" and length 1, 'G' at index 6 pairs with "I8S"
		/// and length 8, and '$' at index 11 pairs with "R8$" and length 8. The index counts tokens
		/// in CvtTypCodes, not character offsets.
		/// </summary>
		public static string CvtTypKeys = "ABCDEFGQRST$XYZ";
		/// <summary>
		/// The last three lengths, for HEX, BIN and BIC, are 0, while the others give byte widths
		/// from 1 to 10.
		/// </summary>
		public static byte[] CvtTypLens = { 1, 1, 2, 2, 4, 4, 8, 4, 6, 8, 10, 8, 0, 0, 0 };
		/// <summary>
		/// Starts as an empty array rather than null, so Length reads 0 before the first
		/// assignment.
		/// </summary>
		public static char[] Data = new char[0];

		/// <summary>
		/// This defaults to '\0' until it is assigned.
		/// </summary>
		public static char DelimChar;

		/// <summary>
		/// Starts as EE_Impossible, not EE_None, so until something assigns it the state reads as
		/// the internal-error entry with code 255.
		/// </summary>
		public static TEngineError EngineError = TEngineError.EE_Impossible;

		/// <summary>
		/// Each entry pairs an error value with a category text, a message text and a numeric code.
		/// The codes rise in array order from 0 for EE_None to 255 for EE_Impossible; for example,
		/// EE_MaxReadSize carries 171.
		/// </summary>
		public static TEngineErrorInfo[] EngineErrors =
		{
			new TEngineErrorInfo(TEngineError.EE_None, EngineRes.Success, EngineRes.NoErrors, 0),
			new TEngineErrorInfo(TEngineError.EE_EngineCancel, EngineRes.UserAction, EngineRes.Cancel, 1),
			new TEngineErrorInfo(TEngineError.EE_NumericExpected, EngineRes.Parsing, EngineRes.NumericExpected, 80),
			new TEngineErrorInfo(TEngineError.EE_ParseFET, EngineRes.Parsing, EngineRes.ReversedIndices, 100),
			new TEngineErrorInfo(TEngineError.EE_ReadUntilHitEOF, EngineRes.Parsing, EngineRes.UnexpectedEOF, 110),
			new TEngineErrorInfo(TEngineError.EE_ReadForHitEOF, EngineRes.Parsing, EngineRes.UnexpectedEOF, 120),
			new TEngineErrorInfo(TEngineError.EE_LookupDataNotFound, EngineRes.Parsing, EngineRes.LookupDataNotFound, 130),
			new TEngineErrorInfo(TEngineError.EE_BadParm, EngineRes.Parameter, EngineRes.IncorrectParameter, 140),
			new TEngineErrorInfo(TEngineError.EE_Script, EngineRes.Script, Localization.Common.ScriptError, 145),
			new TEngineErrorInfo(TEngineError.EE_BookmarkNotFound, EngineRes.Coding, EngineRes.BookmarkNotFound, 150),
			new TEngineErrorInfo(TEngineError.EE_CmdOutOfContext, EngineRes.Coding, EngineRes.CommandOutOfContext, 160),
			new TEngineErrorInfo(TEngineError.EE_MaxDataSize, EngineRes.ParsingEngineConstraints, EngineRes.DataBufferExceeded, 170),
			new TEngineErrorInfo(TEngineError.EE_MaxReadSize, EngineRes.ParsingEngineConstraints, EngineRes.ReadBufferExceeded, 171),
			new TEngineErrorInfo(TEngineError.EE_NotSupported, EngineRes.ParsingEngineConstraints, EngineRes.FunctionNotSupported, 200),
			new TEngineErrorInfo(TEngineError.EE_LookupFileData, EngineRes.ExternalErrors, EngineRes.LookupFileDataNotUsable, 210),
			new TEngineErrorInfo(TEngineError.EE_FileProblem, EngineRes.ExternalErrors, EngineRes.FileProblem, 220),
			new TEngineErrorInfo(TEngineError.EE_CompileError, EngineRes.CompilationErrors, EngineRes.CouldNotCompileScript, 240),
			new TEngineErrorInfo(TEngineError.EE_Arithmetic, EngineRes.ArithmeticError, EngineRes.UnableToPerformCalculation, 250),
			new TEngineErrorInfo(TEngineError.EE_OpenEngine, EngineRes.ParsingEngineSelfcheck, EngineRes.InternalErrorDuringOpenEngine, 254),
			new TEngineErrorInfo(TEngineError.EE_Impossible, EngineRes.ParsingEngineSelfcheck, EngineRes.InternalError, 255)
		};

		/// <summary>
		/// These are the fixed input and output file names, alongside the clipboard file names
		/// above.
		/// </summary>
		public static string FallbackInpfile = "ParseInp.txt";
		public static string FallbackOutfile = "ParseOut.txt";

		/// <summary>
		/// The input-file mask stack is held as a single string, not a collection.
		/// </summary>
		public static string IFNMask = string.Empty;
		public static string IFNMaskStack = string.Empty;
		public static string IFNPath = string.Empty;
		public static string InputFileBytes = string.Empty;
		public static string LogMsgLastAIFN = string.Empty;
		/// <summary>
		/// This list of lookup-file keys is shared by all callers and starts empty.
		/// </summary>
		public static List<TLuKeys> LuFiles = new List<TLuKeys>();
		public static string OFNMask = String.Empty;
		public static string OptionX = String.Empty;
		public static string OptionY = String.Empty;
		public static string OptionZ = String.Empty;
		/// <summary>
		/// The CSV output settings are all strings that start empty. EnginePlus.OpenEnginePlus sets
		/// OutCSVSepChar to ",".
		/// </summary>
		public static string OutCSVDefQS = String.Empty;
		public static string OutCSVMaxWidth = String.Empty;
		public static string OutCSVMaxWidthQ = String.Empty;
		public static string OutCSVMinWidth = String.Empty;
		public static string OutCSVMinWidthQ = String.Empty;
		public static string OutCSVQuoteChar = String.Empty;
		public static string OutCSVQuoteCharD = String.Empty;
		public static string OutCSVRec = String.Empty;
		public static string OutCSVSepChar = String.Empty;
		public static string OutCSVStdSeparator = String.Empty;
		/// <summary>
		/// Index 0 holds "(undetermined)" and the last index holds "(unknown)". The command names
		/// between them are sorted by ordinal name, from "=" and "Add" through "YesNo". Each entry
		/// carries a name, a flag, two numbers and a CommandTypeFlags category: None, Advanced,
		/// Binary or Auxilary.
		/// </summary>
		public static CmdSpecs[] ParseCommands =
		{
			new CmdSpecs("(undetermined)", false, 2003, 0, CommandTypeFlags.None),
			new CmdSpecs("=", true, 2003, 1, CommandTypeFlags.None),
			new CmdSpecs("Add", true, 1985, 1, CommandTypeFlags.Advanced),
			new CmdSpecs("AddDays", false, 2005, 4, CommandTypeFlags.None),
			new CmdSpecs("AddWeekDays", false, 2005, 4, CommandTypeFlags.None),
			new CmdSpecs("Again", false, 1987, 0, CommandTypeFlags.None),
			new CmdSpecs("AlphaNumPatt", true, 2003, 1, CommandTypeFlags.None),
			new CmdSpecs("Begin", false, 1986, 0, CommandTypeFlags.None),
			new CmdSpecs("BinaryToText", true, 2005, 2, CommandTypeFlags.Binary),
			new CmdSpecs("Bookmark", false, 2003, 2, CommandTypeFlags.Advanced),
			new CmdSpecs("Break", false, 2004, 0, CommandTypeFlags.None),
			new CmdSpecs("Calc", true, 1987, 3, CommandTypeFlags.Advanced),
			new CmdSpecs("CalcBinary", true, 2005, 3, CommandTypeFlags.Binary),
			new CmdSpecs("CalcReal", true, 1987, 3, CommandTypeFlags.Advanced),
			new CmdSpecs("Call", false, 2005, 1, CommandTypeFlags.Advanced),
			new CmdSpecs("Change", false, 1985, 3, CommandTypeFlags.None),
			new CmdSpecs("ChangeCase", true, 1985, 1, CommandTypeFlags.None),
			new CmdSpecs("Cols", true, 2003, 2, CommandTypeFlags.None),
			new CmdSpecs("CompareCtrl", false, 2005, 1, CommandTypeFlags.Advanced),
			new CmdSpecs("Config", false, 2005, 0, CommandTypeFlags.Auxilary),
			new CmdSpecs("Continue", false, 2004, 0, CommandTypeFlags.None),
			new CmdSpecs("DateTimeFormat", true, 1986, 3, CommandTypeFlags.None),
			new CmdSpecs("DayOfTheWeek", true, 2005, 3, CommandTypeFlags.None),
			new CmdSpecs("Dec", false, 1988, 1, CommandTypeFlags.None),
			new CmdSpecs("Done", false, 1985, 0, CommandTypeFlags.None),
			new CmdSpecs("Else", false, 1986, 0, CommandTypeFlags.None),
			new CmdSpecs("End", false, 1986, 0, CommandTypeFlags.None),
			new CmdSpecs("Exit", false, 2005, 0, CommandTypeFlags.Advanced),
			new CmdSpecs("FileDone", false, 1988, 0, CommandTypeFlags.Auxilary),
			new CmdSpecs("FileInit", false, 1988, 0, CommandTypeFlags.Auxilary),
			new CmdSpecs("FindPosn", true, 1985, 2, CommandTypeFlags.Advanced),
			new CmdSpecs("Inc", false, 1988, 1, CommandTypeFlags.None),
			new CmdSpecs("Insert", false, 1985, 3, CommandTypeFlags.Advanced),
			new CmdSpecs("KeepChar", false, 2003, 2, CommandTypeFlags.None),
			new CmdSpecs("Len", true, 1985, 1, CommandTypeFlags.None),
			new CmdSpecs("LogDb", false, 2004, 1, CommandTypeFlags.None),
			new CmdSpecs("LogMsg", false, 2004, 1, CommandTypeFlags.None),
			new CmdSpecs("LogMsgLF", false, 2004, 0, CommandTypeFlags.None),
			new CmdSpecs("Lookup", true, 1988, 2, CommandTypeFlags.Advanced),
			new CmdSpecs("LookupFile", false, 1988, 2, CommandTypeFlags.Advanced),
			new CmdSpecs("MassChange", false, 2005, 2, CommandTypeFlags.Advanced),
			new CmdSpecs("NextFile", false, 2005, 0, CommandTypeFlags.None),
			new CmdSpecs("NextRecord", false, 2003, 0, CommandTypeFlags.None),
			new CmdSpecs("NextStep", false, 2003, 0, CommandTypeFlags.None),
			new CmdSpecs("Now", true, 2005, 0, CommandTypeFlags.None),
			new CmdSpecs("Numeric", true, 1985, 1, CommandTypeFlags.None),
			new CmdSpecs("Odb", false, 2004, 1, CommandTypeFlags.None),
			new CmdSpecs("OutCSV", false, 2004, 1, CommandTypeFlags.None),
			new CmdSpecs("OutEnd", false, 1985, 1, CommandTypeFlags.None),
			new CmdSpecs("OutFile", false, 1985, 1, CommandTypeFlags.Advanced),
			new CmdSpecs("OutNull", false, 1985, 0, CommandTypeFlags.None),
			new CmdSpecs("Output", false, 1985, 1, CommandTypeFlags.None),
			new CmdSpecs("Outruler", false, 2003, 1, CommandTypeFlags.None),
			new CmdSpecs("Overlay", false, 1985, 3, CommandTypeFlags.Advanced),
			new CmdSpecs("Padded", true, 1985, 2, CommandTypeFlags.None),
			new CmdSpecs("Parse", true, 1985, 2, CommandTypeFlags.Advanced),
			new CmdSpecs("ParseName", false, 2005, 7, CommandTypeFlags.None),
			new CmdSpecs("PlaySound", false, 2009, 1, CommandTypeFlags.None),
			new CmdSpecs("Plural", true, 2005, 2, CommandTypeFlags.None),
			new CmdSpecs("PostToURL", false, 2009, 7, CommandTypeFlags.Binary),
			new CmdSpecs("Procedure", false, 2005, 1, CommandTypeFlags.Advanced),
			new CmdSpecs("Que", true, 2005, 3, CommandTypeFlags.Advanced),
			new CmdSpecs("ReadEOF", true, 1985, 0, CommandTypeFlags.Advanced),
			new CmdSpecs("ReadFor", true, 1985, 1, CommandTypeFlags.Advanced),
			new CmdSpecs("ReadNext", false, 1985, 0, CommandTypeFlags.Advanced),
			new CmdSpecs("ReadUntil", true, 1985, 1, CommandTypeFlags.Advanced),
			new CmdSpecs("Rewind", false, 1985, 1, CommandTypeFlags.Advanced),
			new CmdSpecs("Rounding", false, 1987, 1, CommandTypeFlags.Advanced),
			new CmdSpecs("ScanFollow", true, 2005, 2, CommandTypeFlags.None),
			new CmdSpecs("ScanPosn", false, 1990, 4, CommandTypeFlags.Advanced),

			new CmdSpecs("SendToDB", false, 2009, 3, CommandTypeFlags.Binary),

			new CmdSpecs("SetFromFile", true, 2004, 1, CommandTypeFlags.Advanced),
			new CmdSpecs("ShowNote", false, 1990, 1, CommandTypeFlags.None),
			new CmdSpecs("SplitCSV", true, 2005, 1, CommandTypeFlags.Advanced),
			new CmdSpecs("Stop", false, 1985, 0, CommandTypeFlags.None),
			new CmdSpecs("Sub", true, 1985, 1, CommandTypeFlags.Advanced),
			new CmdSpecs("TaskDone", false, 2003, 0, CommandTypeFlags.Auxilary),
			new CmdSpecs("TaskInit", false, 2003, 0, CommandTypeFlags.Auxilary),
			new CmdSpecs("TextToBinary", true, 2005, 2, CommandTypeFlags.Binary),
			new CmdSpecs("TrimChar",
				false, 1985, 1, CommandTypeFlags.None),
			new CmdSpecs("YesNo", true, 2003, 3, CommandTypeFlags.Advanced),
			new CmdSpecs(
				"(unknown)",
				false, 2003, 0, CommandTypeFlags.None)
		};

		public static string PcU = String.Empty;
		/// <summary>
		/// Like Data, these buffers start as empty arrays, so their Length is 0 before first use.
		/// </summary>
		public static char[] PrevData = new char[0];
		public static string ReadLines = string.Empty;
		public static char[] ReadString = new char[0];
		/// <summary>
		/// Both step names start as the text "None" rather than empty.
		/// </summary>
		public static string ScriptStepName = "None";
		public static char[] SFFVar = new char[0];
		public static string ShowNoteMsg = String.Empty;
		public static string ShowPPSNoteMsg = String.Empty;
		public static string StepName = "None";
		/// <summary>
		/// Flags are stored as "Y"/"N" strings. YNEndOfData starts as "Y", and test mode and
		/// wildcarding start as "N". The appending and clipboard flags start empty, which is
		/// neither value.
		/// </summary>
		public static string YNAppendingOutput = String.Empty;
		public static string YNClipboardOutput = String.Empty;
		public static string YNEndOfData = "Y";
		public static string YNTestMode = "N";
		public static string YNWildcarding = "N";
		/// <summary>
		/// This event is created unsignaled, so WaitOne blocks until Set is called. Each Set
		/// releases one waiter and then resets automatically.
		/// </summary>
		private static readonly AutoResetEvent waitDownloadHandle = new AutoResetEvent(false);

		/// <summary>
		/// The lock object.
		/// </summary>
		private static readonly object m_lockerObj = new object();
	}
}
