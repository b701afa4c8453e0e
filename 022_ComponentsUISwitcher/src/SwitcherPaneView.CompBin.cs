using System;
using System.Timers;
using System.Windows;
using Components.UI.Shortcuts;
using Components.UI.VideoControls.PresetDock;
using Framework.UI;

namespace Components.UI.Switcher
{
    /// <summary>
    /// The composition bin window of the pane (opened by its button, the composition and the
    /// comp-preset shortcuts), and the imported mem preset.
    /// </summary>
    public sealed partial class SwitcherPaneView
    {
        /// <summary>
        /// A T-bar's direction; None (0) is a bar that has not moved.
        /// </summary>
        private enum DIRECTION
        {
            None = 0
        }

        private void CompTglBtn_Click(object sender, RoutedEventArgs e)
        {
            if (CompBinNotPopup != null && CompBinNotPopup.IsVisible)
                CloseCompBin(sender, e);
            else
                OpenCompBin(sender, e);
        }

        private void OpenCompBin(object sender, EventArgs e)
        {
            NetUtilities.InvokeIfNecessary(() =>
            {
                if (m_ViewModel == null)
                    return;
                // A closed window (CloseCompBin, a click away) has no source and can't be shown
                // again: a closed bin is opened anew, as many bins wide as the pane says.
                if (CompBinNotPopup == null || PresentationSource.FromVisual(CompBinNotPopup) == null)
                    CompBinNotPopup = new CompBinWindow { ViewModel = m_ViewModel, BinColumns = CompBinNumCol };
                CompBinNotPopup.Show();
            });
        }

        private void CloseCompBin(object sender, EventArgs e)
        {
            NetUtilities.InvokeIfNecessary(() =>
            {
                if (CompBinNotPopup != null && CompBinNotPopup.IsVisible)
                {
                    CompBinNotPopup.Close();
                    CompBinNotPopup.SpecialKeyBoardFocusOn = false;
                }
            });
        }

        /// <summary>
        /// The close timer runs on a thread-pool thread; CloseCompBin goes to the UI thread.
        /// </summary>
        private void OnTimedEvent(object sender, ElapsedEventArgs e)
        {
            CloseCompBin(sender, e);
        }

        /// <summary>
        /// As on the show tab: a non-zero value is the focus direction, and the bin is opened.
        /// </summary>
        private void OnShortCutCompPresetFocusSelect(object sender, ShortcutEventArgs e)
        {
            if (e.Value == null || (int)e.Value == 0)
                return;

            m_CompItemPrevNextDirection = (int)e.Value;

            m_ShortCuts.TriggerShortcut(ShortcutPrefix + "_open_compbin");
        }

        private void OnShortCutCompPresetSelect(object sender, ShortcutEventArgs e)
        {
        }

        /// <summary>
        /// An imported preset is loaded like a picked one, as the other switcher views do.
        /// </summary>
        private void MemPresetDockModel_MemPresetImportFinished(object sender, MemPresetEventArgs e)
        {
            OnMemPresetLoad(sender, e);
        }
    }
}
