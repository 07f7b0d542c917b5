/*
 * Closes the generic BaseSplashScreen over SplashScreenForm and adds no members.
 */
using System.Windows.Forms;
using Mireto.DP.PSCore.Common.BaseForms;

namespace Mireto.DP.Ide.Forms
{
    public class SplashScreen:BaseSplashScreen<SplashScreenForm>
    {
    }
}
