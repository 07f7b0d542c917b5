namespace Mireto.DP.Core.Infrastructure.EngineUnits
{
	/// <summary>
	/// The engine's identity and configuration. Fields, so that they can be passed by ref; the
	/// defaults come from Engine.initialization and Customize.Specifications.
	/// </summary>
	public struct TEngineInfo
	{
		public string AdditionalInfo;
		public bool AllowManualRead;
		public string CaptionX;
		public string CaptionY;
		public string CaptionZ;
		public string CfgAllowed;
		public string DefaultIFN;
		public string DefaultOFN;
		public string DefaultOutDir;
		public string Delimiter;
		public bool EnableOptionX;
		public bool EnableOptionY;
		public bool EnableOptionZ;
		public string ErrMsgFname;
		public string HintX;
		public string HintY;
		public string HintZ;
		public string HtmlDelimLineResolvedSeparator;
		public string HtmlDelimLineSeparator;
		public string InpFileType;
		public string LogMsgFname;
		public string OdbcConnStr;
		public string OutFileType;
		public string OutputFileMask;
		public string ParsingProject;
		public string PgmSerialNumber;
		public string ProgramVersion;
		public int RecLen;
		public bool UseDefOutDir;
	}
}
