/*
 * Appends exception reports to a log file in the user's application data folder. Each Write call
 * opens the file in append mode and writes a timestamped line with the whole inner-exception
 * chain. It then writes the stack trace of the outermost exception only.
 */
using System;
using System.IO;
using System.Text;
using Mireto.DP.PSCore.Helpers;

namespace Mireto.DP.PSCore
{
    public static class Logger
    {
        private static readonly string m_logFileName = FileSystemHelper.PathCombine(FileSystemHelper.UserAppDataPath, LOG_FILE_NAME);
        
        private const string LOG_FILE_NAME = "POMErrors.log";

        public static void Write(Exception exception)
        {
            using (var sw = new StreamWriter(m_logFileName, true))
            {
                sw.WriteLine("[ {0} ] {1}", DateTime.Now, GetExceptionText(exception));
                sw.WriteLine();
                sw.WriteLine("Stack Trace:");
                sw.WriteLine(exception.StackTrace);
                sw.WriteLine();
            }
        }


        /// <summary>
        /// Recurses through InnerException, one "Type: Message" line per level, and a null
        /// exception ends the chain with an empty string, so an exception with one inner exception
        /// yields two lines.
        /// </summary>
        private static object GetExceptionText(Exception exception)
        {
            StringBuilder sb = new StringBuilder();

            if (exception == null)
            {
                return sb.ToString();
            }

            sb.AppendFormat("{0}: {1}", exception.GetType(), exception.Message);
            sb.AppendLine();
            sb.Append(GetExceptionText(exception.InnerException));

            return sb.ToString();
        }
    }
}
