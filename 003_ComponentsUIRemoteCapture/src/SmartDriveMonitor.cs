/*
 * Wakes the record drives before recording starts. When smart drive monitoring is on,
 * StartRecording writes a small temporary file on each distinct drive used by the chosen
 * recorders, using one background thread per drive. Recording starts only after every thread has
 * reported back through the dispatcher, and a three-second timer opens a waiting popup while
 * reports are still pending. StopRecording increments a record id so that late reports from an
 * earlier start are discarded. Recording itself is started through the "record_all" or
 * "inputN_record" shortcuts when the app supports shortcuts, and otherwise by setting the
 * recorders directly.
 */
using Framework.UI.Admin;
using Framework.UI.Localization;
using Framework.UI.Video;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using FrameWork.Win32Utilities;
using Framework.UI.Video.Network.Output;
using Components.UI.Shortcuts;

namespace Components.UI.RemoteCapture
{
    using Utilities = FrameWork.Win32Utilities.Utilities;
    using Shortcuts = Components.UI.Shortcuts.Shortcuts;
    using Common_Dialog = Modules.UI.Common_Dialog;
    /// <summary>
    /// Work item for one drive: its root, a recorder path on that drive, and the record id that was
    /// current when it was queued.
    /// </summary>
    public struct SmartDriveInfo
    {
        public string KeepAliveDrive { get; set; }
        public string KeepAlivePath { get; set; }
        public int RecordId { get; set; }
    };

    public class SmartDriveMonitor
    {
        /// <summary>
        /// The single instance, created by the static constructor. It reads Application.Current at
        /// that point, so the app must already exist.
        /// </summary>
        public static SmartDriveMonitor Instance { get; private set; }

        private RemoteCaptureApp _App;
        private DispatcherTimer _timer;
        /// <summary>
        /// Number of drive threads still to report. Reaching zero through the dispatcher callbacks
        /// starts recording, and a non-zero value makes the timer show the popup.
        /// </summary>
        private int _threadCounter;
        private Popup _WarningPopup;
        /// <summary>
        /// Incremented by StopRecording. Callbacks whose info.RecordId differs from it are ignored.
        /// </summary>
        private int _recordId;

        private static string m_systemDrive = Environment.GetEnvironmentVariable("SystemDrive");

        static SmartDriveMonitor()
        {
            Instance = new SmartDriveMonitor();
        }

        private SmartDriveMonitor()
        {
            _App = Application.Current as RemoteCaptureApp;
            _threadCounter = 0;
            _recordId = 0;
        }

        /// <summary>
        /// forChannel -1 covers all recorders. A channel index outside the recorder list adds no
        /// path, so driveList stays empty and nothing starts.
        /// </summary>
        public void StartRecording(int forChannel = -1)
        {
            if (_App.EnableSmartDriveMonitor)
            {
                List<string> pathToBeChecked = new List<string>();
                // Add the path of the current input to see which drive to keep-alive.
                for (int i = 0; i < _App.RecordConfiguration.Recorders.Count; ++i)
                {
                    // A matching channel adds only its own path and ends the loop. With -1, every
                    // path is added.
                    if (i == forChannel)
                    {
                        pathToBeChecked.Add(_App.RecordConfiguration.Recorders[i].Path);
                        break;
                    }
                    if (forChannel < 0) pathToBeChecked.Add(_App.RecordConfiguration.Recorders[i].Path);
                }

                // Create the list of drives to be checked.
                List<SmartDriveInfo> driveList = new List<SmartDriveInfo>();
                try
                {
                    for (int i = 0; i < pathToBeChecked.Count; ++i)
                    {
                        // An empty recorder path is skipped, so no drive is woken for it.
                        if (string.IsNullOrEmpty(pathToBeChecked[i])) continue;

                        // Paths are grouped by root, so "D:\rec\a" and "D:\rec\b" both give "D:\"
                        // and the drive is woken once.
                        string drive = Path.GetPathRoot(pathToBeChecked[i]);
                        if (!driveList.Any(x => x.KeepAliveDrive.Equals(drive)))
                            driveList.Add(new SmartDriveInfo { KeepAliveDrive = drive, KeepAlivePath = pathToBeChecked[i], RecordId = _recordId });
                    }

                    if (driveList.Count == 0) return;

                    // One pending report per drive, and the loop below starts that many threads.
                    _threadCounter = driveList.Count;
                    for (int i = 0; i < _threadCounter; ++i)
                    {
                        var currentDrive = driveList[i];
                        new System.Threading.Thread(() => ThreadProc(currentDrive, forChannel))
                        {
                            IsBackground = true
                        }.Start();
                    }

                    DriveMonitoring_Start();
                }
                catch
                {
                    // Any failure while queuing clears the counter, popup and timer, and recording
                    // is not started here.
                    Reset();
                }
            }
            else
            {
                // Without monitoring, recording starts at once.
                StartStopRecording(true, forChannel);
            }
        }

        public void StopRecording(int forChannel = -1)
        {
            if (_App.EnableSmartDriveMonitor)
            {
                // Raising the id makes pending drive callbacks drop out before the stop is
                // applied.
                _recordId++;
                Reset();
            }
            StartStopRecording(false, forChannel);
        }

        /// <summary>
        /// Writes 4096 bytes of 0xFF through to a temporary file in the directory of the recorder
        /// path. DeleteOnClose removes the file when it is disposed, and failures are only logged.
        /// The report below is posted even when the write fails or the directory is missing.
        /// </summary>
        private void ThreadProc(SmartDriveInfo info, int recordCh)
        {
            if (!string.IsNullOrEmpty(info.KeepAlivePath))
            {
                try
                {
                    string dirName = Path.GetDirectoryName(info.KeepAlivePath);
                    if (Directory.Exists(dirName))
                    {
                        using (FileStream tmpFS = File.Create(Path.Combine(dirName, "qjjvus.dat"), 1, FileOptions.WriteThrough | FileOptions.DeleteOnClose))
                        {
                            byte[] b = Enumerable.Repeat((byte)0xff, 4096).ToArray();
                            BinaryWriter tmpBW = new BinaryWriter(tmpFS);
                            tmpBW.Write(b);
                        }
                    }
                }
                catch
                {
                    Utilities.FrameworkDebugOutput("Couldn't create the temp file for writing.", "WPF");
                }
            }

            if (Application.Current != null && Application.Current.Dispatcher != null && !Application.Current.Dispatcher.HasShutdownStarted)
            {
                try
                {
                    // The callback runs on the dispatcher, where the counter is decremented. The
                    // last report for the current record id resets the wait and starts recording
                    // for the same channel.
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(
                        () =>
                        {
                            if (_recordId != info.RecordId) return;
                            _threadCounter--;
                            if (_threadCounter == 0 && _recordId == info.RecordId)
                            {
                                Reset();
                                StartStopRecording(true, recordCh);
                            }
                        }
                    ));
                }
                catch (TaskCanceledException)
                {
                }
            }
        }

        private void DriveMonitoring_Start()
        {
            if (_timer == null)
            {
                _timer = new System.Windows.Threading.DispatcherTimer();
                // Checks every three seconds whether drives are still pending.
                _timer.Interval = TimeSpan.FromSeconds(3);
                _timer.Tick += OnTimerEvent;
                _timer.Start();
            }
        }

        private void OnTimerEvent(object sender, EventArgs e)
        {
            // The popup opens at most once per wait, because the OK button closes it but leaves
            // _WarningPopup set.
            if (_threadCounter != 0 && _WarningPopup == null)
            {
                OpenDialog();
            }
        }

        public void DriveMonitoring_Stop()
        {
            if (_timer == null) return;
            _timer.Stop();
            _timer.Tick -= OnTimerEvent;
            _timer = null;
        }

        /// <summary>
        /// Zeroing the counter and stopping the timer also keeps the popup from opening again.
        /// </summary>
        private void Reset()
        {
            // Close the waiting popup if it's open and reset the contents.
            if (_WarningPopup != null) { _WarningPopup.IsOpen = false; }
            _WarningPopup = null;
            _threadCounter = 0;
            DriveMonitoring_Stop();
        }

        private void OpenDialog()
        {
            // The dialog has a single OK button, is centered on the main window and takes keyboard
            // focus.
            Common_Dialog tmpWarning = new Common_Dialog();
            tmpWarning.Focusable = true;
            tmpWarning.Dialog_Title.Content = "NC1 IO Recording...";
            tmpWarning.Dialog_Warning.Text = LocalizedString.GetStringResource("NotificationDialog_Dialog_Title");
            tmpWarning.Dialog_Message.Text = "Currently waking up the record drives. This may take a few seconds.";
            tmpWarning.Button_1.Content = LocalizedString.GetStringResource("OK");
            tmpWarning.Button_2.Visibility = Visibility.Collapsed;
            tmpWarning.Warning_Border.Visibility = Visibility.Visible;
            if (_WarningPopup == null) _WarningPopup = new Popup();
            _WarningPopup.AllowsTransparency = true;
            tmpWarning.Button_1.Click += (sender2, e2) =>
            {
                if (_WarningPopup != null) _WarningPopup.IsOpen = false;
                e2.Handled = true;
            };
            _WarningPopup.Placement = PlacementMode.Center;
            _WarningPopup.PlacementTarget = Application.Current.MainWindow;
            _WarningPopup.Child = tmpWarning;
            _WarningPopup.IsOpen = true;

            Keyboard.Focus(tmpWarning.Button_1);
        }

        /// <summary>
        /// Start or stop recording, via Shortcuts.
        /// </summary>
        /// <param name="record">Start or stop recording</param>
        /// <param name="forChannel">The channel for record. -1 means all channels.</param>
        private void StartStopRecording(bool record, int forChannel = -1)
        {
            // With shortcuts, recording is requested by firing the name ShortcutManager attaches:
            // channel 2 gives "input3_record" and -1 gives "record_all".
            if (_App.SupportsShortcuts)
            {
                var e = new ShortcutEventArgs();
                e.Value = record;

                string prefix = forChannel >= 0 ? string.Format(ShortcutManager.InputPrefixFormat, forChannel + 1) : string.Empty;
                string shortcutName = forChannel >= 0 ? string.Format("{0}_record", prefix) : "record_all";
                Shortcuts.GetShortcuts().TriggerShortcut(shortcutName, e);
            }
            else
            {
                // Without shortcuts, the recorders are edited directly, with the same skip rules
                // and retry loop as ShortcutManager.StartStopRecording.
                using (var cb = new RootViewModel.ChangeBlock(_App.RecordConfiguration))
                {
                    do
                    {
                        if (forChannel >= 0)
                        {
                            if (_App.RecordConfiguration.Recorders[forChannel].CanRecord && _App.RecordConfiguration.Recorders[forChannel].Path != string.Empty)
                            {
                                _App.RecordConfiguration.Recorders[forChannel].IsRecording = record;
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

            // Update the interval of the Keep Alive.
            var window = _App.Window as NDIViewerWindow;
            // Only an NDIViewerWindow has its drives timer updated with the new recording state.
            if (window != null)
                window.UpdateDrivesTimer(record);
        }
    }
}
