// Stand-in for Syncfusion's ButtonAdv: a Windows Forms Button (so an IButtonControl) with the
// appearance properties the designers set. An Up/Down ButtonType without text shows an arrow.
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;

namespace Syncfusion.Windows.Forms
{
    public enum ButtonAppearance { Classic, WindowsXP, Office2003, Office2007, Windows7, Metro }

    public class ButtonAdv : Button
    {
        private ButtonTypes m_buttonType;

        public ButtonAppearance Appearance { get; set; }

        public bool UseVisualStyle { get; set; }

        public ButtonTypes ButtonType
        {
            get { return m_buttonType; }
            set
            {
                m_buttonType = value;
                if (string.IsNullOrEmpty(Text))
                    Text = value == ButtonTypes.Up ? "\u25B2" : value == ButtonTypes.Down ? "\u25BC"
                        : value == ButtonTypes.Left ? "\u25C4" : value == ButtonTypes.Right ? "\u25BA" : Text;
            }
        }
    }
}
