/*
 * A WPF control that stands for one transition preset and shows its thumbnail. Setting Path runs
 * OnPathChanged, which resets the audio and duration fields, reads effect or transition preset
 * files as XML to find audio file names and a duration, and then calls UpdateIcon. UpdateIcon
 * passes the fade, cut and placeholder flags and the thumbnail path to GetThumbnailSource. That
 * method picks a built-in icon or loads a PNG file, keeping loaded files in a static cache shared
 * by all instances. IsFade and IsCut clear Path and force their fixed icons. The static HasCut
 * flag chooses the first icon when the control is initialized.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

using Framework.UI;

namespace Components.UI.VideoControls
{
    public partial class Onyx_Preset : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// ThumbnailPath swaps the preset's extension for this one, so the icon is looked for
        /// beside the preset file.
        /// </summary>
        public const string IconExtension = ".png";
        /// <summary>
        /// Built-in icons are loaded once from the assembly's resources and shared by every
        /// instance; Fade.png backs both the default and the fade icon.
        /// </summary>
        public static BitmapImage DefaultLivesetThumbnailSource = new BitmapImage(new Uri("pack://application:,,,/Components.UI.VideoControls;component/Images/2 Layer.png", UriKind.Absolute));
        public static BitmapImage DefaultThumbnailSource = new BitmapImage(new Uri("pack://application:,,,/Components.UI.VideoControls;component/Images/Fade.png", UriKind.Absolute));
        public static BitmapImage CutThumbnailSource = new BitmapImage(new Uri("pack://application:,,,/Components.UI.VideoControls;component/Images/Cut.png", UriKind.Absolute));
        public static BitmapImage FadeThumbnailSource = new BitmapImage(new Uri("pack://application:,,,/Components.UI.VideoControls;component/Images/Fade.png", UriKind.Absolute));
        public static BitmapImage FadeDisabledThumbnailSource = new BitmapImage(new Uri("pack://application:,,,/Components.UI.VideoControls;component/Images/FadeDisabled.png", UriKind.Absolute));
        public static BitmapImage PlaceHolderThumbnailSource = new BitmapImage(new Uri("pack://application:,,,/Components.UI.VideoControls;component/Images/PlaceHolder.png", UriKind.Absolute));

        public static readonly DependencyProperty PathProperty = DependencyProperty.RegisterAttached("Path", typeof(string), typeof(Onyx_Preset), new UIPropertyMetadata(null, new PropertyChangedCallback(OnPathChanged)));
        public static readonly DependencyProperty HasAudioProperty = DependencyProperty.Register("HasAudio", typeof(bool), typeof(Onyx_Preset), new UIPropertyMetadata(false));
        public static readonly DependencyProperty IsPlaceHolderProperty = DependencyProperty.Register("IsPlaceHolder", typeof(bool), typeof(Onyx_Preset), new UIPropertyMetadata(false, DP_IsPlaceHolderChanged));
        /// <summary>
        /// Each new control starts with the placeholder icon until OnInitialized replaces it.
        /// </summary>
        public static readonly DependencyProperty ThumbnailSourceProperty = DependencyProperty.Register("ThumbnailSource", typeof(ImageSource), typeof(Onyx_Preset), new UIPropertyMetadata(PlaceHolderThumbnailSource));

        /// <summary>
        /// Keyed by full thumbnail path and never pruned, so an icon file changed on disk after its
        /// first load keeps showing the old image.
        /// </summary>
        private static Dictionary<string, ImageSource> _cachedImages = new Dictionary<string, ImageSource>();

        /// <summary>
        /// Being static, this flag changes the starting icon of every control initialized after it
        /// is set.
        /// </summary>
        public static bool HasCut = false; // this preset file type has a cut capability and we don't need a pseudo icon

        private bool _isFade = false;
        public event PropertyChangedEventHandler PropertyChanged;

        private bool _isCut = false;

        public Onyx_Preset()
        {
            InitializeComponent();
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            if (HasCut)
            {
                ThumbnailSource = CutThumbnailSource;
            }
            else
            {
                ThumbnailSource = DefaultThumbnailSource;
            }

            // Raises the INotifyPropertyChanged event as well as the dependency-property change
            // that the assignment above already caused.
            OnPropertyChanged("ThumbnailSource");
        }

        public ImageSource ThumbnailSource
        {
            get { return (ImageSource)GetValue(ThumbnailSourceProperty); }
            set { SetValue(ThumbnailSourceProperty, value); }
        }

        public bool IsFade
        {
            get
            { return _isFade; }
            set
            {
                _isFade = value;

                // _isFade is set first, so GetObjValue turns this Path assignment into empty; if
                // Path was non-empty, OnPathChanged queues UpdateIcon, which also picks the fade
                // icon. Setting false leaves Path and the icon as they are.
                if (value)
                {
                    Path = "";
                    ThumbnailSource = FadeDisabledThumbnailSource;
                }
            }

        }

        public bool IsCut
        {
            get
            { return _isCut; }
            set
            {
                _isCut = value;

                if (value)
                {
                    Path = "";
                    ThumbnailSource = CutThumbnailSource;
                }
            }
        }

        public bool IsPlaceHolder
        {
            get { return (bool)GetValue(IsPlaceHolderProperty); }
            set
            {
                SetValue(IsPlaceHolderProperty, value);
            }
        }

        public string Path
        {
            get
            { return (string)GetValue(PathProperty); }

            // Only assignments through this wrapper go through GetObjValue; WPF bindings and XAML
            // set the dependency property directly and skip it.
            set
            { SetValue(PathProperty, GetObjValue(value)); }
        }

        private object GetObjValue(string value)
        {
            if (IsFade)
                return string.Empty;

            if (IsCut)
                return string.Empty;

            return value;
        }

        public string ThumbnailPath
        {
            get
            {
                if (string.IsNullOrEmpty(Path))
                    return null;

                // For example, C:\p\wipe.trans gives C:\p\wipe.png.
                return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Path), System.IO.Path.GetFileNameWithoutExtension(Path) + IconExtension);
            }
        }

        public bool HasAudio
        {
            get { return (bool)GetValue(HasAudioProperty); }
            set
            {
                SetValue(HasAudioProperty, value);
            }
        }

        public string AudioPathFwd
        { get; set; }

        public string AudioPathRev
        { get; set; }

        public double Duration
        { get; set; }

        protected static void OnPathChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            Onyx_Preset This = o as Onyx_Preset;
            if (This == null)
                return;

            // Defaults are restored before parsing, so a path that is not an effect or transition
            // file, or one whose file is missing, ends with no audio and a duration of 1 second.
            This.AudioPathFwd = string.Empty;
            This.AudioPathRev = string.Empty;
            This.Duration = 1.0d;
            This.HasAudio = false;

            if (!string.IsNullOrEmpty(This.Path))
            {
                // The trailing separator lets attribute values be appended directly; for example,
                // C:\p\x.effect with file_name a.wav gives C:\p\a.wav.
                string presetFolder = System.IO.Path.GetDirectoryName(This.Path) + "\\";


                string extensionName = System.IO.Path.GetExtension(This.Path);
                // A path with no extension returns here, before UpdateIcon and the TransitionName
                // notification run.
                if (string.IsNullOrEmpty(extensionName))
                    return;


                // The test ignores case and matches any extension that contains the text, such as
                // .effect or .transition.
                if (extensionName.ToLower().Contains("effect") || extensionName.ToLower().Contains("trans"))
                {
                    // Any load or parse error is swallowed, and the values set before the failure
                    // are kept.
                    try
                    {

                        XElement presetRootElement = null;
                        if (File.Exists(This.Path))
                            presetRootElement = XElement.Load(This.Path);

                        // Audio
                        if (presetRootElement != null)
                        {
                            // Each matching audio element overwrites the earlier value, so the
                            // last non-empty name wins.
                            foreach (XElement element in presetRootElement.Descendants("audio"))
                            {
                                if (element.Attribute("file_name") != null && !string.IsNullOrEmpty(element.Attribute("file_name").Value))
                                    This.AudioPathFwd = presetFolder + element.Attribute("file_name").Value;

                                if (element.Attribute("file_name_rev") != null && !string.IsNullOrEmpty(element.Attribute("file_name_rev").Value))
                                    This.AudioPathRev = presetFolder + element.Attribute("file_name_rev").Value;
                            }

                            foreach (XElement element in presetRootElement.Descendants("duration"))
                            {
                                if (element.Attribute("seconds") != null && !string.IsNullOrEmpty(element.Attribute("seconds").Value))
                                {
                                    double t = 1.0d;
                                    // Duration is replaced only when the conversion reports
                                    // success; when there are several duration elements, the last
                                    // one that converts wins.
                                    if (FixedConvert.ToDoubleTry(element.Attribute("seconds").Value, out t))
                                        This.Duration = t;
                                }
                            }

                        }

                        // HasAudio is set true here when either audio path was found.
                        if (!string.IsNullOrEmpty(This.AudioPathFwd) || !string.IsNullOrEmpty(This.AudioPathRev))
                            This.HasAudio = true;
                    }
                    catch
                    {
                    }
                }
            }

            // This runs for an empty Path too, so clearing Path switches the icon to the fade,
            // cut, placeholder or default image.
            This.UpdateIcon();
            This.OnPropertyChanged("TransitionName");
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public static ImageSource GetThumbnailSource(string thumbnailPath, bool fade = false, bool cut = false, bool placeHolder = false)
        {
            // Flags win in the order fade, cut, placeholder; only when all three are false is a
            // file looked at.
            if (fade)
                return Onyx_Preset.FadeDisabledThumbnailSource;

            if (cut)
                return Onyx_Preset.CutThumbnailSource;

            if (placeHolder)
                return Onyx_Preset.PlaceHolderThumbnailSource;

            // UNC paths are never read; they get the default icon, as do empty and missing paths.
            if (IoPathUtilities.PathIsUNC(thumbnailPath)
                    || string.IsNullOrEmpty(thumbnailPath) || !File.Exists(thumbnailPath))
                return DefaultThumbnailSource;

            if (_cachedImages.ContainsKey(thumbnailPath))
                return _cachedImages[thumbnailPath];

            try
            {
                var t = new BitmapImage();
                t.BeginInit();
                t.CacheOption = BitmapCacheOption.None;
                // IgnoreImageCache makes WPF decode the file again instead of reusing its own
                // URI-keyed cache. A load that throws is not added to the cache, so the next call
                // tries again.
                t.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                t.UriSource = new Uri(thumbnailPath);
                t.EndInit();
                _cachedImages.Add(thumbnailPath, t);

                return t;
            }
            catch
            {
                return DefaultThumbnailSource;
            }
        }

        private void UpdateIcon()
        {
            // Path and the placeholder flag are captured now, but IsFade and IsCut are read only
            // when the delegate runs.
            string thumbnailPath = ThumbnailPath;
            bool placeHolder = this.IsPlaceHolder;
            NetUtilities.BeginInvokeIfNecessary(() =>
            {
                ThumbnailSource = GetThumbnailSource(thumbnailPath, IsFade, IsCut, placeHolder);
            });
        }

        protected virtual void OnIsPlaceHolderChanged()
        {
            UpdateIcon();
        }

        /// <summary>
        /// The property is registered with this class as its owner, so the cast is expected to find
        /// an Onyx_Preset.
        /// </summary>
        private static void DP_IsPlaceHolderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Onyx_Preset)d).OnIsPlaceHolderChanged();
        }
    }
}
