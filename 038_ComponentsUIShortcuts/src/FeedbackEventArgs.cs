using System.Collections.Generic;   //IEnumerable
using System.Windows.Input;         //Keys
using System;

namespace Components.UI.Shortcuts
{
    /// <summary>
    /// Represents state feedback from a shortcut. Unlike <see cref="ShortcutEventArgs"/>, it 
    /// has no dictionary helpers and cannot be cloned.
    /// </summary>
    public class FeedbackEventArgs : EventArgs
    {
        #region public methods and properties

        /// <summary>
        /// SenderName defaults to "unknown" so receivers never meet a null sender name unless one
        /// is set.
        /// </summary>
        public FeedbackEventArgs()
        {

            SenderName = "unknown";
        }

        public object Value
        {
            get { return m_state; }
            set { m_state = value; }
        }

        public string ShortcutName
        {
            get { return m_ShortcutName; }
            set { m_ShortcutName = value; }
        }

        public string SenderName
        {
            get { return m_SenderName; }
            set { m_SenderName = value; }
        }

        #endregion

        #region private methods and data

        private string m_SenderName;
        private string m_ShortcutName;
        private object m_state;

        #endregion

    }
}
