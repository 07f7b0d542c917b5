namespace Mireto.DP.Core.Infrastructure.ScryptUnits
{
	/// <summary>
	/// How a script file is hidden: not at all, scrambled (Open: any copy of the program runs it) or
	/// encrypted (Close: only the registration whose key it was made with runs it).
	/// </summary>
	public enum ScrambleType
	{
		None,
		Open,
		Close
	}
}
