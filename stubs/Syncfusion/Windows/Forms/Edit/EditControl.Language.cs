// Stand-in for Syncfusion's EditControl (part): the configured language and its highlighting,
// the context choice list and the context menu.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Syncfusion.Windows.Forms.Edit.Enums;
using Syncfusion.Windows.Forms.Edit.Implementation.Config;
using Syncfusion.Windows.Forms.Edit.Implementation.Parser;
using Syncfusion.Windows.Forms.Edit.Interfaces;
using Syncfusion.Windows.Forms.Edit.Utils;
using Syncfusion.Windows.Forms.Tools.XPMenus;

namespace Syncfusion.Windows.Forms.Edit
{
    public partial class EditControl
    {
        private readonly ContextMenuManager m_contextMenuManager = new ContextMenuManager();
        private bool m_menuFilled;
        private PopupMenu m_menu;
        private ListBox m_choiceList;
        private ToolTip m_choiceTip;
        private ContextChoiceController m_choice;
        private int m_choiceLine;

        #region Language

        /// <summary>The languages of the configuration file.</summary>
        public Config Configurator { get; set; }

        public LexemParser Parser { get; private set; }

        /// <summary>The current language; its Language is the configuration name.</summary>
        public IConfigLanguage Language
        {
            get { return Parser.Language; }
        }

        /// <summary>Loads the configuration file (a relative name is taken in folder).</summary>
        public void LoadConfig(string fileName, string folder)
        {
            if (!string.IsNullOrEmpty(fileName) && !Path.IsPathRooted(fileName) && !string.IsNullOrEmpty(folder))
                fileName = Path.Combine(folder, fileName);
            try
            {
                Configurator.Open(fileName);
            }
            catch (XmlException ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
                Configurator.Open(null);
            }
            SetLanguage(Language.Language, true);
        }

        /// <summary>
        /// A known language missing from the loaded configuration becomes plain text here, unlike
        /// Syncfusion, which has built-in configurations for its known languages.
        /// </summary>
        public void ApplyConfiguration(KnownLanguages language)
        {
            SetLanguage(language.ToString(), false);
        }

        /// <summary>Takes the named language of the configuration (plain text when it has none).</summary>
        public void ApplyConfiguration(string name)
        {
            SetLanguage(name, false);
        }

        /// <summary>Takes the language (again when reload, as after loading another configuration).</summary>
        private void SetLanguage(string name, bool reload)
        {
            if (!reload && name == Language.Language)
                return;
            var language = Configurator.GetLanguage(name) ?? new ConfigLanguage(name);
            Parser.Language.Changed -= OnLanguageChanged;
            Parser.Language = language;
            language.Changed += OnLanguageChanged;
            OnLanguageChanged(language, EventArgs.Empty);
        }

        private void OnLanguageChanged(object sender, EventArgs e)
        {
            RehighlightLater();
        }

        /// <summary>Paints the whole text again.</summary>
        private void Rehighlight()
        {
            m_rehighlightPending = false;
            SetBoxText(m_lastText);
            m_margin.Invalidate();
        }

        /// <summary>Puts the text into the box as highlighted RTF, keeping selection and view.</summary>
        private void SetBoxText(string text)
        {
            int start = m_box.SelectionStart, length = m_box.SelectionLength;
            int top = m_box.TextLength > 0 ? m_box.GetCharIndexFromPosition(new Point(1, 1)) : 0;
            m_internalChange++;
            try
            {
                m_box.Rtf = BuildRtf(text);
                start = Math.Min(start, m_box.TextLength);
                m_box.Select(Math.Min(top, m_box.TextLength), 0);
                m_box.ScrollToCaret();
                m_box.Select(start, Math.Min(length, m_box.TextLength - start));
            }
            finally
            {
                m_internalChange--;
            }
        }

        private string BuildRtf(string text)
        {
            var colors = new List<Color>();
            Func<Color, int> colorIndex = color =>
            {
                if (color.IsEmpty)
                    color = ForeColor;
                int index = colors.IndexOf(color);
                if (index < 0)
                {
                    colors.Add(color);
                    index = colors.Count - 1;
                }
                return index + 1;
            };
            var body = new StringBuilder(text.Length * 2);
            int state = -1;
            string[] lines = text.Split('\n');
            for (int n = 0; n < lines.Length; n++)
            {
                if (n > 0)
                    body.Append("\\par\n");
                string line = lines[n];
                int position = 0;
                if (Parser.HasRules)
                {
                    foreach (var lexem in Parser.ParseLine(line, ref state))
                    {
                        AppendRtf(body, line, position, lexem.Start - position, colorIndex(ForeColor), false, false);
                        AppendRtf(body, line, lexem.Start, lexem.Length, colorIndex(lexem.Format.ForeColor), lexem.Format.Bold, lexem.Format.Italic);
                        position = lexem.Start + lexem.Length;
                    }
                }
                AppendRtf(body, line, position, line.Length - position, colorIndex(ForeColor), false, false);
            }
            var rtf = new StringBuilder(body.Length + 200);
            rtf.Append("{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0\\fmodern ").Append(m_box.Font.Name).Append(";}}{\\colortbl ;");
            foreach (var color in colors)
                rtf.AppendFormat("\\red{0}\\green{1}\\blue{2};", color.R, color.G, color.B);
            int tabTwips = TextRenderer.MeasureText("x", m_box.Font, Size.Empty, TextFormatFlags.NoPadding).Width * TabSize * 15;
            rtf.Append("}\\deftab").Append(tabTwips).Append("\\f0\\fs").Append((int)Math.Round(m_box.Font.SizeInPoints * 2)).Append(' ');
            return rtf.Append(body).Append('}').ToString();
        }

        private static void AppendRtf(StringBuilder rtf, string line, int start, int length, int colorIndex, bool bold, bool italic)
        {
            if (length <= 0)
                return;
            rtf.Append("\\cf").Append(colorIndex).Append(bold ? "\\b" : string.Empty).Append(italic ? "\\i" : string.Empty).Append(' ');
            for (int i = start; i < start + length; i++)
            {
                char c = line[i];
                if (c == '\\' || c == '{' || c == '}')
                    rtf.Append('\\').Append(c);
                else if (c == '\t')
                    rtf.Append("\\tab ");
                else if (c > 127 || c < 32)
                    rtf.Append("\\u").Append((short)c).Append('?');
                else
                    rtf.Append(c);
            }
            rtf.Append(bold ? "\\b0 " : string.Empty).Append(italic ? "\\i0 " : string.Empty);
        }

        /// <summary>Paints the lines again after an edit (the whole text when many lines changed).</summary>
        private void HighlightLines(int first, int last)
        {
            EnsureLines();
            last = Math.Min(last, m_lines.Length);
            if (!Parser.HasRules)
                return;
            if (last - first > 40)
            {
                Rehighlight();
                return;
            }
            int state = BlockStateAt(first);
            bool styled = Parser.Language.Formats.Any(f => f.Bold || f.Italic);
            int start = m_box.SelectionStart, length = m_box.SelectionLength;
            m_internalChange++;
            try
            {
                for (int line = first; line <= last; line++)
                {
                    int lineStart = m_lineStarts[line - 1];
                    string text = m_lines[line - 1];
                    SetFormat(lineStart, text.Length, ForeColor, styled, false, false);
                    foreach (var lexem in Parser.ParseLine(text, ref state))
                        SetFormat(lineStart + lexem.Start, lexem.Length, lexem.Format.ForeColor, styled, lexem.Format.Bold, lexem.Format.Italic);
                }
            }
            finally
            {
                m_box.Select(start, length);
                m_internalChange--;
            }
        }

        private void SetFormat(int start, int length, Color color, bool styled, bool bold, bool italic)
        {
            m_box.Select(start, length);
            m_box.SelectionColor = color.IsEmpty ? ForeColor : color;
            if (styled)
                m_box.SelectionFont = new Font(m_box.Font, (bold ? FontStyle.Bold : 0) | (italic ? FontStyle.Italic : 0));
        }

        /// <summary>The block comment open at the start of the 1-based line (-1 for none).</summary>
        private int BlockStateAt(int line)
        {
            int state = -1;
            if (Parser.Language.BlockComments.Count == 0)
                return state;
            EnsureLines();
            for (int n = 0; n < line - 1 && n < m_lines.Length; n++)
                Parser.ParseLine(m_lines[n], ref state);
            return state;
        }

        /// <summary>True when a block comment mark is in or next to the changed part (later lines change colour).</summary>
        private bool TouchesBlockComment(string text, int start, int length)
        {
            int from = Math.Max(0, start - 8), to = Math.Min(text.Length, start + length + 8);
            string part = text.Substring(from, to - from);
            return Parser.Language.BlockComments.Any(b => part.Contains(b.Item1) || part.Contains(b.Item2));
        }

        #endregion

        #region Context choice

        private void InitContextChoice()
        {
            m_choiceList = new ListBox { Visible = false, IntegralHeight = false, Size = new Size(220, 140) };
            m_choiceList.DoubleClick += delegate { CommitChoice(); };
            m_choiceList.SelectedIndexChanged += delegate { ShowChoiceTip(); };
            Controls.Add(m_choiceList);
            m_choiceTip = new ToolTip(m_components);
            m_box.SelectionChanged += delegate
            {
                if (m_choice != null && m_internalChange == 0 && CurrentLine != m_choiceLine)
                    CloseChoice(DialogResult.Cancel);
            };
            m_box.Leave += delegate
            {
                // Checked once the focus has settled: a click into the list keeps it open.
                BeginInvoke(new MethodInvoker(() =>
                {
                    if (m_choice != null && !m_choiceList.Focused && !m_box.Focused)
                        CloseChoice(DialogResult.Cancel);
                }));
            };
        }

        /// <summary>Opens the list of words the program gives for the caret's place (Ctrl+Space).</summary>
        private void ShowContextChoice()
        {
            CloseChoice(DialogResult.Cancel);
            var args = new CancelEventArgs();
            if (ContextChoiceBeforeOpen != null)
                ContextChoiceBeforeOpen(this, args);
            if (args.Cancel)
                return;
            m_choice = new ContextChoiceController();
            m_choiceLine = CurrentLine;
            if (ContextChoiceOpen != null)
                ContextChoiceOpen(m_choice);
            if (!FillChoiceList())
            {
                CloseChoice(DialogResult.Cancel);
                return;
            }
            var caret = m_box.GetPositionFromCharIndex(m_box.SelectionStart);
            int x = Math.Max(0, Math.Min(m_box.Left + caret.X, Width - m_choiceList.Width));
            int y = m_box.Top + caret.Y + m_box.Font.Height;
            if (y + m_choiceList.Height > Height)
                y = Math.Max(0, m_box.Top + caret.Y - m_choiceList.Height);
            m_choiceList.Location = new Point(x, y);
            m_choiceList.Visible = true;
            m_choiceList.BringToFront();
        }

        /// <summary>Shows the items starting with the word before the caret; false when none does.</summary>
        private bool FillChoiceList()
        {
            string prefix = WordBeforeCaret();
            var items = m_choice.Items.Cast<ContextChoiceItem>()
                .Where(i => i.Text.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)).ToArray();
            m_choiceList.BeginUpdate();
            m_choiceList.Items.Clear();
            m_choiceList.Items.AddRange(items);
            m_choiceList.EndUpdate();
            if (items.Length > 0)
                m_choiceList.SelectedIndex = 0;
            return items.Length > 0;
        }

        private string WordBeforeCaret()
        {
            EnsureLines();
            string line = m_lines[LineOf(m_box.SelectionStart)];
            int end = CurrentColumn - 1, start = end;
            while (start > 0 && (char.IsLetterOrDigit(line[start - 1]) || line[start - 1] == '_' || line[start - 1] == '$'))
                start--;
            return line.Substring(start, end - start);
        }

        private void ShowChoiceTip()
        {
            var item = m_choiceList.SelectedItem as ContextChoiceItem;
            if (item != null && !string.IsNullOrEmpty(item.Tooltip))
                m_choiceTip.Show(item.Tooltip, m_choiceList, m_choiceList.Width + 2, 0, 5000);
            else
                m_choiceTip.Hide(m_choiceList);
        }

        /// <summary>Puts the chosen word in place of the word before the caret.</summary>
        private void CommitChoice()
        {
            var item = m_choiceList.SelectedItem as ContextChoiceItem;
            if (item == null)
                return;
            var controller = m_choice;
            m_choice = null;
            string prefix = WordBeforeCaret();
            m_box.Select(m_box.SelectionStart - prefix.Length, prefix.Length);
            SelectedText = item.Text;
            m_choice = controller;
            CloseChoice(DialogResult.OK);
            m_box.Focus();
        }

        private void CloseChoice(DialogResult result)
        {
            if (m_choice == null)
                return;
            var controller = m_choice;
            m_choice = null;
            m_choiceList.Visible = false;
            m_choiceTip.Hide(m_choiceList);
            if (ContextChoiceClose != null)
                ContextChoiceClose(controller, result);
        }

        /// <summary>Keys for the open list; typing goes on in the text and narrows it.</summary>
        private bool ProcessChoiceKey(Keys keyData)
        {
            if (m_choice == null)
                return false;
            int count = m_choiceList.Items.Count, index = m_choiceList.SelectedIndex;
            switch (keyData)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.PageUp:
                case Keys.PageDown:
                    int step = keyData == Keys.Up ? -1 : keyData == Keys.Down ? 1 : keyData == Keys.PageUp ? -8 : 8;
                    m_choiceList.SelectedIndex = Math.Max(0, Math.Min(count - 1, index + step));
                    return true;
                case Keys.Enter:
                case Keys.Tab:
                    CommitChoice();
                    return true;
                case Keys.Escape:
                    CloseChoice(DialogResult.Cancel);
                    return true;
            }
            return false;
        }

        /// <summary>Narrows or closes the open list after the text changed.</summary>
        private void UpdateChoice()
        {
            if (m_choice != null && !FillChoiceList())
                CloseChoice(DialogResult.Cancel);
        }

        #endregion

        #region Context menu

        public ContextMenuManager ContextMenuManager
        {
            get { return m_contextMenuManager; }
        }

        /// <summary>
        /// Builds the menu afresh (Edit, File, Advanced, Bookmarks), lets the program change it
        /// through ContextMenuProvider.Popup and shows it. MenuFill is raised before the first one.
        /// </summary>
        private void ShowContextMenu(Point location)
        {
            if (!m_menuFilled)
            {
                m_menuFilled = true;
                if (MenuFill != null)
                    MenuFill(this, EventArgs.Empty);
            }
            if (m_menu != null)
                m_menu.Dispose();
            bool selection = m_box.SelectionLength > 0, editable = !ReadOnly;
            var root = new ParentBarItem();
            root.Items.Add(Menu("&Edit",
                Item("&Undo", Undo, Shortcut.CtrlZ, editable && m_undo.Count > 0),
                Item("&Redo", Redo, Shortcut.CtrlY, editable && m_redo.Count > 0),
                Item("Cu&t", Cut, Shortcut.CtrlX, editable && selection),
                Item("&Copy", Copy, Shortcut.CtrlC, selection),
                Item("&Paste", Paste, Shortcut.CtrlV, editable),
                Item("Select &All", SelectAll, Shortcut.CtrlA, true),
                Item("&Find...", ShowFindDialog, Shortcut.CtrlF, true),
                Item("R&eplace...", ShowReplaceDialog, Shortcut.CtrlH, editable),
                Item("&Go To...", ShowGoToDialog, Shortcut.CtrlG, true)));
            root.Items.Add(Menu("&File",
                Item("&New", NewFile, Shortcut.None, editable),
                Item("&Open...", OpenWithDialog, Shortcut.None, true),
                Item("&Close", () => { var form = FindForm(); if (form != null) form.Close(); }, Shortcut.None, true),
                Item("&Save", () => SaveWithDialog(false), Shortcut.CtrlS, true),
                Item("Save &As...", () => SaveWithDialog(true), Shortcut.CtrlShiftS, true)));
            root.Items.Add(Menu("&Advanced",
                Item("&Comment", CommentSelection, Shortcut.None, editable && CommentPrefix != null),
                Item("&Uncomment", UncommentSelection, Shortcut.None, editable && CommentPrefix != null),
                Item("&Indent", IndentSelection, Shortcut.None, editable),
                Item("&Outdent", OutdentSelection, Shortcut.None, editable),
                Item("Make Upper&case", () => ChangeCase(true), Shortcut.None, editable && selection),
                Item("Make &Lowercase", () => ChangeCase(false), Shortcut.None, editable && selection)));
            root.Items.Add(Menu("&Bookmarks",
                Item("&Toggle Bookmark", BookmarkToggle, Shortcut.None, true),
                Item("&Next Bookmark", BookmarkNext, Shortcut.None, true),
                Item("&Previous Bookmark", BookmarkPrevious, Shortcut.None, true),
                Item("&Clear Bookmarks", BookmarkClear, Shortcut.None, true)));
            m_menu = new PopupMenu(m_components) { ParentBarItem = root };
            m_contextMenuManager.ContextMenuProvider.OnPopup(m_menu);
            m_menu.Show(m_box, location);
        }

        private static ParentBarItem Menu(string text, params BarItem[] items)
        {
            var menu = new ParentBarItem(text);
            menu.Items.AddRange(items);
            return menu;
        }

        private static BarItem Item(string text, Action action, Shortcut shortcut, bool enabled)
        {
            return new BarItem(text, delegate { action(); }) { Shortcut = shortcut, Enabled = enabled };
        }

        #endregion
    }
}
