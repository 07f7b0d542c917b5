/*
 * Persists an EditControl's editor state to an XML file in the user's application data folder and
 * restores it. Three kinds of state are kept: per-file editor options with the EditControlSettings
 * held in Tag, a default configuration stored in ApplicationSettings, and per-file find history.
 * WriteSettings and RestoreSettings are the matched pair at the core; they write and read a root
 * element holding the control's own context options, reached through reflection on non-public
 * methods, followed by the serialized settings. Per-file configs sit as config elements under
 * root/configs, keyed by a file attribute. Find history sits under root/finds and is held in the
 * static m_findItems between loading and saving.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Helpers;
using Mireto.DP.PSCore.History;
using Mireto.DP.PSCore.Services;
using Mireto.DP.PSCore.Services.DataObjects;
using Mireto.DP.Ide.Forms;
using Mireto.DP.Ide.Localization;
using Mireto.DP.Ide.Protection;
using Syncfusion.Windows.Forms.Edit;
using Syncfusion.Windows.Forms.Edit.Enums;
using Syncfusion.Windows.Forms.Edit.Interfaces;
using Syncfusion.Windows.Forms.Tools;

namespace Mireto.DP.Ide.EditControlAddings
{
    public static class EditControlExtension
    {
        #region CONST

        private const string CONFIGS_ELEMENT_NAME = "configs";
        
        private const string CONFIG_ELEMENT_NAME = "config";
        private const string FILE_NAME_ATTRIBUTE = "file";
        /// <summary>
        /// Cap on stored config elements; once this many remain after a file's old entry is
        /// removed, the first one in document order is also dropped.
        /// </summary>
        private const int MAX_CONFIGS_SAVED_COUNT = 500;
        private const string CONFIG_INI_NAME = "EditorAssistant.xml";

        private const int FIND_OFFSET_X = 20;
        private const string ROOT_ELEMENT_NAME = "root";

        /// <summary>
        /// One static history collection is shared by every edit control, keyed by file name; it is
        /// filled by InitializeFindControl and updated whenever a find form is hidden.
        /// </summary>
        private static FindHistoryItems m_findItems;
        /// <summary>
        /// Per-file configs and find history share this one file.
        /// </summary>
        private static readonly string m_configFileName = Path.Combine(FileSystemHelper.UserAppDataPath, CONFIG_INI_NAME);

        #endregion

        /// <summary>
        /// Tag carries the EditControlSettings that RestoreSettings deserializes; a Tag of another
        /// type makes this cast throw, and a null Tag returns null.
        /// </summary>
        public static EditControlSettings GetCustomSettings(this EditControl DPEditControl)
        {
            return (EditControlSettings)DPEditControl.Tag;
        }

        public static void ApplyDefaultConfig(this EditControl DPEditControl)
        {
            // Validation is switched off because the stored default is a plain snippet in the same
            // shape WriteSettings produces.
            var settings = new XmlReaderSettings
                {
                    ValidationType = ValidationType.None,
                    ValidationFlags = System.Xml.Schema.XmlSchemaValidationFlags.None
                };

            using (var sr = new StringReader(ApplicationSettings.Settings.DefaultEditorConfiguration))
            {
                using (var xr = XmlReader.Create(sr, settings))
                {
                    RestoreSettings(DPEditControl, xr);
                }
            }
        }

        /// <summary>
        /// Rebuilds the stored default from the control's current state, keeping the XML
        /// declaration of the previous default and writing it ahead of the root element.
        /// </summary>
        public static void SaveDefaultConfig(this EditControl DPEditControl)
        {
            var source = XDocument.Parse(ApplicationSettings.Settings.DefaultEditorConfiguration);

            var sb = new StringBuilder();
            using (var sw = new StringWriter(sb))
            {
                using (var xw = new XmlTextWriter(sw))
                {
                    xw.Formatting = Formatting.Indented;
                    // The declaration goes straight to the StringWriter rather than through the
                    // XmlWriter, so it becomes the first text in the builder.
                    sw.WriteLine(source.Declaration.ToString());
                    WriteSettings(DPEditControl, xw);
                }
            }

            ApplicationSettings.Settings.DefaultEditorConfiguration = sb.ToString();
        }

        /// <summary>
        /// Looks up the saved config for the control's FileName; with no saved entry, the default
        /// configuration is applied instead.
        /// </summary>
        public static void RestoreSettingsForFile(this EditControl DPEditControl)
        {
            var node = GetNodesWithFileNameAttribute(CONFIG_ELEMENT_NAME, DPEditControl.FileName);
            if(node == null)
            {
                ApplyDefaultConfig(DPEditControl);
                return;
            }
            // The node found is the root element written by WriteSettings, so it is re-read
            // through an XmlReader to reuse RestoreSettings.
            var byteArray = Encoding.UTF8.GetBytes(node.ToString());

            using (var mem = new MemoryStream(byteArray))
            {
                using (var reader = new XmlTextReader(mem))
                {
                    RestoreSettings(DPEditControl, reader);
                }
            }
        }

        /// <summary>
        /// Writes the current state as a config element tagged with the file name, then merges it
        /// into the shared file, replacing any earlier entry for the same file.
        /// </summary>
        private static void SaveSettingsForFile(this EditControl DPEditControl)
        {
            using (var mem = new MemoryStream())
            {
                using (var writer = new XmlTextWriter(mem, Encoding.UTF8))
                {
                    writer.Formatting = Formatting.Indented;
                    writer.WriteStartElement(CONFIG_ELEMENT_NAME);
                    writer.WriteAttributeString(FILE_NAME_ATTRIBUTE, DPEditControl.FileName);
                    WriteSettings(DPEditControl, writer);
                    writer.WriteEndElement();
                    writer.Flush();
                }
                // GetBuffer returns the whole backing array, including unused zero bytes, so those
                // are stripped; Remove(0, 1) drops the byte-order mark that the UTF-8 writer emits
                // first.
                var str = Encoding.UTF8.GetString(mem.GetBuffer()).Replace('\0'.ToString(), string.Empty).Remove(0, 1);
                
                var doc = XDocument.Parse(str);

                // An existing file is edited in place, so find history and other files' configs
                // are kept.
                if (File.Exists(m_configFileName))
                {
                    var sourceDoc = XDocument.Load(m_configFileName);
                    var rootElem = sourceDoc.Element(ROOT_ELEMENT_NAME);
                    if (rootElem == null)
                    {
                        rootElem = new XElement(ROOT_ELEMENT_NAME);
                        // With no root element, anything else at the top level is discarded so the
                        // document has a single root.
                        sourceDoc.Elements().Remove();  // root element will be usefull, i.e. remove other elements
                        sourceDoc.Add(rootElem);
                    }

                    RemoveElementByFileName(sourceDoc, CONFIG_ELEMENT_NAME, DPEditControl.FileName);  // remove items for this specific file (new node will be added with new values)

                    // The new config is added only when a configs element already exists under
                    // root.
                    var configsNode = rootElem.Element(CONFIGS_ELEMENT_NAME);  // find configs node to write inside
                    if(configsNode != null)
                        configsNode.Add(doc.FirstNode);

                    sourceDoc.Save(m_configFileName);
                }
                else
                {
                    // A new file gets the full root/configs wrapper around the single config, so
                    // later loads find it.
                    using (var writer = new XmlTextWriter(m_configFileName, Encoding.UTF8))
                    {
                        writer.Formatting = Formatting.Indented;
                        writer.WriteStartElement(ROOT_ELEMENT_NAME);
                        writer.WriteStartElement(CONFIGS_ELEMENT_NAME);
                        writer.WriteWhitespace("\n\t");
                        writer.WriteRaw(doc.ToString());
                        writer.WriteWhitespace("\n");
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                }
            }
        }

        /// <summary>
        /// Produces root, then the control's own context options, then the serialized Tag;
        /// RestoreSettings reads these pieces back in the same order.
        /// </summary>
        private static void WriteSettings(EditControl DPEditControl, XmlWriter writter)
        {
            writter.WriteStartElement(ROOT_ELEMENT_NAME);
            // GenerateContextOptionsXml is a non-public method of the control, reached through
            // reflection; it writes the editor's own options into the open writer.
            var method = DPEditControl.GetType().GetMethod("GenerateContextOptionsXml", BindingFlags.Instance | BindingFlags.NonPublic);
            method.Invoke(DPEditControl, new object[]{writter});
            var xele = SerializerHelper.SerializeObject(DPEditControl.Tag);
            writter.WriteRaw("\n");
            writter.WriteRaw(xele.ToString());
            writter.WriteRaw("\n");
            writter.WriteEndElement();
        }

        /// <summary>
        /// Consumes exactly what WriteSettings produced: the root start tag, the context options,
        /// the serialized settings, then the root end tag; a change to either method must be
        /// mirrored in the other.
        /// </summary>
        private static void RestoreSettings(EditControl DPEditControl, XmlReader xmlReader)
        {
            xmlReader.ReadStartElement(ROOT_ELEMENT_NAME);
            var method = DPEditControl.GetType().GetMethod("ApplyContextOptionsFromXml", BindingFlags.Instance | BindingFlags.NonPublic);
            method.Invoke(DPEditControl, new object[] { xmlReader });

            // Advances the reader twice so it sits on the serialized settings element that follows
            // the context options.
            xmlReader.Read();
            xmlReader.Read();
            
            var configXml = xmlReader.ReadOuterXml();
            var xe = XElement.Parse(configXml);

            DPEditControl.Tag = SerializerHelper.DeserializeObject<EditControlSettings>(xe);
            xmlReader.ReadEndElement();
        }

        /// <summary>
        /// Returns the first child of the last matching config element, since later matches
        /// overwrite earlier ones; null when the file, root or a match is absent.
        /// </summary>
        private static XNode GetNodesWithFileNameAttribute(string nodeName, string fileName)
        {
            if (!File.Exists(m_configFileName))
                return null;

            var xdoc = XDocument.Load(m_configFileName);
            var root = xdoc.Element(ROOT_ELEMENT_NAME);
            if (root == null)
                return null;

            var items = root.Descendants(nodeName);
            XNode node = null;
            foreach (var item in items)
            {
                var attr = item.Attribute(FILE_NAME_ATTRIBUTE);
                if(attr == null || attr.Value != fileName)
                    continue;

                var innerNode = item.FirstNode;
                if (innerNode != null)
                    node = innerNode;
            }

            return node;
        }

        /// <summary>
        /// Removes every element with the given name whose file attribute matches, then trims the
        /// oldest remaining entry when the count has reached MAX_CONFIGS_SAVED_COUNT.
        /// </summary>
        private static void RemoveElementByFileName(XContainer xDoc, string parentElementName, string fileName)
        {
            var allElements = xDoc.Descendants(parentElementName);
            var allElementList = new List<XElement>(allElements);
            // j counts removed elements so the loop bound shrinks with the list.
            for (int i = 0, j = 0; i < allElementList.Count - j; i++)
            {
                var elem = allElementList[i];

                var attr = elem.Attribute(FILE_NAME_ATTRIBUTE);
                if (attr == null || attr.Value != fileName)
                    continue;

                elem.Remove();
                allElementList.Remove(elem);
                j += 1;
            }

            // Example: with 500 entries left after removal, the first one is dropped, leaving 499,
            // and the caller then adds the new config to make 500.
            if (allElementList.Count < MAX_CONFIGS_SAVED_COUNT)
                return;

            allElementList[0].Remove();
            allElementList.RemoveAt(0);
        }

        /// <summary>
        /// Loads saved find history into the static collection, fills this control's find history
        /// from it, relabels the find form and attaches the handlers that keep the history up to
        /// date.
        /// </summary>
        public static void InitializeFindControl(this EditControl DPEditControl)
        {
            m_findItems = null;

            var findControl = DPEditControl.FindControl;
            if (findControl == null)
                return;

            m_findItems = LoadFindItems();

            RefreshFindHistory(DPEditControl);

            var type = findControl.GetType();

            // lblFind and cmbFind are private fields of the find form, reached by reflection; if
            // either is missing, the layout step is skipped.
            var labelField = type.GetField("lblFind", BindingFlags.Instance | BindingFlags.NonPublic);

            if (labelField != null)
            {
                Label lblFind;
                if ((lblFind = labelField.GetValue(findControl) as Label) != null)
                {
                    lblFind.Text = CodeEditorBaseRes.Find_Label;
                    lblFind.AutoSize = true;

                    var fieldCombo = type.GetField("cmbFind", BindingFlags.Instance | BindingFlags.NonPublic);
                    if (fieldCombo != null)
                    {
                        ComboBox combo;
                        if ((combo = fieldCombo.GetValue(findControl) as ComboBox) != null)
                        {
                            // Shifts the combo so it starts FIND_OFFSET_X pixels after the
                            // relabeled label while keeping its right edge; e.g. label X 10, width
                            // 40, combo X 60 gives offset 10, so the combo moves to 70 and loses
                            // 10 pixels of width.
                            var offsetX = lblFind.Location.X + lblFind.Width + FIND_OFFSET_X - combo.Location.X;
                            combo.Location = new Point(combo.Location.X + offsetX, combo.Location.Y);
                            combo.Width -= offsetX;
                        }
                    }
                }
            }

            ((Form)findControl).VisibleChanged += findForm_VisibleChanged;
            ((Form)findControl).Load += findForm_Load;
        }

        /// <summary>
        /// Copies the saved entries for this file into the find control's history; it does nothing
        /// for an unnamed file or when no history was loaded.
        /// </summary>
        private static void RefreshFindHistory(EditControl DPEditControl)
        {
            if(m_findItems == null
                || string.IsNullOrEmpty(DPEditControl.FileName))
                return;

            var findControl = DPEditControl.FindControl;

            var currentHistoryItem = m_findItems.GetFindHistoryItem(DPEditControl.FileName);
            if (currentHistoryItem == null)
                return;

            for (var i = 0; i < currentHistoryItem.FindItems.Count; i++)
            {
                findControl.History.Add(currentHistoryItem.FindItems[i]);
            }
        }

        /// <summary>
        /// Fills the find box when the form loads: a watermark if the history is empty, otherwise
        /// the first history entry.
        /// </summary>
        private static void findForm_Load(object sender, EventArgs e)
        {
            if(sender as Form == null)
                return;

            // The form's owner is expected to be the CodeEditorBase whose DPEditControl owns this
            // find control.
            var codeEditor = (sender as Form).Owner as CodeEditorBase;
            var editControl = codeEditor.DPEditControl;

            var sendType = sender.GetType();
            var fieldCombo = sendType.GetField("cmbFind", BindingFlags.Instance | BindingFlags.NonPublic);
            if (fieldCombo != null)
            {
                var combo = fieldCombo.GetValue(sender) as ComboBox;
                if(combo != null)
                    combo.Text = editControl.FindControl.History.Count < 1
                                     ? CodeEditorBaseRes.Find_Watermark
                                     : editControl.FindControl.History[0].ToString();
            }
        }

        /// <summary>
        /// When the form is hidden, the file's entry in the static collection is replaced with the
        /// control's current history; nothing is written to disk until SaveFindItems runs.
        /// </summary>
        private static void findForm_VisibleChanged(object sender, EventArgs e)
        {
            if (sender as Form != null && (sender as Form).Visible)
                return;

            var codeEditor = (sender as Form).Owner as CodeEditorBase;
            var editControl = codeEditor.DPEditControl;

            if (string.IsNullOrEmpty(editControl.FileName))
                return;

            // The collection is created here when no history file existed at initialization.
            if(m_findItems == null)
                m_findItems = new FindHistoryItems();

            var currentHistoryItem = m_findItems.GetFindHistoryItem(editControl.FileName);
            if(currentHistoryItem == null)
            {
                currentHistoryItem = new FindHistoryItem(editControl.FileName);
                m_findItems.Add(currentHistoryItem);
            }

            currentHistoryItem.FindItems.Clear();
            foreach (string item in editControl.FindControl.History)
            {
                currentHistoryItem.FindItems.Add(item);
            }
        }

        #region Find Items serialization

        /// <summary>
        /// Sets m_findItems as well as returning it; returns null when the file, root or finds
        /// element is absent.
        /// </summary>
        private static FindHistoryItems LoadFindItems()
        {
            if (!File.Exists(m_configFileName))
                return null;

            var xdoc = XDocument.Load(m_configFileName);

            var root = xdoc.Element(ROOT_ELEMENT_NAME);
            if (root == null)
                return null;

            var findsElem = root.Element("finds");
            if (findsElem == null)
                return null;

            m_findItems = DeserializeFinds(findsElem.ToString());
            return m_findItems;
        }

        private static FindHistoryItems DeserializeFinds(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return null;

            var serializer = new XmlSerializer(typeof (FindHistoryItems));
            using (var sr = new StringReader(xml))
            {
                return serializer.Deserialize(sr) as FindHistoryItems;
            }
        }

        /// <summary>
        /// Replaces any finds elements under root with the serialized collection; when m_findItems
        /// is null, nothing is written.
        /// </summary>
        private static void SaveFindItems()
        {
            var xmlFinds = SerializeFinds(m_findItems);
            if (string.IsNullOrEmpty(xmlFinds))
                return;

            var docFinds = XDocument.Parse(xmlFinds);

            if (File.Exists(m_configFileName))
            {
                var sourceDoc = XDocument.Load(m_configFileName);
                var rootElem = sourceDoc.Element(ROOT_ELEMENT_NAME);
                if (rootElem == null)
                {
                    rootElem = new XElement(ROOT_ELEMENT_NAME);
                    sourceDoc.Elements().Remove();  // root element will be usefull, i.e. remove other elements
                    sourceDoc.Add(rootElem);
                }
                var finds = rootElem.Elements("finds");
                // ReSharper disable PossibleMultipleEnumeration
                if (finds != null)
                    finds.Remove();
                // ReSharper restore PossibleMultipleEnumeration

                rootElem.Add(docFinds.FirstNode);

                sourceDoc.Save(m_configFileName);
            }
            else
            {
                // When the config file does not exist yet, it is created with a finds element
                // wrapping the serialized items.
                using (var writer = new XmlTextWriter(m_configFileName, Encoding.UTF8))
                {
                    writer.Formatting = Formatting.Indented;
                    writer.WriteStartElement("finds");
                    writer.WriteWhitespace("\n\t");
                    writer.WriteRaw(docFinds.ToString());
                    writer.WriteWhitespace("\n");
                    writer.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// Serializes with XmlSerializer into a string; null input gives null, which SaveFindItems
        /// treats as nothing to save.
        /// </summary>
        private static string SerializeFinds(FindHistoryItems items)
        {
            if (items == null)
                return null;

            var sb = new StringBuilder();

            var serializer = new XmlSerializer(typeof (FindHistoryItems));
            using (var sw = new StringWriter(sb))
            {
                serializer.Serialize(sw, items);
            }

            return sb.ToString();
        }
        #endregion

        /// <summary>
        /// The config is written first, then the find history; each step loads and saves the file
        /// separately, so the second step sees the first step's changes.
        /// </summary>
        public static void SaveSettings(this EditControl DPEditControl)
        {
            SaveSettingsForFile(DPEditControl);
            SaveFindItems();
        }
        public static void ApplyConfiguration(this EditControl DPEditControl, CodeType codeType)
        {
            // Scripts (Code and Pars4Script files) and CSV files get a named configuration. Every
            // other type gets no language highlighting.
            switch (codeType)
            {
                // JavaScript and PerlScript are mapped explicitly to the same no-highlighting
                // setting as the default case.
                case CodeType.JavaScript:
                    DPEditControl.ApplyConfiguration(KnownLanguages.None);
                    break;
                case CodeType.PerlScript:
                    DPEditControl.ApplyConfiguration(KnownLanguages.None);
                    break;
                case CodeType.CsvFile:
                    DPEditControl.ApplyConfiguration("CSV");
                    break;
                case CodeType.Code:
                case CodeType.Pars4ScriptFile:
                    DPEditControl.ApplyConfiguration("Parse4Script");
                    break;
                default:
                    DPEditControl.ApplyConfiguration(KnownLanguages.None);
                    break;
            }
        }
    }
}
