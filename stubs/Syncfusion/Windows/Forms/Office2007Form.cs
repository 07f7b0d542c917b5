// Stand-in for Syncfusion's Office2007Form: a plain Windows Forms form that keeps its colour scheme.
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms
{
    public enum Office2007Theme { Blue, Silver, Black, Managed }

    public enum VisualStyle { Default, Office2003, Office2007, Office2007Outlook, VS2005 }

    public class Office2007Form : Form
    {
        public Office2007Theme ColorScheme { get; set; }
    }
}
