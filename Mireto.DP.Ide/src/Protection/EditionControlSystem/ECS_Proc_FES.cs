/*
 * Runs the timed evaluation that lower editions use for advanced and binary commands. The window
 * is 32 days counted from a start date kept in ProtectionConfig. Reading either command switch
 * first makes sure a start date exists, asking the user once to begin the evaluation and saving
 * the date. It then reports whether the window is still open.
 */
using System;
using System.Windows.Forms;
using Mireto.DP.Core;
using Mireto.DP.Core.Helpers;
using Mireto.DP.Ide.Protection.EditionControlSystem.Config;
using Mireto.DP.Ide.Protection.EditionControlSystem.DataFiles;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Helpers;
using Mireto.DP.PSCore.Interfaces;
using Mireto.DP.PSCore.Exceptions;

namespace Mireto.DP.Ide.Protection.EditionControlSystem
	{
	public class ECS_Proc_FES : IShowError
		{
		private const int EVALUATION_DAYS = 32;
		
		private readonly ProtectionConfig m_config;
		DateTime? StartDate { get { return m_config.FesStartDate.Date; } }

		public ProtectionConfig Config
			{
			get { return m_config; }
			}

		public bool IsActual
			{
			// Reduces to DaysRemeaning >= 0: after 10 days 32 - 22 = 10 passes; after 40 days 32 -
			// (-8) = 40 fails; with no start, 32 - (-1) = 33 fails.
			get { return EVALUATION_DAYS - DaysRemeaning <= EVALUATION_DAYS; }
			}

		public int DaysRemeaning
			{
			get
				{
				if(StartDate == null) return -1;

				// A MinValue start from a malformed stored date gives a large negative count, so
				// the evaluation reads as expired.
				return EVALUATION_DAYS - (DateTime.Now.Date - StartDate.Value).Days;
				}
			}



		public bool AdvancedCommandsEnabled
			{
			get
				{
				CheckActivatedState(DpLicenseType.Basic.ToString());
				
				return IsActual;
				}
			}
		public bool BinaryCommandsEnabled
			{
			get
				{
				CheckActivatedState(DpLicenseType.Business.ToString());
				return IsActual;
				}
			}

		public ECS_Proc_FES (ProtectionConfig config)
			{
			m_config = config;

			Initialize();
			}

		void Initialize ()
			{
			}

		void CheckActivatedState(string featureName)
			{
			// Any stored date, MinValue included, skips the prompt.
			if (StartDate != null) return;

			var MainForm = CoreMainForm.Instance;

			if(MainForm != null && MainForm.InvokeRequired)
				{
				// Invoke blocks until the UI thread has run the check, so the dialog is always
				// shown on that thread.
				MainForm.Invoke((MethodInvoker) (() => CheckActivatedState(featureName)));
				return;
				}

			// Declining stores nothing, so the next read of a switch asks again and returns false.
			if (MessageBox.Show(String.Format(ProtectionResources.FES_Activation_Edition, featureName), ProtectionResources.FES_Activation_Title,  MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
				var savedDate = m_config.FesStartDate.Date;
				m_config.FesStartDate.Date = DateTime.Now;

				try
					{
					m_config.Save();
					}
				catch (UnauthorizedAccessException)
					{
					// Restores the earlier date so memory matches the unsaved file before
					// CommException is thrown.
					m_config.FesStartDate.Date = savedDate;

					throw new CommException();
					}
				}
			
			}
		}
	}
