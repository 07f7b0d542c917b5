/*
 * Starts the IDE: it installs global exception handlers, sets the thread culture from the selected
 * language, localizes a library message, and then runs the main presenter.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Mireto.DP.Ide.Forms;
using Mireto.DP.Ide.Protection;
using Mireto.DP.PSCore.Helpers;
using Mireto.DP.PSCore.Services;
using Mireto.DP.PSCore.Services.DataObjects;
using Mireto.DP.Ide.Localization;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Localization;


namespace Mireto.DP.Ide
{
	class EntryPoint
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
            // The handlers are registered first so errors raised during locale setup also reach
            // MainForm.ShowError.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            Application.ThreadException += Application_ThreadException;

            SetLocale();
			LocalizeStrings();
            var presenter = new MainPresenter();
            presenter.Run();
		}

        private static void LocalizeStrings()
        {
            // Replaces the editor library's built-in "nothing found" search message with the
            // localized resource.
            Localizer.DEF_MSG_FOUND_NOTHING = CodeEditorBaseRes.Search_Text_Not_Found;
        }

        private static void SetLocale()
        {
            // Privileges are refreshed before the language list is read; SingleOrDefault throws if
            // more than one language is selected, and with none selected the thread culture stays
            // unchanged.
            DpPrivileges.Instance.RefreshPrivileges();
            var lang = LanguageService.Instance.GetAvailableLanguages().SingleOrDefault(item=>item.IsSelected);
            if(lang != null)
                FormLanguageSwitchSingleton.Instance.ChangeCurrentThreadCulture(lang.GetCultureInfo());
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var ex = e.ExceptionObject as Exception;
            if(ex != null)
                MainForm.Instance.ShowError(ex);
        }

        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            MainForm.Instance.ShowError(e.Exception);
        }
	}
}
