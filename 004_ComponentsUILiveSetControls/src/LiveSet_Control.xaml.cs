/*
 * Shows one live set as a thumbnail driven by the model given through the Model property.
 * Assigning a model binds its PreviewValues and IsActive into this control, loads an icon from a
 * .png beside the set file, and listens for info changes. Scale, XOffset and YOffset carry
 * position both ways: model preview changes are copied in, and user edits are converted and pushed
 * back to the model. A static flag and a 200 ms window keep the two directions from echoing each
 * other. Clicks browse for a set, delegate it, reset positioning or raise fade to black.
 */
using Components.UI.Config;
using Components.UI.Config.ConfigHelper;
using Mapping;
using OnyxLoggerSpace;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Utilities.LiveSet.Compiler.Data;
using Utilities.LiveSet.Compiler.Utilities;
using Forms = System.Windows.Forms;
using Shapes = System.Windows.Shapes;
using Onyx = Components.UI.Styles.OnyxMeters;
using FileBrowserHelper = Components.UI.FileBrowsers.FileBrowserHelper;
using Components.UI.Styles;
using Components.UI.VideoControls.Interfaces;
using Components.UI.VideoControls;
using Components.UI.Services.Interfaces.Services;
using Components.UI.Services;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Controls;
using System.IO;
using System.Xml.Linq;
using Point = System.Windows.Point;

namespace Components.UI.LiveSetControls
{
	/// <summary>
	/// Interaction logic for LiveSet_Control.xaml
	/// </summary>
	public partial class LiveSet_Control
	{
		#region Dependency Properties
		/// <summary>
		/// Setting Model rebinds PreviewValues and IsActive to the new model in DP_ModelChanged.
		/// </summary>
		public static readonly DependencyProperty ModelProperty = DependencyProperty.Register("Model", typeof(LiveSetModel), typeof(LiveSet_Control), new UIPropertyMetadata(DP_ModelChanged));
		/// <summary>
		/// Filled only by the one-way binding to the model; each change runs DP_Changed, which may
		/// copy the preview into Scale and the offsets.
		/// </summary>
		public static readonly DependencyProperty PreviewValuesProperty = DependencyProperty.Register("PreviewValues", typeof(LiveSetModel.PreviewValues), typeof(LiveSet_Control), new PropertyMetadata(DP_Changed));
		public static readonly DependencyProperty ContentOnlyProperty = DependencyProperty.Register("ContentOnly", typeof(bool), typeof(LiveSet_Control), new PropertyMetadata(false, DP_ContentOnlyChanged));
		/// <summary>
		/// Bound one-way from the model; its callback attaches or detaches the OpenGL preview.
		/// </summary>
		public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register("IsActive", typeof(bool), typeof(LiveSet_Control), new PropertyMetadata(DP_IsActiveChanged));
		public static readonly DependencyProperty CompComboProperty = DependencyProperty.Register("CompCombo", typeof(FrameworkElement), typeof(LiveSet_Control), new PropertyMetadata(DP_CompComboChanged));

		/// <summary>
		/// XOffset, YOffset and Scale share DP_Changed, so an edit to any of them is pushed to the
		/// model.
		/// </summary>
		public static readonly DependencyProperty XOffsetProperty = DependencyProperty.Register("XOffset", typeof(double), typeof(LiveSet_Control), new PropertyMetadata(DP_Changed));
		public static readonly DependencyProperty YOffsetProperty = DependencyProperty.Register("YOffset", typeof(double), typeof(LiveSet_Control), new PropertyMetadata(DP_Changed));
		public static readonly DependencyProperty ScaleProperty = DependencyProperty.Register("Scale", typeof(double), typeof(LiveSet_Control), new PropertyMetadata(DP_Changed));
		public static readonly DependencyProperty FTBProperty = DependencyProperty.Register("FTB", typeof(bool), typeof(LiveSet_Control));
		#endregion

		/// <summary>
		/// Tracked here rather than read from e.OldValue so the InfoChanged handler is removed from
		/// exactly the model it was added to.
		/// </summary>
		private LiveSetModel _previousModel;
		/// <summary>
		/// Time of the last position change pushed to the model; preview updates within 200 ms of
		/// it are ignored.
		/// </summary>
		private DateTime _lastPosChange;
		/// <summary>
		/// Static, so it is shared by every instance; while true, DP_Changed returns at once in all
		/// of them.
		/// </summary>
		private static bool _lockPosUpdate;

		public event RoutedEventHandler SetClicked;
		public event RoutedEventHandler FTBPressed;
		public LiveSet_Control()
		{
			this.InitializeComponent();

		}

		public LiveSetModel Model
		{
			get { return (LiveSetModel)GetValue(ModelProperty); }
			set { SetValue(ModelProperty, value); }
		}

		public bool ContentOnly
		{
			get { return (bool)GetValue(ContentOnlyProperty); }
			set { SetValue(ContentOnlyProperty, value); }
		}

		public bool ShowAnimationIndicator { get; set; }

		public OpenGLPreview OpenGLPreview
		{
			get { return this.openGLPreview; }
		}

		public void Delegate()
		{
			if (Model != null)
			{
				// Ctrl alone selects DelegateEditing; Ctrl+Shift is not equal to Control and falls
				// to Set.
				var action = (Keyboard.Modifiers == ModifierKeys.Control) ? DelegateAction.DelegateEditing: DelegateAction.Set;
				Model.Delegate(action);

			}
		}



		public FrameworkElement CompCombo
		{
			get { return (FrameworkElement)GetValue(CompComboProperty); }
			set { SetValue(CompComboProperty, value); }
		}


		/// <summary>
		/// The Zoom value
		/// </summary>
		public double Scale
		{
			get { return (double)GetValue(ScaleProperty); }
			set { SetValue(ScaleProperty, value); }
		}

		/// <summary>
		/// The X offset value
		/// </summary>
		public double XOffset
		{
			get { return (double)GetValue(XOffsetProperty); }
			set { SetValue(XOffsetProperty, value); }
		}

		/// <summary>
		/// The Y offset value
		/// </summary>
		public double YOffset
		{
			get { return (double)GetValue(YOffsetProperty); }
			set { SetValue(YOffsetProperty, value); }
		}

		public BitmapImage Icon
		{
			get
			{
				// Null when no model is assigned.
				if (Model != null)
					return Model.Icon;
				return null;

			}
		}

		/// <summary>
		/// True if fade to black is on
		/// </summary>
		public bool FTB
		{
			get { return (bool)GetValue(FTBProperty); }
			set { SetValue(FTBProperty, value); }
		}

		public void Browse()
		{
			var shortcutType = DirectoryProperties.ShortcutType.LIVESETS;
			var owner = Application.Current.MainWindow;
			var controller = new FileBrowserHelper.XDFileBrowserController();
			controller.FileBrowserFinished += (s, args) =>
			{
				if (!string.IsNullOrEmpty(args.Error))
					NotificationSystem.Instance.AddMessage("Unhandled Filebrowser Exception: " + args.Error, PriorityLevel.Error);

				// Zero or several selected assets change nothing; only a single file is passed to
				// the set_liveset command.
				if (args.ListOfAssets.Count() == 1)
				{
					var file = args.ListOfAssets.FirstOrDefault().Uri.LocalPath;
					Model.ShortcutsService.TriggerCommand(Model, "set_liveset", file, true);
				}
			};
			controller.OpenFileBrowser(owner, SelectionMode.Single, shortcutType, shortcutType);
		}

		private static void DP_ModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var liveset = d as LiveSet_Control;
			if (liveset == null)
				return;

			var oldVal = (LiveSetModel)e.OldValue;
			var newVal = (LiveSetModel)e.NewValue;

			// Unhooked before the new model replaces it, so an old model no longer updates this
			// control's icon.
			if (liveset._previousModel != null)
				liveset._previousModel.InfoChanged -= liveset.model_InfoChanged;
			liveset._previousModel = newVal;

			if (newVal == null)
				return;

			try
			{
				// The bindings and the first icon load run while the model's changes are
				// suspended; finally resumes them even if one of these steps throws.
				newVal.SuspendChanges();
				liveset.SetBinding(PreviewValuesProperty, new Binding("PreviewValues") { Source = newVal, Mode = BindingMode.OneWay });
				// Loads the icon once now, as InfoChanged only fires on later changes.
				liveset.model_InfoChanged(null, null);
				newVal.InfoChanged += liveset.model_InfoChanged;
				liveset.SetBinding(IsActiveProperty, new Binding("IsActive") { Source = newVal, Mode = BindingMode.OneWay });
			}
			finally
			{
				newVal.ResumeChanges();
			}
		}

		private void model_InfoChanged(object sender, EventArgs e)
		{
			// Looks for a .png with the same base name beside the set file, for example show.xyz
			// gives show.png in the same folder, and makes it the model's Icon, which Icon here
			// returns. If no such file is found, the default thumbnail is used.
			if (Model.Info != null && !string.IsNullOrEmpty(Model.Info.FilePath))
			{
				if(System.IO.File.Exists(Model.Info.FilePath))
				{
					var filename = System.IO.Path.GetFileNameWithoutExtension(Model.Info.FilePath);
					var directory = System.IO.Path.GetDirectoryName(Model.Info.FilePath);
					var path3 = System.IO.Path.Combine(directory, filename+".png");
					if(System.IO.File.Exists(path3))
					{
						var uri = new Uri(path3, UriKind.Absolute);
						Model.Icon = new BitmapImage(uri);

						return;
					}
				}
			}
			Model.Icon = Onyx_Preset.DefaultLivesetThumbnailSource;
		}

		private static void DP_ContentOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var newValue = (bool)e.NewValue;
		}



		private void VSE_Button_Click(object sender, RoutedEventArgs e)
		{
		}

		private static void DP_IsActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Nothing is attached or removed when no live service is registered.
			var previewService = ServiceResolver.ResolveService<ITCHDLiveService>();
			if (previewService == null)
				return;

			var isActive = (bool)e.NewValue;
			var liveSetItem = d as LiveSet_Control;
			if (liveSetItem == null)
				return;
			if (isActive)
				previewService.AttachPreviewToOpenGL(liveSetItem.openGLPreview);
			else
				previewService.RemovePreviewFromOpenGL(liveSetItem.openGLPreview);

		}

		private void BrowseClicked(object sender, RoutedEventArgs e)
		{
			// Subscribers to SetClicked replace the built-in file browser.
			if (this.SetClicked != null)
				this.SetClicked(this, e);
			else
				this.Browse();
		}

		private void IconMouseDown(object sender, MouseButtonEventArgs e)
		{
			// Only Shift with the mouse down browses and marks the event handled; other clicks
			// keep routing.
			if (Keyboard.Modifiers == ModifierKeys.Shift)
			{
				BrowseClicked(this, e);
				e.Handled = true;
			}
			else
				return;
		}


		private static void DP_CompComboChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var thumb = sender as LiveSet_Control;
			var elem = e.NewValue as FrameworkElement;
			// A null new value returns here and leaves the grid unchanged.
			if (thumb == null || elem == null)
				return;

			// A new element replaces the child the grid already holds.
			if (elem == null || thumb.CompComboGrid.Children.Count > 0)
			{
				thumb.CompComboGrid.Children.Clear();
			}

			thumb.CompComboGrid.Children.Add(elem);
		}

		private static void DP_Changed(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (_lockPosUpdate) return;
			var thumb = sender as LiveSet_Control;
			if (thumb == null || thumb.Model == null)
				return;

			// For a PreviewValues change the new value is used directly; otherwise the current
			// bound value is read.
			var preview = (e.Property == PreviewValuesProperty ? e.NewValue :
						   thumb.GetValue(PreviewValuesProperty)) as LiveSetModel.PreviewValues;

			if (preview == null)
			{
				// Without a preview, a zero offset and zero scale are used.
				preview = new LiveSetModel.PreviewValues(new System.Windows.Point(0, 0), 0);
			}

			// Example: the user drags at t=0 and the model echoes a preview at t=50 ms, so it is
			// skipped because it falls in neither branch; an echo at t=300 ms is copied in. The
			// single & evaluates both operands.
			if ((DateTime.Now - thumb._lastPosChange).TotalMilliseconds > 200
				& e.Property == PreviewValuesProperty)
			{
				// Holding the lock makes the three property sets below return early from
				// DP_Changed, so copying in does not write back to the model.
				_lockPosUpdate = true;
				try
				{
					thumb.Scale = preview.Scale;
					// Scale is set first because both offsets are converted with the new
					// thumb.Scale.
					thumb.XOffset = thumb.Model.ConvertOffset(thumb.Scale, preview.Offset.X, false, true);
					thumb.YOffset = thumb.Model.ConvertOffset(thumb.Scale, preview.Offset.Y, true, true);
				}
				finally
				{
					_lockPosUpdate = false;
				}
			}
			else if (e.Property == XOffsetProperty || e.Property == YOffsetProperty || e.Property == ScaleProperty)
			{
				// Stamping the time opens the 200 ms window that blocks the model's echo of this
				// edit.
				thumb._lastPosChange = DateTime.Now;
				// Offsets are converted with the final ConvertOffset flag false, the opposite of
				// the copy-in path, before reaching the model.
				thumb.Model.OnPresetChanged(thumb.Scale, new Point(thumb.Model.ConvertOffset(thumb.Scale, thumb.XOffset, false, false), thumb.Model.ConvertOffset(thumb.Scale, thumb.YOffset, true, false)), true, true);
			}
		}

		/// <summary>
		/// Handles the click event of the reset positioning button.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		void PositioningResetClicked(object sender, EventArgs e)
		{
			if (this.Model == null)
				return;

			// Captured before the reset so the second step can tell what the control showed.
			var oldScale = Scale;
			var oldX = XOffset;
			var oldY = YOffset;
			Model.OnPresetChanged(0, new System.Windows.Point(0, 0), true, true);
			// Example: Scale 0 with X 12 also calls SetPreview(0, 0, 0); Scale 1.5 only calls
			// OnPresetChanged.
			if (oldScale == 0)
			{
				if (oldX != 0 || oldY != 0)
				{
					Model.SetPreview(0, 0, 0);
				}
			}

		}

		private void FTBClick(object sender, RoutedEventArgs e)
		{
			// Marked handled before the sender check, so a click from another element type still
			// stops routing.
			e.Handled = true;
			var element = sender as PulseButton;
			if (element == null) return;
			// The pulse button is unchecked on each click instead of staying toggled; FTB state is
			// not changed here.
			element.IsChecked = false;
			if (FTBPressed != null)
			{
				// Raised with new event args, so listeners see no original source.
				FTBPressed(this, new RoutedEventArgs());
			}

		}

		private void DelegateClicked(object sender, MouseButtonEventArgs e)
		{
			if (Model == null)
				return;
			// Handled only when a model exists; otherwise the click keeps routing.
			e.Handled = true;
			var action = (Keyboard.Modifiers == ModifierKeys.Control) ? DelegateAction.DelegateEditing : DelegateAction.Set;
			Model.Delegate(action);
		}



	}
}
