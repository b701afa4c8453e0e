using System;
using System.Windows;
using System.Windows.Controls;

namespace Components.UI.Controls
{
	/// <summary>
	/// Extended ListBoxItem for DragDropBox, which has dragging feedback indicators, as well
	/// as Drag Above/Below permissions.
	/// </summary>
	public class DragDropItem : ListBoxItem
	{
		#region DependencyProperties
		/// <summary>
		/// Both permissions default to true. ResetDragState sets them back to true, so a false set
		/// elsewhere lasts only until the next reset, which the box runs on every drop, selection
		/// change and leave.
		/// </summary>
		public static readonly DependencyProperty CanDragAboveProperty = DependencyProperty.Register("CanDragAbove", typeof(Boolean), typeof(DragDropItem), new UIPropertyMetadata(true));
		public static readonly DependencyProperty CanDragBelowProperty = DependencyProperty.Register("CanDragBelow", typeof(Boolean), typeof(DragDropItem), new UIPropertyMetadata(true));
		/// <summary>
		/// Set by DragDropBox during drag-over to mark where a drop would insert; its drag-over
		/// handler never sets both. When both are false, a drop on this item moves nothing.
		/// </summary>
		public static readonly DependencyProperty IsDraggingAboveProperty = DependencyProperty.Register("IsDraggingAbove", typeof(Boolean), typeof(DragDropItem), new UIPropertyMetadata(false));
		public static readonly DependencyProperty IsDraggingBelowProperty = DependencyProperty.Register("IsDraggingBelow", typeof(Boolean), typeof(DragDropItem), new UIPropertyMetadata(false));
		#endregion

		#region Properties
		public Boolean IsDraggingAbove
		{
			get { return (Boolean)GetValue(IsDraggingAboveProperty); }
			set { SetValue(IsDraggingAboveProperty, value); }
		}
		public Boolean IsDraggingBelow
		{
			get { return (Boolean)GetValue(IsDraggingBelowProperty); }
			set { SetValue(IsDraggingBelowProperty, value); }
		}

		public Boolean CanDragAbove
		{
			get { return (Boolean)GetValue(CanDragAboveProperty); }
			set { SetValue(CanDragAboveProperty, value); }
		}
		public Boolean CanDragBelow
		{
			get { return (Boolean)GetValue(CanDragBelowProperty); }
			set { SetValue(CanDragBelowProperty, value); }
		}
		#endregion

		#region Functions
		/// <summary>
		/// Resets the drag state of the DragDropItem, restoring CanDrag values to true, while
		/// setting IsDragging values to false. Useful when stopping a drag action.
		/// </summary>
		public void ResetDragState()
		{
			CanDragAbove = true;
			CanDragBelow = true;
			IsDraggingAbove = false;
			IsDraggingBelow = false;
		}
		#endregion
	}
}
