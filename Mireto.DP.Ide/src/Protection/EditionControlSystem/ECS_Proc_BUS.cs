/*
 * Reports the BUS level from the key stored in the shared ProtectionConfig. It returns 50 for a
 * key that passes the check and 1 otherwise. DpPrivileges reads this level first and consults the
 * FUS processor only on 1.
 */
using System.Collections.Generic;
using Mireto.DP.Core.Helpers;
using Mireto.DP.Ide.Protection.EditionControlSystem.Config;
using Mireto.DP.Ide.Protection.EditionControlSystem.DataFiles;
using Mireto.DP.Ide.Protection.EditionControlSystem.UserTypes;

namespace Mireto.DP.Ide.Protection.EditionControlSystem
	{
	public class ECS_Proc_BUS
		{
			/// <summary>
			/// Must match the code BUSRegister validates with.
			/// </summary>
			private const string AS_PRODUCT_CODE = "PG";

			private readonly ProtectionConfig m_config;
			private readonly List<string> m_foulList;

			public ProtectionConfig Config
				{
				get { return m_config; }
				}

			string Key
				{
				get
					{
					return m_config.BusKey != null ? m_config.BusKey.Key : null;
					}
				}

			internal ECS_Proc_BUS(ProtectionConfig config)
				{
				m_config = config;
				m_foulList = new List<string>();
				}

			public int GetLevel ()
				{
					if (Key == null) return 1;
					return IsBusKeyValid() ? 50 : 1;
				}

			public bool IsBusKeyValid()
				{
					if (Key == null) return false;

					// A key starting with any listed prefix is rejected before the code check
					// runs.
					foreach (var foulStart in m_foulList)
					{
						if (Key.StartsWith(foulStart)) return false;
					}

					return Beg.OkayUnlockCode(Key, AS_PRODUCT_CODE);
				}
			}
	}
