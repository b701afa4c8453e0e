/*
 * Operations carries out user and shortcut commands against the main controller, model and window.
 * It pairs external video input selections with their audio inputs, and it selects, jogs, skips
 * and positions playback on outputs. It turns textual item ids into clip and playlist indices,
 * copies, edits and deletes items, imports tag names from CSV, removes tabs, and copies the active
 * output's HUD timecode into the timecode settings. It also builds the publishing menu. The
 * constructor captures only the controller and model; Initialized must run afterwards to hook
 * events, register shortcut handlers and set up publishing. Closing the main window nulls all
 * three references, so many handlers test them before acting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Xml;
using Microsoft.VisualBasic.FileIO;

using System.ComponentModel;
using FrameWork.Communication3.CLR;

using Components.UI.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.IO.Compression;
using System.Text.RegularExpressions;

using Components.UI.Shortcuts;
using Components.UI.Ext;
using Framework.Publishing;
using Framework.Publishing.Descriptors;
using Framework.UI.Localization;
using Components.UI.WindowedControls;
using Components.UI.Publishing;
using System.Windows.Threading;
using Framework.UI.Graphics;
using FrameWork.Win32Utilities;
using Framework.UI;

using System.Diagnostics;
using Framework.UI.Video;
using Framework.UI.Video.Config;
using Components.UI.Config;

namespace Modules2.Replay.WPF
{
    using Modules2.Replay.WPF.UndoRedo;
    using System.Xml.Linq;


public partial class Operations
    {
        /// <summary>
        /// These accessors return the same fields the methods also use directly, so after the main
        /// window closes all three return null.
        /// </summary>
        public MainModel theModel { get { return m_Model; } }
        public MainWindow theWindow { get { return m_Window; } }
        public MainController theController { get { return m_Controller; } }

        /// <summary>
        /// The window reference stays null here and is filled in only when Initialized runs.
        /// </summary>
        public Operations(MainController controller)
        {
            m_Controller = controller;
            m_Model = controller.Model;
        }

        /// <summary>
        /// Call this once Application.Current.MainWindow is set. If that window is not a
        /// MainWindow, close handling and shortcut registration are skipped, but model, HUD and
        /// publishing hooks still run.
        /// </summary>
        public void Initialized()
        {
            // hook into main model events
            m_Window = Application.Current.MainWindow as MainWindow;
            if (m_Window != null)
            {
                // The Closed handler is removed before it is added, so repeated calls keep a
                // single subscription to it.
                m_Window.Closed -= new EventHandler(OnMainWindowClosed);
                m_Window.Closed += new EventHandler(OnMainWindowClosed);
                initialized();
            }
            // A change of the active output or of the synchronized outputs changes which HUD feeds
            // UpdateFC4TimeCodeInfo, so the timecode entry is refreshed.
            m_Model.PropertyChanged += new PropertyChangedEventHandler(OnMainModelPropertyChanged);
            // NumOutputs is read once here, so only the outputs that exist at this moment get
            // their HUD update hooked to the timecode refresh.
            for (int i = 0; i < m_Model.NumOutputs; i++)
            {
                m_Model.Output(i).HUD.UpdatedEvent += new EventHandler(OnHudModelPropertyChanged);
            }

            InitializePublishing();
        }

        /// <summary>
        /// Clearing the references makes later shortcut and model callbacks that test m_Model,
        /// m_Window or m_Controller for null return without doing anything.
        /// </summary>
        void OnMainWindowClosed(object sender, EventArgs e)
        {
            m_Controller = null;
            m_Model = null;
            m_Window = null;
        }


        MainModel m_Model;
        MainWindow m_Window;
        MainController m_Controller;
        /// <summary>
        /// Holds the last HUD timecode written into the timecode settings; UpdateFC4TimeCodeInfo
        /// compares against it to skip writes. It starts at 0, so a HUD sitting at exactly 0 causes
        /// no write until its value changes.
        /// </summary>
        double current_timecode { get; set; }

        /// <summary>
        /// Only ActiveOutput and SynchronizedOutputs matter here; other property names are ignored.
        /// </summary>
        void OnMainModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e == null) return;
            if (e.PropertyName == "ActiveOutput" || e.PropertyName == "SynchronizedOutputs")
            {
                UpdateFC4TimeCodeInfo();
            }
        }

        void OnHudModelPropertyChanged(object sender, EventArgs e)
        {
            UpdateFC4TimeCodeInfo();
        }

        #region Controller step handling

        /// <summary>
        /// Applies each video input controller's current selection right away, then re-subscribes
        /// so that later selection changes are applied too. The handler is removed before it is
        /// added, so calling this again does not double the handler.
        /// </summary>
        public void HandleExtInputVideoSourceChanges()
        {
            for (int i = 0; i < theController.ExtInputVideoSourceControllerList.Count; i++)
            {
                ExternalInputSourceController controller = theController.ExtInputVideoSourceControllerList[i];
                ProcessInputVideoSourceChanged(controller);
                controller.SelectedSourceChanged -= OnInputVideoSourceChanged;
                controller.SelectedSourceChanged += OnInputVideoSourceChanged;
            }
        }

        /// <summary>
        /// This is the audio counterpart of HandleExtInputVideoSourceChanges: it applies each audio
        /// controller's selection now and keeps exactly one change subscription per controller.
        /// </summary>
        public void HandleExtInputAudioSourceChanges()
        {
            for (int i = 0; i < theController.ExtInputAudioSourceControllerList.Count; i++)
            {
                ExternalInputSourceController controller = theController.ExtInputAudioSourceControllerList[i];
                ProcessInputAudioSourceChanged(controller);
                controller.SelectedSourceChanged -= OnInputAudioSourceChanged;
                controller.SelectedSourceChanged += OnInputAudioSourceChanged;
            }
        }

        private void OnInputVideoSourceChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ProcessInputVideoSourceChanged(sender as ExternalInputSourceController);
        }

        private void OnInputAudioSourceChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ProcessInputAudioSourceChanged(sender as ExternalInputSourceController);
        }

        /// <summary>
        /// Pairs a video input with the audio controller at the same switcher position. It then
        /// adjusts quality for hardware sources, passes the selected source type to the audio
        /// follower of this input, and makes the video source the audio's first followed selection.
        /// Finally it configures both connection types. Nothing happens when the video has no
        /// current source or its type is None.
        /// </summary>
        private void ProcessInputVideoSourceChanged(ExternalInputSourceController video_ctrl)
        {
            int switcher_in = video_ctrl.SwitcherIn;
            // SwitcherIn is used directly as a position in the audio list, e.g. a video on
            // switcher input 2 pairs with audio list entry 2, so both lists must be laid out in
            // the same order.
            ExternalInputSourceController audio_ctrl = theController.ExtInputAudioSourceControllerList[switcher_in];
            if (audio_ctrl == null) return;
            if (video_ctrl.CurrentExternalSource == null || video_ctrl.GetSelectedSourceType() == InputSourceType.None)
            {
                return;
            }

            // The flag is true only when the source's exact runtime type is ExternalInputModel;
            // because GetType is compared rather than using 'is', subclasses count as false.
            m_Controller.AdjustQualityForHardwareInputs(switcher_in, video_ctrl.CurrentExternalSource.GetType() == typeof(ExternalInputModel));

            if (audio_ctrl.ExternalSources.Count > 0)
            {
                // Candidates are entries whose exact type is FollowInputModel and that have
                // IsFollow set.
                var list = audio_ctrl.ExternalSources.Where(x => x != null && x.GetType() == typeof(FollowInputModel) && x.IsFollow).ToList();
                for (int i = 0; i < list.Count; i++)
                {
                    FollowInputModel model = list[i] as FollowInputModel;
                    // Followers of other switcher inputs are skipped. The first follower of this
                    // input receives the video's source type, and the loop stops, so at most one
                    // follower is updated.
                    if (model != null && model.FollowingIndex != switcher_in) continue;
                    model.InputSourceType = video_ctrl.GetSelectedSourceType();
                    break;
                }
            }

            // Slot 0 of FollowedSourceSelections holds the video source this audio follows. It is
            // added when the list is empty and replaced only when it differs, so an unchanged
            // selection leaves the collection untouched.
            if (audio_ctrl.FollowedSourceSelections.Count <= 0)
            {
                audio_ctrl.FollowedSourceSelections.Add(video_ctrl.CurrentExternalSource);
            }
            else if (audio_ctrl.FollowedSourceSelections[0] != video_ctrl.CurrentExternalSource)
            {
                audio_ctrl.FollowedSourceSelections[0] = video_ctrl.CurrentExternalSource;
            }

            ConfigureInputVideoConnectionType(video_ctrl);
            ConfigureInputAudioConnectionType(audio_ctrl);
        }

        /// <summary>
        /// A null controller, a controller with no current source, or a selection of type None
        /// leaves the audio configuration as it is.
        /// </summary>
        private void ProcessInputAudioSourceChanged(ExternalInputSourceController audio_ctrl)
        {
            if (audio_ctrl == null)
            {
                return;
            }
            if (audio_ctrl.CurrentExternalSource == null || audio_ctrl.GetSelectedSourceType() == InputSourceType.None)
            {
                return;
            }

            ConfigureInputAudioConnectionType(audio_ctrl);
        }

        /// <summary>
        /// Only sources that are ExternalSourceModel, including derived types, get their combo
        /// format type set; any other source is left alone.
        /// </summary>
        private void ConfigureInputAudioConnectionType(ExternalInputSourceController audio_ctrl)
        {
            if (!(audio_ctrl.CurrentExternalSource is ExternalSourceModel))
            {
                return;
            }

            SetInputSourceComboFormatType(audio_ctrl);
        }

        /// <summary>
        /// Same rule as for audio: the format type is set only when the current source is an
        /// ExternalSourceModel.
        /// </summary>
        private void ConfigureInputVideoConnectionType(ExternalInputSourceController video_ctrl)
        {
            if (!(video_ctrl.CurrentExternalSource is ExternalSourceModel))
            {
                return;
            }


            SetInputSourceComboFormatType(video_ctrl);
        }


        /// <summary>
        /// An id containing '-' is read as a clip id of the form list-clipID with an optional
        /// camera; otherwise it is read as a plain playlist index. A negative number contains '-',
        /// so it never reaches the playlist branch.
        /// </summary>
        public void SelectOnOutput(string id, int outputIndex)
        {
            if (theWindow == null) return;
            if (id.Contains('-'))
            {
                int listIndex, clipIndex, angle;
                if (FindClipWithID(id, out listIndex, out clipIndex, out angle))
                {
                    Clip clip = theModel.Clips[listIndex][clipIndex];
                    PlaybackController playerController = theController.Playa(outputIndex);
                    // While IgnoreRenders is set, the mode, list and selection changes below
                    // trigger no renders, so the clip is rendered exactly once afterwards. The
                    // angle is the parsed camera, which defaults to 1 when the id has none.
                    playerController.IgnoreRenders = true;

                    OutputModel outputModel = theController.Model.Output(outputIndex);
                    outputModel.ActiveMode = OutputModel.Mode.eClips;
                    outputModel.Clips = theController.Model.Clips[listIndex];
                    theWindow.SelectClip(clip, angle, outputIndex);

                    playerController.IgnoreRenders = false;
                    // Native clips render with the camera angle; all other clips pass -1.
                    playerController.RenderClip(clip, clip.IsNative ? angle : -1);
                }
            }
            else
            {
                int listIndex;
                // The text is a bare playlist index. An index at or past the playlist count is
                // ignored, and the output switches to playlist mode only when the index is valid.
                if (int.TryParse(id, out listIndex))
                {
                    if (listIndex < theModel.Playlists.Count)
                    {
                        OutputModel outputModel = theModel.Output(outputIndex);
                        outputModel.Playlist = theModel.Playlists[listIndex];
                        outputModel.ActiveMode = OutputModel.Mode.ePlaylist;
                    }
                }
            }
        }

        /// <summary>
        /// Jogging a live output first moves it to delayed mode, but only while recording. A live
        /// output that is not recording stays live and is not jogged. Example: live and recording
        /// becomes delayed, then Jog(distance) is applied.
        /// </summary>
        public void JogOutput(double distance, int index)
        {
            OutputModel output = theModel.Output(index);
            if (output != null && output.ActiveMode == OutputModel.Mode.eLive)
            {
                if (theModel.Recording)
                {
                    output.ActiveMode = OutputModel.Mode.eDelayed;
                }
            }
            if (output.ActiveMode != OutputModel.Mode.eLive)
            {
                PlaybackController playerController = theController.Playa(index);
                playerController.Jog(distance);
            }
        }

        /// <summary>
        /// In clips or playlist mode with a position, the player recues, jogs forward by the
        /// position, and plays at the given speed or at the speed it had before. In live or delayed
        /// mode the position is ignored and only the speed is applied. Speed is clamped to -2..2
        /// and expressed in hundredths: 0.5 becomes 50/100 and 3 becomes 200/100.
        /// </summary>
        public void PositionPlayOutput(double? position, double? speed, int index)
        {
            OutputModel output = theModel.Output(index);
            PlaybackController playerController = theController.Playa(index);
            if (position != null && (output.ActiveMode == OutputModel.Mode.eClips || output.ActiveMode == OutputModel.Mode.ePlaylist))
            {
                // A default of 0/1 means a player that was not playing and gets no new speed stays
                // stopped after the recue.
                int speed_num = 0;
                int speed_den = 1;
                // The current speed is read before Recue so it can be reapplied afterwards; it
                // only counts when the player is both playing and meant to be playing.
                if (playerController.IsPlaying() && playerController.ShouldBePlaying)
                {
                    playerController.GetPlaySpeed(out speed_num, out speed_den);
                }

                playerController.Recue(true);
                // The position is jogged forward from the recue point; zero or a negative value
                // leaves the player at that point.
                if (position.Value > 0)
                {
                    playerController.Jog(position.Value);
                }
                if (speed != null)
                {
                    speed_num = (int)(Math.Min(2, Math.Max(-2, speed.Value)) * 100);
                    speed_den = 100;
                }
                if (speed_num != 0)
                {
                    playerController.SetPlaySpeed(speed_num, speed_den);
                    playerController.Play();
                }
                return;
            }
            else if (speed != null && output.ActiveMode == OutputModel.Mode.eLive)
            {
                // A live output drops to delayed mode only for speeds below 1 while recording, so
                // slow or reverse playback plays back the recording. A speed of 1 or more, or no
                // recording, leaves live untouched.
                if (!theModel.Recording || speed.Value >= 1) return;
                output.ActiveMode = OutputModel.Mode.eDelayed;
            }
            // The cast truncates toward zero, so speed 0.004 gives 0 and stops the player. A speed
            // of 0.25 plays at 25/100.
            if (speed != null)
            {
                int speed_num = (int)(Math.Min(2, Math.Max(-2, speed.Value)) * 100);
                if (speed_num != 0)
                {
                    playerController.SetPlaySpeed(speed_num, 100);
                    playerController.Play();
                }
                else
                {
                    playerController.Stop();
                }
            }
        }

        /// <summary>
        /// distance is a signed item count, and zero does nothing. Playlist mode hands the step to
        /// the player's Skip. Clips mode steps through either the output's clip list or the
        /// window's search results, depending on the output's search tab. Other modes do nothing.
        /// </summary>
        public void SkipOutput(int distance, int outputIndex)
        {
            if (theWindow == null || distance == 0) return;
            OutputModel output = theModel.Output(outputIndex);
            PlaybackController playerController = theController.Playa(outputIndex);
            if (output.ActiveMode == OutputModel.Mode.ePlaylist)
            {
                playerController.Skip(distance);
            }
            else if (output.ActiveMode == OutputModel.Mode.eClips)
            {
                // This is captured before Stop so that the new clip resumes playing only if the
                // old one was playing.
                bool shouldconti = (playerController.IsPlaying() && playerController.ShouldBePlaying) ? true : false;

                if (!theWindow.IsSearchTabChecked[outputIndex])
                {
                    Clip clip;
                    int angle;
                    int at = FindClipOnOutput(output.Clips, outputIndex, out clip, out angle);
                    if (clip == null) return;
                    playerController.Stop();
                    // Stepping back by one while at least 3.0 past the clip's InTC restarts the
                    // current clip instead of going to the previous one. Example: timecode 13.0
                    // with InTC 10.0 restarts the clip; timecode 12.5 moves back one clip.
                    if (-1 == distance && (output.HUD.CurrentItemTimecode - clip.InTC) >= 3.0)
                    {
                        if (clip.IsNative)
                        {
                            // Native clips are rendered and sought to InTC; non-native clips are
                            // only re-rendered.
                            playerController.RenderClipAndSeek(clip, angle, clip.InTC);
                        }
                        else
                        {
                            playerController.RenderClip(clip, angle);
                        }
                        if (shouldconti) playerController.Play();
                        theWindow.SelectClip(clip, angle >= 0 ? angle : 0, outputIndex);
                        return;
                    }
                    // The new position is the current index plus distance. A target outside
                    // 0..Count-1 does nothing further, which leaves the player stopped.
                    at += distance;
                    if (0 <= at && at < output.Clips.Count)
                    {
                        Clip nextclip = output.Clips[at];
                        // Native clips need an angle of at least 0 and non-native clips use -1.
                        // The window always receives a non-negative angle.
                        if (nextclip.IsNative && angle < 0)
                        {
                            angle = 0;
                        }
                        else if (!nextclip.IsNative)
                        {
                            angle = -1;
                        }
                        playerController.RenderClip(nextclip, angle);
                        if (shouldconti) playerController.Play();
                        theWindow.SelectClip(nextclip, angle >= 0 ? angle : 0, outputIndex);
                    }
                }
                else
                {
                    // In the search branch the steps follow the order of the search grid's default
                    // collection view, not the clip list.
                    var datagrid_src = theWindow.GetSearchCollection(outputIndex);
                    if (datagrid_src == null) return;

                    playerController.Stop();

                    var collectionView = CollectionViewSource.GetDefaultView(datagrid_src);
                    if (collectionView == null) return;
                    int input;
                    // In this branch, input receives the camera angle of the clip currently on
                    // this output.
                    Clip clip_to_render = FindSearchClipOnOutput(datagrid_src, outputIndex, out input);
                    if (clip_to_render == null) return;

                    if (-1 == distance && (output.HUD.CurrentItemTimecode - clip_to_render.InTC) >= 3.0)
                    {
                        if (clip_to_render.IsNative)
                        {
                            playerController.RenderClipAndSeek(clip_to_render, input, clip_to_render.InTC);
                        }
                        else
                        {
                            playerController.RenderClip(clip_to_render, input);
                        }
                        if (shouldconti) playerController.Play();
                        theWindow.SelectClip(clip_to_render, input >= 0 ? input : 0, outputIndex);
                        return;
                    }
                    else
                    {
                        // The view is first moved onto the current clip so that CurrentPosition
                        // gives its row; the row is then offset by distance.
                        bool moveDone = collectionView.MoveCurrentTo(clip_to_render);
                        if (moveDone)
                        {
                            int movePos = collectionView.CurrentPosition;
                            movePos += distance;
                            try //needed for multicam, CameraCompositeCollectionExtension throws exception upon start/end of collection.
                            {
                                moveDone = false; //reset flag
                                moveDone = collectionView.MoveCurrentToPosition(movePos);
                            }
                            catch
                            {
                                moveDone = false;
                            }

                            // A move that fails or throws clamps to the last row when skipping
                            // forward and to the first row when skipping back. Example: +3 from
                            // the second-to-last row lands on the last row.
                            if (!moveDone)
                            {
                                if (distance > 0)
                                {
                                    collectionView.MoveCurrentToLast();
                                }
                                else
                                {
                                    collectionView.MoveCurrentToFirst();
                                }
                            }

                            // If the current item is not a Clip, nothing is rendered, and the
                            // player stays stopped.
                            Clip nextclip = collectionView.CurrentItem as Clip;
                            if (nextclip != null)
                            {
                                if (nextclip.IsNative && input < 0)
                                {
                                    input = 0;
                                }
                                else if (!nextclip.IsNative)
                                {
                                    input = -1;
                                }
                                playerController.RenderClip(nextclip, input);
                                if (shouldconti) playerController.Play();
                                theWindow.SelectClip(nextclip, input >= 0 ? input : 0, outputIndex);
                            }
                        }
                    }
                }
            }
        }
        #endregion Controller step handling

        /// <summary>
        /// Scans the list for the first clip whose IsOnOutput is true for this output and returns
        /// its index. Native clips take the angle from the player's current project camera, and an
        /// unknown camera becomes 0; other clips get -1. The result is -1 with a null clip when
        /// nothing matches or the controller is gone.
        /// </summary>
        public int FindClipOnOutput(ClipsModel model, int outputNum, out Clip clipOnOutput, out int angle)
        {
            clipOnOutput = null;
            angle = -1;
            if (theController != null)
            {
                PlaybackController playerController = theController.Playa(outputNum);
                for (int i = 0; i < model.Count; i++)
                {
                    Clip clip = model[i];
                    if (clip.IsOnOutput(outputNum))
                    {
                        clipOnOutput = clip;
                        if (clip.IsNative)
                        {
                            ProjectPlayer player = playerController.CurrentProject;
                            if (player != null) angle = player.CurrentCamera;
                            if (angle < 0)
                                angle = 0;
                        }
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Same search over the grid's result set, but it returns the clip itself. The foreach
        /// casts every element to Clip, so the set must hold only clips.
        /// </summary>
        public Clip FindSearchClipOnOutput(IEnumerable searchClips, int outputNum, out int angle)
        {
            angle = -1;
            if (theController != null)
            {
                PlaybackController playerController = theController.Playa(outputNum);
                foreach (Clip clip in searchClips)
                {
                    if (clip.IsOnOutput(outputNum))
                    {
                        if (clip.IsNative)
                        {
                            ProjectPlayer player = playerController.CurrentProject;
                            if (player != null) angle = player.CurrentCamera;
                            if (angle < 0)
                                angle = 0;
                        }
                        return clip;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Splits the text on spaces and dashes: "2-15" or "2 15" gives list 2 and item 15. A
        /// single token uses its first character as the list and the rest as the item: "215" gives
        /// list 2 and item 15. A token of "2" leaves the item empty, so the call returns false.
        /// Both parts must parse.
        /// </summary>
        public static bool ParseItemIdText(string text, out int listId, out int itemId)
        {
            listId = itemId = -1;
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
            string lidstr = string.Empty;
            string iidstr = string.Empty;
            string[] strings = text.Split(new char[] { ' ', '-' }, StringSplitOptions.RemoveEmptyEntries);
            // Only the first two tokens are used; any further token, such as a camera, is ignored.
            if (strings.Length > 1)
            {
                lidstr = strings[0];
                iidstr = strings[1];
            }
            else
            {
                lidstr = strings[0].Substring(0, 1);
                if (strings[0].Length > 1) iidstr = strings[0].Substring(1);
            }
            return int.TryParse(lidstr, out listId) && int.TryParse(iidstr, out itemId);
        }

        /// <summary>
        /// Query a single clip items with ID
        /// </summary>
        /// <param name="text"></param>
        /// <param name="listIndex"></param>
        /// <param name="clipIndex"></param>
        /// <returns></returns>
        public bool FindClipWithID(string text, out int listIndex, out int clipIndex)
        {
            // Uses the same id format as ParseItemIdText. The list part must be a valid index into
            // m_Model.Clips, and the item part is matched against clip IDs, not positions: "1-7"
            // finds the clip whose ID is 7 in list 1. listIndex stays set even when no clip
            // matches, so callers must go by the return value.
            listIndex = clipIndex = -1;
            if (m_Model == null)
                return false;

            if (!string.IsNullOrEmpty(text))
            {
                string lidstr = string.Empty;
                string iidstr = string.Empty;
                string[] atextSubStr = text.Split(new char[] { ' ', '-' }, StringSplitOptions.RemoveEmptyEntries);
                if (atextSubStr != null && atextSubStr.Length > 1)
                {
                    lidstr = atextSubStr[0];
                    iidstr = atextSubStr[1];
                }
                else
                {
                    lidstr = atextSubStr[0].Substring(0, 1);
                    if (atextSubStr[0].Length > 1)
                        iidstr = atextSubStr[0].Substring(1, atextSubStr[0].Length - 1);
                }

                int nid;
                if (!int.TryParse(lidstr, out nid) || nid < 0 || nid >= m_Model.Clips.Count)
                {
                    return false;
                }
                listIndex = nid;

                if (string.IsNullOrEmpty(iidstr) || !int.TryParse(iidstr, out nid) || nid < 0)
                {
                    return false;
                }

                ClipsModel list = m_Model.Clips[listIndex];
                // The first clip with a matching ID wins.
                for (int i = 0; i < list.Count; ++i)
                    if (list[i].ID == nid)
                    {
                        clipIndex = i;
                        break;
                    }
            }

            return listIndex >= 0 && clipIndex >= 0;
        }

        /// <summary>
        /// Query single clip item and camera with ID, e.g. ClipsID-ClipID-CameraN
        /// </summary>
        /// <param name="text"></param>
        /// <param name="listIndex"></param>
        /// <param name="clipIndex"></param>
        /// <param name="camera"></param>
        /// <returns></returns>
        public bool FindClipWithID(string text, out int listIndex, out int clipIndex, out int camera)
        {
            // Leading and trailing C or c are trimmed first, so "C1-7-2" gives list 1, clip ID 7
            // and camera 2. Camera stays 1 when it is absent or out of range, and a bad camera
            // never makes the lookup fail.
            listIndex = clipIndex = -1; camera = 1;
            if (m_Model == null)
                return false;

            string atext = text.Trim(new char[] { 'C', 'c' });

            if (!string.IsNullOrEmpty(atext))
            {
                string lidstr = string.Empty;
                string iidstr = string.Empty;
                string cidstr = string.Empty;
                string[] atextSubStr = atext.Split(new char[] { ' ', '-' }, StringSplitOptions.RemoveEmptyEntries);
                // Three or more tokens give list, clip ID and camera; two tokens give list and
                // clip ID; a single token splits into a first-digit list and the rest as the clip
                // ID.
                if (atextSubStr != null && atextSubStr.Length > 2)
                {
                    lidstr = atextSubStr[0];
                    iidstr = atextSubStr[1];
                    cidstr = atextSubStr[2];
                }
                else if (atextSubStr != null && atextSubStr.Length > 1)
                {
                    lidstr = atextSubStr[0];
                    iidstr = atextSubStr[1];
                }
                else
                {
                    lidstr = atextSubStr[0].Substring(0, 1);
                    if (atextSubStr[0].Length > 1)
                        iidstr = atextSubStr[0].Substring(1, atextSubStr[0].Length - 1);
                }

                int nid;
                if (!int.TryParse(lidstr, out nid) || nid < 0 || nid >= m_Model.Clips.Count)
                {
                    return false;
                }
                listIndex = nid;

                if (string.IsNullOrEmpty(iidstr) || !int.TryParse(iidstr, out nid) || nid < 0)
                {
                    return false;
                }

                ClipsModel list = m_Model.Clips[listIndex];
                for (int i = 0; i < list.Count; ++i)
                    if (list[i].ID == nid)
                    {
                        clipIndex = i;
                        break;
                    }
                // Camera accepts 1 through NumInputs inclusive.
                if (!string.IsNullOrEmpty(cidstr) && int.TryParse(cidstr, out nid) && nid >= 1 && nid <= m_Model.NumInputs)
                    camera = nid;
            }

            return listIndex >= 0 && clipIndex >= 0;
        }

        /// <summary>
        /// Query playlist with ID: P-PlaylistName-PlaylistID
        /// </summary>
        /// <param name="text"></param>
        /// <param name="listIndex"></param>
        /// <param name="playlistName"> </param>
        /// <returns></returns>
        public bool FindPlaylistWithID(string text, out int listIndex, out string playlistName)
        {
            // The expected form is P-Name-Index, e.g. "P-Highlights-2" gives index 2 and name
            // Highlights. The call succeeds only with a valid playlist index and a non-empty name,
            // and the name is never compared with the playlist's own name.
            listIndex = -1;
            playlistName = string.Empty;
            if (m_Model == null)
                return false;

            if (!string.IsNullOrEmpty(text))
            {
                string pidstr = string.Empty;
                string pnamestr = string.Empty;
                string[] atextSubStr = text.Split(new char[] { ' ', '-' }, StringSplitOptions.RemoveEmptyEntries);
                if (atextSubStr != null && atextSubStr.Length > 2)
                {
                    // The P prefix is checked only in the three-token form.
                    if (!atextSubStr[0].StartsWith("P", StringComparison.OrdinalIgnoreCase))
                        return false;
                    pnamestr = atextSubStr[1];
                    pidstr = atextSubStr[2];
                }
                else
                {
                    // With one or two tokens, only the first token is read. Its first character is
                    // dropped and its last character is the index, so "PHighlights2" gives name
                    // Highlights and index 2; this form can only address playlists 0 to 9.
                    pnamestr = atextSubStr[0].Substring(1, atextSubStr[0].Length - 2);
                    pidstr = atextSubStr[0].Substring(atextSubStr[0].Length - 1);
                }

                int nid;
                if (!int.TryParse(pidstr, out nid) || nid < 0 || nid >= m_Model.Playlists.Count)
                {
                    return false;
                }
                listIndex = nid;
                if (!string.IsNullOrEmpty(pnamestr))
                {
                    playlistName = pnamestr;
                }
            }

            return listIndex >= 0 && !string.IsNullOrEmpty(playlistName);
        }

        /// <summary>
        /// Query playlist with ID: PlaylistID-ItemID
        /// </summary>
        /// <param name="text"></param>
        /// <param name="listIndex"></param>
        /// <param name="itemPos"> </param>
        /// <returns></returns>
        public bool FindPlaylistWithID(string text, out int listIndex, out int itemPos)
        {
            // The list part indexes m_Model.Playlists and the item part is a position, not an ID.
            // Example: "0-3" gives playlist 0, item 3, provided playlist 0 has at least four
            // items.
            listIndex = itemPos = -1;

            if (m_Model == null)
                return false;


            if (!string.IsNullOrEmpty(text))
            {
                string lidstr = string.Empty;
                string iidstr = string.Empty;
                string[] atextSubStr = text.Split(new char[] { ' ', '-' }, StringSplitOptions.RemoveEmptyEntries);
                if (atextSubStr != null && atextSubStr.Length > 1)
                {
                    lidstr = atextSubStr[0];
                    iidstr = atextSubStr[1];
                }
                else
                {
                    lidstr = atextSubStr[0].Substring(0, 1);
                    if (atextSubStr[0].Length > 1)
                        iidstr = atextSubStr[0].Substring(1, atextSubStr[0].Length - 1);
                }

                int nid;
                if (!int.TryParse(lidstr, out nid) || nid < 0 || nid >= m_Model.Playlists.Count)
                {
                    return false;
                }
                listIndex = nid;

                if (string.IsNullOrEmpty(iidstr) || !int.TryParse(iidstr, out nid) || nid < 0)
                {
                    return false;
                }

                PlaylistModel list = m_Model.Playlists[listIndex];
                // The loop only confirms that the position is below the playlist count.
                for (int i = 0; i < list.Count; ++i)
                    if (i == nid)
                    {
                        itemPos = i;
                        break;
                    }
            }

            return listIndex >= 0 && itemPos >= 0;
        }

        /// <summary>
        /// Query timecode text D1-1-CameraN for Clipslist
        /// </summary>
        /// <param name="text"></param>
        /// <param name="listIndex"></param>
        /// <param name="camera"></param>
        /// <param name="querylistCount"></param>
        /// <returns></returns>
        public bool FindDelayedTCWithIndex(string text, out int listIndex, out int camera, int querylistCount)
        {
            // D or d is trimmed from both ends. The list index must be below querylistCount and
            // the camera must be within 1..NumInputs. Unlike the clip lookup, a missing or
            // out-of-range camera makes the call fail, although listIndex has already been set.
            listIndex = -1;
            camera = 1;

            if (m_Model == null)
                return false;

            string atext = text.Trim(new char[] { 'D', 'd' });
            if (!string.IsNullOrEmpty(text))
            {
                string lidstr = string.Empty;
                string cidstr = string.Empty;
                string[] atextSubStr = atext.Split(new char[] { ' ', '-' }, StringSplitOptions.RemoveEmptyEntries);
                if (atextSubStr != null && atextSubStr.Length > 1)
                {
                    lidstr = atextSubStr[0];
                    cidstr = atextSubStr[1];
                }
                else
                {
                    // For a single token, everything except the last character is the list and
                    // everything from the second character on is the camera. "12" gives list 1 and
                    // camera 2, and "123" gives list 12 and camera 23.
                    lidstr = atextSubStr[0].Substring(0, atextSubStr[0].Length - 1);
                    cidstr = atextSubStr[0].Substring(1);
                }

                int nid;
                if (!int.TryParse(lidstr, out nid) || nid < 0 || nid >= querylistCount)
                {
                    return false;
                }
                listIndex = nid;
                if (string.IsNullOrEmpty(cidstr) || !int.TryParse(cidstr, out nid) || nid < 1 || nid > m_Model.NumInputs)
                {
                    return false;
                }
                camera = nid;

            }

            return listIndex >= 0;
        }

        /// <summary>
        /// Builds one playlist item from a clip and appends it, returning false when no item could
        /// be built.
        /// </summary>
        public bool AddToPlaylist(Clip clip, int input, PlaylistModel playlist)
        {
            // This override means every non-native clip is added from input 0 whatever input the
            // caller passed.
            if (!clip.IsNative)
                input = 0; //on input = 0 is PGM (RCD)

            PlayListItem newitem = null;
            string str = string.Empty;

            // Clips with negative IDs are labelled with the localized imported-ID text. Other
            // clips have their ID converted with input + 1 as the parameter, so input 0 passes 1.
            if (clip.ID < 0)
            {
                str = m_Window.Resources["txt_ImportedPlaylistID"] as string;
            }
            else
            {
                str = (string)Convert_EventIDToString.Instance.Convert(clip.ID, typeof(string), input + 1, null);
            }

            // File-backed clips are added only for input 0 and always use the first alias; for any
            // other input no item is made.
            if (!string.IsNullOrEmpty(clip.FilePath))
            {
                if (input == 0)
                    newitem = new PlayListItem(clip.FilePath, clip.FrameRate, str, clip.Aliases[0], clip.StartTC, clip.EndTC, clip.InTC, clip.OutTC);
            }
            else
            {
                // Recorded clips use track number and input, and are named by the alias at that
                // input, so input must be within Aliases.
                newitem = new PlayListItem(clip.TrackNo, input, clip.FrameRate, str, clip.Aliases[input], clip.StartTC, clip.EndTC, clip.InTC, clip.OutTC);
            }
            if (newitem != null)
            {
                // The clip's single audio enabled flag and level are copied to both the front and
                // rear settings.
                newitem.FrontAudioEnabled = newitem.RearAudioEnabled = clip.AudioEnabled;
                newitem.FrontAudioVolume = newitem.RearAudioVolume = clip.AudioLevel;
                playlist.Add(newitem);
                return true;
            }
            return false;
        }

        /// <summary>
        /// With playlist XML, each playlist_item child is loaded directly. Otherwise each clip
        /// child is loaded as a Clip and added through AddToPlaylist on input 0. Elements that load
        /// as null are skipped.
        /// </summary>
        public void LoadAmpXml(System.Xml.Linq.XElement my_xml, PlaylistModel playlist, bool isPlaylistXml)
        {
            if (isPlaylistXml)
            {
                foreach (System.Xml.Linq.XElement my_pcm in my_xml.Elements("playlist_item"))
                {
                    if (my_pcm.Name != "playlist_item")
                        continue;

                    PlayListItem newitem = PlayListItem.Load(my_pcm);
                    if (newitem != null)
                    {
                        playlist.Add(newitem);
                    }
                }
            }
            else
            {
                foreach (System.Xml.Linq.XElement my_clipEntry in my_xml.Elements("clip"))
                {
                    Clip newclip = Clip.Load(my_clipEntry);
                    if (newclip != null)
                    {
                        this.AddToPlaylist(newclip, 0, playlist);
                    }
                }
            }

        }

        /// <summary>
        /// Each id is resolved with the camera-aware FindClipWithID, and ids that don't resolve are
        /// dropped. For a clip list, copies are inserted one slot before the last clip, then
        /// ReSyncID is called from the first inserted slot for the copied count. For a playlist,
        /// the clips are added with input camera - 1, so camera 1 becomes input 0.
        /// </summary>
        public void CopyToClipsWithID(int pos, string[] clipsIDs, bool isPlaylist)
        {
            List<Clip> copyclips = new List<Clip>();
            List<int> copyclipInputs = new List<int>();

            int listIndex = -1, clipIndex;
            int angle = -1;
            for (int i = 0; i < clipsIDs.Length; ++i)
            {
                if (FindClipWithID(clipsIDs[i], out listIndex, out clipIndex, out angle))
                {
                    Clip new_clip = m_Model.Clips[listIndex][clipIndex];
                    copyclips.Add(new_clip);
                    copyclipInputs.Add(angle);
                }
            }

            if (!isPlaylist)
            {
                ClipsModel sink = m_Model.Clips[pos];
                // Example: with 5 clips, the copies go to positions 4, 5 and so on, so the former
                // last clip ends up after them. An empty list starts at 0.
                int target = sink.Count > 0 ? (sink.Count - 1) : (sink.Count);
                int start = target;

                foreach (var item in copyclips)
                {
                    Clip new_clip = new Clip(item);
                    sink.Insert(target++, new_clip);
                }

                sink.ReSyncID(start, copyclips.Count);
            }
            else
            {
                PlaylistModel sink = m_Model.Playlists[pos];
                // The count check keeps clips and cameras paired by position; both lists are
                // filled in the same loop, so they always match.
                for (int i = 0; ((copyclipInputs.Count == copyclips.Count) && i < copyclips.Count); ++i)
                {
                    AddToPlaylist(copyclips[i], copyclipInputs[i] - 1, sink);
                }
            }
        }

        /// <summary>
        /// Each playlist-position id is resolved, then a fresh copy of each referenced item is
        /// appended to playlist pos in id order. pos must be a valid playlist index; the shortcut
        /// handler checks it before calling. Settings are copied field by field, so a property
        /// added to PlayListItem is not carried over unless it is listed here.
        /// </summary>
        public void CopyToPlaylistWithID(int pos, string[] playlistIDs)
        {
            List<PlayListItem> copyitems = new List<PlayListItem>();

            int listIndex = -1, itemPos;
            for (int i = 0; i < playlistIDs.Length; ++i)
            {
                if (FindPlaylistWithID(playlistIDs[i], out listIndex, out itemPos))
                {
                    PlayListItem new_item = m_Model.Playlists[listIndex][itemPos];
                    copyitems.Add(new_item);
                }
            }

            PlaylistModel aPlaylist = m_Model.Playlists[pos];
            int target1 = aPlaylist.Count;

            foreach (var item in copyitems)
            {
                PlayListItem new_item = null;
                // A non-null FilePath rebuilds the item from its file; otherwise it is rebuilt
                // from the recorded track and input numbers.
                if (item.FilePath != null)
                {
                    new_item = new PlayListItem(item.FilePath, item.FrameRate, item.ID, item.Name, item.StartTimecode, item.EndTimecode, item.InTimecode, item.OutTimecode);
                }
                else
                {
                    new_item = new PlayListItem(item.RecordedDesc.m_track_no, item.RecordedDesc.m_input_no, item.FrameRate, item.ID, item.Name, item.StartTimecode, item.EndTimecode, item.InTimecode, item.OutTimecode);
                }
                new_item.FrontAudioEnabled = item.FrontAudioEnabled;
                new_item.FrontAudioVolume = item.FrontAudioVolume;

                new_item.RearAudioEnabled = item.RearAudioEnabled;
                new_item.RearAudioVolume = item.RearAudioVolume;

                new_item.Speed = item.Speed;

                new_item.UseTransition = item.UseTransition;
                new_item.TransitionDuration = item.TransitionDuration;
                new_item.TransitionName = item.TransitionName;
                new_item.TransitionEffectPath = item.TransitionEffectPath;
                new_item.EffectAudioFilePath = item.EffectAudioFilePath;
                new_item.EffectReverseAudioFilePath = item.EffectReverseAudioFilePath;

                new_item.TransitionDefaultLength = item.TransitionDefaultLength;
                new_item.TransitionMultiplier = item.TransitionMultiplier;
                new_item.TransitionReverse = item.TransitionReverse;

                aPlaylist.Insert(target1++, new_item);
            }

        }

        /// <summary>
        /// Joins with '|', the same separator the import shortcut handlers split on. Every element
        /// must be a string, or the Cast throws.
        /// </summary>
        public string JoinStringWithDelimeter(ArrayList paths)
        {
            return (string.Join("|", paths.Cast<string>().ToArray()));
        }

        /*
         * CSV parsing
         */
        public void ReadTagsFromCsv(string filename)
        {
            // Reads the CSV row by row into tag lists, skipping lines that start with '#'.
            // callingTime picks the target list and advances whenever a list counts as full. Any
            // exception is caught and ignored, so an import that fails midway keeps the rows
            // already applied.
            try
            {
                using (TextFieldParser csvParser = new TextFieldParser(filename))
                {
                    int callingTime = 0;

                    {
                        csvParser.TextFieldType = FieldType.Delimited;
                        // Set any comment tokens that should be skipped, any line starting with a character in this string array will be skipped, example: { "#", "//"}
                        csvParser.CommentTokens = new string[] { "#" };
                        // Set the delimiter
                        csvParser.Delimiters = new string[] { "," };
                        // Loop through all fields in the file.  
                        while (!csvParser.EndOfData)
                        {
                            // Read Tags label and values.  
                            string[] values = csvParser.ReadFields();
                            if (values == null)
                                return;

                            // The target list is callingTime modulo the list count, e.g. with 3
                            // lists and callingTime 4 the row goes to list 1.
                            int listIndex = callingTime % m_Model.TagsCollection.Count;
                            Tags list = this.m_Window.CurrentTag;
                            list = m_Model.TagsCollection[listIndex];

                            string firstEntry = values[0];
                            int tagsCount = values.Length - 1;
                            // For rows with at most 10 values after the first, a numeric first
                            // value is a block number, and the values are written to tags starting
                            // at block × count. Example: "1,A,B,C,D,E" has 5 values, so tags 5 to
                            // 9 get A to E. A non-numeric first value only renames the list, and
                            // an empty one becomes UNTITLED.
                            if (tagsCount <= 10)
                            {
                                int onsync = 0;
                                if (int.TryParse(firstEntry, out onsync))
                                {
                                    int anIndex = onsync * tagsCount;
                                    for (int i = 0; i < values.Length - 1; ++i)
                                    {
                                        list[anIndex].Name = values[i + 1];
                                        ++anIndex;
                                    }

                                    // anIndex equals tagsCount only after block 0. When the block
                                    // number reaches tagsCount - 1, the list counts as full.
                                    // Example with 5 values per row: block 0 sets onsync to 1 but
                                    // does not advance, while block 4 advances to the next list.
                                    if (anIndex == tagsCount)
                                        ++onsync;
                                    if (onsync == (tagsCount - 1))
                                        ++callingTime;
                                }
                                else //Name's label is not in CSV file
                                    list.Name = !string.IsNullOrEmpty(firstEntry) ? firstEntry : "UNTITLED";  
                            }
                            else
                            {
                                // Longer rows fill the tags by position from the second value on,
                                // and the first value names the list. A row with exactly one value
                                // per tag advances to the next list; e.g. 12 tags and 13 values
                                // fill all 12 and move on.
                                for (int i = 0; i < list.Count; ++i)
                                {
                                    list[i].Name = values[i + 1];
                                }
                                if (list.Count == values.Length - 1)
                                    ++callingTime;  //Automatically incremented everytime CSV data is inserted into Tag
                                list.Name = !string.IsNullOrEmpty(firstEntry) ? firstEntry : "UNTITLED"; 
                            }

                            // A new list is appended only when more data remains, so a last full
                            // list does not leave an empty list behind it.
                            if (callingTime > (m_Model.TagsCollection.Count - 1) && (!csvParser.EndOfData))
                                m_Model.AddNewTagsList();
                        }
                    }
                }
            }

            catch
            {

            }
        }

        /// <summary>
        /// Records a paste for undo on the active grid, using the current clips or playlist model
        /// and the indices the added items now occupy, along with syncPos. Nothing is recorded
        /// without an active grid, for a composite collection, or without a current model. Items
        /// not found are recorded as index -1, and the same model is passed as both source and
        /// destination.
        /// </summary>
        public void AddToUndoList(int syncPos, List<Clip> clipsAdded, List<PlayListItem> playlistItems, bool isPlaylistItem)
        {
            ReplayDataGrid datagrid = m_Window.GetActiveDataGrid();
            if (datagrid == null)
                return;

            if (datagrid.UsingCompositeCollection)  //Composite Collection not allowed to undo entry
                return;

            List<int> indexes = new List<int>();
            List<object> copyFromItemModels = new List<object>();
            object copyToItemModel = isPlaylistItem ? (object)m_Window.GetCurrentPlaylistModel() : (object)m_Window.GetCurrentClipsModel();
            if (copyToItemModel == null)
                return;

            // Only the list that matches isPlaylistItem is read; the other argument may be null.
            if (!isPlaylistItem)
            {
                copyFromItemModels.Add(copyToItemModel);

                foreach (var item in clipsAdded)
                {
                    ClipsModel clipmodel = copyToItemModel as ClipsModel;
                    if (clipmodel != null)
                    {
                        int index = clipmodel.IndexOf(item);    //index of clip item in collection
                        indexes.Add(index);                     //Add index of clip item in collection
                    }
                }
            }
            else
            {
                copyFromItemModels.Add(copyToItemModel);

                foreach (var item in playlistItems)
                {
                    PlaylistModel playlistmodel = copyToItemModel as PlaylistModel;
                    if (playlistmodel != null)
                    {
                        int index = playlistmodel.IndexOf(item);    //index of clip item in collection
                        indexes.Add(index);                         //Add index of clip item in collection
                    }
                }
            }

            if (m_Window.UndoRedo != null)
            {
                UndoState<object>.Serialize(copyFromItemModels);
                m_Window.UndoRedo.AddToUndoCollectionPaste<object>(datagrid, copyFromItemModels, copyToItemModel, indexes, syncPos, isPlaylistItem);
            }
        }

        /// <summary>
        /// For each recorded input that has a record path, works out the folder holding this
        /// track's file. It then calls App.CreateLink from that folder to a Capture.&lt;drive
        /// letter&gt; folder under the session's capture directory, unless that target already
        /// exists. An empty folder name ends the loop, and any exception is ignored.
        /// </summary>
        public void CreateLinkForRecordedClips(int track_no)
        {
            string linkpath = string.Empty;
            string session_name = SessionHandler.GetSessionHandler().GetSessionName();
            string capture_path = DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.eCapture_dir);

            try
            {
                for (int i = 0; i < m_Model.NumRecordedInputs; ++i)
                {
                    bool isSeqFileFormat;
                    string the_path = m_Window.GetRecordPath(i, out isSeqFileFormat);
                    if (!string.IsNullOrEmpty(the_path))
                    {
                        // For sequence formats the record path is itself a format string that
                        // takes the track number. Other formats get a .mov name built from stream
                        // number i + 1 and the track number.
                        if (isSeqFileFormat)
                            linkpath = string.Format(the_path, track_no);
                        else
                            linkpath = System.IO.Path.Combine(the_path, string.Format("Zennonia_ReplayX_Stream{0}_Track{1}.mov", i + 1, track_no));
                        string folder_path = new FileInfo(linkpath).Directory.FullName;
                        if (string.IsNullOrEmpty(folder_path))
                            break;

                        string letter_drive = Path.GetPathRoot(folder_path);
                        // The drive root is split at the volume separator and lowercased, so a
                        // folder on "D:\" yields Capture.d.
                        string end_path = Path.Combine(capture_path, Path.Combine(session_name, string.Format("Capture.{0}", letter_drive.Split(Path.VolumeSeparatorChar)[0].ToLower())));
                        if (!Directory.Exists(end_path))
                        {
                            App.CreateLink(folder_path, end_path);
                        }

                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// index may be any object whose string form is an integer; the variable is reused later
        /// for each item's ID. Playlists can be removed only while more than 3 exist, tags lists 0
        /// to 2 cannot be removed, and clip lists never can. Unless spoofShortcut is set, the user
        /// must confirm first. Unknown types return false.
        /// </summary>
        public bool RemoveTab(object index, string type, bool spoofShortcut)
        {
            TabControl tabs = null;
            bool caseOK = false;
            int pos = int.Parse(index.ToString());
            if (pos < 0) return false;
            if (type == "playlist")
            {
                if (m_Model.Playlists.Count > 3)
                    caseOK = true;
                tabs = m_Window.PlaylistTab;
            }
            else if (type == "clipslist")
            {
                tabs = m_Window.ClipsTab;
                return false; // Clips List deletion disabled
            }
            else if (type == "tagslist")
            {

                // Tags lists at positions 0, 1 and 2 are kept; any higher position may be removed.
                caseOK = !(pos == 0 || pos == 1 || pos == 2);

                tabs = m_Window.TagsTab;
            }

            if (tabs == null || !caseOK)
                return false;

            System.Collections.IList apList = null;
            // ItemsSource takes precedence, because WPF does not allow editing Items while an
            // ItemsSource is bound.
            if (tabs.ItemsSource != null)
            {
                apList = tabs.ItemsSource as System.Collections.IList;
            }
            else if (tabs.Items != null)
            {
                apList = tabs.Items;
            }
            if (apList != null)
            {
                if (spoofShortcut || ConfirmationMessageBox("txt_TabWarning", "txt_Delete"))
                {
                    // Items without an ID property are skipped. The break right after Remove is
                    // required, because changing the list invalidates the foreach enumerator.
                    foreach (var item in apList)
                    {
                        System.Reflection.PropertyInfo propertyInfo = item.GetType().GetProperty("ID");
                        if (null != propertyInfo)
                        {
                            index = propertyInfo.GetValue(item, null);
                            if (pos == int.Parse(index.ToString()))
                            {
                                apList.Remove(item);
                                break;
                            }
                        }

                    }
                    // IDs are renumbered even when no item matched pos.
                    this.ReSyncIDOnRemoveTab(pos, type);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Renumbers the lists from pos onward so IDs stay consecutive. Example: after removing
        /// playlist 4 of 7, the lists now at 4 and 5 get IDs 4 and 5.
        /// </summary>
        private void ReSyncIDOnRemoveTab(int pos, string type)
        {
            if (m_Model == null)
                return;

            if (type == "playlist")
            {
                for (int i = pos; i < m_Model.Playlists.Count; ++i)
                {
                    PlaylistModel playlist = m_Model.Playlists[i];
                    if (playlist != null)
                    {
                        // pos advances only for non-null entries, so a null entry takes no ID.
                        playlist.ID = pos++;
                    }
                }
            }
            else if (type == "tagslist")
            {
                for (int i = pos; i < m_Model.TagsCollection.Count; ++i)
                {
                    Tags tagslist = m_Model.TagsCollection[i];
                    if (tagslist != null)
                    {
                        tagslist.ID = pos++;
                        // Tags lists still named UNTITLED are renamed with their ID minus 2, e.g.
                        // ID 5 becomes UNTITLED(3).
                        if(tagslist.Name.StartsWith("UNTITLED"))
                            tagslist.Name = string.Format("UNTITLED({0})", tagslist.ID - 2);
                    }
                }
            }
        }

        /// <summary>
        /// Shows a modal confirmation dialog built from window resources, with Cancel as the cancel
        /// button and the confirm text as the default button. The result is true only when the
        /// confirm button is clicked.
        /// </summary>
        private bool ConfirmationMessageBox(string messageKey, string confirmKey)
        {
            var aDialog = new CustomizableDialog() { Focusable = true, Dialog_Title = { Content = m_Window.Resources["txt_ProductName"] as string }, Dialog_Message = { TextWrapping = TextWrapping.NoWrap, Text = m_Window.Resources[messageKey] as string } };
            aDialog.Button_1.Content = m_Window.Resources["txt_Cancel"] as string; aDialog.Button_1.IsCancel = true;
            aDialog.Button_2.Content = m_Window.Resources[confirmKey] as string; aDialog.Button_2.IsDefault = true;
            // Clicking confirm finds the hosting Window and sets DialogResult to true, which
            // closes it. Cancel or closing yields false or null, and both are returned as false.
            aDialog.Button_2.Click += (zender, ee) => ControlsHelper.FindSpecificParentOrTemplatedParentAndDoAction<Window>((FrameworkElement)zender, window => window.DialogResult = true);
            aDialog.Width = 400;
            aDialog.Height = 200;
            aDialog.BorderVisibility = Visibility.Visible;
            aDialog.DialogAlignment = HorizontalAlignment.Left;
            aDialog.Owner = this.m_Window;
            UiUtils.CenterWindowOnPrimary(aDialog);

            var aDResult = aDialog.ShowDialog();
            return aDResult.HasValue ? aDResult.Value : false;
        }

        /// <summary>
        /// Copies the active output's HUD timecode into the last entry of the timecode settings, as
        /// timer 1, the timecode scaled by 1e10 as a 64-bit integer, and the frame rate. Nothing is
        /// written when the timecode equals the value last written.
        /// </summary>
        public void UpdateFC4TimeCodeInfo()
        {
            if (m_Model == null) return;
            int index = m_Model.ActiveOutput;
            HeadsUpDisplayModel hudmodel = m_Model.Output(index).HUD;
            if (hudmodel == null) return;
            if (current_timecode != hudmodel.CurrentItemTimecode)
            {
                // Default entries are added until at least one entry exists.
                while (m_Model.TimeCodeSettings.Entries.Count <= 0)
                {
                    m_Model.TimeCodeSettings.AddDefaultItemToList("Entries", null);
                }
                if (m_Model.TimeCodeSettings.Entries.Count > 0)
                {
                    int last = m_Model.TimeCodeSettings.Entries.Count - 1;
                    // Example: a HUD timecode of 2.5 becomes 25000000000. Convert.ToInt64 rounds
                    // any fractional remainder to the nearest integer.
                    double timecode = hudmodel.CurrentItemTimecode * 1e10;
                    m_Model.TimeCodeSettings.Entries[last].TimerID = 1;
                    m_Model.TimeCodeSettings.Entries[last].Timecode = Convert.ToInt64(timecode);
                    m_Model.TimeCodeSettings.Entries[last].FrameRate = hudmodel.CurrentItemFrameRate;
                }
                current_timecode = hudmodel.CurrentItemTimecode;
            }
        }

        #region Shortcut commands

        /// <summary>
        /// These prefixes register prev_loop and prog_loop, which GetOutputIndexForShortcut maps to
        /// outputs 0 and 1.
        /// </summary>
        private static string[] ms_switcherShortcutPrefixesForOutputs = new string[] { "prev", "prog" };

        /// <summary>
        /// prev or out1 gives 0 and prog or out2 gives 1. Any other name, including other outN
        /// prefixes, also gives 0.
        /// </summary>
        public static int GetOutputIndexForShortcut(string shortcutName)
        {
            int index = 0;
            if (shortcutName.StartsWith("prev") || shortcutName.StartsWith("out1"))
            {
                index = 0;
            }
            else if (shortcutName.StartsWith("prog") || shortcutName.StartsWith("out2"))
            {
                index = 1;
            }

            return index;
        }

        /**
         * The shortcut prefixes for the outputs.
         */
        public static string[] SwitcherShortcutPrefixesForOutputs
        {
            get
            {
                return ms_switcherShortcutPrefixesForOutputs;
            }
        }

        /**
         * Init the shortcut registry
         */
        void initialized()
        {
            // Each call binds a shortcut name to its handler, so names here must match those the
            // shortcut system fires. ext, net1 and gpi share one handler, which tells them apart
            // by name.
            var shortcuts = Components.UI.Shortcuts.Shortcuts.GetShortcuts();
            // view section, collection open id
            shortcuts.AttachToShortcut("select-collection", OnSelectCollectionTriggered);

            // view section, tag, id
            shortcuts.AttachToShortcut("select-tags-collection", OnSelectTagsCollectionTriggered);

            // clips section, play clip with id
            shortcuts.AttachToShortcut("play-clip-with-id", OnPlayClipWithIDTriggered);

            // out section, loop
            foreach (var prefix in SwitcherShortcutPrefixesForOutputs)
            {
                // Registers prev_loop and prog_loop on the shared toggle handler.
                shortcuts.AttachToShortcut(prefix + "_loop", OnToggleLoopTriggered);
            }

            // ext section, received external shortcuts from macro
            shortcuts.AttachToShortcut("ext", OnExternalMacroShortcutTriggered);
            shortcuts.AttachToShortcut("net1", OnExternalMacroShortcutTriggered);
            shortcuts.AttachToShortcut("gpi", OnExternalMacroShortcutTriggered);

            // tabs, import
            shortcuts.AttachToShortcut("import_file_clipslist", OnImportFileClipslistTriggered);
            shortcuts.AttachToShortcut("import_file_playlist", OnImportFilePlaylistTriggered);
            shortcuts.AttachToShortcut("import_file_music", OnImportFileMusicTriggered);

            // new tab
            shortcuts.AttachToShortcut("add_new_tab", OnAddNewTabShortcutTriggered);

            // delete tab
            shortcuts.AttachToShortcut("delete_tab", OnDeleteTabShortcutTriggered);

            // add record clip items to clips/playlists tabs
            shortcuts.AttachToShortcut("add_to_clips_tab", OnAddClipsToTabTriggered);

            // add record clip items to clips/playlists tabs
            shortcuts.AttachToShortcut("add_to_playlist_tab", OnAddClipsToTabTriggered);

            // go to tab
            shortcuts.AttachToShortcut("goto_clip_tab", OnGotoTabTriggered);

            // go to tab
            shortcuts.AttachToShortcut("goto_playlist_tab", OnGotoTabTriggered);

            // grab still
            shortcuts.AttachToShortcut("grab_still", OnGrabStillShortcutTriggered);

            // set item property
            shortcuts.AttachToShortcut("set_item_prop", OnSetItemPropTriggered);

            // move item
            shortcuts.AttachToShortcut("move_item", OnMoveItemTriggered);

            // delete item(s)
            shortcuts.AttachToShortcut("delete_item", OnDeleteItemTriggered);

            // Output shortcuts (per-output)
            for (int i = 0; i < m_Model.NumOutputs; ++i)
            {
                // Per-output names run out1_, out2_ and so on for each output that exists now. The
                // handlers recover the output index from the name.
                string prefix = "out" + (i + 1) + "_";

                // play clip with id
                shortcuts.AttachToShortcut(prefix + "clip_select", OnOutputClipSelectTriggered);

                // clip move id
                shortcuts.AttachToShortcut(prefix + "clip_move", OnOutputClipMoveTriggered);

                // position/play
                shortcuts.AttachToShortcut(prefix + "position_play", OnOutputPositionPlayTriggered);

                // jog
                shortcuts.AttachToShortcut(prefix + "jog", OnOutputJogTriggered);
            }

            // set/disable autoplay for airsend
            shortcuts.AttachToShortcut("set_airsend_autoplay", OnSetAirsendAutoplayTriggered);
        }

        /**
         * Called when 'select-collection' is triggered.
         */
        void OnSelectCollectionTriggered(object sender, ShortcutEventArgs e)
        {
            // The value must be a boxed int. It switches the active output's list in clips or
            // playlist mode only, ignoring indices at or past the end; other modes ignore the
            // shortcut.
            if (m_Model == null) return;
            if (!(e.Value is int)) return;
            int index = (int)e.Value;
            OutputModel active = m_Model.Output(m_Model.ActiveOutput);
            OutputModel.Mode mode = active.ActiveMode;
            if (mode == OutputModel.Mode.eClips)
            {
                ObservableCollection<ClipsModel> clips = m_Model.Clips;
                if (index < clips.Count)
                {
                    active.Clips = clips[index];
                }
            }
            else if (mode == OutputModel.Mode.ePlaylist)
            {
                ObservableCollection<PlaylistModel> playlists = m_Model.Playlists;
                if (index < playlists.Count)
                {
                    active.Playlist = playlists[index];
                }
            }
        }

        /**
         * Called when 'select-tags-collection' is triggered.
         */
        void OnSelectTagsCollectionTriggered(object sender, ShortcutEventArgs e)
        {
            // Switches the window's current tag set; a non-int value or an index past the end is
            // ignored.
            if (m_Window == null || m_Model == null) return;
            if (!(e.Value is int)) return;

            int index = (int)e.Value;

            if (m_Model.TagsCollection != null && index < m_Model.TagsCollection.Count)
            {
                m_Window.CurrentTag = m_Model.TagsCollection[index];
            }
        }

        /**
         * Called when 'play-clip-with-id' is triggered.
         */
        void OnPlayClipWithIDTriggered(object sender, ShortcutEventArgs args)
        {
            // The camera defaults to the first recorded input, or 0 when none is recorded. It is
            // replaced by the camera argument only if the window reports that camera as recording.
            if (m_Window == null || m_Model == null || m_Controller == null) return;
            string itemId = args.GetValue("id") as string;
            if (string.IsNullOrEmpty(itemId)) return;
            // Get CLIP either default or provided (CIDn) input
            int camera = m_Window.RecordedInputs.Count > 0 ? m_Window.RecordedInputs[0] : 0;
            // The 'as int?' cast succeeds only for a boxed int, so other numeric types read as no
            // camera argument.
            int? inputargs = args.GetValue("camera") as int?;
            if (inputargs != null && m_Window.IsRecordingCamera((int)inputargs))
            {
                camera = (int)inputargs;
            }
            int listIndex, clipIndex;
            // The two-out lookup is used, so any camera part in the id text is ignored. The clip
            // is then switched in the same way as in SelectOnOutput, but on the active output, and
            // playback starts.
            if (FindClipWithID(itemId, out listIndex, out clipIndex))
            {
                Clip clip = m_Model.Clips[listIndex][clipIndex];
                PlaybackController playerController = m_Controller.GetActivePlaya();
                playerController.IgnoreRenders = true;

                OutputModel outputModel = m_Model.Output(m_Model.ActiveOutput);
                outputModel.ActiveMode = OutputModel.Mode.eClips;
                outputModel.Clips = m_Model.Clips[listIndex];
                m_Window.SelectClip(clip, camera);

                playerController.IgnoreRenders = false;
                playerController.RenderClip(clip, clip.IsNative ? camera : -1);
                playerController.Play(true);
            }
        }

        /**
         * Called when '*_loop' is triggered.
         */
        void OnToggleLoopTriggered(object sender, ShortcutEventArgs args)
        {
            // Applies to the player of the output named by the shortcut prefix.
            if (m_Controller == null) return;
            PlaybackController playa = m_Controller.Playa(GetOutputIndexForShortcut(args.ShortcutName));
            if (playa == null) return;

            bool loop;
            // A bool value sets loop explicitly; any other value toggles the current setting.
            if (args.Value is bool)
            {
                loop = (bool)args.Value;
            }
            else
            {
                loop = !playa.GetLoop();
            }
            playa.SetLoop(loop);
            // The shared loop state shows the active output's player, which need not be the player
            // just changed.
            Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState("loop", m_Controller.GetActivePlaya().GetLoop());
        }

        /**
         * Called when 'ext' is triggered.
         */
        void OnExternalMacroShortcutTriggered(object sender, ShortcutEventArgs args)
        {
            // Only a value whose exact type is Dictionary<string, object> is forwarded. Each pair
            // becomes an attribute on an <ext> element.
            if (args.Value != null && args.Value.GetType() == typeof(Dictionary<string, object>))
            {
                var xml = new XElement("ext");
                foreach (var kv in (Dictionary<string, object>)args.Value)
                {
                    // SetAttributeValue with a null value removes the attribute, so null entries
                    // are left out.
                    xml.SetAttributeValue(kv.Key, kv.Value);
                }
                using (Xml sendXML = new Xml(xml.ToString()))
                {
                    // The XML is sent to the channel that matches the shortcut name, ignoring
                    // case; any other name sends nothing.
                    if (string.Equals(args.ShortcutName, "net1", StringComparison.OrdinalIgnoreCase))
                        sendXML.Send("rs_recv|0:command");
                    else if (string.Equals(args.ShortcutName, "gpi", StringComparison.OrdinalIgnoreCase))
                        sendXML.Send("gpi|0:command");
                    else if (string.Equals(args.ShortcutName, "ext", StringComparison.OrdinalIgnoreCase))
                        sendXML.Send("macroext|0:command");
                }
            }
        }

        void OnImportFileClipslistTriggered(object sender, ShortcutEventArgs e)
        {
            // The value is a '|'-joined path list, as produced by JoinStringWithDelimeter.
            if (e.Value is string)
            {
                string filesPath = e.Value.ToString();
                if (!string.IsNullOrEmpty(filesPath))
                {
                    // Empty segments are dropped; the remaining paths are imported into the
                    // window's current clips model.
                    string[] files = filesPath.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    if (files == null || files.Length == 0)
                        return;
                    this.m_Window.GetCurrentClipsModel().import_clips(new ArrayList(files), false);
                }

            }
        }

        /// <summary>
        /// Same as the clips-list import, but the files go into the window's current playlist
        /// model.
        /// </summary>
        void OnImportFilePlaylistTriggered(object sender, ShortcutEventArgs e)
        {
            if (e.Value is string)
            {
                string filesPath = e.Value.ToString();
                if (!string.IsNullOrEmpty(filesPath))
                {
                    string[] files = filesPath.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    if (files == null || files.Length == 0)
                        return;
                    this.m_Window.GetCurrentPlaylistModel().import_clips(new ArrayList(files), false);
                }
            }
        }

        void OnImportFileMusicTriggered(object sender, ShortcutEventArgs e)
        {
            // Finds the music file model for the path and imports it through the music controller
            // if it is not yet imported. It is then set as the current playlist's music track
            // either way.
            if (m_Model == null || m_Controller == null || m_Window == null)
                return;

            if (e.Value is string)
            {
                string filesPath = e.Value.ToString();
                if (!string.IsNullOrEmpty(filesPath))
                {
                    MusicFileModel m = this.m_Model.GetMusicFileModel(filesPath, false);
                    if (m == null)
                        return;
                    if (!m.Imported)
                        this.m_Controller.GetMusicController().Import(new string[] { filesPath });
                    m_Window.GetCurrentPlaylistModel().MusicTrack.FileModel = m;
                }
            }
        }

        void OnAddNewTabShortcutTriggered(object sender, ShortcutEventArgs e)
        {
            // Adds a playlist or tags list and names the last element with tab_name, which may be
            // null; other types do nothing.
            if (m_Model == null) return;

            string tabType = e.GetValue("type") as string;
            if (string.IsNullOrEmpty(tabType)) return;

            string tabName = e.GetValue("tab_name") as string;

            if (tabType == "playlist")
            {
                m_Model.AddNewPlaylist();
                int count = m_Model.Playlists.Count;
                PlaylistModel pm = m_Model.Playlists[count - 1];
                if (pm != null) pm.Name = tabName;
            }
            else if (tabType == "tagslist")
            {
                m_Model.AddNewTagsList();
                int count = m_Model.TagsCollection.Count;
                Tags t = m_Model.TagsCollection[count - 1];
                if (t != null) t.Name = tabName;
            }
        }

        void OnDeleteTabShortcutTriggered(object sender, ShortcutEventArgs e)
        {
            // The lists of the given type are counted to check tab_index. A missing or
            // out-of-range index stays -1, which RemoveTab rejects.
            if (m_Model == null) return;

            string tabType = e.GetValue("type") as string;
            if (string.IsNullOrEmpty(tabType)) return;

            int index = -1;

            int count = -1;
            if (tabType == "clipslist")
            {
                count = m_Model.Clips.Count;
            }
            else if (tabType == "playlist")
            {
                count = m_Model.Playlists.Count;
            }
            else if (tabType == "tagslist")
            {
                count = m_Model.TagsCollection.Count;
            }

            int? tab_index = e.GetValue("tab_index") as int?;
            if (tab_index != null && tab_index >= 0 && tab_index < count)
            {
                index = tab_index.Value;
            }

            // spoofShortcut is true, so the confirmation dialog is skipped.
            m_Controller.Ops.RemoveTab(index, tabType, true);
        }

        /// <summary>
        /// Copies items by '|'-separated ids into a clip list or a playlist. Clip-list targets need
        /// a "type" argument; "playlist" means the ids name clips to add to a playlist. A tab index
        /// that is missing or out of range copies nothing.
        /// </summary>
        void OnAddClipsToTabTriggered(object sender, ShortcutEventArgs e)
        {
            if (m_Model == null) return;

            bool toPlaylist = (e.ShortcutName == "add_to_playlist_tab" ? true : false);

            int index = -1;
            // The bounds come from the playlists when the shortcut is add_to_playlist_tab or type
            // is "playlist"; otherwise they come from the clip lists.
            int count = toPlaylist || (e.GetValue("type") as string) == "playlist" ? m_Model.Playlists.Count : m_Model.Clips.Count;

            int? tab_index = e.GetValue("tab_index") as int?;
            if (tab_index != null && tab_index >= 0 && tab_index < count)
            {
                index = tab_index.Value;
            }
            if (index < 0) return;

            string item_id = e.GetValue("item_id") as string;
            if (string.IsNullOrEmpty(item_id)) return;

            // Each '|'-separated part is one item id, e.g. "1-7|1-8-2".
            string[] itemIDs = item_id.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (itemIDs == null) return;

            string type = e.GetValue("type") as string;
            if (string.IsNullOrEmpty(type) && !toPlaylist) return;


            if (!toPlaylist)
            {
                this.CopyToClipsWithID(index, itemIDs, (type == "playlist"));
            }
            else
            {
                this.CopyToPlaylistWithID(index, itemIDs);
            }
        }

        void OnGotoTabTriggered(object sender, ShortcutEventArgs e)
        {
            // The value's string form is parsed and applied directly as the tab control's
            // SelectedIndex.
            if (m_Model == null || m_Window == null) return;

            bool isPlaylist = (e.ShortcutName == "goto_playlist_tab" ? true : false);
            int index = int.Parse(e.Value.ToString());

            if (isPlaylist)
            {
                TabControl control = theWindow.PlaylistTab;
                if (control != null)
                {
                    control.SelectedIndex = index;
                }
            }
            else
            {
                TabControl control = theWindow.ClipsTab;
                if (control != null)
                {
                    control.SelectedIndex = index;
                }
            }
        }

        void OnGrabStillShortcutTriggered(object sender, ShortcutEventArgs e)
        {
            if (m_Controller == null) return;
            m_Controller.GrabStill();
        }

        void OnOutputClipSelectTriggered(object sender, ShortcutEventArgs e)
        {
            // The value is the id text for SelectOnOutput, on the output named by the shortcut
            // prefix.
            string itemId = e.Value as string;
            if (string.IsNullOrEmpty(itemId)) return;
            SelectOnOutput(itemId, GetOutputIndexForShortcut(e.ShortcutName));
        }

        void OnOutputClipMoveTriggered(object sender, ShortcutEventArgs e)
        {
            // The value must be a boxed int giving the signed number of items to skip.
            int? prop = e.Value as int?;
            if (prop == null) return;
            SkipOutput(prop.Value, GetOutputIndexForShortcut(e.ShortcutName));
        }

        void OnOutputPositionPlayTriggered(object sender, ShortcutEventArgs e)
        {
            // Either argument alone is enough. Both must be boxed doubles, so an integer argument
            // reads as absent.
            double? position = e.GetValue("position") as double?;
            double? speed = e.GetValue("speed") as double?;
            if (position != null || speed != null)
            {
                this.PositionPlayOutput(position, speed, GetOutputIndexForShortcut(e.ShortcutName));
            }
        }

        void OnOutputJogTriggered(object sender, ShortcutEventArgs e)
        {
            // The value must be a boxed double giving the jog distance.
            double? prop = e.Value as double?;
            if (prop == null) return;
            JogOutput(prop.Value, GetOutputIndexForShortcut(e.ShortcutName));
        }

        void OnSetAirsendAutoplayTriggered(object sender, ShortcutEventArgs e)
        {
            // Only a boxed bool changes the autoplay setting.
            bool? value = e.Value as bool?;
            if (value != null && SerializedSettings.Instance != null)
            {
                SerializedSettings.Instance.AirPlayAutoPlay = value.Value;
            }
        }

        void OnSetItemPropTriggered(object sender, ShortcutEventArgs e)
        {
            // Sets a named property on clips-list or playlist items: on the item given by item_id,
            // or otherwise on every selected item in the active grid. prop may carry an index
            // suffix such as Aliases[1], which FindPropertyInfo resolves.
            if (m_Model == null || m_Window == null) return;
            string type = e.GetValue("type") as string;
            if (string.IsNullOrEmpty(type) || (type != "clipslist" && type != "playlist")) return;

            string prop = e.GetValue("prop") as string;
            if (string.IsNullOrEmpty(prop)) return;

            object value = e.GetValue("value");
            if (value == null) return;

            string itemId = e.GetValue("item_id") as string;
            ClipsModel clipsModel = null;
            List<Clip> clipsList = null;
            PlaylistModel playlistModel = null;
            List<PlayListItem> playlists = null;
            int numItemsAffected = 0;

            string[] props = new string[] { prop };
            object[] values = new object[] { value };

            // For playlists, TransitionIndex expands into seven transition properties taken from
            // the window's transition at that index. An unconvertible value or an unknown index
            // aborts the whole call.
            if (type == "playlist" && prop == "TransitionIndex")
            {
                // special case, set of transition properties
                try
                {
                    int value1 = (int)Convert.ChangeType(value, typeof(int));
                    bool isOverlay = false;
                    string name = null;
                    string effect = null;
                    string effectAudio = null;
                    string effectReverseAudio = null;
                    double defaultLength = 0.0f;
                    double multiplier = 0.0f;
                    if (!m_Window.GetPlaylistTransitionAtIndex(value1, ref isOverlay, ref name, ref effect, ref effectAudio, ref effectReverseAudio, ref defaultLength, ref multiplier))
                    {
                        return;
                    }
                    props = new string[] { "UseTransition", "TransitionName", "TransitionEffectPath", "EffectAudioFilePath", "EffectReverseAudioFilePath", "TransitionDefaultLength", "TransitionMultiplier" };
                    values = new object[] { isOverlay, name, effect, effectAudio, effectReverseAudio, defaultLength, multiplier };
                }
                catch
                {
                    return;
                }
            }
            else if (type == "clipslist" && prop == "ID")
            {
                // Clip IDs cannot be set through this shortcut.
                return;
            }

            {
                // Properties are applied one at a time. With an id, the item is looked up again
                // for each property, while the selected items are fetched once and reused.
                for (int ip = 0; ip < props.Length; ++ip)
                {
                    string propertyName = props[ip];
                    value = values[ip];
                    if (!string.IsNullOrEmpty(itemId))
                    {
                        // id provided, find
                        switch (type)
                        {
                            case "clipslist":
                                SetClipItemProperty(itemId, propertyName, value, ref clipsModel);
                                break;
                            case "playlist":
                                SetPlaylistItemProperty(itemId, propertyName, value, ref playlistModel);
                                break;
                        }
                        numItemsAffected = Math.Max(numItemsAffected, 1);
                    }
                    else
                    {
                        // no id provide, proceed with selected items
                        switch (type)
                        {
                            case "clipslist":
                                if (clipsList == null) clipsList = m_Window.GetSelectedDataGridItems<Clip, ClipsModel>(ref clipsModel);
                                clipsList.ForEach(o => { ++numItemsAffected; SetItemProperty(o, propertyName, value); });
                                break;
                            case "playlist":
                                if (playlists == null) playlists = m_Window.GetSelectedDataGridItems<PlayListItem, PlaylistModel>(ref playlistModel);
                                playlists.ForEach(o => { ++numItemsAffected; SetItemProperty(o, propertyName, value); });
                                break;
                        }
                        numItemsAffected = Math.Max(numItemsAffected, numItemsAffected);
                    }
                }
            }

            // Only playlist edits refresh outputs. playlistModel is set either by
            // SetPlaylistItemProperty or by the selection lookup, and only outputs currently
            // showing that playlist in playlist mode get RefreshProject.
            if (playlistModel != null)
            {
                // need to invalidate project outputs that use modified playlist
                playlistModel.UpdateEndsAt();
                for (int out_num = 0; out_num < m_Model.NumOutputs; ++out_num)
                {
                    OutputModel outm = m_Model.Output(out_num);
                    if (outm.ActiveMode == OutputModel.Mode.ePlaylist && outm.Playlist == playlistModel)
                    {
                        m_Controller.Playa(out_num).RefreshProject();
                    }
                }
            }
        }

        void OnMoveItemTriggered(object sender, ShortcutEventArgs e)
        {
            // Moves the selected playlist rows to row pos by running the grid's drag-and-drop
            // transfer. Moves by id, and clip-list moves, do nothing.
            if (m_Window == null) return;
            string type = e.GetValue("type") as string;
            if (string.IsNullOrEmpty(type)) return;

            object posArg = e.GetValue("pos");
            if (posArg == null) return;
            int pos;
            try
            {
                // pos may be any value convertible to int, e.g. the string "3"; a failed
                // conversion ends the call.
                if (posArg.GetType() != typeof(int))
                    pos = (int)Convert.ChangeType(posArg, typeof(int));
                else
                    pos = (int)posArg;
            }
            catch
            {
                return;
            }

            string itemId = e.GetValue("item_id") as string;

            if (!string.IsNullOrEmpty(itemId))
            {
                // id provided, find
                switch (type)
                {
                    case "clipslist":
                        // currently not supported since Clips moves to PGM/PRV 
                        break;
                    case "playlist":
                        // currently not supported
                        break;
                }
            }
            else
            {
                // no id provide, proceed with selected items
                ReplayDataGrid grid = null;
                switch (type)
                {
                    case "clipslist": break;
                    case "playlist": grid = m_Window.GetSelectedDataGrid<PlayListItem>(); break;
                }
                // pos is clamped to 0..Count-1, so -5 becomes 0 and 99 in a 10-row grid becomes 9.
                if (grid != null && grid.Items.Count > 0)
                {
                    if (pos < 0) pos = 0;
                    else if (pos >= grid.Items.Count) pos = grid.Items.Count - 1;
                    // A row that is out of view may have no container yet, so the grid scrolls to
                    // it and asks again; the result may still be null.
                    DataGridRow dgrow = grid.ItemContainerGenerator.ContainerFromIndex(pos) as DataGridRow;
                    if (dgrow == null)
                    {
                        grid.ScrollIntoView(grid.Items[pos]);
                        dgrow = grid.ItemContainerGenerator.ContainerFromIndex(pos) as DataGridRow;
                    }
                    ReplayDataGrid.DragDropData dragFrom = grid.GetDragDropData(true);
                    if (dragFrom != null)
                    {
                        grid.TransferData(dragFrom, dgrow, null, false);
                    }
                }
            }
        }

        void OnDeleteItemTriggered(object sender, ShortcutEventArgs e)
        {
            // With an id, deletes the clip with that clip ID or the playlist item at that
            // position. Without one, removes every selected item of that type from the active grid
            // and moves focus afterwards.
            if (m_Window == null) return;
            string type = e.GetValue("type") as string;
            if (string.IsNullOrEmpty(type)) return;

            string itemId = e.GetValue("item_id") as string;
            if (!string.IsNullOrEmpty(itemId))
            {
                // id provided, find
                switch (type)
                {
                    case "clipslist":
                        DeleteClipItem(itemId);
                        break;
                    case "playlist":
                        DeletePlaylistItem(itemId);
                        break;
                }
            }
            else
            {
                // no id provided, proceed with selected items
                int numItemsAffected = 0;
                int numItemsSelected = 0;
                int preFirstSelectedIndex = -1;
                switch (type)
                {
                    case "clipslist":
                        {
                            ClipsModel clipsModel = null;
                            // Selection info is read before removal, while the selection still
                            // exists.
                            int firstSelectedIndex = m_Window.GetSelectedDataGridSelectionIndex<Clip>(ref numItemsSelected, ref preFirstSelectedIndex);
                            m_Window.GetSelectedDataGridItems<Clip, ClipsModel>(ref clipsModel)
                                                    .ForEach(o => { ++numItemsAffected; clipsModel.Remove(o); });
                            // Example: numItemsSelected 10, 3 items removed and first selected
                            // index 8 put focus at min(6, 8) = 6.
                            m_Window.ResetSelectedDataGridFocus<Clip>(Math.Min(numItemsSelected - numItemsAffected - 1, firstSelectedIndex), preFirstSelectedIndex);
                        }
                        break;
                    case "playlist":
                        {
                            PlaylistModel playlistModel = null;
                            int firstSelectedIndex = m_Window.GetSelectedDataGridSelectionIndex<PlayListItem>(ref numItemsSelected, ref preFirstSelectedIndex);
                            m_Window.GetSelectedDataGridItems<PlayListItem, PlaylistModel>(ref playlistModel)
                                                    .ForEach(o => { ++numItemsAffected; playlistModel.Remove(o); });
                            m_Window.ResetSelectedDataGridFocus<PlayListItem>(Math.Min(numItemsSelected - numItemsAffected - 1, firstSelectedIndex), preFirstSelectedIndex);
                        }
                        break;
                }
            }
        }

        #endregion Shortcut commands

        #region Mcaro related

        public void SetClipItemProperty(string id, string propertyName, object value, ref ClipsModel modelUsed)
        {
            // Parses list-clipID, picks that clip list (or the active output's list when listId is
            // negative) and sets the property on the first clip with that ID. modelUsed reports
            // the list used, or null when parsing fails or the list index is out of range; it is
            // set even when no clip matches.
            modelUsed = null;
            int listId, itemId;
            if (!ParseItemIdText(id, out listId, out itemId))
            {
                return;
            }

            OutputModel outputModel = m_Model.Output(m_Model.ActiveOutput);

            // The list's position in m_Model.Clips is looked up here, and is -1 if the output's
            // list is not among them.
            if (listId < 0)
            {
                modelUsed = outputModel.Clips;
                listId = m_Model.Clips.IndexOf(modelUsed);
            }
            else if (0 <= listId && listId < m_Model.Clips.Count)
            {
                modelUsed = m_Model.Clips[listId];
            }

            if (modelUsed == null) return;

            for (int i = 0; i < modelUsed.Count; ++i)
            {
                 if (modelUsed[i].ID == itemId)
                 {
                     SetItemProperty(modelUsed[i], propertyName, value);
                     break;
                 }
            }
        }

        public void SetPlaylistItemProperty(string id, string propertyName, object value, ref PlaylistModel modelUsed)
        {
            // Works like SetClipItemProperty, but the item part is a position: "2-0" is the first
            // item of playlist 2.
            modelUsed = null;
            int listId, itemId;
            if (!ParseItemIdText(id, out listId, out itemId))
            {
                return;
            }

            OutputModel outputModel = m_Model.Output(m_Model.ActiveOutput);

            if (listId < 0)
            {
                modelUsed = outputModel.Playlist;
            }
            else if (0 <= listId && listId < m_Model.Playlists.Count)
            {
                modelUsed = m_Model.Playlists[listId];
            }

            if (modelUsed == null) return;

            // An out-of-range position changes nothing, but modelUsed is still returned, so the
            // caller still refreshes that playlist.
            if (!(0 <= itemId && itemId < modelUsed.Count))
            {
                return;
            }

            SetItemProperty(modelUsed[itemId], propertyName, value);
        }

        /// <summary>
        /// Both Clip and PlayListItem go through here, so both implement IDataErrorInfo. After a
        /// successful set, the item's indexer is read for that property name.
        /// </summary>
        public void SetItemProperty<T>(T item, string propertyName, object value) where T : IDataErrorInfo
        {
            if (!SetProperty(item, propertyName, value))
            {
                return;
            }
            string error_string = item[propertyName];
        }

        /// <summary>
        /// Resolves "Name" or "Name[n]". A plain name returns the public property of obj's type.
        /// With an index and a property type that implements IList, obj becomes the list itself and
        /// propertyInfo becomes its Item indexer, so callers index it with n.
        /// </summary>
        private bool FindPropertyInfo(ref object obj, string propertyName, out PropertyInfo propertyInfo, out Type propertyType, out int index)
        {
            propertyInfo = null;
            propertyType = null;
            index = -1;

            if (propertyName.EndsWith("]"))
            {
                // Group 1 is everything before the final [digits] and group 2 is the digits:
                // "Tags[10]" gives name Tags and index 10. Non-digit brackets fail.
                Match m = Regex.Match(propertyName, @"(.*)\[(\d+)\]$");
                if (!m.Success ||
                    m.Groups.Count != 3 ||
                    !int.TryParse(m.Groups[2].Value, out index) || index < 0)
                {
                    return false;
                }
                propertyName = m.Groups[1].Value;
            }

            propertyInfo = obj.GetType().GetProperty(propertyName);
            if (propertyInfo == null)
            {
                return false;
            }

            propertyType = propertyInfo.PropertyType;
            // A plain name, or an indexed name whose property is not an IList, returns here. In
            // the second case SetValue and GetValue get an index argument the property does not
            // take, which throws and is reported as false.
            if (index < 0 || !typeof(IList).IsAssignableFrom(propertyType))
            {
                return true;
            }

            try
            {
                // The list type's own Item indexer is preferred, and IList's indexer is the
                // fallback. Arrays expose no public Item, so they use IList's indexer.
                PropertyInfo itemInfo = propertyType.GetProperty("Item");
                if (itemInfo == null)
                {
                    itemInfo = typeof(IList).GetProperty("Item");
                    if (itemInfo == null)
                    {
                        return false;
                    }
                }
                var itemParameterInfo = itemInfo.GetIndexParameters();
                // obj is swapped for the list instance here, which is why it is passed by ref:
                // callers then read or write the list, not the owner.
                obj = propertyInfo.GetValue(obj, null);
                propertyInfo = itemInfo;
                // The element type comes from the array type when there is one, e.g. string[]
                // gives string; otherwise it is the indexer's own type.
                propertyType = (propertyType.HasElementType) ? propertyType.GetElementType() : itemInfo.PropertyType;
            }
            catch (Exception e)
            {
                FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(string.Format("FindPropertyInfo exception caught: {0}\nStack Trace: {1}", e.Message, e.StackTrace));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets a property found by FindPropertyInfo, converting the value when its runtime type
        /// differs from the property type. Any failure, including a null value, ends as false.
        /// </summary>
        public bool SetProperty(object obj, string propertyName, object value)
        {
            PropertyInfo propertyInfo;
            Type propertyType;
            int index;
            if (!FindPropertyInfo(ref obj, propertyName, out propertyInfo, out propertyType, out index))
            {
                return false;
            }

            if (!propertyInfo.CanWrite)
            {
                return false;
            }

            try
            {
                // Example: the text "1.5" into a double property, or a long into an int.
                // ChangeType uses the current culture for text, and a value that is not
                // IConvertible is logged before ChangeType throws.
                if (propertyType != value.GetType())
                {
                    if (!(value is IConvertible))
                    {
                        FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(string.Format("SetProperty value is not of IConvertible type: {0}={1} ({2})", propertyName, value.ToString(), value.GetType().ToString()));
                    }
                    value = Convert.ChangeType(value, propertyType);
                }
                // An index array is passed only for list elements resolved by FindPropertyInfo.
                propertyInfo.SetValue(obj, value, (index < 0) ? null : new object[] { index });
            }
            catch (Exception e)
            {
                FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(string.Format("SetProperty exception caught: {0}\nStack Trace: {1}", e.Message, e.StackTrace));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads a property in the same way as SetProperty writes one, but without conversion, so
        /// value keeps the property's own type. value stays null on any failure.
        /// </summary>
        public bool GetProperty(object obj, string propertyName, out object value)
        {
            value = null;
            PropertyInfo propertyInfo;
            Type propertyType;
            int index;
            if (!FindPropertyInfo(ref obj, propertyName, out propertyInfo, out propertyType, out index))
            {
                return false;
            }

            if (!propertyInfo.CanRead)
            {
                return false;
            }

            try
            {
                value = propertyInfo.GetValue(obj, (index < 0) ? null : new object[] { index });
            }
            catch (Exception e)
            {
                FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput(string.Format("SetProperty exception caught: {0}\nStack Trace: {1}", e.Message, e.StackTrace));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Removes the first clip in the chosen list whose ID matches the item part; if none
        /// matches, nothing is removed.
        /// </summary>
        public void DeleteClipItem(string id)
        {
            int listId, itemId;
            if (!ParseItemIdText(id, out listId, out itemId))
            {
                return;
            }

            ClipsModel modelUsed = null;
            OutputModel outputModel = m_Model.Output(m_Model.ActiveOutput);

            if (listId < 0)
            {
                modelUsed = outputModel.Clips;
                
            }
            else if (0 <= listId && listId < m_Model.Clips.Count)
            {
                modelUsed = m_Model.Clips[listId];
            }

            if (modelUsed == null) return;

            for (int i = 0; i < modelUsed.Count; ++i)
            {
                if (modelUsed[i].ID == itemId)
                {
                    modelUsed.RemoveAt(i);
                    break;
                }
            }
        }


        /// <summary>
        /// The item part is a position, so "1-0" removes the first item of playlist 1. Out-of-range
        /// positions are ignored.
        /// </summary>
        public void DeletePlaylistItem(string id)
        {
            int listId, itemId;
            if (!ParseItemIdText(id, out listId, out itemId))
            {
                return;
            }

            PlaylistModel modelUsed = null;
            OutputModel outputModel = m_Model.Output(m_Model.ActiveOutput);

            if (listId < 0)
            {
                modelUsed = outputModel.Playlist;
            }
            else if (0 <= listId && listId < m_Model.Playlists.Count)
            {
                modelUsed = m_Model.Playlists[listId];
            }

            if (modelUsed == null || itemId < 0 || itemId >= modelUsed.Count) return;

            modelUsed.RemoveAt(itemId);
        }

        #endregion Mcaro related

        #region Publishing related

        /// <summary>
        /// A single publish window, created in InitializePublishing and shown again each time it is
        /// opened.
        /// </summary>
        PublishBinWindow m_PublishingWindow;

        /// <summary>
        /// Creates the publish window centred on the primary display and sets the two toggle
        /// buttons from the current processing state. It then subscribes the buttons and the error
        /// indicator to PublishingServices events.
        /// </summary>
        private void InitializePublishing()
        {
            // this gets the center of the primary screen
            int wndTop = DisplayManager.PrimaryDisplay.CurrentDisplayMode.Top;
            int wndLeft = DisplayManager.PrimaryDisplay.CurrentDisplayMode.Left;
            const int wndWidth = 796;
            const int wndHeight = 396;

            // hScreenCenter ends up as the window's top and vScreenCenter as its left, despite
            // their names. Example: a 1920x1080 display at 0,0 gives top 540 - 198 = 342 and left
            // 960 - 398 = 562.
            float hScreenCenter = wndTop + (DisplayManager.PrimaryDisplay.CurrentDisplayMode.Height / 2);
            float vScreenCenter = wndLeft + (DisplayManager.PrimaryDisplay.CurrentDisplayMode.Width / 2);

            hScreenCenter -= (wndHeight / 2);
            vScreenCenter -= (wndWidth / 2);

            Point screenPos = new Point(vScreenCenter, hScreenCenter);

            this.m_PublishingWindow = new PublishBinWindow
            {
                Left = screenPos.X,
                Top = screenPos.Y,
                Width = wndWidth,
                Height = wndHeight,
                AllowsTransparency = false,
                Topmost = false
            };

            // The publish window is owned by the main window here; opening it later may give it a
            // native owner handle instead.
            this.m_PublishingWindow.Owner = App.Current.MainWindow;

            // set the state of the toggle buttons based on the current process state.
            this.m_Window.Publish_Toggle_button.IsChecked = PublishingServices.IsProcessing;
            this.m_Window.Publish_gear.IsChecked = PublishingServices.IsProcessingItems;

            if (this.m_PublishingWindow != null)
                this.m_Window.Publish_Toggle_button.Click += this.m_PublishingWindow.OnPublishButtonClicked;

		
            this.m_Window.Publish_gear_toggle.Click += this.OnPublishGearButtonClicked;

            // Besides InvalidateVisual, the process's main window is redrawn so the gear's checked
            // state appears without waiting for the next paint.
            PublishingServices.ProcessingItemsChanged += (sender, args) =>
            {
                this.m_Window.Publish_gear.IsChecked = PublishingServices.IsProcessingItems;

                this.m_Window.Publish_gear.InvalidateVisual();
                WindowDragger.RedrawWindow(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, IntPtr.Zero, IntPtr.Zero, 0x0400 | 0x0100 | 0x0080 | 0x0001);
            };

            PublishingServices.ProcessingStateChanged += (sender, args) =>
            {
                this.m_Window.Publish_Toggle_button.IsChecked = PublishingServices.IsProcessing;
            };

            PublishingServices.AccountErrorsChanged += (sender, args) =>
           {
               // The visibility change is queued on Dispatcher.CurrentDispatcher, i.e. the
               // dispatcher of whichever thread raises the event.
               Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                {
                    this.m_Window.publish_error_control.Visibility = PublishingServices.HasAccountErrors ? Visibility.Visible : Visibility.Collapsed;
                }));
           };
        }

        /// <summary>
        /// Makes a native window handle the owner of a WPF window. A zero handle leaves ownership
        /// unchanged.
        /// </summary>
        private void SetWindowOwner(IntPtr handle, Window window)
        {
            if (handle != IntPtr.Zero)
            {

                // Sets the non-public _ownerHandle field of WPF's Window by reflection, so this
                // depends on that private field existing.
                typeof(Window).InvokeMember("_ownerHandle", BindingFlags.SetField | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, window,
                    new object[] { handle });
                Window owner = window.Owner;
            }
        }

        /// <summary>
        /// Rebuilds the publish configuration menu each time: an export item, a separator, one item
        /// per account, a default export account when missing, another separator, and a New Preset
        /// submenu of sites. Account changes made from these items save and then call this again.
        /// </summary>
        private void GenerateMenuItems()
        {
            // remove anything that was there since we rebuild each time
            foreach (var item in this.m_Window.PublishConfiguration_menu.Items)
            {
                if (item is MenuItem)
                {
                    (item as MenuItem).Click -= this.OnOpenPublishWindowButtonClicked;
                }
            }
            // After clearing, only the newly built items remain, so the earlier detaching leaves
            // no old handlers on the export item.
            this.m_Window.PublishConfiguration_menu.Items.Clear();

            MenuItem exportMenuItem = new MenuItem()
            {
                Name = "publish_bin",
                Header = LocalizedString.GetStringResource("ExportMediaEllipsis"),
            };

            exportMenuItem.Click += OnOpenPublishWindowButtonClicked;

            this.m_Window.PublishConfiguration_menu.Items.Add(exportMenuItem);

            MenuItem newPreset = new MenuItem()
            {
                Header = LocalizedString.GetStringResource("NewPreset"),
                IsCheckable = false
            };

            this.m_Window.PublishConfiguration_menu.Items.Add(new Separator { IsHitTestVisible = false });

            // The accounts are copied before the loop. Its Count later tells whether any accounts
            // existed before a default one is added.
            List<Account> presetItems = new List<Account>(AccountManager.Accounts);

            foreach (var preset in presetItems) //Account Presets to menu items
            {
                PresetAccountMenuItem presetMenuItem = new PresetAccountMenuItem()
                {
                    DataContext = preset
                };
                presetMenuItem.Margin = new Thickness(-16, -1, -20, -1);
                presetMenuItem.OnConfigureEventHandler = (sender, args) =>
                {
                    // Configure selects the render preset group whose name matches the account's
                    // selected encoding name, if one exists.
                    RenderPresetGroup presetGroup = PublishingServices.RenderPresets.FirstOrDefault(item => item.Name == preset.SelectedEncoding.Name);
                    if (presetGroup != null)
                        preset.SelectedEncodingGroup = presetGroup;
                };
                // The token key is the account ID for web-authenticated sites and the user name
                // otherwise. Afterwards the account is removed, the list is saved and the menu is
                // rebuilt.
                presetMenuItem.OnDeletedEventHandler = (sender, args) =>
                {
                    //Delete the token
                    Site site = SiteManager.Find(preset.SiteID);
                    if (site != null)
                    {
                        // if the site is a regular plugin that uses an embedded web browser to authenticate and this is the last account then delete the stored token.
                        List<Account> modelAccounts = AccountManager.Accounts.Where(item => item.SiteName == site.Name).ToList(); // we are interested in accounts that are for the same site
                        if (site.IsRegularPlugin && modelAccounts.Count == 1)
                        {
                            //Find Site Folder
                            DirectoryInfo dirName = new DirectoryInfo(AssemblyResolver.BaseDirectory);
                            // The plugin folder is BaseDirectory, then a subfolder with
                            // BaseDirectory's own folder name, then the site's AppLocation.
                            string findFolder = System.IO.Path.GetFullPath(System.IO.Path.Combine(AssemblyResolver.BaseDirectory, dirName.Name, site.AppLocation));
                            var plugin = new Plugin();
                            if (site.Metadata.UseWebAuthentication)
                            {
                                plugin.DeleteToken(findFolder, preset.ID.ToString());
                            }
                            else
                            {
                                plugin.DeleteToken(findFolder, preset.UserName);
                            }
                        }
                    }

                    // delete the account
                    AccountManager.Accounts.Remove(preset);
                    PublishingServices.Save();

                    // rebuild the preset menu
                    this.GenerateMenuItems();
                };
                this.m_Window.PublishConfiguration_menu.Items.Add(presetMenuItem);
            }

            //Add "Export Media File" if missing
            var tryFind =  AccountManager.Find(PublishingServices.DefaultExportID);
            bool doesExit = tryFind != null;
            // A default export account is created when there are no accounts or none has
            // DefaultExportID. It is added to AccountManager and saved, and its menu item goes
            // first, or alone when there were no accounts.
            if (presetItems.Count == 0 || !doesExit)
            {
                Account defaultAccount = new Account()
                {
                    PresetName = "Export Media File",
                    IsDefault = true,
                    IsReadOnly = true,
                    ID = PublishingServices.DefaultExportID,
                };
                defaultAccount.RemoteMediaLocation = Path.GetFullPath(DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.eAppData_local_dir) + "/Export");
                defaultAccount.SiteName = "Transcode";
                defaultAccount.SiteID = new Guid("ABF11F03-D5B5-4B85-BCB7-EA4451D95579");
                defaultAccount.IsReadOnly = true;
                defaultAccount.IsAuthenticated = true;
                defaultAccount.IsAuthorized = true;
                defaultAccount.IsDefault = true;
                defaultAccount.RemoteMediaLocation = PublishingServices.DefaultExportLocation;
                defaultAccount.CanSetMediaType = true;
                // The starting encoding is the group named M4V (H.264) with its 5 Mbps entry when
                // both exist. Configure switches to the group named "same as source", ignoring
                // case.
                defaultAccount.SelectedEncodingGroup = PublishingServices.RenderPresets.Where(rPreset => rPreset != null && rPreset.Name == "M4V (H.264)").FirstOrDefault();
                if (defaultAccount.SelectedEncodingGroup != null)
                {
                    defaultAccount.SelectedEncoding = defaultAccount.SelectedEncodingGroup.Collection.Where(selection => selection.Name == "5 Mbps").FirstOrDefault();
                }
                PresetAccountMenuItem presetMenuItem = new PresetAccountMenuItem()
                {
                    DataContext = defaultAccount
                };
                presetMenuItem.Margin = new Thickness(-16, -1, -20, -1);
                presetMenuItem.OnConfigureEventHandler = (sender, args) =>
                {
                    RenderPresetGroup presetGroup = PublishingServices.RenderPresets.FirstOrDefault(pSet => pSet.Name.ToLower() == "same as source");
                    if (presetGroup != null)
                        defaultAccount.SelectedEncodingGroup = presetGroup;
                };
                
                AccountManager.Accounts.Add(defaultAccount);
                AccountManager.TriggerAccountsPropertyChanged();
                PublishingServices.Save();
                
                if (presetItems.Count == 0)
                {
                    this.m_Window.PublishConfiguration_menu.Items.Add(presetMenuItem);
                }
                else
                {
                    this.m_Window.PublishConfiguration_menu.Items.Insert(0, presetMenuItem);
                }
            }
        
            this.m_Window.PublishConfiguration_menu.Items.Add(new Separator { IsHitTestVisible = false });

            // Hovering opens the New Preset submenu.
            newPreset.MouseEnter += (sender, args) =>
            {
                if (!newPreset.IsSubmenuOpen)
                {
                    newPreset.IsSubmenuOpen = true;
                }
            };
            // disable preset toggling when re-selecting the current preset
            newPreset.PreviewMouseLeftButtonDown += (zender, args) =>
            {
                args.Handled = true;
            };

            List<Site> sites = new List<Site>(SiteManager.Sites);
            // Sites are sorted by name, ignoring case. Each export-plugin site is then inserted at
            // the top with a separator right after it, so export sites end up above the others in
            // reverse alphabetical order.
            sites.Sort((left, right) => (string.Compare(left.Name, right.Name, true)));

            //List of Scope/Format Site Names e.g. "Network Share, XML Document...."
            foreach (var site in sites)
            {
                MenuItem newPresetItem = new MenuItem()
                    {
                        Header = string.Format("{0} ...", site.Name)
                    };

                // Choosing a site creates an account with a unique preset name. Export-plugin
                // accounts go to the front of the list, and the menu is rebuilt only if saving
                // succeeds.
                newPresetItem.Click += (sender, args) =>
                    {
                        Account createdPreset = new Account() 
                                                    { 
                                                        PresetName = this.GetUniquePresetName(site.Name),
                                                        SiteName = site.Name,
                                                        SiteID = site.Metadata.ID,
                                                        MediaType = site.Metadata.DefaultMediaType,
                                                    };
                        if(createdPreset != null)
                        {
                            if (site.IsExportPlugin)
                            {
                                AccountManager.Accounts.Insert(0, createdPreset);
                            }
                            else
                            {
                                AccountManager.Accounts.Add(createdPreset);
                            }

                            if (PublishingServices.Save())
                            {
                                this.GenerateMenuItems();
                            }
                        }
                    };

                if (site.IsExportPlugin)
                {
                    newPreset.Items.Insert(0, newPresetItem);
                    newPreset.Items.Insert(1, new Separator { IsHitTestVisible = false });
                }
                else
                {
                    newPreset.Items.Add(newPresetItem);
                }
            }

            this.m_Window.PublishConfiguration_menu.Items.Add(newPreset);
        }

        /// <summary>
        /// Returns "&lt;site&gt; Preset" if unused, else the first free "&lt;site&gt; Preset N"
        /// counting from 1. With "X Preset" and "X Preset 1" taken, the result is "X Preset 2".
        /// Names are compared exactly and case-sensitively.
        /// </summary>
        private string GetUniquePresetName(string siteName)
        {
            int suffix = 1;

            string theName = siteName + " Preset";


            ObservableCollection<Account> oldCollection = AccountManager.Accounts;

            bool inUse = oldCollection.Where(account => account.PresetName == theName).FirstOrDefault() != null;

            while (inUse)
            {
                theName = siteName + " Preset " + suffix++;
                inUse = oldCollection.Where(account => account.PresetName == theName).FirstOrDefault() != null;
            }

            return theName;
        }
        /// <summary>
        /// Set after the first open, so the owner handle is applied only once.
        /// </summary>
        private bool _PublishWinSet = false;
        /// <summary>
        /// When the main window exposes a switcher handle, the publish window is owned by that
        /// native window. The flag is set even when no handle was found, so the lookup is not
        /// retried. The window is then shown, the popup closed and keyboard focus moved to it.
        /// </summary>
        private void OnOpenPublishWindowButtonClicked(object sender, RoutedEventArgs e)
        {
            if (!this._PublishWinSet)
            {
                IntPtr ownerHandle = IntPtr.Zero;
                var owner = Application.Current.MainWindow as Components.UI.Controls.ControlsHelper.IHasSwitcherHwnd;
                if (owner != null) { ownerHandle = owner.GetSwitcherHandle(); }

                this.SetWindowOwner(ownerHandle, this.m_PublishingWindow);
                this._PublishWinSet = true;
            }
            this.m_PublishingWindow.Visibility = System.Windows.Visibility.Visible;
            this.m_Window.PublishPopup.IsOpen = false;

            System.Windows.Input.Keyboard.Focus(this.m_PublishingWindow);
        }

        /// <summary>
        /// The menu is rebuilt on every gear click, so it shows the current accounts and sites.
        /// </summary>
        private void OnPublishGearButtonClicked(object sender, RoutedEventArgs e)
        {
            GenerateMenuItems();
        }

        #endregion Publishing related
    }
}
