/*
 * Holds one shared TfrmDefinePaths form, created lazily by WindowInit and disposed by WindowDone,
 * so repeated calls to either do nothing extra; GetFolderDialog shows a folder picker starting at
 * the given path.
 */
using System.Windows.Forms;

namespace DefinePaths.Units {
    public class DefinePaths {
        public static TfrmDefinePaths frmDefinePaths;

        public static void WindowInit() {
            if (frmDefinePaths == null)
                frmDefinePaths = new TfrmDefinePaths();
        }

        public static void WindowDone() {
            if (frmDefinePaths != null) {
                frmDefinePaths.Dispose();
                frmDefinePaths = null;
            }
        }

        public static bool GetFolderDialog(string Caption, ref string strFolder) {
            FolderBrowserDialog dlg = new FolderBrowserDialog() {
                Description = Caption,
                SelectedPath = strFolder
            };
            // Only OK overwrites strFolder; on cancel it stays as passed and false is returned.
            if (dlg.ShowDialog() == DialogResult.OK) {
                strFolder = dlg.SelectedPath;
                return true;
            }
            else
                return false;
        }
    }
}
