/*
 * Opens a media file picker for a WPF element and reports the chosen files, either as a returned
 * list of URIs (the static StartFileBrowser overloads) or through the FileBrowserFinished event
 * (the instance methods). SelectFileBrowser picks the kind by modifier key: Shift gives the
 * Windows open-file dialog, Ctrl an external picker program named in the registry that falls back
 * to the built-in dialog, and no modifier the built-in modal FileBrowser. Category directories and
 * extension lists are built by SetupCategoryExtensions or SetupCategoryDirAndExt before the window
 * is shown. The static fields usercontrol, NameSpace and NameSpaceWithParentName are set during
 * that setup and read again when the window unloads or closes, where size, folder, category,
 * scroll positions and media locations are saved through UserHandler so the next open can restore
 * them. GetAllSessions separately lists session folders found on the machine's drives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Components.UI.Config;
using Components.UI.Config.ProductConfig;
using Components.UI.Controls;
using Components.UI.Controls.Utilities;
using Path = System.IO.Path;
using Components.UI.FileBrowsers.XDCategories;
using Components.UI.FileBrowsers.XDItems;
using Components.UI.Management.Preview;
using Components.UI.Services.Interfaces.Services;
using Framework.UI;
using Framework.UI.Controllers;
using Framework.UI.Graphics;
using Framework.UI.Localization;
using WindowsInput;
using WindowsInput.Native;
using FrameWork.Win32Utilities;
using System.Windows.Interop;
using System.Xml.Linq;

namespace Components.UI.FileBrowsers.FileBrowserHelper
{
    public partial class XDFileBrowserController
    {

        /// <summary>
        /// Set by each open call to the framework element itself or its nearest UserControl; its
        /// Name is appended to NameSpace to form NameSpaceWithParentName, so saved browser settings
        /// are kept per parent control. It starts as a new unnamed FrameworkElement, so callers
        /// with no UserControl above them share one settings key.
        /// </summary>
        private static FrameworkElement usercontrol;
        /// <summary>
        /// Key for per-parent values (size, folder, category, scroll offset and positions). Written
        /// during setup and read by FileBrowserUnloaded and the Closing handler; being static, it
        /// holds whatever the most recent open computed.
        /// </summary>
        static string NameSpaceWithParentName;
        /// <summary>
        /// Namespace of the FileBrowser type, used as the key for values shared by all parents: the
        /// numbered media locations and the recent folders.
        /// </summary>
        static string NameSpace;
        /// <summary>
        /// Set just before the blocking browser is shown and cleared in its finally block; while
        /// set, StartDefaultBlockingFileBrowser returns at once, so a second request cannot open
        /// another browser.
        /// </summary>
        private static bool _isFileBrowserOpen;

        /// <summary>
        /// Raised by the instance methods with the selected assets; the static StartFileBrowser
        /// overloads return their list instead and never raise it.
        /// </summary>
        public event EventHandler<FileBrowserChangedEventArgs> FileBrowserFinished;

        /// <summary>
        /// Raises FileBrowserFinished with a null sender and a new args object holding the same
        /// list and error; the plugin path in StartPluginFileBrowser raises the event directly with
        /// this as sender.
        /// </summary>
        private void OnFileBrowserFinished(FileBrowserChangedEventArgs e)
        {
            if (FileBrowserFinished != null)
                FileBrowserFinished(null, new FileBrowserChangedEventArgs(e.ListOfAssets, e.Error));
        }



	  [DllImport("user32.dll", SetLastError = true)]
	  private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

	  [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
	  static extern int GetWindowLong(IntPtr hwnd, int index);

	  [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
          static extern int SetWindowLong(IntPtr hwnd, int index, int newStyle);

	  [DllImport("user32.dll", SetLastError = true)]
	  static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

	  [DllImport("user32.dll")]
	  public static extern bool SetForegroundWindow(IntPtr hWnd);

	  private const int WS_EX_NOACTIVATE = 0x08000000;
	  private const int GWL_EXSTYLE = -20;



        /// <summary>
        /// Shows the built-in FileBrowser modally and returns the URIs chosen, or an empty list
        /// when the dialog is not confirmed or throws. The browser is owned by the Window found for
        /// framework, and a non-empty ListOfExtensions takes the place of the per-category
        /// extensions (see SetupCategoryDirAndExt for where that list is attached).
        /// </summary>
        public static List<Uri> StartFileBrowser(FrameworkElement framework, System.Windows.Controls.SelectionMode selectmode, DirectoryProperties.ShortcutType flags, DirectoryProperties.ShortcutType flagsWithCorrespondingPNG, List<string> ListOfExtensions)
        {
            List<Uri> OrigList = new List<System.Uri>();
            usercontrol = new FrameworkElement();
            // Stays null when framework is not a Window and no Window is found above its
            // UserControl; the dialog then gets no Owner.
            System.Windows.Window switcherWindow = null;
            if (framework is Window)
            {
                usercontrol = framework;
                switcherWindow = (Window)framework;
            }
            else
            {
                // The Window is searched for from inside the UserControl callback, so it is taken
                // relative to the UserControl found and stays null when that callback never runs.
                framework.FindSpecificParentOrTemplatedParentAndDoAction<UserControl>(uc =>
                {
                    usercontrol = uc;

                    uc.FindSpecificParentOrTemplatedParentAndDoAction<Window>(win =>
                    {
                        switcherWindow = win;
                    });
                });
            }

            // The last constructor argument is the popup; this overload never passes one.
            FileBrowser fb = new FileBrowser(usercontrol != null || usercontrol.Name.IsNOTNullOrEmptyOrEmptySpace() ? usercontrol.Name : string.Empty, selectmode, flags, flagsWithCorrespondingPNG, switcherWindow, null);

            // Fills fb's category directories, extensions, media locations and saved size, and
            // sets NameSpaceWithParentName, which FileBrowserUnloaded later writes under; it must
            // run after usercontrol is set above.
            SetupCategoryDirAndExt(fb, framework, flags, ListOfExtensions);

            if (switcherWindow != null)
            {
                fb.Owner = switcherWindow;
            }

            // Centres the dialog on the primary display, dividing display values by
            // PrimaryDpi/100. With PrimaryDpi 150 and a 1920x1080 mode at Left 0, width becomes
            // 1280 and a 660-wide browser gets Left 0 + 640 - 330 = 310; Top adds height/2 -
            // fb.Height/2 to disp.Top, so height 720 and fb.Height 480 give disp.Top + 120.
            fb.WindowStartupLocation = WindowStartupLocation.Manual;
            var disp = DisplayManager.PrimaryDisplay.CurrentDisplayMode;
            double dpi = Display.PrimaryDpi/100.0;
            var dispx = disp.Left/dpi;
            var dispy = disp.Top/dpi;
            var width = disp.Width/dpi;
            var height = disp.Height/dpi;
            fb.Left = dispx+width/2-fb.Width/2;
            fb.Top = (disp.Top+((height/2)-(fb.Height/2)));
            fb.SessionName = SessionHandler.GetSessionHandler().GetSessionName();
            // Saves the browser's state when it unloads, under the keys computed during setup.
            fb.Unloaded += FileBrowserUnloaded;
            try
            {
                // ShowDialog blocks until the browser closes; paths are read only when it returns
                // true, so a cancel or a null result leaves the list empty.
                if (fb.ShowDialog() == true)
                {

                    // The wait cursor is shown only while GetSelectedPaths runs and is cleared
                    // once the paths are copied.
                    Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;



                    OrigList.AddRange(fb.GetSelectedPaths().ToList());


                    Mouse.OverrideCursor = null;
                }
            }
            catch (Exception ee)
            {
                // Any exception from showing the dialog or reading paths is logged and swallowed;
                // the method then returns whatever had been added, normally nothing.
                Utilities.FrameworkDebugOutput(ee.ToString(), "MEDIA BROWSER:Exception.12");
            }
            finally
            {
                fb = null;

                // If right Ctrl still reads as pressed after the dialog, a synthetic key-up is
                // sent for it through InputSimulator so the keyboard state no longer reports it
                // held.
                if (Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    InputSimulator sim = new InputSimulator();
                    sim.Keyboard.KeyUp(VirtualKeyCode.RCONTROL);
                }
            }


            return OrigList;
        }



        /// <summary>
        /// Like the overload above, but framework may also be a Popup: the browser is then given
        /// that popup, made topmost and has no Window owner. User folders matched during setup are
        /// collected in DictShowEvenIfEmpty and handed to the browser; extensions are the defaults
        /// for each category.
        /// </summary>
        public static List<Uri> StartFileBrowser(FrameworkElement framework, System.Windows.Controls.SelectionMode selectmode, DirectoryProperties.ShortcutType flags, DirectoryProperties.ShortcutType flagsWithCorrespondingPNG)
        {
            List<Uri> OrigList = new List<System.Uri>();
            usercontrol = new FrameworkElement();
            System.Windows.Window switcherWindow = null;
            bool isPopup = false;
            if (framework is Window)
            {
                usercontrol = framework;
                switcherWindow = (Window)framework;
            }
            else if (framework is System.Windows.Controls.Primitives.Popup)
            {
                isPopup = true;
            }
            else
            {
                framework.FindSpecificParentOrTemplatedParentAndDoAction<UserControl>(uc =>
                {
                    usercontrol = uc;

                    uc.FindSpecificParentOrTemplatedParentAndDoAction<Window>(win =>
                    {
                        switcherWindow = win;
                    });
                });
            }

            // The popup goes to the constructor only when framework itself is a Popup; a popup
            // further up the tree is not looked for here.
            FileBrowser fb = new FileBrowser(usercontrol != null || usercontrol.Name.IsNOTNullOrEmptyOrEmptySpace() ? usercontrol.Name : string.Empty, selectmode, flags, flagsWithCorrespondingPNG, switcherWindow, isPopup ? (System.Windows.Controls.Primitives.Popup)framework : null);

            fb.Title = "MediaBrowser";

            // Filled by SetupCategoryDirAndExt with the Videos, Pictures, Desktop or Downloads
            // folders whose names appear in the matching category path, then assigned to fb below.
            var DictShowEvenIfEmpty = new Dictionary<DirectoryProperties.ShortcutType, List<string>>();

            SetupCategoryDirAndExt(fb, framework, flags, new List<string>(), DictShowEvenIfEmpty);
            if (switcherWindow != null)
            {
                fb.Owner = switcherWindow;


                var switcherHandle = IntPtr.Zero;
                // When the main window can report a switcher handle, that native handle becomes
                // the dialog's owner handle in place of switcherWindow's own.
                var IhasSwitcherHwnd = Application.Current.MainWindow as ControlsHelper.IHasSwitcherHwnd;
                if (IhasSwitcherHwnd != null)
                {
                    switcherHandle = IhasSwitcherHwnd.GetSwitcherHandle();
                }
                if (switcherHandle != IntPtr.Zero)
                {
                    // Writes the handle straight into Window's non-public _ownerHandle field, so
                    // the native owner is the switcher handle while Owner still names
                    // switcherWindow. GetField returns null when no such field exists, and
                    // SetValue would then throw before the try block below.
                    System.Reflection.FieldInfo ownerField = typeof(System.Windows.Window).GetField("_ownerHandle", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.SetField);
                    ownerField.SetValue(fb, switcherHandle);
                }

            }
            else if(isPopup)
            {
                // With no Window owner, the popup case makes the dialog topmost instead.
                fb.Topmost = true;
            }
            fb.DictShowEvenIfEmpty = DictShowEvenIfEmpty;

            fb.WindowStartupLocation = WindowStartupLocation.Manual;
            var disp = DisplayManager.PrimaryDisplay.CurrentDisplayMode;
            double dpi = Display.PrimaryDpi/100.0;
            var dispx = disp.Left/dpi;
            var dispy = disp.Top/dpi;
            var width = disp.Width/dpi;
            var height = disp.Height/dpi;
            fb.Left = dispx+width/2-fb.Width/2;
            fb.Top = (disp.Top+((height/2)-(fb.Height/2)));
            fb.SessionName = SessionHandler.GetSessionHandler().GetSessionName();
            fb.Unloaded += FileBrowserUnloaded;
            try
            {
                if (fb.ShowDialog() == true)
                {

                    Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;



                    OrigList.AddRange(fb.GetSelectedPaths().ToList());


                    Mouse.OverrideCursor = null;
                }
            }
            catch (Exception ee)
            {
                // Each overload logs under its own tag (Exception.10, .11, .12), which tells in
                // the log which one failed.
                Utilities.FrameworkDebugOutput(ee.ToString(), "MEDIA BROWSER:Exception.10");
            }
            finally
            {
                fb = null;

                if (Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    InputSimulator sim = new InputSimulator();
                    sim.Keyboard.KeyUp(VirtualKeyCode.RCONTROL);
                }
            }


            return OrigList;
        }

        /// <summary>
        /// Variant that passes TopDirectory to the browser and uses the default extensions of each
        /// category; no DictShowEvenIfEmpty is built, so no user folders are marked to be shown
        /// when empty.
        /// </summary>
        public static List<Uri> StartFileBrowser(FrameworkElement framework, System.Windows.Controls.SelectionMode selectmode, DirectoryProperties.ShortcutType flags, DirectoryProperties.ShortcutType flagsWithCorrespondingPNG, Dictionary<DirectoryProperties.ShortcutType, string> TopDirectory)
        {
            List<Uri> OrigList = new List<System.Uri>();
            usercontrol = new FrameworkElement();
            System.Windows.Window switcherWindow = null;
            if (framework is Window)
            {
                usercontrol = framework;
                switcherWindow = (Window)framework;
            }
            else
            {
                framework.FindSpecificParentOrTemplatedParentAndDoAction<UserControl>(uc =>
                {
                    usercontrol = uc;

                    uc.FindSpecificParentOrTemplatedParentAndDoAction<Window>(win =>
                    {
                        switcherWindow = win;
                    });
                });
            }

            FileBrowser fb = new FileBrowser(usercontrol != null || usercontrol.Name.IsNOTNullOrEmptyOrEmptySpace() ? usercontrol.Name : string.Empty, selectmode, flags, flagsWithCorrespondingPNG, switcherWindow, null);

            // Assigned before setup, which does not touch TopDirectory.
            fb.TopDirectory = TopDirectory;
            SetupCategoryDirAndExt(fb, framework, flags, new List<string>());
            if (switcherWindow != null)
            {
                fb.Owner = switcherWindow;
            }

            fb.WindowStartupLocation = WindowStartupLocation.Manual;
            var disp = DisplayManager.PrimaryDisplay.CurrentDisplayMode;
            double dpi = Display.PrimaryDpi/100.0;
            var dispx = disp.Left/dpi;
            var dispy = disp.Top/dpi;
            var width = disp.Width/dpi;
            var height = disp.Height/dpi;
            fb.Left = dispx+width/2-fb.Width/2;
            fb.Top = (disp.Top+((height/2)-(fb.Height/2)));
            fb.SessionName = SessionHandler.GetSessionHandler().GetSessionName();
            fb.Unloaded += FileBrowserUnloaded;

            try
            {
                if (fb.ShowDialog() == true)
                {

                    Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;



                    OrigList.AddRange(fb.GetSelectedPaths().ToList());


                    Mouse.OverrideCursor = null;
                }
                // Runs only when nothing threw; the finally block repeats the same check, which
                // also covers the exception path.
                if (Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    InputSimulator sim = new InputSimulator();
                    sim.Keyboard.KeyUp(VirtualKeyCode.RCONTROL);
                }
            }
            catch (Exception ee)
            {
                Utilities.FrameworkDebugOutput(ee.ToString(), "MEDIA BROWSER:Exception.11");
            }
            finally
            {
                fb = null;

                if (Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    InputSimulator sim = new InputSimulator();
                    sim.Keyboard.KeyUp(VirtualKeyCode.RCONTROL);
                }
            }


            return OrigList;
        }

        /// <summary>
        /// Fills CategoryDirLocations and CategoryExtensions for every valid category selected in
        /// flags and, when DictShowEvenIfEmpty is given, records the user folders whose names
        /// appear in the path GetDirectories returned for that category. strTitle is the caller's
        /// framework Name; the value TitleEdit narrows Still to six image extensions. Both
        /// dictionaries grow as categories are visited, so a later category can see entries added
        /// for an earlier one.
        /// </summary>
        private static void SetupCategoryExtensions(string strTitle, DirectoryProperties.ShortcutType flags, Dictionary<DirectoryProperties.ShortcutType, List<string>> CategoryDirLocations, Dictionary<DirectoryProperties.ShortcutType, List<string>> CategoryExtensions, Dictionary<DirectoryProperties.ShortcutType, List<string>> DictShowEvenIfEmpty = null)
        {
            // All is used only as a ForEach. The lambda always returns true, so every enum value
            // is visited, once: GetValues lists a value once for each of its names (Video as Clips and
            // Talent too), and Distinct keeps one.
            Enum.GetValues(typeof(DirectoryProperties.ShortcutType)).Cast<DirectoryProperties.ShortcutType>().Distinct().All(cat =>
            {

                if (FileBrowser.IsValidMediaBrowserCategory(cat))
                {
                    // Filled through ref by GetDirectories in the general branch below; it stays
                    // empty in the GetSubCategories branch, so none of the folder-name checks
                    // further down match there.
                    String path = string.Empty;

                    // Taken when the bits cat shares with flags are exactly GetSubCategories: that
                    // category lists the GetSubCategories directories and the plugin extensions.
                    if ((cat & flags) == DirectoryProperties.ShortcutType.GetSubCategories)
                    {
                        CategoryDirLocations.AddOrUpdate(cat, DirectoryProperties.GetDirectories(DirectoryProperties.ShortcutType.GetSubCategories).ToList());
                        List<string> exts = ExtensionHandler.GetExtensionHandler().GetExtensions(ExtensionHandler.FilterType.Plugins).Cast<string>().ToList();
                        // .trans is dropped only when Spotlight already has directories; with
                        // empty dictionaries passed in, that means Spotlight was visited earlier,
                        // and GetValues visits values in ascending unsigned order.
                        if (CategoryDirLocations.ContainsKey(DirectoryProperties.ShortcutType.Spotlight) && exts.Contains(".trans"))
                            exts.Remove(".trans");
                        // Add throws on a duplicate key; each category is visited once.
                        CategoryExtensions.Add(cat, exts);

                    }
                    else if ((cat & flags) == cat && cat != 0)
                    {
                        // Takes the first value in GetValues whose name string equals cat's; equal
                        // values print the same name, so this is cat's own value. GetDirectories
                        // also writes the category's path into path for the folder checks below.
                        List<string> directories = DirectoryProperties.GetDirectories(Enum.GetValues(typeof(DirectoryProperties.ShortcutType)).Cast<DirectoryProperties.ShortcutType>().First(sct => sct.ToString().Equals(cat.ToString())), ref path).ToList();
                        CategoryDirLocations.AddOrUpdate(cat, directories);

                        // Maps each category to its extension filter and is rebuilt on every
                        // visit. dict[cat] below throws KeyNotFoundException for any category that
                        // reaches this branch without an entry in this table.
                        Dictionary<DirectoryProperties.ShortcutType, ExtensionHandler.FilterType> dict = new Dictionary<DirectoryProperties.ShortcutType, ExtensionHandler.FilterType>()
                                                                  {
                                                                  {DirectoryProperties.ShortcutType.Video, ExtensionHandler.FilterType.Video},
                                                                  {DirectoryProperties.ShortcutType.Still, ExtensionHandler.FilterType.Still},
                                                                  {DirectoryProperties.ShortcutType.Titles, ExtensionHandler.FilterType.Titles},
                                                                  {DirectoryProperties.ShortcutType.GFX, ExtensionHandler.FilterType.GFX},
                                                                  {DirectoryProperties.ShortcutType.Audio, ExtensionHandler.FilterType.Audio},
                                                                  {DirectoryProperties.ShortcutType.Sounds, ExtensionHandler.FilterType.Sounds},
                                                                  {DirectoryProperties.ShortcutType.Music, ExtensionHandler.FilterType.Music},
                                                                  {DirectoryProperties.ShortcutType.Spotlight, ExtensionHandler.FilterType.Spotlight},
                                                                  {DirectoryProperties.ShortcutType.GetSubCategories, ExtensionHandler.FilterType.Plugins},
                                                                  {DirectoryProperties.ShortcutType.Logo, ExtensionHandler.FilterType.Logo},
                                                                  {DirectoryProperties.ShortcutType.Transitions, ExtensionHandler.FilterType.Transitions},
                                                                  {DirectoryProperties.ShortcutType.LiveSets, ExtensionHandler.FilterType.VirtualSets},
                                                                  {DirectoryProperties.ShortcutType.ISO, ExtensionHandler.FilterType.ISO},
                                                                  {DirectoryProperties.ShortcutType.Session, ExtensionHandler.FilterType.Session},
                                                                  {DirectoryProperties.ShortcutType.HTML, ExtensionHandler.FilterType.HTML}

                                                              };

                        // GetExtensions returns an ArrayList; it is copied into a List<string>
                        // when stored below.
                        System.Collections.ArrayList exts = ExtensionHandler.GetExtensionHandler().GetExtensions(dict[cat]);
                        // For the product type tested here, Video omits the .asf and .wmv
                        // extensions.
                        if (FrameWork.Versions.CLR.Access.ProductType() == FrameWork.Versions.Base.CLR.ProductType.VMIX && (cat & flags) == DirectoryProperties.ShortcutType.Video)
                        {
                            exts.Remove(".asf");
                            exts.Remove(".wmv");
                        }
                       
                        CategoryExtensions.Add(cat, exts.Cast<string>().ToList());
                    }
                    // Video gets the ShowInstall directories appended to its own, then MyVideos,
                    // Desktop and Downloads. Each folder is appended and the list deduplicated
                    // with Distinct, which keeps first occurrences, so the category's own
                    // directories stay in front. The indexer needs cat's entry, added in the
                    // branch above.
                    if ((cat & flags) == DirectoryProperties.ShortcutType.Video)
                    {
                        CategoryDirLocations[cat].AddRange(DirectoryProperties.GetDirectories(DirectoryProperties.ShortcutType.ShowInstall).ToList());
                        String theDir = Environment.GetFolderPath(Environment.SpecialFolder.MyVideos) + '\\';
                        if (theDir.NotNullAndEmpty())
                        {
                            CategoryDirLocations.AddOrUpdateList(cat,theDir);
                            CategoryDirLocations[cat] = CategoryDirLocations[cat].Distinct().ToList();

                            // A folder is marked to show even when empty only if the category path
                            // contains that folder's name, a case-sensitive substring test: a path
                            // ending in Videos\Clips matches Videos but not Desktop.
                            if (DictShowEvenIfEmpty != null && path.Contains("Videos"))
                                DictShowEvenIfEmpty.AddOrUpdateList(cat, theDir);
                        }

                        theDir = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + '\\';
                        if (theDir.NotNullAndEmpty())
                        {
                            CategoryDirLocations.AddOrUpdateList(cat, theDir);
                            CategoryDirLocations[cat] = CategoryDirLocations[cat].Distinct().ToList();

                            if (DictShowEvenIfEmpty != null && path.Contains("Desktop"))
                                DictShowEvenIfEmpty.AddOrUpdateList(cat, theDir);
                        }

                        // Downloads is built from the user profile path, as SpecialFolder has no
                        // value for it.
                        theDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads") + '\\';
                        if (theDir.NotNullAndEmpty())
                        {
                            CategoryDirLocations.AddOrUpdateList(cat, theDir);
                            CategoryDirLocations[cat] = CategoryDirLocations[cat].Distinct().ToList();

                            if (DictShowEvenIfEmpty != null && path.Contains("Downloads"))
                                DictShowEvenIfEmpty.AddOrUpdateList(cat, theDir);
                        }

                    }
                    // For Sounds, cat's directory entry is passed to AddOrUpdate again with the
                    // Sounds directory list, after the general branch has already set it.
                    if ((DirectoryProperties.ShortcutType.Sounds & cat) == DirectoryProperties.ShortcutType.Sounds
                         && (DirectoryProperties.ShortcutType.Sounds & flags) == DirectoryProperties.ShortcutType.Sounds)
                    {
                        CategoryDirLocations.AddOrUpdate(cat, DirectoryProperties.GetDirectories(DirectoryProperties.ShortcutType.Sounds).ToList());
                    }
                    if ((DirectoryProperties.ShortcutType.GFX & cat) == DirectoryProperties.ShortcutType.GFX
                         && (DirectoryProperties.ShortcutType.GFX & flags) == DirectoryProperties.ShortcutType.GFX)
                    {
                        CategoryDirLocations.AddOrUpdate(cat, DirectoryProperties.GetDirectories(DirectoryProperties.ShortcutType.GFX).ToList());
                        // Adds .livegfx to the GFX list; this needs the GFX extension entry from
                        // the branch above, or the indexer throws KeyNotFoundException.
                        CategoryExtensions[DirectoryProperties.ShortcutType.GFX].Add(".livegfx");
                    }
                    if ((DirectoryProperties.ShortcutType.Still & cat) == DirectoryProperties.ShortcutType.Still
                         && (DirectoryProperties.ShortcutType.Still & flags) == DirectoryProperties.ShortcutType.Still)
                    {
                        // Makes sure Still has a directory list before folders are appended to it.
                        if (!CategoryDirLocations.ContainsKey(cat))
                            CategoryDirLocations[cat] = new List<string>();
                        // For a caller named TitleEdit, Still offers only these six image
                        // extensions in place of the filter's list; the indexer needs Still's
                        // extension entry from above.
                        if (strTitle.Equals("TitleEdit"))
                        {
                            CategoryExtensions[DirectoryProperties.ShortcutType.Still].Clear();
                            CategoryExtensions[DirectoryProperties.ShortcutType.Still].AddRange(new List<string>() { ".bmp", ".jpg", ".jpeg", ".png", ".tiff", ".gif" });
                        }
                        // Pictures, Desktop and Downloads are appended and deduplicated as for
                        // Video; no ShowInstall directories are added for Still.
                        String theDir = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures) + '\\';
                        if (theDir.NotNullAndEmpty())
                        {
                            CategoryDirLocations.AddOrUpdateList(cat, theDir);
                            CategoryDirLocations[cat] = CategoryDirLocations[cat].Distinct().ToList();

                            if (DictShowEvenIfEmpty != null && path.Contains("Pictures"))
                                DictShowEvenIfEmpty.AddOrUpdateList(cat, theDir);
                        }

                        theDir = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + '\\';
                        if (theDir.NotNullAndEmpty())
                        {
                            CategoryDirLocations.AddOrUpdateList(cat, theDir);
                            CategoryDirLocations[cat] = CategoryDirLocations[cat].Distinct().ToList();

                            if (DictShowEvenIfEmpty != null && path.Contains("Desktop"))
                                DictShowEvenIfEmpty.AddOrUpdateList(cat, theDir);
                        }

                        theDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads") + '\\';
                        if (theDir.NotNullAndEmpty())
                        {
                            CategoryDirLocations.AddOrUpdateList(cat, theDir);
                            CategoryDirLocations[cat] = CategoryDirLocations[cat].Distinct().ToList();

                            if (DictShowEvenIfEmpty != null && path.Contains("Downloads"))
                                DictShowEvenIfEmpty.AddOrUpdateList(cat, theDir);
                        }
                    }
                }
                return true;
            });
        }

        /// <summary>
        /// Saves the browser's state as it unloads so the next open of the same parent can restore
        /// it: category, folder, size, scroll offset and per-item scroll positions under
        /// NameSpaceWithParentName, and the Gallery directories as numbered MediaLocation entries
        /// under NameSpace. It relies on the static keys set by SetupCategoryDirAndExt, so a
        /// browser opened later that changed them makes this one save under the newer key.
        /// </summary>
        private static void FileBrowserUnloaded(object sender, RoutedEventArgs e)
        {
            FileBrowser fb = (FileBrowser)sender;
            // CurrentCategory is read from FileBrowser statically, not from this instance.
            UserHandler.GetUserHandler().SetAttribute("Category", FileBrowser.CurrentCategory.ToString(), NameSpaceWithParentName);

            // An empty folder name leaves the previously saved folder in place.
            if (!string.IsNullOrEmpty(fb.FolderName))
            {
                UserHandler.GetUserHandler().SetAttribute("Folder", fb.FolderName, NameSpaceWithParentName);
            }
            UserHandler.GetUserHandler().SetAttribute("Size", FixedConvert.ToString(fb.ActualWidth) + "|" + FixedConvert.ToString(fb.ActualHeight), NameSpaceWithParentName);

            UserHandler.GetUserHandler().SetAttribute("ContentVerticalOffset", FixedConvert.ToString(fb.scrollViewer1.ContentVerticalOffset), NameSpaceWithParentName);


            // MediaLocation entries up to the count read at setup are blanked first. With a stored
            // count of 3 and two Gallery folders, entries 0 to 2 are cleared, 0 and 1 rewritten
            // and the count set to 2. Without a Gallery category the entries stay blank and the
            // old count is kept, so setup then finds no existing folders and lists none.
            foreach (var intMediaLocation in Enumerable.Range(0, fb.MediaLocationCount))
            {
                UserHandler.GetUserHandler().SetAttribute("MediaLocation" + intMediaLocation, string.Empty, NameSpace);
            }

            if (fb.DictCategoryMappedToDirectory.ContainsKey(DirectoryProperties.ShortcutType.Gallery))
            {
                foreach (var intMediaLocation in Enumerable.Range(0, fb.DictCategoryMappedToDirectory[DirectoryProperties.ShortcutType.Gallery].Count()))
                {
                    UserHandler.GetUserHandler().SetAttribute("MediaLocation" + intMediaLocation, fb.DictCategoryMappedToDirectory[DirectoryProperties.ShortcutType.Gallery].ElementAt(intMediaLocation), NameSpace);
                }
                UserHandler.GetUserHandler().SetAttribute("MediaLocationCount", fb.DictCategoryMappedToDirectory[DirectoryProperties.ShortcutType.Gallery].Count().ToString(), NameSpace);

            }

            // Builds id~value| pairs: positions {3: 120.5, 7: 0} give 3~120.5|7~0|, and the
            // trailing bar leaves an empty piece that the readers skip.
            StringBuilder sbScrollViewerPos = new StringBuilder();

            foreach (var pair in fb.ListOfScrollViewerPos)
            {
                // Written with FixedConvert, as the readers parse with it.
                sbScrollViewerPos.Append(pair.Key + "~" + FixedConvert.ToString(pair.Value) + "|");
            }
            UserHandler.GetUserHandler().SetAttribute("ListOfScrollViewerPos", sbScrollViewerPos.ToString(), NameSpaceWithParentName);


            sbScrollViewerPos.Length = 0;
        }








        /// <summary>
        /// Prepares fb for the StartFileBrowser overloads: builds directories and extensions for
        /// each valid category inside PrimaryCategories, visited in
        /// FileBrowser.PreferredCategoryOrder when one is set, then loads saved media locations,
        /// file types, window size, category, folder, scroll offset and scroll positions. A
        /// non-empty ListOfExtensions replaces the per-category extensions. It sets the static
        /// NameSpace and NameSpaceWithParentName, which FileBrowserUnloaded needs, and reads
        /// usercontrol, which the caller must have set first.
        /// </summary>
        private static void SetupCategoryDirAndExt(FileBrowser fb, FrameworkElement framework, DirectoryProperties.ShortcutType PrimaryCategories, List<string> ListOfExtensions, Dictionary<DirectoryProperties.ShortcutType, List<string>> DictShowEvenIfEmpty = null)
        {
            Dictionary<DirectoryProperties.ShortcutType, List<string>> CategoryDirLocations = new Dictionary<DirectoryProperties.ShortcutType, List<string>>();
            Dictionary<DirectoryProperties.ShortcutType, List<string>> CategoryExtensions = new Dictionary<DirectoryProperties.ShortcutType, List<string>>();
            var ListMediaLocations = new List<string>();

            NameSpace = typeof(FileBrowser).Namespace;



            List<DirectoryProperties.ShortcutType> aggregateCategories = null;


            // With a preferred order set, categories are visited, and the dictionaries filled, in
            // that order; otherwise in GetValues order.
            if (FileBrowser.PreferredCategoryOrder != null && FileBrowser.PreferredCategoryOrder.Count() > 0)
            {
                aggregateCategories = Enum.GetValues(typeof(DirectoryProperties.ShortcutType)).Cast<DirectoryProperties.ShortcutType>().ToList().OrderByUsingIndexOf(FileBrowser.PreferredCategoryOrder);
            }
            else
            {
                aggregateCategories = Enum.GetValues(typeof(DirectoryProperties.ShortcutType)).Cast<DirectoryProperties.ShortcutType>().ToList();
            }



            // Each value once, as in SetupCategoryExtensions: a value with several names is listed once for each.
            aggregateCategories = aggregateCategories.Distinct().ToList();
            aggregateCategories.All(cat =>
            {

                // cat qualifies only if all its bits lie in PrimaryCategories: with Video|Still,
                // Video and Still pass and Audio fails. Unlike SetupCategoryExtensions there is no
                // zero test, so a zero value, if the enum has one, is left to
                // IsValidMediaBrowserCategory.
                if ((cat & (PrimaryCategories)) == cat && FileBrowser.IsValidMediaBrowserCategory(cat))
                {

                    DirectoryProperties.ShortcutType MainCat = Enum.GetValues(typeof(DirectoryProperties.ShortcutType)).Cast<DirectoryProperties.ShortcutType>().First(sct => sct.ToString().Equals(cat.ToString()));
                    String path = string.Empty;
                    // path receives the category's configured path; the folder-name checks below
                    // test against it.
                    List<string> directories = DirectoryProperties.GetDirectories(MainCat, ref path).ToList();

                    CategoryDirLocations.AddOrUpdate(cat, directories);
                    // Video adds MyVideos, Desktop and Downloads, deduplicating after each; unlike
                    // SetupCategoryExtensions, no ShowInstall directories are added here.
                    if (MainCat == DirectoryProperties.ShortcutType.Video)
                    {
                        String theDir = Environment.GetFolderPath(Environment.SpecialFolder.MyVideos) + '\\';
                        if (theDir.NotNullAndEmpty())
                        {
                            CategoryDirLocations.AddOrUpdateList(cat, theDir);
                            CategoryDirLocations[cat] = CategoryDirLocations[cat].Distinct().ToList();

                            if (DictShowEvenIfEmpty != null && path.Contains("Videos"))
                                DictShowEvenIfEmpty.AddOrUpdateList(cat, theDir);
                        }
                        theDir = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + '\\';
                        if (theDir.NotNullAndEmpty())
                        {
                            CategoryDirLocations.AddOrUpdateList(cat, theDir);
                            CategoryDirLocations[cat] = CategoryDirLocations[cat].Distinct().ToList();

                            if (DictShowEvenIfEmpty != null && path.Contains("Desktop"))
                                DictShowEvenIfEmpty.AddOrUpdateList(cat, theDir);
                        }

                        theDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads") + '\\';
                        if (theDir.NotNullAndEmpty())
                        {
                            CategoryDirLocations.AddOrUpdateList(cat, theDir);
                            CategoryDirLocations[cat] = CategoryDirLocations[cat].Distinct().ToList();

                            if (DictShowEvenIfEmpty != null && path.Contains("Downloads"))
                                DictShowEvenIfEmpty.AddOrUpdateList(cat, theDir);
                        }

                    }


                    if (MainCat == DirectoryProperties.ShortcutType.Still)
                    {
                        String theDir = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures) + '\\';
                        if (theDir.NotNullAndEmpty())
                        {
                            CategoryDirLocations.AddOrUpdateList(cat, theDir);
                            CategoryDirLocations[cat] = CategoryDirLocations[cat].Distinct().ToList();

                            if (DictShowEvenIfEmpty != null && path.Contains("Pictures"))
                                DictShowEvenIfEmpty.AddOrUpdateList(cat, theDir);
                        }

                        theDir = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + '\\';
                        if (theDir.NotNullAndEmpty())
                        {
                            CategoryDirLocations.AddOrUpdateList(cat, theDir);
                            CategoryDirLocations[cat] = CategoryDirLocations[cat].Distinct().ToList();

                            if (DictShowEvenIfEmpty != null && path.Contains("Desktop"))
                                DictShowEvenIfEmpty.AddOrUpdateList(cat, theDir);
                        }

                        theDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads") + '\\';
                        if (theDir.NotNullAndEmpty())
                        {
                            CategoryDirLocations.AddOrUpdateList(cat, theDir);
                            CategoryDirLocations[cat] = CategoryDirLocations[cat].Distinct().ToList();

                            if (DictShowEvenIfEmpty != null && path.Contains("Downloads"))
                                DictShowEvenIfEmpty.AddOrUpdateList(cat, theDir);
                        }

                    }



                    // Per-category extensions are looked up only when the caller gave no list;
                    // otherwise the list is attached once after the loop.
                    if (ListOfExtensions.Count() == 0)
                    {
                        // Finds the FilterType whose name equals the category's name; when none
                        // matches, FirstOrDefault yields default(FilterType), the zero value, and
                        // its extensions are used unless an override below applies.
                        var filter = Enum.GetValues(typeof(ExtensionHandler.FilterType)).Cast<ExtensionHandler.FilterType>().FirstOrDefault(sct => sct.ToString().Equals(cat.ToString()) || (sct == ExtensionHandler.FilterType.Video && cat == DirectoryProperties.ShortcutType.Video) || (sct == ExtensionHandler.FilterType.Spotlight && cat == DirectoryProperties.ShortcutType.Spotlight));
                        // Still, Audio, Transitions and Titles have other names (Image, Directory, Means; Wav; Wipe; Title, PSD), and
                        // which of a value's names ToString prints is not fixed: these take their filter by value, as Video does.
                        if (cat == DirectoryProperties.ShortcutType.Still)
                            filter = ExtensionHandler.FilterType.Still;
                        else if (cat == DirectoryProperties.ShortcutType.Audio)
                            filter = ExtensionHandler.FilterType.Audio;
                        else if (cat == DirectoryProperties.ShortcutType.Transitions)
                            filter = ExtensionHandler.FilterType.Transitions;
                        else if (cat == DirectoryProperties.ShortcutType.Titles)
                            filter = ExtensionHandler.FilterType.Titles;
                        // A null extension list leaves the category without an extension entry;
                        // GetExtensions is called a second time to build the list that is stored.
                        if (ExtensionHandler.GetExtensionHandler().GetExtensions(filter) != null)
                        {
                            List<string> exts = ExtensionHandler.GetExtensionHandler().GetExtensions(filter).Cast<string>().ToList();
                            CategoryExtensions.Add(cat, exts);
                        }
                    }
                }

                // Runs for every visited category, valid or not, but only acts for Still when
                // Still is selected: it ensures a directory list and, for a TitleEdit caller with
                // no explicit list, narrows Still to six image extensions. That indexer needs
                // Still's extension entry from the lookup above.
                if ((DirectoryProperties.ShortcutType.Still & cat) == DirectoryProperties.ShortcutType.Still
                    && (DirectoryProperties.ShortcutType.Still & PrimaryCategories) == DirectoryProperties.ShortcutType.Still)
                {
                    if (!CategoryDirLocations.ContainsKey(cat))
                        CategoryDirLocations[cat] = new List<string>();
                    if (ListOfExtensions.Count() == 0 && framework != null && framework.Name.Equals("TitleEdit"))
                    {
                        CategoryExtensions[DirectoryProperties.ShortcutType.Still].Clear();
                        CategoryExtensions[DirectoryProperties.ShortcutType.Still].AddRange(new List<string>() { ".bmp", ".jpg", ".jpeg", ".png", ".tiff", ".gif" });
                    }
                }


                return true;
            });

            // The explicit list is attached only when PrimaryCategories equals a single named enum
            // value: for Video, Video gets it; for Video|Still no named value matches and no
            // category gets extensions. Add cannot clash, since the loop adds no extensions when
            // the list is non-empty.
            if (ListOfExtensions.Count() > 0 && Enum.GetValues(typeof(DirectoryProperties.ShortcutType)).Cast<DirectoryProperties.ShortcutType>().Any(cat => cat == PrimaryCategories))
                CategoryExtensions.Add(PrimaryCategories, new List<string>(ListOfExtensions));

            // Saved by FileBrowserUnloaded. fb.MediaLocationCount keeps the stored count, which
            // the unload handler uses to blank old entries, while only folders that still exist
            // are listed; a non-numeric count makes Convert.ToInt32 throw.
            if (!string.IsNullOrEmpty(UserHandler.GetUserHandler().GetAttribute("MediaLocationCount", NameSpace)))
            {
                fb.MediaLocationCount = Convert.ToInt32(UserHandler.GetUserHandler().GetAttribute("MediaLocationCount", NameSpace));
                if (fb.MediaLocationCount > 0)
                {
                    foreach (var intMediaLocation in Enumerable.Range(0, Convert.ToInt32(UserHandler.GetUserHandler().GetAttribute("MediaLocationCount", NameSpace))))
                    {
                        string strMediaLocation = UserHandler.GetUserHandler().GetAttribute("MediaLocation" + intMediaLocation, NameSpace);
                        if (Directory.Exists(strMediaLocation))
                        {
                            ListMediaLocations.Add(strMediaLocation);
                        }

                    }
                }

            }

            // File types come from the browser handler's configuration; only the .liveset suffix
            // gets true as the fourth constructor argument.
            var ListOfFileTypes = new List<FileType>();
            if (FileBrowserHandler.GetFileBrowserHandler() != null && FileBrowserHandler.GetFileBrowserHandler().FileTypes() != null)
            {
                foreach (Components.UI.Config.FileType ft in FileBrowserHandler.GetFileBrowserHandler().FileTypes())
                {
                    if (ft != null)
                        ListOfFileTypes.Add(new FileType(ft.suffix, ft.directoryname, ft.pngicon, ft.suffix.Equals(".liveset")));
                }
            }


            fb.ListFileType = ListOfFileTypes;

            fb.DictCategoryMappedToDirectory = CategoryDirLocations;
            fb.CategoryExtensions = CategoryExtensions;
            fb.ListMediaLocations = ListMediaLocations;


            // Per-parent key: namespace, a dot, then the parent's Name, so a parent named
            // TitleEdit gives <namespace>.TitleEdit and parents without a name share the key
            // ending in the dot.
            NameSpaceWithParentName = NameSpace + '.' + usercontrol.Name;

            // Size is stored as width|height; a stored value without a bar would make the [1]
            // index throw.
            if (!string.IsNullOrEmpty(UserHandler.GetUserHandler().GetAttribute("Size", NameSpaceWithParentName)))
            {
                fb.Width = FixedConvert.ToDouble(UserHandler.GetUserHandler().GetAttribute("Size", NameSpaceWithParentName).Split('|')[0]);
                fb.Height = FixedConvert.ToDouble(UserHandler.GetUserHandler().GetAttribute("Size", NameSpaceWithParentName).Split('|')[1]);
            }

            // Saved strings are handed to the browser unparsed.
            fb.UserHandlerCategory = UserHandler.GetUserHandler().GetAttribute("Category", NameSpaceWithParentName);
            fb.UserHandlerFolder = UserHandler.GetUserHandler().GetAttribute("Folder", NameSpaceWithParentName);
            fb.UserHandlerContentVerticalOffset = UserHandler.GetUserHandler().GetAttribute("ContentVerticalOffset", NameSpaceWithParentName);
            var scrollViewerPos = UserHandler.GetUserHandler().GetAttribute("ListOfScrollViewerPos", NameSpaceWithParentName);
            if (!string.IsNullOrEmpty(scrollViewerPos))
            {
                // Reads the id~value| list written at unload: 3~120.5|7~0| yields {3: 120.5, 7:
                // 0}. Empty pieces and pieces whose id is not an integer are skipped; a repeated
                // id makes Dictionary.Add throw, and this method runs before the callers' try
                // blocks.
                StringBuilder sbScrollViewerPos = new StringBuilder(UserHandler.GetUserHandler().GetAttribute("ListOfScrollViewerPos", NameSpaceWithParentName));
                int intId = -1;
                foreach (var pair in sbScrollViewerPos.ToString().Split('|'))
                {
                    if (!string.IsNullOrEmpty(pair) && Int32.TryParse(pair.Split('~')[0], out intId))
                        fb.ListOfScrollViewerPos.Add(intId, FixedConvert.ToDouble(pair.Split('~')[1]));
                }

            }


            // When switcher properties are set, ImageWidth and ImageHeight are fixed at 210 and
            // 118.
            if (SwitcherProperties.PropertiesSet)
            {
                fb.ImageWidth = 210;
                fb.ImageHeight = 118;
            }
        }

        /// <summary>
        /// Walks up the logical tree from element until it reaches a Popup or the root. Returns
        /// null for a null element, an element with no logical parent, or when no Popup is found.
        /// </summary>
        private static System.Windows.Controls.Primitives.Popup GetPopup(System.Windows.FrameworkElement element)
        {
            if (element == null)
            {
                return null;
            }

            System.Windows.DependencyObject dObj = element.Parent;

            if (dObj == null)
            {
                return null;
            }

            do
            {
                dObj = System.Windows.LogicalTreeHelper.GetParent(dObj);
            } while (dObj != null && !(dObj is System.Windows.Controls.Primitives.Popup));

            return dObj as System.Windows.Controls.Primitives.Popup;
        }

        /// <summary>
        /// Opens a browser with no TopDirectory, its kind chosen by modifier keys in
        /// SelectFileBrowser.
        /// </summary>
        public void OpenFileBrowser(FrameworkElement framework, System.Windows.Controls.SelectionMode selectmode, DirectoryProperties.ShortcutType flags, DirectoryProperties.ShortcutType flagsWithCorrespondingPNG)
        {
            SelectFileBrowser(framework, selectmode, flags, flagsWithCorrespondingPNG, null);
        }

        /// <summary>
        /// Launches an external picker whose executable path is the default value of a registry key
        /// under HKEY_LOCAL_MACHINE, and reports its result through FileBrowserFinished once it
        /// exits. If that value is missing, not a string or empty, or the process fails to start,
        /// the built-in blocking browser opens instead. While the picker runs, hit testing is off
        /// for the main window, the element's window and any popup above the element.
        /// </summary>
        public void StartPluginFileBrowser(FrameworkElement framework, System.Windows.Controls.SelectionMode selectmode, DirectoryProperties.ShortcutType flags, DirectoryProperties.ShortcutType flagsWithCorrespondingPNG, Dictionary<DirectoryProperties.ShortcutType, string> TopDirectory)
        {

            object val = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZennoNia\XD\Plugins\Asset", "", null);
            if (!(val is string) || string.IsNullOrEmpty((string)val))
            {
                StartDefaultBlockingFileBrowser(framework, selectmode, flags, flagsWithCorrespondingPNG, TopDirectory);
                return;
            }

            System.Windows.Controls.Primitives.Popup popWin = GetPopup(framework);
            System.Windows.Window win = Window.GetWindow(framework);
            if (win == null)
            {
                win = System.Windows.Application.Current.MainWindow;
            }

            // The window's native handle is passed as /parent= in lowercase hexadecimal: handle
            // 0x5A0C2E gives /parent=5a0c2e.
            string strInfo = Convert.ToString((int)new WindowInteropHelper(win).Handle, 16);
            var info = new System.Diagnostics.ProcessStartInfo((string)val,
                "/parent=" + strInfo);
            info.UseShellExecute = false;
            // Output is redirected so the picker's XML result can be read after exit. It is read
            // to the end before WaitForExit, so a very large output cannot fill the pipe before the
            // process ends.
            info.RedirectStandardOutput = true;
            // The picker runs from the folder that holds this assembly.
            info.WorkingDirectory = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

            System.Diagnostics.Process process = new System.Diagnostics.Process();
            process.StartInfo = info;



            try
            {
                process.Start();
                // Hit testing is turned off only after Start succeeds, so a failed start leaves
                // the UI usable for the fallback browser.
                Application.Current.MainWindow.IsHitTestVisible = false;
                win.IsHitTestVisible = false;
                if (popWin != null)
                {
                    popWin.IsHitTestVisible = false;
                }
            }
            catch
            {
                StartDefaultBlockingFileBrowser(framework, selectmode, flags, flagsWithCorrespondingPNG, TopDirectory);
                return;
            }

            // Waits off the UI thread: stdout is read to the end, the process is waited on, and
            // the result is parsed on the UI thread. A read failure leaves output empty, which
            // then fails to parse and yields an empty list.
            Task.Run(() =>
                         {
                             string output = string.Empty;
                             try
                             {
                                 output = process.StandardOutput.ReadToEnd();
                             }
                             catch
                             {
                             }
                             process.WaitForExit();

                             NetUtilities.BeginInvokeIfNecessary(() =>
                             {
                                 List<Asset> ListOfSelectedItems = new List<Asset> { };

                                 try
                                 {
                                     // create a list out of the XML
                                     XElement resultXml = XElement.Parse(output);
                                     // Accepts only a root named clips whose clip children have a
                                     // filename attribute; name, markin, markout and notes are
                                     // optional. <clips><clip filename="C:\a.mp4"
                                     // markin="1.5"/></clips> gives one asset with InPoint 1.5,
                                     // OutPoint null and empty Name and Comment.
                                     if (resultXml.Name == "clips" && resultXml.HasElements)
                                     {
                                         ListOfSelectedItems.AddRange(resultXml.Elements("clip").Where(x => x.Attribute("filename") != null).Select(x =>
                                         {
                                             // markin and markout go through XAttribute's double?
                                             // conversion, which uses the XML number format
                                             // whatever the culture; a filename that is not an
                                             // absolute URI makes new Uri throw, and the catch
                                             // below ends the parse there.
                                             var item = new Asset
                                             {
                                                 Name = (x.Attribute("name") != null ? x.Attribute("name").Value : ""),
                                                 Uri = new Uri(x.Attribute("filename").Value),
                                                 InPoint = (x.Attribute("markin") != null ? (double?) x.Attribute("markin") : null),
                                                 OutPoint = (x.Attribute("markout") != null ? (double?) x.Attribute("markout") : null),
                                                 Comment = (x.Attribute("notes") != null ? x.Attribute("notes").Value : ""),
                                             };
                                             return item;
                                         }));
                                     }
                                 }
                                 catch
                                 {
                                    
                                 }
                                 
                                 // The event is raised and hit testing restored after a failed
                                 // parse too, with whatever list was built.
                                 FileBrowserFinished(this, new FileBrowserChangedEventArgs(ListOfSelectedItems));
                                 Application.Current.MainWindow.IsHitTestVisible = true;
                                 win.IsHitTestVisible = true;
                                 if (popWin != null)
                                 {
                                     popWin.IsHitTestVisible = true;
                                 }
                             });
                         });
        }

        /// <summary>
        /// Shows the Windows open-file dialog filtered to every extension of the categories in
        /// flags and raises FileBrowserFinished from its selection callback. The owner handle is
        /// the popup's own window when the element sits inside a Popup, otherwise the switcher
        /// handle or the window's handle.
        /// </summary>
        public void StartWindowsFileBrowser(FrameworkElement framework, System.Windows.Controls.SelectionMode selectmode, DirectoryProperties.ShortcutType flags, DirectoryProperties.ShortcutType flagsWithCorrespondingPNG)
        {
            var CategoryDirLocations = new Dictionary<DirectoryProperties.ShortcutType, List<string>>();
            var CategoryExtensions = new Dictionary<DirectoryProperties.ShortcutType, List<string>>();
            var dictShowEvenIfEmpty = new Dictionary<DirectoryProperties.ShortcutType, List<string>>();

            SetupCategoryExtensions(framework.Name, flags, CategoryDirLocations, CategoryExtensions, dictShowEvenIfEmpty);

            var ListOfSelectedItems = new List<Asset> { };

            // Joins all extensions as *.ext; with a final NUL: .mp4 and .mov give *.mp4;*.mov;\0,
            // and with Media Files and a NUL in front this is one description and pattern pair in
            // the NUL-separated filter form GetOpenFileName takes. An extension listed under
            // several categories appears once per category.
            StringBuilder sbExt = new StringBuilder(1000);


            CategoryExtensions.Values.ForEach(cat =>
                {
                    cat.ForEach(ext =>
                        {
                            sbExt.Append('*').Append(ext).Append(';');
                        });
                });
            sbExt.Append('\0');

            // Called with the chosen file names; each becomes an Asset holding only its Uri, and
            // the list is reported through OnFileBrowserFinished.
            Action<List<string>> onSelect = files =>
                                                {
                                                    ListOfSelectedItems.AddRange((files.ConvertAll(filename => new Asset { Uri = new Uri(filename) })));


                                                    OnFileBrowserFinished(new FileBrowserChangedEventArgs(ListOfSelectedItems));
                                                };
            // Base option bits for the dialog; multiple selection adds 0x200 below along with the
            // plural title.
            int options = 0x00981000;

            string title = LocalizedString.GetStringResource("SelectSingleFile");
            if (selectmode == System.Windows.Controls.SelectionMode.Multiple)
            {

                title = LocalizedString.GetStringResource("SelectMultipleFiles");
                options |= 0x00000200;
            }
            var win = framework.GetParentWindow();
            if (win == null)
            {
                win = System.Windows.Application.Current.MainWindow;
            }
            if (win != null)
            {
                bool oldStaysOpen = false;
                IntPtr mainWindowHandle = IntPtr.Zero;
                // Inside a popup, StaysOpen is forced on while the dialog runs and the dialog is
                // owned by the popup's own HwndSource window; the old value is restored
                // afterwards.
                Popup parentPopup = GetPopup(framework);
                if (parentPopup != null)
                {
                    NetUtilities.InvokeIfNecessary(() =>
                    {
                        parentPopup.Focus();
                        oldStaysOpen = parentPopup.StaysOpen;
                        parentPopup.StaysOpen = true;
                        var hwndSource = (HwndSource)PresentationSource.FromVisual(parentPopup.Child);
                        if (hwndSource != null)
                        {
                            var hWnd = hwndSource.Handle;
                            mainWindowHandle = hWnd;
                        }
                    });
                }
                else
                {
                    // Outside a popup, the owner is the switcher handle when the main window
                    // provides one, else this window's handle.
                    var IhasSwitcherHwnd = System.Windows.Application.Current.MainWindow as ControlsHelper.IHasSwitcherHwnd;
                    if (IhasSwitcherHwnd == null)
                    {
                        mainWindowHandle = new WindowInteropHelper(win).Handle;
                    }
                    else
                    {
                        mainWindowHandle = IhasSwitcherHwnd.GetSwitcherHandle();
                    }
                }
                // Hit testing on the window is off only across the ShowOpenFileDialog call; the
                // screen passed is the one holding the owner handle.
                win.IsHitTestVisible = false;
                UseGetOpenFileName.ShowOpenFileDialog(mainWindowHandle, title, Environment.SpecialFolder.MyComputer.ToString(), "Media Files" + "\0" + sbExt.ToString(), options, onSelect, null, ControlsHelper.GetWindowScreen(mainWindowHandle));
                win.IsHitTestVisible = true;
                if (parentPopup != null)
                {
                    // The popup's StaysOpen is put back after a 500 ms pause on a worker thread,
                    // then on the UI thread through InvokeIfNecessary.
                    Task.Run(() =>
                    {
                        System.Threading.Thread.Sleep(500);
                        NetUtilities.InvokeIfNecessary(() =>
                        {
                            parentPopup.Focus();
                            parentPopup.StaysOpen = oldStaysOpen;

                        });
                    });

                }
                else
                {
                    // Without a popup, the window is activated and focused at once.
                    win.Activate();
                    win.Focus();
                }
            }
        }

        /// <summary>
        /// Ignores the request while a GetOpenFileName dialog is open. Shift is tested before Ctrl,
        /// so Shift+Ctrl opens the Windows dialog; Ctrl alone opens the external picker and no
        /// modifier the built-in browser.
        /// </summary>
        public void SelectFileBrowser(FrameworkElement framework, System.Windows.Controls.SelectionMode selectmode, DirectoryProperties.ShortcutType flags, DirectoryProperties.ShortcutType flagsWithCorrespondingPNG, Dictionary<DirectoryProperties.ShortcutType, string> TopDirectory)
        {
            if (UseGetOpenFileName.IsGetOpenFileNameAlreadyOpened)
                return;

            if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
            {
                StartWindowsFileBrowser(framework, selectmode, flags, flagsWithCorrespondingPNG);
            }
            else if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                StartPluginFileBrowser(framework, selectmode, flags, flagsWithCorrespondingPNG, TopDirectory);
            }
            else
            {

                StartDefaultBlockingFileBrowser(framework, selectmode, flags, flagsWithCorrespondingPNG, TopDirectory);
            }
        }

        /// <summary>
        /// Shows the built-in FileBrowser modally and, from its finally block, raises
        /// FileBrowserFinished on the owner window's dispatcher with the chosen assets, or an empty
        /// list when cancelled. It restores saved size, category, folder and scroll positions,
        /// keeps the record and grab directory sets up to date from a file notification service
        /// while open, and saves state in a Closing handler. A null framework or a browser already
        /// open makes it return without raising the event.
        /// </summary>
        public void StartDefaultBlockingFileBrowser(FrameworkElement framework, System.Windows.Controls.SelectionMode selectmode, DirectoryProperties.ShortcutType flags, DirectoryProperties.ShortcutType flagsWithCorrespondingPNG, Dictionary<DirectoryProperties.ShortcutType, string> TopDirectory)
        {
            if (framework == null)
                return;

            if (_isFileBrowserOpen)
                return;



            usercontrol = new FrameworkElement();
            // Starts from the window holding framework; a Window framework is its own owner, and
            // the main window is used when neither yields one.
            System.Windows.Window switcherWindow = Window.GetWindow(framework);
            Popup popWin = GetPopup(framework);
            if (framework is Window)
            {
                usercontrol = framework;
                switcherWindow = (Window)framework;
            }
            else
            {
                // Only the UserControl is looked for here; its Name keys the saved settings, and
                // without one usercontrol stays an unnamed element.
                framework.FindSpecificParentOrTemplatedParentAndDoAction<UserControl>(uc =>
                {
                    usercontrol = uc;
                });
            }

            if (switcherWindow == null)
            {
                switcherWindow = Application.Current.MainWindow;
            }


            Dictionary<DirectoryProperties.ShortcutType, List<string>> CategoryDirLocations = new Dictionary<DirectoryProperties.ShortcutType, List<string>>();
            Dictionary<DirectoryProperties.ShortcutType, List<string>> CategoryExtensions = new Dictionary<DirectoryProperties.ShortcutType, List<string>>();
            var dictShowEvenIfEmpty = new Dictionary<DirectoryProperties.ShortcutType, List<string>>();
            var ListMediaLocations = new List<string>();
            NameSpace = typeof(FileBrowser).Namespace;




            // Directories and extensions come from SetupCategoryExtensions with the element's own
            // Name, which is what its TitleEdit test compares.
            SetupCategoryExtensions(framework.Name, flags, CategoryDirLocations, CategoryExtensions, dictShowEvenIfEmpty);

            int intMediaLocationCount = 0;

            // Unlike SetupCategoryDirAndExt, saved media locations are listed whether or not the
            // folder still exists. The stored count is kept in intMediaLocationCount even when it
            // is zero, and later becomes fb.MediaLocationCount for the blanking loop at close.
            if (!string.IsNullOrEmpty(UserHandler.GetUserHandler().GetAttribute("MediaLocationCount", NameSpace)))
            {
                if ((intMediaLocationCount = Convert.ToInt32(UserHandler.GetUserHandler().GetAttribute("MediaLocationCount", NameSpace))) > 0)
                {
                    foreach (var intMediaLocation in Enumerable.Range(0, Convert.ToInt32(UserHandler.GetUserHandler().GetAttribute("MediaLocationCount", NameSpace))))
                    {
                        string strMediaLocation = UserHandler.GetUserHandler().GetAttribute("MediaLocation" + intMediaLocation, NameSpace);
                        ListMediaLocations.Add(strMediaLocation);

                    }
                }
            }

            NameSpaceWithParentName = NameSpace + '.' + usercontrol.Name;
            // Defaults when no size was saved; when applied, values are raised to at least 660 by
            // 480, so a saved 500|700 gives 660 by 700.
            double width = 660;
            double height = 480;
            if (!string.IsNullOrEmpty(UserHandler.GetUserHandler().GetAttribute("Size", NameSpaceWithParentName)))
            {
                width = FixedConvert.ToDouble(UserHandler.GetUserHandler().GetAttribute("Size", NameSpaceWithParentName).Split('|')[0]);
                height = FixedConvert.ToDouble(UserHandler.GetUserHandler().GetAttribute("Size", NameSpaceWithParentName).Split('|')[1]);
            }

            if (!string.IsNullOrEmpty(UserHandler.GetUserHandler().GetAttribute("Location", NameSpaceWithParentName)))
            {
                var left = FixedConvert.ToDouble(UserHandler.GetUserHandler().GetAttribute("Location", NameSpaceWithParentName).Split('|')[0]);
                var top = FixedConvert.ToDouble(UserHandler.GetUserHandler().GetAttribute("Location", NameSpaceWithParentName).Split('|')[1]);
            }
            string category = UserHandler.GetUserHandler().GetAttribute("Category", NameSpaceWithParentName);
            string folder = UserHandler.GetUserHandler().GetAttribute("Folder", NameSpaceWithParentName);
            string contentVerticalOffset = UserHandler.GetUserHandler().GetAttribute("ContentVerticalOffset", NameSpaceWithParentName);
            if (SwitcherProperties.PropertiesSet)
            {
                var aspectRatio = SwitcherProperties.AspectRatioDouble;

                double importheight = (SwitcherProperties.AspectRatioDouble * 100) / SwitcherProperties.AspectRatioDouble;
            }

            var tmpImagesPerRow = Convert.ToInt32(string.IsNullOrEmpty(UserHandler.GetUserHandler().GetAttribute("iImagesPerRow", NameSpaceWithParentName)) ? "0" : UserHandler.GetUserHandler().GetAttribute("iImagesPerRow", NameSpaceWithParentName));
            var tmpSingleRowHeight = FixedConvert.ToDouble(string.IsNullOrEmpty(UserHandler.GetUserHandler().GetAttribute("dSingleRowHeight", NameSpaceWithParentName)) ? "0" : UserHandler.GetUserHandler().GetAttribute("dSingleRowHeight", NameSpaceWithParentName));
            var tmpHeightOfExpWithHeaderOnly = FixedConvert.ToDouble(string.IsNullOrEmpty(UserHandler.GetUserHandler().GetAttribute("dHeightOfExpWithHeaderOnly", NameSpaceWithParentName)) ? "0" : UserHandler.GetUserHandler().GetAttribute("dHeightOfExpWithHeaderOnly", NameSpaceWithParentName));
            var tmpViewportHeight = FixedConvert.ToDouble(string.IsNullOrEmpty(UserHandler.GetUserHandler().GetAttribute("ViewportHeight", NameSpaceWithParentName)) ? "0" : UserHandler.GetUserHandler().GetAttribute("ViewportHeight", NameSpaceWithParentName));

            // Parsed as in SetupCategoryDirAndExt, but here a repeated id throws before the try
            // block and so leaves this method before the open flag is set.
            var ListOfScrollViewerPos = new Dictionary<int, double>();
            var scrollViewerPos = UserHandler.GetUserHandler().GetAttribute("ListOfScrollViewerPos", NameSpaceWithParentName);


            if (!string.IsNullOrEmpty(scrollViewerPos))
            {
                StringBuilder sbScrollViewerPos = new StringBuilder(scrollViewerPos);
                int intId = -1;
                foreach (var pair in sbScrollViewerPos.ToString().Split('|'))
                {
                    if (!string.IsNullOrEmpty(pair) && Int32.TryParse(pair.Split('~')[0], out intId))
                        ListOfScrollViewerPos.Add(intId, FixedConvert.ToDouble(pair.Split('~')[1]));
                }

            }

            var ListOfFileTypes = new List<FileType>();
            if (FileBrowserHandler.GetFileBrowserHandler() != null && FileBrowserHandler.GetFileBrowserHandler().FileTypes() != null)
            {
                foreach (Components.UI.Config.FileType ft in FileBrowserHandler.GetFileBrowserHandler().FileTypes())
                {
                    if (ft != null)
                        ListOfFileTypes.Add(new FileType(ft.suffix, ft.directoryname, ft.pngicon, ft.suffix.Equals(".liveset")));
                }
            }

            IntPtr mainWindowHandle = new WindowInteropHelper(switcherWindow).Handle;
            var _name = usercontrol != null || usercontrol.Name.IsNOTNullOrEmptyOrEmptySpace() ? usercontrol.Name : string.Empty;

            FileBrowser fb = null;

            bool oldStaysOpen = false;

            // Set right before the try so the finally block always clears it.
            _isFileBrowserOpen = true;
            try
            {
                var OrigList = new List<Uri>();
                fb = new FileBrowser(_name, selectmode, flags, flagsWithCorrespondingPNG, switcherWindow, popWin);

                fb.Title = "MediaBrowser";
                // Records the opening thread in a static FileBrowser field.
                FileBrowser.StartupThread = System.Threading.Thread.CurrentThread;
                // Inside a popup: the browser keeps the popup, StaysOpen is forced on until the
                // finally block restores it, the popup's native handle is handed to the browser
                // and the window is made topmost.
                if (popWin != null)
                {
                    fb.ThePopOwner = popWin;
                    NetUtilities.InvokeIfNecessary(() =>
                    {
                        popWin.Focus();
                        oldStaysOpen = popWin.StaysOpen;
                        popWin.StaysOpen = true;
                        var hwndSource = (HwndSource)PresentationSource.FromVisual(popWin.Child);
                        if (hwndSource != null)
                        {
                            var hWnd = hwndSource.Handle;
                            fb.PopupIntPrt = hWnd;
                        }

                    });
                    fb.Topmost = true;
                }
                fb.DictCategoryMappedToDirectory = CategoryDirLocations;
                fb.CategoryExtensions = CategoryExtensions;
                fb.DictShowEvenIfEmpty = dictShowEvenIfEmpty;
                fb.ListMediaLocations = ListMediaLocations;
                fb.SessionName = SessionHandler.GetSessionHandler().GetSessionName();
                fb.SessionClips = DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.Video);
                // Recent folders are read from a bar-joined string, C:\Media|D:\Clips giving two
                // entries in that order, into a queue created with a limit of 5.
                fb.ListRecentFolders = new QueueSizeLimited<string>(5);

                String strRecentFolders;
                strRecentFolders = UserHandler.GetUserHandler().GetAttribute("MediaBrowserRecentFolders", NameSpace);
                if (!string.IsNullOrEmpty(strRecentFolders))
                {
                    strRecentFolders.Split('|').ForEach(recFolder =>
                    {
                        if (!string.IsNullOrEmpty(recFolder))
                        {
                            fb.ListRecentFolders.Enqueue(recFolder);
                        }
                    });
                }

                List<string> allDirs = new List<string>();
                try
                {
                    // Video record directories, subfolders included; a failure is logged and
                    // leaves the set empty, which keeps GetCustomeRecordings idle until a
                    // notification adds a directory.
                    allDirs = DirectoryProperties.GetAllRecordDirectories(DirectoryProperties.ShortcutType.Video, includeSubDir: true, includeParentDir: false);
                }
                catch (Exception ee)
                {
                    Utilities.FrameworkDebugOutput(ee.ToString(), "MEDIA BROWSER:GetAllRecordDirectories");
                }
                fb.AllRecordDirectories = new HashSet<String>(allDirs);

                List<string> allGrabDirs = new List<string>();
                try
                {
                    // Same for Still, filling the grab directory set.
                    allGrabDirs = DirectoryProperties.GetAllRecordDirectories(DirectoryProperties.ShortcutType.Still, includeSubDir: true, includeParentDir: false);
                }
                catch (Exception ee)
                {
                    Utilities.FrameworkDebugOutput(ee.ToString(), "MEDIA BROWSER:GetAllRecordDirectories");
                }
                fb.AllGrabDirectories = new HashSet<String>(allGrabDirs);

                // Adds each session_recordings child's path attribute to CustomRecordings unless
                // it is already there or is a newly received still, then adds every recording's
                // folder to AllRecordDirectories, where the HashSet drops repeats: D:\Rec\cam1.mp4
                // adds D:\Rec. Nothing happens while the record directory set is empty, and a
                // child without a path attribute makes .Value throw.
                Action GetCustomeRecordings = () =>
                {
                    XElement sessionRecord = SessionHandler.GetSessionHandler().GetXmlElement("session_recordings");
                    if (sessionRecord != null && fb.AllRecordDirectories != null && fb.AllRecordDirectories.Count > 0)
                    {
                        foreach (var record in sessionRecord.Elements())
                        {
                            if (fb.NewlyReceivedStills == null || (fb.NewlyReceivedStills != null && !fb.NewlyReceivedStills.Contains(record.Attribute("path").Value)))
                            {
                                if (!fb.CustomRecordings.Contains(record.Attribute("path").Value))
                                {
                                    fb.CustomRecordings.Add(record.Attribute("path").Value);
                                }
                            }
                        }



                        var sb = new StringBuilder();
                        foreach (var record in fb.CustomRecordings)
                        {
                            sb.Append(Path.GetDirectoryName(record));
                            fb.AllRecordDirectories.Add(sb.ToString());
                            sb.Length = 0;
                        }

                    }

                };
                // False until the service callback has handled the files known at registration;
                // after that each change notification also reruns GetCustomeRecordings.
                bool processNewReceived = false;
                // Merges the service's recently changed files into the browser's new-clip and
                // new-still lists without repeats, adds their folders to the record and grab
                // directory sets, and passes the browser the counts. The counts cover the
                // service's whole recent list, not only files new to the browser.
                Action<object, EventArgs> RecentFileChangedAction = (sender, e) =>
                {
                    var service = sender as IFileNotificationService;
                    if (service != null)
                    {

                        if (fb.NewlyReceivedClips == null)
                        {
                            fb.NewlyReceivedClips = new List<string>();
                        }
                        if (fb.NewlyReceivedStills == null)
                        {
                            fb.NewlyReceivedStills = new List<string>();
                        }

                        var ClipCount = service.GetRecentlyChangedFiles().Count(recent => recent.IsClip);
                        var StillCount = service.GetRecentlyChangedFiles().Count(recent => !recent.IsClip);

                        foreach (var recent in service.GetRecentlyChangedFiles())
                        {
                            if (recent.IsClip)
                            {

                                if (!fb.NewlyReceivedClips.Contains(recent.FileLocation))
                                {
                                    fb.NewlyReceivedClips.Add(recent.FileLocation);
                                }

                            }
                            else
                            {
                                if (!fb.NewlyReceivedStills.Contains(recent.FileLocation))
                                {
                                    fb.NewlyReceivedStills.Add(recent.FileLocation);
                                }
                            }
                        }
                        var sb = new StringBuilder();
                        foreach (var record in fb.NewlyReceivedClips)
                        {
                            sb.Append(Path.GetDirectoryName(record));
                            fb.AllRecordDirectories.Add(sb.ToString());
                            sb.Length = 0;
                        }
                        foreach (var record in fb.NewlyReceivedStills)
                        {
                            sb.Append(Path.GetDirectoryName(record));
                            fb.AllGrabDirectories.Add(sb.ToString());
                            sb.Length = 0;
                        }
                        fb.OnFileBrowserNewReceived(new RecentFilesChangedEventArgs(ClipCount, StillCount));

                        if (processNewReceived)
                        {
                            GetCustomeRecordings();
                        }
                    }
                };

                // Kept in a variable so the Closing handler can unsubscribe this same delegate.
                EventHandler RecentFilesChanged = (s, e) =>
                {
                    RecentFileChangedAction(s, e);
                };
                IFileNotificationService Service = null;
                // When the notification service becomes available, the files it already knows of
                // are processed first, then processNewReceived is set and the handler subscribed.
                // That first pass does not call GetCustomeRecordings, which needs
                // fb.CustomRecordings assigned below.
                ServiceResolver.AddServiceNotifier<IFileNotificationService>(service =>
                    {
                        Service = service;
                        //First time, process changed files that we already know about
                        if (Service.RecentlyChangedFiles > 0)
                        {
                            RecentFileChangedAction(Service, EventArgs.Empty);



                        }

                        //We started open
                        processNewReceived = true;

                        Service.RecentFilesChanged += RecentFilesChanged;
                    });

                // Must be assigned before GetCustomeRecordings runs, here or from a later
                // notification.
                fb.CustomRecordings = new List<string>();

                GetCustomeRecordings();

                fb.CaptureClips = DirectoryProperties.GetCaptureDirectory(DirectoryProperties.ShortcutType.Video);
                fb.CaptureStills = DirectoryProperties.GetCaptureDirectory(DirectoryProperties.ShortcutType.Still);
                fb.ImportClips = DirectoryProperties.GetImportDirectory(DirectoryProperties.ShortcutType.Video);
                fb.ImportStills = DirectoryProperties.GetImportDirectory(DirectoryProperties.ShortcutType.Still);
                fb.SavedStreams = DirectoryProperties.GetSavedStreamsDirectory();
                fb.Width = (width < 660) ? 660 : width;
                fb.Height = (height < 480) ? 480 : height;
                fb.UserHandlerCategory = category;
                fb.UserHandlerFolder = folder;
                fb.UserHandlerContentVerticalOffset = contentVerticalOffset;
                fb.ImageWidth = 210;
                fb.ImageHeight = 118;
                fb.MediaLocationCount = intMediaLocationCount;
                fb.ListOfScrollViewerPos = ListOfScrollViewerPos;
                fb.TopDirectory = TopDirectory;
                fb.ListFileType = ListOfFileTypes;
                // On close: unsubscribes from the service and saves the same state as
                // FileBrowserUnloaded plus the window position as left|top. Errors are logged so
                // closing goes on.
                fb.Closing += (ss, eee) =>
                                  {
                                      try
                                      {
                                          if (Service != null)
                                          {
                                              Service.RecentFilesChanged -= RecentFilesChanged;
                                          }
                                          Service = null;
                                          UserHandler.GetUserHandler().SetAttribute("Category", FileBrowser.CurrentCategory.ToString(), NameSpaceWithParentName);

                                          if (!string.IsNullOrEmpty(fb.FolderName))
                                          {
                                              UserHandler.GetUserHandler().SetAttribute("Folder", fb.FolderName, NameSpaceWithParentName);
                                          }
                                          UserHandler.GetUserHandler().SetAttribute("Size", FixedConvert.ToString(fb.ActualWidth) + "|" + FixedConvert.ToString(fb.ActualHeight), NameSpaceWithParentName);
                                          UserHandler.GetUserHandler().SetAttribute("Location", FixedConvert.ToString(fb.Left) + "|" + FixedConvert.ToString(fb.Top), NameSpaceWithParentName);
                                          UserHandler.GetUserHandler().SetAttribute("ContentVerticalOffset", FixedConvert.ToString(fb.scrollViewer1.ContentVerticalOffset), NameSpaceWithParentName);


                                          foreach (var intMediaLocation in Enumerable.Range(0, fb.MediaLocationCount))
                                          {
                                              UserHandler.GetUserHandler().SetAttribute("MediaLocation" + intMediaLocation, string.Empty, NameSpace);
                                          }

                                          if (fb.DictCategoryMappedToDirectory.ContainsKey(DirectoryProperties.ShortcutType.Gallery))
                                          {
                                              foreach (var intMediaLocation in Enumerable.Range(0, fb.DictCategoryMappedToDirectory[DirectoryProperties.ShortcutType.Gallery].Count()))
                                              {
                                                  UserHandler.GetUserHandler().SetAttribute("MediaLocation" + intMediaLocation, fb.DictCategoryMappedToDirectory[DirectoryProperties.ShortcutType.Gallery].ElementAt(intMediaLocation), NameSpace);
                                              }
                                              UserHandler.GetUserHandler().SetAttribute("MediaLocationCount", fb.DictCategoryMappedToDirectory[DirectoryProperties.ShortcutType.Gallery].Count().ToString(), NameSpace);

                                          }

                                          StringBuilder sbScrollViewerPos = new StringBuilder();

                                          foreach (var pair in fb.ListOfScrollViewerPos)
                                          {
                                              sbScrollViewerPos.Append(pair.Key + "~" + FixedConvert.ToString(pair.Value) + "|");
                                          }
                                          UserHandler.GetUserHandler().SetAttribute("ListOfScrollViewerPos", sbScrollViewerPos.ToString(), NameSpaceWithParentName);

                                      }
                                      catch (Exception eeeee)
                                      {
                                          Utilities.FrameworkDebugOutput(eeeee.ToString(), "MEDIA BROWSER:Exception.1");
                                      }
                                  };

                // Blocks until the browser closes; reporting happens in the finally block, so it
                // also runs after a throw.
                fb.ShowDialog();
                Utilities.FrameworkDebugOutput("MEDIA BROWSER:Closing");
            }
            catch (Exception eee)
            {
                Utilities.FrameworkDebugOutput(eee.ToString(), "MEDIA BROWSER:Exception.2");
            }
            finally
            {
                if (Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    InputSimulator sim = new InputSimulator();
                    sim.Keyboard.KeyUp(VirtualKeyCode.RCONTROL);
                }

                var TheList = new List<Asset>();
                // The selection is read only when the user did not cancel; otherwise the event
                // still fires with an empty list.
                if (!fb.UserCancelled)
                {
                    var OrigList = new List<Uri>();
                    OrigList.AddRange(fb.GetSelectedPaths().ToList());

                    if (OrigList != null & OrigList.Count > 0)
                    {
                        TheList.AddRange(OrigList.Select(x => new Asset { Uri = x }).ToList());
                        if (TheList.Count > 0)
                        {
                            if (!string.IsNullOrEmpty(TheList.First().Uri.LocalPath))
                            {
                                var dir = Path.GetDirectoryName(TheList.First().Uri.LocalPath);
                                if (!fb.ListRecentFolders.Contains(dir))
                                {
                                    fb.ListRecentFolders.Enqueue(dir);
                                }

                            }
                            string recFolders = String.Join("|", fb.ListRecentFolders.ToArray());
                            UserHandler.GetUserHandler().SetAttribute("MediaBrowserRecentFolders", recFolders, NameSpace);
                        }
                    }
                }
                if (switcherWindow != null)
                {
                    // Invoke runs the event synchronously on the owner window's thread; it is
                    // skipped only when no owner was found, not even the main window.
                    switcherWindow.Dispatcher.Invoke(new Action(() =>
                    {
                        OnFileBrowserFinished(new FileBrowserChangedEventArgs(TheList, string.Empty));
                    }));
                }


                // Restores the popup's StaysOpen after 500 ms, as in StartWindowsFileBrowser.
                if (popWin != null)
                {
                    Task.Run(() =>
                    {
                        System.Threading.Thread.Sleep(500);
                        NetUtilities.InvokeIfNecessary(() =>
                        {
                            popWin.Focus();
                            popWin.StaysOpen = oldStaysOpen;

                        });
                    });

                }

                fb = null;
                // Cleared only after the event has been raised, so a handler that asks for another
                // browser during the event is refused.
                _isFileBrowserOpen = false;
                Utilities.FrameworkDebugOutput("MEDIA BROWSER:Closed");
            }


        }

        /// <summary>
        /// Lists session names found on ready removable, fixed and network drives whose root is not
        /// read-only. On each drive it looks in a top-level folder named like the last segment of
        /// the configured Session directory, or Sessions when none is set, and reports each
        /// subfolder X that holds X.session, the extension compared case-insensitively. A name
        /// found on several drives is listed once per drive, and access errors skip that drive or
        /// folder.
        /// </summary>
        public static List<string> GetAllSessions()
        {
            List<string> Recents = new List<string>();
            var drives = DriveInfo.GetDrives();
            string path = DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.Session);
            // Keeps only the last folder name: D:\Data\Sessions\ trims to D:\Data\Sessions and
            // gives Sessions\, so each drive is searched at its root plus Sessions\.
            if (path != null && path.Length > 0) path = Path.GetFileName(path.TrimEnd(Path.DirectorySeparatorChar)) + "\\";
            else path = @"Sessions\";

            foreach (var drive in drives)
            {
                if (drive.IsReady)
                {
                    // DriveType is read inside try; a failure leaves Unknown, which skips the
                    // drive.
                    DriveType driveType = DriveType.Unknown;
                    try
                    {
                        driveType = drive.DriveType;
                    }
                    catch
                    {
                    }

                    if (driveType == DriveType.Removable || driveType == DriveType.Fixed || driveType == DriveType.Network)
                    {
                        DirectoryInfo dinfo = new DirectoryInfo(drive.Name);
                        try
                        {
                            // A drive whose root directory carries the ReadOnly attribute is
                            // skipped.
                            if (dinfo != null && (dinfo.Attributes & FileAttributes.ReadOnly) != FileAttributes.ReadOnly)
                            {
                                // drive.Name already ends in a backslash, so C:\ and Sessions\
                                // give C:\Sessions\.
                                string pathoffset = drive.Name + path;
                                if (Directory.Exists(pathoffset))
                                {
                                    string[] Dirs = new String[] { };
                                    try
                                    {
                                        Dirs = Directory.GetDirectories(pathoffset);
                                    }
                                    catch { }
                                    foreach (var val in Dirs)
                                    {
                                        string[] SessionSidecar = new string[]{};
                                        try
                                        {
                                            SessionSidecar = Directory.GetFiles(val);
                                        }
                                        catch { }
                                        foreach (var SESS in SessionSidecar)
                                        {
                                            var fpathLKG = val + '\\' + Path.GetFileNameWithoutExtension(SESS) + ".LastKnownGoodSession";
                                            // A session counts only when the file name matches its
                                            // folder: C:\Sessions\Show1\Show1.session yields
                                            // Show1, while Show1\Backup.session does not.
                                            if (Path.GetFileNameWithoutExtension(SESS) == Path.GetFileName(val) && Path.GetExtension(SESS).ToLower() == ".session")
                                            {
                                                Recents.Add(Path.GetFileNameWithoutExtension(SESS));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            return Recents;
        }

        /// <summary>
        /// Carries the chosen assets and an error string to FileBrowserFinished handlers; the
        /// one-argument constructor leaves Error null.
        /// </summary>
        public class FileBrowserChangedEventArgs : EventArgs
        {
            public readonly List<Asset> ListOfAssets;
            public readonly string Error;

            public FileBrowserChangedEventArgs(List<Asset> LAssets)
            {
                ListOfAssets = LAssets;
            }

            public FileBrowserChangedEventArgs(List<Asset> LAssets, string err)
            {
                ListOfAssets = LAssets;
                Error = err;
            }
        }
    }
}
