/*
 * Keeps the settings of the .NET settings system in an XML file in the user's application data
 * folder, named after the executable. GetPropertyValues starts each requested property at its
 * default, then overrides the ones named by configItem elements in the file. SetPropertyValues
 * rewrites the whole file from the values it is given, one configItem per setting with the
 * serialized value in a CDATA section. A setting that is missing from the file, or saved with an
 * empty value, loads as its default.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.Schema;
using Mireto.DP.PSCore.Helpers;

namespace Mireto.DP.PSCore
{
    public class PomSettingsProvider : SettingsProvider
    {
        private readonly string m_configFileName;

        /// <summary>
        /// The provider name is always the type's full name, which is why Initialize passes it
        /// instead of the name it receives.
        /// </summary>
        public override string Name => GetType().FullName;

        public override string ApplicationName { get; set; }

        public PomSettingsProvider()
        {
            // For an executable "Foo.exe" this gives "Foo.cfg".
            m_configFileName = Path.Combine(FileSystemHelper.UserAppDataPath,
                $"{Path.GetFileNameWithoutExtension(Application.ExecutablePath)}.cfg");
        }

        public override void Initialize(string name, NameValueCollection config)
        {
            base.Initialize(Name, config);
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context,
            SettingsPropertyCollection collection)
        {
            var settingValues = new SettingsPropertyValueCollection();

            foreach (SettingsProperty setting in collection)
            {
                // Every requested property first gets its default value, so properties absent from
                // the file are still returned.
                settingValues.Add(new SettingsPropertyValue(setting));
            }

            if (File.Exists(m_configFileName))
            {
                using (var streamReader = new StreamReader(m_configFileName))
                {
                    var xDoc = XDocument.Parse(streamReader.ReadToEnd());
                    var rootElement = xDoc.Element("configuration");
                    if (rootElement != null)
                    {
                        foreach (var configElement in rootElement.Elements("configItem"))
                        {
                            var nameAttribute = configElement.Attribute("name");
                            if (nameAttribute != null)
                            {
                                // Names in the file that match no requested property are ignored.
                                var property = collection[nameAttribute.Value];
                                if (property != null)
                                {
                                    var value = new SettingsPropertyValue(property);
                                    if (!String.IsNullOrEmpty(configElement.Value))
                                    {
                                        value.SerializedValue = configElement.Value;
                                    }
                                    // Removing then adding replaces the default entry; if the file
                                    // repeats a name, the last configItem wins.
                                    settingValues.Remove(property.Name);
                                    settingValues.Add(value);
                                }
                            }
                        }
                    }
                }
            }

            return settingValues;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            // Opening without append truncates the file, so any setting not in this collection
            // disappears from it.
            using (var streamWriter = new StreamWriter(m_configFileName))
            {
                var xDoc = new XDocument();
                var rootElement = new XElement("configuration");

                foreach (SettingsPropertyValue value in collection)
                {
                    var configElement = new XElement("configItem");

                    configElement.SetAttributeValue("name", value.Property.Name);
                    // Reading the value first gives a setting never read its default; Mono would
                    // serialize its unread null as "" and keep that as its value.
                    _ = value.PropertyValue;
                    if (value.SerializedValue != null)
                    {
                        // CDATA keeps markup characters in the value intact, and reading the
                        // element's Value on load returns the same text.
                        XCData cData = new XCData(value.SerializedValue.ToString());
                        configElement.Add(cData);
                    }
                    rootElement.Add(configElement);
                }

                xDoc.Add(rootElement);
                streamWriter.Write(xDoc.ToString());
            }
        }
    }
}
