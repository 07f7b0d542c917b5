/*
 * Persists the protection settings: the BUS key, the FUS key and the evaluation start date. They
 * are serialized under a Communications root with neutral element names to a file under the common
 * application data folder. The path is fixed once in the static constructor, and every new
 * instance gets an InstanceSaver bound to it plus a fresh FesStartDate. Save first creates the
 * file, with an access rule for the world group, when it does not exist yet. It then lets
 * InstanceSaver write the contents.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Xml.Serialization;
using Mireto.DP.PSCore.Common;
using Mireto.DP.PSCore.Helpers;
using Mireto.DP.PSCore.Interfaces;

namespace Mireto.DP.Ide.Protection.EditionControlSystem.Config
	{
	[Serializable]
	[XmlRoot("Communications")]
	public class ProtectionConfig : IInstanceSaver<ProtectionConfig>
		{
		[XmlIgnore]
		public InstanceSaver<ProtectionConfig> InstanceSaver
			{
			get;
			private set;
			}

		const string SOURCE_FILE = "Comm.xml";
		/// <summary>
		/// Set by the static constructor before any instance exists, so the instance constructor
		/// can rely on it.
		/// </summary>
		static readonly string m_sourceFilePath;

		[XmlElement("Transport", IsNullable=true)]
		public BusKey BusKey
			{
			get; set;
			}

		[XmlElement("Frame", IsNullable = true)]
		public FusKey FusKey
			{
			get; set;
			}

		[XmlElement("Ack", IsNullable = true)]
		public FesStartDate FesStartDate
			{
			get; set;
			}

		public ProtectionConfig ()
			{
			InstanceSaver = new InstanceSaver<ProtectionConfig>(this, m_sourceFilePath);
			// A fresh holder so Date reads return null instead of failing on a missing object.
			FesStartDate = new FesStartDate();
			}

		static void InstanceSaver_Deserialized (object sender, EventArgs e)
			{
			var config = sender as ProtectionConfig;
			}

		public void Save()
			{
			if (!File.Exists(InstanceSaver.FileName))
				{
				// Grants the well-known world SID data and attribute read/write, so accounts other
				// than the creator can write the file later. The file is created empty and closed
				// before InstanceSaver writes it.
				var security = new FileSecurity();
				var account = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
				var accessRule = new FileSystemAccessRule(account,
														  FileSystemRights.ReadData | FileSystemRights.WriteData | FileSystemRights.AppendData | FileSystemRights.ReadExtendedAttributes | FileSystemRights.WriteExtendedAttributes | FileSystemRights.ReadAttributes | FileSystemRights.WriteAttributes | FileSystemRights.ReadPermissions,
														  AccessControlType.Allow);
				security.AddAccessRule(accessRule);

				File.Create(InstanceSaver.FileName, 512, FileOptions.WriteThrough, security).Close();
				}

			InstanceSaver.Save();
			}

		static ProtectionConfig ()
			{
			m_sourceFilePath = Path.Combine(FileSystemHelper.CommonAppDataPath, SOURCE_FILE);
			}

		public static ProtectionConfig Load (string fileName)
			{
			// Removing before adding keeps one subscription however often loading is called.
			InstanceSaver<ProtectionConfig>.Deserialized -= InstanceSaver_Deserialized;
			InstanceSaver<ProtectionConfig>.Deserialized += InstanceSaver_Deserialized;
			return InstanceSaver<ProtectionConfig>.Load(fileName);
			}


		public static ProtectionConfig LoadOrNew()
			{
			InstanceSaver<ProtectionConfig>.Deserialized -= InstanceSaver_Deserialized;
			InstanceSaver<ProtectionConfig>.Deserialized += InstanceSaver_Deserialized;

			return InstanceSaver<ProtectionConfig>.LoadOrNew(m_sourceFilePath);
			}
		}
	}
