using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Threading;
using System.Diagnostics;

namespace Components.UI.Config.Config2
{
    /// <summary>
    /// DiskManager
    ///
    /// purpose:
    ///    Main interface to Disk Management.  It provides access to a list of DriveInfo objects.
    ///    It reports changes to the drive list via an event.
    ///
    ///  you must call:
    ///        InitDiskManager(bool fixed, long min, bool start_monitoring)
    ///  to inialize the object and the static singleton.  Then you can use the drivelist directly or via the event.
    ///
    /// </summary>
    public class DiskManager
    {
        /// <summary>
        /// Periodic re-check of the drive list; stays null until monitoring starts, so the list
        /// only changes when it is running.
        /// </summary>
        private DispatcherTimer m_timer = null;
        private bool m_b_fixed_drives_only = true;
        private bool m_b_allow_network_drives = true;
        /// <summary>
        /// Minimum free space in whole GB; zero or less turns off the size filter in
        /// GetWritableDrives.
        /// </summary>
        private long m_b_min_gig = 32;      // Defaulted to 32Gig for lack of a better idea, and since HardLink 16Ultra is a 24Gig capable system.
        private List<DriveInfo> m_drives = new List<DriveInfo>();


        // When the disk manager is constructed, this is the minimum time that can elapse before the writable drives list is recomputed. 
        public static int MinSecondsBetweenWritableDriveTests = 20;

        // When querying a drive on the system to determine if it's ready...this is the time in which we give up on the call.
        // Some implementations of IsReady may take a while when a drive has been dropped from the system. Based on Crashing issue we are trying to solve.
        public static int MillisecondTimeOutForDriveReadyQuery = 2000;

        // When we determine drives are writable, we cache the result.  This prevents a pretty computationaly expensive check from occuring more often than MinSecondsBetweenWritableDriveTests allows.
        // DriveMonitoring_Poll calls catch any desired events as they occur.
        // The key is the DriveInfo.Name the bool indicates if the Drive has passed the test for writability. 
        private static Dictionary<string, bool> m_DriveWritabilityDictionary = new Dictionary<string, bool>();
        
        /// <summary>
        /// The drives in the system from the last DM poll.
        /// </summary>
        private List<DriveInfo> m_CachedWriteableDrives = new List<DriveInfo>();

        /// <summary>
        /// Time of the last drive query.
        /// </summary>
        private DateTime m_LastDriveQuery = DateTime.MinValue;

        /// <summary>
        /// Uses the field defaults: fixed drives only, network drives allowed, 32 GB minimum.
        /// </summary>
        public DiskManager()            // Constructor with no arguments
        {
           // make sure our drive list is initialized from the get go.
           m_drives = GetWritableDrives(m_b_min_gig, m_b_fixed_drives_only, m_b_allow_network_drives);
        }

        public DiskManager(bool b_fixed_only, long min_gig)		// Constructor with fixed drive arguments
        {
            m_b_fixed_drives_only = b_fixed_only;
            m_b_min_gig = min_gig;

            // make sure our drive list is initialized from the get go.
            m_drives = GetWritableDrives(m_b_min_gig, m_b_fixed_drives_only, m_b_allow_network_drives);
        }

        /// <summary>
        /// This function initializes the singleton object and begins Drive Monitoring
        /// </summary>
        /// <param name="b_fixed_only"> flag indicating if fixed drives only are ok.</param>
        /// <param name="min_gig"> minimum free space required on the drive.</param>
        /// <param name="b_start_monitoring"> flag indicating weather drive monitoring should begin.</param>
        public static void InitDiskManager(bool b_fixed_only, long min_gig, bool b_start_monitoring)
        {
            // If we've already initialized then get out
            if (null != ms_Instance)
                return;

            // else make our instance object
            ms_Instance = new DiskManager(b_fixed_only,min_gig);
            // Without monitoring, m_drives keeps the snapshot taken at construction.
            if (b_start_monitoring)
            {
                // Monitor changes in drive status....This can be costly...see the timespan variable for the most expensive drive query.
                ms_Instance.DriveMonitoring_Start();         
            }


        }

        // static initializer follows singleton pattern
        static DiskManager ms_Instance = null;
        /// <summary>
        /// Writable drives on the system drive or on the drive holding the executable are always
        /// excluded.
        /// </summary>
        static string m_systemDrive = Environment.GetEnvironmentVariable("SystemDrive");
        static string m_appRoot = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Root.ToString();

        public static DiskManager Inst
        {
            get 
            {
                // Not locked; if this runs before InitDiskManager, the instance gets default
                // settings and a later InitDiskManager call is ignored.
                if (null == ms_Instance)
                    ms_Instance = new DiskManager();
                return ms_Instance; 
            }
        }

        /// <summary>
        /// Clears writability cache.
        /// 
        /// Subsequent calls to GetWritableDrives will re-test for writability regardless of how recently the prior drive query occurred.
        /// </summary>
        public void ClearCache()
        {
            m_DriveWritabilityDictionary.Clear();         // force a recheck on the drives.
            m_LastDriveQuery = DateTime.MinValue;
        }

        /// <summary>
        /// Test disk to see if it meets:
        ///    - a minimum size limit and fixed drive requirement
        ///    - it has current writability (ie: it's not locked up or disconnected or full).
        ///    
        /// Note:  Disks that happen to be writable:
        ///           - That disk's drive letter cannot correspond to the system drive.
        ///           - That disk's drive letter cannot correspond to the drive that our application (.exe) is running on.
        /// </summary>
        /// <param name="minSizeGBytes">Minimum drive size in GBytes.  Zero indicates no min size.</param>
        /// <param name="fixedDrivesOnly">true indicates fixed drive allowed.</param>
        /// <param name="allowNetworkDrives">true indicates network drives can be included in the list</param>
        /// <returns>List of DriveInfo structs that specify each drive on the system (including supplied name, gbyte capacity, etc).</returns>
        public List<DriveInfo> GetWritableDrives(long minSizeGBytes, bool fixedDrivesOnly, bool allowNetworkDrives)
        {
            List<DriveInfo> driveList = new List<DriveInfo>();

            if (null == m_DriveWritabilityDictionary)
                return driveList;               // empty list

            // Rescans at most once every MinSecondsBetweenWritableDriveTests seconds; between
            // rescans the cached list and verdicts are filtered again with the new arguments.
            if ((DateTime.Now - m_LastDriveQuery) > new TimeSpan(0, 0, MinSecondsBetweenWritableDriveTests))
            {
                m_CachedWriteableDrives.Clear();

                // We need to do a drive query
                DriveInfo[] AllDrives = DriveInfo.GetDrives();

                // Make sure we remove any drives from the writability dictionary that are no longer present.
                List<string> driveNamesToRemove = new List<string>();   
                // Keys are collected first and removed afterwards because a Dictionary cannot be
                // changed while its Keys are enumerated.
                foreach (var key in m_DriveWritabilityDictionary.Keys)
                {
                    // DriveList is drive info objects for all drives that still exist on the system. Get their names,
                    // then compare against the names in the tracking directory
                    bool driveFound = false;
                    foreach (DriveInfo currentDrive in AllDrives)
                    {
                        if (currentDrive.Name == key)
                        {
                            driveFound = true;
                            break;
                        }
                    }
                    if (!driveFound)
                        driveNamesToRemove.Add(key);
                    
                }

                // We found drives in the writability dictionary that are no longer attached...remove them.
                foreach (string driveName in driveNamesToRemove)
                {
                    // remove the entry because the drive is no longer on the system.
                    if (m_DriveWritabilityDictionary.ContainsKey(driveName))
                        m_DriveWritabilityDictionary.Remove(driveName);
                }

                foreach (DriveInfo drive in AllDrives)
                {
                    if (null != drive)
                    {
                        bool isDriveReady = false;

                        // IsReady can hang on a vanished drive, so it runs on the thread pool with
                        // a time limit; on timeout isDriveReady stays false and the drive counts
                        // as not ready.
                        PerformAndWaitForTaskWithTimeout(
                                            (stateObj) => { isDriveReady = drive.IsReady; return; },
                                            TimeSpan.FromMilliseconds(MillisecondTimeOutForDriveReadyQuery));

                        // Dropping the verdict means a drive that comes back is tested for
                        // writability again.
                        if (!isDriveReady)
                        {
                            // remove the entry because the drive is not ready for some reason.
                            if (m_DriveWritabilityDictionary.ContainsKey(drive.Name))
                            {
                                m_DriveWritabilityDictionary.Remove(drive.Name);
                            }
                        }
                        else if (!m_DriveWritabilityDictionary.ContainsKey(drive.Name))
                        {
                            // We have a drive we haven't checked before.   Test it and put it in our writability dictionary.
                            m_DriveWritabilityDictionary.Add(drive.Name,false);

                            // Writes a probe file that deletes itself on close; only a drive where
                            // this succeeds is marked writable, and a failure leaves it false
                            // until it is removed or the cache is cleared.
                            try
                            {
                                // try to open a file with write/delete access. Delete on Close means the file won't hang around if the app crashes or user shuts off power.
                                using (File.Create(Path.Combine(drive.Name, "qjjvus.txt"), 1, FileOptions.DeleteOnClose)) ;
                                // if we made it this far you appear to have write access
                                m_DriveWritabilityDictionary[drive.Name] = true;
                            }
                            catch
                            {
                                // Huston we have a problem.  The file probably is read-only. Catch as many exceptions as you can.
                            }
                        }
                    }
                }

                // Cache our writable drive info
                foreach (DriveInfo drive in AllDrives)
                {
                    // All drives are cached, not just writable ones; the writability check is
                    // applied in the filter below.
                    m_CachedWriteableDrives.Add(drive);
                }

                // Current drive query has been completed.
                m_LastDriveQuery = DateTime.Now;

            }

            List<DriveInfo> driveSearchResults = new List<DriveInfo>();

            // Now cull the pre-determined list of system dirive writable drive names...
            foreach(DriveInfo drive in m_CachedWriteableDrives)
            {
                // A drive must have passed the write probe; fixed drives always qualify, removable
                // ones only when fixedDrivesOnly is false, network ones only when allowed.
                if ((m_DriveWritabilityDictionary.ContainsKey(drive.Name) && m_DriveWritabilityDictionary[drive.Name])
                    && ((drive.DriveType == DriveType.Fixed)
                         || (drive.DriveType == DriveType.Removable && !fixedDrivesOnly)
                         || (drive.DriveType == DriveType.Network && allowNetworkDrives)))
                {
                    if  (!drive.Name.Contains(m_appRoot) && !drive.Name.Contains(m_systemDrive))
                    {
                        if (minSizeGBytes > 0)
                        {
                            // Integer division rounds down, so 31.9 GB free counts as 31 and fails
                            // a 32 GB minimum.
                            try
                            {
                                if (drive.AvailableFreeSpace / (1024 * 1024 * 1024) >= minSizeGBytes)
                                    driveSearchResults.Add(drive);
                            }
                            catch (IOException)
                            {
                                // The drive is no longer available; leave it out of the results.
                            }
                            
                        }
                        else
                        {
                            driveSearchResults.Add(drive);
                        }
                    }
                }
            }

            return driveSearchResults;
        }

        /// <summary>
        /// This routine tests 2 lists of DriveInfo to see if they are the same
        ///  It does so by using the drive name as the identifier
        /// </summary>
        /// <param name="lhs">left hand list</param>
        /// <param name="rhs">right hand list</param>
        /// <returns></returns>
        public static bool AreDriveListsEqual(List<DriveInfo> lhs, List<DriveInfo> rhs)
        {
            // First check the sizes
            if (lhs.Count != rhs.Count)
            {
                return false;
            }

            // Go through the one lists
            for (int ii = 0; ii < lhs.Count; ii++)
            {
                string name = lhs[ii].Name.ToLower();
                bool found = false;
                for (int jj = 0; jj < rhs.Count && found == false; jj++)
                {
                    found = (rhs[jj].Name.ToLower() == name);
                }
                if (!found)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// This routine uses our custom EXE to attempt to dismount a drive (make it safe to physically remove).
        /// </summary>
        /// <param name="drive_name">Drive to eject</param>
        /// <returns></returns>
        public bool Eject(string drive_name)
        {
            // Get our location to use to create the path to our rmdrive util
            string localPath = @"C:\";
            // The executable is searched for in the working directory, then the Utilities and cmd
            // subfolders of the app folder, then a relative build path.
            DirectoryInfo dirInfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            if (null != dirInfo)
            {
                localPath = dirInfo.FullName + "\\";
            }

            // Create our paths to the executable
            string removeDriveExe = "RemoveDrive.exe";
            if (!File.Exists(removeDriveExe))
            {
                removeDriveExe = localPath + "Utilities\\RemoveDrive.exe";
            }
            if (!File.Exists(removeDriveExe))
            {
                removeDriveExe = localPath + "cmd\\RemoveDrive.exe";
            }
            if (!File.Exists(removeDriveExe))
            {
                removeDriveExe = localPath + "..\\..\\Common\\Bin\\Debug\\Utilities\\RemoveDrive.exe";
            }

            // Start our util process
            ProcessStartInfo info = new ProcessStartInfo();
            info.WindowStyle = ProcessWindowStyle.Hidden;
            info.RedirectStandardOutput = true;
            info.UseShellExecute = false;
            info.CreateNoWindow = true;
            // Backslashes and quotes are stripped, so "E:\\" is passed as "E:" inside quotes.
            info.Arguments = "\"" + drive_name.Replace("\\", "").Replace("\"", "") + "\"";
            info.FileName = removeDriveExe;
            info.WindowStyle = ProcessWindowStyle.Normal;
            Process process = Process.Start(info);
            if (null != process)
            {
                if (!process.HasExited)
                {
                    // Blocks the caller until the tool exits; a nonzero exit code means the eject
                    // failed.
                    process.WaitForExit();
                }
            }

            // Return the result of our process                
            return 0 == process.ExitCode;
        }

        /// <summary>
        /// This routine returns the list of DriveInfo objects managed by Drive Manager
        /// </summary>
        /// <param name="b_gig_sort">Flag indicates the drives should be sorted by available length.  true=yes, false=no</param>
        /// <returns>List of writable drive info.</returns>
        public List<DriveInfo> GetDrives(bool b_gig_sort)
        {
            // Early out if we don't need a sort
            if (!b_gig_sort)
            {
                // Returns the live list itself, which the timer replaces rather than changes.
                return m_drives;
            }

            // Else sort
            List<DriveInfo> result = new List<DriveInfo>(m_drives);
            result.Sort(CompareDriveInfoBySpaceAvailable);

            return result;
        }

        /// <summary>
        /// Utility used to sort drvie infos by space available
        /// </summary>
        /// <param name="a">sort item 1</param>
        /// <param name="b">sort item 2</param>
        /// <returns></returns>
        private static int CompareDriveInfoBySpaceAvailable(DriveInfo a, DriveInfo b)
        {
            // their the same?
            if (a.AvailableFreeSpace == b.AvailableFreeSpace)
            {
                return 0;
            }

            // determine order
            if (a.AvailableFreeSpace > b.AvailableFreeSpace)
            {
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// This routine starts drive monitoring.
        /// </summary>
        public void DriveMonitoring_Start()
        {
            if (null == m_timer)
            {
                m_timer = new DispatcherTimer();
                // 30,000,000 ticks of 100 ns each is 3 seconds; actual rescans are still limited
                // by MinSecondsBetweenWritableDriveTests.
                m_timer.Interval = new TimeSpan(30000000);
                m_timer.Tick += new EventHandler(OnTimerEvent);
                m_timer.Start();
            }
        }

        /// <summary>
        /// This routine stops drive monitoring.
        /// </summary>
        public void DriveMonitoring_Stop()
        {
            if (null == m_timer)
                return;
            m_timer.Stop();
            m_timer.Tick -= this.OnTimerEvent;
            m_timer = null;
        }

        /// <summary>
        /// Timer entry point.
        /// This routine polls the drives on the system periodically.
        /// </summary>
        /// <param name="someobject"></param>
        /// <param name="e"></param>
        public void OnTimerEvent(Object someobject, EventArgs e)
        {
            // Grab new list
            List<DriveInfo> newList = GetWritableDrives(m_b_min_gig, m_b_fixed_drives_only, m_b_allow_network_drives);

            // If the list is different, do something about it!
            if (!AreDriveListsEqual(newList, m_drives))
            {
                // Update the main list
                m_drives = newList;
                // Fire off an event
                SignalDiskEnumEvent();
            }
        }

        // External event mechanism
        public event EventHandler DiskEnumEvent;

        /// <summary>
        /// Indicates a drive related change has occurred.
        /// </summary>
        public void SignalDiskEnumEvent()
        {
            if (null != DiskEnumEvent)
            {
                DiskEnumEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Launches a threadpool task to execute a routine and only waits a defined amount of time for a boolean result before giving up.
        /// Exceptions are NOT supported.
        /// </summary>
        /// <param name="callBack">The routine that will be executed. The only way to obtain a response must be through a shared mutable resource (e.g. a bool) </param>
        /// <param name="timeout">A timespan indiciating how long we are willing to wait before giving up.</param>
        /// <returns>true if the task completed.... unfortunately false may mean the task completed, or that the task did not complete within the allotted time.</returns>
        public static bool PerformAndWaitForTaskWithTimeout(WaitCallback callBack, TimeSpan timeout)
        {
            // We set this event to signal that the task completed.
            ManualResetEvent taskCompletedEvent = new ManualResetEvent(false);
            // Chaining the delegate after callBack means the event is set only after callBack
            // returns; if callBack throws, the signal never fires and the wait times out.
            WaitCallback innerCallback = (stateObj) => { taskCompletedEvent.Set(); };

           // Launch the requested task in a thread pool task.
            ThreadPool.QueueUserWorkItem(callBack + innerCallback);
            
            // Wait for the result coming from the event we set, or until we reach our time out.
            return (taskCompletedEvent.WaitOne(timeout));
        }


        /// <summary>
        /// Launches a threadpool task to execute a routine and only waits a defined amount of time for a boolean result before giving up.
        /// Exceptions are NOT supported.
        /// </summary>
        /// <param name="timeout">A timespan indiciating how long we are willing to wait before giving up.</param>
        /// <param name="callBack">The routine that will be executed. The only way to obtain a response must be through a shared mutable resource (e.g. a bool) </param>
        /// <param name="state">an object containing data to be used by the callback method.</param>
        /// <returns>true if the task completed.... unfortunately false may mean the task completed, or that the task did not complete within the allotted time.</returns>
        public static bool PerformAndWaitForTaskWithTimeout(WaitCallback callBack, object state, TimeSpan timeout)
        {
           // We set this event to signal that the task completed.
            ManualResetEvent taskCompletedEvent = new ManualResetEvent(false);
            WaitCallback innerCallback = (stateObj) => { taskCompletedEvent.Set(); };

           // Launch the requested task in a thread pool task.
            ThreadPool.QueueUserWorkItem(callBack + innerCallback, state);
           
            // Wait for the result coming from the event we set, or until we reach our time out.
            return (taskCompletedEvent.WaitOne(timeout));
        }
    }

    public class ShowDrive
    {
        public string m_drive_name;
        public int m_camA;
        public int m_camB;
    }

}
