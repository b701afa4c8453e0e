using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Components.UI.Config
{
    /// <summary>
    /// Process-wide holder of the current session's settings as an XML element tree rooted at
    /// "session", persisted to "&lt;sessions&gt;\&lt;name&gt;\&lt;name&gt;.session"; the programs
    /// put the launcher's session name and tag into the application's "Session" and "SessionTag"
    /// properties before calling InitSessionHandler.
    /// </summary>
    public class SessionHandler
    {
        public static SessionHandler m_SessionHandlerSingleton = null;
        public static object m_SessionHandlerLock = new object();
        private XElement m_SessionData = null;

        public event System.EventHandler SaveForExit;
        public event System.EventHandler Initialized;

        /// <summary>
        /// While true, SaveSession writes nothing; InitSessionHandler(path, true) sets it so the
        /// session is not written while the program is still booting.
        /// </summary>
        public bool SuppressSaving { get; set; }

        // Singleton constuctor
        public static SessionHandler GetSessionHandler()
        {
            if (null == m_SessionHandlerSingleton)
            {
                lock (m_SessionHandlerLock)
                {
                    if (null == m_SessionHandlerSingleton)
                    {
                        m_SessionHandlerSingleton = new SessionHandler();
                    }
                }
            }

            return m_SessionHandlerSingleton;
        }

        public void TriggerSaveForExit()
        {
            if (null != SaveForExit)
            {
                SaveForExit(this, System.EventArgs.Empty);
            }

            SaveSession();
        }

        public void Dispose()
        {
            m_SessionData = null;
            GC.SuppressFinalize(this);
        }

        public bool IsInitialized()
        {
            return null != m_SessionData;
        }

        // Save parameter
        public void SetAttribute(string attrName, string attrValue, bool TCPSave = false)
        {
            m_SessionData.SetAttributeValue(attrName, attrValue);
            if (TCPSave)
            {
                SaveSession();
            }
        }

        // Save param into a node under the root, found by name at any depth
        public void SetAttribute(string attrName, string attrValue, string childTagName, bool TCPSave = false)
        {
            XElement element = m_SessionData.DescendantsAndSelf(childTagName).FirstOrDefault();
            if (null == element)
            {
                element = new XElement(childTagName);
                m_SessionData.Add(element);
            }
            element.SetAttributeValue(attrName, attrValue);
            if (TCPSave)
            {
                SaveSession();
            }
        }

        // Get parameter; a missing attribute reads as ""
        public string GetAttribute(string attrName)
        {
            XAttribute attribute = m_SessionData.Attribute(attrName);
            return (null != attribute) ? attribute.Value : "";
        }

        public string GetAttribute(string attrName, string childTagName)
        {
            XElement element = m_SessionData.DescendantsAndSelf(childTagName).FirstOrDefault();
            if (null != element && null != element.Attribute(attrName))
            {
                return element.Attribute(attrName).Value;
            }
            return "";
        }

        // Save node into the root node, replacing any same-named child
        public void SetXmlElement(XElement newElement, bool save = false)
        {
            if (null != m_SessionData)
            {
                m_SessionData.Elements(newElement.Name.LocalName).Remove();
                m_SessionData.Add(newElement);
                if (save)
                {
                    SaveSession();
                }
            }
        }

        // Get node out of root node
        public XElement GetXmlElement(string elementName)
        {
            return (null == m_SessionData) ? null : m_SessionData.Elements(elementName).FirstOrDefault();
        }

        /// <summary>
        /// Remembers which preset a tab (a preset dock's owner) last selected, as an attribute
        /// named after the tab, on the root or on childTagName when one is given.
        /// </summary>
        public void AddTabElement(string tabName, int index, string childTagName, bool save)
        {
            if (string.IsNullOrEmpty(childTagName))
            {
                SetAttribute(tabName, index.ToString(), save);
            }
            else
            {
                SetAttribute(tabName, index.ToString(), childTagName, save);
            }
        }

        /// <summary>
        /// Reads back what AddTabElement stored; with nothing stored, or a value that is not a
        /// number, it returns 0 and error says why.
        /// </summary>
        public int LoadTabElement(string tabName, ref string error, string childTagName)
        {
            string value = string.IsNullOrEmpty(childTagName) ? GetAttribute(tabName) : GetAttribute(tabName, childTagName);
            int index;
            if (int.TryParse(value, out index))
            {
                return index;
            }
            error = "No saved selection for " + tabName;
            return 0;
        }

        //Accessors
        private string m_SessionName = "";
        private string m_SessionTag = "";
        private string m_DirName = "";
        private string m_FileName = "";

        public string GetDirectory()
        {
            return m_DirName;
        }

        public string GetSessionName()
        {
            return m_SessionName;
        }

        public string GetSessionTag()
        {
            return m_SessionTag;
        }

        // The session named by the application's "Session" property, in the sessions directory
        public void InitSessionHandler(string sessionsDirectory)
        {
            InitSessionHandler(sessionsDirectory, false);
        }

        public void InitSessionHandler(string sessionsDirectory, bool suppressSaving)
        {
            SuppressSaving = suppressSaving;
            InitSessionHandler(sessionsDirectory, ApplicationProperty("Session"), ApplicationProperty("SessionTag"));
        }

        // Does the work and allows the name to be passed in (for unit test purposes, as UserHandler does)
        public void InitSessionHandler(string sessionsDirectory, string sessionName, string sessionTag)
        {
            m_SessionName = sessionName ?? "";
            m_SessionTag = sessionTag ?? "";
            m_DirName = Path.Combine(sessionsDirectory ?? "", m_SessionName) + Path.DirectorySeparatorChar;
            m_FileName = m_DirName + m_SessionName + ".session";

            lock (m_SessionHandlerLock)
            {
                Directory.CreateDirectory(m_DirName);
                LoadSessionFromDisk();
                if (!SessionIsLoadable())
                {
                    // A new session, or an unreadable file: start from an empty session
                    ClearSession();
                }
            }

            if (null != Initialized)
            {
                Initialized(this, System.EventArgs.Empty);
            }
        }

        private static string ApplicationProperty(string name)
        {
            System.Windows.Application application = System.Windows.Application.Current;
            return (null != application) ? application.Properties[name] as string : null;
        }

        /// <summary>
        /// True when the data read from the session file is a "session" tree.
        /// </summary>
        public bool SessionIsLoadable()
        {
            return (null != m_SessionData) && (m_SessionData.Name.LocalName == "session");
        }

        public void ClearSession()
        {
            m_SessionData = new XElement("session");
            m_SessionData.SetAttributeValue("name", m_SessionName);
        }

        /// <summary>
        /// Any load error, such as a missing, locked or damaged file, leaves no session data.
        /// </summary>
        public void LoadSessionFromDisk()
        {
            try
            {
                m_SessionData = XElement.Load(m_FileName);
            }
            catch
            {
                m_SessionData = null;
            }
        }

        public void SaveSession()
        {
            if (SuppressSaving || null == m_SessionData || m_FileName.Length == 0)
            {
                return;
            }

            lock (m_SessionHandlerLock)
            {
                // Written to a temp file then copied over, so the real file is never left half written
                string tempName = m_FileName + ".temp";
                m_SessionData.Save(tempName);
                File.Copy(tempName, m_FileName, true);
                File.Delete(tempName);
            }
        }
    }
}
