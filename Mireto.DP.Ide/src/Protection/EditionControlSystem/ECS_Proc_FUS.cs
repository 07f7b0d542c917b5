/*
 * Reports the FUS level from the key in the shared ProtectionConfig: 1 for a key that passes
 * Beg.OkayFreeUnlockCode, 0 for a missing or failing one.
 */
using Mireto.DP.Core.Helpers;
using Mireto.DP.Ide.Protection.EditionControlSystem.Config;

namespace Mireto.DP.Ide.Protection.EditionControlSystem
	{
	public class ECS_Proc_FUS
		{
			private readonly ProtectionConfig m_config;

			public ProtectionConfig Config
				{
				get { return m_config; }
				}

			string Key
				{
				get
					{
					return m_config.FusKey != null ? m_config.FusKey.Key : null;
					}
				}

			internal ECS_Proc_FUS(ProtectionConfig config)
				{
				m_config = config;
				}

			public int GetLevel ()
				{
				if (Key == null) return 0;

				return IfFusKeyValid() ? 1 : 0;
				}

			bool IfFusKeyValid ()
				{
					if (Key == null) return false;

					return Beg.OkayFreeUnlockCode(Key);
				}
			}
	}
