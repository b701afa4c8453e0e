/*
 * Exposes a switcher pane's state as read-only properties (mix mode, black layer, transition
 * presets and selection, T-bar position, background transition, row and column indices) plus a few
 * commands, with INotifyPropertyChanged for observing it.
 */
using System;
using System.ComponentModel;

namespace Components.UI.Services.Interfaces.Entities
{
    public interface ISwitcherPane : INotifyPropertyChanged
    {
        bool MixMode { get; }
        /// <summary>True while the fade-to-black layer shows (its T-bar is off zero).</summary>
        bool BlackLayerEnabled { get; }
        string[] TransitionPresets { get; }
        int SelectedTransitionIndex { get; }
        double TBarPosition { get; }
        bool BackgroundTransitionIsTaking { get; }
        double BackgroundTransitionSpeed { get; }
        int ColumnIndexOnProgramRow { get; }
        int ColumnIndexOnPreviewRow { get; }
        int SwitcherPaneColumnIndex { get; }
        void SetAutoPlayTransition(int transitionIndex);
        void SetRowA(string sourceForPreview);
        /// <summary>
        /// All three parameters have defaults, so a caller may pass only a callback, e.g.
        /// DoAutoPlay(done: onDone).
        /// </summary>
        void DoAutoPlay(string sourceForPreview = "", bool cut = false, Action done = null);
        bool IsMainTBarMoving { get; }
        bool IsMainTBarAtTop { get; }
        void AddMainTBarStatusWatcher(PropertyChangedEventHandler watcher);
        void RemoveMainTBarStatusWatcher(PropertyChangedEventHandler watcher);        
    }
}
