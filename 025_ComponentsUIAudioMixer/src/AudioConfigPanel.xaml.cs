/*
 * A WPF panel for configuring one audio input stream of a mixer. Dependency properties hold the
 * mixer, the stream (which becomes LayoutRoot's DataContext) and the external input and output
 * source controllers. Feature settings, read once in the constructor, show or hide parts of the
 * layout. The follow combo and the stream's FollowSources collection are synced both ways, and
 * each direction detaches the other direction's handler while it writes so that changes don't echo
 * back. Source, format and destination choices are not applied here but sent as macro shortcuts
 * named after the stream id, and a dispatcher timer redraws the gain faders.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Threading;

using FrameWork.Versions.CLR;
using Framework.UI.Video;

using Components.UI.Controls;
using Components.UI.Switcher;
using Components.UI.AudioMixer;
using Components.UI.Ext.Controls;
using Components.UI.Macros;
using Components.UI.Services;
using Components.UI.Services.Helpers;
using Components.UI.Services.Interfaces.Constants;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Switcher.Interfaces.Entities;
using Components.UI.Ext.Controls.Models;
using Components.UI.Switcher.Entities;
using Components.UI.Styles;

using Components.UI.Shortcuts;
using Components.UI.WindowedControls;
using Components.UI.Ext;

namespace Components.UI.AudioMixer
{
  public partial class AudioConfigPanel : UserControl
	{
		/// <summary>
		/// Raised by OnCloseClicked, with the clicked element as sender.
		/// </summary>
		public event EventHandler RequestClose;

		public AudioConfigPanel()
		{
			// Mask gets a fresh model before InitializeComponent builds the XAML tree.
			Mask = new MaskedViewModel2d();

			this.InitializeComponent();
			// OnAudioStreamChanged overwrites this DataContext every time AudioStream is assigned.
			LayoutRoot.DataContext = AudioStream;

			// 33 ms gives roughly 30 ticks per second; the timer starts here and keeps ticking for
			// the panel's lifetime, while OnTick only redraws when the panel is visible.
			_RenderTimer = new DispatcherTimer();
			_RenderTimer.Interval = TimeSpan.FromMilliseconds(33);
			_RenderTimer.Tick += OnTick;
			_RenderTimer.Start();

			
			// Settings are compared as exact strings: the external output appears only on "true",
			// while the parts below are hidden only on "false", so any other value keeps their
			// XAML visibility.
			if (Access.Setting("/features/audio_inputs_out_to_ext").Equals("true"))
			{
				ExtOutputContainer.Visibility = Visibility.Visible;
			}
			
			if (Access.Setting("/features/audiomixer_gain_knobs").Equals("false"))
			{
				GainKnobsGrid.Visibility = Visibility.Collapsed;
			}
			
			// Setting audio_automation to "false" collapses both the focus-macros stack and the
			// automation info.
			if (Access.Setting("/features/audio_automation").Equals("false"))
			{
				FocusMacrosStack.Visibility = Visibility.Collapsed;
			}
			if (Access.Setting("/features/audio_automation").Equals("false"))
			{
				AutomationInfo.Visibility = Visibility.Collapsed;
			}
		}

		public MaskedViewModel2d Mask
		{
			get { return (MaskedViewModel2d)GetValue(MaskProperty); }
			set { SetValue(MaskProperty, value); }
		}

		public static readonly DependencyProperty MaskProperty = DependencyProperty.Register("Mask", typeof(MaskedViewModel2d), typeof(AudioConfigPanel), new PropertyMetadata(null));

		public AudioMixer4 AudioMixer
		{
			get { return (AudioMixer4)GetValue(AudioMixerProperty); }
			set { SetValue(AudioMixerProperty, value); }
		}

		/// <summary>
		/// Every mixer assignment runs OnAudioMixerChanged, which rebuilds the follow combo.
		/// </summary>
		public static readonly DependencyProperty AudioMixerProperty = DependencyProperty.Register("AudioMixer", typeof(AudioMixer4), typeof(AudioConfigPanel), new PropertyMetadata(null, OnAudioMixerChanged));

		public InputStream AudioStream
		{
			get { return (InputStream)GetValue(AudioStreamProperty); }
			set { SetValue(AudioStreamProperty, value); }
		}

		public static readonly DependencyProperty AudioStreamProperty = DependencyProperty.Register("AudioStream", typeof(InputStream), typeof(AudioConfigPanel), new PropertyMetadata(null, OnAudioStreamChanged));

		public ExternalInputSourceController InputSourceController
		{
			get { return (ExternalInputSourceController)GetValue(InputSourceControllerProperty); }
			set { SetValue(InputSourceControllerProperty, value); }
		}

		/// <summary>
		/// The two controllers have no change callback; the gain and routing handlers read them on
		/// demand and dereference them without a null check.
		/// </summary>
		public static readonly DependencyProperty InputSourceControllerProperty = DependencyProperty.Register("InputSourceController", typeof(ExternalInputSourceController), typeof(AudioConfigPanel), new UIPropertyMetadata(null));

		public ExternalOutputSourceController OutputSourceController
		{
			get { return (ExternalOutputSourceController)GetValue(OutputSourceControllerProperty); }
			set { SetValue(OutputSourceControllerProperty, value); }
		}

		public static readonly DependencyProperty OutputSourceControllerProperty = DependencyProperty.Register("OutputSourceController", typeof(ExternalOutputSourceController), typeof(AudioConfigPanel), new UIPropertyMetadata(null));

		/// <summary>
		/// Moves the CollectionChanged subscription from the old stream's FollowSources to the new
		/// one, so only the current stream updates the combo, then rebinds LayoutRoot and refreshes
		/// the checks; with a null stream the DataContext becomes null and the refresh does
		/// nothing.
		/// </summary>
		public static void OnAudioStreamChanged(object sender, DependencyPropertyChangedEventArgs args)
		{
			if (args.OldValue is InputStream)
			{
				(args.OldValue as InputStream).FollowSources.CollectionChanged -= (sender as AudioConfigPanel).OnFollowSourcesChanged;
			}

			if (args.NewValue is InputStream)
			{
				(args.NewValue as InputStream).FollowSources.CollectionChanged += (sender as AudioConfigPanel).OnFollowSourcesChanged;
			}

			(sender as AudioConfigPanel).LayoutRoot.DataContext = args.NewValue;
			(sender as AudioConfigPanel).UpdateFollowUiFromDataContext();
		}

		public static void OnAudioMixerChanged(object sender, DependencyPropertyChangedEventArgs args)
		{
			var config = sender as AudioConfigPanel;

			// AudioMixer already holds the new value here, so it is the new mixer's
			// ConfigDataContext that gets cleared.
			if (config.AudioMixer != null)
				config.AudioMixer.ConfigDataContext = null;

			config.InitFollowCombo();
		}

		/// <summary>
		/// Keeps the selected tab if it is visible; otherwise selects the first visible tab, and
		/// leaves the selection unchanged if no tab is visible.
		/// </summary>
		protected void OnLoaded(object sender, RoutedEventArgs args)
		{
			if (TheTabControl.SelectedItem is FrameworkElement)
			{
				if ((TheTabControl.SelectedItem as FrameworkElement).Visibility == Visibility.Visible)
					return;
			}

			foreach (TabItem item in TheTabControl.Items)
			{
				if (item.Visibility == Visibility.Visible)
				{
					TheTabControl.SelectedItem = item;
					break;
				}
			}
		}

		protected void OnGainDefaultsResetClick(object sender, RoutedEventArgs args)
		{
			// If the current external audio input can restore its own gain defaults it does so;
			// otherwise the two knobs are zeroed. The stream's gain defaults are restored in every
			// case, even when no external source model is current.
			if (InputSourceController.CurrentExternalSource is ExternalSourceModel)
			{
				var currentSource = (ExternalSourceModel)InputSourceController.CurrentExternalSource;
				if (currentSource.CurrentAudioInput is Framework.UI.Video.External.AudioInput)
					((Framework.UI.Video.External.AudioInput)currentSource.CurrentAudioInput).RestoreGainDefaults();
				else
				{
					GainKnob1.Value = 0;
					GainKnob2.Value = 0;
				}
			}

			AudioStream.RestoreGainDefaults();
		}

		private void InitFollowCombo()
		{
			if (AudioMixer == null)
				return;

			// Detached while filling so rebuilding the items cannot rewrite FollowSources.
			FollowCombo.ChecksChanged -= OnFollowChecksChanged;

			SourceHelper.FillHierarchicalComboWithSources(FollowCombo.Combo,
			  (ISource source) =>
			  {
				  var result = new SourceHelper.FillResult();

				  if (source is IColumn)
				  {
					// && binds tighter than ||, so delay-buffer columns are always dropped and
					// frame-buffer columns only when Versioning lacks frame buffer support;
					// non-column sources are dropped below.
					if (!Versioning.Supports_FrameBuffers && ((Column)source).Type == ColumnType.kFrameBuffer || ((Column)source).Type == ColumnType.kDelayBuffer)
					{
					  result.Ignore = true;
					}
				  }
				  else
				  {
					result.Ignore = true;
				  }

				  return result;
			  },
			  (ISourceCategory category) =>
			  {
				  // True only for categories tagged as the delay-buffer column type.
				  if (category.Tag is ColumnType)
					  return (ColumnType)category.Tag == ColumnType.kDelayBuffer;
				  return false;
			  },
			  (ISource source) =>
			  {
				  var result = new Dictionary<DependencyProperty, Binding>();
				  // For a column with Id 3 the path is "ColumnList[3].CustomLongName", so the item
				  // header follows renames made in the mixer's column list.
				  var headerBinding = new Binding("ColumnList[" + ((Column)source).Id + "].CustomLongName");
				  headerBinding.Source = AudioMixer.ColumnListSource;
				  result.Add(HeaderedItemsControl.HeaderProperty, headerBinding);

				  return result;
			  });

			FollowCombo.ChecksChanged += OnFollowChecksChanged;
		}

		private void OnFollowSourcesChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			UpdateFollowUiFromDataContext();
		}

		/// <summary>
		/// Rebuilds FollowSources from the checked items. Its own listener is detached first so
		/// Clear and Add don't call back into UpdateFollowUiFromDataContext.
		/// </summary>
		private void OnFollowChecksChanged(object sender, EventArgs e)
		{
			if (AudioStream != null)
			{
				AudioStream.FollowSources.CollectionChanged -= OnFollowSourcesChanged;
				AudioStream.SendFollowChanges = false;
				AudioStream.FollowSources.Clear();
				var list = new List<MenuItem>();
				// Only checked items tagged with a Column count; the foreach cast expects every
				// item to be a MenuItem.
				foreach (MenuItem item in FollowCombo.Combo.Items)
				{
					if (item.IsChecked && item.Tag is Column)
					{
						list.Add(item);
					}
				}

				foreach (var menuItem in list)
				{
					// SendFollowChanges stays false through Clear and every Add but the last:
					// checked columns 1, 4 and 6 add 1 and 4 with it off and 6 with it on.
					if (menuItem == list.Last())
					{
						AudioStream.SendFollowChanges = true;
					}
					AudioStream.FollowSources.Add((menuItem.Tag as Column).ColumnIndex);
				}
				
				// Also restores the flag when nothing is checked and the loop never ran.
				AudioStream.SendFollowChanges = true;
				AudioStream.FollowSources.CollectionChanged += OnFollowSourcesChanged;
			}
		}

		/// <summary>
		/// Each item is checked exactly when its column index is in FollowSources, and untagged
		/// items are unchecked; ChecksChanged is detached so these writes don't trigger
		/// OnFollowChecksChanged.
		/// </summary>
		public void UpdateFollowUiFromDataContext()
		{
			if (AudioStream != null)
			{
				FollowCombo.ChecksChanged -= OnFollowChecksChanged;

				var stream = AudioStream;
				foreach (MenuItem item in FollowCombo.Combo.Items)
				{
					var source = item.Tag as Column;
					item.IsChecked = source != null && stream.FollowSources.Contains(source.ColumnIndex);
				}

				FollowCombo.ChecksChanged += OnFollowChecksChanged;
			}
		}

		/// <summary>
		/// Editing a compressor, EQ or noise gate value switches that section's enable checkbox on.
		/// </summary>
		private void OnCompDeltaChanged(object sender, EventArgs e)
		{
			CompressorEnabledCheckbox.IsChecked = true;
		}

		private void OnEqDeltaChanged(object sender, EventArgs e)
		{
			EqEnabledCheckbox.IsChecked = true;
		}

		private void OnNoiseGateDeltaChanged(object sender, EventArgs e)
		{
			NoiseGateCheckbox.IsChecked = true;
		}

		private void OnThresholdChanged(object sender, EventArgs e)
		{
		}

		private void OnHwGearClicked(object sender, EventArgs e)
		{
			AudioMixer.OpenHardwareConfig();
		}

		/// <summary>
		/// The value sent is read back from the audio input's AudioGainDbLeft, not from the knob;
		/// unlike the source and format shortcuts, this name uses the stream Id without
		/// lowercasing.
		/// </summary>
		private void OnGainLeftDeltaChanged(object sender, EventArgs e)
		{
			if (InputSourceController.CurrentExternalSource is ExternalSourceModel)
			{
				var currentSource = InputSourceController.CurrentExternalSource as ExternalSourceModel;
				var currentAudioInput = currentSource.CurrentAudioInput;

				if (currentAudioInput is Framework.UI.Video.External.AudioInput)
				{
					var value = (currentAudioInput as Framework.UI.Video.External.AudioInput).AudioGainDbLeft;
					Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(AudioStream.Id + "_audio_trim_left", value);
				}
			}
		}

		private void OnGainRightDeltaChanged(object sender, EventArgs e)
		{
			if (InputSourceController.CurrentExternalSource is ExternalSourceModel)
			{
				var currentSource = InputSourceController.CurrentExternalSource as ExternalSourceModel;
				var currentAudioInput = currentSource.CurrentAudioInput;

				if (currentAudioInput is Framework.UI.Video.External.AudioInput)
				{
					var value = (currentAudioInput as Framework.UI.Video.External.AudioInput).AudioGainDbRight;
					Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(AudioStream.Id + "_audio_trim_right", value);
				}
			}
		}

		private void OnTick(object sender, EventArgs e)
		{
		  if (this.IsVisible)
		  {
			// Stopping during the redraw keeps ticks from queueing behind a slow render; faders 4
			// to 7 exist only for mixers with more than four channels.
			_RenderTimer.Stop();
			Gain0Fader.UpdateRender();
			Gain1Fader.UpdateRender();
			Gain2Fader.UpdateRender();
			Gain3Fader.UpdateRender();

			if (AudioMixer4.NumChannels > 4)
			{
			  Gain4Fader.UpdateRender();
			  Gain5Fader.UpdateRender();
			  Gain6Fader.UpdateRender();
			  Gain7Fader.UpdateRender();
			}
			_RenderTimer.Start();
		  }
		}

		private void RequestPan0Default(object sender, EventArgs e)
		{
			
			if (AudioStream != null)
				AudioStream.RestoreDefault("Pan0", false);
		}

		private void RequestPan1Default(object sender, EventArgs e)
		{
			if (AudioStream != null)
				AudioStream.RestoreDefault("Pan1", false);
		}

		private void OnRoutingResetClicked(object sender, RoutedEventArgs e)
		{
			// The output index is built from all digits in the sender's Name: "Reset2" gives 2,
			// "Out1Reset0" gives 10, and a name without digits fails TryParse, so nothing changes.
			var source = sender as FrameworkElement;
			if (source != null && source.Name != null)
			{
				
				int outputNumber;

				if (Int32.TryParse(new string(source.Name.ToCharArray().Where(c => Char.IsDigit(c)).ToArray()), out outputNumber))
				{
				
					// Out-of-range indices and a missing stream are ignored.
					if (AudioStream != null && (outputNumber >= 0 && outputNumber < AudioStream.RoutingMasks.Count))
					{
						AudioStream.RoutingMasks[outputNumber] = AudioMixer4.DefaultRoutingMatrix;
					}
				}
			}
		}

		private void OnRoutingClearClicked(object sender, RoutedEventArgs e)
		{
			var source = sender as FrameworkElement;
			if (source != null && source.Name != null)
			{

				int outputNumber;

				if (Int32.TryParse(new string(source.Name.ToCharArray().Where(c => Char.IsDigit(c)).ToArray()), out outputNumber))
				{

					if (AudioStream != null && (outputNumber >= 0 && outputNumber < AudioStream.RoutingMasks.Count))
					{
						// Uses the same name parsing and range check as reset, but writes an empty
						// mask instead of the default matrix.
						AudioStream.RoutingMasks[outputNumber] = 0;
					}
				}
			}
		}

		private void OnCloseClicked(object sender, RoutedEventArgs e)
		{
			if (RequestClose != null)
			{
				RequestClose(sender, EventArgs.Empty);
			}
		}

		/// <summary>
		/// For stream Id "Input1" this sends "input1_audio_source" with the chosen source's name;
		/// selections that are not ExternalSourceModel are ignored.
		/// </summary>
		private void OnAudioSourceChangedByUser(object sender, EventArgs e)
		{
			var control = sender as ExtSourcesMenu;
			if (control == null || control.SelectedItem == null) return;

			  var source = control.SelectedItem as ExternalSourceModel;
			  if (source == null) return;

			  // Change the source
			  string id = AudioStream.Id.ToLower();
			  string shortcut = String.Format("{0}{1}", id, "_audio_source");
			  ShortcutEventArgs args = new ShortcutEventArgs();
			  args.SetValue("source_name", source.Name);
			  Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(shortcut, args);
		}

		private void OnAudioFormatChangedByUser(object sender, EventArgs e)
		{
			var control = sender as ComboBox;
			if (control == null || control.SelectedItem == null) return;

			// Change the format
			string id = AudioStream.Id.ToLower();
			string shortcut = String.Format("{0}{1}", id, "_audio_format");
			ShortcutEventArgs args = new ShortcutEventArgs();

			// A selected item that is not a string is passed as a null format name.
			args.SetValue("format_name", (control.SelectedItem as String));
			Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(shortcut, args);
		}

		private void OnAudioRoutingSourceChangedByUser(object sender, EventArgs e)
		{
			var control = sender as ComboBox;
			if (control == null || control.SelectedItem == null) return;

			// Change the output
			string name = "None";
			var output = control.SelectedItem as ExternalInputModel;

			if (output != null)
				name = output.Name;

			OutputSourceController.CurrentExternalSource = control.SelectedItem;
			string id = AudioStream.Id.ToLower();
			string shortcut = String.Format("{0}{1}", id, "_audio_destination");
			ShortcutEventArgs args = new ShortcutEventArgs();

			args.SetValue("destination_name", name);
			Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(shortcut, args);
		}

		private void OnAudioRoutingFormatChangedByUser(object sender, EventArgs e)
		{
			var control = sender as ComboBox;
			if (control == null || control.SelectedItem == null) return;

			var source = control.SelectedItem as ExternalSourceModel;
			if (source == null) return;

			// Change the format
			string id = AudioStream.Id.ToLower();
			// Shares the "_audio_format" shortcut with OnAudioFormatChangedByUser, but takes the
			// name from an ExternalSourceModel selection.
			string shortcut = String.Format("{0}{1}", id, "_audio_format");
			ShortcutEventArgs args = new ShortcutEventArgs();

			args.SetValue("format_name", source.Name);
			Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(shortcut, args);
		}

		/// <summary>
		/// Created and started in the constructor; OnTick stops and restarts it around each redraw.
		/// </summary>
		private readonly DispatcherTimer _RenderTimer;
	}
}
