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
    }
}
