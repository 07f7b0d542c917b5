// Stand-in for Syncfusion's BrushInfo: a solid fill colour.
using System.Drawing;

namespace Syncfusion.Drawing
{
    public class BrushInfo
    {
        public BrushInfo() : this(SystemColors.Control) { }

        public BrushInfo(Color color)
        {
            BackColor = color;
        }

        public Color BackColor { get; private set; }
    }
}
