/*
 * Wraps Windows networking calls from mpr.dll, Netapi32.dll and shlwapi.dll. Callers can map and
 * unmap a UNC share to a drive letter, list the shares a server offers, and turn a mapped drive
 * back into its UNC path. The connection calls return null on success; on failure they return a
 * readable message found by looking the native return code up in ERROR_LIST. Share enumeration
 * asks NetShareEnum for all entries in one buffer, steps through the returned structs by their
 * marshalled size, filters out special shares and then frees the buffer. GetUNCPath first probes
 * with a small buffer, then retries with a buffer of the size the API reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;


namespace Components.UI.VideoControls.API
{
    public static class WNetConnectionMethods
    {
        
        /// <summary>
        /// Pairs a native return code with the text shown to the user. ERROR_LIST holds these pairs
        /// for getErrorForNumber.
        /// </summary>
        private struct ErrorClass
        {
            public int num;
            public string message;

            public ErrorClass(int num, string message)
            {
                this.num = num;
                this.message = message;
            }
        }
        /// <summary>
        /// Searched front to back, so when a code appears more than once, the text of the first
        /// entry is used.
        /// </summary>
        private static ErrorClass[] ERROR_LIST = {
		    new ErrorClass(ERROR_ACCESS_DENIED, "Error: Access Denied"),
            new ErrorClass(ERROR_ALREADY_ASSIGNED, "Error: Already Assigned"),
            new ErrorClass(ERROR_BAD_DEVICE, "Error: Bad Device"),
            new ErrorClass(ERROR_BAD_NET_NAME, "Error: Bad Net Name"),
            new ErrorClass(ERROR_BAD_PROVIDER, "Error: Bad Provider"),
            new ErrorClass(ERROR_CANCELLED, "Error: Cancelled"), 
            new ErrorClass(ERROR_EXTENDED_ERROR, "Error: Extended Error"),
            new ErrorClass(ERROR_INVALID_ADDRESS, "Error: Invalid Address"), 
            new ErrorClass(ERROR_INVALID_PARAMETER, "Error: Invalid Parameter"), 
            new ErrorClass(ERROR_INVALID_PASSWORD, "Error: Invalid Password"),
            new ErrorClass(ERROR_MORE_DATA, "Error: More Data"), 
            new ErrorClass(ERROR_NO_MORE_ITEMS, "Error: No More Items"),
            new ErrorClass(ERROR_NO_NET_OR_BAD_PATH, "Error: No Net Or Bad Path"),
            new ErrorClass(ERROR_NO_NETWORK, "Error: No Network"),
            new ErrorClass(ERROR_BAD_PROFILE, "Error: Bad Profile"),
            new ErrorClass(ERROR_CANNOT_OPEN_PROFILE, "Error: Cannot Open Profile"), 
            new ErrorClass(ERROR_DEVICE_IN_USE, "Error: Device In Use"), 
            new ErrorClass(ERROR_EXTENDED_ERROR, "Error: Extended Error"), 
            new ErrorClass(ERROR_NOT_CONNECTED, "Error: Not Connected"), 
            new ErrorClass(ERROR_OPEN_FILES, "Error: Open Files")
        };

        /// <summary>
        /// Scans ERROR_LIST in order. For example, 5 yields "Error: Access Denied", while a code
        /// not in the list, such as 42, yields "Error: Unknown, 42".
        /// </summary>
        private static string getErrorForNumber(int errNum)
        {
            foreach (ErrorClass er in ERROR_LIST)
            {
                if (er.num == errNum)
                    return er.message;
            }
            return "Error: Unknown, " + errNum;
        }





        /// <summary>
        /// Binds the export WNetUseConnection under the managed name WNetAddConnection3.
        /// NETRESOURCE is a class, so it is marshalled as a pointer to its sequential fields. The
        /// callers in this class pass null for the last three arguments.
        /// </summary>
        [DllImport("mpr.dll", EntryPoint = "WNetUseConnection")]
        public static extern int WNetAddConnection3(IntPtr hWndOwner, NETRESOURCE lpNetResource, string lpPassword, string lpUserName, Int32 dwFlags, string lpAccessName, string lpBufferSize, string lpResult);

        /// <summary>
        /// With bForce false, Windows does not drop a connection that still has open files. That
        /// refusal comes back as a nonzero code, which is then turned into a message.
        /// </summary>
        [DllImport("mpr.dll", EntryPoint = "WNetCancelConnection2")]
        public static extern int WNetCancelConnection2(string lpName, Int32 dwFlags, bool bForce);

        /// <summary>
        /// Each flag is a single bit so flags can be ORed. ConnectToRemote combines
        /// CONNECT_INTERACTIVE | CONNECT_PROMPT into 0x18, and CONNECT_UPDATE_PROFILE |
        /// CONNECT_CMD_SAVECRED into 0x1001.
        /// </summary>
        public const int RESOURCETYPE_DISK = 0x00000001;
        public const int CONNECT_UPDATE_PROFILE = 0x00000001;
        public const int CONNECT_INTERACTIVE = 0x00000008;
        public const int CONNECT_PROMPT = 0x00000010;
        public const int CONNECT_REDIRECT = 0x00000080;
        public const int CONNECT_COMMANDLINE = 0x00000800;
        public const int CONNECT_CMD_SAVECRED = 0x00001000;
        /// <summary>
        /// Passed as prefmaxlen to NetShareEnum. The call then allocates one buffer large enough
        /// for every entry, instead of paging through them with the resume handle.
        /// </summary>
        public const uint MAX_PREFERRED_LENGTH = 0xFFFFFFFF;
        public const int NERR_Success = 0;
        /// <summary>
        /// NERR_Success and NO_ERROR are both zero. The connection methods compare results against
        /// NO_ERROR, while share enumeration compares against NERR_Success.
        /// </summary>
        private const int NO_ERROR = 0;

        /// <summary>
        /// Win32 return codes. Each one has a message in ERROR_LIST, and GetUNCPath also tests
        /// ERROR_MORE_DATA to learn that its buffer was too small.
        /// </summary>
        private const int ERROR_ACCESS_DENIED = 5;
        private const int ERROR_ALREADY_ASSIGNED = 85;
        private const int ERROR_BAD_DEVICE = 1200;
        private const int ERROR_BAD_NET_NAME = 67;
        private const int ERROR_BAD_PROVIDER = 1204;
        private const int ERROR_CANCELLED = 1223;
        private const int ERROR_EXTENDED_ERROR = 1208;
        private const int ERROR_INVALID_ADDRESS = 487;
        private const int ERROR_INVALID_PARAMETER = 87;
        private const int ERROR_INVALID_PASSWORD = 1216;
        private const int ERROR_MORE_DATA = 234;
        private const int ERROR_NO_MORE_ITEMS = 259;
        private const int ERROR_NO_NET_OR_BAD_PATH = 1203;
        private const int ERROR_NO_NETWORK = 1222;

        private const int ERROR_BAD_PROFILE = 1206;
        private const int ERROR_CANNOT_OPEN_PROFILE = 1205;
        private const int ERROR_DEVICE_IN_USE = 2404;
        private const int ERROR_NOT_CONNECTED = 2250;
        private const int ERROR_OPEN_FILES = 2401;


        /// <summary>
        /// Field order must match the native NETRESOURCE layout. Because this is a class, it
        /// reaches the native call by reference without a ref keyword. String fields start empty
        /// rather than null.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class NETRESOURCE
        {
            public int dwScope = 0;
            public int dwType = 0;
            public int dwDisplayType = 0;
            public int dwUsage = 0;
            public string lpLocalName = "";
            public string lpRemoteName = "";
            public string lpComment = "";
            public string lpProvider = "";
        }

        /// <summary>
        /// Same as the five-argument overload with promptUser false.
        /// </summary>
        public static string ConnectToRemote(string remoteUNC, string mappedDrive, string username, string password)
        {
            return ConnectToRemote(remoteUNC, mappedDrive, username, password, false);
        }

        /// <summary>
        /// Returns null on success, otherwise a message. Interactive mode passes empty credentials
        /// and lets Windows prompt. Otherwise, the given credentials are used and the mapping is
        /// saved to the profile.
        /// </summary>
        public static string ConnectToRemote(string remoteUNC, string mappedDrive, string username, string password, bool promptUser)
        {
            // Only the resource type, remote name and local name are set; scope, display type and
            // usage stay zero.
            NETRESOURCE nr = new NETRESOURCE();
            nr.dwType = RESOURCETYPE_DISK;
            nr.lpRemoteName = remoteUNC;
            nr.lpLocalName = mappedDrive;
            int ret;
            // In interactive mode the username and password passed in are ignored, and empty
            // strings are sent instead.
            if (promptUser)
                ret = WNetAddConnection3(IntPtr.Zero, nr, "", "", CONNECT_INTERACTIVE | CONNECT_PROMPT, null, null, null);
            else
                ret = WNetAddConnection3(IntPtr.Zero, nr, password, username, CONNECT_UPDATE_PROFILE | CONNECT_CMD_SAVECRED, null, null, null);

            if (ret == NO_ERROR) return null;
            return getErrorForNumber(ret);
        }

        public static string DisconnectRemote(string mappedDrive)
        {
            // CONNECT_UPDATE_PROFILE here also drops the saved mapping, matching the save made by
            // the non-interactive connect. A nonzero result goes through the same message lookup
            // as ConnectToRemote.
            int ret = WNetCancelConnection2(mappedDrive, CONNECT_UPDATE_PROFILE, false);
            if (ret == NO_ERROR) return null;
            return getErrorForNumber(ret);
        }

        /// <summary>
        /// Level values passed as dwInfoLevel to WNetGetUniversalName. GetUNCPath uses
        /// UniversalName, whose result is read as UNIVERSAL_NAME_INFO.
        /// </summary>
        public enum InfoLevel
        {
            /// <summary>
            /// Return only the name of the server
            /// </summary>
            UniversalName = 1,
            /// <summary>
            /// Return both the server and share names
            /// </summary>
            RemoteName = 2
        }
        /// <summary>
        /// Layout of one level-1 entry returned by NetShareEnum. The Unicode charset makes the
        /// string pointers read as wide strings. ToString gives the share name, for display in
        /// lists.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SHARE_INFO_1
        {
            public string shi1_netname;
            public uint shi1_type;
            public string shi1_remark;

            public SHARE_INFO_1(string sharename, uint sharetype, string remark)
            {
                shi1_netname = sharename;
                shi1_type = sharetype;
                shi1_remark = remark;
            }

            public override string ToString()
            {
                return shi1_netname;
            }
        }


        /// <summary>
        /// Called with level 1 or 2. On success, bufPtr points to an API-allocated block of
        /// entriesread structs, which must be released with NetApiBufferFree.
        /// </summary>
        [DllImport("Netapi32.dll", CharSet = CharSet.Unicode)]
        static extern int NetShareEnum(
             StringBuilder ServerName,
             int level,
             ref IntPtr bufPtr,
             uint prefmaxlen,
             ref int entriesread,
             ref int totalentries,
             ref int resume_handle);

        [DllImport("Netapi32.dll", SetLastError = true)]
        public static extern int NetApiBufferFree(
            IntPtr Buffer);

        /// <summary>
        /// Derived values: NERR_UnknownDevDir is 2116, NERR_DuplicateShare is 2118 and
        /// NERR_BufTooSmall is 2123, each an offset from NERR_BASE (2100).
        /// </summary>
        private enum NetError : uint
        {
            NERR_Success = 0,
            NERR_BASE = 2100,
            NERR_UnknownDevDir = (NERR_BASE + 16),
            NERR_DuplicateShare = (NERR_BASE + 18),
            NERR_BufTooSmall = (NERR_BASE + 23),
        }

        /// <summary>
        /// The low byte (STYPE_MASK) holds the base kind, and STYPE_SPECIAL is a separate high bit.
        /// The enumeration loops test these with the literal masks 0xFF and 0x80000000.
        /// </summary>
        private enum SHARE_TYPE : uint
        {
            STYPE_DISKTREE = 0,
            STYPE_PRINTQ = 1,
            STYPE_DEVICE = 2,
            STYPE_IPC = 3,
            STYPE_MASK = 0xFF,
            STYPE_SPECIAL = 0x80000000,
        }

        /// <summary>
        /// Raw-buffer overload, used by GetUNCPath for its second, correctly sized call.
        /// </summary>
        [DllImport("mpr.dll", CharSet = CharSet.Auto)]
        public static extern int WNetGetUniversalName(string lpLocalPath, InfoLevel dwInfoLevel, IntPtr lpBuffer, ref Int32 lpBufferSize);


        /// <summary>
        /// Struct overload, used by GetUNCPath as the size probe.
        /// </summary>
        [DllImport("mpr.dll", CharSet = CharSet.Auto)]
        public static extern int WNetGetUniversalName(string lpLocalPath, InfoLevel dwInfoLevel, ref UNIVERSAL_NAME_INFO lpBuffer, ref Int32 lpBufferSize);

        /// <summary>
        /// Holds only a string pointer, so Marshal.SizeOf gives pointer size. GetUNCPath starts
        /// from that small size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct UNIVERSAL_NAME_INFO
        {
            [MarshalAs(UnmanagedType.LPTStr)] public string lpUniversalName;
        }

        /// <summary>
        /// Level-2 share entry, adding path, permissions and user counts to the level-1 data.
        /// ToString returns the share's local path rather than its name.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SHARE_INFO_2
        {
            public string shi2_netname;
            public uint shi2_type;
            public string shi2_remark;
            public uint shi2_permissions;
            public uint shi2_max_users;
            public uint shi2_current_users;
            public string shi2_path;
            public string shi2_passwd; // must be NULL 

            public SHARE_INFO_2(string sharename, uint sharetype, string remark, uint permissions, uint max_users, uint current_users, string path, string pass)
            {
                shi2_netname = sharename;
                shi2_type = sharetype;
                shi2_remark = remark;
                shi2_permissions = permissions;
                shi2_max_users = max_users;
                shi2_current_users = current_users;
                shi2_path = path;
                shi2_passwd = pass;
            }

            public override string ToString()
            {
                return shi2_path;
            }
        }

        /// <summary>
        /// Tests only the string form, such as a leading double backslash, and does not resolve
        /// mapped drives. That is why IsUNCPath also tries GetUNCPath.
        /// </summary>
        [DllImport("shlwapi.dll", EntryPoint = "PathIsUNCW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool PathIsUNC(string pszPath);



        /// <summary>
        /// Returns the non-special level-1 shares of Server. On failure, the result is a single
        /// placeholder entry of type 10 whose name is "ERROR=" plus the code, for example
        /// "ERROR=53". Callers therefore see a one-element array, not an empty one.
        /// </summary>
        public static SHARE_INFO_1[] EnumNetShares(string Server)
        {
            List<SHARE_INFO_1> ShareInfo = new List<SHARE_INFO_1>();
            // Performs the NetShareEnum call.
            int EntriesRead = 0;
            int TotalEntries = 0;
            int Resume = 0;
            // Stride used to step from one native entry to the next.
            int nStructSize = Marshal.SizeOf(typeof(SHARE_INFO_1));
            IntPtr bufPtr = IntPtr.Zero;
            int Result = NetShareEnum(new StringBuilder(Server), 1,
                ref bufPtr, MAX_PREFERRED_LENGTH, ref EntriesRead,
                ref TotalEntries, ref Resume);
            if (Result == NERR_Success)
            {
                IntPtr currentPtr = bufPtr;
                for (int i = 0; i < EntriesRead; i++)
                {
                    SHARE_INFO_1 si = (SHARE_INFO_1)Marshal.PtrToStructure(currentPtr, typeof(SHARE_INFO_1));
                    // Pointer arithmetic goes through ToInt64 so the address keeps all its bits in
                    // a 64-bit process.
                    currentPtr = new IntPtr(currentPtr.ToInt64() + nStructSize);
                                        
                    // Drops entries carrying the STYPE_SPECIAL bit, such as hidden administrative
                    // shares.
                    if ((si.shi1_type & 0x80000000) == 0) //not SHARE_TYPE.STYPE_SPECIAL
                        ShareInfo.Add(si);
                }
                // Freed only after every entry has been copied out by PtrToStructure, since the
                // copied strings were read from this block.
                NetApiBufferFree(bufPtr);
                return ShareInfo.ToArray();
            }
            ShareInfo.Add(new SHARE_INFO_1("ERROR=" + Result.ToString(), 10, string.Empty));
            return ShareInfo.ToArray();
        }

        /// <summary>
        /// Level-2 variant that keeps only ordinary disk shares. Type 0 is kept, while type 1
        /// (print queue) or any type with 0x80000000 set is dropped. Failure produces the same
        /// single "ERROR=" entry as EnumNetShares.
        /// </summary>
        public static SHARE_INFO_2[] EnumerateNetworkShares(string Server)
        {
            List<SHARE_INFO_2> ShareInfo = new List<SHARE_INFO_2>();
            // Performs the NetShareEnum call.
            int EntriesRead = 0;
            int TotalEntries = 0;
            int Resume = 0;
            int nStructSize = Marshal.SizeOf(typeof(SHARE_INFO_2));
            IntPtr bufPtr = IntPtr.Zero;
            int Result = NetShareEnum(new StringBuilder(Server), 2,
                ref bufPtr, MAX_PREFERRED_LENGTH, ref EntriesRead,
                ref TotalEntries, ref Resume);
            if (Result == NERR_Success)
            {
                IntPtr currentPtr = bufPtr;
                for (int i = 0; i < EntriesRead; i++)
                {
                    SHARE_INFO_2 si = (SHARE_INFO_2)Marshal.PtrToStructure(currentPtr, typeof(SHARE_INFO_2));
                    currentPtr = new IntPtr(currentPtr.ToInt64() + nStructSize);
                    if((si.shi2_type & 0x80000000) == 0 &&  //not SHARE_TYPE.STYPE_SPECIAL
                        (si.shi2_type & 0xff) == 0) //SHARE_TYPE.STYPE_DISKTREE
                        ShareInfo.Add(si);
                }
                NetApiBufferFree(bufPtr);
                return ShareInfo.ToArray();
            }
            ShareInfo.Add(new SHARE_INFO_2("ERROR=" + Result.ToString(), 10, string.Empty, 0, 0, 0, string.Empty, string.Empty));
            return ShareInfo.ToArray();
        }

        /// <summary>
        /// Resolves a mapped drive such as "Z:" to its UNC path. The first call passes a buffer the
        /// size of one pointer. When the API answers ERROR_MORE_DATA, it has written the needed
        /// size into Length, so a buffer of that size is allocated and the call repeated. If the
        /// probe returns anything else, or the second call fails, the method returns whatever
        /// lpUniversalName holds at that point.
        /// </summary>
        public static string GetUNCPath(string drive)
        {
            UNIVERSAL_NAME_INFO uni = new UNIVERSAL_NAME_INFO();
            int Length = Marshal.SizeOf(uni);
            if (WNetConnectionMethods.ERROR_MORE_DATA == WNetConnectionMethods.WNetGetUniversalName(drive, InfoLevel.UniversalName, ref uni, ref Length))
            {
                IntPtr uniPtr = Marshal.AllocHGlobal(Length);
                try
                {
                    if (0 == WNetConnectionMethods.WNetGetUniversalName(drive, InfoLevel.UniversalName, uniPtr, ref Length))
                    {
                        uni = (UNIVERSAL_NAME_INFO)Marshal.PtrToStructure(uniPtr, typeof(UNIVERSAL_NAME_INFO));
                    }
                }
                finally
                {
                    // Safe to free in finally, because PtrToStructure has already copied the
                    // string into a managed one.
                    Marshal.FreeHGlobal(uniPtr);
                }
            }
            return uni.lpUniversalName;
        }

        /// <summary>
        /// True for a literal UNC string, or for a path whose drive resolves to a non-empty UNC
        /// name. Anything else gives false.
        /// </summary>
        public static bool IsUNCPath(string path)
        {
            if (PathIsUNC(path))
                return true;
            if (!string.IsNullOrEmpty(GetUNCPath(path)))
                return true;
            return false;
        }
    }

}
