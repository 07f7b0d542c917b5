// Stand-in for Syncfusion's EditControl option panels: each shows some of the editor's options,
// Init reads them from an editor and Apply writes them back.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Edit.Dialogs.Options
{
    public abstract class EditOptionsPanel : UserControl
    {
        private readonly TableLayoutPanel m_table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };
        private readonly List<Action<EditControl>> m_init = new List<Action<EditControl>>();
        private readonly List<Action<EditControl>> m_apply = new List<Action<EditControl>>();

        protected EditOptionsPanel()
        {
            Controls.Add(m_table);
            Height = 8;
        }

        public void Init(EditControl editor)
        {
            m_init.ForEach(init => init(editor));
        }

        public void Apply(EditControl editor)
        {
            m_apply.ForEach(apply => apply(editor));
        }

        protected void AddCheck(string text, Func<EditControl, bool> get, Action<EditControl, bool> set)
        {
            var box = new CheckBox { Text = text, AutoSize = true };
            AddRow(null, box);
            m_init.Add(e => box.Checked = get(e));
            m_apply.Add(e => set(e, box.Checked));
        }

        protected void AddNumber(string text, int minimum, int maximum, Func<EditControl, int> get, Action<EditControl, int> set)
        {
            var box = new NumericUpDown { Minimum = minimum, Maximum = maximum, Width = 60 };
            AddRow(text, box);
            m_init.Add(e => box.Value = Math.Max(minimum, Math.Min(maximum, get(e))));
            m_apply.Add(e => set(e, (int)box.Value));
        }

        protected void AddColor(string text, Func<EditControl, Color> get, Action<EditControl, Color> set)
        {
            var button = new Button { Width = 60, FlatStyle = FlatStyle.Flat };
            button.Click += delegate
            {
                using (var dialog = new ColorDialog { Color = button.BackColor })
                {
                    if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                        button.BackColor = dialog.Color;
                }
            };
            AddRow(text, button);
            m_init.Add(e => button.BackColor = get(e));
            m_apply.Add(e => set(e, button.BackColor));
        }

        protected void AddFont(string text, Func<EditControl, Font> get, Action<EditControl, Font> set)
        {
            var button = new Button { AutoSize = true };
            button.Click += delegate
            {
                using (var dialog = new FontDialog { Font = (Font)button.Tag })
                {
                    if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                        ShowFont(button, dialog.Font);
                }
            };
            AddRow(text, button);
            m_init.Add(e => ShowFont(button, get(e)));
            m_apply.Add(e => set(e, (Font)button.Tag));
        }

        private static void ShowFont(Button button, Font font)
        {
            button.Tag = font;
            button.Text = TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(font);
        }

        private void AddRow(string text, Control control)
        {
            if (text != null)
                m_table.Controls.Add(new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left });
            m_table.Controls.Add(control);
            m_table.SetColumnSpan(control, text == null ? 2 : 1);
            Height += 30;
        }
    }

    public class AppearanceAreasOptions : EditOptionsPanel
    {
        public AppearanceAreasOptions()
        {
            AddColor("Text background:", e => e.BackColor, (e, v) => e.BackColor = v);
            AddCheck("Show indicator margin", e => e.ShowIndicatorMargin, (e, v) => e.ShowIndicatorMargin = v);
            AddColor("Indicator margin:", e => e.IndicatorMarginBackColor, (e, v) => e.IndicatorMarginBackColor = v);
        }
    }

    public class AppearanceTextOptions : EditOptionsPanel
    {
        public AppearanceTextOptions()
        {
            AddFont("Font:", e => e.Font, (e, v) => e.Font = v);
            AddColor("Text colour:", e => e.ForeColor, (e, v) => e.ForeColor = v);
        }
    }

    public class AppearanceControlOptions : EditOptionsPanel
    {
        public AppearanceControlOptions()
        {
            AddCheck("Show line numbers", e => e.ShowLineNumbers, (e, v) => e.ShowLineNumbers = v);
            AddColor("Line numbers:", e => e.SelectionMarginForegroundColor, (e, v) => e.SelectionMarginForegroundColor = v);
            AddCheck("Wrap long lines", e => e.WordWrap, (e, v) => e.WordWrap = v);
        }
    }

    public class BehaviourControlOptions : EditOptionsPanel
    {
        public BehaviourControlOptions()
        {
            AddCheck("Indent new lines like the line before", e => e.AutoIndent, (e, v) => e.AutoIndent = v);
        }
    }

    public class BehaviourTabsOptions : EditOptionsPanel
    {
        public BehaviourTabsOptions()
        {
            AddNumber("Tab size:", 1, 16, e => e.TabSize, (e, v) => e.TabSize = v);
            AddCheck("Keep tabs (otherwise insert spaces)", e => e.UseTabs, (e, v) => e.UseTabs = v);
        }
    }
}
