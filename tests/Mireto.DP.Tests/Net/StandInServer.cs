using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

namespace Mireto.DP.Tests.Net
{
    /// <summary>
    /// The local web server stand-in (stubs/http/HttpStandIn.py) on 127.0.0.1: it serves the files of
    /// its own folder and answers a POST with the body it received. Once disposed, its address is
    /// that of a server that is down.
    /// </summary>
    internal sealed class StandInServer : IDisposable
    {
        private readonly Process m_process;

        public StandInServer()
        {
            Folder = TestFiles.NewFolder();
            m_process = Process.Start(new ProcessStartInfo("python3", "\"" + ScriptPath() + "\" \"" + Folder + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            Url = "http://127.0.0.1:" + m_process.StandardOutput.ReadLine().Trim() + "/";
        }

        public string Folder { get; }

        /// <summary>The server's address, ending in "/".</summary>
        public string Url { get; }

        /// <summary>Puts a file in the served folder and returns its address.</summary>
        public string Serve(string name, string text)
        {
            TestFiles.Write(Folder, name, text);
            return Url + name;
        }

        /// <summary>The address of a server that is down.</summary>
        public static string DownUrl()
        {
            using (var server = new StandInServer())
                return server.Url;
        }

        public void Dispose()
        {
            if (!m_process.HasExited)
                m_process.Kill();
            m_process.WaitForExit();
            m_process.Dispose();
        }

        private static string ScriptPath([CallerFilePath] string here = null)
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "..", "..", "stubs", "http", "HttpStandIn.py"));
        }
    }
}
