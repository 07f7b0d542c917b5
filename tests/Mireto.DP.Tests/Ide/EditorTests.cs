/*
 * These tests drive the real main window from a timer inside its own message loop: WithMainForm
 * starts it, waits until it is shown, runs the scenario, saves any open solution and closes it.
 * Modal dialogs block the scenario's thread, so Answering polls for them on a timer and hands each
 * one to the next scripted answer in turn. A second timer always fills the editor-configuration
 * open-file dialog, and Answering skips that dialog. Exceptions thrown inside timer ticks are
 * stored and thrown again once the loop or the action returns, keeping their stack traces. Form
 * fields and private handlers are reached by reflection through ViewHost.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Windows.Forms;
using Mireto.DP.Core.Helpers.AlwaysUnits;
using Mireto.DP.Core.Infrastructure.EngineUnits;
using Mireto.DP.Ide;
using Mireto.DP.Ide.Forms;
using Mireto.DP.Ide.Localization;
using Mireto.DP.Ide.Protection;
using Mireto.DP.Ide.Protection.Stamper;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Data;
using Mireto.DP.PSCore.Forms;
using Mireto.DP.PSCore.Helpers;
using Mireto.DP.PSCore.Localization;
using Mireto.DP.Tests.Controls;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Edit.Dialogs;
using Syncfusion.Windows.Forms.Tools.MultiColumnTreeView;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using Xunit;
using Settings = Mireto.DP.PSCore.Properties.Settings;

namespace Mireto.DP.Tests.Ide
{
    /// <summary>Editor, find, bookmarks, tools, look, window and help commands through the main window's handlers.</summary>
    public class EditorTests
    {
        #region Driving the main window and its dialogs

        /// <summary>Runs the main window behind the gate; scenario runs once it is shown, then the window closes.</summary>
        private static void WithMainForm(DpLicenseType licenseType, Action<MainForm> scenario)
        {
            DpPrivileges.Instance.LicenseType = licenseType;
            // The main presenter's private static set-up is called by reflection, before
            // Application.Run shows the form.
            typeof(MainPresenter).GetMethod("IntialazeInfrastructure", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            Exception error = null;
            bool ran = false;
            // An editor reads EditorConfig.xml beside the program (here the test host) and else
            // asks for it: it is given the test's copy.
            var configTimer = new Timer { Interval = 200 };
            configTimer.Tick += (sender, e) =>
            {
                // Checked every 200 ms for the whole run, since an editor can ask for its
                // configuration at any point while files open.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(IsOpenFileDialog);
                if (dialog == null)
                    return;
                List<Control> all = ViewHost.Descendants(dialog).ToList();
                // The first editable combo box of the dialog is given the path of the config copy
                // in the test's base directory.
                all.OfType<ComboBox>().First(box => box.DropDownStyle == ComboBoxStyle.DropDown).Text = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EditorConfig.xml");
                all.OfType<Button>().First(button => button.Text.Replace("&", "") == "Open").PerformClick();
            };
            configTimer.Start();
            var timer = new Timer { Interval = 300 };
            // Polls every 300 ms until the form is visible, so the scenario sees a window that is
            // fully shown.
            timer.Tick += (sender, e) =>
            {
                MainForm form = MainForm.Instance;
                if (!form.Visible)
                    return;
                // Stopped before the scenario runs: the scenario pumps messages, and a later tick
                // would otherwise start it a second time.
                timer.Stop();
                ran = true;
                try
                {
                    scenario(form);
                }
                catch (Exception ex)
                {
                    // Thrown inside a timer tick, the exception would surface in the message loop;
                    // it is kept and thrown after Application.Run returns.
                    error = ex;
                }
                // Saved first, so closing the form finds nothing unsaved and opens no prompt.
                if (SolutionFile.Instance != null)
                    SolutionFile.Instance.Save();
                form.Close();
            };
            timer.Start();
            Application.Run(MainForm.Instance);
            timer.Dispose();
            configTimer.Dispose();
            // ExceptionDispatchInfo keeps the scenario's own stack trace when the exception is
            // thrown again.
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
            // Fails the test if the loop ended before the form was ever visible and the scenario
            // never ran.
            Assert.True(ran);
        }

        private static bool IsOpenFileDialog(Form form)
        {
            // A modal form from the WinForms assembly with an "Open" button, ignoring the "&" of a
            // mnemonic; Answering leaves it to the config timer.
            return form.Modal && form.Visible && form.GetType().Assembly == typeof(Form).Assembly
                && ViewHost.Descendants(form).OfType<Button>().Any(button => button.Text.Replace("&", "") == "Open");
        }

        private static void WithMainForm(Action<MainForm> scenario)
        {
            WithMainForm(DpLicenseType.Basic, scenario);
        }

        /// <summary>Runs action; the answers handle the modal dialogs it opens, one each, in order.</summary>
        private static void Answering(Action action, params Action<Form>[] answers)
        {
            var queue = new Queue<Action<Form>>(answers);
            Exception error = null;
            using (var timer = new Timer { Interval = 250 })
            {
                timer.Tick += (sender, e) =>
                {
                    // The last open modal form is taken, so a dialog opened over another one is
                    // answered first.
                    Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(form => form.Modal && form.Visible && !IsOpenFileDialog(form));
                    if (dialog == null)
                        return;
                    // Stopped while an answer runs, since an answer can open or pump dialogs
                    // itself; started again afterwards.
                    timer.Stop();
                    try
                    {
                        if (queue.Count == 0)
                            throw new InvalidOperationException("Unexpected dialog " + dialog.Text);
                        queue.Dequeue()(dialog);
                    }
                    catch (Exception ex)
                    {
                        // Only the first error is kept; the dialog is cancelled so that the
                        // blocked action can return.
                        error = error ?? ex;
                        dialog.DialogResult = DialogResult.Cancel;
                    }
                    timer.Start();
                };
                timer.Start();
                // The action usually blocks in a modal dialog, and the timer's ticks then run
                // inside that dialog's message loop.
                action();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
            // Fewer dialogs than answers also fail the test.
            Assert.Empty(queue);
        }

        /// <summary>The text of a message box or error dialog (the dialog is then closed).</summary>
        private static string CloseMessage(Form dialog)
        {
            string text = dialog is ErrorDialogForm
                ? dialog.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<TextBox>()).First().Text
                : (string)dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
            // This closes the modal dialog; a caller can still assign another result afterwards,
            // and the last value is the one returned.
            dialog.DialogResult = DialogResult.OK;
            return text;
        }

        private static void Click(MainForm form, string item)
        {
            // The BarItem is found by its designer field name, and DoEvents lets the click's work
            // and any repaint finish before the scenario goes on.
            ViewHost.Field<BarItem>(form, item).PerformClick();
            Application.DoEvents();
        }

        /// <summary>A click on the check box; the focus then leaves it, as the user's next click takes it.</summary>
        private static void Toggle(CheckBox box)
        {
            box.Select();
            box.Checked = !box.Checked;
            box.FindForm().SelectNextControl(box, true, true, true, true);
        }

        private static CodeEditorBase Open(MainForm form, string file)
        {
            form.OpenFile(file);
            Application.DoEvents();
            // Single fails if no editor, or more than one, has this file open.
            return form.MdiChildren.OfType<CodeEditorBase>().Single(editor => editor.DPEditControl.FileName == file);
        }

        #endregion

        [Fact]
        public void AScriptIsHighlightedEditedAndSavedWithItsTrailingSpacesTrimmed()
        {
            ProgramDomain.Run(() =>
            {
                string file = TestFiles.Write(TestFiles.NewFolder(), "s.dps", "; script\r\nx = 'a'\r\n");
                WithMainForm(form =>
                {
                    CodeEditorBase editor = Open(form, file);
                    // Opening a .dps file picks the script language for highlighting.
                    Assert.Equal("Parse4Script", editor.DPEditControl.Language.Language);

                    // Input with LF line ends, trailing spaces and a tab; after saving, the file
                    // should hold CRLF lines with them trimmed.
                    editor.DPEditControl.Text = "; script   \nChange x 'a' 'b'\t\nx = 'a'\n";
                    // The title ends in "*" while there are unsaved changes, and goes back to the
                    // bare name once saved.
                    Assert.EndsWith("*", editor.Text);
                    // Ctrl+S, through the editor's own key handler.
                    typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(editor, new object[] { new KeyEventArgs(Keys.Control | Keys.S) });

                    Assert.Equal("; script\r\nChange x 'a' 'b'\r\nx = 'a'\r\n", File.ReadAllText(file));
                    Assert.Equal("s.dps", editor.Text);
                    // Saving records the file's path in EditorAssistant.xml in the user's app data
                    // folder.
                    Assert.Contains(file, File.ReadAllText(Path.Combine(FileSystemHelper.UserAppDataPath, "EditorAssistant.xml")));
                });
            });
        }

        [Fact]
        public void AFileTooLargeForTheMemoryIsOpenedOnlyWhenTheUserAgrees()
        {
            ProgramDomain.Run(() =>
            {
                string file = TestFiles.Write(TestFiles.NewFolder(), "big.txt", new string('x', 2000));
                FieldInfo ramSize = typeof(ApplicationSettings).GetField("m_ramSize", BindingFlags.Static | BindingFlags.NonPublic);
                // With the memory size set to 1000, the 2000-character file counts as too large,
                // so opening it asks first.
                ramSize.SetValue(null, 1000.0);
                try
                {
                    WithMainForm(form =>
                    {
                        string shown = null;
                        Answering(() => form.OpenFile(file), dialog =>
                        {
                            shown = CloseMessage(dialog);
                            // Answering No after CloseMessage's OK makes No the returned result,
                            // so the file is not opened.
                            dialog.DialogResult = DialogResult.No;
                        });
                        Assert.Equal(Mireto.DP.Controls.ControlsResources.TooLargeFile, shown);
                        Assert.Empty(form.MdiChildren.OfType<CodeEditorBase>());
                    });
                }
                finally
                {
                    // Set back in finally even when the scenario fails, so later tests are not
                    // held to the small limit.
                    ramSize.SetValue(null, double.MaxValue);
                }
            });
        }

        [Fact]
        public void QuickFindAndQuickReplaceChangeAWordAndKeepTheFindHistoryOfTheFile()
        {
            ProgramDomain.Run(() =>
            {
                string file = TestFiles.Write(TestFiles.NewFolder(), "d.txt", "alpha beta\r\ngamma beta\r\n");
                WithMainForm(form =>
                {
                    CodeEditorBase editor = Open(form, file);
                    Click(form, "QuickFind_BarItem");
                    FindControl find = editor.DPEditControl.FindControl;
                    Assert.True(find.Visible);
                    ViewHost.Field<ComboBox>(find, "cmbFind").Text = "beta";
                    Assert.True(find.FindNext());
                    // The text holds "beta" twice; the first FindNext selects the first one.
                    Assert.Equal("beta", editor.DPEditControl.SelectedText);
                    // After Select All the search goes on from the end, round to the first one.
                    ViewHost.Field<BarItem>(editor, "SelectAll_BarItem").PerformClick();
                    Assert.True(find.FindNext());
                    Assert.Equal("beta", editor.DPEditControl.SelectedText);

                    // Quick Replace from the editor's own menu.
                    ViewHost.Field<BarItem>(editor, "Replace_BarItem").PerformClick();
                    ViewHost.Field<ComboBox>(find, "cmbReplace").Text = "delta";
                    ViewHost.Field<Button>(find, "btnReplace").PerformClick();
                    // The first one is replaced and the next one found.
                    Assert.Equal("alpha delta\ngamma beta\n", editor.DPEditControl.Text);
                    // After the replace, the control's text uses LF line ends and the selection
                    // has moved on to the second "beta".
                    Assert.Equal("beta", editor.DPEditControl.SelectedText);

                    find.Hide();
                    editor.Save();
                    string assistant = File.ReadAllText(Path.Combine(FileSystemHelper.UserAppDataPath, "EditorAssistant.xml"));
                    // Only the part from the "<finds" element on is searched, so the file path
                    // saved elsewhere in the XML cannot match.
                    Assert.Contains("beta", assistant.Substring(assistant.IndexOf("<finds", StringComparison.Ordinal)));
                });
            });
        }

        [Fact]
        public void TwoToggledBookmarksShowInTheBookmarkWindowWhichDeletesOneAndOpensTheOther()
        {
            ProgramDomain.Run(() =>
            {
                string dir = TestFiles.NewFolder();
                string file = TestFiles.Write(dir, "s.dps", "a = 1\r\nb = 2\r\nc = 3\r\nd = 4\r\n");
                WithMainForm(form =>
                {
                    // Bookmarks are kept in the open solution's BookmarksDS, so a solution is
                    // created before any are toggled.
                    SolutionFile.New(Path.Combine(dir, "sol" + FileTypes.SolutionExt));
                    CodeEditorBase editor = Open(form, file);
                    editor.DPEditControl.CurrentLine = 2;
                    Click(form, "biToggleBookmark");
                    editor.DPEditControl.CurrentLine = 4;
                    Click(form, "biToggleBookmark");

                    Click(form, "BookMark_BarItem");
                    var window = ViewHost.Field<Mireto.DP.Controls.Controls.BookmarkWindowView>(form, "bookmarkWindowView");
                    Assert.True(window.Visible);
                    MultiColumnTreeView tree = window.TreeView;
                    // Reads each tree row's LINE_NUMBER column, taking its index by column name
                    // rather than by position.
                    Func<string[]> lines = () => tree.Nodes.Cast<TreeNodeAdv>().Select(node => node[window.GetColumnIndexByValue("LINE_NUMBER")].Text).ToArray();
                    Assert.Equal(new[] { "2", "4" }, lines());

                    tree.SelectedNode = tree.Nodes[0];
                    ViewHost.Field<BarItem>(window, "biDeleteItem").PerformClick();
                    Assert.Equal(new[] { "4" }, lines());
                    // A deleted bookmark is gone from the tree, from the solution's data set and
                    // from the editor's own bookmarks alike.
                    Assert.Equal(new[] { 4 }, SolutionFile.Instance.BookmarksDS.Bookmarks.Cast<BookmarksData.BookmarksRow>().Select(row => row.LINE_NUMBER));
                    Assert.Equal(new[] { 4 }, editor.DPEditControl.Bookmarks.Cast<Syncfusion.Windows.Forms.Edit.Utils.Bookmark>().Select(mark => mark.Line));

                    editor.DPEditControl.CurrentLine = 1;
                    tree.SelectedNode = tree.Nodes[0];
                    // The tree's protected OnDoubleClick is called by reflection, opening the
                    // selected bookmark as a user's double-click would.
                    typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, new object[] { EventArgs.Empty });
                    Assert.Equal(4, editor.DPEditControl.CurrentLine);
                    SolutionFile.Instance.Save();
                    SolutionFile.Close();
                });
            });
        }

        [Fact]
        public void AChosenThemeIsSavedInTheSettings()
        {
            ProgramDomain.Run(() =>
            {
                WithMainForm(form =>
                {
                    Click(form, "VS2005_BarItem");
                    // A new Settings instance reads the stored value, so this checks what was
                    // saved, not just what is in memory.
                    Assert.Equal("VS2005", new Settings().CurrentTheme);
                    Assert.True(ViewHost.Field<BarItem>(form, "VS2005_BarItem").Checked);

                    Click(form, "Black2007_BarItem");
                    var saved = new Settings();
                    Assert.Equal("Office2007", saved.CurrentTheme);
                    // Black2007 is saved as theme Office2007 with the Black colour scheme, and the
                    // VS2005 item loses its check.
                    Assert.Equal(Office2007Theme.Black, saved.CurrentColorScheme);
                    Assert.False(ViewHost.Field<BarItem>(form, "VS2005_BarItem").Checked);
                    Click(form, "Blue2007_BarItem");
                });
            });
        }

        [Fact]
        public void ADefinedSearchPathIsWrittenToTheIni()
        {
            ProgramDomain.Run(() =>
            {
                string dir = TestFiles.NewFolder();
                WithMainForm(form =>
                {
                    // A switched-off default output folder shows Engine.NotUsed, which OK keeps out.
                    Engine.EngineInfo.UseDefOutDir = false;
                    string outDir = Engine.EngineInfo.DefaultOutDir;
                    Answering(() => Click(form, "biPaths"), dialog =>
                    {
                        var paths = (DefinePaths.TfrmDefinePaths)dialog;
                        // The folder goes in at the top of the list, and after OK it comes back
                        // first from the INI with a trailing backslash.
                        paths.lstDirs.Items.Insert(0, dir);
                        paths.btnOK.PerformClick();
                    });
                    var searchPath = new List<string>();
                    Always.GetINIStringList("MySearchPath", ref searchPath);
                    Assert.Equal(dir + "\\", searchPath[0]);
                    // The default output folder is unchanged, showing that OK did not write
                    // Engine.NotUsed into it.
                    Assert.Equal(outDir, Engine.EngineInfo.DefaultOutDir);

                    // The added entry is removed from both the INI and the in-memory list, so
                    // later tests see the search path as it was.
                    searchPath.RemoveAt(0);
                    Always.PutINIStringList("MySearchPath", ref searchPath);
                    Always.MySearchPath = searchPath;
                });
            });
        }

        [Fact]
        public void PreferencesSaveAStartUpSettingOnOkAndDropItOnCancel()
        {
            ProgramDomain.Run(() =>
            {
                WithMainForm(form =>
                {
                    bool splash = ApplicationSettings.Settings.ShowSplashScreen;
                    Answering(() => Click(form, "biPreferences"), dialog =>
                    {
                        Toggle(ViewHost.Field<CheckBox>(dialog, "cbaDisplaySplashScreen"));
                        ((PreferencesDialogForm)dialog).ButtonOK.PerformClick();
                    });
                    // OK writes the toggled value to the stored settings.
                    Assert.Equal(!splash, new Settings().ShowSplashScreen);

                    Answering(() => Click(form, "biPreferences"), dialog =>
                    {
                        Toggle(ViewHost.Field<CheckBox>(dialog, "cbaDisplaySplashScreen"));
                        ((PreferencesDialogForm)dialog).ButtonCancel.PerformClick();
                    });
                    // Cancel leaves the value from the first dialog in place: the second toggle is
                    // dropped.
                    Assert.Equal(!splash, ApplicationSettings.Settings.ShowSplashScreen);

                    // The starting value is put back and saved, for the tests that follow.
                    ApplicationSettings.Settings.ShowSplashScreen = splash;
                    ApplicationSettings.Settings.Save();
                });
            });
        }

        [Fact]
        public void WindowCommandsTileAndCloseTheDocumentsPrintAsksForAPrinterAndFullScreenToggles()
        {
            ProgramDomain.Run(() =>
            {
                string dir = TestFiles.NewFolder();
                WithMainForm(form =>
                {
                    CodeEditorBase first = Open(form, TestFiles.Write(dir, "a.txt", "a"));
                    CodeEditorBase second = Open(form, TestFiles.Write(dir, "b.txt", "b"));
                    // Print: the editor's print asks for the printer (none is rebuilt: cancelled).
                    Answering(() => Click(form, "Print_BarItem"), dialog =>
                    {
                        // The print dialog is found by its title "Print"; cancelling it means
                        // nothing is printed.
                        Assert.Equal("Print", dialog.Text);
                        dialog.DialogResult = DialogResult.Cancel;
                    });
                    Click(form, "TileVertical_BarItem");
                    Assert.Equal(FormWindowState.Normal, first.WindowState);
                    // Tiled documents are in the Normal state and their bounds do not overlap.
                    Assert.False(first.Bounds.IntersectsWith(second.Bounds));

                    second.Activate();
                    Application.DoEvents();
                    Click(form, "biCloseAllButThis");
                    // Close all but this keeps only the active document, which is why second is
                    // activated first.
                    Assert.Equal(new Form[] { second }, form.MdiChildren);
                    Click(form, "biCloseAllTabs");
                    Assert.Empty(form.MdiChildren);

                    Click(form, "FullScreen_BarItem");
                    Assert.Equal(FormBorderStyle.None, form.FormBorderStyle);
                    // Full screen removes the border and fills the bounds of the form's screen; a
                    // second click brings the sizable border back.
                    Assert.Equal(Screen.FromControl(form).Bounds, form.Bounds);
                    Click(form, "FullScreen_BarItem");
                    Assert.Equal(FormBorderStyle.Sizable, form.FormBorderStyle);
                });
            });
        }

        [Fact]
        public void CommandsThatNoFileImplementsSaySoAndAboutShowsTheProgram()
        {
            ProgramDomain.Run(() =>
            {
                WithMainForm(form =>
                {
                    foreach (string item in new[] { "FindInFiles_BarItem", "BuildSln_BarItem", "biDPHelp" })
                        Answering(() => Click(form, item), dialog => Assert.Equal(MainFormRes.This_functionality_is_not_implemented, CloseMessage(dialog)));
                    Answering(() => Click(form, "HorizontalTab_BarItem"), dialog => Assert.Equal(MainFormRes.Help_On_Create_New_Horizontal_Group_Error, CloseMessage(dialog)));

                    Answering(() => Click(form, "About_BarItem"), dialog =>
                    {
                        string text = dialog.Controls.OfType<Label>().Single().Text;
                        Assert.Contains(DpPrivileges.Instance.LicenseTypeDisplayText, text);
                        // The About label names the edition and, through the resource template,
                        // the current UI culture.
                        Assert.Contains(string.Format(IdeResources.About_User_Interface_Template, System.Globalization.CultureInfo.CurrentUICulture.DisplayName), text);
                        dialog.Close();
                    });
                });
            });
        }

        [Fact]
        public void PurchaseRefusesAWrongKeyAndTheEditionStays()
        {
            ProgramDomain.Run(() =>
            {
                WithMainForm(DpLicenseType.Free, form =>
                {
                    string shown = null;
                    Answering(() => Click(form, "biPurchase"), dialog =>
                    {
                        ViewHost.Field<TextBox>(dialog, "tbCode").Text = "WRONG-KEY";
                        ((PurchaseForm)dialog).ButtonOK.PerformClick();
                    }, dialog => shown = CloseMessage(dialog));
                    Assert.Equal("BUS key is invalid", shown);
                    Assert.Equal(DpLicenseType.Free, DpPrivileges.Instance.LicenseType);
                    // After the rejected key the edition stays Free, in the privileges and in the
                    // window title.
                    Assert.Contains(DpLicenseType.Free.ToString(), form.Text);
                });
            });
        }

        [Fact]
        public void FileBinaryStamperStampsEveryOccurrenceInAFile()
        {
            ProgramDomain.Run(() =>
            {
                string file = Path.Combine(TestFiles.NewFolder(), "stamp.bin");
                // The bytes are UTF-16 (Encoding.Unicode), so the stamper searches and writes in
                // that encoding.
                File.WriteAllBytes(file, Encoding.Unicode.GetBytes("head MARK one MARK two " + new string('x', 300) + " MARK end"));
                using (var stamper = new FileBinaryStamper(file))
                {
                    var found = stamper.SearchForString("MARK");
                    // "MARK" occurs three times in the text, so three ranges are found.
                    Assert.Equal(3, found.Count);
                    foreach (var range in found)
                        stamper.WriteString(range.StartIndex, "DONE");
                }
                // Read once the using block has disposed the stamper; "DONE" and "MARK" are the
                // same length, so the rest of the text stays in place.
                Assert.Equal("head DONE one DONE two " + new string('x', 300) + " DONE end", Encoding.Unicode.GetString(File.ReadAllBytes(file)));
            });
        }
    }
}
