using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using System.IO;
using FrameWork.Communication.CLR;
using FrameWork.Versions.CLR;
using FrameWork.Versions.Base.CLR;

namespace Components.UI.Config
{
    /// <summary>
    /// Process-wide holder of one user's settings as an XML element tree rooted at "user",
    /// persisted to a per-user file; call one of the InitUserHandler overloads before any get or
    /// set, since those read m_UserData without a null check.
    /// </summary>
    public class UserHandler
    {
        public static UserHandler m_UserHandlerSingleton = null;
        public static object m_UserHandlerLock = new object();
        private XElement m_UserData = null;

        public event System.EventHandler SaveForExit;

        // Singleton constuctor
        public static UserHandler GetUserHandler()
        {
            // Double-checked lock: the outer test skips locking once the instance exists, and the
            // inner test stops two threads that both saw null from each building an instance.
            if (null == m_UserHandlerSingleton)
            {
                lock (m_UserHandlerLock)
                {
                    if (null == m_UserHandlerSingleton)
                    {
                        m_UserHandlerSingleton = new UserHandler();
                    }
                }
            }

            return m_UserHandlerSingleton;
        }

        /// <summary>
        /// Subscribers run first so anything they write into the settings is included in the save
        /// that follows.
        /// </summary>
        public void TriggerSaveForExit()
        {
            if (null != SaveForExit)
            {
                SaveForExit(this, System.EventArgs.Empty);
            }

            SaveUser();
        }
        public void Dispose()
        {
            m_UserData = null;

            // Take yourself off the finalization queue
            GC.SuppressFinalize(this);
        }

        ~UserHandler()
        {
            m_UserData = null;
        }

        // Save parameter
        public void SetAttribute(string attrName, string attrValue, bool save = false)
        {
            m_UserData.SetAttributeValue(attrName, attrValue);
            // If told it is OK to save, go save
            if (save)
            {
                SaveUser();
            }
        }

        // Save param into a node under a parent

        public void SetAttribute(string attrName, string attrValue, string childTagName, bool save = false)
        {
            // DescendantsAndSelf searches the whole tree, so a matching element at any depth is
            // updated, and only the first match in document order is touched.
            IEnumerable<XElement> elements = m_UserData.DescendantsAndSelf(childTagName);
            if (null != elements && elements.Count() > 0)
            {
                elements.First().SetAttributeValue(attrName, attrValue);
            }
            else
            {
                // With no match, the new child always goes directly under the root, even if the
                // name was expected deeper.
                XElement newElement = new XElement(childTagName);
                newElement.SetAttributeValue(attrName, attrValue);
                m_UserData.Add(newElement);
            }
            // If told it is OK to save, go save
            if (save)
            {
                SaveUser();
            }
        }


        // Get parameter
        public string GetAttribute(string attrName)
        {
            // A missing attribute and an attribute with an empty value both come back as "", so
            // callers cannot tell them apart.
            if (null != m_UserData.Attribute(attrName))
            {
                return m_UserData.Attribute(attrName).Value;
            }

            return "";
        }

        public string GetAttribute(string attrName, string childTagName)
        {
            // Same first-match-anywhere search as the setter, so a get reads the element a set
            // would write.
            IEnumerable<XElement> elements = m_UserData.DescendantsAndSelf(childTagName);
            if (null != elements && elements.Count() > 0)
            {
                if (null != elements.First().Attribute(attrName))
                {
                    return elements.First().Attribute(attrName).Value;
                }
            }

            return "";
        }


        // Save node into the root node
        public void SetXmlElement(XElement newElement, bool save = false)
        {

            // Remove the old one first
            string elementName = newElement.Name.LocalName;
            // Before initialisation this does nothing at all, including no save, and the caller
            // gets no sign of it.
            if (null != m_UserData)
            {
                // Removing while enumerating is allowed here because LINQ to XML's Remove on an
                // element yielded by Elements() does not break that enumeration; every same-named
                // direct child goes, so the root keeps at most one.
                foreach (XElement element in m_UserData.Elements(elementName))
                {
                    element.Remove();
                }

                // Add in the new one
                m_UserData.Add(newElement);

                // If asked to save, do so
                if (save)
                {
                    SaveUser();
                }
            }
        }

        // Get node out of root node
        public XElement GetXmlElement(string elementName)
        {
            // Only direct children of the root are searched, unlike the attribute lookups which
            // search all descendants.
            if ((null == m_UserData) || (m_UserData.Elements(elementName).Count() == 0))
            {
                return null;
            }
            return m_UserData.Elements(elementName).First();
        }
        /// <summary>
        /// Matched with StartsWith in dictionary enumeration order and the first hit wins; "3p"
        /// keys map to the same folder, and a new key that is a prefix of another (for example one
        /// prefixing "ndixd") could capture names meant for the longer key.
        /// </summary>
        public readonly Dictionary<string, string> ProductPrefixDirectoryLookup = new Dictionary<string, string>
                                                                                      {
                                                                                          {"ndixd", "NdiConnect"},
                                                                                          {"ndiiso", "IsoCorder"},
                                                                                          {"xd", "TCXD"},
                                                                                          {"3pxd", "3Play"},
                                                                                          {"3p1", "3Play"},
                                                                                          {"rcxd", "RCXD"},
                                                                                          {"vs", "TalkShow"},
                                                                                          {"vmc1", "VMC1"},
                                                                                          {"nc1", "NC1IO"},
                                                                                          {"tc1", "TC1"},
                                                                                          {"hlc100", "HLC100"},
                                                                                      };

        /// <summary>
        /// Consulted only when no product-name prefix matched; several categories share a folder
        /// with the prefix table so settings stay in one place.
        /// </summary>
        public readonly Dictionary<ProductCategory, string> ProductCategoryDirectoryLookup = new Dictionary<ProductCategory, string>
                                                                                                 {
                                                                                                     {ProductCategory.NdiIso , "NdiConnect" },
                                                                                                     {ProductCategory.IsoCorder , "IsoCorder" },
                                                                                                     {ProductCategory.TandbergTC1 , "TCXD" },
                                                                                                     {ProductCategory.TCD, "MDS1"},
                                                                                                     {ProductCategory.HLC, "HLC"},
                                                                                                     {ProductCategory.TCXD , "TCXD" },
                                                                                                     {ProductCategory.T3Play , "3Play" },
                                                                                                     {ProductCategory.TSV , "VSE" },
                                                                                                     {ProductCategory.TSDOT , "TalkShow" },
                                                                                                 };

        public readonly string DefaultDirectoryName = "Common";
        //Accessors
        private string m_UserName = "";
        private string m_DirName = "";
        private string m_FileName = "";

        public string GetDirectory()
        {
            return m_DirName;
        }

        private string GetProductDirectoryName()
        {
            // Resolution order: product-name prefix, then registered product category, then
            // DefaultDirectoryName, so the result is never null or empty.
            string directoryName = null;

            // Get the sessions directory
            if (!string.IsNullOrEmpty(Access.ProductName()))
            {
                // Convert to lower case for compare
                string productName = Access.ProductName().ToLower();

                // Find the prefix that matches the product name
                foreach (string productPrefix in ProductPrefixDirectoryLookup.Keys)
                {
                    // productName is already lower case; keys must stay lower case or they will
                    // never match.
                    if (productName.ToLower().StartsWith(productPrefix))
                    {
                        // All directory names start with a Capital 
                        directoryName = ProductPrefixDirectoryLookup[productPrefix];

                        // This product name now matches the file name that needs to be opened, exit the loop
                        break;
                    }
                }
            }

            // If the directory still unknown
            if (string.IsNullOrEmpty(directoryName))
            {
                // Check if registration is active
                if (null != FrameWork.Versions.Base.CLR.Registration.GetRegistrationObject())
                {
                    // The registration object is fetched a second time here; the category lookup
                    // relies on it still being non-null.
                    FrameWork.Versions.Base.CLR.ProductCategory productCategory = FrameWork.Versions.Base.CLR.Registration.GetRegistrationObject().ProductCategory();
                    if (ProductCategoryDirectoryLookup.ContainsKey(productCategory))
                    {
                        // Given the registered product category, determine the user directory
                        directoryName = ProductCategoryDirectoryLookup[productCategory];
                    }
                }
            }

            // fall back to the default.
            // Outside of this, we cannot find another way to make a user directory from persistant information.
            if (string.IsNullOrEmpty(directoryName))
            {
                directoryName = DefaultDirectoryName;
            }
            return directoryName;
        }

        // User handler should be file driven and called on application startup
        // we want to get a handler for the correct user name on the system and bound to the correct file
        public void InitUserHandler()
        {
            // Get the sessions file name
            string fortedSessionDirNamePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\" + GetProductDirectoryName() + "\\";

            // Now call the main function that does the work and allows a directory name to be passed in (this was added vs. inserting the function here for unit test purposes)
            HandleInit(fortedSessionDirNamePath);
        }

        // User handler should be file driven and called on application startup
        // we want to get a handler for the correct user name on the system and bound to the correct file
        public void InitUserHandler(string sessionsDirectory, string sessionName)
        {
            // Build our file name
            string fullPath = sessionsDirectory + sessionName + "\\" + GetProductDirectoryName() + "\\";
            // Produces sessionsDirectory + sessionName + "\\" + folder + "\\"; sessionsDirectory
            // must end with a separator because nothing is inserted before sessionName.
            HandleInit(fullPath);
        }

        public void InitUserHandler(string usersDirectory)
        {
            // The directory is used as given, so it must end with a separator: the file name is
            // formed by appending the user name directly.
            HandleInit(usersDirectory);
        }

        private void HandleInit(string usersDirectory)
        {
            // Every user gets their own file named after the Windows user name in the shared
            // folder.
            m_UserName = Environment.GetEnvironmentVariable("username");
            m_DirName = usersDirectory;
            try
            {
                Directory.CreateDirectory(usersDirectory);
            }
            catch
            {
                // If the preferred folder cannot be created, settings fall back to a per-user
                // folder beside the executable.
                m_DirName = AppDomain.CurrentDomain.BaseDirectory + m_UserName + "\\";
            }

            // Catches the case where CreateDirectory returned without throwing yet the folder is
            // still absent.
            if (!Directory.Exists(usersDirectory))
            {
                m_DirName = AppDomain.CurrentDomain.BaseDirectory + m_UserName + "\\";
            }
            // For example, folder "...\\TCXD\\" and user "bob" give "...\\TCXD\\bob.TCUser", or
            // ".HLCUser" for the NdiIsoCorder product type.
            m_FileName = m_DirName + m_UserName;
            if (Access.ProductType() == FrameWork.Versions.Base.CLR.ProductType.NdiIsoCorder)
            {
                m_FileName += ".HLCUser";
            }
            else
            {
                m_FileName += ".TCUser";
            }




            // Holds the same lock as SaveUser so a save cannot write while the file is being
            // recreated or reloaded.
            lock (m_UserHandlerLock)
            {
                m_UserData = null;
                // Repeat try twice.
                // the second time the file will be replaced if it's set incorrect.
                // perhaps an ini or text file was saved in the session directory (accidentally);
                for (int attempts = 0; (m_UserData == null) && attempts < 2; )
                {
                    // A new file is written to a ".temp" name then copied over, so the real file
                    // is never left half written.
                    if (!File.Exists(m_FileName))    // If we have no file
                    {
                        string tempName = m_FileName + ".temp";         // Make a temp file path
                        Directory.CreateDirectory(m_DirName);
                        // If we don't have an entry, make a new default one
                        XElement eUserData = new XElement("user");   // Build the new empty file
                        eUserData.SetAttributeValue("name", m_UserName);

                        // Save it to the new file name
                        eUserData.Save(tempName);
                        // Copy to the real file name
                        File.Copy(tempName, m_FileName, true);
                        // Delete the file path
                        File.Delete(tempName);
                    }

                    // Load the file from disk
                    LoadUserFromDisk();   // This load will set user data to null if the remote file is locked or disconnected

                    // A readable file that fails to parse or whose root is not "user" is deleted so
                    // the next pass recreates a default, while a file that cannot be read is kept;
                    // after two failures m_UserData stays null and later get/set calls will throw.
                    if ((m_UserData == null) || (m_UserData.Name.LocalName.CompareTo("user") != 0))  // If we have bad unfixable data
                    {
                        if ((m_UserData != null) || CanReadFile(m_FileName))
                        {
                            File.Delete(m_FileName);                // Try deleting the damaged file
                        }
                        m_UserData = null;                          // Set the root node to null
                        attempts++;
                    }

                }
            }
        }

        private static bool CanReadFile(string fileName)
        {
            try
            {
                File.ReadAllBytes(fileName);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Any load error, such as a locked or disconnected file, leaves m_UserData null instead of
        /// throwing.
        /// </summary>
        public void LoadUserFromDisk()
        {
            if (m_FileName.Length > 0)
            {
                try
                {
                    m_UserData = XElement.Load(m_FileName);
                }
                catch 
                { 
                    m_UserData = null; 
                }
            }
        }

        public void SaveUser()
        {
            if (m_FileName.Length > 1)
            {
                lock (m_UserHandlerLock)
                {
                    // Build a temp file name
                    string tempName = m_FileName + ".temp";
                    // Save the file
                    m_UserData.Save(tempName);
                    // Copy over the real file
                    File.Copy(tempName, m_FileName, true);
                    // Delete the temp file
                    File.Delete(tempName);
                }
            }
        }
    }

}
