/*
 * One PTZ preset slot for a camera. Its thumbnail path comes from the camera's global id, or from
 * the session name and camera index as a fallback. The alias and comment are kept in an XML file
 * beside that thumbnail and mirrored into data-link keys. UpdateThumbnail points the base preset
 * at the image, reloads the metadata, recomputes IsEmpty and republishes the PTZ XML page through
 * Config. SaveSnapshot captures a new image from the camera's switcher input and then runs
 * UpdateThumbnail.
 */
using Components.UI.Config;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.VideoControls;
using Framework.UI;
using Framework.UI.Video;
using Framework.UI.Video.Switcher.Thumbnail;
using System;
using System.IO;
using System.Xml.Linq;

namespace Components.UI.PTZ.Models
{
    public class MemPreset : VideoControls.PresetDock.MemPreset
    {
        private string _title;
        private string _alias;
        private string _comment;
        private bool _dontSaveMetadata = false;
        /// <summary>
        /// A slot counts as empty until UpdateThumbnail finds an image file.
        /// </summary>
        private bool _isEmpty = true;
        
        public MemPreset(int index, string presetSaveName, Camera camera)
            :base(index, presetSaveName, "png")
        {
            // Camera must be assigned before UpdateThumbnail, because the path is built from it.
            Camera = camera;
            UpdateThumbnail();
        }

        public Camera Camera { get; private set; }

        public string Title
        {
            get { return _title; }
            set
            {
                if (value == _title)
                    return;
                _title = value;
                NotifyPropertyChanged("Title");
            }
        }
        public string Alias
        {
            get { return _alias; }
            set
            {
                if (_alias == value) return;
                _alias = value;
                NotifyPropertyChanged("Alias");

                // Keys are one-based: camera index 0 with preset index 2 gives
                // "PTZ1_Preset3_Alias".
                Camera.Model.DataLinkStateData.SetKey("PTZ" + (Camera.Index + 1) + "_Preset" + (Index + 1) + "_Alias", value);
                // During LoadMetadata this save is skipped, so reading the file does not rewrite
                // it.
                SaveMetadata();
            }
        }
        public string Comment
        {
            get { return _comment; }
            set
            {
                if (_comment == value) return;
                _comment = value;
                NotifyPropertyChanged("Comment");

                Camera.Model.DataLinkStateData.SetKey("PTZ" + (Camera.Index + 1) + "_Preset" + (Index + 1) + "_Comment", value);
                SaveMetadata();
            }
        }

        /// <summary>
        /// Each non-empty tag of GlobalId becomes a nested folder, with invalid file-name
        /// characters replaced by '-'. For example, tags {"a","b:c"} give
        /// VideoPresetsConfigDir\Ptz\a\b-c\&lt;Index&gt;.jpg. With no usable tags, the path falls
        /// under the presets folder by session name and camera index.
        /// </summary>
        public string GenerateThumbnailPath()
        {

            var tages = Camera.GlobalId;

            if (tages != null)
            {
                string dir = "";
                char[] invalids = Path.GetInvalidFileNameChars();
                foreach (var tag in tages)
                {
                    string clean = tag;
                    if (!string.IsNullOrEmpty(clean))
                    {
                        foreach (char c in invalids)
                            clean = clean.Replace(c, '-');
                        dir = Path.Combine(dir, clean);
                    }
                }
                if (!string.IsNullOrEmpty(dir))
                {
                    return Path.Combine(DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.VideoPresetsConfigDir),
                        string.Format("Ptz\\{0}\\{1}.jpg", dir, Index));
                }
            }

            return Path.Combine(DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.PresetsSubDir), 
                string.Format("{0}\\Ptz\\{1}\\{2}.jpg", SessionHandler.GetSessionHandler().GetSessionName(), Camera.Index, Index));
        }

        public void LoadMetadata()
        {
            var thumbpath = GenerateThumbnailPath();
            if (string.IsNullOrEmpty(thumbpath))
                return;

            // The flag stops the Alias and Comment setters from saving while they are being
            // loaded. The finally block clears it even on an early return or an error.
            _dontSaveMetadata = true;
            try
            {
                // The metadata file is the thumbnail path with ".xml" appended, for example
                // "3.jpg.xml".
                var metadatapath = thumbpath + ".xml";
                if (!File.Exists(metadatapath))
                    return;
                // Missing elements leave the current values unchanged, and load errors are
                // swallowed.
                var xml = XElement.Load(metadatapath);

                var alias = xml.Element("alias");
                if (alias != null)
                    Alias = alias.Value.ToString();
                var comment = xml.Element("comment");
                if (comment != null)
                    Comment = comment.Value.ToString();
            }
            catch
            {
            }
            finally
            {
                _dontSaveMetadata = false;
            }
        }

        public void SaveMetadata()
        {
            if (_dontSaveMetadata)
                return;

            var thumbpath = GenerateThumbnailPath();
            if (string.IsNullOrEmpty(thumbpath))
                return;

            try
            {
                var metadatapath = thumbpath;
                var metadatadir = Path.GetDirectoryName(metadatapath);
                if (!Directory.Exists(metadatadir))
                    Directory.CreateDirectory(metadatadir);

                // Null values are written as empty elements, and any write error is swallowed.
                var xml = new XElement("metadata",
                    new XElement("alias", Alias ?? string.Empty),
                    new XElement("comment", Comment ?? string.Empty));
                xml.Save(metadatapath + ".xml");
            }
            catch
            {
            }
        }

        public void UpdateThumbnail()
        {
            var thumbnailPath = GenerateThumbnailPath();
            if (string.IsNullOrEmpty(thumbnailPath))
                return;

            DefaultThumbUri = string.Format("file://{0}", thumbnailPath);
            RefreshThumbnail(true);
            // The alias and comment saved beside the thumbnail are read back with it.
            LoadMetadata();

            // IsEmpty is true until an image file exists at the path.
            IsEmpty = string.IsNullOrEmpty(thumbnailPath) || !File.Exists(thumbnailPath);
            
            Config.UpdateXmlPage();
        }

        public void SaveSnapshot()
        {
            var path = GenerateThumbnailPath();
            var dir = Path.GetDirectoryName(path);
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);


            // No snapshot is taken when the camera index has no column or its column has no
            // switcher input number. The directory has already been created by then.
            if (Camera.Index < 0 || Camera.Index >= Config.InputColumns.Length || !Config.InputColumns[Camera.Index].SwitcherInputNumber.HasValue)
                return;

            var col = Config.InputColumns[Camera.Index];

            // VCAM columns are captured as a virtual clip and all others as an input. The callback
            // does nothing if an error is reported.
            var res = VideoControls.TeeManager.SingletonInstance.TakeSnapshot(col.Type == ColumnType.VCAM ? Thumbnail.VideoSourceType.VirtualClip : Thumbnail.VideoSourceType.Input,
                col.SwitcherInputNumber.Value, 
                path, null,
                480, 
                true, true,
                (_path, warning, error, data) =>
                {
                    if (!string.IsNullOrEmpty(error))
                        return;

                    // UpdateThumbnail runs on the UI thread inside a change block, and repeats
                    // until ChangedAndSync returns true for that block.
                    using (var block = new RootViewModel.ChangeBlock(Camera.Model))
                    {
                        do
                        {
                            NetUtilities.InvokeIfNecessary(() =>
                            {
                                UpdateThumbnail();
                            });
                        }
                        while (!Camera.Model.ChangedAndSync(block));
                    }
                    
                }, null);
            
        }

        /// <summary>
        /// The setter is protected and raises notification only when the value changes.
        /// </summary>
        public override bool IsEmpty
        {
            get { return _isEmpty; }
            protected set
            {
                if (_isEmpty == value) return;
                _isEmpty = value;
                NotifyPropertyChanged("IsEmpty");
            }
        }
    }
}
