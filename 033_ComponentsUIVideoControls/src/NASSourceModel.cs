/*
 * Holds the state for one NAS remote source: its name and address, credentials, chosen drive
 * letter and UNC path, the share names found for it, and flags that decide whether it is
 * processed. Setters ignore unchanged values and otherwise raise PropertyChanged. UNCPath and
 * IgnoreNasSource also save themselves to user settings in a section named from the address, and
 * the constructor reads them back. The drive-letter and mapping checks query the system's logical
 * drives on each call.
 */
using Components.UI.VideoControls.API;
using Framework.UI.Video.RemoteSource;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Components.UI.VideoControls
{
    public class NASSourceModel : INotifyPropertyChanged
    {
        #region Public Methods
        public NASSourceModel(IRemoteSource source)
        {
            this.source = source;
            this.ConnectionName = source.Description;
            // Round-tripping through IPAddress.Parse gives the address in its standard text form,
            // and it throws if the source's address text does not parse.
            this.Address = System.Net.IPAddress.Parse(source.IPAddress.ToString()).ToString();
            Password = MappedDriveLetter = UserName = string.Empty;
            // Deserialize runs last because its settings section name is built from Address.
            Deserialize();
        }
        #endregion

        #region Public Properties
        public string ConnectionName
        {
            get
            {
                return m_connection_name;
            }
            set
            {
                if (m_connection_name == value) { return; }
                m_connection_name = value;
                this.NotifyPropertyChanged("ConnectionName");
            }
        }

        public bool HasNASPopupShown
        {
            get
            {
                return m_HasNASPopupShown;
            }
            set
            {
                if (m_HasNASPopupShown == value)
                { return; }
                m_HasNASPopupShown = value;
                this.NotifyPropertyChanged("HasNASPopupShown");
            }

        }

        public string Address
        {
            get
            {
                return m_Address;
            }
            set
            {
                if (m_Address == value) { return; }
                m_Address = value;
                this.NotifyPropertyChanged("Address");
            }
        }

        public bool IgnoreNasSource
        {
            get
            {
                return m_IgnoreNasSource;
            }
            set
            {
                if (m_IgnoreNasSource == value) { return; }
                m_IgnoreNasSource = value;
                NotifyPropertyChanged("IgnoreNasSource");
                // The value is saved on every change, so Deserialize later reads back the last
                // value set.
                SerializeSettings("IgnoreNasSource", m_IgnoreNasSource.ToString());
            }
        }

        public bool IsShareMapped
        {
            get
            {
                return m_IsShareMapped;
            }
            set
            {
                if (m_IsShareMapped == value) { return; }
                m_IsShareMapped = value;
                this.NotifyPropertyChanged("IsShareMapped");
            }
        }

        public string UserName
        {
            get
            {
                return m_username;
            }
            set
            {
                if (m_username == value) { return; }
                m_username = value;
                this.NotifyPropertyChanged("UserName");
            }
        }

        public string Password
        {
            get
            {
                return m_password;
            }
            set
            {
                if (m_password == value) { return; }
                m_password = value;
                this.NotifyPropertyChanged("Password");
            }
        }

        public string MappedDriveLetter
        {
            get
            {
                return m_mapped_drive_letter;
            }
            set
            {
                if (m_mapped_drive_letter == value) { return; }
                m_mapped_drive_letter = value;
                this.NotifyPropertyChanged("MappedDriveLetter");
            }
        }

        public string UNCPath
        {
            get { return m_UNCPath; }
            set
            {
                if (m_UNCPath == value) { return; }
                m_UNCPath = value;
                this.NotifyPropertyChanged("UNCPath");
                // Because this setter persists, the assignment in Deserialize writes the loaded
                // path back to the same section.
                SerializeSettings("UNCPath", UNCPath);
            }
        }

        public ObservableCollection<string> DriveLetters
        {
            get { return m_DriveLetters; }
        }

        public ObservableCollection<string> NetShareFolderNames
        {
            get { return m_NetShareFolderNames; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Adds "X:" entries from D to Z for letters that are not current logical drives and not
        /// already listed, so repeated calls add no duplicates. With C, D and E in use, the list
        /// starts at "F:". Letters that become used later are not removed.
        /// </summary>
        public void PopulateDriveLetters()
        {
            //start from D Drive
            for (char cDriveLetter = 'D'; cDriveLetter <= 'Z'; cDriveLetter++)
            {
                if (!IsDriveMapped(cDriveLetter.ToString()) && !m_DriveLetters.Any(x => x.Contains(cDriveLetter.ToString())))
                {
                    m_DriveLetters.Add(cDriveLetter.ToString() + ":");
                }
            }
        }

        
        /// <summary>
        /// this method search if the passed driveletter is already exists in the system
        /// return true if exists
        /// </summary>
        private bool IsDriveMapped(string sDriveLetter)
        {
            string[] drives = System.Environment.GetLogicalDrives();
            for (int i = 0; i < drives.Length; i++)
            {
                // GetLogicalDrives returns entries such as "F:\", so ":\" is appended to the
                // letter before comparing.
                if (sDriveLetter + ":\\" == drives[i].ToString())
                    return true;
            }
            return false;
        }


        /// <summary>
        /// Returns true when any logical drive resolves to a UNC path whose root equals this
        /// model's UNCPath. A drive mapped to \\nas\video\clips has the root \\nas\video, which
        /// matches a UNCPath of \\nas\video. A null UNCPath never matches, and any exception gives
        /// false.
        /// </summary>
        public bool IsNASDriveMapped()
        {
            try
            {
                string[] drives = System.Environment.GetLogicalDrives();
                foreach (var drive in drives)
                {
                    string UNCPath = WNetConnectionMethods.GetUNCPath(drive);
                    if (UNCPath != null)
                    {
                        if (System.IO.Path.GetPathRoot(UNCPath).Equals(this.UNCPath))
                            return true;
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region Privates
        void SerializeSettings(string attrName, string attrValue)
        {
            // The section is keyed by the normalized address, so models with the same address read
            // and write the same settings.
            string strSection = "NAS_Connection_" + Address;
            Components.UI.Config.UserHandler _UserHandler = Components.UI.Config.UserHandler.GetUserHandler();
            _UserHandler.SetAttribute(attrName, attrValue, strSection, true);
        }

        void Deserialize()
        {
            string strSection = "NAS_Connection_" + Address;
            string strUNCPath = Components.UI.Config.UserHandler.GetUserHandler().GetAttribute("UNCPath", strSection);
            if (!String.IsNullOrEmpty(strUNCPath))
            {
                UNCPath = strUNCPath;
            }

            string bIgnoreNasSource = Components.UI.Config.UserHandler.GetUserHandler().GetAttribute("IgnoreNasSource", strSection);
            if (!String.IsNullOrEmpty(bIgnoreNasSource))
            {
                // bool.Parse accepts "True" or "False" regardless of case and throws on any other
                // text; SerializeSettings writes the value with bool.ToString.
                IgnoreNasSource = bool.Parse(bIgnoreNasSource);
            }
        }
        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string property)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        #endregion

        #region Private Fields
        string m_connection_name;
        string m_username;
        string m_password;
        string m_mapped_drive_letter;
        string m_UNCPath;
        bool m_IgnoreNasSource;
        bool m_IsShareMapped;
        string m_Address;
        IRemoteSource source;
        bool m_HasNASPopupShown;

        ObservableCollection<string> m_DriveLetters = new ObservableCollection<string>();
        ObservableCollection<string> m_NetShareFolderNames = new ObservableCollection<string>();
        #endregion
    }
}
