/*
 * Shows one progress dialog for a run, held in a static field and driven only through static
 * calls. OnUpdateProgress creates the form on first use or after disposal, fills in the
 * percentage, byte counts, line count and note, and shows it. CloseThread hides the form and drops
 * its handle, so the next update shows it again. DisableControls greys it when the run ends, and
 * Cancel raises the static CancelProcessing event.
 */
namespace Mireto.DP.Ide.Forms {
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	using Mireto.DP.Core.Common.EventArguments;
	using Mireto.DP.PSCore;
	using Mireto.DP.PSCore.Common.BaseForms;
	using Mireto.DP.Controls.Controls;
	using Syncfusion.Windows.Forms;

	/// <summary>
	/// Progress of a run, shared through one static instance like <see cref="DownloadProgressForm"/>:
	/// input read so far, output lines written, and the script's note.
	/// </summary>
	public class ProgressBarForm : BaseCommonForm {
		#region Static members
		static ProgressBarForm m_instance;

		// Events
		public static EventHandler CancelProcessing;
		#endregion Static members

		#region Vars
		private System.ComponentModel.IContainer components;
		private LogoControl logoControl;
		private TableLayoutPanel tlpContent;
		private ProgressBar pbProgress;
		private Label lblProcessed;
		private Label lblProcessedValue;
		private Label lblLinesWritten;
		private Label lblLinesWrittenValue;
		private Label lblNote;
		private ButtonAdv baCancel;
		private Label lblDone;
		#endregion

		#region Static methods
		/// <summary>
		/// Called on run progress. Creates the dialog if needed, shows it and updates it.
		/// </summary>
		public static void OnUpdateProgress(object sender, ProgressBarValueChangingEventArgs e, BaseCommonForm ownerForm)
		{
			// show dialog on ownerForm`s thread
			if (ownerForm != null && ownerForm.InvokeRequired)
			{
				// Calls itself again on the owner's thread and returns, so the form is created and
				// updated there.
				ownerForm.Invoke(new MethodInvoker(() => OnUpdateProgress(sender, e, ownerForm)));
				return;
			}

			if (m_instance == null || m_instance.IsDisposed)
			{
				m_instance = new ProgressBarForm();
				// With no owner, the dialog is made topmost so other windows do not hide it.
				m_instance.TopMost = ownerForm == null;
			}

			// A file of unknown size (Maximum 0) keeps the bar empty.
			int percent = e.Maximum > 0 ? (int)Math.Min(100, Math.Max(0, e.NewValue * 100 / e.Maximum)) : 0;
			// With NewValue 250 and Maximum 1000 the bar shows 25; values past Maximum are clamped
			// to 100.
			m_instance.pbProgress.Value = percent;
			m_instance.lblProcessedValue.Text = string.Format(new BytesFormatter(), "{0} / {1}", e.NewValue, e.Maximum);
			m_instance.lblLinesWrittenValue.Text = e.LinesWrittenCount.ToString();
			// An empty or null note leaves the previous note on screen.
			if (!string.IsNullOrEmpty(e.Note))
				m_instance.lblNote.Text = e.Note;
			// Each report re-enables the content and hides the done label, so a dialog greyed by
			// DisableControls becomes active again on the next run.
			m_instance.SetControlsEnabled(true);

			// Show runs only while no handle exists: on the first report and after CloseThread has
			// destroyed the handle.
			if (!m_instance.IsHandleCreated)
				m_instance.Show(ownerForm);
		}

		/// <summary>
		/// Hides the dialog and destroys its handle; the next report shows it again.
		/// </summary>
		public static void CloseThread()
		{
			if (m_instance != null && !m_instance.IsDisposed)
			{
				m_instance.DestroyHandle();
				m_instance.Visible = false;
			}
		}

		/// <summary>
		/// Marks the run as finished: the figures stay readable, greyed, with the done label.
		/// </summary>
		public static void DisableControls()
		{
			if (m_instance != null && !m_instance.IsDisposed)
				m_instance.SetControlsEnabled(false);
		}
		#endregion Static methods

		/// <summary>
		/// True means the run is in progress. False disables the content and reveals the done
		/// label.
		/// </summary>
		public void SetControlsEnabled(bool state)
		{
			tlpContent.Enabled = state;
			baCancel.Enabled = state;
			lblDone.Visible = !state;
		}

		private void baCancel_Click(object sender, EventArgs e)
		{
			// With no subscriber, the click does nothing and the form stays enabled.
			if (CancelProcessing != null)
			{
				CancelProcessing(this, new EventArgs());
				SetControlsEnabled(false);
			}
		}

		public ProgressBarForm()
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
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.logoControl = new Mireto.DP.Controls.Controls.LogoControl();
			this.tlpContent = new TableLayoutPanel();
			this.lblProcessed = new Label();
			this.lblProcessedValue = new Label();
			this.lblLinesWritten = new Label();
			this.lblLinesWrittenValue = new Label();
			this.pbProgress = new ProgressBar();
			this.lblNote = new Label();
			this.lblDone = new Label();
			this.baCancel = new ButtonAdv();
			this.tlpContent.SuspendLayout();
			this.SuspendLayout();
			// 
			// logoControl
			// 
			this.logoControl.Dock = DockStyle.Top;
			this.logoControl.MaximumSize = new Size(0, 65);
			this.logoControl.MinimumSize = new Size(400, 65);
			this.logoControl.Name = "logoControl";
			this.logoControl.Size = new Size(420, 65);
			// 
			// tlpContent
			// 
			this.tlpContent.ColumnCount = 2;
			this.tlpContent.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			this.tlpContent.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tlpContent.RowCount = 5;
			for (int i = 0; i < 5; i++)
				this.tlpContent.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			this.tlpContent.Controls.Add(this.lblProcessed, 0, 0);
			this.tlpContent.Controls.Add(this.lblProcessedValue, 1, 0);
			this.tlpContent.Controls.Add(this.lblLinesWritten, 0, 1);
			this.tlpContent.Controls.Add(this.lblLinesWrittenValue, 1, 1);
			this.tlpContent.Controls.Add(this.pbProgress, 0, 2);
			this.tlpContent.Controls.Add(this.lblNote, 0, 3);
			this.tlpContent.Controls.Add(this.lblDone, 0, 4);
			this.tlpContent.Controls.Add(this.baCancel, 1, 4);
			this.tlpContent.SetColumnSpan(this.pbProgress, 2);
			this.tlpContent.SetColumnSpan(this.lblNote, 2);
			this.tlpContent.Dock = DockStyle.Fill;
			this.tlpContent.Padding = new Padding(10);
			this.tlpContent.Name = "tlpContent";
			// 
			// labels
			// 
			this.lblProcessed.AutoSize = true;
			this.lblProcessed.Margin = new Padding(3, 6, 3, 6);
			this.lblProcessed.Text = "Input processed:";
			this.lblProcessedValue.AutoSize = true;
			this.lblProcessedValue.Margin = new Padding(3, 6, 3, 6);
			this.lblLinesWritten.AutoSize = true;
			this.lblLinesWritten.Margin = new Padding(3, 6, 3, 6);
			this.lblLinesWritten.Text = "Lines written:";
			this.lblLinesWrittenValue.AutoSize = true;
			this.lblLinesWrittenValue.Margin = new Padding(3, 6, 3, 6);
			this.lblNote.AutoSize = true;
			this.lblNote.Margin = new Padding(3, 6, 3, 6);
			this.lblDone.AutoSize = true;
			this.lblDone.Anchor = AnchorStyles.Left;
			this.lblDone.Text = "Done";
			this.lblDone.Visible = false;
			// 
			// pbProgress
			// 
			this.pbProgress.Dock = DockStyle.Fill;
			this.pbProgress.Height = 20;
			this.pbProgress.Name = "pbProgress";
			// 
			// baCancel
			// 
			this.baCancel.Anchor = AnchorStyles.Right;
			this.baCancel.Appearance = ButtonAppearance.Office2007;
			this.baCancel.Name = "baCancel";
			this.baCancel.Size = new Size(75, 23);
			this.baCancel.Text = "Cancel";
			this.baCancel.UseVisualStyle = true;
			this.baCancel.Click += new EventHandler(this.baCancel_Click);
			// 
			// ProgressBarForm
			// 
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(420, 245);
			this.ColorScheme = Office2007Theme.Blue;
			this.Controls.Add(this.tlpContent);
			this.Controls.Add(this.logoControl);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProgressBarForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Processing";
			this.tlpContent.ResumeLayout(false);
			this.tlpContent.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
