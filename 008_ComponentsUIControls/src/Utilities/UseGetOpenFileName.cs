using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Components.UI.Controls.Utilities
{
    /// <summary>
    /// Flags of the Win32 open-file dialog (OFN_*).
    /// </summary>
    [Flags]
    public enum DialogFlags
    {
        OFS_ALLOWMULTISELECT = 0x200,
        OFS_PATHMUSTEXIST = 0x800,
        OFS_FILEMUSTEXIST = 0x1000,
        OFS_EXPLORER = 0x80000,
        OFS_NODEREFERENCELINKS = 0x100000,
        OFS_ENABLESIZING = 0x800000
    }

    /// <summary>
    /// The same Win32 open-file dialog flags under their OFN_* names.
    /// </summary>
    [Flags]
    public enum OpenFileDialogFlags
    {
        OFN_ALLOWMULTISELECT = 0x200,
        OFN_PATHMUSTEXIST = 0x800,
        OFN_FILEMUSTEXIST = 0x1000,
        OFN_EXPLORER = 0x80000,
        OFN_NODEREFERENCELINKS = 0x100000,
        OFN_ENABLESIZING = 0x800000
    }

    /// <summary>
    /// Shows the Win32 open-file dialog (GetOpenFileName) and hands the chosen files on.
    /// </summary>
    public static class UseGetOpenFileName
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public class OPENFILENAME_I
        {
            public int structSize;
            public IntPtr dlgOwner;
            public IntPtr instance;
            public string filter;
            public string customFilter;
            public int maxCustFilter;
            public int filterIndex;
            public IntPtr file;
            public int maxFile;
            public string fileTitle;
            public int maxFileTitle;
            public string initialDir;
            public string title;
            public int flags;
            public short fileOffset;
            public short fileExtension;
            public string defExt;
            public IntPtr custData;
            public IntPtr hook;
            public string templateName;
            public IntPtr reservedPtr;
            public int reservedInt;
            public int flagsEx;
        }

        [DllImport("comdlg32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool GetOpenFileName([In, Out] OPENFILENAME_I ofn);

        private const int MaxFile = 65536;

        /// <summary>True while a dialog opened here is showing.</summary>
        public static bool IsGetOpenFileNameAlreadyOpened { get; private set; }

        public static void ShowOpenFileDialog(IntPtr owner, string title, string initialDir, string filter, DialogFlags flags, Action<List<string>> doneAction, Action cancelAction, Screen screen)
        {
            ShowOpenFileDialog(owner, title, initialDir, filter, (int)flags, doneAction, cancelAction, screen);
        }

        /// <summary>
        /// Blocks until the dialog closes, then calls doneAction with full paths, or cancelAction.
        /// The filter is "label\0patterns\0". The dialog opens over its owner; screen is not used.
        /// </summary>
        public static void ShowOpenFileDialog(IntPtr owner, string title, string initialDir, string filter, int flags, Action<List<string>> doneAction, Action cancelAction, Screen screen)
        {
            var ofn = new OPENFILENAME_I
            {
                dlgOwner = owner,
                title = title,
                initialDir = initialDir,
                filter = filter + "\0\0",
                flags = flags,
                maxFile = MaxFile,
                file = Marshal.AllocHGlobal(MaxFile * sizeof(char))
            };
            ofn.structSize = Marshal.SizeOf(typeof(OPENFILENAME_I));
            IsGetOpenFileNameAlreadyOpened = true;
            try
            {
                Marshal.Copy(new byte[MaxFile * sizeof(char)], 0, ofn.file, MaxFile * sizeof(char));
                if (!GetOpenFileName(ofn))
                {
                    if (cancelAction != null)
                        cancelAction();
                    return;
                }
                if (doneAction != null)
                    doneAction(ReadFiles(ofn.file));
            }
            finally
            {
                IsGetOpenFileNameAlreadyOpened = false;
                Marshal.FreeHGlobal(ofn.file);
            }
        }

        /// <summary>
        /// One string is a full path; several are a folder followed by names in it.
        /// </summary>
        private static List<string> ReadFiles(IntPtr buffer)
        {
            var names = new List<string>();
            for (string name = Marshal.PtrToStringUni(buffer); name.Length > 0; name = Marshal.PtrToStringUni(buffer))
            {
                names.Add(name);
                buffer += (name.Length + 1) * sizeof(char);
            }
            if (names.Count < 2)
                return names;
            var files = new List<string>();
            for (int i = 1; i < names.Count; i++)
                files.Add(System.IO.Path.Combine(names[0], names[i]));
            return files;
        }
    }
}
