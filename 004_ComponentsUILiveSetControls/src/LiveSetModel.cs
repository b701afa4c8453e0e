/*
 * Holds the state of one live set as dependency properties on a WPF element, and turns loads,
 * shortcut commands and preview updates into events. Load resolves a path, and LoadInfo reads the
 * configuration or falls back to a default. The first preset's scale and offset then go through
 * OnSelectedLiveSetChanged to OnPresetChanged, which raises PresetChanged and can record a
 * "set_position" macro. Speed commands feed UpdateTBarSpeed, which raises TBarSpeedChanged only
 * when the speeds change. SetPreview and OnSelectedLiveSetChanged stamp a time that the animation
 * timer uses to clear IsAnimating, and SaveState, LoadState and MacroState write or replay the
 * loaded path and speeds as XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Linq;
using Components.UI.Controls;
using Components.UI.Services.Views;
using Components.UI.Services;
using Components.UI.VideoControls.Interfaces;
using System.IO;
using System.ComponentModel;
using Components.UI.Config;
using System.Windows.Controls;
using Components.UI.LiveSetControls.Entities;
using Components.UI.Shortcuts;
using System.Windows.Media.Imaging;
using Framework.UI;
using Components.UI.Services.Interfaces;
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Services.Interfaces.Services;
using Components.UI.VideoControls;
using Keys = System.Windows.Input.Key;
using Point = System.Windows.Point;

namespace Components.UI.LiveSetControls {
	/// <summary>
	/// Being a FrameworkElement lets the state live in bindable dependency properties and gives
	/// access to a Dispatcher for the animation timer.
	/// </summary>
	public class LiveSetModel : FrameworkElement, IPreviewModeSupport, IShortcutProvider {
		public const double DefaultMaximumScale = 5;
		public event EventHandler InfoChanged;
		public event EventHandler<LiveSetPresetChangedEventArgs> PresetChanged;
		public event EventHandler Changed;
		public event EventHandler<TBarSpeedChangedEventArgs> TBarSpeedChanged;

		/// <summary>
		/// The parent provider is stored through ShortcutsManager by the ParentShortcutsProvider
		/// setter, not in a field of this class.
		/// </summary>
		public LiveSetModel(IShortcutProvider parentShortcutProvider) {
			ParentShortcutsProvider = parentShortcutProvider;
		}

		public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register("IsEditable", typeof(bool), typeof(LiveSetModel), new PropertyMetadata(false));
		public bool IsEditable {
			get { return (bool)GetValue(IsEditableProperty); }
			set { SetValue(IsEditableProperty, value); }
		}

		public BitmapImage Icon { get; internal set; }

		/// <summary>
		/// The path is first searched for across drives, keeping the given path if nothing is
		/// found. The icon comes from a sibling .png with the same base name, so
		/// "C:\Sets\A.LiveSet" looks for "C:\Sets\A.png". When LoadInfo reports that the built-in
		/// default was used, only Changed is raised and no preset is pushed.
		/// </summary>
		public void Load(string path) {
			path = IoPathUtilities.FindFilePathAmongDrives(path) ?? path;
			Icon = string.IsNullOrEmpty(path) ? null : Onyx_Preset.GetThumbnailSource(Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + ".png"), false, false, false) as BitmapImage;
			if (!LoadInfo(ref path)) {
				OnChanged();
				return;
			}
			// Starts at scale 0 and offset (0,0), and switches to the first preset's values only
			// when the configuration has presets.
			var item = new LiveSetItem() { Scale = 0, Offset = new Point(0, 0) };
			if (Info.Details.Presets != null && Info.Details.Presets.Length > 0) {
				item.Scale = Info.Details.Presets[0].Scale;
				item.Offset = Info.Details.Presets[0].Offset;
			}
			// Loading sends the preset as tracking but with macro recording off, so a load does
			// not emit a "set_position" macro.
			OnSelectedLiveSetChanged(item, true, false);
			OnChanged();
		}

		public static readonly DependencyProperty IsLoadingLivesetProperty = DependencyProperty.Register("IsLoadingLiveset", typeof(bool), typeof(LiveSetModel), new UIPropertyMetadata(false));
		/// <summary>
		/// When the default file exists and the path is empty or missing, this recurses once with
		/// that file; the recursion ends because the file then exists. If neither file exists, or
		/// the load throws, the embedded resource is parsed, the names become "Default" and "2
		/// Layer", and the result is false. The ref path tells the caller which file was actually
		/// used.
		/// </summary>
		public bool LoadInfo(ref string path) {
			string defaultPath = Path.Combine(DirectoryProperties.GetDirectory(DirectoryProperties.ShortcutType.EffectsFolder), "ZennoNia\\Default\\2 Layer.LiveSet");
			if (File.Exists(defaultPath)) {
				if ((string.IsNullOrEmpty(path) || !File.Exists(path))) {
					path = defaultPath;
					return LoadInfo(ref path);
				}
			}
			Func<bool> loadDefault = () => {
				Info = new LiveSetConfig("", XElement.Parse(Encoding.ASCII.GetString(Components.UI.LiveSetControls.Resources.DefaultLiveSets.Default_2_Layer_LiveSet)));
				SetValue(CategoryNameProperty, "Default");
				SetValue(EffectNameProperty, "2 Layer");
				return false;
			};
			if (!File.Exists(path)) {
				return loadDefault();
			}
			try {
				Info = LiveSetConfig.Load(path);
			}
			catch {
				return loadDefault();
			}
			// Without a set name the category is the folder name. For a file in a drive root, such
			// as "C:\Foo.LiveSet", the folder name contains ':', so the file name "Foo" is used.
			if (Info != null && Info.Details != null && !string.IsNullOrEmpty(Info.Details.SetName)) {
				SetValue(CategoryNameProperty, Info.Details.SetName);
			}
			else {
				var dir = new DirectoryInfo(Path.GetDirectoryName(path));
				string dirName = dir.Name;
				if (dirName.Contains(":")) {
					dirName = Path.GetFileNameWithoutExtension(path);
				}
				SetValue(CategoryNameProperty, dirName);
			}
			// This tests SetName but reads ShotName. For holosets an empty result is replaced by
			// the category name through DP_CoerceEffectName.
			if (Info != null && Info.Details != null && !string.IsNullOrEmpty(Info.Details.SetName)) {
				SetValue(EffectNameProperty, Info.Details.ShotName);
			}
			else {
				SetValue(EffectNameProperty, Path.GetFileNameWithoutExtension(path));
			}
			return true;
		}

		public static readonly DependencyProperty CategoryNameProperty = DependencyProperty.Register("CategoryName", typeof(string), typeof(LiveSetModel));
		public static readonly DependencyProperty EffectNameProperty = DependencyProperty.Register("EffectName", typeof(string), typeof(LiveSetModel), new PropertyMetadata("", null, new CoerceValueCallback(DP_CoerceEffectName)));
		public static readonly DependencyProperty TransitionSpeedProperty = DependencyProperty.Register("TransitionSpeed", typeof(double), typeof(LiveSetModel), new PropertyMetadata(10d));
		public double TransitionSpeed {
			get { return (double)GetValue(TransitionSpeedProperty); }
			set { SetValue(TransitionSpeedProperty, value); }
		}
		/// <summary>
		/// Starts at the TransitionSpeed default of 10, is changed only by LoadState and is written
		/// by SaveState.
		/// </summary>
		double _lastSpeed = (double)TransitionSpeedProperty.DefaultMetadata.DefaultValue;

		/// <summary>
		/// IsEditable turns true only when Version parses as a number of at least 5, so "5.1" gives
		/// true and "4" or a null configuration gives false. Each assignment raises InfoChanged and
		/// then Changed.
		/// </summary>
		public LiveSetConfig Info {
			get { return _info; }
			private set {
				_info = value;
				double st = -1;
				IsEditable = value != null && double.TryParse(value.Version, out st) && st >= 5;
				OnInfoChanged();
			}
		}
		/// <summary>
		/// Writing this field directly skips the IsEditable update and both events that the Info
		/// setter performs.
		/// </summary>
		public LiveSetConfig _info;

		/// <summary>
		/// The value is negated first, then multiplied by a scale-dependent factor or, when
		/// convertBack is set, divided by it. The factor is 1.42222×scale for X and 0.8×scale for
		/// Y, or 4+0.6×scale and 0.3+0.4×scale for holosets. Example: non-holoset X at scale 0.5
		/// maps 1 to -0.71111, and converting back maps -0.71111 to 1. Scale 0 returns 0 for
		/// non-holosets, which avoids dividing by zero.
		/// </summary>
		public double ConvertOffset(double scale, double value, bool isY, bool convertBack)
		{
			value = -1 * value;
			bool isHolo = Info != null && Info.IsHoloset;
			if (scale == 0 && !isHolo) {
				return 0;
			}
			if (!convertBack) {
				return isY ? value * (isHolo ? .3 + .4 * scale : .8 * scale) : value * (isHolo ? 4.0 + .6 * scale : 1.42222222222222 * scale);
			}
			return isY ? value / (isHolo ? .3 + .4 * scale : .8 * scale) : value / (isHolo ? 4.0 + .6 * scale : 1.42222222222222 * scale);
		}

		/// <summary>
		/// The preview offsets are converted back to unit space at the preview scale and then
		/// forward using the new position as the scale. Example: non-holoset X of -0.71111 at
		/// preview scale 0.5 gives 1, and at position 1 gives -1.42222. The result goes out as
		/// tracking with macro recording on.
		/// </summary>
		public double TransitionPosition {
			get { return _transitionPosition; }
			set {
				_transitionPosition = value;
				var pv = (PreviewValues)GetValue(PreviewValuesProperty);
				var offsetX = ConvertOffset(pv == null ? 0 : pv.Scale, pv == null ? 0 : pv.Offset.X, false, true);
				offsetX = ConvertOffset(value, offsetX, false, false);
				var offsetY = ConvertOffset((pv == null ? 0 : pv.Scale), (pv == null ? 0 : pv.Offset.Y), true, true);
				offsetY = ConvertOffset(value, offsetY, true, false);
				OnPresetChanged(value, new Point(offsetX, offsetY), true, true);
			}
		}
		internal double _transitionPosition;

		/// <summary>
		/// The default PreviewValues object is shared as metadata, and SetPreview replaces the
		/// whole object rather than changing it.
		/// </summary>
		public static readonly DependencyProperty PreviewValuesProperty = DependencyProperty.Register("PreviewValues", typeof(PreviewValues), typeof(LiveSetModel), new PropertyMetadata(new PreviewValues(new Point(0, 0), 0)));

		public class PreviewValues {
			public PreviewValues(Point offset, double scale) {
				Offset = offset;
				Scale = scale;
			}
			public Point Offset { get; set; }
			public double Scale { get; set; }
		}

		/// <summary>
		/// Passing nulls re-runs the limit check with the stored speeds, so a pan that has reached
		/// its edge at the new preview stops. The timestamp keeps IsAnimating alive, and the scale
		/// is mirrored to TBarPosition.
		/// </summary>
		public void SetPreview(double scale, double x, double y) {
			SetValue(PreviewValuesProperty, new PreviewValues(new Point(x, y), scale));
			UpdateTBarSpeed(null, null, null);
			_lastPreviewUpdate = DateTime.Now;
			TBarPosition = scale;
		}

		public static readonly DependencyProperty IsAnimatingProperty = DependencyProperty.Register("IsAnimating", typeof(bool), typeof(LiveSetModel), new PropertyMetadata(DP_IsAnimatingChanged));
		public bool IsAnimating {
			get { return (bool)GetValue(IsAnimatingProperty); }
			set { SetValue(IsAnimatingProperty, value); }
		}
		/// <summary>
		/// Setting true creates a 10 ms timer once on the model's dispatcher and starts it. Each
		/// tick clears IsAnimating once more than 100 ms have passed since the last preview or
		/// selection update, and setting false stops the timer.
		/// </summary>
		private static void DP_IsAnimatingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			var model = (LiveSetModel)d;
			bool v = (bool)e.NewValue;
			if (v) {
				if (model._animateTimer == null) {
					model._animateTimer = new DispatcherTimer(TimeSpan.FromMilliseconds(10), DispatcherPriority.Normal, (object s, EventArgs y) => {
						if ((DateTime.Now - model._lastPreviewUpdate).TotalMilliseconds > 100) {
							model.IsAnimating = false;
						}
					}, model.Dispatcher);
				}
				model._animateTimer.Start();
			}
			if (!v && model._animateTimer != null) {
				model._animateTimer.Stop();
			}
		}
		DateTime _lastPreviewUpdate;
		DispatcherTimer _animateTimer;

		public void LivesetLoaded(bool loading) {
			IsLoadingLiveset = loading;
		}

		public bool IsLoadingLiveset {
			get { return (bool)GetValue(IsLoadingLivesetProperty); }
			set { SetValue(IsLoadingLivesetProperty, value); }
		}

		/// <summary>
		/// A null path makes LoadInfo use the default file, or the embedded default when that file
		/// is absent.
		/// </summary>
		public void Reset() {
			Load(null);
		}

		/// <summary>
		/// IsActive is forced true during the load and restored in finally, even if Load throws. A
		/// root that is not "liveset" or has no effect_path resets instead. Each speed attribute is
		/// parsed on its own, so a malformed value keeps the previous speed.
		/// </summary>
		public void LoadState(XElement rootElement, bool skipSpeed = false) {
			var oldActive = IsActive;
			try {
				IsActive = true;
				if (rootElement == null || rootElement.Name != "liveset" || rootElement.Attribute("effect_path") == null) {
					Reset();
					return;
				}
				Load((string)rootElement.Attribute("effect_path"));
				if(!skipSpeed) {
					if (rootElement.Attribute("speed") != null) {
						try { TransitionSpeed = (double)rootElement.Attribute("speed"); }
						catch { }
					}
					if (rootElement.Attribute("last_speed") != null) {
						try { _lastSpeed = (double)rootElement.Attribute("last_speed"); }
						catch { }
					}
				}
			}
			finally {
				IsActive = oldActive;
			}
		}

		/// <summary>
		/// effect_path is left out when there is no file path, as with the embedded default, so
		/// feeding this back to LoadState resets.
		/// </summary>
		public XElement SaveState() {
			var xel = new XElement("liveset", new XAttribute("speed", TransitionSpeed), new XAttribute("last_speed", _lastSpeed));
			if (Info != null && !string.IsNullOrEmpty(Info.FilePath)) {
				xel.Add(new XAttribute("effect_path", Info.FilePath));
			}
			return xel;
		}

		public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register("IsActive", typeof(bool), typeof(LiveSetModel), new PropertyMetadata(false));

		protected virtual void OnInfoChanged() {
			if (InfoChanged != null) InfoChanged(this, new EventArgs());
			OnChanged();
		}

		/// <summary>
		/// Calls nest through a counter; ResumeChanges clamps at zero so extra resumes cannot go
		/// negative, and IsChangesLocked holds while the count is above zero.
		/// </summary>
		internal void SuspendChanges() {
			_callingFromThisCode++;
		}
		internal void ResumeChanges() {
			_callingFromThisCode--;
			if (_callingFromThisCode < 0)
				_callingFromThisCode = 0;
		}
		internal int _callingFromThisCode;
		internal bool IsChangesLocked {
			get {
				return _callingFromThisCode > 0;
			}
		}

		#region xaml support
		private double _zoomSpeed;
		private double _panXSpeed;
		private double _panYSpeed;
		private IShortcutsService _shortcutsService;

		private void SelectPresetHandler(ICommandState state) {

		}

		/// <summary>
		/// Expects a string path; a wrong value type or a load failure is swallowed.
		/// </summary>
		private void SetLivesetHandler(ICommandState state) {
			try {
				Load((string)state.Value);
			}
			catch { }
		}

		/// <summary>
		/// Reads the same keys that OnPresetChanged records for "set_position", so a recorded macro
		/// replays here. A missing key or wrong type is ignored.
		/// </summary>
		private void SetLiveSetPositionHandler(ICommandState state) {
			try {
				var dic = (Dictionary<string, object>)state.Value;
				var zoom = (double)dic["zoom"];
				var x = ((double)dic["panx"]);
				var y = ((double)dic["pany"]);
				var tracking = (bool)dic["tracking"];
				OnPresetChanged(zoom, new Point(x, y), tracking, true);
			}
			catch { }
		}

		/// <summary>
		/// Speed commands are dropped when nothing listens to TBarSpeedChanged; this one sets only
		/// the zoom speed.
		/// </summary>
		private void SetTBarSpeedHandler(ICommandState state) {
			if (TBarSpeedChanged == null) {
				return;
			}
			try {
				UpdateTBarSpeed(null, null, Convert.ToDouble(state.Value));
			}
			catch{ }
		}

		public event EventHandler<DelegatedEventArgs> DelegateRequested;
		public static readonly DependencyProperty IsDelegatedProperty = DependencyProperty.Register("IsDelegated", typeof(bool), typeof(LiveSetModel));
		public static readonly DependencyProperty TBarPositionProperty = DependencyProperty.Register("TBarPosition", typeof(double), typeof(LiveSetModel));
		/// <summary>
		/// A null argument keeps the stored speed. Position is the offset divided by scale, and for
		/// non-holosets a speed that pushes further past a limit becomes zero while the opposite
		/// direction is still allowed. Example: x = 1.5 with X speed 2 gives 0, but -2 is kept.
		/// Nothing is stored when there are no preview values.
		/// </summary>
		private void UpdateTBarSpeed(double? nxspeed, double? nyspeed, double? nzspeed) {
			double xspeed =  nxspeed == null ? _panXSpeed : nxspeed.Value;
			double yspeed = nyspeed == null ? _panYSpeed : nyspeed.Value;
			double zspeed = nzspeed == null ? _zoomSpeed : nzspeed.Value;

			var pv = ((PreviewValues)GetValue(PreviewValuesProperty));

			if (pv == null) {
				return;
			}

			var x = ((pv.Scale == 0 ? 0 : pv.Offset.X / pv.Scale));
			var y = ((pv.Scale == 0 ? 0 : pv.Offset.Y / pv.Scale));
			double zoom = ((pv.Scale));

			if (Info != null && !Info.IsHoloset) {
				//OG System has limits on movement speeds
				if (xspeed > 0 && x >= 1.422 || xspeed < 0 && x <= -1.422) {
					xspeed = 0;
				}
				if (yspeed > 0 && y >= .8 || yspeed < 0 && y <= -.8) {
					yspeed = 0;
				}
				if (zspeed > 0 && zoom >= 1 || zspeed < 0 && zoom <= -1) {
					zspeed = 0;
				}
			}

			// Exact comparison with the stored speeds suppresses repeated events for unchanged
			// input.
			if (_panXSpeed == xspeed && _panYSpeed == yspeed && _zoomSpeed == zspeed) {
				return;
			}

			_panXSpeed = xspeed;
			_panYSpeed = yspeed;
			_zoomSpeed = zspeed;

			if (TBarSpeedChanged != null) TBarSpeedChanged(this, new TBarSpeedChangedEventArgs(Info != null && Info.IsHoloset, zspeed, xspeed, yspeed));
		}

		private void PanXHandler(ICommandState state) {
			if (TBarSpeedChanged == null) {
				return;
			}
			try {
				UpdateTBarSpeed(Convert.ToDouble(state.Value), null, null);
			}
			catch { }
		}

		private void PanYHandler(ICommandState state) {
			if (TBarSpeedChanged == null) {
				return;
			}
			try {
				// The incoming Y value is negated, so the command's Y direction is inverted before
				// the limit check.
				UpdateTBarSpeed(null, -Convert.ToDouble(state.Value), null);
			}
			catch { }
		}
		#endregion

		#region preview mode
		/// <summary>
		/// For holosets an empty or null effect name is replaced by the current category name;
		/// other values pass through.
		/// </summary>
		private static object DP_CoerceEffectName(DependencyObject d, object baseValue) {
			var ls = ((LiveSetModel)d);
			if (ls.Info != null && ls.Info.IsHoloset) {
				if ((baseValue == null || (baseValue is string && string.IsNullOrEmpty(baseValue as string)))) {
					return ls.GetValue(CategoryNameProperty);
				}
			}
			return baseValue;
		}
		public bool IsActive {
			get { return (bool)GetValue(IsActiveProperty); }
			set { SetValue(IsActiveProperty, value); }
		}
		public bool PreviewMode { get; set; }
		public bool IsDelegated {
			get { return (bool)GetValue(IsDelegatedProperty); }
			set { SetValue(IsDelegatedProperty, value); }
		}

		public double TBarPosition {
			get { return (double)GetValue(TBarPositionProperty); }
			set { SetValue(TBarPositionProperty, value); }
		}
		/// <summary>
		/// Raises DelegateRequested carrying the action; nothing happens without a subscriber.
		/// </summary>
		internal void Delegate(DelegateAction action = DelegateAction.Default) {
			if (DelegateRequested != null) DelegateRequested(this, new DelegatedEventArgs(action));
		}
		#endregion

		/// <summary>
		/// A null item is ignored. The timestamp is set before IsAnimating, so the timer's 100 ms
		/// window counts from this call.
		/// </summary>
		protected virtual void OnSelectedLiveSetChanged(LiveSetItem item, bool isTracking, bool recordMacro = true) {
			if (item == null) {
				return;
			}
			OnPresetChanged(item.Scale, item.Offset, isTracking, recordMacro);
			OnChanged();
			_lastPreviewUpdate = DateTime.Now;
			if (!IsAnimating) {
				IsAnimating = true;
			}
		}

		/// <summary>
		/// Without a listener or a configuration, neither the event nor the macro is sent. The
		/// event scale is capped at MaxScale (for example 3 becomes 2 when MaxScale is 2), while
		/// the macro records the uncapped value.
		/// </summary>
		public virtual void OnPresetChanged(double newScale, Point newOffset, bool isTracking,bool recordMacro = true) {
			if (PresetChanged == null || Info == null) {
				return;
			}
			PresetChanged(this, new LiveSetPresetChangedEventArgs(Info == null ? newScale : Math.Min(Info.Details.Settings.MaxScale,newScale), newOffset, isTracking, false));
			if(recordMacro && ShortcutsService != null) {
				var args = new ShortcutEventArgs();
				args.SetValue("zoom", newScale);
				args.SetValue("panx", newOffset.X);
				args.SetValue("pany", newOffset.Y);
				args.SetValue("tracking", isTracking);
				ShortcutsService.SentToMacros(this, "set_position", args);
			}
		}

		protected virtual void OnChanged() {
			if (Changed != null) {
				Changed(this, new EventArgs());
			}
		}

		#region ShortcutManager
		/// <summary>
		/// A new array is built on each read. "set_position" and "set_liveset" match the names that
		/// this class records as macros.
		/// </summary>
		public ICommand[] Commands {
			get {
				return new Command[] {
					new Command(this,"zoom_speed_value",SetTBarSpeedHandler, false),
					new Command(this,"panx_speed_value", PanXHandler, false),
					new Command(this, "pany_speed_value", PanYHandler, false),
					new Command(this, "set_liveset", SetLivesetHandler, false),
					new Command(this, "set_position", SetLiveSetPositionHandler, false)
				};
			}
		}

		public IShortcutProvider ParentShortcutsProvider {
			get { return ShortcutsManager.GetParent(this); }
			set { ShortcutsManager.SetParent(this, value); }
		}

		public string ShortcutPrefix {
			get { return ShortcutsManager.GetPrefix(this); }
			set { ShortcutsManager.SetPrefix(this, value); }
		}

		/// <summary>
		/// The service is resolved on first use and cached; assignments are ignored.
		/// </summary>
		public IShortcutsService ShortcutsService {
			get {
				if(_shortcutsService == null) {
					_shortcutsService = ServiceResolver.ResolveService<IShortcutsService>();
				}
				return _shortcutsService;
			} 
			set { }
		}

		public IShortcutProvider[] ShortcutProviderChildren {
			get { return new IShortcutProvider[0]; }
		}

		public void ShortcutsRegisterBegin() {}

		public void ShortcutsRegisterEnd() {}

		/// <summary>
		/// Produces one command keyed by the provider's shortcut name plus "_set_liveset" with the
		/// file path, for example "ls1_set_liveset", which replays through SetLivesetHandler.
		/// Without a file path the element is empty.
		/// </summary>
		public XElement MacroState {
			get {
				string prefix = ShortcutsService.GetShortcutName(this);
				XElement root = new XElement("Commands");

				Action<string, object> makeCommand = (name, value) => {
					var command = new XElement("command", new XAttribute("key", string.Format("{0}_{1}", prefix, name)));
					if(value != null) {
						command.Add(new XAttribute("value", value));
					}
					root.Add(command);
				};
				if(Info != null && !string.IsNullOrEmpty(Info.FilePath)) {
					makeCommand("set_liveset", Info.FilePath);
				}
				return root;
			}
		}
		#endregion
	}

	/// <summary>
	/// OnPresetChanged sets FromEditor to false.
	/// </summary>
	public class LiveSetPresetChangedEventArgs : EventArgs {
		public LiveSetPresetChangedEventArgs(double newScale, Point newOffset, bool isTracking, bool editor) {
			NewScale = newScale;
			NewOffset = newOffset;
			IsTracking = isTracking;
			FromEditor = editor;
		}
		public double NewScale { get; private set; }
		public Point NewOffset { get; private set; }
		public bool IsTracking { get; private set; }
		public bool FromEditor { get; private set; }
	}
}
