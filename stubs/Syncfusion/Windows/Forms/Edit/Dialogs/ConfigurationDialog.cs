// Stand-in for Syncfusion's language configuration dialog: edits the colour and style of each
// format of a language and writes them to the configuration file.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Edit.Implementation.Config;
using Syncfusion.Windows.Forms.Edit.Interfaces;

namespace Syncfusion.Windows.Forms.Edit.Dialogs
{
    public class ConfigurationDialog : Form
    {
        private readonly Config m_config;
        private readonly ConfigLanguage m_language;
        private readonly List<ConfigFormat> m_edited;
        private readonly ListBox m_formats;
        private readonly Button m_color;
        private readonly CheckBox m_bold;
        private readonly CheckBox m_italic;
        private bool m_showing;

        public ConfigurationDialog(Config config, IConfigLanguage language)
        {
            m_config = config;
            m_language = language as ConfigLanguage;
            m_edited = m_language == null ? new List<ConfigFormat>()
                : m_language.Formats.Select(f => new ConfigFormat { Name = f.Name, Type = f.Type, ForeColor = f.ForeColor, Bold = f.Bold, Italic = f.Italic }).ToList();
            Text = "Editor Settings" + (language == null ? string.Empty : " - " + language.Language);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 220);
            m_formats = new ListBox { Location = new Point(8, 8), Size = new Size(200, 170), DisplayMember = "Name" };
            m_formats.Items.AddRange(m_edited.ToArray());
            m_color = new Button { Text = "Colour...", Location = new Point(220, 8), Size = new Size(130, 25) };
            m_bold = new CheckBox { Text = "Bold", Location = new Point(220, 44), AutoSize = true };
            m_italic = new CheckBox { Text = "Italic", Location = new Point(220, 68), AutoSize = true };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(194, 188) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(275, 188) };
            Controls.AddRange(new Control[] { m_formats, m_color, m_bold, m_italic, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;

            m_formats.SelectedIndexChanged += delegate { ShowFormat(); };
            m_color.Click += delegate
            {
                var format = m_formats.SelectedItem as ConfigFormat;
                if (format == null)
                    return;
                using (var dialog = new ColorDialog { Color = format.ForeColor })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        format.ForeColor = dialog.Color;
                }
                ShowFormat();
            };
            EventHandler styleChanged = delegate
            {
                var format = m_formats.SelectedItem as ConfigFormat;
                if (format != null && !m_showing)
                {
                    format.Bold = m_bold.Checked;
                    format.Italic = m_italic.Checked;
                }
            };
            m_bold.CheckedChanged += styleChanged;
            m_italic.CheckedChanged += styleChanged;
            if (m_formats.Items.Count > 0)
                m_formats.SelectedIndex = 0;
            else
                ShowFormat();
        }

        private void ShowFormat()
        {
            var format = m_formats.SelectedItem as ConfigFormat;
            m_showing = true;
            m_color.Enabled = m_bold.Enabled = m_italic.Enabled = format != null;
            m_color.ForeColor = format == null || format.ForeColor.IsEmpty ? SystemColors.ControlText : format.ForeColor;
            m_bold.Checked = format != null && format.Bold;
            m_italic.Checked = format != null && format.Italic;
            m_showing = false;
        }

        /// <summary>On OK the language takes the edited formats and the file is written.</summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (DialogResult != DialogResult.OK || m_language == null)
                return;
            for (int i = 0; i < m_edited.Count; i++)
            {
                m_language.Formats[i].ForeColor = m_edited[i].ForeColor;
                m_language.Formats[i].Bold = m_edited[i].Bold;
                m_language.Formats[i].Italic = m_edited[i].Italic;
            }
            m_language.OnChanged();
            try
            {
                m_config.Save(m_language);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
