/*
 * Tracks free space on the drives that hold recording directories and grades it against three
 * thresholds. A static constructor builds the single instance, whose UpdateDrives picks the
 * acceptable drives once and on later calls rechecks readiness and space, raising DrivesChanged
 * when either moves. GetDriveSpaceInfo keeps one DriveSpaceInfo per drive string in a static cache
 * and in the observable Drives list, requerying the disk at most every 30 seconds.
 * GetDrviesRestriction maps free space to a DriveRestriction level, and CreateLink runs mklink and
 * icacls as separate processes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using Components.UI.Config;
using Framework.UI.Admin;
using System.Diagnostics;

namespace Components.UI.Record.Drives
{
	public class DriveManager
	{
		[DllImport("Shlwapi.dll", CharSet = CharSet.Auto)]
		public static extern long StrFormatByteSize(long fileSize, [MarshalAs(UnmanagedType.LPTStr)] StringBuilder buffer, int bufferSize);

		/// <summary>
		/// Per-drive snapshot of size, free space and readiness; each setter raises PropertyChanged
		/// only when the value actually changes, so bound views get no redundant notifications.
		/// </summary>
		public class DriveSpaceInfo : INotifyPropertyChanged
		{
			#region Fields

			bool _ready;
			UInt64 _total;
			UInt64 _available;

			#endregion //Fields

			#region Construction

			/// <summary>
			/// Drive is stored upper-case while the cache key is lower-case; GetDriveSpaceInfo
			/// lowers it again, so passing Drive back reaches the same entry. VolumeLabel is read
			/// only here, so a drive not ready at creation keeps a null label.
			/// </summary>
			public DriveSpaceInfo(string drive)
			{
				Drive = drive.ToUpper();
				var info = new DriveInfo(drive);
				if (info.IsReady)
				{
					VolumeLabel = info.VolumeLabel;
				}
			}

			#endregion //Construction

			#region Properties

			public string Drive { get; private set; }
			public string VolumeLabel { get; private set; }
			public UInt64 TotalSize
			{
				get { return _total; }
				set
				{
					if (_total == value) return;
					_total = value;
					OnPropertyChanged("TotalSize");
				}
			}
			public UInt64 AvailableFreeSpace
			{
				get { return _available; }
				set
				{
					if (_available == value) return;
					_available = value;
					OnPropertyChanged("AvailableFreeSpace");
				}
			}

			public bool IsReady
			{
				get { return _ready; }
				set
				{
					if (_ready == value) return;
					_ready = value;
					OnPropertyChanged("IsReady");
				}
			}

			/// <summary>
			/// Starts at DateTime.MinValue, so the first GetDriveSpaceInfo call for a new entry
			/// always queries the disk.
			/// </summary>
			public DateTime UpdateTime { get; set; }
			#endregion //Properties

			public override string ToString()
			{
				return Drive;
			}

			#region PropertyChanged

			public event PropertyChangedEventHandler PropertyChanged;
			protected void OnPropertyChanged(string prop)
			{
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs(prop));
				}
			}
			#endregion
		}
		public event EventHandler DrivesChanged;
		public event EventHandler DrivesSpaceChanged;
		/// <summary>
		/// Keyed by the lower-cased drive string as passed, so "c:" and "c:\" are separate entries;
		/// entries are never removed.
		/// </summary>
		static Dictionary<string, DriveSpaceInfo> DriveSpaceInfoCache = new Dictionary<string, DriveSpaceInfo>();
        /// <summary>
        /// Receives every entry added to the cache, so Drives lists every drive ever queried,
        /// including ones queried only through the converter.
        /// </summary>
        static ObservableCollection<DriveSpaceInfo> _drivesList = new ObservableCollection<DriveSpaceInfo>();
		public static ReadOnlyObservableCollection<DriveSpaceInfo> Drives { get; private set; }
		private DriveManager(UInt64 minWarningSpace, UInt64 minPreWorkingSpace, UInt64 minWorkingSpace, bool includeRemovables, bool includeNetworks, bool excludeFAT32)
		{
			MinWarningSpace = minWarningSpace;
			MinPreWorkingSpace = minPreWorkingSpace;
			MinWorkingSpace = minWorkingSpace;
			IncludeRemovables = includeRemovables;
			IncludeNetworks = includeNetworks;
			ExcludeFAT32 = excludeFAT32;
			
			UpdateDrives();
		}
        /// <summary>
        /// Static field initializers run before this body, so the cache and list already exist when
        /// the instance constructor calls UpdateDrives.
        /// </summary>
        static DriveManager()
        {
            Drives = new ReadOnlyObservableCollection<DriveSpaceInfo>(_drivesList);
            // Thresholds are in bytes: 500 * 1024 * 1024 = 524288000 and 400 * 1024 * 1024 =
            // 419430400. Removable and network drives are accepted and FAT32 drives are kept.
            Singleton = new DriveManager(2254857830/*2.1 GB*/, 500 * 1024 * 1024/*500 MB*/, 400 * 1024 * 1024/*400 MB*/, true, true, false);
        }
		public static DriveManager Singleton { get; private set; }

		public UInt64 MinWarningSpace { get; private set; }
		public UInt64 MinPreWorkingSpace { get; private set; }
		public UInt64 MinWorkingSpace { get; private set; }
		public bool IncludeRemovables { get; private set; }
		public bool IncludeNetworks { get; private set; }
		public bool ExcludeFAT32 { get; private set; }
		public DriveInfo[] AcceptableDrives { get; set; }
		/// <summary>
		/// Parallel to AcceptableDrives: entry i holds the last seen IsReady of drive i.
		/// </summary>
		public bool[] DrivesStatus { get; set; }		
		
		public void UpdateDrives()
		{
			// Roots of the record directories, lower-cased, e.g. "d:\" for a directory under
			// "D:\".
			var paths = (from x in DirectoryProperties.GetAllRecordDirectories(true) select Path.GetPathRoot(x).ToLower()).ToArray();

			var dir = DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.Clips);
			// Without a Clips directory nothing is built or refreshed, and on the first call
			// AcceptableDrives stays null.
			if (string.IsNullOrEmpty(dir)) return;

			var clipsRoot = Path.GetPathRoot(dir);

			// The drive set is chosen once; later calls only refresh readiness and space of the
			// same drives. Setting AcceptableDrives to null makes the next call choose again.
			if (AcceptableDrives == null)
			{
				// CD-ROM drives are rejected; fixed drives are kept, removable and RAM drives only
				// with IncludeRemovables, network drives only with IncludeNetworks, and FAT32 ones
				// are dropped when ExcludeFAT32 is set.
				AcceptableDrives = (from x in (from n in paths select new DriveInfo(n))
				                    where !ExcludeFAT32 || x.DriveFormat != "FAT32"
				                    where
				                        x.DriveType != DriveType.CDRom
				                        &&
				                        (x.DriveType == DriveType.Fixed ||
				                         (IncludeRemovables && (x.DriveType == DriveType.Removable || x.DriveType == DriveType.Ram)) ||
				                         (x.DriveType == DriveType.Network && IncludeNetworks))
				                    select x).ToArray();

				if (AcceptableDrives.Length < 1)
				{
					// Falls back to drive C so the arrays are never empty.
					AcceptableDrives = new[] {new DriveInfo("c:")};
				}
				DrivesStatus = (from n in AcceptableDrives select n.IsReady).ToArray();

                // Warms the cache, which also fills the Drives list.
                foreach(var drv in AcceptableDrives)
                {
                    GetDriveSpaceInfo(drv.Name);
                }
						
			}
			else
			{
				var newDrives = new DriveInfo[AcceptableDrives.Length];
				var fireChange = false;
				for (var i = 0; i < AcceptableDrives.Length; i++)
				{
					var lDr = AcceptableDrives[i];
					// A fresh DriveInfo so IsReady reflects the drive now rather than the earlier
					// object.
					var dr = new DriveInfo(AcceptableDrives[i].Name);
					var lStatus = DrivesStatus[i];
					var newStatus = dr.IsReady;
					newDrives[i] = dr;
					DrivesStatus[i] = newStatus;
					bool spaceUpdated;
					GetDriveSpaceInfo(dr.Name, out spaceUpdated);
					// A change is raised when readiness flips, or when the drive is ready and its
					// space changed; spaceUpdated is true only when that entry's 30-second cache
					// had expired, so rapid calls report space changes at most once per period.
					if (newStatus != lStatus || newStatus && spaceUpdated)
					{
						fireChange = true;
					}
				}
				AcceptableDrives = newDrives;
				if (fireChange && DrivesChanged != null)
				{
					DrivesChanged(this, new EventArgs());
				}
			}
		}

		/// <summary>
		/// Checks drives in order and stops at the first one below Ok, leaving outDrive set to it;
		/// if all pass, outDrive is the last drive, or null for an empty array. Thresholds are
		/// tested lowest first: with the defaults, 450 MB free is not below 400 MB but is below 500
		/// MB, giving PreFatal.
		/// </summary>
		public DriveRestriction GetDrviesRestriction(string[] drives, out string outDrive)
		{
			outDrive = null;

			foreach (var drive in drives)
			{
				outDrive = drive;
				DriveSpaceInfo info = null;
				try
				{
					info = GetDriveSpaceInfo(drive);
				}
				catch
				{
					// A failed lookup counts as not ready.
					return DriveRestriction.NotReady;
				}
				if (!info.IsReady)
				{
					return DriveRestriction.NotReady;
				}
				var availableSpace = info.AvailableFreeSpace;
				if (availableSpace < MinWorkingSpace)
				{
					return DriveRestriction.Fatal;
				}
				if (availableSpace < MinPreWorkingSpace)
				{
					return DriveRestriction.PreFatal;
				}
				if (availableSpace < MinWarningSpace) return DriveRestriction.Warning;
			}
			return DriveRestriction.Ok;
		}

		/// <summary>
		/// True for null or for a path with no double quote and no percent sign, the characters
		/// that would end the quoted argument or expand a variable in cmd.
		/// </summary>
		static bool IsSafeForCommand(string path)
		{
			return path == null || path.IndexOfAny(new[] { '"', '%' }) < 0;
		}

		/// <summary>
		/// Asks cmd to create a directory junction at destPath pointing to sourcePath, then starts
		/// icacls; neither process is waited on, and a failure to start only posts a notification.
		/// </summary>
		internal void CreateLink(string sourcePath, string destPath)
		{
			try
			{
                if (!IsSafeForCommand(sourcePath) || !IsSafeForCommand(destPath))
                {
                    NotificationSystem.Instance.AddMessage("Could not Create Clips Directory Links");
                    return;
                }

                // Both paths are wrapped in double quotes, which is why paths containing quotes
                // are refused above.
                var args = "mklink /J \"" + destPath + "\" \"" + sourcePath + "\"";
                var procInfo = new ProcessStartInfo();
                procInfo.WindowStyle = ProcessWindowStyle.Hidden;
                procInfo.RedirectStandardOutput = true;
                procInfo.UseShellExecute = false;
                procInfo.CreateNoWindow = true;
                procInfo.Arguments = " /C " + args;
                procInfo.FileName = "cmd.exe";

                procInfo.WindowStyle = ProcessWindowStyle.Normal;

                Process.Start(procInfo);

                // Grants everyone read access, inherited by children, on the parent folder of sourcePath,
                // so other users' programs can read the recordings; it grants no right to alter or delete.
                var iProc = new Process
                {
                    StartInfo =
                    {
                        FileName = "Icacls.exe",
                        Arguments =
                            string.Format("\"{0}\" /grant Everyone:(OI)(CI)RX /inheritance:e /C", Path.GetDirectoryName(sourcePath)),
                        WindowStyle = ProcessWindowStyle.Hidden
                    }
                };

                iProc.Start();

			}
			catch
			{
                NotificationSystem.Instance.AddMessage("Could not Create Clips Directory Links");
			}
		}

		/// <summary>
		/// Only raises DrivesSpaceChanged with a null sender; it refreshes no figures itself.
		/// </summary>
		internal void UpdateDriveSpaceInfos()
		{
			if (DrivesSpaceChanged != null)
			{
				DrivesSpaceChanged(null, new EventArgs());
			}
		}



		internal DriveSpaceInfo GetDriveSpaceInfo(string drive)
		{
			bool updated;
			return GetDriveSpaceInfo(drive, out updated);
		}

		/// <summary>
		/// Returns null for a null or empty drive, otherwise the cached entry, creating it on first
		/// use. updated is set only when a refresh ran and changed readiness, or left the drive
		/// ready with different total or free bytes.
		/// </summary>
		internal DriveSpaceInfo GetDriveSpaceInfo(string drive, out bool updated)
		{
			updated = false;
			if (string.IsNullOrEmpty(drive)) return null;
			drive = drive.ToLower();
			DriveSpaceInfo info = null;
			if (!DriveSpaceInfoCache.ContainsKey(drive))
			{
			 	info = new DriveSpaceInfo(drive);
				DriveSpaceInfoCache.Add(drive, info);
                _drivesList.Add(info);
			}
			else
			{
				info = DriveSpaceInfoCache[drive];
			}

			// Refreshes at most once every 30 seconds per entry; inside that window the cached
			// figures are returned and updated stays false.
			if ((DateTime.Now - info.UpdateTime).TotalSeconds > 30)
			{
				UInt64 free = 0;
				UInt64 total = 0;

				var lTotal = info.TotalSize;
				var lAvailable = info.AvailableFreeSpace;
				var lReady = info.IsReady;

				try
				{
					UInt64 totalFreeHiveSpace = 0;
					DiskSpaceChecker.QueryDiskSpace(drive, ref free, ref total, ref totalFreeHiveSpace);
					info.TotalSize = total;
					info.AvailableFreeSpace = free;
					// A zero total counts as not ready.
					info.IsReady = total != 0;

				}
				catch
				{
					// On failure the sizes keep their last values; only readiness drops.
					info.IsReady = false;
				}

				if (lReady != info.IsReady || (info.IsReady && (lTotal != total || lAvailable != free)))
				{
					updated = true;
				}
				// Stamped even after a failure, so a failing drive is not requeried for another 30
				// seconds.
				info.UpdateTime = DateTime.Now;
			}
			return info;
		}
	}
}
