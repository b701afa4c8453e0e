/*
 * Maps named shortcuts onto the remote capture app and window. Initialize attaches handlers for
 * the global names "record_all" and "select_workspace", plus a set of names per input built as
 * "input{n}_..." with n counting from 1, and seeds some of their states. Each handler gets the
 * channel back from the shortcut name, checks it against the matching list and then edits
 * playback, recording, audio gain, media lists or workspaces. Most edits run inside a ChangeBlock
 * whose body repeats until the owner's ChangedAndSync reports true. Many handlers write the
 * resulting value back with SetState so the shortcut shows it, and after the window closes every
 * handler returns early.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Framework.UI.Video;
using Components.UI.Ext;
using Components.UI.Shortcuts;
using Framework.UI.Video.Network.Output;

namespace Components.UI.RemoteCapture
{
    using Shortcuts = Components.UI.Shortcuts.Shortcuts;
    public class ShortcutManager
    {
        /// <summary>
        /// Format for the per-input prefixes, filled with a 1-based number, so input index 0 gives
        /// "input1". GetInputChannelIndex also uses its length to size the prefix it cuts from a
        /// name.
        /// </summary>
        private static string _InputPrefixFormat = "input{0}";
        /// <summary>
        /// Prefixes in channel order, so position i holds the prefix of channel i.
        /// GetInputChannelIndex searches this list.
        /// </summary>
        private List<string> _InputChannelPrefixes = new List<string>();

        RemoteCaptureApp _App;
        RemoteCaptureWindow _Window;

        /// <summary>
        /// Takes the app from the window. Initialize must run before any shortcut can reach the
        /// handlers.
        /// </summary>
        public ShortcutManager(RemoteCaptureWindow window)
        {
            _App = window.theApp;
            _Window = window;
        }

        public void Initialize()
        {
            // Removing the handler before adding it keeps a single Closed subscription if
            // Initialize runs again.
            _Window.Closed -= OnWindowClosed;
            _Window.Closed += OnWindowClosed;

            initialized();
        }

        public RemoteCaptureApp theApp
        {
            get { return _App; }
        }

        public RemoteCaptureWindow theWindow
        {
            get { return _Window; }
        }

        public static string InputPrefixFormat
        {
            get { return _InputPrefixFormat; }
        }

        /// <summary>
        /// Clearing both references makes every handler that checks them return without touching
        /// the closed window.
        /// </summary>
        void OnWindowClosed(object sender, EventArgs e)
        {
            _Window = null;
            _App = null;
        }

        /// <summary>
        /// Reads NumInputs and the audio configuration from _App to decide which per-input names to
        /// attach, so the app must already hold them.
        /// </summary>
        private void initialized()
        {
            var shortcuts = Shortcuts.GetShortcuts();

            // General
            shortcuts.AttachToShortcut("record_all", OnRecordTriggered);
            shortcuts.AttachToShortcut("select_workspace", OnSelectWorkspaceTriggered);

            for (int i = 0; i < _App.NumInputs; ++i)
            {
                string prefix = string.Format(InputPrefixFormat, i + 1);
                _InputChannelPrefixes.Add(prefix);

                // Input stream manipulation
                shortcuts.AttachToShortcut(prefix + "_play", OnPlayTriggered);
                // A new input starts with play off and stop on.
                shortcuts.SetState(prefix + "_play", false);
                shortcuts.AttachToShortcut(prefix + "_stop", OnStopTriggered);
                shortcuts.SetState(prefix + "_stop", true);
                shortcuts.AttachToShortcut(prefix + "_loop_mode_toggle", OnToggleLoopTriggered);
                shortcuts.AttachToShortcut(prefix + "_autoplay_mode_toggle", OnAutoPlayTriggered);

                // Input stream recording/grabbing
                shortcuts.AttachToShortcut(prefix + "_record", OnRecordChannelTriggered);
                shortcuts.AttachToShortcut(prefix + "_grab_still", OnGrabChannelTriggered);
                shortcuts.AttachToShortcut(prefix + "_add_media", OnAddMediaChannelTriggered);

                // Audio gain controls
                for (int j = 0; j < _App.AudioControlConfiguration.Input[i].AudioLevel.Count; ++j)
                {
                    // One gain shortcut per audio level of the input, numbered from 0, for example
                    // "input2_gain_0".
                    shortcuts.AttachToShortcut(prefix + string.Format("_gain_{0}", j), OnGainShortcutTriggered);
                    // The state is seeded in decibels from the stored linear level, which is the
                    // unit OnGainShortcutTriggered receives.
                    shortcuts.SetState(prefix + string.Format("_gain_{0}", j), ToDecibels(_App.AudioControlConfiguration.Input[i].AudioLevel[j]));
                }
            }
        }

        /// <summary>
        /// Sets IsRecording on one recorder (channel &gt;= 0) or on all of them (the default -1).
        /// Recorders that cannot record or have an empty path are skipped.
        /// </summary>
        public void StartStopRecording(bool record, int channel = -1)
        {
            using (var cb = new RootViewModel.ChangeBlock(_App.RecordConfiguration))
            {
                // The body repeats until Owner.ChangedAndSync returns true, so it must give the
                // same result each time it runs.
                do
                {
                    if (channel >= 0)
                    {
                        if (_App.RecordConfiguration.Recorders[channel].CanRecord && _App.RecordConfiguration.Recorders[channel].Path != string.Empty)
                        {
                            _App.RecordConfiguration.Recorders[channel].IsRecording = record;
                        }
                    }
                    else
                    {
                        for (var i = 0; i < _App.RecordConfiguration.Recorders.Count; i++)
                        {
                            if (_App.RecordConfiguration.Recorders[i].CanRecord && _App.RecordConfiguration.Recorders[i].Path != string.Empty)
                            {
                                _App.RecordConfiguration.Recorders[i].IsRecording = record;
                            }
                        }
                    }
                }
                while (!_App.RecordConfiguration.Owner.ChangedAndSync(cb));
            }
        }

        /// <summary>
        /// Builds a still grab for a channel. The file name comes from the input view model, or
        /// from the output Id when that name is empty, and the path comes from the window. An empty
        /// path shows a warning instead.
        /// </summary>
        public void GrabStill(int channel)
        {
            Output output = _App.NetworkOutputConfiguration.Outputs[channel];
            string grabbedFilename = _Window.ExternalInputViewModels[channel].GrabFileName;
            if (string.IsNullOrEmpty(grabbedFilename))
                grabbedFilename = output.Id;

            string path = _Window.GetGrabPath(channel, grabbedFilename);
            if (string.IsNullOrEmpty(path))
            {
                _Window.ShowGrabPathNotSetWarningDialog(output.Id);
            }
            else
            {
                string str = string.Empty;
                string source = string.Empty;
                var currentExtSource = _App.ExtInputVideoSourceControllerList[channel].CurrentExternalSource;
                if (currentExtSource != null)
                {
                    // These are exact type checks, so a subclass of either model matches neither
                    // branch and leaves the address and source name empty.
                    if (currentExtSource.GetType() == typeof(NDISourceModel))
                    {
                        var model = currentExtSource as NDISourceModel;

                        str = model.Type == NDISourceModel.TypeEnum.Local ? model.URL : ("127.0.0.1:" + output.PortNum);
                        source = model.Type == NDISourceModel.TypeEnum.Local ? model.Name : output.Name;
                    }
                    else if (currentExtSource.GetType() == typeof(ExternalInputModel))
                    {
                        str = "127.0.0.1:" + output.PortNum;
                        source = output.Name;
                    }

                    // Called for every non-null source, even when neither branch set the strings.
                    _Window.SetNetworkSnapShotFC4Settings(str, source, path);
                }
            }
        }

        /// <summary>
        /// Compares the tag with each workspace's Tag.ToString(). The first match becomes primary
        /// and is shown in the primary container.
        /// </summary>
        public void OnSelectWorkspace(string tag)
        {
            var workspaces = _Window.InputWorkspaces;
            if (workspaces == null)
            {
                return;
            }
            foreach (var w in workspaces)
            {
                if (tag == w.Tag.ToString())
                {
                    w.IsPrimaryWorkspace = true;
                    _Window.PrimaryInputContainer.Content = w;
                    break;
                }
            }
            
            // The preview reset and refresh happen whether or not a workspace matched.
            _Window.ShowFullFramePreview = false;

            _Window.DeferRefresh();
        }

        /// <summary>
        /// Returns the channel whose prefix equals the first six characters of the name (format
        /// length 8 minus 2), or -1 for an empty name or no match. For example, "input3_play" gives
        /// "input3" and so channel 2.
        /// </summary>
        public int GetInputChannelIndex(string name)
        {
            int ret = -1;
            if (string.IsNullOrEmpty(name))
                return ret;

            var prefix = name.Substring(0, _InputPrefixFormat.Length - 2);
            for (int i = 0; i < _InputChannelPrefixes.Count; ++i)
            {
                if (prefix == _InputChannelPrefixes[i])
                {
                    ret = i;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Takes the second underscore-separated token when there is one, then reads its last
        /// character as a 1-based input number checked against NumInputs. For example,
        /// "grab_input3" gives the token "input3", the digit 3 and channel 2. A name that does not
        /// end in a digit from 1 to NumInputs returns false.
        /// </summary>
        public bool FindInputChannelIndex(string name, out int channel)
        {
            channel = -1;
            if (string.IsNullOrEmpty(name))
                return false;

            var splitName = name.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
            if (splitName != null && splitName.Length > 1)
            {
                name = splitName[1];
            }

            int i;
            var result = int.TryParse(name.Substring(name.Length - 1, 1), out i);
            if (result && i > 0 && i <= _App.NumInputs)
            {
                channel = i - 1;
                return channel >= 0;
            }

            return false;
        }

        /// <summary>
        /// Converts decibels to a linear gain as 10^(dB/20). -6 dB gives about 0.501 and 0 dB gives
        /// 1.
        /// </summary>
        public double ToRatio(double dB)
        {
            return Math.Pow(10, dB * 0.05);
        }

        /// <summary>
        /// The inverse of ToRatio. A ratio of 0 maps to a floor of -60 dB instead of negative
        /// infinity, and 0.5 gives about -6.02 dB.
        /// </summary>
        public double ToDecibels(double ratio)
        {
            if (ratio == 0)
                return -60.0;

            return 20.0 * Math.Log10(ratio);
        }

        /// <summary>
        /// Handles names such as "input2_gain_1": the prefix picks the input and the last
        /// underscore token picks the level.
        /// </summary>
        void OnGainShortcutTriggered(object sender, ShortcutEventArgs e)
        {
            if (e.Value == null || _Window == null || _App == null) return;
            
            int i = GetInputChannelIndex(e.ShortcutName);
            if (i >= 0 && i < _App.AudioControlConfiguration.Input.Count)
            {
                var input = _App.AudioControlConfiguration.Input[i];
                if (input == null) return;

                var splitShortcutName = e.ShortcutName.Split(new char[] { '_' }).Last();
                int n = -1;
                if (!int.TryParse(splitShortcutName, out n)) return;

                if (n >= 0 && n < input.AudioLevel.Count)
                {
                    // e.Value is unboxed as a double holding decibels, so it must carry a double.
                    // The linear ratio is stored as a float and the dB value is echoed back as the
                    // state.
                    double r = ToRatio((double)e.Value);
                    input.AudioLevel[n] = (float)r;
                    Shortcuts.GetShortcuts().SetState(e.ShortcutName, e.Value);
                }
            }
        }

        /// <summary>
        /// e.Value is a '|'-separated list of media file paths, and each one is appended to the
        /// channel's external sources.
        /// </summary>
        void OnAddMediaChannelTriggered(object sender, ShortcutEventArgs e)
        {
            if (!(e.Value is string) || _Window == null || _App == null) return;

            int i = GetInputChannelIndex(e.ShortcutName);
            if (i >= 0 && i < _App.ExtInputVideoSourceControllerList.Count)
            {
                var input = _App.ExtInputVideoSourceControllerList[i];
                if (input == null) return;

                var paths = (e.Value).ToString().Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var path in paths)
                {
                    // These returns leave the whole handler, so the newest file is then not made
                    // current.
                    if (string.IsNullOrEmpty(path)) return;
                    if (input.ExternalSources == null) return;
                    var player = _App.PlaybackSettings.Players[input.SwitcherIn];
                    input.ExternalSources.Add(new MediaFileModel(path));
                }
                // After adding, the last source becomes current, and the window may trim the list.
                if (input.ExternalSources.Last() is MediaFileModel)
                {
                    input.CurrentExternalSource = input.ExternalSources.Last();

                    // Remove the file from Media source list if we are over the limit.
                    _Window.RemoveMediaFileIfNecessary(input.ExternalSources);
                }
            }
        }

        /// <summary>
        /// Drops everything up to and including the first underscore, so "workspace_2" selects tag
        /// "2". With no underscore, IndexOf gives -1 and the whole string is kept.
        /// </summary>
        void OnSelectWorkspaceTriggered(object sender, ShortcutEventArgs e)
        {
            if (!(e.Value is string) || _Window == null) return;

            var text = (e.Value as string).Remove(0, (e.Value as string).IndexOf('_') + 1);
            if (!string.IsNullOrEmpty(text))
            {
                OnSelectWorkspace(text);
            }
        }
        
        /// <summary>
        /// Stops a playing channel and recues an idle one.
        /// </summary>
        void OnStopTriggered(object sender, ShortcutEventArgs e)
        {
            if (_App == null || _Window == null) return;

            int channel = GetInputChannelIndex(e.ShortcutName);
            if (channel >= 0 && channel < _App.PlaybackControllerList.Count)
            {
                var input = _App.PlaybackControllerList[channel];
                if (input == null) return;

                using (var cb = new RootViewModel.ChangeBlock(input.Player.Owner))
                {
                    do
                    {
                        // Don't change both Pause and Stop to reduce state collection.
                        if (input.Player.State.IsPlaying)
                        {
                            input.Player.Stop = true;
                        }
                        else
                        {
                            input.Player.Recue = true;
                        }
                    }
                    while (!input.Player.Owner.ChangedAndSync(cb));
                }
            }
        }

        /// <summary>
        /// Requests playback on the channel named by the shortcut, inside the same retry loop as
        /// the other player edits.
        /// </summary>
        void OnPlayTriggered(object sender, ShortcutEventArgs e)
        {
            if (_App == null || _Window == null) return;

            int channel = GetInputChannelIndex(e.ShortcutName);
            if (channel >= 0 && channel < _App.PlaybackControllerList.Count)
            {
                var input = _App.PlaybackControllerList[channel];
                if (input == null) return;

                using (var cb = new RootViewModel.ChangeBlock(input.Player.Owner))
                {
                    do
                    {
                        input.Player.Play = true;
                    }
                    while (!input.Player.Owner.ChangedAndSync(cb));
                }
            }
        }

        void OnAutoPlayTriggered(object sender, ShortcutEventArgs e)
        {
            if (_App == null || _Window == null) return;

            int channel = GetInputChannelIndex(e.ShortcutName);
            if (channel >= 0 && channel < _App.PlaybackControllerList.Count)
            {
                var input = _App.PlaybackControllerList[channel];
                if (input == null) return;

                using (var cb = new RootViewModel.ChangeBlock(input.Player.Owner))
                {
                    do
                    {
                        // A null value toggles the current setting. Any other value goes through
                        // Convert.ToBoolean, so true, "True" or 1 enables it.
                        bool enabled = input.IsAutoPlayEnabled;
                        if (e.Value == null)
                            enabled = !enabled;
                        else
                            enabled = Convert.ToBoolean(e.Value);
                        input.IsAutoPlayEnabled = enabled;
                        
                        Shortcuts.GetShortcuts().SetState(e.ShortcutName, enabled);
                    }
                    while (!input.Player.Owner.ChangedAndSync(cb));
                }
            }
        }

        void OnToggleLoopTriggered(object sender, ShortcutEventArgs e)
        {
            if (_App == null || _Window == null) return;

            int channel = GetInputChannelIndex(e.ShortcutName);
            if (channel >= 0 && channel < _App.PlaybackControllerList.Count)
            {
                var input = _App.PlaybackControllerList[channel];
                if (input == null) return;

                using (var cb = new RootViewModel.ChangeBlock(input.Player.Owner))
                {
                    do
                    {
                        bool enabled = input.Player.Loop;
                        if (e.Value == null)
                            enabled = !enabled;
                        else
                            enabled = Convert.ToBoolean(e.Value);
                        // The player's loop flag and the controller's IsLoopEnabled are set
                        // together so both show the same value.
                        input.Player.Loop = enabled;
                        input.IsLoopEnabled = enabled;
                        
                        Shortcuts.GetShortcuts().SetState(e.ShortcutName, enabled);
                    }
                    while (!input.Player.Owner.ChangedAndSync(cb));
                }
            }
        }

        void OnGrabChannelTriggered(object sender, ShortcutEventArgs e)
        {
            int channel = -1;
            if (e.Value != null)
            {
                // This comes from within the app, so e.ShortcutName should be null
                channel = (int)e.Value;
            }
            else
            {
                // This comes from external control
                channel = GetInputChannelIndex(e.ShortcutName);
            }

            // Once the window has closed there is nothing to grab from.
            if (_App == null || _Window == null) return;
            // Bounds are checked against the network outputs because GrabStill indexes them by
            // channel.
            if (channel >= 0 && channel < _App.NetworkOutputConfiguration.Outputs.Count)
            {
                GrabStill(channel);
            }
        }

        void OnRecordChannelTriggered(object sender, ShortcutEventArgs e)
        {
            // Only a boxed bool is accepted. Any other value becomes null, and the shortcut is
            // ignored.
            var val = e.Value as bool?;
            if (val != null && _App != null && _Window != null)
            {
                int channel = GetInputChannelIndex(e.ShortcutName);
                if (channel >= 0 && channel < _App.RecordConfiguration.Recorders.Count)
                {
                    StartStopRecording((bool)val, channel);
                    Shortcuts.GetShortcuts().SetState(e.ShortcutName, val);
                }
            }
        }

        void OnRecordTriggered(object sender, ShortcutEventArgs e)
        {
            var val = e.Value as bool?;
            if (val != null && _App != null && _Window != null)
            {
                // Starting while any recorder has an empty path asks the user first. Stopping
                // never asks.
                if (!_App.RecordConfiguration.Recorders.All(o => o.Path != string.Empty) && (bool)val)
                {
                    var result = _Window.ShowRecordPathNotSetWarningDialog();
                    // A null or true dialog result goes ahead. False returns before the shortcut
                    // state is updated.
                    if (result == null || result == true)
                    {
                        StartStopRecording((bool)val);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    StartStopRecording((bool)val);
                }

                Shortcuts.GetShortcuts().SetState(e.ShortcutName, (bool)val);
            }
        }
    }
}
