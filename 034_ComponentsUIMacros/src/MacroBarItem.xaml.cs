/*
 * Code-behind for one favorite-macro item. Once loaded, it takes its MacroController from
 * DataContext, records its position in ConfigurationManager.Favorites and wires its click,
 * context-menu and label-edit handlers. Play, stop and stop-all requests are sent as a
 * configuration XML element with a cmd attribute, plus the macro's Identifier as value for play
 * and stop, to "Macros|input:listener". Renaming edits the label in place and copies the new text
 * to the controller's Name.
 */
using System;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using FrameWork.Communication3.CLR;

namespace Components.UI.Macros
{
    public partial class MacroBarItem : UserControl
    {
        #region Fields (3) 

        /// <summary>
        /// Assigned only in OnLoaded, and only when DataContext is a MacroController; otherwise it
        /// stays null.
        /// </summary>
        private MacroController Data = null;
        private static Brush NewBrush1 = new SolidColorBrush(Color.FromArgb(255, 48, 48, 48));
        private static Brush NewBrush2 = new SolidColorBrush(Color.FromArgb(255, 64, 64, 64));

        #endregion Fields 

        #region Properties (2) 

        public int Index
        {
            get { return (int)GetValue(IndexProperty); }
            private set { SetValue(IndexProperty, value); }
        }

        public Brush CurrentBrush
        {
            get { return (Brush)GetValue(CurrentBrushProperty); }
            set { SetValue(CurrentBrushProperty, value); }
        }

        #endregion Properties 

        #region Constructors (1) 

        public MacroBarItem()
        {
            // Handlers are attached only at run time; in the designer nothing is subscribed.
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
                Loaded += new RoutedEventHandler(OnLoaded);

            InitializeComponent();
        }

        #endregion Constructors 

        #region Methods (12) 

        // Private Methods (12) 

        private void UpdateIndex()
        {

        }

        private void StopAll()
        {
            // Unlike play and stop, this message carries no value attribute, only cmd="stopall".
            var element = new XElement("configuration", new XAttribute("cmd", "stopall"));
            // The message object is disposed as soon as Send returns.
            using (var comms = new FrameWork.Communication3.CLR.Xml(element.ToString(SaveOptions.None)))
                comms.Send("Macros|input:listener", 500);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes first so the setup below runs once even if the control is loaded again.
            // Removal works because two delegates for the same instance method compare equal.
            Loaded -= new RoutedEventHandler(OnLoaded);

            if (DataContext != null && DataContext is MacroController)
            {
                Data = DataContext as MacroController;
                // A change from the default -1 fires OnIndexPropertyChanged.
                Index = ConfigurationManager.Favorites.IndexOf(Data);
            }

            RenameMenuItem.Click += new RoutedEventHandler(OnRenameContextMenuItemClicked);
            StopMenuItem.Click += new RoutedEventHandler(OnStopContextMenuItemClicked);
            StopAllMenuItem.Click += new RoutedEventHandler(OnStopAllContextmenuItemClicked);
            RemoveMenuItem.Click += new RoutedEventHandler(OnRemoveContextMenuItemClicked);
            MacroName_Label.TextChanged += new DependencyPropertyChangedEventHandler(OnMacroNameTextChanged);
            ContextMenuOpening += new ContextMenuEventHandler(OnContextMenuOpening);
            MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(OnMouseLeftButtonDown);
        }

        private void OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A disabled macro is not played, and a click before Data is set is ignored.
            if (Data != null && Data.IsDisabled == false)
            {
                var element = new XElement("configuration", new XAttribute("cmd", "play"), new XAttribute("value", Data.Identifier.ToString()));
                using (var comms = new FrameWork.Communication3.CLR.Xml(element.ToString(SaveOptions.None)))
                    comms.Send("Macros|input:listener", 500);
            }
        }

        private void OnRemoveContextMenuItemClicked(object sender, RoutedEventArgs e)
        {
            // Clears the flag before removing, so the controller no longer reports itself as a
            // favorite once it leaves the list.
            Data.IsFavorite = false;
            ConfigurationManager.Favorites.Remove(Data);
        }

        private void OnStopAllContextmenuItemClicked(object sender, RoutedEventArgs e)
        {
            StopAll();
        }

        private void OnStopContextMenuItemClicked(object sender, RoutedEventArgs e)
        {
            if (Data != null)
            {
                var element = new XElement("configuration", new XAttribute("cmd", "stop"), new XAttribute("value", Data.Identifier.ToString()));
                using (var comms = new FrameWork.Communication3.CLR.Xml(element.ToString(SaveOptions.None)))
                    comms.Send("Macros|input:listener", 500);
            }
        }

        private void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Both items are reset on every opening and then enabled from the current state:
            // rename only for a writable macro, stop only while it is playing.
            StopMenuItem.IsEnabled = false;
            RenameMenuItem.IsEnabled = true;

            if (Data.IsReadOnly)
                RenameMenuItem.IsEnabled = false;

            if (Data.IsPlaying)
                StopMenuItem.IsEnabled = true;
        }

        private void OnRenameContextMenuItemClicked(object sender, RoutedEventArgs e)
        {
            // Removing before adding keeps at most one LostKeyboardFocus subscription however
            // often rename is chosen, so EndLabelEdit runs once per focus loss.
            MacroName_Label.LostKeyboardFocus -= new System.Windows.Input.KeyboardFocusChangedEventHandler(OnMacroLabelLostFocus);
            MacroName_Label.BeginLabelEdit();
            MacroName_Label.LostKeyboardFocus += new System.Windows.Input.KeyboardFocusChangedEventHandler(OnMacroLabelLostFocus);
        }

        private void OnMacroLabelLostFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            MacroName_Label.EndLabelEdit();
        }

        private void OnMacroNameTextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            string text = MacroName_Label.Text;
            Data.Name = text;
        }

        /// <summary>
        /// Static because it is the dependency-property callback; sender is the MacroBarItem whose
        /// Index changed.
        /// </summary>
        private static void OnIndexPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            MacroBarItem instance = sender as MacroBarItem;

            if (instance != null)
                instance.UpdateIndex();
        }

        #endregion Methods 

        #region Dependency Properties and Routed Events (2) 

        /// <summary>
        /// The default of -1 stays until OnLoaded finds the controller in Favorites.
        /// </summary>
        private static readonly DependencyProperty IndexProperty = DependencyProperty.Register("Index", typeof(int), typeof(MacroBarItem), new UIPropertyMetadata(-1, new PropertyChangedCallback(OnIndexPropertyChanged)));

        private static readonly DependencyProperty CurrentBrushProperty = DependencyProperty.Register("CurrentBrush", typeof(Brush), typeof(MacroBarItem), new UIPropertyMetadata(null));

        #endregion Dependency Properties and Routed Events 
    }
}
