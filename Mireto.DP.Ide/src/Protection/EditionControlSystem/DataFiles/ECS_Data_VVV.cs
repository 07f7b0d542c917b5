/*
 * Holds static strings ending in null characters and two 30-byte arrays built from them. Honey is
 * a constant, and VVV sits above VVVArray, so both are set before the arrays are built.
 */
using Mireto.DP.Ide.Protection.EditionControlSystem.UserTypes;

namespace Mireto.DP.Ide.Protection.EditionControlSystem.DataFiles
	{
	public class ECS_Data_VVV
		{
		public const string Honey = "dpapp.example/restore-key.htm" + "\0";
		public static readonly string AnchorV = "v" + "." + "v" + "." + "v" + "." + "//" + "!!" + "jX" + "!!" + "//" + "(" + "a" + ":" + "z" + ")" + "//" + "!!" + "tX" + "!!" + "//" + "\0";
		public static readonly string VVV = "v" + "." + "v" + "." + "v" + "." + "//" + "!!" + "jX" + "!!" + "//" + "(" + "a" + ":" + "z" + ")" + "//" + "!!" + "tX" + "!!" + "//" + "\0" + "v" + "." + "v" + "." + "v" + "." + "//" + "!!" + "jX" + "!!" + "//" + "(" + "a" + ":" + "z" + ")" + "//" + "!!" + "tX" + "!!" + "//" + "\0" + "v" + "." + "v" + "." + "v" + "." + "//" + "!!" + "jX";
		public static readonly string VVVe = "!!" + "\0";
		
		/// <summary>
		/// True means plain UTF-8 of Honey's first 30 characters.
		/// </summary>
		public static readonly ByteArray30 HArray = new ByteArray30(ECS_Data_VVV.Honey, true);
		/// <summary>
		/// False means a Base64 decode is tried first, with UTF-8 as the fallback.
		/// </summary>
		public static readonly ByteArray30 VVVArray = new ByteArray30(VVV, false);
		}
	}
