/*
 * Compiles a line-oriented script language into a doubly linked list of TScriptLine records and
 * then interprets that list. CompilePossibleScript checks the file name and calls
 * CompileExistingScript, which registers the built-in special variables, reads the text
 * (decrypting scrambled files), joins ">>" continuations and passes each logical line to
 * CompileLine. CompilePass2 then ties Break and Continue to their loops, and names referenced only
 * once are reported. CompileLine tokenizes through CompileLine_get_element, which leaves its
 * result in the shared ne_* fields that CompileLine_create_parm copies into TParm records.
 * ExecuteScript walks the lines with ts as the program counter, using BlockLevel, CallLevel and
 * UseThisLine to steer jumps. All state is static, so a compile must come before execution, and
 * CloseScript discards it.
 */
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text;
using Mireto.DP.Core.Infrastructure.EngineUnits;
using Mireto.DP.Core.Infrastructure.ScryptUnits;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Mireto.DP.Core.Common.EventArguments;
using Mireto.DP.Core.Helpers;
using Mireto.DP.Core.Helpers.AlwaysUnits;
using Mireto.DP.Core.Infrastructure.EngineUnits.Enums;
using Mireto.DP.Core.Infrastructure.EngineUnits.Enums.Commands;
using Mireto.DP.Core.Infrastructure.EngineUnits.Exceptions;
using Mireto.DP.Core.Localization;
using static Mireto.DP.PSCore.CoreDpPrivileges;
using Strings = Mireto.DP.Core.Helpers.Strings;

namespace Mireto.DP.Core.Infrastructure.ScriptUnits
{
	/// <summary>
	/// Every member is static, so one compiled script, one variable table and one execution
	/// position exist per process and are shared by every caller.
	/// </summary>
	public class Script
	{
		/// <summary>
		/// Nesting depth of blocks. During compile it indexes Blocks, and it is raised before a
		/// slot is filled, so slot 0 is never used. During execution a procedure's closing End is
		/// detected by comparing it with Calls[CallLevel].OrigLevel.
		/// </summary>
		public static int BlockLevel;
		/// <summary>
		/// Depth of active Call commands. At 0 the code is top level, and there a Procedure line
		/// skips its body instead of entering it.
		/// </summary>
		public static int CallLevel;
		public static TCfg Cfg;

		/// <summary>
		/// Head of the compiled line list. CompileLine appends each new line after LastScriptLine
		/// and links it back through Prev.
		/// </summary>
		public static TScriptLine FirstScriptLine;

		/// <summary>
		/// Head of a singly linked list holding every TValue created, in creation order: named
		/// variables, unnamed literals and comparators, and special variables. The reference-count
		/// report walks this list.
		/// </summary>
		public static TValue FirstValue;
		/// <summary>
		/// Set while scanning a variable's suffixes, so a second index, range or increment on the
		/// same element is rejected.
		/// </summary>
		private static bool have_array;
		private static bool have_crement;
		private static bool have_element;
		private static bool have_range;
		/// <summary>
		/// Cleared at the start of CompilePossibleScript and set only after a named script gets
		/// through compilation without an EParse reaching its catch. The "None" path returns true
		/// but leaves it false.
		/// </summary>
		public static bool HaveValidScript;
		/// <summary>
		/// Compile-time flags. Config and Procedure lines set them, and they are cleared when an
		/// End brings BlockLevel back to 0.
		/// </summary>
		public static bool InConfig;
		public static bool InProcedure;
		public static TScriptLine LastScriptLine;

		public static TValue LastValue;
		/// <summary>
		/// Resolved script path. It is used to open the file, in error messages and to match
		/// debugger breakpoints.
		/// </summary>
		public static string ActualSFN = string.Empty;
		/// <summary>
		/// Sized NumAppParms + 1 so that indexes 1 to 3 can be used directly. CompileExistingScript
		/// exposes them as $AppParms(1) to $AppParms(3).
		/// </summary>
		public static string[] AppParms = new string[Script.NumAppParms + 1];
		/// <summary>
		/// One slot per nesting level. Blocks records each block's opening line during compile.
		/// Calls records the return line and block level of each active Call.
		/// </summary>
		public static TBlock[] Blocks = new TBlock[Script.MaxBlockLevel + 1];
		public static TCall[] Calls = new TCall[Script.MaxCallLevel + 1];
		/// <summary>
		/// Comparison control passed to Engine.Que for If lines, three-parm Begin and Again, and
		/// three-parm Que. Compilation resets it to "IgnoreCase", and the CompCtrl command replaces
		/// it.
		/// </summary>
		public static string CompCtrl = string.Empty;
		/// <summary>
		/// Backing strings given to ExposeSpecialVar for $Compare, $Ignore, $NotDefined and
		/// $Success. DollarNotDefined is also the starting data of array elements created at run
		/// time.
		/// </summary>
		public static string DollarCompare = string.Empty;
		public static string DollarIgnore = string.Empty;
		public static string DollarNotDefined = string.Empty;
		public static string DollarSuccess = string.Empty;
		public static DateTime LastScriptAge = DateTime.MinValue;
		public static string LastScriptName = string.Empty;
		/// <summary>
		/// Named values searched one by one by FindNamedVariable. Unnamed literals and comparators
		/// are not added, and CloseScript clears the list.
		/// </summary>
		public static List<TValue> NamedVarIndex = new List<TValue>();
		public static string OutData = string.Empty;
		/// <summary>
		/// The logical line being compiled. It is indexed from 1, so S[1] to S[SLen] hold the text,
		/// which is why the Substring calls subtract 1 from positions.
		/// </summary>
		public static myString S = new myString();
		/// <summary>
		/// The line after tab replacement, kept so compile errors can show it.
		/// </summary>
		public static string SCopy = string.Empty;

		/// <summary>
		/// Result of the most recent CompileLine_get_element call. ne is the element text and
		/// ne_type its kind: 'L' literal, 'C' command, 'K' comparator, 'V' variable, or 'A' array
		/// with a variable index. ne_from and ne_to are its 1-based start and end in S. The compile
		/// helpers pass results to each other only through these fields.
		/// </summary>
		private static string ne;
		private static TValue ne_aix_ptr;
		private static TValue ne_aroot_ptr;
		private static string ne_array_ix;
		private static TParseCmd ne_cmd;
		private static int ne_from;

		private static sbyte ne_increment;
		private static TValue ne_ptr;
		private static int ne_rangefrom;
		private static int ne_rangeto;
		private static int ne_to;
		private static char ne_type;
		/// <summary>
		/// Count and tail of the parm chain being built for ts. CompileLine_create_parm uses them
		/// to append.
		/// </summary>
		private static int num_parms;
		/// <summary>
		/// Value registered under the name "Otherwise". A line whose IfComparator is this exact
		/// object runs only when the previous line's If test was false.
		/// </summary>
		public static TValue Otherwise;
		private static TParm parm_last;
		private static ScrambleType m_scrambleType = ScrambleType.None;
		public static Stream ScriptF;
		public static bool ScriptFOpen;
		/// <summary>
		/// During compile, the physical line number where the current logical line starts. During
		/// execution, the line number of the line being run.
		/// </summary>
		public static int ScrLineNum;
		public static int SLen;
		public static bool Success;
		/// <summary>
		/// During compile, the line being built. During execution, the line about to run. Setting
		/// it to null ends ExecuteScript's loop.
		/// </summary>
		private static TScriptLine ts;
		/// <summary>
		/// When true, the main loop runs ts as it is instead of moving to ts.Next, so a jump can
		/// land on the line that must execute next.
		/// </summary>
		public static bool UseThisLine;
		/// <summary>
		/// True when the next element must be a comparator; it is then scanned with want_comparator
		/// so "=" is not taken as the assignment command.
		/// </summary>
		private static bool want_comp;
		/// <summary>
		/// Y/N strings kept in step by the ScrambleType setter and exposed as $Scrambled and
		/// $Encrypted.
		/// </summary>
		public static string YNScrambled;
		public static string YNEncrypted;

		public static bool DebugEnabled;
		/// <summary>
		/// Block and call depths are capped at these values; going past either ends the compile or
		/// the run with an error.
		/// </summary>
		public const int MaxBlockLevel = 50;
		public const int MaxCallLevel = 50;
		public const int NumAppParms = 3;
		public const string Version = "4.53.00";

		/// <summary>
		/// Upper bounds for the loops that search Engine.ParseCommands and Engine.CalcOps by
		/// casting enum values to int.
		/// </summary>
		private const int NumParseCmds = 81;
		private const int NumCalcOps = 7;

		/// <summary>
		/// Backing delegate of DebugStepOver. Debug only raises it when a handler is attached.
		/// </summary>
		private static EventHandler<DebuggerEventArgs> m_debugStepOver;

		/// <summary>
		/// Setting the type also refreshes the Y/N strings. None sets neither flag, Open sets only
		/// YNScrambled, Close sets only YNEncrypted, and any other value sets neither.
		/// </summary>
		public static ScrambleType ScrambleType
		{
			get
			{
				return m_scrambleType;
			}
			set
			{
				m_scrambleType = value;
				switch (m_scrambleType)
				{
					case ScrambleType.None:
						YNScrambled = YNEncrypted = Strings.BooleanToYN(false);
						break;
					case ScrambleType.Open:
						YNScrambled = Strings.BooleanToYN(true);
						YNEncrypted = Strings.BooleanToYN(false);
						break;
					case ScrambleType.Close:
						YNScrambled = Strings.BooleanToYN(false);
						YNEncrypted = Strings.BooleanToYN(true);
						break;
					default:
						YNScrambled = YNEncrypted = Strings.BooleanToYN(false);
						break;
				}
			}
		}

		/// <summary>
		/// One args object reused for every pause. Its StepOver flag carries a request to stop on
		/// the next line that runs.
		/// </summary>
		private static readonly DebuggerEventArgs m_debuggerEventArgs = new DebuggerEventArgs();

		/// <summary>
		/// The accessors are Synchronized, so handlers on this static event are added and removed
		/// under a lock on the type.
		/// </summary>
		public static event EventHandler<DebuggerEventArgs> DebugStepOver
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				m_debugStepOver += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				m_debugStepOver -= value;
			}
		}

		/// <summary>
		/// Returns at once when nothing is open, so repeated calls after compile errors are
		/// harmless.
		/// </summary>
		public static void CloseScriptFile()
		{
			if (!ScriptFOpen) return;
			ScriptF.Close();
			ScriptFOpen = false;
		}

		/// <summary>
		/// Lookup is case-insensitive and stops at the first match. Anything from '[' on is
		/// dropped, so "x[2 4]" finds "X". Parentheses stay, so "A(3)" is a name of its own.
		/// Returns null when there is no match or no index.
		/// </summary>
		public static TValue FindNamedVariable(string name)
		{
			TValue result = null;
			if (NamedVarIndex == null)
			{
				return result;
			}
			string nameu = name.ToUpper();
			int i = nameu.IndexOf('[');
			if (i > -1) nameu = nameu.Substring(0, i);
			foreach (TValue candidate in NamedVarIndex)
				if (candidate.Name == nameu)
				{
					result = candidate;
					break;
				}
			return result;
		}

		/// <summary>
		/// Appends without checking for duplicates; callers look the name up first.
		/// </summary>
		public static void IndexNamedVar(string nameu, TValue val_location)
		{
			if (NamedVarIndex == null) NamedVarIndex = new List<TValue>();
			NamedVarIndex.Add(val_location);
		}

		/// <summary>
		/// Converts the character array with Engine.CharArray2Str and exposes the resulting string.
		/// </summary>
		public static void ExposeSpecialVar(string my_name, char[] target)
		{
			ExposeSpecialVar(my_name, Engine.CharArray2Str(ref target), "");
		}

		public static void ExposeSpecialVar(string my_name, string target)
		{
			ExposeSpecialVar(my_name, target, "");
		}

		/// <summary>
		/// Registers a built-in variable named "$" plus the name in upper case, so "Compare"
		/// becomes "$COMPARE". An empty or already registered name crashes. A non-empty init_value
		/// replaces target as the data, so $Compare starts as "=". RefCount stays 0, so special
		/// variables never appear in the once-referenced report.
		/// </summary>
		public static void ExposeSpecialVar(string my_name, string target, string init_value)
		{
			if (my_name == "")
			{
				Engine.Crash(TEngineError.EE_Impossible, ScriptRes.ExposedSpecialVariableIsGivenNullName, "");
			}
			string nameu = "$" + my_name.ToUpper();
			if (FindNamedVariable(nameu) != null)
			{
				Engine.Crash(TEngineError.EE_Impossible, "SC-SRV-DV", string.Format(ScriptRes.DuplicateEngineVariable, my_name));
			}
			TValue new_var = new TValue();
			if (FirstValue == null) FirstValue = new_var;
			if (LastValue != null) LastValue.Next = new_var;
			LastValue = new_var;
			new_var.OrigName = "$" + my_name;
			new_var.Name = nameu;
			new_var.Holder = "";
			new_var.DataPtr = target;
			if (init_value != "") new_var.DataPtr = init_value;
			new_var.RefCount = 0;
			new_var.Next = null;
			new_var.IsSpecialVar = true;
			IndexNamedVar(nameu, new_var);
		}

		/// <summary>
		/// Shorthand that leaves the reference count off, for values the once-referenced report
		/// should ignore.
		/// </summary>
		public static TValue AddValue(string my_name, string init_data)
		{
			return AddValue(my_name, init_data, false);
		}

		/// <summary>
		/// An existing name returns the same TValue. Its count is raised only if it is already
		/// counting, so values created with check_ref_count false stay at 0. An empty name always
		/// makes a new unnamed value, which is how each literal gets its own storage. Counted
		/// variables start at 1, and each later mention adds 1, so 1 after compile means the name
		/// appeared once.
		/// </summary>
		public static TValue AddValue(string my_name, string init_data, bool check_ref_count)
		{
			TValue result;
			string nameu = my_name.ToUpper();
			if (nameu != "")
			{
				TValue candidate = FindNamedVariable(nameu);
				if (candidate != null)
				{
					if (candidate.RefCount != 0) candidate.RefCount++;
					result = candidate;
					return result;
				}
			}
			TValue new_var = new TValue();
			if (FirstValue == null) FirstValue = new_var;
			if (LastValue != null) LastValue.Next = new_var;
			LastValue = new_var;
			new_var.OrigName = my_name;
			new_var.Name = nameu;
			new_var.Holder = init_data;
			new_var.DataPtr = new_var.Holder;
			new_var.RefCount = check_ref_count ? 1 : 0;
			new_var.Next = null;
			if (nameu != "") IndexNamedVar(nameu, new_var);
			result = new_var;
			return result;
		}

		public static string ElementType(char et_char)
		{
			return ElementType(et_char, false);
		}

		/// <summary>
		/// Maps an element kind to the word used in messages; 'K' comparators and unknown kinds
		/// give "undefined". With capitalize, "array" becomes "Array".
		/// </summary>
		public static string ElementType(char et_char, bool capitalize)
		{
			string result;
			switch (et_char)
			{
				case 'A':
					result = "array";
					break;
				case 'C':
					result = "command";
					break;
				case 'L':
					result = "literal";
					break;
				case 'V':
					result = "variable";
					break;
				default:
					result = "undefined";
					break;
			}
			if (capitalize) result = char.ToUpper(result[0]) + result.Substring(1, result.Length - 1);
			return result;
		}

		/// <summary>
		/// Discards the partial script and closes the file before crashing. The message carries the
		/// line number, the script's file name and SCopy.
		/// </summary>
		public static void CompileLine_cc(string msg)
		{
			CloseScript();
			CloseScriptFile();
			Engine.Crash(TEngineError.EE_CompileError, string.Format(ScriptRes.ScriptCompilationError, "\r\n\r\n", ScrLineNum, Always.FileName(ActualSFN), "\r\n", SCopy), msg);
		}

		public static bool CompileLine_get_element_scan_for(ref int to_var, int init_to_var, char scan_for_char)
		{
			return CompileLine_get_element_scan_for(ref to_var, init_to_var, scan_for_char, true);
		}

		/// <summary>
		/// Returns false without moving when the start is past SLen. Otherwise to_var moves to the
		/// first position at or after the start that holds the character (want_this) or does not
		/// hold it, stopping at SLen. The result tells whether that stopping position holds the
		/// character, so false means the line ended first. Example: in "A 'b'" a quote is found
		/// from 1 at position 3.
		/// </summary>
		public static bool CompileLine_get_element_scan_for(ref int to_var, int init_to_var, char scan_for_char, bool want_this)
		{
			if (init_to_var > SLen) return false;
			to_var = init_to_var;
			if (want_this)
			{
				while (to_var < SLen && S[to_var] != scan_for_char) to_var++;
			} else
			{
				while (to_var < SLen && S[to_var] == scan_for_char) to_var++;
			}
			return S[to_var] == scan_for_char;
		}

		/// <summary>
		/// Starts with ne_from on an opening quote and appends the text up to the closing quote.
		/// Two quotes in a row add one quote and scanning goes on from the second. Example: 'it''s'
		/// appends "it", then a quote, then "s", giving it's. A missing closing quote is a compile
		/// error. ne_from and ne_to end on the last quote.
		/// </summary>
		public static void CompileLine_get_element_get_literal_get_quoted()
		{
			bool need_quote_test;
			do
			{
				need_quote_test = true;
				if (!CompileLine_get_element_scan_for(ref ne_to, ne_from + 1, '\'')) CompileLine_cc(ScriptRes.IncompleteQuotedLiteral);
				ne += S.Str.Substring(ne_from + 1 - 1, ne_to - ne_from - 1);
				if (ne_to < SLen && S[ne_to + 1] == '\'')
				{
					ne += '\'';
					ne_from = ne_to + 1;
					need_quote_test = false;
				}
			} while (!need_quote_test);
			ne_from = ne_to;
		}

		/// <summary>
		/// posn is 1-based into h. The digit's index in the hex alphabet is raised by 1 and lowered
		/// by 1 again, so num gets the digit's value times mult. Example: 'F' at mult 1 adds 15.
		/// </summary>
		public static void CompileLine_get_element_get_literal_get_hex_add_num(byte posn, byte mult, string h, ref byte num)
		{
			byte num_value = Convert.ToByte("0123456789ABCDEF".IndexOf(h[posn - 1]) + 1);
			num += Convert.ToByte((num_value - 1) * mult);
		}

		/// <summary>
		/// Starts with ne_from on '$'. Collects upper-cased hex digits until a space, quote, '#',
		/// '$' or the line end, so "$0D$0A" yields two characters. One digit is its own value. With
		/// two, the second digit counts once and the first sixteen times: "$4F" gives 4*16+15 = 79.
		/// Empty or longer runs are compile errors.
		/// </summary>
		public static void CompileLine_get_element_get_literal_get_hex()
		{
			string hex = "";
			ne_to = ne_from;
			while (ne_to < SLen)
			{
				if ((new ArrayList(new[] {' ', '\'', '#', '$'})).Contains(S[ne_to + 1])) break;
				ne_to++;
				char charu = char.ToUpper(S[ne_to]);
				if (charu < '0' || charu > '9' && charu < 'A' || charu > 'F')
					CompileLine_cc(string.Format(ScriptRes.Urecognized_special_variable_or_invalid_hex_character, charu));
				hex += charu;
			}
			ne_from = ne_to;
			if (hex == "") CompileLine_cc(ScriptRes.Stand_alone_dollar_in_literal_could_not_be_interpreted);
			if (hex.Length > 2)
			{
				CompileLine_cc(string.Format(ScriptRes.Invalid_hex_in_literal, hex, "\r\n"));
			}
			byte num = 0;
			if (hex.Length == 1) CompileLine_get_element_get_literal_get_hex_add_num(1, 1, hex, ref num);
			else
			{
				CompileLine_get_element_get_literal_get_hex_add_num(2, 1, hex, ref num);
				CompileLine_get_element_get_literal_get_hex_add_num(1, 16, hex, ref num);
			}
			ne += (char) num;
		}

		/// <summary>
		/// Starts with ne_from on '#'. Reads at most three decimal digits up to the same stop
		/// characters as hex. The value must be at most 255: "#65" appends character 65, while
		/// "#300" fails the range check.
		/// </summary>
		public static void CompileLine_get_element_get_literal_get_dec()
		{
			int num = 0;
			string dec = "";
			ne_to = ne_from;
			while (ne_to < SLen)
			{
				if ((new ArrayList(new[] {' ', '\'', '#', '$'})).Contains(S[ne_to + 1])) break;
				ne_to++;
				char charu = char.ToUpper(S[ne_to]);
				if (charu < '0' || charu > '9')
				{
					CompileLine_cc(string.Format(ScriptRes.Invalid_decimal_character_in_literal, S[ne_from]));
				}
				dec += charu;
			}
			ne_from = ne_to;
			if (dec == "")
			{
				CompileLine_cc(ScriptRes.Stand_alone_dies_in_literal_could_not_be_interpreted);
			}
			if (dec.Length > 3)
			{
				CompileLine_cc(string.Format(ScriptRes.Invalid_decimal_in_literal_by_length, dec, "\r\n"));
			}
			try
			{
				num = int.Parse(dec);
				Always.ValRetCode = 0;
			} catch
			{
				Always.ValRetCode = 1;
			}
			if (num > 255)
			{
				CompileLine_cc(string.Format(ScriptRes.Invalid_decimal_specification_by_range, dec, "\r\n"));
			}
			byte num2 = Convert.ToByte(num);
			ne += (char) num2;
		}

		/// <summary>
		/// Builds one literal from adjacent pieces. Quoted text, $hex and #decimal may be chained
		/// with no spaces, so 'AB'#13#10 gives "AB" followed by characters 13 and 10. After each
		/// piece ne_from moves one past it, and the loop stops at the line end or a character that
		/// starts no piece. The result is stored as a new unnamed value.
		/// </summary>
		public static void CompileLine_get_element_get_literal()
		{
			if (ne_from == SLen) CompileLine_cc(ScriptRes.Line_ends_with_an_incomplete_literal);
			ne = "";
			bool last_char_seen = false;
			while (!last_char_seen)
			{
				switch (S[ne_from])
				{
					case '\'':
						CompileLine_get_element_get_literal_get_quoted();
						break;
					case '$':
						CompileLine_get_element_get_literal_get_hex();
						break;
					case '#':
						CompileLine_get_element_get_literal_get_dec();
						break;
					default:
						CompileLine_cc(string.Format(ScriptRes.Improperly_formatted_literal_in_an_unexpected_place, "\r\n", S[ne_from]));
						break;
				}
				ne_from++;
				if (ne_from > SLen || !(new ArrayList(new[] {'\'', '#', '$'}).Contains(S[ne_from])))
				{
					last_char_seen = true;
				}
			}
			ne_type = 'L';
			ne_ptr = AddValue("", ne);
		}

		/// <summary>
		/// Takes the token from ne_from up to the next space or the line end and checks whether it
		/// names a registered variable. Special variables are exposed before any line is compiled,
		/// so "$Data" is found while "$0D" is not and becomes a hex literal.
		/// </summary>
		public static bool CompileLine_get_element_test_special_var()
		{
			int to_var = 0;
			if (!CompileLine_get_element_scan_for(ref to_var, ne_from, ' ')) to_var++;
			return !(FindNamedVariable(S.Str.Substring(ne_from - 1, to_var - ne_from)) == null);
		}

		/// <summary>
		/// For the operator position of Calc and CalcReal, the upper-cased token must equal one of
		/// the first NumCalcOps entries of Engine.CalcOps. The original text is stored as an
		/// unnamed literal; anything else is a compile error.
		/// </summary>
		public static void CompileLine_get_element_get_calc_op(string test_ne)
		{
			for (TCalcOps calcop = TCalcOps.Calc_Plus; (int) calcop < NumCalcOps; calcop++)
			{
				if (Engine.CalcOps[(int) calcop] == test_ne)
				{
					ne_type = 'L';
					ne_ptr = AddValue("", ne);
					return;
				}
			}
			CompileLine_cc(string.Format(ScriptRes.An_arithmetic_operator_was_expected_for_the_second_parm, "\r\n", ne));
		}

		public static bool CompileLine_get_element()
		{
			return CompileLine_get_element(false);
		}

		/// <summary>
		/// Reads the element after ne_to and returns false when the line holds no more elements,
		/// meaning end of line or a ';' comment. Otherwise it sets ne_type and the ne_* pointers.
		/// The order of tests decides the kind: literals first, then the operator slot of Calc,
		/// then command names, comparators, numbers, and finally variables with optional index,
		/// range or increment suffixes.
		/// </summary>
		public static bool CompileLine_get_element(bool want_comparator)
		{
			if (ne_to >= SLen)
			{
				return false;
			}
			// Skips spaces. Lines are trimmed before CompileLine, so stopping on a space here is
			// reported as an EE_Impossible crash.
			if (CompileLine_get_element_scan_for(ref ne_from, ne_to + 1, ' ', false))
			{
				Engine.Crash(TEngineError.EE_Impossible, "S-OS-CL-GE", S[ne_from].ToString());
			}
			// Character 59 is ';'; the rest of the line is a comment.
			if (S[ne_from] == 59)
			{
				return false;
			}
			// Clear the suffix results so values from the previous element do not leak into this
			// one through CompileLine_create_parm.
			ne_aix_ptr = null;
			ne_aroot_ptr = null;
			ne_array_ix = "";
			ne_increment = 0;
			ne_rangefrom = 0;
			ne_rangeto = 0;
			// A '$' that starts no registered variable begins a hex literal.
			if (S[ne_from] == '$' && !CompileLine_get_element_test_special_var())
			{
				CompileLine_get_element_get_literal();
				return true;
			}
			// '#' begins a decimal literal only when a digit follows. Other '#' tokens fall
			// through and fail the variable-name check.
			if (S[ne_from] == '#' && ne_from < SLen && S[ne_from + 1] >= '0' && S[ne_from + 1] <= '9')
			{
				CompileLine_get_element_get_literal();
				return true;
			}
			// Character 39 is the single quote of a quoted literal.
			if (S[ne_from] == 39)
			{
				CompileLine_get_element_get_literal();
				return true;
			}
			// When no space follows, the scan stops on the last character, so ne_to is raised past
			// it to keep that character. Example: "Done" with SLen 4 gives ne_to 5 and
			// Substring(0, 4) = "Done".
			if (!CompileLine_get_element_scan_for(ref ne_to, ne_from, ' '))
			{
				ne_to++;
			}
			ne = S.Str.Substring(ne_from - 1, ne_to - ne_from);
			string neu = ne.ToUpper();
			ArrayList calc_cmds = new ArrayList(new[] {TParseCmd.pcmdCalc, TParseCmd.pcmdCalcReal});
			// In Calc and CalcReal the element after the first parm is always taken as an
			// arithmetic operator.
			if (num_parms == 1 && calc_cmds.Contains(ts.Command))
			{
				CompileLine_get_element_get_calc_op(neu);
				return true;
			}
			ne_cmd = TParseCmd.pcmdNone;
			// Command names match case-insensitively. When a comparator is wanted, "=" stops the
			// search so the comparator loop below finds it.
			for (TParseCmd i2 = TParseCmd.pcmdNone; (int) i2 < NumParseCmds; i2++)
			{
				if (Engine.ParseCommands[(int) i2].Name.ToUpper() == neu)
				{
					if (i2 == TParseCmd.pcmdEquals && want_comparator)
					{
						break;
					}
					ne_type = 'C';
					ne_cmd = i2;
					return true;
				}
			}
			// Comparator words become unnamed values holding their text, which Engine.Que receives
			// at run time.
			for (int i2 = 0; i2 < Engine.NumComparisons; i2++)
			{
				if (neu == Engine.Comparisons[i2].CompType)
				{
					ne_type = 'K';
					ne_ptr = AddValue("", ne);
					return true;
				}
			}
			// Tokens starting with a sign, a point or a digit are numeric literals. Leading '+'
			// signs are dropped, so "+5" is stored as "5" and a lone "+" as "0".
			if ((new ArrayList(new[] {'+', '-', '.', '0', '1', '2', '3', '4', '5', '6', '7', '8', '9'})).Contains(ne[0]))
			{
				ne_type = 'L';
				while (ne != "" && ne[0] == '+') ne = ne.Remove(0, 1);
				if (ne == "") ne = "0";
				ne_ptr = AddValue("", ne);
				return true;
			}
			have_array = false;
			have_crement = false;
			have_range = false;
			ne_type = 'V';
			// Variable names must start with a letter or '$'.
			if (((char.ToUpper(S[ne_from]) < 'A') || (char.ToUpper(S[ne_from]) > 'Z')) && (char.ToUpper(S[ne_from]) != '$'))
			{
				CompileLine_cc(string.Format(ScriptRes.Variables_must_start_with_A_to_Z, "\r\n", S.Str.Substring(ne_from - 1)));
			}
			// The base name ends before a space, '(', '[', '+' or '-'. The loop below then reads
			// suffixes, passing over spaces, until something else ends the element.
			ne_to = ne_from;
			while (ne_to < SLen && !(new ArrayList(new[] {' ', '(', '[', '+', '-'})).Contains(S[ne_to + 1])) ne_to++;
			ne = S.Str.Substring(ne_from - 1, ne_to - ne_from + 1);
			if (ne_to != SLen)
			{
				bool here = false;
				int here_to = ne_to;
				while (!here && here_to < SLen)
				{
					here_to++;
					char charu = char.ToUpper(S[here_to]);
					switch (charu)
					{
						case ' ':
							continue;
						case '(':
						{
							if (have_array)
							{
								CompileLine_cc(string.Format(ScriptRes.Redundant_array_index_for_variable, ne));
							}
							have_array = true;
							int i2 = here_to;
							if (!CompileLine_get_element_scan_for(ref here_to, i2 + 1, ')'))
							{
								CompileLine_cc(ScriptRes.Unmatched_array_index_parentheses_without_corresponding);
							}
							ne_array_ix = S.Str.Substring(i2 + 1 - 1, here_to - i2 - 1).Trim();
							if (ne_array_ix == "")
							{
								CompileLine_cc(ScriptRes.Empty_array_index_with_nothing_inside);
							}
							// An index that does not start with a letter or '$' is a constant.
							// Surrounding quotes are removed and the index is folded into the
							// name, so A('x') becomes the plain variable "A(x)". A variable index
							// instead makes the element an 'A' resolved at run time.
							if (((char.ToUpper(ne_array_ix[0]) < 'A') || (char.ToUpper(ne_array_ix[0]) > 'Z')) && (char.ToUpper(ne_array_ix[0]) != '$'))
							{
								if (ne_array_ix[0] == '\'')
								{
									ne_array_ix = ne_array_ix.Remove(0, 1);
								}
								int ne_array_ix_end = ne_array_ix.Length;
								if (ne_array_ix_end != 0 && ne_array_ix[ne_array_ix_end - 1] == '\'')
								{
									ne_array_ix_end--;
									ne_array_ix = ne_array_ix.Substring(0, ne_array_ix_end);
								}
								if (ne_array_ix_end == 0)
								{
									CompileLine_cc(ScriptRes.Null_array_index);
								}
								ne = ne + '(' + ne_array_ix + ')';
								ne_array_ix = "";
							} else
							{
								ne_type = 'A';
							}
							ne_to = here_to;
							continue;
						}
						case '[':
						{
							if (have_range)
							{
								CompileLine_cc(string.Format(ScriptRes.Redundant_range_specification_for_variable, ne));
							}
							have_range = true;
							int i2 = here_to;
							if (!CompileLine_get_element_scan_for(ref here_to, i2 + 1, ']'))
							{
								CompileLine_cc(ScriptRes.Unmatched_range_brackets_without_corresponding);
							}
							string rangebrackets = S.Str.Substring(i2 + 1 - 1, here_to - i2 - 1).Trim();
							if (rangebrackets == "")
							{
								CompileLine_cc(ScriptRes.Empty_range_brackets_with_nothing_inside);
							}
							// One number sets both ends and two space-separated numbers give from
							// and to. "[3]" sets 3 and 3, "[3 5]" sets 3 and 5; non-numeric text
							// is a compile error.
							int i3 = rangebrackets.IndexOf(' ');
							string rangeone, rangetwo;
							if (i3 == -1)
							{
								rangetwo = rangebrackets;
								rangeone = rangebrackets;
							} else
							{
								rangeone = rangebrackets.Substring(0, i3);
								rangetwo = rangebrackets.Substring(i3 + 1, rangebrackets.Length - i3 - 1).Trim();
							}
							try
							{
								ne_rangefrom = int.Parse(rangeone);
								ne_rangeto = int.Parse(rangetwo);
								Always.ValRetCode = 0;
							} catch
							{
								Always.ValRetCode = 1;
							}
							if (Always.ValRetCode != 0)
							{
								CompileLine_cc("Range brackets contain non-numeric data: " + rangebrackets);
							}
							ne_to = here_to;
							continue;
						}
						default:
						{
							if (charu == '+' || charu == '-')
							{
								if (have_range)
								{
									CompileLine_cc(ScriptRes.Increment_and_decrement_may_not_be_combined_with_a_range_specification);
								}
								// Character 32 is a space. A sign preceded by a space ends the
								// element and starts the next one rather than forming an
								// increment.
								if (S[here_to - 1] == 32)
								{
									ne_to = here_to - 1;
									here = true;
									continue;
								}
								if (have_crement)
								{
									CompileLine_cc(string.Format(ScriptRes.Redundant_or_ambiguous_increment_or_decrement_for_variable, ne));
								}
								have_crement = true;
								// The sign must be the last character of the element. Character 43
								// is '+', giving an increment of 1; '-' gives -1. "X+" reads as X
								// plus one without changing X.
								if (here_to != SLen && S[here_to + 1] != ' ')
								{
									CompileLine_cc(string.Format(ScriptRes.Increment_and_decrement_must_be_the_last_item_in_variable, ne));
								}
								if (S[here_to] == 43)
								{
									ne_increment = 1;
								} else
								{
									ne_increment = -1;
								}
								ne_to = here_to;
								here = true;
								continue;
							} else
							{
								// Any other character ends the element; ne_to goes back to the
								// position before it so the next call starts there.
								ne_to = here_to - 1;
								here = true;
								continue;
							}
						}
					}
				}
			}
			switch (ne_type)
			{
				case 'A':
				{
					// An array element keeps its root name and index variable separately, both
					// counted for the report. ne_ptr stays null until
					// ExecuteScript_resolve_array_var fills the parm's Value.
					ne_aroot_ptr = AddValue(ne, "", true);
					ne_aix_ptr = AddValue(ne_array_ix, "", true);
					ne_ptr = null;
					break;
				}
				case 'V':
				{
					// Names with a constant index, such as "A(5)", are not counted, so they never
					// appear in the once-referenced report.
					ne_ptr = AddValue(ne, "", !have_array);
					break;
				}
				default:
				{
					Engine.Crash(TEngineError.EE_Impossible, "SC-CL-GE-C-NE-T", ne_type.ToString());
					break;
				}
			}
			return true;
		}

		public static TParm CompileLine_create_parm()
		{
			return CompileLine_create_parm(true);
		}

		/// <summary>
		/// Copies the current ne_* state into a new TParm, so it must be called right after the
		/// CompileLine_get_element that produced that state. Normal parms are counted and chained
		/// from ts.FirstParm. Otherwise the parm stands alone and the caller keeps it, as with
		/// function targets and If operands.
		/// </summary>
		public static TParm CompileLine_create_parm(bool normal_parm)
		{
			TParm this_parm = new TParm();
			TParm result = this_parm;
			if (normal_parm)
			{
				num_parms++;
				if (ts.FirstParm == null)
				{
					ts.FirstParm = this_parm;
				}
				if (parm_last != null)
				{
					parm_last.Next = this_parm;
				}
			}
			this_parm.VarType = ne_type;
			this_parm.Value = ne_ptr;
			this_parm.ArrayRoot = ne_aroot_ptr;
			this_parm.ArrayIdx = ne_aix_ptr;
			this_parm.Increment = ne_increment;
			this_parm.RangeFrom = ne_rangefrom;
			this_parm.RangeTo = ne_rangeto;
			this_parm.Next = null;
			if (normal_parm)
			{
				parm_last = this_parm;
			}
			return result;
		}

		/// <summary>
		/// The assignment target takes no increment or range. A $Cfg name may be assigned only
		/// inside Config. It is rejected when Engine.Que(CfgAllowed, "~", name) is true: with an
		/// empty CfgAllowed the message names no choices, otherwise CfgAllowed is shown after
		/// Strings.ReplaceAll is given its first character and a space.
		/// </summary>
		public static void CompileLine_set_function_target()
		{
			if (ne_increment != 0 || ne_rangefrom != 0 || ne_rangeto != 0)
			{
				CompileLine_cc(ScriptRes.Increments_decrements_and_ranges_are_not_permitted_on_the_left_side_of_an_equals_sign);
			}
			if (ne.Length >= 4 && ne.Substring(0, 4).ToUpper() == "$CFG")
			{
				if (!InConfig)
				{
					CompileLine_cc(string.Format(ScriptRes.You_can_assign_values_to_Cfg_variables_only_in_the_section, "Config"));
				}
				if (Engine.Que(Engine.EngineInfo.CfgAllowed, "~", ne))
				{
					if (Engine.EngineInfo.CfgAllowed.Length == 0)
					{
						CompileLine_cc(string.Format(ScriptRes.The_application_does_not_permit_you_to_assign_a_value_to_or_any_Cfg_variable, Engine.EngineInfo.ParsingProject, ne));
					} else
					{
						string allowed_formatted = Engine.EngineInfo.CfgAllowed;
                        Strings.ReplaceAll(ref allowed_formatted, allowed_formatted[0].ToString(), " ", 'O');
						CompileLine_cc(string.Format(ScriptRes.The_application_does_not_permit_you_to_assign_a_value_to_You_can_set_the_following_variables_in_Config, Engine.EngineInfo.ParsingProject, ne, "\r\n\r\n", allowed_formatted));
					}
				}
			}
			ts.FunctionTarget = CompileLine_create_parm(false);
		}

		/// <summary>
		/// Commands that belong inside a block are rejected while no block is open.
		/// </summary>
		public static void CompileLine_track_nesting_check_nested()
		{
			if (BlockLevel == 0)
			{
				CompileLine_cc(string.Format(ScriptRes.Variable_found_out_of_context, Engine.ParseCommands[(int) ts.Command].Name));
			}
		}

		public static void CompileLine_track_nesting()
		{
			TScriptLine this_blk_level;
			// Config, the File/Task init and done sections, and Procedure open top-level sections
			// only, so they may not be nested.
			TParseCmd[] var_commands = new[] {TParseCmd.pcmdConfig, TParseCmd.pcmdFileDone, TParseCmd.pcmdFileInit, TParseCmd.pcmdTaskDone, TParseCmd.pcmdTaskInit, TParseCmd.pcmdProcedure};
			if ((new ArrayList(var_commands)).Contains(ts.Command) && BlockLevel != 0)
			{
				CompileLine_cc(string.Format(ScriptRes.The_variable_command_may_not_be_nested_inside_another_block_you_cannot_put_in_a_Begin_End_block, Engine.ParseCommands[(int) ts.Command].Name, "\r\n"));
			}
			ArrayList config_ok_cmds;
			// Inside Config only the listed commands and assignments are allowed. Outside it,
			// Config and Procedure set their flags, and Exit is accepted only inside a procedure.
			if (InConfig)
			{
				config_ok_cmds = new ArrayList(new[] {TParseCmd.pcmdBegin, TParseCmd.pcmdConfig, TParseCmd.pcmdElse, TParseCmd.pcmdEquals, TParseCmd.pcmdEnd, TParseCmd.pcmdNextStep, TParseCmd.pcmdStop});
				if (!config_ok_cmds.Contains(ts.Command))
				{
					CompileLine_cc(string.Format(ScriptRes.In_the_Config_section__you_may_only_perform_assignments_plus_the_following_commands, "Config", "\r\n", "Begin, Else, End, If, Otherwise, Stop, NextStep"));
				}
			} else
			{
				switch (ts.Command)
				{
					case TParseCmd.pcmdConfig:
						InConfig = true;
						break;
					case TParseCmd.pcmdProcedure:
						InProcedure = true;
						break;
					case TParseCmd.pcmdExit:
						if (!InProcedure)
						{
							CompileLine_cc(string.Format(ScriptRes.The_command_may_only_be_used_inside_a_command, "Exit", "Procedure"));
						}
						break;
				}
			}
			switch (ts.Command)
			{
				// Again closes the block opened by the matching Begin, which gets this line as its
				// EndLine and, like this line, points back through BeginLine. A loop closed by
				// Again may not have an Else.
				case TParseCmd.pcmdAgain:
				{
					CompileLine_track_nesting_check_nested();
					ts.BeginLine = Blocks[BlockLevel].BeginLine;
					this_blk_level = Blocks[BlockLevel].BeginLine;
					this_blk_level.EndLine = ts;
					TScriptLine else_line = this_blk_level.ElseLine;
					if (else_line != null)
					{
						CompileLine_cc(string.Format(ScriptRes.An_command_may_not_be_matched_with_an_command, "Else", else_line.LineNumber, "Again"));
					}
					BlockLevel--;
					break;
				}
				case TParseCmd.pcmdConfig: case TParseCmd.pcmdFileDone: case TParseCmd.pcmdFileInit:
				case TParseCmd.pcmdTaskDone: case TParseCmd.pcmdTaskInit: case TParseCmd.pcmdProcedure:
				case TParseCmd.pcmdBegin:
				{
					// Each opening command is pushed on Blocks. The level is raised first, so
					// Blocks[1] holds the outermost block.
					if (BlockLevel == Script.MaxBlockLevel)
					{
						CompileLine_cc(string.Format(ScriptRes.Nesting_of_blocks_exceeds_maximum_of_levels_deep, MaxBlockLevel));
					}
					BlockLevel++;
					Blocks[BlockLevel].BeginLine = ts;
					break;
				}
				case TParseCmd.pcmdBreak:
				{
					CompileLine_track_nesting_check_nested();
					break;
				}
				case TParseCmd.pcmdContinue:
				{
					CompileLine_track_nesting_check_nested();
					break;
				}
				// Else is recorded on the open block's opening line, so a false Begin can jump to
				// it.
				case TParseCmd.pcmdElse:
				{
					CompileLine_track_nesting_check_nested();
					this_blk_level = Blocks[BlockLevel].BeginLine;
					this_blk_level.ElseLine = ts;
					break;
				}
				// End sets EndLine on both the opening line and its Else. A true branch that
				// reaches Else can then skip to End.
				case TParseCmd.pcmdEnd:
				{
					CompileLine_track_nesting_check_nested();
					this_blk_level = Blocks[BlockLevel].BeginLine;
					this_blk_level.EndLine = ts;
					TScriptLine else_line = this_blk_level.ElseLine;
					if (else_line != null)
					{
						else_line.EndLine = ts;
					}
					BlockLevel--;
					// Leaving the outermost block also ends any Config or Procedure section.
					if (BlockLevel == 0)
					{
						InConfig = false;
						InProcedure = false;
					}
					break;
				}
			}
		}

		/// <summary>
		/// The procedure's name variable records the Procedure line in ProcLine, and Call jumps
		/// there. Because this happens in pass 1, a Call may come before its Procedure in the file.
		/// Defining the same name twice is a compile error.
		/// </summary>
		public static void CompileLine_register_procedure()
		{
			TParm this_parm = ts.FirstParm;
			if (this_parm.VarType != 'V')
			{
				CompileLine_cc(string.Format(ScriptRes.A_Procedure_must_be_named_with_a_simple_variable, "\r\n"));
			}
			TValue this_value = this_parm.Value;
			if (this_value.ProcLine != null)
			{
				CompileLine_cc(string.Format(ScriptRes.The_procedure_is_defined_more_than_once, this_value.OrigName));
			}
			this_value.ProcLine = ts;
		}

		/// <summary>
		/// Rejects block commands as the action of If or Otherwise, so a block's opening and
		/// closing lines are never conditional.
		/// </summary>
		public static void CompileLine_forbid_block(string cmd_name)
		{
			if (ne_type == 'C' && (new ArrayList(new[] {TParseCmd.pcmdAgain, TParseCmd.pcmdBegin, TParseCmd.pcmdConfig, TParseCmd.pcmdElse, TParseCmd.pcmdEnd, TParseCmd.pcmdFileDone, TParseCmd.pcmdFileInit, TParseCmd.pcmdProcedure, TParseCmd.pcmdTaskDone, TParseCmd.pcmdTaskInit})).Contains(ne_cmd))
			{
				CompileLine_cc(string.Format(ScriptRes.The_command_cannot_be_combined_with_block_commands, cmd_name, "\r\n"));
			}
		}

		/// <summary>
		/// Expects "If value comparator value [Then] action". The first operand goes to
		/// IfComparatorOne. The comparator is read with "=" treated as a comparator and must be a
		/// comparator word or $Compare. The second operand goes to IfComparatorTwo. A variable
		/// named THEN is skipped. On return ne holds the action element, which CompileLine then
		/// treats as the line's first element.
		/// </summary>
		public static void CompileLine_process_if_command()
		{
			if (!CompileLine_get_element())
			{
				CompileLine_cc(string.Format(ScriptRes.No_value_after_command, "If"));
			}
			if (!(new ArrayList(new[] {'A', 'L', 'V'})).Contains(ne_type))
			{
				CompileLine_cc(string.Format(ScriptRes.The_command_is_followed_by, "If", ElementType(ne_type)));
			}
			ts.IfComparatorOne = CompileLine_create_parm(false);
			if (!CompileLine_get_element(true))
			{
				CompileLine_cc(string.Format(ScriptRes.No_comparator_for_command, "If"));
			}
			if (ne_type != 'K' && ne.ToUpper() != "$COMPARE")
			{
				CompileLine_cc(string.Format(ScriptRes.The_command_does_not_use_a_valid_comparator, "If"));
			}
			ts.IfComparator = ne_ptr;
			if (!CompileLine_get_element())
			{
				CompileLine_cc(string.Format(ScriptRes.No_second_value_for_command, "If"));
			}
			if (!(new ArrayList(new[] {'A', 'L', 'V'})).Contains(ne_type))
			{
				CompileLine_cc(string.Format(ScriptRes.Comparator_is_followed_by, "If", ElementType(ne_type)));
			}
			ts.IfComparatorTwo = CompileLine_create_parm(false);
			if (!CompileLine_get_element())
			{
				CompileLine_cc(string.Format(ScriptRes.The_command_does_not_specify_any_action, "If"));
			}
			if (ne_type == 'V' && ne.ToUpper() == "THEN" && !CompileLine_get_element())
			{
				CompileLine_cc(string.Format(ScriptRes.The_command_does_not_specify_any_action, "If"));
			}
			CompileLine_forbid_block("If");
		}

		/// <summary>
		/// The line before must carry an IfComparator. Marking this line with the Otherwise value
		/// makes ExecuteScript run its action only when the previous line's test was false.
		/// </summary>
		public static void CompileLine_process_otherwise_command()
		{
			if (ts.Prev == null || ts.Prev.IfComparator == null)
			{
				CompileLine_cc(string.Format(ScriptRes.The_command_can_appear_only_a_line_that_immediately_follows_an_command, "Otherwise", "If"));
			}
			if (!CompileLine_get_element())
			{
				CompileLine_cc(string.Format(ScriptRes.No_action_specified_after_an, "Otherwise"));
			}
			CompileLine_forbid_block("Otherwise");
			ts.IfComparator = Otherwise;
		}

        /// <summary>
        /// Compiles the logical line in S into a new TScriptLine. The first element decides the
        /// shape: "If" or "Otherwise" prefixes are consumed, a variable must be followed by a
        /// value-returning command, and then every further element becomes a parm. Last come checks
        /// on parm count, function target, block nesting, procedure registration and command
        /// privileges.
        /// </summary>
        public static void CompileLine()
		{
			// All shared element state is reset because every CompileLine_* helper reads and
			// writes these fields.
			have_array = false;
			have_crement = false;
			have_element = false;
			have_range = false;
			ne = string.Empty;
			ne_aix_ptr = null;
			ne_aroot_ptr = null;
			ne_array_ix = null;
			ne_cmd = TParseCmd.pcmdNone;
			ne_increment = 0;
			ne_ptr = null;
			ne_rangefrom = 0;
			ne_rangeto = 0;
			ne_type = '\0';
			num_parms = 0;
			parm_last = null;
			ts = null;
			want_comp = false;
			SLen = S.Length;
			ne_from = 0;
			ne_to = 0;
			ts = new TScriptLine();
			if (FirstScriptLine == null) FirstScriptLine = ts;
			ts.Prev = LastScriptLine;
			if (LastScriptLine != null) LastScriptLine.Next = ts;
			LastScriptLine = ts;
			ts.LineNumber = ScrLineNum;
			ts.IfComparator = null;
			ts.IfComparatorOne = null;
			ts.IfComparatorTwo = null;
			ts.IfTrue = false;
			ts.FunctionTarget = null;
			ts.Command = TParseCmd.pcmdNone;
			ts.NumParms = 0;
			ts.FirstParm = null;
			ts.BeginLine = null;
			ts.ElseLine = null;
			ts.EndLine = null;
			ts.Next = null;
			// Tabs and non-breaking spaces become plain spaces, so only ' ' needs to be handled as
			// a separator.
			for (int i = 1; i <= SLen; i++)
			{
				if ((new ArrayList(new[] {'\t', '\u00A0'})).Contains(S[i])) S[i] = ' ';
			}

			SCopy = S.Str;
			if (!CompileLine_get_element())
			{
				CompileLine_cc(ScriptRes.No_first_element);
			}
			if (ne.ToUpper() == "IF")
			{
				CompileLine_process_if_command();
			}
			if (ne.ToUpper() == "OTHERWISE")
			{
				CompileLine_process_otherwise_command();
			}
			switch (ne_type)
			{
				case 'L':
				{
					CompileLine_cc(ScriptRes.Literal_out_of_context_expected_a_variable_or_command);
					break;
				}
				case 'A':
				case 'V':
				{
					CompileLine_set_function_target();
					break;
				}
				case 'C':
				{
					break;
				}
				default:
				{
					Engine.Crash(TEngineError.EE_Impossible, "SC-CL-C-NE-T", ne_type.ToString());
					break;
				}
			}
			// After a target variable the next element must be a command that returns a value,
			// such as "=" or a function.
			if ((new ArrayList(new[] {'A', 'V'})).Contains(ne_type))
			{
				if (!CompileLine_get_element())
				{
					CompileLine_cc(ScriptRes.Line_contains_only_a_variable_or_possibly_a_mistyped_command_name);
				}
				if (ne_type != 'C')
				{
					CompileLine_cc(string.Format(ScriptRes.Initial_variable_is_followed_by_something_other_than_a_command_or_assigment, "\r\n", (ts.FunctionTarget.Value ?? ts.FunctionTarget.ArrayRoot).Name, ElementType(ne_type), ne, "\r\n\r\n"));
				}
				if (!Engine.ParseCommands[(int) ne_cmd].IsFunc)
				{
					CompileLine_cc(string.Format(ScriptRes.Variable_is_followed_by_a_command_that_does_not_return_a_value, "\r\n", ne));
				}
			}
			if (ne_type != 'C')
			{
				CompileLine_cc(ScriptRes.Did_not_find_a_command_in_the_expected_position);
			}
			// Commands that read the input themselves are refused when the engine does not allow
			// manual reading.
			if (!Engine.EngineInfo.AllowManualRead)
			{
				TParseCmd[] read_cmds = new[] {TParseCmd.pcmdBookmark, TParseCmd.pcmdNextRecord, TParseCmd.pcmdReadEOF, TParseCmd.pcmdReadFor, TParseCmd.pcmdReadNext, TParseCmd.pcmdReadUntil, TParseCmd.pcmdRewind};
				if ((new ArrayList(read_cmds)).Contains(ne_cmd))
				{
					CompileLine_cc(string.Format(ScriptRes.The_command_requires_That_feature_is_not_supported_by, Engine.ParseCommands[(int) ne_cmd].Name, "Manual Read Mode", "\r\n\r\n", Engine.EngineInfo.ParsingProject));
				}
			}
			ts.Command = ne_cmd;
			num_parms = 0;
			parm_last = null;
			while (true)
			{
				bool ok_want_comp;
				// For Begin, Again and Que the element after the first parm must be a comparator.
				TParseCmd[] comp_non_ok = new[] {TParseCmd.pcmdBegin, TParseCmd.pcmdAgain, TParseCmd.pcmdQue};
				if (num_parms == 1 && (new ArrayList(comp_non_ok)).Contains(ts.Command))
				{
					ok_want_comp = false;
				} else
				{
					ok_want_comp = true;
				}
				if (!ok_want_comp)
				{
					want_comp = true;
				} else
				{
					want_comp = false;
				}
				have_element = CompileLine_get_element(want_comp);
				if (!have_element)
				{
					break;
				}
				if (want_comp && ne_type != 'K' && ne.ToUpper() != "$COMPARE")
				{
					CompileLine_cc(ScriptRes.Expected_a_comparator__but_did_not_find_one);
				}
				if (ne_type == 'C')
				{
					// A function name right after "=" replaces Equals as the command. For "X = Len
					// Y", the command becomes Len with Y as parm 1 and X as the target. A command
					// anywhere else is an error.
					if (num_parms == 0 && ts.Command == TParseCmd.pcmdEquals && Engine.ParseCommands[(int) ne_cmd].IsFunc)
					{
						ts.Command = ne_cmd;
					} else
					{
						CompileLine_cc(string.Format(ScriptRes.Expected_a_variable_literal_or_function_but_found_a_command, Engine.ParseCommands[(int) ne_cmd].Name));
					}
				} else CompileLine_create_parm();
			}
			ts.NumParms = num_parms;
			CmdSpecs this_cmd_spec = Engine.ParseCommands[(int) ts.Command];
			// MinParms comes from Engine.ParseCommands; ExecuteScript checks it again before
			// running each line.
			if (ts.NumParms < this_cmd_spec.MinParms)
			{
				CompileLine_cc(string.Format(ScriptRes.The_command_requires_at_least_parameters, this_cmd_spec.Name, this_cmd_spec.MinParms, "\r\n", ts.NumParms));
			}
			CmdSpecs cmd = Engine.ParseCommands[(int) ts.Command];
			if (cmd.IsFunc)
			{
				if (ts.FunctionTarget == null)
				{
					CompileLine_cc(string.Format(ScriptRes.The_command_is_a_function_and_should_be_preceded_by_a_variable, cmd.Name, "\r\n"));
				}
			}
			CompileLine_track_nesting();
			if (ts.Command == TParseCmd.pcmdProcedure)
			{
				CompileLine_register_procedure();
			}
			CmdSpecs cmdspec = Engine.ParseCommands[(int) ts.Command];
			// Bit 2 of CommandTypeFlags marks advanced commands and bit 4 binary ones. Each needs
			// its privilege, and a missing privilege ends the parse with EParseStop.
			if (((int) cmdspec.CommandTypeFlags & 2) > 0 || ((int) cmdspec.CommandTypeFlags & 4) > 0)
			{
				if (((int) cmdspec.CommandTypeFlags & 2) > 0 && !Privileges.AdvancedCommandsEnabled)
				{
					throw new EParseStop(string.Format(CoreResources.Advanced_Command_Not_Supported, cmdspec.Name));
				}
				if (((int) cmdspec.CommandTypeFlags & 4) > 0 && !Privileges.BinaryCommandsEnabled)
				{
					throw new EParseStop(string.Format(CoreResources.Binary_Command_Not_Supported, cmdspec.Name));
				}
			}
		}

		/// <summary>
		/// The error is reported at Engine.ErrorLineScript, which CompilePass2 sets to the line
		/// being checked.
		/// </summary>
		public static void CompilePass2_cc(string explanation)
		{
			CloseScript();
			Engine.Crash(TEngineError.EE_CompileError, string.Format(ScriptRes.Script_compilation_error, "\r\n\r\n", explanation), string.Format(ScriptRes.See_script_line, Engine.ErrorLineScript));
		}

		public static void CompilePass2_find_again_no_match(ref TScriptLine myTs)
		{
			CompilePass2_cc(string.Format(ScriptRes.Command_cannot_be_matched_with_an_command, Engine.ParseCommands[(int) myTs.Command].Name, "Again"));
		}

		/// <summary>
		/// Pairs a Break or Continue with its loop. Starting from the current level, the scan
		/// counts section and Begin openings up and End and Again closings down. The first Again
		/// that brings the count below the starting level closes an enclosing loop and becomes
		/// myTs.EndLine. Example: at level 1 inside Begin…Again, an inner Begin and Again go 2 then
		/// 1, and the outer Again goes 0 and matches.
		/// </summary>
		public static void CompilePass2_find_again(ref TScriptLine myTs)
		{
			int blk_lvl = BlockLevel;
			int begin_lvl = BlockLevel;
			TScriptLine ts = myTs;
			while (true)
			{
				ts = ts.Next;
				if (ts == null)
				{
					CompilePass2_find_again_no_match(ref myTs);
				}
				switch (ts.Command)
				{
					case TParseCmd.pcmdAgain:
					{
						blk_lvl--;
						if (blk_lvl < 0)
						{
							CompilePass2_find_again_no_match(ref myTs);
						}
						if (begin_lvl > blk_lvl)
						{
							myTs.EndLine = ts;
							return;
						}
						break;
					}
					case TParseCmd.pcmdBegin:
					{
						blk_lvl++;
						break;
					}
					case TParseCmd.pcmdConfig:
					{
						blk_lvl++;
						break;
					}
					case TParseCmd.pcmdEnd:
					{
						blk_lvl--;
						// An End that brings the count to 0 closes the outermost block before any
						// Again, so no loop encloses the line.
						if (blk_lvl == 0)
						{
							CompilePass2_find_again_no_match(ref myTs);
						}
						break;
					}
					case TParseCmd.pcmdFileDone:
					{
						blk_lvl++;
						break;
					}
					case TParseCmd.pcmdFileInit:
					{
						blk_lvl++;
						break;
					}
					case TParseCmd.pcmdProcedure:
					{
						blk_lvl++;
						break;
					}
					case TParseCmd.pcmdTaskDone:
					{
						blk_lvl++;
						break;
					}
					case TParseCmd.pcmdTaskInit:
					{
						blk_lvl++;
						break;
					}
				}
			}
		}

		/// <summary>
		/// ProcLine is set only by a Procedure line, so a Call whose name never starts a procedure
		/// is an error.
		/// </summary>
		public static void CompilePass2_check_call(ref TScriptLine myTs)
		{
			TValue this_value = myTs.FirstParm.Value;
			if (this_value.ProcLine == null)
			{
				CompilePass2_cc(ScriptRes.Call_refers_to_non_existent_Procedure);
			}
		}

		/// <summary>
		/// Runs after every line exists, so Break and Continue can point to Again lines that come
		/// later. BlockLevel is tracked the same way as in pass 1 to give CompilePass2_find_again
		/// its starting level.
		/// </summary>
		public static void CompilePass2()
		{
			Engine.ScriptStepName = "Compile Pass 2";
			BlockLevel = 0;
			TScriptLine ts = TScriptLine.CopyTo(FirstScriptLine);
			for (; ts != null; ts = ts.Next)
			{
				Engine.ErrorLineScript = ts.LineNumber;
				switch (ts.Command)
				{
					case TParseCmd.pcmdAgain:
						BlockLevel--;
						break;
					case TParseCmd.pcmdBegin:
						BlockLevel++;
						break;
					case TParseCmd.pcmdBreak:
						CompilePass2_find_again(ref ts);
						break;
					case TParseCmd.pcmdCall:
						CompilePass2_check_call(ref ts);
						break;
					case TParseCmd.pcmdConfig:
						BlockLevel++;
						break;
					case TParseCmd.pcmdContinue:
						CompilePass2_find_again(ref ts);
						break;
					case TParseCmd.pcmdEnd:
						BlockLevel--;
						break;
					case TParseCmd.pcmdFileDone:
						BlockLevel++;
						break;
					case TParseCmd.pcmdFileInit:
						BlockLevel++;
						break;
					case TParseCmd.pcmdProcedure:
						BlockLevel++;
						break;
					case TParseCmd.pcmdTaskDone:
						BlockLevel++;
						break;
					case TParseCmd.pcmdTaskInit:
						BlockLevel++;
						break;
				}
			}
		}

		/// <summary>
		/// Keeps Success and its "Y"/"N" text in step for $Success.
		/// </summary>
		public static void SetSuccess(bool test_success)
		{
			Success = test_success;
			DollarSuccess = Success ? "Y" : "N";
		}

		/// <summary>
		/// Only counted variables can reach RefCount 1, so literals, comparators, special variables
		/// and constant-index names are never listed. The names are joined with spaces into one
		/// warning through Always.Hey.
		/// </summary>
		public static void CompileExistingScript_check_var_references()
		{
			string true_unused = "";
			for (TValue val = FirstValue; val != null; val = val.Next)
			{
				if (val.RefCount == 1)
				{
					if (true_unused != "") true_unused += " ";
					true_unused = true_unused + val.OrigName;
				}
			}
			if (true_unused != "")
			{
				Always.Hey(string.Format(ScriptRes.The_following_variables_are_referenced_only_once, Always.FileName(ActualSFN), "\r\n\r\n", true_unused));
			}
		}

		/// <summary>
		/// Ends any previous script, registers the reserved and special variables, then reads and
		/// compiles the file line by line. It then checks for an empty script and unbalanced
		/// blocks, runs pass 2 and reports names used once. The special variables must exist before
		/// the first CompileLine, because "$" tokens are told apart from hex literals by looking
		/// them up.
		/// </summary>
		public static void CompileExistingScript() {
			Engine.ScriptStepName = "Compile Pass 1";
			CloseScriptFile();
			CloseScript();
			ScrambleType = Scrypt.GetScrambleType(ActualSFN);
			if (!Always.OpenTextFile(ref ScriptF, ActualSFN, ref ScriptFOpen))
			{
				Engine.Crash(TEngineError.EE_FileProblem, string.Format(ScriptRes.Could_not_open_script_file, ActualSFN), Always.FileErrMsg);
			}
			// Otherwise, IF and THEN are registered uncounted, so uses of those words resolve to
			// these values and never reach the once-referenced report.
			Otherwise = AddValue("Otherwise", "[OTHERWISE]");
			AddValue("IF", "[IF]");
			AddValue("THEN", "[THEN]");
			ExposeSpecialVar("Data", Engine.Data);
			// With manual reading allowed, $OutData is exposed from Engine.Data, the same source
			// as $Data.
			if (Engine.EngineInfo.AllowManualRead)
			{
				ExposeSpecialVar("OutData", Engine.Data);
			} else
			{
				ExposeSpecialVar("OutData", OutData);
			}
			ExposeSpecialVar("PrevData", Engine.PrevData);
			ExposeSpecialVar("ReadLines", Engine.ReadLines);
			ExposeSpecialVar("CfgODBCConnection", Engine.EngineInfo.OdbcConnStr);
			ExposeSpecialVar("CfgInpFileType", Engine.EngineInfo.InpFileType);
            ExposeSpecialVar("CfgHtmlDelimLineSeparator", Engine.EngineInfo.HtmlDelimLineSeparator);

			ExposeSpecialVar("CfgOutFileType", Engine.EngineInfo.OutFileType);
			ExposeSpecialVar("CfgCaptionX", Engine.EngineInfo.CaptionX);
			ExposeSpecialVar("CfgHintX", Engine.EngineInfo.HintX);
			ExposeSpecialVar("CfgCaptionY", Engine.EngineInfo.CaptionY);
			ExposeSpecialVar("CfgHintY", Engine.EngineInfo.HintY);
			ExposeSpecialVar("CfgCaptionZ", Engine.EngineInfo.CaptionZ);
			ExposeSpecialVar("CfgHintZ", Engine.EngineInfo.HintZ);
			ExposeSpecialVar("CfgDefaultIFN", Engine.EngineInfo.DefaultIFN);
			ExposeSpecialVar("CfgDefaultOFN", Engine.EngineInfo.DefaultOFN);
			ExposeSpecialVar("CfgDelimiter", Engine.EngineInfo.Delimiter);
			ExposeSpecialVar("CfgOutputFileMask", Engine.EngineInfo.OutputFileMask);
			// These configuration variables take their starting text from EngineInfo, with the
			// booleans converted to Y/N, while Cfg supplies the field given as target.
			ExposeSpecialVar("CfgRecLen", Cfg.RecLen, Engine.EngineInfo.RecLen.ToString());
            ExposeSpecialVar("CfgEnableOptionX", Cfg.EnableOptionX, Strings.BooleanToYN(Engine.EngineInfo.EnableOptionX));
            ExposeSpecialVar("CfgEnableOptionY", Cfg.EnableOptionY, Strings.BooleanToYN(Engine.EngineInfo.EnableOptionY));
            ExposeSpecialVar("CfgEnableOptionZ", Cfg.EnableOptionZ, Strings.BooleanToYN(Engine.EngineInfo.EnableOptionZ));
			ExposeSpecialVar("CfgSupportFiles", Cfg.SupportFiles);
			ExposeSpecialVar("CfgCopyright", Cfg.Copyright);
			ExposeSpecialVar("CfgVersion", Cfg.Version);
			ExposeSpecialVar("CfgProgrammer", Cfg.Programmer);
			ExposeSpecialVar("CfgEmail", Cfg.Email);
			ExposeSpecialVar("CfgLicense", Cfg.License);
			ExposeSpecialVar("CfgShowPPSNote", Engine.ShowPPSNoteMsg);
			ExposeSpecialVar("ActualIFN", Engine.ActualIFN);
			ExposeSpecialVar("ActualOFN", Engine.ActualOFN);
			for (int i = 1; i <= NumAppParms; i++)
			{
				ExposeSpecialVar("AppParms(" + i + ')', AppParms[i]);
			}
			ExposeSpecialVar("BytesOutCount", Engine.BytesOutCount);
			ExposeSpecialVar("CaptionX", Engine.EngineInfo.CaptionX);
			ExposeSpecialVar("CaptionY", Engine.EngineInfo.CaptionY);
			ExposeSpecialVar("CaptionZ", Engine.EngineInfo.CaptionZ);
			ExposeSpecialVar("Compare", DollarCompare, "=");
			ExposeSpecialVar("EndOfData", Engine.YNEndOfData);
			ExposeSpecialVar("IFNMask", Engine.IFNMask);
			ExposeSpecialVar("InputFileBytes", Engine.InputFileBytes);
			ExposeSpecialVar("Ignore", DollarIgnore);
			ExposeSpecialVar("NotDefined", DollarNotDefined, "[ND]");
			ExposeSpecialVar("OptionX", Engine.OptionX);
			ExposeSpecialVar("OptionY", Engine.OptionY);
			ExposeSpecialVar("OptionZ", Engine.OptionZ);
			ExposeSpecialVar("OutCSVRec", Engine.OutCSVRec);
			ExposeSpecialVar("StepName", Engine.StepName);
			ExposeSpecialVar("AppendingOutput", Engine.YNAppendingOutput);
			ExposeSpecialVar("ClipboardOutput", Engine.YNClipboardOutput);
			ExposeSpecialVar("Success", DollarSuccess);
			ExposeSpecialVar("TestMode", Engine.YNTestMode);
			ExposeSpecialVar("Wildcarding", Engine.YNWildcarding);
			ExposeSpecialVar("Scrambled", YNScrambled);
			ExposeSpecialVar("Encrypted", YNEncrypted);
			// Counters, flags and $Success are reset before the first line, so a script starts the
			// same way after an earlier compile.
			ScrLineNum = 0;
			BlockLevel = 0;
			CompCtrl = "IgnoreCase";
			Engine.ErrorLineScript = 0;
			InConfig = false;
			InProcedure = false;
			SetSuccess(false);
			string ifn;
			TextReader scriptTextReader = null;
			try
			{
				// Scrambled files are read through a decrypting stream and plain files through the
				// system default encoding.
				if (ScrambleType != ScrambleType.None) // encrypted scripts
				{
                     // Reading starts after the scramble prefix; the Open prefix length is used
                     // for both scramble types.
                     int prefixLen = Scrypt.GetScramblePrefix(ScrambleType.Open).Length;
					ScriptF.Position = prefixLen; 
					Rijndael rm = Rijndael.Create();
					// Rfc2898DeriveBytes turns Scrypt.GetKey for this scramble type into a 16-byte
					// key for the Rijndael decryptor, so the file reads back only with key
					// material matching its type.
					ICryptoTransform cd = rm.CreateDecryptor(new Rfc2898DeriveBytes(Scrypt.GetKey(ScrambleType), new byte[16]).GetBytes(16), new byte[16]);
				
					var ms2 = new CryptoStream(ScriptF,cd,CryptoStreamMode.Read);
                    // The first decrypted byte is read and discarded before the StreamReader sees
                    // the data.
                    ms2.ReadByte();
					scriptTextReader = new StreamReader(ms2, Scrypt.ScrambleEncoding); 
				} else scriptTextReader = new StreamReader(ScriptF, Encoding.Default);

				// Each pass builds one logical line in S. A physical line ending in ">>",
				// optionally followed by a ';' comment, continues on the next line.
				while (!(scriptTextReader.Peek() < 0))
				{
					int k = 0;
					ScrLineNum++;
					Engine.ErrorLineScript = ScrLineNum;
					S.Str = string.Empty;
					bool lastline;
					do
					{
						lastline = true;
						ifn = scriptTextReader.ReadLine();
                        // The first line of a scrambled script loses its first 256 characters;
                        // every line is then trimmed of whitespace and NUL characters.
                        if(ScrambleType != ScrambleType.None && ScrLineNum == 1) // encrypted scripts
                            ifn = ifn.Remove(0, 256);
						ifn = ifn.Trim();
                        ifn = ifn.Trim('\0');
						// Blank lines and ';' comment lines add nothing and leave lastline true,
						// so they also end a continuation.
						if (ifn != "" && ifn[0] != ';')
						{
							int i = ifn.IndexOf(">>");
							if (i != -1)
							{
								string append = ifn.Substring(i + 2).Trim();
								// Only a ">>" followed by nothing or a comment continues the line.
								// k counts the joined lines so ScrLineNum can be advanced by that
								// many afterwards.
								if (append == "" || append[0] == ';')
								{
									k++;
									ifn = ifn.Substring(0, i).Trim();
									if (!(scriptTextReader.Peek() < 0)) lastline = false;
								}
							}
							SLen = S.Length;
							// Joined parts are separated by one space. Example: "Output 'a' >>"
							// and "'b'" become "Output 'a' 'b'", numbered as the first physical
							// line.
							S.Str = SLen == 0 ? ifn : $"{S.Str} {ifn}";
						}
					} while (!lastline);
					if (S.Str != "")
					{
						CompileLine();
					}
					ScrLineNum += k;
				}
			}
			finally
			{
				// Closing the reader also closes the stream under it. The stream is closed
				// directly only when no reader was created.
				if(scriptTextReader != null)
					scriptTextReader.Close();
				else ScriptF.Close();
			}
			// After a scrambled script is read, Scrypt.EncCode is passed to Strings.Obliterate.
			if (ScrambleType != ScrambleType.None) Strings.Obliterate(ref Scrypt.EncCode);
			CloseScriptFile();
			if (FirstScriptLine == null)
			{
				Engine.Crash(TEngineError.EE_CompileError, ScriptRes.Script_is_empty, "");
			}
			// Every opening command must be closed by End or Again by the end of the file.
			if (BlockLevel != 0)
			{
				Engine.Crash(TEngineError.EE_CompileError, string.Format(ScriptRes.The_number_of_block_commands_does_not_correspond_the_total_number_of_commands, "\r\n", "End", "Again"), "");
			}
			CompilePass2();
			CompileExistingScript_check_var_references();
		}

		/// <summary>
		/// Without a current line there is no line number to report, so that case crashes as
		/// EE_Impossible first.
		/// </summary>
		public static void ExecuteScript_ec(string msg)
		{
			if (ts == null) Engine.Crash(TEngineError.EE_Impossible, "SC-ES-EC-Nil", msg);
			CloseScriptFile();
			Engine.Crash(TEngineError.EE_Script, string.Format(ScriptRes.Script_error_in_line, Localization.Common.ScriptError, "\r\n\r\n", ts.LineNumber, ActualSFN), msg);
		}

		public static string ExecuteScript_get_parm(TParm myParam)
		{
			return ExecuteScript_get_parm(myParam, 0);
		}

		public static string ExecuteScript_get_parm(TParm myParam, int parm_index)
		{
			return ExecuteScript_get_parm(myParam, parm_index, "\r");
		}

		public static string ExecuteScript_get_parm(TParm myParam, int parm_index, string __default)
		{
			return ExecuteScript_get_parm(myParam, parm_index, __default, false);
		}

		/// <summary>
		/// Index 0 uses myParam itself. A positive index walks from ts.FirstParm, so 2 means the
		/// second parm. An index past NumParms returns __default, but the "\r" default marks a
		/// required parm and crashes. Any range is applied to the value first and any increment
		/// after that, and neither changes the stored variable.
		/// </summary>
		public static string ExecuteScript_get_parm(TParm myParam, int parm_index, string __default, bool trimspaces)
		{
			string result;
			int j;
			int parsed_value = 0;
			TParm this_parm = myParam;
			if (parm_index != 0)
			{
				if (parm_index > ts.NumParms)
				{
					if (__default == "\r")
					{
						Engine.Crash(TEngineError.EE_Impossible, "SC-ES-PD-NP", parm_index + ">" + ts.NumParms);
					}
					result = __default;
					return result;
				}
				j = 1;
				this_parm = ts.FirstParm;
				while (j < parm_index)
				{
					j++;
					if (this_parm.Next == null)
					{
						Engine.Crash(TEngineError.EE_Impossible, "SC-ES-PD-NN", j.ToString());
					}
					this_parm = this_parm.Next;
				}
			}
			string ret = this_parm.Value.DataPtr;
			// RangeTo 0 means a single position, so "[3]" and "[3 3]" both pass 3 and 3 to
			// Strings.CopyFromTo.
			if (this_parm.RangeFrom != 0)
			{
				int range_to = this_parm.RangeTo;
				if (range_to == 0)
				{
					range_to = this_parm.RangeFrom;
				}
				ret = Strings.CopyFromTo(ret, this_parm.RangeFrom, range_to);
			}
			// An increment is applied to the value as an integer. "41" with X+ gives "42", an
			// empty value counts as "0" and gives "1", and non-numeric text crashes with
			// EE_NumericExpected.
			if (this_parm.Increment != 0)
			{
				if (ret == "") ret = "0";
				try
				{
					parsed_value = int.Parse(ret);
					Always.ValRetCode = 0;
				} catch
				{
					Always.ValRetCode = 1;
				}
				if (Always.ValRetCode != 0)
				{
					Engine.Crash(TEngineError.EE_NumericExpected, string.Format(ScriptRes.Cannot_increment_variable_it_is_not_numeric, this_parm.Value.Name), ret);
				} else
				{
					ret = (parsed_value + this_parm.Increment).ToString();
				}
			}
			result = trimspaces ? ret.Trim() : ret;
			return result;
		}

		public static string ExecuteScript_accum_parms(TParm parm)
		{
			return ExecuteScript_accum_parms(parm, 0);
		}

		/// <summary>
		/// With start_parm 0 it concatenates the chain from parm onward. With a positive start it
		/// concatenates parms start_parm to NumParms of the current line, ignoring parm. Example:
		/// with four parms, start 3 gives the values of parms 3 and 4 joined.
		/// </summary>
		public static string ExecuteScript_accum_parms(TParm parm, int start_parm)
		{
			string result;
			if (start_parm > 0)
			{
				string temp_accum = "";
				while (!(start_parm > ts.NumParms))
				{
					temp_accum += ExecuteScript_get_parm(parm, start_parm);
					start_parm++;
				}
				result = temp_accum;
				return result;
			}
			string accum = "";
			while (parm != null)
			{
				accum += ExecuteScript_get_parm(parm);
				parm = parm.Next;
			}
			result = accum;
			return result;
		}

		/// <summary>
		/// Runs before every execution of a line, so an index variable that changed since the last
		/// pass selects the matching element. Root "A" with index value "3" looks up "A(3)",
		/// creating it with DollarNotDefined if missing, and sets it as the parm's Value.
		/// </summary>
		public static void ExecuteScript_resolve_array_var(TParm parm)
		{
			if (parm == null)
			{
				return;
			}
			if (parm.VarType != 'A')
			{
				return;
			}
			string my_name = parm.ArrayRoot.Name + '(' + parm.ArrayIdx.DataPtr + ')';
			TValue my_value = FindNamedVariable(my_name);
			if (my_value == null)
			{
				my_value = AddValue(my_name, DollarNotDefined);
			}
			parm.Value = my_value;
		}

		/// <summary>
		/// A negative level means a closing command ran without its opening one, which is reported
		/// as an internal error.
		/// </summary>
		public static void ExecuteScript_set_blocklevel(int amt)
		{
			BlockLevel += amt;
			if (BlockLevel < 0)
			{
				Engine.Crash(TEngineError.EE_Impossible, "SC-ES-SB", Engine.ParseCommands[(int) ts.Command].Name);
			}
		}

		/// <summary>
		/// Jumps to the section's closing line. The main loop then moves past it, so the closing
		/// line does not run.
		/// </summary>
		public static void ExecuteScript_skip_section()
		{
			ts = ts.EndLine;
		}

		/// <summary>
		/// Jumps to the closing line and keeps it as the next line, so End runs and lowers the
		/// level, or Again runs and re-tests its loop.
		/// </summary>
		public static void ExecuteScript_skip_to_end()
		{
			ts = ts.EndLine;
			UseThisLine = true;
		}

		/// <summary>
		/// The loop's level is lowered first. With no parms the loop repeats unconditionally, and
		/// with three it repeats while Engine.Que holds. On repeat, control returns to the Begin
		/// line and runs it again, which raises the level and re-tests Begin's own condition.
		/// </summary>
		public static void ExecuteScript_do_again(TParm parm)
		{
			ExecuteScript_set_blocklevel(-1);
			bool test_result = false;
			switch (ts.NumParms)
			{
				case 0:
				{
					test_result = true;
					break;
				}
				case 3:
				{
					test_result = Engine.Que(ExecuteScript_get_parm(parm, 1), ExecuteScript_get_parm(parm, 2), ExecuteScript_get_parm(parm, 3), CompCtrl);
					break;
				}
				default:
				{
					ExecuteScript_ec(string.Format(ScriptRes.Command_must_have_either_three_parameters_or_none, "Again"));
					break;
				}
			}
			if (test_result)
			{
				ts = ts.BeginLine;
				UseThisLine = true;
			}
		}

		/// <summary>
		/// EndLine is the Again line found by pass 2. Landing there without UseThisLine lets the
		/// main loop move past it, leaving the loop; the level is lowered for the Again that does
		/// not run.
		/// </summary>
		public static void ExecuteScript_do_break()
		{
			ts = ts.EndLine;
			ExecuteScript_set_blocklevel(-1);
		}

		/// <summary>
		/// EndLine must have been linked during compile. The level is raised on entry. When the
		/// test fails, control goes to Else, where the level stays raised because the Else branch
		/// closes at End. Without Else it goes to EndLine, which is then passed over, so the level
		/// is lowered here.
		/// </summary>
		public static void ExecuteScript_do_begin(TParm parm)
		{
			if (ts.EndLine == null)
			{
				ExecuteScript_ec("ES-DB-ELN");
			}
			ExecuteScript_set_blocklevel(1);
			bool test_result = false;
			switch (ts.NumParms)
			{
				case 0:
				{
					test_result = true;
					break;
				}
				case 3:
				{
					test_result = Engine.Que(ExecuteScript_get_parm(parm, 1), ExecuteScript_get_parm(parm, 2), ExecuteScript_get_parm(parm, 3), CompCtrl);
					break;
				}
				default:
				{
					ExecuteScript_ec(string.Format(ScriptRes.Command_must_have_either_three_parameters_or_none, "Begin"));
					break;
				}
			}
			if (!test_result)
			{
				if (ts.ElseLine != null) ts = ts.ElseLine;
				else
				{
					ts = ts.EndLine;
					ExecuteScript_set_blocklevel(-1);
				}
			}
		}

		/// <summary>
		/// Pushes the Call line and current level, then jumps to the Procedure line, which runs and
		/// raises the level because CallLevel is no longer 0. The procedure name variable receives
		/// the concatenated remaining parms, or "" when there are none, so it doubles as the
		/// argument.
		/// </summary>
		public static void ExecuteScript_do_call(TParm parm)
		{
			if (CallLevel == MaxCallLevel)
			{
				ExecuteScript_ec(string.Format(ScriptRes.Exceeded_maximum_nesting_of_Calls, Script.MaxCallLevel));
			}
			CallLevel++;
			Calls[CallLevel].ReturnLine = ts;
			Calls[CallLevel].OrigLevel = BlockLevel;
			TValue call_var = parm.Value;
			if (ts.NumParms == 1) call_var.DataPtr = ""; else
			{
				parm = parm.Next;
				call_var.DataPtr = ExecuteScript_accum_parms(parm);
			}
			ts = call_var.ProcLine;
			UseThisLine = true;
		}

		/// <summary>
		/// Runs only when the Config section ends and only for BINARY input. $CfgRecLen must be
		/// numeric and convert to an integer. A value of 0 requires manual reading. The value is
		/// stored in EngineInfo.RecLen.
		/// </summary>
		public static void ExecuteScript_do_end_check_config()
		{
			int rec_len = 0;
			if (Engine.EngineInfo.InpFileType.ToUpper() != "BINARY") return;
			if (Cfg.RecLen == "" || !Engine.Numeric(Cfg.RecLen)) ExecuteScript_ec(string.Format(ScriptRes.Var_must_be_an_integer_value, "$CfgRecLen"));
			if (!Strings.ConvertToInteger(Cfg.RecLen, ref rec_len, false)) ExecuteScript_ec(string.Format(ScriptRes.Var_must_be_a_positive_integer_value, "$CfgRecLen"));
			if (rec_len == 0 && !Engine.EngineInfo.AllowManualRead) ExecuteScript_ec(string.Format(ScriptRes.Manual_Read_Mode_is_not_supported_by, "$CfgRecLen", Engine.EngineInfo.ParsingProject));
			Engine.EngineInfo.RecLen = rec_len;
		}

		/// <summary>
		/// In section mode, reaching the section's own End stops the run and finishes Config
		/// checks. Otherwise an End that brings the level back to where the active Call began
		/// returns to the Call line, and the main loop then moves past it.
		/// </summary>
		public static void ExecuteScript_do_end(ref TScriptLine section_end, TParseCmd curr_section)
		{
			ExecuteScript_set_blocklevel(-1);
			if (ts == section_end)
			{
				if (curr_section == TParseCmd.pcmdConfig)
				{
					ExecuteScript_do_end_check_config();
				}
				ts = null;
			} else if (CallLevel > 0 && BlockLevel == Calls[CallLevel].OrigLevel)
			{
				ts = Calls[CallLevel].ReturnLine;
				CallLevel--;
			}
		}

		/// <summary>
		/// Leaves a procedure from any depth by restoring the Call's return line and block level
		/// together.
		/// </summary>
		public static void ExecuteScript_do_exit()
		{
			if (CallLevel <= 0)
			{
				Engine.Crash(TEngineError.EE_Impossible, "SC-ES-DE-CL", CallLevel.ToString());
			}
			ts = Calls[CallLevel].ReturnLine;
			BlockLevel = Calls[CallLevel].OrigLevel;
			CallLevel--;
		}

		/// <summary>Add or Sub: the counter (first parameter) changes in place and is also returned.</summary>
		public static void ExecuteScript_do_addsub(TParm parm, bool add)
		{
			// The counter is read straight from its value, so range and increment suffixes on it
			// are not applied. The amount defaults to "1".
			string counter = parm.Value.DataPtr;
			string amount = ExecuteScript_get_parm(parm, 2, "1");
			string result = add ? Engine.Add(ref counter, amount) : Engine.Sub(ref counter, amount);
			parm.Value.DataPtr = counter;
			ts.FunctionTarget.Value.DataPtr = result;
		}

		/// <summary>
		/// Reads the three date parts and a day count, all trimmed. Engine.AddDays updates the
		/// parts, which are written back to the first three parms. A count that does not parse as
		/// an integer, including an empty one, is a script error.
		/// </summary>
		public static void ExecuteScript_do_adddays(TParm parm)
		{
			int daystoadd = 0;
			string day8word = ExecuteScript_get_parm(parm, 1, "", true);
			string month8 = ExecuteScript_get_parm(parm, 2, "", true);
			string day8num = ExecuteScript_get_parm(parm, 3, "", true);
			string addedstr = ExecuteScript_get_parm(parm, 4, "", true);
			try
			{
				daystoadd = int.Parse(addedstr);
				Always.ValRetCode = 0;
			} catch
			{
				Always.ValRetCode = 1;
			}
			if (Always.ValRetCode != 0)
			{
				ExecuteScript_ec(string.Format(ScriptRes.Non_numeric_number_of_days_value, addedstr));
			}
			Engine.AddDays(ref day8word, ref month8, ref day8num, daystoadd);
			TParm result = ts.FirstParm;
			result.Value.DataPtr = day8word;
			result = result.Next;
			result.Value.DataPtr = month8;
			result = result.Next;
			result.Value.DataPtr = day8num;
		}

		public static void ExecuteScript_do_addweekdays(TParm parm)
		{
			int daystoadd = 0;
			string day8word = ExecuteScript_get_parm(parm, 1, "", true);
			string month8 = ExecuteScript_get_parm(parm, 2, "", true);
			string day8num = ExecuteScript_get_parm(parm, 3, "", true);
			string addedstr = ExecuteScript_get_parm(parm, 4, "", true);
			try
			{
				daystoadd = int.Parse(addedstr);
				Always.ValRetCode = 0;
			} catch
			{
				Always.ValRetCode = 1;
			}
			if (Always.ValRetCode != 0)
			{
				ExecuteScript_ec(string.Format(ScriptRes.Non_numeric_number_of_weekdays_value, addedstr));
			}
			// Parm 5, if present, is passed trimmed as the extra argument of Engine.AddWeekdays.
			Engine.AddWeekdays(ref day8word, ref month8, ref day8num, daystoadd, ExecuteScript_get_parm(parm, 5, "", true));
			TParm result = ts.FirstParm;
			result.Value.DataPtr = day8word;
			result = result.Next;
			result.Value.DataPtr = month8;
			result = result.Next;
			result.Value.DataPtr = day8num;
		}

		public static void ExecuteScript_do_alphanumpatt(TParm parm)
		{
			// Like the other switch-based helpers, parm counts outside the listed cases leave the
			// target unchanged.
			switch (ts.NumParms)
			{
				case 1:
				{
					ts.FunctionTarget.Value.DataPtr = Engine.AlphaNumPatt(ExecuteScript_get_parm(parm, 1));
					break;
				}
				case 2:
				{
					ts.FunctionTarget.Value.DataPtr = Engine.AlphaNumPatt(ExecuteScript_get_parm(parm, 1), ExecuteScript_get_parm(parm, 2));
					break;
				}
			}
		}

		public static void ExecuteScript_do_calcreal(TParm parm)
		{
			switch (ts.NumParms)
			{
				case 3:
				{
					ts.FunctionTarget.Value.DataPtr = Engine.CalcReal(ExecuteScript_get_parm(parm, 1), ExecuteScript_get_parm(parm, 2), ExecuteScript_get_parm(parm, 3));
					break;
				}
				case 4:
				{
					ts.FunctionTarget.Value.DataPtr = Engine.CalcReal(ExecuteScript_get_parm(parm, 1), ExecuteScript_get_parm(parm, 2), ExecuteScript_get_parm(parm, 3), ExecuteScript_get_parm(parm, 4));
					break;
				}
			}
		}

		public static void ExecuteScript_do_changecase(TParm parm)
		{
			switch (ts.NumParms)
			{
				case 1:
				{
					ts.FunctionTarget.Value.DataPtr = Engine.ChangeCase(ExecuteScript_get_parm(parm, 1));
					break;
				}
				case 2:
				{
					ts.FunctionTarget.Value.DataPtr = Engine.ChangeCase(ExecuteScript_get_parm(parm, 1), ExecuteScript_get_parm(parm, 2));
					break;
				}
			}
		}

		public static void ExecuteScript_do_cols(TParm parm)
		{
			switch (ts.NumParms)
			{
				case 2:
				{
					// With two parms, parm 2 is passed as both the second and third argument.
					ts.FunctionTarget.Value.DataPtr = Engine.Cols(ExecuteScript_get_parm(parm, 1), ExecuteScript_get_parm(parm, 2), ExecuteScript_get_parm(parm, 2));
					break;
				}
				case 3:
				{
					ts.FunctionTarget.Value.DataPtr = Engine.Cols(ExecuteScript_get_parm(parm, 1), ExecuteScript_get_parm(parm, 2), ExecuteScript_get_parm(parm, 3));
					break;
				}
			}
		}

		public static void ExecuteScript_do_compctrl(TParm parm)
		{
			// The new setting is stored before it is checked; only IgnoreCase and MatchCase, in
			// any letter case, pass.
			CompCtrl = parm.Value.DataPtr.Trim();
			string CompCtrlu = CompCtrl.ToUpper();
			if(CompCtrlu != "IGNORECASE" && CompCtrlu != "MATCHCASE")
			{
				ExecuteScript_ec(string.Format(ScriptRes.Unrecognized_parameter_Valid_choices_are, "CompareCtrl", CompCtrl, "\r\n", "IgnoreCase", "MatchCase"));
			}
		}

		public static void ExecuteScript_do_dec(TParm parm)
		{
			// Engine.ParseCmd is set before Engine.IncDec runs. The result is written back into
			// the first parm's variable, with the step defaulting to "1".
			Engine.ParseCmd = TParseCmd.pcmdDec;
			parm.Value.DataPtr = Engine.IncDec(parm.Value.DataPtr, '-', ExecuteScript_get_parm(parm, 2, "1"));
		}

		public static void ExecuteScript_do_findposn(TParm parm)
		{
			switch (ts.NumParms)
			{
				case 2:
				{
					Engine.FindPosn(ref ts.FunctionTarget.Value, ExecuteScript_get_parm(parm, 1), ExecuteScript_get_parm(parm, 2));
					break;
				}
				case 3:
				{
					Engine.FindPosn(ref ts.FunctionTarget.Value, ExecuteScript_get_parm(parm, 1), ExecuteScript_get_parm(parm, 2), ExecuteScript_get_parm(parm, 3));
					break;
				}
			}
		}

		public static void ExecuteScript_do_inc(TParm parm)
		{
			Engine.ParseCmd = TParseCmd.pcmdInc;
			parm.Value.DataPtr = Engine.IncDec(parm.Value.DataPtr, '+', ExecuteScript_get_parm(parm, 2, "1"));
		}

		public static void ExecuteScript_do_ins(TParm parm)
		{
			switch (ts.NumParms)
			{
				case 3:
				{
					SetSuccess(Engine.Ins(ref parm.Value, ExecuteScript_get_parm(parm, 2), ExecuteScript_get_parm(parm, 3)));
					break;
				}
				case 4:
				{
					SetSuccess(Engine.Ins(ref parm.Value, ExecuteScript_get_parm(parm, 2), ExecuteScript_get_parm(parm, 3), ExecuteScript_get_parm(parm, 4)));
					break;
				}
			}
		}

		public static void ExecuteScript_do_logdb(TParm parm)
		{
			string accum_msg = "|";
			// Wraps every parm in bars, so parms "a" and "b" log "|a|b|".
			for (int i = 1; i <= ts.NumParms; i++) accum_msg = accum_msg + ExecuteScript_get_parm(parm, i) + '|';
			Engine.LogMsg(accum_msg);
		}

		public static void ExecuteScript_do_lookup(TParm parm)
		{
			switch (ts.NumParms)
			{
				case 2:
				{
					SetSuccess(Engine.Lookup(ref ts.FunctionTarget.Value, ExecuteScript_get_parm(parm, 1), ExecuteScript_get_parm(parm, 2)));
					break;
				}
				case 3:
				{
					SetSuccess(Engine.Lookup(ref ts.FunctionTarget.Value, ExecuteScript_get_parm(parm, 1), ExecuteScript_get_parm(parm, 2), ExecuteScript_get_parm(parm, 3)));
					break;
				}
			}
		}

		public static void ExecuteScript_do_lookupfile(TParm parm)
		{
			switch (ts.NumParms)
			{
				case 2:
				{
					Engine.LookupFile(ExecuteScript_get_parm(parm, 1), ExecuteScript_get_parm(parm, 2), "1", "2");
					break;
				}
				case 3:
				{
					Engine.LookupFile(ExecuteScript_get_parm(parm, 1), ExecuteScript_get_parm(parm, 2), ExecuteScript_get_parm(parm, 3), "2");
					break;
				}
				case 4:
				{
					Engine.LookupFile(ExecuteScript_get_parm(parm, 1), ExecuteScript_get_parm(parm, 2), ExecuteScript_get_parm(parm, 3), ExecuteScript_get_parm(parm, 4));
					break;
				}
				case 5:
				{
					Engine.LookupFile(ExecuteScript_get_parm(parm, 1), ExecuteScript_get_parm(parm, 2), ExecuteScript_get_parm(parm, 3), ExecuteScript_get_parm(parm, 4), ExecuteScript_get_parm(parm, 5));
					break;
				}
			}
		}

		public static void ExecuteScript_do_masschange(TParm parm)
		{
			switch (ts.NumParms)
			{
				case 2:
				{
					Engine.MassChange(ref parm.Value, ExecuteScript_get_parm(parm, 2));
					break;
				}
				case 3:
				{
					Engine.MassChange(ref parm.Value, ExecuteScript_get_parm(parm, 2), ExecuteScript_get_parm(parm, 3));
					break;
				}
			}
		}

		public static void ExecuteScript_do_now(TParm parm)
		{
			ts.FunctionTarget.Value.DataPtr = ts.NumParms == 0 ? Engine.Now() : Engine.Now(parm.Value.DataPtr);
		}

		public static void ExecuteScript_do_numeric(TParm parm)
		{
			bool temp = false;
			switch (ts.NumParms)
			{
				case 1:
				{
					temp = Engine.Numeric(parm.Value.DataPtr);
					break;
				}
				case 2:
				{
					temp = Engine.Numeric(parm.Value.DataPtr, ExecuteScript_get_parm(parm, 2));
					break;
				}
			}
			ts.FunctionTarget.Value.DataPtr = Strings.BooleanToYN(temp);
		}

		public static void ExecuteScript_do_odb(TParm parm)
		{
			// Each parm is output with a "|" argument, and the record is then ended with
			// OutEnd("|").
			while (parm != null)
			{
				Engine.Output("|", ExecuteScript_get_parm(parm));
				parm = parm.Next;
			}
			Engine.OutEnd("|");
		}

		public static void ExecuteScript_do_outcsv(TParm parm)
		{
			switch (ts.NumParms)
			{
				case 1:
				{
					Engine.OutCSV(parm.Value.DataPtr);
					break;
				}
				case 2:
				{
					Engine.OutCSV(parm.Value.DataPtr, ExecuteScript_get_parm(parm, 2));
					break;
				}
				// With three or more parms, parms 3 onward are appended to parm 1, and parm 2
				// stays the second argument.
				default:
				{
					string x = parm.Value.DataPtr;
					x += ExecuteScript_accum_parms(parm, 3);
					Engine.OutCSV(x, ExecuteScript_get_parm(parm, 2));
					break;
				}
			}
		}

		public static void ExecuteScript_do_outfile(TParm parm)
		{
			switch (ts.NumParms)
			{
				case 1:
				{
					Engine.OutFile(parm.Value.DataPtr);
					break;
				}
				case 2:
				{
					Engine.OutFile(parm.Value.DataPtr, ExecuteScript_get_parm(parm, 2));
					break;
				}
				default:
				{
					ExecuteScript_ec(string.Format(ScriptRes.Command_must_have_either_one_parameter_or_two, "Outfile"));
					break;
				}
			}
		}

		public static void ExecuteScript_do_overlay(TParm parm)
		{
			switch (ts.NumParms)
			{
				case 3:
				{
					SetSuccess(Engine.Overlay(ref parm.Value, ExecuteScript_get_parm(parm, 2), ExecuteScript_get_parm(parm, 3)));
					break;
				}
				case 4:
				{
					SetSuccess(Engine.Overlay(ref parm.Value, ExecuteScript_get_parm(parm, 2), ExecuteScript_get_parm(parm, 3), ExecuteScript_get_parm(parm, 4)));
					break;
				}
			}
		}

		public static void ExecuteScript_do_padded(TParm parm)
		{
			switch (ts.NumParms)
			{
				case 2:
				{
					ts.FunctionTarget.Value.DataPtr = Engine.Padded(ExecuteScript_get_parm(parm, 1), ExecuteScript_get_parm(parm, 2));
					break;
				}
				case 3:
				{
					ts.FunctionTarget.Value.DataPtr = Engine.Padded(ExecuteScript_get_parm(parm, 1), ExecuteScript_get_parm(parm, 2), ExecuteScript_get_parm(parm, 3));
					break;
				}
				case 4:
				{
					ts.FunctionTarget.Value.DataPtr = Engine.Padded(ExecuteScript_get_parm(parm, 1), ExecuteScript_get_parm(parm, 2), ExecuteScript_get_parm(parm, 3), ExecuteScript_get_parm(parm, 4));
					break;
				}
			}
		}

		public static void ExecuteScript_do_parse(TParm parm)
		{
			switch (ts.NumParms)
			{
				case 2:
				{
					ts.FunctionTarget.Value.DataPtr = Engine.Parse(ref parm.Value, ExecuteScript_get_parm(parm, 2), "", "");
					break;
				}
				case 3:
				{
					ts.FunctionTarget.Value.DataPtr = Engine.Parse(ref parm.Value, ExecuteScript_get_parm(parm, 2), ExecuteScript_get_parm(parm, 3), "");
					break;
				}
				case 4:
				{
					ts.FunctionTarget.Value.DataPtr = Engine.Parse(ref parm.Value, ExecuteScript_get_parm(parm, 2), ExecuteScript_get_parm(parm, 3), ExecuteScript_get_parm(parm, 4));
					break;
				}
			}
		}

		public static void ExecuteScript_do_parsename(TParm parm)
		{
			string addressForm = "";
			string firstName = "";
			string middleName = "";
			string lastName = "";
			string suffix = "";
			Engine.ParseName(parm.Value.DataPtr, ref addressForm, ref firstName, ref middleName, ref lastName, ref suffix, ExecuteScript_get_parm(parm, 2));
			// ParseName's five results go to parms 3 through 7, after the input name in parm 1 and
			// the option in parm 2.
			TParm result = parm.Next;
			result = result.Next;
			result.Value.DataPtr = addressForm;
			result = result.Next;
			result.Value.DataPtr = firstName;
			result = result.Next;
			result.Value.DataPtr = middleName;
			result = result.Next;
			result.Value.DataPtr = lastName;
			result = result.Next;
			result.Value.DataPtr = suffix;
		}

		public static void ExecuteScript_do_play_sound(TParm parm)
		{
			if (ts.NumParms == 1) Engine.PlaySound(parm.Value.DataPtr);
			else ExecuteScript_ec(string.Format(ScriptRes.Command_must_have_one_parameter, "PlaySound"));
		}

		public static void ExecuteScript_do_post_to_url(TParm parm)
		{
			// Seven parms: parm 1 and parm 3 are inputs, while parm 2 and parms 4 to 7 are read
			// trimmed, updated by Engine.PostToURL and written back. Eight parms add an input at
			// position 2 and shift the rest by one. The values are read straight from the
			// variables, so their suffixes are not applied.
			string fileName, postMethod, postData, contentType, header;
			switch (ts.NumParms)
			{
				case 7:
					fileName = parm.Next.Value.DataPtr.Trim();
					postMethod = parm.Next.Next.Next.Value.DataPtr.Trim();
					postData = parm.Next.Next.Next.Next.Value.DataPtr.Trim();
					contentType = parm.Next.Next.Next.Next.Next.Value.DataPtr.Trim();
					header = parm.Next.Next.Next.Next.Next.Next.Value.DataPtr.Trim();

					Engine.PostToURL(parm.Value.DataPtr, ref fileName, ExecuteScript_get_parm(parm, 3), ref postMethod, ref postData, ref contentType, ref header);

					parm.Next.Value.DataPtr = fileName;
					parm.Next.Next.Next.Value.DataPtr = postMethod;
					parm.Next.Next.Next.Next.Value.DataPtr = postData;
					parm.Next.Next.Next.Next.Next.Value.DataPtr = contentType;
					parm.Next.Next.Next.Next.Next.Next.Value.DataPtr = header;
					break;

				case 8:
					fileName = parm.Next.Next.Value.DataPtr.Trim();
					postMethod = parm.Next.Next.Next.Next.Value.DataPtr.Trim();
					postData = parm.Next.Next.Next.Next.Next.Value.DataPtr.Trim();
					contentType = parm.Next.Next.Next.Next.Next.Next.Value.DataPtr.Trim();
					header = parm.Next.Next.Next.Next.Next.Next.Next.Value.DataPtr.Trim();
                    
					Engine.PostToURL(parm.Value.DataPtr, ExecuteScript_get_parm(parm, 2), ref fileName, ExecuteScript_get_parm(parm, 4), ref postMethod, ref postData, ref contentType, ref header);

					parm.Next.Next.Value.DataPtr = fileName;
					parm.Next.Next.Next.Next.Value.DataPtr = postMethod;
					parm.Next.Next.Next.Next.Next.Value.DataPtr = postData;
					parm.Next.Next.Next.Next.Next.Next.Value.DataPtr = contentType;
					parm.Next.Next.Next.Next.Next.Next.Next.Value.DataPtr = header;
					break;
				default:
					ExecuteScript_ec(string.Format(ScriptRes.Command_must_have_either_seven_parameters_or_eight, "PostToURL"));
					break;
			}
		}
        
		public static void ExecuteScript_do_plural(TParm parm)
		{
			string ending;
			string beingpluralized = parm.Value.DataPtr;
			string number_is_converted_to_int = ExecuteScript_get_parm(parm, 2).Trim();
			string dummysp = Strings.BooleanToYN(false);
			if (ts.NumParms == 3)
			{
				dummysp = ExecuteScript_get_parm(parm, 3).Trim();
				if (dummysp != "") dummysp = char.ToUpper(dummysp[0]).ToString();
			}
			// Only a count of exactly "1" keeps the word singular, adding " " when
			// Strings.YNtoBoolean accepts the third parm's first letter. "file" with "2" gives
			// "files", and "01" also adds "s".
			if (number_is_converted_to_int == "1") ending = Strings.YNtoBoolean(dummysp, false) ? " " : ""; else ending = "s";
			ts.FunctionTarget.Value.DataPtr = beingpluralized + ending;
		}

		public static void ExecuteScript_do_que(TParm parm)
		{
			bool test_result = true;
			// Three parms compare with the global CompCtrl, four use parm 4 as the control. The
			// result is stored as Y/N, and other counts store the Y/N text of true.
			switch (ts.NumParms)
			{
				case 3:
				{
					test_result = Engine.Que(parm.Value.DataPtr, ExecuteScript_get_parm(parm, 2), ExecuteScript_get_parm(parm, 3), CompCtrl);
					break;
				}
				case 4:
				{
					test_result = Engine.Que(parm.Value.DataPtr, ExecuteScript_get_parm(parm, 2), ExecuteScript_get_parm(parm, 3), ExecuteScript_get_parm(parm, 4));
					break;
				}
			}
			ts.FunctionTarget.Value.DataPtr = Strings.BooleanToYN(test_result);
		}

		public static void ExecuteScript_do_readeof(TParm parm)
		{
			ts.FunctionTarget.Value.DataPtr = Strings.BooleanToYN(Engine.ReadEOF());
		}

		public static void ExecuteScript_do_sendToDB (TParm parm)
		{
			string Header;
			string SendTo;
			// Three parms: parms 2 and 3 are in/out values. Four parms: parm 2 becomes an input
			// and parms 3 and 4 are in/out. They are trimmed before Engine.SendToDB and written
			// back after it.
			switch (ts.NumParms)
			{
				case 3:
					Header = parm.Next.Value.DataPtr.Trim();
					SendTo = parm.Next.Next.Value.DataPtr.Trim();
					Engine.SendToDB(parm.Value.DataPtr, ref Header, ref SendTo);
					parm.Next.Next.Value.DataPtr = SendTo;
					parm.Next.Value.DataPtr = Header;
					break;
				case 4:
					Header = parm.Next.Next.Value.DataPtr.Trim();
					SendTo = parm.Next.Next.Next.Value.DataPtr.Trim();
					Engine.SendToDB(parm.Value.DataPtr, ExecuteScript_get_parm(parm, 2), ref Header, ref SendTo);
					parm.Next.Next.Next.Value.DataPtr = SendTo;
					parm.Next.Next.Value.DataPtr = Header;
					break;
				default:
					ExecuteScript_ec(string.Format(ScriptRes.Command_must_have_either_three_parameters_or_four, "SendToDB"));
					break;
			}
		}

		public static void ExecuteScript_do_readfor(TParm parm)
		{
			switch (ts.NumParms)
			{
				case 1:
				{
					ts.FunctionTarget.Value.DataPtr = Engine.ReadFor(parm.Value.DataPtr);
					break;
				}
				case 2:
				{
					ts.FunctionTarget.Value.DataPtr = Engine.ReadFor(parm.Value.DataPtr, ExecuteScript_get_parm(parm, 2));
					break;
				}
				default:
				{
					ExecuteScript_ec(string.Format(ScriptRes.Command_must_have_either_one_parameter_or_two, "ReadFor"));
					break;
				}
			}
		}

		public static void ExecuteScript_do_readuntil(TParm parm)
		{
			switch (ts.NumParms)
			{
				case 1:
				{
					ts.FunctionTarget.Value.DataPtr = Engine.ReadUntil(parm.Value.DataPtr);
					break;
				}
				case 2:
				{
					ts.FunctionTarget.Value.DataPtr = Engine.ReadUntil(parm.Value.DataPtr, ExecuteScript_get_parm(parm, 2));
					break;
				}
				default:
				{
					ExecuteScript_ec(string.Format(ScriptRes.Command_must_have_either_one_parameter_or_two, "ReadUntil"));
					break;
				}
			}
		}

		public static void ExecuteScript_do_scanfollow(TParm parm)
		{
			switch (ts.NumParms)
			{
				case 2:
				{
					ts.FunctionTarget.Value.DataPtr = Engine.ScanFollow(parm.Value.DataPtr, ExecuteScript_get_parm(parm, 2));
					break;
				}
				case 3:
				{
					ts.FunctionTarget.Value.DataPtr = Engine.ScanFollow(parm.Value.DataPtr, ExecuteScript_get_parm(parm, 2), ExecuteScript_get_parm(parm, 3));
					break;
				}
				case 4:
				{
					ts.FunctionTarget.Value.DataPtr = Engine.ScanFollow(parm.Value.DataPtr, ExecuteScript_get_parm(parm, 2), ExecuteScript_get_parm(parm, 3), ExecuteScript_get_parm(parm, 4));
					break;
				}
			}
		}

		public static void ExecuteScript_do_scanposn(TParm parm)
		{
			string found_string = "";
			string found_posn = "";
			switch (ts.NumParms)
			{
				case 4:
				{
					SetSuccess(Engine.ScanPosn(ref found_string, ref found_posn, ExecuteScript_get_parm(parm, 3), ExecuteScript_get_parm(parm, 4)));
					break;
				}
				case 5:
				{
					SetSuccess(Engine.ScanPosn(ref found_string, ref found_posn, ExecuteScript_get_parm(parm, 3), ExecuteScript_get_parm(parm, 4), ExecuteScript_get_parm(parm, 5)));
					break;
				}
			}
			// The found string and position go to the first two parms, with parms 3 to 5 as
			// inputs.
			TParm result = ts.FirstParm;
			result.Value.DataPtr = found_string;
			result = result.Next;
			result.Value.DataPtr = found_posn;
		}

		public static void ExecuteScript_do_setfromfile(TParm parm)
		{
			switch (ts.NumParms)
			{
				case 1:
				{
					SetSuccess(Engine.SetFromFile(ref ts.FunctionTarget.Value, ExecuteScript_get_parm(parm, 1)));
					break;
				}
				case 2:
				{
					SetSuccess(Engine.SetFromFile(ref ts.FunctionTarget.Value, ExecuteScript_get_parm(parm, 1), ExecuteScript_get_parm(parm, 2)));
					break;
				}
				default:
				{
					SetSuccess(false);
					break;
				}
			}
			// On failure, including a parm count outside 1 and 2, the target is emptied.
			if (!Success)
			{
				ts.FunctionTarget.Value.DataPtr = "";
			}
		}

		public static void ExecuteScript_do_splitcsv(TParm parm)
		{
			switch (ts.NumParms)
			{
				case 1:
				{
					ts.FunctionTarget.Value.DataPtr = Engine.SplitCSV(ExecuteScript_get_parm(parm, 1));
					break;
				}
				case 2:
				{
					ts.FunctionTarget.Value.DataPtr = Engine.SplitCSV(ExecuteScript_get_parm(parm, 1), ExecuteScript_get_parm(parm, 2));
					break;
				}
				case 3:
				{
					ts.FunctionTarget.Value.DataPtr = Engine.SplitCSV(ExecuteScript_get_parm(parm, 1), ExecuteScript_get_parm(parm, 2), ExecuteScript_get_parm(parm, 3));
					break;
				}
			}
		}

		public static void ExecuteScript_do_trimchar(TParm parm)
		{
			switch (ts.NumParms)
			{
				case 1:
				{
					Engine.TrimChar(ref parm.Value);
					break;
				}
				case 2:
				{
					Engine.TrimChar(ref parm.Value, ExecuteScript_get_parm(parm, 2));
					break;
				}
			}
		}

		/// <summary>
		/// Scans forward from ts for the first line running curr_section. Its EndLine becomes
		/// section_end, the level starts at 1 and execution starts on the line after it. Returns
		/// false when the script has no such section.
		/// </summary>
		public static bool ExecuteScript_found_section(ref TScriptLine section_end, TParseCmd curr_section)
		{
			while (ts != null)
			{
				if (ts.Command == curr_section)
				{
					section_end = ts.EndLine;
					ExecuteScript_set_blocklevel(1);
					ts = ts.Next;
					return true;
				}
				ts = ts.Next;
			}
			return false;
		}

		public static void ExecuteScript()
		{
			ExecuteScript(TParseCmd.pcmdNone);
		}

		/// <summary>
		/// With pcmdNone the whole script runs top to bottom, and section commands skip their
		/// bodies. Any other command runs only the body of that section and stops at its End. Each
		/// pass runs the debug hook, checks cancellation, resolves array elements, evaluates any If
		/// or Otherwise test and then dispatches the command.
		/// </summary>
		public static void ExecuteScript(TParseCmd curr_section)
		{
			TParm parm;
			TScriptLine section_end = new TScriptLine();
			Engine.Rounding("Yes");
			Engine.ScriptStepName = Engine.StepName;
			BlockLevel = 0;
			CallLevel = 0;
			Engine.ErrorLineScript = 0;
			CrashAndStop.ErrorStepFull = "";
			ts = TScriptLine.CopyTo(FirstScriptLine);
			UseThisLine = false;
			// section_end stays null for a full run, so ExecuteScript_do_end never takes its
			// section-ending branch.
			if (curr_section == TParseCmd.pcmdNone) section_end = null;
			else if (!ExecuteScript_found_section(ref section_end, curr_section)) return;
			while (ts != null)
			{
				ScrLineNum = ts.LineNumber;
				Debug(ts, Mireto.DP.PSCore.SolutionFile.Instance.BreakpointsDS);
				if (Engine.EngineCancelled)
				{
					break;
				}
				Engine.ErrorLineScript = ts.LineNumber;
				// MinParms is checked again at run time.
				if (ts.NumParms < Engine.ParseCommands[(int) ts.Command].MinParms)
				{
					CmdSpecs tx = Engine.ParseCommands[(int) ts.Command];
					Engine.Crash(TEngineError.EE_Impossible, string.Format(ScriptRes.Parameters_Less_Than_Minimum_Explanation, ts.NumParms, tx.MinParms), string.Format(ScriptRes.Parameters_Less_Than_Minimum_Details, ts.LineNumber, tx.Name));
				}
				ExecuteScript_resolve_array_var(ts.FunctionTarget);
				ExecuteScript_resolve_array_var(ts.IfComparatorOne);
				ExecuteScript_resolve_array_var(ts.IfComparatorTwo);
				parm = ts.FirstParm;
				while (parm != null)
				{
					ExecuteScript_resolve_array_var(parm);
					parm = parm.Next;
				}
				bool test_result = true;
				if (ts.IfComparator != null)
				{
					if (ts.IfComparator == Otherwise)
					{
						// Prev is the If line checked at compile time, and its IfTrue was stored
						// when it ran.
						test_result = !ts.Prev.IfTrue;
					} else
					{
						parm = ts.IfComparatorOne;
						string comp1 = ExecuteScript_get_parm(parm);
						parm = ts.IfComparatorTwo;
						string comp2 = ExecuteScript_get_parm(parm);
						test_result = Engine.Que(comp1, ts.IfComparator.DataPtr, comp2, CompCtrl);
						ts.IfTrue = test_result;
					}
				}
				if (test_result)
				{
					parm = ts.FirstParm;
					switch (ts.Command)
					{
						case TParseCmd.pcmdAdd:
						{
							ExecuteScript_do_addsub(parm, true);
							break;
						}
						case TParseCmd.pcmdAddDays:
						{
							ExecuteScript_do_adddays(parm);
							break;
						}
						case TParseCmd.pcmdAddWeekDays:
						{
							ExecuteScript_do_addweekdays(parm);
							break;
						}
						case TParseCmd.pcmdAgain:
						{
							ExecuteScript_do_again(parm);
							break;
						}
						case TParseCmd.pcmdAlphaNumPatt:
						{
							ExecuteScript_do_alphanumpatt(parm);
							break;
						}
						case TParseCmd.pcmdBegin:
						{
							ExecuteScript_do_begin(parm);
							break;
						}
						case TParseCmd.pcmdBinaryToText:
						{
							ts.FunctionTarget.Value.DataPtr = Engine.BinaryToText(ExecuteScript_get_parm(parm, 1), ExecuteScript_get_parm(parm, 2), ExecuteScript_get_parm(parm, 3, "2", true));
							break;
						}
						case TParseCmd.pcmdBookmark:
						{
							Engine.Bookmark(parm.Value.DataPtr, ExecuteScript_get_parm(parm, 2));
							break;
						}
						case TParseCmd.pcmdBreak:
						{
							ExecuteScript_do_break();
							break;
						}
						case TParseCmd.pcmdCalc:
						{
							ts.FunctionTarget.Value.DataPtr = Engine.Calc(ExecuteScript_get_parm(parm, 1), ExecuteScript_get_parm(parm, 2), ExecuteScript_get_parm(parm, 3));
							break;
						}
						case TParseCmd.pcmdCalcBinary:
						{
							ts.FunctionTarget.Value.DataPtr = Engine.CalcBinary(ExecuteScript_get_parm(parm, 1), ExecuteScript_get_parm(parm, 2), ExecuteScript_get_parm(parm, 3));
							break;
						}
						case TParseCmd.pcmdCalcReal:
						{
							ExecuteScript_do_calcreal(parm);
							break;
						}
						case TParseCmd.pcmdCall:
						{
							ExecuteScript_do_call(parm);
							break;
						}
						case TParseCmd.pcmdChange:
						{
							Engine.Change(ref parm.Value, ExecuteScript_get_parm(parm, 2), ExecuteScript_get_parm(parm, 3), ExecuteScript_get_parm(parm, 4, "MultiPass"));
							break;
						}
						case TParseCmd.pcmdChangeCase:
						{
							ExecuteScript_do_changecase(parm);
							break;
						}
						case TParseCmd.pcmdCols:
						{
							ExecuteScript_do_cols(parm);
							break;
						}
						case TParseCmd.pcmdCompCtrl:
						{
							ExecuteScript_do_compctrl(parm);
							break;
						}
						case TParseCmd.pcmdConfig:
						{
							ExecuteScript_skip_section();
							break;
						}
						case TParseCmd.pcmdContinue:
						{
							ExecuteScript_skip_to_end();
							break;
						}
						case TParseCmd.pcmdDateTimeFormat:
						{
							ts.FunctionTarget.Value.DataPtr = Engine.DateTimeFormat(ExecuteScript_get_parm(parm, 1, "0", true), ExecuteScript_get_parm(parm, 2, "0", true), ExecuteScript_get_parm(parm, 3, "0", true), ExecuteScript_get_parm(parm, 4, "0", true), ExecuteScript_get_parm(parm, 5, "0", true), ExecuteScript_get_parm(parm, 6, "0", true), ExecuteScript_get_parm(parm, 7, "Y/?N/?D"));
							break;
						}
						case TParseCmd.pcmdDayOfTheWeek:
						{
							ts.FunctionTarget.Value.DataPtr = Engine.DayOfTheWeek(ExecuteScript_get_parm(parm, 1), ExecuteScript_get_parm(parm, 2), ExecuteScript_get_parm(parm, 3), ExecuteScript_get_parm(parm, 4, "/1/2/3/4/5/6/7"));
							break;
						}
						case TParseCmd.pcmdDec:
						{
							ExecuteScript_do_dec(parm);
							break;
						}
						case TParseCmd.pcmdDone:
						{
							ts = null;
							break;
						}
						case TParseCmd.pcmdElse:
						{
							ExecuteScript_skip_to_end();
							break;
						}
						case TParseCmd.pcmdEnd:
						{
							ExecuteScript_do_end(ref section_end, curr_section);
							break;
						}
						case TParseCmd.pcmdExit:
						{
							ExecuteScript_do_exit();
							break;
						}
						case TParseCmd.pcmdEquals:
						{
							ts.FunctionTarget.Value.DataPtr = ExecuteScript_accum_parms(parm);
							break;
						}
						case TParseCmd.pcmdFileDone:
						{
							ExecuteScript_skip_section();
							break;
						}
						case TParseCmd.pcmdFileInit:
						{
							ExecuteScript_skip_section();
							break;
						}
						case TParseCmd.pcmdFindPosn:
						{
							ExecuteScript_do_findposn(parm);
							break;
						}
						case TParseCmd.pcmdInc:
						{
							ExecuteScript_do_inc(parm);
							break;
						}
						case TParseCmd.pcmdIns:
						{
							ExecuteScript_do_ins(parm);
							break;
						}
						case TParseCmd.pcmdKeepChar:
						{
							Engine.KeepChar(ref parm.Value, ExecuteScript_get_parm(parm, 2));
							break;
						}
						case TParseCmd.pcmdLen:
						{
							ts.FunctionTarget.Value.DataPtr = ExecuteScript_accum_parms(parm).Length.ToString();
							break;
						}
						case TParseCmd.pcmdLogDb:
						{
							ExecuteScript_do_logdb(parm);
							break;
						}
						case TParseCmd.pcmdLogMsgLF:
						{
							Engine.LogMsgLF();
							break;
						}
						case TParseCmd.pcmdLogMsg:
						{
							Engine.LogMsg(ExecuteScript_accum_parms(parm));
							break;
						}
						case TParseCmd.pcmdLookup:
						{
							ExecuteScript_do_lookup(parm);
							break;
						}
						case TParseCmd.pcmdLookupFile:
						{
							ExecuteScript_do_lookupfile(parm);
							break;
						}
						case TParseCmd.pcmdMassChange:
						{
							ExecuteScript_do_masschange(parm);
							break;
						}
						case TParseCmd.pcmdNextFile:
						{
							Engine.NextFile();
							break;
						}
						case TParseCmd.pcmdNextRecord:
						{
							Engine.NextRecord();
							break;
						}
						case TParseCmd.pcmdNextStep:
						{
							Engine.NextStep();
							break;
						}
						case TParseCmd.pcmdNow:
						{
							ExecuteScript_do_now(parm);
							break;
						}
						case TParseCmd.pcmdNumeric:
						{
							ExecuteScript_do_numeric(parm);
							break;
						}
						case TParseCmd.pcmdOdb:
						{
							ExecuteScript_do_odb(parm);
							break;
						}
						case TParseCmd.pcmdOutCSV:
						{
							ExecuteScript_do_outcsv(parm);
							break;
						}
						case TParseCmd.pcmdOutEnd:
						{
							Engine.OutEnd(ExecuteScript_accum_parms(parm));
							break;
						}
						case TParseCmd.pcmdOutFile:
						{
							ExecuteScript_do_outfile(parm);
							break;
						}
						case TParseCmd.pcmdOutNull:
						{
							Engine.OutNull();
							break;
						}
						case TParseCmd.pcmdOutput:
						{
							Engine.Output(ExecuteScript_accum_parms(parm));
							break;
						}
						case TParseCmd.pcmdOutruler:
						{
							Engine.OutRuler(ExecuteScript_accum_parms(parm));
							break;
						}
						case TParseCmd.pcmdOverlay:
						{
							ExecuteScript_do_overlay(parm);
							break;
						}
						case TParseCmd.pcmdPadded:
						{
							ExecuteScript_do_padded(parm);
							break;
						}
						case TParseCmd.pcmdParse:
						{
							ExecuteScript_do_parse(parm);
							break;
						}
						case TParseCmd.pcmdParseName:
						{
							ExecuteScript_do_parsename(parm);
							break;
						}
						case TParseCmd.pcmdPlaySound:
						{
							ExecuteScript_do_play_sound(parm);
							break;
						}
						case TParseCmd.pcmdPlural:
						{
							ExecuteScript_do_plural(parm);
							break;
						}
						case TParseCmd.pcmdPostToURL:
						{
							ExecuteScript_do_post_to_url(parm);
							break;
						}
						case TParseCmd.pcmdProcedure:
						{
							// At top level a Procedure body is skipped. Reached through Call, it
							// is entered as a block.
							if (CallLevel == 0) ExecuteScript_skip_section(); else ExecuteScript_set_blocklevel(1);
							break;
						}
						case TParseCmd.pcmdQue:
						{
							ExecuteScript_do_que(parm);
							break;
						}
						case TParseCmd.pcmdReadEOF:
						{
							ExecuteScript_do_readeof(parm);
							break;
						}
						case TParseCmd.pcmdReadFor:
						{
							ExecuteScript_do_readfor(parm);
							break;
						}
						case TParseCmd.pcmdSendToDB:
						{
							ExecuteScript_do_sendToDB(parm);
							break;
						}
						case TParseCmd.pcmdReadNext:
						{
							SetSuccess(Engine.ReadNext());
							break;
						}
						case TParseCmd.pcmdReadUntil:
						{
							ExecuteScript_do_readuntil(parm);
							break;
						}
						case TParseCmd.pcmdRewind:
						{
							Engine.Rewind(parm.Value.DataPtr);
							break;
						}
						case TParseCmd.pcmdRounding:
						{
							Engine.Rounding(parm.Value.DataPtr);
							break;
						}
						case TParseCmd.pcmdScanFollow:
						{
							ExecuteScript_do_scanfollow(parm);
							break;
						}
						case TParseCmd.pcmdScanPosn:
						{
							ExecuteScript_do_scanposn(parm);
							break;
						}
						case TParseCmd.pcmdSetFromFile:
						{
							ExecuteScript_do_setfromfile(parm);
							break;
						}
						case TParseCmd.pcmdShowNote:
						{
							Engine.ShowNote(ExecuteScript_accum_parms(parm));
							break;
						}
						case TParseCmd.pcmdSplitCSV:
						{
							ExecuteScript_do_splitcsv(parm);
							break;
						}
						case TParseCmd.pcmdStop:
						{
							if (ts.NumParms == 0) Engine.Stop(); else Engine.Stop(ExecuteScript_accum_parms(parm));
							break;
						}
						case TParseCmd.pcmdSub:
						{
							ExecuteScript_do_addsub(parm, false);
							break;
						}
						case TParseCmd.pcmdTaskDone:
						{
							ExecuteScript_skip_section();
							break;
						}
						case TParseCmd.pcmdTaskInit:
						{
							ExecuteScript_skip_section();
							break;
						}
						case TParseCmd.pcmdTextToBinary:
						{
							ts.FunctionTarget.Value.DataPtr = Engine.TextToBinary(ExecuteScript_get_parm(parm, 1), ExecuteScript_get_parm(parm, 2));
							break;
						}
						case TParseCmd.pcmdTrimChar:
						{
							ExecuteScript_do_trimchar(parm);
							break;
						}
						case TParseCmd.pcmdYesNo:
						{
							ts.FunctionTarget.Value.DataPtr = Engine.YesNo(Strings.YNtoBoolean(ExecuteScript_get_parm(parm, 1), false), ExecuteScript_get_parm(parm, 2), ExecuteScript_get_parm(parm, 3));
							break;
						}
						default:
						{
							Engine.Crash(TEngineError.EE_NotSupported, ScriptRes.Command_not_yet_supported, Engine.ParseCommands[(int) ts.Command].Name);
							break;
						}
					}
				}
				if (ts == null)
				{
					break;
				}
				// Jumps that set UseThisLine have already positioned ts; otherwise the next line
				// follows.
				if (UseThisLine) UseThisLine = false; else ts = ts.Next;
			}
			if (Engine.EngineCancelled) Engine.CancelEngine();
		}

        /// <summary>
        /// Raises DebugStepOver either for a pending step request, with a null sender, or for a
        /// breakpoint row matching this file and line, with the row as sender. Either way
        /// WaitLocker is then called on the shared args before the line runs. The step request is
        /// cleared before waiting.
        /// </summary>
        private static void Debug(TScriptLine tScript, Mireto.DP.PSCore.Data.BreakpointsData data)
        {
            if (!DebugEnabled || m_debuggerEventArgs == null || m_debugStepOver == null) return;
            if (m_debuggerEventArgs.StepOver)
            {
                m_debuggerEventArgs.SetParams(tScript, ActualSFN);
                m_debugStepOver(null, m_debuggerEventArgs);
                m_debuggerEventArgs.StepOver = false;
                m_debuggerEventArgs.WaitLocker();
            }
            else
            {
                var k = data.Breakpoints.Cast<Mireto.DP.PSCore.Data.BreakpointsData.BreakpointsRow>().FirstOrDefault(breakpoint => breakpoint.FILE_LOCATION == ActualSFN && breakpoint.LINE_NUMBER == ts.LineNumber);
                if (k != null)
                {
                    m_debuggerEventArgs.SetParams(tScript, ActualSFN);
                    m_debugStepOver(k, m_debuggerEventArgs);
                    m_debuggerEventArgs.WaitLocker();
                }
            }
        }

        /// <summary>
        /// Clears the name index and unlinks operands and list heads, so the next compile starts
        /// from empty lists. The step name changes only when the engine has not abended.
        /// </summary>
        public static void CloseScript()
		{
            NamedVarIndex.Clear();
            GC.Collect();
			if (!Engine.Abend)
			{
				Engine.ScriptStepName = "Close";
			}
			TParm parm;
			TScriptLine next_line;
			TScriptLine ts = TScriptLine.CopyTo(FirstScriptLine);
			while (ts != null)
			{
				next_line = ts.Next;
				if (ts.IfComparatorOne != null) ts.IfComparatorOne = null;
				if (ts.IfComparatorTwo != null) ts.IfComparatorTwo = null;
				if (ts.FunctionTarget != null) ts.FunctionTarget = null;
				parm = ts.FirstParm;
				while (parm != null)
				{
					parm = parm.Next;
				}
				ts = next_line;
			}
			FirstScriptLine = null;
			LastScriptLine = null;
			TValue val = FirstValue;
			while (val != null)
			{
				val = val.Next;
			}
			FirstValue = null;
			LastValue = null;
			if (!Engine.Abend) Engine.ScriptStepName = "None";
		}

		/// <summary>
		/// Returns true with ActualSFN "None" when no script is named. Otherwise it rejects
		/// wildcard and missing names, resolves the path and compiles. An EParse raised during that
		/// is shown through CrashAndStop.HandleStop and turns into false.
		/// </summary>
		public static bool CompilePossibleScript(string script_fname)
		{
			HaveValidScript = false;
			Engine.ErrorLineScript = 0;
			Engine.ScriptStepName = "file validation";
			Engine.ShowPPSNoteMsg = string.Empty;
			ScrambleType = ScrambleType.None;
			if (script_fname == "None" || script_fname == Engine.NotUsed || script_fname == "")
			{
				ActualSFN = "None";
				return true;
			}
			try
			{
				if (Always.StackWildCarded(script_fname))
				{
					Engine.Crash(TEngineError.EE_CompileError, string.Format(ScriptRes.You_cannot_use_the_wildcard_characters_in_the_script_file_name, "? * ;"), script_fname);
				}
				if (!File.Exists(script_fname))
				{
					Engine.Crash(TEngineError.EE_CompileError, ScriptRes.Script_file_not_found, script_fname);
				}
				ActualSFN = Always.LocateFile(script_fname);
				if (ActualSFN != "") CompileExistingScript();
			} catch (EParse x)
			{
				CrashAndStop.HandleStop(x.Message, true);
				return false;
			}
			HaveValidScript = true;
			return true;
		}
	}
}
