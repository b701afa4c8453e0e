/*
 * Keeps one process-wide list of file-browser entries, each pairing a suffix with a directory name
 * and a PNG-icon flag. GetFileBrowserHandler returns the single instance. ParseExtensionsXML reads
 * the filetype elements of a filebrowser XML file and gives each suffix a leading dot. It then
 * hands the entry to AddExtension, which lowercases the suffix and directory name and appends a
 * FileType. FileTypes exposes the stored list, which stays null until the first entry is added.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using System.Collections;

namespace Components.UI.Config
{
    /// <summary>
    /// Plain record of one browser entry. The parameterless form gives empty strings and no PNG
    /// icon.
    /// </summary>
    public class FileType
    {
        public String suffix;
        public String directoryname;
        public bool pngicon;

        public FileType()
        {
            suffix = String.Empty;
            directoryname = String.Empty;
            pngicon = false;
        }

        public FileType(String suffix_, String directoryname_, bool pngicon_)
        {
            suffix = suffix_;
            directoryname = directoryname_;
            pngicon = pngicon_;
        }
    }

    public class FileBrowserHandler
    {
        private static FileBrowserHandler m_FileBrowserHandler = null;
        private static Object m_FileBrowserLock = new Object();

        private ArrayList m_FileTypes;

        /// <summary>
        /// Appends without checking for an existing suffix, so loading the same file twice lists
        /// every entry twice. A null directoryname would throw at ToLower, though the parser always
        /// passes at least an empty string.
        /// </summary>
        public void AddExtension(string suffix, string directoryname, bool pngicon)
        {
            if (m_FileTypes == null) { m_FileTypes = new ArrayList(); }
            m_FileTypes.Add(new FileType(suffix.ToLower(), directoryname.ToLower(), pngicon));
        }

        public static FileBrowserHandler GetFileBrowserHandler()
        {
            // Takes the lock on every call, not only the first. Since ParseExtensionsXML uses the
            // same lock, a load in progress holds up callers fetching the instance.
            lock (m_FileBrowserLock)
            {
                if (m_FileBrowserHandler == null)
                {
                    m_FileBrowserHandler = new FileBrowserHandler();
                }
                return m_FileBrowserHandler;
            }
        }

        /// <summary>
        /// A missing file or a root other than &lt;filebrowser&gt; changes nothing, and DTD
        /// processing and external resolution are off.
        /// </summary>
        public void ParseExtensionsXML(String cfg_filename_path)
        {
            lock (m_FileBrowserLock)
            {
                if (System.IO.File.Exists(cfg_filename_path))
                {
                    XElement filetypes;
                    XmlReaderSettings readerSettings = new XmlReaderSettings();
                    readerSettings.DtdProcessing = DtdProcessing.Ignore;
                    readerSettings.XmlResolver = null;
                    using (XmlReader reader = XmlReader.Create(cfg_filename_path, readerSettings))
                    {
                        filetypes = XElement.Load(reader);
                    }
                    if (filetypes != null)
                    {
                        if (filetypes.Name.LocalName.CompareTo("filebrowser") == 0)
                        {					
                            foreach (XElement node in filetypes.Elements("filetype"))
                            {
                                String suffix = "";
                                String directoryname = "";
                                bool pngicon = false;

                                if (node.Attribute("suffix") != null && node.Attribute("suffix").Value.Length > 0)
                                {
                                    if (node.Attribute("suffix").Value[0] != '.')
                                        suffix = "." + node.Attribute("suffix").Value;
                                    else
                                        suffix = node.Attribute("suffix").Value;
                                }

                                // A missing directoryname becomes empty rather than dropping the
                                // entry; only an empty suffix drops it.
                                if (node.Attribute("directoryname") != null)
                                    directoryname = node.Attribute("directoryname").Value;

								if (node.Attribute("pngicon") != null)
									pngicon = node.Attribute("pngicon").Value.ToLower().CompareTo("true") == 0;

                                if (!String.IsNullOrEmpty(suffix))
                                {
                                    AddExtension(suffix, directoryname, pngicon);
                                }
                            }
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the live list, or null when nothing has been added, so callers must check for
        /// null.
        /// </summary>
        public ArrayList FileTypes()
        {
            return m_FileTypes;
        }
    }
}
