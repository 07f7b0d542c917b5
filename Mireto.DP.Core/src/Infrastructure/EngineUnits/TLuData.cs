/*
 * Holds one lookup-table entry, a Name and its Data, which TLuKeys searches by Name.
 */
namespace Mireto.DP.Core.Infrastructure.EngineUnits
{
	/// <summary>
	/// Lookup Table Data
	/// </summary>
	public class TLuData
	{
		public string Data = string.Empty;
		public string Name = string.Empty;

		public TLuData(string name, string data)
		{
			Name = name;
			Data = data;
		}
	}
}
