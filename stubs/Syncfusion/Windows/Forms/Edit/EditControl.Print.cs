// Stand-in for Syncfusion's EditControl printing: asks for a printer and prints the text, the
// document name above (PrintDocumentName) and the page number below (PrintPageNumber) each page.
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Edit
{
    public partial class EditControl
    {
        public void Print()
        {
            using (var document = new PrintDocument { DocumentName = DisplayedFileName })
            using (var dialog = new PrintDialog { Document = document, UseEXDialog = true })
            {
                if (dialog.ShowDialog(FindForm()) != DialogResult.OK)
                    return;
                EnsureLines();
                int next = 0, page = 0;
                document.PrintPage += (sender, e) =>
                {
                    page++;
                    float lineHeight = Font.GetHeight(e.Graphics), y = e.MarginBounds.Top;
                    if (PrintDocumentName)
                        e.Graphics.DrawString(document.DocumentName, Font, Brushes.Black, e.MarginBounds.Left, e.MarginBounds.Top - 2 * lineHeight);
                    for (; next < m_lines.Length && y + lineHeight <= e.MarginBounds.Bottom; next++, y += lineHeight)
                        e.Graphics.DrawString(m_lines[next].Replace("\t", new string(' ', TabSize)), Font, Brushes.Black, e.MarginBounds.Left, y);
                    if (PrintPageNumber)
                        e.Graphics.DrawString(page.ToString(), Font, Brushes.Black, e.MarginBounds.Left, e.MarginBounds.Bottom + lineHeight);
                    e.HasMorePages = next < m_lines.Length;
                };
                document.Print();
            }
        }
    }
}
