/*
 * Fills a two-column table of caption and value labels in the base dialog's content panel, one row
 * per AddLine call; a null info leaves it empty.
 */
using System.Drawing;
using System.Windows.Forms;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Common.BaseForms;

namespace Mireto.DP.Ide.Forms
{
    /// <summary>
    /// Shows what a script says about itself: file, version, copyright, programmer, e-mail and
    /// licence.
    /// </summary>
    public class AboutScriptDialog : BaseDialogForm
    {
        private TableLayoutPanel tlpContent;

        public AboutScriptDialog(AboutScriptInfo info)
        {
            InitializeComponent();
            if (info == null)
                return;
            AddLine("Script:", info.ScriptFileName);
            AddLine("Version:", info.Version);
            AddLine("Copyright:", info.Copyright);
            AddLine("Programmer:", info.Programmer);
            AddLine("E-mail:", info.Email);
            AddLine("License:", info.License);
        }

        private void AddLine(string caption, string value)
        {
            // RowCount++ yields the old count as this row's index and grows the table, so rows
            // stack in call order from 0.
            int row = tlpContent.RowCount++;
            tlpContent.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tlpContent.Controls.Add(new Label { Text = caption, AutoSize = true, Margin = new Padding(3, 5, 3, 5) }, 0, row);
            // A null value shows as blank, and the 330-pixel maximum width makes a long value wrap
            // rather than grow wider.
            tlpContent.Controls.Add(new Label { Text = value ?? string.Empty, AutoSize = true, MaximumSize = new Size(330, 0), Margin = new Padding(3, 5, 3, 5) }, 1, row);
        }

        private void InitializeComponent()
        {
            this.tlpContent = new TableLayoutPanel();
            this.pnlContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpContent
            // 
            this.tlpContent.ColumnCount = 2;
            this.tlpContent.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.tlpContent.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpContent.Dock = DockStyle.Fill;
            this.tlpContent.Name = "tlpContent";
            this.tlpContent.Padding = new Padding(10);
            this.tlpContent.RowCount = 0;
            this.pnlContent.Controls.Add(this.tlpContent);
            // 
            // AboutScriptDialog
            // 
            this.ButtonCancel.Visible = false;
            this.ClientSize = new Size(420, 260);
            this.Name = "AboutScriptDialog";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About Script";
            this.pnlContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
