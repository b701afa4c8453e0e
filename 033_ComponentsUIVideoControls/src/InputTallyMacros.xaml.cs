/*
 * Shows and edits the tally-macro settings of one video input, taken from the InputTallyMacrosS
 * entries of the object assigned to Input. Assigning a non-null Input runs OnInputChanged, which
 * binds a checkbox and an event button to each of eight trigger entries. It also ties IsActive to
 * every entry's IsEnabledGlobally through one multibinding. Through that multibinding, IsActive is
 * read from the Program_Row entry and written to all eight. Checking any wired checkbox and the
 * restore action both work by setting IsActive, so they reach all entries through the
 * multibinding.
 */
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Macros;
using Framework.UI.Video;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using VideoMacros = Framework.UI.Video.InputTallyMacros;

namespace Components.UI.VideoControls
{
    /// <summary>
    /// Interaction logic for InputTallyMacros.xaml
    /// </summary>
    public partial class InputTallyMacros : UserControl
    {
        #region public IInput Input { get; set; }

        /// <summary>
        /// The input whose macros are shown; defaults to null, and every assignment runs
        /// OnInputChanged, which builds all bindings against this object.
        /// </summary>
        public IInput Input
        {
            // Goes through the dependency-property store, so values set by bindings or styles are
            // read here as well.
            get { return (IInput)GetValue(InputProperty); }
            set { SetValue(InputProperty, value); }
        }

        /// <summary>
        /// Identified the Input dependency property.
        /// </summary>
        public static readonly DependencyProperty InputProperty =
            DependencyProperty.Register("Input", typeof(IInput), typeof(InputTallyMacros),
                new UIPropertyMetadata(null, OnInputChanged));
        #endregion

        #region public bool IsActive { get; set; }

        /// <summary>
        /// Identifies the IsActive dependency property.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register("IsActive", typeof(Boolean), typeof(InputTallyMacros), new PropertyMetadata(false));

        /// <summary>
        /// Global on/off state; once OnInputChanged has run, this value is the target of the
        /// eight-way multibinding rather than a plain stored flag.
        /// </summary>
        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }
        #endregion

        /// <summary>
        /// Bindings are not made here, because Input is usually unset at construction; they are
        /// made in OnInputChanged once Input arrives.
        /// </summary>
        public InputTallyMacros()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so named XAML elements already exist if it ever
            // touches them.
            EventButtonSetup();
        }

        /// <summary>
        /// Expects Input to be set: with a null Input, IsActive is still set to false, then the
        /// InputTallyMacrosS access throws a NullReferenceException.
        /// </summary>
        public void RestoreInputTallyMacrosToDefaults()
        {
            // Done first: after OnInputChanged has run, this false goes back through the
            // multibinding, and ConvertBack writes false to IsEnabledGlobally on all eight trigger
            // entries.
            IsActive = false;

            // Each entry resets its own state through RestoreDefaults; the bound checkboxes and
            // event buttons pick up the new values through their two-way bindings.
            Input.InputTallyMacrosS.ForEach(kvp => kvp.Value.RestoreDefaults());

            // Walks the controls under StatesContentGrid and closes the popup of every EventButton
            // found, so no editor stays open over reset values.
            StatesContentGrid.FindAllCntrlsOfTypeTAndDoAction((EventButton eb) =>
            {
                eb.IsPopupOpen = false;
            });

        }

        /// <summary>
        /// Load handler; in the designer it returns before doing anything, and outside it there is
        /// no further work either.
        /// </summary>
        void OnLoaded(object sender, EventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
        }

        #region void OnInputChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)

        /// <summary>
        /// Builds every binding of the control against the newly assigned Input. When Input becomes
        /// null the guard skips all work, so bindings to the previous Input stay in place. Bindings
        /// are replaced on each new Input because SetBinding on the same property overrides the
        /// earlier one.
        /// </summary>
        static void OnInputChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The pattern match gives the static callback its instance; the null check keeps the
            // indexer calls below off a null Input.
            if (d is InputTallyMacros s
                && s.Input != null)
            {
                #region MULTIBINDINGS

                // Shared by the whole multibinding; see the nested class for how one value maps to
                // eight sources.
                EnableGlobalChkBxInputTallyMacrosConverter enableGlobalConverter = new EnableGlobalChkBxInputTallyMacrosConverter();

                // Binding order matters: the converter reads position 0 and writes one value per
                // position, so the child bindings below must stay in this order and count.
                MultiBinding IsActiveMulitBinding_Full = new MultiBinding();
                IsActiveMulitBinding_Full.Converter = enableGlobalConverter;

                // The leader, at position 0, is the only two-way child, so it alone decides what
                // IsActive shows.
                Binding Program_Row_MulitBindingLeader = new Binding("IsEnabledGlobally");
                // Two-way so a change to Program_Row's IsEnabledGlobally flows into IsActive
                // through Convert.
                Program_Row_MulitBindingLeader.Mode = BindingMode.TwoWay;
                Program_Row_MulitBindingLeader.Source = s.Input.InputTallyMacrosS[VideoMacros.InputTallyMacrosTriggers.Program_Row];
                Program_Row_MulitBindingLeader.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

                IsActiveMulitBinding_Full.Bindings.Add(Program_Row_MulitBindingLeader);

                Binding Preview_Row_MulitBindingChild = new Binding("IsEnabledGlobally");
                // One-way-to-source: this entry only receives values from ConvertBack, so its own
                // changes never alter IsActive.
                Preview_Row_MulitBindingChild.Mode = BindingMode.OneWayToSource;
                Preview_Row_MulitBindingChild.Source = s.Input.InputTallyMacrosS[VideoMacros.InputTallyMacrosTriggers.Preview_Row];
                Preview_Row_MulitBindingChild.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

                IsActiveMulitBinding_Full.Bindings.Add(Preview_Row_MulitBindingChild);

                Binding Me_Row_MulitBindingChild = new Binding("IsEnabledGlobally");
                Me_Row_MulitBindingChild.Mode = BindingMode.OneWayToSource;
                Me_Row_MulitBindingChild.Source = s.Input.InputTallyMacrosS[VideoMacros.InputTallyMacrosTriggers.ME_T_Bar];
                Me_Row_MulitBindingChild.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

                IsActiveMulitBinding_Full.Bindings.Add(Me_Row_MulitBindingChild);

                Binding DSK_MulitBindingChild = new Binding("IsEnabledGlobally");
                DSK_MulitBindingChild.Mode = BindingMode.OneWayToSource;
                DSK_MulitBindingChild.Source = s.Input.InputTallyMacrosS[VideoMacros.InputTallyMacrosTriggers.DSK];
                DSK_MulitBindingChild.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

                IsActiveMulitBinding_Full.Bindings.Add(DSK_MulitBindingChild);

                Binding LowerThird_MulitBindingChild = new Binding("IsEnabledGlobally");
                LowerThird_MulitBindingChild.Mode = BindingMode.OneWayToSource;
                // This child, named LowerThird_MulitBindingChild, has the P_Tally entry as its
                // source; the variable names of the next two children likewise differ from the
                // triggers they carry.
                LowerThird_MulitBindingChild.Source = s.Input.InputTallyMacrosS[VideoMacros.InputTallyMacrosTriggers.P_Tally];
                LowerThird_MulitBindingChild.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

                IsActiveMulitBinding_Full.Bindings.Add(LowerThird_MulitBindingChild);

                Binding LineArt_MulitBindingChild = new Binding("IsEnabledGlobally");
                LineArt_MulitBindingChild.Mode = BindingMode.OneWayToSource;
                // The source is the PV_Tally entry.
                LineArt_MulitBindingChild.Source = s.Input.InputTallyMacrosS[VideoMacros.InputTallyMacrosTriggers.PV_Tally];
                LineArt_MulitBindingChild.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

                IsActiveMulitBinding_Full.Bindings.Add(LineArt_MulitBindingChild);

                Binding PreviewPreset_MulitBindingChild = new Binding("IsEnabledGlobally");
                PreviewPreset_MulitBindingChild.Mode = BindingMode.OneWayToSource;
                // The source is the ME_AnyTBar entry.
                PreviewPreset_MulitBindingChild.Source = s.Input.InputTallyMacrosS[VideoMacros.InputTallyMacrosTriggers.ME_AnyTBar];
                PreviewPreset_MulitBindingChild.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

                IsActiveMulitBinding_Full.Bindings.Add(PreviewPreset_MulitBindingChild);

                Binding KeyRow_MulitBindingChild = new Binding("IsEnabledGlobally");
                KeyRow_MulitBindingChild.Mode = BindingMode.OneWayToSource;
                KeyRow_MulitBindingChild.Source = s.Input.InputTallyMacrosS[VideoMacros.InputTallyMacrosTriggers.Key];
                KeyRow_MulitBindingChild.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

                IsActiveMulitBinding_Full.Bindings.Add(KeyRow_MulitBindingChild);

                // Two-way on the multibinding lets IsActive flow back through ConvertBack;
                // PropertyChanged pushes each change at once rather than on focus loss.
                IsActiveMulitBinding_Full.Mode = BindingMode.TwoWay;
                IsActiveMulitBinding_Full.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

                #endregion MULTIBINDINGS


                #region GLOBAL

                // Example: setting IsActive to true yields eight trues from ConvertBack, so
                // Program_Row, Preview_Row, ME_T_Bar, DSK, P_Tally, PV_Tally, ME_AnyTBar and Key
                // all get IsEnabledGlobally true.
                s.SetBinding(IsActiveProperty, IsActiveMulitBinding_Full);

                #endregion GLOBAL

                #region FILL

                #region PGM Row

                // Each trigger gets the same three two-way bindings: the checkbox to IsEnabled,
                // and the event button's on and off events to SelectedOnEvent and SelectedOffEvent
                // of that entry.
                s.ChkBx_PGM_Row.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsEnabled")
                {
                    Source = s.Input.InputTallyMacrosS[VideoMacros.InputTallyMacrosTriggers.Program_Row],
                    Mode = BindingMode.TwoWay
                });
                // Two-way, so an event picked in the button is stored on the macro entry and
                // survives rebuilding the view.
                s.EventBtn_PGMRow.SetBinding(EventButton.SelectedOnEventProperty, new Binding("SelectedOnEvent")
                {
                    Source = s.Input.InputTallyMacrosS[VideoMacros.InputTallyMacrosTriggers.Program_Row],
                    Mode = BindingMode.TwoWay
                });
                // Paired with the on event above; the same entry holds both, one for each edge of
                // the tally state.
                s.EventBtn_PGMRow.SetBinding(EventButton.SelectedOffEventProperty, new Binding("SelectedOffEvent")
                {
                    Source = s.Input.InputTallyMacrosS[VideoMacros.InputTallyMacrosTriggers.Program_Row],
                    Mode = BindingMode.TwoWay
                });

                #endregion PGM

                #region Preview

                s.ChkBx_PREV_Row.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsEnabled")
                {
                    Source = s.Input.InputTallyMacrosS[VideoMacros.InputTallyMacrosTriggers.Preview_Row],
                    Mode = BindingMode.TwoWay
                });
                s.EventBtn_PREVRow.SetBinding(EventButton.SelectedOnEventProperty, new Binding("SelectedOnEvent")
                {
                    Source = s.Input.InputTallyMacrosS[VideoMacros.InputTallyMacrosTriggers.Preview_Row],
                    Mode = BindingMode.TwoWay
                });
                s.EventBtn_PREVRow.SetBinding(EventButton.SelectedOffEventProperty, new Binding("SelectedOffEvent")
                {
                    Source = s.Input.InputTallyMacrosS[VideoMacros.InputTallyMacrosTriggers.Preview_Row],
                    Mode = BindingMode.TwoWay
                });


                #endregion Preview

                #region ME_T_Bar Row

                s.ChkBx_ME_Row.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsEnabled")
                {
                    Source = s.Input.InputTallyMacrosS[VideoMacros.InputTallyMacrosTriggers.ME_T_Bar],
                    Mode = BindingMode.TwoWay
                });

                s.EventBtn_MERow.SetBinding(EventButton.SelectedOnEventProperty, new Binding("SelectedOnEvent")
                {
                    Source = s.Input.InputTallyMacrosS[VideoMacros.InputTallyMacrosTriggers.ME_T_Bar],
                    Mode = BindingMode.TwoWay
                });
                s.EventBtn_MERow.SetBinding(EventButton.SelectedOffEventProperty, new Binding("SelectedOffEvent")
                {
                    Source = s.Input.InputTallyMacrosS[VideoMacros.InputTallyMacrosTriggers.ME_T_Bar],
                    Mode = BindingMode.TwoWay
                });


                #endregion ME_T_Bar Row

                #region DSK

                s.ChkBx_DSK.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsEnabled")
                {
                    Source = s.Input.InputTallyMacrosS[VideoMacros.InputTallyMacrosTriggers.DSK],
                    Mode = BindingMode.TwoWay
                });
                s.EventBtn_DSK.SetBinding(EventButton.SelectedOnEventProperty, new Binding("SelectedOnEvent")
                {
                    Source = s.Input.InputTallyMacrosS[VideoMacros.InputTallyMacrosTriggers.DSK],
                    Mode = BindingMode.TwoWay
                });
                s.EventBtn_DSK.SetBinding(EventButton.SelectedOffEventProperty, new Binding("SelectedOffEvent")
                {
                    Source = s.Input.InputTallyMacrosS[VideoMacros.InputTallyMacrosTriggers.DSK],
                    Mode = BindingMode.TwoWay
                });
                #endregion DSK

                #region P_Tally

                s.ChkBx_Program_Tally.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsEnabled")
                {
                    Source = s.Input.InputTallyMacrosS[VideoMacros.InputTallyMacrosTriggers.P_Tally],
                    Mode = BindingMode.TwoWay
                });
                s.EventBtn_ProgramTally.SetBinding(EventButton.SelectedOnEventProperty, new Binding("SelectedOnEvent")
                {
                    Source = s.Input.InputTallyMacrosS[VideoMacros.InputTallyMacrosTriggers.P_Tally],
                    Mode = BindingMode.TwoWay
                });
                s.EventBtn_ProgramTally.SetBinding(EventButton.SelectedOffEventProperty, new Binding("SelectedOffEvent")
                {
                    Source = s.Input.InputTallyMacrosS[VideoMacros.InputTallyMacrosTriggers.P_Tally],
                    Mode = BindingMode.TwoWay
                });
                #endregion P_Tally

                #region PV_Tally

                s.ChkBx_Preview_Tally.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsEnabled")
                {
                    Source = s.Input.InputTallyMacrosS[VideoMacros.InputTallyMacrosTriggers.PV_Tally],
                    Mode = BindingMode.TwoWay
                });
                s.EventBtn_PreviewTally.SetBinding(EventButton.SelectedOnEventProperty, new Binding("SelectedOnEvent")
                {
                    Source = s.Input.InputTallyMacrosS[VideoMacros.InputTallyMacrosTriggers.PV_Tally],
                    Mode = BindingMode.TwoWay
                });
                s.EventBtn_PreviewTally.SetBinding(EventButton.SelectedOffEventProperty, new Binding("SelectedOffEvent")
                {
                    Source = s.Input.InputTallyMacrosS[VideoMacros.InputTallyMacrosTriggers.PV_Tally],
                    Mode = BindingMode.TwoWay
                });
                #endregion PV_Tally

                #region ME_AnyTBar

                s.ChkBx_ME_Any_Row.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsEnabled")
                {
                    Source = s.Input.InputTallyMacrosS[VideoMacros.InputTallyMacrosTriggers.ME_AnyTBar],
                    Mode = BindingMode.TwoWay
                });
                s.EventBtn_MEAnyRow.SetBinding(EventButton.SelectedOnEventProperty, new Binding("SelectedOnEvent")
                {
                    Source = s.Input.InputTallyMacrosS[VideoMacros.InputTallyMacrosTriggers.ME_AnyTBar],
                    Mode = BindingMode.TwoWay
                });
                s.EventBtn_MEAnyRow.SetBinding(EventButton.SelectedOffEventProperty, new Binding("SelectedOffEvent")
                {
                    Source = s.Input.InputTallyMacrosS[VideoMacros.InputTallyMacrosTriggers.ME_AnyTBar],
                    Mode = BindingMode.TwoWay
                });
                #endregion ME_AnyTBar

                #region KEY

                s.ChkBx_KEY.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsEnabled")
                {
                    Source = s.Input.InputTallyMacrosS[VideoMacros.InputTallyMacrosTriggers.Key],
                    Mode = BindingMode.TwoWay
                });
                s.EventBtn_KEY.SetBinding(EventButton.SelectedOnEventProperty, new Binding("SelectedOnEvent")
                {
                    Source = s.Input.InputTallyMacrosS[VideoMacros.InputTallyMacrosTriggers.Key],
                    Mode = BindingMode.TwoWay
                });
                s.EventBtn_KEY.SetBinding(EventButton.SelectedOffEventProperty, new Binding("SelectedOffEvent")
                {
                    Source = s.Input.InputTallyMacrosS[VideoMacros.InputTallyMacrosTriggers.Key],
                    Mode = BindingMode.TwoWay
                });
                #endregion KEY

                #endregion FILL
            }
        }

        /// <summary>
        /// Fans one Boolean out to eight sources and reads it back from the first one only.
        /// </summary>
        public class EnableGlobalChkBxInputTallyMacrosConverter : IMultiValueConverter
        {
            /// <summary>
            /// Returns the Program_Row value at position 0 unchanged; the values from the other
            /// seven positions are ignored.
            /// </summary>
            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                return values[0];
            }

            /// <summary>
            /// Must return exactly one element per child binding, in the same order; the array
            /// below has eight entries for the eight children added in OnInputChanged.
            /// </summary>
            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                // Position 0 also goes back to Program_Row, so the leader is kept equal to the
                // value just set.
                return new object[] { value, value, value, value, value,
                    value, value, value };
            }
        }
        #endregion void OnInputChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)

        #region buttons

        #region RestoreInputTallyMacrosToDefaults

        /// <summary>
        /// Routed-event overload that only forwards to the public
        /// RestoreInputTallyMacrosToDefaults, so both paths reset in the same way.
        /// </summary>
        void RestoreInputTallyMacrosToDefaults(object sender, RoutedEventArgs e)
        {
            RestoreInputTallyMacrosToDefaults();
        }
        #endregion RestoreInputTallyMacrosToDefaults

        /// <summary>
        /// Checking any wired checkbox turns IsActive on, which through the multibinding sets
        /// IsEnabledGlobally on all eight entries; unchecking leaves IsActive as it is.
        /// </summary>
        void OnEventCheckboxClicked(object sender, RoutedEventArgs args)
        {
            if (sender is CheckBox)
            {
                // Reading .Value assumes a two-state checkbox, since a null IsChecked makes Value
                // throw an InvalidOperationException.
                if ((sender as CheckBox).IsChecked.Value)
                {
                    IsActive = true;
                }
            }
        }

        /// <summary>
        /// Called once from the constructor; its body holds a single empty statement, so the call
        /// has no effect.
        /// </summary>
        void EventButtonSetup()
        {
            ;
        }
        #endregion buttons
    }
}
