/*
 * A toggle button that carries the definition of one switcher column as WPF dependency properties,
 * so XAML, styles and bindings can set and read them. Each public property except Index is a plain
 * GetValue/SetValue wrapper over its registered field, and Index is an ordinary CLR property. The
 * static constructor replaces the default Background with a brush taken from application
 * resources. The instance constructor gives each button its own empty AdditionalAudioNums
 * collection. Until set, numeric identifiers hold -1, strings null, Type ColumnType.Other and
 * IsGhosted false.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Components.UI.Styles;
using System.Windows;
using System.Windows.Controls;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Config;

namespace Components.UI.Switcher
{
    public class SwitcherButton : Components.UI.Styles.OnyxToggleButton
    {

        /// <summary>
        /// The registered default is null on purpose: a collection given as metadata default would
        /// be one object shared by every SwitcherButton, so the constructor creates a separate
        /// collection per instance instead.
        /// </summary>
        public static readonly DependencyProperty AdditionalAudioNumsProperty =
            DependencyProperty.Register("AdditionalAudioNums", typeof(ObservableCollection<int>), typeof(SwitcherButton)
                 , new PropertyMetadata(null));

        /// <summary>
        /// Until a value is assigned, Type reads as ColumnType.Other.
        /// </summary>
        public static readonly DependencyProperty TypeProperty =
               DependencyProperty.Register("Type", typeof(Components.UI.Switcher.Interfaces.Constants.ColumnType), typeof(SwitcherButton),
               new UIPropertyMetadata(Components.UI.Switcher.Interfaces.Constants.ColumnType.Other));

        /// <summary>
        /// SwitcherNum and AudioNum default to -1 rather than 0, so a button whose number was never
        /// set can be told apart from one numbered 0.
        /// </summary>
        public static readonly DependencyProperty SwitcherNumProperty =
            DependencyProperty.Register("SwitcherNum", typeof(int), typeof(SwitcherButton),
            new UIPropertyMetadata(-1));

        public static readonly DependencyProperty AudioNumProperty =
            DependencyProperty.Register("AudioNum", typeof(int), typeof(SwitcherButton),
            new UIPropertyMetadata(-1));

        public static readonly DependencyProperty InternalNameProperty =
                   DependencyProperty.Register("InternalName", typeof(string), typeof(SwitcherButton),
                   new UIPropertyMetadata(null));

        public static readonly DependencyProperty DefaultLongNameProperty =
                     DependencyProperty.Register("DefaultLongName", typeof(string), typeof(SwitcherButton),
                     new UIPropertyMetadata(null));

        public static readonly DependencyProperty DefaultShortNameProperty =
                    DependencyProperty.Register("DefaultShortName", typeof(string), typeof(SwitcherButton),
                    new UIPropertyMetadata(null));

        public static readonly DependencyProperty IsGhostedProperty =
                 DependencyProperty.Register("IsGhosted", typeof(bool), typeof(SwitcherButton),
                 new UIPropertyMetadata(false));

        public static readonly DependencyProperty ResponseNameProperty =
                 DependencyProperty.Register("ResponseName", typeof(string), typeof(SwitcherButton),
                 new UIPropertyMetadata(null));

        public static readonly DependencyProperty CommandNameProperty =
                 DependencyProperty.Register("CommandName", typeof(string), typeof(SwitcherButton),
                 new UIPropertyMetadata(null));

        /// <summary>
        /// NumColumns starts at 0 until set.
        /// </summary>
        public static readonly DependencyProperty NumColumnsProperty =
              DependencyProperty.Register("NumColumns", typeof(int), typeof(SwitcherButton),
              new UIPropertyMetadata(0));

        public static readonly DependencyProperty DefaultAudioNameProperty =
                    DependencyProperty.Register("DefaultAudioName", typeof(string), typeof(SwitcherButton),
                   new UIPropertyMetadata(null));

        public static readonly DependencyProperty AliasProperty =
               DependencyProperty.Register("Alias", typeof(string), typeof(SwitcherButton),
               new PropertyMetadata(null));


        // This displays the command name of the switcher button. This refers to the internal
        // name such as "F1" rather than some free form or user selected name.
        [Category("ZennoNia")]
        [Description("Switcher Definition")]
        public string InternalName
        {
            // XAML and bindings call SetValue on the dependency property directly and skip this
            // wrapper, so any validation or side effect has to go in property metadata callbacks,
            // not in these accessors.
            get { return (string)GetValue(InternalNameProperty); }
            set { SetValue(InternalNameProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("Switcher Definition")]
        public string DefaultLongName
        {
            get { return (string)GetValue(DefaultLongNameProperty); }
            set { SetValue(DefaultLongNameProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("Switcher Definition")]
        public string DefaultShortName
        {
            get { return (string)GetValue(DefaultShortNameProperty); }
            set { SetValue(DefaultShortNameProperty, value); }
        }

        /// <summary>
        /// DefaultAudioName, Alias and AdditionalAudioNums have no Category or Description
        /// attributes, so a designer property grid lists them apart from the properties grouped
        /// under the switcher definition.
        /// </summary>
        public string DefaultAudioName
        {
            get { return (string)GetValue(DefaultAudioNameProperty); }
            set { SetValue(DefaultAudioNameProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("Switcher Definition")]
        public Components.UI.Switcher.Interfaces.Constants.ColumnType Type
        {
            get { return (Components.UI.Switcher.Interfaces.Constants.ColumnType)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("Switcher Definition")]
        public int SwitcherNum
        {
            get { return (int)GetValue(SwitcherNumProperty); }
            set { SetValue(SwitcherNumProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("Switcher Definition")]
        public int AudioNum
        {
            get { return (int)GetValue(AudioNumProperty); }
            set { SetValue(AudioNumProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("Switcher Definition")]
        public bool IsGhosted
        {
            get { return (bool)GetValue(IsGhostedProperty); }
            set { SetValue(IsGhostedProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("Switcher Definition")]
        public string ResponseName
        {
            get { return (string)GetValue(ResponseNameProperty); }
            set { SetValue(ResponseNameProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("Switcher Definition")]
        public string CommandName
        {
            get { return (string)GetValue(CommandNameProperty); }
            set { SetValue(CommandNameProperty, value); }
        }

        [Category("ZennoNia")]
        [Description("Switcher Definition")]
        public int NumColumns
        {
            get { return (int)GetValue(NumColumnsProperty); }
            set { SetValue(NumColumnsProperty, value); }
        }

        public string Alias
        {
            get { return (string)GetValue(AliasProperty); }
            set { SetValue(AliasProperty, value); }
        }

        public ObservableCollection<int> AdditionalAudioNums
        {
            get { return (ObservableCollection<int>)GetValue(AdditionalAudioNumsProperty); }
            set { SetValue(AdditionalAudioNumsProperty, value); }
        }

        /// <summary>
        /// Index is not a dependency property, so it cannot be a binding target or be set by a
        /// style and raises no change notification; it must be set from code.
        /// </summary>
        public int Index { get; set; }

        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);
        }

        /// <summary>
        /// Runs once, before the first SwitcherButton is created, and changes the Background
        /// default for this type and its subclasses. FindResource needs a running Application whose
        /// resources contain OnyxButtonOffBrush at that moment. Otherwise the lookup throws and the
        /// type fails to initialise. The brush is read only once, so replacing the resource later
        /// does not change this default.
        /// </summary>
        static SwitcherButton()
        {
            Control.BackgroundProperty.OverrideMetadata(typeof(SwitcherButton),
                 new FrameworkPropertyMetadata((System.Windows.Media.Brush)Application.Current.FindResource("OnyxButtonOffBrush")));
        }

        public SwitcherButton()
        {
            // This assignment is a local value, which outranks style setters, so a style cannot
            // replace the collection; a XAML attribute or a later assignment can.
            this.AdditionalAudioNums = new ObservableCollection<int>();
        }
    }
}
