#region Directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using Mireto.DP.PSCore.Interfaces;
using Syncfusion.Windows.Forms.Tools;

#endregion

namespace Mireto.DP.PSCore.Common.BaseForms
{
    /// <summary>
    /// This form will display a Splash Screen.
    /// </summary>
    public class BaseSplashForm : BaseCommonForm
    {
        #region Controls

        protected SplashPanel DP_SplashPanel;
        protected SplashControl DP_SplashControl;

        #endregion
        #region Vars

        /// <summary>
        /// Holds only what the designer adds; Dispose releases it when disposing.
        /// </summary>
        private IContainer components;

        #endregion


        #region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public BaseSplashForm()
        {
            InitializeComponent();
        }

        #endregion
        #region Overridden Methods

        /// <summary>
        /// This Method is called when the splash has been closed.
        ///  If there is One Open form other than this form then Focus will
        /// be attached to it.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event args related to event.</param>
        private void DP_SplashControl_SplashClosed(object sender, EventArgs e)
        {

            // Iterate through all open forms and check if any of them is showing.
            Form vForm = null;
            // Walks from the newest open form back to the oldest, so the most recently opened
            // usable form wins.
            for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
            {
                var vBaseForm = Application.OpenForms[i] as BaseCommonForm;
                // Skips forms that are not BaseCommonForm or are already disposed; a null result
                // means nothing gets focus.
                if (vBaseForm != null && !vBaseForm.IsDisposed)
                {
                    // Needs a live handle to activate, and MDI children are left out.
                    if (vBaseForm.IsHandleCreated && !vBaseForm.IsMdiChild)
                    {
                        vForm = vBaseForm;
                        break;
                    }
                }
            }

            // if there is some yet to be disposed form then attach focus to it.
            if (vForm != null && !(vForm is IMainForm) && !(vForm is BaseSplashForm))
            {
                // Set owner for this Splash Form.
                Owner = vForm;
                // Give Focus to that form.
                if (vForm.InvokeRequired)
                {
                    // SplashClosed may fire off the UI thread of the chosen form, so Activate is
                    // marshalled to its thread.
                    vForm.Invoke(new MethodInvoker(vForm.Activate));
                }
                else
                {
                    // Only reached when the main window and other splash forms were excluded
                    // above; the main window never gets focus here.
                    vForm.Activate();
                }
            }
            // Destroy the handle of this Form.
            DestroyHandle();
        }

        /// <summary>
        /// Releases the unmanaged resources used by the form and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        ///     <strong>true</strong> to release both managed and unmanaged resources; 
        ///         <strong>false</strong> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // components stays null unless the designer adds components to it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base Dispose always runs, even when components is null.
            base.Dispose(disposing);
        }

        #endregion


        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof (BaseSplashForm));
            this.DP_SplashPanel = new SplashPanel();
            this.DP_SplashControl = new SplashControl();
            this.SuspendLayout();
            // 
            // DP_SplashPanel
            // 
            this.DP_SplashPanel.BackgroundColor = new Syncfusion.Drawing.BrushInfo();
            this.DP_SplashPanel.BorderStyle = Border3DStyle.Raised;
            this.DP_SplashPanel.CloseOnClick = true;
            this.DP_SplashPanel.Cursor = Cursors.WaitCursor;
            this.DP_SplashPanel.DiscreetLocation = new System.Drawing.Point(0, 0);
            this.DP_SplashPanel.FormIcon = ((System.Drawing.Icon) (resources.GetObject("DP_SplashPanel.FormIcon")));
            this.DP_SplashPanel.Location = new System.Drawing.Point(12, 12);
            this.DP_SplashPanel.Margin = new Padding(0);
            this.DP_SplashPanel.Name = "DP_SplashPanel";
            this.DP_SplashPanel.Size = new System.Drawing.Size(456, 272);
            this.DP_SplashPanel.SlideStyle = SlideStyle.AppearFromTopLeft;
            this.DP_SplashPanel.TabIndex = 26;
            this.DP_SplashControl.CustomSplashPanel = DP_SplashPanel;
            // 
            // DP_SplashControl
            //   
            this.DP_SplashControl.FormIcon =
                ((System.Drawing.Icon) (resources.GetObject("DP_SplashControl.FormIcon")));
            this.DP_SplashControl.HideHostForm = true;
            this.DP_SplashControl.HostForm = this;
            this.DP_SplashControl.HostFormWindowState = FormWindowState.Minimized;
            // NOTE : Make Sure Splash form is closed properly.
            this.DP_SplashControl.TimerInterval = 60000;
            this.DP_SplashControl.UseCustomSplashPanel = true;
            this.DP_SplashControl.SplashClosed += DP_SplashControl_SplashClosed;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(540, 296);
            this.ColorScheme = Syncfusion.Windows.Forms.Office2007Theme.Blue;
            this.Controls.Add(this.DP_SplashPanel);
            this.Name = "BaseSplashForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "SplashScreenForm";
            this.TopMost = true;
            this.ResumeLayout(false);
        }


        #endregion
    }
}
