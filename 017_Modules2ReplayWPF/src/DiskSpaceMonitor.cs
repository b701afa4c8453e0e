using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Threading;
using Utilities.ReplayItem;
using Components.UI.Config;
using Config2 = Components.UI.Config.Config2;

namespace Modules2.Replay.WPF {
    /// <summary>
    /// Monitors local storage to ensure we never run out of storage.
    /// We keep monitoring running even when we're not recording, in
    /// case the user starts recording.
    /// </summary>
    public class DiskSpaceMonitor : ObservableObject {
        /// <summary>
        /// Information about whether we're running out of disk space.
        /// This gets checked every time our timer ticks.
        /// </summary>
        private class Disk {
            /// <summary>
            /// Root path passed to GetDiskFreeSpaceEx.
            /// </summary>
            public string Drive;
            /// <summary>
            /// Counted in 4096-byte blocks with the full-threshold reserve already subtracted.
            /// </summary>
            public long AvailableFreeSpace;
            public long TotalSize;
        }

        /// <summary>
        /// Seconds between updates; also used as the time per update in the rate estimate.
        /// </summary>
        private const long m_TimerInterval = 15;

        // There's a minimum 512KB per recording, which means a minimum of 4k blocks per second (=16MB/s).
        // This threshold is pretty arbitrary and I certainly could make it configurable, but might as well
        // keep things simple...
        private const ulong m_DiskFullThreshold = 1024 * 1024 * 1024; // 1GB

        /// <summary>
        /// Monitors local disk space while a Recording is progress and aborts it if we're running out of space.
        /// </summary>
        private DispatcherTimer m_UpdateTimer;
        /// <summary>
        /// True when no monitored drive has space above the reserve, or no drives were found.
        /// </summary>
        private bool m_IsFull;
        
        /// <summary>
        /// The name of the disks which we're monitoring.
        /// </summary>
        private List<Disk> m_Disks = new List<Disk>();

        #region Estimating time remaining

        /// <summary>
        /// Percent from 0 to 100 of the smallest-free drive.
        /// </summary>
        private double m_StorageUsed;
        private long m_SecondsRemaining = -1;   // -1 means not yet calculated.
        
        /// <summary>
        /// Number of Updates performed since EstimateTimeRemaining was set to true;
        /// </summary>
        private int m_NumUpdates;

        /// <summary>
        /// The amount of free disk space when we started.
        /// </summary>
        private long m_startingFree;
        /// <summary>
        /// Store the last free space, so we can tweak our calcuations.
        /// </summary>
        private long m_lastFree;
        private bool m_EstimateTimeRemaining;
        /// <summary>
        /// Bytes; -1 until first measured.
        /// </summary>
        private double m_AvailableSpace = -1;
        #endregion

        public DiskSpaceMonitor()
        {
        }

        public bool IsFull { 
            get { 
                return m_IsFull;
            } 
            set {
                if (m_IsFull == value)
                    return;
                
                m_IsFull = value;
                OnPropertyChanged("IsFull");

                // Since we don't update StorageUsed after it's full, set it to full here.
                if (m_IsFull) {
                    // Updates stop reporting usage once full, so the gauge is pinned to full here.
                    StorageUsed = 100;
                    AvailableSpace = 0;
                }
            }
        }

        #region Estimating time remaining

        public long MinutesRemaining { 
            get { 
                // -1 until an estimate exists; integer division truncates, so 119 seconds shows as
                // 1 minute.
                if (m_SecondsRemaining < 0) return -1; 
                else return m_SecondsRemaining / 60;
            }
        }

        /// <summary>
        /// Percentage of total disk space that has been used.
        /// </summary>
        public double StorageUsed {
            get {
                return m_StorageUsed;
            }
            set {
                if (m_StorageUsed == value) return;
                m_StorageUsed = value;
                OnPropertyChanged("StorageUsed");
            }
        }

        public double AvailableSpace {
            get {
                return m_AvailableSpace;
            }
            set {
                if (m_AvailableSpace == value) return;
                m_AvailableSpace = value;
                OnPropertyChanged("AvailableSpace");
            }
        }

        /// <summary>
        /// Indicates whether the amount of free space left on disk should be calculated/displayed.
        /// </summary>
        public bool EstimateTimeRemaining {
            get {
                return m_EstimateTimeRemaining;
            }
            set {
                if (m_EstimateTimeRemaining == value)
                    return;

                m_EstimateTimeRemaining = value;
                OnPropertyChanged("EstimateTimeRemaining");

                // Turning estimation on records the current smallest free space as the baseline
                // for the usage rate.
                if (m_EstimateTimeRemaining) {
                    // For the time estimation, we recalculate the number of seconds
                    // remaining only after a minute has passed, or enough disk space
                    // has been used.
                    m_lastFree = m_startingFree = GetMinimumFree();
                } else {
                    // Turning it off clears the baseline and update count, so the next start
                    // begins a fresh estimate.
                    m_lastFree = m_startingFree = 0;
                    m_NumUpdates = 0;
                }
            }
        }

        #endregion
        
        /// <summary>
        /// Begin monitoring disk usage.
        /// </summary>
        public void Start( Config2.Show show )
        {
            if (m_UpdateTimer != null)
                return;    // Already started.

            // A null show behaves like a show with no drives.
            var mountedDrives = show?.GetMountedDrives( checkDatasafe: true );
            
            // With nothing to record to, the monitor reports full and no timer starts.
            if( mountedDrives == null || mountedDrives.Count == 0 ) {
                // There are no valid drives to worry about.
                IsFull = true;
                return;
            }

            // Get storage space on each drive and use the smallest one for space calculations.
            long minSize = long.MaxValue;
            long minFree = long.MaxValue;
            m_Disks.Clear();
            foreach( var mount in mountedDrives ) {
                var disk = new Disk();
                disk.Drive = mount;

                GetDiskInfo(disk.Drive, out disk.AvailableFreeSpace, out disk.TotalSize);
                // Size is taken from the drive with least free space, so the percentage reflects
                // the tightest drive.
                if (disk.AvailableFreeSpace < minFree) {
                    minFree = disk.AvailableFreeSpace;
                    minSize = disk.TotalSize;
                }

                // Drives already at or below the reserve are not monitored.
                if (disk.AvailableFreeSpace > 0)    // Drive has no space?
                    m_Disks.Add( disk );
            }

            IsFull = (m_Disks.Count == 0);

            if (!IsFull) {
                // Immediately calculate the disk usage
                StorageUsed = 100.0 * (minSize - minFree) / minSize;
                // Blocks back to bytes: 250 blocks give 1,024,000 bytes.
                AvailableSpace = minFree * 4096.0;

                // Start a timer-based recurring update
                m_UpdateTimer = new DispatcherTimer();
                m_UpdateTimer.Interval = TimeSpan.FromSeconds(m_TimerInterval);
                m_UpdateTimer.Tick += new EventHandler(OnUpdateTimerTick);
                m_UpdateTimer.Start();
            }
        }

        /// <summary>
        /// Stop monitoring disk usage.
        /// </summary>
        public void Stop()
        {
            if (m_UpdateTimer == null)
                return;    // Already stopped

            m_UpdateTimer.Stop();
            m_UpdateTimer = null;
        }

        /// <summary>
        /// Update the monitor.  The timer calls this at regular intervals.
        /// </summary>
        public void Update()
        {
            // long.MaxValue stays if no drives remain; IsFull is then true and these are not used.
            long minSize = long.MaxValue;
            long minFree = long.MaxValue;

            // Check the free disk space on all our monitored drives.
            for (int i = m_Disks.Count; i > 0; i--) {
                var disk = m_Disks[i - 1];

                // A failed query leaves free space at 0, so the drive is dropped below just like a
                // full one.
                if (!GetDiskInfo(disk.Drive, out disk.AvailableFreeSpace))
                    EstimateTimeRemaining = false;    // Reset this for next time.

                if (disk.AvailableFreeSpace < minFree) {
                    minFree = disk.AvailableFreeSpace;
                    minSize = disk.TotalSize;
                }

                if( disk.AvailableFreeSpace == 0 ) {
                    // We're running out of space on this drive
                    m_Disks.RemoveAt(i - 1);
                    // Losing a drive changes the minimum, so the estimate restarts from a new
                    // baseline.
                    EstimateTimeRemaining = false;    // Reset this for next time.
                }
            }

            if (EstimateTimeRemaining) {
                ++m_NumUpdates;

                // Weighted average for determining time.  Include the last calculated N seconds remaining.
                // Note: Need to reject values over a certain threshold... e.g for the first minute or two,
                // the spacing between each update of free disk space is large, which would lead the number of seconds
                // remaining to shoot through the roof.
                if (m_NumUpdates > 1 && m_lastFree > minFree) {
                    // We have enough data to calculate a time.
                    long diskSpaceDelta = m_startingFree - minFree;
                    // Example: 4 updates at 15 seconds gives 60 seconds.
                    long totalTime = m_NumUpdates * m_TimerInterval; //seconds

                    // Calculate the rate of disk space usage by divide the delta by the time period that's elapsed.
                    long spaceUsedPerSecond = diskSpaceDelta / totalTime;
                    if (spaceUsedPerSecond == 0)
                        spaceUsedPerSecond = 64;  // Assume something... 64 blocks is a single frame of 512K media (in SD).  

                    // Divide the free space by the number of blocks we use per second to get the lower limit of number of seconds available
                    long estSecondsRemaining = minFree / spaceUsedPerSecond;
                    
                    // Average the estimated remaining seconds against the last calculated number of seconds remaining.
                    if (m_SecondsRemaining > 0) {
                        // 75 / 25.  Put 75 % weight on the new estimate, 25% weight on the latest one.  We might have to
                        // tweak the weighting more later on.
                        m_SecondsRemaining = (estSecondsRemaining * 75 + m_SecondsRemaining * 25) / 100;
                    } else {
                        m_SecondsRemaining = estSecondsRemaining;
                    }

                    OnPropertyChanged("MinutesRemaining");
                    
                    // Store the last free space for next time.
                    m_lastFree = minFree;
                }
            }

            // As soon as any drive is full, we bail.  We could consider dropping just the full drive... maybe
            // get it back once recording is complete.
            IsFull = (m_Disks.Count == 0);
            
            if (!IsFull) {
                StorageUsed = 100.0 * (minSize -  minFree)/ minSize;

                AvailableSpace = minFree * 4096.0;
            }
        }

        #region Helpers

        /// <summary>
        /// Wrapper around GetDiskFreeSpaceEx that converts byte counts into blocks.
        /// </summary>
        private bool GetDiskInfo( string drive, out long freeSpace )
        {
            long totalSize;
            return GetDiskInfo(drive, out freeSpace, out totalSize);
        }


        /// <summary>
        /// Wrapper around GetDiskFreeSpaceEx that converts byte counts into blocks.
        /// </summary>
        private bool GetDiskInfo( string drive, out long freeSpace, out long diskSize )
        {
            freeSpace = diskSize = 0;

            UInt64 freeBytesForUser, freeBytesTotal, totalSize;
            // Free space uses the caller's quota, not the volume total.
            if (!NativeMethods.GetDiskFreeSpaceEx(drive, out freeBytesForUser, out totalSize, out freeBytesTotal))
            {
                return false;
            }

            // The 1 GB reserve is treated as already used, so free space reaches 0 at 1 GB left.
            var fullBlocks = NumberOfBlocks(m_DiskFullThreshold);
            var totalFreeBlocks = NumberOfBlocks(freeBytesForUser);
            var totalBlocks = NumberOfBlocks(totalSize);

            // Below the reserve both values stay 0 instead of going negative.
            if (totalFreeBlocks > fullBlocks)
                freeSpace = totalFreeBlocks - fullBlocks;

            if (totalBlocks > fullBlocks)
                diskSize = totalBlocks - fullBlocks;

            return true;
        }

        /// <summary>
        /// Gets the minimum amount of free space for any of the disks we're monitoring.
        /// </summary>
        /// <returns>Minimum free space.</returns>
        private long GetMinimumFree()
        {
            // No drives gives 0, which makes a zero baseline for the estimate.
            if (m_Disks.Count == 0)
                return 0;

            long result = long.MaxValue;
            foreach (var disk in m_Disks) {
                if (disk.AvailableFreeSpace < result)
                    result = disk.AvailableFreeSpace;
            }

            return result;
        }

        private void OnUpdateTimerTick(object sender, EventArgs e)
        {
            Update();
        }

        private long NumberOfBlocks(UInt64 bytes)
        {
            // Rounds to the nearest 4096-byte block: 6144 bytes gives 2 blocks, 6143 gives 1.
            return (long)((bytes + 2048) / 4096);
        }
        #endregion
    }

}
