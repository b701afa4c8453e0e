/*
 * Imports media files for one input by messaging a playback import server and handling its reply.
 * import_clips stores the render flag, lazily creates a reply server under a per-instance name,
 * and sends a load_clips_list request that names that server. ProcessXml takes the
 * clips_loaded_list reply and, on the UI thread, builds a ClipModel for each entry and stores it
 * in the MediaFileModel. It then hands the whole list to the media controller, sets a placeholder
 * thumbnail and queues the real one. Failed entries are combined into one notification.
 */
using System;
using System.Xml.Linq;
using FrameWork.Communication3.CLR;

using System.Windows.Threading;
using System.Collections.Generic;
using Components.UI.Config;
using System.IO;
using Framework.UI;


namespace Components.UI.Ext
{
	internal class ImportController : CommunicationsServerInterface
	{
		/// <summary>
		/// Example: a 100,000,000-byte file with a reported duration of 2 gives 800,000,000 / 2 =
		/// 400,000,000 bits, above this limit, so a high-bitrate warning is posted.
		/// </summary>
		private const int MAX_FILE_BITRATE = 335544320;		// bits per second
		private readonly string m_svr_name;
		private readonly MediaFileModel m_model;    //in current context, always one clip per model/thumb pair
		private int m_input_num;

		private FrameWork.Communication3.CLR.Server m_svr = null;

		private IExtApp m_app = null;
		private static readonly string ms_svr_name_base = "UI|local|import_clips|{0}:command";
		/// <summary>
		/// Counts constructed instances so each one gets its own reply server name: the first is
		/// UI|local|import_clips|1:command, the second ends in 2:command.
		/// </summary>
		private static int ms_c_instances = 0;

        private const string FILE_IMPORT_SVR_NAME = "playback|import:command";

		public ImportController(MediaFileModel model, int input_no)
		{
			ms_c_instances++;
			m_svr_name = string.Format(ms_svr_name_base, ms_c_instances);
			m_model = model;

            m_input_num = input_no;
		}

		public int InputNum
		{
			get { return m_input_num; }
		}

		public MediaFileModel Model
		{
			get { return m_model; }
		}
        
        public bool CanRender { get; set; }        

		/// <summary>
		/// CanRender is kept on the instance because the reply arrives later through ProcessXml,
		/// which passes it on to MediaAdded.
		/// </summary>
		public void import_clips(System.Collections.ArrayList paths, bool boostAudioLevel, bool can_render)
		{
            CanRender = can_render;
			do_import_clips(paths, boostAudioLevel);
		}

        private void do_import_clips(System.Collections.ArrayList paths, bool boostAudioLevel)
        {
            // The reply server is created once, on the first import. If the application is not an
            // IExtApp, nothing is created and no request is sent.
            if (m_svr == null)
            {
                m_app = (System.Windows.Application.Current as IExtApp);
                if (m_app == null)
                    return;

                m_svr = new FrameWork.Communication3.CLR.Server(m_svr_name, this);
            }

            // The request carries the reply server name, a fixed 5 for still duration and the
            // boost flag, with one clip element per path appended below.
            XElement xDoc = new XElement("load_clips_list",
                                 new XAttribute("response_name", m_svr_name),
                                 new XAttribute("duration_stills", 5),
                                 new XAttribute("boost_audio_level", boostAudioLevel));
                              
            for (int p = 0; p < paths.Count; p++)
            {
                string path = paths[p] as string;
                xDoc.Add(new XElement("clip", new XAttribute("path", path)));
            }

            send_import_request(xDoc.ToString());
        }

		private void send_import_request(string xmlMessage)
		{
			using (FrameWork.Communication3.CLR.Xml xml = new FrameWork.Communication3.CLR.Xml(xmlMessage))
			{
				xml.Send(FILE_IMPORT_SVR_NAME);
            }
        }

		/// <summary>
		/// Any exception is swallowed, including one thrown inside the UI-thread work and rethrown
		/// by Dispatcher.Invoke, so a malformed reply is dropped without notice.
		/// </summary>
		public override void ProcessXml(FrameWork.Communication3.CLR.Xml p_msg)
		{
			try
			{
				XElement xDoc = XElement.Parse(p_msg.GetDataString());

				if (xDoc.Name != "clips_loaded_list")
					return;

              // Read from the reply rather than remembered from the request; an absent attribute
              // means false.
              bool boostAudioLevel = (bool?)xDoc.Attribute("boost_audio_level") ?? false;

				// Invoke waits for the UI-thread work to finish before ProcessXml returns.
				System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
				(Action)(() =>
				{
					string general_error = null;
					List<ClipModel> loadedclips = new List<ClipModel>();
					foreach (var xEntry in xDoc.Elements())
					{
						string str_path = (string)xEntry.Attribute("path");
                        
						// Example: one failure gives "Could not read a.mov"; a second failure
						// anywhere in the list replaces it with "Some files could not be read."
						if ((string)xEntry.Attribute("error") == "true")
						{
							if (general_error == null)
								general_error = "Could not read " + Path.GetFileName(str_path);
							else
								general_error = "Some files could not be read.";
						}
						else
						{
							bool has_audio = false;
							if (xEntry.Attribute("has_audio") != null)
							{
								has_audio = (bool)xEntry.Attribute("has_audio");
							}

							string name = Path.GetFileNameWithoutExtension(str_path);
							// Without a type attribute the clip stays Unknown; any value other
							// than audio, still or title is treated as video.
							DirectoryProperties.ShortcutType typ = DirectoryProperties.ShortcutType.Unknown;
							if (xEntry.Attribute("type") != null)
							{
								switch ((string)xEntry.Attribute("type"))
								{
									case "audio":
										typ = DirectoryProperties.ShortcutType.Audio;
										break;

									case "still":
										typ = DirectoryProperties.ShortcutType.Still;
										break;

                                    case "title":
                                    typ = DirectoryProperties.ShortcutType.Title;
                                        break;

                                    default:
										typ = DirectoryProperties.ShortcutType.Video;
										break;
								}
							}

							// Stills always take the switcher frame rate; other types use the
							// reply's frame_rate when it is present.
							double frame_rate = SwitcherProperties.Framerate;
							if ((typ != DirectoryProperties.ShortcutType.Still) && (xEntry.Attribute("frame_rate") != null))
							{
								frame_rate = FixedConvert.ToDouble(xEntry.Attribute("frame_rate").Value);
							}

							double duration;
							// Example: start_tc 100 and duration 250 give start_frame 100,
							// end_frame 350 and cut 350; missing values count as 0.
							double start_tc = (double?)xEntry.Attribute("start_tc") ?? 0;
							double start_frame = start_tc;
							duration = (double?)xEntry.Attribute("duration") ?? 0;
							double end_frame = start_frame + duration;
							double cut = end_frame;

							// The label falls back from the comment attribute to the name
							// attribute, then to the file name without its extension.
							string sComment = (string)xEntry.Attribute("comment");
							if (String.IsNullOrEmpty(sComment))
								sComment = (string)xEntry.Attribute("name");

                            NetUtilities.InvokeIfNecessary(() =>
                            {
                                // Only existing files that are neither stills nor titles are
                                // checked. Their bit rate is the file's bits divided by the
                                // reported duration and is compared with MAX_FILE_BITRATE.
                                if (File.Exists(str_path) && typ != DirectoryProperties.ShortcutType.Still && typ != DirectoryProperties.ShortcutType.Title)
                                {
                                    try
                                    {
                                        FileInfo file = new FileInfo(str_path);
                                        long brate = (long)((file.Length * 8) / duration);
                                        if (file != null && brate > MAX_FILE_BITRATE)
                                        {
                                            NetUtilities.InvokeIfNecessary(() =>
                                            {
                                                NotificationSystem.Instance.AddMessage(
                                                    Path.GetFileName(str_path) + " has extremely high bitrate. Nexus playback performance may be affected");
                                            });
                                        }
                                    }
                                    catch
                                    {
                                        //catch Exceptions raised due to files access restrictions
                                    }
                                }
                            });
                            
                            // Model.Clip is replaced for each loaded entry, so after the loop it
                            // holds the last clip that loaded.
                            ClipModel clip = Model.Clip = new ClipModel(str_path, frame_rate, has_audio, typ, start_frame, cut,
								start_tc, end_frame, String.IsNullOrEmpty(sComment) ? name : sComment);
							if (boostAudioLevel)
                            {
                                clip.AudioLevel += 20.0;
                            }

							loadedclips.Add(clip);
						}
					} //end loaded clips

					// All loaded clips go to the media controller in one call, with this input
					// number and the CanRender value from the latest import_clips.
					if (m_app.Controllers.MediaController != null)
					{
						m_app.Controllers.MediaController.MediaAdded(loadedclips, m_input_num, CanRender);
					}

					//Set Thumbnails to correct default, then render the real thumb in the background
					if (m_model != null && m_model.Clip != null)
					{
						// Title and Unknown clips get the default thumbnail.
						switch (m_model.Clip.Type)
						{
							case DirectoryProperties.ShortcutType.Video:
								m_model.MediaThumb = ThumbnailGenerator.VideoThumbnail;
								break;
							case DirectoryProperties.ShortcutType.Audio:
								m_model.MediaThumb = ThumbnailGenerator.AudioThumbnail;
								break;
							case DirectoryProperties.ShortcutType.Still:
								m_model.MediaThumb = ThumbnailGenerator.StillThumbnail;
								break;
							default:
								m_model.MediaThumb = ThumbnailGenerator.DefaultThumbnail;
								break;
						}
                        
						// The placeholder stays until the generator renders a real thumbnail; a
						// clip is queued only when it has a file path and no thumbnail yet.
						if (!m_model.Clip.HasThumbnail && !string.IsNullOrEmpty(m_model.Clip.FilePath))
						{
							ThumbnailGenerator.Instance.Add(m_model);
						}
					}

					// Errors are reported at moderate priority, after the clips that did load have
					// been handed on.
					if (general_error != null)
					{
						NotificationSystem.Instance.AddMessage(
							general_error,
							Config.PriorityLevel.Moderate);
					}
				})); //end ui thread
			}
			catch
			{
			}
		}
	}
}
