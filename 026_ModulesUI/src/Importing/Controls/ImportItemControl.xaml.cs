/*
 * Item view for one import entry that turns mouse, keyboard and drag-and-drop input into calls on
 * ImportConfiguration for selecting, deleting, dragging and dropping. Outside design mode,
 * DataContextChanged is hooked in OnInitialized and the remaining handlers in OnLoaded, and
 * ViewModel is taken from DataContext whenever that is an ImportItem. A left press arms a one-shot
 * MouseLeave handler, and leaving the control while it is still armed starts a drag through
 * ConfigureDrag; a release disarms it. While data is dragged over the item, the top or bottom bar
 * is lit depending on which half of the item holds the pointer.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Framework.Definitions;
using Framework.UI.Definitions;
using Modules.UI.Importing.ViewModels;

namespace Modules.UI.Importing.Controls
{
	/// <summary>
	/// Interaction logic for ImportItemControl.xaml
	/// </summary>
	public partial class ImportItemControl : UserControl
	{
		#region Constructor

		public ImportItemControl()
		{
			if (!DesignerProperties.GetIsInDesignMode(this))
				Loaded += OnLoaded;

			InitializeComponent();
		}

		/// <summary>
		/// Measures the pointer relative to the element and checks it against the render size, so
		/// the edges count as inside: with width 100, X = 100 gives true and X = -1 gives false.
		/// </summary>
		private bool IsMouseOverControl(UIElement element)
		{
			var position = Mouse.GetPosition(element);
			if (position.X < 0 || position.X > element.RenderSize.Width)
				return false;
			else if (position.Y < 0 || position.Y > element.RenderSize.Height)
				return false;

			return true;
		}
		#endregion

		#region Overrides

		protected override void OnInitialized(EventArgs e)
		{
			if (!DesignerProperties.GetIsInDesignMode(this))
				DataContextChanged += OnDataContextChanged;

			base.OnInitialized(e);
		}

		#endregion

		#region Event Handlers

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// Unsubscribing first means the handlers below are attached only once, even if Loaded
			// is raised again.
			Loaded -= OnLoaded;
			AllowDrop = true;
			PreviewKeyDown += OnPreviewKeyDown;
			LayoutRoot.MouseLeftButtonDown += OnMouseLeftButtonDown;
			LayoutRoot.PreviewMouseLeftButtonUp += OnMouseLeftButtonUp;
			PreviewDragEnter += OnPreviewDragEnter;
			PreviewDragLeave += OnPreviewDragLeave;
			PreviewDragOver += OnPreviewDragOver;
			PreviewDrop += OnPreviewDrop;
			Unloaded += OnUnloaded;

			// Fallback that fills ViewModel from a DataContext already present when
			// DataContextChanged has not set it.
			if (ViewModel == null && DataContext != null && DataContext is ImportItem)
				ViewModel = DataContext as ImportItem;
		}

		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
		}

		private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Disarms the drag start, so leaving the control after a release does not begin a
			// drag.
			MouseLeave -= OnMouseLeave;

			//	this is to deal with cases where multiple items are selected and 
			//	the user but not dragging.
			if (ViewModel != null && ViewModel.IsSelected && Keyboard.Modifiers == ModifierKeys.None)
			{
				ImportConfiguration.RemoveSelections();
				ImportConfiguration.SelectItem(ViewModel);
			}			
		}

		private void OnPreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (ViewModel != null)
			{
				// Delete is ignored while the comment field is being edited, so that editing its
				// text does not delete the selected items.
				if (!ViewModel.IsCommentFieldInEdit && e.Key == Key.Delete && Keyboard.Modifiers == ModifierKeys.None)
					ImportConfiguration.DeleteSelections();
			}
		}

		private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			//	unsubscribe any previous events that havent been unsubscribed.
			MouseLeave -= OnMouseLeave;
			// Removing the handler before adding it keeps exactly one subscription, because
			// removing a handler that is not attached does nothing.
			MouseLeave += OnMouseLeave;

			if (ViewModel != null)
			{
				if (!ViewModel.IsSelected)
				{
					if (Keyboard.Modifiers == ModifierKeys.None)
						ImportConfiguration.SelectItem(ViewModel);
					else if (Keyboard.Modifiers == ModifierKeys.Shift
						|| Keyboard.Modifiers == ModifierKeys.Control)
							ImportConfiguration.MultiselectItem(ViewModel);

					// If the item is still unselected after the call, for example because some
					// other modifier combination was held, no drag is armed.
					if (!ViewModel.IsSelected)
						MouseLeave -= OnMouseLeave;
				}
				else
				{
					// A plain click on an item that is already selected keeps the whole selection
					// and stays armed, so a drag can take every selected item; if no drag follows,
					// the release handler narrows the selection to this item.
					if (Keyboard.Modifiers == ModifierKeys.Control 
						|| Keyboard.Modifiers == ModifierKeys.Shift)
					{
						ImportConfiguration.MultiselectItem(ViewModel);
						if (!ViewModel.IsSelected)
							MouseLeave -= OnMouseLeave;
					}
				}
			}
			else
				MouseLeave -= OnMouseLeave;

		}

		private void OnMouseLeave(object sender, MouseEventArgs e)
		{
			MouseLeave -= OnMouseLeave;

			if (ViewModel != null)
				ImportConfiguration.ConfigureDrag(this);

			e.Handled = true;

		}

		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (DataContext != null)
			{
				// Clearing ViewModel first leaves it null when the new DataContext is not an
				// ImportItem.
				if (ViewModel != null)
					ViewModel = null;

				if (DataContext is ImportItem)
					ViewModel = DataContext as ImportItem;
			}
			else
				ViewModel = null;
		}

		private void OnPreviewDragEnter(object sender, DragEventArgs e)
		{
			if(ViewModel != null
				&& ImportConfiguration.IsImportData(e.Data))
			{
				//	get the position
				System.Windows.Point point = e.GetPosition(this);

				ImportConfiguration.ResetHighlights();
				ViewModel.IsTopbarVisible = ViewModel.IsBottombarVisible = false;

				// Picks the bar by the half of the item the pointer is in: with a height of 40, Y
				// = 19 shows the top bar and Y = 20 shows the bottom bar.
				if (point.Y < RenderSize.Height / 2)
					ViewModel.IsTopbarVisible = true;
				else
					ViewModel.IsBottombarVisible = true;
			}
			else
				e.Effects = DragDropEffects.None;

			e.Handled = true;
		}

		private void OnPreviewDragLeave(object sender, DragEventArgs e)
		{
			ImportConfiguration.ResetHighlights();
		}

		private void OnPreviewDragOver(object sender, DragEventArgs e)
		{
			if (ViewModel != null
				&& ImportConfiguration.IsImportData(e.Data))
			{
				//	get the position
				System.Windows.Point point = e.GetPosition(this);

				ImportConfiguration.ResetHighlights();
				ViewModel.IsTopbarVisible = ViewModel.IsBottombarVisible = false;
				if (point.Y < RenderSize.Height / 2)
					ViewModel.IsTopbarVisible = true;
				else
					ViewModel.IsBottombarVisible = true;
			}
			else
				e.Effects = DragDropEffects.None;

			e.Handled = true;
		}

		private void OnPreviewDrop(object sender, DragEventArgs e)
		{
			// Hands this item and the dropped data to ImportConfiguration, which deals with the
			// drop.
			ImportConfiguration.DoDragDrop(ViewModel, e.Data);
			e.Handled = true;
		}
		#endregion

		#region Public memebers

		/// <summary>
		/// Plain auto-property, so setting it raises no change notification.
		/// </summary>
		public ImportItem ViewModel
		{
			get;
			set;
		}

		#endregion

	}
}
