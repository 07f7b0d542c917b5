/*
 * Holds a script variable whose string value is read and written through DataPtr. An ordinary
 * variable keeps its value in Holder. A variable flagged by IsSpecialVar instead uses its Name to
 * reach a member of the static Engine, Engine.EngineInfo or Script state, so every TValue with the
 * same special name reads and writes one common value. A special name that is not listed falls
 * back to Holder. Name matching is exact and case-sensitive, so "$data" does not match "$DATA".
 */
#region using directives
using System;
using Mireto.DP.Core.Infrastructure.EngineUnits;
#endregion

namespace Mireto.DP.Core.Infrastructure.ScriptUnits
{
    public class TValue
    {
        /// <summary>
        /// Backing store for an ordinary variable, and for a special variable whose Name matches
        /// none of the listed names. It starts empty rather than null.
        /// </summary>
        public String    Holder = String.Empty;
        /// <summary>
        /// When false, DataPtr ignores Name and uses only Holder; when true, Name decides which
        /// shared member DataPtr reads and writes.
        /// </summary>
        public Boolean   IsSpecialVar;
        /// <summary>
        /// Compared verbatim against the special names in DataPtr, so it must hold the exact
        /// upper-case spelling, including the dollar sign and, for $APPPARMS, the parentheses and
        /// digit.
        /// </summary>
        public String    Name = String.Empty;
        public TValue    Next;
        public String    OrigName = String.Empty;
        public TScriptLine ProcLine;
        public Int32     RefCount;

        /// <summary>
        /// Every target is read and written as a String. For a value to round-trip, the getter and
        /// setter cases for one special name must reach the same member.
        /// </summary>
        public String DataPtr
        {
            get
            {
                if (IsSpecialVar == false)
                    return Holder;

                // $DATA passes an offset of 1 to CharArray2Str, which matches the leading "\0"
                // that the setter puts before the text.
                if (Name == "$DATA") return Engine.CharArray2Str(ref Engine.Data, 1);
                // $OUTDATA picks its source by AllowManualRead. When the flag is set, it reads the
                // whole of Engine.Data with no offset; otherwise it reads the separate
                // Script.OutData string. The flag is checked on every access, so flipping it
                // between a write and a read makes the read look at the other store.
                if (Name == "$OUTDATA") return (Engine.EngineInfo.AllowManualRead
                                                   ? Engine.CharArray2Str(ref Engine.Data)
                                                   : Script.OutData);
                // $DATA and $OUTDATA return before this switch, so they are not cases in it.
                switch (Name)
                {
                    case "$PREVDATA":	        return Engine.CharArray2Str(ref Engine.PrevData, 1);
                    case "$READLINES":	        return Engine.ReadLines;
                    case "$CFGINPFILETYPE":	    return Engine.EngineInfo.InpFileType;
                    case "$CFGHTMLDELIMLINESEPARATOR": return Engine.EngineInfo.HtmlDelimLineSeparator;
                    case "$CFGOUTFILETYPE":	    return Engine.EngineInfo.OutFileType;
                    case "$CFGCAPTIONX":	    return Engine.EngineInfo.CaptionX;
                    case "$CFGHINTX":	        return Engine.EngineInfo.HintX;
                    case "$CFGCAPTIONY":	    return Engine.EngineInfo.CaptionY;
                    case "$CFGHINTY":	        return Engine.EngineInfo.HintY;
                    case "$CFGCAPTIONZ":	    return Engine.EngineInfo.CaptionZ;
                    case "$CFGHINTZ":	        return Engine.EngineInfo.HintZ;
                    case "$CFGDEFAULTIFN":	    return Engine.EngineInfo.DefaultIFN;
                    case "$CFGDEFAULTOFN":	    return Engine.EngineInfo.DefaultOFN;
                    case "$CFGDELIMITER":	    return Engine.EngineInfo.Delimiter;
                    case "$CFGOUTPUTFILEMASK":  return Engine.EngineInfo.OutputFileMask;
                    case "$CFGODBCCONNECTION":  return Engine.EngineInfo.OdbcConnStr;
                    case "$CFGRECLEN":	        return Script.Cfg.RecLen;
                    case "$CFGENABLEOPTIONX":   return Script.Cfg.EnableOptionX;
                    case "$CFGENABLEOPTIONY":   return Script.Cfg.EnableOptionY;
                    case "$CFGENABLEOPTIONZ":   return Script.Cfg.EnableOptionZ;
                    case "$CFGSUPPORTFILES":    return Script.Cfg.SupportFiles;
                    case "$CFGCOPYRIGHT":	    return Script.Cfg.Copyright;
                    case "$CFGVERSION":	        return Script.Cfg.Version;
                    case "$CFGPROGRAMMER":	    return Script.Cfg.Programmer;
                    case "$CFGEMAIL":	        return Script.Cfg.Email;
                    case "$CFGLICENSE":	        return Script.Cfg.License;
                    case "$CFGSHOWPPSNOTE":	    return Engine.ShowPPSNoteMsg;
                    case "$ACTUALIFN":	        return Engine.ActualIFN;
                    case "$ACTUALOFN":	        return Engine.ActualOFN;
                    case "$BYTESOUTCOUNT":	    return Engine.BytesOutCount;
                    // $CAPTIONX, $CAPTIONY and $CAPTIONZ are aliases of $CFGCAPTIONX, $CFGCAPTIONY
                    // and $CFGCAPTIONZ: both names reach the same EngineInfo members.
                    case "$CAPTIONX":	        return Engine.EngineInfo.CaptionX;
                    case "$CAPTIONY":	        return Engine.EngineInfo.CaptionY;
                    case "$CAPTIONZ":	        return Engine.EngineInfo.CaptionZ;
                    case "$COMPARE":	        return Script.DollarCompare;
                    case "$ENDOFDATA":	        return Engine.YNEndOfData;
                    case "$IFNMASK":	        return Engine.IFNMask;
                    case "$INPUTFILEBYTES":	    return Engine.InputFileBytes;
                    case "$IGNORE":	            return Script.DollarIgnore;
                    case "$NOTDEFINED":	        return Script.DollarNotDefined;
                    case "$OPTIONX":	        return Engine.OptionX;
                    case "$OPTIONY":	        return Engine.OptionY;
                    case "$OPTIONZ":	        return Engine.OptionZ;
                    case "$OUTCSVREC":	        return Engine.OutCSVRec;
                    case "$STEPNAME":	        return Engine.StepName;
                    case "$APPENDINGOUTPUT":	return Engine.YNAppendingOutput;
                    case "$CLIPBOARDOUTPUT":	return Engine.YNClipboardOutput;
                    case "$SUCCESS":	        return Script.DollarSuccess;
                    case "$TESTMODE":	        return Engine.YNTestMode;
                    case "$WILDCARDING":	    return Engine.YNWildcarding;
                    case "$SCRAMBLED":	        return Script.YNScrambled;
                    case "$ENCRYPTED":	        return Script.YNEncrypted;
                    // Only the three literal names $APPPARMS(1) to $APPPARMS(3) are recognised,
                    // mapping to indices 1 to 3 of Script.AppParms. The index is not parsed, so
                    // "$APPPARMS(4)" falls through to Holder.
                    case "$APPPARMS(1)":	    return Script.AppParms[1];
                    case "$APPPARMS(2)":	    return Script.AppParms[2];
                    case "$APPPARMS(3)":	    return Script.AppParms[3];
                }
                // A special variable with an unlisted name reads Holder, just like an ordinary
                // one.
                return Holder;
            }

            set
            {
                if (IsSpecialVar == false)
                    Holder = value;
                else
                {
                    // The "\0" prefix lines the stored array up with the getter's offset of 1.
                    // Writing "ABC" stores four characters: NUL, then A, B and C.
                    if (Name == "$DATA") Engine.Data = ("\0" + value).ToCharArray();
                    // With AllowManualRead set, the text goes into Engine.Data without the "\0"
                    // prefix that $DATA adds. It then reads back whole through $OUTDATA, while
                    // $DATA, reading from index 1, would give "BC" for "ABC". The value must be
                    // non-null here, because ToCharArray is called on it.
                    if (Name == "$OUTDATA")
                    {
                        if (Engine.EngineInfo.AllowManualRead)
                            Engine.Data = value.ToCharArray();
                        else Script.OutData = value;
                    }
                    // $DATA and $OUTDATA are not cases here, so after the writes above, the
                    // default case also stores the value in Holder for them.
                    switch (Name)
                    {
                        // Like $DATA, $PREVDATA gets a "\0" prefix, since the getter reads it
                        // from index 1. A write of "ABC" therefore reads back as "ABC".
                        case "$PREVDATA":	            Engine.PrevData = ("\0" + value).ToCharArray(); break;
                        case "$READLINES":	            Engine.ReadLines = value; break;
                        case "$CFGINPFILETYPE":	        Engine.EngineInfo.InpFileType = value; break;
                        case "$CFGHTMLDELIMLINESEPARATOR": Engine.EngineInfo.HtmlDelimLineSeparator = value; break;
                        case "$CFGOUTFILETYPE":	        Engine.EngineInfo.OutFileType = value; break;
                        case "$CFGCAPTIONX":	        Engine.EngineInfo.CaptionX = value; break;
                        case "$CFGHINTX":	            Engine.EngineInfo.HintX = value; break;
                        case "$CFGCAPTIONY":	        Engine.EngineInfo.CaptionY = value; break;
                        case "$CFGHINTY":	            Engine.EngineInfo.HintY = value; break;
                        case "$CFGCAPTIONZ":	        Engine.EngineInfo.CaptionZ = value; break;
                        case "$CFGHINTZ":	            Engine.EngineInfo.HintZ = value; break;
                        case "$CFGDEFAULTIFN":	        Engine.EngineInfo.DefaultIFN = value; break;
                        case "$CFGDEFAULTOFN":	        Engine.EngineInfo.DefaultOFN = value; break;
                        case "$CFGDELIMITER":	        Engine.EngineInfo.Delimiter = value; break;
                        case "$CFGOUTPUTFILEMASK":      Engine.EngineInfo.OutputFileMask = value; break;
                        case "$CFGODBCCONNECTION":      Engine.EngineInfo.OdbcConnStr = value; break;
                        case "$CFGRECLEN":	            Script.Cfg.RecLen = value; break;
                        case "$CFGENABLEOPTIONX":	    Script.Cfg.EnableOptionX = value; break;
                        case "$CFGENABLEOPTIONY":	    Script.Cfg.EnableOptionY = value; break;
                        case "$CFGENABLEOPTIONZ":	    Script.Cfg.EnableOptionZ = value; break;
                        case "$CFGSUPPORTFILES":	    Script.Cfg.SupportFiles = value; break;
                        case "$CFGCOPYRIGHT":	        Script.Cfg.Copyright = value; break;
                        case "$CFGVERSION":	            Script.Cfg.Version = value; break;
                        case "$CFGPROGRAMMER":	        Script.Cfg.Programmer = value; break;
                        case "$CFGEMAIL":	            Script.Cfg.Email = value; break;
                        case "$CFGLICENSE":	            Script.Cfg.License = value; break;
                        case "$CFGSHOWPPSNOTE":	        Engine.ShowPPSNoteMsg = value; break;
                        case "$ACTUALIFN":	            Engine.ActualIFN = value; break;
                        case "$ACTUALOFN":	            Engine.ActualOFN = value; break;
                        case "$BYTESOUTCOUNT":	        Engine.BytesOutCount = value; break;
                        case "$CAPTIONX":	            Engine.EngineInfo.CaptionX = value; break;
                        case "$CAPTIONY":	            Engine.EngineInfo.CaptionY = value; break;
                        case "$CAPTIONZ":	            Engine.EngineInfo.CaptionZ = value; break;
                        case "$COMPARE":	            Script.DollarCompare = value; break;
                        case "$ENDOFDATA":	            Engine.YNEndOfData = value; break;
                        case "$IFNMASK":	            Engine.IFNMask = value; break;
                        case "$INPUTFILEBYTES":	        Engine.InputFileBytes = value; break;
                        case "$IGNORE":	                Script.DollarIgnore = value; break;
                        case "$NOTDEFINED":	            Script.DollarNotDefined = value; break;
                        case "$OPTIONX":	            Engine.OptionX = value; break;
                        case "$OPTIONY":	            Engine.OptionY = value; break;
                        case "$OPTIONZ":	            Engine.OptionZ = value; break;
                        case "$OUTCSVREC":	            Engine.OutCSVRec = value; break;
                        case "$STEPNAME":	            Engine.StepName = value; break;
                        case "$APPENDINGOUTPUT":	    Engine.YNAppendingOutput = value; break;
                        case "$CLIPBOARDOUTPUT":	    Engine.YNClipboardOutput = value; break;
                        case "$SUCCESS":	            Script.DollarSuccess = value; break;
                        case "$TESTMODE":	            Engine.YNTestMode = value; break;
                        case "$WILDCARDING":	        Engine.YNWildcarding = value; break;
                        case "$SCRAMBLED":	            Script.YNScrambled = value; break;
                        case "$ENCRYPTED":	            Script.YNEncrypted = value; break;
                        // As in the getter, only these three exact names reach Script.AppParms.
                        case "$APPPARMS(1)":	        Script.AppParms[1] = value; break;
                        case "$APPPARMS(2)":	        Script.AppParms[2] = value; break;
                        case "$APPPARMS(3)":	        Script.AppParms[3] = value; break;
                        // Unlisted special names keep their value in Holder, so each acts as an
                        // ordinary variable private to this TValue instance rather than as shared
                        // state.
                        default	: 		                Holder = value; break;
                    }
                }
            }
        }
    }
}
