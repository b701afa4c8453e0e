/*
 * Backs a clip tile in the DDR list, a Grid that carries the owning DDR, drag and bumper flags and
 * a Thumbnail as dependency properties, and exposes its DataContext as a ClipModel.
 * ThumbnailChanged is raised from two places: the Thumbnail property's change callback and the
 * plain HasThumbnail setter. When the tile is initialized, it moves the element named
 * "SpeakerIcon_Grid" out of its Grid and hands it to the "TransitionPreset" element as that
 * preset's Icon.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Components.UI.VideoControls;
using Components.UI.DDR.Models;


namespace Components.UI.DDR
{
    public class ClipPanel : Grid
    {
        #region dependency properties

        /// <summary>
        /// Subscribers cannot tell which source raised it, and the args are null when HasThumbnail
        /// raised it.
        /// </summary>
        public event EventHandler ThumbnailChanged;

        public DDR DDR
        {
            get { return (DDR)GetValue(DDRProperty); }
            set { SetValue(DDRProperty, value); }
        }

        public bool IsDragging
        {
            get { return (bool)GetValue(IsDraggingProperty); }
            set { SetValue(IsDraggingProperty, value); }
        }

        public bool LeftBumber
        {
            get { return (bool)GetValue(LeftBumperProperty); }
            set { SetValue(LeftBumperProperty, value); }
        }

        public bool RightBumper
        {
            get { return (bool)GetValue(RightBumperProperty); }
            set { SetValue(RightBumperProperty, value); }
        }

        private bool _hasThumbnail = false;
        /// <summary>
        /// A plain field rather than a dependency property, so it cannot be bound or styled; the
        /// event fires only when the value actually flips, so setting true twice raises it once.
        /// </summary>
        public bool HasThumbnail
        {
            get { return _hasThumbnail; }
            set
            {
                if (_hasThumbnail == value)
                {
                    return;
                }

                _hasThumbnail = value;

                if (ThumbnailChanged != null)
                {
                    ThumbnailChanged(this, null);
                }
            }
        }

        public System.Windows.Media.ImageSource Thumbnail
        {
            get { return (System.Windows.Media.ImageSource)GetValue(ThumbnailProperty); }
            set { SetValue(ThumbnailProperty, value); }
        }

        private void OnThumbnailChanged()
        {
            if (ThumbnailChanged != null)
            {
                ThumbnailChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Registered without metadata, so the defaults are the type defaults: null for DDR and
        /// false for IsDragging and the bumper flags.
        /// </summary>
        private static readonly DependencyProperty DDRProperty = DependencyProperty.Register("DDR", typeof(DDR), typeof(ClipPanel));
        private static readonly DependencyProperty IsDraggingProperty = DependencyProperty.Register("IsDragging", typeof(bool), typeof(ClipPanel));
        private static readonly DependencyProperty LeftBumperProperty = DependencyProperty.Register("LeftBumper", typeof(bool), typeof(ClipPanel));
        private static readonly DependencyProperty RightBumperProperty = DependencyProperty.Register("RightBumper", typeof(bool), typeof(ClipPanel));

        /// <summary>
        /// WPF calls the change callback only when the effective value changes, so assigning the
        /// same ImageSource again raises no event.
        /// </summary>
        private static readonly DependencyProperty ThumbnailProperty = DependencyProperty.Register(
            "Thumbnail",
            typeof(System.Windows.Media.ImageSource),
            typeof(ClipPanel),
            new PropertyMetadata((new PropertyChangedCallback(DP_ThumbnailChanged))));

        /// <summary>
        /// The callback is static and shared by every ClipPanel, so it routes to the instance whose
        /// value changed.
        /// </summary>
        private static void DP_ThumbnailChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ClipPanel)
            {
                (d as ClipPanel).OnThumbnailChanged();
            }
        }

        #endregion

        #region OVERRIDE

        /// <summary>
        /// Runs after the base class has set the tile up, so FindName can resolve names in the
        /// tile's namescope; if either element is missing, the tile is left as it is.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            var preview = FindName("SpeakerIcon_Grid") as FrameworkElement;
            var transitionPreset = FindName("TransitionPreset") as Onyx_TransitionPreset;
            if (preview == null || transitionPreset == null)
            {
                return;
            }

            // The element is detached from its parent Grid first, so it has no parent when handed
            // to the preset, because an element that is still a Panel child cannot be placed
            // elsewhere; a parent of any other type is left untouched.
            if (preview.Parent is Grid)
            {
                (preview.Parent as Grid).Children.Remove(preview);
            }
            transitionPreset.Icon = preview;
        }

        #endregion

        /// <summary>
        /// Returns null whenever the DataContext is not a ClipModel, for example before binding or
        /// during container recycling.
        /// </summary>
        public ClipModel Clip
        {
            get
            {
                return DataContext as ClipModel;
            }
        }
    }
}
