/*
 * Editor panel for the hotspots of an IInput, with eight position spinners and eight event
 * buttons. When Input is assigned, OnInputChanged tops the hotspot list up to eight entries placed
 * on a unit-circle arc and gives each one a numbered shortcut prefix. Spinner edits set
 * m_IsEditing and call ToggleMarkers. That raises IsAdjustingHotspots and keeps it raised until
 * editing stops and a 1.5 second timer runs out. ResetAllHotspots disables hotspots, restores each
 * one's defaults and spreads them evenly around the circle.
 */
using Framework.UI.Video;

using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Threading;
using Components.UI.Controls;
using FrameWork.Versions.CLR;
using Components.UI.Config;
using System.Linq;
using Components.UI.Macros;

namespace Components.UI.VideoControls
{
    public partial class HotSpots : UserControl, INotifyPropertyChanged
    {
        #region Events
        public EventHandler AllHotspotsEnableChanged;
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion


        #region Data
        public const double MinSize = 0.01;
        public const double MaxSize = 0.5;

        private DispatcherTimer previewTimer;
        private bool m_SessionLoaded;
        private bool m_IsEditing;

        public static readonly DependencyProperty InputProperty =
            DependencyProperty.Register("Input", typeof(IInput),
            typeof(HotSpots), new UIPropertyMetadata(null, OnInputChanged));

        public static readonly DependencyProperty PreviewModeProperty =
            DependencyProperty.Register("PreviewMode", typeof(string),
            typeof(HotSpots), new UIPropertyMetadata("all"));

        public static readonly DependencyProperty IsAdjustingHotspotsPreperty =
            DependencyProperty.Register("IsAdjustingHotspots", typeof(bool),
            typeof(HotSpots), new UIPropertyMetadata(false));

        #endregion
        #region Properties
        public IInput Input
        {
            get { return (IInput)GetValue(InputProperty); }
            set { SetValue(InputProperty, value); } 
        }

        public bool IsAdjustingHotspots
        {
            get { return (bool)GetValue(IsAdjustingHotspotsPreperty); }
            set { SetValue(IsAdjustingHotspotsPreperty, value); }
        }

        public string PreviewMode
        {
            get { return (string)GetValue(PreviewModeProperty); }
            set { SetValue(PreviewModeProperty, value); }
        }
        #endregion 

        #region Constructor
        public HotSpots()
        {
            InitializeComponent();
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            // Casting both parts to double keeps the fraction. For a 16:9 switcher the ratio is
            // about 1.778, so every spinner's X range becomes about -1.778 to 1.778; Y limits are
            // left untouched here.
            double aspectRatio = ((double)SwitcherProperties.AspectRatioX / (double)SwitcherProperties.AspectRatioY);

            Position_Spinner_1.MinimumX = -aspectRatio;
            Position_Spinner_1.MaximumX = aspectRatio;
            Position_Spinner_2.MinimumX = -aspectRatio;
            Position_Spinner_2.MaximumX = aspectRatio;
            Position_Spinner_3.MinimumX = -aspectRatio;
            Position_Spinner_3.MaximumX = aspectRatio;
            Position_Spinner_4.MinimumX = -aspectRatio;
            Position_Spinner_4.MaximumX = aspectRatio;
            Position_Spinner_5.MinimumX = -aspectRatio;
            Position_Spinner_5.MaximumX = aspectRatio;
            Position_Spinner_6.MinimumX = -aspectRatio;
            Position_Spinner_6.MaximumX = aspectRatio;
            Position_Spinner_7.MinimumX = -aspectRatio;
            Position_Spinner_7.MaximumX = aspectRatio;
            Position_Spinner_8.MinimumX = -aspectRatio;
            Position_Spinner_8.MaximumX = aspectRatio;
        }
        #endregion

        #region Control Button
        public void SetEventButtonsVisibility(bool isVisible)
        {
            // Collapsed rather than Hidden, so hidden buttons take no layout space.
            var visibility = Visibility.Collapsed;
            if (isVisible)
            {
                visibility = Visibility.Visible;
            }
            EventBtn_1.Visibility = visibility;
            EventBtn_2.Visibility = visibility;
            EventBtn_3.Visibility = visibility;
            EventBtn_4.Visibility = visibility;
            EventBtn_5.Visibility = visibility;
            EventBtn_6.Visibility = visibility;
            EventBtn_7.Visibility = visibility;
            EventBtn_8.Visibility = visibility;
        }

        /// <summary>
        /// Runs each time Input changes and does nothing when the new Input or its HotSpots list is
        /// null.
        /// </summary>
        static void OnInputChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HotSpots hotspotBoxes = d as HotSpots;
            if (hotspotBoxes == null || hotspotBoxes.Input == null)
                return;

            if (hotspotBoxes.Input.HotSpots != null)
            {
                // Adds hotspots until there are eight, stopping early if AddHotSpot refuses; a
                // list that already has eight or more is left as is.
                while (hotspotBoxes.Input.HotSpots.Count < 8)
                {
                    bool added = hotspotBoxes.Input.AddHotSpot();
                    if (!added)
                        break;
                    // The angle uses the list size after the add, so the hotspot at index 0 gets
                    // 240 degrees (X = -0.5, Y = 0.866 after the sign flip on Y). Each later index
                    // steps down by about 42.86 degrees, to index 7 at -60 degrees (X = 0.5, Y =
                    // 0.866).
                    double theta = 240.0 - (hotspotBoxes.Input.HotSpots.Count - 1) * (300.0 / 7.0);
                    hotspotBoxes.Input.HotSpots.Last().X = (float)Math.Cos(theta * (Math.PI / 180.0));
                    hotspotBoxes.Input.HotSpots.Last().Y = (float)-Math.Sin(theta * (Math.PI / 180.0));

                }
                // Prefixes are rebuilt for every hotspot, existing ones included; index 3, for
                // example, gets the input's prefix followed by "_hotspot_3".
                for (int i = 0; i < hotspotBoxes.Input.HotSpots.Count; i++)
                    hotspotBoxes.Input.HotSpots[i].ShortcutsPrefix = hotspotBoxes.Input.ShortcutsPrefix + "_hotspot_" + i;
            }
        }

        private void OnLoaded(object sender, EventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            if (!m_SessionLoaded)
            {
                m_SessionLoaded = true;

            }

        }

        #endregion

        #region UI Event Implementation
        private void OnHotspotClicked ( object sender, RoutedEventArgs args )
        {
        }

        private void OnSpinnerValueChanged(object sender, QuadChangedEventArgs quadChangedEventArgs)
        {
            // Marks an edit in progress so the timer keeps the markers shown until
            // OnSpinnerFinishedEditing clears the flag.
            m_IsEditing = true;
            ToggleMarkers();
        }

        private void OnSpinnerFinishedEditing(object sender, EventArgs e)
        {
            m_IsEditing = false;
        }

        private void ToggleMarkers()
        {
            IsAdjustingHotspots = true;

            if (previewTimer != null && previewTimer.IsEnabled)
            {
                previewTimer.Stop();        //Reset the timer, if the user moves the mouse again before time is out
            }
            // A fresh timer is made on every call and the old one is left stopped, so only the
            // newest timer's Tick can clear IsAdjustingHotspots.
            previewTimer = new DispatcherTimer(DispatcherPriority.Background);
            previewTimer.Interval = TimeSpan.FromSeconds(1.5); //How long the handles will appear, after the user stops editing them
            previewTimer.Tick += (sndr, ee) =>
            {
                // While a spinner is still being edited, the timer restarts for another 1.5
                // seconds instead of clearing the flag.
                if (!m_IsEditing)
                {
                    IsAdjustingHotspots = false;
                    ((DispatcherTimer)sndr).Stop();
                }
                else
                {
                    ((DispatcherTimer)sndr).Stop(); ((DispatcherTimer)sndr).Start();
                }
            };
            previewTimer.Start();
        }

        #endregion
        #region Commands
        private void RestoreHotSpotDefaults(object sender, RoutedEventArgs e)
        {
            ResetAllHotspots();
        }

        public void ResetAllHotspots()
        {
            Input.HotspotsEnabled = false;
            foreach (HotSpot hotSpot in Input.HotSpots)
            {
                hotSpot.RestoreDefaults(false);
            }
            // The hotspots are spread evenly, offset by half a step. With 8 hotspots the step is
            // 45 degrees, so index 0 sits at 22.5 degrees with X = -0.383 and Y = 0.924. On an
            // empty list the division gives infinity, but the loop below never runs.
            float radiansPerStep = 2f * (float)Math.PI / Input.HotSpots.Count;
            for (int i = 0; i < Input.HotSpots.Count; i++)
            {
                // Null entries are skipped but still keep their slot in the spacing.
                if (Input.HotSpots[i] != null)
                {
                    float theta = (0.5f + i) * radiansPerStep;
                    Input.HotSpots[i].X = -(float)Math.Sin(theta);
                    Input.HotSpots[i].Y = (float)Math.Cos(theta);
                }
            }

        }
        #endregion

        private void NotifyPropertyChanged ( string property )

        {
            // Raises PropertyChanged only when something has subscribed.
            if ( PropertyChanged != null )
                PropertyChanged ( this, new System.ComponentModel.PropertyChangedEventArgs ( property ) );
        }

        /// <summary>
        /// Relabels the checkbox whenever its IsEnabled flips, so a disabled checkbox says hotspots
        /// are disabled in the options menu.
        /// </summary>
        private void Enable_Hotspots_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ( ( CheckBox ) sender ).Content = ( bool ) e.NewValue ? "Hotspots" : "Hotspots   (Disabled in Options Menu)";
        }

    }
}
