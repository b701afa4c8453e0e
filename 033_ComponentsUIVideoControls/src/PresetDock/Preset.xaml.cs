using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Components.UI.Config;
using Microsoft.Win32;

namespace Components.UI.VideoControls.PresetDock
{
    /// <summary>
    /// One slot of a PresetDock (Preset0 to Preset19). Its XML file and thumbnail live in the session
    /// directory, under presets\&lt;tab&gt;\&lt;slot name&gt;, where the tab is the nearest
    /// I_TabWithPresets above the dock; the tab saves into and loads from that file.
    /// </summary>
    public partial class Preset : UserControl
    {
        public const string XmlExtension = ".xml";
        public const string ThumbExtension = ".png";

        public static readonly DependencyProperty NametagProperty =
            DependencyProperty.Register("Nametag", typeof(string), typeof(Preset), new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public string Nametag
        {
            get { return (string)GetValue(NametagProperty); }
            set { SetValue(NametagProperty, value); }
        }

        public static readonly DependencyProperty ExistsOnDiskProperty =
            DependencyProperty.Register("ExistsOnDisk", typeof(bool), typeof(Preset), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public bool ExistsOnDisk
        {
            get { return (bool)GetValue(ExistsOnDiskProperty); }
            set { SetValue(ExistsOnDiskProperty, value); }
        }

        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(Preset), new PropertyMetadata(false));
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public static readonly DependencyProperty IsPlayingProperty =
            DependencyProperty.Register("IsPlaying", typeof(bool), typeof(Preset), new PropertyMetadata(false));
        public bool IsPlaying
        {
            get { return (bool)GetValue(IsPlayingProperty); }
            set { SetValue(IsPlayingProperty, value); }
        }

        public static readonly DependencyProperty ThumbnailImageSourceProperty =
            DependencyProperty.Register("ThumbnailImageSource", typeof(ImageSource), typeof(Preset), new PropertyMetadata(null));
        public ImageSource ThumbnailImageSource
        {
            get { return (ImageSource)GetValue(ThumbnailImageSourceProperty); }
            set { SetValue(ThumbnailImageSourceProperty, value); }
        }

        /// <summary>True while DeletePreset runs, so the dock raises no preview switch for it.</summary>
        public bool IsDeleting { get; private set; }

        public bool IsOnRight { get; private set; }

        public Preset()
        {
            InitializeComponent();
            Loaded += (s, e) => LoadThumbnailFromDisk();
        }

        public PresetDock Dock { get { return FindAncestor<PresetDock>(this); } }

        /// <summary>The nearest element above the dock that saves into and loads from presets.</summary>
        public I_TabWithPresets AncestorTab { get { return ancestorTab ?? FindAncestor<I_TabWithPresets>(this); } }

        /// <summary>The name of AncestorTab's element: the folder of its presets and its session key.</summary>
        public string AncestorTabElement
        {
            get
            {
                FrameworkElement tab = AncestorTab as FrameworkElement;
                return tab == null ? null : (string.IsNullOrEmpty(tab.Name) ? tab.GetType().Name : tab.Name);
            }
        }

        /// <summary>Null until the slot sits under a tab.</summary>
        public string Filename
        {
            get
            {
                string tab = AncestorTabElement;
                if (string.IsNullOrEmpty(tab))
                    return null;
                return Path.Combine(SessionHandler.GetSessionHandler().GetDirectory(), "presets", tab, Name + XmlExtension);
            }
        }

        public string ThumbnailFilename
        {
            get { return Filename == null ? null : Path.ChangeExtension(Filename, ThumbExtension); }
        }

        public void SetOnRight(bool right)
        {
            IsOnRight = right;
        }

        public void SetPresetThumbnailSource(ImageSource source)
        {
            ThumbnailImageSource = source;
        }

        public void SaveThumbnailToDisk()
        {
            BitmapSource bitmap = ThumbnailImageSource as BitmapSource;
            string file = ThumbnailFilename;
            if (bitmap == null || file == null)
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (FileStream stream = File.Create(file))
            {
                encoder.Save(stream);
            }
        }

        public void DeleteThumbnailFromDisk()
        {
            string file = ThumbnailFilename;
            if (file != null && File.Exists(file))
                File.Delete(file);
        }

        /// <summary>Reads whether the preset file exists and its thumbnail, without holding the file open.</summary>
        public void LoadThumbnailFromDisk()
        {
            string file = Filename;
            ExistsOnDisk = file != null && File.Exists(file);
            string thumb = ThumbnailFilename;
            if (thumb == null || !File.Exists(thumb))
            {
                ThumbnailImageSource = null;
                return;
            }
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.UriSource = new Uri(thumb);
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
            image.EndInit();
            image.Freeze();
            ThumbnailImageSource = image;
        }

        /// <summary>Removes the preset's file and thumbnail; a selected preset tells the dock it lost its content.</summary>
        public void DeletePreset()
        {
            IsDeleting = true;
            try
            {
                string file = Filename;
                if (file != null && File.Exists(file))
                    File.Delete(file);
                DeleteThumbnailFromDisk();
                ThumbnailImageSource = null;
                ExistsOnDisk = false;
                Nametag = "";

                PresetDock dock = Dock;
                if (Deleted != null)
                    Deleted(this, EventArgs.Empty);
                if (dock != null)
                {
                    dock.NotifyPresetDeleted(this);
                    if (IsSelected)
                        dock.TriggerCurrentPresetDeleted();
                }
            }
            finally
            {
                IsDeleting = false;
            }
        }

        /// <summary>Takes the preset file at path (and its thumbnail beside it), then reloads a selected preset.</summary>
        public void ImportPath(string path)
        {
            string file = Filename;
            if (file == null || string.IsNullOrEmpty(path) || !File.Exists(path))
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.Copy(path, file, true);
            string thumb = Path.ChangeExtension(path, ThumbExtension);
            if (File.Exists(thumb))
                File.Copy(thumb, ThumbnailFilename, true);
            else
                DeleteThumbnailFromDisk();
            if (string.IsNullOrEmpty(Nametag))
                Nametag = Path.GetFileNameWithoutExtension(path);
            LoadThumbnailFromDisk();
            Reload();
            if (Imported != null)
                Imported(this, EventArgs.Empty);
        }

        /// <summary>Writes the preset file (and its thumbnail beside it) to path.</summary>
        public void ExportToPath(string path)
        {
            string file = Filename;
            if (PreviewExport != null)
                PreviewExport(this, EventArgs.Empty);
            if (file == null || string.IsNullOrEmpty(path) || !File.Exists(file))
                return;
            File.Copy(file, path, true);
            if (File.Exists(ThumbnailFilename))
                File.Copy(ThumbnailFilename, Path.ChangeExtension(path, ThumbExtension), true);
        }

        /// <summary>Pasting: this slot takes the other's file, thumbnail and name.</summary>
        public void CopyFromPreset(Preset other)
        {
            if (other == null || other == this || other.Filename == null || !File.Exists(other.Filename))
                return;
            ImportPath(other.Filename);
            Nametag = other.Nametag;
        }

        void Reload()
        {
            I_TabWithPresets tab = AncestorTab;
            if (IsSelected && tab != null)
            {
                lock (this)
                {
                    tab.LoadFromPreset(this);
                }
            }
        }

        void OnClicked(object sender, MouseButtonEventArgs e)
        {
            PresetDock dock = Dock;
            if (dock != null)
                dock.SetSelectedPreset(this);
        }

        void OnDeleteClicked(object sender, RoutedEventArgs e)
        {
            PresetDock dock = Dock;
            if (dock != null)
                dock.SpoofPresetDeleted(this);
            else
                DeletePreset();
        }

        void OnImportClicked(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog { Filter = "Preset (*.xml)|*.xml" };
            if (dialog.ShowDialog() != true)
                return;
            if (Dock != null)
                Dock.SpoofPresetImported(this, dialog.FileName);
            ImportPath(dialog.FileName);
        }

        void OnExportClicked(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog { Filter = "Preset (*.xml)|*.xml", FileName = Name + XmlExtension };
            if (dialog.ShowDialog() != true)
                return;
            if (Dock != null)
                Dock.SpoofPresetExported(this, dialog.FileName);
            ExportToPath(dialog.FileName);
        }

        static T FindAncestor<T>(DependencyObject element) where T : class
        {
            DependencyObject parent = element == null ? null : (VisualTreeHelper.GetParent(element) ?? LogicalTreeHelper.GetParent(element));
            while (parent != null)
            {
                T found = parent as T;
                if (found != null)
                    return found;
                parent = VisualTreeHelper.GetParent(parent) ?? LogicalTreeHelper.GetParent(parent);
            }
            return null;
        }
    }
}
