using System.Windows.Forms;

namespace Mireto.DP.PSCore.Interfaces
{
    /// <summary>
    /// A window that can be shown on its own, owned by another form, as a viewer.
    /// </summary>
    public interface IViewerWindow
    {
        object Tag { get; set; }

        void ShowAsViewer(Form form);
    }
}
