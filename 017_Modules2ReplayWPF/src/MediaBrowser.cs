/*
 * Opens the shared file browser filtered to the media kinds enabled by the Clips, Stills and Audio
 * flags, and keeps the chosen files' local paths in SelectedClips. Building the first instance in
 * a process also migrates saved media folders from a legacy text file in the session directory
 * into the user settings. The text file's folders and the existing setting entries are merged
 * without duplicates, written back as a count plus numbered entries, and the text file is then
 * deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Components.UI.Config;
using System.IO;
using Modules2.ListMedia;

namespace Modules2.Replay.WPF
{
	/// <summary>
	/// Handles browsing for files to import.
	/// </summary>
	public class MediaBrowser
	{
		/// <summary>
		/// Appended straight to the session directory, so that path must already end with a
		/// separator.
		/// </summary>
		private const string MediaDirectoryFileName = "SavedMediaLocations.txt";
		private Window m_parentWindow;
		/// <summary>
		/// Holds plain string paths; each Show call replaces the whole contents.
		/// </summary>
		private System.Collections.ArrayList m_selectedClips = new System.Collections.ArrayList();
		private bool m_Clips;
		private bool m_Stills;
		private bool m_Audio;
		private bool m_AllowMultiple = true;
		/// <summary>
		/// Static, so the merge runs at most once per process however many browsers are created.
		/// </summary>
		private static bool m_MediaLocationsMerged = false;

		public MediaBrowser(Window parentWindow)
		{
			m_parentWindow = parentWindow;
			MergeMediaLocations();
		}

		#region Properties

		/// <summary>
		/// Get clip paths selected via the file browser
		/// </summary>
		public System.Collections.ArrayList SelectedClips
		{
			get { return m_selectedClips; }
		}

		public bool Clips
		{
			get { return m_Clips; }
			set { m_Clips = value; }
		}

		public bool Stills
		{
			get { return m_Stills; }
			set { m_Stills = value; }
		}

		public bool Audio
		{
			get { return m_Audio; }
			set { m_Audio = value; }
		}

		public bool AllowMultiple
		{
			get { return m_AllowMultiple; }
			set { m_AllowMultiple = value; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Shows the file browser and returns true if a file was selected
		/// </summary>
		public bool Show()
		{
			var selectedTypes = DirectoryProperties.ShortcutType.None;
			if (Clips)
				selectedTypes |= DirectoryProperties.ShortcutType.Clips;

			if (Stills)
				selectedTypes |= DirectoryProperties.ShortcutType.Stills;

			if (Audio)
				selectedTypes |= DirectoryProperties.ShortcutType.Audio;

			// Once any real type is chosen, the None flag is removed from the mask; with nothing
			// chosen, None is passed on unchanged.
			if (selectedTypes != DirectoryProperties.ShortcutType.None)
				selectedTypes &= ~DirectoryProperties.ShortcutType.None;

			var selectionMode = AllowMultiple ? SelectionMode.Multiple : SelectionMode.Single;
			var paths = Components.UI.FileBrowsers.FileBrowserHelper.XDFileBrowserController.StartFileBrowser(m_parentWindow, selectionMode, selectedTypes, selectedTypes);
			// Cleared before filling, so a cancelled browse leaves the list empty and Show returns
			// false.
			m_selectedClips.Clear();
			foreach (var path in paths)
				m_selectedClips.Add(path.LocalPath);

			return m_selectedClips.Count > 0;
		}

		/// <summary>
		/// Intentionally empty; nothing is held open between calls.
		/// </summary>
		public void Close()
		{

		}

		#endregion Public Methods

		#region Private Methods

		private void MergeMediaLocations()
		{
			if (m_MediaLocationsMerged)
				return;

			var userHandler = UserHandler.GetUserHandler();
			var mediaLocationAttributeName = "MediaLocation";
			// The group is named after the file browser's namespace, so these entries share the
			// browser's settings group.
			var settingsGroupName = typeof(Components.UI.FileBrowsers.FileBrowser).Namespace;

			// Load list of locations from the previous text file
			var textLocations = LoadMediaLocations();

			// Load list of locations from the settings
			var settingsLocations = new List<string>();
			// Stored as text; a non-numeric count makes Convert.ToInt32 throw, which stops the
			// merge before the flag is set.
			var settingCountString = userHandler.GetAttribute("MediaLocationCount", settingsGroupName);
			if (!String.IsNullOrEmpty(settingCountString))
			{
				var settingsLocationCount = Convert.ToInt32(settingCountString);
				for (var i = 0; i < settingsLocationCount; i++)
				{
					var path = userHandler.GetAttribute(mediaLocationAttributeName + i, settingsGroupName);
					// Empty entries are skipped, so gaps in the numbering are dropped during the
					// merge.
					if (!String.IsNullOrEmpty(path))
						settingsLocations.Add(path);
				}
			}

			// Merge the list of locations into the settings
			var fullList = textLocations.Union(settingsLocations).ToList();
			userHandler.SetAttribute("MediaLocationCount", fullList.Count.ToString(), settingsGroupName, false);
			for (var i = 0; i < fullList.Count; i++)
				userHandler.SetAttribute(mediaLocationAttributeName + i, fullList[i], settingsGroupName, false);

			// Remove the old file, if present
			if (textLocations.Count > 0)
				RemoveMediaLocationFile();

			// Set last, so an exception earlier lets a later construction retry the merge.
			m_MediaLocationsMerged = true;
		}

		private string GetMediaLocationFilePath()
		{
			// A missing session_dir concatenates as empty, leaving a bare file name resolved
			// against the current directory.
			var sessionDir = Application.Current.Properties["session_dir"] as string;
			return sessionDir + MediaDirectoryFileName;
		}

		private List<string> LoadMediaLocations()
		{
			var fileName = GetMediaLocationFilePath();
			var result = new List<string>();

			// Any read failure is swallowed and returns whatever lines were read so far.
			try
			{
				if (!File.Exists(fileName))
					return result;

				using (var input = File.OpenText(fileName))
				{
					var path = input.ReadLine();
					while (path != null)
					{
						// Only lines naming folders that exist right now are kept.
						if (Directory.Exists(path))
							result.Add(path);

						path = input.ReadLine();
					}
				}
			}
			catch
			{
			}

			return result;
		}

		private void RemoveMediaLocationFile()
		{
			var fileName = GetMediaLocationFilePath();

			try
			{
				// A failed delete is ignored; a later process would merge the same folders again,
				// and Union drops the duplicates.
				if (File.Exists(fileName))
					File.Delete(fileName);
			}
			catch
			{
			}
		}

        #endregion Private Methods
    }
}
