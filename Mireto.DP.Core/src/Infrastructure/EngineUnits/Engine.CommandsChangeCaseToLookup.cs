/*
 * Implements a group of static script commands on the partial Engine class: case conversion,
 * column slicing, date formatting and weekday naming, search-based position finding and insertion,
 * character filtering, string length, a log file, and in-memory lookup tables read from delimited
 * text lines. Commands record themselves in the shared ParseCmd, several only when InternalCalling
 * is not set. A command that runs Parse for another wraps the call in
 * InternalCall(true)/InternalCall(false) and then reads the shared PosFrom. Log output goes
 * through the shared swLogMsgFile writer, which LogMsgInit must open before LogMsg is used and
 * LogMsgDone closes. Lookup tables sit in the shared LuFiles collection, and LookupFile_get_field
 * splits fields off a text line that LookupFile_add_key stores as key/data pairs.
 */
namespace Mireto.DP.Core.Infrastructure.EngineUnits;

using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Mireto.DP.Core.Helpers.AlwaysUnits;
using Mireto.DP.Core.Infrastructure.EngineUnits.Enums;
using Mireto.DP.Core.Infrastructure.EngineUnits.Enums.Commands;
using Mireto.DP.Core.Infrastructure.ScriptUnits;
using Mireto.DP.Core.Localization;

public partial class Engine {
	#region Engine ChangeCase

	// This Routine Converts the case of a string.
	//   source    = The string to be converted.
	//   opt = H = Honccaps
	//            U = Upper
	//            L = Lower
	//            C = Capitalize
	//            N = NoChange
	public static string ChangeCase(string source, string option) {
		// Sets the command only when this is not an internal call, so an outer engine command that
		// calls ChangeCase keeps its own ParseCmd.
		if (!InternalCalling) ParseCmd = TParseCmd.pcmdChangeCase;

		string result;
		char cx;
		int cs;
		String[] sa;
		// An empty option is reported before abbreviation is attempted, with the source and option
		// as the crash parameters.
		if (option == string.Empty) {
			sa = new string[] { source, option };
			CmdCrash(TEngineError.EE_BadParm, EngineRes.OptionListIsEmpty, sa);
		}

		// TersifyChar reduces the option to a single letter. The membership test below reports
		// anything outside "HULCN" as an invalid or ambiguous option.
		cx = TersifyChar(option, "HULCN", "HardCaps Uppercase Lowercase Capitalize NoChange");
		if ("HULCN".IndexOf(cx) == -1) {
			sa = new string[] { source, option };
			CmdCrash(TEngineError.EE_BadParm, string.Format(EngineRes.InvalidOrAmbiguousOption, "",
				option, "\r\n", "HardCaps Uppercase Lowercase Capitalize NoChange"), sa);
		}

		// The empty-source shortcut comes after option validation, so a bad option is still
		// reported when the string is empty.
		cs = source.Length;
		if (cs == 0) {
			result = string.Empty;
			return result;
		}
		switch (cx) {
			// 'H' lowercases the whole string before applying the capitalize helper, so no
			// original capitals survive. 'C' applies the same helper to the text as given.
			case 'H':
				source = source.ToLower();
				source = ChangeCase_capitalize(source);
				break;
			case 'U':
				source = source.ToUpper();
				break;
			case 'L':
				source = source.ToLower();
				break;
			case 'C':
				source = ChangeCase_capitalize(source);
				break;
			case 'N':
				break;
			default:
				Crash(TEngineError.EE_Impossible, "ChangeCase-OC", option);
				break;
		}
		result = source;
		return result;
	}
	#endregion

	#region Engine Cols

	/// <summary>
	/// Empty bounds default to "0". Each bound is parsed with Val, and failure is detected through
	/// Always.ValRetCode; to_col is parsed only if from_col parsed. Example: ("abcdef", "", "3")
	/// becomes columns 0..3, which the integer overload turns into "abc".
	/// </summary>
	public static string Cols(string source, string from_col, string to_col)
	 {
		int b_from_col = 0;
		string s_from_col;
		string s_to_col;
		if (!InternalCalling) ParseCmd = TParseCmd.pcmdCols;
		s_from_col = from_col;
		if (s_from_col == string.Empty) s_from_col = "0";
		s_to_col = to_col;
		if (s_to_col == string.Empty) s_to_col = "0";
		bool error = false;
		int finish_col = 0;
		Val(s_from_col, ref b_from_col, Always.ValRetCode);
		if (Always.ValRetCode != 0) error = true;
		else
		{
			Val(s_to_col, ref finish_col, Always.ValRetCode);
			if (Always.ValRetCode != 0) error = true;
		}
		if (error)
			CmdCrash(TEngineError.EE_BadParm, EngineRes.NonintegerOrNonnumericParameter,
				source, from_col, to_col);
		return Cols(source, b_from_col, finish_col);
	}

	/// <summary>
	/// Columns are 1-based and inclusive. A from_col of zero or less is treated as 1, and to_col is
	/// clipped to the string length. Example: "abcdef" with 2..4 gives Substring(1, 3) = "bcd", and
	/// 2..10 clips to 2..6 and gives "bcdef".
	/// </summary>
	public static string Cols(string source, int from_col, int to_col)
	{
		if (!InternalCalling) ParseCmd = TParseCmd.pcmdCols;

		string result;
		int cs = source.Length;
		if (from_col <= 0) from_col = 1;
		// The result is empty for an empty source, a reversed range, or a start beyond the last
		// character, so Substring never receives a negative length or an out-of-range start.
		if (cs == 0 || from_col > to_col || from_col > cs) result = string.Empty;
		else
		{
			if (to_col > cs) to_col = cs;
			result = source.Substring(from_col - 1, to_col - from_col + 1);
		}
		return result;
	}
	#endregion

	#region Engine DateTimeFormat
	///// <summary>
	///// Converts the dates of 3 parameters (yy, mm, dd) to a user-defined format according to 
	///// the "fmt" parameter which is not specified here.  Therefore, Y/?N/?D is used signifying
	///// a basic date that has Year, Numeric Month then Day.
	///// </summary>
	public static string DateTimeFormat(string yy, string mm, string dd, string hh,
		string mn, string ss)
	{
		// The default format string is passed through unchanged to the seven-parameter overload.
		return DateTimeFormat(yy, mm, dd, hh, mn, ss, "Y/?N/?D");
	}

	///// <summary>
	///// Converts the dates of 3 parameters (yy, mm, dd) to a user-defined format according to 
	///// the "fmt" parameter.
	///// </summary>
	///// <param name="yy">year to convert</param>
	///// <param name="mm">month to convert</param>
	///// <param name="dd">day to convert</param>
	///// <param name="hh">hour (24 hour clock) to convert</param>
	///// <param name="mn">minutes to convert</param>
	///// <param name="ss">seconds to convert</param>
	///// <param name="fmt">The format the date and time are to be delivered in.</param>
	///// <returns>The formatted date and time.</returns>
	public static string DateTimeFormat(string yy, string mm, string dd, string hh,
		string mn, string ss, string fmt)
	{
		ushort nYear = 0;
		ushort nMonth = 0;
		ushort nDay = 0;
		ushort iHour = 0;
		ushort iMin = 0;
		ushort iSec = 0;
		// Unlike most commands here, this sets ParseCmd even when called internally.
		ParseCmd = TParseCmd.pcmdDateTimeFormat;
		// The string parts are converted into ushort year/month/day and hour/minute/second values
		// through ref outputs before Always.DateTimeFormat formats them.
		StringYMDtoWords(yy, mm, dd, ref nYear, ref nMonth, ref nDay);
		StringHMStoWords(hh, mn, ss, ref iHour, ref iMin, ref iSec);
		return Always.DateTimeFormat(nYear, nMonth, nDay, iHour, iMin, iSec, fmt);
	}
	#endregion

	#region Engine DayOfTheWeek

	/// <summary>
	/// Reports a weekday-list or date problem as EE_BadParm, passing the date parts and the list as
	/// the crash parameters.
	/// </summary>
	public static void DayOfTheWeek_boink(string msg, string yy,
		string mm, string dd, string days_list)
	{
		CmdCrash(TEngineError.EE_BadParm, msg, yy, mm, dd, days_list);
	}

	/// <summary>
	/// Numbers the .NET weekdays 1 for Sunday through 7 for Saturday. This matches the
	/// left-to-right order of names expected in the weekday list, so the number is the count of
	/// separators to pass.
	/// </summary>
	private static int DayOfWeek2Int(DayOfWeek dw)
	{
		int Result = 0;
		switch (dw)
		{
			case DayOfWeek.Friday:
				Result = 6;
				break;
			case DayOfWeek.Monday:
				Result = 2;
				break;
			case DayOfWeek.Saturday:
				Result = 7;
				break;
			case DayOfWeek.Sunday:
				Result = 1;
				break;
			case DayOfWeek.Thursday:
				Result = 5;
				break;
			case DayOfWeek.Tuesday:
				Result = 3;
				break;
			case DayOfWeek.Wednesday:
				Result = 4;
				break;
		}
		return Result;
	}

	/// <summary>
	/// This function determines the name of the weekday.
	/// NOTE: if the list does not contain at least seven days, 
	///    it's errorish and will display an error message.
	/// </summary>
	/// <param name="yy">The year being tested.</param>
	/// <param name="mm">The month being tested.</param>
	/// <param name="dd">The day being tested.</param>
	/// <param name="InDays_list">A list of the 7 weekday names, each preceded by the separator
	/// character that is the first character of the list.
	/// The first (leftmost) name in the list represents Sunday,
	/// And the last (rightmost) name in the list represents Saturday.
	/// An example would be: ',Sun,Mon,Tue,Wed,Thu,Fri,Sat'.
	/// NOTE: Any truncation of a weekday name is acceptable.</param>
	/// <returns>The day of the week specified by the date parameters.</returns>
	public static string DayOfTheWeek(string yy, string mm, string dd, string InDays_list)
	{
		myString days_list = new myString(InDays_list);
		ushort nDay, nMonth, nYear;
		nDay = 0;
		nMonth = 0;
		nYear = 0;
		if (!InternalCalling)
		{
			ParseCmd = TParseCmd.pcmdDayOfTheWeek;
		}
		// The minimum length of 14 corresponds to seven separators, each followed by a
		// one-character name.
		int nDaysLen = days_list.Length;
		if (nDaysLen < 14)
		{
			DayOfTheWeek_boink(string.Format(EngineRes.TheWeekdaysListIsIncomplete, "\r\n"), yy, mm, dd, days_list.Str);
		}
		StringYMDtoWords(yy, mm, dd, ref nYear, ref nMonth, ref nDay);
		// new DateTime throws ArgumentOutOfRangeException if the converted year, month and day do
		// not form a valid date.
		int iDOW = DayOfWeek2Int(new DateTime(nYear, nMonth, nDay).DayOfWeek);
		// The separator is the list's first character. Positions in this method are 1-based, as
		// the final Substring(idx - 1, ...) conversion shows.
		char spac = days_list[1];
		int iNumber = 0;
		int ndlen = nDaysLen - 1;
		int idx = 0;
		// Walks idx forward, counting separators until the iDOW-th one, which leaves idx on the
		// separator before the wanted name. Reaching the last position first means the list has
		// fewer than seven separators.
		while (iNumber < iDOW)
		{
			if (idx == ndlen)
			{
				DayOfTheWeek_boink(EngineRes.The_weekdays_list_does_not_contain_7_days, yy, mm, dd, days_list.Str);
			}
			else
			{
				idx++;
			}
			if (days_list[idx] == spac)
			{
				iNumber++;
				if (iNumber != iDOW)
				{
					continue;
				}
				break;
			}
		}
		// Trace for a Monday (iDOW 2) with ",Sun,Mon,Tue,Wed,Thu,Fri,Sat": the second separator is
		// at position 5, so idx becomes 6, the 'M'.
		idx++;
		int fPosn = idx;
		// Advances fPosn to the character before the next separator. For the last name it runs to
		// nDaysLen, so Saturday takes everything to the end of the list.
		while (fPosn < nDaysLen)
		{
			fPosn++;
			if (days_list[fPosn] == spac)
			{
				fPosn--;
				break;
			}
		}
		// Continuing the Monday trace: fPosn stops at 8, so Substring(5, 3) yields "Mon". A
		// truncated name such as ",S,M,T,W,T,F,S" works the same way.
		return days_list.Str.Substring(idx - 1, fPosn - idx + 1);
	}
	#endregion

	#region Engine FindPosn

	public static bool FindPosn(ref TValue position, string source, string decap)
	{
		// The TValue overloads copy DataPtr into a local string, call the string overload, and
		// write the result back. The short forms default parse_control to "Include MatchCase".
		string p = position.DataPtr;
		bool r = FindPosn(ref p, source, decap, "Include MatchCase");
		position.DataPtr = p;
		return r;
	}

	public static bool FindPosn(ref TValue position, string source, string decap, string parse_control)
	{
		string p = position.DataPtr;
		bool r = FindPosn(ref p, source, decap, parse_control);
		position.DataPtr = p;
		return r;
	}

	public static bool FindPosn(ref string position, string source, string decap)
	{
		return FindPosn(ref position, source, decap, "Include MatchCase");
	}

	public static bool FindPosn(ref string position, string source, string decap, string parse_control)
	{
		ParseCmd = TParseCmd.pcmdFindPosn;
		// The position is reset to "0" first, so an empty source or a failed search leaves "0" as
		// well as returning false.
		position = "0";
		if (source == string.Empty) return false;
		// Parse is bracketed with InternalCall(true)/InternalCall(false) so that it runs as part
		// of FindPosn. The match position is then read from the shared PosFrom, where 0 means no
		// match.
		InternalCall(true);
		Parse(ref source, decap, "", parse_control);
		InternalCall(false);
		if (PosFrom == 0) return false;
		// The 1-based match position is returned as a decimal string, for example "3".
		position = PosFrom.ToString();
		return true;
	}
	#endregion

	#region Engine Ins

	public static bool Ins(ref TValue source, string decap, string insert_string)
	{
		string s = source.DataPtr;
		bool r = Ins(ref s, decap, insert_string, "Include MatchCase");
		source.DataPtr = s;
		return r;
	}

	public static bool Ins(ref TValue source, string decap, string insert_string, string parse_control)
	{
		string s = source.DataPtr;
		bool r = Ins(ref s, decap, insert_string, parse_control);
		source.DataPtr = s;
		return r;
	}

	public static bool Ins(ref string source, string decap, string insert_string)
	{
		return Ins(ref source, decap, insert_string, "Include MatchCase");
	}

	public static bool Ins(ref string source, string decap, string insert_string, string parse_control)
	{
		ParseCmd = TParseCmd.pcmdIns;
		// With an empty source, insertion succeeds only when decap is also empty, in which case
		// the source becomes the insert string. A non-empty decap cannot match.
		if (source == string.Empty)
		{
			if (decap != string.Empty)
			{
				return false;
			}
			else
			{
				source = insert_string;
				return true;
			}
		}
		InternalCall(true);
		Parse(ref source, decap, "", parse_control);
		InternalCall(false);
		// Returns false both when Parse finds no position and when there is nothing to insert,
		// leaving the source unchanged.
		if (PosFrom == 0) return false;
		if (insert_string == string.Empty) return false;
		// PosFrom is a 1-based insertion point. For "abcdef" and "XY": PosFrom 1 gives "XYabcdef",
		// 3 gives "abXYcdef", and 7 (past the end) gives "abcdefXY".
		if (PosFrom > source.Length) source = source + insert_string;
		else
		{
			if (PosFrom == 1) source = insert_string + source;
			else source = source.Insert(PosFrom - 1, insert_string);
		}
		return true;
	}
	#endregion

	#region Engine KeepChar

	/// <summary>
	/// A routine to keep only a part of a string
	/// </summary>
	public static void KeepChar_copy_good(ref string inSource, ref myString copy_string, int src_len)
	{
		int srcPtr;
		int dstPtr = 0;
		myString source = new myString(inSource);
		// Compacts the source in place, copying each character marked 'Y' down to the next kept
		// slot and skipping the copy when the slot has not moved. Example: "a1b2" with marks
		// "NYNY" becomes "12".
		for (srcPtr = 1; srcPtr <= src_len; srcPtr++)
		{
			if (copy_string[srcPtr] == 'Y')
			{
				dstPtr++;
				if (dstPtr != srcPtr)
					source[dstPtr] = source[srcPtr];
			}
		}
		// Truncating to dstPtr drops the leftover tail after compaction.
		source.Length = dstPtr;
		inSource = source.ToString();
	}

	public static void KeepChar(ref TValue source, string inkeepSpec)
	{
		string s = source.DataPtr;
		KeepChar(ref s, inkeepSpec);
		source.DataPtr = s;
	}

	public static void KeepChar(ref string source, string inkeepSpec)
	{
		myString copy_string = new myString();
		myString keepSpec = new myString(inkeepSpec);
		int i;
		myString keep_item = new myString();
		if (!InternalCalling)
		{
			ParseCmd = TParseCmd.pcmdKeepChar;
		}
		// An empty source or an empty spec leaves the source untouched.
		if (source == string.Empty) { return; }
		int nKsLen = keepSpec.Length;
		if (nKsLen == 0) { return; }
		// A spec that is only the separator lists no items, so nothing is kept.
		if (nKsLen == 1)
		{
			source = string.Empty;
			return;
		}
		// The spec's first character separates items. Each item is either one character to keep or
		// a two-character inclusive range.
		char spac = keepSpec[1];
		int nSrcLen = source.Length;
		// One mark per source character, all starting as 'N'. Every item that matches a character
		// switches its mark to 'Y'.
		copy_string.Length = nSrcLen;
		for (i = 1; i <= nSrcLen; i++) { copy_string[i] = 'N'; }
		int item_start = 1;
		// Splits the spec at each separator. Trace with ",az,09": the first pass stops at the
		// separator at position 4 and takes Substring(1, 2) = "az". The next pass reaches the end
		// and takes Substring(4, 2) = "09". item_start then equals nKsLen and the loop ends.
		while (item_start < nKsLen)
		{
			i = item_start;
			while (i < nKsLen)
			{
				i++;
				if (keepSpec[i] == spac)
				{
					keep_item.Str = keepSpec.Str.Substring(item_start, i - item_start - 1);
					break;
				}
				if (i == nKsLen)
				{
					keep_item.Str = keepSpec.Str.Substring(item_start, i - item_start);
					break;
				}
			}
			item_start = i;
			int nKsLength = keep_item.Length;
			// Empty items, such as those produced by two adjacent separators, are skipped.
			if (nKsLength != 0)
			{
				if (nKsLength == 1)
				{
					char ksChar = keep_item[1];
					for (i = 1; i <= nSrcLen; i++)
					{
						// The source is a plain 0-based string while the marks are 1-based, hence
						// source[i - 1] against copy_string[i].
						if (source[i - 1] == ksChar)
						{
							copy_string[i] = 'Y';
						}
					}
				}
				else
				{
					// Items longer than two characters are reported as an invalid keep
					// specification.
					if (nKsLength > 2)
					{
						CmdCrash(TEngineError.EE_BadParm, String.Format(EngineRes.TheKeepSpecificationIsNotValid, keep_item.Str, "\r\n"),
							A_Variable, keepSpec.Str);
					}
					char d_start, d_end;
					// The two range ends are ordered first, so "90" keeps the same digits as "09".
					if (keep_item[1] <= keep_item[2])
					{
						d_start = keep_item[1];
						d_end = keep_item[2];
					}
					else
					{
						d_start = keep_item[2];
						d_end = keep_item[1];
					}
					for (i = 1; i <= nSrcLen; i++)
					{
						if (source[i - 1] >= d_start && source[i - 1] <= d_end)
						{
							copy_string[i] = 'Y';
						}
					}
				}
			}
			if (item_start == nKsLen) break;
		}
		// All items are applied before compaction, so overlapping items simply mark the same
		// characters again.
		KeepChar_copy_good(ref source, ref copy_string, nSrcLen);
	}
	#endregion
	#region Engine Len
	public static string Len(string string_to_measure)
	{
		ParseCmd = TParseCmd.pcmdLen;
		// The length is returned as a decimal string, for example "0" for an empty string.
		return string_to_measure.Length.ToString();
	}
	#endregion
	#region Engine LogMsg

	public static string LogMsgDefaultFname()
	{
		// The default log name is the parsing project name with "-Log.txt" appended, resolved
		// through Always.PathOrMyDir.
		return Always.PathOrMyDir(EngineInfo.ParsingProject + "-Log.txt");
	}

	public static string GetLogFileName()
	{
		// The default is stored back into EngineInfo.LogMsgFname, so later calls see that name.
		if (EngineInfo.LogMsgFname == string.Empty) EngineInfo.LogMsgFname = LogMsgDefaultFname();
		return Always.PathOrMyDir(EngineInfo.LogMsgFname);
	}

	public static void LogDb(string msg)
	{
		if (!InternalCalling)
		{
			ParseCmd = TParseCmd.pcmdLogDb;
		}
		InternalCall(true);
		// Runs LogMsg as an internal call, so the recorded command stays pcmdLogDb. The message is
		// wrapped by the LogDb_Content format.
		LogMsg(string.Format(LogFileRes.LogDb_Content, msg));
		InternalCall(false);
	}

	public static void LogMsg(string msg)
	{
		LogMsg(msg, false);
	}

	/// <summary>
	/// This routine is used to write to the designated output file, so it contains ordinary messages.
	/// </summary>
	/// <param name="msg"></param>
	/// <param name="show_label"></param>
	public static void LogMsg(string msg, bool show_label)
	{
		if (!InternalCalling)
		{
			ParseCmd = TParseCmd.pcmdLogMsg;
		}
		// LogMsgInit must have opened the writer. Otherwise the call is reported as an impossible
		// state, with the message as the parameter.
		if (!LogMsgFileOpen)
		{
			Crash(TEngineError.EE_Impossible, EngineRes.LogMsgFileNotOpen, msg);
		}
		TextWriter twLogMsgFile = swLogMsgFile;
		if (show_label)
		{
			// The labelled form writes the current input file name, the ReadLines count in
			// brackets, and then the message.
			twLogMsgFile.WriteLine("{0}[{1}] {2}", Always.FileName(ActualIFN), ReadLines, msg);
		}
		else
		{
			twLogMsgFile.WriteLine(msg);
		}
		// Records whether the last line had text. LogMsgLF consults this, so repeated line-feed
		// requests produce at most one blank line in a row.
		LogMsgOkayLF = (msg != string.Empty);
	}

	public static void LogMsgDone()
	{
		// Does nothing if the log was never opened or has already been closed.
		if (!LogMsgFileOpen)
		{
			return;
		}
		LogMsgLF();
		LogMsgSepLine();
		LogMsg(string.Format(LogFileRes.Processing_ended_Success_Message, DateTime.Today, DateTime.Now));
		LogMsgSepLine();
		// On abnormal end, a second block framed by "+" lines is added, naming the error message
		// file.
		if (Abend)
		{
			LogMsgLF();
			LogMsgSepLine("+");
			LogMsg(string.Format(LogFileRes.Processing_ended_Error_Message, EngineInfo.ErrMsgFname));
			LogMsgSepLine("+");
		}
		// Clearing LogMsgFileOpen lets a later LogMsgInit open the log again.
		swLogMsgFile.Close();
		LogMsgFileOpen = false;

	}

	public static void LogMsgHeading(string msg, string line_char, bool surround_with_LFs, int width)
	{
		// The optional blank lines and separator lines are written symmetrically around the
		// heading. An empty line_char suppresses the separators.
		if (surround_with_LFs)
		{
			LogMsgLF();
		}
		if (line_char != string.Empty)
		{
			LogMsgSepLine(line_char, width);
		}
		LogMsg(msg);
		if (line_char != string.Empty)
		{
			LogMsgSepLine(line_char, width);
		}
		if (surround_with_LFs)
		{
			LogMsgLF();
		}
	}

	public static void LogMsgHeadingInputFileName(string line_char, bool surround_with_LFs, int width)
	{
		// The heading is written only when ActualIFN differs from the last file headed, so
		// consecutive messages from one input file share a single heading.
		if (ActualIFN != LogMsgLastAIFN)
		{
			LogMsgLastAIFN = ActualIFN;
			if (surround_with_LFs)
			{
				LogMsgLF();
			}
			if (line_char != string.Empty)
			{
				LogMsgSepLine(line_char, width);
			}
			LogMsg(string.Format(LogFileRes.Input_File_Heading_Message, ActualIFN));
			if (line_char != string.Empty)
			{
				LogMsgSepLine(line_char, width);
			}
			if (surround_with_LFs)
			{
				LogMsgLF();
			}
		}
	}

	/// <summary>
	/// This routine opens the log file and writes the processing-started heading.
	/// </summary>
	public static void LogMsgInit()
	{
		// A second call while the log is open does nothing, so the start banner is written once.
		if (LogMsgFileOpen)
		{
			return;
		}
		// Resetting LogMsgLastAIFN makes the first input file get a heading, and resetting
		// LogMsgOkayLF prevents a leading blank line.
		LogMsgLastAIFN = string.Empty;
		LogMsgOkayLF = false;
		LogMsgFile = new FileInfo(GetLogFileName());
		// FileInfo.CreateText creates the file or overwrites an existing one, so each opening
		// starts an empty log.
		swLogMsgFile = LogMsgFile.CreateText();
		LogMsgFileOpen = true;
		LogMsgSepLine();
		LogMsg(string.Format(LogFileRes.Processing_started_Message, DateTime.Today, DateTime.Now));
		LogMsgSepLine();
		LogMsgLF();
	}

	public static void LogMsgLF()
	{
		ParseCmd = TParseCmd.pcmdLogMsgLF;
		// Writes a blank line only if the previous line had text.
		if (LogMsgOkayLF)
		{
			LogMsg("");
		}
	}

	public static void LogMsgSepLine()
	{
		LogMsgSepLine("=");
	}

	public static void LogMsgSepLine(string line_char)
	{
		LogMsgSepLine(line_char, 76);
	}

	public static void LogMsgSepLine(string line_char, int width)
	{
		// A width of zero or less falls back to 76. The line is built by Padded from an empty
		// string using line_char.
		LogMsg(Padded("", width > 0 ? width : 76, "Left", line_char));
	}
	#endregion

	#region Engine Lookup

	/// <summary>
	/// This function finds a TLuKeys having the name specified
	/// </summary>
	/// <param name="_lookup_name"></param>
	/// <param name="OutLuFiles"></param>
	/// <returns>true if the TLuKeys is found else false.</returns>
	public static bool LuFiles_Find(string _lookup_name, ref TLuKeys OutLuFiles)
	{
		// Linear search with ordinal string equality, so table names are case-sensitive and the
		// first table with the name wins.
		foreach (TLuKeys item in LuFiles)
		{
			if (item.Name == _lookup_name)
			{
				OutLuFiles = item;
				return true;
			}
		}
		return false;
	}

	public static bool Lookup(ref TValue found, string look_for, string lookup_name)
	{
		string f = found.DataPtr;
		bool r = Lookup(ref f, look_for, lookup_name, "MatchCase");
		found.DataPtr = f;
		return r;
	}

	public static bool Lookup(ref TValue found, string look_for, string lookup_name, string control)
	{
		string f = found.DataPtr;
		bool r = Lookup(ref f, look_for, lookup_name, control);
		found.DataPtr = f;
		return r;
	}

	public static bool Lookup(ref string found, string look_for, string lookup_name)
	{
		return Lookup(ref found, look_for, lookup_name, "MatchCase");
	}

	public static bool Lookup(ref string found, string look_for, string lookup_name, string control)
	{
		if (!InternalCalling)
		{
			ParseCmd = TParseCmd.pcmdLookup;
		}
		TLuData lkup_item;
		int key_index;
		// The control text is reduced to 'G' or 'M'. Only 'G' changes the search, so any other
		// result takes the exact-match path.
		char lkup_type = TersifyChar(control, "GM", "IgnoreCase MatchCase");
		TLuKeys lkup_entry;
		TLuData lkup_data;
		bool found_entry;
		int num_luitems;
		string[] sa;
		// A table name is required, at least one table must have been loaded into LuFiles, and the
		// name must match a loaded table. Each failure is reported with the target variable and
		// all arguments.
		if (lookup_name == string.Empty)
		{
			sa = new string[] { A_Variable, look_for, lookup_name, control };
			CmdCrash(TEngineError.EE_BadParm, EngineRes.ShortNameForLookupFileCannotBeNull, sa);
		}
		if (LuFiles == null)
		{
			sa = new string[] { A_Variable, look_for, lookup_name, control };
			CmdCrash(TEngineError.EE_Access, EngineRes.AttemptedLookupWithoutFirstDefiningAnyTablesWithLookupFile, sa);
		}
		lkup_entry = null;
		if (!LuFiles_Find(lookup_name, ref lkup_entry))
		{
			sa = new string[] { A_Variable, look_for, lookup_name, control };
			CmdCrash(TEngineError.EE_Unimplemented, string.Format(EngineRes.Table_name_for_lookup_file_not_previously_defined_by_command, lookup_name, "LookupFile"), sa);
		}
		// The output is cleared only after validation. An empty search key then returns false with
		// an empty result.
		found = string.Empty;
		if (look_for == string.Empty)
		{
			return false;
		}
		// For the 'G' option the search is delegated to the table's Keys_Find, and its data is
		// copied out on success.
		if (lkup_type == 'G')
		{
			lkup_data = null;
			found_entry = lkup_entry.Keys_Find(lkup_entry, look_for, ref lkup_data);
			if (found_entry)
				found = lkup_data.Data;
			return found_entry;
		}
		// The MatchCase path scans the keys in insertion order and returns the first key equal to
		// look_for by ordinal comparison.
		num_luitems = lkup_entry.Keys.Count;
		if (num_luitems == 0) return false;
		for (key_index = 0; key_index < num_luitems; key_index++)
		{
			lkup_item = lkup_entry.Keys[key_index];
			if (lkup_item.Name == look_for)
			{
				found = lkup_entry.Keys[key_index].Data;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// This routine is used to load a LookupFile into memory.  It is okay to call multiple times with a 
	/// different lookup file name, subsequent calls do not release the previously loaded data.
	/// </summary>
	/// <param name="name">The internal name of the table.</param>
	/// <param name="filename">The external name of the LookupFile.</param>
	/// <param name="key_field">The column to use as the key.</param>
	/// <param name="data_field">The column to use as the data.</param>
	public static void LookupFile(string name, string filename, string key_field, string data_field)
	{
		LookupFile(name, filename, key_field, data_field, "");
	}

	/// <summary>
	/// This routine is used to load a LookupFile into memory.  It is okay to call multiple times with a
	/// different lookup file name, subsequent calls do not release the previously loaded data.
	/// </summary>
	/// <param name="name">The internal name of the table.</param>
	/// <param name="filename">The external name of the LookupFile.</param>
	/// <param name="key_field">The column to use as the key.</param>
	/// <param name="data_field">The column to use as the data.</param>
	/// <param name="control">A string of switches controlling how the LookupFile is read.</param>
	public static void LookupFile(string name, string filename, string key_field, string data_field, string control)
	{
		ParseCmd = TParseCmd.pcmdLookupFile;
		// Field numbers are given as text and are converted with GetInteger before the integer
		// overload does the loading.
		int key_field_idx = GetInteger(key_field);
		int data_field_idx = GetInteger(data_field);
		LookupFile(name, filename, key_field_idx, data_field_idx, control);
	}

	public static void LookupFile_luf_data_crash(
		string msg, int tl_num, string tl_save, string name,
		string filename, int key_field, int data_field)
	{
		// The message carries the line number and the line text (through FitParm), so bad data can
		// be located in the lookup file.
		CmdCrash(TEngineError.EE_Access,
			string.Format(EngineRes.LookupFile_luf_data_crash,
				msg, "\r\n\r\n", filename, "\r\n", tl_num, FitParm(tl_save)),
			name, filename, key_field.ToString(), data_field);
	}

	public static void LookupFile_luf_crash(TEngineError errorlevel, string msg,
	string name, string filename, int key_field, int data_field)
	{
		CmdCrash(errorlevel, msg, name, filename, key_field.ToString(),
				 data_field.ToString());
	}

	public static void LookupFile_get_field_add_field_char(char c,
		ref int f_len, ref myString field)
	{
		// f_len is kept in step with the characters appended to the field.
		f_len = f_len + 1;
		field.Items.Add(c);
	}

	public static void LookupFile_get_field_get_encoded_inc_char_dec(
	 int posn, int mult, string enc_data, ref byte enc_char,
	 int tl_num, string tl_save, string name, string filename, int key_field,
	 int data_field)
	{
		// posn is a 1-based index into the digits. Each call adds digit times mult, and digits are
		// processed from least to most significant.
		int digit_value = ("0123456789".IndexOf(
				char.ToUpper(enc_data[posn - 1])));
		if (digit_value == -1)
			LookupFile_luf_data_crash(string.Format(EngineRes.Inappropriate_character_in_decimal_character_string,
					enc_data[posn - 1], enc_data), tl_num, tl_save, name,
					filename, key_field, data_field);
		int mval = digit_value * mult;
		int check = enc_char + mval;
		// The running total is checked against the byte range. For "#256": 6, then 6 + 50 = 56,
		// then 56 + 200 = 256, which exceeds 255 and is reported.
		if (check > 255)
			LookupFile_luf_data_crash(
					string.Format(EngineRes.Decimal_characters_must_be_in_the_range,
					"\r\n", enc_data), tl_num, tl_save, name, filename,
					key_field, data_field);
		enc_char += (byte)mval;
	}

	public static void LookupFile_get_field_get_encoded_inc_char_hex(
	 int posn, int mult, string enc_data, ref byte enc_char,
	 int tl_num, string tl_save, string name, string filename, int key_field,
	 int data_field)
	{
		// ToUpper lets lowercase hex digits such as "$ff" be accepted.
		int digit_value = ("0123456789ABCDEF".IndexOf(
		   char.ToUpper(enc_data[posn - 1])));
		if (digit_value == -1)
			LookupFile_luf_data_crash(string.Format(EngineRes.Inappropriate_character_in_hex_character_string,
					enc_data[posn - 1], enc_data),
			   tl_num, tl_save, name, filename, key_field, data_field);
		// Example "$4A": position 2 adds 10 × 1 = 10 and position 1 adds 4 × 16 = 64, giving 74.
		// Two hex digits can reach at most 255, so no range check is needed.
		enc_char += (byte)((byte)digit_value * mult);
	}

	public static void LookupFile_get_field_get_encoded(ref int f_len,
		ref myString field, ref int p, ref string text_line,
	 ref int tl_len, ref int tl_num, ref string tl_save, ref string name,
		ref string filename, ref int key_field, ref int data_field)
	{
		string encoded_field;
		bool found_delim = false;
		int posn_delim = p;
		// Starting after the marker at p, scans for the next character that ends an encoded value:
		// another '$' or '#', a quote, or a comma.
		while (!found_delim && posn_delim < tl_len - 1)
		{
			posn_delim++;
			if ("$#\",".IndexOf(text_line[posn_delim]) > -1)
				found_delim = true;
		}
		// Without a delimiter, the code runs to the end of the line and p moves to the last index.
		// Otherwise p stops just before the delimiter, so the caller's p++ lands on it. Example:
		// "$41,x" with p = 0 gives "$41" and p = 2.
		if (posn_delim == tl_len - 1 && !found_delim)
		{
			encoded_field = text_line.Substring(p, posn_delim - p + 1);
			p = posn_delim;
		}
		else
		{
			encoded_field =
				 text_line.Substring(p, posn_delim - p);
			p = posn_delim - 1;
		}
		// Spaces inside the code are ignored, so "# 65" means "#65".
		encoded_field = encoded_field.Replace(" ", "");
		int edlen = encoded_field.Length;
		// A marker with no digits after it is incomplete data.
		if (edlen <= 1)
		{
			LookupFile_luf_data_crash(EngineRes.Incomplete_hex_or_decimal_encoded_data, tl_num, tl_save, name, filename,
				key_field, data_field);
		}
		// Strips the '$' or '#' marker, leaving only the digits in encoded_field and edlen.
		char bc = encoded_field[0];
		encoded_field = encoded_field.Remove(0, 1);
		edlen--;
		byte encoded_char = 0;
		switch (bc)
		{
			case '$':
				if (edlen > 2)
					LookupFile_luf_data_crash(string.Format(EngineRes.Invalid_hex_character_Hex_characters_may_not_exceed_two_digits_in_length, encoded_field, "\r\n"), tl_num, tl_save, name, filename, key_field, data_field);
				if (edlen == 1)
				{
					LookupFile_get_field_get_encoded_inc_char_hex(1, 1,
					encoded_field, ref encoded_char,
					tl_num, tl_save, name, filename, key_field, data_field);
				}
				else
				{
					LookupFile_get_field_get_encoded_inc_char_hex(2, 1,
						encoded_field, ref encoded_char,
						tl_num, tl_save, name, filename, key_field, data_field);
					LookupFile_get_field_get_encoded_inc_char_hex(1, 16,
						encoded_field, ref encoded_char,
						tl_num, tl_save, name, filename, key_field, data_field);
				}
				break;
			case '#':
				if (edlen > 3)
					LookupFile_luf_data_crash(string.Format(EngineRes.Invalid_decimal_character_Decimal_characters_may_not_exceed_three_digits_in_length, encoded_field, "\r\n"),
					tl_num, tl_save, name,
					filename, key_field, data_field);
				switch (edlen)
				{
					case 3:
						LookupFile_get_field_get_encoded_inc_char_dec(3, 1,
							encoded_field, ref encoded_char,
							tl_num, tl_save, name, filename, key_field, data_field);
						LookupFile_get_field_get_encoded_inc_char_dec(2, 10,
						 encoded_field, ref encoded_char,
						 tl_num, tl_save, name, filename, key_field, data_field);
						LookupFile_get_field_get_encoded_inc_char_dec(1, 100,
						 encoded_field, ref encoded_char,
						 tl_num, tl_save, name, filename,
						 key_field, data_field);
						break;
					case 2:
						LookupFile_get_field_get_encoded_inc_char_dec(2, 1,
						 encoded_field, ref encoded_char,
						 tl_num, tl_save, name, filename,
						 key_field, data_field);
						LookupFile_get_field_get_encoded_inc_char_dec(1, 10,
						encoded_field, ref encoded_char,
						tl_num, tl_save, name, filename, key_field, data_field);
						break;
					case 1:
						LookupFile_get_field_get_encoded_inc_char_dec(1, 1,
						encoded_field, ref encoded_char,
						tl_num, tl_save, name, filename, key_field, data_field);
						break;
					default:
						Crash(TEngineError.EE_Impossible, "PE-LUF-GF-GE-#",
						edlen.ToString());
						break;
				}
				break;
			default:
				Crash(TEngineError.EE_Impossible, "PE-LUF-GF-GE",
				  string.Format(EngineRes.LookupFile_get_field_impossible, bc));
				break;
		}
		// Each encoded value becomes exactly one character in the field.
		LookupFile_get_field_add_field_char((char)encoded_char,
						  ref f_len,
						  ref field);
	}

	public static void LookupFile_get_field(ref myString field,
		ref string text_line, ref int tl_num, ref string tl_save,
		ref string name, ref string filename, ref int key_field, ref int data_field,
		int high_field, bool decoding)
	{
		// An empty remaining line means the record ran out of fields before high_field was
		// reached.
		int tl_len = text_line.Length;
		if (tl_len == 0)
		{
			LookupFile_luf_data_crash(
			String.Format(EngineRes.Not_enough_fields_to_fulfill_specification,
				"LookupFile", "\r\n", high_field), tl_num, tl_save, name,
			filename, key_field, data_field);
		}
		field = new myString();
		int f_len = 0;
		bool rc_f = false;
		bool end_char = false;
		// p starts at -1 because the loop increments it before reading. After the loop it indexes
		// the last character consumed.
		int p = -1;
		while (p < tl_len - 1 && !end_char)
		{
			p++;
			switch (text_line[p])
			{
				// Quotes toggle quoted mode and are not kept. Inside quotes a doubled quote yields
				// one literal quote, so "a""b" gives a"b.
				case '\"':
					if (!rc_f) rc_f = true;
					else
					{
						if (p < tl_len - 1 && text_line[p + 1] == '\"')
						{
							p++; // Need to detect consec quotes.
							LookupFile_get_field_add_field_char('\"', ref f_len, ref field);
						}
						else
						{
							rc_f = false;
						}
					}
					break;
				// Spaces outside quotes are dropped.
				case ' ':
					if (rc_f)
						LookupFile_get_field_add_field_char(' ', ref f_len, ref field);
					break;
				// '$' and '#' start an encoded character only when decoding is on and outside
				// quotes. Otherwise they are kept literally.
				case '$':
					if (rc_f || !decoding)
						LookupFile_get_field_add_field_char('$', ref f_len, ref field);
					else
						LookupFile_get_field_get_encoded(ref f_len, ref field,
										ref p, ref text_line, ref tl_len, ref tl_num,
										ref tl_save, ref name, ref filename, ref key_field,
										ref data_field);
					break;
				case '#':
					if (rc_f || !decoding)
						LookupFile_get_field_add_field_char('#', ref f_len, ref field);
					else
						LookupFile_get_field_get_encoded(ref f_len, ref field,
										ref p, ref text_line, ref tl_len, ref tl_num,
										ref tl_save, ref name, ref filename, ref key_field,
										ref data_field);
					break;
				// An unquoted comma ends the field and is consumed with it.
				case ',':
					if (rc_f)
						LookupFile_get_field_add_field_char(',', ref f_len, ref field);
					else
						end_char = true;
					break;
				default:
					LookupFile_get_field_add_field_char(text_line[p],
								  ref f_len,
								  ref field);
					break;
			}
		}
		// Removes everything consumed, including the ending comma. For the line "a,b", c (with a
		// quoted first field) the field is a,b and the line becomes " c" for the next call.
		text_line = text_line.Remove(0, p + 1);
	}

	public static void LookupFile_add_key(ref int num_datalines,
		ref TLuKeys myLuFiles, string name, string filename, int key_field, int data_field,
		string field_key, string field_data)
	{
		// The data-line count is incremented for every pair offered, before the duplicate check.
		num_datalines = num_datalines + 1;
		// The table and its key list are created on first use. Because myLuFiles is passed by ref,
		// a new table reaches the caller.
		if (myLuFiles == null) myLuFiles = new TLuKeys(name);
		if (myLuFiles.Keys == null)
		{
			myLuFiles.Keys = new List<TLuData>();
		}
		// A key already present in this table is reported as a duplicate, so each key appears at
		// most once per table.
		if (myLuFiles.Key_Exist(myLuFiles, field_key))
		{
			LookupFile_luf_crash(TEngineError.EE_BadParm,
				string.Format(EngineRes.Duplicated_key_fields,
					field_key, "\r\n\r\n", name),
				name, filename, key_field, data_field);
		}
		TLuData luFileData = new TLuData(field_key, field_data);
		myLuFiles.Keys.Add(luFileData);
	}
	#endregion
}
