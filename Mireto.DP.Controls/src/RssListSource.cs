/*
 * Serves an RSS or XML feed to data binding as a DataView. At runtime, the first GetList call
 * starts an asynchronous UTF-8 download of Uri and returns the still-empty view straight away.
 * ContainsListCollection marks that the download has started, so later calls return the same view
 * without fetching again. When the download finishes, the handler rebuilds the table under a lock
 * between BeginInit and EndInit. The table then holds either one ERROR_MESSAGE row or up to
 * MaxItemsCount rows built from the ItemNodeName elements. EndInit raises the view's Initialized
 * event, which is forwarded as ListInitialized to tell consumers the data is ready.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Net;
using System.Xml;
using System.Xml.Linq;
using Mireto.DP.PSCore;
using System.Text;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Web;

namespace Mireto.DP.Controls
{
    /// <summary>
    /// RSS Source for load RSS feed and create DataView
    /// </summary>
    public class RssListSource : Component, IListSource
    {
        /// <summary>
        /// Error column name
        /// </summary>
        public const string      ERROR_COLUMN_NAME             = "ERROR_MESSAGE";
        /// <summary>
        /// Held for the whole rebuild in the completion handler, so that table changes from one
        /// completion cannot interleave with another's.
        /// </summary>
        private readonly object  m_lockerObj                   = new object();
        #region Events
        /// <summary>
        /// Occurs when List has been initialized
        /// </summary>
        public event EventHandler ListInitialized; 
        #endregion
        #region Public properety
        /// <summary>
        /// RSS uri
        /// </summary>
        [Browsable(true)]
        public string Uri { get; set; }
        /// <summary>
        /// Max items count in list
        /// </summary>
        [Browsable(true), DefaultValue(10)]
        public int MaxItemsCount { get; set; }
        /// <summary>
        /// RSS Feed Item node name
        /// </summary>
        [Browsable(true)]
        public string ItemNodeName { get; set; }
        /// <summary>
        /// Data View
        /// </summary>
        public DataView List { get; private set; }
        #endregion
        #region Constructors
        #region RssListSource()
        /// <summary>
        /// Inilialize RSS List source
        /// </summary>
        public RssListSource()
            : this(null)
        {
        #endregion
        }
        #region RssListSource(IContainer container)
        /// <summary>
        /// Initilaize RSS List source
        /// </summary>
        /// <param name="container">Component container</param>
        public RssListSource(IContainer container)
        {
            if (container != null)
            {
                container.Add(this);
            }

            InitializeComponent();
            // The value matches the DefaultValue(10) attribute, so the designer treats 10 as
            // unchanged.
            MaxItemsCount = 10;
            // The table starts with no columns. Columns are added only by the download handler,
            // from the element names it finds or the error column.
            List = new DataView(new DataTable(@"RSS_TABLE"));
            List.Initialized += List_Initialized;
        }
        #endregion
        #endregion
        #region List_Initialized(object sender, EventArgs e)
        private void List_Initialized(object sender, EventArgs e)
        {
            if (ListInitialized != null)
            {
                // The sender passed on is the DataView, not this component.
                ListInitialized(sender, e);
            }
        }
        #endregion
        #region IListSource.GetList
        System.Collections.IList IListSource.GetList()
        {
            // DesignMode prevents network access inside the designer. If new Uri throws on a null
            // or malformed Uri, the flag below stays false and the next call tries again.
            if (!DesignMode && !ContainsListCollection)
            {
                WebClient client = new WebClient { Encoding = Encoding.UTF8 };
                client.DownloadStringCompleted += new DownloadStringCompletedEventHandler(client_DownloadStringCompleted);
                // This returns before any data arrives, so binding first sees an empty view that
                // is filled in place later.
                client.DownloadStringAsync(new Uri(Uri));
                ContainsListCollection = true;
            }
            return List;
        }
        #endregion
        #region client_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        private void client_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            lock (m_lockerObj)
            {
                try
                {
                    // BeginInit marks the view as being initialized. The matching EndInit in the
                    // finally block runs on every path, including errors.
                    List.BeginInit();
                    String message       = null;
                    XDocument doc        = null;
                    DataRow   newRow;
                    if (e.Error != null)
                    {
                        // DNS failures get the localized resource message; every other failure
                        // shows the exception's own message.
                        if (e.Error is WebException && ((WebException)e.Error).Status == WebExceptionStatus.NameResolutionFailure)
                        {
                            message = ControlsResources.Error_Connect_To_Server;
                        }
                        else
                        {
                            message = e.Error.Message;
                        }
                        // Only rows are cleared; any existing columns are kept, and the error
                        // column is added just once.
                        List.Table.Clear();
                        newRow = List.Table.NewRow();
                        if (!List.Table.Columns.Contains(ERROR_COLUMN_NAME))
                        {
                            List.Table.Columns.Add(ERROR_COLUMN_NAME);
                        }
                        newRow[ERROR_COLUMN_NAME] = message;
                        List.Table.Rows.Add(newRow);
                    }
                    else
                    {
                        // Result is read only on this no-error branch, because reading it after a
                        // failed download would throw.
                        String xml = e.Result.Trim();
                        try
                        {
                            // DTDs are ignored and no resolver is set, so the parser fetches no
                            // external entities or DTDs.
                            XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                            using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings))
                            {
                                doc = XDocument.Load(reader);
                            }
                        }
                        catch
                        {
                            // On a parse failure the table is left as it was, yet EndInit still
                            // runs and ListInitialized still fires.
                            doc = null;
                        }
                        if (doc != null)
                        {
                            // Reversing the order walks the items from the end of the document.
                            // With 15 items and MaxItemsCount 10, the last 10 items are kept, the
                            // final one first.
                            var posts = doc.Descendants(ItemNodeName).Reverse();
                            List.Table.Clear();
                            // Removes each <...> tag and keeps the text between them, e.g.
                            // "<b>Hi</b> there" becomes "Hi there". Decoding happens afterwards,
                            // so "&lt;b&gt;" ends up as the literal "<b>".
                            Regex tagPattern = new Regex(@"(?'Open'<)+[^<>]*(?'Close-Open'>)+");
                            foreach (var post in posts)
                            {
                                // The view's Count rises as each row is added below, so it serves
                                // as the counter for the cap.
                                if (List.Count >= MaxItemsCount)
                                {
                                    break;
                                }
                                newRow = List.Table.NewRow();
                                foreach (var element in post.Elements())
                                {
                                    // Columns are created on demand from child element local
                                    // names. Elements that share a local name across namespaces,
                                    // or repeat within one item, write to the same cell, and the
                                    // last value wins.
                                    if (!List.Table.Columns.Contains(element.Name.LocalName))
                                    {
                                        List.Table.Columns.Add(element.Name.LocalName);
                                    }
                                    xml = element.Value;
                                    if (tagPattern.IsMatch(xml))
                                    {
                                        // Tags are stripped before decoding. Stripping afterwards
                                        // would delete the decoded text, for example "&lt;b&gt;"
                                        // once it has become "<b>".
                                        xml = tagPattern.Replace(xml, String.Empty);
                                    }
                                    xml = HttpUtility.HtmlDecode(xml);
                                    newRow[element.Name.LocalName] = xml;
                                }
                                List.Table.Rows.Add(newRow);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged and not rethrown, so the download callback never fails
                    // outward; the table may be left partly filled.
                    Logger.Write(ex);
                }
                finally
                {
                    // Ending initialization raises Initialized and so ListInitialized, whether the
                    // rebuild succeeded, failed or found no parseable document.
                    List.EndInit();
                }
            }
        }
        #endregion
        #region ContainsListCollection
        /// <summary>
        /// Returns True if List contains list collection, otherwise - False
        /// </summary>
        public bool ContainsListCollection { get; private set; }
        #endregion
        #region Other
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region InitializeComponent()
        /// <summary>
        /// The container is created here and disposed in Dispose when disposing is true.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();        
        }
        #endregion
        #region Variables
        private System.ComponentModel.IContainer components; 
        #endregion
        #endregion

    }
}
