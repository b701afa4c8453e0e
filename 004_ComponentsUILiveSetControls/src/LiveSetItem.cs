using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace Components.UI.LiveSetControls
{
    /// <summary>
    /// represents an indexed pan / tilt / scale location on a spherical panorama
    /// </summary>
    public class LiveSetItem : DependencyObject, IDisposable
    {

        /// <summary>
        /// event is fired when the item has changed
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// instantiates a liveset item
        /// </summary>
        public LiveSetItem()
        {
            // Starts at offset (0,0) and scale 0; Observe with a null item and initialize set
            // instead gives scale 1.
            Reset();
        }

        /// <summary>
        /// offset representing the location on the sphere
        /// </summary>
        public Point Offset
        {
            get { return (Point)GetValue(OffsetProperty); }
            set { SetValue(OffsetProperty, value); }
        }

        /// <summary>
        /// represents the scale of the standard player preview
        /// </summary>
        public double Scale
        {
            get { return (double)GetValue(ScaleProperty); }
            set { SetValue(ScaleProperty, value); }
        }

        /// <summary>
        /// label associated with the image
        /// </summary>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        #region IDisposable

        /// <summary>
        /// tidies up any resources
        /// </summary>
        public void Dispose()
        {
            Observe(null);
        }

        #endregion

        /// <summary>
        /// sets the offset and scale of this item
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="scale"></param>
        public void SetOffsetScale(Point offset, double scale)
        {
            // Each assignment raises Changed on its own, so a listener can see the new offset
            // paired with the old scale.
            Offset = offset;
            Scale = scale;
        }

        /// <summary>
        /// resets the values to default
        /// </summary>
        public void Reset()
        {
            Offset = new Point(0, 0);
            Scale = 0;
        }
        

        #region observing

        /// <summary>
        /// the liveset item to observe
        /// </summary>
        public LiveSetItem ObservingItem { get; private set; }

        /// <summary>
        /// boolean property indicating the state of observation
        /// </summary>
        public bool IsObserving
        {
            // True only when an item was set; with follow false the item is still recorded but no
            // value hooks are attached.
            get { return ObservingItem != null; }
        }

        /// <summary>
        /// macro for observe(item, true, true)
        /// </summary>
        /// <param name="item"></param>
        public void Observe(LiveSetItem item)
        {
            Observe(item, true, true);
        }

        /// <summary>
        /// sets / unsets observing to the specified item. set to null to disable observing
        /// </summary>
        /// <param name="item"></param>
        /// <param name="follow"></param>
        /// <param name="initialize"></param>
        public void Observe(LiveSetItem item, bool follow, bool initialize)
        {
            //remove old hook
            LiveSetItem old = ObservingItem;
            // Passing the same item again, or null while not observing, does nothing, so
            // initialize is skipped too.
            if (old == item)
            {
                return;
            }
            // Cleared before the hooks change so the handlers never read a half-switched item.
            ObservingItem = null;
            // Both tables must list the same handler instances, or RemoveValueChanged would leave
            // the old hooks in place.
            var props = new Dictionary<DependencyProperty, EventHandler>{
                {OffsetProperty, DP_OBS_Offset},
                {ScaleProperty, DP_OBS_ScaleChanged}
            };
            if (old != null)
            {
                foreach (var kv in props)
                {
                    // Without this the old item keeps this one alive and keeps pushing values into
                    // it.
                    DependencyPropertyDescriptor.FromProperty(kv.Key, typeof(LiveSetItem)).RemoveValueChanged(old, kv.Value);
                }
            }

            //add to new item
            if (follow && item != null)
            {
                foreach (var kv in props)
                {
                    DependencyPropertyDescriptor.FromProperty(kv.Key, typeof(LiveSetItem)).AddValueChanged(item, kv.Value);
                }
            }
            // Set before initializing so the item's own handlers see the new source.
            ObservingItem = item;

            //initialize if requested
            if (initialize)
            {
                // Suppresses the two Changed events from the assignments so listeners get one
                // event for the whole switch.
                LockChanges = true;
                try
                {
                    // Leaving observation resets the offset to (0,0) and the scale to 1, not to
                    // the 0 that Reset uses.
                    Offset = item == null ? new Point(0, 0) : item.Offset;
                    Scale = item == null ? 1 : item.Scale;
                }
                finally
                {
                    LockChanges = false;
                    // Raised even when the copied values matched the current ones, because it runs
                    // in finally.
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// applies the values of the item to this item
        /// </summary>
        /// <param name="item"></param>
        public void Apply(LiveSetItem item)
        {
            if (item == null)
            {
                return;
            }
            SetOffsetScale(item.Offset, item.Scale);
        }

        /// <summary>
        /// a boolean property which locks property changes
        /// </summary>
        protected bool LockChanges { get; set; }

        /// <summary>
        /// called when this item has changed its properties
        /// </summary>
        protected virtual void OnChanged()
        {
            // While LockChanges is set, changes are dropped, not queued, so callers must raise
            // OnChanged after unlocking.
            if (!LockChanges && Changed != null)
            {
                Changed(this, new EventArgs());
            }
        }

        private void DP_OBS_Offset(object sender, EventArgs e)
        {
            // Only hooked while ObservingItem is non-null; the hooks are removed before it is
            // cleared.
            Offset = ObservingItem.Offset;
        }

        private void DP_OBS_ScaleChanged(object sender, EventArgs e)
        {
            Scale = ObservingItem.Scale;
        }

        #endregion
        #region dependency properties

        /// <summary>
        /// offset dependency property
        /// </summary>
        public static DependencyProperty OffsetProperty = DependencyProperty.Register("Offset", typeof(Point), typeof(LiveSetItem), new PropertyMetadata(new Point(0, 0), DP_Changed));

        /// <summary>
        /// scale dependency property
        /// </summary>
        public static DependencyProperty ScaleProperty = DependencyProperty.Register("Scale", typeof(double), typeof(LiveSetItem), new PropertyMetadata(0.0, DP_Changed));

        /// <summary>
        /// isplaceholder dependency property
        /// </summary>
        public static DependencyProperty IsPlaceHolderProperty = DependencyProperty.Register("IsPlaceHolder", typeof(bool), typeof(LiveSetItem), new PropertyMetadata(false, DP_Changed));

        /// <summary>
        /// title dependency property
        /// </summary>
        public static DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(LiveSetItem), new PropertyMetadata(""));

        /// <summary>
        /// representing a generic property change
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        protected static void DP_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((LiveSetItem)d).OnChanged();
        }
        #endregion

    }
}
