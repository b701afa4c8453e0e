/*
 * Hosts a preview area and keeps an attached VideoSource in step with it: its screen-pixel
 * rectangle, the chosen video and audio source, indicator flags and gear colour.
 * Dependency-property callbacks forward each change into the VideoSource while one is attached,
 * and assigning VideoSource copies all current values at once. HandleVideoSelection resolves which
 * source to show; for routed outputs it asks the attached crosspoints and then the output mapping
 * cached by ProcessOutputChanged. Visibility and load changes schedule a delayed Refresh that
 * writes the rectangle through SetRect and raises OnRefresh. Measure and arrange fit the control
 * to the switcher aspect ratio unless full screen or unconstrained.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Collections.Generic;
using audio_source_enum = FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.audio_source_enum;
using video_source_enum = FrameWork.Data.Switcher.display_settings.Types.video_source_type.Types.video_source_enum;
using Framework.UI;
using FrameWork.Data.Settings;
using Components.UI.Config;
using Framework.UI.Admin.Localization;
using System.Windows.Controls;
using System.Diagnostics;
using Framework.Win32Utilities;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Security.Permissions;
using Framework.UI.Graphics;
using System.Security.AccessControl;
using Framework.UI.Video.Switcher.DisplaySettings;
using Framework.UI.Video;
using Framework.Versions;
using Framework.UI.Video.Volumetrics;
using Components.UI.Styles;

namespace Components.UI.VideoControls
{
	/// <summary>
	/// Interaction logic for OpenGLPreview.xaml
	/// </summary>
	public partial class OpenGLPreview : UserControl
	{
		#region Public Fields
		/// <summary>
		/// Minimum Rectangle size, in the scaled pixels Rectangle returns, at which a newly
		/// assigned VideoSource is put into interleaved preview mode.
		/// </summary>
		public static readonly int INTERLEAVED_PREVIEW_MIN_WIDTH = 800;
		public static readonly int INTERLEAVED_PREVIEW_MIN_HEIGHT = 600;
		/// <summary>
		/// Values for VideoType. HandleVideoSelection casts non-negative values straight to
		/// video_source_enum. The two negative values are handled differently: RoutedOutput
		/// resolves its source through the crosspoints, and HwOutput can come back from a
		/// crosspoint query to be looked up in _outputSources.
		/// </summary>
		public static readonly int VideoSourceNone = 0;
		public static readonly int VideoSourceOutput = 1;
		/// <summary>
		/// Clean feed (no outputText)
		/// </summary>
		public static readonly int VideoSourceClean = 2;
		public static readonly int VideoSourceMain = 3;
		public static readonly int VideoSourcePreview = 4;
		/// <summary>
		/// Physically connected feed (as opposed to a simulated feed)
		/// </summary>
		public static readonly int VideoSourcePhysical = 5;
		public static readonly int VideoSourceSimulated = 6;
		public static readonly int VideoSourceSimulatedClean = 9; 		public static readonly int VideoSourceWaveform = 7;		public static readonly int VideoSourceVectorscope = 8;
		public static readonly int VideoSourceRoutedOutput = -2;
		public static readonly int VideoSourceHwOutput = -3;
		private static long _cnt = 0;
		#endregion

		#region Events
		public event EventHandler OnCrosspointsAttached;
		public event EventHandler OnGearClicked;
		public event EventHandler OnRefresh;
		#endregion

		#region Public Properties
		/// <summary>
		/// True only when the control is visible, has a size above 0.01 in both directions and sits
		/// inside a Window; Rectangle and the audio slider logic depend on this.
		/// </summary>
		public bool IsPreviewEnabled
		{
			get
			{
				return this.IsVisible && this.ActualHeight > 0.01 && this.ActualWidth > 0.01 && WpfUtilities.FindVisualParent<Window>(this) != null;
			}
		}

		/// <summary>
		/// Copies the rounded Rectangle edges into VideoSource.Rect and returns true only if at
		/// least one edge differed. With no VideoSource, or with nothing changed, it writes nothing
		/// and returns false.
		/// </summary>
		public bool SetRect()
		{
			bool changed = false;
			if (VideoSource != null)
			{
				if ((VideoSource.Rect.Left != (int)(Math.Round(Rectangle.Left))) ||
					(VideoSource.Rect.Right != (int)(Math.Round(Rectangle.Right))) ||
					(VideoSource.Rect.Top != (int)(Math.Round(Rectangle.Top))) ||
					(VideoSource.Rect.Bottom != (int)(Math.Round(Rectangle.Bottom))))
				{
					changed = true;
					// The four writes run inside a change block on the rect's owner and are
					// repeated until ChangedAndSync accepts that block.
					using (var block = new RootViewModel.ChangeBlock(VideoSource.Rect.Owner))
						do
						{
							VideoSource.Rect.Left = (int)(Math.Round(Rectangle.Left));
							VideoSource.Rect.Right = (int)(Math.Round(Rectangle.Right));
							VideoSource.Rect.Top = (int)(Math.Round(Rectangle.Top));
							VideoSource.Rect.Bottom = (int)(Math.Round(Rectangle.Bottom));
						} while (!VideoSource.Rect.Owner.ChangedAndSync(block));
				}
			}
			return changed;
		}

		/// <summary>
		/// Border position and size relative to the main window, scaled by Display.PrimaryDpi / 100
		/// and rounded to whole pixels. Any exception, for example when the border is not yet in
		/// the main window's tree, gives the empty rect.
		/// </summary>
		public Rect Rectangle
		{
			get
			{
				// If we're not visible, or our actual width/height is zero, then force Rectangle coordinates to be totally out of range,
				// so that we'll just trigger a mpcommand to set the preview outside of visible range.
				if (!this.IsPreviewEnabled)
					return new Rect(0, 0, 0, 0);

				try
				{
					Point zeroPoint = new Point(0, 0);
					Point result = new Point(0, 0);

					// grab the top left corner of the border
					Border border = (Border)this.FindName("BorderForHwnd");

					// Border is not sized correctly before the visual is created.  Force the size of the preview area to be correct
					border.Width = this.ActualWidth;
					border.Height = this.ActualHeight;
					this.UpdateLayout();
					// UpdateLayout has to run first so the transform uses the border size set just
					// above.
					zeroPoint = border.TransformToVisual(Application.Current.MainWindow).Transform(new Point(0,0));

					double scale = Display.PrimaryDpi / 100.0;
					double borderX = zeroPoint.X * scale;
					double borderY = zeroPoint.Y * scale;
					double borderWidth = border.Width * scale;
					double borderHeight = border.Height * scale;

					// negative width or height causes problems; may as well set it to 0
					if (borderWidth < 0) borderWidth = 0;
					if (borderHeight < 0) borderHeight = 0;

					// Width and height are the difference of the rounded edges, so the right edge
					// equals the rounded far edge. Example with scale 1.5, X 10.3 and width 100:
					// left 15.45 rounds to 15, far edge 165.45 rounds to 165, width 150.
					return new Rect(Math.Round(borderX), Math.Round(borderY),
						Math.Round(borderX + borderWidth) - Math.Round(borderX),
						Math.Round(borderY + borderHeight) - Math.Round(borderY));
				}
				catch (Exception)
				{
					// if we can't find a parent, then return a rect denoting that we are not visible
					return new Rect(0, 0, 0, 0);
				}
			}
		}

		/// <summary>
		/// Last source reported for each output number, as (sourceType, sourceIndex), filled by
		/// ProcessOutputChanged and read when a routed output resolves to a hardware output.
		/// </summary>
		protected Dictionary<int, System.Tuple<int, int>> _outputSources = new Dictionary<int, System.Tuple<int, int>>();

		public int GearLength { get { return 34; } }

		public int AudioSliderWidth { get { return 30; } }

		public static int PreviewIndex { get; set; }
		public static int MEPreviewIndex { get; set; }
		public static int MEFollowIndex { get; set; }

		/// <summary>
		/// True when the display under the control's top-left screen point reports itself as a case
		/// display. Any failure, such as the control having no presentation source, gives false.
		/// </summary>
		public bool IsCaseDisplay
		{
			get
			{
				bool result = false;
				try
				{
					Point pt = this.PointToScreen(new Point(0, 0));
					Display d = DisplayManager.GetDisplayFromPoint(new System.Drawing.Point((int)pt.X, (int)pt.Y));

					result = d != null && d.IsCaseDisplay();
				}
				catch
				{
					result = false;
				}
				return result;
			}
		}

		/// <summary>
		/// Display under the control's top-left screen point, or null. PresentationSource is
		/// checked first because PointToScreen throws for a visual that is not connected to one.
		/// </summary>
		public Display ParentDisplay
		{
			get
			{
				Display parentDisplay = null;
				try
				{
					if (PresentationSource.FromVisual(this) != null)
					{
						Point zeroPoint = this.PointToScreen(new Point(0, 0));
						parentDisplay = DisplayManager.GetDisplayFromPoint(new System.Drawing.Point((int)zeroPoint.X, (int)zeroPoint.Y));
					}
				}
				catch
				{
					parentDisplay = null;
				}
				return parentDisplay;
			}
		}
		/// <summary>
		/// Raises OnGearClicked later through the dispatcher at Normal priority, not inside the
		/// caller's stack.
		/// </summary>
		public void TriggerGearClick()
		{
			this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate()
			{
				if (OnGearClicked != null)
					OnGearClicked(this, EventArgs.Empty);
			}));
		}
		#endregion

		#region Public Methods
		public OpenGLPreview()
		{
			InitializeComponent();
		}

		~OpenGLPreview()
		{
		}

		/// <summary>
		/// Records the new source of an output. The selection is only redone when this preview
		/// shows a hardware or routed output, because only those paths read _outputSources.
		/// </summary>
		public void ProcessOutputChanged(int outputNum, int sourceType, int sourceIndex)
		{
			_outputSources[outputNum] = new Tuple<int, int>(sourceType, sourceIndex);
			if (VideoType == VideoSourceHwOutput || VideoType == VideoSourceRoutedOutput)
			{
				this.HandleVideoSelection();
			}
		}

		/// <summary>
		/// Sets VideoSource.WindowSettings.SupportsAudioSlider on the dispatcher thread. The slider
		/// is enabled only when the iso_volume_sliders feature setting equals "true". VideoSource
		/// must be non-null when the action runs.
		/// </summary>
		public void UpdateSupportsAudioSlider(int numAudioMixerInputs)
		{
			NetUtilities.BeginInvokeIfNecessary(new Action(
				delegate()
				{
					bool shouldAudioSlider = (FrameWork.Versions.CLR.Access.Setting("/features/iso_volume_sliders").Equals("true"));

					bool isAudioAnInput = (VideoSource.AudioType == audio_source_enum.input ||
						VideoSource.AudioType == audio_source_enum.dtmfplayout ||
						VideoSource.AudioType == audio_source_enum.dtmfair ||
						VideoSource.AudioType == audio_source_enum.slin);

					bool isAudioAnOutput = (VideoSource.AudioType == audio_source_enum.monitor ||
						VideoSource.AudioType == audio_source_enum.board ||
						VideoSource.AudioType == audio_source_enum.linemon ||
						VideoSource.AudioType == audio_source_enum.mp);

					// audio source == input, we have a valid rowNum, and row is an input
					bool lineInAudio = (isAudioAnInput && VideoSource.AudioRowNum >= 0 && VideoSource.AudioRowNum < numAudioMixerInputs);

					// audio source == one of "output ones, and its type is ourput
					bool lineOutAudio = (isAudioAnOutput);

					// we are in control of this property while hosted by the OpenGLPreview
					if (shouldAudioSlider && ActualHeight >= 0)
					{
						if (lineInAudio)
						{
							VideoSource.WindowSettings.SupportsAudioSlider = WindowSettings.AudioSliderType.lineInSupported;
						}
						else if (lineOutAudio)
						{
							VideoSource.WindowSettings.SupportsAudioSlider = WindowSettings.AudioSliderType.lineOutSupported;
						}
						else
						{
							VideoSource.WindowSettings.SupportsAudioSlider = WindowSettings.AudioSliderType.notSupported;
						}
					}
					else
					{
						VideoSource.WindowSettings.SupportsAudioSlider = WindowSettings.AudioSliderType.notSupported;
					}

					return;
				}));
		}
		#endregion

		#region Protected Methods
		/// <summary>
		/// Any change of crosspoint source may change what a routed output resolves to, so the
		/// selection is redone.
		/// </summary>
		protected void OnCrosspointSourceChanged(object sender, CrosspointRowChangedSourceEventArgs e)
		{
			HandleVideoSelection();
		}

		protected void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			DelayedRefresh();
		}

		/// <summary>
		/// A Rect.Top of 0 is taken to mean the rect has not been placed yet, so a refresh is
		/// scheduled once the control is loaded and visible.
		/// </summary>
		protected void OnLoaded(object sender, RoutedEventArgs e)
		{
			if (VideoSource != null && VideoSource.Rect.Top == 0 && this.IsVisible == true)
				DelayedRefresh();
		}

		/// <summary>
		/// Writes the current rectangle even when the control is hidden, so a hidden preview
		/// receives the empty rect. OnRefresh is raised only while visible.
		/// </summary>
		private void Refresh()
		{
			SetRect();
			if (IsVisible == true)
			{
				_cnt++;
				if (OnRefresh != null)
					OnRefresh(this, EventArgs.Empty);
			}
		}
		protected DeferredAction _DelayedRefreshAction;
		/// <summary>
		/// Each call creates a new DeferredAction and defers it 500 ms. When it fires, Refresh is
		/// marshalled onto the UI thread.
		/// </summary>
		private void DelayedRefresh()
		{
			_DelayedRefreshAction = DeferredAction.Create(delegate()
			{
				NetUtilities.BeginInvokeIfNecessary(new Action(Refresh));
			});
			_DelayedRefreshAction.Defer(TimeSpan.FromMilliseconds(500));
		}
		/// <summary>
		/// The setter subscribes the new crosspoints before unsubscribing the previous ones. It
		/// redoes the selection and raises OnCrosspointsAttached on every assignment, even when the
		/// value is unchanged.
		/// </summary>
		public IHasCrosspointRows Crosspoints
		{
			get
			{
				return _Crosspoints;
			}
			set
			{
				IHasCrosspointRows prev = _Crosspoints;
				if (_Crosspoints != value)
				{
					_Crosspoints = value;
					if (_Crosspoints != null)
					{
						_Crosspoints.CrosspointSourceChanged += OnCrosspointSourceChanged;
					}
					if (prev != null)
					{
						prev.CrosspointSourceChanged -= OnCrosspointSourceChanged;
					}
				}

				HandleVideoSelection();
				if (OnCrosspointsAttached != null)
					OnCrosspointsAttached(this, EventArgs.Empty);
			}
		}
		private IHasCrosspointRows _Crosspoints;

		/// <summary>
		/// Row number of the video source. It is sent to VideoSource.VideoRowNum directly, or used
		/// as the crosspoint row to query for routed outputs.
		/// </summary>
		public int Input
		{
			get { return (int)GetValue(InputProperty); }
			set { SetValue(InputProperty, value); }
		}

		public bool ConstrainToSquare
		{
			get { return (bool)GetValue(ConstrainToSquareProperty); }
			set { SetValue(ConstrainToSquareProperty, value); }
		}

		/// <summary>
		/// When true (the default), FitToAspect trims the measured and arranged size to the aspect
		/// ratio.
		/// </summary>
		public bool ConstrainAspect
		{
			get { return (bool)GetValue(ConstrainAspectProperty); }
			set { SetValue(ConstrainAspectProperty, value); }
		}
		public static readonly DependencyProperty ConstrainAspectProperty = DependencyProperty.Register(
			"ConstrainAspect", typeof(bool), typeof(OpenGLPreview), new PropertyMetadata(true));

		public static DependencyProperty InputProperty = DependencyProperty.Register(
			"Input", typeof(int), typeof(OpenGLPreview), new PropertyMetadata(-1, new PropertyChangedCallback(OnInputChanged)));

		public static DependencyProperty ConstrainToSquareProperty = DependencyProperty.Register(
			"ConstrainToSquare", typeof(bool), typeof(OpenGLPreview), new PropertyMetadata(false));
		protected static void OnInputChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			(sender as OpenGLPreview).HandleVideoSelection();
		}

		/// <summary>
		/// Audio row forwarded to VideoSource.AudioRowNum. It defaults to -1, which fails the row
		/// range check in UpdateSupportsAudioSlider.
		/// </summary>
		public static readonly DependencyProperty AudioInputProperty =
			DependencyProperty.Register("AudioInput", typeof(int), typeof(OpenGLPreview), new UIPropertyMetadata(-1, new PropertyChangedCallback(OnAudioInputChanged)));
		protected static void OnAudioInputChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			OpenGLPreview p = sender as OpenGLPreview;
			if (p.VideoSource != null)
			{
				p.VideoSource.AudioRowNum = p.AudioInput;
			}
		}

		public int AudioInput
		{
			get { return (int)GetValue(AudioInputProperty); }
			set { SetValue(AudioInputProperty, value); }
		}

		public static readonly DependencyProperty IsFullScreenProperty =
			DependencyProperty.Register("IsFullScreen", typeof(bool), typeof(OpenGLPreview), new UIPropertyMetadata(false));
		public bool IsFullScreen
		{
			get { return (bool)GetValue(IsFullScreenProperty); }
			set { SetValue(IsFullScreenProperty, value); }
		}

		/// <summary>
		/// On assignment of a new non-null source, the current Input, VideoType, audio and
		/// indicator values are pushed into it, and a refresh is scheduled to place its rect.
		/// Setting null clears any bindings on Input and AudioInput. Either way the gear colour is
		/// recomputed, which does nothing when the source is null.
		/// </summary>
		public VideoSource VideoSource
		{
			get
			{
				return _VideoSource;
			}
			set
			{
				if (value != null && _VideoSource == value)
				{
					Debugger.Break();
				}
				if (_VideoSource != value)
				{
					_VideoSource = value;
					if (_VideoSource != null)
					{
						// With a 4:3 switcher aspect ratio, the 4:3 safe area overlay is turned
						// off.
						if (SwitcherProperties.AspectRatioX == 4 && SwitcherProperties.AspectRatioY == 3)
						{
							_VideoSource.WindowSettings.SafeArea43 = false;
						}
						// Interleaved mode is decided once, from the Rectangle at assignment time.
						// It is not updated on later resizes.
						_VideoSource.WindowSettings.InterleavedPreviewMode = (Rectangle.Width >= INTERLEAVED_PREVIEW_MIN_WIDTH && Rectangle.Height >= INTERLEAVED_PREVIEW_MIN_HEIGHT);
						this.HandleVideoSelection();
						_VideoSource.AudioRowNum = AudioInput;
						_VideoSource.AudioType = AudioType;
						_VideoSource.WindowSettings.IsSourceOnProgram = ShowProgramIndicator;
						_VideoSource.WindowSettings.IsSourceOnPreview = ShowPreviewIndicator;
						_VideoSource.WindowSettings.Delegate = ShowBlueBorder;
						DelayedRefresh();
					}
					else
					{
						BindingOperations.ClearBinding(this, InputProperty);
						BindingOperations.ClearBinding(this, AudioInputProperty);
					}
					UpdateGearColor();
				}
			}
		}
		private VideoSource _VideoSource;

		public audio_source_enum AudioType
		{
			get { return (audio_source_enum)GetValue(AudioTypeProperty); }
			set { SetValue(AudioTypeProperty, value); }
		}

		public static readonly DependencyProperty AudioTypeProperty =
			DependencyProperty.Register("AudioType", typeof(audio_source_enum), typeof(OpenGLPreview), new UIPropertyMetadata(default(audio_source_enum), new PropertyChangedCallback(OnAudioTypeChanged)));
		protected static void OnAudioTypeChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			OpenGLPreview p = sender as OpenGLPreview;
			if (p.VideoSource != null)
			{
				p.VideoSource.AudioType = p.AudioType;
			}
		}

		public int VideoType
		{
			get { return (int)GetValue(VideoTypeProperty); }
			set { SetValue(VideoTypeProperty, value); }
		}

		/// <summary>
		/// The default of 0 equals VideoSourceNone, so a preview with no VideoType set selects the
		/// none source.
		/// </summary>
		public static readonly DependencyProperty VideoTypeProperty =
			DependencyProperty.Register("VideoType", typeof(int), typeof(OpenGLPreview), new UIPropertyMetadata(0, new PropertyChangedCallback(OnVideoTypeChanged)));
		protected static void OnVideoTypeChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			(sender as OpenGLPreview).HandleVideoSelection();
		}

		public static readonly DependencyProperty ShowProgramIndicatorProperty =
			DependencyProperty.Register("ShowProgramIndicator", typeof(bool), typeof(OpenGLPreview), new UIPropertyMetadata(false, new PropertyChangedCallback(OnShowProgramIndicatorChanged)));
		protected static void OnShowProgramIndicatorChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			OpenGLPreview p = sender as OpenGLPreview;
			if (p.VideoSource != null)
			{
				p.VideoSource.WindowSettings.IsSourceOnProgram = p.ShowProgramIndicator;
			}
		}

		public static readonly DependencyProperty ShowPreviewIndicatorProperty =
			DependencyProperty.Register("ShowPreviewIndicator", typeof(bool), typeof(OpenGLPreview), new UIPropertyMetadata(false, new PropertyChangedCallback(OnShowPreviewIndicatorChanged)));
		protected static void OnShowPreviewIndicatorChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			OpenGLPreview p = sender as OpenGLPreview;
			if (p.VideoSource != null)
			{
				p.VideoSource.WindowSettings.IsSourceOnPreview = p.ShowPreviewIndicator;
			}
		}

		/// <summary>
		/// ShowBlueBorder is stored in WindowSettings.Delegate.
		/// </summary>
		public static readonly DependencyProperty ShowBlueBorderProperty =
			DependencyProperty.Register("ShowBlueBorder", typeof(bool), typeof(OpenGLPreview), new UIPropertyMetadata(false, new PropertyChangedCallback(OnBlueBorderChanged)));
		protected static void OnBlueBorderChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			OpenGLPreview p = sender as OpenGLPreview;
			if (p.VideoSource != null)
			{
				p.VideoSource.WindowSettings.Delegate = p.ShowBlueBorder;
			}
		}

		public bool ShowProgramIndicator
		{
			get { return (bool)GetValue(ShowProgramIndicatorProperty); }
			set { SetValue(ShowProgramIndicatorProperty, value); }
		}

		public bool ShowPreviewIndicator
		{
			get { return (bool)GetValue(ShowPreviewIndicatorProperty); }
			set { SetValue(ShowPreviewIndicatorProperty, value); }
		}

		public bool ShowBlueBorder
		{
			get { return (bool)GetValue(ShowBlueBorderProperty); }
			set { SetValue(ShowBlueBorderProperty, value); }
		}

		/// <summary>
		/// All four gear flags share OnGearPropertyChanged, so a change to any of them recomputes
		/// the single gear colour.
		/// </summary>
		public static readonly DependencyProperty IsPositioningEnabledProperty =
			DependencyProperty.Register("IsPositioningEnabled", typeof(bool), typeof(OpenGLPreview), new UIPropertyMetadata(false, new PropertyChangedCallback(OnGearPropertyChanged)));

		public static readonly DependencyProperty IsAutomationEnabledProperty =
			DependencyProperty.Register("IsAutomationEnabled", typeof(bool), typeof(OpenGLPreview), new PropertyMetadata(false, new PropertyChangedCallback(OnGearPropertyChanged)));

		public static readonly DependencyProperty IsMatteOrCropEnabledProperty =
			DependencyProperty.Register("IsMatteOrCropEnabled", typeof(bool), typeof(OpenGLPreview), new PropertyMetadata(false, new PropertyChangedCallback(OnGearPropertyChanged)));

		public static readonly DependencyProperty IsProcampEnabledProperty =
			DependencyProperty.Register("IsProcampEnabled", typeof(bool), typeof(OpenGLPreview), new PropertyMetadata(false, new PropertyChangedCallback(OnGearPropertyChanged)));

		public bool IsPositioningEnabled
		{
			get { return (bool)GetValue(IsPositioningEnabledProperty); }
			set { SetValue(IsPositioningEnabledProperty, value); }
		}

		public bool IsAutomationEnabled
		{
			get { return (bool)GetValue(IsAutomationEnabledProperty); }
			set { SetValue(IsAutomationEnabledProperty, value); }
		}

		public bool IsMatteOrCropEnabled
		{
			get { return (bool)GetValue(IsMatteOrCropEnabledProperty); }
			set { SetValue(IsMatteOrCropEnabledProperty, value); }
		}

		public bool IsProcampEnabled
		{
			get { return (bool)GetValue(IsProcampEnabledProperty); }
			set { SetValue(IsProcampEnabledProperty, value); }
		}

		/// <summary>
		/// Picks one gear colour by priority: automation, then matte or crop, then procamp, then
		/// positioning, and white when none is set. Components are divided by 255 into the 0-1
		/// range, so 51 becomes 0.2 and 255 becomes 1.0.
		/// </summary>
		private void UpdateGearColor()
		{
			if (VideoSource == null)
				return;
			// As in SetRect, the writes are repeated inside a change block until the owner's
			// ChangedAndSync accepts it.
			using (var block = new RootViewModel.ChangeBlock(this.VideoSource.Owner))
				do
				{
					int r = 255, g = 255, b = 255;
					if (IsAutomationEnabled == true)
					{
						r = 51;
						g = 161;
						b = 181;
					}
					else if (IsMatteOrCropEnabled == true)
					{
						r = 71;
						g = 159;
						b = 32;
					}
					else if (IsProcampEnabled == true)
					{
						r = 200;
						g = 195;
						b = 27;
					}
					else if (IsPositioningEnabled == true)
					{
						r = 1;
						g = 108;
						b = 200;
					}

					VideoSource.WindowSettings.GearColor.Red = r / 255.0f;
					VideoSource.WindowSettings.GearColor.Green = g / 255.0f;
					VideoSource.WindowSettings.GearColor.Blue = b / 255.0f;
				} while (!VideoSource.Owner.ChangedAndSync(block));

		}

		protected static void OnGearPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			(sender as OpenGLPreview).UpdateGearColor();
		}
		#endregion

		/// <summary>
		/// Resolves VideoType and Input into VideoSource.VideoType and VideoRowNum. Only
		/// VideoSourceRoutedOutput takes the crosspoint path; every other value, including
		/// HwOutput, is cast and used as given.
		/// </summary>
		public void HandleVideoSelection()
		{
			if (VideoSource == null)
				return;

			if (VideoType == VideoSourceRoutedOutput)
			{
				if(_Crosspoints == null)
				{
					VideoSource.VideoType = video_source_enum.none;
					VideoSource.VideoRowNum = 0;
				}
				else
				{
					int type;
					int row;
					// Example: the crosspoint for Input reports type -3 (HwOutput) on row 2, and
					// _outputSources[2] holds (1, 5), so the source becomes type 1, row 5. If no
					// entry exists, or its type is negative, the crosspoint result itself is used
					// only when its type is non-negative. Otherwise the source falls back to none,
					// row 0.
					_Crosspoints.GetCrosspointSource(Input, out type, out row);
					if (type == VideoSourceHwOutput && _outputSources.ContainsKey(row) && _outputSources[row].Item1 >= 0)
					{
						VideoSource.VideoType = (video_source_enum)_outputSources[row].Item1;
						VideoSource.VideoRowNum = _outputSources[row].Item2;
					}
					else if(type >= 0)
					{
						VideoSource.VideoType = (video_source_enum)type;
						VideoSource.VideoRowNum = row;
					}
					else
					{
						VideoSource.VideoType = video_source_enum.none;
						VideoSource.VideoRowNum = 0;
					}
				}
			}
			else
			{
				VideoSource.VideoType = (video_source_enum)VideoType;
				VideoSource.VideoRowNum = Input;
			}
		}

		#region Layout
		/// <summary>
		/// An infinite constraint goes to the base measure, because fitting to it would return an
		/// infinite size, which WPF measure does not allow.
		/// </summary>
		protected override Size MeasureOverride(Size constraint)
		{
			bool unbounded = double.IsInfinity(constraint.Width) || double.IsInfinity(constraint.Height);
			if (IsFullScreen || !ConstrainAspect || unbounded)
				return base.MeasureOverride(constraint);

			return FitToAspect(constraint);
		}

		/// <summary>
		/// The base arranges the children within the fitted size, and its result is returned as the
		/// final size.
		/// </summary>
		protected override Size ArrangeOverride(Size constraint)
		{
			if (IsFullScreen || !ConstrainAspect)
				return base.ArrangeOverride(constraint);

			return base.ArrangeOverride(FitToAspect(constraint));
		}

		/// <summary>
		/// Shrinks one dimension so that width / height matches the aspect. Example at 16:9:
		/// 1920x1200 becomes 1920x1080, and 1000x400 becomes about 711x400. The height is rounded
		/// up, while the width is left fractional.
		/// </summary>
		private Size FitToAspect(Size available)
		{
			// fall back to 16:9 when the switcher reports no usable aspect ratio
			double aspect = SwitcherProperties.AspectRatioDouble;
			if (aspect <= 0)
				aspect = 16.0 / 9.0;
			if (ConstrainToSquare)
				aspect = 1.0;

			Size fitted = available;
			if (fitted.Height > fitted.Width / aspect)
				fitted.Height = Math.Ceiling(fitted.Width / aspect);
			else if (fitted.Width > fitted.Height * aspect)
				fitted.Width = fitted.Height * aspect;
			return fitted;
		}
		#endregion
	}
}
