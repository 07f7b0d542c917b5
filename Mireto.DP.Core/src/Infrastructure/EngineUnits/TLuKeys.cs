using System.Collections.Generic;

namespace Mireto.DP.Core.Infrastructure.EngineUnits
{
	/// <summary>
	/// EProc Lookup Tables, a dictionary of key=value pairs used by ExDsp routines
	/// </summary>
	public class TLuKeys
	{
		public int DataField;
		public string FileName = string.Empty;
		/// <summary>
		/// The constructor does not create this list, so it must be assigned before Key_Exist or
		/// Keys_Find is called.
		/// </summary>
		public List<TLuData> Keys;
		public int KeyField;
		public string Name = string.Empty;

		public TLuKeys(string name)
		{
			Name = name;
		}

		/// <summary>
		/// Determines whether the specified name exist.
		/// </summary>
		/// <param name="searchIn">The search in.</param>
		/// <param name="lookupName">The lookup name.</param>
		/// <returns></returns>
		public bool Key_Exist(TLuKeys searchIn, string lookupName)
		{
			// Searches the given table, not this instance. Names must match exactly, including
			// case.
			for (int index = 0; index < searchIn.Keys.Count; index++)
			{
				if (searchIn.Keys[index].Name == lookupName)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Compares names after ToUpper and returns the first match. On no match, outLuData is left
		/// unchanged.
		/// </summary>
		public bool Keys_Find(TLuKeys searchIn, string lookupName, ref TLuData outLuData)
		{
			for (int index = 0; index < searchIn.Keys.Count; index++)
			{
				if (searchIn.Keys[index].Name.ToUpper() == lookupName.ToUpper())
				{
					outLuData =  (searchIn.Keys[index]);
					return true;
				}
			}

			return false;
		}
	}
}
