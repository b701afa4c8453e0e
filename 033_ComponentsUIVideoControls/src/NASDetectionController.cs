/*
 * Collects NAS sources and finds their network shares on a background thread, then posts a
 * notification when the first share for a source is found. AddNasSource appends a NASSourceModel
 * under a lock and signals an AutoResetEvent. The worker then wakes, rescans the whole list,
 * enumerates shares for eligible sources and marshals each share name to the UI thread, which adds
 * it to NetShareFolderNames. Application exit signals a second event that ends the worker loop,
 * and the list instance is the lock shared by both sides.
 */
using Components.UI.Config;
using Components.UI.VideoControls.API;
using Framework.UI.Video.RemoteSource;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Components.UI.VideoControls
{
    public class NASDetectionController : DependencyObject
    {
        #region Private Enum

        /// <summary>
        /// The values double as indexes into NASEvents and as WaitAny results, and
        /// NumberOfNASEvents sizes the array at two.
        /// </summary>
        enum NASEventTypes { NASAdded = 0, ThreadExit, NumberOfNASEvents };

        #endregion

        #region Private Fields

        private ObservableCollection<NASSourceModel> m_NASSourceModelList;
        private NASConfigSetup m_NASConfigSetup;
        AutoResetEvent[] NASEvents = new AutoResetEvent[(int)NASEventTypes.NumberOfNASEvents];
        EventHandler _NasConfigPopuphandler;
        #endregion

        #region Constructors
        public NASDetectionController()
        {
            for (int i = 0; i < (int)NASEventTypes.NumberOfNASEvents; i++)
                NASEvents[i] = new AutoResetEvent(false);
            // Setting ThreadExit makes WaitAny return its index, which ends the worker's outer
            // loop. The thread is also a background thread, so it does not keep the process alive.
            Application.Current.Exit += (s, e) =>
            {
                NASEvents[(int)NASEventTypes.ThreadExit].Set();
            };
            var threadStart = new ParameterizedThreadStart(Thread);
            var thread = new System.Threading.Thread(threadStart) { IsBackground = true };
            thread.Start();


           
            // Init runs after the thread starts, but the worker first blocks in WaitAny, so it
            // reads the list only after an event is set.
            Init();
        }
        #endregion

        #region Public Properties

        public ObservableCollection<NASSourceModel> NASSourceModelList
        {
            get { return m_NASSourceModelList; }
        }

        public NASConfigSetup NASConfigSetup
        {
            get { return m_NASConfigSetup; }
        }
        #endregion

        #region Private Methods
        void Init()
        {
            if (m_NASSourceModelList == null)
            {
                m_NASSourceModelList = new ObservableCollection<NASSourceModel>();
            }
            if (m_NASConfigSetup == null)
            {
                m_NASConfigSetup = new NASConfigSetup();
            }
        }

        void Thread(object state)
        {
            // Each wake rescans every source from index 0. Because the event auto-resets, several
            // AddNasSource calls made before the worker wakes collapse into one pass, which still
            // covers them all.
            while (WaitHandle.WaitAny(NASEvents) != (int)NASEventTypes.ThreadExit)
            {
                int i = 0;
                while (true)
                {
                    NASSourceModel nasSource = null;
                    // The lock is held only to fetch one item by index, so AddNasSource can append
                    // while shares are being enumerated; items added during a pass are reached
                    // when i gets to them.
                    lock (m_NASSourceModelList)
                    {
                        if (i < m_NASSourceModelList.Count)
                            nasSource = m_NASSourceModelList[i++];
                    }
                    if (nasSource == null)
                        break;
                    // Sources that are ignored, already mapped, already shown a popup or without
                    // an address are skipped without any network call.
                    if (nasSource.IgnoreNasSource)
                        continue;
                    if (nasSource.IsNASDriveMapped())
                        continue;
                    if (nasSource.HasNASPopupShown)
                        continue;
                    if (string.IsNullOrEmpty(nasSource.Address))
                        continue;

                    try
                    {
                        FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Enumerating shares on new NAS: " + nasSource.ConnectionName, "RSID-ZENNONIA-NAS");
                        // Any exception here or in the loop below is swallowed. The pass then
                        // moves to the next source, because i was already advanced.
                        WNetConnectionMethods.SHARE_INFO_1[] shares = WNetConnectionMethods.EnumNetShares(nasSource.Address);
                        FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Enumerating shares completed: " + nasSource.ConnectionName, "RSID-ZENNONIA-NAS");
                        foreach (var share in shares)
                        {
                            // Names containing "ERROR" are skipped, and so is every share once the
                            // application or its dispatcher is gone or shutting down.
                            if (share.shi1_netname.Contains("ERROR") || Application.Current == null || Application.Current.Dispatcher == null || Application.Current.Dispatcher.HasShutdownStarted) continue;
                            try
                            {
                                // NetShareFolderNames is an ObservableCollection, so it is changed
                                // on the dispatcher thread. A name is added only if absent, so
                                // later passes over the same source add nothing.
                                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(() =>
                                {
                                    bool added = false;
                                    if (!nasSource.NetShareFolderNames.Any(x => x.Equals(share.shi1_netname)))
                                    {
                                        nasSource.NetShareFolderNames.Add(share.shi1_netname);
                                        added = true;
                                    }
                                    // A count of one marks the first share added for this source,
                                    // so the notification fires once per source. With shares "a"
                                    // and "b", the call for "a" notifies, and the call for "b"
                                    // sees a count of two.
                                    if (added && nasSource.NetShareFolderNames != null && nasSource.NetShareFolderNames.Count == 1)
                                        CanShowNASConfigPopup(nasSource);
                                }));
                            }
                            catch (System.Threading.Tasks.TaskCanceledException) { }
                        }
                    }
                    catch
                    {

                    }
                }
            }
        }

        void CanShowNASConfigPopup(NASSourceModel nasSource)
        {
            if (nasSource == null || NASConfigSetup == null)
                return;
            // The resource is a format string that takes the connection name as its first
            // argument, and the message is queued at warning priority.
            string notificationMessage = string.Format(NASConfigSetup.Resources["txt_NASNotificationMessage"] as string, nasSource.ConnectionName) + "\r\nClick the green icon to mount them.";
            Components.UI.Config.NotificationSystem.Instance.AddMessage(notificationMessage, Components.UI.Config.PriorityLevel.WARNING_PRIORITY);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns false for null, ignored or already-mapped sources and true otherwise. It also
        /// returns true when a source with the same description is already listed, though nothing
        /// is added and the worker is not signalled. The model, and so its settings lookup, is
        /// built before the duplicate check.
        /// </summary>
        public bool AddNasSource(IRemoteSource source)
        {
            if (source == null)
                return false;
            NASSourceModel nasSource = new NASSourceModel(source);
            if (nasSource.IgnoreNasSource || nasSource.IsNASDriveMapped())
                return false;
            lock (m_NASSourceModelList)
            {
                bool isExist = m_NASSourceModelList.Any(x => x.ConnectionName.Equals(source.Description));
                if (!isExist)
                {
                    m_NASSourceModelList.Add(nasSource);
                    NASEvents[(int)NASEventTypes.NASAdded].Set();
                }
            }
            return true;
        }

        void ShowNASConfigPopup(NASSourceModel nasSource)
        {
            if (nasSource != null && m_NASConfigSetup.NASConfigPopup != null && m_NASConfigSetup.NASConfigPopup.DataContext == null)
            {
                nasSource.PopulateDriveLetters();
                m_NASConfigSetup.NASSourceModel = nasSource;
                m_NASConfigSetup.NASConfigPopup.DataContext = nasSource;
                m_NASConfigSetup.NASConfigPopup.IsOpen = true;
                if (_NasConfigPopuphandler != null)
                    m_NASConfigSetup.NASConfigPopup.Closed -= _NasConfigPopuphandler;
                _NasConfigPopuphandler =  (ss,ee)=>
                    {
                        nasSource.HasNASPopupShown = true;
                        m_NASConfigSetup.Reset();
                        NASEvents[(int)NASEventTypes.NASAdded].Set();//reused
                    };
                m_NASConfigSetup.NASConfigPopup.Closed +=_NasConfigPopuphandler;
            }
        }
        #endregion
    }
}
