/*
 * Static string helpers for a text engine: integer and Y/N conversion, substring and search by
 * 1-based position, padding, dotted label lines, compact date strings, in-place replacement, and
 * hex or binary dumps of text. Positions passed in and returned count from 1, with 0 meaning not
 * found. Several helpers work through the engine's myString wrapper, which these loops index from
 * 1. The Dotted layout lives in static fields set by DottedConfig, so a change there affects every
 * later Dotted call in the process. ReturnStringAsBinary builds on ReturnStringAsHex, which builds
 * on ReturnByteAsHex.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
using Mireto.DP.Core.Infrastructure;
using Mireto.DP.Core.Infrastructure.EngineUnits;

namespace Mireto.DP.Core.Helpers
{
    public class Strings
    {
        /// <summary>
        /// Digit lookup in both directions: indexed by a nibble to give its digit, and searched
        /// with IndexOf to turn a digit back into its nibble.
        /// </summary>
        public const string HEX_CHARS = "0123456789ABCDEF";
        /// <summary>
        /// Shared Dotted layout state; the defaults give a 40-column label field filled with dots
        /// and no indent, since DottedIndent starts at 0.
        /// </summary>
        public static char DottedDotChar = '.';
        public static int DottedSize = 40;
        public static int DottedIndent;

        public static string BooleanToYN(bool yn)
        {
            return yn ? "Y" : "N";
        }

        //
        // ConvertToInteger
        //

        public static bool ConvertToInteger(string str_to_convert, ref int target)
        {
            // Allows negatives and treats empty input as failure.
            return ConvertToInteger(str_to_convert, ref target, true);
        } // ConvertToInteger


        public static bool ConvertToInteger(string str_to_convert, ref int target, bool allow_negative)
        {
            return ConvertToInteger(str_to_convert, ref target, allow_negative, false);
        } // ConvertToInteger


        /// <summary>
        /// Returns true and sets target only on success; on any false return target keeps its old
        /// value. Null or empty input fails unless null_means_zero, which sets 0 instead. With
        /// allow_negative false, a negative parse result is rejected.
        /// </summary>
        public static bool ConvertToInteger(string str_to_convert, ref int target, bool allow_negative,
            bool null_means_zero)
        {
            int tmpint = 0;

            if (String.IsNullOrEmpty(str_to_convert))
            {
                if (null_means_zero == false) { return false; }
                target = 0;
                return true;
            }

            // The parsed value lands in tmpint, which starts at 0, so target is written only after
            // the sign check.
            Engine.Val(str_to_convert, ref tmpint, 0);

            if (allow_negative == false && tmpint < 0)
            {
                return false;
            }

            target = tmpint;
            return true;

        }

        /// <summary>
        /// Returns the inclusive 1-based range fromx..tox; a fromx below 1 is raised to 1 and a tox
        /// past the end is clipped. Example: "Hello", 2, 4 gives Substring(1, 3) = "ell", and
        /// "Hello", 4, 9 gives "lo". An empty string, a fromx past the end, or a fromx after tox
        /// gives "". s must not be null.
        /// </summary>
        public static string CopyFromTo(string s, int fromx, int tox)
        {
            string result;
            int len = s.Length;
            if (fromx <= 0) { fromx = 1; }
            if (len == 0 || fromx > tox || fromx > len)
            {
                result = "";
            }
            else
            {
                if (tox > s.Length) tox = len;
                result = s.Substring(fromx - 1, tox - fromx + 1);
            }

            return result;
        } // CopyFromTo


        /// <summary>
        /// Empties the list but keeps the same instance; a null list is left alone.
        /// </summary>
        public static void CloseStringList(ref List<string> sl)
        {
            if (sl != null) sl.Clear();
        }

        public static string Dotted(string descrip, string info)
        {
            return Dotted(descrip, info, "[Null]");
        } // Dotted


        /// <summary>
        /// Only an empty info is replaced by info_if_null. With the default size 40 and no indent,
        /// "Name" becomes "Name " plus 34 dot characters (39 in all), a space, then info. Every
        /// info therefore starts in column 41 while descrip is at most 38 characters; a longer
        /// descrip is not cut and pushes info to the right.
        /// </summary>
        public static string Dotted(string descrip, string info, string info_if_null)
        {
            if (info == "") info = info_if_null;
            string tmpstr = Pad("", 'L', ' ', DottedIndent);
            return tmpstr + Pad(descrip + ' ', 'R', DottedDotChar, DottedSize - 1) + ' ' + info;
        } // Dotted


        public static void DottedConfig(int size, char dotchar, int indent)
        {
            DottedSize = size;
            DottedDotChar = dotchar;
            DottedIndent = indent;
        } // DottedConfig


        public static int FindFrom(int start, string find, ref myString search)
        {
            string str = search.Str;
            return FindFrom(start, find, ref str);
        }
        /// <summary>
        /// Returns the 1-based position of the first match of find at or after the 1-based start,
        /// or 0. Example: "abcabc", "bc", start 1: start becomes 0-based 0, index 0 ('a') fails,
        /// index 1 matches 'b' then 'c', and 2 is returned. An empty find, a find longer than
        /// search, or a start beyond the end gives 0.
        /// </summary>
        public static int FindFrom(int start, string find, ref string search)
        {
            int result;

            int s_look_for = find.Length;
            int s_length = search.Length;
            // Converts to a 0-based index; the scan below tests this index first because counter
            // is incremented before use.
            start--;
            if (start < 0) start = 1;

            if (start > s_length || s_look_for == 0 || s_look_for > s_length)
            {
                result = 0;
                return result;
            }

            int counter = start - 1;
            // Last 0-based index where a full match still fits, so the inner comparison never
            // reads past the end.
            int countto = s_length - s_look_for;

            while (counter < countto)
            {
                counter++;
                if (search[counter] != find[0]) continue;

                int inx = 0;
                while (inx < s_look_for)
                {
                    inx++;
                    if (search[counter + inx - 1] != find[inx - 1])
                    {
                        break;
                    }
                    // The inner loop keeps going until all s_look_for characters have matched; the
                    // first mismatch breaks back to the outer scan.
                    if (inx != s_look_for) continue;
                    result = counter + 1;
                    return result;
                }
            }

            result = 0;
            return result;

        } // FindFrom


        /// <summary>
        /// Restarts FindFrom one past each match start until it returns 0, so the last match is
        /// kept and overlapping matches count. Example: "abcabc", "bc" finds 2, then 5, then 0, and
        /// returns 5; with no match the result is 0.
        /// </summary>
        public static int FindLast(string find, ref string search)
        {
            int result;
            int answer = 0;

            do
            {
                result = FindFrom(answer + 1, find, ref search);
                if (result != 0) answer = result;
            } while (result != 0);

            result = answer;
            return result;
        } // FindLast


        /// <summary>
        /// Clears the caller's variable through ref, then forces an immediate collection of all
        /// generations.
        /// </summary>
        public static void Obliterate(ref string s)
        {
            s = null;
            GC.Collect();
        } // Obliterate


        /// <summary>
        /// Returns inSource widened to size with padchar: edge 'R' pads on the right, 'L' on the
        /// left and 'C' on both sides, in either case. Input already size long or longer comes back
        /// unchanged and is never cut, and an unknown edge returns it unpadded. A null inSource
        /// throws ArgumentNullException.
        /// </summary>
        public static string Pad(string inSource, char edge, char padchar, int size)
        {
            if (inSource == null) throw new ArgumentNullException("inSource");

            string result;

            // Two wrappers over the same text: source is only read, while instr is resized to size
            // and overwritten at positions 1 to size.
            var instr = new myString(inSource);
            var source = new myString(inSource);

            int srclength = source.Length;
            if (srclength >= size)
            {
                result = source.Str;
                return result;
            }

            instr.Length = size;
            edge = char.ToUpper(edge);
            int inx, pad_num;
            switch (edge)
            {
                case 'R':
                    inx = 0;
                    while (inx < srclength)
                    {
                        inx++;
                        instr[inx] = source[inx];
                    }

                    while (inx < size)
                    {
                        inx++;
                        instr[inx] = padchar;
                    }
                    break;
                case 'L':
                    pad_num = size - srclength;
                    inx = 0;
                    while (pad_num > 0)
                    {
                        inx++;
                        pad_num--;
                        instr[inx] = padchar;
                    }

                    int inx2 = 0;
                    while (inx < size)
                    {
                        inx2++;
                        inx++;
                        instr[inx] = source[inx2];
                    }
                    break;
                case 'C':
                    // Fills every position with padchar first; the source is then copied over the
                    // middle.
                    inx = 1;
                    while (true)
                    {
                        if (inx > size) break;

                        instr[inx] = padchar;
                        inx++;
                    }

                    // The source starts after half the spare room, rounded down, so an odd extra
                    // pad character lands on the right. Example: "ab", size 5: (5 - 2) / 2 + 1 =
                    // 2, giving "*ab**" with padchar '*'.
                    inx = ((size - srclength) / 2) + 1;
                    inx2 = 1;
                    while (true)
                    {
                        if (inx2 > srclength) break;
                        instr[inx] = source[inx2];
                        inx++;
                        inx2++;
                    }

                    break;
                default:
                    result = source.Str;
                    return result;
            }

            result = instr.Str;
            return result;
        }

        /// <summary>
        /// Two-digit year, month and day, a dash, then the 24-hour hour and minute: eleven
        /// characters in all.
        /// </summary>
        public static string PinnacleDateTime(DateTime dt)
        {
            return dt.ToString("yyMMdd-HHmm");
        }

        /// <summary>
        /// Accepts exactly six digits in yyMMdd form. Anything else gives null, including a null
        /// string or one that still carries the -HHmm part written by PinnacleDateTime.
        /// </summary>
        public static DateTime? FromPinnacleDate(String pinnacleDateStr)
        {
            DateTime? result = null;
            DateTime date;
            if (DateTime.TryParseExact(pinnacleDateStr, "yyMMdd", new DateTimeFormatInfo(),
                                       DateTimeStyles.None, out date)) result = date;
            return result;
        }

        // ReplaceAll
        public static void ReplaceAll(ref string inSource, string inChangeFrom, string inChangeTo, char cmd)
        {
            bool done;
            // Replaces each match of inChangeFrom in inSource with inChangeTo and writes the
            // result back through ref. With cmd 'M' whole passes may repeat; any other cmd makes a
            // single pass.
            var do_again = cmd == 'M';

            var in_ = new myString(inSource);
            var change_from = new myString(inChangeFrom);
            var change_to = new myString(inChangeTo);

            if (change_to.IndexOf(change_from) != 0) do_again = false;

            do // multi-pass for M-option
            {
                int cfg_length = change_from.Length;
                int current_inx = 0;
                int cfg_upper = in_.Length - cfg_length;
                while (current_inx <= cfg_upper)
                {
                    current_inx++;
                    // A quick first-character test before comparing the rest of change_from.
                    if (in_[current_inx] != change_from[1]) continue;

                    bool found = true;
                    int cfg_inx = 1;
                    while (cfg_inx < cfg_length && found)
                    {
                        cfg_inx++;
                        if (in_[current_inx + cfg_inx - 1] != change_from[cfg_inx])
                            found = false;
                    } // while selecting change

                    if (!found) continue;

                    // change from
                    in_.Str = in_.Remove(current_inx, cfg_length);

                    // change to
                    in_.Str = in_.Insert(current_inx - 1, change_to.Str);

                    // Advances by the length of change_to less one, so the next increment lands
                    // just after the replacement and this pass does not rescan the new text.
                    current_inx = (current_inx + change_to.Length) - 1;

                    // adjust upper limit
                    cfg_upper = in_.Length - cfg_length;
                } // outer while

                // Another pass runs only in multi-pass mode while the text still contains
                // change_from.
                done = !do_again || !in_.Contains(change_from);

            } while (!done); // multi-pass

            // send result back
            inSource = in_.Str;

        } // ReplaceAll

        /// <summary>
        /// High nibble, then low nibble, each looked up in HEX_CHARS; 171 (0xAB) gives "AB".
        /// </summary>
        public static string ReturnByteAsHex(byte b)
        {
            return HEX_CHARS[b >> 4] + HEX_CHARS[b & 0xf].ToString();
        }

        public static string ReturnStringAsBinary(string s)
        {
            return ReturnStringAsBinary(s, false);
        } // ReturnStringAsBinary


        /// <summary>
        /// Goes through ReturnStringAsHex and spells each hex digit as four bits. Unless
        /// compressed, the two nibbles of a byte are joined by '_' and bytes are separated by a
        /// space; compressed drops both. Example: "AB" gives "0100_0001 0100_0010", or
        /// "0100000101000010" when compressed.
        /// </summary>
        public static string ReturnStringAsBinary(string s, bool compressed)
        {
            myString result = new myString();
            String[] bin = {"0000", "0001", "0010", "0011",
                               "0100", "0101", "0110", "0111",
                               "1000", "1001", "1010", "1011",
                               "1100", "1101", "1110", "1111"};
            myString tmpresult = new myString();

            // Empty input returns at once.
            if (s == "") { result.Str = ""; return result.Str; }

            s = ReturnStringAsHex(s);
            int str_len = s.Length;
            tmpresult.Str = "";

            int current_inx = -1;

            while (current_inx < str_len - 1)
            {
                current_inx++;
                if (s[current_inx] == ' ')
                {
                    if (!compressed) tmpresult.Str += ' ';
                    continue;
                }

                // Each byte is two hex digits, so this loop consumes both, stepping current_inx
                // once in the middle and once at the top of the outer loop.
                for (int inx = 1; inx <= 2; inx++)
                {
                    int the_inx = HEX_CHARS.IndexOf(s[current_inx]);
                    tmpresult.Str += bin[the_inx];
                    if (inx == 1)
                    {
                        current_inx++;
                        if (!compressed) tmpresult.Str += '_';
                    }
                } // for inx
            }

            result = tmpresult;
            return result.Str;
        } // ReturnStringAsBinary


        public static string ReturnStringAsHex(string s)
        {
            return ReturnStringAsHex(s, false);
        } // ReturnStringAsHex


        //
        // function ReturnStringAsHex
        //

        public static string ReturnStringAsHex(string ins, bool insertDollars)
        {
            // Writes two uppercase hex digits per character, separated by single spaces and each
            // optionally prefixed by '$'. "Hi" gives "48 69", or "$48 $69" with insertDollars.
            // Characters up to 255 are cast straight to a byte.
            myString source = new myString(ins);

            string result;
            if (source == "")
            {
                result = "";
                return result;
            }

            int inx;
            string res = "";
            for (inx = 1; inx <= source.Length; inx++)
            {
                if (inx > 1) res += ' ';
                if (insertDollars) res += '$';
                // Above 255 the character is encoded with Engine.CurrentEncoding and only the
                // first resulting byte is shown, so each such character still yields one hex pair.
                if (source[inx] > 255)
                {
                    // not the real char, but a lookalike (we hope)
                    var bytes = Engine.CurrentEncoding.GetBytes(source[inx].ToString());
                    res += ReturnByteAsHex(bytes[0]);
                }
                else
                {
                    res += ReturnByteAsHex((byte)source[inx]);
                }
            }
            result = res;
            return result;
        } //  ReturnStringAsHex


        //
        // YNtoBoolean
        //

        public static bool YNtoBoolean(String yn_string, bool __default)
        {
            // Only the first character counts, in either case: "yes" gives true, "no" gives false,
            // and an empty or other string gives __default. yn_string must not be null.
            if (yn_string.Length == 0 ||
                !(new ArrayList() { 'Y', 'N' }).Contains(char.ToUpper(yn_string[0])))
            {
                return __default;
            }
            return char.ToUpper(yn_string[0]) == 'Y';
        } // YNtoBoolean


        /// <summary>
        /// Returns false and leaves target untouched unless the first character is Y or N in either
        /// case. On success it sets target, so "n" sets false and returns true.
        /// </summary>
        public static bool YNtoBooleanStrict(String yn_string, ref bool target)
        {
            if (yn_string.Length == 0) return false;

            char c = char.ToUpper(yn_string[0]);
            if (!(new ArrayList() { 'Y', 'N' }).Contains(c)) return false;

            target = (c == 'Y');
            return true;
        }
    }
}
