/*
 * Controls one input's player. It exposes the player, its state, loop, autoplay and duration as
 * notifying properties, and stores loop and autoplay in the session under a key per input. When
 * shortcuts are supported, loop and autoplay changes are sent as shortcuts numbered from 1 instead
 * of being applied directly. The controller listens to the program tally of the network output
 * with the same index. On a tally change it plays the player, or recues and stops it, on the UI
 * thread, but only with autoplay on and a media file as the input's current source. The
 * constructor sets m_InputNum first, because the tally hookup and the settings load both depend on
 * it.
 */
using System.ComponentModel;
using FrameWork.Versions.CLR;
using Framework.UI.Video.Playback;
using Framework.UI.Video.Network;
using Framework.UI.Video;
using Components.UI.Config;
using System.Windows;
using System;
using Framework.UI;
using Components.UI.Shortcuts;

namespace Components.UI.Ext
{
    public class PlaybackController : INotifyPropertyChanged
    {
        /// <summary>
        /// Evaluated once when the type is initialised; the comparison ignores case.
        /// </summary>
        public static bool SupportsShortcuts = Access.Setting("/features/supports_shortcuts").Equals("true", StringComparison.OrdinalIgnoreCase);

        private IExtApp m_App;
        private Player m_Player;
        private Framework.UI.Video.Playback.State m_PlayerState;
        private bool m_IsAutoPlayEnabled;
        private bool m_IsLoopEnabled;

        private int m_InputNum;
        private double m_Duration;

        public PlaybackController(int input_no, Player player)
        {
            // An as-cast, so m_App is null when the running application does not implement
            // IExtApp.
            m_App = Application.Current as IExtApp;
            m_InputNum = input_no;

            // These setters raise PropertyChanged, but nothing can be subscribed yet during
            // construction.
            Player = player;
            PlayerState = player.State;
            if (PlayerState != null)
                PlayerState.PropertyChanged += OnPlayerStatePropertyChanged;

            AttachTallyChangedEventHandlers();
            // Loading goes through the property setters. The autoplay field starts false and
            // defaults to true, so with nothing stored, the setter runs SetAutoPlayEnabled, which
            // triggers the shortcut and writes the value back to the session. A stored loop value
            // of false changes nothing and has no side effects.
            DeSerializeSettings();
        }

        public Player Player
        {
            get { return m_Player; }
            set
            {
                if (m_Player == value)
                    return;

                m_Player = value;
                NotifyPropertyChanged("Player");
            }
        }

        public Framework.UI.Video.Playback.State PlayerState
        {
            get { return m_PlayerState; }
            set
            {
                if (m_PlayerState == value)
                    return;

                m_PlayerState = value;
                NotifyPropertyChanged("PlayerState");
            }
        }

        public bool IsAutoPlayEnabled
        {
            get { return m_IsAutoPlayEnabled; }
            set
            {
                if (m_IsAutoPlayEnabled == value)
                    return;

                m_IsAutoPlayEnabled = value;
                NotifyPropertyChanged("IsAutoPlayEnabled");
                // Called after the field is updated, because SetAutoPlayEnabled persists the value
                // by reading IsAutoPlayEnabled.
                SetAutoPlayEnabled(value);
            }
        }

        public bool IsLoopEnabled
        {
            get { return m_IsLoopEnabled; }
            set
            {
                if (value == m_IsLoopEnabled)
                    return;

                m_IsLoopEnabled = value;
                NotifyPropertyChanged("IsLoopEnabled");
                SetLoop(value);
            }
        }

        public double Duration
        {
            get { return m_Duration; }
            set
            {
                if (value == m_Duration)
                    return;

                m_Duration = value;
                NotifyPropertyChanged("Duration");
            }
        }

        private void SetLoop(bool value)
        {
            if (SupportsShortcuts)
            {
                ShortcutEventArgs e = new ShortcutEventArgs();
                e.Value = value;

                // Shortcut IDs are numbered from 1: input 0 uses "input1_loop_mode_toggle".
                string shortcutId = string.Format("input{0}_loop_mode_toggle", m_InputNum + 1);

                Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(shortcutId, e);
            }
            else if (m_Player != null)
            {
                m_Player.Loop = value;
            }

            // Input 0 stores under "Playback_Settings0". bool.ToString writes "True" or "False",
            // which Boolean.Parse reads back in DeSerializeSettings.
            SessionHandler.GetSessionHandler().SetAttribute("loop", IsLoopEnabled.ToString(), "Playback_Settings" + m_InputNum, true);
        }

        private void SetAutoPlayEnabled(bool value)
        {
            if (SupportsShortcuts)
            {
                ShortcutEventArgs e = new ShortcutEventArgs();
                e.Value = value;

                string shortcutId = string.Format("input{0}_autoplay_mode_toggle", m_InputNum + 1);

                Shortcuts.Shortcuts.GetShortcuts().TriggerShortcut(shortcutId, e);
            }

            SessionHandler.GetSessionHandler().SetAttribute("auto_play", IsAutoPlayEnabled.ToString(), "Playback_Settings" + m_InputNum, true);
        }

        // This method decides whether the input is on an output
        public bool IsOnOutput()
        {
            // The type test is exact, so a subclass of MediaFileModel does not count as a media
            // file on output.
            return m_App.ExtInputVideoSourceControllerList[m_InputNum].CurrentExternalSource != null && m_App.ExtInputVideoSourceControllerList[m_InputNum].CurrentExternalSource.GetType() == typeof(MediaFileModel);
        }

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Eventhandling

        private void OnPlayerStatePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Framework.UI.Video.Playback.State state = sender as Framework.UI.Video.Playback.State;

            if (state == null)
                return;

            // When shortcuts are supported, IsPlaying changes set the play and stop shortcut
            // states as opposites; Duration changes are handled in either mode.
            if (SupportsShortcuts && e.PropertyName == "IsPlaying")
            {
                Shortcuts.Shortcuts.GetShortcuts().SetState(string.Format("input{0}_play", m_InputNum + 1), state.IsPlaying);
                Shortcuts.Shortcuts.GetShortcuts().SetState(string.Format("input{0}_stop", m_InputNum + 1), !state.IsPlaying);
            }
            else if (e.PropertyName == "Duration")
            {
                // The state displays the duration in HNS
                Duration = FixedConvert.ToDouble(state.Duration) / TimeSpan.TicksPerSecond;
            }
        }

        private void OnProgramTallyChanged(object sender, EventArgs e)
        {
            // Skips the update once the dispatcher is shutting down. Otherwise the update is
            // queued to the UI thread with BeginInvoke, and this call returns immediately.
            if (Application.Current != null
                && Application.Current.Dispatcher != null
                && !Application.Current.Dispatcher.HasShutdownStarted)
            {
                try
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // If the sender is not a Tally, the cast yields null and
                        // UpdatePlayerStates does nothing.
                        UpdatePlayerStates(sender as Tally);
                    }));
                }
                catch (System.Threading.Tasks.TaskCanceledException) { }
            }
        }

        #endregion

        #region Private Methods

        private void UpdatePlayerStates(Tally networkTally)
        {
            if (networkTally != null && m_Player != null)
            {
                // Check if AutoPlay is enabled for this playback player
                if (IsAutoPlayEnabled && IsOnOutput())
                {
                    // Two-way communication between the player and the extension is needed
                    // because stopping the player automatically rewinds it.
                    // We want the extension to know what the current position is,
                    // so transfer the controll to stop calls from the extension and
                    // rewind manually.
                    using (var block = new RootViewModel.ChangeBlock(m_App.PlaybackSettings))
                        do
                        {
                            if (networkTally.IsOnProgram)
                                m_Player.Play = true;
                            else
                            {
                                // Recue is set before Stop, which sends the rewind explicitly, as
                                // the comment above describes.
                                m_Player.Recue = true;
                                m_Player.Stop = true;
                            }
                        } while (!m_App.PlaybackSettings.Owner.ChangedAndSync(block));
                }
            }
        }

        private void DeSerializeSettings()
        {
            // Load the settings from the config file
            SessionHandler sessionHandler = SessionHandler.GetSessionHandler();
            string key = "Playback_Settings" + m_InputNum;
            string strValue = string.Empty;

            // Load Loop settings
            strValue = sessionHandler.GetAttribute("loop", key);
            // Missing values default to loop off and autoplay on.
            IsLoopEnabled = !String.IsNullOrEmpty(strValue) ? Boolean.Parse(strValue) : false;
            // Load autoplay settings
            strValue = sessionHandler.GetAttribute("auto_play", key);
            IsAutoPlayEnabled = !String.IsNullOrEmpty(strValue) ? Boolean.Parse(strValue) : true;
        }

        /// <summary>
        /// Attaches event handlers to the tally objects, so packgrounds can react
        /// on program changes.
        /// </summary>
        private void AttachTallyChangedEventHandlers()
        {
            // The if controls only the using block. Example: for input 2 with one output, two
            // default outputs are added so that Outputs[2] exists before the subscription below.
            if (m_InputNum >= m_App.NetworkOutputConfiguration.Outputs.Count)
            using (var block = new RootViewModel.ChangeBlock(m_App.NetworkOutputConfiguration))
            {
                do
                {
                    while (m_App.NetworkOutputConfiguration.Outputs.Count <= m_InputNum)
                        m_App.NetworkOutputConfiguration.AddDefaultItemToList("Outputs");
                } while (!m_App.NetworkOutputConfiguration.Owner.ChangedAndSync(block));
            }
            // The handler fires for program changes on the output that shares this input's index.
            m_App.NetworkOutputConfiguration.Outputs[m_InputNum].Tally.IsOnProgramChanged += OnProgramTallyChanged;
        }

        #endregion

        protected void NotifyPropertyChanged(string property)
        {
            if (null != PropertyChanged)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }
    }
}
