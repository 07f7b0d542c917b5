using System;
using Mireto.DP.Core.Infrastructure.EngineUnits;
using Mireto.DP.Ide.Protection;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Common.BaseForms;

namespace Mireto.DP.Ide.Forms
{
    public partial class SplashScreenForm : BaseSplashForm
    {
        public SplashScreenForm()
        {
            InitializeComponent();
            // Editions below Business have features on evaluation and show its remaining days.
            // Null (no evaluation running) clears the label, and the TextChanged handler then
            // hides both day labels.
            lblDaysRemeaningValue.Text = DpPrivileges.Instance.LicenseType < DpLicenseType.Business ? DpPrivileges.Instance.DaysRemeaning.ToString() : null;
            lblLicenseTypeValue.Text = DpPrivileges.Instance.LicenseTypeDisplayText;
            
            lblVersionValue.Text = Engine.EngineInfo.ProgramVersion;
            if (ApplicationSettings.IsDeployable)
            {
                // The deployable template wraps the licence text already set above.
                lblLicenseTypeValue.Text = string.Format(IdeResources.Splash_Screen_Deployable_Template, lblLicenseTypeValue.Text);
            }
        }

        /// <summary>
        /// An empty or null value hides both the caption and the value.
        /// </summary>
        private void lblDaysRemeaningValue_TextChanged(object sender, EventArgs e)
        {
            lblDaysRemeaning.Visible = lblDaysRemeaningValue.Visible
                = !string.IsNullOrEmpty(lblDaysRemeaningValue.Text);
        }
    }
}
