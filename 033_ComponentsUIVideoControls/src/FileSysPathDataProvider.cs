using System;
using System.Collections.Generic;
using System.IO;

namespace Components.UI.VideoControls
{
    /// <summary>
    /// Suggests subfolders for drive-letter paths. It returns null whenever it has no list.
    /// </summary>
    public class FileSysPathDataProvider : IAutoCompleteDataProvider
    {
        #region Implementation of IAutoCompleteDataProvider

        /// <summary>
        /// Retrieves the set of items for the specified pattern.
        /// </summary>
        /// <param name="textPattern">pattern to match.</param>
        /// <returns>set of strings.</returns>
        public IEnumerable<string> GetItems(string textPattern, int cursorPos)
        {
            // Only drive letter paths such as c:\ are handled,
            // not UNC network paths and such.
            // but two chars min for valid match
            if (textPattern.Length < 2)
                return null;
            // Anything without a drive letter and colon, such as a UNC path, gets no suggestions.
            if (textPattern[1] != ':')
                return null;

            // Find the last backslash to get the directory we are matching for and
            // the file thats partially matched.
            int lastBackSlash = textPattern.LastIndexOf('\\');
            string dir = textPattern;
            string pattern = null;
            if (lastBackSlash != -1)
            {
                // "c:\win" gives the folder "c:" and the pattern "win"; the backslash added below
                // makes it "c:\".
                dir = textPattern.Substring(0, lastBackSlash);
                pattern = textPattern.Substring(lastBackSlash+1);
            }

            try
            {
                // Returns full paths, so the list replaces the whole text box contents.
                return Directory.GetDirectories(dir + "\\", pattern + "*");
            }
            catch (Exception)
            {
                // Bad paths, missing folders and denied access all give no suggestions.
                return null;
            }
        }

        #endregion
    }
}
