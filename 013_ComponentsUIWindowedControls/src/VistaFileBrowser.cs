/*
 * Shows the Win32 Open File dialog through GetOpenFileName and returns the chosen files as URIs.
 * Open fills an OPENFILENAME_I with owner, title, flags, a filter string and an unmanaged result
 * buffer, then parses that buffer after the call. An empty list comes back on a null or empty
 * filter, on cancel, or when an exception is swallowed by the catch block.
 */
namespace Components.UI.WindowedControls {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows;
    using Components.UI.Controls;
    using Components.UI.Controls.Utilities;

    public static class VistaFileBrowser {
        [DllImport("comdlg32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern bool GetOpenFileName([In, Out] UseGetOpenFileName.OPENFILENAME_I ofn);
        
        public static List<Uri> Open(Window parent, string title, bool multiSelect, Dictionary<string,string> filter, string initialDirectory) {
            var SelectedFiles = new List<Uri>();
            if(string.IsNullOrEmpty(title))title = "Select Files";

            // Without filter entries the dialog is never shown.
            if(null == filter) return SelectedFiles;
            if(filter.Count < 1) return SelectedFiles;

            // Size in characters; the allocation multiplies it by SystemDefaultCharSize, e.g.
            // 327680 × 2 = 655360 bytes.
            var maxFile = 327680;
            var ofn = new UseGetOpenFileName.OPENFILENAME_I();
            try {
                var parentHandle = IntPtr.Zero;
                if(parent != null)
                    parentHandle = new System.Windows.Interop.WindowInteropHelper(parent).Handle;

                // OFN_ENABLESIZING | OFN_NODEREFERENCELINKS | OFN_EXPLORER | OFN_FILEMUSTEXIST | OFN_PATHMUSTEXIST
                int flags = 0x800000 | 0x100000 | 0x80000 | 0x1000 | 0x800;
                // Adding 512 sets the multi-select bit, which none of the flags above contains.
                if(multiSelect) {
                    // OFN_ALLOWMULTISELECT  512
                    flags += 512;
                }

                ofn.dlgOwner = parentHandle;
                ofn.title = title;
                // maxFileTitle ends as 64, the length of fileTitle, since the second assignment
                // wins.
                ofn.maxFileTitle = ofn.title.Length;
                ofn.fileTitle = new string(new char[64]);
                ofn.maxFileTitle = ofn.fileTitle.Length;
                ofn.initialDir = initialDirectory;
                ofn.structSize = Marshal.SizeOf(typeof(UseGetOpenFileName.OPENFILENAME_I));
                ofn.filterIndex = 0;

                ofn.flags = flags;

                // Allocate a buffer for returned filenames
                ofn.file = Marshal.AllocHGlobal(maxFile * Marshal.SystemDefaultCharSize);

                ofn.maxFile = maxFile;
                // Create a buffer for the filter
                string filterstring = "";

                // Each entry becomes "Key\0Value\0", e.g. {"Images", "*.png"} gives
                // "Images\0*.png\0"; the appended "\0\0" terminates the list.
                foreach(var kvp in filter) {
                    filterstring += string.Format("{0}\0{1}\0", kvp.Key, kvp.Value);
                }

                filterstring += "\0\0";

                ofn.filter = filterstring;

                // Initialize the file strings to empty
                ControlsHelper.ForEach(Enumerable.Range(0, maxFile * Marshal.SystemDefaultCharSize), (i) => Marshal.WriteByte(ofn.file, i, 0));

                if(GetOpenFileName(ofn)) {
                    List<string> list = new List<string>();
                    List<string> selectedFilesList = new List<string>();

                    IntPtr pointer = ofn.file;

                    // The buffer holds null-separated strings ending in an empty one; each step
                    // skips a name and its terminator, e.g. "C:\docs" (7 chars) advances 16 bytes
                    // with two-byte characters. The earlier zero-fill keeps a terminator after the
                    // last name.
                    long pointerVal = (long)pointer;
                    string name = Marshal.PtrToStringAuto(pointer);
                    while(name.Length > 0) {
                        list.Add(name);
                        pointerVal = pointerVal + name.Length * Marshal.SystemDefaultCharSize + Marshal.SystemDefaultCharSize;
                        pointer = new IntPtr(pointerVal);
                        name = Marshal.PtrToStringAuto(pointer);
                    }

                    // One string is a full path; several are a directory followed by bare names,
                    // e.g. "C:\docs", "a.txt", "b.txt" become C:\docs\a.txt and C:\docs\b.txt.
                    if(list.Count() == 1) {
                        selectedFilesList.AddRange(list);
                    }
                    else if(list.Count() > 1) {
                        // first string is dir
                        string dir = list.First();
                        // all rest is just filenames in this directory
                        ControlsHelper.ForEach(list.Skip(1), (filename) => selectedFilesList.Add(System.IO.Path.Combine(dir, filename)));
                    }

                    if(selectedFilesList.Count > 0) {
                        foreach(var SelectedFile in selectedFilesList) {
                            SelectedFiles.Add(new Uri(SelectedFile));
                        }
                    }

                }
            } catch {
            } finally {
                // Runs whenever the try block was entered, releasing the buffer on success, cancel
                // or exception.
                Marshal.FreeHGlobal(ofn.file);
            }
            return SelectedFiles;
        }
    }
}
