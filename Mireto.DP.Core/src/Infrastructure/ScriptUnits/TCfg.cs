namespace Mireto.DP.Core.Infrastructure.ScriptUnits
{
	/// <summary>The $Cfg values a script sets in its Config section.</summary>
	public struct TCfg
	{
		public string RecLen;
		public string EnableOptionX;
		public string EnableOptionY;
		public string EnableOptionZ;
		public string SupportFiles;
		public string Copyright;
		public string Version;
		public string Programmer;
		public string Email;
		public string License;
	}

	/// <summary>An open block: the line that began it.</summary>
	public struct TBlock
	{
		public TScriptLine BeginLine;
	}

	/// <summary>A procedure call: where to return and the block level of the caller.</summary>
	public struct TCall
	{
		public TScriptLine ReturnLine;
		public int OrigLevel;
	}
}
