/*
 * Supplies auto-complete suggestions from a fixed sequence given at construction, returning each
 * entry that begins with the typed text, ignoring case.
 */
using System;
using System.Collections.Generic;

namespace Components.UI.VideoControls
{
    public class SimpleStaticDataProvider : IAutoCompleteDataProvider
    {
        #region Private Members

        private IEnumerable<string> _source;

        #endregion

        #region Constructor

        public SimpleStaticDataProvider(IEnumerable<string> source)
        {
            _source = source;
        }

        #endregion

        #region Implementation of IAutoCompleteDataProvider

        public System.Collections.Generic.IEnumerable<string> GetItems(string textPattern, int cursorPos)
        {
            // Lazily filtered on each call, ignoring cursorPos: the whole textPattern is the
            // prefix, so typing "ab" matches "Abc" but not "xab".
            foreach (string s in _source)
                if (s.StartsWith(textPattern, StringComparison.OrdinalIgnoreCase))
                    yield return s;
        }

        #endregion
    }
}
