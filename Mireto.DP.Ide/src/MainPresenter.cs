/*
 * Starts the IDE. Run performs the startup steps in order: the deployable check, the hand-off to
 * an already running instance, registration, INI and settings setup, version notices and the
 * splash screen, and then the main form's message loop. A failed deployable or registration check
 * ends the process through KillCurrentProcess. The constructor connects the cancel events of both
 * progress forms so that cancelling stops whatever MainForm is running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Mireto.DP.Core.Helpers.AlwaysUnits;
using Mireto.DP.Core.Infrastructure;
using static Mireto.DP.Core.Infrastructure.EngineUnits.Engine;
using Mireto.DP.Ide.Forms;
using Mireto.DP.Ide.Protection;
using Mireto.DP.Ide.Protection.EditionControlSystem;
using Mireto.DP.Ide.Protection.EditionControlSystem.DataFiles;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Common.BaseForms;
using Mireto.DP.PSCore.Common.EventArguments;
using Mireto.DP.PSCore.Extenders;
using Mireto.DP.PSCore.Helpers;
using Mireto.DP.PSCore.Interfaces;

namespace Mireto.DP.Ide
{
    internal class MainPresenter : IShowError
    {
        public bool IsDeployable
        {
            get { return ApplicationSettings.IsDeployable; }
        }

        public MainPresenter()
        {
            ProgressBarForm.CancelProcessing += ProgressForm_CancelProcessing;
            DownloadProgressForm.CancelProcessing +=
                ProgressForm_CancelProcessing;
            Mireto.DP.PSCore.Helpers.FileSystemHelper.DefineStartDialogPath += FileSystemHelper_DefineStartDialogPath;
        }

        public void Run()
        {
            // This runs first, so a deployable build that fails its check exits before any other
            // step.
            SetDeployableState();
            // A deployable build never hands off to another process. Otherwise, when a running
            // instance is found and switched to, Run returns without starting the message loop.
            if (!IsDeployable && SwitchToRunningInstance())
            {
                return;
            }

            // Registration comes before the infrastructure and settings steps, and an unregistered
            // user ends the process here.
            InitializePrivileges();
            IntialazeInfrastructure();
            SettingsOperations();
            // Started with arguments, the window runs the command line's solution once it shows.
            MainForm.Instance.Shown += (sender, e) => MainForm.Instance.RunCommandLine(Environment.GetCommandLineArgs());
            Application.Run((Form)MainForm.Instance);
        }

        private static void IntialazeInfrastructure()
        {
            Always.InitAlways();
            Customize.Specifications();
            // The first-run time is written only when the INI has none, so later starts keep the
            // original value.
            if (Always.GetINIAt(@"Information", @"FirstRun", "") == "")
            {
                Always.PutINIAt(@"Information", @"FirstRun", Core.Helpers.Strings.PinnacleDateTime(DateTime.Now));
            }
            Always.GetINIStringList(@"MySearchPath", ref Always.MySearchPath);

            // A fresh settings store gets the current version, so ReportingNewVersion has a
            // version string to parse and compare.
            if (string.IsNullOrEmpty(ApplicationSettings.Settings.VersionLastUsed))
            {
                ApplicationSettings.Settings.VersionLastUsed = EngineInfo.ProgramVersion;
                ApplicationSettings.Settings.Save();
            }
        }

        private void SetDeployableState()
        {
            if(!ApplicationSettings.IsDeployable)
                return;

            // Null characters are stripped first, so a value made only of them counts as empty and
            // startup continues.
            string anchorDValue =
                ECS_Data_DDD.AnchorD.Replace("\0", string.Empty);

            bool anchorEmpty = anchorDValue == string.Empty;

            if (anchorEmpty)
                return;


            // A non-empty value means initialization fails: the error is shown and the process is
            // killed.
            this.ShowError(IdeResources.DeployableInitializationError);
            KillCurrentProcess();
        }

        private void SettingsOperations()
        {
            PSCore.Properties.Settings settings = ApplicationSettings.Settings;

            // For example, with 1.0 last used and running, and 1.2 on the server, the notice
            // appears and the flag is set. On a later start with 1.2 installed, the server is not
            // asked. DetectingNewInstall then sees 1.2 differing from 1.0, records 1.2, turns the
            // splash on and clears the flag.
            if (settings.CheckForUpdates && !settings.UpdateMentioned)
            {
                ReportingNewVersion(settings);
            }

            if (settings.UpdateMentioned)
            {
                DetectingNewInstall(settings);
            }

            // This may have just been turned on by DetectingNewInstall.
            if (settings.ShowSplashScreen)
            {
                BaseSplashScreen<SplashScreenForm>.Show();
            }
        }

        /// <summary>
        /// Shows the notice when the server names a newer version than the last one used. Also
        /// run by the Help menu's "check for new version" item (MainForm).
        /// </summary>
        internal static void ReportingNewVersion(PSCore.Properties.Settings settings)
        {
            DpVersionChecker versionChecker = new DpVersionChecker();
            string latestVersion = versionChecker.GetLatestVersion();

            // A null or empty answer skips the comparison and shows nothing.
            if (!string.IsNullOrEmpty(latestVersion))
            {
                Version latestAvailableVersion = new Version(latestVersion);
                Version appVersion = new Version(settings.VersionLastUsed);

                // Version compares component by component, so 1.10 counts as newer than 1.9.
                if (latestAvailableVersion > appVersion)
                {
                    string info = string.Format(IdeResources.New_Version_Available, latestVersion);
                    MessageBox.Show(
                        info,
                        IdeResources.Information,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                    // The saved flag keeps the notice from repeating until a version change clears
                    // it.
                    settings.UpdateMentioned = true;
                    settings.Save();
                }
            }
        }

        private void DetectingNewInstall(PSCore.Properties.Settings settings)
        {
            if (EngineInfo.ProgramVersion != settings.VersionLastUsed)
            {
                settings.VersionLastUsed = EngineInfo.ProgramVersion;
                settings.ShowSplashScreen = true;
                settings.LoadCommunityTab = true;
                // Cleared on a version change only, so the update notice can appear again for the
                // next version.
                settings.UpdateMentioned = false;
            }

            // Settings are saved even when the version is unchanged.
            settings.Save();
        }

        private bool SwitchToRunningInstance()
        {
            // Running instances are matched by executable file name without its extension.
            string executableName = Path.GetFileNameWithoutExtension(Application.ExecutablePath);
            ProcessSwitcher switcher = new ProcessSwitcher(executableName);
            switcher.ProcessSwitched += ps_ProcessSwitched;
            return switcher.SwitchToProcess();
        }

        private void InitializePrivileges()
        {
          
            try
            {
                DpPrivileges privileges = DpPrivileges.Instance;
                // An unregistered user gets one chance through the free registration dialog.
                // Cancelling it, or entering a key that FreeRegister refuses, leaves the user
                // unregistered.
                if (!privileges.IsRegistered)
                {
                    using (
                        FreeRegistrationDialogForm frm = new FreeRegistrationDialogForm()
                        )
                    {
                        if (frm.ShowDialog() == DialogResult.OK)
                        {
                            // An empty key is refused like a wrong one.
                            privileges.FreeRegister(frm.GetResult().Key ?? string.Empty);
                        }
                    }
                }

                // Registration is checked again after the dialog.
                if (!privileges.IsRegistered)
                {
                    KillCurrentProcess();
                }
            }
            catch (Exception ex)
            {
                // Any failure during registration is shown and then ends the process.
                this.ShowError(ex);
                KillCurrentProcess();
            }
        }

        public static void KillCurrentProcess()
        {
            try
            {
                // Failures while clearing the temp path are ignored, so the process is always
                // killed.
                FileSystemHelper.ClearTempPath();
            }
            catch
            {
            }
            Process process = Process.GetCurrentProcess();
            // This terminates the process outright, without the normal Windows Forms shutdown.
            process.Kill();
        }

        private void ps_ProcessSwitched(object sender, EventArgs e)
        {
            BaseSplashScreen<ProcessSwitchSplashForm>.Show();
        }

        private void ProgressForm_CancelProcessing(object sender, EventArgs e)
        {
            MainForm.Instance.StopRunning();
        }

        private void FileSystemHelper_DefineStartDialogPath(object sender, CustomEventArgs<string> e)
        {
        }
    }
}
