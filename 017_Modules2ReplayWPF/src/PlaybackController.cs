/*
 * Turns clips and playlists into players, sends them as XML messages to a named playback
 * destination, and turns that destination's replies back into HUD and project state. Each
 * ItemPlayer takes a unique id from a shared counter; PlaybackController wraps players in a
 * ProjectPlayer and sends it with set_project, and later changes go out through refresh_project
 * and update_project. Playback commands (play, stop, jog, skip, seek, recue) each build one
 * playback_update message carrying this controller's ID as output_idx. Replies arrive in
 * ProcessXml and are queued onto the application dispatcher. There update_progress copies them
 * into m_progress_out, which every other method reads.
 */
using System;
using System.ComponentModel;
using System.Windows.Threading;
using System.Xml.Linq;
using System.Collections.Generic;
using Framework.UI;
using FrameWork.Communication3.CLR;
using Components.UI.Shortcuts;


namespace Modules2.Replay.WPF
{
    /// <summary>
    /// Carries the id of the player that raised a seek and the time to seek to; SeekEventHandler
    /// forwards both as local_seek_id and local_seek_time.
    /// </summary>
    public class SeekEventArgs : EventArgs
    {
        private readonly int m_item_id;
        private readonly double m_tyme;

        public SeekEventArgs(int item_id, double tyme)
        {
            m_item_id = item_id;
            m_tyme = tyme;
        }

        public int ItemID { get { return m_item_id; } }
        public double Tyme { get { return m_tyme; } }
    }

    /// <summary>
    /// Carries only the raising player's id; CommandParamSetEventHandler ignores it and resends or
    /// queues the whole project.
    /// </summary>
    public class CommandParamSetEventArgs : EventArgs
    {
        private readonly int m_item_id;

        public CommandParamSetEventArgs(int item_id)
        {
            m_item_id = item_id;
        }

        public int ItemID { get { return m_item_id; } }
    }

    /// <summary>
    /// Passed to every ItemPlayer.ToXMLString call; refresh_player_params fills OutpointPadding and
    /// PreviewThumbnails just before each serialization, while OutputThumbnail stays at the -1 set
    /// by the controller.
    /// </summary>
    public class PlayerParams
    {
        public double OutpointPadding { get; set; }
        public bool PreviewThumbnails { get; set; }
        public int OutputThumbnail { get; set; }
    }

    /// <summary>
    /// The basic player object interface.
    /// </summary>
    public abstract class ItemPlayer
    {
        /// <summary>
        /// Class factory method.
        /// </summary>
        /// <param name="a_playlist_item"></param>
        /// <returns></returns>
        public static ItemPlayer ClassFactory(PlayListItem a_playlist_item)
        {
            // Overloads are resolved by argument type at compile time: playlist items get a
            // PlayListItemPlayer and clips get a ClipPlayer, with or without an input number.
            return new PlayListItemPlayer(a_playlist_item);
        }

        /// <summary>
        /// Class factory method.
        /// </summary>
        /// <param name="a_clip"></param>
        /// <returns></returns>
        public static ItemPlayer ClassFactory(Clip a_clip)
        {
            return new ClipPlayer(a_clip);
        }

        /// <summary>
        /// Class factory method.
        /// </summary>
        /// <param name="a_clip"></param>
        /// <returns></returns>
        public static ItemPlayer ClassFactory(Clip a_clip, int input_no)
        {
            return new ClipPlayer(a_clip, input_no);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ItemPlayer()
        {
            // Each player takes the next value of the static counter, so the first player is 1,
            // the second 2, and ids are never reused; set_project relies on 0 never being a player
            // id.
            m_id = ms_id++;
        }

        /// <summary>
        ///  Detach method.
        /// </summary>
        public virtual void Detach()
        {
            // Setting the events to null drops every subscriber at once, so controller handlers
            // stop running for a player that has been detached.
            SeekEvent = null;
            CommandParamSetEvent = null;
        }

        public int ID
        {
            get
            {
                return m_id;
            }
        }

        public abstract double GetDuration();
        public abstract double GetInPoint();
        public abstract double GetOutPoint();

        /// <summary>
        /// Returns -1 unless a subclass overrides it.
        /// </summary>
        public virtual int GetCameraAngle()
        {
            return -1;
        }

        public virtual void UpdateCameraAngle(int angle)
        {
        }

        public virtual void UpdateIn(double in_tc)
        {
        }

        public virtual void UpdateOut(double out_tc)
        {
        }

        public abstract void OnOutput(int output, bool b_media_missing);

        public abstract void OffOutput(int output);

        /// <summary>
        /// Callers pass the result to XElement.Parse, so any player placed in a project needs to
        /// return one well-formed element.
        /// </summary>
        public virtual string ToXMLString(PlayerParams playParams)
        {
            return "";
        }

        public virtual string ToHUDString()
        {
            return "";
        }

        public event EventHandler<SeekEventArgs> SeekEvent;

        /// <summary>
        /// Raises the event with this player's own id, so the handler can seek by id without
        /// knowing the sender's type.
        /// </summary>
        protected void SignalSeekEvent(double tyme)
        {
            if (SeekEvent != null)
            {
                SeekEvent(this, new SeekEventArgs(m_id, tyme));
            }
        }

        public event EventHandler<CommandParamSetEventArgs> CommandParamSetEvent;

        /// <summary>
        /// Only raised when there are subscribers; render_file players created by start_file_render
        /// have none, so their parameter changes trigger nothing.
        /// </summary>
        protected void SignalCommandParamSet()
        {
            if (CommandParamSetEvent != null)
            {
                CommandParamSetEvent(this, new CommandParamSetEventArgs(m_id));
            }
        }

        /// <summary>
        /// Shared by all ItemPlayer subclasses, so ClipPlayer and PlayListItemPlayer ids never
        /// collide.
        /// </summary>
        private static int ms_id = 1;

        protected int m_id;
    }

    /// <summary>
    /// PlaybackController.
    /// </summary>
    public class PlaybackController : CommunicationsServerInterface, INotifyPropertyChanged
    {
        #region Event Handlers
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String info)
        {
            // Inform interested parties.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
        #endregion

        #region Properties

        /// <summary>
        /// Looked up from the main model on every access using the current m_output_no, so changing
        /// OutputNum redirects the HUD and loop flag as well.
        /// </summary>
        public OutputModel OutputModel
        {
            get { return m_main_model.Output(m_output_no); }
        }

        public HeadsUpDisplayModel HUD
        {
            get { return OutputModel.HUD; }
        }

        /// <summary>
        /// Get the PlaybackController's name.
        /// </summary>
        public string Name
        {
            get { return m_xml_dest_name; }
        }

        /// <summary>
        /// The output controller attached to
        /// this playback controller.
        /// </summary>
        public int OutputNum
        {
            get
            {
                return m_output_no;
            }

            // Before the output number changes, the current project gets SetCurrentItem with item
            // id -1 for the old output. This must run first, because afterwards m_output_no
            // already holds the new value. ID is not changed, so messages keep the constructor's
            // output_idx.
            set
            {
                if (value == m_output_no)
                    return;

                if (m_set_project != null)
                {
                    m_set_project.SetCurrentItem(-1, 0, m_output_no, false);
                }

                m_output_no = value;
            }
        }

        public int ID
        {
            get
            {
                return m_id;
            }
        }

        /// <summary>
        /// Get environment.
        /// </summary>
        public PlayerParams Environment
        {
            get { return m_playerParams; }
        }

        /// <summary>
        /// OutputThumbnail starts at -1 and nothing here changes it.
        /// </summary>
        private PlayerParams m_playerParams = new PlayerParams() { OutputThumbnail = -1 };

        public bool ProjectActive
        {
            get { return m_b_project_active; }
            // set_project clears this for every new project; update_progress sets it again once
            // the HUD reports the new project's id.
            set
            {
                if (m_b_project_active == value)
                    return;

                m_b_project_active = value;
                NotifyPropertyChanged("ProjectActive");
            }
        }

        public ProjectPlayer CurrentProject
        {
            get
            {
                return m_set_project;
            }
        }

        /// <summary>
        /// Fed from m_item_thumb_angle in each progress update; notification fires only on a real
        /// change.
        /// </summary>
        public int OutputThumbAngle
        {
            get
            {
                return m_output_thumb_angle;
            }

            set
            {
                if (m_output_thumb_angle == value)
                    return;

                m_output_thumb_angle = value;
                NotifyPropertyChanged("OutputThumbAngle");
            }
        }
        #endregion

        /// <summary>
        /// While IgnoreRenders is true, each of these calls returns without replacing the current
        /// project.
        /// </summary>
        public void RenderClip(Clip clip, int input_no)
        {
            if (IgnoreRenders) return;
            render_clip(clip, input_no);
        }

        public void RenderClipAndSeek(Clip clip, int input_no, double seek_time)
        {
            if (IgnoreRenders) return;
            render_clip_seek(clip, input_no, seek_time);
        }

        public void RenderPlaylist(PlaylistModel playlist)
        {
            if (IgnoreRenders) return;
            render_playlist(playlist);
        }


        public bool IgnoreRenders { get; set; }

        public void RefreshProject()
        {
            refresh_project();
        }

        public void UpdateProjectNow()
        {
            update_project();
        }

        public void UpdateIn()
        {
            update_in();
        }

        public void UpdateOut()
        {
            update_out();
        }

        public void GetPlaySpeed(out int num, out int den)
        {
            num = m_set_spd_num;
            den = m_set_spd_den;
        }

        /// <summary>
        /// The speed is stored always but sent only when the controller intends to be playing.
        /// Example: playing at 1/1, SetPlaySpeed(0,1) sends 0/1 and clears ShouldBePlaying.
        /// SetPlaySpeed(2,1) while stopped only stores 2/1 for the next Play.
        /// </summary>
        public void SetPlaySpeed(int num, int den)
        {
            m_set_spd_num = num;
            m_set_spd_den = den;
            if (ShouldBePlaying)
            {
                do_play();
                if (num == 0)
                    ShouldBePlaying = false;
            }
        }

        public void Play(bool use_default_speed = false)
        {
            // Returns early only if both the intent flag and the reported HUD state say playing;
            // either one alone still resends the speed.
            if (ShouldBePlaying && HeadsUpDisplayModel.PBStateEnum.ePlay == HUD.PlaybackState)
                return;

            if (use_default_speed)
            {
                m_set_spd_num = DefaultPlaySpeedNum;
                m_set_spd_den = DefaultPlaySpeedDen;
            }

            // A stored zero speed would send a stop, so both parts are reset. Example: a stored
            // 0/4 becomes 1/1 before do_play.
            if(m_set_spd_num == 0)
                m_set_spd_num = m_set_spd_den = 1;

            do_play();
            ShouldBePlaying = true;
        }

        public void Stop()
        {
            // From play this sends speed 0. From stop it recues, so repeated presses walk through
            // do_recue's counter. Any other HUD state does nothing.
            if (HeadsUpDisplayModel.PBStateEnum.ePlay == HUD.PlaybackState)
            {
                do_stop();
                ShouldBePlaying = false;
            }
            else if (HeadsUpDisplayModel.PBStateEnum.eStop == HUD.PlaybackState)
            {
                do_recue();
            }
        }

        public void Jog(double delta, bool b_local_pb = false)
        {
            // The jog message carries speed 0, so the intent flag is cleared to match.
            do_jog(delta, b_local_pb);
            ShouldBePlaying = false;
        }

        public void SeekToPlaylistItem(int idx)
        {
            // Seeks are ignored while a file render is running, so the recorded playlist is not
            // disturbed.
            if (IsRenderingToFile)
                return;

            seek_to_playlist_item(idx);
            ShouldBePlaying = false;
        }

        public void SeekToPlaylistItem(int idx, bool next)
        {
            if (IsRenderingToFile)
                return;

            seek_to_playlist_item(idx, next);
            ShouldBePlaying = false;
        }

        /// <summary>
        /// Skip sends only the distance and leaves ShouldBePlaying as it was.
        /// </summary>
        public void Skip(int distance)
        {
            do_skip(distance);
        }

        public void Skip(bool forward)
        {
            do_skip(forward ? 1 : -1);
        }

        public void SetLoop(bool b_flag)
        {
            // Returns early when the flag is unchanged, so no duplicate loop message is sent.
            if (GetLoop() == b_flag)
                return;

            OutputModel.LoopPlayback = b_flag;
            send_command_loop(OutputModel.LoopPlayback);
        }

        public bool GetLoop()
        {
            return OutputModel.LoopPlayback;
        }

        /// <summary>
        /// Holds the requested state, while IsPlaying and IsStopped read the state last reported to
        /// the HUD; the two can differ until the next heads_up_display message is processed.
        /// </summary>
        public bool ShouldBePlaying { get; private set; }

        public bool IsPlaying()
        {
            return HeadsUpDisplayModel.PBStateEnum.ePlay == HUD.PlaybackState;
        }

        public bool IsStopped()
        {
            return HeadsUpDisplayModel.PBStateEnum.eStop == HUD.PlaybackState;
        }

        public bool IsStoppedAtProjectEnd()
        {
            // Compares project time with project length from the last dispatched snapshot, not
            // from the newest incoming message.
            return IsStopped() && m_b_project_active && (m_progress_out.m_project_time >= m_progress_out.m_project_length);
        }

        /// <summary>
        /// Shared by all controllers; every PlaybackController constructor resets both to 1.
        /// </summary>
        static public int DefaultPlaySpeedNum { get; set; }

        static public int DefaultPlaySpeedDen { get; set; }

        static public void Ganged_PlaySpeed(IEnumerable<PlaybackController> linked, int num, int den, string master_pbc_name)
        {
            // A zero numerator means stop, so every linked controller's intent follows the speed.
            bool b_should_play = (0 != num);

            foreach (PlaybackController pbc in linked)
            {
                pbc.m_set_spd_num = num; pbc.m_set_spd_den = den;
                pbc.ShouldBePlaying = b_should_play;
            }

            // output_idx -1 is sent to the master destination only once for the whole group, after
            // every linked controller's stored speed has been updated.
            string xml = String.Format(
                "<playback_update output_idx=\"-1\" speed_factor_num=\"{0}\" speed_factor_den=\"{1}\" local_playback=\"0\" />", num, den);

            sendXML(master_pbc_name, xml);
        }

        static public void Ganged_Stop(IEnumerable<PlaybackController> linked, string master_pbc_name)
        {
            foreach (PlaybackController pbc in linked)
            {
                pbc.ShouldBePlaying = false;
            }

            string xml = String.Format( "<playback_update output_idx=\"-1\" speed_factor_num=\"0\" speed_factor_den=\"1\" />" );
            sendXML(master_pbc_name, xml);
        }

        static public void Ganged_Jog(IEnumerable<PlaybackController> linked, double delta, bool b_local_pb, string master_pbc_name)
        {
            // The message goes out before the intent flags are cleared; the jump carries speed 0
            // just like the single-controller jog.
            string xml = String.Format(
              "<playback_update output_idx=\"-1\" jump_delta=\"{0}\" local_playback=\"{1}\" speed_factor_num=\"0\" speed_factor_den=\"1\" />",
              FixedConvert.ToString(delta), b_local_pb ? "1" : "0");
            sendXML(master_pbc_name, xml);

            foreach (PlaybackController pbc in linked)
            {
                pbc.ShouldBePlaying = false;
            }
            
        }

        static public void Ganged_Skip(IEnumerable<PlaybackController> linked, bool forward, string master_pbc_name)
        {
            // Ganged skip changes no controller state; only the master destination is told.
            string xml = String.Format(
              "<playback_update output_idx=\"-1\" skip=\"{0}\" />", forward ? 1 : -1);
            sendXML(master_pbc_name, xml);
        }

        static private void sendXML(string dest, string xml)
        {
            // The using block disposes the message once Send returns.
            using (Xml msg = new Xml(xml))
                msg.Send(dest);
        }

        /// <summary>
        /// Unlike the Stop path, the caller chooses current item or first item directly, and the
        /// message also forces speed 0.
        /// </summary>
        public void Recue(bool b_project)
        {
            do_recue(b_project);
        }

        public bool IsRenderingToFile
        {
            get { return m_b_rendering_to_file; }

            // The property only flips global shortcuts, disabling them while rendering; callers
            // raise the PropertyChanged notification themselves.
            private set 
            { 
                m_b_rendering_to_file = value;
                Shortcuts.GetShortcuts().IsEnabled = !m_b_rendering_to_file;
            }
        }

        public void StartFileRender(PlaylistModel playlist, string path)
        {
            start_file_render(playlist, path);
        }

        public void EndFileRender(PlaylistModel playlist)
        {
            end_file_render(playlist);
        }

        public PlaybackController(int output_no, string xml_dest_name, MainModel main_model)
        {
            // Resets the shared static defaults, so a controller built later also resets any
            // default speed set earlier.
            DefaultPlaySpeedDen = DefaultPlaySpeedNum = 1;

            // m_id and m_output_no start equal; only m_output_no can change later through
            // OutputNum.
            m_id = m_output_no = output_no;
            m_xml_dest_name = xml_dest_name;
            m_main_model = main_model;

            //We have a unique name per output controller.  It
            //needs a unique name (IPC messaging), but can get
            //it from the output controller it pairs
            //off with.
            string my_xml_svr_name = String.Format("UI|preview|{0}:command", m_id);
            init(my_xml_svr_name);
        }

        /// <summary>
        /// Pushes the model's current loop flag once the model exists, so the destination starts
        /// with the same loop setting as the UI.
        /// </summary>
        public void AppInitialized()
        {
            if (null != OutputModel)
            {
                send_command_loop(OutputModel.LoopPlayback);
            }
        }

        private void init(string my_xml_svr_name)
        {
            // The server is created only once, and m_app is captured alongside it because
            // ProcessXml needs m_app.Dispatcher.
            if (null == m_svr)
            {
                m_app = System.Windows.Application.Current as App;
                m_svr = new Server(my_xml_svr_name, this);
            }
        }

        private void render_clip(Clip clip, int input_no)
        {
            ProjectPlayer playlist = new ProjectPlayer();

            //Check if clip is valid. If not, stop the player with a black screen.
            if (clip != null)
            {
                // If the same clip is already playing on this output in an active project, only
                // the first player's camera angle changes and the project is refreshed rather than
                // replaced; input_no below 0 always builds a new project.
                if ((0 <= input_no) && (clip.IsOnOutput(m_output_no)) && ProjectActive)
                {
                    m_set_project[0].UpdateCameraAngle(input_no);
                    refresh_project();
                    return;
                }

                ItemPlayer item_player = ItemPlayer.ClassFactory(clip, input_no);

                playlist.Add(item_player);

                item_player.SeekEvent += new EventHandler<SeekEventArgs>(SeekEventHandler);
                item_player.CommandParamSetEvent += new EventHandler<CommandParamSetEventArgs>(CommandParamSetEventHandler);
            }

            // A null clip reaches here with an empty project, which set_project sends as a black
            // segment.
            set_project(playlist);
        }

        private void render_clip_seek(Clip clip, int input_no, double seek_time)
        {
            ProjectPlayer playlist = new ProjectPlayer();

            ItemPlayer item_player = ItemPlayer.ClassFactory(clip, input_no);

            playlist.Add(item_player);
            // These become local_seek_id and local_seek_time on the playlist message; a non-zero
            // StartItemID is what set_project checks for.
            playlist.StartItemID = item_player.ID;
            playlist.StartItemTimecode = seek_time;
            set_project(playlist);

            item_player.SeekEvent += new EventHandler<SeekEventArgs>(SeekEventHandler);
            item_player.CommandParamSetEvent += new EventHandler<CommandParamSetEventArgs>(CommandParamSetEventHandler);
        }

        private void render_playlist(PlaylistModel playlist)
        {
            // The wrapper's callbacks route later additions, removals and moves to
            // refresh_project, so edits to the source playlist are resent without rebuilding the
            // project.
            ProjectPlayerPlaylist playlist_copy = new ProjectPlayerPlaylist(playlist);

            //Add our callbacks
            playlist_copy.m_items_added_cb = playlist_items_added;
            playlist_copy.m_item_removed_cb = playlist_item_removed;
            playlist_copy.m_item_moved_cb = playlist_item_moved;

            // One player is built per item, in playlist order, and each is subscribed so its seeks
            // and parameter changes reach this controller.
            for (int i = 0; i < playlist.Count; ++i)
            {
                ItemPlayer item_player = ItemPlayer.ClassFactory(playlist[i]);

                playlist_copy.Add(item_player);

                item_player.SeekEvent += new EventHandler<SeekEventArgs>(SeekEventHandler);
                item_player.CommandParamSetEvent += new EventHandler<CommandParamSetEventArgs>(CommandParamSetEventHandler);
            }

            set_project(playlist_copy);
        }

        private void seek_to_playlist_item(int idx)
        {
            if (m_set_project == null)
                return;

            // An index past the end is ignored rather than clamped.
            if (idx >= m_set_project.Count)
                return;

            ItemPlayer item_player = m_set_project[idx];

            // Seeks to the item's in point, addressed by player id rather than by index.
            Xml msg = new Xml(String.Format(
                "<playback_update local_seek_id=\"{0}\" local_seek_time=\"{1}\" " +
                "output_idx=\"{2}\" />", 
                item_player.ID, FixedConvert.ToString(item_player.GetInPoint()), ID));

            msg.Send(m_xml_dest_name);
        }

        private void seek_to_playlist_item(int idx, bool next)
        {
            if (m_set_project == null)
                return;

            if (idx >= m_set_project.Count)
                return;

            double tc = 0;
            ItemPlayer item_player = m_set_project[idx];

            // Moving forward lands on the item's out point and moving back on its in point.
            if (next)
                tc = item_player.GetOutPoint();
            else
                tc = item_player.GetInPoint();

            Xml msg = new Xml(String.Format(
                "<playback_update local_seek_id=\"{0}\" local_seek_time=\"{1}\" " +
                "output_idx=\"{2}\" />",
                item_player.ID, FixedConvert.ToString(tc), ID));

            msg.Send(m_xml_dest_name);
        }

        /// <summary>
        /// Ask if an unsent update need to be sent then do or queue the update.
        /// </summary>
        private void refresh_project()
        {
            // The update is sent at once if this is the active output or playback is stopped.
            // Otherwise it is only flagged, and update_progress sends it once the HUD reports a
            // stop.
            if(m_output_no == m_main_model.ActiveOutput ||
                IsStopped())
            {
                update_project();
                return;
            }

            m_b_pending_update = true;
        }

        private void update_project()
        {
            if (m_set_project == null)
                return;

            // Same shape as the set_project message, but with no seek or record attributes, so the
            // destination can update the playlist it already holds.
            XElement xml_playlist = new XElement("playlist_update",
                new XAttribute("id", m_set_project.ID),
                new XAttribute("output_idx", ID));

            if (m_set_project.Count == 0)
            {
                // Example: project ID 5 gives black segment id -6, a negative number, whereas
                // ItemPlayer ids count up from 1.
                int black_id = -m_set_project.ID - 1;
                xml_playlist.Add(new XElement("segment",
                    new XAttribute("id", black_id),
                    new XAttribute("path", "black"),
                    new XAttribute("in", "0.0"),
                    new XAttribute("out", "0.001")));
            }
            else
            {
                // Params are refreshed before serialization so padding and thumbnail settings
                // match the current settings.
                refresh_player_params();

                for (int i = 0; i < m_set_project.Count; ++i)
                {
                    xml_playlist.Add(XElement.Parse(m_set_project[i].ToXMLString(m_playerParams)));
                }
            }

            //Add the audio.
            MusicTrackModel music_track = m_set_project.GetMusicTrack();

            if (music_track != null)
            {
                string music_track_playlist_xml = music_track.ToXMLString();

                if (music_track_playlist_xml != null)
                {
                    xml_playlist.Add(XElement.Parse(music_track_playlist_xml));
                }
            }

            Xml msg = new Xml(xml_playlist.ToString());

            msg.Send(m_xml_dest_name);

            // The flag is cleared only after the message has gone out.
            m_b_pending_update = false;
        }

        private void update_in()
        {
            if (!ProjectActive)
                return;

            if (m_set_project == null)
                return;

            // Marks the in point at the item and time from the last progress snapshot; nothing
            // happens unless the project is active.
            m_set_project.MarkIn(m_progress_out.m_item_id, m_progress_out.m_item_time);
        }

        private void update_out()
        {
            if (!ProjectActive)
                return;

            if (m_set_project == null)
                return;

            // Mirrors update_in for the out point, using the same snapshot fields.
            m_set_project.MarkOut(m_progress_out.m_item_id, m_progress_out.m_item_time);
        }

        private void send_command_loop(bool b_loop)
        {
            Xml msg = new Xml(String.Format(
              "<playback_update output_idx=\"{0}\" loop=\"{1}\" />",
              ID, b_loop ? "1" : "0"));
            msg.Send(m_xml_dest_name);
        }

        private void do_play()
        {
            // local_playback is always 0 here; only jog can request local playback.
            Xml msg = new Xml(String.Format(
              "<playback_update local_playback=\"0\" speed_factor_num=\"{0}\" speed_factor_den=\"{1}\" output_idx=\"{2}\" />",
              m_set_spd_num, m_set_spd_den, ID));
            msg.Send(m_xml_dest_name);
        }

        private void do_stop()
        {
            // Resetting the counter makes the first Stop pressed afterwards recue the current item
            // rather than the first one.
            m_stop_recue_counter = 0;

            Xml msg = new Xml(String.Format(
              "<playback_update speed_factor_num=\"0\" speed_factor_den=\"1\" output_idx=\"{0}\" />", ID));
            msg.Send(m_xml_dest_name);
        }

        private void do_jog(double delta, bool b_local_pb)
        {
            Xml msg = new Xml(String.Format(
              "<playback_update speed_factor_num=\"0\" speed_factor_den=\"1\" jump_delta=\"{0}\" local_playback=\"{1}\" output_idx=\"{2}\" />",
              FixedConvert.ToString(delta), b_local_pb && ProjectActive ? "1" : "0", ID));
            msg.Send(m_xml_dest_name);
        }

        private void do_skip(int val)
        {
            Xml msg = new Xml(String.Format("<playback_update output_idx=\"{0}\" skip=\"{1}\" />",
              ID, val));
            msg.Send(m_xml_dest_name);
        }

        private void do_recue()
        {
            if (ProjectActive && (m_set_project != null))
            {
                ItemPlayer item_player = null;

                // The counter counts recues since the last do_stop. Example: after a stop it is 0;
                // the next call makes it 1 and cues the current item. The call after that makes it
                // 2 and cues item 0, as do all later calls.
                if (++m_stop_recue_counter < 2)
                {
                    item_player = m_set_project.GetCurrentItem();
                }
                else
                {
                    if (m_set_project.Count > 0)
                        item_player = m_set_project[0];
                }

                if (item_player != null)
                {
                    // The cue is sent muted at the chosen item's in point; nothing is sent if no
                    // item could be found.
                    Xml msg = new Xml(String.Format(
                        "<playback_update local_playback=\"0\" local_seek_id=\"{0}\" local_seek_time=\"{1}\" "+
                        "output_idx=\"{2}\" is_muted=\"1\" />",
                        item_player.ID, FixedConvert.ToString(item_player.GetInPoint()), ID));

                    msg.Send(m_xml_dest_name);
                }
            }
        }

        private void do_recue(bool b_project)
        {
            if (ProjectActive && (m_set_project != null))
            {
                ItemPlayer item_player = null;

                if (!b_project)
                {
                    item_player = m_set_project.GetCurrentItem();
                }
                else
                {
                    if (m_set_project.Count > 0)
                        item_player = m_set_project[0];
                }

                if (item_player != null)
                {
                    Xml msg = new Xml(String.Format(
                        "<playback_update local_playback=\"0\" local_seek_id=\"{0}\" local_seek_time=\"{1}\" " +
                        "output_idx=\"{2}\" is_muted=\"1\" speed_factor_num=\"0\" speed_factor_den=\"1\" />",
                        item_player.ID, FixedConvert.ToString(item_player.GetInPoint()), ID));

                    msg.Send(m_xml_dest_name);
                }
            }
        }

        /// <summary>
        /// Only one render runs at a time; a second call while rendering returns without effect.
        /// </summary>
        private void start_file_render(PlaylistModel playlist, string path)
        {
            if (IsRenderingToFile)
                return;

            PlaylistModel render_to_file_playlist = new PlaylistModel();

            // Items and the music track are copied into a new model, so the render works on a
            // snapshot that later edits to the source playlist cannot change.
            foreach (PlayListItem item in playlist)
            {
                render_to_file_playlist.Add(new PlayListItem(item));
            }

            if (null != playlist.MusicTrack)
            {
                render_to_file_playlist.MusicTrack.Copy(playlist.MusicTrack);
            }

            ProjectPlayerPlaylist playlist_copy = new ProjectPlayerPlaylist(render_to_file_playlist);


            // No events or edit callbacks are attached to these players, so the render never
            // triggers seeks or refreshes.
            for (int i = 0; i < render_to_file_playlist.Count; ++i)
            {
                ItemPlayer item_player = ItemPlayer.ClassFactory(render_to_file_playlist[i]);

                playlist_copy.Add(item_player);
            }

            // The path must be stored before set_project, because the playlist_record element
            // reads it.
            m_render_file_path = path;
            IsRenderingToFile = true;
            set_project(playlist_copy, true);
            NotifyPropertyChanged("IsRenderingToFile");
        }

        /// <summary>
        /// Clears the path, sends the normal playlist again, which IgnoreRenders can suppress, and
        /// lowers the render flag only if it is still set.
        /// </summary>
        private void end_file_render(PlaylistModel playlist)
        {
            m_render_file_path = null;
            RenderPlaylist(playlist);

            if (IsRenderingToFile)
            {
                IsRenderingToFile = false;
                NotifyPropertyChanged("IsRenderingToFile");
            }
        }

       public override void ProcessXml(Xml p_msg)
        {
            // Only heads_up_display and playlist_record roots are handled; any other message is
            // parsed and then ignored.
            XElement root = XElement.Parse(p_msg.GetDataString());

            if (root.Name == "heads_up_display")
            {
                // The incoming buffer is overwritten on every message, while work that touches
                // models is queued onto the application dispatcher.
                m_progress_in.Update(root, m_app);

                // Only one progress update is queued at a time, so a burst of messages collapses
                // into a single update_progress that copies the latest state.
                if ((m_dispatchedProgressUpdate == null) || (m_dispatchedProgressUpdate.Status != DispatcherOperationStatus.Pending))
                {
                    m_dispatchedProgressUpdate = m_app.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(update_progress));
                }
            }
            else if (root.Name == "playlist_record")
            {
                // A missing result attribute casts to null, which is not "cancelled", so
                // end_file_write still runs; a cancelled result leaves the render flag for
                // end_file_render to clear.
                string result = (string)root.Attribute("result");

                if("cancelled" != result)
                {
                    m_app.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => end_file_write()));
                }
            }
        }

        private void update_progress()
        {
            // Copies the latest incoming state so every later read in this pass and elsewhere sees
            // one consistent snapshot.
            m_progress_in.CopyTo(m_progress_out);
            // A negative item time means no valid item position, and then only the playback speed
            // is updated.
            bool b_out_point = m_progress_out.m_item_time >= 0;
            bool b_active_project = ProjectActive;

            if (!b_active_project && m_set_project != null)
            {
                // A project not yet marked active becomes active once the HUD reports its id,
                // which is how ProjectActive turns true after set_project.
                b_active_project = (m_progress_out.m_project_id == m_set_project.ID);
            }

            if (!b_active_project)
            {
                if (b_out_point)
                {
                    // Pass through HUD.
                    double curr_tyme = m_progress_out.m_project_time / 1e7;
                    HUD.Update(m_progress_out.m_speed, curr_tyme, HUD.ProjectEnd, m_progress_out.m_item_frame_rate, m_progress_out.m_item_time, HUD.CurrentItemLabel);
                }
                return;
            }

            // The current item and camera angle are pushed into the project before the HUD reads
            // its label and duration below.
            m_set_project.SetCurrentItem(m_progress_out.m_item_id,
                m_progress_out.m_item_camera_angle, m_output_no, m_progress_out.m_b_media_missing );

            ProjectActive = b_active_project;

            OutputThumbAngle = m_progress_out.m_item_thumb_angle;

            HUD.PlaybackCameraAngle = m_progress_out.m_item_camera_angle;

            double curr_speed = HUD.PlaybackSpeed;

            if (b_out_point)
            {
                double curr_tyme = m_progress_out.m_project_time / 1e7;
                double proj_end = m_set_project.GetDuration();

                HUD.Update(m_progress_out.m_speed, curr_tyme, proj_end, m_progress_out.m_item_frame_rate, m_progress_out.m_item_time, m_set_project.GetCurrentItemHUDLabel());
            }
            else
            {
                HUD.UpdatePlaybackSpeed(m_progress_out.m_speed);
            }

            // Flushes an update that refresh_project deferred while playing, as soon as the HUD
            // reports a stop.
            if (m_b_pending_update && IsStopped())
            {
                update_project();
            }
        }

        private void refresh_player_params()
        {
            m_playerParams.PreviewThumbnails = m_app.Settings.Feature_RecordThumbnails;
            // Padding is sent as 0.0 whenever the main model has it disabled, whatever value is
            // stored.
            m_playerParams.OutpointPadding = m_main_model.OutPointPaddingEnabled
                                ? m_main_model.OutPointPadding
                                : 0.0;
        }

        private void set_project(ProjectPlayer new_project, bool record)
        {
            //Release the current playlist, if the underlying
            //structure is still alive.
            if (m_set_project != null)
                m_set_project.Detach(m_output_no);

            // Each new project starts inactive until update_progress sees its id come back from
            // the destination.
            ProjectActive = false;
            m_set_project = new_project;

            // A record request uses playlist_record with the render path and a fixed speed of 1/1,
            // while a normal request uses playlist.
            XElement xml_playlist = record ? new XElement("playlist_record",
                new XAttribute("id", new_project.ID),
                new XAttribute("output_idx", ID),
                new XAttribute("path", m_render_file_path),
                new XAttribute("speed_factor_num", 1),
                new XAttribute("speed_factor_den", 1))
                : new XElement("playlist",
                new XAttribute("id", new_project.ID),
                new XAttribute("output_idx", ID));

            // Recording starts playback on the destination's side, so the intent flag follows the
            // record flag.
            ShouldBePlaying = record;

            // StartItemID 0 means no start seek, which works because player ids start at 1.
            if (new_project.StartItemID != 0)
            {
                xml_playlist.SetAttributeValue("local_seek_id", new_project.StartItemID);
                xml_playlist.SetAttributeValue("local_seek_time", new_project.StartItemTimecode);
            }


            //If there's no items, send along black.
            if (new_project.Count == 0)
            {
                // Same black fallback as update_project: for project ID 5 the segment id is -6.
                int black_id = -new_project.ID - 1;
                xml_playlist.Add(new XElement("segment",
                    new XAttribute("id", black_id),
                    new XAttribute("path", "black"),
                    new XAttribute("in", "0.0"),
                    new XAttribute("out", "0.001")));
            }
            else
            {
                refresh_player_params();

                for (int i = 0; i < new_project.Count; ++i)
                {
                    xml_playlist.Add(XElement.Parse(new_project[i].ToXMLString(m_playerParams)));
                }
            }

            //Add the audio.
            MusicTrackModel music_track = new_project.GetMusicTrack();

            if (music_track != null)
            {
                string music_track_playlist_xml = music_track.ToXMLString();

                if (music_track_playlist_xml != null)
                {
                    xml_playlist.Add(XElement.Parse(music_track_playlist_xml));
                }
            }


            Xml msg = new Xml(xml_playlist.ToString());

            msg.Send(m_xml_dest_name);
        }

        private void set_project(ProjectPlayer new_project)
        {
            set_project(new_project, false);
        }

        /// <summary>
        /// Newly added players are subscribed before the refresh, so their events are already
        /// handled when the project is resent.
        /// </summary>
        private void playlist_items_added(List<ItemPlayer> items)
        {
            //Attach to new playlist items.
            for (int i = 0; i < items.Count; ++i)
            {
                items[i].SeekEvent += new EventHandler<SeekEventArgs>(SeekEventHandler);
                items[i].CommandParamSetEvent += new EventHandler<CommandParamSetEventArgs>(CommandParamSetEventHandler);
            }

            refresh_project();
        }

        /// <summary>
        /// Removal and move only resend the project; the players' own events are handled by the
        /// wrapper.
        /// </summary>
        private void playlist_item_removed(int idx, int count)
        {
            refresh_project();
        }

        private void playlist_item_moved(int item_id, int from_idx, int to_idx)
        {
            refresh_project();
        }

        private void SeekEventHandler(object sender, SeekEventArgs e)
        {
            // Seeks are dropped rather than queued unless the project is active, playback is
            // stopped and this is the active output.
            if (!ProjectActive)
                return;

            //Disable live seeks while the controller is busy.
            if (!IsStopped())
                return;

            if (m_output_no != m_main_model.ActiveOutput)
                return;

            Xml msg = new Xml(String.Format(
                "<playback_update local_seek_id=\"{0}\" local_seek_time=\"{1}\" " +
                "output_idx=\"{2}\" />",
                System.Convert.ToString(e.ItemID), FixedConvert.ToString(e.Tyme), ID));

            msg.Send(m_xml_dest_name);
        }

        /// <summary>
        /// Any parameter change resends the whole project, or queues it if this output is busy
        /// playing.
        /// </summary>
        private void CommandParamSetEventHandler(object sender, CommandParamSetEventArgs e)
        {
            refresh_project();
        }

        private void end_file_write()
        {
            // Guards against a late playlist_record message after end_file_render has already
            // cleared the flag.
            if (!IsRenderingToFile)
                return;

            IsRenderingToFile = false;
            NotifyPropertyChanged("IsRenderingToFile");
        }

        #region Private Members
        /// <summary>
        /// m_progress_in is written in ProcessXml and m_progress_out only in update_progress on the
        /// dispatcher, so readers see a copied snapshot.
        /// </summary>
        private PlaybackProgress m_progress_in = new PlaybackProgress();
        private PlaybackProgress m_progress_out = new PlaybackProgress();

        //The id / handle to the output controller.
        private readonly int m_id;

        /// <summary>
        /// Starts equal to m_id but can be changed through OutputNum.
        /// </summary>
        private int m_output_no;

        private readonly string m_xml_dest_name;

        private MainModel m_main_model;

        private bool m_b_project_active = false;
        private ProjectPlayer m_set_project = null;

        private int m_output_thumb_angle = -1;
        /// <summary>
        /// Reset only by do_stop and advanced by each do_recue(); it selects the current item or
        /// the first item.
        /// </summary>
        private int m_stop_recue_counter = 0;

        /// <summary>
        /// Stored speed for do_play; Play replaces a zero numerator with 1/1.
        /// </summary>
        private int m_set_spd_num = 1;
        private int m_set_spd_den = 1;

        private bool m_b_rendering_to_file = false;

        /// <summary>
        /// Set by refresh_project when a send is deferred; cleared by update_project.
        /// </summary>
        private bool m_b_pending_update = false;

        // Drop frames if handler is backed up.
        private DispatcherOperation m_dispatchedProgressUpdate = null;

        /// <summary>
        /// Held for the controller's lifetime so incoming messages keep reaching ProcessXml.
        /// </summary>
        private Server m_svr;
        private App m_app;

        /// <summary>
        /// Read only by set_project when recording; end_file_render clears it.
        /// </summary>
        private string m_render_file_path;
        #endregion
    }
}
