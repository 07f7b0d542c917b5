// Stand-in for Syncfusion's find/replace dialog of the EditControl: a tool window that stays with
// its editor, keeps the searched texts (History) and finds, replaces or replaces all.
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Localization;

namespace Syncfusion.Windows.Forms.Edit.Dialogs
{
    public class FindControl : Form
    {
        private const int HISTORY_SIZE = 20;

        private readonly EditControl m_editor;
        private readonly StringCollection m_history = new StringCollection();
        private readonly Label lblFind;
        private readonly ComboBox cmbFind;
        private readonly Label lblReplace;
        private readonly ComboBox cmbReplace;
        private readonly CheckBox chkMatchCase;
        private readonly CheckBox chkRegex;
        private readonly CheckBox chkUp;
        private readonly Button btnReplace;
        private readonly Button btnReplaceAll;

        internal FindControl(EditControl editor)
        {
            m_editor = editor;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(428, 124);
            lblFind = new Label { Text = "Find what:", Location = new Point(8, 11), AutoSize = true };
            cmbFind = new ComboBox { Location = new Point(90, 8), Width = 220 };
            lblReplace = new Label { Text = "Replace with:", Location = new Point(8, 39), AutoSize = true };
            cmbReplace = new ComboBox { Location = new Point(90, 36), Width = 220 };
            chkMatchCase = new CheckBox { Text = "Match case", Location = new Point(8, 66), AutoSize = true };
            chkRegex = new CheckBox { Text = "Regular expression", Location = new Point(100, 66), AutoSize = true };
            chkUp = new CheckBox { Text = "Search up", Location = new Point(240, 66), AutoSize = true };
            var btnFindNext = new Button { Text = "Find Next", Location = new Point(320, 7), Size = new Size(100, 25) };
            btnReplace = new Button { Text = "Replace", Location = new Point(320, 35), Size = new Size(100, 25) };
            btnReplaceAll = new Button { Text = "Replace All", Location = new Point(320, 63), Size = new Size(100, 25) };
            var btnClose = new Button { Text = "Close", Location = new Point(320, 91), Size = new Size(100, 25) };
            btnFindNext.Click += delegate { FindNext(); };
            btnReplace.Click += delegate { Run(pattern => m_editor.ReplaceText(pattern, cmbReplace.Text, chkRegex.Checked, chkMatchCase.Checked, chkUp.Checked)); };
            btnReplaceAll.Click += delegate
            {
                Run(pattern =>
                {
                    int count = m_editor.ReplaceAll(pattern, cmbReplace.Text, chkRegex.Checked, chkMatchCase.Checked);
                    MessageBox.Show(this, count.ToString() + " replaced.", Text);
                    return true;
                });
            };
            btnClose.Click += delegate { Hide(); };
            Controls.AddRange(new Control[] { lblFind, cmbFind, lblReplace, cmbReplace, chkMatchCase, chkRegex, chkUp, btnFindNext, btnReplace, btnReplaceAll, btnClose });
            AcceptButton = btnFindNext;
            CancelButton = btnClose;
            VisibleChanged += delegate
            {
                if (!Visible)
                    return;
                string text = cmbFind.Text;
                cmbFind.Items.Clear();
                foreach (string item in m_history)
                    cmbFind.Items.Add(item);
                cmbFind.Text = text;
            };
        }

        /// <summary>The searched texts, the latest first.</summary>
        public StringCollection History
        {
            get { return m_history; }
        }

        /// <summary>Finds the next match of the text in the box (or of the latest searched one).</summary>
        public bool FindNext()
        {
            return Run(pattern => m_editor.FindText(pattern, chkMatchCase.Checked, chkUp.Checked));
        }

        /// <summary>Shows the dialog for finding, or for replacing too.</summary>
        internal void ShowDialogMode(bool replace)
        {
            lblReplace.Visible = cmbReplace.Visible = btnReplace.Visible = btnReplaceAll.Visible = replace;
            Text = replace ? "Replace" : "Find";
            if (!Visible)
            {
                if (Owner == null)
                    Owner = m_editor.TopLevelControl as Form;
                var area = m_editor.RectangleToScreen(m_editor.ClientRectangle);
                Location = new Point(area.Left + Math.Max(0, (area.Width - Width) / 2), area.Top + Math.Max(0, (area.Height - Height) / 3));
                Show();
            }
            string selected = m_editor.SelectedText;
            if (selected.Length > 0 && selected.IndexOf('\n') < 0)
                cmbFind.Text = selected;
            Activate();
            cmbFind.Focus();
            cmbFind.SelectAll();
        }

        /// <summary>Runs a search with the text's pattern; says so when nothing is found.</summary>
        private bool Run(Func<string, bool> search)
        {
            string text = cmbFind.Text;
            if (text.Length == 0 && m_history.Count > 0)
                text = m_history[0];
            if (text.Length == 0)
                return false;
            m_history.Remove(text);
            m_history.Insert(0, text);
            while (m_history.Count > HISTORY_SIZE)
                m_history.RemoveAt(HISTORY_SIZE);
            if (!cmbFind.Items.Contains(text))
                cmbFind.Items.Insert(0, text);
            IWin32Window owner = Visible ? this : (IWin32Window)m_editor.FindForm();
            try
            {
                if (search(chkRegex.Checked ? text : Regex.Escape(text)))
                    return true;
                MessageBox.Show(owner, Localizer.DEF_MSG_FOUND_NOTHING, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (ArgumentException ex)
            {
                MessageBox.Show(owner, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return false;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The dialog belongs to its editor: the user's close only hides it.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }

    /// <summary>Asks for a line number.</summary>
    internal class GoToDialog : Form
    {
        private readonly NumericUpDown m_line;

        internal GoToDialog(int line, int lineCount)
        {
            Text = "Go To Line";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(260, 90);
            var label = new Label { Text = string.Format("Line number (1 - {0}):", lineCount), Location = new Point(8, 10), AutoSize = true };
            m_line = new NumericUpDown { Minimum = 1, Maximum = Math.Max(1, lineCount), Value = Math.Max(1, Math.Min(line, lineCount)), Location = new Point(8, 30), Width = 244 };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(96, 58) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(177, 58) };
            Controls.AddRange(new Control[] { label, m_line, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        internal int Line
        {
            get { return (int)m_line.Value; }
        }
    }
}
