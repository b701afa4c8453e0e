/*
 * Holds a fixed set of frame buffer models and links each one to a file through a per-buffer watch
 * folder. The framebuffer_add and framebuffer_clear shortcuts write a lnkxml link file into a
 * buffer's folder or delete the folder's files. File-watcher notifications then arrive through
 * UpdateInput and InputLoaded, which resolve the link, read the animbuf playback mode, save the
 * display name and, for looping buffers, start DSK playback. UpdateInput, InputLoaded, LoadFile
 * and StartPlay take zero-based collection indices, while SelectFile, AddFile, CleanFolder, Unload
 * and the shortcut arguments use the one-based BufferNumber. m_Path is scratch state that LoadFile
 * sets and GetBufferInfo reads.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Linq;
using Components.UI.Config;
using Components.UI.FileBrowsers.FileBrowserHelper;
using Components.UI.Shortcuts;
using Components.UI.Macros;
using Framework.UI;

namespace Modules2.Replay.WPF
{
	public partial class FrameBuffers
	{
		#region Constructors

		/// <summary>
		/// The model at collection index i gets BufferNumber i + 1, so a count of 3 gives buffers
		/// 1, 2 and 3 at indices 0, 1 and 2.
		/// </summary>
		public FrameBuffers(int count)
		{
			m_FrameBuffers = new ObservableCollection<FrameBufferModel>();
			for (int x = 0; x < count; ++x)
			{
				m_FrameBuffers.Add(new FrameBufferModel(x + 1));
			}
		}

		/// <summary>
		/// Searches by the one-based BufferNumber, not by collection index, and returns null when
		/// nothing matches, such as for 0 or a number above the count.
		/// </summary>
		public FrameBufferModel GetCurrentFrameBuffer(int bufferNumber)
		{
			foreach (FrameBufferModel fb in m_FrameBuffers)
			{
				if (fb.BufferNumber == bufferNumber)
				{
					return fb;
				}
			}

			return null;
		}
		#endregion Constructors

		#region Public Properties

		public ObservableCollection<FrameBufferModel> FrameBufferInputs
		{
			get { return m_FrameBuffers; }
		}
		#endregion Public Properties

		#region Public Functions

		/// <summary>
		/// Out-of-range indices are ignored. LoadFile then marks the buffer as loading only when
		/// filename is non-empty.
		/// </summary>
		public void UpdateInput(int index, string filename)
		{
			if (m_FrameBuffers != null)
			{
				if ((index < 0) || (index > (m_FrameBuffers.Count - 1)))
					return;

				if (index < m_FrameBuffers.Count && m_FrameBuffers[index] != null)
				{
					LoadFile(filename, index);
				}
			}
		}

		public void InputLoaded(int index, string filename)
		{
			if (m_FrameBuffers != null)
			{
				if ((index < 0) || (index > (m_FrameBuffers.Count - 1)))
					return;

				if (index < m_FrameBuffers.Count )
				{
					FrameBufferModel curFB = m_FrameBuffers[index];

					// A buffer still flagged as loading has already run LoadFile for this
					// notification, so the load is not repeated. A buffer that is not loading gets
					// the full LoadFile pass here first.
					if (curFB != null && !curFB.IsLoading)
					{
						UpdateInput(index, filename);
					}

					curFB.IsLoading = false;

					// Single-shot buffers and empty loads do not start playing here.
					if (!curFB.IsSingleShot && !string.IsNullOrEmpty(filename))
					{
						StartPlay(index);
					}
				}
			}
		}

		/// <summary>
		/// An empty fileName still runs every step, so the display name becomes empty and that
		/// empty name is saved. The lnkxml test must come before the lnk test, because "lnkxml"
		/// also contains "lnk".
		/// </summary>
		public void LoadFile(string fileName, int index)
		{
			FrameBufferModel fb = m_FrameBuffers[index];

			if (string.IsNullOrEmpty(fileName))
			{
				m_Path = string.Empty;
				fb.IsLoading = false;
			}
			else
			{
				m_Path = fileName;
				fb.IsLoading = true;
			}

			string ext = Path.GetExtension(m_Path.ToLower());

			if (ext.Contains("lnkxml"))
			{
				m_Path = GetLnkXmlTargetFile(m_Path);
			}
			else if(ext.Contains("lnk"))
			{
				m_Path = GetShortcutTargetFile(m_Path);
			}

			GetBufferInfo(fb);

			fb.DisplayName = Path.GetFileNameWithoutExtension(m_Path);
			// The session key uses the zero-based index, so buffer 1 is saved under
			// FrameBuffer_Names_0.
			SessionHandler.GetSessionHandler().SetAttribute("display_name", m_FrameBuffers[index].DisplayName, string.Format("FrameBuffer_Names_{0}", index), false);
		}

		public void StartPlay(int index)
		{
			App app = Application.Current as App;
			if (app == null)
				return;

			FrameBufferModel fb = m_FrameBuffers[index];
			if (fb == null)
				return;

			DSKModel dsk = app.Model.GetOverlays().GetDSKOnOutput(app.Model.ActiveOutput);
			if (dsk == null)
				return;

			int bufferNumber = fb.BufferNumber;
			bool singleShot = fb.IsSingleShot;
			// The switcher receives a zero-based buffer number, so buffer 1 is sent as 0. The
			// values are copied into locals before the invocation, which may run later.
			NetUtilities.InvokeIfNecessary<int, bool>(delegate(int num, bool singleShot2)
			{
				if (app.Controller != null)
				{
					app.Controller.GetSwitcherConfig().DSKBuffer(num, singleShot2);
				}
			}, bufferNumber - 1, singleShot);
		}
		#endregion Public Functions
		
		#region Private Members

		private ObservableCollection<FrameBufferModel> m_FrameBuffers;
		private string m_Path;
		#endregion Private Members

		#region Public Events

		/// <summary>
		/// Exactly one chosen asset is routed through the framebuffer_add shortcut rather than
		/// written directly. The watch folder is created first if it does not exist.
		/// </summary>
		public void SelectFile(int bufferNumber)
		{
			FrameBufferModel model = GetCurrentFrameBuffer(bufferNumber);
			if (model == null)
				return;
			
			Window winMain = Application.Current.MainWindow;
			XDFileBrowserController controller = new XDFileBrowserController();
			controller.FileBrowserFinished += (s, ee) =>
			{
				if (!string.IsNullOrEmpty(ee.Error))
				{
					NotificationSystem.Instance.AddMessage("Unhandled Filebrowser Exception: " + ee.Error, PriorityLevel.Error);
				}
				
				var list = ee.ListOfAssets;

				if (list.Count() == 1)
				{
					// Create directory for this FB if it does not exist
					if (!Directory.Exists(model.WatchFolder))
					{
						try
						{
							Directory.CreateDirectory(model.WatchFolder);
						}
						catch
						{
							// If the watch folder cannot be created, the selection is dropped
							// without a message.
							return;
						}
					}

					ShortcutEventArgs sed = new ShortcutEventArgs();
					sed.SetValue("index", model.BufferNumber);
					sed.SetValue("filename", list.FirstOrDefault().Uri.LocalPath);
                    Shortcuts.GetShortcuts().TriggerShortcut("framebuffer_add", sed);
				}
			};

			if (model.SupportsAnimation)
				controller.OpenFileBrowser(winMain, SelectionMode.Single, DirectoryProperties.ShortcutType.TitlesLogInclude, 
												DirectoryProperties.ShortcutType.TitlesLogInclude);
            else
                controller.OpenFileBrowser(winMain, SelectionMode.Single, DirectoryProperties.ShortcutType.ImportArchive, DirectoryProperties.ShortcutType.ImportArchive);

		}
		#endregion Public Events

		#region Helper functions

		public void AttachToShortcuts()
		{
			Shortcuts.GetShortcuts().AttachToShortcut("framebuffer_add", OnFBShortcutTrigger);
			Shortcuts.GetShortcuts().AttachToShortcut("framebuffer_clear", OnFBShortcutTrigger);
		}

		private void AddFile(string filename, int bufferNumber )
		{
			FrameBufferModel model = GetCurrentFrameBuffer(bufferNumber);
			if (model == null)
				return;
  
            if (string.IsNullOrEmpty(filename))
            {
                CleanFolder(bufferNumber);
                return;
            }

			// Buffer 2, for example, writes its link to WatchFolder\BUFFER 2\BUFFER 2.lnkxml.
			string fileName = Path.Combine(model.WatchFolder, "BUFFER " + model.BufferNumber.ToString() + "\\BUFFER " + model.BufferNumber.ToString() + ".lnkxml");

			// Try up to 200 times if file is being accessed
			for (int ii = 0; ii < 200; ii++)
			{
				try
				{
					// For files other than cgxml and livegfx, an existing link that already points
					// at the same target is not rewritten.
					string ext = Path.GetExtension(filename);
					if (!string.IsNullOrEmpty(ext) && !ext.ToLower().Contains("cgxml") &&
						!ext.ToLower().Contains("livegfx") && File.Exists(fileName))
					{
						// This was already written before
						if (GetLnkXmlTargetFile(fileName) == filename)
						{
							break;
						}
					}

					XElement lnkxml = new XElement("lnkxml", new XAttribute("filename", (
						               string.IsNullOrEmpty(filename)) ? string.Empty : filename));

					lnkxml.Save(fileName);
					break;
				}
				catch
				{
				}

				// Any exception, such as a locked file, leads to a 10 ms wait and a retry. The
				// method gives up without a message after 200 attempts.
				Thread.Sleep(10);
			}
		}

		/// <summary>
		/// Deletes every file in the buffer's subfolder. Each delete is retried up to 200 times at
		/// 10 ms intervals, and a file that still cannot be deleted is left in place.
		/// </summary>
		private void CleanFolder(int bufferNumber)
		{
			FrameBufferModel model = GetCurrentFrameBuffer(bufferNumber);
			if (model == null)
				return;
			Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(
				delegate()
				{
					// Dispatch this call since we do not care when this happens in the main loop
					string watchFolder = Path.Combine(model.WatchFolder, "BUFFER " + model.BufferNumber.ToString());

					DirectoryInfo dir = new DirectoryInfo(watchFolder);
					if (dir.Exists)
					{
						foreach (FileInfo file in dir.GetFiles())
						{
							string fileName = Path.Combine(watchFolder, file.Name);
							for (int jj = 0; jj < 200; jj++)
							{
								try
								{
									File.Delete(fileName);
									break;
								}
								catch
								{
									// Eat it up, no need to do anything
								}

								Thread.Sleep(10);
							}
						}
					}
				}));
		}

		/// <summary>
		/// Returns an empty string when the path is empty or missing, when the filename attribute
		/// is absent, or when the file cannot be loaded within 200 tries.
		/// </summary>
		private string GetLnkXmlTargetFile(string lnkxml)
		{
			if (string.IsNullOrEmpty(lnkxml) || !File.Exists(lnkxml))
				return string.Empty;

			// Try up to 200 times if can't access the file
			for (int ii = 0; ii < 200; ii++)
			{
				try
				{
					XElement lnkXml = XElement.Load(lnkxml);
					string val = string.Empty;

					if (lnkXml.Attribute("filename") != null)
					{
						val = lnkXml.Attribute("filename").Value;
					}

					return val;
				}
				catch
				{
					// No need to do anything since empty
				}

				Thread.Sleep(10);
			}

			return string.Empty;
		}

		/// <summary>
		/// Only an existing .animbuf file at m_Path is read. If the model lacks SupportsAnimation,
		/// the method triggers framebuffer_clear and leaves IsSingleShot unchanged. Otherwise
		/// IsSingleShot is set from playback_mode, and a load failure leaves it unchanged. Any
		/// other path resets IsSingleShot to false.
		/// </summary>
		private void GetBufferInfo(FrameBufferModel model)
		{
			bool singleShot = model.SupportsAnimation;
			bool spb = false;

			if (!string.IsNullOrEmpty(m_Path) && File.Exists(m_Path) && Path.GetExtension(m_Path.ToLower()).Contains("animbuf"))
			{
				if (!singleShot)
				{
					ShortcutEventArgs sed = new ShortcutEventArgs();
					sed.SetValue("index", model.BufferNumber);
					Shortcuts.GetShortcuts().TriggerShortcut("framebuffer_clear", sed);
					return;
				}

				try
				{
					XElement doc = XElement.Load(m_Path);
					if (doc.Element("info") != null && doc.Element("info").HasAttributes)
					{
						XElement infoElement = doc.Element("info");

						if (infoElement.Attribute("playback_mode") != null && !string.IsNullOrEmpty(infoElement.Attribute("playback_mode").Value))
							spb = infoElement.Attribute("playback_mode").Value.ToLower().Contains("single");
					}

					// A file without a single playback_mode loops.
					model.IsSingleShot = spb;
				}
				catch
				{ }
			}
			else
			{
				model.IsSingleShot = false;
			}
		}

		private void Unload(int bufferNumber)
		{
			FrameBufferModel model = GetCurrentFrameBuffer(bufferNumber);
			if (model == null)
				return;
			m_Path = string.Empty;
			model.DisplayName = string.Empty;
			// The file watcher has been added or cleared so the buffer is also cleared (singular)
			CleanFolder(bufferNumber);
		}

		private void OnFBShortcutTrigger(object sender, ShortcutEventArgs e)
		{
			// A missing index defaults to -1, so it is ignored along with every value below the
			// first buffer number.
			int index = (e.HasValue("index")) ? (int)e.GetValue("index") : -1;
			if (index < 1)
				return;

			switch (e.ShortcutName)
			{
				case "framebuffer_add":
					string filename = (e.HasValue("filename")) ? (string)e.GetValue("filename") : string.Empty;
					if (!string.IsNullOrEmpty(filename))
					{
						string ext = Path.GetExtension(filename);
						// The add shortcut refuses cgxml files. An empty filename still reaches
						// AddFile, which treats it as a clear.
						if (!string.IsNullOrEmpty(ext) && ext.ToLower().Contains("cgxml"))
							return;
					}

					AddFile(filename, index);
					break;
				case "framebuffer_clear":
					Unload(index);
					break;
			}
		}
		#endregion Helper functions
	}
}
