/*
 * Splash screen type that shows ProcessSwitchSplashForm through BaseSplashScreen and adds no
 * members.
 */
using Mireto.DP.PSCore.Common.BaseForms;

namespace Mireto.DP.Ide.Forms
{
    public class ProcessSwitchSplash : BaseSplashScreen<ProcessSwitchSplashForm>
    {
        public ProcessSwitchSplash() { }
    }
}
