/*
 * Supplies the configs for three 3Play models and the shared base that turns drive assignments
 * into a recording session. The three concrete classes only return constants, differing in input
 * count (4, 4 and 8), product type, IDs and video formats. ThreePlayBaseConfig holds mutable drive
 * lists, filled by the SetDriveRecordings overloads and emptied by ClearDriveRecordings. They must
 * be filled before CreateNewSession, which checks them and may pick a thumbnail drive, and before
 * CustomizeLauncherScript, which loads or creates the Config2.Show session and writes a record
 * path per input into the launcher XML. The session queries reload the session on each call.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Components.UI.Config;
using FrameWork.Win32Utilities.CLR.Graphics;

namespace Framework.UI.Admin
{
    /// <summary>
    /// The four-input 3PXD440 model. It offers 1080 and 720 at every listed rate, interlaced SD and
    /// NTSC-J, but no 4K, and needs at least a 1600x1050 screen.
    /// </summary>
    public class ThreePlay440Config : ThreePlayBaseConfig
    {
        public override int NumInputs { get { return 4; } }
        override public string Name { get { return "3PXD440"; } }
        override public FrameWork.Versions.Base.CLR.ProductType ProductType { get { return FrameWork.Versions.Base.CLR.ProductType.ProductType_3PXD440; } }
        override public string VerboseName { get { return "3Play 3PXD440"; } }
        override public string GenericName { get { return "3Play"; } }

        override public bool UsesTimecodePanel { get { return true; } }
        override public bool UsesExportMedia { get { return true; } }
        override public bool UsesImportMedia { get { return true; } }
        override public bool UsesSocialMedia { get { return true; } }

        override public bool RequiresLatestSessionType { get { return false; } }
        override public bool UsesAnimationStoreCreator { get { return false; } }

        override public bool Supports4kp60 { get { return false; } }
        override public bool Supports4kp30 { get { return false; } }
        override public bool Supports1080_60p { get { return true; } }
        override public bool Supports1080_30p { get { return true; } }
        override public bool Supports1080_24p { get { return true; } }
        override public bool Supports720_30p { get { return true; } }
        override public bool Supports720_24p { get { return true; } }
        override public bool SupportsInterlacedSd { get { return true; } }
        override public bool SupportsProgressiveSd { get { return false; } }
        override public bool SupportsNtscJ { get { return true; } }

        override public string ProductID { get { return "54"; } }
        override public string UpdateVersion { get { return "76"; } }
        override public string UpdateLevel { get { return "1"; } }

        override public int MinimumResX { get { return 1600; } }
        override public int MinimumResY { get { return 1050; } }

        override public bool SupportsKvm { get { return false; } }

        override public string LauncherScriptPath { get { return "3Play.xml"; } }

        override public string AppSplashPath { get { return "Images/3PLAY_AppSplashScreen.bmp"; } }
        override public string BrandingPath { get { return "Images/3PLAY_Horizontal.PNG"; } }

    }

    /// <summary>
    /// The HDMI variant of the four-input model. Unlike the other two 3Play configs, it turns off
    /// 1080_60p, 1080_24p, 720_24p and interlaced SD, and turns on progressive SD.
    /// </summary>
    public class ThreePlay440HDMIConfig: ThreePlayBaseConfig
    {
        public override int NumInputs { get { return 4; } }
        override public string Name { get { return "3PXD440HDMI"; } }
        override public FrameWork.Versions.Base.CLR.ProductType ProductType { get { return FrameWork.Versions.Base.CLR.ProductType.ProductType_3PXD440_HDMI; } }
        override public string VerboseName { get { return "3Play Mini"; } }
        override public string GenericName { get { return "3Play"; } }

        override public bool UsesTimecodePanel { get { return true; } }
        override public bool UsesExportMedia { get { return true; } }
        override public bool UsesImportMedia { get { return true; } }
        override public bool UsesSocialMedia { get { return true; } }

        override public bool RequiresLatestSessionType { get { return false; } }
        override public bool UsesAnimationStoreCreator { get { return false; } }

        override public bool Supports4kp60 { get { return false; } }
        override public bool Supports4kp30 { get { return false; } }
        override public bool Supports1080_60p { get { return false; } }
        override public bool Supports1080_30p { get { return true; } }
        override public bool Supports1080_24p { get { return false; } }
        override public bool Supports720_30p { get { return true; } }
        override public bool Supports720_24p { get { return false; } }
        override public bool SupportsProgressiveSd { get { return true; } }
        override public bool SupportsInterlacedSd { get { return false; } }
        override public bool SupportsNtscJ { get { return true; } }

        override public string ProductID { get { return "58"; } }
        override public string UpdateVersion { get { return "83"; } }
        override public string UpdateLevel { get { return "1"; } }

        override public int MinimumResX { get { return 1600; } }
        override public int MinimumResY { get { return 1050; } }

        override public bool SupportsKvm { get { return false; } }

        override public string LauncherScriptPath { get { return "3Play.xml"; } }

        override public string AppSplashPath { get { return "Images/3PLAY_AppSplashScreen.bmp"; } }
        override public string BrandingPath { get { return "Images/3PLAY_Horizontal.PNG"; } }

    }

    /// <summary>
    /// The eight-input model. Its formats, screen minimum and paths match ThreePlay440Config; only
    /// the names, product type and IDs differ.
    /// </summary>
    public class ThreePlay830Config : ThreePlayBaseConfig
    {
        public override int NumInputs { get { return 8; } }
        override public string Name { get { return "3PXD4800"; } }
        override public FrameWork.Versions.Base.CLR.ProductType ProductType { get { return FrameWork.Versions.Base.CLR.ProductType.ProductType_3PXD8300; } }
        override public string VerboseName { get { return "3Play 3PXD4800"; } }
        override public string GenericName { get { return "3Play"; } }

        override public bool UsesTimecodePanel { get { return true; } }
        override public bool UsesExportMedia { get { return true; } }
        override public bool UsesImportMedia { get { return true; } }
        override public bool UsesSocialMedia { get { return true; } }

        override public bool RequiresLatestSessionType { get { return false; } }
        override public bool UsesAnimationStoreCreator { get { return false; } }

        override public bool Supports4kp60 { get { return false; } }
        override public bool Supports4kp30 { get { return false; } }
        override public bool Supports1080_60p { get { return true; } }
        override public bool Supports1080_30p { get { return true; } }
        override public bool Supports1080_24p { get { return true; } }
        override public bool Supports720_30p { get { return true; } }
        override public bool Supports720_24p { get { return true; } }
        override public bool SupportsInterlacedSd { get { return true; } }
        override public bool SupportsProgressiveSd { get { return false; } }
        override public bool SupportsNtscJ { get { return true; } }

        override public string ProductID { get { return "48"; } }
        override public string UpdateVersion { get { return "70"; } }
        override public string UpdateLevel { get { return "1"; } }

        override public int MinimumResX { get { return 1600; } }
        override public int MinimumResY { get { return 1050; } }

        override public bool SupportsKvm { get { return false; } }

        override public string LauncherScriptPath { get { return "3Play.xml"; } }

        override public string AppSplashPath { get { return "Images/3PLAY_AppSplashScreen.bmp"; } }
        override public string BrandingPath { get { return "Images/3PLAY_Horizontal.PNG"; } }

    }

    /// <summary>
    /// Holds the defaults shared by the 3Play configs, plus the drive-assignment state and the
    /// session logic. Subclasses must supply NumInputs and whatever else ProductConfig leaves
    /// abstract. Each concrete class above overrides several of these defaults, such as MinimumResX
    /// 1440 and the XD BoilerPlate launcher path.
    /// </summary>
    public abstract class ThreePlayBaseConfig : ProductConfig
    {
        public abstract int NumInputs { get; }
        override public string GenericName { get { return "3Play"; } }

        override public bool UsesTimecodePanel { get { return true; } }
        override public bool UsesImportMedia { get { return true; } }

        override public bool Supports1080_30p { get { return true; } }
        override public bool Supports1080_24p { get { return true; } }
        override public bool Supports720_30p { get { return true; } }
        override public bool Supports720_24p { get { return true; } }
        override public bool SupportsInterlacedSd { get { return true; } }
        override public bool SupportsProgressiveSd { get { return false; } }
        override public int MinimumResX { get { return 1440; } }


        override public string LauncherScriptPath { get { return "XML/XD BoilerPlate.xml"; } }

        override public string AppSplashPath { get { return "Images/3PLAY_AppSplashScreen.bmp"; } }
        override public string BrandingPath { get { return "Images/3PLAY_Horizontal.PNG"; } }

        /// <summary>
        /// Rewrites the launcher XML at launcherPath in place for one session. Each settings
        /// element under record_configs gets the record path and camera number of its input. Inputs
        /// recorded on more than one drive fill the empty slots and reroute the matching ndi tee
        /// outputs. The dedicated thumbnail volume constant is also set. Returns false, without
        /// touching the file, only when no session can be loaded or created; otherwise it returns
        /// true after saving.
        /// </summary>
        public override bool CustomizeLauncherScript(string launcherPath, string sessionPath, string sessionName)
        {
            // The file is read fully and the reader is closed here because the same path is
            // overwritten by the XmlWriter at the end of the method.
            System.IO.StreamReader reader = new System.IO.StreamReader(launcherPath);
            XElement root = XElement.Parse(reader.ReadToEnd());
            reader.Close();

            // These stay null when no replay module has a tee outputs block. The second pass then
            // fills slots without rerouting any channel.
            IEnumerable<XElement> videoOutputs = null;
            IEnumerable<XElement> audioOutputs = null;

            // find the outputs of the replay module's input tee
            foreach (XElement module in root.Descendants("module"))
            {
                // The filename match is case-insensitive through ToLower. Because of the break,
                // only the first replay module that has parameters/input_tee_config/outputs is
                // used.
                if (module.Attribute("filename").Value.ToLower() == "modules2.replay.wpf.dll")
                {
                    XElement parameters = module.Element("parameters");
                    XElement teeConfig = parameters != null ? parameters.Element("input_tee_config") : null;
                    XElement outputs = teeConfig != null ? teeConfig.Element("outputs") : null;

                    if (outputs != null)
                    {
                        XElement video = outputs.Element("video");
                        XElement audio = outputs.Element("audio");

                        // These are lazy element queries, so they see the XML as it is when they
                        // are enumerated in the second pass below.
                        videoOutputs = video.Elements("output");
                        audioOutputs = audio.Elements("output");
                        break;
                    }
                }
            }

            // An existing session is reused. Otherwise a new one is built from the primary and
            // backup lists if any primary drive is set, or else from the per-drive recording list.
            Config2.Show showConfig = Config2.Show.Load(sessionPath, sessionName);

            if (showConfig == null)
            {
                if (m_PrimaryDrives.Count > 0)
                    showConfig = Config2.Show.New(sessionPath, sessionName, m_PrimaryDrives, m_BackupDrives, m_dedicated_thumb_drive_name);
                else
                    showConfig = Config2.Show.New(sessionPath, sessionName, m_recordingDrives, m_dedicated_thumb_drive_name, false);
            }

            // Returning here skips every edit and the save.
            if (showConfig == null)
                return false;

            // Drive state is validated before the per-drive recording and path queries below.
            showConfig.ValidateDrives();

            // Every config element that has a record_configs child is processed on its own, each
            // with fresh extras queues.
            foreach (XElement config in root.Descendants("config"))
            {
                XElement recordConfigs = config.Element("record_configs");

                if (recordConfigs != null)
                {
                    // These are paired queues. Each extra input number is enqueued together with
                    // the session path on the additional drive that records it, so dequeuing both
                    // keeps them matched in the order they were found.
                    Queue<int> extraInputs = new Queue<int>();
                    Queue<string> extraPaths = new Queue<string>();
                    IEnumerable<XElement> settingsList = recordConfigs.Elements("settings");

                    // Settings elements map to inputs by position: the first is input 1, the
                    // second is input 2, and so on.
                    int inputNo = 1;

                    foreach (XElement settings in settingsList)
                    {
                        string drivePath = string.Empty;

                        // Drives are scanned in index order. The lowest-indexed drive recording
                        // this input supplies its main path, and each later one becomes an extra
                        // recording.
                        for (int i = 0; i < showConfig.DriveCount; i++)
                        {
                            if (showConfig.IsDriveRecordingInputNo(i, inputNo))
                            {
                                if (string.IsNullOrEmpty(drivePath))
                                {
                                    drivePath = showConfig.GetSessionPathOnDrive(i);
                                }
                                else
                                {
                                    // input is recorded on more than one drive
                                    extraInputs.Enqueue(inputNo);
                                    extraPaths.Enqueue(showConfig.GetSessionPathOnDrive(i));
                                }
                            }
                        }

                        string recordPath = string.Empty;

                        if (!string.IsNullOrEmpty(drivePath))
                        {
                            // Argument {0} of RecordedFilenameFormat receives the input number and
                            // {1} receives the literal text %d. For example, a format
                            // "cam{0}_{1}.mov" with input 3 gives cam3_%d.mov, which is then
                            // joined onto the drive's session path.
                            string fileName = string.Format(showConfig.RecordedFilenameFormat, inputNo, "%d");
                            recordPath = System.IO.Path.Combine(drivePath, fileName);
                        }

                        // An input that no drive records gets an empty path, which marks its
                        // settings element as a free slot for the second pass.
                        settings.Attribute("path").Value = recordPath;
                        settings.Attribute("camera_num").Value = inputNo.ToString();

                        inputNo++;
                    }

                    // put the extra recordings into the unused record slots
                    int slot = 0;

                    // The second pass re-enumerates the same settings, and slot is the zero-based
                    // position of each one, filled or not. Example: there are four inputs, input 1
                    // is on drives 0 and 1, and input 4 is on none. The first pass leaves slot 3
                    // empty and queues input 1 with drive 1's path. Here slot 3 takes it, the ndi
                    // outputs on channel 3 move to channel 0, and the element gets input 1's file
                    // on drive 1.
                    foreach (XElement settings in settingsList)
                    {
                        // The loop stops once every extra is placed. Extras still queued when the
                        // empty slots run out are discarded with the queues.
                        if (extraInputs.Count == 0)
                            break;

                        if (string.IsNullOrEmpty(settings.Attribute("path").Value))
                        {
                            int extraInput = extraInputs.Dequeue();
                            string extraPath = extraPaths.Dequeue();
                            // Tee output channels are zero-based strings, so the slot index is
                            // compared as text and the extra input is written back as extraInput -
                            // 1.
                            string slotChannel = slot.ToString();

                            if (videoOutputs != null)
                            {
                                foreach (XElement output in videoOutputs)
                                {
                                    // In each list, only the first output that is both on this
                                    // channel and of category ndi is rerouted.
                                    if (slotChannel == output.Attribute("channel").Value && "ndi" == output.Attribute("category").Value)
                                    {
                                        output.Attribute("channel").Value = (extraInput - 1).ToString();
                                        break;
                                    }
                                }
                            }

                            if (audioOutputs != null)
                            {
                                foreach (XElement output in audioOutputs)
                                {
                                    if (slotChannel == output.Attribute("channel").Value && "ndi" == output.Attribute("category").Value)
                                    {
                                        output.Attribute("channel").Value = (extraInput - 1).ToString();
                                        break;
                                    }
                                }
                            }

                            // The naming matches the first pass, but uses the extra input's number
                            // and the extra drive's session path.
                            string fileName = string.Format(showConfig.RecordedFilenameFormat, extraInput, "%d");
                            settings.Attribute("path").Value = System.IO.Path.Combine(extraPath, fileName);
                            settings.Attribute("camera_num").Value = extraInput.ToString();
                        }

                        slot++;
                    }
                }
            }

            // Every define keyed #DEDICATED_THUMB_VOLUME under any constants element gets the
            // session's dedicated thumbnail drive.
            foreach (XElement constants in root.Descendants("constants"))
            {
                foreach (XElement define in constants.Elements("define"))
                {
                    if ("#DEDICATED_THUMB_VOLUME" == define.Attribute("key").Value)
                    {
                        define.Attribute("value").Value = showConfig.GetDedicatedThumbnailDrive(false);
                    }
                }
            }

            // The rewritten file is saved without an XML declaration line and replaces the
            // launcher at launcherPath.
            System.Xml.XmlWriterSettings writerSettings = new System.Xml.XmlWriterSettings();
            writerSettings.OmitXmlDeclaration = true;

            using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(launcherPath, writerSettings))
            {
                root.Save(writer);
            }

            return true;
        }

        /// <summary>
        /// Uniqueness is decided entirely by Config2.Show for the given path and name.
        /// </summary>
        public override bool IsSessionNameUnique(string sessionPath, string sessionName)
        {
            return Components.UI.Config.Config2.Show.IsUniqueName(sessionPath, sessionName);
        }

        /// <summary>
        /// Ignores both arguments and only checks the drive assignments. With primary drives set,
        /// it picks a thumbnail drive and succeeds. Otherwise it succeeds only if some recording
        /// drive has camera A or B above zero, so an empty list or all-zero cameras gives false.
        /// </summary>
        public override bool CreateNewSession(string sessionPath, string sessionName)
        {
            if (m_PrimaryDrives.Count > 0)
            {
                GuessDedicatedThumbnailDrive();
                return true;
            }

            // check if we have any recording drives
            for (int i = 0; i < m_recordingDrives.Count; i++)
            {
                if (m_recordingDrives[i].m_camA > 0 || m_recordingDrives[i].m_camB > 0)
                    return true;
            }

            return false;
        }


        /// <summary>
        /// Returns the session folder on each mounted drive, in drive index order. The list is
        /// empty when the session cannot be loaded.
        /// </summary>
        public override List<string> GetDiskSpanningPaths(string sessionPath, string sessionName)
        {
            List<string> result = new List<string>();
            Config2.Show showConfig = Config2.Show.Load(sessionPath, sessionName);

            if (showConfig != null)
            {
                showConfig.ValidateDrives();

                for (int i = 0; i < showConfig.DriveCount; i++)
                {
                    if (showConfig.IsDriveMounted(i))
                    {
                        result.Add(showConfig.GetSessionPathOnDrive(i));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// A session that cannot be loaded counts as fully mounted; otherwise the result of
        /// ValidateDrives is the answer.
        /// </summary>
        public override bool AreAllSpannedDisksMounted(string sessionPath, string sessionName)
        {
            Config2.Show showConfig = Config2.Show.Load(sessionPath, sessionName);

            if (showConfig == null)
                return true;

            return showConfig.ValidateDrives();
        }

        public override bool CanUseMultidrive()
        {
            return true;
        }

        /// <summary>
        /// Entries are keyed by the lowercased drive root. A second call for the same root replaces
        /// its two camera numbers instead of adding an entry, so each root added here appears once
        /// in m_recordingDrives.
        /// </summary>
        public void SetDriveRecordings(string driveRoot, int cameraA, int cameraB)
        {
            driveRoot = driveRoot.ToLower();

            // update existing
            for (int i = 0; i < m_recordingDrives.Count; i++)
            {
                if (driveRoot == m_recordingDrives[i].m_drive_name)
                {
                    m_recordingDrives[i].m_camA = cameraA;
                    m_recordingDrives[i].m_camB = cameraB;

                    return;
                }
            }

            // create new
            Config2.ShowDrive entry = new Config2.ShowDrive();

            entry.m_drive_name = driveRoot;
            entry.m_camA = cameraA;
            entry.m_camB = cameraB;

            m_recordingDrives.Add(entry);
        }

        //Used for mundane drive assignments
        public void SetDriveRecordings(int cameraA, int cameraB, string driveRoot, bool primary)
        {
            // This overload fills the primary or backup list, chosen by the flag, and is keyed by
            // the camera pair rather than the drive. Calling with cameras (1, 2) and "E:\" and
            // then (1, 2) and "F:\" leaves one entry whose drive is "f:\".
            List<Config2.ShowDrive> drives = primary ? m_PrimaryDrives : m_BackupDrives;

            // update existing
            for (int i = 0; i < drives.Count; i++)
            {
                if (drives[i].m_camA == cameraA && drives[i].m_camB == cameraB)
                {
                    drives[i].m_drive_name = driveRoot.ToLower();
                    return;
                }
            }

            // create new
            Config2.ShowDrive entry = new Config2.ShowDrive();

            entry.m_camA = cameraA;
            entry.m_camB = cameraB;
            entry.m_drive_name = driveRoot.ToLower();

            drives.Add(entry);
        }

        /// <summary>
        /// Chooses the first non-network drive from DiskManager that is not a primary drive
        /// recording camera A or B, comparing names in lower case, and stores that drive's
        /// lowercased name. It searches only when no backup drives are set; otherwise, or when
        /// every drive is excluded, the name stays empty. Example: with drives d:\ and e:\, where
        /// d:\ is a primary drive for camera 1, the result is e:\. A primary drive with both
        /// cameras at 0 stays eligible.
        /// </summary>
        private void GuessDedicatedThumbnailDrive()
        {
            // Resetting first ensures that an earlier choice never survives a call that finds no
            // candidate.
            m_dedicated_thumb_drive_name = "";
            if (m_BackupDrives.Count == 0)
            {
                foreach (System.IO.DriveInfo driveInfo in Config2.DiskManager.Inst.GetDrives(true))
                {
                    if (driveInfo.DriveType != System.IO.DriveType.Network)
                    {
                        string lowerCaseDriveName = driveInfo.Name.ToLower();
                        bool candidate = true;

                        for (int i = 0; i < m_PrimaryDrives.Count && candidate; i++)
                        {
                            if (lowerCaseDriveName == m_PrimaryDrives[i].m_drive_name.ToLower())
                            {
                                if (m_PrimaryDrives[i].m_camA > 0 || m_PrimaryDrives[i].m_camB > 0)
                                {
                                    candidate = false;
                                }
                            }
                        }
                        if (candidate)
                        {
                            m_dedicated_thumb_drive_name = lowerCaseDriveName;
                            break;
                        }
                    }
                }
            }

        }

        // clear out existing drive names
        public void ClearDriveRecordings()
        {
            // Resets all drive state, including the thumbnail choice, so the next round of
            // SetDriveRecordings calls starts from empty lists.
            m_PrimaryDrives.Clear();
            m_BackupDrives.Clear();

            m_recordingDrives.Clear();

            m_dedicated_thumb_drive_name = "";
        }

        /// <summary>
        /// The lowercased name of the thumbnail drive picked by GuessDedicatedThumbnailDrive, or
        /// empty. It is passed to Config2.Show.New when a session is created.
        /// </summary>
        private string m_dedicated_thumb_drive_name = "";
        /// <summary>
        /// Per-drive camera assignments from the first SetDriveRecordings overload. New sessions
        /// use them only when no primary drives are set.
        /// </summary>
        private List<Config2.ShowDrive> m_recordingDrives = new List<Config2.ShowDrive>();
        /// <summary>
        /// Primary and backup assignments from the second overload, with one entry per camera pair
        /// in each list. Any primary entry switches session creation to these two lists.
        /// </summary>
        private List<Config2.ShowDrive> m_PrimaryDrives = new List<Config2.ShowDrive>();
        private List<Config2.ShowDrive> m_BackupDrives = new List<Config2.ShowDrive>();

    }

}
