/*
 * Wraps kernel32 calls for opening files and for creating, signalling and closing event handles.
 * CreateFileStream opens a file through the native CreateFile and hands the resulting
 * SafeFileHandle to a managed FileStream.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Components.UI.Ext
{
    public class ExtNativeMethods
    {
        // Use interop to call the CreateFile function.
        // For more information about CreateFile,
        // see the unmanaged MSDN reference library.
        [DllImport("kernel32.dll", SetLastError=true,
              CharSet = CharSet.Unicode)]
        public static extern SafeFileHandle CreateFile(
            string lpFileName,
            [MarshalAs(UnmanagedType.U4)] FileAccess dwDesiredAccess,
            [MarshalAs(UnmanagedType.U4)] FileShare dwShareMode,
            IntPtr lpSecurityAttributes,
            [MarshalAs(UnmanagedType.U4)] FileMode dwCreationDisposition,
            int dwFlagsAndAttributes,
            IntPtr hTemplateFile);

        /// <summary>
        /// Returns a raw handle rather than a SafeHandle, so the caller must release it with
        /// CloseHandle.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern IntPtr CreateEvent(IntPtr lpEventAttributes, 
            bool bManualReset, bool bInitialState, string lpName);
        
        [DllImport("kernel32.dll")]
        internal static extern bool SetEvent(IntPtr hEvent);


        [DllImport("kernel32.dll")]
        public static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// The FileMode values match the Win32 creation-disposition values, except Append, which
        /// has no native counterpart. OpenOrCreate keeps any existing content and creates a missing
        /// file.
        /// </summary>
        public static FileStream CreateFileStream(string path, FileAccess access, FileMode mode, FileShare share)
        {
            // since CreateFile doesn't accept FileMode.Append we need an exception here:
            if (mode == FileMode.Append)
                mode = FileMode.OpenOrCreate;
            SafeFileHandle h = CreateFile(path, access, share, IntPtr.Zero, mode, 0, IntPtr.Zero);
            if (h.IsInvalid)
            {
                // The parameterless Win32Exception reads the last Win32 error, which is available
                // because the CreateFile import sets SetLastError=true.
                throw new IOException("Could not open file stream.", new Win32Exception());
            }
            // The FileStream takes ownership of the handle, and disposing the stream closes it.
            return new FileStream(h, access);
        }



        
    }
}
