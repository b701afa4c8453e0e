/*
 * Publishes a catalogue of media files as an XML page named "filebrowser". AttachToShortcut
 * subscribes to the "request_filebrowser_update" shortcut and builds the page once right away, and
 * each later request rebuilds it from scratch. GetMediaList maps each requested shortcut type to
 * an extension filter, scans that type's directories recursively and groups matching paths by
 * type. UpdatePage turns each group into an element holding one file element per path. No state is
 * kept between builds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using Components.UI.Config;
using Components.UI.Shortcuts;
using System.Xml.Linq;
using System.Linq;
using Framework.UI.Video.WebServer;

namespace Components.UI.VideoControls
{
    public class FileList
    {
        private static void OnFilebrowserUpdate(object sender, ShortcutEventArgs e)
        {
            UpdatePage();
        }

        /// <summary>
        /// Any exception while scanning or publishing is written to debug output, and no page
        /// update is made on that attempt.
        /// </summary>
        private static void UpdatePage()
        {
            try
            {
                var fileList = GetMediaList();
                XElement browser = new XElement("media");

                foreach (var part in fileList)
                {
                    // Element names are the lower-cased enum names, e.g. Original_Media gives
                    // "original_media"; types with no readable directory have no key and so no
                    // element.
                    XElement partElement = new XElement(part.Key.ToString().ToLower());
                    browser.Add(partElement);
                    // Example: "\\srv\clips\\a.mov" keeps its leading pair and becomes
                    // "\\srv\clips\a.mov", with name "a".
                    foreach (var file in part.Value)
                    {
                        // Doubled backslashes in the path are collapsed to single ones, except the
                        // leading pair of a network path. The name attribute is the file name
                        // without its extension.
                        partElement.Add(new XElement("file", new XAttribute("path", file.StartsWith(@"\\") ? @"\\" + file.Substring(2).Replace(@"\\", @"\") : file.Replace(@"\\", @"\")), new XAttribute("name", System.IO.Path.GetFileNameWithoutExtension(file))));
                    }

                }
                // The page receives the complete XML text on each update, replacing rather than
                // merging per file.
                new PageDictionary().UpdatePage("filebrowser", browser.ToString());
            }
            catch (Exception)
            {
                FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Failed to update file list page.", "WPF");
            }
        }

        /// <summary>
        /// The immediate UpdatePage call fills the page without waiting for a first request.
        /// </summary>
        public static void AttachToShortcut()
        {
            Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut("request_filebrowser_update", OnFilebrowserUpdate);
            UpdatePage();
        }
     
        /// <summary>
        /// The result holds a list only for types with at least one existing, readable directory; a
        /// type whose directories are all missing or unreadable is absent rather than mapped to an
        /// empty list.
        /// </summary>
        private static Dictionary<DirectoryProperties.ShortcutType, List<string>> GetMediaList(List<DirectoryProperties.ShortcutType> types)
        {
            Dictionary<DirectoryProperties.ShortcutType, List<string>> resultList = 
                new Dictionary<DirectoryProperties.ShortcutType, List<string>>();
         
            var extHandler = ExtensionHandler.GetExtensionHandler();
            foreach (DirectoryProperties.ShortcutType type in types)
            {
                ExtensionHandler.FilterType filterType;

                // Any shortcut type without its own case here falls back to the All filter.
                switch (type)
                {
                    case DirectoryProperties.ShortcutType.Archive:
                        filterType = ExtensionHandler.FilterType.Archives;
                        break;
                    case DirectoryProperties.ShortcutType.Camera:
                        filterType = ExtensionHandler.FilterType.Camera;
                        break;
                    case DirectoryProperties.ShortcutType.Clip:
                        filterType = ExtensionHandler.FilterType.Clips;
                        break;
                    case DirectoryProperties.ShortcutType.CG:
                        filterType = ExtensionHandler.FilterType.Cg;
                        break;
                    case DirectoryProperties.ShortcutType.Event:
                        filterType = ExtensionHandler.FilterType.Event;
                        break;
                    case DirectoryProperties.ShortcutType.Exports:
                        filterType = ExtensionHandler.FilterType.Export;
                        break;
                    case DirectoryProperties.ShortcutType.Graphics:
                        filterType = ExtensionHandler.FilterType.Graphics;
                        break;
                    case DirectoryProperties.ShortcutType.Media:
                        filterType = ExtensionHandler.FilterType.Video;
                        break;
                    case DirectoryProperties.ShortcutType.Original_Media:
                        filterType = ExtensionHandler.FilterType.OriginalMedia;
                        break;
                    case DirectoryProperties.ShortcutType.Shows:
                        filterType = ExtensionHandler.FilterType.Shows;
                        break;
                    case DirectoryProperties.ShortcutType.Sounds:
                        filterType = ExtensionHandler.FilterType.Sounds;
                        break;
                    case DirectoryProperties.ShortcutType.Stills:
                        filterType = ExtensionHandler.FilterType.Stills;
                        break;
                    default:
                        filterType = ExtensionHandler.FilterType.All;
                        break;
                }


                // Entries are compared with Path.GetExtension, which includes the dot ("a.MOV"
                // gives ".MOV"), ignoring case under the current culture; a file without an
                // extension yields an empty string.
                var supportedExtensions = extHandler.GetExtensions(filterType).Cast<string>().ToList();
                var directories = DirectoryProperties.GetDirectories(type);

                // The first directory scanned for a type becomes that type's list, and later
                // directories of the same type are appended to it.
                foreach (string shortcutType in directories)
                {
                    List<string> fileList = new List<string>();
                    try
                    {
                        if (Directory.Exists(shortcutType))
                        {
                            // The lazy enumeration is consumed inside the List constructor, so an
                            // access error anywhere in the subtree throws before anything is
                            // added, and the whole directory is skipped, readable files included.
                            fileList = new List<string>(Directory.EnumerateFiles(shortcutType, "*", SearchOption.AllDirectories)
                                    .Where(s =>
                                    supportedExtensions.Contains(System.IO.Path.GetExtension(s), StringComparer.CurrentCultureIgnoreCase)));
                            if (resultList.ContainsKey(type))
                            {
                                resultList[type].AddRange(fileList);
                            }
                            else
                            {
                                resultList.Add(type, fileList);
                            }
                        }
                    }
                    catch
                    {
                        //do not add directories we can not access
                    }
                }
            }
            return resultList;
        }

        private static Dictionary<DirectoryProperties.ShortcutType, List<string>> GetMediaList()
        {
            // Only these eight types are scanned; CG, Event, Exports and Archive never appear on
            // the page.
            List<DirectoryProperties.ShortcutType> types = new List<DirectoryProperties.ShortcutType>()
            {
                DirectoryProperties.ShortcutType.Media,
                DirectoryProperties.ShortcutType.Clip,
                DirectoryProperties.ShortcutType.Camera,
                DirectoryProperties.ShortcutType.Graphics,
                DirectoryProperties.ShortcutType.Original_Media,
                DirectoryProperties.ShortcutType.Sounds,
                DirectoryProperties.ShortcutType.Shows,
                DirectoryProperties.ShortcutType.Stills
            };

            return GetMediaList(types);
        }

    }
}
