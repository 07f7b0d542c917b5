namespace Mireto.DP.Core.Infrastructure.EngineUnits
{
	/// <summary>
	/// BOOKMARK Marks a location defined elsewhere by a Name argument.  When OPENINEXT closes
	/// a temporary dynamic include, return to this saved location.
	/// </summary>
	public class TBookmark
	{
		/// <summary>
		/// Strings start empty and numbers start at zero until the location is saved.
		/// </summary>
		public string Name = string.Empty;
		public long OldBytesIn;
		public string OldData = string.Empty;
		public int BuffPtr;
		public string OldPrevData = string.Empty;
		public long OldReadForPosition;
	}
}
