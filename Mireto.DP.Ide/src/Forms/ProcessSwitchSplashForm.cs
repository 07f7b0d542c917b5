/*
 * Lays out the inherited splash panel as a borderless 400 by 150 form: steel blue, no animation,
 * centred white bold message, timer interval 2000.
 */
using System.Drawing;
using System.Windows.Forms;
using Mireto.DP.PSCore.Common.BaseForms;

namespace Mireto.DP.Ide.Forms
{
    /// <summary>
    /// Splash shown when the program was started while a copy of it already runs: it tells the
    /// user that the running copy is brought forward instead.
    /// </summary>
    public class ProcessSwitchSplashForm : BaseSplashForm
    {
        private Label lblMessage;

        public ProcessSwitchSplashForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblMessage = new Label();
            this.DP_SplashPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // DP_SplashPanel
            // 
            this.DP_SplashPanel.BackColor = Color.SteelBlue;
            this.DP_SplashPanel.Controls.Add(this.lblMessage);
            this.DP_SplashPanel.Dock = DockStyle.Fill;
            this.DP_SplashPanel.FormIcon = null;
            this.DP_SplashPanel.ShowAnimation = false;
            // 
            // DP_SplashControl
            // 
            this.DP_SplashControl.TimerInterval = 2000;
            // 
            // lblMessage
            // 
            this.lblMessage.BackColor = Color.Transparent;
            this.lblMessage.Dock = DockStyle.Fill;
            this.lblMessage.Font = new Font(FontFamily.GenericSansSerif, 12F, FontStyle.Bold);
            this.lblMessage.ForeColor = Color.White;
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Text = "DP is already running.\r\nSwitching to the running copy...";
            this.lblMessage.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // ProcessSwitchSplashForm
            // 
            this.ClientSize = new Size(400, 150);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ProcessSwitchSplashForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "DP";
            this.DP_SplashPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
