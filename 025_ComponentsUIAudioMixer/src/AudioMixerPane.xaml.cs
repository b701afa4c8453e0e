/*
 * Hosts the mixer's input and output channel strips, which are bound to the active preset. It
 * caches the InputPane and OutputPane controls found in the generated item containers. While the
 * control is loaded, a dispatcher timer redraws their VU meters from that cache. On size changes
 * it re-reads the panes and uses the first input pane's measured heights to hide or show the VU
 * row, the dB scale and the solo row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Input;
using Framework.UI;

namespace Components.UI.AudioMixer
{
    /// <summary>
    /// Interaction logic for AudioMixerPane.xaml
    /// </summary>
    public partial class AudioMixerPane : UserControl
    {
        public AudioMixerPane()
        {
            DataContextChanged += OnDataContextChanged;
            Unloaded += OnUnloaded;
            InitializeComponent();
            // The panes show the inputs and outputs of the mixer's active preset.
            InputsPanel.SetBinding(ItemsControl.ItemsSourceProperty, "AudioMixerConfig.ActivePreset.Inputs");
            OutputsPanel.SetBinding(ItemsControl.ItemsSourceProperty, "AudioMixerConfig.ActivePreset.Outputs");
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The preset dock gets a model only when the context is an AudioMixer4; any other
            // context leaves the dock's previous model in place.
            if(DataContext as AudioMixer4 != null)
            {
                MemPresetDock.Model = (DataContext as AudioMixer4).MemPresetDockModel;
            }
        }

        /// <summary>
        /// Sends mouse moves to the preset dock only while the pointer is over the slide-out;
        /// anywhere else the dock animation is cleared.
        /// </summary>
        public void AudiomixerPaneMouseMove(object sender, MouseEventArgs e)
        {
            if (PresetDock_Slideout.IsMouseOver)
            {
                this.MemPresetDock.OnPresetBinMouseMove(sender, e);
            }
            else
            {
                this.MemPresetDock.ClearDockAnim();
            }
        }

        /// <summary>
        /// Set once on the first load and never reset in OnUnloaded, so the timer is created only
        /// once and reused on every later load.
        /// </summary>
        private bool _IsLoaded = false;
        private DispatcherTimer _RenderTimer;
        private List<InputPane> _InputPanes = new List<InputPane>();
        private List<OutputPane> _OutputPanes = new List<OutputPane>();

        private void OnLoaded(object sender, RoutedEventArgs args)
        {
            if (!_IsLoaded)
            {
                _RenderTimer = new DispatcherTimer();
                // 33 ms gives roughly 30 VU redraws per second.
                _RenderTimer.Interval = TimeSpan.FromMilliseconds(33);
                _RenderTimer.Tick += OnTick;

                _IsLoaded = true;
            }

            // Started on every load because OnUnloaded stops it.
            _RenderTimer.Start();

            // The lists are filled only here and in OnSizeChanged, so panes created later are not
            // redrawn until one of these runs again.
            RefreshPaneLists();
        }

        private void OnUnloaded(object sender, RoutedEventArgs args)
        {
            if (_RenderTimer != null)
            {
                _RenderTimer.Stop();
            }
        }

        /// <summary>
        /// Rebuilds both caches from the item containers and does nothing before the first load.
        /// Containers not generated yet come back null and are skipped, so a list can hold fewer
        /// panes than there are items. From each container only the first matching pane is kept.
        /// </summary>
        private void RefreshPaneLists()
        {
            if (_IsLoaded)
            {
                _InputPanes.Clear();
                _OutputPanes.Clear();

                for (int i = 0; i < InputsPanel.Items.Count; i++)
                {
                    ContentPresenter container = InputsPanel.ItemContainerGenerator.ContainerFromIndex(i) as ContentPresenter;
                    if (container != null)
                    {
                        var inputPanes = container.FindVisualChildren<InputPane>();
                        if (inputPanes.Count() > 0)
                        {
                            _InputPanes.Add(inputPanes.First());
                        }
                    }
                }

                for (int i = 0; i < OutputsPanel.Items.Count; i++)
                {
                    ContentPresenter container = OutputsPanel.ItemContainerGenerator.ContainerFromIndex(i) as ContentPresenter;
                    if (container != null)
                    {
                        var outputPanes = container.FindVisualChildren<OutputPane>();
                        if (outputPanes.Count() > 0)
                        {
                            _OutputPanes.Add(outputPanes.First());
                        }
                    }
                }
            }
        }

        protected void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            RefreshPaneLists();

            // The first input pane stands in for all of them, and nothing changes until it has a
            // measured height. For example, a 120 px fader collapses the VU row and the dB scale,
            // while a 200 px fader gives the row 335* and shows the scale.
            if (_InputPanes.Count > 0 && _InputPanes[0].ActualHeight > 0)
            {
                if (_InputPanes[0].FaderActualHeight < 150)
                {
                    VuRow.Height = new GridLength(0);
                    dB_grid.Visibility = System.Windows.Visibility.Collapsed;
                    dB_All_Markings.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    VuRow.Height = new GridLength(335, GridUnitType.Star);
                    dB_grid.Visibility = System.Windows.Visibility.Visible;
                    dB_All_Markings.Visibility = System.Windows.Visibility.Visible;
                }

                // This is the same 250 px threshold that InputPane uses to hide its own solo and
                // talk controls. Below it the row is set to zero; otherwise it is 36 px.
                if (_InputPanes[0].ActualHeight < 250)
                {
                    SoloRow.Height = new GridLength(0);
                }
                else
                {
                    SoloRow.Height = new GridLength(36);
                }
            }
        }

        private void OnTick(object sender, EventArgs e)
        {
            // Stopping here and restarting after the redraw makes the next tick come 33 ms after
            // this pass ends, not on a fixed schedule that a slow pass could overrun.
            _RenderTimer.Stop();

            foreach (var inputPane in _InputPanes)
            {
                inputPane.RenderVus();
            }

            foreach (var outputPane in _OutputPanes)
            {
                outputPane.RenderVus();
            }

            _RenderTimer.Start();
        }

        private void OnAudioConfigRequestClose(object sender, EventArgs e)
        {
            TheConfigPopup.IsOpen = false;
        }

        private void OnOutputAudioConfigRequestClose(object sender, EventArgs e)
        {
            TheOutputConfigPopup.IsOpen = false;
        }

        private void OnPopupClosing(object sender, EventArgs args)
        {
            // Returns focus to the main window after a config popup closes.
            System.Windows.Application.Current.MainWindow.Activate();
        }
    }
}
