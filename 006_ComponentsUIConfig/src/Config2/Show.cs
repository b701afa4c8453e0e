/*
 * Keeps a recording session's layout across several drives: which drive records which inputs,
 * which drive holds thumbnails, and where the session folder sits below each drive root. The New
 * overloads build the drive list and write show_data.xml to every drive. Load rebuilds a Show from
 * one copy, and ValidateDrives then matches each listed drive to a volume by the show and drive
 * GUIDs stored in each copy. Each copy lists every drive and marks its own entry as this_drive,
 * which lets a drive be found again under a new root. ToSerializePath and ToNativePath turn
 * absolute paths into drive-GUID or media-directory tokens and back, and SaveState, LoadState and
 * RemoveState keep extra XML files in the session folder on each drive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml;
using System.IO;

namespace Components.UI.Config.Config2
{
    /// <summary>
    /// An index into m_drives is the drive_no taken by IsDriveMounted, IsDriveRecordingInputNo and
    /// GetSessionPathOnDrive, so the list order is the public drive numbering.
    /// </summary>
    public class Show
    {
        // creation of show with drives, only.
        //
        public static Show New(string sessions_path, string session_name,
                    List<ShowDrive> show_drives, string dedicated_thumb_drive_name,
                    bool isDebug)
        {
            // Builds the drive list, adds the session path's own drive and the thumbnail drive
            // when needed, then writes show_data.xml to every drive before returning.
            Show new_show = new Show();
            new_show.m_IsDebug = isDebug;
            new_show.m_id = Guid.NewGuid();
            new_show.m_name = session_name;

            // GetPathRoot gives "" for a relative path, which is then kept whole; for
            // "D:\Sessions" the root is "D:\" and m_directory becomes "Sessions", to be joined
            // under any drive later.
            string root = Path.GetPathRoot(sessions_path);
            if (root.Length == 0)
            {
                new_show.m_directory = sessions_path;
            }
            else
            {
                new_show.m_directory = sessions_path.Substring(root.Length);
            }

            bool b_this_drive = false;

            for (int i = 0; i < show_drives.Count; i++)
            {
                Drive drive = new Drive();
                drive.m_drive_name = show_drives[i].m_drive_name;
                // GetDriveGuid looks only at drives already added, so two entries with the same
                // name, in any case, share one GUID while every new name gets a fresh one.
                drive.m_id = GetDriveGuid(new_show.m_drives, drive.m_drive_name);
                drive.m_camA = show_drives[i].m_camA;
                drive.m_camB = show_drives[i].m_camB;
                drive.m_b_mounted = true;
                new_show.m_drives.Add(drive);
                // Plain case-insensitive string match, so a drive named "d:\" matches the root
                // "D:\" but "D:" without the separator does not.
                if (root.ToLower() == show_drives[i].m_drive_name.ToLower())
                {
                    b_this_drive = true;
                }
            }

            // The drive holding the session path gets an entry with no inputs (-1) so it also
            // receives a copy of show_data.xml.
            if (!b_this_drive)
            {
                Drive drive = new Drive();
                drive.m_drive_name = root;
                drive.m_id = GetDriveGuid(new_show.m_drives, drive.m_drive_name);
                drive.m_camA = drive.m_camB = -1;
                drive.m_b_mounted = true;
                new_show.m_drives.Add(drive);
            }

            // A null or empty name means no thumbnail drive, and m_dedicated_thumb_drive_id stays
            // Guid.Empty.
            if (0 != (dedicated_thumb_drive_name ?? "").Length)
            {
                dedicated_thumb_drive_name = dedicated_thumb_drive_name.ToLower();
                bool b_need_new_drive = true;
                for (int i = 0; i < new_show.m_drives.Count; i++)
                {
                    if (dedicated_thumb_drive_name == new_show.m_drives[i].m_drive_name.ToLower())
                    {
                        b_need_new_drive = false;
                        // A drive recording any input above 0 can't hold thumbnails, so the id is
                        // cleared and the search stops; inputs of 0 or -1 count as not recording.
                        if (0 < new_show.m_drives[i].m_camA || 0 < new_show.m_drives[i].m_camB)
                        {
                            // must NOT recording to this drive
                            new_show.m_dedicated_thumb_drive_id = Guid.Empty;
                            break;
                        }
                        new_show.m_dedicated_thumb_drive_id = new_show.m_drives[i].m_id;
                    }
                }

                // A thumbnail drive not in the list is added under its lowercased name with no
                // inputs and becomes the thumbnail drive.
                if (b_need_new_drive)
                {
                    Drive drive = new Drive();
                    drive.m_drive_name = dedicated_thumb_drive_name;
                    drive.m_id = GetDriveGuid(new_show.m_drives, drive.m_drive_name);
                    drive.m_camA = drive.m_camB = -1;
                    drive.m_b_mounted = true;
                    new_show.m_dedicated_thumb_drive_id = drive.m_id;
                    new_show.m_drives.Add(drive);
                }
            }

            // Creates the session folder and writes show_data.xml on every drive in m_drives.
            new_show.Save();
            return new_show;
        }
        // creation of show with drives and backup drives
        //
        public static Show New(string sessions_path, string session_name,
                    List<ShowDrive> show_drives, List<ShowDrive> backup_drives,
                    string dedicated_thumb_drive_name)
        {
            // Same steps as the other New, with backup drives added after the show drives;
            // m_IsDebug keeps its default of false.
            Show new_show = new Show();

            new_show.m_id = Guid.NewGuid();
            new_show.m_name = session_name;

            string root = Path.GetPathRoot(sessions_path);
            if (root.Length == 0)
            {
                new_show.m_directory = sessions_path;
            }
            else
            {
                new_show.m_directory = sessions_path.Substring(root.Length);
            }

            bool b_this_drive = false;

            for(int i = 0; i < show_drives.Count; i++)
            {
                Drive drive = new Drive();
                drive.m_drive_name = show_drives[i].m_drive_name;
                drive.m_id = GetDriveGuid(new_show.m_drives, drive.m_drive_name);
                drive.m_camA = show_drives[i].m_camA;
                drive.m_camB = show_drives[i].m_camB;
                drive.m_b_mounted = true;
                new_show.m_drives.Add(drive);
                if (root.ToLower() == show_drives[i].m_drive_name.ToLower())
                {
                    b_this_drive = true;
                }
            }

            // Backup drives join the same list and are saved like show drives, inputs included,
            // and can also count as the session path's drive.
            for (int i = 0; i < backup_drives.Count; i++)
            {
                Drive drive = new Drive();
                drive.m_drive_name = backup_drives[i].m_drive_name;
                drive.m_id = GetDriveGuid(new_show.m_drives, drive.m_drive_name);
                drive.m_camA = backup_drives[i].m_camA;
                drive.m_camB = backup_drives[i].m_camB;
                drive.m_b_mounted = true;
                new_show.m_drives.Add(drive);
                if (root.ToLower() == backup_drives[i].m_drive_name.ToLower())
                {
                    b_this_drive = true;
                }
            }

            if (!b_this_drive)
            {
                Drive drive = new Drive();
                drive.m_drive_name = root;
                drive.m_id = GetDriveGuid(new_show.m_drives, drive.m_drive_name);
                drive.m_camA = drive.m_camB = -1;
                drive.m_b_mounted = true;
                new_show.m_drives.Add(drive);
            }

            // The thumbnail drive is only set up when no backup drives are given; otherwise it
            // stays Guid.Empty.
            if (0 != (dedicated_thumb_drive_name ?? "").Length && 0 == backup_drives.Count)
            {
                dedicated_thumb_drive_name = dedicated_thumb_drive_name.ToLower();
                bool b_need_new_drive = true;
                for (int i = 0; i < new_show.m_drives.Count; i++)
                {
                    if (dedicated_thumb_drive_name == new_show.m_drives[i].m_drive_name.ToLower())
                    {
                        b_need_new_drive = false;
                        if (0 < new_show.m_drives[i].m_camA || 0 < new_show.m_drives[i].m_camB)
                        {
                            // must NOT recording to this drive
                            new_show.m_dedicated_thumb_drive_id = Guid.Empty;
                            break;
                        }
                        new_show.m_dedicated_thumb_drive_id = new_show.m_drives[i].m_id;
                    }
                }

                if( b_need_new_drive )
                {
                    Drive drive = new Drive();
                    drive.m_drive_name = dedicated_thumb_drive_name;
                    drive.m_id = GetDriveGuid(new_show.m_drives, drive.m_drive_name);
                    drive.m_camA = drive.m_camB = -1;
                    drive.m_b_mounted = true;
                    new_show.m_dedicated_thumb_drive_id = drive.m_id;
                    new_show.m_drives.Add(drive);
                }
            }

            // Writes show_data.xml to every show and backup drive and to the added drives.
            new_show.Save();
            return new_show;
        }

        // loads show from drive - any drive.
        //
        public static Show Load(string sessions_path, string session_name)
        {
            // Any failure (missing file, bad GUID text, a missing attribute) is caught and null is
            // returned.
            Show new_show = null;
            try {
                // read in the show_data.xml
                StreamReader sr = new StreamReader( Path.Combine(Path.Combine(sessions_path, session_name), "show_data.xml") );
                XElement xml_show = XElement.Parse(sr.ReadToEnd());
                sr.Close();

                Show show = new Show();
                // An absent IsDebug attribute reads as false; Save only writes it when true.
                show.m_IsDebug = (bool?)xml_show.Attribute("IsDebug") ?? false;
                show.m_id = new Guid(xml_show.Attribute("GUID").Value);
                // A file without recording_filename_format gets this default instead of the
                // field's initial value.
                show.m_recorded_filename_format = "Zennonia_ReplayX_Stream{0}_Track{1}.mpg";
                XAttribute attrib = xml_show.Attribute("recording_filename_format");
                if (null != attrib)
                {
                    show.m_recorded_filename_format = attrib.Value;
                }
                XAttribute attrib2 = xml_show.Attribute("dedicated_thumb_drive");
                // An absent attribute means no thumbnail drive.
                show.m_dedicated_thumb_drive_id = (null != attrib2 ? new Guid(attrib2.Value) : Guid.Empty);
                show.m_name = session_name;
                string root = Path.GetPathRoot(sessions_path);
                if (root.Length == 0)
                {
                    show.m_directory = sessions_path;
                }
                else
                {
                    show.m_directory = sessions_path.Substring(root.Length);
                }

                // Every child element is taken as a drive, both this_drive and the plain drive
                // entries.
                IEnumerable<XElement> drives = xml_show.Elements();
                foreach (XElement xml_drive in drives)
                {
                    Drive drive = new Drive();
                    drive.m_id = new Guid(xml_drive.Attribute("GUID").Value);
                    drive.m_camA = drive.m_camB = -1;
                    // Only the first two recording inputs are kept, in file order; a third ends
                    // the loop.
                    foreach (XElement xml_source in xml_drive.Elements("recording"))
                    {
                        int camera_no = Convert.ToInt32(xml_source.Attribute("input").Value);
                        if (-1 == drive.m_camA)
                        {
                            drive.m_camA = camera_no;
                        }
                        else if (-1 == drive.m_camB)
                        {
                            drive.m_camB = camera_no;
                        }
                        else
                        {
                            break;
                        }
                    }
                    // The this_drive entry is the drive the file was read from, so it takes the
                    // current root of sessions_path instead of the stored name, which may be an
                    // old root.
                    if (xml_drive.Name == "this_drive")
                    {
                        drive.m_drive_name = root;
                    }
                    else
                    {
                        // Other drives keep their stored names until ValidateDrives finds them
                        // elsewhere.
                        drive.m_drive_name = xml_drive.Attribute("drive_name").Value;
                    }

                    // m_b_mounted stays false for every drive here; ValidateDrives sets it.
                    show.m_drives.Add(drive);
                }

                // media directories
                // for use relativising paths to media 
                string directory = DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.Clips) + show.m_name;
                // Three entries in fixed order, Clips = 0, Stills = 1 and Audio = 2, whose indexes
                // ToSerializePath writes into "*n*" tokens and ToNativePath reads back.
                char sep = Path.DirectorySeparatorChar;
                // The trailing separator and lowercase full path make StartsWith in
                // ToSerializePath match only whole folder prefixes, so "show1" doesn't match a
                // file under "show10".
                string dir = directory + sep;
                show.m_media_directories.Add(Path.GetFullPath(dir).ToLower());
                directory = DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.Stills) + show.m_name;
                dir = directory + sep;
                show.m_media_directories.Add(Path.GetFullPath(dir).ToLower());
                directory = DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.Audio) + show.m_name;
                dir = directory + sep;
                show.m_media_directories.Add(Path.GetFullPath(dir).ToLower());

                new_show = show;
            }
            catch { }

            return new_show;
        }

        /// <summary>
        /// Returns false when the folder session_name already exists under the same root-relative
        /// directory on any drive that DiskManager.GetDrives(false) lists.
        /// </summary>
        public static bool IsUniqueName(string sessions_path, string session_name)
        {
            string root = Path.GetPathRoot(sessions_path);
            string directory;
            if (root.Length == 0)
            {
                directory = sessions_path;
            }
            else
            {
                directory = sessions_path.Substring(root.Length);
            }

            DiskManager diskManager = new DiskManager(false, 0);
            
            List<DriveInfo> drive_temp = diskManager.GetDrives(false);

            for (int i = 0; i < drive_temp.Count; i++)
            {
                if( Directory.Exists( Path.Combine( Path.Combine( drive_temp[i].Name, directory ), session_name )) )
                {
                    // show directory already on that drive
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Case-insensitive lookup by name; e.g. with "E:\" holding GUID G, "e:\" returns G, and an
        /// unlisted name returns a new GUID.
        /// </summary>
        private static Guid GetDriveGuid(List<Drive> drives, string driveName)
        {
            driveName = driveName.ToLower();
            foreach (Drive drive in drives)
            {
                if (drive.m_drive_name.ToLower() == driveName)
                {
                    return drive.m_id;
                }
            }
            return Guid.NewGuid();
        }

        /// <summary>
        /// Returns true only when every listed drive is mounted, so an empty list gives true; a
        /// drive found under a new root is renamed and all copies are rewritten.
        /// </summary>
        public bool ValidateDrives()
        {
            bool bFoundDrive = false;

            for (int i = 0; i < m_drives.Count; i++)
            {
                // Resets every flag, so drives gone since the last call read as unmounted.
                m_drives[i].m_b_mounted = false;
            }

            try
            {
                DiskManager diskManager = new DiskManager(false, 0);
                for (int i = 0; i < m_drives.Count; i++)
                {
                    // check this drive on the new mapping
                    try
                    {
                        // First tries the drive under its stored name, reading show_data.xml from
                        // the session folder there.
                        StreamReader sr = new StreamReader( Path.Combine( Path.Combine( Path.Combine( m_drives[i].m_drive_name, m_directory), m_name), "show_data.xml") );
                        XElement xml_show = XElement.Parse(sr.ReadToEnd());
                        sr.Close();

                        if (new Guid(xml_show.Attribute("GUID").Value) == m_id)
                        {
                            XElement this_drive = xml_show.Element("this_drive");
                            Guid drive_GUID = new Guid(this_drive.Attribute("GUID").Value);
                            // Both GUIDs must match: the show's, and the one this copy stores for
                            // itself as this_drive, so another drive of the same show now holding
                            // that root is not taken for this entry.
                            if (drive_GUID == m_drives[i].m_id)
                            {
                                m_drives[i].m_b_mounted = true;
                            }
                        }
                    }
                    catch { }

                    if (m_drives[i].m_b_mounted == false)
                    {
                        // The drive list is fetched again for each drive not found under its
                        // stored name.
                        List<DriveInfo> drive_temp = diskManager.GetDrives(false);
                        for (int j = 0; j < drive_temp.Count; j++)
                        {
                            // check for existance of this show:
                            try
                            {
                                StreamReader sr = new StreamReader( Path.Combine( Path.Combine( Path.Combine(drive_temp[j].Name , m_directory), m_name), "show_data.xml") );
                                XElement xml_show = XElement.Parse(sr.ReadToEnd());
                                sr.Close();

                                if (new Guid(xml_show.Attribute("GUID").Value) == m_id)
                                {
                                    // New Drive ID
                                    XElement this_drive = xml_show.Element("this_drive");
                                    Guid drive_GUID = new Guid(this_drive.Attribute("GUID").Value);
                                    if (drive_GUID == m_drives[i].m_id)
                                    {
                                        // The entry takes the root where its own copy was found.
                                        m_drives[i].m_drive_name = drive_temp[j].Name;
                                        m_drives[i].m_b_mounted = true;
                                        bFoundDrive = true;
                                        break;
                                    }
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
            catch { }

            // Rewrites every copy so each one stores the new root.
            if (bFoundDrive)
            {
                Save();
            }

            for (int i = 0; i < m_drives.Count; i++)
            {
                if( !m_drives[i].m_b_mounted )
                {
                    return false;
                }
            }

            return true;
        }

        public void Save()
        {
            // One document per drive: all drives are listed in each, and only drive i is written
            // as this_drive, so each copy knows which entry it is.
            for (int i = 0; i < m_drives.Count; i++)
            {
                XElement show = new XElement("show_data");
                if (m_IsDebug)
                {
                    show.SetAttributeValue("IsDebug", m_IsDebug);
                }
                show.SetAttributeValue("GUID", m_id);
                show.SetAttributeValue("recording_filename_format", m_recorded_filename_format);
                // Guid.Empty is not written, so Load reads a missing attribute as no thumbnail
                // drive.
                if (m_dedicated_thumb_drive_id != Guid.Empty)
                {
                    show.SetAttributeValue("dedicated_thumb_drive", m_dedicated_thumb_drive_id);
                }
                for (int j = 0; j < m_drives.Count; j++)
                {
                    XElement drive = (i == j ? new XElement("this_drive") : new XElement("drive"));
                    drive.SetAttributeValue("GUID", m_drives[j].m_id);
                    drive.SetAttributeValue("drive_name", m_drives[j].m_drive_name);
                    // Only inputs above 0 are written; -1 and 0 leave no recording element.
                    if (0 < m_drives[j].m_camA)
                    {
                        XElement recording = new XElement("recording");
                        recording.SetAttributeValue("input", m_drives[j].m_camA);
                        drive.Add(recording);
                    }
                    if (0 < m_drives[j].m_camB)
                    {
                        XElement recording = new XElement("recording");
                        recording.SetAttributeValue("input", m_drives[j].m_camB);
                        drive.Add(recording);
                    }
                    show.Add(drive);
                }

                // A drive that can't be written is skipped and the others are still saved.
                try
                {
                    string file_dir = Path.Combine(Path.Combine(m_drives[i].m_drive_name, m_directory), m_name);
                    Directory.CreateDirectory(file_dir);
                    string file_path = Path.Combine(file_dir, "show_data.xml");
                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.OmitXmlDeclaration = true;
                    using (XmlWriter xw = XmlWriter.Create(file_path, settings))
                    {
                        show.Save(xw);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Rebuilds the drive list in memory only; nothing is written until Save is called.
        /// </summary>
        public void ReconfigureShowDrives(List<ShowDrive> show_drives, string dedicated_thumb_drive_name)
        {
            List<Drive> new_drives = new List<Drive>();
            for (int i = 0; i < show_drives.Count; i++)
            {
                Drive drive = new Drive();
                drive.m_drive_name = show_drives[i].m_drive_name;
                // Looks up names in the new list only, so repeated names share a GUID; the loop
                // below replaces it with the existing one where there is one.
                drive.m_id = GetDriveGuid(new_drives, drive.m_drive_name);
                drive.m_camA = show_drives[i].m_camA;
                drive.m_camB = show_drives[i].m_camB;
                drive.m_b_mounted = true;
                new_drives.Add(drive);
            }

            List<Drive> additional_drives = new List<Drive>();
            for (int i = 0; i < m_drives.Count; i++)
            {
                bool b_new_drive = true;

                for (int j = 0; j < new_drives.Count; j++)
                {
                    if (m_drives[i].m_drive_name.ToLower() == new_drives[j].m_drive_name.ToLower())
                    {
                        // An existing drive keeps its GUID, so copies already on disk still match
                        // it in ValidateDrives.
                        new_drives[j].m_id = m_drives[i].m_id;
                        b_new_drive = false;
                    }
                }
                // Drives left out of show_drives stay in the list, after the new ones, with their
                // inputs cleared, so they keep getting copies but record nothing.
                if (b_new_drive)
                {
                    m_drives[i].m_camA = m_drives[i].m_camB = -1;
                    additional_drives.Add(m_drives[i]);
                }
            }
            foreach (Drive drive in additional_drives)
            {
                new_drives.Add(drive);
            }
            m_drives = new_drives;

            // Cleared first, so a null or empty name, or a recording drive, leaves no thumbnail
            // drive.
            m_dedicated_thumb_drive_id = Guid.Empty;
            if (0 != (dedicated_thumb_drive_name ?? "").Length)
            {
                dedicated_thumb_drive_name = dedicated_thumb_drive_name.ToLower();
                bool b_need_new_drive = true;
                for (int i = 0; i < m_drives.Count; i++)
                {
                    if (dedicated_thumb_drive_name == m_drives[i].m_drive_name.ToLower())
                    {
                        b_need_new_drive = false;
                        if (0 < m_drives[i].m_camA || 0 < m_drives[i].m_camB)
                        {
                            // must NOT recording to this drive
                            m_dedicated_thumb_drive_id = Guid.Empty;
                            break;
                        }
                        m_dedicated_thumb_drive_id = m_drives[i].m_id;
                    }
                }

                if (b_need_new_drive)
                {
                    Drive drive = new Drive();
                    drive.m_drive_name = dedicated_thumb_drive_name;
                    drive.m_id = GetDriveGuid(m_drives, drive.m_drive_name);
                    drive.m_camA = drive.m_camB = -1;
                    drive.m_b_mounted = true;
                    m_dedicated_thumb_drive_id = drive.m_id;
                    m_drives.Add(drive);
                }
            }
        }


        public Guid GUID { get { return m_id; } }
        public string Name { get { return m_name; } }
        public int DriveCount { get { return m_drives.Count; } }

        public string RecordedFilenameFormat { get { return m_recorded_filename_format; } }

        public bool IsDebug { get { return m_IsDebug; } }

        /// <summary>
        /// drive_no is an index into m_drives; an index out of range throws.
        /// </summary>
        public bool IsDriveMounted(int drive_no) { return m_drives[drive_no].m_b_mounted;  }
        /// <summary>
        /// Looks at every drive, mounted or not.
        /// </summary>
        public bool IsInputOfInterest(int input_no)
        {
            for (int i = 0; i < m_drives.Count; i++)
            {
                if (input_no == m_drives[i].m_camA || input_no == m_drives[i].m_camB)
                {
                    return true;
                }
            }
            return false;
        }
        public bool IsDriveRecordingInputNo(int drive_no, int input_no)
        {
            // An unmounted drive never counts as recording.
            if (!m_drives[drive_no].m_b_mounted)
            {
                return false;
            }
            return (input_no == m_drives[drive_no].m_camA || input_no == m_drives[drive_no].m_camB);
        }

        /// <summary>
        /// The session folder on drive drive_no: drive name, then the root-relative m_directory,
        /// then the show name.
        /// </summary>
        public string GetSessionPathOnDrive(int drive_no)
        {
            return Path.Combine(Path.Combine(m_drives[drive_no].m_drive_name, m_directory), m_name);
        }

        /// <summary>
        /// Returns "" when there is no thumbnail drive, when that drive records an input above 0,
        /// or when mountedOnly is set and the drive is unmounted.
        /// </summary>
        public string GetDedicatedThumbnailDrive(bool mountedOnly)
        {
            string ret = "";
            if (m_dedicated_thumb_drive_id != Guid.Empty)
            {
                foreach (Drive drive in m_drives)
                {
                    if (drive.m_id == m_dedicated_thumb_drive_id)
                    {
                        if (0 < drive.m_camA || 0 < drive.m_camB)
                        {
                            // must NOT recording to this drive
                            ret = "";
                            break;
                        }
                        if (!mountedOnly || drive.m_b_mounted)
                        {
                            ret = drive.m_drive_name;
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns new ShowDrive copies, so changing the list doesn't change this show.
        /// </summary>
        public List<ShowDrive> GetShowDrives(bool mountedOnly)
        {
            List<ShowDrive> list = new List<ShowDrive>();
            foreach (Drive drive in m_drives)
            {
                if (!mountedOnly || drive.m_b_mounted)
                {
                    ShowDrive show_drive = new ShowDrive();
                    show_drive.m_drive_name = drive.m_drive_name;
                    show_drive.m_camA = drive.m_camA;
                    show_drive.m_camB = drive.m_camB;
                    list.Add(show_drive);
                }
            }
            return list;
        }

        /// <summary>
        /// Each input above 0 once, sorted ascending; drives (3, 1) and (1, -1) give [1, 3].
        /// </summary>
        public List<int> GetRecordedInputs()
        {
            List<int> camera_list = new List<int>();
            for (int i = 0; i < m_drives.Count; i++)
            {
                if (0 < m_drives[i].m_camA && !camera_list.Exists(n => { return n == m_drives[i].m_camA; }))
                {
                    camera_list.Add(m_drives[i].m_camA);
                }
                if (0 < m_drives[i].m_camB && !camera_list.Exists(n => { return n == m_drives[i].m_camB; }))
                {
                    camera_list.Add(m_drives[i].m_camB);
                }
            }
            camera_list.Sort();
            return camera_list;
        }

        /// <summary>
        /// ValidateDrives runs first, so this can rename drives and rewrite every show_data.xml;
        /// with b_recording_drive set only drives recording an input above 0, or the thumbnail
        /// drive, are listed.
        /// </summary>
        public List<string> GetMountedDrives(bool b_recording_drive)
        {
            ValidateDrives();

            List<string> list = new List<string>();
            for (int i = 0; i < m_drives.Count; i++)
            {
                if (m_drives[i].m_b_mounted)
                {
                    if (!b_recording_drive || 0 < m_drives[i].m_camA || 0 < m_drives[i].m_camB || m_dedicated_thumb_drive_id == m_drives[i].m_id)
                    {
                        list.Add(m_drives[i].m_drive_name);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// The mounted drives as GetMountedDrives(b_recording_drive) lists them; with checkDatasafe, only those
        /// whose volume answers now, so that data is kept only on a drive that is there.
        /// </summary>
        public List<string> GetMountedDrives(bool b_recording_drive = false, bool checkDatasafe = false)
        {
            // A single argument binds to the one-parameter overload, which C# prefers over filling
            // in the optional parameter, so this doesn't call itself.
            List<string> list = GetMountedDrives(b_recording_drive);
            if (checkDatasafe)
            {
                // A drive is removed when DriveInfo reports it not ready or when building the
                // DriveInfo throws.
                list.RemoveAll(drive => { try { return !new DriveInfo(drive).IsReady; } catch { return true; } });
            }
            return list;
        }

        /// <summary>
        /// Inputs above 0 assigned to an unmounted drive and recorded on no mounted drive, each
        /// listed once; input 2 on unmounted D and mounted E is not listed.
        /// </summary>
        public List<int> GetRecordedInputsMissingDrives()
        {
            ValidateDrives();

            List<int> list = new List<int>();
            for (int i = 0; i < m_drives.Count; i++)
            {
                if (!m_drives[i].m_b_mounted)
                {
                    if (0 < m_drives[i].m_camA)
                    {
                        int cam = m_drives[i].m_camA;
                        if (!list.Exists(n => { return n == cam; }))
                        {
                            bool found = false;
                            for (int j = 0; j < m_drives.Count && !found; j++)
                            {
                                found = m_drives[j].m_b_mounted && (cam == m_drives[j].m_camA || cam == m_drives[j].m_camB);
                            }
                            if (!found)
                            {
                                list.Add(cam);
                            }
                        }
                    }
                    if (0 < m_drives[i].m_camB)
                    {
                        int cam = m_drives[i].m_camB;
                        if (!list.Exists(n => { return n == cam; }))
                        {
                            bool found = false;
                            for (int j = 0; j < m_drives.Count && !found; j++)
                            {
                                found = m_drives[j].m_b_mounted && (cam == m_drives[j].m_camA || cam == m_drives[j].m_camB);
                            }
                            if (!found)
                            {
                                list.Add(cam);
                            }
                        }
                    }
                }
            }
            return list;
        }


        /// <summary>
        /// Uses the first mounted drive recording camera_no, formatting {0} as the input and {1} as
        /// the track; returns null when no mounted drive records it.
        /// </summary>
        public string ToNativePath(int camera_no, int track_no)
        {
            for (int drive_no = 0; drive_no < DriveCount; drive_no++)
            {
                 if (IsDriveRecordingInputNo(drive_no, camera_no))
                 {
                     string root_path = GetSessionPathOnDrive(drive_no);
                     string filename = String.Format(m_recorded_filename_format, camera_no, track_no);
                     return Path.Combine(root_path, filename);
                 }
            }
            return null;
        }

        public string ToNativePath(string path, out bool b_not_found)
        {
            b_not_found = false;
            // A "?" token is "?", a 36-character GUID, one separator, then the path below the
            // drive root, the form ToSerializePath writes.
            if( path.StartsWith("?") )
            {
                int white_space_pos;
                string guid_str;

                Guid guid = Guid.Empty;
                // The default GUID text has 36 characters, the length of any GUID written the same
                // way.
                white_space_pos = guid.ToString().Length;




                guid_str = path.Substring(1, white_space_pos);
                Guid drive_guid = new Guid(guid_str);

                for(int i = 0; i < m_drives.Count; i++ )
                {
                    if (drive_guid == m_drives[i].m_id)
                    {
                        // A known drive that is unmounted still gets its path built, with
                        // b_not_found set.
                        b_not_found = !m_drives[i].m_b_mounted;
                        string dir = path.Substring(1 + white_space_pos + 1);
                        dir = Path.Combine(m_drives[i].m_drive_name, dir);
                        return dir;
                    }
                }
                // An unknown drive GUID returns the token unchanged.
                b_not_found = true;
            }
            else if( path.StartsWith("*") )
            {
                // A "*" token is "*", one digit, a separator, then the path below that media
                // directory; e.g. "*1*a.jpg" joins "a.jpg" to the Stills directory.
                int dir_index = path[1] - '0';
                if (0 <= dir_index && dir_index < m_media_directories.Count)
                {
                    string dir = path.Substring(3);
                    dir = Path.Combine(m_media_directories[dir_index], dir);
                    return dir;
                }
                // A digit outside m_media_directories, including any after a plain New, leaves the
                // token unchanged.
                b_not_found = true;
            }
            // Any path that isn't a token is returned as given.
            return path;
        }

        public string ToNativePath(string path)
        {
            bool b_not_found;
            return ToNativePath(path, out b_not_found);
        }

        public string ToSerializePath(string path)
        {
            // Tokens are passed through, so the call can be repeated on an already serialized
            // path.
            if (path.StartsWith("?") || path.StartsWith("*"))
            {
                // leave paths in the correct state
                return path;
            }

            // The result is lowercase in every case, since the path is lowercased before any
            // match.
            path = Path.GetFullPath(path).ToLower();

            // Media directories are tried before drive roots, so "c:\media\clips\show1\a.mov"
            // under Clips directory "c:\media\clips\show1\" becomes "*0*a.mov".
            for (int i = 0; i < m_media_directories.Count; i++)
            {
                if( path.StartsWith( m_media_directories[i]) )
                {
                    string dir = path.Substring( m_media_directories[i].Length );
                    dir = String.Format("*{0}*{1}", i, dir);
                    return dir;
                }
            }

            string drive_name;

            drive_name = Path.GetPathRoot(path);
            drive_name = drive_name.ToLower();
            // A listed drive root gives "?GUID?rest"; e.g. "e:\sessions\x" on the drive with GUID
            // G gives "?G?sessions\x".
            for (int i = 0; i < m_drives.Count; i++)
            {
                if( drive_name == m_drives[i].m_drive_name.ToLower() )
                {
                    string dir = path.Substring( drive_name.Length );
                    dir = String.Format("?{0}?{1}", m_drives[i].m_id, dir);
                    return dir;
                }
            }



            // A path on no listed drive stays an absolute, lowercased path.
            return path;
        }


        /// <summary>
        /// Writes entity into the session folder on each drive where that folder exists; write
        /// failures are skipped and true is always returned.
        /// </summary>
        public bool SaveState(string entity, XElement xml_state)
        {
            for( int drive_no = 0; drive_no < m_drives.Count; drive_no++)
            {
                string dir_name = GetSessionPathOnDrive(drive_no);
                if( Directory.Exists( dir_name ) )
                {
                    string file_name = Path.Combine(dir_name, entity);
                    try {
                        XmlWriterSettings settings = new XmlWriterSettings();
                        settings.OmitXmlDeclaration = true;
                        using (XmlWriter xw = XmlWriter.Create(file_name, settings))
                        {
                            xml_state.Save(xw);
                        }
                    }
                    catch { }
                }
            }
            return true;
        }
        public XElement LoadState(string entity)
        {
            XElement xml_state = null;
            // Reads drives in list order and stops at the first file that parses; returns null if
            // none does.
            for (int i = 0; null==xml_state && i < m_drives.Count; i++)
            {
                string path = Path.Combine(m_drives[i].m_drive_name, m_directory);
                path = Path.Combine(path, m_name);
                path = Path.Combine(path, entity);
                try
                {
                    StreamReader sr = new StreamReader( path );
                    XElement xml = XElement.Parse(sr.ReadToEnd());
                    sr.Close();
                    xml_state = xml;
                }
                catch { }
            }
            return xml_state;
        }
        public void RemoveState(string entity)
        {
            // Deletes entity on every drive; a failed delete is skipped.
            for (int drive_no = 0; drive_no < m_drives.Count; drive_no++)
            {
                string path = Path.Combine(m_drives[drive_no].m_drive_name, m_directory);
                path = Path.Combine(path, m_name);
                path = Path.Combine(path, entity);
                try
                {
                    File.Delete( path );
                }
                catch { }
            }
        }



        /// <summary>
        /// One entry per drive: its GUID, its current root name, up to two input numbers and
        /// whether ValidateDrives found it.
        /// </summary>
        private class Drive
        {
            public Guid m_id;
            public string m_drive_name;
            /// <summary>
            /// -1 marks an unused slot; only values above 0 count as recording anywhere in this
            /// class.
            /// </summary>
            public int m_camA;
            public int m_camB;
            public bool m_b_mounted;
        }

        // attributes
        //
        private Guid m_id;
        /// <summary>
        /// The session path without its root, joined under every drive's root.
        /// </summary>
        private string m_directory; 
        private string m_name;

        private List<Drive> m_drives = new List<Drive>();
        private Guid m_dedicated_thumb_drive_id = Guid.Empty;

        /// <summary>
        /// {0} takes the input number and {1} the track number in ToNativePath.
        /// </summary>
        private string m_recorded_filename_format = "Zennonia_ReplayX_Stream{0}_Track{1}.mov";

        /// <summary>
        /// Filled only by Load; after New it stays empty, so ToSerializePath uses drive tokens
        /// only.
        /// </summary>
        private List<string> m_media_directories = new List<string>();

        private bool m_IsDebug;
    }
}
