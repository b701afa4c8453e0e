using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using Processing.FileReader.Main.CLR;

using Framework;
using Framework.Publishing;
using Framework.UI;
using Framework.UI.Localization;
using Components.UI.Styles;

namespace Components.UI.Publishing.Data
{
    /// <summary>
    /// The widths are stored in static fields, so every instance reads and writes the same values.
    /// A change made through one instance notifies every instance that is registered.
    /// </summary>
    public sealed class GridHandler : BaseNotifier
    {
        #region Fields
        /// <summary>
        /// A list of all GridHandler instances. If any values are changed in one instance of GridHandler, the 
        /// rest of the instances will be notified and update the UI accordingly.
        /// </summary>
        private static List<GridHandler> _GridHandlerCollection = new List<GridHandler>();
        #endregion

        #region Properties

        /// <summary>
        /// Threadsafe 
        ///            
        /// The current title width of the column in terms of pixels.
        /// </summary>
        public double TitleCellWidth
        {
            // The lock is an instance object while the field is static, so two instances do not
            // serialize against each other.
            get
            {
                double value = 0.0d;

                lock (SyncContext)
                {
                    value = _TitleCellWidth;
                }

                return value;
            }
            set
            {
                double oldValue = this.TitleCellWidth;

                lock (SyncContext)
                {
                    _TitleCellWidth = value;
                }

                // The comparison reads the value again after the write, so another thread's write
                // made in between can hide or cause a notification.
                if (ForceNotifications || this.TitleCellWidth != oldValue)
                {
                    TriggerPropertyChangedNotification("TitleCellWidth");
                }
            }
        }
        private static double _TitleCellWidth = 175.0d;


        /// <summary>
        /// Threadsafe 
        ///            
        /// The current comment width of the column in terms of pixels.
        /// </summary>
        public double CommentCellWidth
        {
            get
            {
                double value = 0.0d;

                lock (SyncContext)
                {
                    value = _CommentCellWidth;
                }

                return value;
            }
            set
            {
                double oldValue = this.CommentCellWidth;

                lock (SyncContext)
                {
                    _CommentCellWidth = value;
                }

                if (ForceNotifications || this.CommentCellWidth != oldValue)
                {
                    TriggerPropertyChangedNotification("CommentCellWidth");
                }
            }
        }
        private static double _CommentCellWidth = 300.0d;



        /// <summary>
        /// Threadsafe 
        ///            
        /// The current duration width of the column in terms of pixels.
        /// </summary>
        public double DurationCellWidth
        {
            get
            {
                double value = 0.0d;

                lock (SyncContext)
                {
                    value = _DurationCellWidth;
                }

                return value;
            }
            set
            {
                double oldValue = this.DurationCellWidth;

                lock (SyncContext)
                {
                    _DurationCellWidth = value;
                }

                if (ForceNotifications || this.DurationCellWidth != oldValue)
                {
                    TriggerPropertyChangedNotification("DurationCellWidth");
                }

            }
        }
        private static double _DurationCellWidth = 84.0d;



        /// <summary>
        /// Threadsafe 
        ///            
        /// The current preset width of the column in terms of pixels.
        /// </summary>
        public double PresetCellWidth
        {
            get
            {
                double value = 0.0d;

                lock (SyncContext)
                {
                    value = _PresetCellWidth;
                }

                return value;
            }
            set
            {
                double oldValue = this.PresetCellWidth;

                lock (SyncContext)
                {
                    _PresetCellWidth = value;
                }

                if (ForceNotifications || this.PresetCellWidth != oldValue)
                {
                    TriggerPropertyChangedNotification("PresetCellWidth");
                }
            }
        }
        private static double _PresetCellWidth = 125.0d;



        /// <summary>
        /// Threadsafe 
        ///            
        /// The current width of the Should Queue column in terms of pixels.
        /// </summary>
        public double ShouldQueueCellWidth
        {
            get
            {
                double value = 0.0d;

                lock (SyncContext)
                {
                    value = _ShouldQueueCellWidth;
                }

                return value;
            }
            set
            {
                double oldValue = this.ShouldQueueCellWidth;

                lock (SyncContext)
                {
                    _ShouldQueueCellWidth = value;
                }

                // Every registered instance is notified here, as with the other widths, so other views
                // bound to their own GridHandler see a change to this column.
                if (ForceNotifications || oldValue != this.ShouldQueueCellWidth)
                {
                    TriggerPropertyChangedNotification("ShouldQueueCellWidth");
                }
            }
        }
        private static double _ShouldQueueCellWidth = 64.0d;
        #endregion

        #region Constructor
        /// <summary>
        /// Threadsafe Constructor
        /// </summary>
        public GridHandler()
        {
            // Each instance is added on construction and kept alive by the static list until
            // CleanupInstance runs, so views need to call it when done.
            _GridHandlerCollection.Add(this);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Re-registers an instance that was cleaned up earlier, and never adds a duplicate.
        /// </summary>
        public void AddInstance()
        {
            if (!_GridHandlerCollection.Contains(this))
            {
                _GridHandlerCollection.Add(this);
            }
        }

        public void CleanupInstance()
        {
            _GridHandlerCollection.Remove(this);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// The list is enumerated without a lock. Adding or removing an instance while
        /// notifications run can throw.
        /// </summary>
        private void TriggerPropertyChangedNotification(string propertyName)
        {
            foreach (GridHandler handler in _GridHandlerCollection)
            {
                handler.NotifyPropertyChanged(propertyName);
            }
        }
        #endregion
    }
}
