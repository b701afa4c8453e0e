/*
 * Models a local media file as a source and drives a playback Player for it. Each playback method
 * opens a change block on the player's owner and repeats its assignments until ChangedAndSync
 * returns true. Ids come from a static counter shared by all instances. The thumbnail starts out
 * unset or as the default image, and the thumbnail generator fills it in later through MediaThumb.
 */
using System;
using System.IO;
using Framework.UI.Video;
using Framework.UI.Video.Playback;
using Framework.UI.Localization;
using Framework.UI.Video.Recordings;

namespace Components.UI.Ext
{
    public class MediaFileModel : ExternalSourceModel
    {
        /// <summary>
        /// Name keeps the extension while the display label drops it: a path ending in clip.mp4
        /// gives Name clip.mp4 and label clip. This constructor leaves MediaThumb null, so
        /// Thumbnail reads null until one is set.
        /// </summary>
        public MediaFileModel(String path)
        {
            Path = path;
            Name = System.IO.Path.GetFileName(path);
            Id = m_globalIndex++;
            DisplayCategory = LocalizedString.GetStringResource("Local");
            DisplayItemLabel = System.IO.Path.GetFileNameWithoutExtension(path);

            InputSourceType = InputSourceType.MediaSource;
            IsVideoSource = true;
        }

        /// <summary>
        /// Unlike the one-argument constructor, this starts with the default image as the
        /// thumbnail, stores the hardware input number, and leaves IsVideoSource false.
        /// </summary>
        public MediaFileModel(String path, int id, int localHardwareInNumber = 0)
        {
            Path = path;
            Name = System.IO.Path.GetFileName(path);
            Id = m_globalIndex++;
            m_HasThumbnail = false;
            m_MediaThumb = DefaultThumbnail;
            DisplayCategory = LocalizedString.GetStringResource("Local");
            DisplayItemLabel = System.IO.Path.GetFileNameWithoutExtension(path);
            InputSourceType = InputSourceType.MediaSource;
            LocalHardwareInNumber = localHardwareInNumber;
        }

        /// <summary>
        /// Leaves Path null, so AddThumbnail does nothing for a model built this way.
        /// </summary>
        public MediaFileModel()
        {
            InputSourceType = InputSourceType.MediaSource;
        }

        public void SetPlayerFileName(Player player)
        {
            using (RootViewModel.ChangeBlock block = new RootViewModel.ChangeBlock(player.Owner))
            {
                // The body runs again whenever ChangedAndSync returns false, so it must stay
                // repeatable; it only assigns fixed values.
                do
                {
                    if (player != null)
                    {
                        if (player.FileName != Path)
                        {
                            player.FileName = Path;
                        }
                        // Resend is set even when the file name was already equal to Path.
                        player.Resend = true;
                    }
                } while (!player.Owner.ChangedAndSync(block));
            }
        }

        public void PlayerPlay(Player player)
        {
            using (RootViewModel.ChangeBlock block = new RootViewModel.ChangeBlock(player.Owner))
            {
                do
                {
                    if (player != null)
                    {
                        player.Play = true;
                    }
                } while (!player.Owner.ChangedAndSync(block));
            }
        }

        public void PlayerStop(Player player)
        {
            using (RootViewModel.ChangeBlock block = new RootViewModel.ChangeBlock(player.Owner))
            {
                do
                {
                    if (player != null)
                    {
                        // Stop and Recue are written inside the same block, so they go through the
                        // same ChangedAndSync check together.
                        player.Stop = true;
                        player.Recue = true;
                    }
                } while (!player.Owner.ChangedAndSync(block));
            }
        }

        /// <summary>
        /// Queues this model with the generator only when it has a path and no thumbnail yet.
        /// </summary>
        public void AddThumbnail()
        {
            if(!String.IsNullOrEmpty(Path) && !HasThumbnail)
                ThumbnailGenerator.Instance.Add(this);

        }
        public string Path 
        { 
            get; 
            private set; 
        }
        public int Id
        {
            get;
            private set;
        }
        /// <summary>
        /// Starts at 1 and is shared by all instances, so the first model created gets Id 1, the
        /// next 2, and so on within the process.
        /// </summary>
        static private int m_globalIndex = 1;

        private bool m_HasThumbnail;
        public bool HasThumbnail
        {
            get { return m_HasThumbnail; }
            set
            {
                if (m_HasThumbnail == value)
                    return;
                m_HasThumbnail = value;
                NotifyPropertyChanged("HasThumbnail");
                
            }
        }


        private System.Windows.Media.ImageSource m_MediaThumb;
        /// <summary>
        /// Also raises Thumbnail, because that getter returns this field, which keeps bindings on
        /// either name in step.
        /// </summary>
        public System.Windows.Media.ImageSource MediaThumb
        {
            get { return m_MediaThumb; }
            set
            {
                if (m_MediaThumb == value)
                    return;
                m_MediaThumb = value;
                NotifyPropertyChanged("MediaThumb");
                NotifyPropertyChanged("Thumbnail");
            }
        }
        private ClipModel m_Clip;
        public ClipModel Clip
        {
            get { return m_Clip; }
            set
            {
                if (m_Clip == value)
                    return;
                m_Clip = value;
                NotifyPropertyChanged("Clip");
            }
        }

	
        public override System.Windows.Media.ImageSource Thumbnail
        {
            get { return MediaThumb; }
        }
    }
}
