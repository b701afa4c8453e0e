/*
 * Exposes a boolean shortcut state as a bindable Value property. Reading returns the current
 * state; setting triggers the shortcut instead of storing the value. State-change feedback raises
 * PropertyChanged so bindings read the state again. In design mode nothing is attached and Value
 * stays false.
 */
using System.ComponentModel;
using System.Windows;
using Components.UI.Shortcuts;

namespace Modules2.Replay.WPF
{
    public class ToggleShortcutBinder : INotifyPropertyChanged
    {
        #region Fields
        private string m_ShortcutName;
        private string m_StateName;
        private bool m_IsInDesignMode;
        #endregion

        #region Constructors
        /// <summary>
        /// The shortcut and its state share one name.
        /// </summary>
        public ToggleShortcutBinder(string shortcutName)
        {
            m_ShortcutName = m_StateName = shortcutName;
            m_IsInDesignMode = DesignerProperties.GetIsInDesignMode(new DependencyObject());
            
            if (m_IsInDesignMode) 
                return;

            Shortcuts.GetShortcuts().AttachToStateChange(m_StateName, OnShortcutChanged);
        }

        /// <summary>
        /// For shortcuts whose state is kept under a different name.
        /// </summary>
        public ToggleShortcutBinder(string shortcutName, string stateName)
        {
            m_ShortcutName = shortcutName;
            m_StateName = stateName;
            m_IsInDesignMode = DesignerProperties.GetIsInDesignMode(new DependencyObject());

            if (m_IsInDesignMode) 
                return;

            Shortcuts.GetShortcuts().AttachToStateChange(m_StateName, OnShortcutChanged);
        }
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Methods
        /// <summary>
        /// Only boolean feedback refreshes Value.
        /// </summary>
        private void OnShortcutChanged(object sender, FeedbackEventArgs e)
        {
            if (e == null || e.Value == null || !(e.Value is bool))
            {
                return;
            }

            NotifyPropertyChanged("Value");
        }

        private void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(property));
        }
        #endregion

        #region Properties
        public bool Value
        {
            get
            {
                if (m_IsInDesignMode)
                    return false;

                // The stored state for this name must be a bool, or the cast throws.
                return (bool)Shortcuts.GetShortcuts().GetState(m_StateName);
            }

            // The assigned value is ignored: the shortcut fires with a null value, and the change
            // notice makes bindings read whatever state results.
            set
            {
                if (m_IsInDesignMode)
                    return; 
                Shortcuts.GetShortcuts().TriggerShortcut(m_ShortcutName, new ShortcutEventArgs(m_ShortcutName, null));
                NotifyPropertyChanged("Value");
            }
        }
        #endregion
    }
}
