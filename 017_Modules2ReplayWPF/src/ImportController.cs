/*
 * Sends clip-loading requests to the file importer server and turns its reply into clips in a
 * ClipsModel or items in a PlaylistModel, depending on which constructor built the controller.
 * Each public import_clips call records whether in-point cueing applies, then builds a
 * load_clips_list XML message whose response_name is this instance's own server name, so the reply
 * comes back to ProcessXml on the same object. The Server is created on the first import, which
 * also captures the App. ProcessXml runs on the UI dispatcher, works out each clip's timing, warns
 * on very high bitrate, adds the results to the model and notifies the application controller.
 */
using	System	;
using	System.Xml	.Linq	;
using	System.IO	;
using	System.Collections	.Generic	;
using	System.Collections	;
using	System.Windows	;
using	FrameWork	.Communication3	.CLR	;
using	Components.UI.FileBrowsers;
using Components.UI.Config;

namespace	Modules2	.Replay	.WPF
{
	class ImportController : CommunicationsServerInterface
	{
		private const int MAX_FILE_BITRATE = 150000000; // 150Mbits/s
		public ClipsModel Model
		{
			get { return m_model; }
		}
		public PlaylistModel PlaylistModel
		{
			get { return m_playlist_model; }
		}

		/// <summary>
		/// Set to true only by the PlaylistModel constructor; ProcessXml then builds PlayListItem
		/// objects instead of Clip objects.
		/// </summary>
		public bool IsPlaylistItem
		{
			get;
			set;
		}

		// /////////////////////////////////////////////////
		// CONSTRUCTOR
		//
		public	 ImportController	(ClipsModel model)
		{
			// generate a unique details server for each instance of import controller
			// in case multiple import controllers get created
			ms_c_instances++;
			// The counter is static and shared by both constructors, so the third controller built
			// gets "UI|local|import_clips|3:command".
			m_svr_name = string.Format(ms_svr_name_base, ms_c_instances);

			m_model = model;
		}

		/// <summary>
		/// Constructs the clip import controller, to be be used for the playlist.
		/// </summary>
		/// <param name="model">The playlist model</param>
		public ImportController(PlaylistModel model)
		{
			// generate a unique details server for each instance of import controller
			// in case multiple import controllers get created
			ms_c_instances++;
			m_svr_name= string.Format(ms_svr_name_base, ms_c_instances);

			m_playlist_model = model;
			IsPlaylistItem = true;
		}
		// /////////////////////////////////////////////////
		// PUBLIC INTERFACE
		//
		public void import_clips(System.Collections.ArrayList paths, bool boostAudioLevel)
		{
			m_AmpCueing = false;
			do_import_clips(paths, boostAudioLevel);
		}

		public void import_clips(System.Collections.Generic.List<Components.UI.FileBrowsers.FileBrowserHelper.Asset> assets, bool boostAudioLevel)
		{
			m_AmpCueing = false;
			do_import_clips(assets, boostAudioLevel);
		}

		public void import_clips(System.Collections.ArrayList paths, double in_timecode, bool boostAudioLevel)
		{
			// Both fields are read when the reply reaches ProcessXml, so another import call made
			// before that reply arrives changes how the earlier reply is handled.
			m_AmpCueing = true;
			m_in_TC = in_timecode;
			do_import_clips(paths, boostAudioLevel);
		}

		private	App	m_app;

		private void do_import_clips(System.Collections.ArrayList paths, bool boostAudioLevel)
		{
			// The server and m_app are set up on the first import only; if the running application
			// is not an App, nothing is created or sent, and the next call tries again.
			if (m_svr	==	null)
			{
				m_app = System.Windows.Application.Current as App;
				if (m_app == null) return;
				m_svr = new Server(m_svr_name, this);
			}

			XElement xml	=	new	XElement
			(
				"load_clips_list",
				new	XAttribute("response_name",	m_svr_name),
				new XAttribute("duration_stills", m_app.Settings.DefaultLengthStills),
				new XAttribute("boost_audio_level", boostAudioLevel)
			);

			for	(int t = 0; t < paths.Count; t++)
			{
				string file	=	paths[t] as string;
				xml.Add(new XElement("clip", new XAttribute("path", file)));
			}

			send_import_request(xml.ToString());
		}

		private void do_import_clips(System.Collections.Generic.List<Components.UI.FileBrowsers.FileBrowserHelper.Asset> assets, bool boostAudioLevel)
		{
			if (m_svr == null)
			{
				m_app = System.Windows.Application.Current as App;
				if (m_app == null) return;
				m_svr = new Server(m_svr_name, this);
			}

			XElement xml = new XElement
			(
				"load_clips_list",
				new XAttribute("response_name", m_svr_name),
				new XAttribute("duration_stills", m_app.Settings.DefaultLengthStills),
				new XAttribute("boost_audio_level", boostAudioLevel)
			);

			for (int t = 0; t < assets.Count; t++)
			{
				// Assets without a Uri are left out; comment, name, in and out become attributes
				// only when present, and ProcessXml reads attributes of those names from the reply
				// nodes.
				if (null != assets[t].Uri )
				{
					XElement clip = new XElement("clip", new XAttribute("path", assets[t].Uri.LocalPath));
					if(assets[t].Comment!=null)
						clip.Add(new XAttribute("comment", assets[t].Comment));
					if (assets[t].Name != null)
						clip.Add(new XAttribute("name", assets[t].Name));
					if(assets[t].InPoint.HasValue)
						clip.Add(new XAttribute("in", assets[t].InPoint));
					if(assets[t].OutPoint.HasValue)
						clip.Add(new XAttribute("out", assets[t].OutPoint));

					xml.Add(clip);
				}
			}
			send_import_request(xml.ToString());
		}

		private void send_import_request(string xmlMessage)
		{
			// send the request to the file importer server
			using (Xml msg = new Xml(xmlMessage))
			{
				// The reply is addressed back to this controller through the response_name
				// attribute set above.
				msg.Send(m_app.FileImporterServerName);
			}
		}

    public override void ProcessXml(Xml p_msg)
		{
			XElement tree = XElement.Parse(p_msg.GetDataString());
			// A reply without boost_audio_level is treated as false.
			bool boostAudioLevel = (bool?)tree.Attribute("boost_audio_level") ?? false;

			// Invoke blocks until the lambda has run on the UI thread, where the models and
			// notifications are changed.
			m_app.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
				new System.Action(() =>
				{
					string error = null;
					List<Clip> newly_added = new List<Clip>();
					List<int> idx = new List<int>();
					var playlistItems = new List<PlayListItem>();

					int start_idx = -1;
					// The model count before this batch is passed with the number of added clips
					// to ReSyncID.
					if (!IsPlaylistItem && m_model != null)
						start_idx = m_model.Count;

					foreach (XElement node in tree.Elements())
					{
						string path = (string)node.Attribute("path");

						// some or all files couldn't be loaded remind the user
						// when they add new files
						if ((string)node.Attribute("error") == "true")
						{
							// The first failure names its file; any further failure replaces that
							// with a general message.
							error = (error == null) ? "Could not read " + Path.GetFileName(path) : "Some files could not be read.";
							continue;
						}

						string defname	=	Path.GetFileNameWithoutExtension(path);
						string type		=	(string)node.Attribute("type");

						// Example: start_tc 10, duration 20, in 5, out 15 gives offset 10, scrub
						// 15, stop 30 and stopscrub 25.
						double start_tc = (double?)node.Attribute("start_tc") ?? 0.0;
						double scrub  = start_tc;
						double offset = start_tc;
						double duration	= (double?)node.Attribute("duration") ?? 0.0;
						double stop	= offset + duration;
						double stopscrub = stop;

						double frame_rate = (double?)node.Attribute("frame_rate") ?? m_app.Settings.FrameRate;

						// if this is a still or title, length is a special case
						if (type == "still" || type == "title")
						{
							// Stills and titles ignore in and out and get an open-ended stop of
							// half of double.MaxValue.
							stop = double.MaxValue / 2;
						}
						else
						{
							// The in point is clamped to the duration, so in 25 on a 20-second
							// clip starting at 10 puts scrub at 30.
							double? hed	=	(double?)node.Attribute("in");
							if	(hed != null && hed > 0.0)
							{
								scrub += Math.Min(duration, (double)hed);
							}
							double? tai	=	(double?)node.Attribute("out");
							// The out point counts only if it lies inside the clip and not before
							// the scrub point; otherwise stopscrub stays at stop.
							if (tai != null && (double)tai >= 0.0 && (double)tai < duration)
							{
								double tmp	=	offset + (double)tai;
								if (tmp >= scrub) stopscrub = tmp;
							}
						}

						// Get the name from the comment.
						string clipName = (string)node.Attribute("comment");
						// The name falls back from comment to name, and then to the file name
						// without its extension.
						if (String.IsNullOrEmpty(clipName))
							clipName = (string)node.Attribute("name");

						if (File.Exists(path) && type != "still" && type != "title")
						{
							// Check the bitrate
							try
							{
								FileInfo p_file_info = new FileInfo(path);
								// Example: a 300,000,000-byte file lasting 10 seconds gives
								// 240,000,000 bits/s, which is above the limit and raises a
								// warning.
								long bitrate = (long)((p_file_info.Length * 8) / duration);
								if (p_file_info != null && bitrate > MAX_FILE_BITRATE)
								{
									string mediaType = this.IsPlaylistItem ? "Playlist" : "Cliplist";
									NotificationSystem.Instance.AddMessage(Path.GetFileName(path) + " has extremely high bitrate. " + mediaType + " performance may be affected");
								}
							}
							catch { } // Ignore all errors.
						}

						if (!IsPlaylistItem)
						{
							Clip tmp = new Clip(path, frame_rate, offset, stop, scrub, stopscrub, string.IsNullOrEmpty(clipName) ? defname : clipName);

							if(boostAudioLevel)
								tmp.AudioLevel += MainModel.RecordedAudioLevelOffset;

							m_model.Add(tmp);

							newly_added.Add(tmp);
							// Each new clip gets -1 at the same position in the parallel list
							// passed to ClipsAdded.
							idx.Add(-1);
						}
						else
						{
							// Get the playlist main window
							MainWindow playListWindow	=	m_app.Controller.TheApp.MainWindow as MainWindow;
							// Leaving here ends the whole handler, so neither PlaylistAdded nor
							// the error notification runs for this reply.
							if (playListWindow == null) return;

							// get the list item ID.
							string	id	=	playListWindow.Resources["txt_ImportedPlaylistID"] as string;

							// create a new playlist item
							PlayListItem itm = new PlayListItem(path, frame_rate, id, string.IsNullOrEmpty(clipName) ? defname : clipName,
								offset, stop, scrub, stopscrub);

							if (itm != null)
							{
								if (this.m_AmpCueing)
								{
									// Only imports made through the in_timecode overload set
									// cueing, moving each new item's in point to that timecode.
									itm.UpdateIn(m_in_TC, true);
								}
								m_playlist_model.Add(itm);
								playlistItems.Add(itm);
							}
						}
					}
					if (!IsPlaylistItem)
					{
						// Called once per reply after all clips are added, before the controller
						// is told about them.
						m_model.ReSyncID(start_idx, newly_added.Count);
						m_app.Controller.ClipsAdded(newly_added, idx);
					}
					else
					{
						m_app.Controller.PlaylistAdded(playlistItems);
					}

					if (error != null)
					{
						NotificationSystem.Instance.AddMessage(error, PriorityLevel.Error);
					}
				}));
		}

		private	static readonly string	ms_svr_name_base = "UI|local|import_clips|{0}:command";
		private	static int	ms_c_instances = 0;

		private	readonly string	m_svr_name;

		private readonly ClipsModel m_model;
		private readonly PlaylistModel m_playlist_model;

		private	bool		m_AmpCueing;
		private double		m_in_TC;

		private	Server	m_svr;
	}
}
