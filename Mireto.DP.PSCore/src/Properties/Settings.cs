using System.Configuration;
using Syncfusion.Windows.Forms;

namespace Mireto.DP.PSCore.Properties
{
    /// <summary>
    /// The user's application settings, kept by <see cref="PomSettingsProvider"/> in a per-user
    /// XML file.
    /// </summary>
    [SettingsProvider(typeof(PomSettingsProvider))]
    public sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings m_defaultInstance = (Settings) Synchronized(new Settings());

        public static Settings Default
        {
            get { return m_defaultInstance; }
        }

        /// <summary>"VS2005", "Office2003" or "Office2007".</summary>
        [UserScopedSetting]
        [DefaultSettingValue("Office2007")]
        public string CurrentTheme
        {
            get { return (string) this["CurrentTheme"]; }
            set { this["CurrentTheme"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Blue")]
        public Office2007Theme CurrentColorScheme
        {
            get { return (Office2007Theme) this["CurrentColorScheme"]; }
            set { this["CurrentColorScheme"] = value; }
        }

        /// <summary>Culture name of the interface language; at first the program's own (neutral) language.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("en")]
        public string CurrentLocale
        {
            get { return (string) this["CurrentLocale"]; }
            set { this["CurrentLocale"] = value; }
        }

        /// <summary>
        /// The editor's default configuration: an XML document (with declaration) whose root
        /// holds the editor's context options element, then the serialized
        /// EditControlSettings, as the IDE's EditControlExtension writes and reads it.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<root>\r\n  <EditorOptions />\r\n<EditControlSettings>\r\n  <TrimSpacesOnSave>true</TrimSpacesOnSave>\r\n  <IntellisenseEnabled>true</IntellisenseEnabled>\r\n</EditControlSettings>\r\n</root>")]
        public string DefaultEditorConfiguration
        {
            get { return (string) this["DefaultEditorConfiguration"]; }
            set { this["DefaultEditorConfiguration"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool CheckForUpdates
        {
            get { return (bool) this["CheckForUpdates"]; }
            set { this["CheckForUpdates"] = value; }
        }

        /// <summary>Whether the newest version was already reported to the user.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool UpdateMentioned
        {
            get { return (bool) this["UpdateMentioned"]; }
            set { this["UpdateMentioned"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ShowSplashScreen
        {
            get { return (bool) this["ShowSplashScreen"]; }
            set { this["ShowSplashScreen"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool LoadCommunityTab
        {
            get { return (bool) this["LoadCommunityTab"]; }
            set { this["LoadCommunityTab"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool LoadQuickLinksTab
        {
            get { return (bool) this["LoadQuickLinksTab"]; }
            set { this["LoadQuickLinksTab"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool LoadReferenceTab
        {
            get { return (bool) this["LoadReferenceTab"]; }
            set { this["LoadReferenceTab"] = value; }
        }

        /// <summary>Address of the XML file that names the newest version of each edition (read by DpVersionChecker).</summary>
        [UserScopedSetting]
        [DefaultSettingValue("http://www.vendor-updates.example/files/autovercheck.xml")]
        public string VersionCheckAddress
        {
            get { return (string) this["VersionCheckAddress"]; }
            set { this["VersionCheckAddress"] = value; }
        }

        /// <summary>Atom feed of the newest wiki articles, shown on the start page.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("http://wiki.example/index.php?title=Special:WikiFeeds/atom/newestarticles")]
        public string WikiFeedAddress
        {
            get { return (string) this["WikiFeedAddress"]; }
            set { this["WikiFeedAddress"] = value; }
        }

        /// <summary>RSS feed of the forum's topics, shown on the start page.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("http://forum.example/default.aspx?g=rsstopic&pg=topics&f=3")]
        public string ForumFeedAddress
        {
            get { return (string) this["ForumFeedAddress"]; }
            set { this["ForumFeedAddress"] = value; }
        }

        /// <summary>Version of the program that last ran (a System.Version string); empty before the first run.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string VersionLastUsed
        {
            get { return (string) this["VersionLastUsed"]; }
            set { this["VersionLastUsed"] = value; }
        }
    }
}
