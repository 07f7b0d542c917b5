/*
 * Opens a form either as a viewer owned by another window or as an MDI child. Only ShowAsViewer
 * sets the viewer flag and calls RestoreParameters; on close, SaveParameters runs only when that
 * flag is set.
 */
using System.Windows.Forms;
using Mireto.DP.PSCore.Interfaces;

namespace Mireto.DP.PSCore.Common.BaseForms
{
    public partial class BaseMDIChildForm : BaseCommonForm, IViewerWindow, IMdiChildWindow
    {
        public BaseMDIChildForm()
        {
            InitializeComponent();
            IsViewerVindow = false;
        }

        #region IViewerWindow Members

        public bool IsViewerVindow { get; private set; }

        object IViewerWindow.Tag
        {
            get { return Tag; }
            set { Tag = value; }
        }

        public virtual void ShowAsViewer(Form form)
        {
            IsViewerVindow = true;
            RestoreParameters();
            // A null or handle-less owner falls back to the main form; if that is also
            // unavailable, the window is shown without an owner.
            if (form == null || !form.IsHandleCreated)
            {
                var mainForm = CoreMainForm.Instance;
                if (mainForm != null && mainForm.IsHandleCreated)
                {
                    Show(mainForm);
                }
                else
                {
                    Show();
                }
            }
            else
            {
                Show(form);
            }
            Activate();
        }

        public void ShowAsChild(Form form)
        {
            // MdiParent is set before Show so the form opens inside the parent's MDI area.
            MdiParent = form;
            Show();
        }

        #endregion

        private void BaseMDIChildForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (IsViewerVindow)
            {
                SaveParameters();
            }
        }
    }
}
