/*
 * Static helpers for a desktop app: date/time formatting, finding files along a search path, small
 * file and text-stream utilities, I/O result messages, and reading and writing settings in an INI
 * file, including remembered combo box items, window positions and string lists. InitAlways must
 * run first. It sets MyDir, puts MyDir on MySearchPath and names the INI file; the file lookups
 * and every INI call depend on those values. The INI helpers share one static current section,
 * MyINISection. GetINIWindow, PutINIWindow and the string-list helpers switch it and then set it
 * back to "Settings", not to whatever it held before. File helpers report problems through the
 * shared IORes and FileErrMsg fields rather than by throwing.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Mireto.DP.Core.Infrastructure;
using Mireto.DP.Core.Infrastructure.EngineUnits;
using Mireto.DP.Core.Localization;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Extenders;
using Mireto.DP.PSCore.Helpers;

namespace Mireto.DP.Core.Helpers.AlwaysUnits
{
    public class Always
    {
        /// <summary>
        /// The characters that StackWildCarded looks for. ';' is included because a ';'-separated
        /// list of entries is also expanded by FindFirstStack.
        /// </summary>
        public const string WILDCARD_SIGNS = "?*;";
        /// <summary>
        /// The same characters spaced out, for use in user-facing text.
        /// </summary>
        public const string WILDCARD_SIGNS_FOR_MESSAGES = "? * ;";
        public const char CR = '\r';
        public const string CRLF = "\r\n";
        public const string CRLF2 = "\r\n\r\n";

        // Vars
        public static ushort DD;
        /// <summary>
        /// Date and time parts written by ObtainDate and ObtainTime: YY is a two-digit year, MM the
        /// month, DD the day, DW the day of week with Sunday as 0, HH the hour, MN the minute, SS
        /// the second, MS the milliseconds and SH the hundredths (MS / 10).
        /// </summary>
        public static ushort DW;
        /// <summary>
        /// Last write time of the running executable, captured by InitAlways.
        /// </summary>
        public static DateTime EXEDateTime;
        public static ushort HH;
        /// <summary>
        /// Last I/O result code. RetC and OkIO overwrite it, RenameAsBakFile sets it on early
        /// failures, and RetCode turns the current value into a message.
        /// </summary>
        public static int IORes;
        public static ushort MM;
        public static ushort MN;
        public static ushort MS;
        public static ushort SH;
        public static ushort SS;
        /// <summary>
        /// In the shown code, InitAlways only resets this to 0.
        /// </summary>
        public static int ValRetCode;
        public static ushort YY;
        /// <summary>
        /// Message from the last failed OpenTextFile call, taken either from the caught exception
        /// or from the already-open check.
        /// </summary>
        public static string FileErrMsg = string.Empty;
        /// <summary>
        /// Caption used for every Hey message box.
        /// </summary>
        public static string HeyTitle = string.Empty;
        /// <summary>
        /// Per-user app data directory with a trailing backslash, set by InitAlways. PathOrMyDir
        /// and the INI file name append directly to it.
        /// </summary>
        public static string MyDir = string.Empty;
        public static string MyINIFileName = "";
        public static string MyINISection = "Settings";
        public static IniFile MyINIFile;
        /// <summary>
        /// Ordered directories searched for relative file names, where the first match wins. It
        /// starts empty, so relative lookups find nothing until InitAlways adds MyDir.
        /// </summary>
        public static List<string> MySearchPath = new List<string>();

        /// <summary>
        /// Zero-pads only single-digit values, and only when pad is set; for example 7 gives "07",
        /// while 12 and 123 are returned unchanged.
        /// </summary>
        public static string DateTimeFormat_padded(ushort n, bool pad)
        {
            string result;
            var s = n.ToString();
            if (pad && s.Length == 1)
            {
                s = '0' + s;
            }
            result = s;
            return result;
        }

        /// <summary>
        /// Builds a string by walking InFmt one character at a time. Letters are field codes and
        /// any other character is copied as is; a '?' asks for zero-padding on the next code only.
        /// For example, with the default "?y/?n/?d" and 2024-03-05 the result is "24/03/05". The
        /// year and date parameters are local copies that shadow the static fields of the same
        /// names, so they never change Always state.
        /// </summary>
        public static string DateTimeFormat(ushort YY, ushort MM, ushort DD, ushort HH, ushort MN, ushort SS, string InFmt)
        {
            string result;
            myString fmt;
            string[] months;
            var pad = false;
            var so = "";
            fmt = new myString(InFmt);
            // InvariantInfo.MonthNames has 13 entries, the last one empty; the resize keeps only
            // the twelve real month names, indexed by MM - 1. MM must therefore lie in 1–12.
            months = DateTimeFormatInfo.InvariantInfo.MonthNames;
            Array.Resize(ref months, 12);
            if (fmt == "")
            {
                fmt.Str = "?y/?n/?d";
            }

            // The loop reads positions 1 through Length of fmt; fmt[index] is used as the
            // character at each position.
            for (int index = 1, loopTo = fmt.Length; index <= loopTo; index++)
            {
                switch (fmt[index])
                {
                    case '?':
                        {
                            pad = true;
                            break;
                        }

                    case 'A':
                        {
                            so = so + (HH < 12 ? "AM" : "PM");
                            break;
                        }

                    case 'a':
                        {
                            so = so + (HH < 12 ? "am" : "pm");
                            break;
                        }

                    case 'D':
                    case 'd':
                        {
                            so = so + DateTimeFormat_padded(DD, pad);
                            break;
                        }

                    case 'H':
                        {
                            so = so + DateTimeFormat_padded(HH, pad);
                            break;
                        }

                    case 'h':
                        {
                            // Turns a 24-hour value into a 12-hour one by subtracting 12 only
                            // above 12: 13 gives 1, 12 stays 12, and 0 stays 0.
                            int hh = HH;
                            if (hh > 12)
                                hh = hh - 12;
                            so = so + DateTimeFormat_padded((ushort)hh, pad);
                            break;
                        }

                    case 'I':
                    case 'i':
                        {
                            so = so + DateTimeFormat_padded(MN, pad);
                            break;
                        }

                    case 'M':
                        {
                            // Upper-cased three-letter month abbreviation; for example, MM = 3
                            // gives "MAR".
                            so = so + months[MM - 1].Substring(0, 3).ToUpper();
                            break;
                        }

                    case 'm':
                        {
                            so = so + months[MM - 1].Substring(0, 3);
                            break;
                        }

                    case 'N':
                    case 'n':
                        {
                            so = so + DateTimeFormat_padded(MM, pad);
                            break;
                        }

                    case 'S':
                    case 's':
                        {
                            so = so + DateTimeFormat_padded(SS, pad);
                            break;
                        }

                    case 'T':
                        {
                            so = so + months[MM - 1].ToUpper();
                            break;
                        }

                    case 't':
                        {
                            so = so + months[MM - 1];
                            break;
                        }

                    case 'Y':
                        {
                            // Expands a two-digit year: 80–99 become 19xx and 0–79 become 20xx, so
                            // 95 gives 1995 and 7 gives 2007. Larger years print as given.
                            if (YY < 100)
                                YY += (ushort)(YY >= 80 ? 1900 : 2000);
                            so = so + YY;
                            break;
                        }

                    case 'y':
                        {
                            // This changes the local YY, so any 'Y' code later in the same format
                            // sees the trimmed value; 2024 followed by "yY" prints "24" and then
                            // "2024".
                            TrimYear(ref YY);
                            so = so + DateTimeFormat_padded(YY, pad);
                            break;
                        }

                    default:
                        {
                            so = so + fmt[index];
                            break;
                        }
                }

                // pad lasts only across the '?' and the next character, so in "?d?n" both fields
                // are padded but in "?dn" only the day is.
                if (fmt[index] != '?')
                {
                    pad = false;
                }
            }

            result = so;
            return result;
        }

        /// <summary>
        /// Fills the static date fields from the clock. YY is stored as a two-digit year, and DW
        /// follows DayOfWeek, where Sunday is 0.
        /// </summary>
        public static void ObtainDate()
        {
            DateTime whenever = DateTime.Now;
            YY = (ushort)whenever.Year;
            MM = (ushort)whenever.Month;
            DD = (ushort)whenever.Day;
            TrimYear(ref YY); // Ensures YY is 2-digit
            DW = (ushort)whenever.DayOfWeek;
        }

        /// <summary>
        /// Fills the static time fields; SH is hundredths of a second, for example 987 ms gives 98.
        /// </summary>
        public static void ObtainTime()
        {
            HH = (ushort)DateTime.Now.Hour;
            MN = (ushort)DateTime.Now.Minute;
            SS = (ushort)DateTime.Now.Second;
            MS = (ushort)DateTime.Now.Millisecond;
            SH = (ushort)(MS / 10);
        }

        /// <summary>
        /// Reduces a year to its last two digits by subtracting 1000s and then 100s: 2024 → 1024 →
        /// 24, and 1999 → 999 → 99.
        /// </summary>
        public static void TrimYear(ref ushort yr)
        {
            while (!(yr < 1000))
                yr = (ushort)(yr - 1000);
            while (!(yr < 100))
                yr = (ushort)(yr - 100);
        }

        /// <summary>
        /// Convenience overloads; a "None" name is not treated specially unless none_file_aware is
        /// set.
        /// </summary>
        public static bool CanLocateFile(ref string fname)
        {
            return CanLocateFile(ref fname, false);
        }

        public static bool CanLocateFile(ref string fname, bool none_file_aware)
        {
            return CanLocateFile(ref fname, none_file_aware, false);
        }

        /// <summary>
        /// Checks whether a file exists. If fname is relative and is found, fname is replaced with
        /// the full path from the first matching search directory. Anything from the first ';' on
        /// is cut off and written back into fname even when the file is not found.
        /// </summary>
        public static bool CanLocateFile(ref string fname, bool none_file_aware, bool none_file_result)
        {
            bool result;
            // Names that IsLink reports true for are accepted without any file system check, even
            // before the empty-name test.
            if (fname.IsLink())
                return true;
            if (fname == "")
                return false;
            if (none_file_aware && fname == "None")
            {
                result = none_file_result;
                return result;
            }

            var p = fname.IndexOf(';');
            if (p > -1)
                fname = fname.Substring(0, p);
            // Rooted paths are checked as given and never searched along MySearchPath.
            if (FileSystemHelper.IsPathRooted(fname))
            {
                result = File.Exists(fname);
                return result;
            }

            string s;
            // A null search path falls back to MyDir alone. The field starts as an empty list, so
            // this branch applies only if it was set to null.
            if (MySearchPath is null)
            {
                s = FileSystemHelper.PathCombine(MyDir, fname);
                result = File.Exists(s);
                if (result)
                    fname = s;
                return result;
            }

            foreach (var dir in MySearchPath)
            {
                s = FileSystemHelper.PathCombine(dir, fname);
                if (!File.Exists(s))
                {
                    continue;
                }

                fname = s;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the first period in the bare file name, so everything after it is the extension;
        /// for example, "a.tar.gz" gives "tar.gz". Names without a period give "".
        /// </summary>
        public static string Extension(string fname)
        {
            string result;
            // Extracts the file extension, NOT including the period
            fname = FileName(fname);
            if (string.IsNullOrEmpty(fname))
            {
                result = "";
                return result;
            }

            var p = fname.IndexOf('.');
            var ie = fname.Length;
            if (p == -1 | p == ie)
            {
                result = "";
                return result;
            }

            result = Strings.CopyFromTo(fname, p + 1, ie).Trim();
            return result;
        }

        /// <summary>
        /// Returns the bare file name, or null both when Path.GetFileName throws and when there is
        /// no name part, such as for "C:\dir\". Callers therefore check with IsNullOrEmpty.
        /// </summary>
        public static string FileName(string fname)
        {
            string result;
            try
            {
                result = Path.GetFileName(fname);
            }
            catch
            {
                result = null;
            }

            if (result == "")
                result = null;
            return result;
        }

        /// <summary>
        /// Returns the text before the later of the first ':' and the last backslash, after turning
        /// '/' into '\'. For example, "C:\dir\file.txt" gives "C:\dir", "C:file" gives "C", and
        /// "file.txt" or "\file" give "".
        /// </summary>
        public static string FilePath(string inFname)
        {
            // Returns the file path portion of a pathename
            var result = "";
            if (inFname.Length == 0)
                return result;
            inFname = TidyPath(inFname);
            var ip = inFname.IndexOf(':');
            var p = inFname.LastIndexOf("\\");
            if (p > ip)
                ip = p;
            if (ip > 0)
                result = inFname.Substring(0, ip);
            return result;
        }

        /// <summary>
        /// Like CanLocateFile, but returns the found full path or "" and leaves fname untouched for
        /// the caller.
        /// </summary>
        public static string LocateFile(string fname)
        {
            string result;

            if (fname.IsLink())
                return fname;
            result = "";
            // The ';' cut applies only past position 0, so a leading ';' stays in the name.
            var par = fname.IndexOf(';');
            if (par > 0)
                fname = fname.Substring(0, par);
            // "None" always counts as not found here. Rooted names are not checked separately;
            // they go through PathCombine with each directory.
            if (fname == "" | fname == "None")
            {
                return result;
            }

            string s;
            if (MySearchPath is null)
            {
                s = FileSystemHelper.PathCombine(MyDir, fname);
                result = File.Exists(s) ? s : "";
                return result;
            }

            foreach (var dir in MySearchPath)
            {
                s = FileSystemHelper.PathCombine(dir, fname);
                if (!File.Exists(s))
                {
                    continue;
                }

                result = s;
                return result;
            }

            return result;
        }

        /// <summary>
        /// Prefixes MyDir when fname has no path part. This relies on MyDir ending in a backslash,
        /// which InitAlways ensures; for example, "app.log" becomes MyDir + "app.log".
        /// </summary>
        public static string PathOrMyDir(string fname)
        {
            string result;
            if (fname == "")
            {
                result = "";
                return result;
            }

            result = FilePath(fname) == "" ? MyDir + fname : fname; // No Path in fname
            return result;
        }

        /// <summary>
        /// Text before the first period of the bare name: "report.v2.txt" gives "report", and a
        /// name starting with a period, such as ".cfg", gives "".
        /// </summary>
        public static string RootName(string fname)
        {
            // Extracts the root file name, NOT including the period, drive or path
            string result;
            fname = FileName(fname);
            if (string.IsNullOrEmpty(fname))
            {
                result = "";
                return result;
            }

            int p = fname.IndexOf('.');
            if (p == -1)
                result = fname;
            else
                result = p == 0 ? "" : fname.Substring(0, p);
            return result;
        }

        /// <summary>
        /// Normalizes separators to backslashes; an empty path returns "".
        /// </summary>
        public static string TidyPath(string fpath)
        {
            var result = "";
            var l = fpath.Length;
            if (l == 0)
                return result;
            fpath = fpath.Replace('/', '\\');
            result = fpath;
            return result;
        }

        /// <summary>
        /// Adds or removes one trailing backslash after normalizing separators. With trailingSlash,
        /// "C:\dir" becomes "C:\dir\"; without it, "C:\dir\" becomes "C:\dir". A path whose last
        /// character is not a backslash is returned unchanged.
        /// </summary>
        public static string SlashedDir(string inPathOnly, bool trailingSlash)
        {
            string result;
            var p = new myString(inPathOnly);
            if (p == "")
            {
                result = "";
                return result;
            }

            p.Str = TidyPath(p.Str);
            var l = p.Length;
            if (trailingSlash)
            {
                result = p.Str;
                // p[l] is read as the last character of the tidied path.
                if (p[l] != '\\')
                    result = result + '\\';
            }
            else
            {
                if (p[l] != '\\' || (l > 1 && p.Str.Substring(l - 1 - 1, 2) == ":/"))
                {
                    result = p.Str;
                    return result;
                }

                // Shortening the length by one drops the trailing backslash.
                p.Length = l - 1;
                result = p.Str;
            }

            return result;
        }

        /// <summary>
        /// True when the name holds '?', '*' or ';', meaning it needs expanding through
        /// FindFirstStack rather than a single lookup.
        /// </summary>
        public static bool StackWildCarded(string inFilename)
        {
            return inFilename.IndexOfAny(WILDCARD_SIGNS.ToCharArray()) > -1;
        }

        /// <summary>
        /// Expands a ';'-separated list of file patterns into f.SearchRec. Each entry is split into
        /// a directory part and a file pattern. A rooted directory is searched directly; otherwise
        /// the relative directory is combined with each MySearchPath entry in order. Matches are
        /// sorted case-insensitively within each directory and appended, so the same file can
        /// appear more than once. For example, "C:\data\*.csv;*.txt" lists the CSV files in C:\data
        /// and then the .txt files in every search directory.
        /// </summary>
        public static int FindFirstStack(string path, int attr, ref TSearchStack f)
        {
            // Modified to treat a search path entry w/ path info as absolute path
            var result = 0;
            f.Stack = path;
            f.Attr = attr;
            f.SearchRec = new List<string>();
            string pp = path;
            char[] c = { ';' };
            foreach (var fp in pp.Split(c))
            {
                string fpt = fp.Trim();
                string fpp = Path.GetDirectoryName(fpt);
                string fps = Path.GetFileName(fpt);
                try
                {
                    if (FileSystemHelper.IsPathRooted(fpp))
                    {
                        string[] f1a = Directory.GetFiles(fpp, fps);
                        Array.Sort(f1a, StringComparer.OrdinalIgnoreCase);
                        foreach (var fn in f1a)
                        {
                            f.SearchRec.Add(fn);
                        }
                    }
                    else
                        foreach (var dir in MySearchPath)
                        {
                            string fd = FileSystemHelper.PathCombine(dir, fpp, true);
                            if (!Directory.Exists(fd))
                            {
                                continue;
                            }


                            string[] f2a = Directory.GetFiles(fd, fps);
                            Array.Sort(f2a, StringComparer.OrdinalIgnoreCase);
                            foreach (var fn in f2a)
                            {
                                f.SearchRec.Add(fn);
                            }
                        }
                }
                catch (Exception exc)
                {
                    Logger.Write(exc);
                    result = -1;
                }
            }

            return result;
        }

        /// <summary>
        /// Clears the stored code and so always returns true.
        /// </summary>
        public static bool OkIO()
        {
            IORes = 0;
            return IORes == 0;
        }

        /// <summary>
        /// Stores num in IORes and maps it to a localized message. Any code not listed falls to the
        /// default message, which includes the number.
        /// </summary>
        public static string RetC(int num)
        {
            IORes = num;
            string result;
            switch (IORes)
            {
                case 2:
                    {
                        result = AlwaysRes.File_not_found;
                        break;
                    }

                case 3:
                    {
                        result = AlwaysRes.Invalid_path_or_file_name;
                        break;
                    }

                case 4:
                    {
                        result = AlwaysRes.Too_many_open_files;
                        break;
                    }

                case 5:
                    {
                        result = AlwaysRes.File_access_denied;
                        break;
                    }

                case 6:
                    {
                        result = AlwaysRes.Invalid_file_handle;
                        break;
                    }

                case 8:
                    {
                        result = AlwaysRes.Insufficient_memory;
                        break;
                    }

                case 100:
                    {
                        result = AlwaysRes.Attempt_to_read_past_end_of_file;
                        break;
                    }

                case 101:
                    {
                        result = AlwaysRes.Disk_write_error__may_be_full_;
                        break;
                    }

                case 102:
                    {
                        result = string.Format(AlwaysRes.File_not_prepared_for_operation, IORes);
                        break;
                    }

                case 150:
                    {
                        result = AlwaysRes.Disk_is_write_protected;
                        break;
                    }

                case 152:
                    {
                        result = AlwaysRes.Drive_not_ready;
                        break;
                    }

                case 156:
                    {
                        result = AlwaysRes.Disk_seek_error;
                        break;
                    }

                case 158:
                    {
                        result = AlwaysRes.Sector_not_found;
                        break;
                    }

                case 159:
                    {
                        result = AlwaysRes.Out_of_paper;
                        break;
                    }

                case 160:
                    {
                        result = AlwaysRes.Device_not_ready;
                        break;
                    }

                case 161:
                    {
                        result = AlwaysRes.Device_read_fault;
                        break;
                    }

                case 162:
                    {
                        result = AlwaysRes.Hardware_failure;
                        break;
                    }

                case 216:
                    {
                        result = AlwaysRes.General_protection_fault;
                        break;
                    }

                default:
                    {
                        result = string.Format(AlwaysRes.Default_Return_code, IORes);
                        break;
                    }
            }

            return result;
        }

        public static string RetCode()
        {
            return RetC(IORes);
        }

        /// <summary>
        /// Renames the file to the same name with a .bak extension in the same folder, replacing
        /// any existing .bak first. For example, "C:\d\report.txt" becomes "C:\d\report.bak". Early
        /// failures set IORes to 3 or 2, matching RetC's messages; a failed delete or move returns
        /// false without touching IORes or fname.
        /// </summary>
        public static bool RenameAsBakFile(ref string fname)
        {
            // fname is updated to the new .bak filename if successful
            const string bak_ext = "bak";
            if (fname == "")
            {
                IORes = 3; // File name invalid
                return false;
            }

            if (!File.Exists(fname))
            {
                IORes = 2; // File not found
                return false;
            }


            string bak_fname = Path.Combine(Path.GetDirectoryName(fname),
                                                            Path.GetFileNameWithoutExtension(fname) + "."
                                                            + bak_ext);
            var fi = new FileInfo(bak_fname);
            if (fi.Exists)
            {
                try
                {
                    fi.Delete();
                }
                catch (Exception)
                {
                    return false;
                }
            }

            try
            {
                fi = new FileInfo(fname);
                fi.MoveTo(bak_fname);
            }
            catch (Exception)
            {
                return false;
            }

            fname = bak_fname;
            return true;
        }

        /// <summary>
        /// Best-effort delete: a missing file is skipped and any error from File.Delete is
        /// swallowed.
        /// </summary>
        public static void DeleteFile(string fname)
        {
            if (!File.Exists(fname))
            {
                return;
            }


            try
            {
                File.Delete(fname);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Closes any reader already in f before opening. tracker is the caller's open flag: if it
        /// is still true the open fails, even though f was just closed, so it must be cleared (for
        /// example by CloseTextFile) before reopening.
        /// </summary>
        public static bool OpenTextFile(ref TextReader f, string fname, ref bool tracker, bool read_only)
        {
            if (f != null)
            {
                f.Close();
            }

            Stream stream = null;
            var result = OpenTextFile(ref stream, fname, ref tracker, read_only);
            if (result)
                f = new StreamReader(stream);
            return result;
        }

        /// <summary>
        /// FileMode.Open requires the file to exist and writes start at the beginning without
        /// truncating. A StreamWriter needs a writable stream, so callers pass read_only false.
        /// </summary>
        public static bool OpenTextFile(ref TextWriter f, string fname, ref bool tracker, bool read_only)
        {
            if (f != null)
            {
                f.Close();
            }

            Stream stream = null;
            var result = OpenTextFile(ref stream, fname, ref tracker, read_only);
            if (result)
                f = new StreamWriter(stream);
            return result;
        }

        /// <summary>
        /// Defaults to a read-only stream.
        /// </summary>
        public static bool OpenTextFile(ref Stream f, string fname, ref bool tracker)
        {
            return OpenTextFile(ref f, fname, ref tracker, true);
        }

        /// <summary>
        /// Core open routine shared by the overloads. It refuses when tracker says the file is
        /// already open and records failures in FileErrMsg instead of throwing. tracker becomes
        /// true only after a successful open.
        /// </summary>
        public static bool OpenTextFile(ref Stream f, string fname, ref bool tracker, bool readOnly)
        {
            if (tracker)
            {
                FileErrMsg = string.Format(AlwaysRes.File_is_already_open, fname);
                return false;
            }

            try
            {
                var fi = new FileInfo(fname);
                f = fi.Open(FileMode.Open, readOnly ? FileAccess.Read : FileAccess.ReadWrite);
            }
            catch (Exception e)
            {
                FileErrMsg = e.Message;
                return false;
            }

            tracker = true;
            return true;
        }

        /// <summary>
        /// Closes the reader's underlying FileStream rather than the reader itself, and clears
        /// tracker through the FileStream overload. f must be a StreamReader.
        /// </summary>
        public static void CloseTextFile(ref TextReader f, ref bool tracker)
        {
            FileStream eBaseStream = null;

            if (((StreamReader)f).BaseStream is FileStream fs)
                eBaseStream = fs;
            CloseTextFile(ref eBaseStream, ref tracker);
        }

        /// <summary>
        /// Does nothing unless tracker marks the stream as open, so a second close is harmless.
        /// </summary>
        public static void CloseTextFile(ref FileStream f, ref bool tracker)
        {
            if (!tracker)
            {
                return;
            }

            f.Close();
            tracker = false;
        }

        /// <summary>
        /// Shows a modal OK box titled HeyTitle, owned by the main form. Calls from another thread
        /// are marshalled onto the form's UI thread with the blocking Invoke. Two spaces are
        /// appended to the message text.
        /// </summary>
        public static void Hey(string msgtext)
        {
            var form = CoreMainForm.Instance;
            Func<string, DialogResult> showHey = (message) =>
                MessageBox.Show(form, msgtext + "  ", HeyTitle, MessageBoxButtons.OK);

            if (form != null && form.InvokeRequired)
                form.Invoke(new MethodInvoker(() => showHey(msgtext)));
            else
                showHey(msgtext);
        }

        public static void UpdateComboBox(ComboBox cbo, string __default)
        {
            UpdateComboBox(cbo, __default, true);
        }

        /// <summary>
        /// Keeps a most-recently-used list: the current text, or __default when the text is empty,
        /// is moved or inserted to index 0. The match is case-insensitive unless ignore_case is
        /// false. For example, with items [A, B, C] and text "c", C moves to the front. The list
        /// size is not limited here.
        /// </summary>
        public static void UpdateComboBox(ComboBox cbo, string __default, bool ignore_case)
        {
            if (cbo.Text == "")
                cbo.Text = __default;
            if (cbo.Text == "")
                return;
            bool exists = false;
            int i = 0;
            var ctext = cbo.Text;
            if (ignore_case)
                ctext = ctext.ToUpper();
            if (cbo.Items.Count != 0)
            {
                // Linear scan that stops at the first match (exists) or past the last item; i then
                // holds the match index.
                do
                {
                    string u = cbo.Items[i].ToString();
                    if (ignore_case)
                        u = u.ToUpper();
                    if (u == ctext)
                        exists = true;
                    else
                        i = i + 1;
                } while (!(exists || i == cbo.Items.Count));
            }

            if (exists)
            {
                if (i != 0)
                {
                    // The text is saved first because removing the selected item can change
                    // cbo.Text.
                    string to_be_new_text = cbo.Text;
                    cbo.Items.RemoveAt(i);
                    cbo.Text = to_be_new_text;
                    cbo.Items.Insert(0, cbo.Text);
                }
            }
            else
            {
                cbo.Items.Insert(0, cbo.Text);
            }
        }

        /// <summary>
        /// The INI helpers below open this file freshly on every read and write, so a change here
        /// takes effect on the next call.
        /// </summary>
        public static void SetMyINIFileName(string my_ini_file_name)
        {
            MyINIFileName = my_ini_file_name;
        }

        public static void SetINISection(string section)
        {
            MyINISection = section;
        }

        /// <summary>
        /// Reads from the current shared section, MyINISection.
        /// </summary>
        public static string GetINI(string ident, string __default)
        {
            MyINIFile = new IniFile(MyINIFileName);
            return MyINIFile.IniReadValue(MyINISection, ident, __default);
        }

        public static string GetINIAt(string section, string ident, string __default)
        {
            MyINIFile = new IniFile(MyINIFileName);
            return MyINIFile.IniReadValue(section, ident, __default);
        }

        /// <summary>
        /// An empty or missing value gives __default. Any other text is parsed by Engine.Val into
        /// grInteger, which starts at 0; in that case __default is not used.
        /// </summary>
        public static int GetINIInteger(string ident, int __default)
        {
            var grInteger = 0;
            var grTemp = GetINI(ident, "");
            if (grTemp == "")
            {
                grInteger = __default;
            }
            else
            {
                Engine.Val(grTemp, ref grInteger, 0);
            }

            return grInteger;
        }

        /// <summary>
        /// Missing values fall through to YNtoBoolean together with __default.
        /// </summary>
        public static bool GetINIBoolean(string ident, bool __default)
        {
            string x = GetINI(ident, "");
            return Strings.YNtoBoolean(x, __default);
        }

        /// <summary>
        /// Only a missing value can return __default, including Indeterminate; a stored value
        /// always maps to Checked or Unchecked.
        /// </summary>
        public static CheckState GetINIChecked(string ident, CheckState __default)
        {
            CheckState result;

            string x = GetINI(ident, "");
            if (x == "")
                result = __default;
            else
                result = Strings.YNtoBoolean(x, __default == CheckState.Checked) ? CheckState.Checked : CheckState.Unchecked;
            return result;
        }

        public static void GetINIComboBox(ComboBox cbo, string __default)
        {
            GetINIComboBox(cbo, __default, 8);
        }

        /// <summary>
        /// Reloads the list from keys Name.1 to Name.max_items, skipping empty ones, then restores
        /// the text from Name.Text. These keys match the ones written by PutINIComboBox.
        /// </summary>
        public static void GetINIComboBox(ComboBox cbo, string __default, int max_items)
        {
            cbo.Items.Clear();
            for (int u = 1; !(u > max_items); u++)
            {
                string x = GetINI(cbo.Name + '.' + u, "");
                if (x != "")
                    cbo.Items.Add(x);
            }

            cbo.Text = GetINI(cbo.Name + ".Text", __default);
        }

        public static void GetINIWindow(Form f)
        {
            GetINIWindow(f, "");
        }

        /// <summary>
        /// Restores a form's bounds from the "Window" section under keys such as Name.Left. Size is
        /// read only for sizable border styles. The default position centres the form on the
        /// primary screen's working area; for example, with width 1920 and a 400-wide form, Left
        /// defaults to 760.
        /// </summary>
        public static void GetINIWindow(Form f, string override_label)
        {
            // Useful override_label values: "RoundForm", comandForm, GUIeditForm
            MyINISection = "Window";
            var label = override_label != "" ? override_label : f.Name;
            if (new ArrayList(new[] {FormBorderStyle.Sizable, FormBorderStyle.SizableToolWindow})
                .Contains(f.FormBorderStyle))
            {
                var ht = GetINIInteger(label + ".Height", f.Height);
                var wd = GetINIInteger(label + ".Width", f.Width);
                f.Height = ht;
                f.Width = wd;
            }

            var pl = GetINIInteger(label + ".Left",
                (Screen.PrimaryScreen.WorkingArea.Width - f.Width) / 2);
            var pt = GetINIInteger(label + ".Top",
                (Screen.PrimaryScreen.WorkingArea.Height - f.Height) / 2);
            // Only non-sizable forms get the on-screen check, which allows 15 pixels of slack to
            // the left, top and right and 10 below. For example, Left 1600 with width 400 on a
            // 1920 area fails (1935 < 2000), and the form is re-centred. Sizable forms are always
            // placed at the stored spot.
            var onScreen = !new ArrayList(new[] {FormBorderStyle.Sizable, FormBorderStyle.SizableToolWindow})
                .Contains(f.FormBorderStyle)
                ? Screen.PrimaryScreen.WorkingArea.Width + 15 >= pl + f.Width &
                  Screen.PrimaryScreen.WorkingArea.Height + 10 >= pt + f.Height & pl >= -15 & pt >= -15
                : true;
            if (!onScreen)
            {
                pl = (Screen.PrimaryScreen.WorkingArea.Width - f.Width) / 2;
                if (pl < 0)
                    pl = 0;
                f.Left = pl;
                pt = (Screen.PrimaryScreen.WorkingArea.Height - f.Height) / 2;
                if (pt < 0)
                    pt = 0;
                f.Top = pt;
            }
            else
            {
                f.Left = pl;
                f.Top = pt;
            }

            // The section is reset to "Settings", not to its previous value.
            MyINISection = "Settings";
        }

        /// <summary>
        /// Reads ident.0, ident.1 and so on from the "StringLists" section until the end marker is
        /// returned (it is also the read default, so a missing key ends the list too). Indexes past
        /// 500 are never read. The section is then reset to "Settings".
        /// </summary>
        public static void GetINIStringList(string ident, ref List<string> sl)
        {
            // A stringlist is stored in INI-file as individual value idents
            // by appending a zero-index (fine at this point) counter to the root ident.
            // The end of list is marked by the fact that the next item
            // to be read is [(--END--)]
            SetINISection("StringLists");
            sl.Clear();
            for (var c = 0; !(c > 500); c++)
            {
                string si = GetINI(ident + '.' + c, "[(--END--)]");
                if ("[(--END--)]" == si) break;
                sl.Add(si);
            }

            SetINISection("Settings");
        }

        /// <summary>
        /// Writes to the current shared section, MyINISection.
        /// </summary>
        public static void PutINI(string ident, string value)
        {
            MyINIFile = new IniFile(MyINIFileName);
            MyINIFile.IniWriteValue(MyINISection, ident, value);
        }

        public static void PutINIAt(string section, string ident, string value)
        {
            MyINIFile = new IniFile(MyINIFileName);
            MyINIFile.IniWriteValue(section, ident, value);
        }

        public static void PutINIInteger(string ident, int value)
        {
            PutINI(ident, value.ToString());
        }

        public static void PutINIBoolean(string ident, bool value)
        {
            PutINI(ident, Strings.BooleanToYN(value));
        }

        public static void PutINIChecked(string ident, CheckState value)
        {
            PutINIBoolean(ident, value == CheckState.Checked);
        }

        /// <summary>
        /// Saves the text and every item as Name.1 upward, matching GetINIComboBox, which reads
        /// back only its first max_items keys (8 by default).
        /// </summary>
        public static void PutINIComboBox(ComboBox cbo)
        {
            PutINI(cbo.Name + ".Text", cbo.Text);
            if (cbo.Items.Count <= 0) return;
            for (int u = 0; !(u > cbo.Items.Count - 1); u++)
            {
                if (u + 1 > cbo.Items.Count)
                    return;
                PutINI(cbo.Name + '.' + (u + 1), cbo.Items[u].ToString());
            }
        }

        public static void PutINIWindow(Form f)
        {
            PutINIWindow(f, "");
        }

        /// <summary>
        /// Writes Left and Top always, but Width and Height only for sizable forms, mirroring
        /// GetINIWindow; the section is then reset to "Settings".
        /// </summary>
        public static void PutINIWindow(Form f, string override_label)
        {
            // Useful override_label values: "RoundForm", comandForm, GUIeditForm
            MyINISection = "Window";
            var label = override_label != "" ? override_label : f.Name;
            PutINIInteger(label + ".Left", f.Left);
            PutINIInteger(label + ".Top", f.Top);
            if (new ArrayList(new[] {FormBorderStyle.Sizable, FormBorderStyle.SizableToolWindow})
                .Contains(f.FormBorderStyle))
            {
                PutINIInteger(label + ".Width", f.Width);
                PutINIInteger(label + ".Height", f.Height);
            }

            MyINISection = "Settings";
        }

        /// <summary>
        /// Writes items as ident.0 to ident.(Count-1) and the end marker at ident.Count, so a
        /// shorter list written over a longer one still reads back at its own length. Lists over
        /// 450 items trigger a warning, since the reader stops after index 500.
        /// </summary>
        public static void PutINIStringList(string ident, ref List<string> sl)
        {
            SetINISection("StringLists");
            int n;
            for (n = 0; n < sl.Count; n++) PutINI(ident + '.' + n, sl[n]);
            PutINI(ident + '.' + n, "[(--END--)]");
            if (n > 450)
                Hey(string.Format(AlwaysRes.TStringList_exceeds_450_items_Will_truncate_at_500, ident, CRLF));
            SetINISection("Settings");
        }

        /// <summary>
        /// Must run before the file lookups and INI calls. It sets MyDir with a trailing backslash,
        /// makes sure MyDir is on MySearchPath, and names the INI file after the executable; for
        /// example, "Tool.exe" gives MyDir + "Tool.ini" with the section "Settings".
        /// </summary>
        public static void InitAlways()
        {
            Always.ValRetCode = 0;
            // always loadup initializing stuff
            Always.EXEDateTime = File.GetLastWriteTime(Application.ExecutablePath);
            Always.MyDir = FileSystemHelper.UserAppDataPath + "\\";
            if (MySearchPath == null)
            {
                MySearchPath = new List<string> { MyDir };
            }
            else
            {
                AddMyDirIfNotExists();
            }

            Always.SetMyINIFileName(Always.MyDir + Path.GetFileNameWithoutExtension(Application.ExecutablePath) + ".ini");
            Always.SetINISection("Settings");
        }

        /// <summary>
        /// Appends MyDir to the end of the list only when no entry equals it exactly
        /// (case-sensitive), so directories added earlier keep priority in lookups.
        /// </summary>
        public static void AddMyDirIfNotExists()
        {
            var f = false;
            foreach (var d in MySearchPath)
                if (d == MyDir) f = true;
            if (!f) MySearchPath.Add(MyDir);
        }
    }
}
