/*
 * One preset slot that derives its icon, alias and thumbnail path from its filename, and raises
 * PropertyChanged for Filename and IconImageSource. The cut and fade slots are picked by Index 1
 * and 2, or by the literal names "cut" and "fade".
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Media;
using Components.UI.VideoControls;
using Framework.UI.Localization;

namespace Components.UI.Switcher
{
    public class PresetItem : IBinDataItem, INotifyPropertyChanged
    {
        public virtual int Index {get;set;}
        public virtual string Alias {get;set;}
        public virtual string Filename
        {
            get{ return _filename;}
            set
            {
                // An unchanged value returns early, so neither the notification nor the icon
                // lookup runs again.
                if(value == _filename) return;
                _filename = value;

                OnPropertyChanged("Filename");
                // Index is checked before the value, so slot 2 shows the fade icon even if given
                // another file.
                if (Index == 1 || value == "cut")
                    IconImageSource = Onyx_Preset.CutThumbnailSource;
                else if (Index == 2 || value == "fade")
                    IconImageSource = Onyx_Preset.FadeDisabledThumbnailSource;
                else
                {
                    // A null or empty value, or a path with no directory, such as a root, falls to
                    // the placeholder. In that case Alias and ThumbnailFile keep their previous
                    // values.
                    var directory = string.IsNullOrEmpty(value) ? null : Path.GetDirectoryName(value);
                    var name = string.IsNullOrEmpty(value) ? null : Path.GetFileNameWithoutExtension(value);
                    if (directory != null && name != null)
                    {
                        // The thumbnail sits next to the file with a .png extension, so
                        // "C:\fx\wipe.xml" gives "C:\fx\wipe.png" and the alias "wipe".
                        ThumbnailFile = Path.Combine(directory, name + ".png");
                        IconImageSource = Onyx_Preset.GetThumbnailSource(ThumbnailFile, false, false, false);
                        Alias = name;
                    }
                    else
                    {
                        IconImageSource = Onyx_Preset.PlaceHolderThumbnailSource;
                    }
                    
                    
                }
                                    
            }
        }

        /// <summary>
        /// Returns "Cut" for the cut slot. For an empty filename it uses the localized "Fade"
        /// resource, and a name of "fade" or an empty name becomes "Fade". Assignments are ignored.
        /// </summary>
        public virtual string ToolTipText
        {
            get
            {
                if (_filename == "cut") return "Cut";
                else
                {
                    var name = string.IsNullOrEmpty(_filename) ? LocalizedString.GetStringResource("Fade") : Path.GetFileNameWithoutExtension(_filename);
                    if (name.Equals("fade") || string.IsNullOrEmpty(name))
                        name = "Fade";
                    return name;
                }
            }
            set
            {
            }
        }
        public virtual string ThumbnailFile { get; set; }
        public virtual bool CacheThumbnails { get { return true; } }

        public  ImageSource IconImageSource
        {
            get{return _icon;}
            set
            {
                if (_icon == value) return;
                _icon = value;
                OnPropertyChanged("IconImageSource");
            }
        }
        public PresetItem()
        {
            IconImageSource = Onyx_Preset.PlaceHolderThumbnailSource;
        }

        public virtual bool HasConfigure
        {
            get { return false; }
            set
            {
            }
        }
        public virtual bool HasClear
        {
            get { return false; }
            set
            {
            }
        }
        public virtual bool HasAdd
        {
            // Only slots after cut and fade, that is Index 3 and up, report that a file can be
            // added.
            get{ return Index > 2; }
            set
            {
            }
        }

        public virtual void Clear()
        {
        }



        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string prop)
        {
            if(PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        private string _filename;
        private ImageSource _icon;
    }
}
