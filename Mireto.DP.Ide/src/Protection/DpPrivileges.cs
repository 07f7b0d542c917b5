/*
 * Works out the current edition from the stored unlock keys and exposes the feature switches and
 * input size limit that follow from it. ApplyPrivileges asks the BUS processor for a level and
 * falls back to the FUS processor when that returns 1. It then casts the level to DpLicenseType,
 * and the LicenseType setter fills every flag field and m_maxInputFileSize in one place.
 * BUSRegister and FreeRegister check a key, store and save it in the shared ProtectionConfig, then
 * rerun ApplyPrivileges. For the lower editions the command switches defer to the evaluation
 * processor. One instance is built in the static constructor and handed to CoreDpPrivileges
 * through its initialization event.
 */
using System;
using System.Windows.Forms;
using Mireto.DP.Core;
using Mireto.DP.Core.Helpers;
using Mireto.DP.Ide.Forms;
using Mireto.DP.Ide.Protection.EditionControlSystem;
using Mireto.DP.Ide.Protection.EditionControlSystem.Config;
using Mireto.DP.Ide.Protection.RegistrationInfo;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Exceptions;
using Mireto.DP.PSCore.Extenders;
using Mireto.DP.PSCore.Interfaces;
using Mireto.DP.PSCore.Common.EventArguments;
using Mireto.DP.PSCore.Helpers;

namespace Mireto.DP.Ide.Protection
	{
	public class DpPrivileges : IDpPrivileges, IShowError
		{
		private const int LEVELS_COUNT = 4;
		private const int FREE_EDITION = 0;
		private const int BASIC_EDITION = 50;
		private const int BUSINESS_EDITION = 75;
		private const int ENTERPRISE_EDITION = 100;

		/// <summary>
		/// Input limit in bytes, written only by the LicenseType setter; it stays 0 for None and
		/// before the first refresh.
		/// </summary>
		long m_maxInputFileSize;
		bool m_commandLineModeEnabled;
		bool m_scrambleEncryptEnabled;

		bool m_advancedCommandsEnabled;
		bool m_binaryCommandsEnabled;
		bool m_deployablesEnabled;

		/// <summary>
		/// The static constructor does not apply privileges, so this holds the enum default, with
		/// all flags false, until RefreshPrivileges or a registration runs ApplyPrivileges.
		/// </summary>
		DpLicenseType m_licenseType;

		public string LicenseTypeDisplayText
			{
			get
				{
				return
					AttributesHelper.GetDisplayName(
						LicenseType.GetType().GetField(LicenseType.ToString()));
				}
			}

		public string LicenseTypeText
			{
			get { return ((DpLicenseType) LicenseType).ToString(); }
			}


		/// <summary>
		/// Setting the type recomputes all derived flags and the size limit, so callers never set
		/// those fields themselves.
		/// </summary>
		public DpLicenseType LicenseType
			{
			get { return m_licenseType; }
			set
				{
				m_licenseType = value;
				// There is no default case, so a value that matches no named member leaves the
				// previous flags and limit in place.
				switch ((DpLicenseType)m_licenseType)
					{
					case DpLicenseType.None:
						{
						m_advancedCommandsEnabled = false;
						m_binaryCommandsEnabled = false;
						m_commandLineModeEnabled = false;
						m_deployablesEnabled = false;

						m_maxInputFileSize = 0;
						break;
						}
					case DpLicenseType.Free:
						{
						m_advancedCommandsEnabled = false;
						m_binaryCommandsEnabled = false;
						m_commandLineModeEnabled = false;
						m_scrambleEncryptEnabled = false;
						m_deployablesEnabled = false;

						// 10 * 1024 * 1024 = 10,485,760 bytes.
						m_maxInputFileSize = 10*1024*1024; // 10 megs
						break;
						}
					case DpLicenseType.Basic:
						{
						m_advancedCommandsEnabled = true;
						m_binaryCommandsEnabled = false;
						m_commandLineModeEnabled = false;
						m_scrambleEncryptEnabled = false;
						m_deployablesEnabled = false;

						// 1000 * 1024 * 1024 = 1,048,576,000, which still fits in an int.
						m_maxInputFileSize = 1000 * 1024 * 1024; // 1gig
						break;
						}
					case DpLicenseType.Business:
						{
						CheckGoodV();

						m_advancedCommandsEnabled = true;
						m_binaryCommandsEnabled = true;
						m_commandLineModeEnabled = true;
						m_scrambleEncryptEnabled = true;
						m_deployablesEnabled = false;

						// The L suffix makes the product 64-bit: 1,048,576,000,000 would overflow
						// int arithmetic.
						m_maxInputFileSize = 1000L * 1024 * 1024 * 1000; // 1 terrabyte
						break;
						}
					case DpLicenseType.Enterprise:
						{
						CheckGoodV();

						m_advancedCommandsEnabled = true;
						m_binaryCommandsEnabled = true;
						m_commandLineModeEnabled = true;
						m_scrambleEncryptEnabled = true;
						m_deployablesEnabled = true;

						// long.MaxValue means no input size can exceed the limit.
						m_maxInputFileSize = long.MaxValue;
						break;
						}
					}
				}
			}

		public long MaxInputFileSize { get { return m_maxInputFileSize; } }
		public bool DeployablesEnabled { get { return m_deployablesEnabled; } }

		public bool CommandLineModeEnabled { get { return m_commandLineModeEnabled; } }
		public bool ScrambleEncryptEnabled { get { return m_scrambleEncryptEnabled; } }

		public bool AdvancedCommandsEnabled
			{
			get
				{
				// For Free the cached flag is replaced on every read by the evaluation result. The
				// first read can show the activation prompt, save the config, or throw
				// CommException.
				if (LicenseType == DpLicenseType.Free)
					m_advancedCommandsEnabled = ProtectionSystem.Instance.FeaturesEveluationSystem.
						AdvancedCommandsEnabled;

				return m_advancedCommandsEnabled;
				}
			}

		/// <summary>
		/// The comparison relies on enum ordering, so None also defers to the evaluation, and each
		/// read can raise the same prompt as AdvancedCommandsEnabled.
		/// </summary>
		public bool BinaryCommandsEnabled
			{
			get
				{
				// Business and Enterprise have binary commands by edition; the editions below
				// have them while the evaluation runs.
				if (LicenseType < DpLicenseType.Business)
					m_binaryCommandsEnabled = ProtectionSystem.Instance.FeaturesEveluationSystem.BinaryCommandsEnabled;
				return m_binaryCommandsEnabled;
				}
			}

		/// <summary>
		/// Basic scrambles with the stored BUS key and Free with the stored FUS key; every other
		/// type gets null.
		/// </summary>
		public string KeyForScrambling
			{
			get
				{
				switch (LicenseType)
					{
						case DpLicenseType.Basic:
							return BusKey;

						case DpLicenseType.Free:
							return FusKey;

						default:
							return null;
					}
				}
			}

		/// <summary>
		/// Null both when no evaluation start is stored (-1) and once it has run out, e.g. 40 days
		/// in gives 32 - 40 = -8, hence null.
		/// </summary>
		public int? DaysRemeaning
			{
			get
				{
					return ProtectionSystem.Instance.FeaturesEveluationSystem.DaysRemeaning > -1
							   ? ProtectionSystem.Instance.FeaturesEveluationSystem.DaysRemeaning
							   : (int?)null;
				}
			}

		/// <summary>
		/// Null when no BusKey element exists in the config.
		/// </summary>
		public string BusKey
			{
			get
				{
					string busKey = null;
					if (ProtectionSystem.Instance.BasicUnlockingSystem.Config.BusKey != null)
						busKey = ProtectionSystem.Instance.BasicUnlockingSystem.Config.BusKey.Key;
					return busKey;
				}
			}

		string FusKey
			{
			get
				{
					string fusKey = null;
					if (ProtectionSystem.Instance.FreeUnlockingSystem.Config.FusKey != null)
						fusKey = ProtectionSystem.Instance.FreeUnlockingSystem.Config.FusKey.Key;
					return fusKey;
				}
			}

		void InitializePrivileges()
			{
			ApplyPrivileges();
			}

		/// <summary>
		/// Level 1 from the BUS processor means no valid BUS key, so the FUS processor decides
		/// between 1 and 0. The raw level is cast to the enum, so its numeric values pick the
		/// setter case.
		/// </summary>
		void ApplyPrivileges()
			{
				var busSystem = ProtectionSystem.Instance.BasicUnlockingSystem;
				var level = busSystem.GetLevel();
				if (level == 1)
				{
					var fusSystem = ProtectionSystem.Instance.FreeUnlockingSystem;
					level = fusSystem.GetLevel();
				}

				LicenseType = (DpLicenseType)level;
			}

		/// <summary>
		/// The "PG" code must match the one ECS_Proc_BUS checks, or a stored key would later fail
		/// GetLevel.
		/// </summary>
		public void BUSRegister(string key)
			{
			bool isKeyValid = Beg.OkayUnlockCode(key, "PG");
			if (!isKeyValid)
				{
				this.ShowError("BUS key is invalid");
				return;
				}

			var bus = ProtectionSystem.Instance.BasicUnlockingSystem;
			var savedBusKey = bus.Config.BusKey;

			// Creates the holder on first registration so the key can be stored.
			if (bus.Config.BusKey == null) bus.Config.BusKey = new BusKey();
			bus.Config.BusKey.Key = key;

			try
				{
				bus.Config.Save();
				}
			catch (UnauthorizedAccessException)
				{
				// On access denied the earlier BusKey reference is put back and CommException is
				// thrown instead.
				bus.Config.BusKey = savedBusKey;
				throw new CommException();
				}
			

			if(isKeyValid)
				{
				MessageBox.Show(MainForm.Instance, IdeResources.PurchasingCompleteText,
				                IdeResources.PurchasingCompleteTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}

			// Rerun after a successful save so the flags reflect the new key.
			ApplyPrivileges();
			}

		/// <summary>
		/// Follows the same validate, store, save, reapply steps as BUSRegister, with the FUS key
		/// and check.
		/// </summary>
		public void FreeRegister(string key)
			{
			bool isKeyValid = Beg.OkayFreeUnlockCode(key);
			if (!isKeyValid)
				{
				this.ShowError(ProtectionResources.Free_registration_key_is_invalid);
				return;
				}

			var fus = ProtectionSystem.Instance.FreeUnlockingSystem;
			var savedFusKey = fus.Config.FusKey;

			if (fus.Config.FusKey == null) fus.Config.FusKey = new FusKey();
			fus.Config.FusKey.Key = key;

			try
				{
				fus.Config.Save();
				}
			catch (UnauthorizedAccessException)
				{
				fus.Config.FusKey = savedFusKey;
				throw new CommException();
				}

			if(isKeyValid)
				{
				MessageBox.Show(MainForm.Instance, 
					IdeResources.RegistrationCompleteText,
					IdeResources.RegistrationCompleteTitle, 
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}

			ApplyPrivileges();
			}

		void CheckGoodV()
			{
			}
		public void RefreshPrivileges()
			{
			InitializePrivileges();
			}

		#region Singleton

		static readonly DpPrivileges m_instance;
		/// <summary>
		/// m_instance is assigned before the handler is subscribed, so the handler has an instance
		/// to hand out if Initialize raises the event.
		/// </summary>
		static DpPrivileges()
			{
			m_instance = new DpPrivileges();
			CoreDpPrivileges.PrivilegesInitialization += CoreDpPrivileges_PrivilegesInitialization;
			CoreDpPrivileges.Initialize();
			}

		static void CoreDpPrivileges_PrivilegesInitialization(object sender, PrivilegesInitializationEventArgs e)
			{
			e.Privileges = m_instance;
			}

		public static DpPrivileges Instance
			{
			get { return m_instance; }
			}

		/// <summary>
		/// Relies on enum ordering: any type above Free counts.
		/// </summary>
		public bool IsNotFree
			{
			get { return LicenseType > DpLicenseType.Free; }
			}

		/// <summary>
		/// Any type above None counts as registered.
		/// </summary>
		public bool IsRegistered
			{
			get { return LicenseType > DpLicenseType.None; }
			}
		#endregion
		}
	}
