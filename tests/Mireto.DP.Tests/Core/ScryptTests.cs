/*
 * Checks that an encrypted script runs like its plain text. WriteScrambled builds such a file: a
 * plain prefix for the scramble type, followed by the encrypted body. The RunTests project then
 * runs twice. With the key that Scrypt.GetKey returns for ScrambleType.Close, the output must
 * match the plain run, with TRAILER replaced by the $Encrypted value. With another key, out.txt is
 * left as it was and the error report names the script.
 */
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Mireto.DP.Core.Helpers.AlwaysUnits;
using Mireto.DP.Core.Infrastructure.EngineUnits;
using Mireto.DP.Core.Infrastructure.ScriptUnits;
using Mireto.DP.Core.Infrastructure.ScryptUnits;
using Mireto.DP.Ide.Protection;
using Xunit;

namespace Mireto.DP.Tests.Core
{
    public class ScryptTests
    {
        /// <summary>Writes text as Script.CompileExistingScript reads it: the prefix, then the encrypted script.</summary>
        internal static void WriteScrambled(string path, string text, ScrambleType type, string key)
        {
            using (var file = File.Create(path))
            {
                byte[] prefix = Encoding.ASCII.GetBytes(Scrypt.GetScramblePrefix(type));
                file.Write(prefix, 0, prefix.Length);
                // The cipher key is 16 bytes that Rfc2898DeriveBytes derives from the key string,
                // so writing with "another key" gives a body that the reader's key cannot decrypt.
                ICryptoTransform encryptor = Rijndael.Create().CreateEncryptor(new Rfc2898DeriveBytes(key, new byte[16]).GetBytes(16), new byte[16]);
                using (var crypto = new CryptoStream(file, encryptor, CryptoStreamMode.Write))
                {
                    // Inside the encrypted stream come one zero byte, then 256 spaces and the
                    // script text in Scrypt.ScrambleEncoding; disposing the crypto stream before
                    // the file writes its final block.
                    crypto.WriteByte(0);
                    byte[] body = Scrypt.ScrambleEncoding.GetBytes(new string(' ', 256) + text);
                    crypto.Write(body, 0, body.Length);
                }
            }
        }

        [Fact]
        public void AnEncryptedScriptRunsLikeThePlainOneAndAnotherKeyIsRefused()
        {
            ProgramDomain.Run(() =>
            {
                DpPrivileges.Instance.LicenseType = DpLicenseType.Basic;
                string dir = TestFiles.NewFolder();
                RunTests.MakeProject(dir, "");
                string script = Path.Combine(dir, "s.dps");
                string text = RunTests.FiveSections.Replace("OutEnd 'TRAILER'", "OutEnd $Encrypted");
                WriteScrambled(script, text, ScrambleType.Close, Scrypt.GetKey(ScrambleType.Close));

                Assert.True(Scrypt.Scryptified(script));
                RunTests.Run();
                Assert.Equal(RunTests.Expected.Replace("TRAILER", "Y"), File.ReadAllText(Path.Combine(dir, "out.txt")));

                File.WriteAllText(Path.Combine(dir, "out.txt"), "old\r\n");
                WriteScrambled(script, RunTests.FiveSections, ScrambleType.Close, "another key");
                RunTests.Run();
                Assert.Equal("old\r\n", File.ReadAllText(Path.Combine(dir, "out.txt")));
                Assert.Contains("s.dps", File.ReadAllText(Always.PathOrMyDir(Engine.EngineInfo.ErrMsgFname)));
            });
        }
    }
}
