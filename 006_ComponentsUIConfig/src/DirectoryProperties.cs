using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Components.UI.Config
{
    /// <summary>
    /// Process-wide table of the program's folders by kind, filled from the launcher's directory
    /// tags through SetProperties; a folder is read back with a trailing separator.
    /// </summary>
    public static class DirectoryProperties
    {
        /// <summary>
        /// The kinds that the file browser combines into masks and tests with HasFlag each have a
        /// bit of their own; every other kind has the top bit and a number of its own, so it never
        /// falls inside a mask made of the others. A DDR's content types (DDRModel.UpdateContentTypes:
        /// Clips, Stills as Directory, Titles, AnimationStores) hold the bits of the clip types that
        /// ClipInfoLoader files into them (video as Talent, a still as Means, a title as Title). Clips,
        /// Talent and HighResPreview (the DDR menus' video) are the browser's Video category, Directory,
        /// Means and Image its Still, Wav its Audio, Wipe its Transitions and Title and PSD its Titles (the
        /// names its headers are keyed by), so a DDR's content types are browser categories too.
        /// </summary>
        [Flags]
        public enum ShortcutType : ulong
        {
            None = 1UL << 0,
            Ftp = 1UL << 1,
            KeyFrames = 1UL << 2,
            Logs = 1UL << 3,
            MacrosWfm = 1UL << 4,
            RecentMetadata = 1UL << 5,
            Servers = 1UL << 6,
            Sources = 1UL << 7,
            WorkAreaFiles = 1UL << 8,
            Templates = 1UL << 9,
            InstallLogs = 1UL << 10,
            Defaults = 1UL << 11,
            Still = 1UL << 12,
            Image = Still,
            Audio = 1UL << 14,
            Video = 1UL << 15,
            Title = 1UL << 16,
            Stills = Still,
            Sounds = 1UL << 18,
            GFX = 1UL << 19,
            Titles = Title,
            ShortcutScene = 1UL << 21,
            ShortcutLogos = 1UL << 22,
            HighResPreview = Video,
            Clips = Video,
            iLIVE = GFX,
            TypeCompDMEAnimationEffects = 1UL << 26,
            MOTIONTITLES = Titles,
            MOTIONLAYERS = GFX,
            MEDIA = Video,
            Compositions = LiveSets,
            Animg = GFX,
            WorkingDirectory = 1UL << 32,
            TypeSets = LiveSets,
            Transitions = 1UL << 34,
            Thumbnail = 1UL << 35,
            TITLES = Titles,
            Styles = 1UL << 37,
            SpecificDirectory = 1UL << 38,
            Recent = 1UL << 39,
            Projects = 1UL << 40,
            ProRes = 1UL << 41,
            Playout = 1UL << 42,
            MyTemplates = 1UL << 43,
            Media = Video,
            Macros = 1UL << 45,
            Library = 1UL << 46,
            Font = 1UL << 47,
            Favorite = 1UL << 48,
            ExternalMedia = 1UL << 49,
            Effects = 1UL << 50,
            DS_USER_ANIMATED_EFFECTS = 1UL << 51,
            DSK = 1UL << 52,
            CustomRecordings = 1UL << 53,
            ComputerRoot = 1UL << 54,
            Color = 1UL << 55,
            Clip = 1UL << 56,
            Borders = 1UL << 57,
            AnimatedImage = 1UL << 58,
            AnimatedEffect = 1UL << 59,
            AdobeAfterEffectsFileSystem = 1UL << 60,
            GetSubCategories = 1UL << 61,
            Music = 1UL << 62,
            ANIMATIONS_BACKGROUND = (1UL << 63) | 1,
            AddMedia = MyMediaLocations,
            All_Formats_16 = (1UL << 63) | 3,
            AnimationStores = AnimatedImage | AnimatedEffect,
            Animations = (1UL << 63) | 5,
            Archive = (1UL << 63) | 6,
            Assets = (1UL << 63) | 7,
            AudioDrive = (1UL << 63) | 8,
            AudioStore = (1UL << 63) | 9,
            BVTStyles = (1UL << 63) | 10,
            CG = (1UL << 63) | 11,
            Camera = (1UL << 63) | 12,
            CaptureClips = (1UL << 63) | 13,
            // The browser lists every kind in the folders of a category holding RecentCombined or CaptureCombined
            // (GetFilesPerFolder): its recent folders (Recents) and its my-media locations, where "+" adds folders
            // (DefaultTVINODisplay, AddMedia) and which are saved as the Gallery's on closing.
            CaptureCombined = 1UL << 24,
            CaptureStills = (1UL << 63) | 15,
            ClipsLink = (1UL << 63) | 16,
            Connection = (1UL << 63) | 17,
            CustomTransitions = (1UL << 63) | 18,
            DDRTransition = (1UL << 63) | 19,
            DDrive = (1UL << 63) | 20,
            DO_NOT_USE_THIS = (1UL << 63) | 21,
            DSKBackgroundTransitionPresetChoice = Transitions,
            DSKTransitionPresetChoice = Transitions,
            // 017's playlist transition tiles browse their .trans and .effect files by these (BrowseTransitionPresets).
            DS_TRANSITIONS = Transitions,
            DS_USER_PRESETS = Transitions,
            Data = (1UL << 63) | 26,
            DataDir = (1UL << 63) | 27,
            DefaultTVINODisplay = MyMediaLocations,
            Desktop = (1UL << 63) | 29,
            Directory = Still,
            EFFECTS_BACKGROUND = (1UL << 63) | 31,
            EFFECTS_OVERLAY = (1UL << 63) | 32,
            EffectsFolder = (1UL << 63) | 33,
            Event = (1UL << 63) | 34,
            Exports = (1UL << 63) | 35,
            Files = (1UL << 63) | 36,
            Flares = (1UL << 63) | 37,
            Flow = (1UL << 63) | 38,
            FlowFiles = (1UL << 63) | 39,
            FrameBuffer = (1UL << 63) | 40,
            GFXDrive = (1UL << 63) | 41,
            Gallery = MyMediaLocations,
            Grabs = (1UL << 63) | 43,
            Graphic = (1UL << 63) | 44,
            Graphics = (1UL << 63) | 45,
            HTML = (1UL << 63) | 46,
            IMT = (1UL << 63) | 47,
            ISO = (1UL << 63) | 48,
            ImportArchive = Still,
            InstantMacrosPath = (1UL << 63) | 50,
            LIVESETS = LiveSets,
            Last = (1UL << 63) | 52,
            LensFlare = (1UL << 63) | 53,
            LiveEvents = LiveSets,
            LiveSet = (1UL << 63) | 55,
            // The browser's live sets (.liveset) category, headed by LiveEvents; LIVESETS, the M/E's Compositions and a
            // transition slot's TypeSets are it, as a DSK's transition choices are Transitions and Media and MEDIA Video.
            LiveSets = 1UL << 13,
            Liveset = (1UL << 63) | 57,
            Load_CG = Still,
            LocalFileSystem = (1UL << 63) | 59,
            LocalGeneric = (1UL << 63) | 60,
            Location8 = (1UL << 63) | 61,
            Logo = (1UL << 63) | 62,
            MACROS_PATH = (1UL << 63) | 63,
            Macro = (1UL << 63) | 64,
            Means = Still,
            MixEffect = (1UL << 63) | 67,
            Mixer2DFx = (1UL << 63) | 68,
            MyMediaLocations = CaptureCombined,
            OfxPlugins = (1UL << 63) | 70,
            Original_Media = (1UL << 63) | 71,
            OverlayDataPath = (1UL << 63) | 72,
            PROJECTS = (1UL << 63) | 73,
            PSD = Titles,
            PersistentAnimationBuffer = (1UL << 63) | 75,
            PhotoshopFiles = (1UL << 63) | 76,
            Playlist = (1UL << 63) | 77,
            PlaylistTransitionData = (1UL << 63) | 78,
            PresetsSubDir = (1UL << 63) | 79,
            ProductConfiguration = (1UL << 63) | 80,
            ProgramData = (1UL << 63) | 81,
            ProgramDataAppFamily = (1UL << 63) | 82,
            RecentCombined = 1UL << 23,
            RecentFolders = Recents,
            Recents = RecentCombined,
            Root = (1UL << 63) | 86,
            SCRATCH = (1UL << 63) | 87,
            Session = (1UL << 63) | 88,
            SessionDir = (1UL << 63) | 89,
            SessionRecordings = (1UL << 63) | 90,
            Shortcut = (1UL << 63) | 91,
            ShortcutAudio = (1UL << 63) | 92,
            ShortcutClips = (1UL << 63) | 93,
            ShortcutDataLink = (1UL << 63) | 94,
            ShortcutFavorites = (1UL << 63) | 95,
            ShortcutFrameBuffer = (1UL << 63) | 96,
            ShortcutRecent = (1UL << 63) | 97,
            ShortcutStills = (1UL << 63) | 98,
            ShortcutTitles = (1UL << 63) | 99,
            ShortcutXDVideoFiles = (1UL << 63) | 100,
            ShowInstall = (1UL << 63) | 101,
            Shows = (1UL << 63) | 102,
            Spotlight = (1UL << 63) | 103,
            StillStore = (1UL << 63) | 104,
            Stream = (1UL << 63) | 105,
            TV3DPowerFX = (1UL << 63) | 106,
            Talent = Video,
            TitlesLink = (1UL << 63) | 108,
            Transition = (1UL << 63) | 111,
            TypeCompDME = (1UL << 63) | 112,
            TypeCompDSK = (1UL << 63) | 113,
            Unknown = (1UL << 63) | 114,
            UserData = (1UL << 63) | 115,
            VideoPresetsConfigDir = (1UL << 63) | 116,
            WatchFolderEmergent = (1UL << 63) | 117,
            Wav = Audio,
            Wipe = Transitions,
            ZennoNiaVideo = (1UL << 63) | 120,
            eAppData_local_dir = (1UL << 63) | 122,
            eCapture_dir = (1UL << 63) | 123,
            eLiveSets = (1UL << 63) | 124,
            eMyVideos = (1UL << 63) | 125,
            home = (1UL << 63) | 126,
            sUnknown = (1UL << 63) | 127,
            MediaLocations = MyMediaLocations,
            MyMedia = MyMediaLocations,
            VIDEOS = (1UL << 63) | 130,
            RECENT = (1UL << 63) | 131,
            // A DDR content type: clips whose embedded timecode the player shows (DDR_Floating).
            EmbeddedTimecode = (1UL << 63) | 132,
        }

        private static readonly object m_Lock = new object();
        // Keyed by the kind's lower-case name, so kinds spelled with other letter cases share one
        // folder list; the launcher's singular and plural spellings of a media kind share one too, and so
        // do a kind's other names (Clips, Talent, HighResPreview are Video; Directory, Means, Image are Still; Wav is
        // Audio; Wipe is Transitions; Title, PSD are Titles: any may print).
        private static readonly Dictionary<string, List<string>> m_Directories = new Dictionary<string, List<string>>();
        private static readonly Dictionary<string, string> m_FolderNames = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> m_Synonyms = new Dictionary<string, string>
                                                                            {
                                                                                {"sessions", "sessiondir"},
                                                                                {"video", "clips"},
                                                                                {"clip", "clips"},
                                                                                // The browsers' callers' kinds.
                                                                                {"media", "clips"},
                                                                                {"motiontitles", "titles"},
                                                                                {"ilive", "gfx"},
                                                                                {"motionlayers", "gfx"},
                                                                                {"animg", "gfx"},
                                                                                {"importarchive", "stills"},
                                                                                {"load_cg", "stills"},
                                                                                {"dsktransitionpresetchoice", "transitions"},
                                                                                {"dskbackgroundtransitionpresetchoice", "transitions"},
                                                                                {"ds_transitions", "transitions"},
                                                                                {"ds_user_presets", "transitions"},
                                                                                {"liveevents", "livesets"},
                                                                                {"compositions", "livesets"},
                                                                                {"typesets", "livesets"},
                                                                                {"still", "stills"},
                                                                                {"image", "stills"},
                                                                                {"talent", "clips"},
                                                                                {"means", "stills"},
                                                                                {"highrespreview", "clips"},
                                                                                {"directory", "stills"},
                                                                                {"wav", "audio"},
                                                                                {"wipe", "transitions"},
                                                                                {"title", "titles"},
                                                                                {"psd", "titles"},
                                                                            };
        private static bool m_DirectoriesSet = false;

        public static event EventHandler DirectoriesSet;

        private static string Key(string name)
        {
            string key = name.ToLower();
            return m_Synonyms.ContainsKey(key) ? m_Synonyms[key] : key;
        }

        /// <summary>
        /// Maps a launcher directory tag ("clips", "sessions", ...) to its kind, ignoring case;
        /// an unknown tag gives sUnknown.
        /// </summary>
        public static ShortcutType GetShortcutType(string tag)
        {
            if (!string.IsNullOrEmpty(tag))
            {
                string key = Key(tag);
                foreach (string name in Enum.GetNames(typeof(ShortcutType)))
                {
                    if (name.ToLower() == key)
                    {
                        return (ShortcutType)Enum.Parse(typeof(ShortcutType), name);
                    }
                }
            }
            return ShortcutType.sUnknown;
        }

        public static void SetProperties(ShortcutType type, string path)
        {
            SetProperties(type, path, "");
        }

        /// <summary>
        /// Adds a folder for the kind; the last one set is the kind's folder (GetDirectory), and
        /// all of them are listed by GetDirectories. folderNames ("Videos|Downloads") names
        /// folders beside path that are listed too.
        /// </summary>
        public static void SetProperties(ShortcutType type, string path, string folderNames)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            string key = Key(type.ToString());
            lock (m_Lock)
            {
                if (!m_Directories.ContainsKey(key))
                {
                    m_Directories[key] = new List<string>();
                }
                string directory = WithSeparator(path);
                m_Directories[key].RemoveAll(d => string.Equals(d, directory, StringComparison.OrdinalIgnoreCase));
                m_Directories[key].Add(directory);
                if (!string.IsNullOrEmpty(folderNames))
                {
                    m_FolderNames[key] = folderNames;
                }
            }
        }

        public static void InvokeDirectoriesSet(object sender)
        {
            m_DirectoriesSet = true;
            DirectoriesSet?.Invoke(sender, EventArgs.Empty);
        }

        public static bool IsDirectoriesSet()
        {
            return m_DirectoriesSet;
        }

        /// <summary>
        /// The kind's folder, ending with a separator, or "" when none is set.
        /// </summary>
        public static string GetDirectory(ShortcutType type)
        {
            lock (m_Lock)
            {
                List<string> directories;
                return m_Directories.TryGetValue(Key(type.ToString()), out directories) ? directories.Last() : "";
            }
        }

        public static IEnumerable<string> GetDirectories(ShortcutType type)
        {
            string path = "";
            return GetDirectories(type, ref path);
        }

        /// <summary>
        /// Every folder set for the kind, then the folders named beside them; path receives the
        /// kind's folder.
        /// </summary>
        public static IEnumerable<string> GetDirectories(ShortcutType type, ref string path)
        {
            path = GetDirectory(type);
            string key = Key(type.ToString());
            List<string> result = new List<string>();
            lock (m_Lock)
            {
                if (m_Directories.ContainsKey(key))
                {
                    result.AddRange(m_Directories[key]);
                    if (m_FolderNames.ContainsKey(key))
                    {
                        foreach (string directory in m_Directories[key])
                        {
                            string parent = Path.GetDirectoryName(directory.TrimEnd('\\', '/'));
                            foreach (string name in m_FolderNames[key].Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
                            {
                                string sibling = WithSeparator(Path.Combine(parent ?? "", name));
                                if (!result.Contains(sibling, StringComparer.OrdinalIgnoreCase))
                                {
                                    result.Add(sibling);
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        // The folder to share on the network: the kind's folder without its trailing separator.
        public static string GetShareDirectory(ShortcutType type)
        {
            return GetDirectory(type).TrimEnd('\\', '/');
        }

        public static string GetDrive(ShortcutType type)
        {
            string directory = GetDirectory(type);
            return (directory.Length == 0) ? "" : Path.GetPathRoot(directory);
        }

        /// <summary>
        /// Recordings go to "&lt;kind's folder&gt;\&lt;session&gt;\Capture" (includeSubDir) on each
        /// folder set for the kind; includeParentDir lists the kind's folders themselves.
        /// </summary>
        public static List<string> GetAllRecordDirectories(ShortcutType type, bool includeSubDir, bool includeParentDir)
        {
            List<string> result = new List<string>();
            foreach (string directory in GetDirectories(type))
            {
                if (includeParentDir)
                {
                    result.Add(directory.TrimEnd('\\', '/'));
                }
                if (includeSubDir)
                {
                    result.Add(Path.Combine(directory, SessionHandler.GetSessionHandler().GetSessionName(), "Capture"));
                }
            }
            return result;
        }

        public static List<string> GetAllRecordDirectories(bool includeSubDir)
        {
            return GetAllRecordDirectories(ShortcutType.Clips, includeSubDir, false);
        }

        public static List<string> GetAllRecordDirectoriesForAudio(bool includeSubDir)
        {
            return GetAllRecordDirectories(ShortcutType.Audio, includeSubDir, false);
        }

        public static string GetCaptureDirectory(ShortcutType type)
        {
            return SessionSubDirectory(type, "Capture");
        }

        // The replay program (3Play) captures into the session's capture folder of the kind.
        public static string Get3PlayCaptureDirectory(ShortcutType type)
        {
            return GetCaptureDirectory(type);
        }

        public static string GetImportDirectory(ShortcutType type)
        {
            return SessionSubDirectory(type, "Import");
        }

        public static string GetSavedStreamsDirectory()
        {
            return SessionSubDirectory(ShortcutType.Clips, "Saved Streams");
        }

        // "<kind's folder>\<session>\<name>\", or "" when the kind has no folder
        private static string SessionSubDirectory(ShortcutType type, string name)
        {
            string directory = GetDirectory(type);
            return (directory.Length == 0) ? "" : WithSeparator(Path.Combine(directory, SessionHandler.GetSessionHandler().GetSessionName(), name));
        }

        private static string WithSeparator(string path)
        {
            return (path.EndsWith("\\") || path.EndsWith("/")) ? path : path + Path.DirectorySeparatorChar;
        }
    }

    /// <summary>
    /// Kinds the file browsers' callers name for several categories together: the media categories (Video, Still,
    /// Audio) of 026's Import Media (_UserDefined) and 014's publish bin (MediaLastBrowsedLocation), 017's frame buffer
    /// (which puts no .cgxml in a buffer: a still, and in an animated one live graphics too) and 015's title editor with
    /// animated titles (titles and live graphics). They are not enum members: the browser visits each member inside its
    /// mask as a category of its own, and several together have no extension list.
    /// </summary>
    public static class DirectoryPropertiesAliases
    {
        extension(DirectoryProperties.ShortcutType)
        {
            public static DirectoryProperties.ShortcutType TitlesLogInclude => DirectoryProperties.ShortcutType.Still | DirectoryProperties.ShortcutType.GFX;
            public static DirectoryProperties.ShortcutType Titles_GFX => DirectoryProperties.ShortcutType.Titles | DirectoryProperties.ShortcutType.GFX;
            public static DirectoryProperties.ShortcutType _UserDefined => DirectoryProperties.ShortcutType.Video | DirectoryProperties.ShortcutType.Still | DirectoryProperties.ShortcutType.Audio;
            public static DirectoryProperties.ShortcutType MediaLastBrowsedLocation => DirectoryProperties.ShortcutType._UserDefined;
        }
    }
}
