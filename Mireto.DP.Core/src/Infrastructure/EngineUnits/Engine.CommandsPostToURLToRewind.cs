using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Media;
using System.Net;
using System.Net.Cache;
using System.Text;
using System.Threading;
using Mireto.DP.Core.Common.EventArguments;
using Mireto.DP.Core.Helpers;
using Mireto.DP.Core.Helpers.AlwaysUnits;
using Mireto.DP.Core.Infrastructure.EngineUnits.Enums;
using Mireto.DP.Core.Infrastructure.EngineUnits.Enums.Commands;
using Mireto.DP.Core.Localization;
using Mireto.DP.PSCore;

namespace Mireto.DP.Core.Infrastructure.EngineUnits
{
    //Engine directives here
    public partial class Engine
    {
        /// <summary>
        /// post or get data from a url
        /// </summary>
        /// <param name="url">the url to post/get data to/from</param>
        /// <param name="resultFileName">file name to optionally send the returned data into;
        ///  it must not exist yet</param>
        /// <param name="resultVarData">the returned data if no result_file is specified</param>
        /// <param name="postValue">the value to post; if empty, the function will send for the data at the url as opposed to posting the data to the url</param>
        /// <param name="cookieContainer">the cookie container to fetch and save cookies in</param>
        /// <param name="returnedHeader">the returned http header</param>
        /// <param name="allDataReceivedIndicator">set to 2 once the response has been read, otherwise 1</param>
        /// <param name="handledExcCode">the error code: 600-602 for a bad url, 700/701 for a bad or existing result file, the http status or 400 on a web error</param>
        public static void PostToURL(string url, string resultFileName, ref string resultVarData,
            string postValue, ref string cookieContainer, ref String returnedHeader, ref String allDataReceivedIndicator, ref string handledExcCode)
        {
            // The ref outputs are reset before any check, so an early error return leaves empty
            // data and "1" in the indicator.
            FileInfo resultFileInfo = null;
            resultVarData = string.Empty;
            allDataReceivedIndicator = "1";

            if (string.IsNullOrEmpty(url))
            {
                handledExcCode = "600"; //base url is empty
                return;
            }

            Uri outUrl;
            // Only absolute addresses pass; a relative path such as "/data" yields code 601.
            var isOk = Uri.TryCreate(url, UriKind.Absolute, out outUrl);
            if (!isOk)
            {
                handledExcCode = "601"; //base url is not an uri
                return;
            }

            // The file check happens before any request is sent, so a bad or existing result file
            // never causes network traffic.
            if (!string.IsNullOrEmpty(resultFileName))
            {
                try
                {
                    resultFileInfo = new FileInfo(resultFileName);
                }
                catch (NotSupportedException)
                {
                    handledExcCode = "700";
                    return;
                }
                // An existing file is never overwritten; the caller gets 701 and the file is left
                // untouched.
                if (resultFileInfo.Exists)
                {
                    handledExcCode = "701";
                    return;
                }
            }

            FileStream resultFilestrm = null;
            var output = new StringBuilder();
            const int buffSize = 16384;//16k 
            // The in-memory text is capped at the smaller of the privilege limit and 80% of free
            // RAM. With a limit of 100 MB and 50 MB free, at most 40 MB is kept as text while the
            // file can still receive up to 100 MB.
            var maxReadDataSizeInMemory = Math.Min(CoreDpPrivileges.Privileges.MaxInputFileSize, ApplicationSettings.FreeRamSize * 0.8);
            var maxFileSize = CoreDpPrivileges.Privileges.MaxInputFileSize;

            try
            {
                var webRequest = WebRequest.Create(outUrl);
                // WebRequest.Create can return non-HTTP request types, for example for ftp or file
                // addresses; only HttpWebRequest carries Method, CachePolicy and CookieContainer.
                if (!(webRequest is HttpWebRequest))
                {
                    handledExcCode = "602"; //not `http` scheme
                    return;
                }

                var httpWebRequest = ((HttpWebRequest) webRequest);
                // Any postValue other than the empty string selects POST; an empty one selects GET
                // and the value is not sent.
                httpWebRequest.Method = postValue != string.Empty ? WebRequestMethods.Http.Post : WebRequestMethods.Http.Get;
                // Bypassing the cache makes every call reach the server, so repeated script runs
                // see current data.
                httpWebRequest.CachePolicy = new RequestCachePolicy(RequestCacheLevel.BypassCache);

                var cookies = new CookieContainer();
                // cookieContainer is parsed as a Set-Cookie style list for the target address, so
                // only cookies valid for that address are sent.
                cookies.SetCookies(webRequest.RequestUri, cookieContainer);
                httpWebRequest.CookieContainer = cookies;


                // This will not accept request bounded with another requests (e.g. Multiple-Part requests)
                byte[] requestBytes;
                // The body is written with CurrentEncoding, while the response below is decoded
                // with Encoding.Default.
                if (httpWebRequest.Method == WebRequestMethods.Http.Post )
                    using(var reqStrm = webRequest.GetRequestStream()){
                        requestBytes = CurrentEncoding.GetBytes(postValue);
                        reqStrm.Write(requestBytes, 0, requestBytes.Length);
                    }

                // Send request. (Blocks)
                var response = webRequest.GetResponse();

                try
                {
                    // Reading response from input stream.
                    using (var rspStrm = response.GetResponseStream())
                    {
                        // The result file is created only after a response arrives, so a failed
                        // request does not leave an empty file behind.
                        if (resultFileInfo != null) resultFilestrm = resultFileInfo.Create();

                        long readFileSize = 0;
                        int bytesRead;
                        bool isFileLimitHit = false;
                        bool isInMemoryLimitHit = false;
                        do
                        {
                            // The buffer shrinks to the bytes still allowed by maxFileSize. With a
                            // 20000-byte limit, the second read asks for 3616 bytes. Once the
                            // limit is reached the buffer length is 0, Read returns 0 and the loop
                            // ends, so no more than maxFileSize bytes are ever read.
                            requestBytes = new Byte[Math.Min(buffSize, maxFileSize - readFileSize)];
                            bytesRead = rspStrm.Read(requestBytes, 0, requestBytes.Length);
                            // File writes stop once the file limit is hit, while the in-memory
                            // text may still be filling, and the other way round.
                            if (!isFileLimitHit && resultFilestrm!=null) resultFilestrm.Write(requestBytes, 0, bytesRead);
                            if (!isInMemoryLimitHit)
                            {
                                // This clamps the last chunk so the text stops exactly at the
                                // memory cap. With a cap of 40000 and 32768 bytes already read,
                                // only 7232 of the next 16384 bytes are appended.
                                var bytesToRead = (int)Math.Min(bytesRead, maxReadDataSizeInMemory - readFileSize);
                                output.Append(Encoding.Default.GetString(requestBytes, 0, bytesToRead));
                            }
                            readFileSize += bytesRead;

                            //FileSize
                            if (readFileSize > maxFileSize) isFileLimitHit = true;
                            if (readFileSize > maxReadDataSizeInMemory) isInMemoryLimitHit = true;

                            // Reading stops early only when both outputs are full. While either
                            // one still accepts data, the stream keeps being read.
                            if (isFileLimitHit && isInMemoryLimitHit) break;
                        } while (bytesRead > 0);
                    } 

                    // "2" is set only when the response body was read without an exception, so a
                    // caller can tell a full read from an interrupted one.
                    allDataReceivedIndicator = "2";
                    // These are the raw response headers as sent on the wire, decoded as one
                    // string.
                    returnedHeader = Encoding.Default.GetString(response.Headers.ToByteArray());
                    resultVarData = output.ToString();

                    // Cookies are not read on POST Method
                    if (httpWebRequest.Method == WebRequestMethods.Http.Get && response is HttpWebResponse)
                    {
                        foreach (var cookie in ((HttpWebResponse)response).Cookies)
                        {
                            // New cookies are appended to the caller's string, comma-separated as
                            // SetCookies reads them, so it grows across calls.
                            cookieContainer += (cookieContainer.Length > 0 ? "," : string.Empty) + cookie;
                        }
                    } 
                }
                finally
                {
                    // The result file is closed even when reading throws, so a partial file stays
                    // on disk and is not locked.
                    if (resultFilestrm != null) resultFilestrm.Close();
                }
            }
            catch (WebException we)
            {
                // An HTTP error status such as 404 or 500 is returned as its number. Failures with
                // no HTTP response, such as DNS or connection errors, all map to 400.
                if (we.Response is HttpWebResponse)
                    handledExcCode = ((int)(((HttpWebResponse)we.Response).StatusCode)).ToString();
                else
                    handledExcCode = "400";
                // An error response holds its connection until it is closed.
                if (we.Response != null) we.Response.Close();
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception e)
            {
                // Anything other than a web error or a thread abort is treated as an engine fault
                // rather than a script-visible code.
                Crash(TEngineError.EE_Impossible, e.Message);
            }

        }


        /// <summary>
        /// This command plays a sound file.
        /// </summary>
        /// <param name="filePath">the sound file to play</param>
        public static void PlaySound(string filePath) 
        {
            // The path is resolved through the engine's file lookup before it is played, so
            // script-relative names work.
            filePath = Always.LocateFile(filePath);
            try
            {
                using (var plr = new SoundPlayer(filePath))
                {
                    // SoundPlayer.Play is asynchronous, so the command returns without waiting for
                    // the sound to finish.
                    plr.Play();
                }
            }
            catch (Exception e)
            {
                Crash(TEngineError.EE_Script, e.Message);
            }
        }

        /// <summary>
        /// This command terminates the program with the specified exception number and the specified exception string.
        /// </summary>
        /// <param name="errorlevel">The error number to use when crashing</param>
        /// <param name="msg">The error to crash with</param>
        /// <param name="compare1">The first value of the comparison</param>
        /// <param name="comparison">The comparison to perform</param>
        /// <param name="compare2">The second value of the comparison</param>
        public static void Que_q_crash(TEngineError errorlevel, string msg, string compare1, string comparison,
                                       string compare2)
        {
            // The three comparison operands are passed on so the crash report shows the exact
            // failing condition.
            CmdCrash(errorlevel, msg, new object[] { compare1, comparison, compare2 });
        }

        /// <summary>
        /// This command checks the validity of the numeric variable.
        /// </summary>
        /// <param name="compare1">The originating error conditions</param>
        /// <param name="compare2">The originating error conditions</param>
        /// <param name="comparison">The originating error conditions</param>
        /// <param name="s">The numeric variable</param>
        public static void Que_checkvrc(ref string s, string compare1, string comparison, string compare2)
        {
            // This checks the return code left by the preceding Val call, so it must run right
            // after that call.
            if (Always.ValRetCode != 0)
            {
                Que_q_crash(TEngineError.EE_NumericExpected,
                            EngineRes.Non_numeric_parm_in_numeric_comparison,
                            compare1, comparison, compare2);
            }
        }
        
        /// <summary>
        /// This command checks the validity of the length of the comparison paramter 3 and places it into the parameter LenParm3.
        /// </summary>
        /// <param name="compare1">Origination error conditions</param>
        /// <param name="compare2">Origination error conditions</param>
        /// <param name="comparison">Origination error conditions</param>
        /// <param name="lenparm3">Length of the comparison</param>
        public static void Que_check_lenparm3(ref string compare1, string comparison, ref string compare2, ref int lenparm3)
        {
            // The third comparison operand must parse as a whole number, because length
            // comparisons measure compare1 against it.
            Val(compare2, ref lenparm3, Always.ValRetCode);
            if (Always.ValRetCode != 0)
            {
                Que_q_crash(TEngineError.EE_NumericExpected,
                            String.Format(EngineRes.The_second_parm_in_a_comparison_must_be_a_number, "\r\n", Always.ValRetCode),
                            compare1, comparison, compare2);
            }
        }

        /// <summary>
        /// This command compares two numbers with the passed in comparison value.
        /// </summary>
        /// <param name="compare1">First string to compare</param>
        /// <param name="comparison">Comparison type</param>
        /// <param name="compare2">Second string to compare</param>
        /// <param name="lenparm3">Length of second string to compare</param>
        /// <param name="real1">The value of the first numeric string</param>
        /// <param name="real2">The value of the second numeric string</param>
        /// <param name="long1">The value of the first value</param>
        /// <param name="long2">The value of the second string</param>
        /// <param name="cmp">The Comparison value passed in for comparison</param>
        /// <returns>True if numeric comparison was successful, otherwise false</returns>
        public static bool Que_num_comp(ref string compare1, string comparison, ref string compare2, ref int lenparm3,
                                        ref double real1, ref double real2, ref int long1, ref int long2, ref TCompare cmp)
        {
            bool result = false;
            // A dot in either operand switches both to double comparison. "3" against "2.5"
            // compares 3.0 with 2.5, while "3" against "25" compares as ints.
            bool doingReal = compare1.IndexOf('.') > -1 || compare2.IndexOf('.') > -1;
            if (doingReal)
            {
                // Have to check for "empty string" as a valid value and the Val command
                // will crash if the string has no value.
                if (compare1 == string.Empty)
                {
                    compare1 = "0.0";
                }
                if (compare2 == string.Empty)
                {
                    compare2 = "0.0";
                }

                // Each Val must be checked before the next one runs, because both write the same
                // return code.
                Val(compare1, ref real1, Always.ValRetCode);
                Que_checkvrc(ref compare1, compare1, comparison, compare2);

                Val(compare2, ref real2, Always.ValRetCode);
                Que_checkvrc(ref compare2, compare1, comparison, compare2);

                // A comparison code not listed here leaves the result false.
                switch (cmp)
                {
                    case TCompare.Cmp_NGT:
                        result = real1 > real2;
                        break;
                    case TCompare.Cmp_NLT:
                        result = real1 < real2;
                        break;
                    case TCompare.Cmp_NLE:
                        result = real1 <= real2;
                        break;
                    case TCompare.Cmp_NNE:
                        result = !(real1==real2);
                        break;
                    case TCompare.Cmp_NEQ:
                        result = real1 == real2;
                        break;
                    case TCompare.Cmp_NGE:
                        result = real1 >= real2;
                        break;
                }
            }
            else
            {
                if (compare1 == string.Empty)
                {
                    compare1 = "0";
                }
                if (compare2 == string.Empty) 
                {
                    compare2 = "0";
                }

                Val(compare1, ref long1, Always.ValRetCode);
                Que_checkvrc(ref compare1, compare1, comparison, compare2);

                Val(compare2, ref long2, Always.ValRetCode);
                Que_checkvrc(ref compare2, compare1, comparison, compare2);

                switch (cmp)
                {
                    case TCompare.Cmp_NLT:
                        result = long1 < long2;
                        break;
                    case TCompare.Cmp_NLE:
                        result = long1 <= long2;
                        break;
                    case TCompare.Cmp_NNE:
                        result = !(long1==long2);
                        break;
                    case TCompare.Cmp_NEQ:
                        result = long1 == long2;
                        break;
                    case TCompare.Cmp_NGT:
                        result = long1 > long2;
                        break;
                    case TCompare.Cmp_NGE:
                        result = long1 >= long2;
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// This command determines if a relationship exists between two character strings, and executes the next command only if the specified relationship is true.
        /// </summary>
        /// <param name="compare1">The first comparison string</param>
        /// <param name="comparison">The comparison descriptor</param>
        /// <param name="compare2">The second comparison string</param>
        /// <returns>True if the comparison was successful, otherwise false</returns>
        public static bool Que(string compare1, string comparison, string compare2)
        {
            return Que(compare1, comparison, compare2, "IgnoreCase");
        }

        /// <summary>
        /// This command determines if a relationship exists between two character strings, and executes the next command only if the specified relationship is true.
        /// </summary>
        /// <param name="compare1">First string to compare</param>
        /// <param name="comparison">Comparison descriptor</param>
        /// <param name="compare2">Second string to compare</param>
        /// <param name="parse_control">ignore or match case</param>
        /// <returns>True if comparison was successful, otherwise false.</returns>
        public static bool Que(string compare1, string comparison, string compare2, string parse_control)
        {
            TCompare compRef = TCompare.Cmp_CO;
            int compLong = 0;
            int long1 = 0;
            int long2 = 0;
            string checkPattern;
            double real1 = 0;
            double real2 = 0;
            int matchCount;
            int matchLen = 0;

            // Nested calls from inside the engine keep the caller's ParseCmd, so error reports
            // name the command the script actually used.
            if (!InternalCalling)
            {
                ParseCmd = TParseCmd.pcmdQue;
            }

            bool result = false;
            int index;
            bool keepGoing = true;
            // Spaces and case in the descriptor are ignored, so "s eq" and "SEQ" find the same
            // entry.
            string comp = comparison.Replace(" ", "").ToUpper();
            // index starts at -1 and is incremented before use, so entries 0 through 31 of
            // Comparisons are searched; the table must hold at least 32 entries.
            for (index = -1; keepGoing && index < NumComparisons - 1; )
            {
                index++;
                if (comp != Comparisons[index].CompType) continue;
                // Found right comparison
                keepGoing = false;
                compRef = Comparisons[index].Cmp;
            }

            if (keepGoing)
            {
                // Unknown comparison command
                Que_q_crash(TEngineError.EE_BadParm, EngineRes.Unrecognized_comparison_check_parm2, compare1, comparison, compare2);
            }

            // Case folding applies only to text, containment and pattern comparisons; numeric and
            // length comparisons do not depend on case.
            var translate8Eligible = new[]
                {
                    TCompare.Cmp_IN,
                    TCompare.Cmp_NI,
                    TCompare.Cmp_SEQ,
                    TCompare.Cmp_SNE,
                    TCompare.Cmp_SGT,
                    TCompare.Cmp_SGE,
                    TCompare.Cmp_SLT,
                    TCompare.Cmp_SLE,
                    TCompare.Cmp_SA,
                    TCompare.Cmp_MA,
                    TCompare.Cmp_CO
                }.Contains(compRef);

            // Case is ignored unless the parse control resolves to MatchCase. Both operands are
            // upper-cased, so "abc" SEQ "ABC" is true by default.
            if (translate8Eligible && TersifyChar(parse_control, "GM", "IgnoreCase MatchCase") == 'G')
            {

                compare1 = compare1.ToUpper();
                compare2 = compare2.ToUpper();
            }

            switch (compRef)
            {
            case TCompare.Cmp_NEQ:
            case TCompare.Cmp_NNE:
            case TCompare.Cmp_NGT:
            case TCompare.Cmp_NGE:
            case TCompare.Cmp_NLT:
            case TCompare.Cmp_NLE:
                // The numeric comparison may rewrite empty operands to zero through the ref
                // parameters.
                result = Que_num_comp(ref compare1, comparison, ref compare2, ref compLong, ref real1, ref real2, ref long1, ref long2, ref compRef);
                break;

            case TCompare.Cmp_IN:
                // An empty search string is "in" only an empty string; this differs from
                // string.IndexOf, which finds "" in any string.
                result = (compare2 == string.Empty) ? compare1 == string.Empty : compare1.IndexOf(compare2) > -1;
                break;

            case TCompare.Cmp_NI:
                // Mirror of IN: an empty search string counts as not contained in any non-empty
                // string.
                result = (compare2 == string.Empty) ? compare1 != string.Empty : compare1.IndexOf(compare2) == -1;
                break;

            case TCompare.Cmp_SEQ:
                result = compare1 == compare2;
                break;

            case TCompare.Cmp_SNE:
                result = compare1 != compare2;
                break;

            case TCompare.Cmp_SGT:
                // CompareTo uses culture-sensitive ordering, not ordinal character codes.
                result = compare1.CompareTo(compare2) > 0;
                break;

            case TCompare.Cmp_SGE:
                result = compare1.CompareTo(compare2) >= 0;
                break;

            case TCompare.Cmp_SLT:
                result = compare1.CompareTo(compare2) < 0;
                break;

            case TCompare.Cmp_SLE:
                result = compare1.CompareTo(compare2) <= 0;
                break;

            case TCompare.Cmp_SA:
                // Leading and trailing white space is ignored on both sides.
                result = compare1.Trim() == compare2.Trim();
                break;

            case TCompare.Cmp_LNE:
                // Length comparisons crash when compare2 is not a number; otherwise compLong holds
                // its value.
                Que_check_lenparm3(ref compare1, comparison, ref compare2, ref compLong);
                result = compare1.Length != compLong;
                break;

            case TCompare.Cmp_LGE:
                Que_check_lenparm3(ref compare1, comparison, ref compare2, ref compLong);
                result = compare1.Length >= compLong;
                break;

            case TCompare.Cmp_LLE:
                Que_check_lenparm3(ref compare1, comparison, ref compare2, ref compLong);
                result = compare1.Length <= compLong;
                break;

            case TCompare.Cmp_LEQ:
                Que_check_lenparm3(ref compare1, comparison, ref compare2, ref compLong);
                result = compare1.Length == compLong;
                break;

            case TCompare.Cmp_LGT:
                Que_check_lenparm3(ref compare1, comparison, ref compare2, ref compLong);
                result = compare1.Length > compLong;
                break;

            case TCompare.Cmp_LLT:
                Que_check_lenparm3(ref compare1, comparison, ref compare2, ref compLong);
                result = compare1.Length < compLong;
                break;

            case TCompare.Cmp_LG:
                // These three compare the lengths of the two operands directly, with no numeric
                // parsing.
                result = compare1.Length > compare2.Length;
                break;

            case TCompare.Cmp_SH:
                result = compare1.Length < compare2.Length;
                break;

            case TCompare.Cmp_SL:
                result = compare1.Length == compare2.Length;
                break;

            case TCompare.Cmp_CO:
                // compare2 is a script pattern that is converted to a regular expression first.
                checkPattern = RegExp.MakePattern(compare2);
                matchCount = RegExp.FindPattern(checkPattern, compare1, ref matchLen);
                result = matchCount != 0;
                break;

            case TCompare.Cmp_MA:
                checkPattern = RegExp.MakePattern(compare2);
                matchCount = RegExp.FindPattern(checkPattern, compare1, ref matchLen);
                // MA requires exactly one match covering the whole of compare1. For example, "a.c"
                // against "abc" matches, but against "abcd" it does not.
                result = matchCount == 1 && matchLen == compare1.Length;
                break;

            default:
                // Reaching this point means the table gave a code that no case handles; the
                // numeric code is put into the message.
                Crash(TEngineError.EE_Impossible, "PE-Q-CMP" + (int)compRef, FitParm(comparison));
                break;
            }
            return result;
        }

        /// <summary>
        /// This command checks if the engine has hit the end of the input data file.
        /// </summary>
        /// <returns>True if end of file, false otherwise</returns>
        public static bool ReadEOF()
        {
            ParseCmd = TParseCmd.pcmdReadEOF;
            return EndOfData;
        }

        /// <summary>
        /// odbc command. sends data to an odbc source for processing. 
        /// this command is blocking in that it will not return until the datasource has finished processing the command.
        /// if there will be a time lag, you can process the data in another thread.
        /// </summary>
        /// <param name="command">the sql to send to the odbc data source; the fields of each returned row are separated by the delimiter, the rows by line breaks</param>
        /// <param name="resultVarData">the returned data</param>
        /// <param name="resultVarExceptionData">100 for a missing connection string, 101 for an invalid connection string, 200 invalid file destination, 201 result file already exists</param>
        public static void SendToDB(string command, ref string resultVarData, ref string resultVarExceptionData)
        {
            SendToDB(command, null, ref resultVarData, ref resultVarExceptionData);
        }

        /// <summary>
        /// odbc command. sends data to an odbc source for processing. 
        /// this command is blocking in that it will not return until the datasource has finished processing the command.
        /// if there will be a time lag, you can process the data in another thread.
        /// </summary>
        /// <param name="command">the sql to send to the odbc data source; the fields of each returned row are separated by the delimiter, the rows by line breaks</param>
        /// <param name="resultFileName">file name to optionally send the returned data into;
        ///  it must not exist yet</param>
        /// <param name="resultVarData">the returned data</param>
        /// <param name="resultVarExceptionData">100 for a missing connection string, 101 for an invalid connection string, 200 invalid file destination, 201 result file already exists</param>
        public static void SendToDB(string command, string resultFileName, ref string resultVarData, ref string resultVarExceptionData)
        {
            FileInfo resultFileInfo = null;

            resultVarData = string.Empty;
            if (string.IsNullOrEmpty(EngineInfo.OdbcConnStr))
            {
                resultVarExceptionData = "100"; //Connection string is empty
                return;
            }

            if (!string.IsNullOrEmpty(resultFileName))
            {
                try
                {
                    resultFileInfo = new FileInfo(resultFileName);
                }
                catch (NotSupportedException)
                {
                    resultVarExceptionData = "200"; //Wrong file name
                    return;
                }
                if (resultFileInfo.Exists)
                {
                    resultVarExceptionData = "201"; //File already exists
                    return;
                }
            }

            DbConnection connection;
            try 
            {
                connection = new OdbcConnection(EngineInfo.OdbcConnStr);
            } 
            catch 
            {
                resultVarExceptionData = "101";//Wrong connection string;
                return;
            }


            StreamWriter resultFilestrm = null;
            var output = new StringBuilder();
            double maxReadDataSizeInMemory = Math.Min(CoreDpPrivileges.Privileges.MaxInputFileSize, ApplicationSettings.FreeRamSize * 0.8);
            long maxFileSize = CoreDpPrivileges.Privileges.MaxInputFileSize;

            bool isFileLimitsHit = false;
            bool isDataLimitsHit = false;
            bool isExit = false;

            try
            {
                var dbCommand = connection.CreateCommand();
                dbCommand.CommandText = command;
                connection.Open();
                
                // CloseConnection closes the connection when the reader is disposed; the finally
                // block also closes it if the reader was never created.
                using (DbDataReader dataReader = dbCommand.ExecuteReader(CommandBehavior.CloseConnection))
                {
                    // The result file is created only after the query runs, so a failing query
                    // leaves no file.
                    if (resultFileInfo != null) resultFilestrm = resultFileInfo.CreateText();
                    do
                    {
                        while (dataReader.Read()) //result sets enumeration
                        {
                            for (int c = 0; c < dataReader.FieldCount; c++) //columns enumeration
                            {
                                // The delimiter goes between fields only, not after the last one.
                                // Three fields 1, 2, 3 with delimiter "," give "1,2,3".
                                string str = String.Format("{0}{1}", dataReader[c], dataReader.FieldCount - 1 == c ? string.Empty : EngineInfo.Delimiter);
                                int strLength = str.Length;

                                if (!isDataLimitsHit)
                                {
                                    // The memory cap here counts characters, not bytes. With 10
                                    // chars left and an 25-char field, only the first 10 are kept.
                                    double maxCharsToRead = maxReadDataSizeInMemory - output.Length;
                                    string fragment = str;
                                    if (maxCharsToRead < strLength) fragment = str.Substring(0, (int)maxCharsToRead);
                                    output.Append(fragment);
                                }
                                if (output.Length >= maxReadDataSizeInMemory) isDataLimitsHit = true;

                                if (!isFileLimitsHit && resultFilestrm != null)
                                {
                                    // The file cap counts stream bytes. Flush below keeps
                                    // BaseStream.Length current before the next check.
                                    long maxCharsToRead = maxFileSize - resultFilestrm.BaseStream.Length;
                                    string fragment = str;

                                    if (maxCharsToRead < strLength) fragment = str.Substring(0, (int)maxCharsToRead);
                                    resultFilestrm.Write(fragment);
                                    resultFilestrm.Flush();
                                    if (resultFilestrm.BaseStream.Length >= maxFileSize) isFileLimitsHit = true;
                                }

                                // Enumeration stops only when both the text and the file are full.
                                isExit = isFileLimitsHit && isDataLimitsHit;
                                if (isExit) break;
                            }
                            if (isExit) break;
                            // A row's line break is added only while its target still accepts
                            // data.
                            if (!isFileLimitsHit && resultFilestrm != null) resultFilestrm.WriteLine();
                            if (!isDataLimitsHit) output.AppendLine();
                        } 
                        if (isExit) break;

                    } while (dataReader.NextResult());
                    resultVarData = output.ToString();
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception e)
            {
                Crash(TEngineError.EE_Impossible, 
                      e.Message, 
                      String.Format(EngineRes.SendToDb_Impossible, "\r\n", EngineInfo.OdbcConnStr));
            }
            finally
            {
                if (resultFilestrm != null) resultFilestrm.Close();
                // The connection is closed even after a failure or a thread abort.
                if (connection.State != ConnectionState.Closed) connection.Close();
            }
        }

        /// <summary>
        /// counts the specified number of bytes from the input file into ReadString
        /// </summary>
        /// <param name="count">the number of bytes to read in; if more bytes are needed than are in memory, they will be read from the file as necessary</param>
        public static string ReadFor(string count) //1 parameter
        {
            return ReadFor(count, "Strict");
        }

        /// <summary>
        /// counts the specified number of bytes from the input file into ReadString
        /// </summary>
        /// <param name="count">the number of bytes to read in; if more bytes are needed than are in memory, they will be read from the file as necessary</param>
        /// <param name="read_mode">Strict, Relaxed</param>
        public static string ReadFor(string count, string read_mode)
        {
            int byteCount = 0;

            ParseCmd = TParseCmd.pcmdReadFor;
            // A non-numeric count crashes with a bad-parameter error that quotes the original
            // text.
            Val(count, ref byteCount, Always.ValRetCode);
            if (Always.ValRetCode != 0)
            {
                CmdCrash(TEngineError.EE_BadParm, 
                        String.Format(EngineRes.Non_numeric_byte_count, count), 
                        new []{ count, read_mode }
                       );
            }
            return ReadFor(byteCount, read_mode);
        }


        /// <summary>
        /// counts the specified number of bytes from the input file into ReadString.  Strict mode only.
        /// </summary>
        /// <param name="count">the number of bytes to read in; if more bytes are needed than are in memory, they will be read from the file as necessary</param>
        public static string ReadFor(int count) //1 parameter
        {
            return ReadFor(count, "Strict");
        }

        /// <summary>
        /// counts the specified number of bytes from the input file into ReadString
        /// </summary>
        /// <param name="count">the number of bytes to read in; if more bytes are needed than are in memory, they will be read from the file as necessary</param>
        /// <param name="read_mode">Strict, Relaxed</param>
        public static string ReadFor(int count, string read_mode)
        {
            int FirstRead, NowRead;

            ParseCmd = TParseCmd.pcmdReadFor;
            
            // Only the first matching letter matters: "Relaxed" becomes 'R' and "Strict" becomes
            // 'S'.
            char readMode = TersifyChar(read_mode, "SR", "Strict Relaxed");
            var readModeList = new ArrayList { 'S', 'R' };
            if (!readModeList.Contains(readMode))
            {
                CmdCrash(TEngineError.EE_BadParm,
                         String.Format(EngineRes.Unrecognized_or_ambiguous_read_mode_Valid_choices_are_2_or_3, read_mode, "\r\n", "Strict", "Relaxed"), 
                         new [] { count.ToString(), read_mode });
            }
            // A zero or negative count reads nothing and does not move the input position.
            if (count <= 0)
            {
                return String.Empty;
            }
            if (count > MaxReadSize)
            {
                CmdCrash(TEngineError.EE_BadParm, 
                         String.Format(EngineRes.Byte_count_exceeds_maximum_of_characters, count, MaxReadSize),
                         new [] { count.ToString(), read_mode });
            }
            if (NoneInput)
            {
                return String.Empty;
            }
            else
            {
                // ReadString is 1-based, so slot 0 is never used.
                ReDim(ref ReadString, count);
                FirstRead = 0;
                NowRead = 0;

                BuffPtr = Convert.ToInt32(ReadForPosition);
                // Characters already buffered are used first. For a count of 10 with 4 buffered, 4
                // come from Buff and 6 are requested from the file.
                while (BuffPtr < BuffCount)
                {
                    FirstRead++;
                    BuffPtr++;
                    ReadForPosition++;
                    ReadString[FirstRead] = Buff[ReadForPosition];
                    if (FirstRead == count) break;
                }

                if (FirstRead < count)
                {
                    // The file read starts right after the buffered characters at index FirstRead
                    // + 1. Only these bytes add to the byte counters, because buffered ones were
                    // counted when they were loaded.
                    NowRead = srInpF.Read(ReadString, FirstRead + 1, count - FirstRead);
                    ApparentBytesIn += NowRead;
                    BytesIn += NowRead;
                }
                FirstRead += NowRead;

                // A short read is an error unless the mode string itself starts with R, for
                // example "Relaxed". Otherwise ReadString shrinks to the characters actually read.
                if (FirstRead != count && read_mode.ToUpper().IndexOf('R') != 0)
                {
                    CmdCrash(TEngineError.EE_EOF,
                             String.Format(EngineRes.Reached_end_of_file_before_reading_bytes, count, "\r\n", NowRead),
                             new[] { count.ToString(), read_mode });
                }
                else
                {
                    ReDim(ref ReadString, FirstRead);
                }
                // The next read continues at the buffer position reached here.
                ReadForPosition = BuffPtr;
                return CharArray2Str(ref ReadString, 1); // 1 index based array
            }
        }

        /// <summary>
        /// This command returns the next piece of data in the input file into the predefined variable DATA.
        /// There are two types of piece of data. Normally these pieces of data are data portions that are bounded by a <CR> <LF> character.
        /// The other piece of data is the last piece which extends from the last <CR> <LF> read until the end of file.
        /// After the last piece of data has been read, READNEXT will return FALSE; otherwise it returns TRUE.
        /// </summary>
        /// <returns>False if end of data</returns>
        public static bool ReadNext()
        {
            ParseCmd = TParseCmd.pcmdReadNext;

            bool isReadOk = ReadNextData();
            if (!isReadOk)
            {
                // At end of data Data is emptied, so scripts do not see the last line again.
                Data = new char[0];
            }

            return isReadOk;
        }

        /// <summary>
        /// This command counts a specified delimiter from the input file into ReadString.
        /// </summary>
        /// <param name="delim">the delimiter to count into read_string</param>
        public static string ReadUntil(string delim)
        {
            return ReadUntil(delim, "Exclude Strict");
        }

        /// <summary>
        /// This command counts a specified delimiter from the input file into ReadString.
        /// </summary>
        /// <param name="InDelim">the delimiter to count into read_string</param>
        /// <param name="read_mode">Include Exclude Strict Relaxed</param>
        public static string ReadUntil(string InDelim, string read_mode)
        {
            myString delim = new myString(InDelim);
            ParseCmd = TParseCmd.pcmdReadUntil;

            // An empty delimiter could never match and would read to end of file, so it is
            // rejected first.
            if (delim == String.Empty)
            {
                CmdCrash(TEngineError.EE_BadParm, 
                         EngineRes.No_delimiter_specified, 
                         new [] { delim.Str, read_mode});
            }

            int delimLength = delim.Length;
            // delimIndex is the 1-based position of the next delimiter character expected.
            int delimIndex = 1;
            // delimPending turns false once the full delimiter has been matched.
            bool delimPending = true;
            int currCharaPtr = 0;
            ReadString = new char[0];

            string readMode = Tersify(read_mode, "IESR", "Include Exclude Strict Relaxed");
            if (NoneInput)
            {
                return String.Empty;
            }
            else
            {
                BuffPtr = Convert.ToInt32(ReadForPosition);
                char c;
                while (!EngineCancelled)
                {
                    if (BuffPtr < BuffCount)
                    {
                        BuffPtr++;
                        c = Buff[BuffPtr];
                    }
                    else
                    {
                        char[] oneChar = new char[1];
                        // Past the buffer, the file is read one character at a time so that
                        // reading stops exactly after the delimiter.
                        int i = srInpF.Read(oneChar, 0, 1);
                        c = oneChar[0];
                        if (i != 0)
                        {
                            ApparentBytesIn++;
                            BytesIn++;
                        }
                        else
                        {
                            SetEndOfData(true);
                            // In Relaxed mode, end of file ends the read and keeps everything read
                            // so far; the delimiter is not required.
                            if (readMode.IndexOf('R') != -1)
                            {
                                break;
                            }
                            CmdCrash(TEngineError.EE_NoDelimiter,
                                     EngineRes.Reached_end_of_file_before_finding_delimiter, 
                                     new [] { delim.Str, read_mode});
                        }
                    }

                    currCharaPtr++;
                    // This limits the output to MaxReadSize characters, including the delimiter
                    // itself.
                    if (currCharaPtr > MaxReadSize)
                    {
                        CmdCrash(TEngineError.EE_TooLong, 
                                 String.Format(EngineRes.Byte_count_exceeds_maximum_of_characters, currCharaPtr, MaxReadSize), 
                                 new [] { delim.Str, read_mode });
                    }
                    ReDim(ref ReadString, currCharaPtr);
                    ReadString[currCharaPtr] = c;
                    if (c == delim[delimIndex])
                    {
                        delimIndex++;
                        if (delimIndex > delimLength)
                        {
                            delimPending = false;
                            break;
                        }
                    }
                    else
                    {
                        // After a mismatch, the current character may start a new match. With
                        // delimiter "ab" and input "aab", the second 'a' restarts the match at
                        // position 2.
                        delimIndex = c == delim[1] ? 2 : 1;
                    }
                }
                // Exclude mode removes the matched delimiter from the end. Reading "x;;" with
                // delimiter ";;" returns "x". Without a match nothing is trimmed.
                if (readMode.IndexOf('I') == -1 && !delimPending)
                {
                    ReDim(ref ReadString, currCharaPtr - delimLength);
                }
                // The input position continues after the delimiter, so the next read does not see
                // it again.
                ReadForPosition = BuffPtr;
                return CharArray2Str(ref ReadString, 1); // 1 index based array
            }
        }

        /// <summary>
        /// show a message
        /// </summary>
        /// <param name="note">message</param>
        public static void ShowNote(string note)
        {
            // Listeners are notified before ShowNoteMsg is updated.
            if (m_showNoteMessage != null) m_showNoteMessage(null, new MessageEventArgs(note));
            ShowNoteMsg = note;
        }

        /// <summary>
        /// split a csv into different lines
        /// </summary>
        /// <param name="source">source</param>
        /// <returns>csv split up into lines</returns>
        public static string SplitCSV(string source)
        {
            // The default line separator is a lone carriage return, not CR LF.
            return SplitCSV(source, '\r'.ToString());
        }

        /// <summary>
        /// split a csv into different lines
        /// </summary>
        /// <param name="source">source</param>
        /// <param name="new_delimiter">new line to use</param>
        /// <returns>csv split up into lines</returns>
        public static string SplitCSV(string source, string new_delimiter)
        {
            return SplitCSV(source, new_delimiter, ",");
        }

        /// <summary>
        /// The split csv function
        /// </summary>
        /// <param name="inSource">source</param>
        /// <param name="new_delimiter">new line to use</param>
        /// <param name="old_delim">the field delimiter to replace</param>
        /// <returns>csv split up into lines</returns>
        public static string SplitCSV(string inSource, string new_delimiter, string old_delim)
        {
            myString source = new myString(inSource);
            ParseCmd = TParseCmd.pcmdSplitCSV;
            StringBuilder output = new StringBuilder();
            int sourceLength = source.Length;
            // An empty source returns an empty string.
            if (sourceLength == 0)
            {
                return output.ToString();
            }
            bool inQuote = false;
            // myString is indexed from 1, so the loop runs from 1 to sourceLength.
            for (int index = 1; index <= sourceLength; index++)
            {
                bool append = true;
                // Quotes are removed, and "" inside a quoted field gives one quote. a,"b,""c""",d
                // becomes a, b,"c" and d, separated by new_delimiter.
                if (source[index] == '"')
                {
                    if (inQuote)
                    {
                        // index + 1 is read only when it is within the source, so a quote at the
                        // end closes the field.
                        if (index < sourceLength && source[index + 1] == '"')
                        {
                            index++;
                        }
                        else
                        {
                            append = false;
                            inQuote = false;
                        }
                    }
                    else
                    {
                        append = false;
                        inQuote = true;
                    }
                }
                else if (source[index].ToString() == old_delim && !inQuote)
                {
                    append = false;
                    output.Append(new_delimiter);
                }
                if (append)
                {
                    output.Append(source[index]);
                }
            }
            return output.ToString();
        }

        /// <summary>
        /// Turn on or off rounding
        /// </summary>
        /// <param name="yesno">on or off</param>
        public static void Rounding(string yesno)
        {
            // Only an answer that resolves to Yes turns rounding on; anything else turns it off.
            DoRounding = TersifyChar(yesno, "YN", "Yes No") == 'Y';
        }

        /// <summary>
        /// rewind n number of bytes
        /// </summary>
        /// <param name="num_bytes">the number of bytes to back up in anticipation of a future READFOR or other file reading operation</param>
        public static void Rewind(string num_bytes)
        {
            int rewindCount = 0;

            ParseCmd = TParseCmd.pcmdRewind;
            // A non-numeric count crashes before any position change, so the input stays where it
            // was.
            Val(num_bytes, ref rewindCount, Always.ValRetCode);
            if (Always.ValRetCode != 0)
            {
                CmdCrash(TEngineError.EE_BadParm, 
                         EngineRes.Non_numeric_value_specified_for_number_of_bytes_to_rewind, 
                         new [] { num_bytes });
            }
            Rewind(rewindCount);
        }
    }
}
