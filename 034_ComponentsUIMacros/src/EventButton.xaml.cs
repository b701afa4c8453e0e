/*
 * A user control whose popup lets the user pick an "on" event and an "off" event from two
 * HierarchicalCombo lists of macro controllers, alongside an events-enabled flag. When the popup
 * opens outside design mode, holding Shift first resets both choices to "[none]". Both lists are
 * then rebuilt from ConfigurationManager favorites and controllers, and EventsEnabled and both
 * choices are snapshotted into the Original* properties. Picking an item stores its Tag as text in
 * SelectedOnEvent or SelectedOffEvent. Cancel restores the snapshot, Continue keeps the changes,
 * and both uncheck EventToggle. Selection changes are also reported through
 * INotifyPropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Components.UI.Controls;

namespace Components.UI.Macros
{
    /// <summary>
    /// Interaction logic for EventButton.xaml
    /// </summary>
	public partial class EventButton : UserControl, INotifyPropertyChanged
	{
		/// <summary>
		/// Identifies the ShowButton dependency property. This allows for the declaration of the 
		/// button visible/invisible.
		/// </summary>
		public static readonly DependencyProperty ShowButtonProperty = DependencyProperty.Register("ShowButton", typeof(Boolean), typeof(EventButton), new PropertyMetadata(true));

        public static readonly DependencyProperty IsPopupOpenProperty = DependencyProperty.Register("IsPopupOpen", typeof(Boolean), typeof(EventButton), new PropertyMetadata(false));

        public static readonly DependencyProperty EventsEnabledProperty = DependencyProperty.Register("EventsEnabled", typeof(Boolean), typeof(EventButton), new UIPropertyMetadata(false));
        /// <summary>
        /// Each choice is held as a string: either a Guid's text for a controller or "[none]";
        /// UpdateButtonHierarchy passes any other non-empty value to new Guid, which throws if the
        /// text is not a Guid.
        /// </summary>
        public static readonly DependencyProperty SelectedOnEventProperty = DependencyProperty.Register("SelectedOnEvent", typeof(string), typeof(EventButton), new UIPropertyMetadata(null, new PropertyChangedCallback(OnSelectedOnEventChanged)));
        public static readonly DependencyProperty SelectedOffEventProperty = DependencyProperty.Register("SelectedOffEvent", typeof(string), typeof(EventButton), new UIPropertyMetadata(null, new PropertyChangedCallback(OnSelectedOffEventChanged)));
        /// <summary>
        /// These backing fields hold the values captured when the popup opened, and ConfigCancel
        /// writes them back.
        /// </summary>
        private bool _originalEventEnable = false;
        private string _originalSelectedOnEvent = null;
        private string _originalSelectedOffEvent = null;

        public static readonly DependencyProperty MinimumMillisecondsBetweenTriggersProperty = DependencyProperty.Register("MinimumMillisecondsBetweenTriggers", typeof(Int32), typeof(EventButton), new PropertyMetadata(0));

		public bool EventsEnabled
        {
            get { return (bool)GetValue(EventsEnabledProperty); }
            set { SetValue(EventsEnabledProperty, value); }
        }

		public String SelectedOnEvent
		{
			get { return (string)GetValue(SelectedOnEventProperty); }
			set { SetValue(SelectedOnEventProperty, value); }
		}

		public String SelectedOffEvent
		{
			get { return (string)GetValue(SelectedOffEventProperty); }
			set { SetValue(SelectedOffEventProperty, value); }
		}

        public bool OriginalEventsEnabled
        {
            get { return _originalEventEnable; }
            set { _originalEventEnable = value; } 
        }

        public string OriginalSelectedOnEvent
        {
            get { return _originalSelectedOnEvent; }
            set { _originalSelectedOnEvent = value; } 
        }

        public string OriginalSelectedOffEvent
        {
            get { return _originalSelectedOffEvent; }
            set { _originalSelectedOffEvent = value; } 
        }

        public Int32 MinimumMillisecondsBetweenTriggers
        {
            get { return (Int32)GetValue(MinimumMillisecondsBetweenTriggersProperty); }
            set { SetValue(MinimumMillisecondsBetweenTriggersProperty, value); }
        }

        /// <summary>
        /// Reads and writes the TextBlock directly rather than a dependency property, so it cannot
        /// be a binding target and needs InitializeComponent to have run.
        /// </summary>
        public String EventOnLabel
        {
            get
            {
                return EventOnTBlock.Text;
            }
            set
            {
                EventOnTBlock.Text = value;
            }
        }

        public String EventOffLabel
        {
            get
            {
                return EventOffTBlock.Text;
            }
            set
            {
                EventOffTBlock.Text = value;
            }
        }

		/// <summary>
		/// Gets or sets whether the button is enabled.
		/// </summary>
		public Boolean IsEnabledGlobally
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets whether the button is visible.
		/// </summary>
		public Boolean ShowButton
		{
			get { return (Boolean)GetValue(ShowButtonProperty); }
			set { SetValue(ShowButtonProperty, value); }
		}


        /// <summary>
        /// Gets or sets whether the popup is open.
        /// </summary>
        public Boolean IsPopupOpen
        {
            get { return (Boolean)GetValue(IsPopupOpenProperty); }
            set { SetValue(IsPopupOpenProperty, value); }
        }

		/// <summary>
		/// Initializes a new instance of the EventButton class.
		/// </summary>
		public EventButton()
		{
            InitializeComponent();
		}

		public void Open()
		{
			Events_Popup.IsOpen = true;
		}

		private void UpdateButtonHierarchy()
		{
			// Both lists are cleared and refilled side by side, but the duplicate checks below
			// search only Event_On_Combo and then add to both lists.
			Event_On_Combo.Clear();
            Event_Off_Combo.Clear();

			// Favorites are added first, and a favorite whose Identifier is already a top-level
			// item is skipped, so repeated favorites appear once.
			foreach (MacroController favorite in ConfigurationManager.Favorites)
			{
				var exists = false;

				foreach (MenuItem item in Event_On_Combo.Items)
				{
					if (exists = favorite.Identifier == (Guid)item.Tag)
						break;
				}

				if (!exists)
				{
					Event_On_Combo.AddMenuItem(favorite.Name, favorite.Identifier);
                    Event_Off_Combo.AddMenuItem(favorite.Name, favorite.Identifier);
				}
			}

			// Macro controllers go at top level unless already present, for example as a favorite;
			// other controllers with children become a category holding those children, and
			// non-macro controllers with no children are not listed.
			foreach (MacroController controller in ConfigurationManager.Controllers)
			{
				var exists = false;

				if (controller.Type == ElementType.Macro)
				{
					foreach (MenuItem item in Event_On_Combo.Items)
					{
						if (exists = controller.Identifier == (Guid)item.Tag)
							break;
					}

					if (!exists)
					{
						Event_On_Combo.AddMenuItem(controller.Name, controller.Identifier);
                        Event_Off_Combo.AddMenuItem(controller.Name, controller.Identifier);
					}
				}
				else if (controller.Children.Count > 0)
				{
                    var subMenu_On = Event_On_Combo.AddCategory(controller.Name);
                    var subMenu_Off = Event_Off_Combo.AddCategory(controller.Name);

					foreach (MacroController subctrl in controller.Children)
					{
						foreach (object val in subMenu_On.Items)
						{
							// The category's items may contain entries that are not MenuItems,
							// which are skipped instead of having their Tag cast to Guid.
							if (val is MenuItem)
							{
								var subitem = (MenuItem)val;
								
								if (exists = subctrl.Identifier == (Guid)subitem.Tag)
									break;
							}
						}

						if (!exists)
						{
							Event_On_Combo.AddMenuItem(subctrl.Name, subMenu_On, subctrl.Identifier);
                            Event_Off_Combo.AddMenuItem(subctrl.Name, subMenu_Off, subctrl.Identifier);
						}
					}
				}
			}

			// "[none]" goes last after a separator, with the string itself as its tag, so choosing
			// it stores "[none]" as the selection.
			Event_On_Combo.AddSeperator();
			Event_On_Combo.AddMenuItem("[none]", "[none]");

            Event_Off_Combo.AddSeperator();
            Event_Off_Combo.AddMenuItem("[none]", "[none]");

			// Clearing the superimposed label lets the combo show the selected item.
			Event_On_Combo.SuperimposedLable = null;
			Event_Off_Combo.SuperimposedLable = null;

			if (!string.IsNullOrEmpty(SelectedOnEvent) && SelectedOnEvent != "[none]")
			{
				Event_On_Combo.SelectedIndex = Event_On_Combo.FindValue(new Guid(SelectedOnEvent));
			}

			if (!string.IsNullOrEmpty(SelectedOffEvent) && SelectedOffEvent != "[none]")
			{
				Event_Off_Combo.SelectedIndex = Event_Off_Combo.FindValue(new Guid(SelectedOffEvent));
			}

            // If no entry was selected by the lookups above, for example when the stored value was
            // empty or "[none]", the "[none]" entry is selected so the combo never shows an empty
            // choice.
            if (Event_On_Combo.SelectedIndex == -1)
            {
                Event_On_Combo.SelectedIndex = Event_On_Combo.FindValue("[none]");
            }
            if (Event_Off_Combo.SelectedIndex == -1)
			{
				Event_Off_Combo.SelectedIndex = Event_Off_Combo.FindValue("[none]");
			}
		}

		protected override void OnInitialized(EventArgs e)
		{
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // The handler is attached only outside design mode, so the designer never rebuilds
                // the lists from ConfigurationManager.
                Events_Popup.Opened += (s, evnt) =>
                {
                    // Reset if shift is down
                    if (System.Windows.Input.Keyboard.Modifiers == System.Windows.Input.ModifierKeys.Shift)
                    {
                        // Modifiers must equal Shift exactly, so Shift combined with another
                        // modifier does not reset; because the reset happens before the snapshot,
                        // Cancel cannot bring back the earlier choices.
                        SelectedOnEvent = SelectedOffEvent = "[none]";
                    }

                    UpdateButtonHierarchy();
                    // The snapshot is taken after the rebuild, so it includes any Shift reset, and
                    // these are the values ConfigCancel restores.
                    OriginalEventsEnabled = EventsEnabled;
                    OriginalSelectedOnEvent = SelectedOnEvent;
                    OriginalSelectedOffEvent = SelectedOffEvent;

                    // With StaysOpen false, a click outside the popup closes it.
                    Events_Popup.StaysOpen = false;
                    Events_Popup.PlacementTarget = EventToggle;
                    Events_Popup.HorizontalOffset = Events_Popup.VerticalOffset = 0;
                };
            }

			base.OnInitialized(e);
		}

		public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        private void OnEventsEnabledClick(object sender, RoutedEventArgs e)
        {
            // The click is marked handled and listeners receive the name "Enable_Events" rather
            // than the property name EventsEnabled.
            e.Handled = true;

            NotifyPropertyChanged("Enable_Events");
            
        }

        private void OnSelectedItemChanged(Object sender, EventArgs e)
        {
            if (sender is HierarchicalCombo)
            {
                var combo = (HierarchicalCombo)sender;
                if (combo.SelectedItem != null)
                {
                    // The two combos are told apart by their name strings, so renaming either one
                    // in XAML stops its choice from being stored.
                    if (combo.Name == "Event_On_Combo")
                    {
                        // The Tag's text is stored, either a Guid's string form or "[none]", and
                        // setting the property also raises SelectedOnEvent through its change
                        // callback.
                        var Value = combo.SelectedItem.Tag.ToString();
                        SelectedOnEvent = Value;

                        Event_On_Combo.SuperimposedLable = null;
                    }
                    else if (combo.Name == "Event_Off_Combo")
                    {
                        var Value = combo.SelectedItem.Tag.ToString();
                        SelectedOffEvent = Value;

                        Event_Off_Combo.SuperimposedLable = null;
                    }
                    // A second notification goes out under the combo's own name, so listeners see
                    // both this name and the property name.
                    NotifyPropertyChanged(combo.Name);
                }
            }
        }

        private void ConfigContinue(Object sender, RoutedEventArgs e)
        {
            this.EventToggle.IsChecked = false;
        }

        private void ConfigCancel(Object sender, RoutedEventArgs e)
        {
            // Writing the snapshot back raises the change callbacks, so bound listeners see the
            // restored values.
            EventsEnabled = OriginalEventsEnabled;
            SelectedOnEvent = OriginalSelectedOnEvent;
            SelectedOffEvent = OriginalSelectedOffEvent;

            this.EventToggle.IsChecked = false;
        }

        /// <summary>
        /// This callback and the next forward dependency-property changes to PropertyChanged; WPF
        /// invokes them only when the value actually differs, so setting the same value twice
        /// notifies once.
        /// </summary>
        private static void OnSelectedOnEventChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender != null)
            {
                if (sender is EventButton)
                {
                    var triggerButton = sender as EventButton;
                    if (triggerButton != null)
                    {
                        triggerButton.NotifyPropertyChanged("SelectedOnEvent");
                    }
                }
            }
        }

        private static void OnSelectedOffEventChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender != null)
            {
                if (sender is EventButton)
                {
                    var triggerButton = sender as EventButton;
                    if (triggerButton != null)
                    {
                        triggerButton.NotifyPropertyChanged("SelectedOffEvent");
                    }
                }
            }
        }
	}
}
