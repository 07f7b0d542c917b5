using System.Globalization;

namespace Mireto.DP.PSCore.Services.DataObjects
{
    /// <summary>
    /// An interface language offered to the user.
    /// </summary>
    public class Language
    {
        public Language(string cultureName, bool isSelected)
        {
            CultureName = cultureName;
            IsSelected = isSelected;
        }

        /// <summary>Culture name, for example "en" or "de-DE".</summary>
        public string CultureName { get; private set; }

        /// <summary>Whether this is the language chosen in the settings.</summary>
        public bool IsSelected { get; private set; }

        public CultureInfo GetCultureInfo()
        {
            return CultureInfo.GetCultureInfo(CultureName);
        }
    }
}
