using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;

namespace Mireto.DP.PSCore.Services
{
    /// <summary>
    /// Switches the interface language while the program runs.
    /// </summary>
    public class FormLanguageSwitchSingleton
    {
        private static readonly FormLanguageSwitchSingleton m_instance = new FormLanguageSwitchSingleton();

        private FormLanguageSwitchSingleton()
        {
        }

        public static FormLanguageSwitchSingleton Instance
        {
            get { return m_instance; }
        }

        /// <summary>
        /// Makes <paramref name="culture"/> the language of the resources looked up from now on,
        /// on this thread and on threads started later.
        /// </summary>
        public void ChangeCurrentThreadCulture(CultureInfo culture)
        {
            Thread.CurrentThread.CurrentUICulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
        }

        /// <summary>
        /// Applies the texts of the form's resources in the current language again: the
        /// form's caption, and the Text and ToolTipText of every component the form keeps in a
        /// field (controls, menu items). User controls on the form get the same from their own
        /// resources.
        /// </summary>
        public void ChangeLanguage(Form form)
        {
            form.SuspendLayout();
            try
            {
                ApplyTexts(form, "$this");
            }
            finally
            {
                form.ResumeLayout();
            }
        }

        private static void ApplyTexts(Control owner, string ownerKey)
        {
            ResourceManager resources = new ComponentResourceManager(owner.GetType());
            SetText(resources, owner, ownerKey);
            for (Type type = owner.GetType(); type != null && type != typeof(Form) && type != typeof(UserControl); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var component = field.GetValue(owner) as Component;
                    if (component == null)
                    {
                        continue;
                    }
                    SetText(resources, component, field.Name);
                    if (component is UserControl)
                    {
                        ApplyTexts((Control) component, "$this");
                    }
                }
            }
        }

        private static void SetText(ResourceManager resources, object component, string key)
        {
            foreach (string property in new[] { "Text", "ToolTipText" })
            {
                string value;
                try
                {
                    value = resources.GetString(key + "." + property);
                }
                catch (MissingManifestResourceException)
                {
                    return;
                }
                if (value == null)
                {
                    continue;
                }
                PropertyInfo info;
                try
                {
                    info = component.GetType().GetProperty(property, typeof(string));
                }
                catch (AmbiguousMatchException)
                {
                    continue;
                }
                if (info != null && info.CanWrite)
                {
                    info.SetValue(component, value, null);
                }
            }
        }
    }
}
