// Stand-in for Syncfusion's EditControl: a code editor over a RichTextBox with an indicator margin
// (bookmarks, custom bookmarks such as breakpoints, line numbers), line backgrounds, a highlighter
// driven by the configuration XML, its own undo, find/replace/go-to dialogs, a context choice list
// and a context menu. Lines and columns are 1-based.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using Syncfusion.IO;
using Syncfusion.Windows.Forms.Edit.Dialogs;
using Syncfusion.Windows.Forms.Edit.Utils;

namespace Syncfusion.Windows.Forms.Edit
{
    public partial class EditControl : UserControl, ISupportInitialize
    {
        private const string OPTIONS_ELEMENT = "EditorOptions";

        private readonly EditTextBox m_box;
        private readonly Container m_components = new Container();
        private readonly Stack<KeyValuePair<string, int>> m_undo = new Stack<KeyValuePair<string, int>>();
        private readonly Stack<KeyValuePair<string, int>> m_redo = new Stack<KeyValuePair<string, int>>();
        private string m_lastText = string.Empty;
        private string[] m_lines = { string.Empty };
        private int[] m_lineStarts = { 0 };
        private bool m_linesValid = true;
        /// <summary>Above zero while the control itself changes the box (formatting, whole text).</summary>
        private int m_internalChange;
        private DateTime m_lastEditTime;
        private int m_lastEditEnd = -1;
        private Encoding m_encoding = new UTF8Encoding(false);
        private bool m_writePreamble;
        private string m_newLine = "\r\n";
        private string m_fileName = string.Empty;
        private string m_displayedFileName = string.Empty;
        private FindControl m_findControl;

        public EditControl()
        {
            Configurator = new Implementation.Config.Config();
            Parser = new Implementation.Parser.LexemParser();
            m_box = new EditTextBox(this)
            {
                Dock = DockStyle.Fill,
                WordWrap = false,
                AcceptsTab = true,
                HideSelection = false,
                DetectUrls = false,
                BorderStyle = BorderStyle.None,
                Font = new Font(FontFamily.GenericMonospace, 10f),
            };
            m_box.TextChanged += delegate
            {
                if (m_internalChange == 0)
                    AfterChange(false, true);
            };
            m_box.ContextMenuStrip = new ContextMenuStrip(m_components);
            m_box.ContextMenuStrip.Opening += (s, e) =>
            {
                e.Cancel = true;
                ShowContextMenu(m_box.PointToClient(Cursor.Position));
            };
            Controls.Add(m_box);
            InitMargin();
            InitContextChoice();
            base.Font = m_box.Font;
            TabSize = 4;
            UseTabs = true;
            AutoIndent = true;
            BackColor = SystemColors.Window;
        }

        #region Events

        public event ContextChoiceEventHandler ContextChoiceOpen;
        public event CancelEventHandler ContextChoiceBeforeOpen;
        public event ContextChoiceCloseEventHandler ContextChoiceClose;
        public event IndicatorClickEventHandler IndicatorMarginClick;

        /// <summary>Raised once, when the context menu is first built.</summary>
        public event EventHandler MenuFill;

        #endregion

        #region Designer properties (kept, not acted on)

        /// <summary>
        /// In Syncfusion's control these two colours paint the marks beside changed and saved lines
        /// when MarkChangedLines is on; in this stub both are only stored, and no line is ever
        /// marked.
        /// </summary>
        public Color ChangedLinesMarkingLineColor { get; set; }
        public Color SavedLinesMarkingLineColor { get; set; }
        public bool MarkChangedLines { get; set; }
        public bool PrintDocumentName { get; set; }
        public bool PrintPageNumber { get; set; }
        public bool SaveOnClose { get; set; }
        public Point ScrollPosition { get; set; }
        public bool SharedFileMode { get; set; }
        public bool ShowIndentationBlockBorders { get; set; }
        /// <summary>
        /// Syncfusion's control draws collapse and expand buttons for outlining blocks when this is
        /// true; this stub only stores the value and has no outlining at all.
        /// </summary>
        public bool ShowOutliningCollapsers { get; set; }
        /// <summary>
        /// In Syncfusion's control this lets the caret move past the end of a line; here the
        /// RichTextBox underneath keeps the caret within the text whatever the value.
        /// </summary>
        public bool VirtualSpaceMode { get; set; }
        public int VisualColumn { get; set; }

        private readonly StatusBarSettings m_statusBarSettings = new StatusBarSettings();

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public StatusBarSettings StatusBarSettings
        {
            get { return m_statusBarSettings; }
        }

        #endregion

        #region File

        /// <summary>The file the text is loaded from and saved to.</summary>
        public string FileName
        {
            get { return m_fileName; }
            set { m_fileName = value ?? string.Empty; }
        }

        /// <summary>The name shown to the user; differs from FileName for a new, unsaved text.</summary>
        public string DisplayedFileName
        {
            get { return m_displayedFileName; }
            set { m_displayedFileName = value ?? string.Empty; }
        }

        /// <summary>When false, the line ends of the loaded file are kept on save whatever DefaultNewLineStyle says.</summary>
        public bool ConvertOnLoad { get; set; }

        public NewLineStyle DefaultNewLineStyle { get; set; }

        /// <summary>
        /// Loads the file (the encoding from its byte order mark, else UTF-8, else Latin-1). A
        /// missing file gives an empty text under that name and false. Bookmarks, line
        /// backgrounds and undo history are cleared.
        /// </summary>
        public bool LoadFile(string fileName)
        {
            string text = string.Empty;
            bool loaded = File.Exists(fileName);
            if (loaded)
                text = Decode(File.ReadAllBytes(fileName));
            int lineEnd = text.IndexOf('\n');
            m_newLine = lineEnd > 0 && text[lineEnd - 1] == '\r' ? "\r\n" : lineEnd >= 0 ? "\n" : text.IndexOf('\r') >= 0 ? "\r" : "\r\n";
            FileName = fileName;
            DisplayedFileName = fileName;
            ClearMarks();
            ReplaceAllText(text, false);
            m_undo.Clear();
            m_redo.Clear();
            return loaded;
        }

        /// <summary>Writes the text in the current encoding and line ends and takes the name.</summary>
        public bool SaveFile(string fileName)
        {
            string newLine = m_newLine;
            if (ConvertOnLoad)
            {
                switch (DefaultNewLineStyle)
                {
                    case NewLineStyle.Windows: newLine = "\r\n"; break;
                    case NewLineStyle.Unix: newLine = "\n"; break;
                    case NewLineStyle.Mac: newLine = "\r"; break;
                }
            }
            byte[] preamble = m_writePreamble ? m_encoding.GetPreamble() : new byte[0];
            byte[] body = m_encoding.GetBytes(Text.Replace("\n", newLine));
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                stream.Write(preamble, 0, preamble.Length);
                stream.Write(body, 0, body.Length);
            }
            FileName = fileName;
            DisplayedFileName = fileName;
            return true;
        }

        /// <summary>The encoding the text is saved in from now on.</summary>
        public void SetEncoding(Encoding encoding)
        {
            m_encoding = encoding;
        }

        private string Decode(byte[] bytes)
        {
            foreach (var encoding in new Encoding[] { Encoding.UTF8, Encoding.Unicode, Encoding.BigEndianUnicode })
            {
                byte[] bom = encoding.GetPreamble();
                int n = 0;
                while (n < bom.Length && n < bytes.Length && bytes[n] == bom[n])
                    n++;
                if (n == bom.Length)
                {
                    m_encoding = encoding;
                    m_writePreamble = true;
                    return encoding.GetString(bytes, bom.Length, bytes.Length - bom.Length);
                }
            }
            m_writePreamble = false;
            try
            {
                m_encoding = new UTF8Encoding(false, true);
                return m_encoding.GetString(bytes);
            }
            catch (DecoderFallbackException)
            {
                m_encoding = Encoding.GetEncoding(28591);
                return m_encoding.GetString(bytes);
            }
        }

        private void NewFile()
        {
            ReplaceAllText(string.Empty, true);
            FileName = string.Empty;
            DisplayedFileName = "NoName";
        }

        private void OpenWithDialog()
        {
            using (var dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                    LoadFile(dialog.FileName);
            }
        }

        private void SaveWithDialog(bool askName)
        {
            string fileName = FileName;
            if (askName || fileName.Length == 0)
            {
                using (var dialog = new SaveFileDialog { FileName = DisplayedFileName })
                {
                    if (dialog.ShowDialog(FindForm()) != DialogResult.OK)
                        return;
                    fileName = dialog.FileName;
                }
            }
            SaveFile(fileName);
        }

        #endregion

        #region Text and lines

        public override string Text
        {
            get { return m_box == null ? base.Text : m_lastText; }
            set
            {
                if (m_box == null)
                    base.Text = value;
                else
                    ReplaceAllText(value ?? string.Empty, true);
            }
        }

        public bool ReadOnly
        {
            get { return m_box.ReadOnly; }
            set { m_box.ReadOnly = value; }
        }

        public string SelectedText
        {
            get { return m_box.SelectedText; }
            set
            {
                if (!ReadOnly)
                    m_box.SelectedText = NormalizeNewLines(value ?? string.Empty);
            }
        }

        /// <summary>The selection; its Start is not valid when nothing is selected.</summary>
        public TextRange Selection
        {
            get
            {
                bool valid = m_box.SelectionLength > 0;
                return new TextRange(PointAt(m_box.SelectionStart, valid),
                                     PointAt(m_box.SelectionStart + m_box.SelectionLength, valid));
            }
        }

        public int CurrentLine
        {
            get { return LineOf(m_box.SelectionStart) + 1; }
            set
            {
                EnsureLines();
                int line = Math.Max(1, Math.Min(value, m_lines.Length));
                m_box.Select(m_lineStarts[line - 1], 0);
                m_box.ScrollToCaret();
            }
        }

        public int CurrentColumn
        {
            get
            {
                int line = LineOf(m_box.SelectionStart);
                return m_box.SelectionStart - m_lineStarts[line] + 1;
            }
        }

        /// <summary>The line with its lexems.</summary>
        public Implementation.Parser.LexemLine GetLine(int line)
        {
            EnsureLines();
            int state = BlockStateAt(line);
            string text = line >= 1 && line <= m_lines.Length ? m_lines[line - 1] : string.Empty;
            return new Implementation.Parser.LexemLine(Parser.ParseLine(text, ref state));
        }

        private static string NormalizeNewLines(string text)
        {
            return text.IndexOf('\r') < 0 ? text : text.Replace("\r\n", "\n").Replace('\r', '\n');
        }

        private void EnsureLines()
        {
            if (m_linesValid)
                return;
            m_lines = m_lastText.Split('\n');
            m_lineStarts = new int[m_lines.Length];
            for (int i = 1; i < m_lines.Length; i++)
                m_lineStarts[i] = m_lineStarts[i - 1] + m_lines[i - 1].Length + 1;
            m_linesValid = true;
        }

        /// <summary>0-based line of a character index.</summary>
        private int LineOf(int index)
        {
            EnsureLines();
            int line = Array.BinarySearch(m_lineStarts, index);
            return line >= 0 ? line : ~line - 1;
        }

        private CoordinatePoint PointAt(int index, bool valid)
        {
            int line = LineOf(index);
            return new CoordinatePoint(line + 1, index - m_lineStarts[line] + 1, valid);
        }

        private int IndexOf(CoordinatePoint point)
        {
            EnsureLines();
            int line = Math.Max(1, Math.Min(point.Line, m_lines.Length)) - 1;
            return m_lineStarts[line] + Math.Max(0, Math.Min(point.Column - 1, m_lines[line].Length));
        }

        /// <summary>Replaces the whole text (highlighted at once).</summary>
        private void ReplaceAllText(string text, bool undoable)
        {
            SetBoxText(NormalizeNewLines(text));
            AfterChange(true, undoable);
        }

        /// <summary>
        /// Bookkeeping after any change of the text: undo record, bookmarks and line backgrounds
        /// moved with the lines, highlighting of the changed lines, TextChanged.
        /// </summary>
        private void AfterChange(bool highlighted, bool undoable)
        {
            string oldText = m_lastText, newText = m_box.Text;
            if (oldText == newText)
                return;
            int prefix = 0, max = Math.Min(oldText.Length, newText.Length);
            while (prefix < max && oldText[prefix] == newText[prefix])
                prefix++;
            int suffix = 0;
            while (suffix < max - prefix && oldText[oldText.Length - 1 - suffix] == newText[newText.Length - 1 - suffix])
                suffix++;
            string oldMiddle = oldText.Substring(prefix, oldText.Length - suffix - prefix);
            string newMiddle = newText.Substring(prefix, newText.Length - suffix - prefix);
            int editLine = LineOf(prefix) + 1;
            int newLineCount = CountLineEnds(newMiddle);
            int delta = newLineCount - CountLineEnds(oldMiddle);

            if (undoable)
                RecordUndo(oldText, prefix, newMiddle.Length - oldMiddle.Length);
            m_lastText = newText;
            m_linesValid = false;
            if (delta != 0)
                ShiftMarks(prefix == 0 || oldText[prefix - 1] == '\n' ? editLine - 1 : editLine, delta);
            if (!highlighted)
            {
                if (TouchesBlockComment(oldText, prefix, oldMiddle.Length) || TouchesBlockComment(newText, prefix, newMiddle.Length))
                    Rehighlight();
                else
                    HighlightLines(editLine, editLine + newLineCount);
            }
            m_margin.Invalidate();
            UpdateChoice();
            OnTextChanged(EventArgs.Empty);
        }

        private static int CountLineEnds(string text)
        {
            int count = 0;
            foreach (char c in text)
            {
                if (c == '\n')
                    count++;
            }
            return count;
        }

        #endregion

        #region Undo

        public void Undo()
        {
            UndoRedo(m_undo, m_redo);
        }

        public void Redo()
        {
            UndoRedo(m_redo, m_undo);
        }

        /// <summary>Consecutive typing of single characters is undone as one step.</summary>
        private void RecordUndo(string oldText, int position, int lengthChange)
        {
            bool typing = Math.Abs(lengthChange) == 1 && m_undo.Count > 0
                && (DateTime.Now - m_lastEditTime).TotalSeconds < 2
                && (position == m_lastEditEnd || position + 1 == m_lastEditEnd);
            if (!typing)
                m_undo.Push(new KeyValuePair<string, int>(oldText, position));
            m_redo.Clear();
            m_lastEditTime = DateTime.Now;
            m_lastEditEnd = position + Math.Max(lengthChange, 0);
        }

        private void UndoRedo(Stack<KeyValuePair<string, int>> from, Stack<KeyValuePair<string, int>> to)
        {
            if (from.Count == 0 || ReadOnly)
                return;
            var state = from.Pop();
            to.Push(new KeyValuePair<string, int>(m_box.Text, state.Value));
            m_lastEditEnd = -1;
            ReplaceAllText(state.Key, false);
            m_box.Select(Math.Min(state.Value, m_box.TextLength), 0);
            m_box.ScrollToCaret();
        }

        #endregion

        #region Editing

        public void Cut()
        {
            if (!ReadOnly && m_box.SelectionLength > 0)
            {
                Copy();
                SelectedText = string.Empty;
            }
        }

        public void Copy()
        {
            if (m_box.SelectionLength > 0)
                Clipboard.SetText(m_box.SelectedText.Replace("\n", Environment.NewLine));
        }

        /// <summary>Pastes the clipboard's plain text.</summary>
        public void Paste()
        {
            if (Clipboard.ContainsText())
                SelectedText = Clipboard.GetText();
        }

        public void SelectAll()
        {
            m_box.SelectAll();
        }

        /// <summary>Deletes between the points; with invalid points, the character after the caret.</summary>
        public void DeleteText(CoordinatePoint start, CoordinatePoint end)
        {
            if (start.IsValid && end.IsValid)
            {
                int from = IndexOf(start), to = IndexOf(end);
                m_box.Select(Math.Min(from, to), Math.Abs(to - from));
            }
            else if (m_box.SelectionStart < m_box.TextLength)
            {
                m_box.Select(m_box.SelectionStart, 1);
            }
            SelectedText = string.Empty;
        }

        public void CommentSelection()
        {
            string prefix = CommentPrefix;
            if (prefix != null)
                ChangeSelectedLines(line => prefix + line);
        }

        public void CommentLine()
        {
            m_box.Select(m_box.SelectionStart, 0);
            CommentSelection();
        }

        public void UncommentSelection()
        {
            string prefix = CommentPrefix;
            if (prefix == null)
                return;
            ChangeSelectedLines(line =>
            {
                int at = line.Length - line.TrimStart().Length;
                return string.CompareOrdinal(line, at, prefix, 0, prefix.Length) == 0 ? line.Remove(at, prefix.Length) : line;
            });
        }

        public void UnCommentLine()
        {
            m_box.Select(m_box.SelectionStart, 0);
            UncommentSelection();
        }

        public void IndentSelection()
        {
            string indent = UseTabs ? "\t" : new string(' ', TabSize);
            ChangeSelectedLines(line => indent + line);
        }

        public void OutdentSelection()
        {
            ChangeSelectedLines(line =>
            {
                if (line.StartsWith("\t"))
                    return line.Substring(1);
                int spaces = 0;
                while (spaces < TabSize && spaces < line.Length && line[spaces] == ' ')
                    spaces++;
                return line.Substring(spaces);
            });
        }

        /// <summary>The first line comment of the language; null when it has none.</summary>
        private string CommentPrefix
        {
            get
            {
                var comments = Parser.Language.LineComments;
                return comments.Count > 0 ? comments[0].Key : null;
            }
        }

        /// <summary>Rewrites every line the selection touches (the caret's line without one) in one step.</summary>
        private void ChangeSelectedLines(Func<string, string> change)
        {
            if (ReadOnly)
                return;
            int start = m_box.SelectionStart, end = start + m_box.SelectionLength;
            int first = LineOf(start);
            int last = LineOf(end > start && end == m_lineStarts[LineOf(end)] ? end - 1 : end);
            var lines = new string[last - first + 1];
            for (int i = first; i <= last; i++)
                lines[i - first] = change(m_lines[i]);
            int from = m_lineStarts[first];
            int to = m_lineStarts[last] + m_lines[last].Length;
            m_box.Select(from, to - from);
            string replacement = string.Join("\n", lines);
            SelectedText = replacement;
            m_box.Select(from, replacement.Length);
        }

        private void ChangeCase(bool upper)
        {
            if (m_box.SelectionLength == 0)
                return;
            int start = m_box.SelectionStart;
            string text = upper ? SelectedText.ToUpper() : SelectedText.ToLower();
            SelectedText = text;
            m_box.Select(start, text.Length);
        }

        /// <summary>Editor keys, handled before the text box sees them.</summary>
        internal bool ProcessEditorKey(Keys keyData)
        {
            if (ProcessChoiceKey(keyData))
                return true;
            switch (keyData)
            {
                case Keys.Control | Keys.Z:
                    Undo();
                    return true;
                case Keys.Control | Keys.Y:
                case Keys.Control | Keys.Shift | Keys.Z:
                    Redo();
                    return true;
                case Keys.Control | Keys.V:
                case Keys.Shift | Keys.Insert:
                    Paste();
                    return true;
                case Keys.Control | Keys.X:
                case Keys.Shift | Keys.Delete:
                    Cut();
                    return true;
                case Keys.Control | Keys.F:
                    ShowFindDialog();
                    return true;
                case Keys.Control | Keys.H:
                    ShowReplaceDialog();
                    return true;
                case Keys.Control | Keys.G:
                    ShowGoToDialog();
                    return true;
                case Keys.F3:
                    FindControl.FindNext();
                    return true;
                case Keys.Control | Keys.Space:
                    ShowContextChoice();
                    return true;
                case Keys.Tab:
                    if (ReadOnly)
                        return false;
                    if (m_box.SelectedText.IndexOf('\n') >= 0)
                        IndentSelection();
                    else if (!UseTabs)
                        SelectedText = new string(' ', TabSize - (CurrentColumn - 1) % TabSize);
                    else
                        SelectedText = "\t";
                    return true;
                case Keys.Shift | Keys.Tab:
                    OutdentSelection();
                    return true;
                case Keys.Enter:
                    if (ReadOnly || !AutoIndent)
                        return false;
                    EnsureLines();
                    string line = m_lines[LineOf(m_box.SelectionStart)];
                    string indent = line.Substring(0, Math.Min(line.Length - line.TrimStart(' ', '\t').Length, CurrentColumn - 1));
                    SelectedText = "\n" + indent;
                    return true;
            }
            return false;
        }

        #endregion

        #region Find, replace, go to

        public FindControl FindControl
        {
            get
            {
                if (m_findControl == null || m_findControl.IsDisposed)
                    m_findControl = new FindControl(this);
                return m_findControl;
            }
        }

        public void ShowFindDialog()
        {
            FindControl.ShowDialogMode(false);
        }

        public void ShowReplaceDialog()
        {
            FindControl.ShowDialogMode(true);
        }

        public void ShowGoToDialog()
        {
            EnsureLines();
            using (var dialog = new GoToDialog(CurrentLine, m_lines.Length))
            {
                if (dialog.ShowDialog(TopLevelControl) == DialogResult.OK)
                    CurrentLine = dialog.Line;
            }
            m_box.Focus();
        }

        /// <summary>
        /// The first match of the pattern from the 1-based line and column (column 0 or 1 = line
        /// start) downwards, or upwards before it. Result.Success is false when there is none.
        /// </summary>
        public FindResult FindRegex(int line, int column, string pattern, bool matchCase, bool searchUp)
        {
            EnsureLines();
            var none = new CoordinatePoint(0, 0, false);
            if (line > m_lines.Length)
                return new FindResult(Match.Empty, none, none);
            int start = IndexOf(new CoordinatePoint(Math.Max(line, 1), column, true));
            var options = RegexOptions.Multiline | (matchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
            Match match = searchUp
                ? new Regex(pattern, options | RegexOptions.RightToLeft).Match(m_lastText, 0, start)
                : new Regex(pattern, options).Match(m_lastText, start);
            if (!match.Success)
                return new FindResult(match, none, none);
            return new FindResult(match, PointAt(match.Index, true), PointAt(match.Index + Math.Max(match.Length - 1, 0), true));
        }

        /// <summary>Selects the next match from the selection (wrapping round); false when none.</summary>
        internal bool FindText(string pattern, bool matchCase, bool searchUp)
        {
            var options = RegexOptions.Multiline | (matchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
            string text = m_lastText;
            // A selection may end past the text (Select All); the search then goes on from the end.
            int from = Math.Min(searchUp ? m_box.SelectionStart : m_box.SelectionStart + Math.Max(m_box.SelectionLength, 0), text.Length);
            Match match;
            if (searchUp)
            {
                var regex = new Regex(pattern, options | RegexOptions.RightToLeft);
                match = regex.Match(text, 0, from);
                if (!match.Success)
                    match = regex.Match(text);
            }
            else
            {
                var regex = new Regex(pattern, options);
                match = regex.Match(text, from);
                if (match.Success && match.Length == 0 && match.Index == from && from < text.Length)
                    match = regex.Match(text, from + 1);
                if (!match.Success)
                    match = regex.Match(text, 0);
            }
            if (!match.Success)
                return false;
            m_box.Select(match.Index, match.Length);
            m_box.ScrollToCaret();
            return true;
        }

        /// <summary>Replaces the selection when it is a match, then finds the next one.</summary>
        internal bool ReplaceText(string pattern, string replacement, bool useRegex, bool matchCase, bool searchUp)
        {
            var r = new Regex("^(?:" + pattern + ")$", matchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
            if (!ReadOnly && m_box.SelectionLength > 0 && r.IsMatch(SelectedText))
                SelectedText = useRegex ? r.Replace(SelectedText, replacement) : replacement;
            return FindText(pattern, matchCase, searchUp);
        }

        /// <summary>Replaces every match in one undo step; returns how many.</summary>
        internal int ReplaceAll(string pattern, string replacement, bool useRegex, bool matchCase)
        {
            if (ReadOnly)
                return 0;
            var r = new Regex(pattern, RegexOptions.Multiline | (matchCase ? RegexOptions.None : RegexOptions.IgnoreCase));
            int count = 0;
            string text = r.Replace(m_lastText, m =>
            {
                count++;
                return useRegex ? m.Result(replacement) : replacement;
            });
            if (count > 0)
                ReplaceAllText(text, true);
            return count;
        }

        #endregion

        #region Options (written to and read from the per-file settings XML)

        public int TabSize { get; set; }

        internal bool UseTabs { get; set; }
        internal bool AutoIndent { get; set; }

        internal bool WordWrap
        {
            get { return m_box.WordWrap; }
            set { m_box.WordWrap = value; }
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            if (m_margin == null)
                return;
            m_box.BackColor = BackColor;
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            if (m_margin == null)
                return;
            m_box.ForeColor = ForeColor;
            RehighlightLater();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            if (m_margin == null)
                return;
            m_box.Font = Font;
            m_margin.UpdateWidth();
            RehighlightLater();
        }

        /// <summary>Writes the editor's options as one element (read back by ApplyContextOptionsFromXml).</summary>
        private void GenerateContextOptionsXml(XmlWriter writer)
        {
            writer.WriteStartElement(OPTIONS_ELEMENT);
            writer.WriteAttributeString("BackColor", ColorTranslator.ToHtml(BackColor));
            writer.WriteAttributeString("ForeColor", ColorTranslator.ToHtml(ForeColor));
            writer.WriteAttributeString("Font", TypeDescriptor.GetConverter(typeof(Font)).ConvertToInvariantString(Font));
            writer.WriteAttributeString("ShowIndicatorMargin", XmlConvert.ToString(ShowIndicatorMargin));
            writer.WriteAttributeString("IndicatorMarginBackColor", ColorTranslator.ToHtml(IndicatorMarginBackColor));
            writer.WriteAttributeString("ShowLineNumbers", XmlConvert.ToString(ShowLineNumbers));
            writer.WriteAttributeString("LineNumbersColor", ColorTranslator.ToHtml(SelectionMarginForegroundColor));
            writer.WriteAttributeString("WordWrap", XmlConvert.ToString(WordWrap));
            writer.WriteAttributeString("AutoIndent", XmlConvert.ToString(AutoIndent));
            writer.WriteAttributeString("TabSize", XmlConvert.ToString(TabSize));
            writer.WriteAttributeString("UseTabs", XmlConvert.ToString(UseTabs));
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads the options element at the reader's position (after whitespace) and leaves the
        /// reader on its last node. Missing attributes keep their values.
        /// </summary>
        private void ApplyContextOptionsFromXml(XmlReader reader)
        {
            if (reader.MoveToContent() != XmlNodeType.Element || reader.LocalName != OPTIONS_ELEMENT)
                return;
            BeginInit();
            try
            {
                Func<string, string> get = reader.GetAttribute;
                if (get("BackColor") != null)
                    BackColor = ColorTranslator.FromHtml(get("BackColor"));
                if (get("ForeColor") != null)
                    ForeColor = ColorTranslator.FromHtml(get("ForeColor"));
                if (get("Font") != null)
                    Font = (Font)TypeDescriptor.GetConverter(typeof(Font)).ConvertFromInvariantString(get("Font"));
                if (get("ShowIndicatorMargin") != null)
                    ShowIndicatorMargin = XmlConvert.ToBoolean(get("ShowIndicatorMargin"));
                if (get("IndicatorMarginBackColor") != null)
                    IndicatorMarginBackColor = ColorTranslator.FromHtml(get("IndicatorMarginBackColor"));
                if (get("ShowLineNumbers") != null)
                    ShowLineNumbers = XmlConvert.ToBoolean(get("ShowLineNumbers"));
                if (get("LineNumbersColor") != null)
                    SelectionMarginForegroundColor = ColorTranslator.FromHtml(get("LineNumbersColor"));
                if (get("WordWrap") != null)
                    WordWrap = XmlConvert.ToBoolean(get("WordWrap"));
                if (get("AutoIndent") != null)
                    AutoIndent = XmlConvert.ToBoolean(get("AutoIndent"));
                if (get("TabSize") != null)
                    TabSize = XmlConvert.ToInt32(get("TabSize"));
                if (get("UseTabs") != null)
                    UseTabs = XmlConvert.ToBoolean(get("UseTabs"));
            }
            finally
            {
                EndInit();
            }
            if (!reader.IsEmptyElement)
            {
                int depth = reader.Depth;
                while (reader.Read() && !(reader.NodeType == XmlNodeType.EndElement && reader.Depth == depth))
                {
                }
            }
        }

        #endregion

        #region Init and painting

        private int m_initCount;
        private bool m_rehighlightPending;

        public void BeginInit()
        {
            m_initCount++;
        }

        public void EndInit()
        {
            if (m_initCount > 0 && --m_initCount == 0 && m_rehighlightPending)
                Rehighlight();
        }

        /// <summary>Paints the text again now, or at EndInit when inside BeginInit.</summary>
        private void RehighlightLater()
        {
            if (m_initCount == 0)
                Rehighlight();
            else
                m_rehighlightPending = true;
        }

        public void SuspendPainting()
        {
            m_margin.PaintSuspended++;
        }

        public void ResumePainting()
        {
            if (m_margin.PaintSuspended > 0 && --m_margin.PaintSuspended == 0)
                m_margin.Invalidate();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_findControl != null)
                    m_findControl.Dispose();
                m_components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>The text box under the editor; hands keys to the editor first.</summary>
        private class EditTextBox : RichTextBox
        {
            private readonly EditControl m_owner;

            internal EditTextBox(EditControl owner)
            {
                m_owner = owner;
            }

            protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
            {
                return m_owner.ProcessEditorKey(keyData) || base.ProcessCmdKey(ref msg, keyData);
            }

            protected override void WndProc(ref Message m)
            {
                base.WndProc(ref m);
                if (m.Msg == 0x000F)    // WM_PAINT
                    m_owner.PaintLineFrames();
            }
        }
    }
}
