/*
 * Holds static strings ending in null characters, plus a 31-byte array built from LLL. LLL must
 * stay declared above LLLArray, because static initializers run in textual order.
 */
using Mireto.DP.Ide.Protection.EditionControlSystem.UserTypes;

namespace Mireto.DP.Ide.Protection.EditionControlSystem.DataFiles
	{
	public class ECS_Data_LLL
		{
		public static readonly string AnchorL = "**" + "." + "0" + "." + "0" + "." + "0" + "." + "0" + "." + "0" + "  " + "**" + "<l" + "." + "l" + ">" + "**" + "." + "0" + "." + "0" + "." + "0" + "**" + "\0";
		public static readonly string LLL = "**" + "." + "0" + "." + "0" + "." + "0" + "." + "0" + "." + "0" + "  " + "**" + "<l" + "." + "l" + ">" + "**" + "." + "0" + "." + "0" + "." + "0" + "*" + "\0" + "**" + "." + "0" + "." + "0" + "." + "0" + "." + "0" + "." + "0" + " ";
		public static readonly string LLLe = "**" + "\0";
		
		/// <summary>
		/// With isNormalString false, BaseByteArray first tries Base64 decoding, then falls back to
		/// the UTF-8 bytes of the first 31 characters.
		/// </summary>
		public static ByteArray31 LLLArray = new ByteArray31(LLL, false);
		}
	}
