/*
 * Code-behind for the WPF row that shows one publishing QueueItem taken from DataContext. The
 * first Loaded event attaches the row's mouse, keyboard, drag and visibility handlers, builds its
 * context menu and subscribes to account manager events. Unloaded detaches only the account
 * manager handlers, and the next Loaded attaches them again. Clicks pass through
 * OnPreviewSelected, PerformSelection and OnSelected to select or multiselect the item in
 * QueueManager, and a one-shot MouseLeave handler hands a press that leaves the row to
 * QueueReorderManager as a drag. The item's AccountInfo list is rebuilt from AccountManager, and
 * every entry carries OnItemPropertyChanged, which refreshes error state and saves.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Framework.Publishing;
using Framework.Publishing.Descriptors;
using Components.UI.Publishing.Data;
using System.Runtime.CompilerServices;
using System.Windows.Controls.Primitives;
using System.Xaml;


namespace Components.UI.Publishing
{
	public partial class QueueItemControl : UserControl
    {
		/// <summary>
		/// Its default value is the one GridHandler created in the static constructor, so every row
		/// that never sets GridHandler shares that instance, including the AddInstance calls made
		/// in OnLoaded.
		/// </summary>
		public static readonly DependencyProperty GridHandlerProperty;
		/// <summary>
		/// Set when Escape undoes an edit, so that the next title or comment visibility change does
		/// not copy the discarded text back. Both visibility handlers clear it after any change, so
		/// it suppresses only one commit.
		/// </summary>
		private bool IgnoreTextChanges;
		/// <summary>
		/// Set when PerformSelection selects an item that was unselected. The next PerformSelection
		/// call on the now selected item clears it and detaches the pending MouseLeave drag
		/// trigger.
		/// </summary>
		private bool JustSelected;

		public GridHandler GridHandler
		{
			get { return (GridHandler)GetValue(GridHandlerProperty); }
			set { SetValue(GridHandlerProperty, value); }
		}

		static QueueItemControl()
		{
			GridHandlerProperty = DependencyProperty.Register("GridHandler", typeof(GridHandler), typeof(QueueItemControl), new PropertyMetadata(new GridHandler()));
		}

		/// <summary>
		/// Loaded and Unloaded are attached only outside the designer, so none of the runtime
		/// wiring or account manager access runs on a design surface.
		/// </summary>
		public QueueItemControl()
		{
			if (!DesignerProperties.GetIsInDesignMode(this))
			{
				Loaded += OnLoaded;
				Unloaded += OnUnloaded;
			}
			InitializeComponent();
		}

		/// <summary>
		/// OnContextMenuItemClicked chooses the action by each item's Name, and
		/// OnPreviewMouseRightButtonUp reaches Paste as Items[2]. Both names and order must stay as
		/// they are. The right-button preview handlers are attached here so selection happens
		/// before the menu opens.
		/// </summary>
		private void InitializeContextMenu()
		{
			ContextMenu = new ContextMenu();

			MenuItem cutMenuItem = new MenuItem
			{
				Header = Framework.UI.Localization.LocalizedString.GetStringResource("Cut"),
				Name = "Cut_mi",
				MinWidth = 96
			};

			MenuItem copyMenuItem = new MenuItem
			{
				Header = Framework.UI.Localization.LocalizedString.GetStringResource("Copy"),
				Name = "Copy_mi"
			};

			MenuItem pasteMenuItem = new MenuItem
			{
				Header = Framework.UI.Localization.LocalizedString.GetStringResource("Paste"),
				Name = "Paste_mi"
			};

			MenuItem deleteMenuItem = new MenuItem
			{
				Header = Framework.UI.Localization.LocalizedString.GetStringResource("Delete"),
				Name = "Delete_mi"
			};

			cutMenuItem.Click += OnContextMenuItemClicked;
			copyMenuItem.Click += OnContextMenuItemClicked;
			pasteMenuItem.Click += OnContextMenuItemClicked;
			deleteMenuItem.Click += OnContextMenuItemClicked;

			ContextMenu.Items.Add(cutMenuItem);
			ContextMenu.Items.Add(copyMenuItem);
			ContextMenu.Items.Add(pasteMenuItem);
			ContextMenu.Items.Add(new Separator {IsHitTestVisible = false});
			ContextMenu.Items.Add(deleteMenuItem);

			PreviewMouseRightButtonDown += OnPreviewMouseRightButtonDown;
			PreviewMouseRightButtonUp += OnPreviewMouseRightButtonUp;
		}

		/// <summary>
		/// Modifier checks use exact equality: no keys selects only this item, Shift or Ctrl alone
		/// multiselects, and Shift+Ctrl does neither, although the highlight is still set. The
		/// result tells the caller whether to mark the mouse event handled. Example: a plain click
		/// on the comment cell outside the preset area of an unselected item calls SelectItem,
		/// highlights the comment and returns true.
		/// </summary>
		private bool PerformSelection()
		{
			var delayDragConfigure = false;

			if ((DataContext is QueueItem))
			{
				var controller = DataContext as QueueItem;
				if (!controller.IsSelected)
				{
					if (Keyboard.Modifiers == ModifierKeys.None)
						QueueManager.SelectItem(controller);

					if (Keyboard.Modifiers == ModifierKeys.Shift || Keyboard.Modifiers == ModifierKeys.Control)
						QueueManager.MultiselectItem(controller);

					if (CommentCell.IsMouseOver)
					{
						QueueManager.ResetHighlightSelections();
						controller.IsCommentSelected = true;
					}
					else
					{
						QueueManager.ResetHighlightSelections();
						controller.IsTitleSelected = true;
					}
					delayDragConfigure = !IsMouseOverControl(QueueItemPreset_qipc);
					JustSelected = true;
					return delayDragConfigure;
				}
			}

			// Reached only when the item is already selected or DataContext is not a QueueItem.
			// After a fresh selection this drops the MouseLeave drag trigger once and reports
			// whether the mouse is outside the preset area.
			if (JustSelected)
			{
				MouseLeave -= OnMouseLeave;
				delayDragConfigure = delayDragConfigure = !IsMouseOverControl(QueueItemPreset_qipc);
				JustSelected = false;
			}

			return (delayDragConfigure);
		}

    /// <summary>
    /// Returns early when there is no item or it is not initialized yet, and OnDataInitialized runs
    /// it again once it is. Old entries are copied before Clear so each account keeps its
    /// IsSelected by ID. Their listeners are detached so the discarded entries stop triggering
    /// saves.
    /// </summary>
    private void UpdateAccountItems()
    {
      var queueItem = DataContext as QueueItem;
      if (queueItem is null)
        return;

      if (!queueItem.IsInitialized)
        return;

      var currentItems = new List<AccountInfo>(queueItem.Accounts);

      //remove listener(s)
      foreach (var item in queueItem.Accounts)
        item.PropertyChanged -= OnItemPropertyChanged;

      queueItem.Accounts.Clear();      

      var clipAccounts = AccountManager.GetClipAccounts();
      var stillAccounts = AccountManager.GetStillAccounts();
      List<Account> accounts = null;

      // Clip accounts are used only for a clip that is not exported as a still. Stills and clips
      // exported as stills use still accounts.
      if (queueItem.MediaInfo.IsClip && !queueItem.MediaInfo.ClipAsStill)
        accounts = clipAccounts;
      else
        accounts = stillAccounts;      

      if (accounts.Count > 0)
      {
        foreach (var account in accounts)
        {
          var match = currentItems.Where(item => item.ID == account.ID).FirstOrDefault();
          // An account that was not listed before starts with its IsDefault value. Example: old
          // entries A (selected) and B, accounts now A and C (IsDefault true): the result is A
          // selected and C selected, and B is gone.
          var isSelected = match == null ? account.IsDefault : match.IsSelected;
          var newItem = new AccountInfo { ID = account.ID, PresetName = account.PresetName, IsSelected = isSelected, SiteID = account.SiteID };

          //add listener
          newItem.PropertyChanged += OnItemPropertyChanged;

          queueItem.Accounts.Add(newItem);
        }
      }
      else //there are no accounts, fallback to default behaviour
      {        
        // With no matching accounts, a single read-only, selected placeholder without an ID or
        // listener stands in for plain export.
        queueItem.Accounts.Add(new AccountInfo() { PresetName = "Export Media File", IsReadOnly = true, IsSelected = true });
      }
    }

		/// <summary>
		/// A purely geometric test in element coordinates, inclusive at 0 and at RenderSize. It
		/// does not depend on hit testing, so it gives the same answer during a mouse press as at
		/// any other time.
		/// </summary>
		private bool IsMouseOverControl(UIElement element)
		{
			Point p = Mouse.GetPosition(element);
			if(p.X<0 || p.X > element.RenderSize.Width)
				return false;
			if (p.Y < 0 || p.Y > element.RenderSize.Height)
				return false;
			return true;
		}

		private void SetTopbarVisible(QueueItem controller)
		{
			if (controller != null)
			{
				controller.IsTopbarVisible = true;
				controller.IsBottombarVisible = false;
			}
		}

		private void SetBottombarVisible(QueueItem controller)
		{
			if (controller != null)
			{
				controller.IsTopbarVisible = false;
				controller.IsBottombarVisible = true;
			}
		}

		/// <summary>
		/// Chooses which drop indicator to show. Example: with a height of 40, Y = 19 shows the top
		/// bar and Y = 20, the exact middle, shows the bottom bar.
		/// </summary>
		private void PerformDragSettings(Point position, QueueItem controller)
		{
			if (position.Y < (RenderSize.Height / 2))
				SetTopbarVisible(controller);
			else
				SetBottombarVisible(controller);
		}

    #region EventHandlers
    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      // Loaded is unsubscribed first, so if the control is unloaded and loaded again the handlers
      // below are not attached a second time. Only the account manager handlers are detached at
      // unload, and OnReloaded attaches them again.
      Loaded -= OnLoaded;

      // This runs only once per control because Loaded was detached above.
      GridHandler.AddInstance();
      AccountManager.Accounts.CollectionChanged += OnAccountCollectionChanged;

            AllowDrop = true;
			PreviewKeyDown += OnPreviewKeyDown;
			// Button down and the preview of button up both go to OnPreviewSelected. When that
			// marks the up event handled, the bubbling MouseLeftButtonUp never reaches OnSelected.
			LayoutRoot.MouseLeftButtonDown += OnPreviewSelected;
			LayoutRoot.PreviewMouseLeftButtonUp += OnPreviewSelected;
			LayoutRoot.MouseLeftButtonUp += OnSelected;			            
            TimeCodeDisplay_tcd.IsVisibleChanged += OnTimecodeDisplayVisibilityChanged;
            TitleCell_tb.IsVisibleChanged += OnTitleCellVisibilityChanged;
            CommentCell_tb.IsVisibleChanged += OnCommentCellIsVisibleChanged;
			TitleCell_tb.PreviewKeyDown += OnTextPreviewKeyDown;
			CommentCell_tb.PreviewKeyDown += OnTextPreviewKeyDown;
            AccountManager.AccountsPropertyChanged += OnAccountsPropertyChanged;
			PreviewDragEnter += OnDragEnter;
			PreviewDragLeave += OnDragLeave;
			PreviewDragOver += OnDragOver;
			PreviewDrop += OnPreviewDrop;

			InitializeContextMenu();

      // Item-level handlers are attached to the QueueItem that is the DataContext at the first
      // load.
      if (DataContext is QueueItem controller)
      {
				foreach (var item in controller.Accounts)
					item.PropertyChanged += OnItemPropertyChanged;

				controller.SelectionsChanged += OnSelectionsChanged;
				controller.Initialized += OnDataInitialized;
				controller.FinalizeInputText += OnFinalizeInputText;
			}
    }

    private void OnFinalizeInputText(object sender, EventArgs e)
    {
		// Invoke runs the body synchronously on the control's dispatcher thread, whatever thread
		// raised the event.
		Dispatcher.Invoke(() => {
			if (DataContext is QueueItem controller)
			{
				if (controller.IsCommentEditing)
				{
					// Turning Focusable off and back on makes the text box give up keyboard focus,
					// which ends the edit.
					CommentCell_tb.Focusable = false;
					CommentCell_tb.Focusable = true;
				}
				else if (controller.IsTitleEditing)
				{
					TitleCell_tb.Focusable = false;
					TitleCell_tb.Focusable = true;
					// The title is copied from the text box explicitly; the comment branch writes
					// no value here.
					controller.Title = TitleCell_tb.Text;
				}
			}
		});
    }

    /// <summary>
    /// UpdateAccountItems skips items that are not initialized, so the account list is first built
    /// here.
    /// </summary>
    private void OnDataInitialized(object sender, EventArgs e)
    {
      UpdateAccountItems();
    }

    private void OnAccountsPropertyChanged(object sender, EventArgs e)
    {
      UpdateAccountItems();
    }

    private void OnSelectionsChanged(object sender, AccountInfo accountInfo)
    {
      QueueManager.SetDestinations(accountInfo);
    }

    /// <summary>
    /// On a selected item, right-press only moves the highlight to the cell under the mouse. If
    /// neither cell is under it, the highlight is just reset. An unselected item goes through
    /// PerformSelection, and its drag hint is ignored.
    /// </summary>
    private void OnPreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
		{
            if (DataContext is not null && DataContext is QueueItem)
			{
		        var item = DataContext as QueueItem;
                if (item.IsSelected)
				{
					QueueManager.ResetHighlightSelections();
					if(CommentCell.IsMouseOver)
						item.IsCommentSelected = true;
					else if(TitleCell.IsMouseOver)
						item.IsTitleSelected = true;
				}
				else
					PerformSelection();
			}
		}

		/// <summary>
		/// An item that is still unselected here, for example after a Shift+Ctrl right-click, gets
		/// no menu. Paste, at Items[2], is enabled only when QueueManager holds clipboard items.
		/// </summary>
		private void OnPreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (DataContext is not null && DataContext is QueueItem)
			{
                var item = DataContext as QueueItem;
                if (!item.IsSelected)
				{
					ContextMenu.IsOpen = false;
					e.Handled = true;
				}
				if (QueueManager.ClipboardItems.Count > 0)
				{
					(this.ContextMenu.Items[2] as MenuItem).IsEnabled = true;
				}
				else
				{
					(this.ContextMenu.Items[2] as MenuItem).IsEnabled = false;
				}
			}
		}

		private void OnContextMenuItemClicked(object sender, RoutedEventArgs args)
		{
			if (sender is MenuItem)
			{
				var item = sender as MenuItem;
				if (item != null)
				{
					if (item.Name == "Cut_mi")
						QueueManager.CutSelections();
					else if (item.Name == "Copy_mi")
						QueueManager.CopySelections();
					else if (item.Name == "Paste_mi")
					{
						// The queue as it was before pasting, taken before the pasted items are
						// inserted above this row's item, is what ForceThumbnailUpdate receives.
						var currentPasteQueueItems = new List<QueueItem>(QueueManager.QueueItems);
                        QueueManager.PasteSelectionsAbove(DataContext as QueueItem);
                        PublishBinWindow.ForceThumbnailUpdate(currentPasteQueueItems);
                    }
					else if (item.Name == "Delete_mi")
						QueueManager.DeleteSelections();
				}
			}
		}

		/// <summary>
		/// While a title or comment is being edited, Tab is swallowed so focus stays in the text
		/// box. Escape restores the saved text, arms IgnoreTextChanges so the text box's next
		/// visibility change does not commit it, and ends both edit modes.
		/// </summary>
		private void OnTextPreviewKeyDown(object sender, KeyEventArgs e)
		{
            var controller = DataContext is not null ? DataContext as QueueItem : null;
            if (controller is not null)
            {
                if (controller.IsCommentEditing || controller.IsTitleEditing)
                {
                    if (e.Key == Key.Tab)
                        e.Handled = true;

                    if (e.Key == Key.Escape)
                    {
                        var isComment = controller.IsCommentEditing;
                        var isTitle = controller.IsTitleEditing;
                        if (isComment)
                        {
                            controller.UndoCommentChanges();
                            IgnoreTextChanges = true;
                        }
                        else if (isTitle)
                        {
                            controller.UndoTitleChanges();
                            IgnoreTextChanges = true;
                        }
                        controller.IsTitleEditing = controller.IsCommentEditing = false;
                        e.Handled = true;
                    }
                }
            }
        }

		/// <summary>
		/// Delete with no modifiers removes the selected items only when nothing is being edited,
		/// so Delete inside a text box still edits text.
		/// </summary>
		private void OnPreviewKeyDown(object sender, KeyEventArgs e)
		{
            var controller = DataContext is not null ? DataContext as QueueItem : null;
            if (controller == null || (!controller.IsCommentEditing && !controller.IsTitleEditing))
			{
				if (e.Key == Key.Delete && Keyboard.Modifiers == ModifierKeys.None)
					QueueManager.DeleteSelections();
			}
		}

		/// <summary>
		/// Removing MouseLeave before adding it keeps at most one subscription. A press over the
		/// preset area drops the drag trigger. Example: on an unselected row with no modifiers,
		/// PerformSelection returns false there and the up event still reaches OnSelected. With a
		/// modifier, or on a selected row, the event is handled at once.
		/// </summary>
		private void OnPreviewSelected(object sender, MouseButtonEventArgs e)
		{
			MouseLeave -= OnMouseLeave;
			MouseLeave += OnMouseLeave;
			var isMouseOverPreset = IsMouseOverControl(QueueItemPreset_qipc);
			var deleyDragConfigure = false;
			var isModifierPresent = Keyboard.Modifiers.HasFlag(ModifierKeys.Shift) || Keyboard.Modifiers.HasFlag(ModifierKeys.Control);
			if (IsMouseOverControl(QueueItemPreset_qipc))
			{
				MouseLeave -= OnMouseLeave;
                if (DataContext is QueueItem)
				{
					if (!(DataContext as QueueItem).IsSelected && !isModifierPresent)
						e.Handled = deleyDragConfigure = PerformSelection();
					else
						e.Handled = true;
				}
				return;
			}
			e.Handled = deleyDragConfigure = PerformSelection();
		}

        /// <summary>
        /// One-shot: it detaches itself and starts drag setup only if the pointer is not over the
        /// preset area when it leaves.
        /// </summary>
        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            MouseLeave -= OnMouseLeave;
            if (!IsMouseOverControl(QueueItemPreset_qipc))
                QueueReorderManager.ConfigureDrag(this);
            e.Handled = true;
        }

		/// <summary>
		/// Releasing the button cancels any pending drag trigger. Over the preset area, an
		/// unselected row is selected and highlighted. Elsewhere, only an already selected row
		/// calls SelectItem or MultiselectItem again and refreshes the highlight. An unselected row
		/// outside the preset area is left to the preview handlers.
		/// </summary>
		private void OnSelected(object sender, MouseButtonEventArgs e)
		{
			MouseLeave -= OnMouseLeave;      
			if (DataContext is QueueItem)
			{
				var controller = DataContext as QueueItem;
				var isPresetMouseOver = IsMouseOverControl(QueueItemPreset_qipc);
                if (isPresetMouseOver)
				{
					if (!controller.IsSelected)
					{
						if (Keyboard.Modifiers == ModifierKeys.None)
							QueueManager.SelectItem(controller);

						if (Keyboard.Modifiers == ModifierKeys.Shift || Keyboard.Modifiers == ModifierKeys.Control)
							QueueManager.MultiselectItem(controller);

						if (controller.IsSelected)
						{
							var isCommentMouseOver = CommentCell.IsMouseOver;
							if (isCommentMouseOver && !controller.IsCommentSelected)
							{
								QueueManager.ResetHighlightSelections();
								controller.IsCommentSelected = true;
							}
							else
							{
								// The title is highlighted when the mouse is over an unhighlighted
								// title, or when no cell is highlighted at all.
								if ((TitleCell.IsMouseOver && !controller.IsTitleSelected) || !(controller.IsCommentSelected || controller.IsTitleSelected))
								{
									QueueManager.ResetHighlightSelections();
									controller.IsTitleSelected = true;
								}
							}
						}
					}
					e.Handled = true;
					return;
				}
				if (controller.IsSelected)
				{
					if (Keyboard.Modifiers == ModifierKeys.None)
						QueueManager.SelectItem(controller);

					if (Keyboard.Modifiers == ModifierKeys.Shift || Keyboard.Modifiers == ModifierKeys.Control)
						QueueManager.MultiselectItem(controller);

					if (controller.IsSelected)
					{
						var isCommentMouseOver = CommentCell.IsMouseOver;
						if (isCommentMouseOver && !controller.IsCommentSelected)
						{
							QueueManager.ResetHighlightSelections();
							controller.IsCommentSelected = true;
						}
						else
						{
							if ((TitleCell.IsMouseOver && !controller.IsTitleSelected) || !(controller.IsCommentSelected || controller.IsTitleSelected))
							{
								QueueManager.ResetHighlightSelections();
								controller.IsTitleSelected = true;
							}
						}
					}
					e.Handled = true;
				}
            }
		}

        /// <summary>
        /// Unlike UpdateAccountItems, this adjusts the list in place. It adds missing accounts
        /// whose site supports this item's media kind, and skips accounts whose site is not found.
        /// Added entries start unselected and carry no SiteID.
        /// </summary>
        private void OnAccountCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var queueItem = DataContext as QueueItem;
			if(queueItem is not null)
			{
				var isClipAsClip = queueItem.MediaInfo.IsClip && !queueItem.MediaInfo.ClipAsStill;
				if (!queueItem.IsInitialized)
					return;
				var items = queueItem.Accounts;
                foreach (var account in AccountManager.Accounts)
                {
                    var site = SiteManager.Find(account.SiteID);
                    if(site != null)
                    {
                        var info = items.Where(localItem => localItem.ID == account.ID).FirstOrDefault();

                        if ((site.Formats.StillsSupported && !isClipAsClip) || (site.Formats.ClipsSupported && isClipAsClip))
                        {
                            if (info == null)
                            {
                                var item = new AccountInfo { ID = account.ID, PresetName = account.PresetName, IsSelected = false };

                                //add listener
                                item.PropertyChanged += OnItemPropertyChanged;

                                queueItem.Accounts.Add(item);
                            }
                        }
                    }
                }
                // Walks backwards so RemoveAt does not shift entries not yet visited. An entry is
                // removed only when no account with its ID remains, whatever the site formats.
                for (var index = items.Count - 1; index >= 0; index--)
                {
                    var localItem = items[index];
                    var accountExists = AccountManager.Accounts.Where(item => item.ID == localItem.ID).FirstOrDefault();
                    if (accountExists == null)
                    {
                        //item no longer exists, remove it
                        localItem.PropertyChanged -= OnItemPropertyChanged;
                        queueItem.Accounts.RemoveAt(index);
                    }
                }
            }
        }
        /// <summary>
        /// Showing the edit box seeds it from the text block, then focuses it and selects all.
        /// Hiding it commits changed text to the text block and QueueManager.SetTitle unless Escape
        /// armed IgnoreTextChanges, and toggling Focusable drops keyboard focus. Example: after
        /// Escape, hiding skips SetTitle and the flag resets.
        /// </summary>
        private void OnTitleCellVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (DataContext is not null && DataContext is QueueItem)
			{
				if(TitleCell_tb.Visibility == Visibility.Visible)
				{
					TitleCell_tb.Text = TitleCell_tbl.Text;
					TitleCell_tb.Focus();
					TitleCell_tb.SelectAll();
				}
				else
				{
					if (TitleCell_tb.Text != TitleCell_tbl.Text && !IgnoreTextChanges)
					{
                        TitleCell_tbl.Text = TitleCell_tb.Text;
                        QueueManager.SetTitle(TitleCell_tbl.Text);
					}
					TitleCell_tb.Focusable = false;
					TitleCell_tb.Focusable = true;
				}
				IgnoreTextChanges = false;
			}
        }

        /// <summary>
        /// Mirrors the title handler for the comment cell, committing through
        /// QueueManager.SetComment and clearing the same shared flag.
        /// </summary>
        private void OnCommentCellIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DataContext is not null && DataContext is QueueItem)
            {
                if (CommentCell_tb.Visibility == Visibility.Visible)
                {
                    CommentCell_tb.Text = CommentCell_tbl.Text;
                    CommentCell_tb.Focus();
                    CommentCell_tb.SelectAll();
                }
                else
                {
                    if (CommentCell_tb.Text != CommentCell_tbl.Text && !IgnoreTextChanges)
                    {
                        CommentCell_tbl.Text = CommentCell_tb.Text;
                        QueueManager.SetComment(CommentCell_tbl.Text);
                    }
                    CommentCell_tb.Focusable = false;
                    CommentCell_tb.Focusable = true;
                }
                IgnoreTextChanges = false;
            }
        }

        /// <summary>
        /// Any visibility change of the timecode display rebuilds the account list for the current
        /// media kind.
        /// </summary>
        private void OnTimecodeDisplayVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateAccountItems();
		}               
		/// <summary>
		/// Only IsSelected changes matter. The item's HasAccountError becomes true when any account
		/// has HasError. Save runs for every IsSelected change, even when DataContext is not a
		/// QueueItem.
		/// </summary>
		private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "IsSelected")
			{
				QueueItemPreset_qipc.UpdateSelectionValue();
				if (DataContext is QueueItem)
				{
					var controller = DataContext as QueueItem;
					var errorOccurrence = controller.Accounts.Where(account => account.HasError).FirstOrDefault();
					controller.HasAccountError = (errorOccurrence != null);
					PublishingServices.TriggerUpdateErrorState();
                }
                PublishingServices.Save();
            }
		}

		/// <summary>
		/// Only queue item data is accepted. Indicators on all rows are reset before this row shows
		/// its own, and any other data gets DragDropEffects.None.
		/// </summary>
		private void OnDragEnter(object sender, DragEventArgs e)
		{
			var controller = DataContext as QueueItem;
			if (controller != null && QueueReorderManager.IsQueueItemData(e.Data))
			{
				QueueReorderManager.ResetDragIndicators();
				PerformDragSettings(e.GetPosition(this), controller);
			}
			else
				e.Effects = DragDropEffects.None;
			e.Handled = true;
		}

		private void OnDragLeave(object sender, DragEventArgs e)
		{
			QueueReorderManager.ResetDragIndicators();
		}

		/// <summary>
		/// Runs repeatedly while the pointer moves, so the indicator follows it between the two
		/// halves of the row without another reset.
		/// </summary>
		private void OnDragOver(object sender, DragEventArgs e)
		{
			var controller = DataContext as QueueItem;
			if ((controller != null) && QueueReorderManager.IsQueueItemData(e.Data))
                PerformDragSettings(e.GetPosition(this), controller);
			else
				e.Effects = DragDropEffects.None;
			e.Handled = true;
		}

		/// <summary>
		/// Every drop is passed to QueueReorderManager, which receives this row and the raw data
		/// whatever its type.
		/// </summary>
		private void OnPreviewDrop(object sender, DragEventArgs e)
		{
			QueueReorderManager.DoDragDrop(this, e.Data);
			e.Handled = true;
		}

		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
			// The account manager outlives the row, so its handlers would keep the control alive.
			AccountManager.Accounts.CollectionChanged -= OnAccountCollectionChanged;
			AccountManager.AccountsPropertyChanged -= OnAccountsPropertyChanged;
			// Loaded is re-armed with OnReloaded rather than OnLoaded, so only the two account
			// manager handlers are attached again.
			Loaded += OnReloaded;
		}

		private void OnReloaded(object sender, RoutedEventArgs e)
		{
			Loaded -= OnReloaded;
			AccountManager.Accounts.CollectionChanged += OnAccountCollectionChanged;
			AccountManager.AccountsPropertyChanged += OnAccountsPropertyChanged;
			// Account changes made while the row was unloaded are taken in now.
			UpdateAccountItems();
		}
		#endregion

    }
}
