using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Mireto.DP.Controls.EventArguments;
using Mireto.DP.Controls.Localization;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Common.BaseControls;
using Mireto.DP.PSCore.Common.BaseForms;
using Mireto.DP.PSCore.Helpers;
using Mireto.DP.PSCore.Extenders;
using Mireto.DP.Core.Helpers.AlwaysUnits;

namespace Mireto.DP.Controls.Controls
{
    /// <summary>
    /// Defines GUI of Control for work with file paths - text-box and three buttons to work with the text.
    /// </summary>
    public partial class XComboBoxControl : BaseUserControl
    {
        #region Variables
        private string m_fullFileName;
        private string m_currentOldFileName;

        private bool m_raiseSelected = false;
        #endregion

        #region Propeties
        /// <summary>
        /// Gets value that show text of FullFileName was changed.
        /// </summary>
        public bool IsChanged
        {
            get
            {
                // Compares against the baseline stored by LoadItems; before LoadItems runs the
                // baseline is null.
                return m_currentOldFileName != FullFileName;
            }
        }
        /// <summary>
        /// Gets or set type of dialog that will be open by user to browse file.
        /// </summary>
        [DefaultValue(FileDialogMode.Open)]
        [Browsable(true)]
        public FileDialogMode BrowseDialogMode { get; set; }
        /// <summary>
        /// Gets or sets string for filter files in dialog.
        /// </summary>
        [DefaultValue("")]
        [Browsable(true)]
        public string FilterString { get; set; }
        /// <summary>
        /// Gets a collection of ComboBoxitem objects
        /// </summary>
        [Browsable(true)]
        public ComboBoxBaseDataBound.ObjectCollection Items
        {
            get
            {
                return cbaContent.Items;
            }
        }
        /// <summary>
        /// Gets or set method of fill item by value.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(true)]
        [RefreshPropertiesAttribute(RefreshProperties.Repaint)]
        [Category("Data")]
        [System.ComponentModel.AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            get
            {
                return cbaContent.DataSource;
            }
            set
            {
                // Rebinding fires selection changes inside the combo; FullFileNameChanged is muted
                // until the new source is in place.
                m_raiseFullFileName = false;
                if (value is IEnumerable)
                {
                    List<Object> objects = ((IEnumerable)value).Cast<Object>().ToList();
                    // An empty list is replaced by one item with empty key and value, so the bound
                    // combo always has at least one item to bind to.
                    if (objects.Count == 0)
                        objects.Add(new KeyValuePair<string, string>(string.Empty, string.Empty));
                    cbaContent.DataSource = objects;
                    
                }
                else
                {
                    cbaContent.DataSource = value;
                }
                m_raiseFullFileName = true;
            }
        }
        /// <summary>
        /// Get current value of selected item.
        /// </summary>
        public object SelectedValue
        {
            get
            {
                if (cbaContent.SelectedItem == null)
                    return null;
                // Reads the ValueMember property by reflection from the selected item; this
                // requires ValueMember to name a public property of the item type.
                return cbaContent.SelectedItem.GetType().GetProperty(ValueMember).GetValue(cbaContent.SelectedItem, null);
            }
        }
        /// <summary>
        /// Get or set a string that specifies the name of the bound data source property to display.
        /// </summary>
        [Category("Data")]
        [Browsable(true)]
        public string DisplayMember
        {
            get
            {
                return cbaContent.DisplayMember;
            }
            set
            {
                cbaContent.DisplayMember = value;
            }
        }
        /// <summary>
        /// Get or set a string that specifies the name of the bound data source property to display value.
        /// </summary>
        [Browsable(true)]
        [Category("Data")]
        public string ValueMember
        {
            get
            {
                return cbaContent.ValueMember;
            }
            set
            {
                cbaContent.ValueMember = value;
            }
        }
        /// <summary>
        /// Gets or sets path to directory, where dialog to browse will be open.
        /// </summary>
        [Browsable(true)]
        public string DefaultDir { get; set; }
        /// <summary>
        /// Gets or sets path to file.
        /// </summary>
        [Browsable(true)]
        [DefaultValue("")]
        public string FullFileName
        {
            get
            {
                return m_fullFileName;
            }
            set
            {
                // In the designer the path is never stored, so design time does not touch the file
                // system or the hosting form.
                if (DesignMode)
                    return;
                cbaContent.TextBox.Text = value;
                cbaContent.TextBox.Refresh();
                // The stored value may differ from what was assigned: it is resolved through
                // Always.LocateFile or combined with DefaultDir, as described in
                // SetFullFileNameRelatedItemsByValue.
                SetFullFileNameRelatedItemsByValue(value);
            }
        }
        /// <summary>
        /// Get or set current selected index.
        /// </summary>
        [Browsable(true)]
        public int SelectedIndex
        {
            get
            {
                return cbaContent.SelectedIndex;
            }
            set
            {
                cbaContent.SelectedIndex = value;
            }
        }
        /// <summary>
        /// Gets or sets value, specifies type of code (if path to file points to the link to editable code).
        /// </summary>
        [DefaultValue(CodeType.PowerShell)]
        [Browsable(true)]
        public CodeType CodeType { get; set; }
        /// <summary>
        /// Disabling blocks editing but leaves the control itself enabled (see
        /// XComboBoxControl_EnabledChanged), so a later enable raises no EnabledChanged; editing is
        /// turned back on here.
        /// </summary>
        public new bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
                if (value)
                    baClear.Enabled = baBrowse.Enabled = cbaContent.Enabled = true;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Occurence when user click on ViewFile button.
        /// </summary>
        public event EventHandler<ViewFileEventArgs> ViewFile;
        public event EventHandler FullFileNameChanged;
        #endregion

        #region Initialize
        private bool m_raiseFullFileName = true;

        /// <summary>
        /// XComboBoxControl class constructor.
        /// </summary>
        public XComboBoxControl()
        {
            InitializeComponent();

            BrowseDialogMode = FileDialogMode.Open;
            FilterString = string.Empty;
            CodeType = CodeType.PowerShell;
        }
        #endregion

        #region Functions

        #region Logic Events
        #region Ui Events
        /// <summary>
        /// Process click on BrowseButton for select file for TextBox.
        /// </summary>
        private void baBrowse_Click(object sender, EventArgs e)
        {
            switch (BrowseDialogMode)
            {
                case FileDialogMode.Open:
                    string strOpenPath = FileSystemHelper.OpenFileDialog(FilterString, DefaultDir, false);
                    // A null result means the dialog was cancelled, and the current path is kept.
                    if (strOpenPath != null)
                        FullFileName = strOpenPath;
                    break;
                case FileDialogMode.Save:
                    string strSavePath = FileSystemHelper.SaveFileDialog(FilterString, DefaultDir);
                    if (strSavePath != null)
                        FullFileName = strSavePath;
                    break;
            }
        }


        /// <summary>
        /// Process click on ViewButton, allow to view the file using default reader.
        /// </summary>
        private void baView_Click(object sender, EventArgs e)
        {
            if (ViewFile == null)
                return;
            // The host is only notified for a path that exists at the time of the click.
            if (!File.Exists(FullFileName))
                return;
            
            ViewFile.Invoke(this, new ViewFileEventArgs(FullFileName, CodeType));
        }

        /// <summary>
        /// For CleanButton : cleaning TextBox's Text.
        /// </summary>
        private void baClear_Click(object sender, EventArgs e)
        {
            FullFileName = string.Empty;
        }

        /// <summary>
        /// override enbale change handler to prevent enable change.
        /// </summary>
        private void XComboBoxControl_EnabledChanged(object sender, EventArgs e)
        {
            // Remembers the requested state before the control switches itself back on.
            bool enableChange = Enabled;
            if (!Enabled)
            {
                Enabled = true;
            }
            
            // After a disable request Enabled is true again, so the two values differ only in that
            // case; an enable request returns here without touching the child controls.
            if (enableChange == Enabled)
                return;

            // When disabled, editing is blocked but the view button stays usable, so the file can
            // still be opened while the control itself remains enabled.
            baClear.Enabled = false;
            baBrowse.Enabled = false;
            cbaContent.Enabled = false;
            baView.Enabled = true;
        }
        /// <summary>
        /// Get file name of FullFileName every time, when is run ToString method.
        /// </summary>
        public override string ToString()
        {
            // Returns only the file name part of the resolved path, without its directory.
            return Path.GetFileName(FullFileName);
        }
        #endregion
        /// <summary>
        /// Selecting a list item copies its value into the path with change notification muted, so
        /// a pick from the list alone never raises FullFileNameChanged; the previous flag value is
        /// restored rather than forced to true so a surrounding suppression stays in effect.
        /// </summary>
        private void cbaContent_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SelectedValue != null)
            {
                bool oldRaiseValue = m_raiseFullFileName;

                m_raiseFullFileName = false;
                FullFileName = SelectedValue.ToString();
                cbaContent.TextBox.Text = FullFileName;
                cbaContent.Refresh();

                m_raiseFullFileName = oldRaiseValue;
            }
        }

        private void cbaContent_Enter(object sender, EventArgs e)
        {

            if (!m_raiseSelected)
                return;

            // The handler is detached while the full path is written back into the text, so that
            // write does not run path resolution a second time.
            cbaContent.TextChanged -= cbaContent_TextChanged;
            cbaContent.TextBox.Text = FullFileName;
            cbaContent.Refresh();
            cbaContent.TextChanged += cbaContent_TextChanged;

        }

        private void cbaContent_Leave(object sender, EventArgs e)
        {
            if (!m_raiseSelected)
                return;

            // Leaving the combo commits the typed text as the path, which resolves it and may
            // raise FullFileNameChanged.
            FullFileName = cbaContent.Text;
        }

        private void cbaContent_TextChanged(object sender, EventArgs e)
        {
            if (!m_raiseSelected)
                return;

            // Only text typed while the combo has focus is resolved; programmatic text changes are
            // ignored here.
            if (ActiveControl == cbaContent)
            {
                SetFullFileNameRelatedItemsByValue(cbaContent.Text);
            }
        }
        /// <summary>
        /// Load items to combobox and set selected index by value.
        /// </summary>
        /// <param name="items">List of items to display in combo.</param>
        /// <param name="currentIndex">Current selected index.</param>
        public void LoadItems(IList items, int currentIndex)
        {
            try
            {
                cbaContent.ListBox.BeginUpdate();
                cbaContent.Text = null;
                DataSource = items;

                // Selection happens only when the index is inside the item range; a negative or
                // too large index leaves the combo unselected and the path is then set to null
                // below.
                if (cbaContent.Items.Count > currentIndex && currentIndex > -1)
                {
                    //select twice to refresh control
                    cbaContent.SelectedIndex = currentIndex;
                    cbaContent.SelectedIndex = currentIndex;
                }
                if (SelectedValue != null)
                {
                    FullFileName = SelectedValue.ToString();
                    // The loaded value becomes the baseline for IsChanged, so IsChanged compares
                    // against the path resolved here, not against the raw item value.
                    m_currentOldFileName = FullFileName;
                }
                else
                {
                    FullFileName = null;
                    m_currentOldFileName = null;
                }


                toolTip.SetToolTip(baClear, XComboBoxRes.Tooltip_Clear);
                toolTip.SetToolTip(baBrowse, XComboBoxRes.Tooltip_Browse);
                toolTip.SetToolTip(baView, XComboBoxRes.Tooltip_View);

                // Focus is moved into the combo and then to the view button while m_raiseSelected
                // is false, so the Enter, Leave and TextChanged handlers ignore this programmatic
                // focus change; only after this point do user edits update the path.
                m_raiseSelected = false;
                cbaContent.Select();
                baView.Select();
                m_raiseSelected = true;
            }
            finally
            {
                cbaContent.ListBox.EndUpdate();
            }

        }
        /// <summary>
        /// Set various properties by path String.
        /// </summary>
        /// <param name="strPath">Path of File.</param>
        private void SetFullFileNameRelatedItemsByValue(string strPath)
        {
            if (DesignMode)
                return;

            // A non-empty path is resolved through Always.LocateFile first; when that yields
            // nothing the text is combined with DefaultDir. A null or empty path is stored as it
            // is.
            if (!string.IsNullOrEmpty(strPath))
            {
                var alwaysFilePath = Always.LocateFile(strPath);
                strPath = !string.IsNullOrEmpty(alwaysFilePath) ? alwaysFilePath : FileSystemHelper.PathCombine(DefaultDir, strPath);
            }
            m_fullFileName = strPath;
            toolTip.RemoveAll();
            toolTip.SetToolTip(cbaContent, strPath);
            // The view button is enabled only for an existing file; null or empty paths leave it
            // disabled.
            baView.Enabled = File.Exists(strPath);
            // Errors are reported only when the control sits on a BaseValidationForm; on any other
            // form the check is skipped.
            var form = FindForm() as BaseValidationForm;
            if (form != null)
            {

                // A path that is a link, as decided by IsLink, is accepted without an existing
                // file, so no error is shown for it on the form.
                if (baView.Enabled || strPath.IsLink())
                {
                    form.SetError(this, null);
                }
                else
                {
                    form.SetError(this, XComboBoxRes.File_does_not_exist);
                }
            }
            // Raised after every path update unless muted by m_raiseFullFileName, including when
            // the resolved value is unchanged.
            if (m_raiseFullFileName && FullFileNameChanged != null)
                FullFileNameChanged(this, new EventArgs());
        }
        #endregion
        #endregion
    }
}
