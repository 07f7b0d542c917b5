/*
 * Reads and writes INI values in the file at path through the kernel32 profile-string functions.
 * Before writing, a value is narrowed to one byte per char, decoded with Encoding.Default and
 * rebuilt through Engine.CharArray2Str. It is then passed to the Unicode writer, while reads go
 * through the ANSI reader.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using Mireto.DP.Core.Infrastructure.EngineUnits;

namespace Mireto.DP.Core.Infrastructure
{
	public class IniFile
	{
		public string path;
		[DllImport("KERNEL32.DLL", EntryPoint="WritePrivateProfileStringW", SetLastError=true, CharSet=CharSet.Unicode, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
		private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
		/// <summary>
		/// Without a CharSet, DllImport marshals strings as ANSI and binds to
		/// GetPrivateProfileStringA, unlike the writer's explicit W entry point.
		/// </summary>
		[DllImport("kernel32")]
		private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

		public IniFile(string INIPath)
		{
			path = INIPath;
		}
		public void IniWriteValue(string Section, string Key, string Value)
		{
			string asource = (string)Convert.ChangeType(Value, typeof(string), CultureInfo.CurrentCulture);
			var buff = new byte[asource.Length];
			// Each char keeps only its low byte, so U+00E9 becomes 0xE9 and is then decoded by the
			// default code page. Any char above U+00FF loses its high byte.
			for (int i=0; i < asource.Length; i++) buff[i] = (byte)asource[i];
			char[] aval = Encoding.Default.GetChars(buff);
			asource = Engine.CharArray2Str(ref aval);
			WritePrivateProfileString(Section, Key, asource , path);
		}

		public string IniReadValue(string Section, string Key, string defValue)
		{
			// The buffer is 255 chars unless the default is longer. A 300-char default raises it
			// to 301, which leaves room for the terminator. When the key is missing, the default
			// comes back as the result.
			var retVal = new StringBuilder(Math.Max(255, defValue.Length + 1));
			// The size passed is at least defValue.Length + 1, and the builder's
			// initial capacity matches it.
			GetPrivateProfileString(Section, Key, defValue, retVal, Math.Max(255, defValue.Length + 1), path);
			return retVal.ToString();
		}
	}
}
