/*
 * Looks up the newest published version of the program whose name matches the current license
 * type, in a remote XML document. The URL comes from the settings when the checker is constructed.
 * GetLatestVersion returns null, rather than a version, when the request fails with a
 * WebException, the reply cannot be parsed, or an expected element is missing.
 */
using System;
using System.Linq;
using System.Net;
using System.Xml;
using System.Xml.Linq;

namespace Mireto.DP.PSCore
{
    public class DpVersionChecker
    {
        /// <summary>
        /// Milliseconds, so a request waits at most five seconds.
        /// </summary>
        private const int WEB_REQUEST_TIMEOUT = 5000;
        private const string ROOT_ELEMENT_NAME = "XML_POM_INFO";
        private const string PROGRAM_INFO_ELEMENT_NAME = "Program_Info";
        private const string PROGRAM_NAME_ELEMENT_NAME = "Program_Name";
        private const string PROGRAM_CURRENT_VERSION_ELEMENT_NAME = "Program_CurrentVersion";

        readonly Uri m_Uri;

        public DpVersionChecker()
        {
            // A malformed address in the settings makes the Uri constructor, and therefore this
            // constructor, throw.
            m_Uri = new Uri(ApplicationSettings.Settings.VersionCheckAddress);
        }

        public string GetLatestVersion()
        {
            string latestVersion = null;
            
            var request = WebRequest.Create(m_Uri);
            request.Timeout = WEB_REQUEST_TIMEOUT;
            WebResponse response;
            
            try
            {
                response = request.GetResponse();
            }
            catch (WebException)
            {
                response = null;
            }
            
            if (response == null)
            {
                return latestVersion;
            }
            using (response)
            {
                XDocument doc;
                try
                {
                    using (var reader = new XmlTextReader(response.GetResponseStream()))
                    {
                        // With no resolver, the reader does not fetch external resources that the
                        // downloaded document refers to.
                        reader.XmlResolver = null;
                        doc = XDocument.Load(reader);
                    }
                }
                catch
                {
                    return latestVersion;
                }

                var rootEl = doc.Element(ROOT_ELEMENT_NAME);
                if (rootEl == null)
                {
                    return latestVersion;
                }
                var programInfo = rootEl.Element(PROGRAM_INFO_ELEMENT_NAME);
                if (programInfo == null)
                {
                    return latestVersion;
                }
                // Expects each Program_Name to be followed by a sibling Program_CurrentVersion; if
                // no name matches, the loop ends and null is returned.
                var programNames = programInfo.Elements(PROGRAM_NAME_ELEMENT_NAME);
                foreach (var programName in programNames)
                {
                    if (programName.Value == CoreDpPrivileges.Privileges.LicenseTypeText)
                    {
                        // Takes the first Program_CurrentVersion sibling that comes after the
                        // matching name.
                        var currentVersion = programName.ElementsAfterSelf(PROGRAM_CURRENT_VERSION_ELEMENT_NAME).FirstOrDefault();
                        if (currentVersion == null)
                        {
                            return latestVersion;
                        }
                        latestVersion = currentVersion.Value;
                        break;
                    }
                }
            }
            
            return latestVersion;
        }
    }
}
