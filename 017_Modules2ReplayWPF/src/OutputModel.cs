/*
 * View model for one video output: its clips and playlist, active mode, live camera, analog
 * connection type, tally flags, live matte and heads-up display. The properties that notify raise
 * PropertyChanged only when their value really changes. It restores loop, analog connection and
 * music-track state from the show's saved XML for this output, and writes loop and analog
 * connection back. LoadFromDisk has to run first, since it records the show and id that SaveToDisk
 * uses.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

using Framework.UI.Video;

namespace Modules2.Replay.WPF
{
    public class OutputModel : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Does nothing when nobody is subscribed.
        /// </summary>
        private void NotifyPropertyChanged( String info )
        {
            if ( PropertyChanged != null )
                PropertyChanged( this, new PropertyChangedEventArgs( info ) );
        }

        private ClipsModel m_clips;
        public ClipsModel Clips 
        { 
            get{ return m_clips; } 
            set{ 
                if( m_clips != value){
                    m_clips = value;
                    NotifyPropertyChanged( "Clips" );
                } 
            }
        }

        private PlaylistModel m_playlist;
        public PlaylistModel Playlist 
        { 
            get{ return m_playlist; } 
            set{ 
                if( m_playlist != value){
                    m_playlist = value;
                    NotifyPropertyChanged( "Playlist" );
                } 
            }
        }

        /// <summary>
        /// Plain property with no change notice, as is LoopPlayback.
        /// </summary>
        public Clip DelayedModeClip { get; set; }

        OutputModel.Mode m_active_mode;
        public OutputModel.Mode ActiveMode
        {
            get { return m_active_mode; }
            set
            {
                if( m_active_mode != value )
                {
                    m_active_mode = value;
                    NotifyPropertyChanged( "ActiveMode" );
                }
            }
        }

        public bool LoopPlayback { get; set; }

		private int m_live_camera;
        public int LiveCamera
        {
            get{ return m_live_camera; }
            set
            {
                // Equal and negative values are ignored without notice, so setting a negative
                // camera leaves the old one in place.
                if( m_live_camera == value )
                    return;

                if ( value < 0 )
                    return;

                m_live_camera = value;
                NotifyPropertyChanged( "LiveCamera" );
            }
        }

        HeadsUpDisplayModel m_hud;
        /// <summary>
        /// Read-only; the constructor creates the one instance kept for the model's life.
        /// </summary>
        public HeadsUpDisplayModel HUD { get { return m_hud; } }

        ConnectionType m_analog_type;
        public ConnectionType AnalogType
        {
            get { return m_analog_type; }
            set
            {
                if ( m_analog_type != value )
                {
                    m_analog_type = value;
                    NotifyPropertyChanged( "AnalogType" );
                }
            }
        }

        int m_tally_flags;
        /// <summary>
        /// Bit field read by OnProgram (bit 0) and OnPreview (bit 1): 3 sets both, 2 sets only
        /// OnPreview. Those two raise no notice of their own, so listeners have to watch
        /// TallyFlags.
        /// </summary>
        public int TallyFlags
        {
            get { return m_tally_flags; }
            set
            {
                if( value != m_tally_flags )
                {
                    m_tally_flags = value;
                    NotifyPropertyChanged( "TallyFlags" );
                }
            }
        }
        public bool OnProgram { get { return ( ( TallyFlags & 1 ) != 0 ); } }
        public bool OnPreview { get { return ( ( TallyFlags & 2 ) != 0 ); } }

        private Matte m_live_matte;
        public Matte LiveMatte
        {
            get { return m_live_matte; }
            set 
            {
                if( value != m_live_matte )
                {
                    m_live_matte = value;
                    NotifyPropertyChanged( "LiveMatte" );
                }
            }
        }

        #endregion

        #region Enums

        /// <summary>
        /// eYC follows eComponent, so their underlying values are 0 and 1, matching the saved
        /// aux_analog_connection number.
        /// </summary>
        public enum Mode { eUndefined, eClips, ePlaylist, eLive, eDelayed }
        public enum ConnectionType { eComponent, eYC }

        #endregion

        /// <summary>
        /// Fields are assigned directly, so construction raises no PropertyChanged.
        /// </summary>
        public OutputModel()
        {
            m_active_mode = Mode.eClips;
            m_clips = new ClipsModel("Default Clips");
            m_playlist = new PlaylistModel("Default Playlist");
            m_live_camera = 0;
            m_analog_type = ConnectionType.eComponent;
            m_hud = new HeadsUpDisplayModel();
        }
        /// <summary>
        /// Non-null once LoadFromDisk has run; it marks the output as loaded and is the target
        /// SaveToDisk writes to.
        /// </summary>
        private Components.UI.Config.Config2.Show m_show;
        private String m_serialize_id;

        #region Load and Save

        /// <summary>
        /// Reads the music element, where missing enabled, volume and offset attributes default to
        /// false, 0 and 0. Every listed file is registered with the main model, but only the file
        /// at the selection position is put on this output's playlist music track.
        /// </summary>
        private void LoadMusicTrack( Components.UI.Config.Config2.Show show, XElement rootXml, Modules2.Replay.WPF.MainModel mainModel )
        {
            XElement root = rootXml.Element( "music" );
            if ( root == null )
                return;

            bool isEnabled = (bool?) root.Attribute( "enabled" ) ?? false;
            double volume = (double?) root.Attribute( "volume" ) ?? 0.0;
            double timeOffset = (double?) root.Attribute( "offset" ) ?? 0.0;

            XElement fileList = root.Element( "file_list" );
            if ( fileList == null )
                return;

            // Finds this output's position by scanning mainModel.Output until it returns null. If
            // it is not found, the index stays -1 and no track is set.
            int index = -1;
            for ( int i = 0; mainModel.Output( i ) != null; i++ )
            {
                if ( mainModel.Output( i ) == this )
                {
                    index = i;
                    break;
                }
            }

            int iter = 0;
            int selection = (int?) fileList.Attribute( "selection" ) ?? 0;

            IEnumerable<XElement> files = fileList.Elements( "file" );
            foreach( XElement fileXml in files )
            {
                string path = show.ToNativePath( (string) fileXml.Attribute( "path" ) );
                double duration = (double?) fileXml.Attribute( "duration" ) ?? 0.0;

                MusicFileModel file = mainModel.GetMusicFileModel( path, true );
                // The saved duration is applied only while the model is not yet marked imported,
                // so an already imported file keeps its own duration.
                if ( file.Imported == false )
                {
                    file.Duration = duration;
                    file.Imported = true;
                }

                // load the file and assign state to the target playlist
                if ( iter++ == selection && index >= 0 )
                {
                    MusicTrackModel track = mainModel.Playlists[index].MusicTrack;
                    track.FileModel = file;
                    track.IsEnabled = isEnabled;
                    track.Volume = volume;
                    track.TimeOffset = timeOffset;
                }
            }
        }

        /// <summary>
        /// load loop, analog connection and music track state for this output
        /// </summary>
        public bool LoadFromDisk( Components.UI.Config.Config2.Show show, 
                                  String serialize_id, 
                                  Modules2.Replay.WPF.MainModel mainModel )
        {
            // Avoid loading an output more than once!
            if ( m_show != null )
                return false;

            // Stored before the state is read, so even when no saved state exists the output
            // counts as loaded and SaveToDisk can still write it.
            m_show = show;
            m_serialize_id = serialize_id;

            XElement outputXml = show.LoadState( serialize_id );
            if ( outputXml == null )
                return false;

            int analog_connection;
            // Explicit casts to nullable types give null for missing attributes, hence the ??
            // defaults; a present but malformed value throws FormatException.
            LoopPlayback = (bool?) outputXml.Attribute( "loop" ) ?? false;
            analog_connection = (int?) outputXml.Attribute( "aux_analog_connection" ) ?? 0; // 0 = Component, 1 = YC

            // Any value other than 1, including out-of-range ones, becomes eComponent.
            AnalogType = (OutputModel.ConnectionType)((1 == analog_connection) ? 1 : 0);

            LoadMusicTrack( show, outputXml, mainModel );

            return true;
        }

        /// <summary>
        /// save loop and analog connection state for this output
        /// </summary>
        public bool SaveToDisk()
        {
            // Returns false before any load, since there is no show or id to save under.
            if ( m_show == null )
                return false;

            // Only loop and analog connection are written; music track state is not saved here.
            XElement outputXml = new XElement( "output" );

            outputXml.SetAttributeValue( "loop", LoopPlayback );
            outputXml.SetAttributeValue( "aux_analog_connection", (OutputModel.ConnectionType.eYC == AnalogType) ? 1 : 0 );

            return m_show.SaveState( m_serialize_id, outputXml );
        }

        #endregion // Load and Save

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
