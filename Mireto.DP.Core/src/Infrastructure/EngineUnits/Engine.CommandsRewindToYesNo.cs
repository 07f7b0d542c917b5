/*
 * Implements engine script commands and their helpers as static members of the partial Engine
 * class: moving the input stream back, two kinds of delimited-list search, loading a file into a
 * variable, decrementing a counter, halting the parse, turning numeric text into fixed-width
 * binary text, trimming characters, and picking one of two strings, plus engine defaults and
 * conversion utilities. Most commands first record themselves in the shared ParseCmd. They skip
 * that when InternalCalling is set, so a nested call leaves the caller's entry in place. Bad
 * arguments go to CmdCrash. The Val parsers report only through the shared Always.ValRetCode,
 * which TextToBinary checks right after its conversion switch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using Mireto.DP.Core.Helpers;
using Mireto.DP.Core.Helpers.AlwaysUnits;
using Mireto.DP.Core.Infrastructure.ScriptUnits;
using Mireto.DP.Core.Infrastructure.EngineUnits.Enums;
using Mireto.DP.Core.Infrastructure.EngineUnits.Enums.Commands;
using Mireto.DP.Core.Infrastructure.EngineUnits.Exceptions;
using Mireto.DP.Core.Localization;

namespace Mireto.DP.Core.Infrastructure.EngineUnits
{
    public partial class Engine
    {
        /// <summary>
        /// Moves the input stream back by num_bytes from the current read position, or to the very
        /// start when num_bytes is 0, and resets the byte counters to match. The sign of num_bytes
        /// is ignored, and Math.Abs throws OverflowException for int.MinValue.
        /// </summary>
        public static void Rewind(int num_bytes)
        {
            ParseCmd = TParseCmd.pcmdRewind;
            // With no input source there is nothing to seek, so only the end-of-data flag is
            // cleared.
            if (NoneInput)
            {
                SetEndOfData(false);
                return;
            }
            BuffPtr = 0;
            num_bytes = Math.Abs(num_bytes);
            long NewPosition;
            if (num_bytes == 0)
            {
                NewPosition = 0L;
            }
            else
            {
                // The step back is measured from the smaller of the two byte counters and clamped
                // at the start. Example: ApparentBytesIn 500, BytesIn 520 and num_bytes 100 give
                // 400, while num_bytes 600 gives 0.
                long LocalBytesIn = (ApparentBytesIn < BytesIn) ? ApparentBytesIn : BytesIn;
                NewPosition = (num_bytes >= LocalBytesIn) ? 0L : (LocalBytesIn - num_bytes);
            }
            // The reader may already hold characters it read ahead from the old position. Without
            // discarding them, reads after the seek would return that stale text instead of data
            // from NewPosition.
            srInpF.DiscardBufferedData();
            srInpF.BaseStream.Seek(NewPosition, SeekOrigin.Begin);
            // Both counters now equal the new absolute offset, so a later Rewind measures from
            // here.
            ApparentBytesIn = NewPosition;
            BytesIn = NewPosition;
            // ReadForPosition drops by the requested count, not by the distance actually moved,
            // and is floored at 0; a full rewind zeroes it.
            ReadForPosition = ((num_bytes == 0) ? 0L : Math.Max(ReadForPosition - num_bytes, 0L));
            // End of data is re-evaluated at the new position, so stepping back from the end of
            // the file clears it unless the file is empty.
            SetEndOfData(srInpF.EndOfStream);
        }

        /// <summary>
        /// The shorter overloads default not_found_value to an empty string and control to
        /// IgnoreCase.
        /// </summary>
        public static string ScanFollow(string key_string, string scan_list)
        {
            return ScanFollow(key_string, scan_list, "");
        }

        public static string ScanFollow(string key_string, string scan_list, string not_found_value)
        {
            return ScanFollow(key_string, scan_list, not_found_value, "IgnoreCase");
        }

        /// <summary>
        /// Returns the element that follows key_string in a list whose first character is the
        /// delimiter; for example "/A/1/B/2" with key "b" gives "2". Keys and values are not told
        /// apart, so the first element equal to key_string anywhere in the list counts as the key.
        /// Returns not_found_value when the key is absent or is the last element, and an empty
        /// string when the element after it is empty.
        /// </summary>
        public static string ScanFollow(string key_string, string scan_list, string not_found_value, string control)
        {
            string result;
            
            string ConverseCaseScanList = string.Empty;
            
            if (!InternalCalling)
            {
                ParseCmd = TParseCmd.pcmdScanFollow;
            }
            
            // Control words are reduced to the letters G and M, and only G is tested, so any
            // control that does not yield G, such as MatchCase, gives a case-sensitive match.
            string NewControl = Engine.Tersify(control, "GM", "IgnoreCase MatchCase");
            bool Is_IgnoreCase = (NewControl.IndexOf('G') != -1);
            // An empty key, or a list too short to hold a delimiter plus one character, cannot
            // match.
            if ((key_string.Length == 0) || (scan_list.Length < 2))
            {
                result = not_found_value;
            }
            else
            {
                // The search runs on upper-cased copies. The original-case list is kept so that
                // the returned value keeps its case.
                if (Is_IgnoreCase)
                {
                    ConverseCaseScanList = scan_list;
                    key_string = key_string.ToUpper();
                    scan_list = scan_list.ToUpper();
                }
                char Delimiter = scan_list[0];
                // A trailing delimiter is appended when missing, so the last element is bounded
                // too and can be matched as a whole element.
                if (scan_list[scan_list.Length - 1] != Delimiter)
                {
                    scan_list += Delimiter;
                }
                
                // Searching for delimiter+key+delimiter matches whole elements only. Ptr becomes
                // the 1-based position of the leading delimiter (0 if absent) and EndPtr that of
                // the trailing one. Trace on "/A/1/B/2/" with key "B": IndexOf gives 4, so Ptr is
                // 5 and EndPtr is 7.
                int Ptr = scan_list.IndexOf(Delimiter + key_string + Delimiter) + 1;
                int EndPtr = Ptr + key_string.Length + 1;
                // EndPtr equal to the list length means the key's closing delimiter is the last
                // character of the list, so no element follows it.
                if ((Ptr == 0) || (EndPtr == scan_list.Length))
                {
                    result = not_found_value;
                }
                else
                {
                    // Ptr now points at the first character of the following element (8 in the
                    // trace). If that character is a delimiter, as in "/A//", the element is
                    // empty.
                    Ptr = EndPtr + 1;
                    if (scan_list[Ptr - 1] == Delimiter)
                    {
                        result = string.Empty;
                    }
                    else
                    {
                        // The value runs from Ptr to just before the next delimiter, which the
                        // appended trailing delimiter guarantees. In the trace this copies
                        // positions 8 to 8 and gives "2". Positions found in the upper-cased list
                        // are applied to the original-case copy.
                        EndPtr = Strings.FindFrom(Ptr, Delimiter.ToString(), ref scan_list);
                        result = Is_IgnoreCase ? Strings.CopyFromTo(ConverseCaseScanList, Ptr, EndPtr - 1) : Strings.CopyFromTo(scan_list, Ptr, EndPtr - 1);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Defaults the control to Any IgnoreCase.
        /// </summary>
        public static bool ScanPosn(ref string from_posn, ref string to_posn, string source, string scan_list)
        {
            return ScanPosn(ref from_posn, ref to_posn, source, scan_list, "Any IgnoreCase");
        }

        /// <summary>
        /// Searches source for each target in a delimited scan list (its first character is the
        /// delimiter) and returns true on a hit. The hit's 1-based start and inclusive end go into
        /// from_posn and to_posn as strings; with no hit both stay "0". Control letters: A takes
        /// the first target in list order that matches, F the earliest start, L the latest end; G
        /// or M sets case handling; R treats targets as patterns. myString indexing here is
        /// 1-based, and the checks below rely on its IndexOf returning 0 for not found.
        /// </summary>
        public static bool ScanPosn(ref string from_posn, ref string to_posn, string source, string InScan_list, string control)
        {
            myString Scan_list = new myString(InScan_list);
            myString OptionLetters = new myString("AFLGMR");
            myString OptionWords = new myString("Any First Last IgnoreCase MatchCase RegExp");
            myString ScanString = new myString();
            myString NewControl = new myString();
            bool result;
            if (!InternalCalling)
            {
                ParseCmd = TParseCmd.pcmdScanPosn;
            }
            Tfp_posn MatchRule;

            bool BetterMatch = false, Is_Regexp;
            int FFFrom = 0, FFTo = 0;

            int SourceLen;
            char Delimiter;

            // Both outputs are set to "0" up front, so every early return, including the
            // empty-input case, reports no match.
            from_posn = "0";

            int start_rule = 0;

            to_posn = "0";

            // Tersify turns control words into their option letters, using the paired letter and
            // word lists.
            NewControl.Str = Engine.Tersify(control, OptionLetters.Str, OptionWords.Str);
            int Control_AFLlen, Control_GMlen;
            System.Collections.ArrayList AFLList, GMList;
            char Check;
            // Each control letter must be one of AFLGMR, and at most one of A/F/L and one of G/M
            // may appear. Anything else crashes with EE_BadParm.
            if (NewControl.Str != string.Empty)
            {
                Control_AFLlen = 0; Control_GMlen = 0;
                AFLList = new System.Collections.ArrayList(new char[] { 'A', 'F', 'L' });
                GMList = new System.Collections.ArrayList(new char[] { 'G', 'M' });

                for (int Idx = 1; Idx <= NewControl.Length; Idx++)
                {
                    Check = NewControl[Idx];
                    if (OptionLetters.IndexOf(Check) == 0)
                    {
                        Engine.CmdCrash(TEngineError.EE_BadParm, string.Format(EngineRes.Unrecognized_control_option, control), Engine.A_Variable, Engine.A_Variable, source, Scan_list.Str, control);
                    }
                    if (AFLList.Contains(Check)) Control_AFLlen++;
                    if (GMList.Contains(Check)) Control_GMlen++;
                }
                if ((Control_AFLlen > 1) || (Control_GMlen > 1))
                {
                    Engine.CmdCrash(TEngineError.EE_BadParm, string.Format(EngineRes.Ambiguous_or_redundant_control_setting, control), Engine.A_Variable, Engine.A_Variable, source, Scan_list.Str, control);
                }
            }
            Is_Regexp = !(NewControl.IndexOf('R') == 0);
            SourceLen = source.Length;
            // An empty source or an empty scan list returns false with both positions at "0".
            if ((SourceLen == 0) || (Scan_list == string.Empty))
            {
                return BetterMatch;
            }
            else
            {
                // The first character of the scan list is its delimiter.
                Delimiter = Scan_list[1];
                // For F the best start so far begins at SourceLen and for L the best end begins at
                // 0, so under either rule the first hit always becomes the best so far. With
                // neither F nor L the rule is Any.
                if (NewControl.IndexOf('F') != 0)
                {
                    MatchRule = Tfp_posn.fp_first;
                    FFFrom = SourceLen;
                    FFTo = 0;
                }
                else
                {
                    if (NewControl.IndexOf('L') != 0)
                    {
                        MatchRule = Tfp_posn.fp_last;
                        FFFrom = 0;
                        FFTo = 0;
                    }
                    else
                    {
                        MatchRule = Tfp_posn.fp_any;
                    }
                }
                // Unless M is given, both sides are upper-cased, so case is ignored by default
                // even when G is absent.
                if (NewControl.IndexOf('M') == 0)
                {
                    source = source.ToUpper();
                    Scan_list.Str = Scan_list.Str.ToUpper();
                }

                int BuffBeg, BuffEnd;
                BuffBeg = 0;
                BuffEnd = 0;

                // Idx walks the 1-based list. Each pass starts on a delimiter, advances until the
                // next character is a delimiter, and takes the characters in between. Trace on
                // "/ab/c": the first pass takes "ab" and leaves Idx at 4, and the second takes
                // "c". Adjacent delimiters yield an empty target, which is skipped.
                for (int Idx = 1, tmpLen = Scan_list.Length; Idx < tmpLen; )
                {
                    int Begin = Idx;
                    while ((Idx < tmpLen) && (!(Scan_list[Idx + 1] == Delimiter))) 
                    {
                        Idx++;
                    }
                    // Substring is 0-based, so index Begin+1-1 is the character just after the
                    // delimiter at 1-based position Begin.
                    ScanString.Str = Scan_list.Str.Substring(Begin + 1 - 1, Idx - Begin);
                    Idx++;

                    if (ScanString != string.Empty)
                    {
                        // With R, every target is turned into a pattern before searching.
                        if (Is_Regexp)
                        {
                            ScanString.Str = RegExp.MakePattern(ScanString.Str);
                        }

                        int Start = 0;
                            switch (MatchRule)
                            {
                                case Tfp_posn.fp_any:
                                case Tfp_posn.fp_first:
                                    // Any and F both use the first occurrence of each target.
                                    // Start is 1-based with 0 meaning no hit, hence the +1 on
                                    // IndexOf.
                                    Start = Is_Regexp ? RegExp.FindPattern(ScanString.Str, source, ref start_rule) : source.IndexOf(ScanString.Str) + 1;
                                    break;
                                case Tfp_posn.fp_last:
                                    // L uses each target's last occurrence instead.
                                    Start = Is_Regexp ? RegExp.FindLastPattern(ScanString.Str, source, ref start_rule) : Strings.FindLast(ScanString.Str, ref source);
                                    break;
                            }
                            
                            if (Start != 0)
                            {
                                // start_rule becomes the 1-based inclusive end. For a literal it
                                // is Start plus length minus 1: "AB" in "XXABYY" gives Start 3 and
                                // end 4. For a pattern, the value the finder left in start_rule is
                                // combined with Start in the same way.
                                if (Is_Regexp)
                                {
                                    start_rule = Start + start_rule - 1;
                                }
                                else
                                {
                                    start_rule = Start + ScanString.Length - 1;
                                }
                                bool SideIsBetter = false;
                                switch (MatchRule)
                                {
                                    // Any keeps the first target in list order that matches, and
                                    // forcing Idx to the list length ends the scan.
                                    case Tfp_posn.fp_any:
                                        if (Start != 0)
                                        {
                                            BuffBeg = Start;
                                            BuffEnd = start_rule;
                                            Idx = tmpLen;
                                        }
                                        break;
                                    // F keeps the earliest start, and on a tie the later end, that
                                    // is the longer match, wins. Example: in "ABCD", "BC" (2–3)
                                    // followed by "BCD" (2–4) ends with 2–4.
                                    case Tfp_posn.fp_first:
                                        if (Start != 0)
                                        {
                                            if (Start < FFFrom)
                                            {
                                                SideIsBetter = true;
                                            }
                                            else
                                            {
                                                if ((Start == FFFrom) && (start_rule > FFTo))
                                                {
                                                    SideIsBetter = true;
                                                }
                                            }
                                        }
                                        break;
                                    // L keeps the latest end, and on a tie the earlier start wins.
                                    // Example: in "ABCD", "CD" (3–4) followed by "BCD" (2–4) ends
                                    // with 2–4.
                                    case Tfp_posn.fp_last:
                                        if (Start != 0)
                                        {
                                            if (start_rule > FFTo)
                                            {
                                                SideIsBetter = true;
                                            }
                                            else
                                            {
                                                if ((start_rule == FFTo) && (Start < FFFrom))
                                                {
                                                    SideIsBetter = true;
                                                }
                                            }
                                        }
                                        break;
                                }
                                if (SideIsBetter)
                                {
                                    FFFrom = Start; FFTo = start_rule;
                                    BuffBeg = Start; BuffEnd = start_rule;
                                }
                            }
                        
                    }
                }


                from_posn = BuffBeg.ToString();
                to_posn = BuffEnd.ToString();
                // A start of 0 means no target matched anywhere.
                BetterMatch = (BuffBeg != 0);
                result = BetterMatch;
            }
            return result;
        }

        /// <summary>
        /// Defaults the control to Text Clean.
        /// </summary>
        public static bool SetFromFile(ref TValue setvar, string fname)
        {
            return SetFromFile(ref setvar, fname, "Text Clean");
        }

        /// <summary>
        /// Works on a copy of the variable's DataPtr text and writes the result back afterwards,
        /// whatever the outcome.
        /// </summary>
        public static bool SetFromFile(ref TValue setvar, string fname, string control)
        {
            string SetVarStr = setvar.DataPtr;
            bool result = SetFromFile(ref SetVarStr, fname, control);
            setvar.DataPtr = SetVarStr;
            return result;
        }

        /// <summary>
        /// Reads the whole file named by fname into setvar. Returns true, or false when the file
        /// cannot be located or opened; in that case setvar keeps its old value. T, the default
        /// when no option remains, reads text and then truncates and cleans it. B reads raw
        /// characters. Giving both crashes with EE_BadParm.
        /// </summary>
        public static bool SetFromFile(ref string setvar, string fname, string control)
        {
            if (!InternalCalling)
            {
                ParseCmd = TParseCmd.pcmdSetFromFile;
            }
            string NewControl = Engine.Tersify(control, "TBC", "Text Binary Clean");
            if (NewControl == string.Empty)
            {
                NewControl = "T";
            }
            else
            {
                if ((NewControl.IndexOf('T') != -1) && (NewControl.IndexOf('B') != -1))
                {
                    Engine.CmdCrash(TEngineError.EE_BadParm, string.Format(EngineRes.File_must_be_either_0_or_1, "Text", "Binary"), control);
                }
            }
            // CanLocateFile takes fname by ref, and whatever it leaves there is the name that gets
            // opened.
            if (!Always.CanLocateFile(ref fname))
            {
                return false;
            }

            System.IO.StreamReader InF;
            int StrmRead;

            System.IO.FileInfo GetFile = new System.IO.FileInfo(fname);

            try
            {
                // Binary reads one char per byte, as the engine's binary commands and output take
                // them; text is read as UTF-8.
                InF = NewControl.IndexOf('B') != -1 ? new System.IO.StreamReader(fname, System.Text.Encoding.GetEncoding(28591), false) : GetFile.OpenText();
            }
            catch
            {
                return false;
            }

            // setvar is cleared only after the file is open, and each chunk read is appended in
            // order.
            setvar = string.Empty;
            do
            {
                // ReDim allocates one more than asked, so the buffer holds 32768 chars while reads
                // fill at most 32767. After a read it is sized to StrmRead+1; only the StrmRead
                // chars read are appended.
                Engine.ReDim(ref Engine.SFFVar, 32767);
                StrmRead = InF.Read(Engine.SFFVar, 0, 32767);
                // A zero-length read marks the end of the file. continue goes straight to the loop
                // test, which then exits.
                if (StrmRead == 0)
                {
                    continue;
                }
                Engine.ReDim(ref Engine.SFFVar, StrmRead);
                setvar += new string(SFFVar, 0, StrmRead);
            }
            while (StrmRead != 0);

            InF.Close();
            if (NewControl.IndexOf('T') != -1)
            {
                int tmpIdx = setvar.Length;
                int Idx;
                System.Collections.ArrayList BrkList = new ArrayList(new char[] { '\0', '\u001a' });
                for (Idx = 0; Idx < tmpIdx; Idx++)
                {
                    if (BrkList.Contains(setvar[Idx]))
                    {
                        break;
                    }
                }
                tmpIdx = Idx;
                setvar = setvar.Substring(0, tmpIdx);
                // Clean, which applies only in text mode, strips every CR and LF from the end and
                // then from the start, so "\r\nHi\r\n" becomes "Hi". CR and LF inside the text
                // stay.
                if (NewControl.IndexOf('C') != -1 && tmpIdx != -1)
                {
                    Idx = tmpIdx;
                    BrkList.Clear();
                    BrkList.AddRange(new char[] { (char)10, (char)13 });
                    while (Idx > 0 && BrkList.Contains(setvar[Idx - 1]))
                    {
                        Idx--;
                    }
                    if (Idx != tmpIdx)
                    {
                        tmpIdx = Idx;
                        setvar = setvar.Substring(0, tmpIdx);
                    }
                    for (Idx = 0; Idx < tmpIdx; Idx++)
                    {
                        if (!BrkList.Contains(setvar[Idx]))
                        {
                            break;
                        }
                    }
                    if (Idx != 0)
                        setvar = setvar.Remove(0, Idx);
                }
            }
            return true;
        }

        /// <summary>
        /// Subtracts 1 by default.
        /// </summary>
        public static string Sub(ref string counter)
        {
            return Sub(ref counter, "1");
        }

        /// <summary>
        /// Decrements counter by amount through IncDec, updates it in place, and also returns the
        /// new value.
        /// </summary>
        public static string Sub(ref string counter, string amount)
        {
            if (!InternalCalling)
            {
                ParseCmd = TParseCmd.pcmdSub;
            }
            counter = IncDec(counter, '-', amount);
            return counter;
        }
        public static void Stop()
        {
            Stop("");
        }

        /// <summary>
        /// Always ends the parse by throwing EParseStop with the message. A non-empty message also
        /// sets Abend, so Stop with no message is a normal stop. ParseCmd is set regardless of
        /// InternalCalling.
        /// </summary>
        public static void Stop(string optional_message)
        {
            Abend = (optional_message != string.Empty);
            ParseCmd = TParseCmd.pcmdStop;
            throw new EParseStop((optional_message));
        }

        /// <summary>
        /// Reports a TextToBinary argument error through CmdCrash with EE_BadParm, passing the text
        /// and the type code along.
        /// </summary>
        public static void TextToBinary_boink(string msg, string s, string type_code)
        {
            Engine.CmdCrash(TEngineError.EE_BadParm, msg, new string[] { s, type_code });
        }

        /// <summary>
        /// Converts numeric text into a fixed-width string for the type that type_code selects.
        /// TersifyChar reduces type_code to one key letter, and the entry of CvtTypLens at that
        /// key's index in CvtTypKeys gives the output width. The text is parsed into the matching
        /// CvtTyp field, and each of the first Mtch_Num entries of CvtTypArray then becomes one
        /// char of the result.
        /// </summary>
        public static string TextToBinary(string inS, string type_code)
        {
            myString S = new myString(inS);
            if (!InternalCalling)
            {
                ParseCmd = TParseCmd.pcmdTextToBinary;
            }
            char Ty_C = TersifyChar(type_code, CvtTypKeys, CvtTypCodes);
            byte Mtch_Num = CvtTypLens[CvtTypKeys.IndexOf(Ty_C)];

// Type T is rejected as no longer supported, and $, X, Y and Z are rejected as not currently
// supported.
if (Ty_C == 'T') Engine.CmdCrash(TEngineError.EE_NotSupported, EngineRes.TypeR10SIsNoLongerSupported, new string[] { inS, type_code }, string.Format(R10S_REG_EX_TEMPLATE, ParseCommands[(int)Engine.ParseCmd].Name, type_code));

            if ("$XYZ".IndexOf(Ty_C) > -1)
            {
                TextToBinary_boink(string.Format(EngineRes.Conversion_to_type_code_is_not_currently_supported, type_code), S.Str, type_code);
            }
            // Empty text, or a lone plus sign, has nothing to convert.
            if ((S.Str == string.Empty) || (S.Str == "+"))
            {
                TextToBinary_boink(EngineRes.Null_data_nothing_to_convert, S.Str, type_code);
            }
            // A leading plus is dropped before parsing.
            if (S[1] == '+')
            {
                S.Str = S.Str.Remove(0, 1);
            }
            char Ty_D = char.ToUpper(type_code[type_code.Length - 1]);
            if ((Ty_D == 'U') && (S[1] == '-'))
            {
                TextToBinary_boink(string.Format(EngineRes.Type_code_cannot_represent_negative_numbers, type_code), S.Str, type_code);
            }
            if ((Ty_D == 'I') && (S.IndexOf('.') != 0))
            {
                TextToBinary_boink(string.Format(EngineRes.Type_code_can_only_represent_integers, type_code), S.Str, type_code);
            }

            // Each case parses into a local of the target width and stores it in the matching
            // CvtTyp field. Parse fails on overflow as well as on bad text; for example "300"
            // under A, a byte, sets ValRetCode to 1.
            switch (Ty_C)
            {
                case 'A':                                    // byte
                    byte tmpByte = 0;
                    Val(S.Str, ref tmpByte, Always.ValRetCode);
                    CvtTypByte = tmpByte;
                    break;
                case 'B':                                    // signed byte
                    sbyte tmpSbyte = 0;
                    Val(S.Str, ref tmpSbyte, Always.ValRetCode);
                    CvtTypShortInt = tmpSbyte;
                    break;
                case 'C':                                    // word
                    ushort tmpWord = 0;
                    Val(S.Str, ref tmpWord, Always.ValRetCode);
                    CvtTypWord = tmpWord;
                    break;
                case 'D':                                    // SIGNED SHORTINT
                    Int16 tmp16 = 0;
                    Val(S.Str, ref tmp16, Always.ValRetCode);
                    CvtTypSmallInt = tmp16;
                    break;
                case 'E':                                    // UINT32
                    uint tmpUint = 0;
                    Val(S.Str, ref tmpUint, Always.ValRetCode);
                    CvtTypCardinal = tmpUint;
                    break;
                case 'F':
                    int tmpInt = 0;
                    Val(S.Str, ref tmpInt, Always.ValRetCode);
                    CvtTypInteger = tmpInt;
                    break;
                case 'G':                                    // SIGNED LONG INT
                long tmpLong = 0;
                    Val(S.Str, ref tmpLong, Always.ValRetCode);
                    CvtTypInt64 = tmpLong;
                    break;
                case 'Q':                                    // Single
                    float tmpFloat4Byte = 0;
                    Val(S.Str, ref tmpFloat4Byte, Always.ValRetCode);
                    CvtTypSingle = tmpFloat4Byte;
                    break;
                case 'R':
                    double tmpReal8Byte = 0;
                    Val(S.Str, ref tmpReal8Byte, Always.ValRetCode);
                    CvtTypReal48 = tmpReal8Byte;
                    break;
                case 'S':
                    double tmpOctaByte = 0;
                    Val(S.Str, ref tmpOctaByte, Always.ValRetCode);
                    CvtTypDouble = tmpOctaByte;
                    break;
                case 'T':                                    // EXTENDED
                    double tmpExtended = 0;
                    Val(S.Str, ref tmpExtended, Always.ValRetCode);
                    CvtTypExtended = tmpExtended;
                    break;
                case '$':
                    decimal tmpCurrency = 0;
                    Val(S.Str, ref tmpCurrency, Always.ValRetCode);
                    CvtTypCurrency = tmpCurrency;
                    break;
                case 'H':
                    break;
                case 'I':
                    break;
                case 'J':
                    break;
                case 'K':
                    break;
                case 'L':
                    break;
                case 'M':
                    break;
                case 'N':
                    break;
                case 'O':
                    break;
                case 'P':
                    break;
            }
            // ValRetCode is the only outcome of the Val call above, and a failed parse crashes
            // with the value and the type code.
            if (Always.ValRetCode != 0)
            {
                TextToBinary_boink(string.Format(EngineRes.Type_code_cannot_convert_the_value, type_code, S.Str), S.Str, type_code);
            }
            // S is resized to the type's width and overwritten position by position: S[1] takes
            // CvtTypArray[0], and so on.
            S.Length = Mtch_Num;
            for (int Count = 1; Count <= Mtch_Num; Count++)
            {
                S[Count] = (char)Engine.CvtTypArray[Count - 1];
            }
            return S.Str;
        }
        
        /// <summary>
        /// Compacts source in place, keeping only positions whose mask character in copy_string is
        /// 'Y'. Dest never passes Idx, so each character is moved before its slot can be
        /// overwritten. Example: "a-b" with mask "YNY" becomes "ab".
        /// </summary>
        public static void TrimChar_copy_good(ref myString copy_string, ref myString source, int src_len, char remove_char)
        {
            int Dest = 0;
            for (int Idx = 1; Idx <= src_len; Idx++)
            {
                if (!(copy_string[Idx] == 'Y'))
                {
                    continue;
                }
                Dest++;
                source[Dest] = source[Idx];
            }
            source.Length = Dest;
        }

        /// <summary>
        /// Marks every occurrence of remove_char as 'N'.
        /// </summary>
        public static void TrimChar_strip_all(ref myString copy_string, ref myString source, int src_len, char remove_char)
        {
            for (int Idx = 1; Idx <= src_len; Idx++)
            {
                if (source[Idx] == remove_char) copy_string[Idx] = 'N';
            }
        }

        /// <summary>
        /// Marks the leading run of remove_char. A string made only of remove_char is marked
        /// throughout and so becomes empty.
        /// </summary>
        public static void TrimChar_strip_left(ref myString copy_string, ref myString source, int src_len, char remove_char)
        {
            for (int Idx = 1; Idx <= src_len && source[Idx] == remove_char; Idx++) copy_string[Idx] = 'N';
        }

        /// <summary>
        /// Marks the trailing run of remove_char, scanning back from the end.
        /// </summary>
        public static void TrimChar_strip_right(ref myString copy_string, ref myString source, int src_len, char remove_char)
        {
            for (int Idx = src_len; Idx >= 1 && source[Idx] == remove_char; Idx--) copy_string[Idx] = 'N';
        }

        /// <summary>
        /// Marks each remove_char that directly follows another, keeping the first of every run, so
        /// "a   b" with a space becomes "a b".
        /// </summary>
        public static void TrimChar_strip_multiple(ref myString copy_string, ref myString source, int src_len, char remove_char)
        {
            for (int Idx = 2; Idx <= src_len; Idx++) if (source[Idx - 1] == remove_char && source[Idx] == remove_char) copy_string[Idx] = 'N';
        }

        /// <summary>
        /// The default remove list "B " trims spaces from both ends.
        /// </summary>
        public static void TrimChar(ref TValue source)
        {
            TrimChar(ref source, "B ");
        }

        public static void TrimChar(ref TValue source, string remove_list)
        {
            // Trims a copy of the variable's DataPtr text and writes the result back.
            string inSource = source.DataPtr;
            TrimChar(ref inSource, remove_list);
            source.DataPtr = inSource;
        }

        /// <summary>
        /// Applies each letter/character pair in remove_list to inSource. A removes all, B both
        /// ends, L leading, R trailing, and M collapses runs; letters are case-insensitive. Pairs
        /// only mark positions in a Y/N mask, and every pair reads the original text, so later
        /// pairs do not see earlier removals. " -a" with "B L-" gives "-a", because the leading run
        /// of '-' is checked against the original leading space.
        /// </summary>
        public static void TrimChar(ref string inSource, string remove_list)
        {
            int Idx;
            myString copy_string = new myString();
            myString source_string = new myString(inSource);
            char remove_char = '\0';
            if (!InternalCalling)
            {
                ParseCmd = TParseCmd.pcmdTrimChar;
            }

            // Empty text or an empty remove list leaves inSource unchanged.
            if (inSource == string.Empty)
            {
                return;
            }
            else
            {
                if (remove_list == string.Empty)
                {
                    return;
                }
                // An odd length means a letter is missing its character.
                if (remove_list.Length % 2 == 1)
                {
                    Engine.CmdCrash(TEngineError.EE_BadParm, string.Format(EngineRes.The_remove_list_should_have_one_or_more_pairs_of_characters, "\r\n"), source_string.ToString(), remove_list);
                }
                int tmpIdx = source_string.Length;
                // Every position starts as 'Y', meaning keep.
                copy_string.Length = tmpIdx;
                Idx = 1;
                for (; Idx <= tmpIdx; Idx++)
                {
                    copy_string[Idx] = 'Y';
                }
                while (remove_list.Length > 0)
                {
                    char Mtype = char.ToUpper(remove_list[0]);
                    if ("ABLRM".IndexOf(Mtype) == -1)
                    {
                        Engine.CmdCrash(TEngineError.EE_BadParm, string.Format(EngineRes.Unrecognized_specification_Valid_options_are_2, "TrimChar", "\r\n", "ABLRM"), source_string.ToString(), remove_list);
                    }
                    // The pair is consumed before dispatch, so the loop ends once the list is used
                    // up.
                    remove_char = remove_list[1];
                    remove_list = remove_list.Remove(0, 2);
                    switch (Mtype)
                    {
                        case 'A':           // All
                            TrimChar_strip_all(ref copy_string, ref source_string, tmpIdx, remove_char);
                            break;
                        case 'B':           // Both
                            TrimChar_strip_left(ref copy_string, ref source_string, tmpIdx, remove_char);
                            TrimChar_strip_right(ref copy_string, ref source_string, tmpIdx, remove_char);
                            break;
                        case 'L':           // Left
                            TrimChar_strip_left(ref copy_string, ref source_string, tmpIdx, remove_char);
                            break;
                        case 'R':           // Right
                            TrimChar_strip_right(ref copy_string, ref source_string, tmpIdx, remove_char);
                            break;
                        case 'M':           // Multiple
                            TrimChar_strip_multiple(ref copy_string, ref source_string, tmpIdx, remove_char);
                            break;
                    }
                }
                // Compaction runs once, after all pairs have marked the mask.
                TrimChar_copy_good(ref copy_string, ref source_string, tmpIdx, remove_char);
                inSource = source_string.ToString();
            }
        }

        /// <summary>
        /// Unlike most commands here, this sets ParseCmd even when InternalCalling is set.
        /// </summary>
        public static string YesNo(bool test, string yes, string no)
        {
            ParseCmd = TParseCmd.pcmdYesNo;
            return test ? yes : no;
        }
        
        /// <summary>
        /// Resets EngineInfo to the engine defaults: text input and output, a NUL delimiter, zero
        /// record length, options X, Y and Z enabled with localized captions and no hints, and
        /// default input and output file names.
        /// </summary>
        public static void initialization()
        {
            EngineInfo.ParsingProject = EngineInit;
            EngineInfo.PgmSerialNumber = EngineInit;
            EngineInfo.AllowManualRead = false;
            EngineInfo.InpFileType = "Text";
            EngineInfo.HtmlDelimLineSeparator = "SPACE";
            EngineInfo.Delimiter = "\0";
            EngineInfo.RecLen = 0;
            EngineInfo.OutFileType = "Text";
            EngineInfo.EnableOptionX = true;
            EngineInfo.CaptionX = Localization.EngineInit.Option_X_Caption;
            EngineInfo.HintX = string.Empty;
            EngineInfo.EnableOptionY = true;
            EngineInfo.CaptionY = Localization.EngineInit.Option_Y_Caption;
            EngineInfo.HintY = string.Empty;
            EngineInfo.EnableOptionZ = true;
            EngineInfo.CaptionZ = Localization.EngineInit.Option_Z_Caption;
            EngineInfo.HintZ = string.Empty;
            EngineInfo.DefaultIFN = "Input.txt";
            EngineInfo.DefaultOFN = "Output.txt";
            EngineInfo.DefaultOutDir = string.Empty;
            EngineInfo.UseDefOutDir = true;
            EngineInfo.OutputFileMask = string.Empty;
            EngineInfo.LogMsgFname = string.Empty;
            EngineInfo.ErrMsgFname = string.Empty;
            EngineInfo.CfgAllowed = string.Empty;
        }

        /// <summary>
        /// Each Val overload parses strVal with its type's .NET Parse under the current culture.
        /// Success stores the value and sets Always.ValRetCode to 0. Any exception, including a
        /// null string, overflow or bad format, leaves outVal unchanged and sets the code to 1.
        /// Callers must read ValRetCode before another Val call overwrites it.
        /// </summary>
        public static void Val(string strVal, ref int outVal, int ifError)
        {

            try
            {
                outVal = Int32.Parse(strVal);
                Always.ValRetCode = 0;
            }
            catch
            {
                Always.ValRetCode = 1;
            }
        }
        /// <summary>
        /// double.Parse also accepts exponents, so "1.5E3" gives 1500 where '.' is the decimal
        /// separator.
        /// </summary>
        public static void Val(string strVal, ref double outVal, int ifError)
        {
            try
            {
                outVal = double.Parse(strVal);
                Always.ValRetCode = 0;
            }
            catch
            {
                Always.ValRetCode = 1;
            }
        }
        public static void Val(string strVal, ref decimal outVal, int ifError)
        {
            try
            {
                outVal = decimal.Parse(strVal);
                Always.ValRetCode = 0;
            }
            catch
            {
                Always.ValRetCode = 1;
            }
        }
        public static void Val(string strVal, ref UInt16 outVal, int ifError)
        {
            try
            {
                outVal = UInt16.Parse(strVal);
                Always.ValRetCode = 0;
            }
            catch
            {
                Always.ValRetCode = 1;
            }
        }
        public static void Val(string strVal, ref Int64 outVal, int ifError)
        {
            try
            {
                outVal = Int64.Parse(strVal);
                Always.ValRetCode = 0;
            }
            catch
            {
                Always.ValRetCode = 1;
            }
        }
        public static void Val(string strVal, ref byte outVal, int ifError)
        {
            try
            {
                outVal = byte.Parse(strVal);
                Always.ValRetCode = 0;
            }
            catch
            {
                Always.ValRetCode = 1;
            }
        }
        public static void Val(string strVal, ref sbyte outVal, int ifError)
        {
            try
            {
                outVal = sbyte.Parse(strVal);
                Always.ValRetCode = 0;
            }
            catch
            {
                Always.ValRetCode = 1;
            }
        }
        public static void Val(string strVal, ref Int16 outVal, int ifError)
        {
            try
            {
                outVal = Int16.Parse(strVal);
                Always.ValRetCode = 0;
            }
            catch
            {
                Always.ValRetCode = 1;
            }
        }
        public static void Val(string strVal, ref UInt32 outVal, int ifError)
        {
            try
            {
                outVal = UInt32.Parse(strVal);
                Always.ValRetCode = 0;
            }
            catch
            {
                Always.ValRetCode = 1;
            }
        }
        static public void Val(string strVal, ref float outVal, int ifError)
        {
            try
            {
                outVal = Single.Parse(strVal);
                Always.ValRetCode = 0;
            }
            catch
            {
                Always.ValRetCode = 1;
            }
        }

        /// <summary>
        /// Resizes arr to length+1 elements, keeping existing contents up to the new size, so
        /// ReDim(ref a, 10) leaves 11 elements.
        /// </summary>
        public static void ReDim(ref char[] arr, int length)
        {
            length++;
            System.Array.Resize<char>(ref arr, length);
        }

        /// <summary>
        /// The long length is cast to int and then resized in the same way.
        /// </summary>
        public static void ReDim(ref char[] arr, long length)
        {
            ReDim(ref arr, (int)length);
        }

        public static string CharArray2Str(ref char[] InCharArray)
        {
            return new string(InCharArray);
        }

        /// <summary>
        /// Takes InCharArray.Length - 1 characters from StartIndex, dropping the extra slot that
        /// ReDim adds. StartIndex must be 0 or 1; otherwise the range runs past the array and the
        /// string constructor throws.
        /// </summary>
        public static string CharArray2Str(ref char[] InCharArray, int StartIndex)
        {
            return InCharArray.Length > 0 ? new string(InCharArray, StartIndex, InCharArray.Length - 1) : string.Empty;
        }

        /// <summary>
        /// Packs bits into bytes, least significant bit first. Bit i lands in byte i/8 with weight
        /// 2^(i%8), and the byte count rounds up. Example: 10 bits with bits 0, 3 and 9 set give
        /// [9, 2].
        /// </summary>
        public static byte[] BitArrayToByteArray(BitArray bits)
        {
            int returnByteArrayLength = bits.Length / 8;
            if (bits.Length % 8 > 0)
            {
                returnByteArrayLength++;
            }
            byte[] returnByteArray = new byte[returnByteArrayLength];
            byte byteValue = 0;
            byte byteIncrease = 1;
            int bytePosition = 0;
            for (int i = 0; i < bits.Length; i++)
            {
                if (bits[i] == true)
                {
                    byteValue += byteIncrease;
                }
                // At each byte boundary the accumulated value is stored and the weight resets to
                // 1, so byteIncrease tops out at 128 and never overflows.
                if ((i + 1) % 8 == 0)
                {
                    returnByteArray[bytePosition] = byteValue;
                    bytePosition++;
                    byteValue = 0;
                    byteIncrease = 1;
                }
                else
                {
                    byteIncrease *= 2;
                }
            }
            // A final partial byte, such as the second byte in the 10-bit example, is stored here,
            // and its unset high bits stay 0.
            if (bits.Length % 8 > 0)
            {
                returnByteArray[bytePosition] = byteValue;
            }
            return returnByteArray;
        }

    }
}
