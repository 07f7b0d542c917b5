/*
 * Builds the About box entirely in its constructor: a label filling the form above a bottom panel
 * that holds the OK button.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Mireto.DP.Core.Infrastructure.EngineUnits;
using Mireto.DP.Ide.Protection;
using Mireto.DP.PSCore.Common.BaseForms;

namespace Mireto.DP.Ide.Forms
{
	/// <summary>
	/// The About box of the Help menu: program, version and edition, the program's time stamp with
	/// its age in days, and the language of the user interface.
	/// </summary>
	public class AboutForm : BaseCommonForm
	{
		public AboutForm()
		{
			// The time stamp is the executable's last write time, so replacing or rebuilding the
			// program file moves it.
			DateTime stamp = File.GetLastWriteTime(Application.ExecutablePath);
			// Whole days between today and the stamp's date; a stamp from yesterday at 23:59 gives
			// 1, which picks the singular suffix.
			int days = (int) (DateTime.Today - stamp.Date).TotalDays;
			var lblAbout = new Label
				{
					Dock = DockStyle.Fill,
					Padding = new Padding(12),
					Text = string.Join(Environment.NewLine, new[]
						{
							Application.ProductName + " " + Engine.EngineInfo.ProgramVersion,
							DpPrivileges.Instance.LicenseTypeDisplayText,
							string.Empty,
							string.Format(IdeResources.About_Program_Time_Stamp_Template, stamp.ToShortDateString(), days,
							              days == 1 ? IdeResources.About_Program_Time_Stamp_Ext : IdeResources.About_Program_Time_Stamp_Ext_Plural),
							string.Format(IdeResources.About_User_Interface_Template, CultureInfo.CurrentUICulture.DisplayName),
						})
				};
			// At x 252 of the 340-wide client area, the button sits near the right edge of the
			// bottom panel.
			var btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(252, 8) };
			var pnlButtons = new Panel { Dock = DockStyle.Bottom, Height = 41 };
			pnlButtons.Controls.Add(btnOK);

			SuspendLayout();
			ClientSize = new Size(340, 170);
			Controls.Add(lblAbout);
			Controls.Add(pnlButtons);
			AcceptButton = btnOK;
			// OK is both accept and cancel button, so Enter and Esc each close the box with
			// DialogResult.OK.
			CancelButton = btnOK;
			ColorScheme = Syncfusion.Windows.Forms.Office2007Theme.Blue;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "About " + Application.ProductName;
			ResumeLayout(false);
		}
	}
}
