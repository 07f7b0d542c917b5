using System.IO;
using System.Text;
using Mireto.DP.PSCore;

namespace Mireto.DP.Core.Infrastructure.ScryptUnits
{
	/// <summary>
	/// Tells scrambled and encrypted script files by their prefix and gives the key each kind is
	/// read with. After the prefix such a file holds the script, in ScrambleEncoding, encrypted as
	/// Script.CompileExistingScript decrypts it.
	/// </summary>
	public static class Scrypt
	{
		private const string OPEN_PREFIX = "[DP-SCRAMBLED]\r\n";
		private const string CLOSE_PREFIX = "[DP-ENCRYPTED]\r\n";
		private const string OPEN_CODE = "Mireto.DP.Scrambled.Script";

		/// <summary>The key last handed out by GetKey; the compiler wipes it after use.</summary>
		public static string EncCode;

		public static Encoding ScrambleEncoding
		{
			get { return Encoding.UTF8; }
		}

		public static string GetScramblePrefix(ScrambleType scrambleType)
		{
			switch (scrambleType)
			{
				case ScrambleType.Open:
					return OPEN_PREFIX;
				case ScrambleType.Close:
					return CLOSE_PREFIX;
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// The key of a scrambled script is the program's own; an encrypted one is read with the
		/// registration key that the licence hands in (none when unregistered).
		/// </summary>
		public static string GetKey(ScrambleType scrambleType)
		{
			EncCode = scrambleType == ScrambleType.Close
				? CoreDpPrivileges.Privileges.KeyForScrambling ?? string.Empty
				: OPEN_CODE;
			return EncCode;
		}

		public static ScrambleType GetScrambleType(string fileName)
		{
			if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
				return ScrambleType.None;
			var head = new byte[OPEN_PREFIX.Length];
			int read;
			using (var stream = File.OpenRead(fileName))
				read = stream.Read(head, 0, head.Length);
			string prefix = Encoding.ASCII.GetString(head, 0, read);
			if (prefix == OPEN_PREFIX)
				return ScrambleType.Open;
			return prefix == CLOSE_PREFIX ? ScrambleType.Close : ScrambleType.None;
		}

		/// <summary>True when the file is scrambled or encrypted (and so not to be edited).</summary>
		public static bool Scryptified(string fileName)
		{
			return GetScrambleType(fileName) != ScrambleType.None;
		}
	}
}
