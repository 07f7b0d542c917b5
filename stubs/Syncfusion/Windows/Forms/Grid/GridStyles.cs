// Stand-in for Syncfusion's grid styles: the cell style values the designers set. The
// GridDataBoundGrid stand-in applies a column's WrapText and the bold "Header" style; the rest is kept.
using System;
using System.Drawing;
using Syncfusion.Drawing;

namespace Syncfusion.Windows.Forms.Grid
{
    public enum GridBorderStyle { None, Solid }

    [Flags]
    public enum GridSelectionFlags { None = 0, Row = 1, Cell = 2, Keyboard = 4 }

    public enum GridHorizontalAlignment { Left }

    public enum GridVerticalAlignment { Top, Middle }

    public enum GridTextAlign { Default, Left }

    public enum GridShowButtons { Hide, Show }

    [Flags]
    public enum GridControllerOptions { None = 0, ClickCells = 1, SelectCells = 2 }

    public enum GridShowCurrentCellBorder { HideAlways, SingleSolidBorder }

    public enum GridSortBehavior { None, DoubleClick }

    public enum GridCellAppearance { Flat }

    public class GridBorder
    {
        public GridBorder(GridBorderStyle style)
        {
            Style = style;
        }

        public GridBorderStyle Style { get; private set; }
    }

    public class GridBordersInfo
    {
        public GridBorder Top { get; set; }
        public GridBorder Bottom { get; set; }
        public GridBorder Left { get; set; }
        public GridBorder Right { get; set; }
    }

    public class GridMarginsInfo
    {
        public int Top { get; set; }
        public int Bottom { get; set; }
    }

    public class GridFontInfo
    {
        public bool Bold { get; set; }
    }

    public class GridCheckBoxCellInfo
    {
        public string CheckedValue { get; set; }
        public string UncheckedValue { get; set; }
    }

    public class GridStyleInfo
    {
        private readonly GridFontInfo m_font = new GridFontInfo();
        private readonly GridBordersInfo m_borders = new GridBordersInfo();
        private readonly GridMarginsInfo m_borderMargins = new GridMarginsInfo();
        private readonly GridMarginsInfo m_textMargins = new GridMarginsInfo();
        private readonly GridCheckBoxCellInfo m_checkBoxOptions = new GridCheckBoxCellInfo();

        public bool AutoSize { get; set; }
        public bool Clickable { get; set; }
        public bool FloatCell { get; set; }
        public bool FloodCell { get; set; }
        public bool ReadOnly { get; set; }
        public bool WrapText { get; set; }
        public bool AllowEnter { get; set; }
        /// <summary>
        /// Only a name here: this stub resolves nothing through BaseStyle. Syncfusion's grid fills
        /// any value a cell leaves unset from the named base style.
        /// </summary>
        public string BaseStyle { get; set; }
        public string CellType { get; set; }
        public Type CellValueType { get; set; }
        public bool Enabled { get; set; }
        public string Format { get; set; }
        public string Text { get; set; }
        public StringTrimming Trimming { get; set; }
        public bool TriState { get; set; }
        public bool Themed { get; set; }
        public GridHorizontalAlignment HorizontalAlignment { get; set; }
        public GridVerticalAlignment VerticalAlignment { get; set; }
        public GridTextAlign TextAlign { get; set; }
        public GridCellAppearance CellAppearance { get; set; }
        public GridShowButtons ShowButtons { get; set; }
        public BrushInfo Interior { get; set; }

        public GridFontInfo Font { get { return m_font; } }
        public GridBordersInfo Borders { get { return m_borders; } }
        public GridMarginsInfo BorderMargins { get { return m_borderMargins; } }
        public GridMarginsInfo TextMargins { get { return m_textMargins; } }
        public GridCheckBoxCellInfo CheckBoxOptions { get { return m_checkBoxOptions; } }
    }

    public class GridBaseStyle
    {
        private readonly GridStyleInfo m_styleInfo = new GridStyleInfo();

        public string Name { get; set; }

        public GridStyleInfo StyleInfo { get { return m_styleInfo; } }
    }
}
