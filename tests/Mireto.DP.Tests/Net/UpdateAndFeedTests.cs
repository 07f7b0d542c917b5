using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Mireto.DP.Controls;
using Mireto.DP.Core.Helpers.AlwaysUnits;
using Mireto.DP.Core.Infrastructure;
using Mireto.DP.Core.Infrastructure.EngineUnits;
using Mireto.DP.Ide;
using Mireto.DP.Ide.Forms;
using Mireto.DP.Ide.Protection;
using Mireto.DP.PSCore;
using Mireto.DP.Tests.Controls;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using Xunit;

namespace Mireto.DP.Tests.Net
{
    /// <summary>The update check (start and Help menu) and the start page's feeds, against the local web server.</summary>
    public class UpdateAndFeedTests
    {
        private const string VersionFile =
            "<?xml version=\"1.0\"?>\n<XML_POM_INFO><Program_Info>" +
            "<Program_Name>Free</Program_Name><Program_CurrentVersion>1.5.0.0</Program_CurrentVersion>" +
            "<Program_Name>Business</Program_Name><Program_CurrentVersion>9.1.0.0</Program_CurrentVersion>" +
            "</Program_Info></XML_POM_INFO>\n";

        /// <summary>
        /// The first title's escaped ampersand is expected back as a plain "&amp;".
        /// </summary>
        private const string ForumFeed =
            "<?xml version=\"1.0\"?>\n<rss version=\"2.0\"><channel><title>Forum</title>" +
            "<item><pubDate>Mon, 02 Jan 2023 10:00:00 GMT</pubDate><title>First &amp; topic</title><link>http://forum.example/t/1</link></item>" +
            "<item><pubDate>Tue, 03 Jan 2023 11:00:00 GMT</pubDate><title>Second topic</title><link>http://forum.example/t/2</link></item>" +
            "</channel></rss>\n";

        /// <summary>
        /// The first entry's time carries a -05:00 offset, the second a Z. The feed test expects
        /// both as their written clock times, 12:00:00 and 09:00:00, with no conversion between
        /// zones.
        /// </summary>
        private const string WikiFeed =
            "<?xml version=\"1.0\"?>\n<feed xmlns=\"http://www.w3.org/2005/Atom\"><title>Wiki</title>" +
            "<entry><id>http://wiki.example/Page</id><title>New page</title><updated>2023-01-04T12:00:00-05:00</updated><content>&lt;b&gt;Some&lt;/b&gt; text</content></entry>" +
            "<entry><id>http://wiki.example/Old</id><title>Old page</title><updated>2023-01-03T09:00:00Z</updated><content>Old</content></entry>" +
            "</feed>\n";

        /// <summary>Runs action, closing each message box it shows; returns their texts.</summary>
        private static List<string> CloseMessageBoxes(Action action)
        {
            var texts = new List<string>();
            // This reads private members of the framework's message box by reflection, so it
            // depends on that type and field existing under these names.
            Type boxType = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic);
            // A Forms timer ticks on the message loop, which a modal message box keeps pumping. So
            // while action is blocked inside a box, a tick can still close it.
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // The ToArray snapshot is needed because closing a form changes
                    // Application.OpenForms while it is being enumerated.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(boxType.IsInstanceOfType).ToArray())
                    {
                        texts.Add((string)boxType.GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
                        box.Close();
                    }
                };
                timer.Start();
                action();
            }
            return texts;
        }

        /// <summary>The program's start up to the update check, which a newer version is due to pass.</summary>
        private static void PrepareUpdateCheck(string address)
        {
            DpPrivileges.Instance.LicenseType = DpLicenseType.Business;
            Always.InitAlways();
            Engine.initialization();
            Customize.Specifications();
            // Settings are set after Customize.Specifications, so these values are in place when
            // the check reads them.
            ApplicationSettings.Settings.VersionCheckAddress = address;
            ApplicationSettings.Settings.CheckForUpdates = true;
            // False means the newer version has not been reported yet, so the first start below is
            // due to mention it.
            ApplicationSettings.Settings.UpdateMentioned = false;
            ApplicationSettings.Settings.ShowSplashScreen = false;
            ApplicationSettings.Settings.VersionLastUsed = Engine.EngineInfo.ProgramVersion;
        }

        [Fact]
        public void StartAndHelpMenuReportTheNewerVersionOfTheServedFile()
        {
            ProgramDomain.Run(() =>
            {
                using (var server = new StandInServer())
                {
                    PrepareUpdateCheck(server.Serve("autovercheck.xml", VersionFile));
                    string notice = string.Format(IdeResources.New_Version_Available, "9.1.0.0");

                    // A second raise shows nothing, yet the menu item below reports the version
                    // again. The start reports a version only once, but an explicit check always
                    // reports it.
                    Assert.Equal(new[] { notice }, CloseMessageBoxes(() => ViewHost.Raise(new MainPresenter(), "SettingsOperations")));
                    // Reported once: the next start stays quiet.
                    Assert.Empty(CloseMessageBoxes(() => ViewHost.Raise(new MainPresenter(), "SettingsOperations")));

                    var item = ViewHost.Field<BarItem>(MainForm.Instance, "biCheckForNewVersion");
                    Assert.Equal(new[] { notice }, CloseMessageBoxes(item.PerformClick));
                    // A main window left alive would answer the next tests' solution events.
                    MainForm.Instance.Dispose();
                }
            });
        }

        [Fact]
        public void ReportsNothingWhenTheServerIsDown()
        {
            ProgramDomain.Run(() =>
            {
                // DownUrl returns the address of a server that has already been disposed, so
                // nothing listens on that port.
                PrepareUpdateCheck(StandInServer.DownUrl() + "autovercheck.xml");

                // A failed fetch gives null rather than an exception.
                Assert.Null(new DpVersionChecker().GetLatestVersion());
                Assert.Empty(CloseMessageBoxes(() => ViewHost.Raise(new MainPresenter(), "SettingsOperations")));
            });
        }

        /// <summary>A start page whose feeds come from these addresses, once both have loaded.</summary>
        private static StartPage LoadStartPage(string forum, string wiki)
        {
            ApplicationSettings.Settings.LoadCommunityTab = true;
            ApplicationSettings.Settings.ForumFeedAddress = forum;
            ApplicationSettings.Settings.WikiFeedAddress = wiki;
            var page = new StartPage();
            DateTime end = DateTime.Now.AddSeconds(20);
            // Feeds fill in while messages are pumped. The loop waits up to 20 seconds for both
            // lists to have rows. If time runs out it returns anyway, and the test's assertions
            // then fail.
            while ((Rows(page, "rlsDPFm").Length == 0 || Rows(page, "rlsWiki").Length == 0) && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // One more pump handles work posted after the last rows arrived.
            Application.DoEvents();
            return page;
        }

        private static DataRowView[] Rows(StartPage page, string feed)
        {
            // The feed lists are private fields, read through ViewHost.Field by name.
            return ViewHost.Field<RssListSource>(page, feed).List.Cast<DataRowView>().ToArray();
        }

        [Fact]
        public void StartPageShowsTheItemsOfTheServedFeeds()
        {
            ProgramDomain.Run(() =>
            {
                using (var server = new StandInServer())
                using (StartPage page = LoadStartPage(server.Serve("forum.xml", ForumFeed), server.Serve("wiki.xml", WikiFeed)))
                {
                    DataRowView[] forum = Rows(page, "rlsDPFm");
                    // Titles are sorted before comparing, so the test does not rely on the order
                    // of the list.
                    Assert.Equal(new[] { "First & topic", "Second topic" }, forum.Select(r => (string)r["title"]).OrderBy(t => t));
                    Assert.Contains(forum, r => (string)r["link"] == "http://forum.example/t/2");
                    DataRowView[] wikis = Rows(page, "rlsWiki");
                    Assert.Equal(new[] { "2023-01-03 09:00:00", "2023-01-04 12:00:00" }, wikis.Select(r => (string)r["updated"]).OrderBy(d => d));
                    // The escaped bold tags in the content are expected to be stripped, leaving
                    // only the text.
                    Assert.Equal("Some text", wikis.Single(r => (string)r["title"] == "New page")["content"]);
                }
            });
        }

        [Fact]
        public void StartPageShowsTheErrorRowWhenTheServerIsDown()
        {
            ProgramDomain.Run(() =>
            {
                string down = StandInServer.DownUrl();
                using (StartPage page = LoadStartPage(down + "forum.xml", down + "wiki.xml"))
                {
                    // When the server is down, each list holds a single row that reports the
                    // failure.
                    DataRowView wiki = Rows(page, "rlsWiki").Single();
                    Assert.Equal(IdeResources.Connection_Error, wiki["title"]);
                    Assert.NotEqual("", wiki[RssListSource.ERROR_COLUMN_NAME]);
                    DataRowView forum = Rows(page, "rlsDPFm").Single();
                    // For the forum, the error text itself is shown as the title. The wiki instead
                    // shows the Connection_Error resource as its title and keeps the error text in
                    // its own column.
                    Assert.Equal(forum[RssListSource.ERROR_COLUMN_NAME], forum["title"]);
                }
            });
        }
    }
}
