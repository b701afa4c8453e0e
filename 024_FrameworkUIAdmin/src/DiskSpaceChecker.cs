using System.IO;

namespace Framework.UI.Admin
{
    public static class DiskSpaceChecker
    {
        /// <summary>Free bytes that this user may write on the drive holding the path.</summary>
        public static ulong BytesOnDriveForPath(string path)
        {
            return (ulong)new DriveInfo(Path.GetPathRoot(Path.GetFullPath(path))).AvailableFreeSpace;
        }

        /// <summary>
        /// The drive's ("c:") bytes free to this user, total size and total free bytes; throws
        /// when the drive is missing or not ready.
        /// </summary>
        public static void QueryDiskSpace(string drive, ref ulong freeBytesAvailable, ref ulong totalBytes, ref ulong totalFreeBytes)
        {
            var info = new DriveInfo(drive);
            freeBytesAvailable = (ulong)info.AvailableFreeSpace;
            totalBytes = (ulong)info.TotalSize;
            totalFreeBytes = (ulong)info.TotalFreeSpace;
        }
    }
}
