/*
 * Singleton that lists the languages the user interface offers and tells whether the current UI
 * culture is the entry assembly's neutral resource language. In a deployable build, only the last
 * supported locale is offered, marked as selected. Otherwise each distinct supported locale is
 * offered, selected when it equals the saved current locale.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Mireto.DP.PSCore.Extenders;
using Mireto.DP.PSCore.Services.DataObjects;

namespace Mireto.DP.PSCore.Services
{
    public class LanguageService
    {
        public static LanguageService Instance { get; private set; }

        static LanguageService()
        {
            Instance = new LanguageService();
        }

        private LanguageService()
        {
        }

        public IList<Language> GetAvailableLanguages()
        {
            if (ApplicationSettings.IsDeployable)
            {
                return new List<Language>
                {
                    new Language(ApplicationSettings.SupportedLocales.Last(), true)
                };
            }
            return ApplicationSettings.SupportedLocales
                .Distinct().Select(cultName =>
                    new Language(cultName, cultName == ApplicationSettings.Settings.CurrentLocale)
                )
                .ToList();
        }

        /// <summary>
        /// Compares culture names exactly, so "en-US" does not match a neutral language of "en".
        /// </summary>
        public bool IsCurrentCultureDefault => CultureInfo.CurrentUICulture.Name ==
                                               Assembly.GetEntryAssembly().GetAttribute<System.Resources.NeutralResourcesLanguageAttribute>().CultureName;
    }
}
