using System.Collections.Generic;
using System.Windows;

namespace Components.UI.Styles
{
    /// <summary>
    /// Tab item of the lower tab panes; it also marks the tab that stays selected behind another pane.
    /// </summary>
    public class OnyxLowerTabItem : OnyxTabItem
    {
        public static readonly DependencyProperty IsSelectedInBackgroundProperty = DependencyProperty.Register("IsSelectedInBackground", typeof(bool), typeof(OnyxLowerTabItem), new PropertyMetadata(false));

        public bool IsSelectedInBackground
        {
            get { return (bool)GetValue(IsSelectedInBackgroundProperty); }
            set { SetValue(IsSelectedInBackgroundProperty, value); }
        }

        public static readonly DependencyProperty IsProgramProperty = DependencyProperty.Register("IsProgram", typeof(bool), typeof(OnyxLowerTabItem), new PropertyMetadata(false));
        public static readonly DependencyProperty IsPreviewProperty = DependencyProperty.Register("IsPreview", typeof(bool), typeof(OnyxLowerTabItem), new PropertyMetadata(false));
        public static readonly DependencyProperty IsShortcutFocusedProperty = DependencyProperty.Register("IsShortcutFocused", typeof(bool), typeof(OnyxLowerTabItem), new PropertyMetadata(false));

        /// <summary>One of the tab's sources is on the program bus.</summary>
        public bool IsProgram
        {
            get { return (bool)GetValue(IsProgramProperty); }
            set { SetValue(IsProgramProperty, value); }
        }

        /// <summary>One of the tab's sources is on the preview bus.</summary>
        public bool IsPreview
        {
            get { return (bool)GetValue(IsPreviewProperty); }
            set { SetValue(IsPreviewProperty, value); }
        }

        /// <summary>The tab's player is the one the shortcuts act on.</summary>
        public bool IsShortcutFocused
        {
            get { return (bool)GetValue(IsShortcutFocusedProperty); }
            set { SetValue(IsShortcutFocusedProperty, value); }
        }

        private readonly List<int> _SourcesList = new List<int>();

        /// <summary>The switcher inputs the tab shows, matched against the program and preview selections.</summary>
        public List<int> SourcesList { get { return _SourcesList; } }
    }
}
