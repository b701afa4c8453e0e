/*
 * Lets a caller pick media files through a file browser and keeps a list of saved media folders in
 * the user configuration. The caller sets Clips, Stills, Audio and AllowMultiple, then calls Show,
 * which turns those switches into shortcut flags, sets default folders, runs the browser and
 * stores the chosen local paths in SelectedClips. The constructor first merges folder paths from a
 * text file in the session directory into numbered user attributes, then deletes that file.
 */
using Framework.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.IO;
using System.Linq;
using Components.UI.Config;

namespace Components.UI.RemoteCapture
{
    public class MediaBrowser
    {
        private const string MediaDirectoryFileName = "SavedMediaLocations.txt";
        /// <summary>
        /// Static, so all instances share it; it is set only at the end of a merge that did not
        /// throw, and a failed merge is tried again by the next instance.
        /// </summary>
        static bool m_MediaLocationsMerged;
        private Window m_parentWindow = null;

        ArrayList m_selectedClips = new ArrayList();
        bool m_Clips = false;
        bool m_Stills = false;
        bool m_Audio = false;

        bool m_AllowMultiple = true;

		public MediaBrowser(Window parentWindow)
		{
            m_parentWindow = parentWindow;

            MergeMediaLocations();
		}

        public ArrayList SelectedClips { get { return m_selectedClips; } }

        public bool Clips { set { m_Clips = value; } get { return m_Clips; } }
        public bool Stills { set { m_Stills = value; } get { return m_Stills; } }
        public bool Audio { set { m_Audio = value; } get { return m_Audio; } }

        public bool AllowMultiple { set { m_AllowMultiple = value; } get { return m_AllowMultiple; } }

        public bool Show()
        {                       
            DirectoryProperties.ShortcutType filetypes = DirectoryProperties.ShortcutType.None;

            if (m_Clips == true)
                filetypes |= DirectoryProperties.ShortcutType.SpecificDirectory;
            if (m_Stills == true)
                filetypes |= DirectoryProperties.ShortcutType.Stills;
            if (m_Audio == true)
                filetypes |= DirectoryProperties.ShortcutType.Audio;
            // Once any media type has been added, the None bit is cleared, so None is left only
            // when no type was chosen.
            if (filetypes != DirectoryProperties.ShortcutType.None)
                filetypes &= ~DirectoryProperties.ShortcutType.None;

            System.Windows.Controls.SelectionMode highlightmode = m_AllowMultiple == true ? System.Windows.Controls.SelectionMode.Multiple : System.Windows.Controls.SelectionMode.Single;

            //Set the directories
            DirectoryProperties.SetProperties(DirectoryProperties.ShortcutType.SpecificDirectory, Environment.GetFolderPath(System.Environment.SpecialFolder.MyVideos), @"Videos|Downloads");
            DirectoryProperties.SetProperties(DirectoryProperties.ShortcutType.Stills, Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures), @"Pictures|Downloads");
            DirectoryProperties.SetProperties(DirectoryProperties.ShortcutType.Audio, Environment.GetFolderPath(System.Environment.SpecialFolder.MyMusic), @"Music|Downloads");

            // The same flag set is passed twice, once for each of the browser's two shortcut-type
            // parameters.
            List<Uri> selecteddirs = Components.UI.FileBrowsers.FileBrowserHelper.XDFileBrowserController.StartFileBrowser(m_parentWindow, highlightmode, filetypes, filetypes);

            // The list is cleared in place on every call, so a reference already taken from
            // SelectedClips sees only the latest selection.
            m_selectedClips.Clear();

            foreach (System.Uri uri in selecteddirs)
            {
                m_selectedClips.Add(uri.LocalPath);
            }

            return m_selectedClips.Count > 0 ? true : false;
        }

        private void MergeMediaLocations()
        {
            if (m_MediaLocationsMerged)
                return;

            Components.UI.Config.UserHandler userHandler = Components.UI.Config.UserHandler.GetUserHandler();
            string fileBrowserKey = typeof(Components.UI.FileBrowsers.FileBrowser).Namespace;

            List<string> fileMediaLocations = LoadMediaLocations();

            List<string> configMediaLocations = new List<string>();
            // When the count attribute is missing or empty, no configured locations are read and
            // only the file's entries are written back.
            if (!string.IsNullOrEmpty(userHandler.GetAttribute("MediaLocationCount", fileBrowserKey)))
            {
                int numMediaLocations = Convert.ToInt32(userHandler.GetAttribute("MediaLocationCount", fileBrowserKey));
                for (int i = 0; i < numMediaLocations; i++)
                {
                    string mediaLocation = userHandler.GetAttribute("MediaLocation" + i, fileBrowserKey);
                    // Empty entries are dropped, so indices close up when the list is written
                    // again; with a count of 3 and MediaLocation1 empty, only two locations are
                    // kept.
                    if (!string.IsNullOrEmpty(mediaLocation))
                        configMediaLocations.Add(mediaLocation);
                }
            }

            // Union keeps the file's entries first, then configured ones not already present,
            // comparing strings exactly; file [A,B] and config [B,C] become [A,B,C], saved as
            // count 3 and MediaLocation0 to MediaLocation2.
            List<string> mergedLocations = fileMediaLocations.Union(configMediaLocations).ToList();
            userHandler.SetAttribute("MediaLocationCount", mergedLocations.Count.ToString(), fileBrowserKey, false);
            for (int i = 0; i < mergedLocations.Count; i++)
            {
                userHandler.SetAttribute("MediaLocation" + i, mergedLocations[i], fileBrowserKey, false);
            }

            // The file is deleted only when it supplied at least one existing folder; a file whose
            // folders are all gone is left in place.
            if (fileMediaLocations.Count > 0)
                RemoveMediaLocationFile();

            m_MediaLocationsMerged = true;
        }

        string GetMediaLocationFilePath()
        {
            // Plain concatenation adds no separator, so session_dir must already end with one; a
            // missing session_dir leaves only the bare file name.
            return (System.Windows.Application.Current.Properties["session_dir"] as string) + MediaDirectoryFileName;
        }

        List<string> LoadMediaLocations()
        {
            string mediaFile = GetMediaLocationFilePath();
            List<string> fileContents = new List<string>();

            // Any lines read before an exception are still returned, because the catch falls
            // through to the same return.
            try
            {
                if (!File.Exists(mediaFile))
                    return fileContents;

                using (StreamReader reader = File.OpenText(mediaFile))
                {
                    string line = null;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (Directory.Exists(line)) // make sure directory still exists if user deleted it in the meantime
                            fileContents.Add(line);
                    }
                }
            }
            catch
            {
                // Something wrong with the file so return an empty list
            }

            return fileContents;
        }

        void RemoveMediaLocationFile()
        {
            string mediaFile = GetMediaLocationFilePath();

            try
            {
                // Errors while deleting are ignored; the file is then merged again on a later run,
                // and Union keeps that from adding duplicates.
                if (File.Exists(mediaFile))
                    File.Delete(mediaFile);
            }
            catch
            {
                // doesn't really matter
            }
        }
    }
}
