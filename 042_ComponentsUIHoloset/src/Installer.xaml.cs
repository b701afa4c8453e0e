/*
 * Backs a WPF dialog that gathers the settings for building an installer and stages the files it
 * needs in a new folder under the temp path. The constructor reads an embedded script template,
 * the last-used values and four recent-file lists from one user-settings section, and the Closing
 * handler writes all of them back. Menu handlers set the license, readme, icon and background by
 * browsing, from a recent list or by resetting to the built-in default, keeping a path property, a
 * "use default" flag and a menu header in step. The Create button checks the choices, copies or
 * extracts every file into the staging folder, asks for the output name, writes the script with
 * its defines ahead of the template and ends with DialogResult true. Three routed commands paste
 * the ©, ™ and ® signs into the TextBox that raised them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Components.UI.Config;
using Components.UI.LiveSetControls;
using System.Collections.ObjectModel;
using Framework.UI.Localization;
using Components.UI.WindowedControls;

namespace Components.UI.Holoset
{
    /// <summary>
    /// Interaction logic for Installer.xaml
    /// </summary>
    public partial class Installer
    {
        public static RoutedCommand InsertCopyright = new RoutedCommand();
        public static RoutedCommand InsertTrademark = new RoutedCommand();
        public static RoutedCommand InsertRegisteredTrademark = new RoutedCommand();

        /// <summary>
        /// Always enabled; whether anything happens is decided in the Executed handler, which
        /// ignores any source that is not a TextBox.
        /// </summary>
        void InsertCopyrightCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        void InsertCopyrightExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The exact-type test rejects null and any control that is not precisely a TextBox,
            // including classes derived from it, so the event is left unhandled there.
            if (e.OriginalSource == null || e.OriginalSource.GetType() != typeof(TextBox))
                return;

            var temp = e.OriginalSource as TextBox;
            if (temp == null)
                return;

            // The sign goes through the clipboard: Paste inserts it at the caret, replacing any
            // selection, and the clipboard keeps the sign afterwards in place of whatever the user
            // had copied.
            Clipboard.SetDataObject("©");
            temp.Paste();
            // Marking the event handled stops the routed command from travelling further up the
            // element tree.
            e.Handled = true;
        }

        void InsertTrademarkCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Same flow as InsertCopyrightExecuted, pasting the trademark sign through the clipboard.
        /// </summary>
        void InsertTrademarkExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.OriginalSource == null || e.OriginalSource.GetType() != typeof(TextBox))
                return;

            var temp = e.OriginalSource as TextBox;
            if (temp == null)
                return;

            Clipboard.SetDataObject("™");
            temp.Paste();
            e.Handled = true;
        }

        void InsertRegisteredTrademarkCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Same flow as InsertCopyrightExecuted, pasting the registered sign through the clipboard.
        /// </summary>
        void InsertRegisteredTrademarkExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.OriginalSource == null || e.OriginalSource.GetType() != typeof(TextBox))
                return;

            var temp = e.OriginalSource as TextBox;
            if (temp == null)
                return;

            Clipboard.SetDataObject("®");
            temp.Paste();
            e.Handled = true;
        }

        #region Dependency Properties

        /// <summary>
        /// Publisher name for the generated installer; Create rejects it when it contains a
        /// character invalid in a file name, and otherwise writes it into the publisher define.
        /// </summary>
        public String InstallerCompanyName
        {
            get { return (String)GetValue(CompanyNameProperty); }
            set { SetValue(CompanyNameProperty, value); }
        }
        public static readonly DependencyProperty CompanyNameProperty = DependencyProperty.Register("InstallerCompanyName", typeof(String), typeof(Installer), new PropertyMetadata(DEF_COMPANY_NAME));

        /// <summary>
        /// Name of the set being packaged; the script receives it twice, as the application name
        /// and as the version name.
        /// </summary>
        public String InstallerEffectName
        {
            get { return (String)GetValue(EffectNameProperty); }
            set { SetValue(EffectNameProperty, value); }
        }
        public static readonly DependencyProperty EffectNameProperty = DependencyProperty.Register("InstallerEffectName", typeof(String), typeof(Installer), new PropertyMetadata(DEF_EFFECT_NAME));

        /// <summary>
        /// Written into the script's URL define; the metadata default stays until a saved non-empty
        /// value replaces it.
        /// </summary>
        public String InstallerURL
        {
            get { return (String)GetValue(InstallerURLProperty); }
            set { SetValue(InstallerURLProperty, value); }
        }
        public static readonly DependencyProperty InstallerURLProperty = DependencyProperty.Register("InstallerURL", typeof(String), typeof(Installer), new PropertyMetadata(DEF_URL));

        /// <summary>
        /// Loaded from and saved to the user settings in the same way as the other text values.
        /// </summary>
        public String InstallerCopyright
        {
            get { return (String)GetValue(InstallerCopyrightProperty); }
            set { SetValue(InstallerCopyrightProperty, value); }
        }
        public static readonly DependencyProperty InstallerCopyrightProperty = DependencyProperty.Register("InstallerCopyright", typeof(String), typeof(Installer), new PropertyMetadata(DEF_COPYRIGHT));

        /// <summary>
        /// Path of a license file, or the DEF_EULA text "None"; Create reads it only when
        /// InstallerDefaultEULA is false.
        /// </summary>
        public String InstallerEULA
        {
            get { return (String)GetValue(InstallerEULAProperty); }
            set { SetValue(InstallerEULAProperty, value); }

        }
        public static readonly DependencyProperty InstallerEULAProperty = DependencyProperty.Register("InstallerEULA", typeof(String), typeof(Installer), new PropertyMetadata(DEF_EULA));

        /// <summary>
        /// True means no license file is staged and the license define is an empty string; browsing
        /// or picking a recent license clears it, the None item sets it.
        /// </summary>
        public Boolean InstallerDefaultEULA
        {
            get { return (Boolean)GetValue(InstallerDefaultEULAProperty); }
            set { SetValue(InstallerDefaultEULAProperty, value); }

        }
        public static readonly DependencyProperty InstallerDefaultEULAProperty = DependencyProperty.Register("InstallerDefaultEULA", typeof(Boolean), typeof(Installer), new PropertyMetadata(true));

        /// <summary>
        /// Path of a custom background bitmap, or the text "Default"; Create reads it only when
        /// InstallerDefaultBackground is false.
        /// </summary>
        public String InstallerBackground
        {
            get { return (String)GetValue(InstallerBackgroundProperty); }
            set { SetValue(InstallerBackgroundProperty, value); }

        }
        public static readonly DependencyProperty InstallerBackgroundProperty = DependencyProperty.Register("InstallerBackground", typeof(String), typeof(Installer), new PropertyMetadata(DEF_BKG));

        /// <summary>
        /// True makes Create extract the embedded background bitmap instead of copying
        /// InstallerBackground.
        /// </summary>
        public Boolean InstallerDefaultBackground
        {
            get { return (Boolean)GetValue(InstallerDefaultBackgroundProperty); }
            set { SetValue(InstallerDefaultBackgroundProperty, value); }

        }
        public static readonly DependencyProperty InstallerDefaultBackgroundProperty = DependencyProperty.Register("InstallerDefaultBackground", typeof(Boolean), typeof(Installer), new PropertyMetadata(true));

        /// <summary>
        /// Path of a custom .ico file, or "Default"; whichever source is used is staged as
        /// InstallIcon.ico.
        /// </summary>
        public String InstallerIcon
        {
            get { return (String)GetValue(InstallerIconProperty); }
            set { SetValue(InstallerIconProperty, value); }

        }
        public static readonly DependencyProperty InstallerIconProperty = DependencyProperty.Register("InstallerIcon", typeof(String), typeof(Installer), new PropertyMetadata(DEF_ICON));

        /// <summary>
        /// True makes Create extract the embedded default icon instead of copying InstallerIcon.
        /// </summary>
        public Boolean InstallerDefaultIcon
        {
            get { return (Boolean)GetValue(InstallerDefaultIconProperty); }
            set { SetValue(InstallerDefaultIconProperty, value); }

        }
        public static readonly DependencyProperty InstallerDefaultIconProperty = DependencyProperty.Register("InstallerDefaultIcon", typeof(Boolean), typeof(Installer), new PropertyMetadata(true));

        /// <summary>
        /// Readme path, or "Default"; a custom readme keeps its own file name both in the staging
        /// folder and in the readme define.
        /// </summary>
        public String InstallerReadMe
        {
            get { return (String)GetValue(InstallerReadMeProperty); }
            set { SetValue(InstallerReadMeProperty, value); }

        }
        public static readonly DependencyProperty InstallerReadMeProperty = DependencyProperty.Register("InstallerReadMe", typeof(String), typeof(Installer), new PropertyMetadata(DEF_README));

        /// <summary>
        /// True makes Create extract the embedded readme under a fixed file name instead of copying
        /// InstallerReadMe.
        /// </summary>
        public Boolean InstallerDefaultReadMe
        {
            get { return (Boolean)GetValue(InstallerDefaultReadMeProperty); }
            set { SetValue(InstallerDefaultReadMeProperty, value); }

        }
        public static readonly DependencyProperty InstallerDefaultReadMeProperty = DependencyProperty.Register("InstallerDefaultReadMe", typeof(Boolean), typeof(Installer), new PropertyMetadata(true));

        #endregion

        /// <summary>
        /// Defaults for the dependency property metadata; the file-path ones are also the header
        /// text shown when no file is chosen, and the constructor and the reset menu items put them
        /// back.
        /// </summary>
        private const string DEF_COMPANY_NAME = "My Company";
        private const string DEF_EFFECT_NAME = "My LiveSet";
        private const string DEF_URL = "http://www.zennonia.example/";
        private const string DEF_COPYRIGHT = "Copyright © 2011-2015 ZennoNia, Inc. All Rights Reserved";

        private const string DEF_EULA = "None";
        private const string DEF_BKG = "Default";
        private const string DEF_ICON = "Default";
        private const string DEF_README = "Default";

        /// <summary>
        /// Upper bound on each recent-file list, enforced by the AddMRU methods.
        /// </summary>
        private const int MAXMRUinstaller = 6;

        /// <summary>
        /// Settings section used by every UserHandler read and write in this window, so the keys
        /// saved on close are the ones read on the next start.
        /// </summary>
        private const string MODULESETTINGS = "LiveSet_Artisan_Settings";

        /// <summary>
        /// Prefix of the embedded resource names; each lookup appends a dot and the file name, as
        /// in RESOURCELOCATION + ".InstallerTemplate.iss".
        /// </summary>
        private const string RESOURCELOCATION = "VSE.Resources";
        /// <summary>
        /// Written verbatim into the script's TCDir define.
        /// </summary>
        private const string EFFECTLOCATION = "Effects\\LiveSets";

        /// <summary>
        /// Collects the keys of every resource set in the executing assembly for the current
        /// culture, falling back to parent cultures. Each manifest resource name is tried as a
        /// ResourceManager base name; when loading a set for it fails, the exception is swallowed
        /// and that name adds no keys. ReleaseAllResources frees the loaded sets before the next
        /// name is tried.
        /// </summary>
        private static List<string> GetResourceNames()
        {
            var names = new List<string>();
            foreach (string resname in Assembly.GetExecutingAssembly().GetManifestResourceNames())
            {
                var rm = new ResourceManager(resname, Assembly.GetExecutingAssembly());
                try
                {
                    foreach (System.Collections.DictionaryEntry entry in rm.GetResourceSet(CultureInfo.CurrentCulture, true, true))
                        names.Add((string)entry.Key);
                }
                catch { }
                rm.ReleaseAllResources();
            }
            return names;
        }

        /// <summary>
        /// Recent-file lists, newest first once AddMRU has run; each is filled by the constructor,
        /// rebuilt into its submenu whenever that submenu opens and saved by the Closing handler
        /// under indexed keys.
        /// </summary>
        public ObservableCollection<string> MRUeula = new ObservableCollection<string>();
        public ObservableCollection<string> MRUreadme = new ObservableCollection<string>();
        public ObservableCollection<string> MRUbackground = new ObservableCollection<string>();
        public ObservableCollection<string> MRUicon = new ObservableCollection<string>();

        public string LastInstallerDir = String.Empty;

        /// <summary>
        /// Text of the embedded script template; stays empty when the resource is empty, and is
        /// appended after the generated defines.
        /// </summary>
        private string InstallerTemplate = string.Empty;
        /// <summary>
        /// Staging folder created by Create; when the dialog ends with DialogResult true, this
        /// path, outputname and outputdirectory describe the staged build.
        /// </summary>
        public string tempdir = String.Empty;
        /// <summary>
        /// After the save dialog this holds the chosen file name without its .exe extension.
        /// </summary>
        public string outputname = "Installer.exe";
        /// <summary>
        /// Starting folder of the save dialog; replaced by a saved InstallerOutputDir value and
        /// then by the folder the user picks.
        /// </summary>
        public string outputdirectory = @"c:\temp";
        public Installer()
        {
            InitializeComponent();

            // Pressing a mouse button on the title bar drags the window.
            TitleBar.MouseDown += (d, e) => DragMove();

            //read in template file

            try
            {
                // The template is read through Application.ResourceAssembly; if the resource is
                // missing, GetManifestResourceStream returns null, the StreamReader constructor
                // throws and the catch closes the window.
                var rts = new StreamReader(Application.ResourceAssembly.GetManifestResourceStream(RESOURCELOCATION + ".InstallerTemplate.iss"));
                // Peek returns -1 for an empty stream, in which case InstallerTemplate stays
                // empty.
                if (rts.Peek() != -1)
                    InstallerTemplate = rts.ReadToEnd();
            }
            catch
            {
                Close();
            }

            //MRU
            var i = 0;
            // Reads RecentEula0, RecentEula1 and so on until the first key that is missing or
            // empty; entries whose file no longer exists are skipped without ending the scan, so
            // stored paths a, deleted, b, "" load as [a, b].
            var x = true;
            while (x)
            {
                var tname = UserHandler.GetUserHandler().GetAttribute("RecentEula" + i.ToString(), MODULESETTINGS);
                if (tname == null || tname == String.Empty)
                    x = false;
                else
                {
                    if (File.Exists(tname))
                    {
                        // The path is rebuilt from its directory and file name before the
                        // duplicate check, so the same file stored twice is listed once.
                        tname = Path.GetDirectoryName(tname) + @"\" + Path.GetFileName(tname);
                        if (!MRUeula.Contains(tname))
                            MRUeula.Add(tname);
                    }
                }
                i++;
            }

            // Same scan for the readme list, under RecentReadme keys.
            i = 0;
            x = true;
            while (x)
            {
                var tname = UserHandler.GetUserHandler().GetAttribute("RecentReadme" + i.ToString(), MODULESETTINGS);
                if (tname == null || tname == String.Empty)
                    x = false;
                else
                {
                    if (File.Exists(tname))
                    {
                        tname = Path.GetDirectoryName(tname) + @"\" + Path.GetFileName(tname);
                        if (!MRUreadme.Contains(tname))
                            MRUreadme.Add(tname);
                    }
                }
                i++;
            }

            // Same scan for the background list, under RecentBackground keys.
            i = 0;
            x = true;
            while (x)
            {
                var tname = UserHandler.GetUserHandler().GetAttribute("RecentBackground" + i.ToString(), MODULESETTINGS);
                if (tname == null || tname == String.Empty)
                    x = false;
                else
                {
                    if (File.Exists(tname))
                    {
                        tname = Path.GetDirectoryName(tname) + @"\" + Path.GetFileName(tname);
                        if (!MRUbackground.Contains(tname))
                            MRUbackground.Add(tname);
                    }
                }
                i++;
            }

            // Same scan for the icon list, under RecentIcon keys.
            i = 0;
            x = true;
            while (x)
            {
                var tname = UserHandler.GetUserHandler().GetAttribute("RecentIcon" + i.ToString(), MODULESETTINGS);
                if (tname == null || tname == String.Empty)
                    x = false;
                else
                {
                    if (File.Exists(tname))
                    {
                        tname = Path.GetDirectoryName(tname) + @"\" + Path.GetFileName(tname);
                        if (!MRUicon.Contains(tname))
                            MRUicon.Add(tname);
                    }
                }
                i++;
            }

            // Each saved text value replaces the property only when it is non-empty, so a missing
            // key leaves the metadata default in place.
            var result = UserHandler.GetUserHandler().GetAttribute("InstallerCompanyName", MODULESETTINGS);
            if (!string.IsNullOrEmpty(result))
                InstallerCompanyName = result;

            result = UserHandler.GetUserHandler().GetAttribute("InstallerEffectName", MODULESETTINGS);
            if (!string.IsNullOrEmpty(result))
                InstallerEffectName = result;

            result = UserHandler.GetUserHandler().GetAttribute("InstallerURL", MODULESETTINGS);
            if (!string.IsNullOrEmpty(result))
                InstallerURL = result;

            result = UserHandler.GetUserHandler().GetAttribute("InstallerCopyright", MODULESETTINGS);
            if (!string.IsNullOrEmpty(result))
                InstallerCopyright = result;

            result = UserHandler.GetUserHandler().GetAttribute("InstallerEULA", MODULESETTINGS);
            if (!string.IsNullOrEmpty(result))
                InstallerEULA = result;
            // The comparisons ignore case, so a stored "none", "NONE" or the "Select File" header
            // text all become the DEF_EULA value "None".
            if (InstallerEULA.ToLower() == "none" || InstallerEULA.ToLower() == "select file")
                InstallerEULA = DEF_EULA;

            // TryParse fails on a missing or non-boolean value, leaving the flag at its default of
            // true; b is reused for the later flags because each TryParse overwrites it.
            var b = false;
            if (bool.TryParse(UserHandler.GetUserHandler().GetAttribute("InstallerDefaultEULA", MODULESETTINGS), out b)) InstallerDefaultEULA = b;

            result = UserHandler.GetUserHandler().GetAttribute("InstallerBackground", MODULESETTINGS);
            if (!string.IsNullOrEmpty(result))
                InstallerBackground = result;
            // "default" in any casing, or "Select File", is normalized to DEF_BKG.
            if (InstallerBackground.ToLower() == "default" || InstallerBackground.ToLower() == "select file")
                InstallerBackground = DEF_BKG;
            if (bool.TryParse(UserHandler.GetUserHandler().GetAttribute("InstallerDefaultBackground", MODULESETTINGS), out b)) InstallerDefaultBackground = b;

            result = UserHandler.GetUserHandler().GetAttribute("InstallerIcon", MODULESETTINGS);
            if (!string.IsNullOrEmpty(result))
                InstallerIcon = result;
            // "default" in any casing, or "Select File", is normalized to DEF_ICON.
            if (InstallerIcon.ToLower() == "default" || InstallerIcon.ToLower() == "select file")
                InstallerIcon = DEF_ICON;
            if (bool.TryParse(UserHandler.GetUserHandler().GetAttribute("InstallerDefaultIcon", MODULESETTINGS), out b)) InstallerDefaultIcon = b;

            result = UserHandler.GetUserHandler().GetAttribute("InstallerReadMe", MODULESETTINGS);
            if (!string.IsNullOrEmpty(result))
                InstallerReadMe = result;
            // "default" in any casing, or "Select File", is normalized to DEF_README.
            if (InstallerReadMe.ToLower() == "default" || InstallerReadMe.ToLower() == "select file")
                InstallerReadMe = DEF_README;
            if (bool.TryParse(UserHandler.GetUserHandler().GetAttribute("InstallerDefaultReadMe", MODULESETTINGS), out b)) InstallerDefaultReadMe = b;

            // Only a non-empty saved folder replaces the initial output directory.
            result = UserHandler.GetUserHandler().GetAttribute("InstallerOutputDir", MODULESETTINGS);
            if (!string.IsNullOrEmpty(result))
                outputdirectory = result;

            // Headers show the full stored value here, whereas the browse and recent handlers
            // later show only the file name.
            EulaFileMenu.Header = InstallerEULA;
            BackgroundFileMenu.Header = InstallerBackground;
            IconFileMenu.Header = InstallerIcon;
            ReadmeFileMenu.Header = InstallerReadMe;
        }

        /// <summary>
        /// Moves filename to the front of the license list: an existing copy is removed first so it
        /// is never listed twice, then the list is trimmed from the end. With six entries and a new
        /// path the count reaches 7 and the oldest is dropped; re-adding an entry already present
        /// only reorders the list.
        /// </summary>
        public void AddMRUeula(string filename)
        {
            if (MRUeula.Contains(filename))
                MRUeula.Remove(filename);
            MRUeula.Insert(0, filename);
            while (MRUeula.Count > MAXMRUinstaller)
                MRUeula.Remove(MRUeula.Last());
        }

        /// <summary>
        /// Same move-to-front and trim as AddMRUeula, for the readme list.
        /// </summary>
        public void AddMRUreadme(string filename)
        {
            if (MRUreadme.Contains(filename))
                MRUreadme.Remove(filename);
            MRUreadme.Insert(0, filename);
            while (MRUreadme.Count > MAXMRUinstaller)
                MRUreadme.Remove(MRUreadme.Last());
        }

        /// <summary>
        /// Same move-to-front and trim as AddMRUeula, for the background list.
        /// </summary>
        public void AddMRUbackground(string filename)
        {
            if (MRUbackground.Contains(filename))
                MRUbackground.Remove(filename);
            MRUbackground.Insert(0, filename);
            while (MRUbackground.Count > MAXMRUinstaller)
                MRUbackground.Remove(MRUbackground.Last());
        }

        /// <summary>
        /// Same move-to-front and trim as AddMRUeula, for the icon list.
        /// </summary>
        public void AddMRUicon(string filename)
        {
            if (MRUicon.Contains(filename))
                MRUicon.Remove(filename);
            MRUicon.Insert(0, filename);
            while (MRUicon.Count > MAXMRUinstaller)
                MRUicon.Remove(MRUicon.Last());
        }

        /// <summary>
        /// Only the item named EulaNoneItem acts here: it resets the license to "None", shows that
        /// in the header and sets the default flag so Create stages no license. Clicks from other
        /// items do nothing in this handler.
        /// </summary>
        private void EulaFileClick(object sender, RoutedEventArgs e)
        {
            var tb = sender as MenuItem;
            if (tb == null)
                return;

            if (tb.Name == "EulaNoneItem")
            {
                InstallerEULA = DEF_EULA;
                EulaFileMenu.Header = InstallerEULA;
                InstallerDefaultEULA = true;
            }
        }

        /// <summary>
        /// Only BackgroundDefaultItem acts here: it restores the "Default" text and sets the flag
        /// so Create extracts the embedded bitmap.
        /// </summary>
        private void BackgroundFileClick(object sender, RoutedEventArgs e)
        {
            var tb = sender as MenuItem;
            if (tb == null)
                return;

            if (tb.Name == "BackgroundDefaultItem")
            {
                InstallerBackground = DEF_BKG;
                BackgroundFileMenu.Header = InstallerBackground;
                InstallerDefaultBackground = true;
            }
        }

        /// <summary>
        /// Only ReadmeDefaultItem acts here: it restores the "Default" text and sets the flag so
        /// Create extracts the embedded readme.
        /// </summary>
        private void ReadmeFileClick(object sender, RoutedEventArgs e)
        {
            var tb = sender as MenuItem;
            if (tb == null)
                return;

            if (tb.Name == "ReadmeDefaultItem")
            {
                InstallerReadMe = DEF_README;
                ReadmeFileMenu.Header = InstallerReadMe;
                InstallerDefaultReadMe = true;
            }
        }

        /// <summary>
        /// Only IconDefaultItem acts here: it restores the "Default" text and sets the flag so
        /// Create extracts the embedded icon.
        /// </summary>
        private void IconFileClick(object sender, RoutedEventArgs e)
        {
            var tb = sender as MenuItem;
            if (tb == null)
                return;

            if (tb.Name == "IconDefaultItem")
            {
                InstallerIcon = DEF_ICON;
                IconFileMenu.Header = InstallerIcon;
                InstallerDefaultIcon = true;
            }
        }

        /// <summary>
        /// Opens the file browser for one .rtf or .txt file; when a file is picked, its local path
        /// becomes the license, the default flag is cleared, the path moves to the front of the
        /// recent list and the header shows only the file name. An empty result leaves everything
        /// unchanged.
        /// </summary>
        private void EulaBrowseClick(object sender, RoutedEventArgs e)
        {
            var exts = new Dictionary<string, string> { { "Rich Text Files (.rtf)", "*.rtf" }, { "Text Files (.txt)", "*.txt" } };
            List<Uri> names = VistaFileBrowser.Open(this, "Open", false, exts, null);
            if (names.Count > 0)
            {
                InstallerEULA = names.First().LocalPath;
                InstallerDefaultEULA = false;
                AddMRUeula(InstallerEULA);
                EulaFileMenu.Header = Path.GetFileName(InstallerEULA);
            }
            // The override cursor is reset on both paths through this handler, including when no
            // file was picked.
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Same flow as EulaBrowseClick, for the readme, with the same .rtf and .txt filters.
        /// </summary>
        private void ReadmeBrowseClick(object sender, RoutedEventArgs e)
        {
            var exts = new Dictionary<string, string> { { "Rich Text Files (.rtf)", "*.rtf" }, { "Text Files (.txt)", "*.txt" } };
            List<Uri> names = VistaFileBrowser.Open(this, "Open", false, exts, null);
            if (names.Count > 0)
            {
                InstallerReadMe = names.First().LocalPath;
                InstallerDefaultReadMe = false;
                AddMRUreadme(InstallerReadMe);
                ReadmeFileMenu.Header = Path.GetFileName(InstallerReadMe);
            }
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Same flow as EulaBrowseClick, for the icon, limited to .ico files.
        /// </summary>
        private void IconBrowseClick(object sender, RoutedEventArgs e)
        {
            var exts = new Dictionary<string, string> { { "Icon Files (.ico)", "*.ico" } };
            List<Uri> names = VistaFileBrowser.Open(this, "Open", false, exts, null);
            if (names.Count > 0)
            {
                InstallerIcon = names.First().LocalPath;
                InstallerDefaultIcon = false;
                AddMRUicon(InstallerIcon);
                IconFileMenu.Header = Path.GetFileName(InstallerIcon);
            }
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Same flow as EulaBrowseClick, for the background, limited to .bmp files.
        /// </summary>
        private void BackgroundBrowseClick(object sender, RoutedEventArgs e)
        {
            var exts = new Dictionary<string, string> { { "Bitmap Image (.bmp)", "*.bmp" } };
            List<Uri> names = VistaFileBrowser.Open(this, "Open", false, exts, null);
            if (names.Count > 0)
            {
                InstallerBackground = names.First().LocalPath;
                InstallerDefaultBackground = false;
                AddMRUbackground(InstallerBackground);
                BackgroundFileMenu.Header = Path.GetFileName(InstallerBackground);
            }
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Handles the items built by EulaRecentMenu_SubmenuOpened, whose Tag holds the full path;
        /// a null or empty Tag does nothing. Picking an entry also moves it to the front of the
        /// list.
        /// </summary>
        private void EulaRecentMenu_Click(object sender, RoutedEventArgs e)
        {
            var tb = sender as MenuItem;
            if (tb == null)
                return;

            if (tb.Tag != null && ((tb.Tag as string) != string.Empty))
            {
                InstallerEULA = tb.Tag as string;
                InstallerDefaultEULA = false;
                AddMRUeula(InstallerEULA);
                EulaFileMenu.Header = Path.GetFileName(InstallerEULA);
            }
        }

        /// <summary>
        /// Same as EulaRecentMenu_Click, for the background list.
        /// </summary>
        private void BackgroundRecentMenu_Click(object sender, RoutedEventArgs e)
        {
            var tb = sender as MenuItem;
            if (tb == null)
                return;

            if (tb.Tag != null && ((tb.Tag as string) != string.Empty))
            {
                InstallerBackground = tb.Tag as string;
                InstallerDefaultBackground = false;
                AddMRUbackground(InstallerBackground);
                BackgroundFileMenu.Header = Path.GetFileName(InstallerBackground);
            }
        }

        /// <summary>
        /// Same as EulaRecentMenu_Click, for the icon list.
        /// </summary>
        private void IconRecentMenu_Click(object sender, RoutedEventArgs e)
        {
            var tb = sender as MenuItem;
            if (tb == null)
                return;

            if (tb.Tag != null && ((tb.Tag as string) != string.Empty))
            {
                InstallerIcon = tb.Tag as string;
                InstallerDefaultIcon = false;
                AddMRUicon(InstallerIcon);
                IconFileMenu.Header = Path.GetFileName(InstallerIcon);
            }
        }

        /// <summary>
        /// Same as EulaRecentMenu_Click, for the readme list.
        /// </summary>
        private void ReadmeRecentMenu_Click(object sender, RoutedEventArgs e)
        {
            var tb = sender as MenuItem;
            if (tb == null)
                return;

            if (tb.Tag != null && ((tb.Tag as string) != string.Empty))
            {
                InstallerReadMe = tb.Tag as string;
                InstallerDefaultReadMe = false;
                AddMRUreadme(InstallerReadMe);
                ReadmeFileMenu.Header = Path.GetFileName(InstallerReadMe);
            }
        }

        /// <summary>
        /// Rebuilds the submenu from MRUeula every time it opens, so it reflects the latest
        /// AddMRUeula calls; an empty list gives one disabled entry with the localized
        /// "NoRecentItems" text.
        /// </summary>
        private void EulaRecentMenu_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;

            if (menuItem == null)
                return;

            menuItem.Items.Clear();

            if (MRUeula.Count < 1)
            {
                var mi = new MenuItem();
                mi.Header = LocalizedString.GetStringResource("NoRecentItems");
                mi.IsEnabled = false;
                menuItem.Items.Add(mi);
            }
            else
                foreach (string recent in MRUeula)
                {
                    // The header shows two folder names and the file name without extension. For
                    // C:\Sets\Studio\Docs\eula.rtf: mdir is C:\Sets\Studio\Docs, name is Docs,
                    // zone is Studio and fname is eula, giving Studio\Docs\eula. A folder named
                    // v1.2 would show as v1, since the folder names also lose their last
                    // extension.
                    string mdir = Path.GetDirectoryName(recent);
                    string name = Path.GetFileNameWithoutExtension(Path.GetDirectoryName(recent));
                    string zone = Path.GetFileNameWithoutExtension(Path.GetDirectoryName(mdir));
                    string fname = Path.GetFileNameWithoutExtension(recent);
                    var mi = new MenuItem();
                    mi.Header = zone + @"\" + name + @"\" + fname;
                    // The full path goes in Tag, which is what the click handler reads.
                    mi.Tag = recent;
                    mi.Click += EulaRecentMenu_Click;
                    menuItem.Items.Add(mi);
                }
        }

        /// <summary>
        /// Same rebuild as EulaRecentMenu_SubmenuOpened, for the background list and its click
        /// handler.
        /// </summary>
        private void BackgroundRecentMenu_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;

            if (menuItem == null)
                return;

            menuItem.Items.Clear();

            if (MRUbackground.Count < 1)
            {
                var mi = new MenuItem();
                mi.Header = LocalizedString.GetStringResource("NoRecentItems");
                mi.IsEnabled = false;
                menuItem.Items.Add(mi);
            }
            else
                foreach (string recent in MRUbackground)
                {
                    string mdir = Path.GetDirectoryName(recent);
                    string name = Path.GetFileNameWithoutExtension(Path.GetDirectoryName(recent));
                    string zone = Path.GetFileNameWithoutExtension(Path.GetDirectoryName(mdir));
                    string fname = Path.GetFileNameWithoutExtension(recent);
                    var mi = new MenuItem();
                    mi.Header = zone + @"\" + name + @"\" + fname;
                    mi.Tag = recent;
                    mi.Click += BackgroundRecentMenu_Click;
                    menuItem.Items.Add(mi);
                }
        }

        /// <summary>
        /// Same rebuild as EulaRecentMenu_SubmenuOpened, for the icon list and its click handler.
        /// </summary>
        private void IconRecentMenu_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;

            if (menuItem == null)
                return;

            menuItem.Items.Clear();

            if (MRUicon.Count < 1)
            {
                var mi = new MenuItem();
                mi.Header = LocalizedString.GetStringResource("NoRecentItems");
                mi.IsEnabled = false;
                menuItem.Items.Add(mi);
            }
            else
                foreach (string recent in MRUicon)
                {
                    string mdir = Path.GetDirectoryName(recent);
                    string name = Path.GetFileNameWithoutExtension(Path.GetDirectoryName(recent));
                    string zone = Path.GetFileNameWithoutExtension(Path.GetDirectoryName(mdir));
                    string fname = Path.GetFileNameWithoutExtension(recent);
                    var mi = new MenuItem();
                    mi.Header = zone + @"\" + name + @"\" + fname;
                    mi.Tag = recent;
                    mi.Click += IconRecentMenu_Click;
                    menuItem.Items.Add(mi);
                }
        }

        /// <summary>
        /// Same rebuild as EulaRecentMenu_SubmenuOpened, for the readme list and its click handler.
        /// </summary>
        private void ReadmeRecentMenu_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;

            if (menuItem == null)
                return;

            menuItem.Items.Clear();

            if (MRUreadme.Count < 1)
            {
                var mi = new MenuItem();
                mi.Header = LocalizedString.GetStringResource("NoRecentItems");
                mi.IsEnabled = false;
                menuItem.Items.Add(mi);
            }
            else
                foreach (string recent in MRUreadme)
                {
                    string mdir = Path.GetDirectoryName(recent);
                    string name = Path.GetFileNameWithoutExtension(Path.GetDirectoryName(recent));
                    string zone = Path.GetFileNameWithoutExtension(Path.GetDirectoryName(mdir));
                    string fname = Path.GetFileNameWithoutExtension(recent);
                    var mi = new MenuItem();
                    mi.Header = zone + @"\" + name + @"\" + fname;
                    mi.Tag = recent;
                    mi.Click += ReadmeRecentMenu_Click;
                    menuItem.Items.Add(mi);
                }
        }

        /// <summary>
        /// Ends the dialog with DialogResult false; closing still runs InstallerWindow_Closing, so
        /// the settings are saved.
        /// </summary>
        private void X_Gadget_Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Stages the build in a fixed order: name check, temp folder, license, readme, icon,
        /// background, save dialog, script, wizard images, Effect folder. Each failure returns at
        /// once with the window open and DialogResult unset, and files staged by earlier steps stay
        /// in the temp folder. Only reaching the end sets DialogResult true and closes.
        /// </summary>
        private void Create_Button_Click(object sender, RoutedEventArgs e)
        {
            // The company name must be usable as a file name; a name such as "A:B" is rejected
            // with a message box before any folder is created.
            if (InstallerCompanyName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                var dlg = new OKDialog();
                dlg.Dialog_Title.Content = LocalizedString.GetStringResource("InvalidCharacters");
                dlg.Dialog_Message.Text = LocalizedString.GetStringResource("CompanyNameMustBeAValidFilenamePeriod");
                dlg.Owner = this;
                dlg.WindowStartupLocation = WindowStartupLocation.Manual;
                var dispmode = Framework.UI.Graphics.DisplayManager.PrimaryDisplay.CurrentDisplayMode;
                // Centres the message box on the primary display: with display Left 0, Width 1920
                // and a dialog 400 wide, Left becomes 0 + 960 - 200 = 760; Top follows the same
                // rule with the heights.
                dlg.Left = ((dispmode.Left + (dispmode.Width / 2)) - (dlg.Width / 2));
                dlg.Top = ((dispmode.Top + (dispmode.Height / 2)) - (dlg.Height / 2));
                dlg.ShowDialog();
                return;
            }
            // Each click gets a fresh GUID-named folder under the temp path, so builds do not
            // share a staging folder.
            tempdir = Path.GetTempPath() + "\\" + Guid.NewGuid().ToString();
            // A folder that already exists under that name is deleted with its contents; a failed
            // delete is ignored and the folder is reused.
            if (Directory.Exists(tempdir))
            {
                try
                {
                    Directory.Delete(tempdir, true);
                }
                catch { }
            }
            // If the folder cannot be created the build stops without a message.
            if (!Directory.Exists(tempdir))
            {
                try
                {
                    Directory.CreateDirectory(tempdir);
                }
                catch
                {
                    return;
                }
            }
            // Stays empty when the default is chosen, so the license define becomes an empty
            // string.
            string licensefilename = String.Empty;

            // A custom license must still exist at build time; it is copied into the staging
            // folder under its own file name.
            if (!InstallerDefaultEULA)
            {
                licensefilename = Path.GetFileName(InstallerEULA);
                if (!File.Exists(InstallerEULA))
                {
                    var dlg = new OKDialog();
                    dlg.Dialog_Title.Content = LocalizedString.GetStringResource("MissingLicenseFilePeriod");
                    dlg.Dialog_Message.Text = LocalizedString.GetStringResource("LicenseFileNotFoundPeriod");
                    dlg.Owner = this;
                    dlg.WindowStartupLocation = WindowStartupLocation.Manual;
                    var dispmode = Framework.UI.Graphics.DisplayManager.PrimaryDisplay.CurrentDisplayMode;
                    dlg.Left = ((dispmode.Left + (dispmode.Width / 2)) - (dlg.Width / 2));
                    dlg.Top = ((dispmode.Top + (dispmode.Height / 2)) - (dlg.Height / 2));
                    dlg.ShowDialog();
                    return;
                }
                try
                {
                    File.Copy(InstallerEULA, tempdir + "\\" + licensefilename, true);
                }
                catch
                {
                    return;
                }
            }

            // With the default readme the embedded resource is written under this fixed name; a
            // custom readme replaces the name with its own file name.
            string readmefilename = "ZennoNiaAnimationStoreReadme.rtf";
            if (InstallerDefaultReadMe)
            {
                if (!ResourceToDisk(RESOURCELOCATION + ".ZennoNiaVirtualSetReadme.rtf", tempdir + "\\" + readmefilename))
                    return;
            }
            else
            {
                readmefilename = Path.GetFileName(InstallerReadMe);
                if (!File.Exists(InstallerReadMe))
                {
                    var dlg = new OKDialog();
                    dlg.Dialog_Title.Content = LocalizedString.GetStringResource("MissingReadmeFilePeriod");
                    dlg.Dialog_Message.Text = LocalizedString.GetStringResource("ReadMeFileNotFoundPeriod");
                    dlg.Owner = this;
                    dlg.WindowStartupLocation = WindowStartupLocation.Manual;
                    var dispmode = Framework.UI.Graphics.DisplayManager.PrimaryDisplay.CurrentDisplayMode;
                    dlg.Left = ((dispmode.Left + (dispmode.Width / 2)) - (dlg.Width / 2));
                    dlg.Top = ((dispmode.Top + (dispmode.Height / 2)) - (dlg.Height / 2));
                    dlg.ShowDialog();
                    return;
                }
                try
                {
                    File.Copy(InstallerReadMe, tempdir + "\\" + readmefilename, true);
                }
                catch
                {
                    return;
                }
            }

            // Whatever icon is used, the file always lands as InstallIcon.ico, matching the fixed
            // ZennoNiaIcon define written into the script.
            if (InstallerDefaultIcon)
            {
                if (!ResourceToDisk(RESOURCELOCATION + ".DefaultInstallIcon.ico", tempdir + "\\InstallIcon.ico"))
                    return;
            }
            else
            {
                // A custom icon that no longer exists stops the build with a message box.
                if (!File.Exists(InstallerIcon))
                {
                    var dlg = new OKDialog();
                    dlg.Dialog_Title.Content = LocalizedString.GetStringResource("MissingIconFilePeriod");
                    dlg.Dialog_Message.Text = LocalizedString.GetStringResource("IconFileNotFoundPeriod");
                    dlg.Owner = this;
                    dlg.WindowStartupLocation = WindowStartupLocation.Manual;
                    var dispmode = Framework.UI.Graphics.DisplayManager.PrimaryDisplay.CurrentDisplayMode;
                    dlg.Left = ((dispmode.Left + (dispmode.Width / 2)) - (dlg.Width / 2));
                    dlg.Top = ((dispmode.Top + (dispmode.Height / 2)) - (dlg.Height / 2));
                    dlg.ShowDialog();
                    return;
                }
                try
                {
                    File.Copy(InstallerIcon, tempdir + "\\InstallIcon.ico", true);
                }
                catch
                {
                    return;
                }
            }

            // Either source ends up as InstallerBackground.bmp in the staging folder.
            if (InstallerDefaultBackground)
            {
                if (!ResourceToDisk(RESOURCELOCATION + ".InstallerBackground.bmp", tempdir + "\\InstallerBackground.bmp"))
                    return;
            }
            else
            {
                if (!File.Exists(InstallerBackground))
                {
                    var dlg = new OKDialog();
                    dlg.Dialog_Title.Content = LocalizedString.GetStringResource("MissingBackgroundFilePeriod");
                    dlg.Dialog_Message.Text = LocalizedString.GetStringResource("BackgroundFileNotFoundPeriod");
                    dlg.Owner = this;
                    dlg.WindowStartupLocation = WindowStartupLocation.Manual;
                    var dispmode = Framework.UI.Graphics.DisplayManager.PrimaryDisplay.CurrentDisplayMode;
                    dlg.Left = ((dispmode.Left + (dispmode.Width / 2)) - (dlg.Width / 2));
                    dlg.Top = ((dispmode.Top + (dispmode.Height / 2)) - (dlg.Height / 2));
                    dlg.ShowDialog();
                    return;
                }
                try
                {
                    File.Copy(InstallerBackground, tempdir + "\\InstallerBackground.bmp", true);
                }
                catch
                {
                    return;
                }
            }

            // The save dialog runs only after all files are staged, so cancelling returns with the
            // window open and the staged files left in place.
            var saveas = new Microsoft.Win32.SaveFileDialog();
            saveas.InitialDirectory = outputdirectory;
            saveas.DefaultExt = ".exe";
            saveas.Filter = "Executable Files (.exe)|*.exe";
            var result = saveas.ShowDialog();
            if (result == true)
            {
                var fname = saveas.FileName;
                // Only a trailing .exe is stripped, ignoring case: C:\out\Set.EXE gives outputname
                // Set and outputdirectory C:\out, while a name without .exe is kept whole.
                if (fname.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
                    fname = fname.Substring(0, fname.Length - 4);
                outputname = Path.GetFileName(fname);
                outputdirectory = Path.GetDirectoryName(saveas.FileName);
            }
            else
                return;

            //create install script
            try
            {
                // The script begins with one #define per setting, each value in double quotes, and
                // the template follows them. The app id is a new GUID in braces on every build, so
                // two builds of the same set get different ids.
                StreamWriter sw = File.CreateText(tempdir + "\\InstallScript.iss");
                sw.WriteLine(@"#define ZennoNiaAppName """ + InstallerEffectName + "\"");
                sw.WriteLine(@"#define ZennoNiaMyAppVerName """ + InstallerEffectName + "\"");
                sw.WriteLine(@"#define ZennoNiaAppId_raw ""{" + Guid.NewGuid().ToString() + "}\"");
                sw.WriteLine(@"#define ZennoNiaAppPublisher """ + InstallerCompanyName + "\"");
                sw.WriteLine(@"#define ZennoNiaAppURL """ + InstallerURL + "\"");
                sw.WriteLine(@"#define ZennoNiaOutputDir """ + outputdirectory + "\"");
                sw.WriteLine(@"#define ZennoNiaOutputName """ + outputname + "\"");
                sw.WriteLine(@"#define ZennoNiaLicense """ + licensefilename + "\"");
                sw.WriteLine(@"#define ZennoNiaReadme """ + readmefilename + "\"");
                sw.WriteLine(@"#define ZennoNiaTCDir """ + EFFECTLOCATION + "\"");
                sw.WriteLine(@"#define ZennoNiaIcon ""InstallIcon.ico""");
                // The template is written verbatim after the defines.
                sw.Write(InstallerTemplate);
                sw.Close();
            }
            catch
            {
                // A failure while writing the script stops the build with the window open.
                return;
            }

            //create wizard images
            if (!ResourceToDisk(RESOURCELOCATION + ".Install_wizard_image.bmp", tempdir + "\\Install_wizard_image.bmp"))
                return;
            // Like the wizard image above, the wizard icon always comes from the embedded
            // resources; a missing resource stops the build.
            if (!ResourceToDisk(RESOURCELOCATION + ".Install_wizard_icon.bmp", tempdir + "\\Install_wizard_icon.bmp"))
                return;

            //create effect folder
            try
            {
                // Creates an empty Effect subfolder in the staging folder.
                Directory.CreateDirectory(tempdir + "\\Effect");
            }
            catch
            {
                return;
            }

            // Reaching this point means every step succeeded, so ShowDialog returns true.
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Copies an embedded resource from Application.ResourceAssembly to destpath, creating or
        /// overwriting the file. The whole resource is read into one buffer sized by the stream
        /// length and written out in one call. Returns false when the resource is not found or any
        /// read or write throws, and every caller stops the build on false.
        /// </summary>
        private bool ResourceToDisk(string respath, string destpath)
        {
            try
            {
                var stream = Application.ResourceAssembly.GetManifestResourceStream(respath);
                if (stream == null)
                    return false;
                var bytes = new Byte[stream.Length];
                stream.Read(bytes, 0, (int)stream.Length);
                var file = new FileStream(destpath, FileMode.Create);
                file.Write(bytes, 0, (int)stream.Length);
                file.Close();
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs on every close, whether after Create, the close button or otherwise. Saves the text
        /// values, the four default flags as "True" or "False" and the output folder under the keys
        /// the constructor reads.
        /// </summary>
        private void InstallerWindow_Closing(object sender, CancelEventArgs e)
        {
            UserHandler.GetUserHandler().SetAttribute("InstallerCompanyName", InstallerCompanyName, MODULESETTINGS, false);
            UserHandler.GetUserHandler().SetAttribute("InstallerEffectName", InstallerEffectName, MODULESETTINGS, false);
            UserHandler.GetUserHandler().SetAttribute("InstallerURL", InstallerURL, MODULESETTINGS, false);
            UserHandler.GetUserHandler().SetAttribute("InstallerCopyright", InstallerCopyright, MODULESETTINGS, false);
            UserHandler.GetUserHandler().SetAttribute("InstallerEULA", InstallerEULA, MODULESETTINGS, false);
            UserHandler.GetUserHandler().SetAttribute("InstallerDefaultEULA", InstallerDefaultEULA.ToString(), MODULESETTINGS, false);
            UserHandler.GetUserHandler().SetAttribute("InstallerBackground", InstallerBackground, MODULESETTINGS, false);
            UserHandler.GetUserHandler().SetAttribute("InstallerDefaultBackground", InstallerDefaultBackground.ToString(), MODULESETTINGS, false);
            UserHandler.GetUserHandler().SetAttribute("InstallerIcon", InstallerIcon, MODULESETTINGS, false);
            UserHandler.GetUserHandler().SetAttribute("InstallerDefaultIcon", InstallerDefaultIcon.ToString(), MODULESETTINGS, false);
            UserHandler.GetUserHandler().SetAttribute("InstallerReadMe", InstallerReadMe, MODULESETTINGS, false);
            UserHandler.GetUserHandler().SetAttribute("InstallerDefaultReadMe", InstallerDefaultReadMe.ToString(), MODULESETTINGS, false);
            UserHandler.GetUserHandler().SetAttribute("InstallerOutputDir", outputdirectory, MODULESETTINGS, false);

            // Each list is written as RecentEula0 to RecentEula(Count-1) in list order, newest
            // first, which is the order the constructor reads it back.
            for (int i=0; i<MRUeula.Count; i++)
                UserHandler.GetUserHandler().SetAttribute("RecentEula" + i.ToString(), MRUeula[i], MODULESETTINGS, false);

            // Same indexed save for the background list.
            for (int i=0; i<MRUbackground.Count; i++)
                UserHandler.GetUserHandler().SetAttribute("RecentBackground" + i.ToString(), MRUbackground[i], MODULESETTINGS, false);

            // Same indexed save for the readme list.
            for (int i=0; i<MRUreadme.Count; i++)
                UserHandler.GetUserHandler().SetAttribute("RecentReadme" + i.ToString(), MRUreadme[i], MODULESETTINGS, false);

            // Same indexed save for the icon list.
            for (int i=0; i<MRUicon.Count; i++)
                UserHandler.GetUserHandler().SetAttribute("RecentIcon" + i.ToString(), MRUicon[i], MODULESETTINGS, false);
        }

        /// <summary>
        /// Lets a left-button press on the element this handler is attached to drag the window.
        /// </summary>
        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}
