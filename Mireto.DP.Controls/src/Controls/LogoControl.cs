using System.Drawing;
using System.Windows.Forms;
using Mireto.DP.PSCore.Common.BaseControls;

namespace Mireto.DP.Controls.Controls
{
    /// <summary>
    /// The banner at the top of the program's dialogs and start page: the product name on a white
    /// band with a line below it. The host's layout gives its place and size.
    /// </summary>
    public class LogoControl : BaseUserControl
    {
        public LogoControl()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = Color.White;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var font = new Font(Font.FontFamily, 16f, FontStyle.Bold))
                TextRenderer.DrawText(e.Graphics, Application.ProductName, font, new Rectangle(12, 0, Width - 24, Height),
                    SystemColors.HotTrack, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, Height - 1, Width, Height - 1);
        }
    }
}
