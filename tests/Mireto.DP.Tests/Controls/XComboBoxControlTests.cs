/*
 * Drives an XComboBoxControl placed on a BaseValidationForm, whose errorProvider holds the box's
 * validation message. An item naming a file that is not in DefaultDir is resolved against that
 * folder and marked as missing. A typed existing name, followed by the private Leave handler, is
 * resolved, flags the box as changed and clears the error. The View button then raises ViewFile
 * with the full path and the box's CodeType.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Mireto.DP.Controls.Controls;
using Mireto.DP.Controls.EventArguments;
using Mireto.DP.Controls.Localization;
using Mireto.DP.Core.Helpers.AlwaysUnits;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Common.BaseForms;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Xunit;

namespace Mireto.DP.Tests.Controls
{
    public class XComboBoxControlTests
    {
        [Fact]
        public void ATypedNameIsFoundInTheDefaultFolderAndAMissingOneIsMarked()
        {
            ProgramDomain.Run(() =>
            {
                string dir = TestFiles.NewFolder();
                TestFiles.Write(dir, "in.txt", "data");
                Always.InitAlways();
                var form = new BaseValidationForm();
                var box = new XComboBoxControl { DefaultDir = dir, DisplayMember = "Value", ValueMember = "Key", CodeType = CodeType.Data, Dock = DockStyle.Top };
                form.Controls.Add(box);
                form.Show();
                // Index 0 selects the only item, whose key missing.txt is not in dir; the folder
                // holds only in.txt.
                box.LoadItems(new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("missing.txt", "missing.txt") }, 0);
                var errors = ViewHost.Field<ErrorProvider>(form, "errorProvider");
                Assert.Equal(Path.Combine(dir, "missing.txt"), box.FullFileName);
                Assert.Equal(XComboBoxRes.File_does_not_exist, errors.GetError(box));

                // The user types a name and leaves the box.
                ViewHost.Field<ComboBoxAdv>(box, "cbaContent").Text = "in.txt";
                // Setting Text does not raise Leave, so the handler is invoked by reflection, with
                // the box itself passed as the sender.
                ViewHost.Raise(box, "cbaContent_Leave", box, System.EventArgs.Empty);
                Assert.Equal(Path.Combine(dir, "in.txt"), box.FullFileName);
                Assert.True(box.IsChanged);
                Assert.Equal(string.Empty, errors.GetError(box));

                ViewFileEventArgs viewed = null;
                box.ViewFile += (sender, e) => viewed = e;
                ViewHost.Field<ButtonAdv>(box, "baView").PerformClick();
                Assert.Equal(Path.Combine(dir, "in.txt"), viewed.FileName);
                Assert.Equal(CodeType.Data, viewed.CodeType);
                form.Close();
            });
        }
    }
}
