/*
 * Starts the IDE past its registration gate and checks what the start shows, and that settings not
 * yet read keep their defaults. The first test runs three private MainPresenter steps by
 * reflection, then runs the main window's message loop. A timer waits for the window to be visible
 * and for every splash form to be gone. It then records the caption, menus, toolbars, docked views
 * and start page, and closes the window. The second test deletes the saved settings file, reloads,
 * runs the infrastructure step and compares a setting with its default.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Mireto.DP.Controls.Controls;
using Mireto.DP.Ide;
using Mireto.DP.Ide.Forms;
using Mireto.DP.Ide.Protection;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Helpers;
using Mireto.DP.PSCore.Properties;
using Mireto.DP.Tests.Controls;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using Xunit;

namespace Mireto.DP.Tests.Ide
{
    public class StartTests
    {
        /// <summary>Shown, or on a tab of a shown tab control (tabbed views show one at a time).</summary>
        private static bool IsShown(Control view)
        {
            // The page is the view's grandparent, so only a view in a container placed directly on
            // a tab page counts by way of the tab control. Any other view counts only when it is
            // visible with a non-zero size.
            var page = view.Parent == null ? null : view.Parent.Parent as TabPage;
            return view.Visible && view.Width > 0 && view.Height > 0
                || page != null && page.Parent != null && page.Parent.Visible;
        }

        [Fact]
        public void BehindTheGateTheStartShowsTheMainWindowWithMenusViewsAndStartPage()
        {
            ProgramDomain.Run(() =>
            {
                DpPrivileges.Instance.LicenseType = DpLicenseType.Basic;
                // Turned on so the test can also check that the splash screen appears.
                ApplicationSettings.Settings.ShowSplashScreen = true;

                string caption = null;
                string[] menus = null;
                int toolBars = 0;
                bool[] views = null;
                bool startPage = false;
                bool splash = false;
                var timer = new Timer { Interval = 500 };
                timer.Tick += (sender, e) =>
                {
                    Form form = Application.OpenForms.OfType<MainForm>().FirstOrDefault();
                    if (form == null || !form.Visible)
                        return;
                    // The splash shows beside the main window, then closes itself.
                    splash |= Application.OpenForms.OfType<SplashScreenForm>().Any(splashForm => splashForm.Visible);
                    // The snapshot waits while any splash form is still open, even a hidden one.
                    if (Application.OpenForms.OfType<SplashScreenForm>().Any())
                        return;
                    timer.Stop();
                    caption = form.Text;
                    // Only top-level items whose Tag is a ParentBarItem are read, with mnemonic
                    // ampersands removed, so they compare with the eight plain menu names asserted
                    // below.
                    menus = form.MainMenuStrip.Items.Cast<ToolStripItem>().Where(item => item.Tag is ParentBarItem).Select(item => item.Text.Replace("&", "")).ToArray();
                    // Counts visible toolbars that have items, leaving out the menu strip; two are
                    // expected.
                    toolBars = form.Controls.OfType<ToolStrip>().Count(strip => !(strip is MenuStrip) && strip.Visible && strip.Items.Count > 0);
                    List<Control> all = ViewHost.Descendants(form).ToList();
                    // The order is solution explorer, properties, bookmarks, watch, console log,
                    // matching the five trues asserted after the loop.
                    views = new[]
                    {
                        all.OfType<SolutionExplorerView>().Any(IsShown), all.OfType<PropertiesView>().Any(IsShown),
                        all.OfType<BookmarkWindowView>().Any(IsShown), all.OfType<WatchWindowView>().Any(IsShown),
                        all.OfType<ConsoleLogView>().Any(IsShown)
                    };
                    startPage = form.MdiChildren.OfType<StartPage>().Any(page => page.Visible);
                    form.Close();
                };
                timer.Start();
                // MainPresenter.Run's steps from the registration gate on. (Its first steps, the
                // deployable check and the switch to a running copy, judge by the executable,
                // here the test host.)
                var presenter = new MainPresenter();
                // Instance | Static lets one lookup find each step, whether it is an instance or a
                // static method. IntialazeInfrastructure is static, so the presenter passed to
                // Invoke is ignored for it.
                foreach (string step in new[] { "InitializePrivileges", "IntialazeInfrastructure", "SettingsOperations" })
                    typeof(MainPresenter).GetMethod(step, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic).Invoke(presenter, null);
                Application.Run(MainForm.Instance);

                // The checks run only after the loop returns, because the timer merely records
                // values.
                Assert.Contains("Basic", caption);
                Assert.Equal(new[] { "File", "Edit", "View", "Build", "Debug", "Tools", "Window", "Help" }, menus);
                Assert.Equal(2, toolBars);
                Assert.Equal(new[] { true, true, true, true, true }, views);
                Assert.True(startPage);
                Assert.True(splash);
            });
        }

        [Fact]
        public void OnAFirstStartTheSettingsNotYetReadKeepTheirDefaultsThroughTheFirstSave()
        {
            ProgramDomain.Run(() =>
            {
                Settings settings = ApplicationSettings.Settings;
                // The default comes from the settings property's metadata before anything is
                // loaded, and the asserts compare against it.
                var address = (string)settings.Properties["VersionCheckAddress"].DefaultValue;
                // No settings saved yet, as on a first start.
                File.Delete(Path.Combine(FileSystemHelper.UserAppDataPath, Path.GetFileNameWithoutExtension(Application.ExecutablePath) + ".cfg"));
                settings.Reload();

                typeof(MainPresenter).GetMethod("IntialazeInfrastructure", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);

                Assert.Equal(address, settings.VersionCheckAddress);
                // A new Settings object must give the default too, not only the instance already
                // in memory.
                Assert.Equal(address, new Settings().VersionCheckAddress);
            });
        }
    }
}
