using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using Mireto.DP.PSCore.Common.EventArguments;
using Mireto.DP.PSCore.Extenders;
using Mireto.DP.PSCore.Helpers;
using Mireto.DP.PSCore.Interfaces;
using Syncfusion.Windows.Forms;

namespace Mireto.DP.PSCore.Common.BaseForms
{
    /// <summary>
    /// Base of the program's forms: error display, and a layout kept per form type in the
    /// per-user workspace file (&lt;workspace&gt;&lt;form type="..."&gt;&lt;bounds x y width
    /// height/&gt; plus the elements the form's SavingParameters handlers add&lt;/form&gt;...).
    /// </summary>
    public class BaseCommonForm : Office2007Form, IShowError
    {
        #region === BaseCommonForm::Constants =======================

        private const string WORKSPACE_FILE_NAME = "Workspace.xml";
        private const string ROOT_ELEMENT_NAME = "workspace";
        private const string FORM_ELEMENT_NAME = "form";
        private const string TYPE_ATTRIBUTE_NAME = "type";
        private const string BOUNDS_ELEMENT_NAME = "bounds";

        #endregion === BaseCommonForm::Constants =======================

        /// <summary>Raised by <see cref="SaveParameters"/>; handlers add their elements.</summary>
        public event EventHandler<SavingParametersEventArgs> SavingParameters;

        /// <summary>Raised by <see cref="RestoreParameters"/> when a saved layout exists.</summary>
        public event EventHandler<RestoringParametersEventArgs> RestoringParameters;

        public BaseCommonForm()
        {
            VisualStyle = VisualStyle.Office2007;
            if (this is IMainForm)
            {
                CoreMainForm.Instance = this;
            }
        }

        #region === BaseCommonForm::Properties ======================

        /// <summary>Visual style for the menus and controls the form hosts.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public VisualStyle VisualStyle { get; set; }

        /// <summary>The container of the form's components; forms with designer components override it.</summary>
        protected virtual IContainer Components
        {
            get { return null; }
        }

        /// <summary>The workspace file; null when there is no per-user folder to keep it in.</summary>
        private static string WorkspaceFileName
        {
            get
            {
                try
                {
                    return Path.Combine(FileSystemHelper.UserAppDataPath, WORKSPACE_FILE_NAME);
                }
                catch (Exception)
                {
                    // The entry assembly lacks what the per-user folder is named after: no
                    // layout is kept.
                    return null;
                }
            }
        }

        #endregion === BaseCommonForm::Properties ======================

        #region === BaseCommonForm::Methods =========================

        /// <summary>Shows the message in the error dialog, owned by this form.</summary>
        public void ShowError(string message)
        {
            ShowErrorExtention.ShowError(this, message);
        }

        /// <summary>Shows a message box owned by this form.</summary>
        public DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(this, text, caption, buttons, icon);
        }

        /// <summary>Destroys the window handle; the form can be shown again afterwards.</summary>
        public new void DestroyHandle()
        {
            base.DestroyHandle();
        }

        /// <summary>
        /// Stores the form's bounds and the elements of the SavingParameters handlers in the
        /// workspace file, replacing what was kept for this form type.
        /// </summary>
        protected void SaveParameters()
        {
            string fileName = WorkspaceFileName;
            if (fileName == null)
            {
                return;
            }
            try
            {
                Rectangle bounds = WindowState == FormWindowState.Normal ? Bounds : RestoreBounds;
                var item = new XElement(FORM_ELEMENT_NAME,
                    new XAttribute(TYPE_ATTRIBUTE_NAME, GetType().FullName),
                    new XElement(BOUNDS_ELEMENT_NAME,
                        new XAttribute("x", bounds.X), new XAttribute("y", bounds.Y),
                        new XAttribute("width", bounds.Width), new XAttribute("height", bounds.Height)));
                var e = new SavingParametersEventArgs();
                if (SavingParameters != null)
                {
                    SavingParameters(this, e);
                }
                item.Add(e.Elements);

                XDocument document = File.Exists(fileName) ? XDocument.Load(fileName) : null;
                if (document == null || document.Root == null || document.Root.Name != ROOT_ELEMENT_NAME)
                {
                    document = new XDocument(new XElement(ROOT_ELEMENT_NAME));
                }
                XElement saved = FindFormElement(document);
                if (saved != null)
                {
                    saved.ReplaceWith(item);
                }
                else
                {
                    document.Root.Add(item);
                }
                document.Save(fileName);
            }
            catch (Exception ex)
            {
                if (!(ex is IOException || ex is UnauthorizedAccessException || ex is XmlException || ex is InvalidOperationException))
                {
                    throw;
                }
                MessageBox.Show(this, ex.Message, PSCoreResources.Error_saving_workspace_file, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Applies the layout kept for this form type, if any: the bounds when they are on a
        /// screen, then the RestoringParameters handlers.
        /// </summary>
        protected void RestoreParameters()
        {
            string fileName = WorkspaceFileName;
            if (fileName == null || !File.Exists(fileName))
            {
                return;
            }
            try
            {
                XElement item = FindFormElement(XDocument.Load(fileName));
                if (item == null)
                {
                    return;
                }
                XElement boundsElement = item.Element(BOUNDS_ELEMENT_NAME);
                if (boundsElement != null)
                {
                    var bounds = new Rectangle((int) boundsElement.Attribute("x"), (int) boundsElement.Attribute("y"),
                        (int) boundsElement.Attribute("width"), (int) boundsElement.Attribute("height"));
                    if (Screen.AllScreens.Any(screen => screen.WorkingArea.IntersectsWith(bounds)))
                    {
                        StartPosition = FormStartPosition.Manual;
                        Bounds = bounds;
                    }
                }
                if (RestoringParameters != null)
                {
                    RestoringParameters(this, new RestoringParametersEventArgs(item));
                }
            }
            catch (Exception ex)
            {
                if (!(ex is IOException || ex is UnauthorizedAccessException || ex is XmlException ||
                    ex is InvalidOperationException || ex is FormatException || ex is ArgumentNullException))
                {
                    throw;
                }
                MessageBox.Show(this, PSCoreResources.Error_loading_workspace_file.Replace("<e>", ex.Message),
                    PSCoreResources.Error_Loading_Workspace_File_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private XElement FindFormElement(XDocument document)
        {
            return document.Root == null
                ? null
                : document.Root.Elements(FORM_ELEMENT_NAME).FirstOrDefault(
                    element => (string) element.Attribute(TYPE_ATTRIBUTE_NAME) == GetType().FullName);
        }

        #endregion === BaseCommonForm::Methods =========================
    }
}
