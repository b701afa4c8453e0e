using System;
using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Components.UI.Controls
{
    /// <summary>
    /// The popups with Attach set are also counted while open, and the actions listed here (keyed by their owner's
    /// hash code) run when one opens or closes; the closing action is told whether a mouse button was down.
    /// </summary>
    public static partial class PopupHelper
    {
        private static readonly HashSet<Popup> ms_OpenPopups = new HashSet<Popup>();

        public static readonly Dictionary<int, Action<Popup>> ListOfActions2PerformWhenIsOpened = new Dictionary<int, Action<Popup>>();
        public static readonly Dictionary<int, Action<Popup, bool>> ListOfActions2PerformWhenIsClosed = new Dictionary<int, Action<Popup, bool>>();

        /// <summary>True while a popup with Attach set is open.</summary>
        public static bool IsPopupOpened { get { return ms_OpenPopups.Count > 0; } }

        static void ReportOpened(Popup popup)
        {
            if (!ms_OpenPopups.Add(popup))
                return;
            EventHandler closed = null;
            closed = (s, a) =>
            {
                popup.Closed -= closed;
                ms_OpenPopups.Remove(popup);
                bool mouse = Mouse.LeftButton == MouseButtonState.Pressed || Mouse.RightButton == MouseButtonState.Pressed;
                foreach (Action<Popup, bool> action in new List<Action<Popup, bool>>(ListOfActions2PerformWhenIsClosed.Values))
                    action(popup, mouse);
            };
            popup.Closed += closed;
            foreach (Action<Popup> action in new List<Action<Popup>>(ListOfActions2PerformWhenIsOpened.Values))
                action(popup);
        }
    }
}
