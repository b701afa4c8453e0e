using System;
using System.Collections.Generic;
using System.Linq;
using Framework.UI.Video.DataLink;

namespace Components.UI.VideoControls
{
    /// <summary>
    /// Suggests data-link keys written as %key% when the caret sits inside an unclosed percent
    /// pair.
    /// </summary>
    public class DataLinkDataProvider : IAutoCompleteDataProvider, IAutoMultipartDataProvider
    {
        /// <summary>
        /// Shared by every instance of this provider.
        /// </summary>
        private static DataLinkStateData m_dataLinkStateData = new DataLinkStateData();

        public DataLinkDataProvider()
        {
        }

        public string GetFinalString(string srcText)
        {
            return m_dataLinkStateData.GetFinalString(srcText);
        }

        #region Implementation of IAutoCompleteDataProvider

        public IEnumerable<string> GetItems(string textPattern, int cursorPos)
        {
            List<string> outList = new List<string>();
            // A caret at 0 has no text to its left, so there is nothing to match.
            if (cursorPos < 1)
            {
                return outList; // dont search anything when theres no cursor position or one to match
            }
            string pattern = textPattern;
            if (cursorPos < pattern.Length)
            {
                // Only the text left of the caret is matched: with "ab%ti|me" it matches "ab%ti".
                pattern = textPattern.Remove(cursorPos);
            }
            int token_count = pattern.Split('%').Length - 1;
            // An even count of percent signs means every key before the caret is closed: "%a%b"
            // has 2, "%a%b%c" has 3 and is open.
            if (token_count % 2 == 0) 
            {
                return outList;  // even number of prefix so we don't need to suggest anything
            }
            int iFirstPrefixChar = pattern.LastIndexOf('%');
            if (iFirstPrefixChar == -1)
            {
                return outList; // not in the middle of a prefix
            }
            // keyText keeps the opening percent sign, so "x%ti" gives "%ti" and it is compared
            // against "%key%".
            string keyText = pattern.Remove(0, iFirstPrefixChar);
            List<string> allSuggestableKeys = m_dataLinkStateData.GetCurrentKeys(); // Could be a major performance hit.
            foreach (string aKey in allSuggestableKeys)
            {
                if (!string.IsNullOrWhiteSpace(aKey))
                {
                    string aKeyWithDelims = "%" + aKey + "%";
                    if (aKeyWithDelims.StartsWith(keyText, StringComparison.OrdinalIgnoreCase))
                    {
                        outList.Add(aKeyWithDelims);
                        // The check runs after the add, so a list can hold up to 101 items.
                        if (outList.Count > 100)
                        {
                            return outList; // we got 100 matches. we are done
                        }
                    }
                }
            }
            // With fewer than 25 prefix matches, keys that contain the typed text anywhere are
            // added after them.
            if (outList.Count < 25)
            {
                // we didn't hit max suggestions yet. we were looking for matches that started with the keytext. 
                // now relax and look for any match that CONTAINS keytext anywhere.
                // this a hack to address the footgun where you want to put "%know your hardware%DB2.Catheads.Cat1"  where the actual key name DOESNT start with '%'
                string knowholeNoDelims = keyText.Replace("%", "");
                if (knowholeNoDelims.Length > 0)
                {
                    foreach (string aKey in allSuggestableKeys)
                    {
                        string aKeyWithDelims = "%" + aKey + "%";
                        // Skips keys already added in the prefix pass.
                        if (!outList.Contains(aKeyWithDelims))
                        {
                            if (aKey.IndexOf(knowholeNoDelims, StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                outList.Add(aKeyWithDelims);
                                if (outList.Count > 100)
                                {
                                    return outList; // we got 100 matches. we are done
                                }
                            }
                        }
                    }
                }
            }
            return outList;
        }

        /// <summary>
        /// Called when the user clicks on an item in popup
        /// Or after GetItems retrives N items from GetItems() and we have to show that user what we deem the current matching item should be.
        /// return the new text string that should appear in the textbox. cursorPos should be set to the location where the carret sould appear.
        /// </summary>
        /// <param name="textPattern">text box conetents</param>
        /// <param name="firstMatch">should be one of the items returned from GetItems(), Ie user have attemped to click on it. </param>
        /// <param name="cursorPos"> This is Read/Write. Before the call, cursorPos is where the cursor is. When the function returns,
        /// cursorPos should be where the caret should appear in the Text box when this exits. </param>
        /// <returns>Return new text string that should appear in the textbox when user clicked on <b>firstMatch</b>.</returns>
        public string GetText(string textPattern, string firstMatch, ref int cursorPos)
        {
            if (cursorPos < 1)
            {
                // With no text before the caret, the whole text becomes the match and the caret
                // goes to its end.
                cursorPos = firstMatch.Length;
                return firstMatch;
            }
            string keyText = textPattern; // portion of the match thats left to the carrot
            string afterCursorText = string.Empty; // portion of the match thats right to the carrot
            if (cursorPos < keyText.Length)
            {
                keyText = textPattern.Remove(cursorPos);
                // Text right of the caret is kept and put back after the inserted match.
                afterCursorText = textPattern.Remove(0, cursorPos);
            }
            int token_count = keyText.Split('%').Length - 1;
            if (token_count % 2 == 0) 
            {
                cursorPos = textPattern.Length;
                return textPattern;  // even number of prefix so we dont need to suggest anything
            }
            int iFirstPrefixChar = keyText.LastIndexOf('%');
            if (iFirstPrefixChar == -1)
            {
                cursorPos = textPattern.Length;
                return textPattern; // not in the middle of a prefix
            }

            // keyText is the portion of the text to the left of the caret. this is what we a matching off and will be replace
            // with the text in firstText. afterCursorText is the portion of the match thats right to the caret.
            string beforeText = keyText.Remove(iFirstPrefixChar);

            // Example: "A %ti|me" with "%time%" gives "A %time%me" and caret 8; the old prefix
            // "%ti" is replaced, not appended to.
            cursorPos = beforeText.Length + firstMatch.Length;
            return beforeText + firstMatch + afterCursorText;
        }

        #endregion
    }
}
