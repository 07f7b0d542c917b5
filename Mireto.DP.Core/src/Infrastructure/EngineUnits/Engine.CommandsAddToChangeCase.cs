/*
 * Implements a group of static script commands on the Engine class. They resolve relative file
 * names against a base directory, add to counters and dates (plain days, or working days with an
 * optional holiday lookup table), and reduce text to a letter/digit pattern. They also decode raw
 * bytes into numbers, save and restore input positions as bookmarks, do integer, real and bitwise
 * arithmetic, replace text and capitalize words. Most entry points record themselves in ParseCmd
 * only when InternalCalling is false, and nested calls to TrimChar, KeepChar and, in CalcReal,
 * Padded are wrapped in InternalCall(true) and InternalCall(false). Bad arguments are reported
 * through CmdCrash, impossible branches through Crash, and myString positions start at 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Mireto.DP.Core.Helpers.AlwaysUnits;
using Mireto.DP.Core.Localization;
using Mireto.DP.Core.Infrastructure.EngineUnits.Enums;
using Mireto.DP.Core.Infrastructure.EngineUnits.Enums.Commands;
using Mireto.DP.Core.Infrastructure.ScriptUnits;
using Mireto.DP.PSCore.Helpers;

namespace Mireto.DP.Core.Infrastructure.EngineUnits
{
    public partial class Engine
    {
        #region PathOrDOD

        /// <summary>
        /// Resolves a file name against a base directory. An empty name stays empty and a rooted
        /// path is returned unchanged. A relative name is joined to EngineInfo.DefaultOutDir when
        /// UseDefOutDir is true, and to Always.MyDir otherwise.
        /// </summary>
        public static string PathOrDOD(string fname)
        {
            string result;
            // Only the exact empty string short-circuits here; a name made of spaces goes on to
            // the rooted-path test.
            if (fname == string.Empty)
            {
                result = string.Empty;
                return result;
            }
            // path is not relative
            if (FileSystemHelper.IsPathRooted(fname))
            {
                result = fname;
                return result;
            }
            // relative but use DoD (Default Output Directory)
            // Default Output Directory is if "HOME" was used
            //                        or from O=<name> cl arg
            result = (Engine.EngineInfo.UseDefOutDir == true)
                     ? FileSystemHelper.PathCombine(EngineInfo.DefaultOutDir, fname)
                     : FileSystemHelper.PathCombine(Always.MyDir, fname);
            return result;
        }

        #endregion

        #region ADD
        /// <summary>
        /// Increments counter by one by delegating to the two-argument overload with amount "1".
        /// </summary>
        public static string Add(ref string counter)
        {
            return Add(ref counter, "1");
        }

        /// <summary>
        /// Adds amount to the counter text through IncDec with the '+' operator, writes the result
        /// back into counter and also returns it, so callers can use either. ParseCmd is set only
        /// when InternalCalling is false, so a nested call keeps the outer command's ParseCmd.
        /// </summary>
        public static string Add(ref string counter, string amount)
        {
            if (InternalCalling == false)
                ParseCmd = TParseCmd.pcmdAdd;

            counter = IncDec(counter, '+', amount);
            return counter;
        }
        #endregion

        #region ADD_DAYS

        /// <summary>
        /// Shifts a date held as year, month and day strings by num_days, which may be negative.
        /// StringYMDtoWords fills y, m and d, a DateTime does the calendar arithmetic so month
        /// lengths and leap years are handled, and the ref strings are rewritten through Padded
        /// with widths 4, 2 and 2 and "0" on the left. For example "2024","02","28" plus 2 gives
        /// "2024","03","01". An impossible date such as month 13, or a result outside years 1 to
        /// 9999, makes DateTime throw ArgumentOutOfRangeException.
        /// </summary>
        public static void AddDays(ref string yyyy, ref string mm, ref string dd, int num_days)
        {
            ushort y = 0,
                m = 0,
                d = 0;

            if (InternalCalling == false)
                ParseCmd = TParseCmd.pcmdAddDays;

            StringYMDtoWords(yyyy, mm, dd, ref y, ref m, ref d);
            DateTime dt = new DateTime(y, m, d);
            double days = num_days;
            dt = dt.AddDays(days);
            y = (ushort)dt.Year;
            m = (ushort)dt.Month;
            d = (ushort)dt.Day;

            yyyy = Padded(y.ToString(), 4, "Left", "0");
            mm = Padded(m.ToString(), 2, "Left", "0");
            dd = Padded(d.ToString(), 2, "Left", "0");
        }

        #endregion

        #region ADD_WEEKDAYS

        /// <summary>
        /// Reports an AddWeekdays failure through CmdCrash, passing the five command arguments in
        /// call order with num_weekdays turned into text.
        /// </summary>
        public static void AddWeekdays_boink(TEngineError err, string msg, string yyyy, string mm, string dd, int num_weekdays, string lookup_name)
        {
            string[] myParms = new string[5];
            myParms[0] = yyyy;
            myParms[1] = mm;
            myParms[2] = dd;
            myParms[3] = num_weekdays.ToString();
            myParms[4] = lookup_name;
            CmdCrash(err, msg, myParms);
        }

        /// <summary>
        /// Tells whether dt is listed in the lookup table at luf_idx, which means the AddWeekdays
        /// loop must not count it. The date is first tried as an exact "yyyy mm dd" key through
        /// Key_Exist, then the keys are scanned for the year-free name. The two Substring tests
        /// together compare whole names, so only a key exactly equal to the year-free name matches.
        /// For 2024-07-04 the names tried are "2024 07 04" and then "???? 07 04".
        /// </summary>
        public static bool AddWeekdays_found_date(int luf_idx, DateTime dt)
        {
            ushort y = (ushort)dt.Year,
                m = (ushort)dt.Month,
                d = (ushort)dt.Day;
            string yyyy = Padded(y.ToString(), 4, "Left", "0"),
                mm = Padded(m.ToString(), 2, "Left", "0"),
                dd = Padded(d.ToString(), 2, "Left", "0");

            string name = yyyy + ' ' + mm + ' ' + dd;
            if (LuFiles[luf_idx].Key_Exist(LuFiles[luf_idx], name) == true)
                return true;

            // The second test compares the key with the year-unspecific name. A key like
            // "???? 12 25" therefore matches Dec 25 in any year.
            name = string.Format("???? {0} {1}", mm, dd);
            TLuData key = null;
            // The scan returns at the first match; an empty table falls through to false.
            foreach (TLuData lu_key in LuFiles[luf_idx].Keys)
            {
                key = lu_key;
                if (key.Name.Length >= 5 && 
                    name.Length >= 5 &&
                    key.Name.Substring(0, 5) == name.Substring(0, 5) &&
                    key.Name.Substring(5) == name.Substring(5))
                {
                    // In any given year, the first five characters are replaced
                    // with "????". Strip them to see if that year-unspecific
                    // name exists in this lookup-table.
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Moves a date by num_weekdays working days. It skips Saturdays and Sundays and, when
        /// lookup_name is not empty, any date found in that named lookup table. The date is stepped
        /// one day at a time and only qualifying days are counted, so the start date itself is
        /// never counted. Example: Friday 2024-05-03 plus 1 gives Monday 2024-05-06; if the table
        /// holds "2024 05 06", the result is Tuesday 2024-05-07. The ref strings receive the result
        /// in the same padded form AddDays uses.
        /// </summary>
        public static void AddWeekdays(ref string yyyy, ref string mm, ref string dd, int num_weekdays, string lookup_name)
        {
            // luf_idx is counted up for each table passed over, so it ends as the position of the
            // first table whose Name equals lookup_name, and stays 0 when no lookup is named.
            int luf_idx = 0;
            ushort y = 0, m = 0, d = 0;

            if (InternalCalling == false)
                ParseCmd = TParseCmd.pcmdAddWeekDays;

            // An empty lookup_name means no table is used, and AddWeekdays_found_date is never
            // called.
            bool lu_supplied = lookup_name != string.Empty;
            bool foundit;
            if (lu_supplied == true)
            {
                foundit = false;
                if (LuFiles != null)
                {
                    foreach (TLuKeys table in LuFiles)
                    {
                        if (table.Name == lookup_name)
                        {
                            foundit = true;
                            break;
                        }
                        luf_idx++;
                    }
                }
                // A missing table list, or a name that matches no table, is reported through
                // AddWeekdays_boink with EE_LookupDataNotFound.
                if (LuFiles == null || foundit == false)
                {
                    AddWeekdays_boink(TEngineError.EE_LookupDataNotFound,
                                      string.Format(Localization.EngineRes.TableNameForAddWeekDays, "AddWeekDays", lookup_name, "LookupFile"),
                                      yyyy, mm, dd, num_weekdays, lookup_name);
                }
            }

            StringYMDtoWords(yyyy, mm, dd, ref y, ref m, ref d);
            DateTime dt = new DateTime(y, m, d);
            double dd_incr = 1.0;
            // Zero means roll forward only if needed. A weekday start date is returned unchanged,
            // while a Saturday or Sunday is advanced as if one working day were requested. The
            // lookup table is not consulted for the start date in this case, so a listed weekday
            // is also returned unchanged.
            if (num_weekdays == 0)
            {
                if (dt.DayOfWeek != DayOfWeek.Saturday && dt.DayOfWeek != DayOfWeek.Sunday)
                    return;
                num_weekdays = 1;
            }
            else
            {
                // A negative count walks backwards: its magnitude becomes the target and each step
                // moves one day earlier, so -1 from Monday 2024-05-06 gives Friday 2024-05-03.
                if (num_weekdays < 0)
                {
                    num_weekdays = Math.Abs(num_weekdays);
                    dd_incr = -1.0;
                }
            }

            int ptr = 0;
            // The do-while always steps at least once before testing. ptr counts only days that
            // are neither Saturday nor Sunday and, when a table was named, not found by
            // AddWeekdays_found_date; the loop ends when ptr reaches the target.
            do
            {
                dt = dt.AddDays(dd_incr);
                if (dt.DayOfWeek != DayOfWeek.Saturday && dt.DayOfWeek != DayOfWeek.Sunday)
                {
                    if (lu_supplied == false)
                        ptr++;
                    else
                        if (AddWeekdays_found_date(luf_idx, dt) == false)
                        ptr++;
                }

            } while (ptr != num_weekdays);
            y = (ushort)dt.Year;
            m = (ushort)dt.Month;
            d = (ushort)dt.Day;

            yyyy = Padded(y.ToString(), 4, "Left", "0");
            mm = Padded(m.ToString(), 2, "Left", "0");
            dd = Padded(d.ToString(), 2, "Left", "0");
        }
        #endregion

        #region ALPHA_NUM_PATT
        public static string AlphaNumPatt(string source)
        {
            return AlphaNumPatt(source, "");
        }

        /// <summary>
        /// Reduces text to a character-class pattern. Uppercasing before the class tests is what
        /// lets lowercase letters count as letters, including accented ones whose capitals appear
        /// in the inline list, so "ab-12 é" yields "AA-NN A". Unlike most commands in this class,
        /// it sets ParseCmd without checking InternalCalling.
        /// </summary>
        public static string AlphaNumPatt(string InSource, string trimchar_spec)
        {
            // Pattern = Letter | Number | Other
            // Letters get converted to "A"
            // Numbers get converted to "N"
            // Others are left intact
            // Uppercase results
            // 0-length returns ""

            string Source,
                   Patt;

            ParseCmd = TParseCmd.pcmdAlphaNumPatt;
            if (InSource == string.Empty)
            {
                Patt = string.Empty;
                return Patt;
            }

            int i;
            myString myPatt;
            myString mySource;
            char ch;

            mySource = new myString(InSource.ToUpper());
            int qty = mySource.Length;
            // The pattern is sized to qty up front, and positions 1 through qty are each assigned
            // in the loop.
            myPatt = new myString(){Length = qty};
            for (i = 1; i <= qty; i++)
            {
                ch = mySource[i];
                if (ch >= 'A' && ch <= 'Z')
                    myPatt[i] = 'A';
                else if (ch >= '0' && ch <= '9')
                    myPatt[i] = 'N';
                else if ("ŠŽŸÀÁÂÃÄÅÆÇÈÉÊËÌÍÎÏÐÑÒÓÔÕÖØÙÚÛÜÝÞ".IndexOf(ch) != -1)
                    myPatt[i] = 'A';
                else
                    myPatt[i] = ch;
            }

            string TrimCharWorker;
            // The trim goes through a plain string because TrimChar takes a ref string, and the
            // trimmed text is stored back into myPatt.Str before the final conversion.
            if (trimchar_spec != string.Empty)
            {
                InternalCall(true);
                TrimCharWorker = myPatt.ToString();
                TrimChar(ref TrimCharWorker, trimchar_spec);
                myPatt.Str = TrimCharWorker;
                InternalCall(false);
            }
            Patt = myPatt.ToString();
            return Patt;
        }
        #endregion

        #region BINARY_TO_TEXT

        /// <summary>
        /// Widens a double to decimal and formats it with the decimal overload. The conversion
        /// throws OverflowException for NaN, infinities or magnitudes beyond the decimal range.
        /// </summary>
        public static string BinaryToText_setreal(double answer, string decimal_places, ref string s, string type_code)
        {
            return BinaryToText_setreal((decimal)answer, decimal_places, ref s, type_code);
        }

        /// <summary>
        /// Turns a decoded number into text. It uses decimal_places digits, or a floating form when
        /// decimal_places starts with "FLO" and is longer than three characters, such as "FLOAT". A
        /// non-numeric or negative count is reported through CmdCrash; s is first replaced by its
        /// hex form, which also changes the caller's variable since it is passed by ref. With
        /// DoRounding the value goes through Math.Round, which rounds a midpoint to the even digit.
        /// Otherwise it is truncated toward zero: 3.14159 at 2 places becomes 314.159, then 314,
        /// then 3.14.
        /// </summary>
        public static string BinaryToText_setreal(decimal answer, string decimal_places, ref string s, string type_code)
        {
            int idecimal_places = 0;

            decimal_places = decimal_places.Trim();
            if (decimal_places.Length > 3 && decimal_places.Substring(0, 3).ToUpper() == "FLO")
                idecimal_places = -1;
            else
            {
                Val(decimal_places, ref idecimal_places, Always.ValRetCode);
                if (Always.ValRetCode != 0 || idecimal_places < 0)
                {
                    s = Helpers.Strings.ReturnStringAsHex(s);
                    CmdCrash(TEngineError.EE_BadParm,
                            string.Format(EngineRes.IncorrectDecimalPlacesValue,
                                decimal_places, "\r\n"), s, type_code, decimal_places);
                }
            }

            decimal df;
            if (idecimal_places != -1)
            {
                if (DoRounding)
                    answer = Math.Round(answer, idecimal_places);
                else
                {
                    df = (decimal)Math.Pow(10, idecimal_places);
                    // The long cast drops the fraction after scaling by 10 to the power of the
                    // decimal places, which is what makes this branch truncate rather than round.
                    answer = ((long)(answer * df)) / df;
                }
            }

            string EngAnswer;
            // Writing 23 fixed decimals gives the floating branch a known layout from which to
            // trim trailing zeros.
            EngAnswer = answer.ToString("0.00000000000000000000000");
            EngAnswer = EngAnswer.Trim();
            // In floating form, trailing zeros are trimmed with TrimChar spec "R0", and a bare
            // trailing dot gets one zero back: 2.5 gives "2.5", and 3 gives "3.0".
            if (idecimal_places == -1)
            {
                InternalCall(true);
                TrimChar(ref EngAnswer, "R0");
                InternalCall(false);
                int n;
                n = EngAnswer.Length;
                if (EngAnswer[n - 1] == '.')
                {
                    // When asking for Floating, if there is a decimal-dot in answer, leave it in!
                    EngAnswer += '0';
                }
            }
            else
            {
                System.Globalization.CultureInfo provider = System.Globalization.CultureInfo.InvariantCulture;

                // The format string is built from the trimmed decimal_places text, so "2" makes
                // "{0:F2}"; the invariant culture keeps the separator a dot.
                EngAnswer = string.Format(provider, "{0:F" + decimal_places + "}", answer);
            }

            return EngAnswer;
        }

        public static string BinaryToText(string s, string type_code)
        {
            return BinaryToText(s, type_code, "2");
        }

        /// <summary>
        /// Decodes the raw bytes held in string s as the binary type named by type_code and returns
        /// the value as text. TersifyChar reduces type_code to one key letter, and its required
        /// byte count comes from CvtTypLens at that letter's index in CvtTypKeys. Letters 'X', 'Y'
        /// and 'Z' just dump s as hex or binary digits and return at once, and 'T' is reported as
        /// obsolete. Other types need at least need_len characters; only the first need_len are
        /// used and any extra are ignored. decimal_places matters only for the real and currency
        /// types.
        /// </summary>
        public static string BinaryToText(string s, string type_code, string decimal_places)
        {
            string answer = string.Empty;
            if (InternalCalling == false)
                ParseCmd = TParseCmd.pcmdBinaryToText;

            int i;
            char myTypeCode = TersifyChar(type_code, CvtTypKeys, CvtTypCodes);
            byte need_len = CvtTypLens[CvtTypKeys.IndexOf(myTypeCode)];

            string note;
            byte[] char_bytes;
            switch (myTypeCode)
            {
                case 'T':
                    CmdCrash(TEngineError.EE_Obsolete, EngineRes.TypeR10SIsNoLongerSupported,
                             new string[] { s, type_code, decimal_places },
                             string.Format(R10S_REG_EX_TEMPLATE, ParseCommands[(int)ParseCmd].Name, type_code));
                    break;
                case 'X':
                    answer = Helpers.Strings.ReturnStringAsHex(s);
                    return answer;
                case 'Y':
                    answer = Helpers.Strings.ReturnStringAsBinary(s);
                    return answer;
                case 'Z':
                    answer = Helpers.Strings.ReturnStringAsBinary(s, true);
                    return answer;
            }

            // A short string is reported with a note that says it is empty or lists its content in
            // hex, so the message shows which bytes actually arrived.
            if (s.Length < need_len)
            {
                if (s.Length == 0)
                    note = EngineRes.ItIsNull;
                else
                    note = string.Format(EngineRes.ItContains, Helpers.Strings.ReturnStringAsHex(s));

                CmdCrash(TEngineError.EE_BadParm, string.Format(EngineRes.TheStringBeingConvertedNeedsToBe, need_len, "\r\n", note), s, type_code, decimal_places);
            }

            // Each character stands for one byte: values up to 255 are taken directly, while a
            // wider character is encoded with CurrentEncoding and only its first byte is kept.
            for (i = 0; i < need_len; i++)
            {
                if (s[i] <= 255)
                    CvtTypArray[i] = (byte)s[i];
                else
                {
                    char_bytes = CurrentEncoding.GetBytes(s[i].ToString());
                    CvtTypArray[i] = char_bytes[0];
                }
            }

            // Runs after CvtTypArray has been filled. The integer cases format the CvtTyp field
            // that matches the key letter, and the real and currency cases pass theirs to
            // BinaryToText_setreal for decimal handling.
            switch (myTypeCode)
            {
                case 'A':
                    answer = CvtTypByte.ToString();
                    break;
                case 'B':
                    answer = CvtTypShortInt.ToString();
                    break;
                case 'C':
                    answer = CvtTypWord.ToString();
                    break;
                case 'D':
                    answer = CvtTypSmallInt.ToString();
                    break;
                case 'E':
                    answer = CvtTypCardinal.ToString();
                    break;
                case 'F':
                    answer = CvtTypInteger.ToString();
                    break;
                case 'G':
                    answer = CvtTypInt64.ToString();
                    break;
                case 'Q':
                    answer = BinaryToText_setreal((double)CvtTypSingle, decimal_places, ref s, type_code);
                    break;
                case 'R':
                    answer = BinaryToText_setreal(CvtTypReal48, decimal_places, ref s, type_code);
                    break;
                case 'S':
                    answer = BinaryToText_setreal(CvtTypDouble, decimal_places, ref s, type_code);
                    break;
                case 'T':
                    answer = BinaryToText_setreal(CvtTypExtended, decimal_places, ref s, type_code);
                    break;
                case '$':
                    answer = BinaryToText_setreal(CvtTypCurrency, decimal_places, ref s, type_code);
                    break;
            }

            return answer;
        }
        #endregion

        #region BOOKMARK

        /// <summary>
        /// Linear search of Bookmarks by exact, case-sensitive name. The loop does not stop at a
        /// hit, so with duplicate names the last match is returned through myFoundBookmark, which
        /// is left untouched when nothing matches. Bookmarks must not be null, and both callers
        /// here check that first.
        /// </summary>
        public static bool BookmarkExist(string name, ref TBookmark myFoundBookmark)
        {
            bool result = false;
            foreach (TBookmark myBookmark in Bookmarks)
            {
                if (myBookmark.Name == name)
                {
                    result = true;
                    myFoundBookmark = myBookmark;
                }
            }
            return result;
        }

        /// <summary>
        /// Records the current input position and buffer state under name. The list is created on
        /// first use. An existing bookmark with the same name is overwritten in place rather than
        /// added again, so names stay unique. The snapshot holds ApparentBytesIn, string copies of
        /// Data and PrevData, BuffPtr and ReadForPosition, which Bookmark_goto_bookmark restores
        /// together.
        /// </summary>
        public static void Bookmark_save_bookmark(string name)
        {
            if (Bookmarks == null)
            {
                Bookmarks = new List<TBookmark>();
            }
            TBookmark bm = null;
            if (!BookmarkExist(name, ref bm))
            {
                bm = new TBookmark();
                bm.Name = name;
                Bookmarks.Add(bm);
            }
            bm.OldBytesIn = ApparentBytesIn;
            bm.OldData = Engine.CharArray2Str(ref Data);
            bm.OldPrevData = Engine.CharArray2Str(ref PrevData);
            bm.BuffPtr = BuffPtr;
            bm.OldReadForPosition = ReadForPosition;
        }

        /// <summary>
        /// Restores the state saved by Bookmark_save_bookmark. An unknown name, or having no
        /// bookmarks at all, is reported through CmdCrash, and when NoneInput is true nothing
        /// further is done. The reader's buffered data is discarded before its base stream is
        /// seeked; otherwise characters already buffered from the old position would be read next.
        /// Both ApparentBytesIn and BytesIn are set to the saved offset.
        /// </summary>
        public static void Bookmark_goto_bookmark(string command, string name)
        {
            TBookmark bm = null;
            if (Bookmarks == null || !BookmarkExist(name, ref bm))
                CmdCrash(TEngineError.EE_BookmarkNotFound, string.Format(EngineRes.CouldNotFindBookmark, name), command, name);
            if (NoneInput == true)
                return;
            long old_ftell = bm.OldBytesIn;
            srInpF.DiscardBufferedData();
            srInpF.BaseStream.Seek(old_ftell, SeekOrigin.Begin);
            ApparentBytesIn = old_ftell;
            BytesIn = old_ftell;
            Data = bm.OldData.ToCharArray();
            PrevData = bm.OldPrevData.ToCharArray();
            BuffPtr = bm.BuffPtr;
            ReadForPosition = bm.OldReadForPosition;
        }

        /// <summary>
        /// Dispatches on the letter TersifyChar makes of command: 'S' saves and 'G' goes to the
        /// bookmark; any other result is reported as EE_Impossible with code "BM-C".
        /// </summary>
        public static void Bookmark(string command, string name)
        {
            char myCommand;

            ParseCmd = TParseCmd.pcmdBookmark;

            myCommand = TersifyChar(command, "SG","Save Goto");
            switch (myCommand)
            {
                case 'S':
                    Bookmark_save_bookmark(name);
                    break;
                case 'G':
                    Bookmark_goto_bookmark(command, name);
                    break;
                default:
                    Crash(TEngineError.EE_Impossible, "BM-C", myCommand.ToString());
                    break;
            }
        }
        #endregion

        #region CALC
        public static void Calc_calc_crash(string msg, string first_number, string operation, string second_number)
        {
            CmdCrash(TEngineError.EE_BadParm, msg, first_number, operation, second_number);
        }

        /// <summary>
        /// Integer arithmetic on two numbers given as text. Both operands pass through KeepChar
        /// with spec "/09/-" before being parsed as long, and an operand that ends up empty counts
        /// as 0. A one-character operation must be one of + - / *. Three or more characters are
        /// matched on their first three letters in uppercase, so "High" or "lowest" select the
        /// larger or smaller operand; anything else is reported through Calc_calc_crash. Division
        /// truncates toward zero: 7 / 2 gives "3", and -7 / 2 gives "-3".
        /// </summary>
        public static string Calc(string first_number, string operation, string second_number)
        {
            string oper = string.Empty;
            long i = 0,
                j = 0;
            string answer = "0";

            ParseCmd = TParseCmd.pcmdCalc;

            InternalCall(true);
            KeepChar(ref first_number, "/09/-");
            KeepChar(ref second_number, "/09/-");
            InternalCall(false);
            if (first_number == string.Empty)
                i = 0;
            else
            {
                Val(first_number, ref i, Always.ValRetCode);
                if (Always.ValRetCode != 0)
                    Calc_calc_crash(EngineRes.NonnumericOrNonintegerValueForFirstNumber, first_number, operation, second_number);
            }

            if (second_number == string.Empty)
                j = 0;
            else
            {
                Val(second_number, ref j, Always.ValRetCode);
                if (Always.ValRetCode != 0)
                {
                    Calc_calc_crash(EngineRes.NonnumericOrNonintegerValueForSecondNumber, first_number, operation, second_number);
                }
            }

            operation = operation.Trim();
            switch (operation.Length)
            {
                case 0:
                    Calc_calc_crash(EngineRes.OperationMayNotBeNull, first_number, operation, second_number);
                    break;
                case 1:
                    oper = operation;
                    if ("+-/*".IndexOf(oper) == -1)
                        Calc_calc_crash(string.Format(EngineRes.UnrecognizedOperation, operation), first_number, operation, second_number);
                    break;
                case 2:
                    Calc_calc_crash(string.Format(EngineRes.UnrecognizedOperation, operation), first_number, operation, second_number);
                    break;
                default:
                    // "HIG" and "LOW" are cut to 'H' and 'L' so the arithmetic switch can dispatch
                    // on one character.
                    oper = operation.Substring(0, 3).ToUpper();
                    if (oper == "HIG" || oper == "LOW")
                        oper = oper[0].ToString();
                    else
                        Calc_calc_crash(string.Format(EngineRes.UnrecognizedOperation, operation), first_number, operation, second_number);
                    break;
            }
            switch (oper[0])
            {
                case '+':
                    answer = (i + j).ToString();
                    break;
                case '-':
                    answer = (i - j).ToString();
                    break;
                case '*':
                    answer = (i * j).ToString();
                    break;
                case '/':
                    if (j == 0)
                        Calc_calc_crash(EngineRes.DivisionByZero, first_number, operation, second_number);
                    answer = (i / j).ToString();
                    break;
                // High and low return the filtered operand text, not a reformatted number, and on
                // a tie the second operand wins, so "05" High "5" gives "5".
                case 'H':
                    answer = i > j ? first_number : second_number;
                    break;
                case 'L':
                    answer = i < j ? first_number : second_number;
                    break;
                default:
                    Crash(TEngineError.EE_Impossible, "PE-CALC-C-OPU", string.Format(EngineRes.Calc_Impossible_Details, oper, operation));
                    break;
            }

            return answer;
        }
        #endregion

        #region CALC_BINARY
        /// <summary>
        /// Reports a CalcBinary error. For the equal-length operations both operands are shown as
        /// hex; for shifts the second operand is a count, so it is shown as given.
        /// </summary>
        public static void CalcBinary_boink(string msg, myString s1, string operation, myString s2, bool same_len)
        {
            if (same_len)
                CmdCrash(TEngineError.EE_BadParm, msg, Helpers.Strings.ReturnStringAsHex(s1.ToString(), true), operation,
                    Helpers.Strings.ReturnStringAsHex(s2.ToString(), true));
            else
                CmdCrash(TEngineError.EE_BadParm, msg, Helpers.Strings.ReturnStringAsHex(s1.ToString(), true), operation, s2.ToString());
        }

        /// <summary>
        /// Applies AND, NAND, OR or XOR byte by byte, writing the result into s1 at positions 1 to
        /// slen1; s2 must be at least that long. For example, 0x0F with 0x3C gives 0x0C for AND,
        /// 0xF3 for NAND, 0x3F for OR and 0x33 for XOR. The byte cast after ~ keeps the NAND result
        /// within 0 to 255.
        /// </summary>
        public static void CalcBinary_do_same_len(char cmd, int slen1, ref myString s1, ref myString s2)
        {
            int i;

            switch (cmd)
            {
                // As long as both strings are the same length,
                // ANDs, NANDs, ORs and XORs are all the same for all data types.
                case 'A':
                    for (i = 1; i <= slen1; i++)
                        s1[i] = (char)((byte)s1[i] & (byte)s2[i]);
                    break;
                case 'N':
                    for (i = 1; i <= slen1; i++)
                        s1[i] = (char)(byte)~((byte)s1[i] & (byte)s2[i]);
                    break;
                case 'O':
                    for (i = 1; i <= slen1; i++)
                        s1[i] = (char)((byte)s1[i] | (byte)s2[i]);
                    break;
                case 'X':
                    for (i = 1; i <= slen1; i++)
                        s1[i] = (char)((byte)s1[i] ^ (byte)s2[i]);
                    break;
            }
        }

        /// <summary>
        /// Shifts the whole string left by n2 bits, treating s1[1] as the most significant byte.
        /// Each pass walks from the last byte to the first and moves each byte's top bit into the
        /// low bit of the byte to its left. Example: bytes 80 01 shifted once give 00 02 for SHL
        /// and 00 03 for ROL.
        /// </summary>
        public static void CalcBinary_do_shift_left(char cmd, int slen1, int n2, ref myString s1)
        {
            byte carry,
                bite;

            for (int i = 1; i <= n2; i++)
            {
                // SHIFT placed a zero where the carries go
                // When you SHIFT LEFT
                // * MSB goes into Carry
                // * Carry goes into LSB
                carry = 0;
                for (int j = slen1; j >= 1; j--)
                {
                    bite = (byte)s1[j];
                    byte msb_bit = (byte)(bite & 0x80);
                    bite = (byte)((byte)((bite << 1)) | carry);
                    s1[j] = (char)bite;
                    carry = msb_bit == 0x80 ? (byte)1 : (byte)0;
                }
                // Only the LEFT_SHIFT(ROL) wants to carry it's
                // final bite into the LSB of the string.
                if (cmd == '<' && carry == 1)
                    s1[slen1] = (char)((byte)s1[slen1] | 0x01);
            }
        }

        /// <summary>
        /// Mirrors the left shift. Each pass walks from the first byte to the last, halving each
        /// byte and moving its low bit into the top bit of the next byte. The bit pushed out of the
        /// last byte is dropped for SHR, but set into the top bit of s1[1] for ROR. Example: bytes
        /// 00 01 shifted once give 00 00 for SHR and 80 00 for ROR.
        /// </summary>
        public static void CalcBinary_do_shift_right(char cmd, int slen1, int n2, ref myString s1)
        {
            byte carry,
                bite;

            for (int i = 1; i <= n2; i++)
            {
                // SHIFT placed a zero where the carries go
                carry = 0;
                for (int j = 1; j <= slen1; j++)
                {
                    bite = (byte)s1[j];
                    byte lsb_bit = (byte)(bite & 0x01);
                    bite = (byte)(bite / 2 | carry);
                    s1[j] = (char)bite;
                    carry = lsb_bit == 1 ? (byte)0x80 : (byte)0;
                }
                // Only the RIGHT_SHIFT(ROR) wants to carry it's
                // final bite into the MSB of the string.
                if (cmd == '>' && carry == 0x80)
                    s1[1] = (char)((byte)s1[1] | (byte)0x80);
            }
        }

        /// <summary>
        /// Handles the shift operations, whose second operand is a bit count rather than a byte
        /// string. The incoming n2 is replaced by the count parsed from s2, and a non-numeric or
        /// negative count is reported through CalcBinary_boink. A count of 0, or an empty s1,
        /// leaves s1 as it is. The work grows with count times length, since each bit takes a full
        /// pass over the string.
        /// </summary>
        public static void CalcBinary_do_diff_len(char cmd, int slen1, int n2, ref myString s1, myString s2, bool same_len,
                                                    string operation)
        {
            Val(s2.ToString(), ref n2, Always.ValRetCode);
            if (Always.ValRetCode != 0 || n2 < 0)
                CalcBinary_boink(EngineRes.ForShiftCommandsTheSecondValueMustBeAPositiveInteger, s1, operation, s2, same_len);
            if (n2 == 0 || s1.ToString() == string.Empty)
                return;
            switch (cmd)
            {
                case '<':
                case 'L':
                    CalcBinary_do_shift_left(cmd, slen1, n2, ref s1);
                    break;
                case '>':
                case 'R':
                    CalcBinary_do_shift_right(cmd, slen1, n2, ref s1);
                    break;
                case '=':
                    break;
            }
        }

        /// <summary>
        /// Bitwise operation on two strings taken as byte sequences. Each character up to 255 is
        /// kept as one byte; a wider character is encoded with CurrentEncoding and only its first
        /// byte is kept. AND, NAND, OR and XOR need equal lengths, while SHL, SHR, ROL and ROR read
        /// inS2 as a bit count. An empty first operand returns an empty string before the length
        /// check, and otherwise the result is s1 modified in place.
        /// </summary>
        public static string CalcBinary(string inS1, string operation, string inS2)
        {
            myString s1 = new myString(),
                    s2 = new myString();

            foreach (char ch in inS1)
            {
                if (ch <= 255)
                    s1.Items.Add(ch);
                else
                {
                    byte[] char_bytes = CurrentEncoding.GetBytes(ch.ToString());
                    s1.Items.Add((char)char_bytes[0]);
                }
            }
            

            foreach (char ch in inS2)
            {
                if (ch <= 255)
                    s2.Items.Add(ch);
                else
                {
                    byte[] char_bytes = CurrentEncoding.GetBytes(ch.ToString());
                    s2.Items.Add((char)char_bytes[0]);
                }
            }

            if (InternalCalling == false)
                ParseCmd = TParseCmd.pcmdCalcBinary;

            char myOperation = TersifyChar(operation, "ANOLRX<>", "AND NAND OR SHL SHR XOR ROL ROR");
            int slen1 = s1.Length;
            if (slen1 == 0)
                return string.Empty;
            int slen2 = s2.Length;
            // same_len is true for the four byte-wise operations and false for the shifts,
            // choosing both the length check and the helper called.
            bool same_len = new System.Collections.ArrayList(new[] { 'A', 'N', 'O', 'X' }).Contains(myOperation);
            if (same_len && slen1 != slen2)
                CalcBinary_boink(EngineRes.TheTwoBinaryValuesMustBeTheSameLength, s1, operation, s2, true);
            if (same_len)
                CalcBinary_do_same_len(myOperation, slen1, ref s1, ref s2);
            else
                CalcBinary_do_diff_len(myOperation, slen1, 0, ref s1, s2, false, operation);

            return s1.ToString();
        }

        #endregion

        #region CALC_REAL
        /// <summary>
        /// Reports a CalcReal error through CmdCrash, with the three operands as given.
        /// </summary>
        public static void CalcReal_calc_crash(string msg, string first_number, string operation, string second_number)
        {
            CmdCrash(TEngineError.EE_BadParm, msg, first_number, operation, second_number);
        }

        public static string CalcReal(string first_number, string operation, string second_number)
        {
            return CalcReal(first_number, operation, second_number, "2");
        }

        /// <summary>
        /// Floating-point counterpart of Calc. Operands pass through KeepChar with spec "/09/-/."
        /// and are parsed as double, and "^" adds exponentiation through Math.Pow. decimal_places
        /// gives the number of digits in the text, or a floating form when it starts with "FLO";
        /// three characters are enough here. Digits beyond the requested count are cut from the
        /// formatted text, so without DoRounding 0.125 at 2 places gives "0.12". With DoRounding,
        /// half a unit of the next digit is added away from zero first, so 0.125 becomes 0.130 and
        /// then "0.13".
        /// </summary>
        public static string CalcReal(string first_number, string operation, string second_number, string decimal_places)
        {
            string oper = string.Empty;
            double dfirst_number = 0.0,
                dsecond_number = 0.0;
            int idecimal_places = 0;

            if (InternalCalling == false)
            {
                ParseCmd = TParseCmd.pcmdCalcReal;
            }

            decimal_places = decimal_places.Trim();
            if (decimal_places.Length >= 3 && decimal_places.Substring(0, 3).ToUpper() == "FLO")
            {
                idecimal_places = -1;
            }
            else
            {
                Val(decimal_places, ref idecimal_places, Always.ValRetCode);
                if (Always.ValRetCode != 0 || idecimal_places < 0)
                {
                    CalcReal_calc_crash(string.Format(EngineRes.IncorrectDecimalPlacesValue, decimal_places, "\r\n"), first_number, operation, second_number);
                }
            }

            InternalCall(true);
            KeepChar(ref first_number, "/09/-/.");
            KeepChar(ref second_number, "/09/-/.");
            InternalCall(false);
            if (first_number == string.Empty)
            {
                dfirst_number = 0.0;
            }
            else
            {
                Val(first_number, ref dfirst_number, Always.ValRetCode);
                if (Always.ValRetCode != 0)
                    CalcReal_calc_crash(EngineRes.NonnumericValueForFirstNumber, first_number, operation, second_number);
            }

            if (second_number == string.Empty)
                dsecond_number = 0.0;
            else
            {
                Val(second_number, ref dsecond_number, Always.ValRetCode);
                if (Always.ValRetCode != 0)
                    CalcReal_calc_crash(EngineRes.NonnumericValueForSecondNumber, first_number, operation, second_number);
            }

            operation = operation.Trim();
            switch (operation.Length)
            {
                case 0:
                    CalcReal_calc_crash(EngineRes.OperationMayNotBeNull, first_number, operation, second_number);
                    break;
                case 1:
                    oper = operation;
                    if ("+-/*^".IndexOf(oper) == -1)
                    {
                        CalcReal_calc_crash(string.Format(EngineRes.UnrecognizedOperation, operation), first_number, operation, second_number);
                    }
                    break;
                case 2:
                    CalcReal_calc_crash(string.Format(EngineRes.UnrecognizedOperation, operation), first_number, operation, second_number);
                    break;
                default:
                    oper = operation.Substring(0, 3).ToUpper();
                    if (oper == "HIG" || oper == "LOW")
                        oper = oper[0].ToString();
                    else
                        CalcReal_calc_crash(string.Format(EngineRes.UnrecognizedOperation, operation), first_number, operation, second_number);
                    break;
            }

            double number = 0.0;
            switch (oper[0])
            {
                case '+':
                    number = dfirst_number + dsecond_number;
                    break;
                case '-':
                    number = dfirst_number - dsecond_number;
                    break;
                case '*':
                    number = dfirst_number * dsecond_number;
                    break;
                case '^':
                    number = Math.Pow(dfirst_number, dsecond_number);
                    break;
                case '/':
                    if (dsecond_number == 0)
                        CalcReal_calc_crash(EngineRes.DivisionByZero, first_number, operation, second_number);
                    number = dfirst_number / dsecond_number;
                    break;
                case 'H':
                    number = dfirst_number > dsecond_number ? dfirst_number : dsecond_number;
                    break;
                case 'L':
                    number = dfirst_number < dsecond_number ? dfirst_number : dsecond_number;
                    break;
                default:
                    Crash(TEngineError.EE_Impossible, "PE-CR-C-OPU", string.Format(EngineRes.Calc_Impossible_Details, oper, operation));
                    break;
            }
            // Round up/down at 5
            // Eg. rounding to 1 decimal place => 5 / 10^(2) = .05
            //                 to 5 decimal places => 5 / 10^(6) = .000005
            double round;
            if (DoRounding && idecimal_places != -1)
            {
                round = 5.0 / Math.Pow(10, idecimal_places + 1);
                if (number < 0.0)
                {
                    number -= round;
                }
                else
                {
                    number += round;
                }
            }

            string myAnswer;
            // With 21 fixed decimals, the text normally has more digits than requested, so the
            // next branch mostly cuts; it pads only when fewer digits than asked for follow the
            // dot.
            myAnswer = number.ToString("0.000000000000000000000");
            myAnswer = myAnswer.Trim();
            int n = myAnswer.Length;
            int p;
            // The floating form is trimmed the same way as in BinaryToText_setreal: trailing zeros
            // go, and a bare dot gets one zero back.
            if (idecimal_places == -1)
            {
                InternalCall(true);
                TrimChar(ref myAnswer, "R0");
                InternalCall(false);
                n = myAnswer.Length;
                if (myAnswer[n - 1] == '.')
                    myAnswer += '0';
            }
            else
            {
                // p is the index of the last digit to keep, so Substring(0, p + 1) keeps the dot
                // plus idecimal_places digits: "0.130000" at 2 places becomes "0.13".
                p = myAnswer.IndexOf('.') + idecimal_places;
                if (n > p)
                {
                    myAnswer = myAnswer.Substring(0, p + 1);
                }
                else
                {
                    if (n < p)
                    {
                        InternalCall(true);
                        myAnswer = Padded(myAnswer, p, "Right", "0");
                        InternalCall(false);
                    }
                }
            }

            return myAnswer;
        }
        #endregion

        #region CHANGE
        /// <summary>
        /// Defaults the control to "MultiPass".
        /// </summary>
        public static void Change(ref string source, string change_from, string change_to)
        {
            Change(ref source, change_from, change_to, "MultiPass");
        }

        /// <summary>
        /// Runs Change on the text in source.DataPtr and stores the result back, so TValue holders
        /// share the string logic.
        /// </summary>
        public static void Change(ref TValue source, string change_from, string change_to, string control)
        {
            string source_ptr = source.DataPtr;
            Change(ref source_ptr, change_from, change_to, control);
            source.DataPtr = source_ptr;
        }

        /// <summary>
        /// Replaces change_from with change_to in source through Helpers.Strings.ReplaceAll.
        /// TersifyChar reduces control to 'M' for MultiPass or 'O' for OnePass. An empty
        /// change_from returns at once and leaves source untouched.
        /// </summary>
        public static void Change(ref string source, string change_from, string change_to, string control)
        {
            if (InternalCalling == false)
                ParseCmd = TParseCmd.pcmdChange;

            if (change_from == string.Empty)
                return;

            char myControl = TersifyChar(control, "MO", "MultiPass OnePass");
            Helpers.Strings.ReplaceAll(ref source, change_from, change_to, myControl);
        }
        #endregion

        #region ChangeCase
        /// <summary>
        /// Capitalizes words. The first character is uppercased, and any later character is
        /// uppercased when the character before it has equal uppercase and lowercase forms, as
        /// spaces, digits and punctuation do. Other characters keep their original case rather than
        /// being lowered. For example, "hello world-x" gives "Hello World-X", and "mcDONALD" gives
        /// "McDONALD".
        /// </summary>
        private static string ChangeCase_capitalize(string inSource)
        {
            myString myUpper = new myString();
            myString myLower = new myString();
            string result;
            myString mySource = new myString(inSource);

            myUpper.Str = mySource.ToString().ToUpper();
            myLower.Str = mySource.ToString().ToLower();
            mySource[1] = myUpper[1];
            for (int i = 2; i <= inSource.Length; i++)
            {
                if (myLower[i - 1] == myUpper[i - 1])
                {
                    mySource[i] = myUpper[i];
                }
            }
            result = mySource.ToString();
            return result;
        }

        /// <summary>
        /// Uses "Uppercase" as the default control for ChangeCase.
        /// </summary>
        public static string ChangeCase(string source)
        {
            return ChangeCase(source, "Uppercase");
        }
        #endregion
    }
}
