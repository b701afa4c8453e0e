    using System.Collections.Generic;

    using Components.UI.Controls;

    namespace Modules.UI.Importing
    {
        /// <summary>
        /// The viewmodel for the size adjusters and other global properties for importing grid rows.
        /// It's alright for there to be static members in this class.
        /// </summary>
        public sealed class GridHandler : DynamicBindableObject
        {
            #region Static Fields

            /// <summary>
            /// Widths are static, so every instance reads and writes the same three values; a
            /// change made through one instance is seen by all.
            /// </summary>
            private static double _TitleCellWidth;

            private static double _CommentCellWidth;

            private static double _DurationCellWidth;

            /// <summary>
            /// Holds every live instance so a width change can be announced on each one. Instances
            /// stay here until CleanupInstance is called.
            /// </summary>
            private static List<GridHandler> _GridHandlerCollection;

            #endregion

            #region Properties

            /// <summary>
            /// The width for the duration cell. ( Width of the expander column on the grid. )
            /// </summary>
            public double DurationCellWidth
            {
                get
                {
                    var returnValue = 0.0;
                    lock ( SyncContext )
                    {
                        returnValue = _DurationCellWidth;
                    }
                    return returnValue;
                }

                set
                {
                    // The old value is read before taking the lock, since the getter takes the
                    // same lock itself.
                    var oldValue = DurationCellWidth;
                    lock ( SyncContext )
                    {
                        _DurationCellWidth = value;
                    }
                    // Comparing against the stored value skips notifications when the width is set
                    // to what it already was, unless ForceNotifications is set.
                    if ( ForceNotifications || ( DurationCellWidth != oldValue ) )
                    {
                        // Notifies every registered instance, not just this one, because all of
                        // them expose the same shared width.
                        TriggerPropertyChangedNotification( "DurationCellWidth" );
                    }
                }
            }

            /// <summary>
            /// The size adjuster for the title cell.
            /// </summary>
            public double TitleCellWidth
            {
                get
                {
                    var returnValue = 0.0;
                    lock ( SyncContext )
                    {
                        returnValue = _TitleCellWidth;
                    }
                    return returnValue;
                }

                set
                {
                    var oldValue = TitleCellWidth;
                    lock ( SyncContext )
                    {
                        _TitleCellWidth = value;
                    }
                    if ( ForceNotifications || ( TitleCellWidth != oldValue ) )
                    {
                        TriggerPropertyChangedNotification( "TitleCellWidth" );
                    }
                }
            }

            /// <summary>
            /// The size adjuster for the comment cell.
            /// </summary>
            public double CommentCellWidth
            {
                get
                {
                    var returnValue = 0.0;
                    lock ( SyncContext )
                    {
                        returnValue = _CommentCellWidth;
                    }
                    return returnValue;
                }

                set
                {
                    var oldValue = CommentCellWidth;
                    lock ( SyncContext )
                    {
                        _CommentCellWidth = value;
                    }
                    if ( ForceNotifications || ( CommentCellWidth != oldValue ) )
                    {
                        TriggerPropertyChangedNotification( "CommentCellWidth" );
                    }
                }
            }

            #endregion

            /// <summary>
            /// Sets the initial static size properties and creates the collection of instances.
            /// </summary>
            static GridHandler()
            {
                // Starting widths. Because the converter turns them into star sizes, only their
                // ratios matter: 12, 96 and 300 give the columns about 3%, 24% and 73% of the
                // space.
                _DurationCellWidth = 12.0;
                _TitleCellWidth = 96.0;
                _CommentCellWidth = 300.0;
                _GridHandlerCollection = new List<GridHandler>();
            }

            /// <summary>
            /// The standard constructor, which inserts this object into a collection of instances.
            /// Statics were used because the idea was that it'd be nice at some point to be able to sync all grids when one item changes (since they are all the same as long as length is > 0.).
            /// </summary>
            public GridHandler()
            {
                // Every constructed instance registers itself, so one that is never cleaned up
                // stays in the shared list and keeps receiving notifications.
                _GridHandlerCollection.Add( this );
            }

            /// <summary>
            /// Inserts this object into a collection of instances, which will later be used to sync all grids when one item changes.
            /// </summary>
            public void AddInstance()
            {
                // The Contains check stops an instance from being added twice, which would send it
                // each notification twice.
                if ( !_GridHandlerCollection.Contains( this ) )
                {
                    _GridHandlerCollection.Add( this );
                }
            }

            /// <summary>
            /// Removes this object from a collection of instances, which will later be used to sync all grids when one item changes.
            /// </summary>
            public void CleanupInstance()
            {
                // Removing an instance that is not in the list does nothing.
                _GridHandlerCollection.Remove( this );
            }

            private void TriggerPropertyChangedNotification( string propertyName )
            {
                // Iterates the shared list directly, so adding or removing instances from inside a
                // change handler would throw during the loop.
                foreach ( var instance in _GridHandlerCollection )
                {
                    instance.NotifyPropertyChanged( propertyName );
                }
            }
        }
    }
