// Stand-in for Syncfusion's SplashPanel and SplashControl: a panel shown on its host form, which the
// control closes after TimerInterval milliseconds (or on a click when CloseOnClick is set).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Drawing;

namespace Syncfusion.Windows.Forms.Tools
{
    public enum SlideStyle { Default, AppearFromTopLeft, AppearFromTop, FadeIn }

    /// <summary>
    /// BackgroundColor, BorderStyle, DiscreetLocation, FormIcon, SlideStyle, ShowAnimation and
    /// TimerInterval are only stored here, so this panel never animates or closes itself on a
    /// timer, unlike Syncfusion's SplashPanel.
    /// </summary>
    public class SplashPanel : Panel
    {
        public SplashPanel()
        {
            TimerInterval = 5000;
        }

        public BrushInfo BackgroundColor { get; set; }

        public new Border3DStyle BorderStyle { get; set; }

        public bool CloseOnClick { get; set; }

        public Point DiscreetLocation { get; set; }

        public Icon FormIcon { get; set; }

        public SlideStyle SlideStyle { get; set; }

        public bool ShowAnimation { get; set; }

        public int TimerInterval { get; set; }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.Click += (s, a) => OnClick(a);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (CloseOnClick && FindForm() != null)
                FindForm().Close();
        }
    }

    public class SplashControl : Component
    {
        private Form m_hostForm;
        private readonly Timer m_timer = new Timer();

        public SplashControl()
        {
            TimerInterval = 5000;
            m_timer.Tick += (s, e) =>
            {
                m_timer.Stop();
                if (m_hostForm != null && !m_hostForm.IsDisposed)
                    m_hostForm.Close();
            };
        }

        public event EventHandler SplashClosed;

        public SplashPanel CustomSplashPanel { get; set; }

        public Icon FormIcon { get; set; }

        public bool HideHostForm { get; set; }

        public FormWindowState HostFormWindowState { get; set; }

        public int TimerInterval { get; set; }

        public bool UseCustomSplashPanel { get; set; }

        public Form HostForm
        {
            get { return m_hostForm; }
            set
            {
                m_hostForm = value;
                if (m_hostForm == null)
                    return;
                m_hostForm.Shown += (s, e) =>
                {
                    m_timer.Interval = Math.Max(1, TimerInterval);
                    m_timer.Start();
                };
                m_hostForm.FormClosed += (s, e) =>
                {
                    m_timer.Stop();
                    SplashClosed?.Invoke(this, EventArgs.Empty);
                };
            }
        }
    }
}
