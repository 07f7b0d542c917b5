// Stand-in for Syncfusion's Edit configuration: reads the languages of the editor's config XML
// (formats, comments, quotes, keywords) and writes edited formats back.
//
// <EditorConfig>
//   <Language name="Parse4Script" caseSensitive="false">
//     <Format name="Comment" type="Comment" foreColor="Green" italic="true"/>
//     <Format name="String" type="QuoteString" foreColor="Maroon"/>
//     <Format name="Command" type="KeyWord" foreColor="Blue" bold="true"/>
//     <LineComment format="Comment">;</LineComment>
//     <BlockComment format="Comment" begin="/*" end="*/"/>
//     <Quote format="String">'</Quote>
//     <Keywords format="Command">Change Parse Calc</Keywords>
//   </Language>
//   <ContextChoiceandContextPrompt configName="Parse4Script"><item name="Change" tooltip="..."/></ContextChoiceandContextPrompt>
// </EditorConfig>
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Syncfusion.Windows.Forms.Edit.Implementation.Enums;
using Syncfusion.Windows.Forms.Edit.Interfaces;

namespace Syncfusion.Windows.Forms.Edit.Implementation.Config
{
    /// <summary>
    /// Reads its own EditorConfig schema shown above (Language, Format, LineComment, BlockComment,
    /// Quote and Keywords elements), not the ConfigLanguage, formats and lexems layout of
    /// Syncfusion's configuration file, so a Syncfusion config file yields no languages here.
    /// </summary>
    public class Config
    {
        private XDocument m_document;
        private string m_fileName;

        /// <summary>Loads the configuration file; a missing file leaves no languages.</summary>
        public void Open(string fileName)
        {
            m_fileName = fileName;
            m_document = !string.IsNullOrEmpty(fileName) && File.Exists(fileName) ? XDocument.Load(fileName) : null;
        }

        internal ConfigLanguage GetLanguage(string name)
        {
            var element = FindLanguageElement(name);
            return element == null ? null : new ConfigLanguage(element);
        }

        /// <summary>Writes the colours and styles of the language's formats back into the file.</summary>
        internal void Save(ConfigLanguage language)
        {
            var element = FindLanguageElement(language.Language);
            if (element == null)
                return;
            foreach (var format in language.Formats)
            {
                var formatElement = element.Elements("Format").FirstOrDefault(e => (string)e.Attribute("name") == format.Name);
                if (formatElement == null)
                    continue;
                formatElement.SetAttributeValue("foreColor", ColorTranslator.ToHtml(format.ForeColor));
                formatElement.SetAttributeValue("bold", format.Bold ? "true" : null);
                formatElement.SetAttributeValue("italic", format.Italic ? "true" : null);
            }
            m_document.Save(m_fileName);
        }

        private XElement FindLanguageElement(string name)
        {
            return m_document == null || m_document.Root == null
                ? null
                : m_document.Root.Elements("Language").FirstOrDefault(e => (string)e.Attribute("name") == name);
        }
    }

    /// <summary>The rules and formats of one language.</summary>
    public class ConfigLanguage : IConfigLanguage
    {
        internal readonly List<ConfigFormat> Formats = new List<ConfigFormat>();
        internal readonly List<KeyValuePair<string, ConfigFormat>> LineComments = new List<KeyValuePair<string, ConfigFormat>>();
        internal readonly List<Tuple<string, string, ConfigFormat>> BlockComments = new List<Tuple<string, string, ConfigFormat>>();
        internal readonly List<KeyValuePair<string, ConfigFormat>> Quotes = new List<KeyValuePair<string, ConfigFormat>>();
        internal readonly Dictionary<string, ConfigFormat> Keywords;

        /// <summary>Raised when the formats were edited, so the editor paints again.</summary>
        internal event EventHandler Changed;

        internal ConfigLanguage(string name)
        {
            Language = name;
            Keywords = new Dictionary<string, ConfigFormat>();
        }

        internal ConfigLanguage(XElement element)
        {
            Language = (string)element.Attribute("name");
            Keywords = new Dictionary<string, ConfigFormat>(
                (bool?)element.Attribute("caseSensitive") == true ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase);
            foreach (var f in element.Elements("Format"))
            {
                Formats.Add(new ConfigFormat
                {
                    Name = (string)f.Attribute("name"),
                    Type = f.Attribute("type") == null ? FormatType.Text : (FormatType)Enum.Parse(typeof(FormatType), (string)f.Attribute("type"), true),
                    ForeColor = f.Attribute("foreColor") == null ? Color.Empty : ColorTranslator.FromHtml((string)f.Attribute("foreColor")),
                    Bold = (bool?)f.Attribute("bold") == true,
                    Italic = (bool?)f.Attribute("italic") == true,
                });
            }
            foreach (var e in element.Elements())
            {
                var format = Formats.FirstOrDefault(f => f.Name == (string)e.Attribute("format"));
                if (format == null)
                    continue;
                switch (e.Name.LocalName)
                {
                    case "LineComment":
                        LineComments.Add(new KeyValuePair<string, ConfigFormat>(e.Value, format));
                        break;
                    case "BlockComment":
                        BlockComments.Add(Tuple.Create((string)e.Attribute("begin"), (string)e.Attribute("end"), format));
                        break;
                    case "Quote":
                        Quotes.Add(new KeyValuePair<string, ConfigFormat>(e.Value, format));
                        break;
                    case "Keywords":
                        foreach (var word in e.Value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
                            Keywords[word] = format;
                        break;
                }
            }
        }

        public string Language { get; private set; }

        internal void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
    }

    /// <summary>How one kind of lexem is painted.</summary>
    public class ConfigFormat : ILexemConfig
    {
        public string Name { get; internal set; }
        public FormatType Type { get; internal set; }
        public Color ForeColor { get; internal set; }
        public bool Bold { get; internal set; }
        public bool Italic { get; internal set; }
    }
}
