/*
 * Implements a group of script commands that share static engine state. LookupFile reads a
 * comma-delimited file into a named key/data table in LuFiles, and MassChange later finds that
 * table by name and applies its entries to a string. OutCSV builds one record at a time in
 * OutCSVRec from field calls, and its Done option hands the record to OutEnd, which writes bytes
 * through Output to swOutF and then the line end set by OutputFormat. Each command stores its own
 * ParseCmd on entry; nested calls are wrapped in InternalCall(true)/InternalCall(false), so
 * callees that check InternalCalling leave the outer command's ParseCmd in place. NextFile,
 * NextRecord and NextStep end by throwing ENextFile, ENextRecord or ENextStep for the calling code
 * to handle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Mireto.DP.Core.Helpers.AlwaysUnits;
using System.Text.RegularExpressions;
using System.IO;
using System.Windows.Forms;
using Mireto.DP.Core.Infrastructure.EngineUnits.Enums;
using Mireto.DP.Core.Helpers;
using Mireto.DP.Core.Infrastructure.EngineUnits.Enums.Commands;
using Mireto.DP.Core.Localization;
using Mireto.DP.Core.Infrastructure.EngineUnits.Exceptions;
using Mireto.DP.Core.Infrastructure.ScriptUnits;

namespace Mireto.DP.Core.Infrastructure.EngineUnits
{
    /// <summary>
    /// Provides the script command implementations for WaterPower.
    /// </summary>
    public partial class Engine
    {
        /// <summary>
        /// Creates a "Lookup File" for use by MassChange and Overlay.
        /// </summary>
        /// <param name="name">A name for this lookup file.</param>
        /// <param name="filename">The name of the file to be loaded for use as a lookup file.</param>
        /// <param name="key_field">The lookup field (most often 1) to be translated.</param>
        /// <param name="data_field">The replacement field (number).</param>
        public static void LookupFile(string name, string filename, int key_field, int data_field, string control)
        {
            TextReader trLuF;
            myString tmpx = new myString();
            string tmp_d = string.Empty;
            string tmp_id = string.Empty;
            bool decoding;
            string s;
            char decode_control;
            // LuFiles_Find fills this by ref with the existing table of the same name, if there is
            // one.
            TLuKeys lup_cur = null;
            // Despite its name, this holds the larger of the two field numbers, which is how many
            // fields each line is read through.
            int dat_key_low;
            int j;
            int num_datalines;
            int tmp_n;

            // Decide prepare scope
            ParseCmd = TParseCmd.pcmdLookupFile;

            // Check parameter validity
            if (name == string.Empty)
            {
                // Every parameter check reports through LookupFile_luf_crash and passes along all
                // four arguments.
                LookupFile_luf_crash(TEngineError.EE_BadParm, EngineRes.Short_name_cannot_be_null, name, filename, key_field, data_field);
            }

            if (filename == string.Empty)
            {
                LookupFile_luf_crash(TEngineError.EE_BadParm, EngineRes.Filename_cannot_be_null, name, filename, key_field, data_field);
            }

            // filename is passed by ref, so the path that CanLocateFile settles on is the one
            // compared, stored and opened below.
            if (!Always.CanLocateFile(ref filename))
            {
                LookupFile_luf_crash(TEngineError.EE_FileProblem, string.Format(EngineRes.The_Lookup_file_was_not_found, filename), name, filename, key_field, data_field);
            }

            // Field numbers count from 1, so zero and negative numbers are both rejected.
            if (key_field <= 0 || data_field <= 0)
            {
                LookupFile_luf_crash(TEngineError.EE_BadParm, EngineRes.The_key_field_and_the_data_field_must_be_integer_numbers_1_or_higher, name, filename, key_field, data_field);
            }

            if (key_field == data_field)
            {
                LookupFile_luf_crash(TEngineError.EE_BadParm, EngineRes.The_key_field_cannot_be_the_same_as_the_data_field, name, filename, key_field, data_field);
            }

            // With no control word given, the default is to decode.
            if (control == string.Empty)
            {
                control = "Decode";
            }

            // decoding is false only when TersifyChar returns 'N'.
            decode_control = TersifyChar(control, "DN", "Decode NoDecode");
            decoding = decode_control != 'N';

            // Add or update master list.
            if (LuFiles == null)
            {
                // The master list is created on first use and then shared by all later LookupFile
                // and MassChange calls.
                LuFiles = new List<TLuKeys>();
            }

            // Repeating a definition with the same file and the same fields returns without
            // reading the file again. The control setting is not part of this comparison.
            if (LuFiles_Find(name, ref lup_cur))
            {
                // Check for appropriate update.
                if (lup_cur.FileName == filename && lup_cur.KeyField == key_field && lup_cur.DataField == data_field) return;

                // A definition that differs is dropped, and a new table is built in its place.
                LuFiles.Remove(lup_cur);
            }

            // The new, empty table joins the list before the file is opened, so it is already in
            // LuFiles while its lines are read.
            TLuKeys lup_new = new TLuKeys(name);
            LuFiles.Add(lup_new);

            // Data arrives lookup-file one line
            try
            {
                // The file is read with Encoding.Default.
                trLuF = new StreamReader(filename, Encoding.Default);
            }
            catch (Exception e)
            {
                // The open failure is reported together with the exception message, and nothing is
                // read.
                LookupFile_luf_crash(TEngineError.EE_FileProblem, string.Format(EngineRes.Could_not_open_Lookup_file, filename, "\r\n", e.Message), name, filename, key_field, data_field);
                return;
            }

            // Index of the higher field number. build a lookup table for future use
            dat_key_low = data_field > key_field ? data_field : key_field;
            // num_datalines counts accepted data lines and is raised only inside
            // LookupFile_add_key. tmp_n counts every physical line, including blank and comment
            // lines.
            num_datalines = 0;
            tmp_n = 0;

            // Peek returns -1 at end of file, which ends the loop. It also returns 0 when the next
            // character is a NUL, so such a character stops reading as well.
            while (trLuF.Peek() > 0)
            {
                // Record number in the lookup file.
                tmp_n += 1;

                // Retrieve a text line.
                s = trLuF.ReadLine();

                // Discard any leading or trailing blanks, etc., in case there are any.
                s = s.Trim();
                // u keeps the whole trimmed line. It is handed to the field reader next to s,
                // which the reader receives by ref.
                string u = s;

                // If the record begins with a space or semicolon, or if null, skip it.
                if (s == string.Empty || s[0] == ';')
                {
                    // Skipped lines have already been counted in tmp_n, so later line numbers
                    // still match the file.
                    continue;
                }

                // Parse the comma delimited fields in order, obtaining raw lookup keys.

                for (j = 1; j <= dat_key_low; j++)
                {
                    // Each call puts the next field in tmpx. With key_field 1 and data_field 3,
                    // three calls are made: field 1 goes to tmp_id, field 3 goes to tmp_d, field 2
                    // is read and dropped, and fields after 3 are never read.
                    LookupFile_get_field(ref tmpx, ref s, ref tmp_n, ref u, ref name, ref filename, ref key_field, ref data_field, dat_key_low, decoding);


                    if (j == key_field) tmp_id = tmpx.ToString();
                    if (j == data_field) tmp_d = tmpx.ToString();

                }

                // The add-key helper takes num_datalines by reference; a zero afterwards means no
                // data line was accepted, which the check below reports.
                LookupFile_add_key(ref num_datalines, ref lup_new, name, filename, key_field, data_field, tmp_id, tmp_d);
            }

            // Data all in memory. Close the lookup file
            trLuF.Close();

            // A file holding only blank or comment lines, or no lines the add-key helper accepted,
            // ends here.
            if (num_datalines == 0)
            {
                LookupFile_luf_crash(TEngineError.EE_LookupFileData, EngineRes.No_usable_data_lines_found_in_lookup_file, name, filename, key_field, data_field);
            }
        }

        /// <summary>
        /// Without a control word, MassChange matches case.
        /// </summary>
        public static void MassChange(ref TValue source, string lookup_name)
        {
            MassChange(ref source, lookup_name, "MatchCase");
        }

        /// <summary>
        /// The TValue overload copies DataPtr into a string, runs the string overload on it, and
        /// then stores the result back into DataPtr.
        /// </summary>
        public static void MassChange(ref TValue source, string lookup_name, string control)
        {
            string x = source.DataPtr;
            MassChange(ref x, lookup_name, control);
            source.DataPtr = x;
        }

        public static void MassChange(ref string source, string lookup_name, string control)
        {
            int forward_rev;
            char mc_control;
            int rev;
            TLuKeys lup;

            // Decide prepare scope
            ParseCmd = TParseCmd.pcmdMassChange;

            // Extract runtime control parameters
            mc_control = TersifyChar(control, "GM", "IgnoreCase MatchCase");

            if (lookup_name == string.Empty)
            {
                CmdCrash(TEngineError.EE_BadParm, EngineRes.Short_name_for_lookup_file_cannot_be_null, A_Variable, lookup_name, control);
            }

            lup = null;

            // The name must belong to a table that an earlier LookupFile call built.
            if (!LuFiles_Find(lookup_name, ref lup))
                CmdCrash(TEngineError.EE_LookupFileData, string.Format(EngineRes.Short_name_for_lookup_file_not_previously_defined_by_command, lookup_name, "LookupFile"), A_Variable, lookup_name, control);


            // An empty source comes back unchanged, but only after the lookup name has been
            // checked, so a bad name is still reported.
            if (source == string.Empty)
            {
                return;
            }

            // Load lookup entries
            rev = lup.Keys.Count;

            // A table with no entries leaves the source unchanged.
            if (rev == 0)
            {
                // Having a file with no keys is silly, but it's legal.
                return;
            }

            // Entries are applied from last to first, and each one works on the result of the ones
            // before it. With entries A->B and B->C, the source "AB" first becomes "AC" and then
            // "BC".
            forward_rev = rev - 1;

            for (; forward_rev >= 0; forward_rev--)
            {
                // For each lookup entry, global or case-sensitive change in source
                string old_key_text = lup.Keys[forward_rev].Name;
                string new_key_text = lup.Keys[forward_rev].Data;

                switch (mc_control)
                {
                    case 'G':
                        {
                            // In IgnoreCase mode each key and its replacement are taken as literal
                            // text, as in MatchCase mode.
                            source = Regex.Replace(source, Regex.Escape(old_key_text), new_key_text.Replace("$", "$$"), RegexOptions.IgnoreCase);
                            break;
                        }

                    case 'M':
                        {
                            // MatchCase replacements go through Strings.ReplaceAll.
                            Strings.ReplaceAll(ref source, old_key_text, new_key_text, 'O');
                            break;
                        }

                    default:
                        {
                            // Any other letter cannot come from the TersifyChar call above, so it
                            // is reported as impossible.
                            Crash(TEngineError.EE_Impossible, "PE-MC-C-CU", string.Format(EngineRes.Mass_Change_Impossible_Details, mc_control, lookup_name));
                            break;
                        }
                }
            }

        }

        /// <summary>
        /// Ceases processing the current input file, opens the next input file (in the list of file specs created by file gathering commands) for processing, executes the FileInit step script (if any), then executes Main.
        /// </summary>
        public static void NextFile()
        {
            ParseCmd = TParseCmd.pcmdNextFile;

            // The step name is searched for as a substring of this list, which finds FileInit,
            // Main and FileDone.
            if ("/FileInit/Main/FileDone".IndexOf(StepName) == -1)
            {
                Crash(TEngineError.EE_CmdOutOfContext, EngineRes.CommandOutOfContext, string.Format(EngineRes.The_command_may_appear_only_in_the_1_2_or_3_steps, "NextFile", "FileInit", "Main", "FileDone", "\r\n", StepName));
            }
            else
            {
                // Handled at U_WaterPower.
                throw new ENextFile();
            }
        }

        /// <summary>
        /// Returns the next record of an input file, DelimOpen'ed. Note that input files are opened automatically;
        /// thus, simply removing the call to DelimOpen in a WaterPower project will work in many cases.    
        /// </summary>
        public static void NextRecord()
        {
            ParseCmd = TParseCmd.pcmdNextRecord;

            if (StepName != "Main")
            {
                // Scope control

                Crash(TEngineError.EE_CmdOutOfContext, EngineRes.CommandOutOfContext, string.Format(EngineRes.The_command_may_appear_only_in_the_1_step, "NextRecord", "Main"));
            }

            // Handled at U_WaterPower.
            throw new ENextRecord();
        }

        /// <summary>
        /// Stops processing the current step (Initiate, Main, or Conclude), executes Conclude if Main or Initiate was executing, and then executes the next step.
        /// </summary>
        public static void NextStep()
        {
            ParseCmd = TParseCmd.pcmdNextStep;

            // The throw is unconditional, and this command makes no step check of its own.
            throw new ENextStep();
        }

        /// <summary>
        /// Determines if the argument consists only of digits 0-9 and optionally +, -, or a decimal point.
        /// </summary>
        /// <param name="source">The data to examine.</param>
        public static bool Numeric(string source)
        {
            // "No" means a decimal point makes the result false.
            return Numeric(source, "No");
        }

        /// <summary>
        /// Determines if the argument consists only of digits 0-9 and optionally +, - (and, if allowed, a decimal point).
        /// </summary>
        /// <param name="source">The data to examine.</param>
        /// <param name="allow_decimal">Yes to allow a floating point number, No otherwise.</param>
        public static bool Numeric(string source, string allow_decimal)
        {
            int q;
            char c;
            int dpcount;
            int searchlen;

            // Decide prepare scope
            ParseCmd = TParseCmd.pcmdNumeric;

            // Check parameter validity
            if (allow_decimal == string.Empty)
            {
                // The allow_decimal word is checked before the source is looked at, so a bad word
                // is reported even for an empty source.
                CmdCrash(TEngineError.EE_BadParm, EngineRes.Missing_allow_decimal_specification, source, allow_decimal);
            }

            c = TersifyChar(allow_decimal, "YN", "Yes No");

            // Any result other than 'Y' or 'N' counts as an invalid or ambiguous option.
            if (!new ArrayList(new char[] { 'Y', 'N' }).Contains(c))
            {
                CmdCrash(TEngineError.EE_BadParm, string.Format(EngineRes.InvalidOrAmbiguousOption, " \"allow decimal\"", allow_decimal, "\r\n", "Yes No"), source, allow_decimal);
            }

            // Execution
            if (string.IsNullOrEmpty(source)) return false;

            // One leading sign is removed. For "+-1" only the '+' goes, and the '-' then fails the
            // digit test.
            if (source[0] == '-' || source[0] == '+') source = source.Remove(0, 1);

            if (source == string.Empty)
            {
                // A lone sign such as "-" leaves nothing behind and is not numeric.
                return false;
            }

            else
            {
                dpcount = 0;
                searchlen = source.Length;

                // Dots are counted rather than rejected here, and any other character outside 0-9
                // ends the test at once. For "-12.5" the loop sees 1, 2, one dot and 5.
                for (q = 0; q < searchlen; q++)
                {
                    if (source[q] == '.')
                    {
                        dpcount++;
                    }

                    else if (source[q] < '0' || source[q] > '9')
                    {
                        return false;
                    }
                }

                // "1.2.3" has two dots and fails whatever allow_decimal says.
                if (dpcount > 1)
                {
                    return false;
                }

                // Shortcut this case
                else if (c == 'N' && dpcount != 0) return false;

                return true;
            }
        }

        public static void OutCSV_bad_parm(string msg, string s, string control)
        {
            // A non-empty detail message is put on its own line inside the formatted error text.
            if (msg != string.Empty) msg = "\r\n" + msg;

            CmdCrash(TEngineError.EE_BadParm, string.Format(EngineRes.Invalid_parameter_in_control, "OutCSV", msg), s, control);
        }

        public static void OutCSV_check_quote_char()
        {
            // The doubled quote character replaces embedded quotes in Quoted fields. When the
            // quote character is empty, the doubled form is empty too.
            OutCSVQuoteCharD = OutCSVQuoteChar + OutCSVQuoteChar;
        }

        public static string ResolveSeparator(string source)
        {
            // The names are matched without regard to case, so "tab" and "TAB" both give a tab.
            // Any other text comes back as given, so ";" stays ";".
            switch (source.ToUpper())
            {
                case "CR":
                    source = "\r";
                    break;
                case "CRLF":
                    source = "\r\n";
                    break;
                case "LF":
                    source = "\n";
                    break;
                case "LFCR":
                    source = "\n\r";
                    break;
                case "NONE":
                case "NULL":
                    source = string.Empty;
                    break;
                case "SPACE":
                    source = " ";
                    break;
                case "TAB":
                    source = "\t";
                    break;
            }
            return source;
        }

        public static void OutCSV_handle_control_do_separator(string s)
        {
            // s is the value that follows the option word.
            OutCSVSepChar = s;
            // OutCSVSepChar keeps the value exactly as written. The resolved form goes to
            // OutCSVStdSeparator, which Init uses when it is given no separator.
            OutCSVStdSeparator = ResolveSeparator(OutCSVSepChar);
        }

        public static void OutCSV_handle_control_do_maxwidth(string ctrl_parm, string s, string control)
        {
            // Numeric is called here with its default "No", so a width with a decimal point is
            // rejected.
            OutCSVMaxWidth = ctrl_parm;
            InternalCall(true);

            if (!Numeric(OutCSVMaxWidth)) OutCSV_bad_parm(EngineRes.Parameter_is_not_numeric, s, control);

            if (Que(OutCSVMaxWidth, "#>", "2"))
            {
                OutCSVMaxWidthQ = OutCSVMaxWidth;
                Sub(ref OutCSVMaxWidthQ, "2");
            }

            TrimChar(ref OutCSVMaxWidth, "L0");
            InternalCall(false);
        }

        public static void OutCSV_handle_control_do_minwidth(string ctrl_parm, string s, string control)
        {
            // This mirrors the MaxWidth handling. OutCSVMinWidthQ is used in place of
            // OutCSVMinWidth for Quoted fields that have a quote character.
            OutCSVMinWidth = ctrl_parm;
            InternalCall(true);

            if (!Numeric(OutCSVMinWidth)) OutCSV_bad_parm(EngineRes.Parameter_is_not_numeric, s, control);

            if (Que(OutCSVMinWidth, "#>", "2"))
            {
                OutCSVMinWidthQ = OutCSVMinWidth;
                Sub(ref OutCSVMinWidthQ, "2");
            }

            TrimChar(ref OutCSVMinWidth, "L0");
            InternalCall(false);
        }

        public static void OutCSV_handle_control_do_quotechar(string ctrl_parm, ref string cpu, string s, string control)
        {
            // Only the keyword test uses the upper-cased copy. A single character is stored in its
            // original case, so "q" stays "q".
            cpu = ctrl_parm.ToUpper();

            switch (cpu)
            {
                case "SPACE":
                    OutCSVQuoteChar = " ";
                    break;

                case "NULL":
                case "NONE":
                    OutCSVQuoteChar = string.Empty;
                    break;

                default:
                    {
                        // Values longer than one character are refused unless they are one of the
                        // keywords. An empty value passes this test and leaves the quote character
                        // empty.
                        if (cpu.Length > 1) OutCSV_bad_parm(string.Format(EngineRes.Command_must_be_one_character_long_or_1_or_2, "QuoteChar", "SPACE", "NONE"), s, control);

                        OutCSVQuoteChar = ctrl_parm;
                        break;
                    }
            }

            // The doubled form is refreshed after every change, so Quoted fields always escape
            // with the current quote character.
            OutCSV_check_quote_char();
        }

        public static void OutCSV_handle_control(string s, string control)
        {
            string cpu = string.Empty;
            string te = s.Trim();
            string bc;
            int ip;

            InternalCall(true);
            TrimChar(ref te, "M ");
            InternalCall(false);

            // The option word and its value are split at the first space. "MaxWidth 10" gives bc
            // "MAXWIDTH" and te "10". Text with no space has no value and is reported.
            ip = te.IndexOf(' ');
            if (ip == -1) OutCSV_bad_parm(EngineRes.Missing_value, s, control);

            bc = te.Substring(0, ip).ToUpper();
            te = te.Remove(0, ip + 1);

            // SetWidth (S) applies one value as both the maximum and the minimum width, so every
            // field that is cut and padded ends up that wide.
            switch (TersifyChar(bc, ",ANQS", "Separator MaxWidth MinWidth QuoteChar SetWidth"))
            {
                case ',':
                    OutCSV_handle_control_do_separator(te);
                    break;

                case 'A':
                    OutCSV_handle_control_do_maxwidth(te, s, control);
                    break;

                case 'N':
                    OutCSV_handle_control_do_minwidth(te, s, control);
                    break;

                case 'Q':
                    OutCSV_handle_control_do_quotechar(te, ref cpu, s, control);
                    break;

                case 'S':
                    OutCSV_handle_control_do_maxwidth(te, s, control);
                    OutCSV_handle_control_do_minwidth(te, s, control);
                    break;
            }
        }

        public static void OutCSV(string s)
        {
            // An empty control falls back to the current default layout in the main overload.
            OutCSV(s, "");
        }

        public static void OutCSV(string s, string control)
        {
            string tmpx;
            string null_count = string.Empty;

            // Decide prepare scope
            if (!InternalCalling) ParseCmd = TParseCmd.pcmdOutCSV;

            // A leading '+' or '-' switches field output on or off and is then removed. "-Quoted"
            // therefore turns output off. Later field calls are then ignored, while Control, Done,
            // Stop and Init still act.
            if (control != string.Empty && new ArrayList(new char[] { '+', '-' }).Contains(control[0]))
            {
                OutCSVShowing = control[0] == '+';
                control = control.Remove(0, 1);
            }

            bool override_default_layout = false;

            // OutCSVDefQS holds the layout that a call with no control word uses. Init sets it to
            // Quoted.
            if (control == string.Empty) control = OutCSVDefQS;

            // After the decrement, -2 means the text has no "...". For "Quoted ..." the dots are
            // at index 7, so dots_pos is 6 and Remove(6) leaves "Quoted", which also becomes the
            // new default.
            int dots_pos = control.IndexOf("...");
            dots_pos--;

            if (dots_pos != -2)
            {
                // When the dots start at index 2, as in "Q ...", the default layout is used
                // instead of the text.
                if (dots_pos == 1)
                {
                    control = OutCSVDefQS;
                }
                else
                {
                    control = (control.Remove(dots_pos));
                    override_default_layout = true;
                }
            }

            char octrl = TersifyChar(control, "CDINQSU", "Control Done Init Nulls Quoted Stop Unquoted");

            switch (octrl)
            {
                case 'C':
                    // For Control, s carries an option word and its value rather than field data.
                    OutCSV_handle_control(s, control);
                    break;

                case 'D':
                case 'S':
                    if (octrl == 'D')
                    {
                        InternalCall(true);
                        // Done writes the record built so far and ends its line; Stop starts a new
                        // record without writing. OutCSVRec is not cleared here: the first field
                        // of the next record replaces it (see the first-field handling below).
                        OutEnd(OutCSVRec);
                        InternalCall(false);
                    }

                    // In all cases
                    OutCSVFirst = true;
                    break;

                case 'I':
                    // Init starts a fresh record: Quoted becomes the default layout, output is
                    // switched on, and s, if given, chooses the separator through
                    // ResolveSeparator.
                    OutCSVDefQS = "Quoted";
                    OutCSVFirst = true;
                    OutCSVRec = string.Empty;
                    OutCSVShowing = true;
                    OutCSVSepChar = s == string.Empty ? OutCSVStdSeparator : ResolveSeparator(s);
                    OutCSV_check_quote_char();

                    break;

                default:
                    // Field options do nothing while output is switched off.
                    if (!OutCSVShowing) break;

                    if (octrl == 'N')
                    {
                        // Nulls treats s as the first param to Padded, and sets s to null
                        null_count = s;
                        // For Nulls, s is the number of empty fields to add, so that number is
                        // moved to null_count and the field text itself becomes empty.
                        s = string.Empty;
                    }

                    if (OutCSVMaxWidth != string.Empty)
                    {
                        InternalCall(true);

                        // Quoted fields with a quote character use the Q width, so the quotes are
                        // left out of the count. All other fields use the plain width.
                        if (octrl == 'Q' && OutCSVQuoteChar != string.Empty)
                        {
                            s = Cols(s, "1", OutCSVMaxWidthQ);
                        }
                        else
                        {
                            s = Cols(s, "1", OutCSVMaxWidth);
                        }

                        InternalCall(false);
                    }

                    if (OutCSVMinWidth != string.Empty)
                    {
                        InternalCall(true);

                        // Quoted fields pass "Right" to Padded and all others pass "Left". A
                        // Quoted field with a quote character uses the Q minimum width.
                        if (octrl == 'Q')
                        {
                            s = Padded(s, OutCSVQuoteChar != string.Empty ? OutCSVMinWidthQ : OutCSVMinWidth, "Right", " ");
                        }
                        else
                        {
                            s = Padded(s, OutCSVMinWidth, "Left", " ");
                        }

                        InternalCall(false);
                    }

                    // The first field of a record starts it afresh, with no leading separator.
                    if (OutCSVFirst)
                    {
                        OutCSVFirst = false;
                        tmpx = string.Empty;
                        OutCSVRec = string.Empty;
                    }
                    else
                    {
                        tmpx = OutCSVSepChar;
                    }

                    switch (octrl)
                    {
                        case 'Q':
                            if (override_default_layout)
                            {
                                // With the "..." form, Quoted becomes the default for later calls
                                // that give no control word.
                                OutCSVDefQS = "Quoted";
                            }

                            // Embedded quote characters are doubled. With " as the quote
                            // character, the field a"b is written as "a""b". A space used as the
                            // quote character is not doubled.
                            if (OutCSVQuoteChar != " ")
                            {
                                InternalCall(true);
                                Change(ref s, OutCSVQuoteChar, OutCSVQuoteCharD, "OnePass");
                                InternalCall(false);
                            }

                            OutCSVRec = OutCSVRec + tmpx + OutCSVQuoteChar + s + OutCSVQuoteChar;

                            break;

                        case 'N':
                            if (OutCSVShowing)
                            {
                                // An empty count, after TrimChar, adds no fields.
                                TrimChar(ref null_count, "L0");

                                if (null_count == string.Empty)
                                {
                                    break;
                                }

                                if (!Numeric(null_count))
                                {
                                    Crash(TEngineError.EE_BadParm, string.Format(EngineRes.Non_numeric_setting_in_command, "OutCSV", "Nulls"), null_count);
                                }

                                // Counts above 1000 are refused, which keeps the loop below
                                // bounded.
                                if (Que(null_count, "#>", "1000"))
                                {
                                    Crash(TEngineError.EE_BadParm, string.Format(EngineRes.Excessively_large_setting_for_command, "OutCSV", "Nulls"), null_count);
                                }

                                // When the null fields open a record, the first one has no
                                // separator, so one field is taken off the count here. Nulls 3 at
                                // the start of a record adds ",," (three empty fields), while
                                // later in the record it adds ",,," with a comma separator.
                                if (tmpx == string.Empty)
                                {
                                    tmpx = OutCSVSepChar;

                                    if (s != string.Empty)
                                    {
                                        OutCSVRec = s;
                                    }

                                    Sub(ref null_count);
                                }

                                // Each Sub call counts null_count down by one, and the loop stops
                                // at the exact string "0".
                                while (null_count != "0")
                                {
                                    Sub(ref null_count);
                                    OutCSVRec = OutCSVRec + tmpx + s;
                                }

                                break;
                            }

                            break;

                        case 'U':
                            if (override_default_layout)
                            {
                                // With the "..." form, Unquoted becomes the default for later
                                // calls that give no control word.
                                OutCSVDefQS = "Unquoted";
                            }

                            OutCSVRec = OutCSVRec + tmpx + s;
                            break;
                    }
                    break;
            }
        }

        public static void OutEnd(params object[] x)
        {
            // Compromise
            if (!InternalCalling) ParseCmd = TParseCmd.pcmdOutEnd;

            // Output fills cr by ref with the last item's text. The switch below then replaces it
            // with the line end.
            string cr = string.Empty;
            Output(x, ref cr);
            // With no output file there is no line end to write either.
            if (NoneOutput) return;

            switch (OutputFormat)
            {
                case TFileFormat.ffmtText:
                    cr = "\r\n";
                    break;

                case TFileFormat.ffmtTextLF:
                    cr = "\n";
                    break;

                case TFileFormat.ffmtTextCR:
                    cr = "\r";
                    break;

                case TFileFormat.ffmtBinary:
                    // Binary output ends a record with a single zero byte.
                    cr = "\0";
                    break;

                default:
                    Crash(TEngineError.EE_Impossible, "OutEnd", ((int)OutputFormat).ToString());
                    break;
            }

            int crl = cr.Length;
            // The first byte is always written. The second byte is written only for ffmtText, the
            // one two-character ending (CR LF).
            swOutF.BaseStream.WriteByte((byte)cr[0]);
            if(OutputFormat==TFileFormat.ffmtText) swOutF.BaseStream.WriteByte((byte)cr[1]);

            // BytesOut grows by the length of the line end: 2 for Text, 1 for the others.
            BytesOut += crl;
            BytesOutCount = BytesOut.ToString();

            // Only line ends that contain '\n' count as lines, so TextCR and Binary endings add
            // none.
            if (Script.DebugEnabled) LinesOutCount += cr.Split('\n').Length - 1;
        }

        public static void OutFile(string filename)
        {
            // Without a state, the file is opened as "New".
            OutFile(filename, "New");
        }

        public static void OutFile(string filename, string open_state)
        {
            // Decide prepare scope
            ParseCmd = TParseCmd.pcmdOutFile;

            if (filename == string.Empty)
            {
                CmdCrash(TEngineError.EE_BadParm, EngineRes.File_name_cannot_be_null, filename);
            }

            // Execution

            if (OutFOpen)
            {
                // The current output stream is closed before any new file is chosen.
                swOutF.Close();
                OutFOpen = false;
            }

            if (ActualOFN == FallbackOutfile)
            {
                // The fallback output file is opened for append only to read its length.
                FileInfo fi = new FileInfo(FallbackOutfile);

                try
                {
                    swOutF = fi.AppendText();

                    // A file that has content is kept; only an empty file reaches the delete.
                    if (swOutF.BaseStream.Length > 0)
                    {
                        swOutF.Close();
                    }

                    else
                    {
                        swOutF.Close();
                        fi.Delete();
                    }
                }

                catch
                {
                    // Any failure in the length check or the delete is reported against the
                    // requested filename.
                    CmdCrash(TEngineError.EE_FileProblem, "Could not test fallback output file", filename);
                }
            }

            OpenOutputFile(filename, open_state);
        }

        public static string Now()
        {
            return Now("Y-?N-?D");
        }

        public static string Now(string fmt)
        {
            ParseCmd = TParseCmd.pcmdNow;

            // Both the date and the time are obtained before formatting, because DateTimeFormat
            // reads the Always fields that these calls fill.
            Always.ObtainDate();
            Always.ObtainTime();

            return Always.DateTimeFormat(Always.YY, Always.MM, Always.DD, Always.HH, Always.MN, Always.SS, fmt);
        }

        public static void OutNull()
        {
            ParseCmd = TParseCmd.pcmdOutNull;
            // OutEnd("") writes only a line end. InternalCall keeps ParseCmd at pcmdOutNull during
            // that call.
            InternalCall(true);
            OutEnd("");
            InternalCall(false);
        }

        private static void Output(object[] x, ref string s)
        {
            // With no output file, nothing is written and s keeps its value.
            if (NoneOutput) return;

            int xb = 0;
            while (xb <= x.GetUpperBound(0))
            {
                // Items are converted with Convert.ToString, which turns a null item into an empty
                // string. Empty items are skipped without counting.
                s = Convert.ToString(x[xb]);

                int sl = s.Length;
                if (sl == 0)
                {
                    xb += 1;
                    continue;
                }

                for (int i = 0; i < s.Length; i++)
                {
                    // Characters below 256 are written as one byte each. Other characters are
                    // encoded with the current encoding, and all bytes of the result are written.
                    if (s[i] < 256) swOutF.BaseStream.WriteByte((byte)s[i]);
                    else
                    {
                        byte[] rb = CurrentEncoding.GetBytes(s[i].ToString());
                        swOutF.BaseStream.Write(rb, 0, rb.Length);
                    }
                }

                // BytesOut grows by the number of characters, which can differ from the bytes
                // written for characters at or above 256.
                BytesOut += sl;
                BytesOutCount = BytesOut.ToString();
                if (Script.DebugEnabled) LinesOutCount += s.Split('\n').Length - 1;
                xb += 1;
            }
        }

        public static void Output(params object[] x)
        {
            ParseCmd = TParseCmd.pcmdOutput;

            // The text of the last item is not needed here, so it goes into a local that is then
            // discarded.
            string m_nnreturn = null;
            Output(x, ref m_nnreturn);
        }

        public static void OutRuler(string inSource)
        {
            myString source = new myString(inSource);
            myString rulstr = new myString();

            // Decide prepare scope
            ParseCmd = TParseCmd.pcmdOutruler;

            // myString is indexed from 1 here, so the loop below runs from 1 to the length.
            int Rv = source.Length;

            if (Rv == 0)
            {
                rulstr.Str = "----+-- OutRuler Null --+----";
            }
            else
            {
                for (int n = 1; n <= Rv; n++)
                {
                    // Control characters 0 to 31 are shown as '^' so that the echoed line keeps
                    // one column per character.
                    if ((byte)source[n] >= 0 && (byte)source[n] <= 31)
                    {
                        source[n] = '^';
                    }
                }

                while (rulstr.Length < Rv)
                {
                    // The 100-character pattern is repeated until it is at least as long as the
                    // source, then cut to that length. A 7-character source gets "----+--".
                    rulstr.Str = rulstr + "----+----1----+----2----+----3----+----4----+----5----+----6----+----7----+----8----+----9----+----0";
                }

                rulstr.Length = Rv;
            }

            InternalCall(true);
            // The ruler line is written first and the source line under it, each with its own line
            // end.
            OutEnd(rulstr.ToString());
            OutEnd(source.ToString());
            InternalCall(false);
        }

        public static bool Overlay(ref TValue source, string decap, string overlay_string)
        {
            // The default parse control is "Include MatchCase".
            return Overlay(ref source, decap, overlay_string, "Include MatchCase");
        }

        public static bool Overlay(ref TValue source, string decap, string overlay_string, string parse_control)
        {
            string x = source.DataPtr;

            bool m_nnreturn = Overlay(ref x, decap, overlay_string, parse_control);
            source.DataPtr = x;
            return m_nnreturn;
        }

        public static bool Overlay(ref string inSource, string decap, string overlay_string, string parse_control)
        {
            ParseCmd = TParseCmd.pcmdOverlay;

            // For an empty source, a non-empty decap cannot be found, so the result is false. With
            // an empty decap, the overlay text becomes the whole source.
            if (inSource == string.Empty)
            {
                // Return false to make this decision obvious to the user
                if (decap != string.Empty)
                {
                    return false;
                }
                else
                {
                    inSource = overlay_string;
                    return true;
                }
            }

            InternalCall(true);
            // Parse leaves the match position in the shared field PosFrom. The empty third
            // argument is passed unchanged to it.
            Parse(ref inSource, decap, "", parse_control);
            InternalCall(false);

            // A PosFrom of 0 means Parse found no position, so the source is left as it is.
            if (PosFrom == 0)
            {
                return false;
            }

            int overlay_string_length = overlay_string.Length;
            if (overlay_string_length == 0)
            {
                return false;
            }

            // src_idx_end is the last 1-based position the overlay covers. With "abcdef", PosFrom
            // 5 and "XYZ", the end is 7, so the string is lengthened to 7 and becomes "abcdXYZ".
            int src_idx_end = PosFrom + overlay_string_length - 1;

            myString source = new myString(inSource);
            if (src_idx_end > source.Length)
            {
                source.Length = src_idx_end;
            }

            // Characters are written over the source one for one, starting at PosFrom. Nothing is
            // inserted.
            for (int si = 0, so = PosFrom; si < overlay_string_length; si++, so++)
            {
                source[so] = overlay_string[si];
            }

            inSource = source.ToString();
            return true;
        }

        public static string Padded(string source, string size)
        {
            // Both short overloads default to the "Right" edge and a space as the pad character.
            return Padded(source, size, "Right", " ");
        }

        public static string Padded(string source, string size, string edge_to_pad)
        {
            return Padded(source, size, edge_to_pad, " ");
        }

        public static string Padded(string source, string size, string edge_to_pad, string pad_char)
        {
            int isz = 0;

            // Decide prepare scope
            if (!InternalCalling) ParseCmd = TParseCmd.pcmdPadded;

            // Val converts the size text to an integer. A nonzero Always.ValRetCode afterwards
            // means the text was not numeric.
            Val(size, ref isz, Always.ValRetCode);

            if (Always.ValRetCode != 0)
            {
                CmdCrash(TEngineError.EE_BadParm, EngineRes.Size_is_not_numeric, source, size, edge_to_pad, pad_char);
            }

            // The numeric size is passed to the int overload together with the same edge and pad
            // character.
            return Padded(source, isz, edge_to_pad, pad_char);
        }

        public static string Padded(string source, int size)
        {
            // The int overload uses the same defaults as the string-size overloads.
            return Padded(source, size, "Right", " ");
        }
    }
}
