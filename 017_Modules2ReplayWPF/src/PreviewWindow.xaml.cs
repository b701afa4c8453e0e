using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Framework.UI;
using Framework.UI.Converters;
using Framework.UI.Graphics;
using Framework.UI.Video;
using Framework.UI.Video.AutoColor;

namespace Modules2.Replay.WPF
{
	public class PreviewWindow : UserControl
	{
		#region Dependency properties
		public static readonly DependencyProperty ModelProperty = DependencyProperty.Register("Model",
			typeof(PreviewWindowModel), typeof(PreviewWindow), new PropertyMetadata(null, PropertyChangedCallback));

		public PreviewWindowModel Model
		{
			get { return (PreviewWindowModel)GetValue(ModelProperty); }
			set { SetValue(ModelProperty, value); }
		}

		private static readonly bool ms_AllowEditing = false;
		#endregion

		#region Configuration button/popup
		public static readonly DependencyProperty ConfigurationPopupProperty = DependencyProperty.Register("ConfigurationPopup",
			typeof(Popup), typeof(PreviewWindow), new FrameworkPropertyMetadata(null));

		public Popup ConfigurationPopup
		{
			get { return (Popup)GetValue(ConfigurationPopupProperty); }
			set { SetValue(ConfigurationPopupProperty, value); }
		}

		public static readonly DependencyProperty ConfigurationButtonVisibleProperty = DependencyProperty.Register("ConfigurationButtonVisible",
			typeof(bool), typeof(PreviewWindow), new FrameworkPropertyMetadata(true));

		public virtual ToggleButton ConfigurationButton
		{
			get { return null; }
		}

		public bool ConfigurationButtonVisible
		{
			get { return (bool)GetValue(ConfigurationButtonVisibleProperty); }
			set { SetValue(ConfigurationButtonVisibleProperty, value); }
		}
		#endregion

		public bool NeedsLoading
		{
			get { return m_NeedsLoading; }
			set { m_NeedsLoading = value; }
		}

		public bool NeedsUpdate
		{
			get { return m_SubControlChanged; }
			set { m_SubControlChanged = value; }
		}

		public bool OverlayChanged
		{
			get { return m_OverlayChanged; }
			set { m_OverlayChanged = value; }
		}

		private bool m_NeedsLoading = true;
		private bool m_SubControlChanged = true;
		private bool m_OverlayChanged = false;
		private bool m_InTextEditMode = false;
		private bool m_MouseStoryboardEnabled = false;

		#region Auto Color
		#region ProCamp
		public static readonly DependencyProperty ProcampProperty = DependencyProperty.Register("Procamp",
			typeof(Procamp), typeof(PreviewWindow), new UIPropertyMetadata(null, OnColorChanged));

		public Procamp Procamp
		{
			get { return (Procamp)GetValue(ProcampProperty); }
			set { SetValue(ProcampProperty, value); }
		}
		#endregion

		#region AutoColor
		public static readonly DependencyProperty AutoColorProperty = DependencyProperty.Register("AutoColor",
			typeof(InputAutoColorConfig), typeof(PreviewWindow), new UIPropertyMetadata(null, OnColorChanged));

		public InputAutoColorConfig AutoColor
		{
			get { return (InputAutoColorConfig)GetValue(AutoColorProperty); }
			set { SetValue(AutoColorProperty, value); }
		}
		#endregion
		#endregion

		public PreviewWindowHandler Handler { get; set; }

		public bool IsCaseDisplay { get; set; }

		public PreviewWindow()
		{
			// Adds the converters only if absent, so XAML in derived windows can reference them by
			// key without duplicate-key errors.
			if (!Resources.Contains("NegationConverter"))
			{
				Resources.Add("NegationConverter", new InvertedBoolConverter());
			}

			if (!Resources.Contains("BoolToVisibilityConverter"))
			{
				Resources.Add("BoolToVisibilityConverter", new BooleanToVisibilityConverter());
			}

			// Add preview size changed event for position adjustment and invalidating measure
			SizeChanged += (sender, sizeInfo) =>
			{
				// Only a separate preview area needs remeasuring; when it is this control, the
				// resize already triggers layout.
				if (PreviewArea != this)
				{
					PreviewArea.InvalidateMeasure();
				}
			};

			Focusable = true;
		}

		#region Public Properties
		/// <summary>
		/// Gets the display containing this PreviewWindow
		/// </summary>
		public Display ParentDisplay
		{
			get
			{
				Display result = null;
				// PointToScreen throws when the control is not connected to a presentation source,
				// so any failure yields null.
				try
				{
					System.Windows.Point p = PointToScreen(new System.Windows.Point(0, 0));
					result = DisplayManager.GetDisplayFromPoint(new System.Drawing.Point((int)p.X, (int)p.Y));
				}
				catch
				{
					result = null;
				}

				return result;
			}
		}

		/// <summary>
		/// Gets the preview area of this preview window
		/// </summary>
		public virtual FrameworkElement PreviewArea
		{
			get { return this; }
		}

		/// <summary>
		/// Gets the preview area that could contain the HUD overlay
		/// </summary>
		public virtual FrameworkElement HudArea
		{
			get { return null; }
		}

		/// <summary>
		/// Gets the storyboard to run when the mouse enters the preview area
		/// </summary>
		public virtual Storyboard MouseEnterStoryboard
		{
			get { return null; }
		}

		/// <summary>
		/// Gets the storyboard to run when the mouse leaves the preview area
		/// </summary>
		public virtual Storyboard MouseLeaveStoryboard
		{
			get { return null; }
		}
		#endregion

		#region Routed Events
		public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent("Click",
			RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PreviewWindow));

		public event RoutedEventHandler Click
		{
			add { AddHandler(ClickEvent, value); }
			remove { RemoveHandler(ClickEvent, value); }
		}
		#endregion

		#region Public virtual methods
		/// <summary>
		/// Gets the names of the controls that should be collapsed/expanded when
		/// the Collapsed/Expanded button is toggled.
		/// </summary>
		/// <param name="names">List of x:Name values for the derived classs controls that should be collapsed/expanded</param>
		/// <returns>True if this preview window type has collapsed/expanded controls.  False otherwise.</returns>
		public virtual bool GetCollapsibleControls(List<string> names)
		{
			return false;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Raises the preview window Click event
		/// </summary>
		/// <param name="e">Data associated with the click event</param>
		public virtual void OnClick(RoutedEventArgs e)
		{
			RaiseEvent(e);
		}

		public void ToggleMouseStoryboards(bool enabled)
		{
			// Only acts on state changes, so repeated mouse moves don't restart the enter
			// storyboard.
			if (m_MouseStoryboardEnabled == enabled)
				return;

			// If data is being entered from the config popup, don't hide the controls.
			if (!enabled)
				if (ConfigurationPopup != null)
					if (ConfigurationPopup.IsOpen && (ConfigurationPopup.Tag as PreviewWindow) == this)
						return;

			if (enabled)
			{
				if (MouseEnterStoryboard != null)
					MouseEnterStoryboard.Begin();
			}
			else
			{
				// Don't hide it if it's currently being modified.
				bool isProcampModified = (Procamp != null && Procamp.IsUiEnabled);
				bool isAutoColorModified = (AutoColor != null && AutoColor.IsEnabled);
				if (MouseLeaveStoryboard != null && !isProcampModified && !isAutoColorModified)
					MouseLeaveStoryboard.Begin();
			}

			m_MouseStoryboardEnabled = enabled;
		}

		/// <summary>
		/// Opens this preview window's configuration popup
		/// </summary>
		/// <param name="fromDoubleClick">Whether or not the popup was opened via a mouse double click</param>
		/// <param name="placementTarget">The element to relatively position the popup to.</param>
		/// <param name="placementMode">The location of the popup relative to the placement target.</param>
		public void OpenConfigurationPopup(bool fromDoubleClick, UIElement placementTarget, PlacementMode placementMode)
		{
			if (ConfigurationPopup == null)
				return;

			// Add a closed event
			ConfigurationPopup.Closed += OnConfigPopupClosed;

			// Set basic attributes
			ConfigurationPopup.VerticalOffset = 0;
			ConfigurationPopup.HorizontalOffset = 0;
			ConfigurationPopup.PlacementRectangle = Rect.Empty;
			ConfigurationPopup.PlacementTarget = placementTarget;
			ConfigurationPopup.Placement = placementMode;
			// Tag marks which preview owns the shared popup; ToggleMouseStoryboards compares
			// against it.
			ConfigurationPopup.Tag = this;

			// Bind the popup to the toggle button
			UiUtils.BindPopupToToggleButton(ConfigurationButton, ConfigurationPopup);

			// Check if this popup should ignore mouse activity for auto hide
			DoubleClickPopup doubleClickPopup = ConfigurationPopup as DoubleClickPopup;
			if (doubleClickPopup != null)
				doubleClickPopup.IgnoreMouseActivity = fromDoubleClick;

			// If we aren't open already, open ourselves
			if (!ConfigurationPopup.IsOpen)
				ConfigurationPopup.IsOpen = true;
		}
		#endregion

		#region Event handlers
		/// <summary>
		/// Handles the mouse entering the preview (toggle storyboards)
		/// </summary>
		protected override void OnMouseEnter(MouseEventArgs e)
		{
			ToggleMouseStoryboards(true);
			base.OnMouseEnter(e);
		}

		/// <summary>
		/// Handles the mouse moving in the preview (toggle storyboards)
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			ToggleMouseStoryboards(true);
			base.OnMouseMove(e);
		}

		/// <summary>
		/// Handles the mouse leaving the preview (toggle storyboards)
		/// </summary>
		protected override void OnMouseLeave(MouseEventArgs e)
		{
			ToggleMouseStoryboards(false);
			base.OnMouseLeave(e);
		}

		/// <summary>
		/// Handles a left click, and triggers the preview Click event
		/// </summary>
		/// <param name="e">Data associated with the mouse click</param>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);

			// Clicks on the configuration toggle or its children are excluded so they don't also
			// raise Click.
			bool isConfigButton = (ConfigurationButton != null
				&& UiUtils.GetVisualParent<ToggleButton>(e.OriginalSource as DependencyObject, this) == (object)ConfigurationButton);

			// Only raise the event if a HUD's Area has been defined, the mouse up occurred within the bounds
			// of this hud's area, and the mouse up was not on the popup button
			if (HudArea != null
				&& UiUtils.GetVisualParent<FrameworkElement>(e.OriginalSource as DependencyObject, this, (o) => o == HudArea) != null
				&& !isConfigButton)
			{
				// Create the event data
				RoutedEventArgs eventData = new RoutedEventArgs(ClickEvent, this);

				// Raise the event
				OnClick(eventData);

				// Don't route the event
				if (eventData.Handled)
				{
					e.Handled = true;
				}
			}
		}

		protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
		{
			// Always handled, so the right-click does not bubble to parents. The menu only opens
			// when the click lands directly on the preview area.
			e.Handled = true;

			if (ContextMenu != null)
			{
				if (e.OriginalSource == PreviewArea)
				{
					if (ContextMenu.PlacementTarget == null || ContextMenu.PlacementTarget != this)
					{
						if (!ContextMenu.IsOpen)
							ContextMenu.IsOpen = false;
						ContextMenu.PlacementTarget = this;
					}
					ContextMenu.IsOpen = true;
				}
			}
			base.OnMouseRightButtonUp(e);
		}

		protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
		{
			// Double-clicks on child controls are swallowed; only ones on the preview area itself
			// propagate.
			if (e.OriginalSource != PreviewArea)
			{
				e.Handled = true;
				return;
			}
			base.OnMouseDoubleClick(e);
		}

		/// <summary>
		/// Enters display name edit mode
		/// </summary>
		/// <param name="sender">The object that sent the event</param>
		/// <param name="e">The data for the event</param>
		protected void EnterDisplayNameEditMode(object sender, MouseButtonEventArgs e)
		{
			// Editing is disabled by a static false flag, so the rest of this method never runs.
			if (!ms_AllowEditing)
			{
				return;
			}

			FrameworkElement editableText = sender as FrameworkElement;
			if (editableText == null)
				return;

			// Uses a naming convention: an editable element named X pairs with a text box named X
			// + "Text".
			FrameworkElement editText = FindName(editableText.Name + "Text") as FrameworkElement;
			if (editText == null)
				return;

			editableText.Visibility = Visibility.Hidden;
			editText.Visibility = Visibility.Visible;

			// Refresh all the previews to make sure the crossfades are correct
			if (Handler != null)
			{
				Handler.UpdatePreviews(false, false);
			}

			m_InTextEditMode = true;
			editText.Focus();
			TextBox textBox = editText as TextBox;
			if (textBox != null)
			{
				textBox.Text = Model != null ? Model.Name : String.Empty;
				textBox.SelectAll();
			}
		}

		/// <summary>
		/// Handles what happens on key press while the display name is in text box mode
		/// </summary>
		/// <param name="sender">The object that sent the event</param>
		/// <param name="e">The data for the event</param>
		protected void DisplayNameEditModeKeyPress(object sender, KeyEventArgs e)
		{
			FrameworkElement editText = sender as FrameworkElement;
			if (!m_InTextEditMode || editText == null)
				return;

			if (e.Key == Key.Return)
			{
				ExitDisplayNameEditMode(editText, true);
			}
			else if (e.Key == Key.Escape)
			{
				ExitDisplayNameEditMode(editText, false);
			}
		}

		/// <summary>
		/// Handles what happens when the text box loses focus
		/// </summary>
		/// <param name="sender">The object that sent the event</param>
		/// <param name="e">The data for the event</param>
		protected void DisplayNameEditModeLostFocus(object sender, RoutedEventArgs e)
		{
			FrameworkElement editText = sender as FrameworkElement;
			if (!m_InTextEditMode || editText == null)
				return;

			ExitDisplayNameEditMode(editText, true);
		}

		/// <summary>
		/// Handles what happens when edit mode is exited
		/// </summary>
		/// <param name="srcElement">The element the text box is attached to</param>
		/// <param name="acceptValue">Whether or not to set the Model's display name</param>
		protected void ExitDisplayNameEditMode(FrameworkElement srcElement, bool acceptValue)
		{
			// Strips the four-character "Text" suffix to find the paired display element, so this
			// returns unless the name ends with it.
			if (!srcElement.Name.EndsWith("Text"))
			{
				return; //only handle events for the textbox elements
			}

			TextBox textBox = srcElement as TextBox;
			if (textBox != null)
			{
				if (acceptValue && Model != null)
				{
					Model.Name = textBox.Text;
				}
			}

			FrameworkElement editableText = FindName(srcElement.Name.Substring(0, srcElement.Name.Length - 4)) as FrameworkElement;
			if (editableText == null)
				return;

			srcElement.Visibility = Visibility.Hidden;
			editableText.Visibility = Visibility.Visible;

			// Refresh all the previews to make sure the crossfades are correct
			if (Handler != null)
			{
				Handler.UpdatePreviews(false, false);
			}

			m_InTextEditMode = false;
		}

		/// <summary>
		/// Connect to common mouse and window events to detect any kind of control change
		/// </summary>
		protected void SetSubControlEvents()
		{
			Loaded += EventPropertyChanged;
			// Every layout pass triggers a preview refresh, which can be frequent.
			LayoutUpdated += LayoutEventPropertyChanged;
			SizeChanged += EventPropertyChanged; // Fired when the control is resized or the element contained within it is resized
			IsVisibleChanged += DependencyPropertyChanged;
			if (PreviewArea != this)
			{
				PreviewArea.SizeChanged += EventPropertyChanged; // Fired when the control is resized or the element contained within it is resized
			}
		}

		/// <summary>
		/// Toggles the configuration popup based on whether or not the config button is toggled
		/// </summary>
		/// <param name="sender">Object that sent the notification</param>
		/// <param name="e">Data for the notification</param>
		protected void OnConfigButtonToggled(object sender, RoutedEventArgs e)
		{
			ToggleButton configButton = sender as ToggleButton;
			if (configButton == null || configButton.IsChecked == null)
				return;

			// Reads the IsChecked state of the virtual ConfigurationButton rather than the sender;
			// a derived class returning null here would throw.
			if (ConfigurationButton.IsChecked.Value)
			{
				OpenConfigurationPopup(false, configButton, PlacementMode.Right);
			}
		}

		/// <summary>
		/// Handles when this preview's configuration popup closes
		/// </summary>
		/// <param name="sender">Object that sent the notification</param>
		/// <param name="e">Data for the notification</param>
		private void OnConfigPopupClosed(object sender, EventArgs e)
		{
			Popup popup = sender as Popup;
			if (popup == null)
				return;

			// Unbind the popup from the toggle button and remove the closed event
			UiUtils.UnbindPopupToToggleButton(ConfigurationButton, ConfigurationPopup);
			popup.Closed -= OnConfigPopupClosed;
		}
		#endregion

		#region Protected virtual methods
		/// <summary>
		/// Updates the view.
		/// </summary>
		/// <param name="updateAll">Whether or not to update all the previews</param>
		protected virtual void UpdateView(bool updateAll)
		{
			if (Handler != null)
				Handler.UpdatePreviews(false, false);
		}

		/// <summary>
		/// Called when a model's property changes
		/// </summary>
		protected virtual void OnModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e == null || string.IsNullOrEmpty(e.PropertyName))
				return;

			if (e.PropertyName == "IsHudVisible")
			{
				UpdateHudVisibility();
			}
				// Update the preview (and hence the overlays).
			else if (new[] { "IsTitleSafeAreaVisible", "Is43SafeAreaVisible", "IsCenterCrossVisible", "AreVuMetersVisible", "IsCheckerBoardVisible", "HorizontalOrientation", "LiveOn" }.Any(p => p == e.PropertyName))
			{
				OverlayChanged = true;
			}

			if (Handler != null)
			{
				Handler.UpdatePreviews(false, false);
			}
		}
		#endregion

		/// <summary>
		/// Called when the Model dependency property changes
		/// </summary>
		/// <param name="oldModel">The old value of the Model property</param>
		/// <param name="newModel">The new value of the Model property</param>
		private void OnModelChanged(PreviewWindowModel oldModel, PreviewWindowModel newModel)
		{
			if (oldModel != null)
				oldModel.PropertyChanged -= OnModelPropertyChanged;
			if (newModel != null)
				newModel.PropertyChanged += OnModelPropertyChanged;

			// A new model invalidates both the sub-control and overlay caches.
			m_SubControlChanged = true;
			m_OverlayChanged = true;

			// The content is the model itself.
			DataContext = newModel;

			UpdateHudVisibility();
		}

		#region Auto Color
		private void LayoutEventPropertyChanged(object sender, EventArgs e)
		{
			if (Handler != null)
				Handler.UpdatePreviews(false, false);
		}

		private void EventPropertyChanged(object sender, EventArgs e)
		{
			NeedsUpdate = true;
		}

		private void DependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			NeedsUpdate = true;
		}
		#endregion

		/// <summary>
		/// Updates all controls contained within this preview window based on the HUD visible setting
		/// </summary>
		private void UpdateHudVisibility()
		{
			if (Model == null)
				return;

			Visibility visibility = Model.IsHudVisible ? Visibility.Visible : Visibility.Collapsed;
			List<string> names = new List<string>();
			if (GetCollapsibleControls(names))
			{
				foreach (string name in names)
				{
					// DisplayName controls never collapse with the HUD.
					if (name.StartsWith("DisplayName"))
						continue;

                    FrameworkElement fe = FindName(name) as FrameworkElement;
					if (fe != null)
						fe.Visibility = visibility;
				}
			}

			UpdateView(true);
		}

		#region Auto Color
		private static void OnColorChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			PreviewWindow pw = sender as PreviewWindow;
			if (pw == null)
				return;

			// Turning on color adjustment shows the controls so the mouse-leave path won't hide
			// them.
			if (pw.Procamp != null && pw.Procamp.IsUiEnabled)
			{
				pw.ToggleMouseStoryboards(true);
			}

			if (pw.AutoColor != null && pw.AutoColor.IsEnabled)
			{
				pw.ToggleMouseStoryboards(true);
			}
		}
		#endregion

		/// <summary>
		/// Handles when property changed callbacks occur on this control's dependency properties
		/// </summary>
		/// <param name="sender">The object that sent the notification</param>
		/// <param name="e">The data for the notification</param>
		private static void PropertyChangedCallback(object sender, DependencyPropertyChangedEventArgs e)
		{
			PreviewWindow pw = sender as PreviewWindow;
			if (pw == null)
				return;

			if (e.Property.Equals(ModelProperty))
			{
				pw.OnModelChanged(e.OldValue as PreviewWindowModel, e.NewValue as PreviewWindowModel);
				return;
			}
		}
	}
}
