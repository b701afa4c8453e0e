/*
 * A WPF user control for one transition preset that shows an add button, a tooltip and an optional
 * icon, and keeps most of its values on the _preset object. Setting Path runs DP_PathChanged,
 * which calls SetPath to store the path on _preset and rebuild the tooltip. Setting IsFade or
 * IsCut to true clears Path, which in turn relabels the tooltip, and both setters recompute the
 * add button's visibility with ShowAddButton. The first render with ShowPlusButton on schedules a
 * one-time setup that wires the add button click to the bubbling Set event and adds mouse enter
 * and leave opacity triggers. Setting IsSelected to true raises the plain Selected event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Components.UI.Styles;
using Framework.UI;
using System.IO;
using Framework.UI.Localization;

namespace Components.UI.VideoControls
{
	public partial class Onyx_TransitionPreset : UserControl, INotifyPropertyChanged
	{
		/// <summary>
		/// Handlers are stored through AddHandler, so an ancestor can also listen for this routed
		/// event as it bubbles up.
		/// </summary>
		public event RoutedEventHandler Set
		{
			add { AddHandler(SetEvent, value); }
			remove { RemoveHandler(SetEvent, value); }
		}
		
		public event RoutedEventHandler Clear
		{
			add { AddHandler(ClearEvent, value); }
			remove { RemoveHandler(ClearEvent, value); }
		}

		public static RoutedEvent SetEvent = EventManager.RegisterRoutedEvent(
		"Set", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Onyx_TransitionPreset));

		public static RoutedEvent ClearEvent = EventManager.RegisterRoutedEvent(
		"Clear", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Onyx_TransitionPreset));

		/// <summary>
		/// The callback runs only when the value actually changes, so assigning the current Path
		/// again leaves the tooltip as it is.
		/// </summary>
		public static readonly DependencyProperty PathProperty =
		DependencyProperty.Register("Path", typeof(string), typeof(Onyx_TransitionPreset), new PropertyMetadata(
			DP_PathChanged));
		/// <summary>
		/// OnIsSelectedChanged raises Selected only when this becomes true.
		/// </summary>
		public static readonly DependencyProperty IsSelectedProperty =
		DependencyProperty.Register("IsSelected", typeof(bool), typeof(Onyx_TransitionPreset), new UIPropertyMetadata(
			false, OnIsSelectedChanged));
		public static readonly DependencyProperty WasLastSelectedProperty =
		DependencyProperty.Register("WasLastSelected", typeof(bool), typeof(Onyx_TransitionPreset), new UIPropertyMetadata(
			false));
        public static readonly DependencyProperty IsLoadingProperty =
        DependencyProperty.Register("IsLoading", typeof(bool), typeof(Onyx_TransitionPreset), new UIPropertyMetadata(
            false));

        public static readonly DependencyProperty TitleProperty =
        DependencyProperty.Register("Title",typeof(string),typeof(Onyx_TransitionPreset),new PropertyMetadata(""));

        public static readonly DependencyProperty ShowTitleProperty =
        DependencyProperty.Register("ShowTitle", typeof(bool), typeof(Onyx_TransitionPreset), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowPlusButtonProperty =
        DependencyProperty.Register("ShowPlusButton", typeof(bool), typeof(Onyx_TransitionPreset), new PropertyMetadata(true));
        
        public static readonly DependencyProperty AllowDimOffProperty =
        DependencyProperty.Register("AllowDimOff", typeof(bool), typeof(Onyx_TransitionPreset), new PropertyMetadata(true));

		private bool _isReverse;
		/// <summary>
		/// Cleared only once setup is scheduled. While ShowPlusButton is false it stays true, so a
		/// later render after the button is turned on can still run the setup.
		/// </summary>
		private bool _firstRender = true;
		private bool _showAddButton = true;

        public Onyx_TransitionPreset()
		{
			this.InitializeComponent();
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			base.OnRender(drawingContext);
			// Setup runs at most once per control, which keeps the click handler and triggers from
			// being added twice.
			if (!_firstRender || ShowPlusButton == false)
				return;

			_firstRender = false;
			// The setup is handed to DeferredAction with a 200 ms delay and does not run inside
			// the render pass.
			DeferredAction.Create(() =>
				{
					// add button
					Add_Button.Click += Add_Button_Click;
					
					// The single key frame at 0 ms sets opacity to 1 at once. The 10 000 ms
					// duration only sets how long the timeline runs.
					var aioN = new DoubleAnimationUsingKeyFrames();
					aioN.BeginTime = TimeSpan.FromMilliseconds(0);
					aioN.Duration = TimeSpan.FromMilliseconds(10000);

					DoubleKeyFrame YEAHIT = new SplineDoubleKeyFrame();
					YEAHIT.KeyTime = TimeSpan.FromMilliseconds(0);
					YEAHIT.Value = 1;
					aioN.KeyFrames.Add(YEAHIT);

					// The names "Add_Button" and "border" are resolved in this control's name
					// scope when the storyboard begins.
					Storyboard.SetTargetName(aioN, "Add_Button");
					Storyboard.SetTargetProperty(aioN, new PropertyPath("(UIElement.Opacity)"));

					var aioN2 = new DoubleAnimationUsingKeyFrames();
					aioN2.BeginTime = TimeSpan.FromMilliseconds(0);
					aioN2.Duration = TimeSpan.FromMilliseconds(10000);

					DoubleKeyFrame YEAHIT2 = new SplineDoubleKeyFrame();
					YEAHIT2.KeyTime = TimeSpan.FromMilliseconds(0);
					YEAHIT2.Value = 1;
					aioN2.KeyFrames.Add(YEAHIT2);

					Storyboard.SetTargetName(aioN2, "border");
					Storyboard.SetTargetProperty(aioN2, new PropertyPath("(UIElement.Opacity)"));

					var oBoy = new Storyboard();
					oBoy.Children.Add(aioN);
					oBoy.Children.Add(aioN2);

					// On mouse enter, the add button and border both go to opacity 1.
					var eventTrigger = new EventTrigger(Mouse.MouseEnterEvent);
					eventTrigger.Actions.Add(new BeginStoryboard() { Storyboard = oBoy });
					Triggers.Add(eventTrigger);




					// This mirrors the enter storyboard: on mouse leave, the same two elements
					// drop to opacity 0.
					var ooN = new DoubleAnimationUsingKeyFrames();
					ooN.BeginTime = TimeSpan.FromMilliseconds(0);
					ooN.Duration = TimeSpan.FromMilliseconds(10000);

					DoubleKeyFrame YEAHMISS = new SplineDoubleKeyFrame();
					YEAHMISS.KeyTime = TimeSpan.FromMilliseconds(0);
					YEAHMISS.Value = 0;
					ooN.KeyFrames.Add(YEAHMISS);

					Storyboard.SetTargetName(ooN, "Add_Button");
					Storyboard.SetTargetProperty(ooN, new PropertyPath("(UIElement.Opacity)"));

					var ooN2 = new DoubleAnimationUsingKeyFrames();
					ooN2.BeginTime = TimeSpan.FromMilliseconds(0);
					ooN2.Duration = TimeSpan.FromMilliseconds(10000);

					DoubleKeyFrame YEAHMISS2 = new SplineDoubleKeyFrame();
					YEAHMISS2.KeyTime = TimeSpan.FromMilliseconds(0);
					YEAHMISS2.Value = 0;
					ooN2.KeyFrames.Add(YEAHMISS2);

					Storyboard.SetTargetName(ooN2, "border");
					Storyboard.SetTargetProperty(ooN2, new PropertyPath("(UIElement.Opacity)"));

					var oBy = new Storyboard();
					oBy.Children.Add(ooN);
					oBy.Children.Add(ooN2);

					var eventTrigger2 = new EventTrigger(Mouse.MouseLeaveEvent);
					eventTrigger2.Actions.Add(new BeginStoryboard() { Storyboard = oBy });
					Triggers.Add(eventTrigger2);
				}).Defer(TimeSpan.FromMilliseconds(200));
		}

		/// <summary>
		/// The button is visible only if this is true and neither IsFade nor IsCut is set. For
		/// example, true with IsCut set gives Collapsed.
		/// </summary>
		public bool ShowAddButton
		{
			get
			{
				return _showAddButton;
			}
			set
			{
				_showAddButton = value;
                Add_Button.Visibility = value && !IsFade && !IsCut ? Visibility.Visible : Visibility.Collapsed;
			}
		}

		/// <summary>
		/// The value is read from and written to _preset, and only this class can set it.
		/// </summary>
		public ImageSource ThumbnailSource
		{
			get { return _preset.ThumbnailSource; }
			private set { _preset.ThumbnailSource = value; }
		}

		public bool WasLastSelected
		{
			get { return (bool)GetValue(WasLastSelectedProperty); }
			set { SetValue(WasLastSelectedProperty, value); }
		}

		public bool IsSelected
		{
			get { return (bool)GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}

		public bool IsFade
		{
			get { return _preset.IsFade; }
            set 
            { 
                // _preset.IsFade is set before Path is cleared, so SetPath, run by the Path
                // change, sees the new state.
                _preset.IsFade = value;

                if (value == true)
                {
                    Path = "";
                }

                // Here visibility depends only on ShowAddButton and the new value.
                Add_Button.Visibility = ShowAddButton && value == false ? Visibility.Visible : Visibility.Collapsed;
            }
		}

		public bool IsCut
		{
            get { return _preset.IsCut; }
            set 
            { 
                // IsCut is updated before Path is cleared because SetPath picks the "Cut" label by
                // reading IsCut. If Path is already "", no change fires and the tooltip keeps its
                // old label.
                _preset.IsCut = value;

                if (value == true)
                {
                    Path = "";
                }

                Add_Button.Visibility = ShowAddButton && !IsFade && value == false ? Visibility.Visible : Visibility.Collapsed; 
            }
		}

		public bool IsReversed
		{
			get 
			{
                return _isReverse;
			}
			set
			{
                // While IsFade is set, any value stores false. For example, with IsFade true,
                // setting this to true still reads back false. It is not re-evaluated when IsFade
                // changes later.
                if (IsFade)
                {
                    _isReverse = false;
                }
                else
                {
                    _isReverse = value;
                }
			}
		}

		public bool IsPingPong { get; set; }

		/// <summary>
		/// This is the file name of Path without its extension. For example, a path ending in
		/// Wipe.xml gives Wipe.
		/// </summary>
		public string TransitionName { get { return System.IO.Path.GetFileNameWithoutExtension(Path); } }

        public bool IsLoading { get { return (bool)GetValue(IsLoadingProperty); } set { SetValue(IsLoadingProperty, value); } }

		public bool HasAudio { get { return _preset.HasAudio; } set { _preset.HasAudio = value; } }

		public string AudioPathFwd { get { return _preset.AudioPathFwd; } set { _preset.AudioPathFwd = value; } }

		public string AudioPathRev { get { return _preset.AudioPathRev; } set { _preset.AudioPathRev = value; } }

		public double Duration { get { return _preset.Duration; } set { _preset.Duration = value; } }

		public event EventHandler Selected;
		public string Path { get { return (string)GetValue(PathProperty); } set { SetValue(PathProperty, value); } }

		/// <summary>
		/// Called only from DP_PathChanged. It stores the path on _preset and replaces the tooltip
		/// each time.
		/// </summary>
		private void SetPath(string value)
		{
			_preset.Path = value;

			string content = System.IO.Path.GetFileNameWithoutExtension(_preset.Path);

			ToolTip tool;
			// An empty or null file name, such as after IsFade or IsCut cleared Path, shows a
			// localized "Cut" or "Fade" label chosen by IsCut. Otherwise the tooltip shows the
			// file name.
			if (string.IsNullOrEmpty(content))
			{
				tool = new SafeToolTip
				{
					Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom,
					PlacementTarget = this,
                    Content = IsCut ? LocalizedString.GetStringResource("Cut") : LocalizedString.GetStringResource("Fade"),
				};
			}
			else
			{
				tool = new SafeToolTip
				{
					Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom,
					PlacementTarget = this,
					Content = content,
				};
			}

			// The tooltip closes itself as soon as the pointer moves onto it.
			tool.MouseEnter += (sender, args) =>
			{
				var s = sender as ToolTip;
				s.IsOpen = false;
			};

			this.ToolTip = tool;
		}

		public bool ShowTitle
		{
			get { return (bool)GetValue(ShowTitleProperty); }
			set { SetValue(ShowTitleProperty, value); }
		}

        public bool ShowPlusButton
        {
            get { return (bool)GetValue(ShowPlusButtonProperty); }
            set { SetValue(ShowPlusButtonProperty, value); }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public bool AllowDimOff
        {
            get { return (bool)GetValue(AllowDimOffProperty); }
            set { SetValue(AllowDimOffProperty, value); }
        }

		/// <summary>
		/// Setting this to false raises nothing. The handler is read from the field at the moment
		/// of raising.
		/// </summary>
		protected static void OnIsSelectedChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			var item = o as Onyx_TransitionPreset;
			if (item.IsSelected)
			{
				if (item.Selected != null)
					item.Selected(item, EventArgs.Empty);
			}
		}

		#region Property Changed

		public event PropertyChangedEventHandler PropertyChanged;

		// Create the OnPropertyChanged method to raise the event
		protected virtual void OnPropertyChanged(string propertyName)
		{
			// The handler is copied to a local first, so an unsubscribe between the null check and
			// the call cannot leave a null to invoke.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion

		/// <summary>
		/// Wired up by the deferred setup in OnRender. It raises SetEvent from this control so the
		/// event bubbles to ancestors.
		/// </summary>
		private void Add_Button_Click(object sender, RoutedEventArgs e)
		{
			RaiseEvent(new RoutedEventArgs(SetEvent));
		}

		/// <summary>
		/// This static callback forwards the new Path value to the instance that changed.
		/// </summary>
		private static void DP_PathChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var ctrl = sender as Onyx_TransitionPreset;
			ctrl.SetPath((string)e.NewValue);
		}

        private System.Windows.UIElement _icon;
        public System.Windows.UIElement Icon
        {
            get { return _icon; }
            set
            {
                // Returning early on the same value keeps one element from being added to
                // rootPanel twice.
                if (_icon == value)
                    return;
                // The old icon is removed before the new one is added, so rootPanel holds at most
                // one icon set through this property. Null removes the current icon.
                if (_icon != null)
                    this.rootPanel.Children.Remove(_icon);
                _icon = value;
                if (value != null)
                    this.rootPanel.Children.Add(value);
            }
        }

	}
}
