/*
 * Reads the engine's input one record at a time and opens, backs up and closes its input and
 * output files. OpenEngine checks the built-in tables, resets shared state and resolves formats
 * and any wildcard mask. OpenInputFile and OpenOutputFile then set up the reader and writer that
 * ReadNextData, called through HaveData, works with. The text, delimited and HTML readers draw
 * characters from the shared Buff, BuffPtr and BuffCount, so a record can span buffer refills,
 * while the binary reader reads fixed-length records straight from the stream. CloseEngine closes
 * both files and, for clipboard output, copies the written file onto the clipboard.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Extenders;
using Mireto.DP.PSCore.Common.EventArguments;
using static Mireto.DP.PSCore.CoreDpPrivileges;
using System.Text.RegularExpressions;
using Mireto.DP.Core.Infrastructure.EngineUnits.Enums.Commands;
using Mireto.DP.Core.Infrastructure.EngineUnits.Enums;
using Mireto.DP.Core.Helpers.AlwaysUnits;
using Mireto.DP.Core.Localization;
using Mireto.DP.PSCore.Helpers;
using System.Security.Policy;
using System.Text;

namespace Mireto.DP.Core.Infrastructure.EngineUnits
{
	public partial class Engine
	{
		/// <summary>
		/// Returns the next HTML text record as a one-based char array, or null when input ends
		/// with fewer than EngineInfo.RecLen characters collected. The quote, tag, comment, script
		/// and pending-split flags in the m_ fields persist across calls, so a tag or quoted
		/// attribute may continue into the next call; OpenEngine resets them for each run.
		/// </summary>
		private static char[]  ReadNextData_html_delimited_chars()
		{
		    PrevData = Data;
		    char[] result;
		    char tempchar = '\0';
		    result = new char[0];
		    // Starting each call as if just after a newline lets a '<' at the very start of a
		    // record open a tag without splitting the record.
		    m_previousChar = '\n';
		    int dataLen = 0;
		    bool inp_has_data = true;
		    while (inp_has_data)
		    {
				// Buff is filled from index 1 and BuffPtr points at the last character consumed,
				// so advancing first and reading Buff[BuffPtr] afterwards walks positions 1 to
				// BuffCount.
				if (BuffPtr < BuffCount)
					BuffPtr++;
				else
				{
					int charCount = srInpF.Read(Buff, 1, BuffSize);
					if (charCount != 0)
					{
						BuffCount = charCount;
		                BytesIn += BuffCount;
		                BuffPtr = 1;
					}
					else
					{
						// At end of input a record with fewer than RecLen characters, or none,
						// yields null; a longer partial record is still returned, with end of data
						// flagged.
						if (dataLen == 0 || dataLen < EngineInfo.RecLen)
						{
							result = null;
						}
						SetEndOfData(true);
		                return result;
					}
				}
		        tempchar = Buff[BuffPtr]; 
		        ApparentBytesIn++;
		        bool is_separator  = false;
		        bool is_real_newline = false;
		        switch (tempchar)
		        {
			        // A bare LF is always dropped; only CR can add a separator to the record.
			        case '\n':
			            {
			                is_separator = true;
			                break;
			            }
			        case '\r':
			            {
			                 is_real_newline = true;
		                     is_separator = true;
			                 break;
			            }
			        // Quotes are tracked only once an '=' has been seen inside a tag, and a single
			        // quote inside a double-quoted value (or the reverse) is ignored; closing the
			        // quote ends the attribute value.
			        case '\'':
			            {
			                if (!m_isDoubleQuotes
			                    && m_attrInitStarted
							   )
			                {
			                    m_isQuotes = !m_isQuotes;
			                    if (!m_isQuotes)
			                        m_attrInitStarted = false;
			                }
			                break;
			            }
			        case '"':
			            {
			                if (!m_isQuotes
			                    && m_attrInitStarted
							   )
			                {
			                    m_isDoubleQuotes = !m_isDoubleQuotes;
			                    if (!m_isDoubleQuotes)
			                        m_attrInitStarted = false;
			                }
			                break;
			            }
			        // An '=' outside quotes inside a tag marks the start of an attribute value, so
			        // the next quote character opens it.
			        case '=':
			            {
			                if (m_isTagStarted
			                    && !m_isDoubleQuotes
			                    && !m_isQuotes
							   )
			                {
			                    m_attrInitStarted = true;
			                }
			                break;
			            }
			        // An unquoted space ends an unquoted attribute value, so later quote
			        // characters in the tag are not taken as value delimiters.
			        case ' ':
			            {
			                if (m_isTagStarted
			                    && !m_isDoubleQuotes
			                    && !m_isQuotes
			                    && m_attrInitStarted
							   )
			                {
			                    m_attrInitStarted = false;
			                }
			                break;
			            }
			        case '<':
			            {
			                // While the collected tag begins with '<!--', a '<' is comment text
			                // and changes no state.
			                if (m_Tag != null && m_Tag.ToString().StartsWith("<!--" ))
			                {
						    }
			                else
			                {
				                m_isTagStarted = !m_isQuotes && !m_isDoubleQuotes;
				                // Inside a script block (the raw area) a '<' only opens a tag if
				                // the next NEXT_VAL_BYTES_COUNT characters match NextTagRegex;
				                // otherwise it stays script text.
				                if (m_isRawArea && m_isTagStarted)
				                {		
				                	// absentCount is how many peeked characters lie past the end
				                	// of Buff; e.g. with BuffPtr 4094, BuffCount 4096 and a count
				                	// of 8 it is 6, so nextValLen is 2 and only two characters
				                	// come from Buff.
				                	int absentCount = (BuffPtr + NEXT_VAL_BYTES_COUNT) - BuffCount;
				                	
				                	// correct next val length
				                	int nextValLen = NEXT_VAL_BYTES_COUNT - Math.Max(absentCount, 0);
				                	char[] next_val_chs = new Char[NEXT_VAL_BYTES_COUNT];
				                	Array.Copy(Buff, BuffPtr + 1, next_val_chs, 0, nextValLen);
				                	// When the peek runs past Buff, the rest is read from srInpF,
				                	// with the base stream position saved before and assigned back
				                	// after.
				                	if (absentCount > 0)
				                	{
					                	long pos = srInpF.BaseStream.Position;
					                	srInpF.Read(next_val_chs, nextValLen, absentCount);
					                	srInpF.BaseStream.Position = pos;
				                	}
			                		string next_val = new string(next_val_chs);
				                	m_isRawArea = !HtmlDelimiter.NextTagRegex.IsMatch(next_val);
				                	m_isTagStarted = !m_isRawArea;
				                }

								// A tag that starts after text ends that record before the '<':
								// inp_has_data goes false unless the '<' is the first
								// non-line-break character of the call, is inside quotes, or is
								// being re-read.
								inp_has_data = m_isWriteable || m_previousChar == '\n' || m_previousChar == '\r' || !m_isTagStarted;
								// Stepping BuffPtr and ApparentBytesIn back makes the next call
								// read this '<' again, and m_isWriteable then lets it through so
								// it opens the new record; once ApparentBytesIn has reached
								// InputFileSize nothing is stepped back.
								if (!inp_has_data)
								{
									m_isWriteable = true;
									if (ApparentBytesIn < InputFileSize)
									{
										BuffPtr--;
										ApparentBytesIn--;
									}
								}
								else
									m_isWriteable = false;
			                }
			                break;
			            }
		        }
		
				// An LF adds nothing; a CR adds the whole HtmlDelimLineResolvedSeparator, but only
				// after the record has content, so leading line breaks are dropped; any other
				// character is added as is. Characters of a tag go into the record as well as into
				// m_Tag.
				if (inp_has_data && (!is_separator || (is_real_newline && dataLen > 0)))
				{
					for (int j = 0; j < (is_separator ? EngineInfo.HtmlDelimLineResolvedSeparator.Length : 1); j++)
					{
						char ch = is_separator ? EngineInfo.HtmlDelimLineResolvedSeparator[j] : tempchar;
		    			dataLen = dataLen + 1;
		            	// A record growing past MaxDataSize characters goes to Crash with
		            	// EE_MaxDataSize.
		            	if (dataLen > MaxDataSize)
		                {
		            		Crash(TEngineError.EE_MaxDataSize
									, string.Format(EngineRes.InputFileLineExceededMaximumLengthOf, MaxDataSize)
									, string.Format(EngineRes.TheLineStartsWithTheseCharacters, "\r\n", FitParm((Data).ToString())));
		        		}	    
					    // Growing by one and writing at index dataLen keeps the record one-based,
					    // with index 0 unused.
					    ReDim(ref result, dataLen);
					    result[dataLen] = ch;
				    	if (m_isTagStarted)
					    {
				        	if (m_Tag == null) 
				        		m_Tag = new StringBuilder();
				        	m_Tag.Append(ch);
				    	}
					}
				}
		
		        switch (tempchar)
		        {
			        // m_Tag already holds this '>' from above. A comment closes only when the
			        // collected text ends with '-->'; until then m_isTagStarted and inp_has_data
			        // stay true so the comment keeps being collected.
			        case '>':
			            {
				        	// simulate of striptags
							string tag = m_Tag == null ? String.Empty : m_Tag.ToString();
				            bool is_comment_tag = false;
				            if (tag.StartsWith("<!--"))
				            {
				            	m_isTagStarted = inp_has_data = !tag.EndsWith("-->");
				                is_comment_tag = !inp_has_data;
			                	if (is_comment_tag)
			                		m_Tag = null;
				            }
				            else
				            {
				                // A '>' inside a quoted attribute value is data; otherwise the tag
				                // and any attribute value end here.
				                if (m_isQuotes || m_isDoubleQuotes)
				                    inp_has_data = true;
				                else
				                    m_attrInitStarted = m_isTagStarted = false;
				            }
					        if (!m_isTagStarted && !is_comment_tag)
					        {
					            inp_has_data = true;
					            if (!string.IsNullOrEmpty(tag))
					            {
						            tag = tag.Trim();
					                // When the finished tag matches TagRegex the record always
					                // ends here and m_Tag is cleared; for a script tag m_isRawArea
					                // becomes true when the End group's length is not 1 and false
					                // when it is. A tag that does not match leaves the record open
					                // and m_Tag as it is.
					                Match m = HtmlDelimiter.TagRegex.Match(tag);
					                if (m.Success)
					                {
					                	inp_has_data = (string.Compare(m.Groups["Tag"].Value.ToLower(), "script") != 0);
					                	if (!inp_has_data)
					                		m_isRawArea = (m.Groups["End"].Length != 1);
					                    inp_has_data = false;
						                m_Tag = null;
					                }
					            }
				                if (!inp_has_data)
				                	m_isTagStarted = false;
					        }
			            }
			            break;
				}

		        // A record ended before reaching RecLen characters is discarded and scanning goes
		        // on, so with RecLen 1 empty records never come back, while with RecLen 0 they are
		        // returned.
		        if (!inp_has_data && dataLen < EngineInfo.RecLen)
		        {
		            result = new char[0];
		            dataLen = 0;
		            inp_has_data = true;
		        }
					
				// Separators are not remembered, so m_previousChar holds the last non-line-break
				// character, or '\n' until the first one of the call.
				if (!is_separator)
					m_previousChar = tempchar;
		    }       
		    return result;
		}
		
		/// <summary>
		/// Fills Data with the next delimited or line-based record and returns false only when
		/// input ends with fewer than RecLen characters collected, leaving that fragment in Data.
		/// Example for ffmtText with RecLen 1 and input "ab\r\n\r\ncd": the first call returns
		/// "ab", the second skips the empty line and returns "cd" with end of data set.
		/// </summary>
		public static bool ReadNextData_make_data()
		{
			bool result = true;
		    PrevData = Data;
		    Data = new char[0];
		    int dataLen = 0;
		    bool inp_has_data = true;
		    while (inp_has_data)
		    {
				if (BuffPtr < BuffCount) 
				{
				    BuffPtr++;
				} 
				else 
				{
					int charCount = srInpF.Read(Buff, 1, BuffSize);
					if (charCount != 0)
					{
						BuffCount = charCount;
		                BytesIn += BuffCount;
		                BuffPtr = 1;
					}
					else
					{
						if (dataLen == 0 || dataLen < EngineInfo.RecLen)
						{
							result = false;
						}
						SetEndOfData(true);
		                return result;
					}
				}
		        char ch = Buff[BuffPtr]; 
		        ApparentBytesIn++;
		        bool is_separator  = false;
		        // In delimited input only DelimChar ends a record; line breaks and every other
		        // character are kept.
		        if (InputFormat == TFileFormat.ffmtDelimited)
		        {
		            if (ch == DelimChar)
		            {
		                inp_has_data = false;
		            }    
		        }
		        else
		        {
		            // ffmtText and ffmtTextLF end a record at LF and drop CR; ffmtTextCR ends it
		            // at CR and drops LF.
		            switch (ch)
		            {
		                case '\n':
		                {            
		                    switch (InputFormat)
		                    {
		                        case TFileFormat.ffmtTextCR:
		                            {
		                                is_separator = true;
		                                break;
		                            }
		                        case TFileFormat.ffmtText:
		                            {
		                                inp_has_data = false;
		                                break;
		                            }
		                        case TFileFormat.ffmtTextLF:
		                            {
		                                inp_has_data = false;
		                                break;
		                            }
		                    }
		                    break;
		                    
		                }
		                case '\r':
		                {            
		                    switch (InputFormat)
		                    {
		                        case TFileFormat.ffmtTextCR:
		                            {
		                                inp_has_data = false;
		                                break;
		                            }
		                        case TFileFormat.ffmtText:
		                            {
		                                is_separator = true;
		                                break;
		                            }
		                        case TFileFormat.ffmtTextLF:
		                            {
		                                is_separator = true;
		                                break;
		                            }
		                    }
		                    break;
		                }
		            }
		        }
		        if (inp_has_data && !is_separator)
		        {
					dataLen = dataLen + 1;
		            if (dataLen > MaxDataSize)
		            {
		            	Crash(TEngineError.EE_MaxDataSize
								, string.Format(EngineRes.InputFileLineExceededMaximumLengthOf, MaxDataSize)
								, string.Format(EngineRes.TheLineStartsWithTheseCharacters, "\r\n", FitParm((Data).ToString())));
		            }
		    
		            // Data grows by one per character and stays one-based, as in the HTML reader.
		            ReDim(ref Data, dataLen);
		            Data[dataLen] = ch;  
		        }
		        
		        if (!inp_has_data && dataLen < EngineInfo.RecLen)
		        {
		            Data = new char[0];
		            dataLen = 0;
		            inp_has_data = true;
		        }
		    }       
		    // Reached only when a record ended on a separator or delimiter, never at end of input.
		    return true;
		}
		
		/// <summary>
		/// Reads one fixed-length record of RecLen characters into Data from index 1. A short final
		/// read shrinks Data to the characters read; a read of zero empties Data and returns false.
		/// With RecLen 0 or less nothing is read: end of data is only reported once the stream is
		/// exhausted, and true is returned otherwise.
		/// </summary>
		public static bool ReadNextData_get_binary_data()
		{
			bool result = true;
		    if (EngineInfo.RecLen > 0)
		    {
		        PrevData = Data;
		        ReDim(ref Data, EngineInfo.RecLen);
		        int charCount = srInpF.Read(Data, 1, EngineInfo.RecLen);
		        BytesIn += charCount;
		        ApparentBytesIn += charCount;
		        if (charCount < EngineInfo.RecLen)
		        {
		            if (charCount == 0)
		            {
		                Data = new char[0];
		                result = false;                
		            }
		            else
		            {
		                if (EngineInfo.RecLen != charCount)
		                {
		                    ReDim(ref Data, charCount);
		                }
		            }
		        }
		        // End of data follows the stream, so a last full-length record comes back with end
		        // of data already set.
		        SetEndOfData(srInpF.EndOfStream);
		    } 
		    else
		    {
		        if (srInpF.EndOfStream)
		        {
		            SetEndOfData(true);
		            return false;
		        }
		    }
		    return result;
		}
		
		/// <summary>
		/// Advances ReadLines and hands over to the reader that matches InputFormat, returning
		/// whether that reader produced a record.
		/// </summary>
		public static bool ReadNextData()
		{
		    bool result = false;
		    // With no input file the FileNone text is delivered once as the only record; the next
		    // call finds EndOfData set and returns false.
		    if (NoneInput)
		    {
		        if (EndOfData) return false; // prevent infinite loops
		        SetEndOfData(true);
		        Data = FileNone.ToCharArray();
		        ApparentBytesIn = FileNone.Length;
		        return true;
		    }
		    
		    InternalCalling = true;
		    
		    // ReadLines is advanced before reading, so it also counts a final call that finds no
		    // record.
		    ReadLines = IncDec(ReadLines, '+', "1");
		
		    InternalCalling = false;
		    
		    switch (InputFormat)
		    {
		        case TFileFormat.ffmtDelimited:
		        {
		            result = ReadNextData_make_data();
		            break;
		        }
		        case TFileFormat.ffmtText:
		        {
		            result = ReadNextData_make_data();
		            break;
		        }
		        case TFileFormat.ffmtTextLF:
		        {
		            result = ReadNextData_make_data();
		            break;
		        }
		        case TFileFormat.ffmtTextCR:
		        {
		            result = ReadNextData_make_data();
		            break;
		        }
		        case TFileFormat.ffmtBinary:
		        {
		            result = ReadNextData_get_binary_data();
		            break;
		        }
		        case TFileFormat.ffmtHtmlDelimited:
		        {
		            result = ReadNextData_html_delimited();
		            break;
		        }
		        // An InputFormat outside the handled set goes to Crash with EE_Impossible and the
		        // format's numeric value.
		        default:
		        {
		            Crash(TEngineError.EE_Impossible, "ReadNextData", ((int)InputFormat).ToString());
		            break;
		        }
		    }
		    
		    InternalCalling = false;
		    
		    return result;
		}
		
		/// <summary>
		/// Renames an existing output file to a backup before it is overwritten; a name with no
		/// existing file needs no backup. Failures to delete or rename go to Crash with
		/// EE_FileProblem.
		/// </summary>
		public static void OpenOutputFile_make_bak_file(string orig_filename)
		{
		    if(!System.IO.File.Exists(orig_filename))
		    {
		        return;
		    }
		    string backup_filename = orig_filename;
		    
		    // A result of 0 means FindLast found no '.', and '.bak' goes onto the whole name;
		    // otherwise the name is cut to the first i1 characters of orig_filename before 'bak'
		    // is added.
		    int i1 = Mireto.DP.Core.Helpers.Strings.FindLast(".", ref backup_filename);
		    if (i1 == 0)
		    {
		        /* if no extension, add this one */
		        backup_filename += ".";
		    }
		    else
		    {
		        backup_filename = orig_filename.Substring(0, i1);
		    }
		    backup_filename += "bak";
		
		    // An older backup is deleted first because FileInfo.MoveTo fails when the destination
		    // already exists.
		    if (System.IO.File.Exists(backup_filename))
		    {
		        try
		        {
		            FileInfo fileInfo = new FileInfo(backup_filename);
		            fileInfo.Delete();
		        }
		        catch(Exception e)
		        {
		            Crash(TEngineError.EE_FileProblem, 
							string.Format(EngineRes.CouldNotDeleteTheExistingCopyOf, backup_filename), 
							e.Message);
		        }
		    }

		    // rename the file
		    try
		    {
		        FileInfo fileInfo = new FileInfo(orig_filename);
		        fileInfo.MoveTo(backup_filename);
		    }
		    catch(Exception e)
		    {
		        Crash(TEngineError.EE_FileProblem, 
						string.Format(EngineRes.CouldNotRename, orig_filename, backup_filename), 
						 e.Message);
		    }
		}
		
		/// <summary>
		/// Chooses and opens the output writer. An empty name means FileNone; a leading '+' or an
		/// open state that TersifyChar maps to '+' selects append, and the '+' is stripped. A name
		/// of just "+" is how an empty name can reach the default-name step below.
		/// </summary>
		public static void OpenOutputFile(string filename, string open_state)
		{
		    if(filename == string.Empty) 
		    { 
		        filename = FileNone; 
		    }
		    
		    char open_state_char = TersifyChar(open_state, "N+", "New Append");

		    // If filename specified with '+' prefix, or mode parameter is "Append", 
		    //put the output file into append mode
		    if (filename[0] == '+' || open_state_char == '+') 
		    {
		        AppendingOutput = true; 
		        if (filename[0] == '+') 
		        {
		           filename = filename.Remove(0, 1);
		        }
		    } 
		    else  
		    {
		        AppendingOutput = false;
		    }
		    
		    YNAppendingOutput = Mireto.DP.Core.Helpers.Strings.BooleanToYN(AppendingOutput); 
		
		    NoneOutput = filename.ToUpper() == FileNone.ToUpper();
		    if (NoneOutput)
		    {
		        ActualOFN = FileNone;
		    }
		    else
		    {
		        if (filename == string.Empty)
		        {
		            filename = PathOrDOD(EngineInfo.DefaultOFN);
		        }
		        // A wildcard mask cannot name one output file, so it falls back to
		        // FallbackOutfile, as does a default that resolves to nothing.
		        if (filename == string.Empty || Always.StackWildCarded(filename))
		        {
		            filename = FallbackOutfile;
		        }
		        // Clipboard output is written to ClipboardOutfile; CloseEngine later reads that
		        // file back onto the clipboard.
		        ClipboardOutput = filename.ToUpper() == FileClipboard.ToUpper(); 
		        YNClipboardOutput = Mireto.DP.Core.Helpers.Strings.BooleanToYN(ClipboardOutput); 
		        if (ClipboardOutput)
		            filename = ClipboardOutfile; 
		        ActualOFN = PathOrDOD(filename);
		        // Only a fresh, non-clipboard output keeps a .bak copy of what it replaces; append
		        // mode writes onto the existing file.
		        if (!AppendingOutput && !ClipboardOutput)
		        {
		            OpenOutputFile_make_bak_file(ActualOFN);
		        }
		        OutF = new System.IO.FileInfo(ActualOFN);
		        try
		        {
		            // Output goes byte by byte to the base stream, so the writer itself must add no
		            // byte-order mark.
		            swOutF = new System.IO.StreamWriter(OutF.FullName, AppendingOutput, new UTF8Encoding(false));
		        }
		        catch (Exception e)
		        {
		            Crash(TEngineError.EE_FileProblem, string.Format(EngineRes.CouldNotCreate, ActualOFN), e.Message);
		        }
		        OutFOpen = true;
		    }
		}
		
		/// <summary>
		/// Saves the clipboard's text to ClipboardInpfile, resolved by PathOrMyDir, and points
		/// filename at it so the clipboard is then read like any input file; an empty or non-text
		/// clipboard gives an empty file.
		/// </summary>
		public static void OpenInputFile_copy_clipboard(ref string filename)
		{
			string cliptext = System.Windows.Forms.Clipboard.ContainsText() ? System.Windows.Forms.Clipboard.GetText() : "";    
			
			filename = Always.PathOrMyDir(ClipboardInpfile);
			System.IO.FileInfo fileInfo = new System.IO.FileInfo(filename);
		    try
		    {
				System.IO.StreamWriter fileWriter = fileInfo.CreateText();
		        if (cliptext.Length != 0)
					fileWriter.Write(cliptext);
				fileWriter.Close();
		    }
		    catch(Exception e)
		    {
		        Crash(TEngineError.EE_FileProblem, 
						string.Format(EngineRes.CannotCreateTemporaryClipboardFile, filename), 
						e.Message);
		    }
		}
		
		/// <summary>
		/// Resets per-file read state and opens filename as the current input. HaveAnotherInputFile
		/// calls it again for each wildcard match, so a previous reader is closed first. For
		/// NoneInput nothing is opened and EndOfData is cleared, letting ReadNextData deliver
		/// FileNone once.
		/// </summary>
		public static void OpenInputFile(string filename)
		{
		    if (filename == string.Empty)
		        filename = FileNone;
		    SetEndOfData(true);
		    ApparentBytesIn = 0;
		    AppendingOutput = false;
		    YNAppendingOutput = Mireto.DP.Core.Helpers.Strings.BooleanToYN(AppendingOutput); 
		    BuffCount = 0;
		    BuffPtr = 0;
		    BytesIn = 0;
		    Data = new char[0];
		    DoRounding = true;

		    PrevData = new char[0];
		    
		    if (InpFOpen)
		    {
		        srInpF.Close();
		        InpFOpen = false;
		    }
		    
		    NoneInput = (filename.ToUpper() == FileNone.ToUpper());
		    if (NoneInput)
		    {
		        ActualIFN = FileNone;    
		        InputFileSize = FileNone.Length;
		        InputFileBytes = "0";
		        SetEndOfData(false);
		    }
		    else
		    {
		        // copy clipboard to ip file and use that
		        if (filename.ToUpper() == "CLIPBOARD")
		        {
					OpenInputFile_copy_clipboard(ref filename);
		        }
		        else
		        {
			        if (filename == string.Empty)
						filename = Always.LocateFile(EngineInfo.DefaultIFN);
			        if (filename == string.Empty)
						filename = FallbackInpfile;
		        }
		        
		        // A link is downloaded to a temporary file and read from there. The async download
		        // is made blocking by waiting on waitDownloadHandle until
		        // client_DownloadFileCompleted sets it; an error it recorded is rethrown as
		        // ApplicationException.
		        if (filename.IsLink())
		        {
					string actualFilename = FileSystemHelper.GetTempFileName();
					FileSystemHelper.CreateDirectory(Path.GetDirectoryName(actualFilename), false);
		            Uri srcUri = new Uri(filename);
					using (System.Net.WebClient client = new System.Net.WebClient())
					{
						m_downloadException = null;
						client.BaseAddress = srcUri.AbsoluteUri;
						client.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(client_DownloadFileCompleted);
						client.DownloadProgressChanged += new System.Net.DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
						if (m_downloadProgressChanged != null) 
							m_downloadProgressChanged.Invoke(client, new DownloadProgressEventArgs(srcUri, 0, 0));
						
						// The handle is reset before the download starts and set by
						// client_DownloadFileCompleted.
						waitDownloadHandle.Reset();
						client.DownloadFileAsync(srcUri, actualFilename);
						// When the using block disposes the client, client_Disposed calls
						// CancelAsync on it.
						client.Disposed += new EventHandler(client_Disposed);
						waitDownloadHandle.WaitOne();
					}
					if (m_downloadException != null) 
						throw new ApplicationException(m_downloadException.Message, m_downloadException);
		            filename = actualFilename;
		        }
		        ActualIFN = Always.LocateFile(filename);
		        InpF = new FileInfo(ActualIFN);
		        try
				    {
		            // Encoding.Default applies unless a byte-order mark names another encoding,
		            // since detection is switched on.
		            srInpF = new System.IO.StreamReader(ActualIFN, Encoding.Default, true);
		        }
		        catch (Exception e)
		        {
		            Crash(TEngineError.EE_FileProblem, string.Format(EngineRes.CouldNotOpen, ActualIFN), e.Message);
		        }
		        InpFOpen = true;
		        // InputFileSize is the byte length of the stream, while ApparentBytesIn counts
		        // characters read; the HTML reader compares the two before stepping back.
		        InputFileSize = srInpF.BaseStream.Length;
		        InputFileBytes = InputFileSize.ToString(); 
		        var MaxInputFileSize = Privileges.MaxInputFileSize;
			    // Above the privilege limit the user is asked, on the UI thread, whether to go on;
			    // No raises the abort-all event, and this method itself carries on.
			    if (InputFileSize > MaxInputFileSize)
			    {
					System.Windows.Forms.DialogResult dialog = System.Windows.Forms.DialogResult.No;
					System.Func<System.Windows.Forms.DialogResult> ShowMessage = () => (System.Windows.Forms.DialogResult)CoreMainForm.Instance.InvokeEx(c => c.ShowMessage(string.Format(EngineRes.InputFileIsLargeQ, MaxInputFileSize), EngineRes.BigInput, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question));
					if (CoreMainForm.Instance.InvokeRequired)
						CoreMainForm.Instance.Invoke(new System.Windows.Forms.MethodInvoker(() => dialog = ShowMessage()));
					else
						dialog = ShowMessage();

					if (dialog == System.Windows.Forms.DialogResult.No)
						OnEngineAbortAll(null, new EventArgs());
			    }
		
		        // An empty file reports end of data at once; a binary reader with fixed records
		        // gets Data sized to RecLen up front.
		        SetEndOfData(InputFileSize == 0);
		        if (InputFormat == TFileFormat.ffmtBinary && EngineInfo.RecLen > 0)
		        {
		            // pre-allocate the input buffer
		            ReDim(ref Data, EngineInfo.RecLen);
		        }
		    }   
		}
		
		private static void client_Disposed(object sender, EventArgs e)
		{
			((System.Net.WebClient)sender).CancelAsync();
		}
		
		/// <summary>
		/// Forwards WebClient progress as DownloadProgressEventArgs under m_lockerObj, so this
		/// handler's invocations do not overlap; the event is raised only when
		/// DownloadProgressEventArgs.NeedRaising is true after the arguments are built.
		/// </summary>
		private static void client_DownloadProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
		{
			lock (m_lockerObj)
			{
				System.Net.WebClient request = sender as System.Net.WebClient;
				if (request == null) return;
				var args = new DownloadProgressEventArgs(new Uri(request.BaseAddress), e.BytesReceived, e.ProgressPercentage);
				if (!DownloadProgressEventArgs.NeedRaising) 
					return;
				if (m_downloadProgressChanged != null) 
					m_downloadProgressChanged.Invoke(sender, args);
			}
		}
		
		/// <summary>
		/// Records the download error, preferring its inner exception, before setting
		/// waitDownloadHandle, so OpenInputFile sees it once WaitOne returns. The final progress
		/// event carries long.MinValue bytes and 100 percent.
		/// </summary>
		private static void client_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
		{
			if (e.Error != null) m_downloadException = e.Error.InnerException ?? e.Error;
			var request = sender as System.Net.WebClient;
			if (m_downloadProgressChanged != null && request != null) 
				m_downloadProgressChanged.Invoke(sender, new DownloadProgressEventArgs(new Uri(request.BaseAddress), long.MinValue, 100));
			waitDownloadHandle.Set();
		}
		
		private static void OnEngineAbortAll(object sender, EventArgs e)
		    {
		                if (m_abortAll != null) m_abortAll.Invoke(sender, e);
		    }
		
		
		/// <summary>
		/// Keeps YNTestMode in step with TestMode.
		/// </summary>
		public static void SetTestMode(bool enable)
		{
		    TestMode = enable; 
		    YNTestMode = Mireto.DP.Core.Helpers.Strings.BooleanToYN(TestMode); 
		}
		
		/// <summary>
		/// Shows a self-test message when EngineInfo.ProgramVersion is empty; opening continues
		/// either way.
		/// </summary>
		public static void OpenEngine_validate_project_version()
		{
			if (EngineInfo.ProgramVersion == String.Empty)
				System.Windows.Forms.MessageBox.Show(
					EngineRes.ParseEngineSelftestErrorVPV, 
					string.Format(EngineRes.ParseEngineErrorCaption, ProductName, Version),
					System.Windows.Forms.MessageBoxButtons.OK);
		}
		
		/// <summary>
		/// Walks each TEngineError from EE_None to EE_UserAbort6 and checks that its EngineErrors
		/// entry has Test equal to the enum value and an ErrorLevel strictly above the previous
		/// one. Example: levels 0, 2, 2 report the third entry with expected level 2. A problem
		/// only shows a message box; the entry's level still becomes the new lower bound.
		/// </summary>
		public static void OpenEngine_validate_error_messages()
		{
			InternalCalling = false;
			int expected_level = -1;
			for (TEngineError i = TEngineError.EE_None; i <= TEngineError.EE_UserAbort6; i++)
			{
				TEngineErrorInfo EngineErrorInfo = EngineErrors[(int)i]; 
				if (EngineErrorInfo.Test != i || EngineErrorInfo.ErrorLevel <= expected_level) 
				{ 
					System.Windows.Forms.MessageBox.Show(
						string.Format(EngineRes.ParseEngineSelftestErrorVEM, 
							(int)i, EngineErrorInfo.ErrorLevel, expected_level), 
						string.Format(EngineRes.ParseEngineErrorCaption, ProductName, Version),
						System.Windows.Forms.MessageBoxButtons.OK); 
				} 
				expected_level = EngineErrorInfo.ErrorLevel;
			}
		}
		
		/// <summary>
		/// Checks that ParseCommands names from pcmdNone to pcmdUnderlineOff are in nondecreasing
		/// CompareTo order, skipping pcmdNone and pcmdNotFound; equal neighbours pass. An
		/// out-of-order name shows a message box and still becomes the new reference.
		/// </summary>
		public static void OpenEngine_validate_parse_command_names()
		{
			TParseCmd i;
			string expected_entry = string.Empty;
			System.Collections.ArrayList exceptions = new System.Collections.ArrayList(new TParseCmd[2] { TParseCmd.pcmdNone, TParseCmd.pcmdNotFound});
			for (i = TParseCmd.pcmdNone; i <= TParseCmd.pcmdUnderlineOff; i++)
			{
				if (exceptions.Contains(i))
				{
				}
				else
				{
					if (ParseCommands[(int)i].Name.CompareTo(expected_entry) < 0)
					{
						System.Windows.Forms.MessageBox.Show(
							string.Format(EngineRes.ParseEngineSelftestErrorVPCN, 
								(int)i, expected_entry, ParseCommands[(int)i].Name), 
							string.Format(EngineRes.ParseEngineErrorCaption, ProductName, Version), 
							System.Windows.Forms.MessageBoxButtons.OK); 
					} 
					expected_entry = ParseCommands[(int)i].Name;
				}
			}
		}
		
		/// <summary>
		/// Convenience overload; the first file found for a wildcard mask is not passed back to the
		/// caller.
		/// </summary>
		public static void OpenEngine(string input_filename, string output_filename)
		{
		   OpenEngine(ref input_filename, output_filename); 
		}
		/// <summary>
		/// Runs the table self-checks, resets counters, output settings and HTML scanner state, and
		/// resolves formats and delimiter from EngineInfo. EngineCancelled stays true and
		/// EngineError stays EE_OpenEngine until every step has passed. For a wildcard mask,
		/// input_filename is replaced with the first matching file.
		/// </summary>
		public static void OpenEngine(ref string input_filename, string output_filename)
		{
		    OpenEngine_validate_project_version();
		    OpenEngine_validate_error_messages();
		    OpenEngine_validate_parse_command_names();
		    Abend = false;
		    BytesOut = 0;
		    LinesOutCount = 0;
		    BytesOutCount = "0";
		    DelimChar = '\0';
		    EngineCancelled = true;
		    EngineError = TEngineError.EE_OpenEngine;
		    EngineOpen = false;
		    ErrorLineScript = 0; 
		    ReadForPosition = 0; 
		    OutCSVMaxWidth = System.String.Empty; 
		    OutCSVMinWidth = System.String.Empty; 
		    OutCSVQuoteChar = "\""; 
		    OutCSVStdSeparator = ","; 
		    ParseCmd = TParseCmd.pcmdNone;
		    ScriptStepName = String.Empty;
		    SetTestMode(TestMode); 
		    ShowNoteMsg = String.Empty;
		    
		    // The HTML scanner fields carry state between ReadNextData calls, so each run starts
		    // them outside any tag, quote or script block.
		    m_isWriteable = false;
		    m_previousChar = null;
		    m_isQuotes = false;
		    m_isDoubleQuotes = false;
		    m_isTagStarted = false;
		    m_Tag = null;
		    m_isRawArea = false;
		    m_attrInitStarted = false;
		    
		    FallbackInpfile = Always.PathOrMyDir(FallbackInpfile);
		
		    FallbackOutfile = Always.PathOrMyDir(FallbackOutfile);
		    
		    IFNMask = input_filename;
		    IFNPath = Always.FilePath(input_filename);
		    OFNMask = output_filename;
		    
		    StepName = "Open Parsing Engine (Specifications)";
		
		    if (!GetFileFormat(ref InputFormat, EngineInfo.InpFileType))
		    {
		        Crash(
					TEngineError.EE_FileProblem, 
					EngineRes.UnknownInputFileFormat, EngineInfo.InpFileType);
		    }
		    
		    // The delimiter must be exactly one character, since the delimited reader compares
		    // each input character with DelimChar.
		    if (EngineInfo.Delimiter.Length != 1)
		    {
		        Crash(
					TEngineError.EE_Impossible, 
					EngineRes.InvalidDelimiter, EngineInfo.Delimiter);
		    }
		    else 
		    {
		        DelimChar = EngineInfo.Delimiter[0];
		    }
		    
		    // HTML-delimited is accepted as input only; choosing it for output goes to Crash.
		    if (!GetFileFormat(ref OutputFormat, EngineInfo.OutFileType)
		        || OutputFormat == TFileFormat.ffmtHtmlDelimited)
		    {
		        Crash(
					TEngineError.EE_FileProblem, 
					EngineRes.UnknownOutputFileFormat, EngineInfo.OutFileType);
		    }

			// An empty line separator falls back to "SPACE" before resolving; the HTML reader
			// inserts the result at each CR inside a record.
			EngineInfo.HtmlDelimLineResolvedSeparator = ResolveSeparator(string.IsNullOrEmpty(EngineInfo.HtmlDelimLineSeparator) ? "SPACE" : EngineInfo.HtmlDelimLineSeparator);
		    
		    StepName = "Open Parsing Engine";
		    
		    // A link is never a wildcard, also after a run whose input was one.
		    Wildcarding = !input_filename.IsLink() && Always.StackWildCarded(input_filename);
		    YNWildcarding = Mireto.DP.Core.Helpers.Strings.BooleanToYN(Wildcarding); 
		    
		    // Without a wildcard IFNMaskStack is emptied, which makes HaveAnotherInputFile return
		    // false.
		    if (!Wildcarding)
		        IFNMaskStack = String.Empty;
		    else
		    {
		        IFNMaskStack = input_filename;
		        IFSearchStack = new TSearchStack();
		        // A non-zero result from FindFirstStack is reported as an error code; a search
		        // that succeeds but yields no file name also goes to Crash.
		        int i = Always.FindFirstStack(IFNMaskStack, 63, ref IFSearchStack);
		        if (i != 0)
		        {
		            Crash(TEngineError.EE_FileProblem, string.Format(EngineRes.CannotFindAnyInputFilesMatching, IFNMaskStack), string.Format(EngineRes.ErrorCode, i));
		        }
				input_filename = IFSearchStack.GetFile();
				if (input_filename == String.Empty)
						Crash(TEngineError.EE_FileProblem, string.Format(EngineRes.CannotFindAnyValidInputFilesMatching, IFNMaskStack), null);
		    }
		    SetEndOfData(InputFileSize == 0);
		    EngineCancelled = false;

		    EngineError = TEngineError.EE_None;
		    EngineOpen = true;
		    StepName = "After Open Engine";
		}
		
		/// <summary>
		/// Opens the next match of the wildcard mask with OpenInputFile and returns true; returns
		/// false when not wildcarding or when the matches are used up.
		/// </summary>
		public static bool HaveAnotherInputFile()
		{
		    if (IFNMaskStack != string.Empty)
		    {
		        string input_filename = IFSearchStack.GetFile();
				if (input_filename == string.Empty)
					return false;
				OpenInputFile(input_filename);
				return true;
		    } 
		    else
		        return false;
		}
		
		/// <summary>
		/// Reads the closed clipboard output file back into Data, from index 1 with a trailing
		/// '\0', and puts its text on the clipboard with the terminating nulls trimmed. InpF is
		/// reassigned to that file.
		/// </summary>
		public static void CloseEngine_write_clipboard()
		{
			InpF = new System.IO.FileInfo(PathOrDOD(ClipboardOutfile));
		    System.IO.StreamReader clipInFile;
		    try
		    {
				clipInFile = InpF.OpenText();
		    }
		    catch (Exception e)
		    {
		        Crash(
					TEngineError.EE_FileProblem, 
					EngineRes.CouldNotReopenClipboardTemporaryFile,
					e.Message);
				// Reached only if Crash returns; without it clipInFile would be unassigned below.
				return;
		    }

		    long count = clipInFile.BaseStream.Length;    
 
			if (count == 0)
            { 
            	Data = new char[0]; 
            } 
            else 
            {
            	ReDim(ref Data, count + 1L);
			   clipInFile.Read(Data, 1, (int)count); 
               Data[count + 1] = '\0'; 		        	
		    }    
	
			clipInFile.Close();    
		    System.Windows.Forms.Clipboard.Clear();    
		    System.Windows.Forms.Clipboard.SetText(CharArray2Str(ref Data, 1).TrimEnd('\0'));    
		}
		
		/// <summary>
		/// Closes input and output before copying clipboard output, because closing swOutF flushes
		/// what CloseEngine_write_clipboard reads back. Bookmarks and LuFiles are cleared and
		/// dropped.
		/// </summary>
		public static void CloseEngine()
		{
		    if (InpFOpen)
		    {
		        srInpF.Close();
		        InpFOpen = false;
		    }
		    if (OutFOpen)
		    {
		        swOutF.Close();
		        OutFOpen = false;
		    }
		    if (ClipboardOutput)
		        CloseEngine_write_clipboard();
		
		    if (Bookmarks != null) 
		    {
		        Bookmarks.Clear(); 
		        Bookmarks = null; 
		    }
		    if (LuFiles != null) 
		    {
		        LuFiles.Clear(); 
		        LuFiles = null; 
		    }
		    EngineOpen = false;    
			GC.Collect();
		}
		
		/// <summary>
		/// Ends processing through Crash with EE_EngineCancel and a note that output may be
		/// incomplete.
		/// </summary>
		public static void CancelEngine()
		{
		    Crash(
				TEngineError.EE_EngineCancel, 
				EngineRes.ProcessingCancelled, 
				EngineRes.OutputMayBeIncomplete);
		}
		
		/// <summary>
		/// Entry point of the reading loop: a pending cancel is turned into CancelEngine's crash
		/// before another record is read; otherwise ReadNextData's result is returned.
		/// </summary>
		public static bool HaveData()
		{
		    if (EngineCancelled)
		        CancelEngine();
		    return ReadNextData();
		}
	}
}
