  /*
   * Provides static text commands for the script engine: padding a string to a fixed width,
   * extracting text between a From and a To decapsulator, and splitting a personal name into its
   * parts. Parse runs in a fixed order: Parse_parse_decap classifies each decapsulator,
   * Parse_decode_parse_control turns the control string into the shared PcU letters, and
   * Parse_search_for turns each decapsulator into a 1-based position, where 0 means not found.
   * Static fields carry state between calls. ParseCmd selects the defaults and the error wording,
   * and InternalCalling tells Parse that ParseName is driving it. PosFrom, PosTo, Char1_To and
   * Found_Null stay set for commands that only need positions. ParseName calls Parse repeatedly
   * with Cut, so each step removes its piece from the working string.
   */
  using System;
  using System.Collections;
  using Mireto.DP.Core.Infrastructure.ScriptUnits;
  using Mireto.DP.Core.Helpers.AlwaysUnits;
  using Mireto.DP.Core.Localization;
  using Mireto.DP.Core.Helpers;
  using Mireto.DP.Core.Infrastructure.EngineUnits.Enums;
  using Mireto.DP.Core.Infrastructure.EngineUnits.Enums.Commands;
  
  namespace Mireto.DP.Core.Infrastructure.EngineUnits
  {
    public partial class Engine
     {
      /// <summary>
      /// Returns inSource widened to size characters by repeating the first character of pad_char
      /// on the edge named by edge_to_pad, whose abbreviations TersifyChar resolves to L, R or C.
      /// Each argument check reports through CmdCrash with all four arguments.
      /// </summary>
      public static string Padded(string inSource, int size, string edge_to_pad, string pad_char)
       {
        myString source = new myString(inSource);
        string result;
        int i, j;
        myString Result = new myString();
        ParseCmd = TParseCmd.pcmdPadded;
        if ( ! (size > 0))
          CmdCrash( TEngineError.Crash, EngineRes.Size_must_be_1_or_more, source.ToString(), size.ToString(), edge_to_pad, pad_char);
        if (pad_char == String.Empty)
          CmdCrash( TEngineError.Crash, EngineRes.No_padding_character_specified, source.ToString(), size.ToString(), edge_to_pad, pad_char);
        if (edge_to_pad == String.Empty)
          CmdCrash(TEngineError.Crash, EngineRes.Edge_specification_is_null, source.ToString(), size.ToString(), edge_to_pad, pad_char);
        char X = TersifyChar(edge_to_pad, "LRC", "Left Right Center");
        if ("LRC".IndexOf(X) == -1)
          CmdCrash(TEngineError.Crash, 
              String.Format(EngineRes.Parameter_specification_must_be_2_3_or_4, "Edge", edge_to_pad, "Left", "Right", "Center"), 
              source.ToString(), size.ToString(), edge_to_pad, pad_char);
        // Only the first character is used, so a pad_char of "-*" pads with '-'.
        char PaddingChar = pad_char[0];
        int SourceLength = source.Length;
        // A source that is already size characters or longer comes back unchanged and is not
        // truncated; "abcdef" with size 4 stays "abcdef".
        if (SourceLength >= size)
        {
          result = source.ToString();
          return result;
        }
        // The loops below index myString from 1, writing positions 1 through size.
        Result.Length = size;
        switch (X)
        {
          // 'R' copies the source first and then pads the right edge: "ab" with size 5 and '.'
          // gives "ab...". Because i is incremented before each write, the first write lands at
          // position 1.
          case 'R':
            i = 0;
            while (i < SourceLength)
            {
              i++;
              Result[i] = source[i];
            }
            while (i < size)
            {
              i++;
              Result[i] = PaddingChar;
            }
            break;
          // 'L' writes the size - SourceLength padding characters first and then the source: "ab"
          // with size 5 gives "...ab".
          case 'L':
            j = size - SourceLength;
            for (i = 0; j > 0; j--)
            {
              i++;
              Result[i] = PaddingChar;
            }
            for (j = 0; i < size; )
            {
              j++;
              i++;
              Result[i] = source[j];
            }
            break;
          // 'C' fills every position with padding and then overwrites from (size - SourceLength) /
          // 2 + 1. For "abc" with size 6 the start is 2, giving ".abc..", so an odd extra pad goes
          // to the right.
          case 'C':
            for (i = 1; i <= size; i++)
              Result[i] = PaddingChar;
            i = (size - SourceLength) / 2 + 1;
            for (j = 1; j <= SourceLength; j++)
            {
              Result[i] = source[j];
              i++;
            }
            break;
          default:
            // X is appended to the error code so that the unexpected character shows in the
            // report.
            Crash(TEngineError.EE_Impossible, EngineRes.Padded_Impossible_Explanation, "PE-P-CE-" + X);
            break;
        }
        result = Result.ToString();
        return result;
      }
      /// <summary>
      /// Reports a Parse error through CmdCrash. When ParseCmd is not pcmdParse, meaning Parse was
      /// reached from another command such as ParseName, a note is appended saying that the
      /// parameters shown are those passed to Parse.
      /// </summary>
      public static void Parse_parse_crash(TEngineError errorlevel, string msg, string source, 
                                        string from_decap, string to_decap, string parse_control)
        {
        string Addon;
        if (ParseCmd == TParseCmd.pcmdParse)
         Addon = String.Empty;
        else
         Addon = "\r\n\r\n" + String.Format(EngineRes.Parameters_shown_are_those_passed_to_routine, "Parse");
        
        CmdCrash( errorlevel, msg + Addon
           ,source, from_decap, to_decap, parse_control);
         
        }
      /// <summary>
      /// Errors in the control string are reported at the EE_BadParm level.
      /// </summary>
      public static void Parse_cntrl_crash(string s, string source, string from_decap, string to_decap, string parse_control)
         {
           Parse_parse_crash(TEngineError.EE_BadParm, s, source, from_decap, to_decap, parse_control);
         }
      public static void Parse_decode_parse_control(ref string[] findvals, int decap_from, int decap_to, 
                           string letter_codes, string word_list, 
                           string source, string from_decap, string to_decap, string parse_control)
         {
         string LetterCodes;
         int i;
         // With no control given, Parse defaults to "EM" and every other command to "IM".
         if (parse_control == string.Empty)
           PcU = ParseCmd == TParseCmd.pcmdParse ? "EM" : "IM";
         else
           {
           PcU = Tersify(parse_control, letter_codes, word_list);
           if (PcU.IndexOf('E') == -1 && PcU.IndexOf('I') == -1)
            PcU = (new ArrayList(new TParseCmd[] {TParseCmd.pcmdParse, TParseCmd.pcmdParseName}).Contains(ParseCmd) ? 'E' : 'I')
                + PcU;
           if (PcU.IndexOf('G')==-1 && PcU.IndexOf('M') == -1)
             PcU = PcU + 'M';
           // R and C are accepted only when the command is Parse or ParseName; other commands may
           // use only I, E, G and M.
           switch (ParseCmd)
             {
             case TParseCmd.pcmdParse:
             case TParseCmd.pcmdParseName:
               LetterCodes = "IEGMRC";
               break;
             default:
               LetterCodes = "IEGM";
               break;
             }

          // Letters are checked only when a control was given, and any letter outside LetterCodes
          // raises Unrecognized_option.
          for (i=0; i < PcU.Length; i++)
            {
            if (LetterCodes.IndexOf(PcU[i]) == -1)
               Parse_cntrl_crash(String.Format(EngineRes.Unrecognized_option, parse_control),
                                 source, from_decap, to_decap, parse_control);
            }
          }

         int IndI = PcU.IndexOf('I');
         int IndE = PcU.IndexOf('E');
         if (IndI > -1 && IndE > -1)
            Parse_cntrl_crash(String.Format(EngineRes.Ambiguous_control_setting_You_must_specify_either_1_or_2, "\r\n", "Exclude", "Include"),
                              source, from_decap, to_decap, parse_control);

         if (IndI == -1 && IndE == -1)
            Crash(TEngineError.EE_Impossible, "PE-P-DPC-BEI",
              String.Format(EngineRes.Parse_Impossible_String, parse_control, PcU));

         // IndI and IndE are reused here for G and M, applying the same ambiguity and consistency
         // checks to case handling.
         IndI = PcU.IndexOf('G');
         IndE = PcU.IndexOf('M');
         if (IndI > -1 && IndE > -1)
            Parse_cntrl_crash(String.Format(EngineRes.Ambiguous_control_setting_You_must_specify_either_1_or_2, "\r\n", "IgnoreCase", "MatchCase"),
                              source, from_decap, to_decap, parse_control);

         if (IndI == -1 && IndE == -1)
            Crash(TEngineError.EE_Impossible, "PE-P-DPC-BEG",
              String.Format(EngineRes.Parse_Impossible_String, parse_control, PcU));

         // Only the From and To find values are uppercased; the positional placeholder "?" is
         // unaffected.
         if (PcU.IndexOf('G') > -1)
            { // ignorecase
            findvals[decap_from] = findvals[decap_from].ToUpper();
            findvals[decap_to] = findvals[decap_to].ToUpper();
            }
      }
      public static void Parse_parse_decap_occur_crash(string s, string[] decaps, int decap_num, string source, 
                                       string from_decap, string to_decap, string parse_control)
         {
         Parse_parse_crash(TEngineError.EE_BadParm, String.Format(EngineRes.Invalid_decapsulator, decaps[decap_num], "\r\n", s),
                           source, from_decap, to_decap,
                           parse_control);
          }
      /// <summary>
      /// Classifies decaps[decap_num] into occurrences[decap_num] and findvals[decap_num], and for
      /// a bare number sets positional[decap_num]. The recognised forms are: empty, meaning the
      /// whole source; a literal find string; a bare number, meaning a character position; and
      /// n*text, &lt;*text, &gt;*text or @*text for an occurrence of text. The @ form also sets
      /// find_next.
      /// </summary>
      public static void Parse_parse_decap(int decap_num, ref string[] decaps, ref string[] findvals, ref int[] occurrences, 
                             ref bool[] positional, ref bool find_next, 
                             int max_occur, string source, string from_decap, string to_decap, string parse_control)
         {
         int i;
         int oc = 0;
         string s = decaps[decap_num];
         int slen = s.Length;

         // Empty decapsulator: Parse_search_for maps the empty find value to position 1 for From
         // and to the source length for To.
         if (slen == 0)
            {  // the entire source
            occurrences[decap_num] = max_occur;
            findvals[decap_num] = string.Empty;
            }
         else
            if (! (new ArrayList(new char[] {'0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '-', '<', '>', '@'}).Contains(s[0])))
                  {   // just a find string occurrence
                  // Text that does not start with a digit, '-', '<', '>' or '@', such as "abc", is
                  // searched for literally as its first occurrence.
                  occurrences[decap_num] = 1;
                  findvals[decap_num] = s;
                  }
               else
                  { // the first character is in maxima
                  // Without '*', the text is either a bare number or a literal that merely starts
                  // with one of those characters.
                  i = s.IndexOf('*');
                  if (i == -1)
                     {
                     if ((new ArrayList(new char[]{'<', '>', '@'}).Contains(s[0])))
                        Parse_parse_decap_occur_crash(EngineRes.A_decapsulator_that_starts_with_requires_a_afterwards, 
                                 decaps, decap_num, source, from_decap, to_decap, parse_control);
                     // Val reports through Always.ValRetCode. A nonzero code keeps the whole text
                     // as a literal find string. Zero makes the decapsulator positional, with oc
                     // as the position and "?" as the find value.
                     Val(s, ref oc, Always.ValRetCode);
                     if (Always.ValRetCode != 0)
                        {  // just a decapsulator
                        occurrences[decap_num] = 1;
                        findvals[decap_num] = s;
                        }
                     else
                        { // a % only
                        occurrences[decap_num] = oc;
                        findvals[decap_num] = "?";
                        positional[decap_num] = true;
                        }
                     }
                  else
                     {
                     // A '*' at the end, as in "2*", leaves no find text and is rejected.
                     if (i == slen - 1)
                        Parse_parse_decap_occur_crash(EngineRes.A_find_string_must_be_specified_after_the_in_a_decapsulator,
                                    decaps, decap_num, source, from_decap, to_decap, parse_control);
                        { // a numeric, non-numeric, positional, char or Next_Occurrence decapsulator
                        // ocstr is the occurrence part before '*', such as "3" in "3*abc". s keeps
                        // its full text so that a leading symbol can be rewritten below.
                        string ocstr = s.Substring(0, i);
                        if (ocstr == string.Empty)
                           Parse_parse_decap_occur_crash(String.Format(EngineRes.No_occurrence_number_found_before_the_character, "*"),
                                       decaps, decap_num, source, from_decap, to_decap, parse_control);

                        // Leading symbols are rewritten into a count before conversion. '0' and
                        // '-' are rejected because occurrences count from 1.
                        switch (ocstr[0])
                           {
                           case '0':
                              Parse_parse_decap_occur_crash(EngineRes.Zero_cannot_be_used_as_an_occurrence_number,
                                          decaps, decap_num, source, from_decap, to_decap, parse_control);
                              break;
                           case '-':
                              Parse_parse_decap_occur_crash(EngineRes.A_negative_number_cannot_be_used_as_an_occurrence_number,
                                          decaps, decap_num, source, from_decap, to_decap, parse_control);
                              break;
                           case '@':
                              // <=@$*find> where 1<=n<=occurs
                              if (decap_num==1)
                                 Parse_parse_decap_occur_crash(String.Format(EngineRes.The_next_occurrence_symbol_can_only_be_used_in_the_second_to_decapsulator, "@", "To"),
                                             decaps, decap_num, source, from_decap, to_decap, parse_control);
                              // '@' is allowed only in the To decapsulator. Count 0 plus find_next
                              // makes Parse_search_for look for the To text starting just past the
                              // From match.
                              s = "0" + s.Substring(1);
                              find_next = true;
                              break;
                           // '>' becomes count 0, which Parse_search_for hands to
                           // Strings.FindLast.
                           case '>':
                              // <>$*find> where $=0
                              s = "0" + s.Substring(1);
                              break;
                           // '<' becomes count 1, the first occurrence, so "<*abc" behaves like
                           // "1*abc".
                           case '<':
                              // <<$*find> where $=1
                              s = "1" + s.Substring(1);
                              break;
                           case '=':
                              // <?$*find> where n>=0
                              break;
                           case '?':
                              break;
                           }

                        // always
                        Val(s.Substring(0, i), ref oc, Always.ValRetCode);
                        // The count is converted from the prefix before s is cut down to the text
                        // after '*'. "3*abc" yields oc 3 and the find value "abc".
                        s = s.Remove(0,i+1);
                        if (Always.ValRetCode != 0)
                           Parse_parse_decap_occur_crash(String.Format(EngineRes.Non_numeric_occurrence_count_0_or_1_in_decapsulator, "From", "To"),
                                       decaps, decap_num, source, from_decap, to_decap, parse_control);
                        // Parse passes 1000 as max_occur.
                        if (oc > max_occur)
                           Parse_parse_decap_occur_crash(String.Format(EngineRes.Occurrence_number_exceeds_maximum_of, max_occur),
                                       decaps, decap_num, source, from_decap, to_decap, parse_control);
                        occurrences[decap_num] = oc;
                        findvals[decap_num] = s;
                        }
                     } // i != -1
                  } // slen != 0
         }
      /// <summary>
      /// Gives the default position for an empty or relaxed decapsulator: 1 for From and src_len
      /// for To. Any other index is an internal error and yields 0.
      /// </summary>
      public static int Parse_search_for_set_null_decap(int decap_num, int decap_from, int decap_to, int src_len, string[] decaps)
      {
         if (decap_num == decap_from) return 1;
         else if (decap_num == decap_to) return src_len;
         else
        {
        Crash(TEngineError.EE_Impossible, "PE-P-SF-BDCN" + decap_num, decaps[decap_num]);
        return 0;
      }
      }
      /// <summary>
      /// Returns the 1-based start of decaps[decap_num] in source, or 0 when it is not found.
      /// Positional decapsulators resolve arithmetically; the others search source for the find
      /// value. PcU must already be decoded, because R and G are read from it.
      /// </summary>
      public static int Parse_search_for(int decap_num, ref string[] decaps, ref string[] findvals, ref int[] occurrences, ref bool[] positional, 
                                  ref bool find_next, 
                                  int decap_from, int decap_to, int src_len, int char1_from, string source,
                                  string from_decap, string to_decap, string parse_control)
         {
         string s;
         int i=0, k, oc;
         if (positional[decap_num])
           {
           oc = occurrences[decap_num];
           // Position 0 is accepted only with R, mapping to the start for From or the end for To.
           if (oc == 0)
           {   // zero implies either the beginning or end depending
               // on the context.

            if (PcU.IndexOf('R')==-1)
               Parse_parse_crash(TEngineError.EE_BadParm,
               "A positional decapsulator of zero (0) is supported only in Relaxed mode",
                  source, from_decap, to_decap, parse_control);
            else
               i = Parse_search_for_set_null_decap(decap_num, decap_from, decap_to, src_len, decaps);  // 0 Always.NotFoundEqualsZero
            return i;
        }
           else
              if (oc > 0)
                 {   // from or to, numeric
                 // A position past the end, such as 12 in a 10-character source, is an error
                 // unless R is present, which maps it the same way as 0.
                 if (oc > src_len)
                    if (PcU.IndexOf('R')==-1)
                       Parse_parse_crash(TEngineError.EE_BadParm,
                          String.Format(EngineRes.The_positional_decapsulator_error, oc, "Relaxed"),
                             source, from_decap, to_decap, parse_control);
                    else
                       i = Parse_search_for_set_null_decap(decap_num, decap_from, decap_to, src_len, decaps);  // 0 Always.NotFoundEqualsZero
                 else
                    i = oc;
                 return i;
                 }
              else
                 {   // from or to, negative
                 // Negative positions count back from the end. With src_len 10, -1 gives 10 and -3
                 // gives 8, while -11 gives k = 0 and is out of range.
                 k = src_len + oc + 1;
                 if (k<=0)
                   if (PcU.IndexOf('R')==-1)
                      Parse_parse_crash(TEngineError.EE_BadParm,
                         String.Format(EngineRes.The_negative_positional_decapsulator_error, occurrences[decap_num], "Relaxed"),
                              source, from_decap, to_decap, parse_control);
                   else
                      i = Parse_search_for_set_null_decap(decap_num, decap_from, decap_to, src_len, decaps);  // 0 Always.NotFoundEqualsZero
                 else
                    i = k;
                 return i;
                 }
           }

        // non-positional

        if (findvals[decap_num].Length == 0)
          {
          // An empty find value means the start of the source for From and the end for To.
          i = Parse_search_for_set_null_decap(decap_num, decap_from, decap_to, src_len, decaps);  // 0 Always.NotFoundEqualsZero
          return i;
          }
        // Equals compares the boxed ints, so s is uppercased only when G is present, matching the
        // uppercased find values.
        s = Equals(PcU.IndexOf('G'),-1) ? source : source.ToUpper();

        // Count 0 comes from '>' or '@'. With find_next, the To text is sought from char1_from
        // plus the length of the From text, just past the From match. This branch reads
        // findvals[1] and findvals[2] directly.
        if (Always.Equals(occurrences[decap_num], 0))
            i = find_next ? Strings.FindFrom(char1_from + findvals[1].Length, findvals[2], ref s)
                          : Strings.FindLast(findvals[decap_num], ref s);
        else
          {
             // Finds the oc-th non-overlapping occurrence by repeatedly searching, dropping
             // everything through each earlier match and adding the dropped length to k. For
             // "a-b-c" with find "-" and oc 2, the first pass finds j2 = 1, removes "a-" and sets
             // k = 2; the second pass finds j2 = 1 in "b-c".
             string SourceS = s;
             k = 0;
             oc = occurrences[decap_num];
             int length = findvals[decap_num].Length;
             int j2 = 0;
             while (oc > 0)
              {
               oc--;
               j2 = SourceS.IndexOf(findvals[decap_num]);
               if (j2 == -1) break;
               if (oc > 0)
                 {
                   int p = j2 + length;
                   SourceS = SourceS.Remove(0, p);
                   k = k + p;
                  }
                }
            // Converts back to a 1-based position in the full string; for the example above this
            // gives 1 + 2 + 1 = 4. A miss on any pass gives 0.
            i = j2 == -1 ? 0 : j2+k+1;
          }
          return i;
      }
      /// <summary>
      /// With only a From decap given, the To decap defaults to the end of the source.
      /// </summary>
      public static string Parse(ref string source, string from_decap)
      {
        return Parse(ref source, from_decap, "", "");
      }
  
      /// <summary>
      /// Same as the four-argument form with an empty control, so Parse defaults to Exclude and
      /// MatchCase.
      /// </summary>
      public static string Parse(ref string source, string from_decap, string to_decap)
      {
        return Parse(ref source, from_decap, to_decap, "");
      }
  
      /// <summary>
      /// Parses the string held in source.DataPtr and writes it back, so a Cut made by the string
      /// overload reaches the TValue.
      /// </summary>
      public static string Parse(ref TValue source, string from_decap, string to_decap, string parse_control)
      {
      var SourceValue = source.DataPtr;
      var Result = Parse(ref SourceValue, from_decap, to_decap, parse_control);
      source.DataPtr = SourceValue;
      return Result;
       }
      /// <summary>
      /// Returns the 1-based text between the From and To decapsulators, or an empty string when
      /// either is not found. Exclude drops the literal From and To texts, while Include keeps
      /// them. With C, the matched span is removed from source, which is why source is passed by
      /// reference. For "key=val;" with From "=" and To ";", the result is "val", Include gives
      /// "=val;", and Cut leaves "key".
      /// </summary>
      public static string Parse(ref string source, string from_decap, string to_decap, string parse_control)
      {
        int char1 = 0;
        // Slots 1 and 2 hold From and To, and slot 0 is unused, matching the indices passed to the
        // helpers.
        bool[] Positional = new bool[3];
        string[] Decaps = new string[3];
        string[] FindVals = new string[3];
        int[] Occs = new int[3];
        string Result;
        bool FindNext;
        // When ParseName drives Parse it sets InternalCalling, so ParseCmd stays pcmdParseName.
        // That changes the default for an empty control and adds the note to error messages.
        var SavedInternalCalling = InternalCalling;
        if (!SavedInternalCalling)
            ParseCmd = TParseCmd.pcmdParse;

        Result = string.Empty;
        Positional[1] = false;
        Positional[2] = false;
        Decaps[1] = from_decap;
        Decaps[2] = to_decap;
        FindNext = false;
        // These shared fields are cleared before the early returns below.
        Found_Null = false;
        PosFrom = 0;

        int SourceLength = source.Length;
        // An empty source returns before any decapsulator or control checks run.
        if (source == string.Empty)
          return Result;

        // Decapsulators are classified before the control is decoded, because decoding uppercases
        // FindVals under IgnoreCase.
        Parse_parse_decap(1, ref Decaps, ref FindVals, ref Occs, ref Positional, ref FindNext, 1000, source, from_decap, to_decap, parse_control);
        Parse_parse_decap(2, ref Decaps, ref FindVals, ref Occs, ref Positional, ref FindNext, 1000, source, from_decap, to_decap, parse_control);
        Parse_decode_parse_control(ref FindVals, 1, 2, "IEGMCR", "Include Exclude IgnoreCase MatchCase Cut Relaxed", source, from_decap, to_decap, parse_control);

     char1 = Parse_search_for(1, ref Decaps, ref FindVals, ref Occs, ref Positional, ref FindNext, 1, 2, SourceLength, char1, source, from_decap, to_decap, parse_control);
        if (char1 == 0)
                                      // 0 Always.NotFoundEqualsZero
            return Result;
        // else
        FromNotNull = ! Equals(FindVals[1].Length,0);
        // FromNotNull and ToNotNull record whether From and To carry find text. The positional "?"
        // counts as text; an empty decapsulator does not.
        Char1_To = Parse_search_for(2, ref Decaps, ref FindVals, ref Occs, ref Positional, ref FindNext, 1, 2, SourceLength, char1, source, from_decap, to_decap, parse_control);
        ToNotNull = ! Equals(FindVals[2].Length,0);
        // Without R, an unfound To gives an empty result. With R, To becomes the end of the source
        // and is treated as empty.
        if (Char1_To == 0)
          {
          if (PcU.IndexOf('R') > -1)
             { ToNotNull = false;
               Char1_To = SourceLength ;
             }
          else
            return Result;  // not found
          }


        // Exclude: PosFrom skips a literal From text, and PosTo stops one character before a
        // literal To text. Positional or empty decapsulators are not adjusted.
        if (PcU.IndexOf('E') > -1)
        {
            PosFrom = FromNotNull ? char1 + (!Positional[1] ? FindVals[1].Length : 0) : 1;
            PosTo = Char1_To - (! ToNotNull || Positional[2] ? 0 : 1);
            // Found_Null marks an empty selection that is not an error. With "a[]b", From "[" and
            // To "]", PosFrom is 3 and PosTo is 2. A To found before the From is not flagged and
            // reaches the From/To error below.
            if (FromNotNull)
                    if (ToNotNull)
                        Found_Null = Char1_To >= char1 ? PosTo <= PosFrom - 1 : false;
                    else
                        Found_Null = PosFrom - 1 == Char1_To;
              else
                if (ToNotNull)
                    Found_Null = Char1_To == 1;

        }
        else
            {
             // Include: the span runs from the From match to the last character of the To text.
             PosFrom = char1;
             if (ToNotNull)
                 PosTo = Char1_To + FindVals[2].Length-1;
             else
                 PosTo = Char1_To;
            }


        // Position-only commands stop here with an empty result, leaving PosFrom, PosTo and
        // Found_Null set for them.
        if (new ArrayList(new TParseCmd[]{TParseCmd.pcmdFindPosn, TParseCmd.pcmdIns, TParseCmd.pcmdOverlay}).Contains(ParseCmd))
            return Result;
        // else do a parse
        if (! Found_Null && PosFrom > PosTo)
          Parse_parse_crash(TEngineError.EE_BadParm, String.Format(EngineRes.Parse_Fet, "From", PosFrom, "To", PosTo),
                            source, from_decap, to_decap, parse_control);
        // PosFrom and PosTo are 1-based and inclusive; a PosTo at or past the length takes the
        // rest of the string.
        Result = ! Found_Null
                 ? PosTo < source.Length ?source.Substring(PosFrom-1, PosTo - PosFrom + 1 )
                                         :source.Substring(PosFrom-1)
                 : string.Empty;
        // Cut always removes from the start of the From match to the end of the To text, whether
        // Include or Exclude is set. When To is empty or relaxed, it removes through the character
        // at Char1_To.
        if (PcU.IndexOf('C') > -1)
          {
         int Offset = Char1_To - char1;
         int ParseToLen = ToNotNull ? FindVals[2].Length : 1;
        int length = Offset + ParseToLen;
        source = source.Remove(char1-1, length);
          }
        return Result;
      }
      /// <summary>
      /// Returns true, with the whole source copied into first, when ScanPosn finds any of the
      /// listed company markers. It also returns true when " Inc" ends exactly at the source end,
      /// where p2 is compared to the length as text. InternalCalling is set around the scans and
      /// left false afterwards.
      /// </summary>
      public static bool ParseName_got_company(ref string p1, ref string p2, ref string first, string source)
      {
        bool GotCompany = false;
        InternalCalling = true;
        if (ScanPosn(ref p1, ref p2, source,
            "/Assoc./Associat/ Co./ Corp./Corporation/ DBA/Enterprises/Estate of/GMBH/ Holdings/ Inc./Incorporated/Intl/Int'l/" +
            "International/ L.L.C/ LLC/ Ltd/Management/Mgmt/Ministries/Morgage/Mortgage/ of /Properties/Reg'd/Society"))
          GotCompany = true;
        if (!GotCompany)
        {
          var L = source.Length.ToString();
          GotCompany = ScanPosn(ref p1, ref p2, source, "/ Inc") && p2 == L;
        }
        if (GotCompany)
          first = source;
        var Result = GotCompany;
        InternalCalling = false;
        return Result;
      }
      
      /// <summary>
      /// Splits a name into address_form, first, middle, last and suffix by cutting pieces off a
      /// working copy of source in a fixed order: company check, trailing suffix, last word,
      /// surname particle, leading title, first word, and the remainder as middle. Every output is
      /// cleared first, so an early return leaves the remaining parts empty.
      /// </summary>
      public static void ParseName(string source, ref string address_form, ref string first, ref string middle, ref string last, ref string suffix, 
            string detect_company)
      {
        string p1 = string.Empty, p2 = string.Empty;
        ParseCmd = TParseCmd.pcmdParseName;
        address_form = string.Empty;
        first = string.Empty;
        middle = string.Empty;
        last = string.Empty;
        suffix = string.Empty;

        // Company detection runs only when detect_company resolves to Y.
        if (TersifyChar(detect_company, "YN", "Yes No") == 'Y')
        {
            if (ParseName_got_company(ref p1, ref p2, ref first, source))
                return;
        }
          // else continue on

  /* #1 */
        if (source == string.Empty)
          return;
        // InternalCalling keeps ParseCmd as pcmdParseName inside the Parse calls below, and it is
        // reset on each return path after this point.
        InternalCalling = true;
        source = source.Trim();
        TrimChar(ref source, "M ");
        if (source == string.Empty)
        {
            InternalCalling = false;
            return;
        }
              //  remove pre-name titles, if any

        string Period = string.Empty;

        int j = source.Length;
        // A trailing period is dropped before the suffix scan and re-attached only to a suffix
        // that is found. A source that is only "." ends here.
        if (source[j - 1] == '.')
        {
            j--;
            if (j == 0)
                {
                InternalCalling = false;
                return;
               }

            source = source.Substring(0, j);
            Period = ".";
        }

        // A suffix counts only when the match ends at the last character. p1 and p2 then act as
        // positional decapsulators for the Cut below.
        if (ScanPosn(ref p1, ref p2, source, "/ JR" + 
                 "/ JUNIOR/ SENIOR/ SR/ ESQ/ ESQUIRE/ MD" + 
                 "/ M.D./ MS/ OBE/ P.ENG/ PHD/ THE FIRST" + 
                 "/ THE SECOND/ THE THIRD/ I/ II/ " +    
                 "III/ IV/ V/ VI/ VII/ VIII/ IX/ X/ " +   
                 "XI/ XII/ XIII/ XIV/ XV/ XVI/ XVII/ " +  
                 "XVIII/ XIX/ XX/ XXI/ XXII/ XXIII" +     
                 "/ XXIV", "Last") && p2 == source.Length.ToString())
        {
            // The cut suffix keeps its leading space, which the left trim removes; trailing spaces
            // left in source are trimmed as well.
            suffix = Parse(ref source, p1, p2, "Cut") + Period;
            TrimChar(ref suffix, "L ");
            TrimChar(ref source, "R ");
        }


  /* #2 */
        last = Parse(ref source, ">* ", "", "Cut IgnoreCase");
        // The Parse just above takes the text after the last space (">* " means count 0, and
        // Exclude is the default) and cuts it together with that space. A trailing comma is then
        // removed. With no space, last stays empty and source stays whole.
        TrimChar(ref last, "R,");

  /* #3 */

        if (ScanPosn(ref p1, ref p2, source, "/DE/DE LA/VON/VAN/VAN DER/VON DER/VAN DA/VAN DE", "Last")
            && p2 == source.Length.ToString())
        {
            // A surname particle ending at the source end joins last only if the character at the
            // position Sub derives from p1 is a space. The particle is then cut and prefixed to
            // last with a single space.
            string s = p1;
            Sub(ref s);
            if (Equals((Cols(source, s, s)), " "))
            {
                var T = Parse(ref source, p1, p2, "Cut");
                TrimChar(ref source, "R ");
                last = string.Format("{0} {1}", T, last);
            }
        }

  /* #4 */
     string PreNameTitles = "THE ";
      // A leading "THE " in any case is removed and kept as the prefix for address_form; otherwise
      // the prefix is empty.
      if (source.StartsWith(PreNameTitles, StringComparison.OrdinalIgnoreCase))
         source = source.Remove(0, 4);
      else
          PreNameTitles = string.Empty;
      // A title counts only when its match starts at position 1.
      if (ScanPosn(ref p1, ref p2, source, "/MISS/MISTER/MR/MRS/MS/FRAU/FRAU DOKTOR/FRAULEIN/HERR/MADAME/MADEMOISELLE/" +
                                     "MELLE/MLLE/MME/MONSIEUR/SENOR/SENÕR/SENORA/SENÕRA/SENORITA/SENÕRITA/SRA/SRITA/" +
                                     "CHIEF JUSTICE/JUDGE/JUSTICE/ADMIRAL/ADMR/COL/COLONEL/COMMANDER/GEN/GENERAL/" +
                                     "LIEUTENANT/LT/LT-COL/LT.-COL/MAJ/MAJOR/SERGEANT/SGT/AMBASSADOR/BARON/BARONESS/" +
                                     "CONGRESSMAN/CONGRESSWOMAN/CONSUL/DAUPHIN/DAUPHINE/DUCHESS/DUKE/HER GRACE/HER " +
                                     "MAJESTY/HIS EMINENCE/HIS GRACE/HIS MAJESTY/HONORABLE/HONOURABLE/KING/LADY/LORD/" +
                                     "MOST HONORABLE/MOST HONOURABLE/PRESIDENT/PRINCE/PRINCESS/QUEEN/RIGHT HONORABLE/" +
                                     "RIGHT HONOURABLE/SECRETARY/SENATOR/SIR//UNDER-SECRETARY/UNDERSECRETARY/" +
                                     "VICE-PRESIDENT/VICE PRESIDENT/DOCTOR/DOKTOR FRAU/DOKTOR FRAU DOKTOR/DR/" +
                                     "HERR DOKTOR/PROF./PROFESSER/PROFESSEUR/PROFESSOR/PROFFESSER/PROFFESSOR/" +
                                     "ARCHBISHOP/BISHOP/CARDINAL/DEACON/FATHER/HIS HOLINESS/PASTOR/POPE/RABBI/" +
                                     "REV/REVEREND/REVEREND/SAINT/ST", "First") && p1 == "1")
          {
         string s = p2;
         Add(ref s);
         // The character after the title end, at the position Add derives from p2, is tested with
         // Que against ". " and "^". Only then is the title cut into address_form.
         if (Que(". ", "^", Cols(source, s, s)))
              {
              address_form = PreNameTitles
                        + Parse(ref source, p1, p2, "Cut");
              TrimChar(ref source, "L ");
              // A period right after the title is moved from source onto address_form, with the
              // spaces around it trimmed.
              if (Cols(source, 1, 1) == ".")
                 {
                  TrimChar(ref source, "L.");
                  TrimChar(ref source, "L ");
                  address_form += '.';
                 }
              }
         }
  /* #5 */
         first = Parse(ref source, "", " ", "Cut");
  /* #6 */

         if (first == string.Empty)
            {
            // The Parse just above takes the text before the first space and cuts it together with
            // that space. With no space it returns empty without cutting, so the whole remainder
            // becomes first and middle stays empty.
            first = source;
            source = string.Empty;
            }
  /* #7 */
         middle = source;
         // Whatever lies between first and last, trimmed at both ends, becomes the middle name.
         TrimChar(ref middle, "B ");
  /* #8 */

        InternalCalling = false;

      }
      /// <summary>
      /// Forwards to the overload that takes an extra argument after url, passing null for it.
      /// </summary>
      public static void PostToURL(string url, ref string resultVar, string postValue, ref string cookieContainer, ref string returnedHeader, ref string allDataReceivedIndicator, ref string handledExcCode)
      {
         PostToURL(url, null, ref resultVar, postValue, ref cookieContainer, ref returnedHeader, ref allDataReceivedIndicator, ref handledExcCode);
      }
    } // End class
  }
