/*
 * Checks that FreeRegister turns down a wrong key. A WinForms timer ticks inside the modal loop of
 * the error dialog that the refusal opens. It copies the text of the first text box inside one of
 * the dialog's panels and closes the dialog so FreeRegister can return. The test then compares
 * that text with the resource message and checks IsRegistered, both in memory and after
 * RefreshPrivileges reads the stored state again.
 */
using System.Linq;
using System.Windows.Forms;
using Mireto.DP.Ide.Protection;
using Mireto.DP.PSCore.Forms;
using Xunit;

namespace Mireto.DP.Tests.Ide
{
    public class RegistrationTests
    {
        [Fact]
        public void FreeRegisterRefusesAWrongKeyAndTheProgramStaysUnregistered()
        {
            ProgramDomain.Run(() =>
            {
                DpPrivileges privileges = DpPrivileges.Instance;
                privileges.RefreshPrivileges();
                Assert.False(privileges.IsRegistered);

                // The refusal is a modal error dialog: read its message and close it.
                string shown = null;
                var timer = new Timer { Interval = 200 };
                timer.Tick += (sender, e) =>
                {
                    Form dialog = Application.OpenForms.OfType<ErrorDialogForm>().FirstOrDefault();
                    // Ticks that come before the dialog opens find nothing and wait for the next
                    // one.
                    if (dialog == null)
                        return;
                    shown = dialog.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<TextBox>()).First().Text;
                    dialog.Close();
                };
                timer.Start();
                privileges.FreeRegister("WRONGKEY12");
                timer.Stop();

                Assert.Equal(ProtectionResources.Free_registration_key_is_invalid, shown);
                Assert.False(privileges.IsRegistered);
                // Nothing was stored: read back, the program is still unregistered.
                privileges.RefreshPrivileges();
                Assert.False(privileges.IsRegistered);
            });
        }
    }
}
