using System.Windows.Forms;

namespace Mireto.DP.PSCore.Common.BaseControls
{
    /// <summary>
    /// Base of the program's docked views and composite controls.
    /// </summary>
    public class BaseUserControl : UserControl
    {
    }
}
