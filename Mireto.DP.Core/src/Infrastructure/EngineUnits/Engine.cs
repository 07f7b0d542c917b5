/*
 * Holds the engine's shared static state: input, output and log file handles, byte and line
 * counters, run flags, and a scratch byte buffer, CvtTypArray, that the CvtTyp properties read and
 * write as different binary number types. It also declares the engine's events and the helpers
 * that check script parameters. Every error path ends in Crash, which sets Abend and EngineError
 * and then throws EParse. CmdCrash, the date and time checkers, Tersify and the numeric helpers
 * all reach Crash that way and use ParseCmd to name the current command. Because the state is
 * static, all callers share one engine at a time. The numeric helpers check Always.ValRetCode
 * after each Val call to decide whether parsing failed.
 */
namespace Mireto.DP.Core.Infrastructure.EngineUnits
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Threading;

    using PSCore.Common.EventArguments;

    using Mireto.DP.Core.Common.EventArguments;
    using Mireto.DP.Core.Helpers;
    using Mireto.DP.Core.Helpers.AlwaysUnits;
    using Mireto.DP.Core.Infrastructure.EngineUnits.Enums;
    using Mireto.DP.Core.Infrastructure.EngineUnits.Enums.Commands;
    using Mireto.DP.Core.Infrastructure.EngineUnits.Exceptions;
    using Mireto.DP.Core.Localization;

    using CoreDpPrivileges = PSCore.CoreDpPrivileges.Privileges;
    using TStringBuilderXL = System.Text.StringBuilder;

    public partial class Engine
    {
        #region Internal variable declarations

        private const string R10S_REG_EX_TEMPLATE = "^[^(;)]+{0} .+ '{1}' .+";
        private const int NEXT_VAL_BYTES_COUNT = 20;

        /// <summary>
        /// Scanner flags and the tag buffer are static, so they keep their values from one call to
        /// the next until code resets them.
        /// </summary>
        private static bool m_isWriteable;
        private static bool m_isTagStarted;
        private static bool m_isQuotes;
        private static bool m_isDoubleQuotes;
        private static bool m_isRawArea;
        private static bool m_attrInitStarted;
        private static StringBuilder m_Tag;

        /// <summary>
        /// Nullable so that "no previous character" can be told apart from every real char value.
        /// </summary>
        private static char? m_previousChar;

        #endregion Internal variable declarations

        #region Public variable declarations

        /// <summary>
        /// 16384 bytes, which is 16 KiB.
        /// </summary>
        public const int BuffSize = 16384;
        public const string EngineInit = "EngineInit";
        public const string FileClipboard = "Clipboard";
        public const string FileNone = "None";
        public const int MaxDataSize = 2048000;
        public const int MaxReadSize = 2048000000;
        public const int NumComparisons = 32;
        public const string ProductName = "Data Parse Engine";

        // ****** Exceptions *****

        private static Exception m_downloadException;

        // ****** internal variables *****

        private static EventHandler m_abortAll;
        /// <summary>
        /// Backing delegates for the events declared below; the add and remove accessors change
        /// only these fields.
        /// </summary>
        private static EventHandler<DownloadProgressEventArgs> m_downloadProgressChanged;
        private static EventHandler<MessageEventArgs> m_showNoteMessage;

        /// <summary>
        /// Set to true by Crash just before it throws, so handlers that catch EParse can tell that
        /// a crash happened.
        /// </summary>
        public static bool Abend;
        public static long ApparentBytesIn;
        public static bool AppendingOutput;
        public static List<TBookmark> Bookmarks;
        private static long ReadForPosition;
        public static int BuffCount;
        public static int BuffPtr;
        private static long m_bytesIn;
        /// <summary>
        /// The setter stores the new value first and then checks it, so the counter keeps the
        /// oversized value when EParseStop is thrown. The message divides the limit by 1048576 to
        /// show it in MiB; for example, a limit of 104857600 bytes is shown as 100.
        /// </summary>
        public static long BytesIn
        {
            get
            {
                return m_bytesIn;
            }
            set
            {
                m_bytesIn = value;
                if (m_bytesIn > CoreDpPrivileges.MaxInputFileSize)
                    throw new EParseStop(
                        string.Format(CoreResources.Too_Large_File_Processing_Stoped, (CoreDpPrivileges.MaxInputFileSize / 1048576)));
            }
        }
        public static long BytesOut;
        public static long LinesOutCount;
        public static int Char1_To;
        public static bool ClipboardOutput;
        /// <summary>
        /// Once a reader is open, this reports the StreamReader's CurrentEncoding, which can change
        /// after the first read if a byte order mark is found.
        /// </summary>
        public static Encoding CurrentEncoding
        {
            get
            {
                // Encoding.Default is used while no input reader is open.
                return (srInpF == null || !InpFOpen) ? Encoding.Default : srInpF.CurrentEncoding;
            }
        }

        public static bool DoRounding;
        public static bool EndOfData;
        public static bool EngineCancelled;
        public static TEngineInfo EngineInfo;
        public static bool EngineOpen;
        public static int ErrorLineScript;
        public static bool Found_Null;
        public static bool FromNotNull;
        public static TSearchStack IFSearchStack;
        public static FileInfo InpF;
        public static bool InpFOpen;
        public static long InputFileSize;
        public static TFileFormat InputFormat;
        public static bool InternalCalling;
        public static FileInfo LogMsgFile;
        public static bool LogMsgFileOpen;
        public static bool LogMsgOkayLF;
        public static bool NoneInput;
        public static bool NoneOutput;
        public static bool OutCSVFirst;
        public static bool OutCSVShowing;
        public static FileInfo OutF;
        public static bool OutFOpen;
        public static TFileFormat OutputFormat;
        public static TParseCmd ParseCmd;
        public static int PosFrom;
        public static int PosTo;
        public static StreamReader srInpF;
        public static StreamWriter swLogMsgFile;
        public static StreamWriter swOutF;
        public static bool TestMode;
        public static bool ToNotNull;
        public static bool Wildcarding;

        // **** buffers ****

        public static byte CvtTypByte
        {
            // All CvtTyp properties share the static CvtTypArray. Setters write from index 0 and
            // leave later bytes alone, so writing one type and reading another reinterprets the
            // same bytes. Setters use BitConverter, which follows the machine's byte order, while
            // the integer getters rebuild values as little-endian sums, so the two agree on
            // little-endian hosts.
            get
            {
                return CvtTypArray[0];
            }
            set
            {
                // The value is widened to short and only its first byte is stored; for example,
                // 200 becomes bytes C8 00, and 0xC8 is stored.
                byte[] byteArray = BitConverter.GetBytes((short)value);
                CvtTypArray[0] = byteArray[0];
            }
        }
        public static sbyte CvtTypShortInt
        {
            get
            {
                // Casting the byte to sbyte reinterprets its high bit as the sign, so 0xFF reads
                // back as -1.
                return (sbyte)CvtTypArray[0];
            }
            set
            {
                // Setting -1 gives short bytes FF FF, and storing the first byte puts 0xFF back in
                // the buffer.
                byte[] byteArray = BitConverter.GetBytes((short)value);
                CvtTypArray[0] = byteArray[0];
            }
        }
        public static ushort CvtTypWord
        {
            get
            {
                // Little-endian: byte 0 plus byte 1 times 256, so the bytes 0x34 0x12 read as
                // 0x1234, which is 4660.
                return (ushort)(((ushort)(CvtTypArray[0])) +
                                       ((ushort)(CvtTypArray[1])) * 256);
            }
            set
            {
                byte[] byteArray = BitConverter.GetBytes(value);
                for (int i = 0; i <= byteArray.Length - 1; i++)
                    CvtTypArray[i] = byteArray[i];
            }
        }
        public static short CvtTypSmallInt
        {
            get
            {
                // The same unsigned sum is narrowed to short, so the bytes FF FF give 65535, which
                // becomes -1.
                return (short)(((ushort)(CvtTypArray[0])) +
                                        ((ushort)(CvtTypArray[1])) * 256);
            }
            set
            {
                byte[] byteArray = BitConverter.GetBytes(value);
                for (int i = 0; i <= byteArray.Length - 1; i++)
                    CvtTypArray[i] = byteArray[i];
            }
        }
        public static uint CvtTypCardinal
        {
            get
            {
                // Four bytes are weighted by powers of 256, lowest byte first, and computed in
                // uint arithmetic.
                return (uint)(CvtTypArray[0] +
            CvtTypArray[1] * 256u + CvtTypArray[2] * 256u * 256u + CvtTypArray[3] * 256u * 256u * 256u);
            }
            set
            {
                byte[] byteArray = BitConverter.GetBytes(value);
                for (int i = 0; i <= byteArray.Length - 1; i++)
                    CvtTypArray[i] = byteArray[i];
            }
        }
        public static int CvtTypInteger
        {
            get
            {
                // Computed in int arithmetic, so when byte 3 is 128 or more the top term wraps
                // negative; the bytes FF FF FF FF sum to -1.
                return (CvtTypArray[0] + CvtTypArray[1] * 256 + CvtTypArray[2] * 256 * 256 + CvtTypArray[3] * 256 * 256 * 256);
            }
            set
            {
                byte[] byteArray = BitConverter.GetBytes(value);
                for (int i = 0; i <= byteArray.Length - 1; i++)
                    CvtTypArray[i] = byteArray[i];
            }
        }
        public static long CvtTypInt64
        {
            get
            {
                // Each byte is cast to long before it is multiplied, so the first seven terms
                // cannot overflow int; the top term wraps into the sign, as with CvtTypInteger.
                return (long)CvtTypArray[0] +
                        (long)CvtTypArray[1] * 256 +
                        (long)CvtTypArray[2] * 256 * 256 +
                        (long)CvtTypArray[3] * 256 * 256 * 256 +
                        (long)CvtTypArray[4] * 256 * 256 * 256 * 256 +
                        (long)CvtTypArray[5] * 256 * 256 * 256 * 256 * 256 +
                        (long)CvtTypArray[6] * 256 * 256 * 256 * 256 * 256 * 256 +
                        (long)CvtTypArray[7] * 256 * 256 * 256 * 256 * 256 * 256 * 256;
            }
            set
            {
                byte[] byteArray = BitConverter.GetBytes(value);
                for (int i = 0; i <= byteArray.Length - 1; i++)
                    CvtTypArray[i] = byteArray[i];
            }
        }
        public static float CvtTypSingle
        {
            get
            {
                // The first four bytes are copied out and decoded as an IEEE single by
                // BitConverter.
                var tempSingle = new byte[]{CvtTypArray[0],
                            CvtTypArray[1], CvtTypArray[2], CvtTypArray[3]};
                return BitConverter.ToSingle(tempSingle, 0);
            }
            set
            {
                byte[] byteArray = BitConverter.GetBytes(value);
                for (int i = 0; i <= byteArray.Length - 1; i++)
                    CvtTypArray[i] = byteArray[i];
            }
        }

        public static double CvtTypReal48
        {
            get
            {
                byte[] byteArray = {CvtTypArray[0],
                       CvtTypArray[1], CvtTypArray[2], CvtTypArray[3], CvtTypArray[4], CvtTypArray[5]};
                // A zero exponent byte means the value is 0.0, whatever the other five bytes hold.
                if (byteArray[0] == 0)
                    return 0.0;
                else
                {
                    // The exponent bias is 129, so the exponent byte 0x81 (129) means 2^0.
                    double exponent = (double)(byteArray[0] - 129);
                    double mantissa;
                    mantissa = 0.0;
                    // Each step adds a byte and then divides by 256 (0.00390625), so byte 1 ends
                    // up least significant.
                    for (int i = 1; i <= 4; i++)
                    {
                        mantissa = mantissa + byteArray[i];
                        mantissa *= 0.00390625;
                    }
                    // The low 7 bits of byte 5 are the top of the fraction; multiplying by 1/128
                    // (0.0078125) scales the fraction below 1, and adding 1 restores the hidden
                    // leading bit. For example, byte 5 = 0x40 gives 64/128 = 0.5, so the mantissa
                    // is 1.5.
                    mantissa = mantissa + (byteArray[5] & 127);
                    mantissa = mantissa * (0.0078125);
                    mantissa = mantissa + 1;
                    // Bit 7 of byte 5 is the sign; the bytes 81 00 00 00 00 80 decode to -1.0.
                    if ((byteArray[5] & 128) != 0)
                        mantissa = -mantissa;
                    return mantissa * Math.Pow(2, exponent);
                }
            }
            // The double's sign bit goes to bit 47, its fraction bits from 13 upward go to bits
            // 8-46, and the low 8 bits of its exponent go to byte 0, rebiased from 1023 to 129
            // (zero keeps exponent 0). The six resulting bytes then overwrite the start of
            // CvtTypArray.
            set
            {
                byte[] byteArray = BitConverter.GetBytes(value);
                var bitArray1 = new BitArray(byteArray);
                var bitArray2 = new BitArray(48);

                // Copies the double's fraction bits 13..51 into bits 8..46; the double's lowest 13
                // fraction bits are dropped.
                int i1 = 13;
                int k1 = 8;
                while (k1 < 47)
                {
                    bitArray2[k1] = bitArray1[i1];
                    ++i1;
                    ++k1;
                }
                // Copies the double's exponent bits 52..59, its low 8 exponent bits, into bits
                // 0..7.
                i1 = 52;
                int k2 = 0;
                while (k2 < 8)
                {
                    bitArray2[k2] = bitArray1[i1];
                    ++i1;
                    ++k2;
                }
                bitArray2[47] = bitArray1[63];
                byte[] tempByte = BitArrayToByteArray(bitArray2);
                // Rebias computed in int and truncated to a byte: for 1.0 the stored exponent 1023
                // has low byte 255, and 255 + 129 - 1023 = -639, which truncates to 129 (0x81).
                // That matches the getter's bias.
                tempByte[0] = value == 0 ? (byte)0 : (byte)(tempByte[0] + 129 - 1023);
                for (var i = 0; i <= tempByte.Length - 1; i++)
                    CvtTypArray[i] = tempByte[i];
            }
        }

        public static double CvtTypDouble
        {
            get
            {
                // Reads the first eight bytes as an IEEE double in the machine's byte order.
                byte[] tempDouble = { CvtTypArray[0], CvtTypArray[1],
                           CvtTypArray[2], CvtTypArray[3], CvtTypArray[4], CvtTypArray[5],
                           CvtTypArray[6], CvtTypArray[7]};
                return BitConverter.ToDouble(tempDouble, 0);
            }
            set
            {
                byte[] byteArray = BitConverter.GetBytes(value);
                for (var i = 0; i <= byteArray.Length - 1; i++)
                    CvtTypArray[i] = byteArray[i];
            }
        }
        public static double CvtTypExtended
        {
            get
            {
                // Reads bits up to index 79, so CvtTypArray must hold at least ten bytes;
                // otherwise the BitArray indexer throws.
                var bitArray1 = new BitArray(CvtTypArray);
                var bitArray2 = new BitArray(64);

                int k2 = 0;
                int i2 = 11;
                // Bits 11..62 of the buffer become the double's 52 fraction bits 0..51.
                for (int k1 = i2; k1 < 63; k1++)
                {
                    bitArray2[k2] = bitArray1[k1];
                    ++k2;
                }
                // Bits 68..79 become the double's bits 52..63, which are the exponent and sign;
                // buffer bits 0..10 and 63..67 are ignored.
                i2 = 68;
                for (; k2 < 64; i2++)
                {
                    bitArray2[k2] = bitArray1[i2];
                    ++k2;
                }
                byte[] byteArray = BitArrayToByteArray(bitArray2);

                return BitConverter.ToDouble(byteArray, 0);
            }
            set
            {
                byte[] byteArray = BitConverter.GetBytes(value);
                var bitArray1 = new BitArray(byteArray);
                var bitArray2 = new BitArray(80);

                // Mirror of the getter: double bits 0..51 go to bits 11..62 and bits 52..63 go to
                // 68..79, so a set followed by a get returns the same double. Bits 0..10 and
                // 63..67 stay zero.
                int k2 = 0;
                int i2 = 11;
                for (; i2 < 63; i2++)
                {
                    bitArray2[i2] = bitArray1[k2];
                    ++k2;
                }
                i2 = 68;
                for (; k2 < 64; i2++)
                {
                    bitArray2[i2] = bitArray1[k2];
                    ++k2;
                }
                // Writes ten bytes, one more than any other CvtTyp setter.
                byte[] tempByte = BitArrayToByteArray(bitArray2);
                for (var i = 0; i <= tempByte.Length - 1; i++)
                    CvtTypArray[i] = tempByte[i];
            }
        }
        public static decimal CvtTypCurrency
        {
            get
            {
                // Stored as an Int64 scaled by 10000, so 12345 reads back as 1.2345.
                var tempint64 = BitConverter.ToInt64(CvtTypArray, 0);
                return (decimal)tempint64 / 10000;
            }
            set
            {
                // Scaling by 10000 and casting to long truncates toward zero: 1.23456 becomes
                // 12345.6 and then 12345. A decimal that is out of range for long makes the cast
                // throw OverflowException.
                var convert1 = value * 10000;
                var convert2 = (long)convert1;
                byte[] byteArray = BitConverter.GetBytes(convert2);
                for (var i = 0; i <= byteArray.Length - 1; i++)
                    CvtTypArray[i] = byteArray[i];
            }
        }

        #endregion

        #region Global event handling declarations

        // Events

        #region AbortAll

        public static event EventHandler AbortAll
        {
            // Synchronized on a static accessor locks on the type, so concurrent subscribe and
            // unsubscribe calls do not lose delegates.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_abortAll += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_abortAll -= value; }
        }

        #endregion

        #region DownloadProgress

        public static event EventHandler<DownloadProgressEventArgs> DownloadProgressChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_downloadProgressChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_downloadProgressChanged -= value; }
        }

        #endregion

        #region GuiMessage

        public static event EventHandler<MessageEventArgs> ShowNoteMessage
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_showNoteMessage += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_showNoteMessage -= value; }
        }

        #endregion

        #endregion Global event handling declarations

        #region Public methods

        /// <summary>
        /// Keeps EndOfData and its Y/N text form, YNEndOfData, in step; assigning EndOfData
        /// directly would leave the text stale.
        /// </summary>
        public static void SetEndOfData(bool yn)
        {
            EndOfData = yn;
            YNEndOfData = Strings.BooleanToYN(yn);
        }

        /// <summary>
        /// Formats a parameter for error messages. A_Variable is replaced by fixed text; anything
        /// up to 70 characters is quoted; longer values are cut to their first 52 characters and
        /// shown with their full length. For example, a 100-character value shows 52 characters and
        /// the number 100.
        /// </summary>
        public static string FitParm(string testparm)
        {
            string fitparm;
            if (testparm == A_Variable)
            {
                fitparm = EngineRes.VariableBeingSet;
                return fitparm;
            }
            var testparm_len = testparm.Length;
            if (testparm.Length <= 70)
                fitparm = string.Format("'{0}'", testparm);
            else
            {
                testparm = testparm.Substring(0, 52);
                fitparm = string.Format(EngineRes.EngineFitParm, testparm, testparm_len);
            }
            return fitparm;
        }

        public static void Crash(TEngineError errorlevel, string explanation)
        {
            Crash(errorlevel, explanation, "");
        }

        public static void Crash(TEngineError errorlevel, string explanation, string details)
        {
            Crash(errorlevel, explanation, details, null);
        }
        /// <summary>
        /// Sets Abend and EngineError before it throws, so they are visible to whoever catches the
        /// EParse. The message is the explanation, a blank line, then the details. This method
        /// never returns normally, and its callers rely on that.
        /// </summary>
        public static void Crash(TEngineError errorlevel, string explanation, string details, string matchRegex)
        {
            Abend = true;
            EngineError = errorlevel;
            throw new EParse(explanation + "\r\n\r\n" + details)
            {
                MatchRegex = matchRegex
            };
        }

        public static void CmdCrash(TEngineError errorlevel, string msg, params object[] parms)
        {
            CmdCrash(errorlevel, msg, parms, null);
        }

        /// <summary>
        /// The command name comes from ParseCommands indexed by the current ParseCmd. Each
        /// parameter is listed with a 1-based number through FitParm. With an empty array,
        /// GetUpperBound(0) is -1 and no parameters are listed.
        /// </summary>
        public static void CmdCrash(TEngineError errorlevel, string msg, object[] parms, string matchRegex)
        {
            var cmd = ParseCommands[(int)ParseCmd];
            TStringBuilderXL sb = new TStringBuilderXL(EngineRes.Parameters);
            for (var i = 0; i <= parms.GetUpperBound(0); i++)
            {
                string pp = parms[i].ToString();
                sb.AppendFormat(EngineRes.Parm, "\r\n", (i + 1), FitParm(pp));
            }
            Crash(errorlevel, string.Format(EngineRes.ErrorIn, cmd.Name, "\r\n\r\n") + msg, sb.ToString(), matchRegex);
        }

        public static int GetInteger(string value)
        {
            // An empty string is taken as 0 and skips numeric validation.
            if (value == string.Empty)
            {
                return 0;
            }
            int num = 0;
            Val(value, ref num, Always.ValRetCode);
            if (Always.ValRetCode != 0)
            {
                Crash(TEngineError.EE_NumericExpected, string.Format(EngineRes.ErrorIn, ParseCommands[(int)ParseCmd].Name, "\r\n\r\n") + string.Format(EngineRes.Non_Numeric_Value_Specified, value), EngineRes.AnIntegerNumericValueWasExpected);
            }
            return num;
        }

        /// <summary>
        /// Parses year, month and day text into ushorts, crashing through CmdCrash on bad input.
        /// Empty parts count as "0", and the year may have one leading apostrophe.
        /// </summary>
        public static void StringYMDtoWords(string yyyy, string mm, string dd, ref ushort y, ref ushort m, ref ushort d)
        {
            yyyy = yyyy.Trim();
            if (yyyy == string.Empty)
            {
                yyyy = "0";
            }
            if (yyyy[0] == '\'')
            {
                yyyy = yyyy.Remove(0, 1);
            }
            mm = mm.Trim();
            if (mm == string.Empty)
            {
                mm = "0";
            }
            dd = dd.Trim();
            if (dd == string.Empty)
            {
                dd = "0";
            }
            if (yyyy[0] == '-' || mm[0] == '-' || dd[0] == '-')
            {
                CmdCrash(TEngineError.EE_BadParm, EngineRes.NegativeDateDataIsNotSupported, new string[]
				{
					yyyy,
					mm,
					dd
				});
            }
            // The three Val calls are chained: once one sets a nonzero return code, the rest are
            // skipped and a single non-numeric error is raised.
            Val(yyyy, ref y, Always.ValRetCode);
            if (Always.ValRetCode == 0)
            {
                Val(mm, ref m, Always.ValRetCode);
            }
            if (Always.ValRetCode == 0)
            {
                Val(dd, ref d, Always.ValRetCode);
            }
            if (Always.ValRetCode != 0)
            {
                CmdCrash(TEngineError.EE_BadParm, EngineRes.NonnumericDateData, new string[]
				{
					yyyy,
					mm,
					dd
				});
            }
            // Two-digit years pivot at 80: 85 becomes 1985, 79 becomes 2079 and 0 becomes 2000.
            // Years 100..1899 and years above 9999 are rejected.
            if (y < 100)
            {
                if (y >= 80)
                {
                    y += 1900;
                }
                else
                {
                    y += 2000;
                }
            }
            else
            {
                if (y <= 1899)
                {
                    CmdCrash(TEngineError.EE_BadParm, EngineRes.CannotHandleYearValuesOf1899OrEarlier, new string[]
					{
						yyyy,
						mm,
						dd
					});
                }
                if (y > 9999)
                {
                    CmdCrash(TEngineError.EE_BadParm, EngineRes.CannotHandleYearValuesGreaterThan9999, new string[]
					{
						yyyy,
						mm,
						dd
					});
                }
            }
            // Only upper bounds are checked, so a month or day of 0 is accepted.
            if (m > 12)
            {
                CmdCrash(TEngineError.EE_BadParm, string.Format(EngineRes.ImpossibleMonthValue, m), new string[]
				{
					yyyy,
					mm,
					dd
				});
            }
            if (d > 31)
            {
                CmdCrash(TEngineError.EE_BadParm, string.Format(EngineRes.ImpossibleDayValue, d), new string[]
				{
					yyyy,
					mm,
					dd
				});
            }
        }

        /// <summary>
        /// Adds a note that the command may also include date values, then crashes with the three
        /// time parts as parameters.
        /// </summary>
        public static void StringHMStoWords_boink(TEngineError errlevel, string msg, string hh, string mn, string ss)
        {
            CmdCrash(errlevel, msg + "\r\n" + EngineRes.CommandMayAlsoIncludeDateValues, new string[]
			{
				hh,
				mn,
				ss
			});
        }

        /// <summary>
        /// Mirrors StringYMDtoWords for hours, minutes and seconds, with empty parts counting as 0.
        /// The limits are inclusive, so 24 hours and 60 minutes or seconds are accepted.
        /// </summary>
        public static void StringHMStoWords(string hh, string mn, string ss, ref ushort h, ref ushort m, ref ushort s)
        {
            hh = hh.Trim();
            if (hh == string.Empty)
            {
                hh = "0";
            }
            mn = mn.Trim();
            if (mn == string.Empty)
            {
                mn = "0";
            }
            ss = ss.Trim();
            if (ss == string.Empty)
            {
                ss = "0";
            }
            if (hh[0] == '-' || mn[0] == '-' || ss[0] == '-')
            {
                StringHMStoWords_boink(TEngineError.EE_BadParm, EngineRes.NegativeTimeDataIsNotSupported, hh, mn, ss);
            }
            Val(hh, ref h, Always.ValRetCode);
            if (Always.ValRetCode == 0)
            {
                Val(mn, ref m, Always.ValRetCode);
            }
            if (Always.ValRetCode == 0)
            {
                Val(ss, ref s, Always.ValRetCode);
            }
            if (Always.ValRetCode != 0)
            {
                StringHMStoWords_boink(TEngineError.EE_BadParm, EngineRes.NonnumericTimeData, hh, mn, ss);
            }
            if (h > 24)
            {
                StringHMStoWords_boink(TEngineError.EE_BadParm, string.Format(EngineRes.ImpossibleHoursValue, h), hh, mn, ss);
            }
            if (m > 60)
            {
                StringHMStoWords_boink(TEngineError.EE_BadParm, string.Format(EngineRes.ImpossibleMinutesValue, m), hh, mn, ss);
            }
            if (s > 60)
            {
                StringHMStoWords_boink(TEngineError.EE_BadParm, string.Format(EngineRes.ImpossibleSecondsValue, s), hh, mn, ss);
            }
        }

        /// <summary>
        /// Turns space-separated option words into letter codes. The first pass keeps up to three
        /// leading characters of each given word, and a given word that matches nothing in
        /// word_list crashes with the list of available options. The second pass replaces each list
        /// word's prefix with the letter at the same position in letter_codes, and the result has
        /// its spaces removed and is upper-cased.
        /// </summary>
        public static string Tersify(string given, string letter_codes, string word_list)
        {
            string tersifyRet;
            if (given == string.Empty)
            {
                tersifyRet = string.Empty;
                return tersifyRet;
            }
            // The trailing space means the last word is ended by a space, like every other word.
            var given_M = new myString(given.ToUpper() + " ");

            int given_len = given_M.Length;

            TStringBuilderXL svp = new TStringBuilderXL();
            int i = 0;
            int j;
            string w;
            string s;
            string search;

            // Padding the list with spaces lets a search string that starts with a space match the
            // list's first word.
            var wordlist_M = new myString(string.Format(" {0} ", word_list.ToUpper()));
            int words_len = wordlist_M.Length;
            while (i < given_len)
            {
                j = Strings.FindFrom(i + 1, " ", ref given_M);
                w = given_M.Str.Substring(i + 1 - 1, j - i);
                i = j;
                if (w != " ")
                {
                    // Strip off subsequent letters and consider 
                    // only the first three letters.

                    if (w.Length < 3)
                    {
                        s = w;
                        search = string.Format(" {0} ", s);
                    }
                    else
                    {
                        s = w.Substring(0, 3);
                        search = " " + s;
                    }

                    // A result of 0 from myString.IndexOf is treated as no match.
                    if (wordlist_M.IndexOf(search) == 0)
                    {
                        Crash(TEngineError.EE_BadParm, string.Format(EngineRes.UnrecognizedWord, w.Trim(), ParseCommands[(int)ParseCmd].Name + given), string.Format(EngineRes.AvailableOptionsAre, word_list));
                    }
                    svp.AppendFormat(" {0}", s);
                }
            }

            int letters_len = letter_codes.Length;
            int n = 0;

            i = 1;
            // n advances once for each token taken from the list, including blank tokens, so the
            // nth token maps to letter_codes[n-1]. A list with more tokens than letters is an
            // internal crash.
            while (i < words_len)
            {
                n++;
                if (n > letters_len)
                {
                    Crash(TEngineError.EE_Impossible, "PE-TSFY", letter_codes);
                }
                j = Strings.FindFrom(i + 1, " ", ref wordlist_M);
                w = wordlist_M.Str.Substring(i + 1 - 1, j - i);
                i = j;
                if (w != " ")
                {
                    s = (w.Length > 3) ? w.Substring(0, 3) : w;
                    if (s != string.Empty)
                        svp = svp.Replace(s, letter_codes[n - 1].ToString());
                }
            }
            tersifyRet = svp.Replace(" ", "").ToString().ToUpper();
            return tersifyRet;
        }

        /// <summary>
        /// Tersify a single option and prohibit multiple options from being passed.
        /// </summary>
        public static char TersifyChar(string given, string letter_codes, string word_list)
        {
            char tersifyCharRet;
            // Anything other than exactly one resulting letter, whether zero or several, crashes.
            // The '?' assignment is never returned, because Crash always throws.
            string tersified_text = Tersify(given, letter_codes, word_list);
            if (tersified_text.Length != 1)
            {
                tersifyCharRet = '?';
                Crash(TEngineError.EE_BadParm, string.Format(EngineRes.ASingleOptionWasExpectedForThe, ParseCommands[(int)ParseCmd].Name), string.Format(EngineRes.TheOptionSpecifiedWas, given) + "\r\n" + string.Format(EngineRes.AvailableOptionsAre, word_list));
            }
            else
                tersifyCharRet = (tersified_text[0]);
            return tersifyCharRet;
        }

        public static string IncDec(string parm1, char operation, string parm2)
        {
            // An empty parameter counts as "0". Any operation other than '+' subtracts, so
            // IncDec("5", '-', "") returns "5" and IncDec("", '+', "3") returns "3".
            string check = string.Empty;
            long part1 = 0;
            string temp1 = parm1;
            if (temp1 == string.Empty)
                temp1 = "0";
            string temp2 = parm2;
            if (temp2 == string.Empty)
                temp2 = "0";
            bool numerr = false;
            long part2 = 1;
            // If parm1 fails to parse, parm2 is never parsed, and one error names both parameters.
            Val(temp1, ref part1, Always.ValRetCode);
            if (Always.ValRetCode != 0)
                numerr = true;
            else
            {
                Val(temp2, ref part2, Always.ValRetCode);
                if (Always.ValRetCode != 0)
                    numerr = true;
            }
            if (numerr)
            {
                CmdCrash(TEngineError.EE_BadParm, EngineRes.NonintegerOrNonnumericParameter, new string[]{
                    parm1,
                    parm2
                });
            }
            // Any exception from the arithmetic is reported as integer overflow.
            // ThreadAbortException has its own empty handler, so it is not turned into a Crash;
            // the runtime raises it again at the end of that catch, and check stays empty.
            try
            {
                check = operation == '+' ? (part1 + part2).ToString() : (part1 - part2).ToString();
            }
            catch (ThreadAbortException)
            {
            }
            catch
            {
                Crash(TEngineError.EE_Impossible, EngineRes.IntegerOverflow, string.Format(EngineRes.CouldNotCalculate, part1, operation, part2));
            }
            return check;
        }

        /// <summary>
        /// Blocks nesting: asking for internal calling while it is already on is an internal crash.
        /// Passing false always clears the flag.
        /// </summary>
        public static void InternalCall(bool internal_calling)
        {
            if (internal_calling && InternalCalling)
            {
                Crash(TEngineError.EE_Impossible, "PE-IC", ParseCommands[(int)ParseCmd].Name);
            }
            InternalCalling = internal_calling;
        }

        /// <summary>
        /// Matching ignores case because fmt is upper-cased first. fmtout is reset to ffmtUnknown
        /// on entry, so an unrecognised name leaves it unknown and the method returns false.
        /// </summary>
        public static bool GetFileFormat(ref TFileFormat fmtout, string fmt)
        {
            fmtout = TFileFormat.ffmtUnknown;
            fmt = fmt.ToUpper();
            switch (fmt)
            {
                case "DELIMITED":
                    fmtout = TFileFormat.ffmtDelimited;
                    break;
                case "TEXT":
                    fmtout = TFileFormat.ffmtText;
                    break;
                case "TEXTLF":
                    fmtout = TFileFormat.ffmtTextLF;
                    break;
                case "TEXTCR":
                    fmtout = TFileFormat.ffmtTextCR;
                    break;
                case "BINARY":
                    fmtout = TFileFormat.ffmtBinary;
                    break;
                case "HTMLDELIMITED":
                    fmtout = TFileFormat.ffmtHtmlDelimited;
                    break;
            }
            bool GetFileFormatRet = (fmtout != TFileFormat.ffmtUnknown);
            return GetFileFormatRet;
        }

        #endregion Public methods

        #region Private methods
        private static bool ReadNextData_html_delimited()
        {

            // A null result from the character reader means no further data, and the method
            // returns false.
            Data = ReadNextData_html_delimited_chars();

            return !(Data == null);
        }
        #endregion Private methods
    }
}
