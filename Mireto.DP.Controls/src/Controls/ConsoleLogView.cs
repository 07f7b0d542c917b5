/*
 * Shows log text in a read-only, multiline text box docked beneath a drop-down that holds the
 * single item "Debug". AddOutputText is the only path that writes text, and AddSeparator routes
 * through it. Calls from a non-UI thread are re-run on the UI thread first. Each new entry goes on
 * its own line unless the box holds only whitespace.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

using Mireto.DP.PSCore.Common.BaseControls;

namespace Mireto.DP.Controls.Controls
{
	/// <summary>
	/// Console log for debugging purpose
	/// </summary>
	public class ConsoleLogView : BaseUserControl
	{
		
		#region Class Variables

		private System.ComponentModel.Container components;
		private Syncfusion.Windows.Forms.Tools.TextBoxExt tbOutput;
		private System.Windows.Forms.Panel panelOutputWindow;
		private System.Windows.Forms.ComboBox outputTypeComboBox;

		#endregion Class Variables

		#region Construction and Initialization

		/// <summary>
		/// Initializes a new instance of the ConsoleLogView class.
		/// </summary>
		public ConsoleLogView()
		{

			InitializeComponent();
			// This must run after InitializeComponent, because the combo box gets its only item
			// there; selecting index 0 on an empty list would throw.
			this.outputTypeComboBox.SelectedIndex = 0;
		}

		#endregion Construction and Initialization

		#region Clean Up

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{

			if (disposing && null != components)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#endregion Clean Up

		#region Private Methods

        /// <summary>
        /// Add text to log
        /// </summary>
        /// <param name="textToAdd">text to add</param>
        public void AddOutputText(string textToAdd)
        {
            if (InvokeRequired)
            {
                // Invoke blocks the calling thread until the UI thread has appended the text. The
                // re-entered call sees InvokeRequired as false and falls through to the append.
                Invoke(new MethodInvoker(() => AddOutputText(textToAdd)));
                return;
            }
            // Trim means whitespace-only content gets no line break. For example, text " "
            // followed by "A" yields " A".
            if (tbOutput.Text.Trim().Length > 0)
            {
                tbOutput.AppendText("\r\n");
            }
            tbOutput.AppendText(textToAdd);
        }
        /// <summary>
        /// Add separator to output
        /// </summary>
        /// <remarks>Used to easily understand that is a new action in log</remarks>
        public void AddSeparator()
        {
           // If the text box is empty do not include separator.
            if (!string.IsNullOrEmpty(tbOutput.Text))
            {
                // The test above uses IsNullOrEmpty and AddOutputText uses Trim, so a box holding
                // only spaces receives the separator without a preceding line break.
                AddOutputText(this.SeparatorString);
            }
        }
        /// <summary>
        /// Browsable exposes the separator in the designer's property grid, so it can be set per
        /// control instance.
        /// </summary>
        [Browsable(true)]
        public string SeparatorString { get; set; }

  

		/// <summary>
		/// Initialize the controls
		/// </summary>
		private void InitializeComponent()
		{
		    this.panelOutputWindow = new System.Windows.Forms.Panel();
		    this.tbOutput = new Syncfusion.Windows.Forms.Tools.TextBoxExt();
		    this.outputTypeComboBox = new System.Windows.Forms.ComboBox();
		    this.panelOutputWindow.SuspendLayout();
		    this.SuspendLayout();
		    // 
		    // panelOutputWindow
		    // 
		    this.panelOutputWindow.Controls.Add(this.tbOutput);
		    this.panelOutputWindow.Controls.Add(this.outputTypeComboBox);
		    this.panelOutputWindow.Dock = System.Windows.Forms.DockStyle.Fill;
		    this.panelOutputWindow.Location = new System.Drawing.Point(0, 0);
		    this.panelOutputWindow.Name = "panelOutputWindow";
		    this.panelOutputWindow.Size = new System.Drawing.Size(728, 190);
		    this.panelOutputWindow.TabIndex = 0;
		    // 
		    // tbOutput
		    // 
		    this.tbOutput.BackColor = System.Drawing.SystemColors.Window;
		    this.tbOutput.Dock = System.Windows.Forms.DockStyle.Fill;
		    this.tbOutput.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
		    this.tbOutput.Location = new System.Drawing.Point(0, 24);
		    this.tbOutput.Multiline = true;
		    this.tbOutput.Name = "tbOutput";
		    this.tbOutput.OverflowIndicatorToolTipText = null;
		    this.tbOutput.ReadOnly = true;
		    this.tbOutput.ScrollBars = System.Windows.Forms.ScrollBars.Both;
		    this.tbOutput.Size = new System.Drawing.Size(728, 166);
		    this.tbOutput.TabIndex = 4;
		    // 
		    // outputTypeComboBox
		    // 
		    this.outputTypeComboBox.Dock = System.Windows.Forms.DockStyle.Top;
		    this.outputTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		    this.outputTypeComboBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
		    this.outputTypeComboBox.Items.AddRange(new object[] {
            "Debug"});
		    this.outputTypeComboBox.Location = new System.Drawing.Point(0, 0);
		    this.outputTypeComboBox.Name = "outputTypeComboBox";
		    this.outputTypeComboBox.Size = new System.Drawing.Size(728, 24);
		    this.outputTypeComboBox.TabIndex = 2;
		    // 
		    // ConsoleLogView
		    // 
		    this.Controls.Add(this.panelOutputWindow);
		    this.Name = "ConsoleLogView";
		    this.Size = new System.Drawing.Size(728, 190);
		    this.panelOutputWindow.ResumeLayout(false);
		    this.panelOutputWindow.PerformLayout();
		    this.ResumeLayout(false);

		}

		#endregion Private Methods
	}
}
