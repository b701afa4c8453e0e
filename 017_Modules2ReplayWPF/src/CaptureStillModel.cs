/*
 * Holds the settings for capturing still images: an auto-incrementing .jpg file name and path, a
 * count of captured stills, and the deinterlace, add-to-session and add-to-social-media flags,
 * with change notifications for binding. The default name, path and deinterlace value come from
 * three global sources (session handler, directory properties, switcher properties) that may not
 * be ready at construction. The constructor records which are ready and subscribes to the rest.
 * Each handler marks its source ready and retries InitializeFileSettings, which only proceeds once
 * all three are ready. Store and Restore save and load these settings as XML attributes.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Components.UI.Config;
using Components.UI.Config.Config2;
using Components.UI.Controls.Log;
using Components.UI.Controls.Usage;
using Components.UI.FileBrowsers.WPF;
using Components.UI.FileBrowsers.WPF.ObjectModel;
using Components.UI.Macros;
using Components.UI.VideoControls.Advanced;
using Components.UI.VideoControls.Capture;
using Framework.UI;

namespace Modules2.Replay.WPF
{
	public class CaptureStillModel : ObservableObject
	{
		/// <summary>
		/// The constructor sets the extension to .jpg and turns off filling of sequence gaps.
		/// </summary>
		private AutoIncrementFilename m_FileInfo = new AutoIncrementFilename();
		private int m_NumStillsCaptured;
		private bool m_Deinterlace = true; 
		private bool m_AddToSession = true;
        private bool m_AddToSocialMedia;

		private MainModel m_MainModel;

		private bool m_FileSettingsInitialized;
		private bool m_SessionHandlerInitialized;
		private bool m_DirectorySettingsInitialized;
		private bool m_SwitcherPropertiesInitialized;

		public CaptureStillModel()
		{
			m_SessionHandlerInitialized = SessionHandler.GetSessionHandler().IsInitialized();
			if (!m_SessionHandlerInitialized)
				SessionHandler.GetSessionHandler().Initialized += OnSessionHandlerInitialized;

			m_DirectorySettingsInitialized = DirectoryProperties.IsDirectoriesSet();
			if (!m_DirectorySettingsInitialized)
				DirectoryProperties.DirectoriesSet += OnDirectorySettingsSet;

			m_SwitcherPropertiesInitialized = SwitcherProperties.PropertiesSet;
			if (!m_SwitcherPropertiesInitialized)
				SwitcherProperties.OnSetProperties += OnSwitcherPropertiesSet;

			// It is called after the subscriptions, so when all three sources are already ready
			// the settings are filled in at once; otherwise the last handler to fire fills them
			// in.
			InitializeFileSettings();
			m_FileInfo.Extension = ".jpg";
			m_FileInfo.Fills_In_Sequence_Gaps = false;
		}

		public MainModel MainModel
		{
			get
			{
				return m_MainModel;
			}
			set
			{
				m_MainModel = value;
			}
		}

		/// <summary>
		/// Returns null until MainModel has been assigned.
		/// </summary>
		public Dictionary<string, PreviewWindowModel> PreviewWindowModels
		{
			get
			{
				if (m_MainModel == null)
					return null;
				return m_MainModel.PreviewWindowModels;
			}
		}

		public string FileName
		{
			get { return m_FileInfo.Base_Filename; }
			set
			{
				// Null and unchanged names are ignored. The comparison uses Base_Filename while
				// the assignment goes to Filename, so the getter returns whatever
				// AutoIncrementFilename derives from the assigned name.
				if (m_FileInfo.Base_Filename == value || value == null)
					return;
				m_FileInfo.Filename = value;
				OnPropertyChanged("FileName");
			}
		}

		public string FullPath
		{
			get { return m_FileInfo.Filename_with_Path; }
		}

		public int NumStillsCaptured
		{
			get { return m_NumStillsCaptured; }
			set
			{
				if (m_NumStillsCaptured == value)
					return;
				m_NumStillsCaptured = value;
				OnPropertyChanged("NumStillsCaptured");
			}
		}

		public bool Deinterlace
		{
			get { return m_Deinterlace; }
			set
			{
				if (m_Deinterlace == value)
					return;
				m_Deinterlace = value;
				OnPropertyChanged("Deinterlace");
			}
		}

		public bool AddToSession
		{
			get { return m_AddToSession; }
			set
			{
				if (m_AddToSession == value)
					return;
				m_AddToSession = value;
				OnPropertyChanged("AddToSession");
			}
		}

		public bool AddToSocialMedia
		{
			get { return m_AddToSocialMedia; }
			set
			{
				if (m_AddToSocialMedia == value)
					return;
				m_AddToSocialMedia = value;
				OnPropertyChanged("AddToSocialMedia");
			}
		}

		public void IncreaseFileNum()
		{
			m_FileInfo.IncreaseFileNumber(false);
		}

		/// <summary>
		/// Returns false without writing anything when show or xml is null; show is only checked
		/// for null, not used.
		/// </summary>
		public bool Store(Show show, XElement xml)
		{
			if (show == null || xml == null)
				return false;

			xml.SetAttributeValue("filename", FileName);
			xml.SetAttributeValue("num_captured", NumStillsCaptured);
			xml.SetAttributeValue("deinterlace", Deinterlace);
			xml.SetAttributeValue("add_to_session", AddToSession);
			xml.SetAttributeValue("add_to_social_media", AddToSocialMedia);

			return true;
		}

		public bool Restore(Show show, XElement xml)
		{
			if (show == null || xml == null)
				return false;

			// A missing filename attribute casts to null, which the FileName setter ignores, so
			// the current name is kept.
			FileName = (string)xml.Attribute("filename");
			NumStillsCaptured = (int?)xml.Attribute("num_captured") ?? 0;
			// Without a stored value, deinterlace falls back to the current
			// SwitcherProperties.Interlaced, the same source InitializeFileSettings uses.
			Deinterlace = (bool?)xml.Attribute("deinterlace") ?? SwitcherProperties.Interlaced;
			// These fallbacks match the field initializers, true and false.
			AddToSession = (bool?)xml.Attribute("add_to_session") ?? true;
			AddToSocialMedia = (bool?)xml.Attribute("add_to_social_media") ?? false;

			return true;
		}

		private void InitializeFileSettings()
		{
			if (!m_SessionHandlerInitialized || !m_DirectorySettingsInitialized || !m_SwitcherPropertiesInitialized) //We need to wait for all these parameters to be set
				return;

			m_FileSettingsInitialized = true;
			m_FileInfo.Filename = SessionHandler.GetSessionHandler().GetSessionName();
            m_FileInfo.Path = DirectoryProperties.Get3PlayCaptureDirectory(DirectoryProperties.ShortcutType.Still);
			// The field is written directly, so no PropertyChanged is raised for Deinterlace here,
			// and none is raised for FileName either.
			m_Deinterlace = SwitcherProperties.Interlaced;
		}

		private void OnSessionHandlerInitialized(object sender, System.EventArgs e)
		{
			m_SessionHandlerInitialized = true;
			InitializeFileSettings();
		}

		private void OnDirectorySettingsSet(object sender, System.EventArgs e)
		{
			m_DirectorySettingsInitialized = true;
			InitializeFileSettings();
		}

		private void OnSwitcherPropertiesSet(object sender, System.EventArgs e)
		{
			m_SwitcherPropertiesInitialized = true;
			InitializeFileSettings();
		}

	}
}
