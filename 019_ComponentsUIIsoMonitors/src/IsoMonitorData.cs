/*
 * Holds one iso monitor's display settings as dependency properties, so they can be bound in WPF
 * and handed to the DpSerializer base, which is constructed with the save name. Most members are
 * plain flags or selectors with registered defaults, and only two places carry logic. Changing
 * BusFollowing to Preview runs a callback that switches off tracking, hotspots and the
 * checkerboard. After the base has run, the constructor converts a BusFollowing plus
 * SwitcherIoIndex pair into IsoSource and IsoSourceIndex when IsoSource is still None. ResetSource
 * returns the source-selection properties to their defaults while leaving overlay choices alone.
 */
using System.Windows;
using System.Windows.Controls;
using Components.UI.Config;

namespace Components.UI.IsoMonitors
{
	/// <summary>
	/// Each instance is tied to one save name, kept in m_SaveName and exposed read-only through
	/// SaveName.
	/// </summary>
	public class IsoMonitorData : DpSerializer
	{
		// Settings that can be watched and persisted.
		public static readonly DependencyProperty ShowsMesCleanProperty = DependencyProperty.Register("ShowsMesClean", typeof(bool), typeof(IsoMonitorData), new PropertyMetadata(false));
		/// <summary>
		/// Registrations mix PropertyMetadata and UIPropertyMetadata; the latter only adds an
		/// animation-prohibited option, left at its default here, so the defaults behave the same
		/// either way.
		/// </summary>
		public static readonly DependencyProperty ShowsAlphaProperty = DependencyProperty.Register("ShowsAlpha", typeof(bool), typeof(IsoMonitorData), new UIPropertyMetadata(false));
		public static readonly DependencyProperty ShowsIllegalColorsProperty = DependencyProperty.Register("ShowsIllegalColors", typeof(bool), typeof(IsoMonitorData), new UIPropertyMetadata(false));
		public static readonly DependencyProperty HasCheckerboardProperty = DependencyProperty.Register("HasCheckerboard", typeof(bool), typeof(IsoMonitorData), new UIPropertyMetadata(false));
		public static readonly DependencyProperty HasTitleSafeProperty = DependencyProperty.Register("HasTitleSafe", typeof(bool), typeof(IsoMonitorData), new UIPropertyMetadata(false));
		public static readonly DependencyProperty Has43SafeProperty = DependencyProperty.Register("Has43Safe", typeof(bool), typeof(IsoMonitorData), new UIPropertyMetadata(false));
		public static readonly DependencyProperty HasSquareSafeProperty = DependencyProperty.Register("HasSquareSafe", typeof(bool), typeof(IsoMonitorData), new PropertyMetadata(false));
		public static readonly DependencyProperty HasCenterCrossProperty = DependencyProperty.Register("HasCenterCross", typeof(bool), typeof(IsoMonitorData), new UIPropertyMetadata(false));
		/// <summary>
		/// HasVuMeters and HasTallyBorders are the only flags here registered with a default of
		/// true, apart from HasExtraChannelsVuMeters, whose default is computed.
		/// </summary>
		public static readonly DependencyProperty HasVuMetersProperty = DependencyProperty.Register("HasVuMeters", typeof(bool), typeof(IsoMonitorData), new UIPropertyMetadata(true));
		/// <summary>
		/// Manipulates the visibility of vu-metersVU for 3, 4 and 8 audio channels' configurations
		/// </summary>
		public static readonly DependencyProperty HasExtraChannelsVuMetersProperty = DependencyProperty.Register("HasExtraChannelsVuMeters", typeof(bool), typeof(IsoMonitorData), new PropertyMetadata(AudioProperties.NoChannels > 4));
		public static readonly DependencyProperty HasTallyBordersProperty = DependencyProperty.Register("HasTallyBorders", typeof(bool), typeof(IsoMonitorData), new PropertyMetadata(true));
		public static readonly DependencyProperty IsHorizontalFlippedProperty = DependencyProperty.Register("IsHorizontalFlipped", typeof(bool), typeof(IsoMonitorData), new UIPropertyMetadata(false));
		public static readonly DependencyProperty IsTrackingVisibleProperty = DependencyProperty.Register("IsTrackingVisible", typeof(bool), typeof(IsoMonitorData), new UIPropertyMetadata(false));
		/// <summary>
		/// Determine whether to display positions and scale hotspots over a video preview. This occurs when an input has been
		/// selected for viewing.
		/// </summary>
		public static readonly DependencyProperty AreHotSpotsVisibleProperty = DependencyProperty.Register("AreHotSpotsVisible", typeof(bool), typeof(IsoMonitorData), new UIPropertyMetadata(false));
		public static readonly DependencyProperty ScopeTypeProperty = DependencyProperty.Register("ScopeType", typeof(ScopeType), typeof(IsoMonitorData), new UIPropertyMetadata(ScopeType.NotScope));
		public static readonly DependencyProperty ImagePathProperty = DependencyProperty.Register("ImagePath", typeof(string), typeof(IsoMonitorData), new UIPropertyMetadata(null));
        /// <summary>
        /// int.MinValue acts as the no-index marker: the constructor skips its migration while it
        /// holds, and ResetSource writes it back.
        /// </summary>
        public static readonly DependencyProperty SwitcherIoIndexProperty = DependencyProperty.Register("SwitcherIoIndex", typeof(int), typeof(IsoMonitorData), new UIPropertyMetadata(int.MinValue));
		/// <summary>
		/// This is the only registration with a change callback; WPF calls OnBusFollowingChanged
		/// when the effective value actually changes, not when the same value is set again.
		/// </summary>
		public static readonly DependencyProperty BusFollowingProperty = DependencyProperty.Register("BusFollowing", typeof(IsoBus), typeof(IsoMonitorData), new UIPropertyMetadata(IsoBus.None, OnBusFollowingChanged));
		public static readonly DependencyProperty CurrentScopesSourceProperty = DependencyProperty.Register("CurrentScopesSource", typeof(string), typeof(IsoMonitorData), new UIPropertyMetadata(""));
		public static readonly DependencyProperty IsoTypeProperty = DependencyProperty.Register("IsoType", typeof(IsoType), typeof(IsoMonitorData), new UIPropertyMetadata(IsoType.Unknown));
		public static readonly DependencyProperty IsoModeProperty = DependencyProperty.Register("IsoMode", typeof(IsoMode), typeof(IsoMonitorData), new UIPropertyMetadata(IsoMode.PreviewMonitor));
		public static readonly DependencyProperty IsFullScreenTimecodeProperty = DependencyProperty.Register("IsFullScreenTimecode", typeof(bool), typeof(IsoMonitorData), new UIPropertyMetadata(false));
		public static readonly DependencyProperty IsFullScreenThumbnailProperty = DependencyProperty.Register("IsFullScreenThumbnail", typeof(bool), typeof(IsoMonitorData), new PropertyMetadata(false));
		public static readonly DependencyProperty IsFullScreenProperty = DependencyProperty.Register("IsFullScreen", typeof(bool), typeof(IsoMonitorData), new UIPropertyMetadata(false));
		/// <summary>
		/// None is what the constructor treats as no source chosen yet, and what ResetSource
		/// restores.
		/// </summary>
		public static readonly DependencyProperty IsoSourceProperty = DependencyProperty.Register("IsoSource", typeof(IsoSource), typeof(IsoMonitorData), new UIPropertyMetadata(IsoSource.None));
		/// <summary>
		/// Starts at -1; the constructor writes it only in its Input branch, and ResetSource leaves
		/// it unchanged.
		/// </summary>
		public static readonly DependencyProperty IsoSourceIndexProperty = DependencyProperty.Register("IsoSourceIndex", typeof(int), typeof(IsoMonitorData), new UIPropertyMetadata(-1));
		public static readonly DependencyProperty BlueOnlyProperty = DependencyProperty.Register("BlueOnly", typeof(bool), typeof(IsoMonitorData), new PropertyMetadata(false));

		/// <summary>
		/// The CLR wrappers only forward to GetValue and SetValue; bindings, styles and XAML set
		/// the dependency property directly and bypass these setters, so any per-change logic has
		/// to live in metadata callbacks such as OnBusFollowingChanged.
		/// </summary>
		public string ImagePath
		{
			get { return (string)GetValue(ImagePathProperty); }
			set { SetValue(ImagePathProperty, value); }
		}

		public bool ShowsAlpha
		{
			get { return (bool)GetValue(ShowsAlphaProperty); }
			set { SetValue(ShowsAlphaProperty, value); }
		}

		public bool HasCheckerboard
		{
			get { return (bool)GetValue(HasCheckerboardProperty); }
			set { SetValue(HasCheckerboardProperty, value); }
		}

		public bool HasTallyBorders
		{
			get { return (bool)GetValue(HasTallyBordersProperty); }
			set { SetValue(HasTallyBordersProperty, value); }
		}

		public bool HasTitleSafe
		{
			get { return (bool)GetValue(HasTitleSafeProperty); }
			set { SetValue(HasTitleSafeProperty, value); }
		}

		public bool Has43Safe
		{
			get { return (bool)GetValue(Has43SafeProperty); }
			set { SetValue(Has43SafeProperty, value); }
		}

		public bool HasCenterCross
		{
			get { return (bool)GetValue(HasCenterCrossProperty); }
			set { SetValue(HasCenterCrossProperty, value); }
		}

		public bool HasSquareSafe
		{
			get { return (bool)GetValue(HasSquareSafeProperty); }
			set { SetValue(HasSquareSafeProperty, value); }
		}

		public bool HasVuMeters
		{
			get { return (bool)GetValue(HasVuMetersProperty); }
			set { SetValue(HasVuMetersProperty, value); }
		}

		public bool HasExtraChannelsVuMeters
		{
			get { return (bool)GetValue(HasExtraChannelsVuMetersProperty); }
			set { SetValue(HasExtraChannelsVuMetersProperty, value); }
		}

		public bool IsHorizontalFlipped
		{
			get { return (bool)GetValue(IsHorizontalFlippedProperty); }
			set { SetValue(IsHorizontalFlippedProperty, value); }
		}

		public bool IsTrackingVisible
		{
			get { return (bool)GetValue(IsTrackingVisibleProperty); }
			set { SetValue(IsTrackingVisibleProperty, value); }
		}

		public bool AreHotSpotsVisible
		{
			get { return (bool)GetValue(AreHotSpotsVisibleProperty); }
			set { SetValue(AreHotSpotsVisibleProperty, value); }
		}

		public bool ShowsIllegalColors
		{
			get { return (bool)GetValue(ShowsIllegalColorsProperty); }
			set { SetValue(ShowsIllegalColorsProperty, value); }
		}

		public ScopeType ScopeType
		{
			get { return (ScopeType)GetValue(ScopeTypeProperty); }
			set { SetValue(ScopeTypeProperty, value); }
		}

		public IsoBus BusFollowing
		{
			get { return (IsoBus)GetValue(BusFollowingProperty); }
			set { SetValue(BusFollowingProperty, value); }
		}

		public string CurrentScopesSource
		{
			get { return (string)GetValue(CurrentScopesSourceProperty); }
			set { SetValue(CurrentScopesSourceProperty, value); }
		}

		public IsoType IsoType
		{
			get { return (IsoType)GetValue(IsoTypeProperty); }
			set { SetValue(IsoTypeProperty, value); }
		}

		public IsoMode IsoMode
		{
			get { return (IsoMode)GetValue(IsoModeProperty); }
			set { SetValue(IsoModeProperty, value); }
		}

        public int SwitcherIoIndex
        {
            set { SetValue(SwitcherIoIndexProperty, value); }
            get { return (int)GetValue(SwitcherIoIndexProperty); }
        }

		/// <summary>
		/// Read-only; returns the name passed to the constructor, the same string given to the
		/// base.
		/// </summary>
		public string SaveName
		{
			get { return m_SaveName; }
		}

		public bool IsFullScreenTimecode
		{
			get { return (bool)GetValue(IsFullScreenTimecodeProperty);}
			set { SetValue(IsFullScreenTimecodeProperty, value); }

		}



		public bool IsFullScreenThumbnail
		{
			get { return (bool)GetValue(IsFullScreenThumbnailProperty); }
			set { SetValue(IsFullScreenThumbnailProperty, value); }
		}

		public bool IsFullScreen
		{
			get { return (bool)GetValue(IsFullScreenProperty); }
			set { SetValue(IsFullScreenProperty, value); }
		}

		public IsoSource IsoSource
		{
			get { return (IsoSource)GetValue(IsoSourceProperty); }
			set { SetValue(IsoSourceProperty, value); }
		}

		public int IsoSourceIndex
		{
			get { return (int)GetValue(IsoSourceIndexProperty); }
			set { SetValue(IsoSourceIndexProperty, value); }
		}

		public bool BlueOnly
		{
			get { return (bool)GetValue(BlueOnlyProperty); }
			set { SetValue(BlueOnlyProperty, value); }
		}

		public bool ShowsMesClean
		{
			get { return (bool)GetValue(ShowsMesCleanProperty); }
			set { SetValue(ShowsMesCleanProperty, value); }
		}

		string m_SaveName;

		/// <summary>
		/// Stores the save name, then migrates older data. The mapping runs only when IsoSource is
		/// still None and SwitcherIoIndex is not int.MinValue, both read after the base constructor
		/// has returned. Because the nested if has no braces, the whole BusFollowing chain is the
		/// body of that test. Named buses map one-to-one onto IsoSource values, any other non-None
		/// bus becomes ColorGroup, and None falls through to Input. On an object still holding its
		/// registered defaults SwitcherIoIndex is int.MinValue, so nothing changes.
		/// </summary>
		public IsoMonitorData(string saveName)
			: base(saveName)
		{
			// Store the save information.

			this.m_SaveName = saveName;

			// if no isosource is defined (version 1.2), initialise it with the value of BusFollowing

            if (this.IsoSource == IsoSource.None && (SwitcherIoIndex != int.MinValue))
				if (BusFollowing == IsoBus.Preview)
					this.IsoSource = IsoSource.Preview;
				else if (BusFollowing == IsoBus.Program)
					this.IsoSource = IsoSource.Program;
				else if (BusFollowing == IsoBus.ProgramClean)
					this.IsoSource = IsoSource.ProgramClean;
				else if (BusFollowing == IsoBus.MePreview)
					this.IsoSource = IsoSource.MePreview;
				else if (BusFollowing == IsoBus.MeFollow)
					this.IsoSource = IsoSource.MeFollow;
				else if (BusFollowing != IsoBus.None)
					this.IsoSource = IsoSource.ColorGroup;
                else
                {
                    // Reached when no bus is followed but a switcher index is set: IsoSource None,
                    // BusFollowing None and SwitcherIoIndex 3 give IsoSource Input with
                    // IsoSourceIndex 3. BusFollowing is never written during this migration, so
                    // OnBusFollowingChanged does not run.
                    this.IsoSource = IsoSource.Input;
                    // SwitcherIoIndex keeps its value; it is only copied into IsoSourceIndex.
                    IsoSourceIndex = SwitcherIoIndex;
                }

		}


        /// <summary>
        /// Restores the source-selection properties to their registered defaults, so afterwards the
        /// constructor's migration test would not pass. Overlay flags, IsFullScreen, BlueOnly,
        /// ShowsMesClean, IsoSourceIndex, IsTrackingVisible and AreHotSpotsVisible keep their
        /// current values.
        /// </summary>
        public void ResetSource()
        {
            ScopeType = ScopeType.NotScope;
            ImagePath = null;
            SwitcherIoIndex = int.MinValue;
            // Moving to None can raise OnBusFollowingChanged, but that callback acts only on
            // Preview, so no overlay flag changes here.
            BusFollowing = IsoBus.None;
            CurrentScopesSource = "";
            IsoSource = IsoSource.None;
            IsoType = Components.UI.IsoMonitors.IsoType.Unknown;
            IsoMode = Components.UI.IsoMonitors.IsoMode.PreviewMonitor;
            IsFullScreenTimecode = false;
            IsFullScreenThumbnail = false;
        }

        /// <summary>
        /// When the new bus is Preview, turns off tracking, hotspots and the checkerboard.
        /// Switching to any other bus leaves them as they are, and nothing here turns them back on
        /// when the bus later leaves Preview.
        /// </summary>
        static void OnBusFollowingChanged(object sender, DependencyPropertyChangedEventArgs args)
		{
			IsoMonitorData data = sender as IsoMonitorData;
			// Reads the value back from the object rather than from args.NewValue; inside the
			// callback both already hold the new value.
			if (data.BusFollowing == IsoBus.Preview)
			{
				data.IsTrackingVisible = false;
				data.AreHotSpotsVisible = false;
				data.HasCheckerboard = false;
			}
		}
	}
}
