/*
 * Holds static strings built by concatenation, each ending in a null character. AnchorD and
 * DDDName differ only in the segment just before that null.
 */
using Mireto.DP.Ide.Protection.EditionControlSystem.UserTypes;

namespace Mireto.DP.Ide.Protection.EditionControlSystem.DataFiles
	{
	public class ECS_Data_DDD
		{
		public static readonly string AnchorD = "DD1985" + "##.." + "jl" + ".." + "##" + "qmok" + "?##" + ".." + "tc" + ".." + "$$" + "\0";
		public static readonly string DDDName = "DD1985" + "##.." + "jl" + ".." + "##" + "qmok" + "?##" + ".." + "tc" + ".." + "##" + "\0";
		public static readonly string DDDe = "##"+"\0";		
		}
	}
