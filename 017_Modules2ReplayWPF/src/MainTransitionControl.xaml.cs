/*
 * Connects a transition preset combo control to a MainTransitionViewModel so that preset paths and
 * the selected effect stay in step in both directions. When the combo reports it has loaded, it is
 * set up as a DSK transition and filled with default presets, the stored FX paths are copied onto
 * it, and its selected index is bound two-way to SelectedFXIndex. A preset the user changes is
 * written into the view model while m_ignoreChange is set, so the Replace notification it causes
 * is not pushed back into the combo. A path replaced in the view model is pushed into the combo,
 * and every path then ends in UpdateTransitionParams.
 */
using Components.UI.ExtensionMethods;
using Components.UI.VideoControls;
using Components.UI.VideoControls.Interfaces;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Modules2.Replay.WPF
{

    public partial class MainTransitionControl : UserControl
    {

        /// <summary>
        /// The combo seen on the last load, used when view model path changes need to reach it.
        /// </summary>
        Onyx_TransitionCombo m_comboCtrl = null;
        /// <summary>
        /// True only while this control writes a path into the view model itself.
        /// </summary>
        bool m_ignoreChange;

        public MainTransitionControl()
        {
            // Created before InitializeComponent so the view model already exists when the XAML is
            // loaded.
            ViewModel = new MainTransitionViewModel();
            InitializeComponent( );
            this.Effects_Slider.ChangeDefault( 0 );
        }

        public MainTransitionViewModel ViewModel
        {
            get; private set;
        }

        public bool IsBackgroundAnimation
        {
            get;private set;
        }

        private void TransOut_CtrlLoaded( object sender, System.EventArgs e )
        {
            var comboCtrl = sender as Onyx_TransitionCombo;
            if( comboCtrl != null )
            {
                comboCtrl.HasAnimationDefaults = true;
                comboCtrl.TransitionType = eTransitionTypes.DSK;
                IsBackgroundAnimation = true;
                int count = comboCtrl.PresetCount;

                // Take(count) cuts the default list to the combo's preset count; if fewer defaults
                // exist, Presets is shorter and only those items are set up below.
                comboCtrl.Presets = Onyx_TransitionCombo.GetDefaultTransitionsFor3Play( IsBackgroundAnimation ).Take( count ).ToArray( );
                for( int i = 0; i < comboCtrl.Presets.Length; i++ )
                {
                    //If they dont have a Default Address, Or if they are a Fade, Uncheck the ADD
                    if( string.IsNullOrEmpty( comboCtrl.Presets[ i ] ) || comboCtrl.Presets[ i ].Contains( "fade" ) || i == 0 )
                    {
                        comboCtrl.PresetItems[ i ].HasAdd = false;
                        comboCtrl.PresetItems[ i ].IsFade = true;
                    }
                    // FXPaths may hold fewer entries than there are presets, and an empty stored
                    // path leaves the item's default filename in place.
                    if( i < ViewModel.FXPaths.Count && !string.IsNullOrEmpty( ViewModel.FXPaths[ i ] ) )
                    {
                        comboCtrl.PresetItems[ i ].Filename = ViewModel.FXPaths[ i ];
                    }
                }

                var b = new System.Windows.Data.Binding( "SelectedFXIndex" );
                b.Mode = System.Windows.Data.BindingMode.TwoWay;
                b.Source = ViewModel;
                comboCtrl.SetBinding( Onyx_TransitionCombo.SelectedIndexProperty, b );

                ViewModel.FXCount = comboCtrl.PresetCount;

                // The handler is added only on the first load, so a later load replaces the stored
                // combo without subscribing twice.
                if( m_comboCtrl == null )
                {
                    ViewModel.FXPaths.CollectionChanged += OnFXPathsCollectionChanged;
                }
                m_comboCtrl = comboCtrl;
            }
        }

        private void OnFXPathsCollectionChanged( object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e )
        {
            if( e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Replace && !m_ignoreChange )
            {
                // Only a single item replaced at the same index is applied; other kinds of
                // collection change are ignored.
                if( ( m_comboCtrl != null ) && ( e.NewStartingIndex == e.OldStartingIndex ) )
                {
                    int index = e.NewStartingIndex;
                    m_comboCtrl.SetPreset( index, ViewModel.FXPaths[ index ] );
                    UpdateTransitionParams( m_comboCtrl );
                }
            }
        }

        private void TransOut_ComboIndexChanged( object sender,System.EventArgs e )
        {
            var combo = sender as Onyx_TransitionCombo;
            if( combo == null )
            {
                return;
            }
            UpdateTransitionParams( combo );
        }

        private void TransOut_ComboPresetChanged( object sender, PresetChangedEventArgs e )
        {
            var combo = sender as Onyx_TransitionCombo;
            if( combo == null )
            {
                return;
            }
            // Setting the flag around the write stops OnFXPathsCollectionChanged from calling
            // SetPreset again for the change the user just made.
            m_ignoreChange = true;
            ViewModel.SetFXPathAt( e.Index, e.Path );
            m_ignoreChange = false;

            UpdateTransitionParams( combo );
        }

        private void UpdateTransitionParams( Onyx_TransitionCombo combo )
        {
            // Sends the combo's current duration, effect path and audio paths to the view model
            // for the selected effect.
            ViewModel.UpdateSelectedFXParams( combo.EffectDuration, combo.EffectPath, combo.EffectAudioFilePath, combo.EffectReverseAudioFilePath );
            // Focus is moved only when no element has keyboard focus, and only to an OnyxButton
            // found in the combo that is named presetButton.
            if( System.Windows.Input.Keyboard.FocusedElement == null )
            {
                var buttonCtrl = UiUtils.GetVisualChild<Components.UI.Styles.OnyxButton>( combo );
                if( ( buttonCtrl != null ) && ( buttonCtrl.Name == "presetButton" ) )
                {
                    buttonCtrl.Focus();
                }
            }
        }
    }

}
