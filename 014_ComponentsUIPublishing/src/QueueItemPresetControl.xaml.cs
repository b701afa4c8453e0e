/*
 * Shows which publishing presets are selected for the QueueItem in the DataContext and lets the
 * user change them in a popup. It follows that item's Accounts collection and recomputes
 * SelectionValue ("None", the single preset's name, or "Multiple Selections") when the collection
 * or the DataContext changes. Clicking the control opens the popup. Clicking an account entry
 * toggles it or clears its error, and marks a change so that PublishingServices.Save runs once
 * when the popup closes.
 */
using Framework.Publishing;
using Framework.Publishing.Descriptors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Components.UI.Publishing
{
    public partial class QueueItemPresetControl : UserControl
    {
        #region Events
        /// <summary>
        /// Raised after every write of SelectionValue, including writes that store the same text.
        /// </summary>
        public event EventHandler SelectionChanged;
        #endregion

        #region Properties
        #region Account Options
        public string SelectionValue
        {
            get
            {
                return (string)GetValue(SelectionValueProperty);
            }
            set
            {
                // Writes from other threads are marshalled to the UI thread synchronously, so the
                // value is stored before SelectionChanged fires on the calling thread.
                if (Dispatcher.CheckAccess())
                {
                    SetValue(SelectionValueProperty, value);
                }
                else
                {
                    Dispatcher.Invoke
                    (
                        new Action(() => { SetValue(SelectionValueProperty, value); }),
                        DispatcherPriority.DataBind
                    );
                }

                if (SelectionChanged != null)
                {
                    SelectionChanged(this, EventArgs.Empty);
                }
            }
        }
        #endregion

        #region Account Info Host
        public bool IsOpen
        {
            get
            {
                // False when the popup part is absent.
                return AccountInfoHost_pu != null && AccountInfoHost_pu.IsOpen;
            }
        }
        #endregion

        #region Misc
        /// <summary>
        /// Set by any click on an account entry and cleared when the popup closes, so one save
        /// covers every click made while the popup was open.
        /// </summary>
        private bool _ShouldSave = false;

        /// <summary>
        /// The Accounts CollectionChanged handler stays attached only while an item is held here.
        /// </summary>
        private QueueItem QueueItem;
        #endregion
        #endregion

        #region Dependency Properties
        /// <summary>
        /// This default text shows until UpdateSelectionValue first runs.
        /// </summary>
        protected static readonly DependencyProperty SelectionValueProperty = DependencyProperty.Register
        (
            "SelectionValue",
            typeof(string),
            typeof(QueueItemPresetControl),
            new PropertyMetadata("No Selections")
        );
        #endregion

        #region Constructor(s)
        public QueueItemPresetControl()
        {
            InitializeComponent();
        }
        #endregion

        #region Methods
        protected override void OnInitialized(EventArgs e)
        {
            // Skipped in the designer, so no handlers are attached at design time.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // With StaysOpen false, the popup closes when the user clicks elsewhere. That
                // raises Closed, which runs the save check.
                AccountInfoHost_pu.StaysOpen = false;
                AccountInfoHost_pu.Closed += OnAccountInfoHostClosed;

                DataContextChanged         += OnDataContextChanged;
                PreviewMouseLeftButtonDown += OnOpenMenuList;
                MouseEnter                 += OnMouseEnter;
                MouseLeave                 += OnMouseLeave;

                if (QueueItem != null)
                {
                    // Removing the handler before adding it keeps a single subscription if an item
                    // is already set.
                    QueueItem.Accounts.CollectionChanged -= OnAccountItemCollectionChanged;
                    QueueItem.Accounts.CollectionChanged += OnAccountItemCollectionChanged;
                }

                UpdateSelectionValue();
            }

            base.OnInitialized(e);
        }

        private void OnMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            rectangle.Opacity = 1.0;
        }

        private void OnMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            rectangle.Opacity = 0;
        }

        private void OnOpenMenuList(object sender, MouseButtonEventArgs e)
        {
            // The popup opens only on a pressed button while it is closed. Removing the handler
            // before adding it keeps one activation handler however often the popup opens.
            if (!AccountInfoHost_pu.IsOpen && e.ButtonState == MouseButtonState.Pressed)
            {
                AccountInfoHost_pu.IsOpen = true;

                AccountInfoHost_pu.Closed -= ActivateMainWindowOnPopupClosed;
                AccountInfoHost_pu.Closed += ActivateMainWindowOnPopupClosed;
            }
        }

        private void ActivateMainWindowOnPopupClosed(object sender, EventArgs e)
        {
            // Gives focus back to the main window after the popup closes.
            Application.Current.MainWindow.Activate();
        }

        private void OnAccountInfoHostClosed(object sender, EventArgs e)
        {
            if (_ShouldSave)
            {
                PublishingServices.Save();
            }

            _ShouldSave = false;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (QueueItem != null)
            {
                QueueItem.Accounts.CollectionChanged -= OnAccountItemCollectionChanged;
            }

            // Any DataContext that is not a QueueItem clears the tracked item, so the text falls
            // back to "None".
            if (DataContext != null && DataContext is QueueItem && DataContext != QueueItem)
            {
                QueueItem = DataContext as QueueItem;
            }
            else
            {
                QueueItem = null;
            }

            if (QueueItem != null)
            {
                QueueItem.Accounts.CollectionChanged += OnAccountItemCollectionChanged;
            }

            // Recomputed on every switch, so the text does not keep showing the previous item's
            // selection.
            UpdateSelectionValue();
        }

        private void OnAccountItemCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateSelectionValue();
        }

        private void OnItemClicked(object sender, MouseEventArgs args)
        {
            if (sender is FrameworkElement)
            {
                FrameworkElement element = sender as FrameworkElement;

                // Only elements bound to an AccountInfo count; clicks elsewhere in the list are
                // ignored.
                if (element != null && element.DataContext is AccountInfo)
                {
                    AccountInfo info = element.DataContext as AccountInfo;

                    if (info != null)
                    {
                        _ShouldSave = true;

                        // The collection handler is detached during the edit and reattached
                        // afterwards, so collection changes raised by the edit do not rerun
                        // UpdateSelectionValue.
                        QueueItem.Accounts.CollectionChanged -= OnAccountItemCollectionChanged;

                        // A read-only entry keeps its state, but the click still marks the popup
                        // for saving.
                        if (!info.IsReadOnly)
                        {
                            // Clicking an entry that has an error clears the error on both the
                            // entry and the item, resets both to Previewing and reruns the item's
                            // error check. It does not change the selection.
                            if (info.HasError)
                            {
                                info.HasError = false;

                                QueueItem.HasAccountError = false;
                                info.State = ProcessingState.Previewing; 
                                QueueItem.State = ProcessingState.Previewing;

                                QueueItem.CheckForAccountErrors();
                            }
                            else
                            {
                                info.IsSelected = !info.IsSelected;
                            }
                        }

                        QueueItem.Accounts.CollectionChanged += OnAccountItemCollectionChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Updates the textbox depending on the current selection.
        /// 
        /// 0 Selected : None
        /// 1 Selected : Preset Name
        /// Multiple   : Multiple Selections
        /// </summary>
        public void UpdateSelectionValue()
        {
            if (QueueItem != null)
            {
                // For example, with three accounts of which two are selected, this list holds two
                // entries and the text becomes "Multiple Selections".
                List<AccountInfo> selectedItems = new List<AccountInfo>
                (
                    QueueItem.Accounts.Where(item => item.IsSelected)
                );

                if (selectedItems == null || selectedItems.Count == 0)
                {
                    SelectionValue = "None";
                }
                else if (selectedItems.Count == 1)
                {
                    AccountInfo info = selectedItems[0];
                    Site site = SiteManager.Find(info.SiteID);

                    SelectionValue = string.Format
                    (
                        "{0}",
                        info.PresetName,
                        site != null ? site.Name : ""
                    );
                }
                else
                {
                    SelectionValue = "Multiple Selections";
                }
            }
            else
            {
                // When no item is tracked, the text is also "None".
                SelectionValue = "None";
            }
        }
        #endregion
    }
}
