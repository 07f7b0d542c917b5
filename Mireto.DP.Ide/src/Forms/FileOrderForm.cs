/*
 * Dialog that lets the user reorder a list of file paths with up and down buttons and hands the
 * new order back. The constructor copies each entry into a working list of (full path, file name)
 * pairs; the list box shows the name and keeps the path as its value. Moves change only the
 * working list and rebind the list box. The caller's list is rewritten only when GetResult is
 * called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Mireto.DP.PSCore.Common.BaseForms;
using Mireto.DP.PSCore.Helpers;
using Mireto.DP.PSCore.Interfaces;

namespace Mireto.DP.Ide.Forms
{
    public partial class FileOrderForm : BaseDialogForm, IResultable<IList>
    {
        private readonly List<KeyValuePair<string, string>> m_tempFiles;
        private readonly IList m_files;
        private readonly string m_baseDirectory;

        public FileOrderForm(IList files, string baseDirectory)
        {
            InitializeComponent();
            m_files = files;
            m_baseDirectory = baseDirectory;
            m_tempFiles = new List<KeyValuePair<string, string>>();
            foreach (var file in files)
                m_tempFiles.Add(new KeyValuePair<string, string>(file.ToString(), Path.GetFileName(file.ToString())));
        }

        private void lbItems_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // With the first item selected (index 0), Up is disabled; with the last of three
            // (index 2), Down is disabled.
            baDown.Enabled = lbItems.SelectedIndex < lbItems.Items.Count - 1;
            baUp.Enabled = lbItems.SelectedIndex > 0;

            // A move sets DataSource to null before rebinding, so the path label is updated only
            // while the list is bound.
            if (lbItems.DataSource == null)
                return;

            lblFullFileName.Text = FileSystemHelper.PathCombine(m_baseDirectory,lbItems.SelectedValue.ToString());
            toolTip.SetToolTip(lblFullFileName,lblFullFileName.Text);
        }

        private void FileOrderForm_Load(object sender, System.EventArgs e)
        {
            lbItems.DisplayMember = "Value";
            lbItems.ValueMember = "Key";
            lbItems.DataSource = m_tempFiles;
        }

        private void baUp_Click(object sender, System.EventArgs e)
        {
            var temp = m_tempFiles[lbItems.SelectedIndex];
            var newIndex = lbItems.SelectedIndex;
            m_tempFiles.RemoveAt(newIndex);
            // Moving index 2 up removes the entry and reinserts it at 1, and that index is
            // selected before the list is rebound.
            m_tempFiles.Insert(--newIndex, temp);
            
            lbItems.SelectedIndex = newIndex;
            lbItems.DataSource = null;
            FileOrderForm_Load(null, null);
        }

        private void baDown_Click(object sender, System.EventArgs e)
        {
            var temp = m_tempFiles[lbItems.SelectedIndex];
            m_tempFiles.RemoveAt(lbItems.SelectedIndex);
            m_tempFiles.Insert(lbItems.SelectedIndex + 1, temp);

            lbItems.SelectedIndex = lbItems.SelectedIndex + 1;
            lbItems.DataSource = null;
            FileOrderForm_Load(null, null);
        }

        public IList GetResult()
        {
            m_files.Clear();
            foreach (var file in m_tempFiles)
                m_files.Add(file.Key);
            return m_files;
        }
    }
}
