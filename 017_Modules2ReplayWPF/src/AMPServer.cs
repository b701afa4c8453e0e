/*
 * Connects shortcut commands for two external decks (names starting "amp_vtr1" or "amp_vtr2") to
 * two replay outputs and their players. The constructor loads saved query entries from the
 * session, arranges for them to be saved again on exit, and attaches the loop, play, stop, cue,
 * query and eject handlers. A query describes what an output shows as a short token: "C…" for a
 * clip, "P-name-id" for a playlist, or "D<index>-<angle>". Each D token records a path and
 * timecode in m_amp_query_info, so a later cue can find it by index. A cue turns a '|'-separated
 * token list into a playlist kept per player, stops the player, puts that playlist on the output
 * and recues it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using System.IO;

using Components.UI.Config;
using Components.UI.Macros;
using Components.UI.Shortcuts;

using Framework.UI;
using System.Windows;

namespace Modules2.Replay.WPF
{
    /// <summary>
    /// Holds only the controller and two collections, and reaches the model through the controller
    /// each time it is needed.
    /// </summary>
    public class AMPServer
    {
        #region Constructors & Private Members

        /// <summary>
        /// Saved entries are loaded before any handler is attached, so D indices from an earlier
        /// session resolve as soon as cues can arrive.
        /// </summary>
        public AMPServer(MainController controller)
        {
            Controller = controller;

            DeserializeAMPQueries();
            // Saving on exit keeps the D indices handed out in this session valid for the next
            // one.
            SessionHandler.GetSessionHandler().SaveForExit += SerializeAMPQueries;

            // Attach to Shortcuts
            Shortcuts shortcuts = Shortcuts.GetShortcuts();

            // Both decks share each handler, and GetOutputIndexForShortcut works out the target
            // output from the shortcut name's prefix.
            shortcuts.AttachToShortcut("amp_vtr1_loop", OnLoopTriggered);
            shortcuts.AttachToShortcut("amp_vtr2_loop", OnLoopTriggered);

            shortcuts.AttachToShortcut("amp_vtr1_play", OnPlayTriggered);
            shortcuts.AttachToShortcut("amp_vtr2_play", OnPlayTriggered);

            shortcuts.AttachToShortcut("amp_vtr1_stop", OnStopTriggered);
            shortcuts.AttachToShortcut("amp_vtr2_stop", OnStopTriggered);

            shortcuts.AttachToShortcut("amp_vtr1_cue", OnCueTriggered);
            shortcuts.AttachToShortcut("amp_vtr2_cue", OnCueTriggered);

            shortcuts.AttachToShortcut("amp_vtr1_query", OnQueryTriggered);
            shortcuts.AttachToShortcut("amp_vtr2_query", OnQueryTriggered);

            shortcuts.AttachToShortcut("amp_vtr1_eject", OnEjectTriggered);
            shortcuts.AttachToShortcut("amp_vtr2_eject", OnEjectTriggered);
        }

        #endregion

        #region Public Query
        /// <summary>
        /// Returns an empty string when the first ':'-separated part of the HUD label is empty,
        /// when no mode branch produces a token, or in live mode while not recording. For example,
        /// in clips mode a label of "12:Goal" gives "C12".
        /// </summary>
        public string QueryOutput(int outputIndex)
        {
            string response = string.Empty;

            // Get the first bit of the output's HUD
            string[] hudBits = Model.Output(outputIndex).HUD.CurrentItemLabel.Split(':');
            // An empty label, or one that starts with ':', has an empty first part, which ends the
            // query here.
            if (hudBits.Length < 1 || string.IsNullOrEmpty(hudBits[0]))
                return response;

            // This is what's on the output for each mode

            // Clips
            if (Model.Output(outputIndex).ActiveMode == OutputModel.Mode.eClips)
            {
                response = string.Format("C{0}", hudBits[0]);
            }

            // Remote controlled playlist
            else if (Model.Output(outputIndex).ActiveMode == OutputModel.Mode.ePlaylist)
            {
                PlaylistModel playlist = Model.Output(outputIndex).Playlist;
                if (playlist != null)
                {
                    // Only the playlist held in m_playlists produces D tokens; any other playlist
                    // is reported by name and ID, e.g. name "Highlights" with ID 3 gives
                    // "P-Highlights-3".
                    if (m_playlists.ContainsKey(outputIndex) && playlist == m_playlists[outputIndex])
                    {
                        string index = string.Empty;
                        int angle = -1;

                        // Every item on the output adds its own query entry, and each later match
                        // overwrites response, so the last matching item decides the returned
                        // token.
                        foreach (PlayListItem item in playlist)
                        {
                            if (item.IsOnOutput(outputIndex))
                            {
                                // Valid item and angle index
                                double timecode = Model.Output(outputIndex).HUD.CurrentItemTimecode;
                                // The angle is the last character of the item ID, and IDs
                                // beginning with '*' use angle 1. Example: "C12-3" gives "3" and
                                // angle 3, while a non-digit last character makes TryParse set
                                // angle to 0, which fails the range check below.
                                index = item.ID.StartsWith("*") == false ? item.ID.Substring(item.ID.Length - 1) : "1";

                                if (!string.IsNullOrEmpty(index))
                                    int.TryParse(index, out angle);

                                if (angle >= 1 && angle <= Model.NumInputs)
                                    response = GetQueryInfoOnDelayed(outputIndex, angle, timecode, item.IsNative ? string.Empty : item.FilePath);
                            }
                        }
                    }
                    else
                        response = string.Format("P-{0}-{1}", playlist.Name, playlist.ID);
                }
            }

            // Live
            else if (Model.Output(outputIndex).ActiveMode == OutputModel.Mode.eLive)
            {
                // This is only valid while recording
                if (Model.Recording == false)
                    return response;

                double frameRate = Controller.TheApp.Settings.FrameRate;
                int l;
                double start, last;
                Model.GetRecordingStatus(out l, out start, out last);

                double outPad = 0.0;
                if (Model.OutPointPaddingEnabled)
                    outPad = Model.OutPointPadding;

                // Steps back by the out-point padding but never before the recording start.
                // Example: start 100, last 130, padding 2 gives 128; padding 40 gives 100.
                double tc = Math.Max(last - outPad, start);

                // LiveCamera is zero-based and tokens carry one-based angles, hence the +1;
                // AddToPlaylist subtracts it again.
                int angle = Model.Output(outputIndex).LiveCamera;

                response = GetQueryInfoOnDelayed(outputIndex, angle + 1, tc, string.Empty);
            }

            // Delayed
            else if (Model.Output(outputIndex).ActiveMode == OutputModel.Mode.eDelayed)
            {
                PlaybackController playa = Controller.Playa(outputIndex);
                if (playa != null)
                {
                    double currentTC = Model.Output(outputIndex).HUD.CurrentItemTimecode;
                    double t = 0.0;

                    // Stopped
                    if (playa.IsStopped())
                    {
                        t = currentTC;
                    }

                    else
                    {
                        Clip clip = Model.Output(outputIndex).DelayedModeClip;
                        if (clip != null)
                        {
                            double outPad = 0.0;
                            if (Model.OutPointPaddingEnabled)
                                outPad = Model.OutPointPadding;

                            t = Math.Max(currentTC - outPad, clip.StartTC);
                        }
                    }

                    int angle = Model.Output(outputIndex).LiveCamera;
                    response = GetQueryInfoOnDelayed(outputIndex, angle + 1, t, string.Empty);
                }
            }

            return response;
        } // QueryOutput
        #endregion

        #region Public Cueing
        /// <summary>
        /// The tokens are appended to whatever the output's playlist already holds, because nothing
        /// is cleared first. Then the player is stopped, the playlist is put on the output in
        /// playlist mode and recued.
        /// </summary>
        public void RestoreOutput(string what, int outputIndex)
        {
            PlaylistModel playlist = GetPlaylistForOutput(outputIndex);
            if (playlist != null)
            {
                OutputModel output = Model.Output(outputIndex);
                PlaybackController playa = Controller.Playa(outputIndex);
                AddToPlaylist(what, outputIndex, playlist);

                playa.Stop();
                output.Playlist = playlist;
                output.ActiveMode = OutputModel.Mode.ePlaylist;
                playa.Recue(true);
            }
        } // RestoreOutput

        /// <summary>
        /// Empties the playlist from the end one item at a time but leaves it registered. If the
        /// output had no playlist, GetPlaylistForOutput first creates an empty "EXT VTR" one.
        /// </summary>
        public void ClearOutput(int outputIndex)
        {
            PlaylistModel playlist = GetPlaylistForOutput(outputIndex);
            if (playlist != null)
            {
                while (playlist.Count > 0)
                    playlist.RemoveAt(playlist.Count - 1);
            }
        } // ClearOutput
        #endregion

        #region Private Methods
        /// <summary>
        /// The constructor is the only caller, and the Count guard stops a second load from
        /// duplicating entries.
        /// </summary>
        private void DeserializeAMPQueries()
        {
            // Only do this once.
            if (m_amp_query_info.Count > 0)
                return;

            var sh = SessionHandler.GetSessionHandler();
            int count = 0;

            // Get the count
            string attrib = sh.GetAttribute("count", "amp_queries");
            if (string.IsNullOrEmpty(attrib) == false)
                int.TryParse(attrib, out count);

            double timecode = 0.0;

            // A missing or unparsable count leaves it at zero, so nothing is loaded; a section
            // with an empty or unparsable timecode is skipped, which shifts
            // the index of every later entry down by one.
            for (int i = 0; i < count; i++)
            {
                // Section names are amp_query0, amp_query1 and so on, the same scheme
                // SerializeAMPQueries writes.
                string section = string.Format("amp_query{0}", i);

                string path = sh.GetAttribute("path", section);
                string tc = sh.GetAttribute("timecode", section);

                if (string.IsNullOrEmpty(tc) == false)
                    if (double.TryParse(tc, out timecode))
                    {
                        QueryClipInfo info = new QueryClipInfo { Path = path, CurrentTC = timecode };
                        m_amp_query_info.Add(info);
                    }
            }
        } // DeserializeAMPQueries

        /// <summary>
        /// Any name not starting with "amp_vtr2" maps to output 0, including unknown names.
        /// </summary>
        private int GetOutputIndexForShortcut(String name)
        {
            int index = 0;

            if (name.StartsWith("amp_vtr2"))
                index = 1;

            return index;
        } // GetOutputIndexForShortcut

        /// <summary>
        /// Playlists are keyed by player ID, not output index. A new one is made when none is
        /// stored or when the stored one is no longer in the model's list, and an index at or above
        /// NumOutputs returns null.
        /// </summary>
        private PlaylistModel GetPlaylistForOutput(int index)
        {
            if (index < Model.NumOutputs)
            {
                int playaID = Controller.Playa(index).ID;

                if (m_playlists.ContainsKey(playaID) == false || Model.Playlists.Contains(m_playlists[playaID]) == false)
                {
                    // We need to create a new playlist and put it on the correct output
                    Model.AddNewPlaylist();
                    // Takes the last playlist in the model's list as the one AddNewPlaylist just
                    // created.
                    m_playlists[playaID] = Model.Playlists[Model.Playlists.Count - 1];
                    m_playlists[playaID].Name = "EXT VTR";
                }

                return m_playlists[playaID];
            }

            return null;
        } // GetPlaylistForOutput
        #endregion

        #region Shortcut Event Handlers
        /// <summary>
        /// A bool value sets looping explicitly, and any other value toggles the current state. The
        /// "loop" shortcut state then follows the active player, which may be the other deck's.
        /// </summary>
        private void OnLoopTriggered(object sender, ShortcutEventArgs args)
        {
            PlaybackController playaTarget = Controller.Playa(GetOutputIndexForShortcut(args.ShortcutName));
            if (playaTarget == null)
                return;

            bool state;

            if (args.Value is bool)
                state = (bool)args.Value;
            else
                state = !playaTarget.GetLoop();

            playaTarget.SetLoop(state);
            Shortcuts.GetShortcuts().SetState("loop", Controller.GetActivePlaya().GetLoop());
        } // OnLoopTriggered

        /// <summary>
        /// Play and stop are ignored while the output is in live mode.
        /// </summary>
        private void OnPlayTriggered(object sender, ShortcutEventArgs args)
        {
            int outputIndex = GetOutputIndexForShortcut(args.ShortcutName);
            if (Model.Output(outputIndex).ActiveMode == OutputModel.Mode.eLive)
                return;

            Controller.Playa(outputIndex).Play(true);
        } // OnPlayTriggered

        private void OnStopTriggered(object sender, ShortcutEventArgs args)
        {
            int outputIndex = GetOutputIndexForShortcut(args.ShortcutName);
            if (Model.Output(outputIndex).ActiveMode == OutputModel.Mode.eLive)
                return;

            Controller.Playa(outputIndex).Stop();
        } // OnStopTriggered

        /// <summary>
        /// A string value is a token list that is appended and then put on air; without one, the
        /// existing playlist for the output is simply put on air.
        /// </summary>
        private void OnCueTriggered(object sender, ShortcutEventArgs args)
        {
            int outputIndex = GetOutputIndexForShortcut(args.ShortcutName);

            // Does this shortcut have a value?
            if (args.Value is string)
            {
                string what = (string) args.Value;
                RestoreOutput(what, outputIndex);
            }
            else
            {
                PlaylistModel playlist = GetPlaylistForOutput(outputIndex);
                if (playlist != null)
                {
                    OutputModel output = Model.Output(outputIndex);
                    PlaybackController playa = Controller.Playa(outputIndex);

                    playa.Stop();
                    output.Playlist = playlist;
                    output.ActiveMode = OutputModel.Mode.ePlaylist;
                    playa.Recue(true);
                }
            }
        } // OnCueTriggered

        private void OnEjectTriggered(object sender, ShortcutEventArgs args)
        {
            ClearOutput(GetOutputIndexForShortcut(args.ShortcutName));
        } // OnEjectTriggered

        /// <summary>
        /// The payload has the form "outputIndex|ID|response", e.g. "1|42|D5-2". ID is empty when
        /// no value came with the shortcut.
        /// </summary>
        private void OnQueryTriggered(object sender, ShortcutEventArgs args)
        {
            string ID = string.Empty;

            if (args.Value != null)
                ID = args.Value.ToString();

            int outputIndex = GetOutputIndexForShortcut(args.ShortcutName);
            string response = QueryOutput(outputIndex);

            // Add the data to the feedback bar
            if (!string.IsNullOrEmpty(response))
                NotificationSystem.Instance.AddMessage(string.Format("AMP Query Result : {0}", response));

            string data = outputIndex.ToString() + '|' + ID + '|' + response;
            SendXml(data);
        } // OnQueryTriggered
        #endregion

        #region Private Methods
        /// <summary>
        /// Writes each entry under its list index, then the count. Because the list is rewritten in
        /// order, entries skipped on load close their gaps here.
        /// </summary>
        private void SerializeAMPQueries(object sender, EventArgs e)
        {
            var sh = SessionHandler.GetSessionHandler();
            for (int i = 0; i < m_amp_query_info.Count; i++)
            {
                string section = string.Format("amp_query{0}", i);
                sh.SetAttribute("path", m_amp_query_info[i].Path, section, false);
                sh.SetAttribute("timecode", m_amp_query_info[i].CurrentTC.ToString(), section, false);
            }

            sh.SetAttribute("count", m_amp_query_info.Count.ToString(), "amp_queries", true);
        } // SerializeAMPQueries

        /// <summary>
        /// Each '|'-separated token is classified and handled on its own, in order, and a token
        /// that cannot be resolved is skipped without stopping the rest.
        /// </summary>
        private void AddToPlaylist(string what, int outputIndex, PlaylistModel playlist)
        {
            string[] menuItems = what.Split('|');
            foreach (string item in menuItems)
            {
                CueItemType type = GetCueItemType(item);
                switch (type)
                {
                    case CueItemType.Clip:
                        {
                            int catIndex, clipIndex, angle;
                            if (Controller.Ops.FindClipWithID(item, out catIndex, out clipIndex, out angle) == false)
                                continue;

                            // The angle found in the clip ID is one-based, and AddToPlaylist is
                            // given it zero-based.
                            Clip clip = Model.Clips[catIndex][clipIndex];
                            Controller.Ops.AddToPlaylist(clip, angle - 1, playlist);
                            continue;
                        }
                    case CueItemType.Playlist:
                        {
                            string name = string.Empty;
                            int id = -1;

                            if (Controller.Ops.FindPlaylistWithID(item, out id, out name) == false)
                                continue;

                            // Look for the named playlist
                            for (int i = 0; i < Model.Playlists.Count; i++)
                            {
                                if (string.Equals(name, Model.Playlists[i].Name, StringComparison.OrdinalIgnoreCase) && id == Model.Playlists[i].ID)
                                {
                                    PlaylistModel p = Model.Playlists[i];

                                    if (p != null)
                                    {
                                        // If there is a music track to import. Append it to the playlist.
                                        if (p.MusicTrack != null)
                                            playlist.MusicTrack.Copy(p.MusicTrack);

                                        // Import the playlist items
                                        foreach (PlayListItem plItem in p)
                                            playlist.Add(plItem);
                                    }
                                }
                            }

                            continue;
                        }
                    case CueItemType.Delayed:
                        {
                            int index, angle;
                            // The list count is passed so the lookup can check the index before it
                            // is used below.
                            if (Controller.Ops.FindDelayedTCWithIndex(item, out index, out angle, m_amp_query_info.Count) == false)
                                continue;

                            QueryClipInfo info = m_amp_query_info[index];

                            string path = info.Path;
                            double timecode = info.CurrentTC;

                            // The stored seconds are turned into a timecode string at the output's
                            // HUD frame rate, and an empty result skips the token.
                            string tc = Framework.UI.TimeCodeUtilities.ConvertSecondsToString(timecode, Model.Output(outputIndex).HUD.CurrentItemFrameRate);
                            if (string.IsNullOrEmpty(tc))
                                continue;

                            // Create a clip from displayed delayed mode item
                            if (string.IsNullOrEmpty(path))
                            {
                                Controller.TheApp.Window.GoToTimeCode(tc);
                                Clip dClip = Controller.Model.Output(outputIndex).DelayedModeClip;
                                if (dClip == null)
                                    continue;

                                dClip.InTC = timecode;

                                double frameRate = Controller.TheApp.Settings.FrameRate;

                                int l;
                                double start, last;
                                Model.GetRecordingStatus(out l, out start, out last);

                                dClip.Complete(last, true);

                                Controller.Ops.AddToPlaylist(dClip, angle - 1, playlist);
                                continue;
                            }

                            // Create clip from AMP path
                            ArrayList list = new ArrayList();

                            list.Add(path);
                            // A file source is imported with the stored timecode passed along.
                            playlist.import_clips(list, timecode, false);
                            continue;
                        }
                    case CueItemType.Path:
                        {
                            ArrayList list = new ArrayList();

                            list.Add(item);
                            // A file path token is imported with no timecode.
                            playlist.import_clips(list, false);
                            continue;
                        }
                    case CueItemType.XML:
                        {
                            // Malformed XML skips only this item; the rest are still added.
                            XElement x;
                            try
                            {
                                x = XElement.Parse(item);
                            }
                            catch (XmlException)
                            {
                                continue;
                            }
                            if (x != null)
                            {
                                // A root element named "playlist" asks LoadAmpXml to create a new
                                // clip; any other root does not.
                                bool createNewClip = x.Name == "playlist" ? true : false;
                                Controller.Ops.LoadAmpXml(x, playlist, createNewClip);
                            }

                            continue;
                        }
                }
            }
        } // AddToPlaylist

        /// <summary>
        /// Appends an entry and returns its index with the angle. Example: with 4 entries, the new
        /// entry's index is 4, so angle 2 gives "D4-2".
        /// </summary>
        private string GetQueryInfoOnDelayed(int outIndex, int angle, double tc, string path)
        {
            QueryClipInfo info = new QueryClipInfo { Path = path, CurrentTC = tc };
            m_amp_query_info.Add(info);

            return string.Format("D{0}-{1}", (m_amp_query_info.Count - 1), angle);
        } // GetQueryInfoOnDelayed

        private enum CueItemType { Clip, Path, Playlist, Delayed, XML, None };

        /// <summary>
        /// The tests run in order, and the first match wins. A full path contains characters such
        /// as '\' and ':' that are not valid in file names, so an existing file is classed as Path
        /// before the case-insensitive 'C', 'P' or 'D' prefix tests could claim it. None matches no
        /// case in AddToPlaylist and is skipped.
        /// </summary>
        private CueItemType GetCueItemType(string item)
        {
            // Lets get the type of the item
            if (item.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 && File.Exists(item))
                return CueItemType.Path;
            else if (item.StartsWith("C", StringComparison.OrdinalIgnoreCase))
                return CueItemType.Clip;
            else if (item.StartsWith("P", StringComparison.OrdinalIgnoreCase))
                return CueItemType.Playlist;
            else if (item.StartsWith("D", StringComparison.OrdinalIgnoreCase))
                return CueItemType.Delayed;
            else if (item.StartsWith("<", StringComparison.OrdinalIgnoreCase))
                return CueItemType.XML;

            return CueItemType.None;
        }

        /// <summary>
        /// Builds an element of the form &lt;amp_response&gt;&lt;amp_command name="query"
        /// value="…"/&gt;&lt;/amp_response&gt; and sends its text to AmpControllerServer.
        /// </summary>
        private void SendXml(string response)
        {
            // Create an XML notification for the query
            XElement notification = new XElement("amp_response",
                new XElement("amp_command",
                        new XAttribute("name", "query"),
                new XAttribute("value", response)));

            Controller.SendXmlString(AmpControllerServer, notification.ToString());
        } // SendXml

        private MainController Controller { get; set; }
        private MainModel Model
        { get { return Controller.Model; } }
        #endregion

        #region Private Members
        /// <summary>
        /// Maps a player ID to the playlist this class created for it.
        /// </summary>
        private readonly Dictionary<int, PlaylistModel> m_playlists = new Dictionary<int, PlaylistModel>();
        /// <summary>
        /// A D token's number is the entry's position in this list. Every delayed, live or
        /// own-playlist query appends an entry, and only the session load adds others.
        /// </summary>
        private List<QueryClipInfo> m_amp_query_info = new List<QueryClipInfo>();
        
        #endregion

        /// <summary>
        /// Destination passed to SendXmlString for every query response.
        /// </summary>
        private const string AmpControllerServer = "amp|0:command";
    } // AMPServer

    #region QueryClipInfo Stuff
    /// <summary>
    /// One query entry: an empty Path means the recording, and CurrentTC is in seconds.
    /// </summary>
    [Serializable]
    public struct QueryClipInfo
    {
        public string Path { get; set; }
        public double CurrentTC { get; set; }
    } // QueryClipInfo
    #endregion
}
