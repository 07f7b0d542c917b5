/*
 * A single shared progress window is fed by repeated OnUpdateProgress calls. Each call moves to
 * the owner form's thread and creates the window if it is missing or disposed. It then updates the
 * URL, byte count and average-speed labels. The static m_startTime carries the first report's time
 * across calls and is cleared when a report reaches 100 percent, which also hides the window
 * through CloseThread. CloseThread destroys the handle, which fires a HandleDestroyed handler that
 * disposes the sender when it is a WebClient. The Cancel button raises the static CancelProcessing
 * event and closes the window the same way.
 */
namespace Mireto.DP.Ide.Forms {
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Net;
	using System.IO;
    using System.ComponentModel;

	using Mireto.DP.PSCore;
	using Mireto.DP.PSCore.Common.BaseForms;
	using Syncfusion.Windows.Forms;
	using Mireto.DP.PSCore.Common.EventArguments;
    using Mireto.DP.Controls.Controls;
    using System.Threading;

	public class DownloadProgressForm : BaseCommonForm {
		#region Static members
		/// <summary>
		/// Reused across downloads; replaced only when null or disposed.
		/// </summary>
		static DownloadProgressForm m_instance;
        /// <summary>
        /// Set on the first report with a non-negative byte count and reset to null on completion,
        /// so the next download measures its speed from scratch.
        /// </summary>
        static DateTime? m_startTime = null;
        /// <summary>
        /// Kept so the previous handler can be detached before a new one is attached, leaving only
        /// one on the window at a time.
        /// </summary>
        static EventHandler m_DestroyedHandle;

		// Events
		public static EventHandler CancelProcessing;
		#endregion Static members

		#region Vars
        private System.ComponentModel.IContainer components;
        private LogoControl logoControl;
        private TableLayoutPanel tlpContent;
        private Label lblFilePath;
        private Label lblFileName;
        private Label lblRetrieved;
        private Label lblAverageSpeed;
        private Label lblFilePathValue;
        private Label lblFileNameValue;
        private Label lblRetrievedValue;
        private Label lblAverageSpeedValue;
        private ButtonAdv baCancel;
        private Label lblDone;
		#endregion

        #region Static methods
        /// <summary>
        /// Called on download progress.
        /// Creates and shows dialog
        /// </summary>    
        public static void OnUpdateProgress(object sender, DownloadProgressEventArgs e, BaseCommonForm ownerForm)
        {        
            // show dialog on ownerForm`s thread
            if (ownerForm != null && ownerForm.InvokeRequired)
            {
                // Invoke is synchronous, so the call runs again on the owner's thread and finishes
                // before this one returns; the return stops the rest from running off that thread.
                ownerForm.Invoke(new MethodInvoker(() => OnUpdateProgress(sender, e, ownerForm)));
                return;
            }

            // check if instance disposed
            if (m_instance == null || m_instance.IsDisposed)
            {
                // create new
                m_instance = new DownloadProgressForm();
                // With no owner, TopMost keeps the window above other windows.
                m_instance.TopMost = ownerForm == null;
            }

            m_instance.HandleDestroyed -= m_DestroyedHandle;
            // Replaced on every call, so the handler captures the latest sender; it runs when
            // CloseThread destroys the handle.
            m_DestroyedHandle = (s, arg) =>
            {
                if (sender is WebClient)
                {
                    ((WebClient)sender).Dispose();
                }
            };
            m_instance.HandleDestroyed += m_DestroyedHandle;
       
            // set caption
            m_instance.Text = string.Format(e.Url.Scheme == Uri.UriSchemeHttps ?
                IdeResources.DownloadProgressSecureTitle : IdeResources.DownloadProgressTitle, e.Url.Host);
            // path,
            // cut long paths
            m_instance.lblFilePathValue.Text = Path.GetDirectoryName(e.Url.AbsolutePath.Length > 248 ? e.Url.AbsolutePath.Remove(248) : e.Url.AbsolutePath) + Path.DirectorySeparatorChar;
            // name

            m_instance.lblFileNameValue.Text = Path.GetFileName(e.Url.AbsolutePath);

            // bytes retrieved
            // average speed
            if (e.Error != null)
            {
                m_instance.ShowError(e.Error.Message);
            }

            if (e.BytesReceived >= 0)
            {
                if (!m_startTime.HasValue)
                {
                    m_startTime = DateTime.Now;
                }
                m_instance.lblRetrievedValue.Text = string.Format(new BytesFormatter(), "{0}", e.BytesReceived);

                double elapsedTime = (DateTime.Now - m_startTime.Value).TotalSeconds;
                // Bytes divided by seconds since the first report: 500000 bytes after 2 s gives
                // 250000. On the first report elapsed time is 0, so the raw byte count is shown
                // instead.
                double averageSpeed = elapsedTime > 0 ? e.BytesReceived / elapsedTime : e.BytesReceived;
                m_instance.lblAverageSpeedValue.Text = string.Format(new BytesFormatter(), IdeResources.Dowload_Bytes_Per_Second_Template, averageSpeed);

                m_instance.SetControlsEnabled(true);
            }

            if (e.PercentCompleted >= 100)
            {
                //stop downloading
                m_instance.SetControlsEnabled(false);
                if (m_startTime.HasValue)
                {
                    var finishTime = DateTime.Now;
                    var elapsedTime = finishTime - m_startTime.Value;
                    // Blocks the calling thread for 150 ms, but only when the download took more
                    // than one second.
                    if (elapsedTime.TotalMilliseconds > 1000)
                    {
                        //need to wait a bit
                        using (var manualReset = new ManualResetEvent(false))
                        {
                            manualReset.WaitOne(150);
                        }
                    }
                    m_startTime = null;
                }

                if (ownerForm != null)
                    ownerForm.Activate();

                // Destroying the handle also disposes the WebClient sender through the
                // HandleDestroyed handler.
                CloseThread();
            }
            else
            {

            // show
            if (!m_instance.IsHandleCreated)
                m_instance.Show(ownerForm);
        }
        }

        /// <summary>
        /// Hides the dialog and destroys its handle.
        /// </summary>    
        public static void CloseThread() 
        {
            if (m_instance != null)
            {
                // The handle is destroyed rather than the form disposed, so IsHandleCreated
                // becomes false and the next progress report calls Show on the same instance
                // again.
                m_instance.DestroyHandle();
                m_instance.Visible = false;
            }
        }
        #endregion Static methods

        public void SetControlsEnabled(bool state)
        {
            // The Cancel button sits inside tlpContent, so disabling the table disables Cancel as
            // well.
            tlpContent.Enabled = state;
            lblDone.Visible = !state;
        }

        private void baCancel_Click(object sender, EventArgs e)
        {
            // With no subscriber the click does nothing: the window stays open and its controls
            // stay enabled.
            if (CancelProcessing != null)
            {
                CancelProcessing(this,new EventArgs());
                SetControlsEnabled(false);
                CloseThread();
            }
        }

		public DownloadProgressForm()
		{
            InitializeComponent();
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( DownloadProgressForm ) );
          this.tlpContent = new System.Windows.Forms.TableLayoutPanel();
          this.lblFilePath = new System.Windows.Forms.Label();
          this.lblFileName = new System.Windows.Forms.Label();
          this.lblRetrieved = new System.Windows.Forms.Label();
          this.lblAverageSpeed = new System.Windows.Forms.Label();
          this.lblFilePathValue = new System.Windows.Forms.Label();
          this.lblFileNameValue = new System.Windows.Forms.Label();
          this.lblRetrievedValue = new System.Windows.Forms.Label();
          this.lblAverageSpeedValue = new System.Windows.Forms.Label();
          this.baCancel = new Syncfusion.Windows.Forms.ButtonAdv();
          this.lblDone = new System.Windows.Forms.Label();
          this.logoControl = new Mireto.DP.Controls.Controls.LogoControl();
          this.tlpContent.SuspendLayout();
          this.SuspendLayout();
          // 
          // tlpContent
          // 
          resources.ApplyResources( this.tlpContent, "tlpContent" );
          this.tlpContent.Controls.Add( this.lblFilePath, 0, 0 );
          this.tlpContent.Controls.Add( this.lblFileName, 0, 1 );
          this.tlpContent.Controls.Add( this.lblRetrieved, 0, 3 );
          this.tlpContent.Controls.Add( this.lblAverageSpeed, 0, 4 );
          this.tlpContent.Controls.Add( this.lblFilePathValue, 1, 0 );
          this.tlpContent.Controls.Add( this.lblFileNameValue, 1, 1 );
          this.tlpContent.Controls.Add( this.lblRetrievedValue, 1, 3 );
          this.tlpContent.Controls.Add( this.lblAverageSpeedValue, 1, 4 );
          this.tlpContent.Controls.Add( this.baCancel, 2, 5 );
          this.tlpContent.Controls.Add( this.lblDone, 1, 5 );
          this.tlpContent.Name = "tlpContent";
          // 
          // lblFilePath
          // 
          resources.ApplyResources( this.lblFilePath, "lblFilePath" );
          this.lblFilePath.Name = "lblFilePath";
          // 
          // lblFileName
          // 
          resources.ApplyResources( this.lblFileName, "lblFileName" );
          this.lblFileName.Name = "lblFileName";
          // 
          // lblRetrieved
          // 
          resources.ApplyResources( this.lblRetrieved, "lblRetrieved" );
          this.lblRetrieved.Name = "lblRetrieved";
          // 
          // lblAverageSpeed
          // 
          resources.ApplyResources( this.lblAverageSpeed, "lblAverageSpeed" );
          this.lblAverageSpeed.Name = "lblAverageSpeed";
          // 
          // lblFilePathValue
          // 
          resources.ApplyResources( this.lblFilePathValue, "lblFilePathValue" );
          this.tlpContent.SetColumnSpan( this.lblFilePathValue, 2 );
          this.lblFilePathValue.Name = "lblFilePathValue";
          // 
          // lblFileNameValue
          // 
          resources.ApplyResources( this.lblFileNameValue, "lblFileNameValue" );
          this.tlpContent.SetColumnSpan( this.lblFileNameValue, 2 );
          this.lblFileNameValue.Name = "lblFileNameValue";
          // 
          // lblRetrievedValue
          // 
          resources.ApplyResources( this.lblRetrievedValue, "lblRetrievedValue" );
          this.lblRetrievedValue.Name = "lblRetrievedValue";
          // 
          // lblAverageSpeedValue
          // 
          resources.ApplyResources( this.lblAverageSpeedValue, "lblAverageSpeedValue" );
          this.lblAverageSpeedValue.Name = "lblAverageSpeedValue";
          // 
          // baCancel
          // 
          resources.ApplyResources( this.baCancel, "baCancel" );
          this.baCancel.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Office2007;
          this.baCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
          this.baCancel.Name = "baCancel";
          this.baCancel.UseVisualStyle = true;
          this.baCancel.Click += new System.EventHandler( this.baCancel_Click );
          // 
          // lblDone
          // 
          resources.ApplyResources( this.lblDone, "lblDone" );
          this.lblDone.Name = "lblDone";
          // 
          // logoControl
          // 
          resources.ApplyResources( this.logoControl, "logoControl" );
          this.logoControl.MaximumSize = new System.Drawing.Size( 0, 65 );
          this.logoControl.MinimumSize = new System.Drawing.Size( 400, 65 );
          this.logoControl.Name = "logoControl";
          // 
          // DownloadProgressForm
          // 
          resources.ApplyResources( this, "$this" );
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.CancelButton = this.baCancel;
          this.ColorScheme = Syncfusion.Windows.Forms.Office2007Theme.Blue;
          this.Controls.Add( this.tlpContent );
          this.Controls.Add( this.logoControl );
          this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
          this.MaximizeBox = false;
          this.MinimizeBox = false;
          this.Name = "DownloadProgressForm";
          this.tlpContent.ResumeLayout( false );
          this.tlpContent.PerformLayout();
          this.ResumeLayout( false );
        }
        #endregion
    }
}
