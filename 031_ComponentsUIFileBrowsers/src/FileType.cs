/*
 * Holds a suffix string, a directory name string and two flags as public mutable fields, filled by
 * one of three constructors that differ only in how many fields they take.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Components.UI.FileBrowsers
{
    public class FileType
    {
        public string suffix;
        public string directoryname; 
        public bool pngicon;       
        public bool dontAllowRename;

        /// <summary>
        /// Strings start empty rather than null, and both flags start false.
        /// </summary>
        public FileType()
        {
            suffix = String.Empty;
            directoryname = string.Empty;
            pngicon = false;
            dontAllowRename = false;
        }

        /// <summary>
        /// Leaves dontAllowRename false, the same as the four-argument form called with false.
        /// </summary>
        public FileType(String suffix_, String directoryname_,bool pngicon_)
        {
            suffix = suffix_;
            directoryname = directoryname_;
            pngicon = pngicon_;
            dontAllowRename = false;
        }

        public FileType(String suffix_, String directoryname_, bool pngicon_, bool DontAllowRename)
        {
            suffix = suffix_;
            directoryname = directoryname_;
            pngicon = pngicon_;
            dontAllowRename = DontAllowRename;
        }
    }
}
