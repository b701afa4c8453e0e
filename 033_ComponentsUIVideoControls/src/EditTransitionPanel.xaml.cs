/*
 * Backs a WPF panel for choosing a transition file and its playback direction. The constructor
 * wires each check box under Direction_Grid to shared handlers. Each click, check or uncheck then
 * passes through ProcessCheckbox, which raises TransitionDirectionChanged with the current reverse
 * and ping-pong states. Normal and Reverse behave as a pair, so clicking one clears the other. A
 * dropdown popup lists recently chosen paths and a Browse entry; choosing a recent path sets
 * TransitionPath, and the change callback on that property derives TransitionName from the file
 * name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using Components.UI.Config;


using Components.UI.Controls;
using Components.UI.FileBrowsers.FileBrowserHelper;
using Components.UI.FileBrowsers;
using Components.UI.VideoControls.Interfaces;

namespace Components.UI.VideoControls
{
    /// <summary>
    /// Payload of TransitionDirectionChanged; the nullable flags copy the check boxes' IsChecked
    /// values as they stand, so null means an indeterminate box.
    /// </summary>
    public class TransitionDirectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// REVERSE when the Reverse box is checked, otherwise NORMAL; ping-pong travels separately
        /// in bPingPongState.
        /// </summary>
        public eTransitionDirection TransitionDirection;
        public bool? bReverseState;
        public bool? bPingPongState;
    }
    
    /// <summary>
    /// Interaction logic for EditTransitionPanel.xaml
    /// </summary>
    public partial class EditTransitionPanel : UserControl, ISelectsTransition
    {
        #region Local Variables
        private bool m_Loaded = false;

        /// <summary>
        /// Used as both Header and Tag of the last dropdown entry; MenuItemClicked compares headers
        /// with this text to tell the browse entry from a recent path.
        /// </summary>
        public const string BrowseOption = "Browse ...";
        #endregion

        #region DependencyProperties
        public static readonly DependencyProperty TransitionNameProperty = DependencyProperty.Register("TransitionName", typeof(string),
                                                                                                       typeof(EditTransitionPanel), new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// Every change of the path runs OnPathChanged, which keeps TransitionName in step with it.
        /// </summary>
        public static readonly DependencyProperty TransitionPathProperty = DependencyProperty.Register("TransitionPath", typeof(string),
                                                                                                       typeof(EditTransitionPanel),
                                                                                                       new UIPropertyMetadata(string.Empty, OnPathChanged));
        
                        
        #endregion

        #region Events
        public event EventHandler<TransitionDirectionChangedEventArgs> TransitionDirectionChanged;
        #endregion

        #region Properties

        public string TransitionName
        {
            get { return (string)GetValue(TransitionNameProperty); }
            set { SetValue(TransitionNameProperty, value); }
        }

        public string TransitionPath
        {
            get { return (string)GetValue(TransitionPathProperty); }
            set { SetValue(TransitionPathProperty, value); }
        }

        private eTransitionTypes m_TransitionType;
        /// <summary>
        /// Setting DSK or VI_OVERLAY collapses the direction controls; setting any other type does
        /// not make them visible again.
        /// </summary>
        public eTransitionTypes TransitionType
        {
            get { return m_TransitionType; }
            set
            {
                m_TransitionType = value;
                if ((value == eTransitionTypes.DSK) || (value == eTransitionTypes.VI_OVERLAY))
                {
                    Direction_Grid.Visibility = Visibility.Collapsed;
                }
            }
        }


        #endregion

        #region Methods
        public DependencyProperty GetTransitionNameProperty()
        {
            return TransitionNameProperty;
        }
        public DependencyProperty GetTransitionPathProperty()
        {
            return TransitionPathProperty;
        }
        #endregion

        #region Local Fields
        /// <summary>
        /// Filled by the constructor with the check boxes found under Direction_Grid; stays empty
        /// when the grid is collapsed at construction.
        /// </summary>
        List<CheckBox> ListOfDirectionCheckBoxes = new List<CheckBox>(3);

        /// <summary>
        /// Recently chosen paths, newest on top; the Stack can grow past its initial capacity of 5,
        /// and the dropdown shows at most five distinct entries from it.
        /// </summary>
        Stack<string> RecentPaths = new Stack<string>(5);
        #endregion


        public EditTransitionPanel()
        {
            this.InitializeComponent();

            ControlsHelper.FindAllCntrlsOfTypeTAndDoAction<Popup>(this, popup =>
            {
                PopupHelper.SetAttach(popup, true);
            });
            

            // At construction the field still holds its default value; types set later are handled
            // by the TransitionType setter.
            if ((TransitionType == eTransitionTypes.DSK) ||(TransitionType == eTransitionTypes.VI_OVERLAY) )
            {
                Direction_Grid.Visibility = Visibility.Collapsed;
            }
            else
            {
                // Each check box gets all three handlers, so one user click can raise
                // TransitionDirectionChanged more than once: once for the Checked or Unchecked
                // change of each affected box and once from Click.
                ControlsHelper.FindAllCntrlsOfTypeTAndDoAction<CheckBox>(Direction_Grid, checkbox =>
                {
                    checkbox.Click += CheckboxClick;
                    checkbox.Checked += CheckboxChecked;
                    checkbox.Unchecked += CheckboxUnchecked;
                    ListOfDirectionCheckBoxes.Add(checkbox);

                });
            }
        }

        private void TheEditPanel_Loaded(object sender, RoutedEventArgs e)
        {
            // Only records the first load outside the designer; later Loaded events change
            // nothing.
            if (DesignerProperties.GetIsInDesignMode(this)) return;
            if (m_Loaded) return;
            m_Loaded = true;
        }



        /// <summary>
        /// Swaps the pair. If Reverse was checked, Normal becomes checked and Reverse unchecked; if
        /// it was unchecked, Normal becomes unchecked and Reverse checked. Normal is set first
        /// because its new value is read from Reverse's old state. A null Reverse leaves both
        /// unchecked.
        /// </summary>
        public void ToggleReverse()
        {

            Direction_NORMAL.IsChecked = (Direction_REVERSE.IsChecked == true); // Toggle the checkboxes
            Direction_REVERSE.IsChecked = (Direction_REVERSE.IsChecked == false);

            
        }

        /// <summary>
        /// Flips ping-pong; an indeterminate (null) box becomes unchecked because null == false is
        /// false.
        /// </summary>
        public void TogglePingPong()
        {
            Direction_PINGPONG.IsChecked = (Direction_PINGPONG.IsChecked == false);
            
        }

        private void CheckboxClick(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb != null)
            {
              
                // The pairing is matched on the Content text, so the XAML labels must stay exactly
                // Normal and Reverse; a non-string Content makes the cast throw.
                if (((string)cb.Content).Equals("Normal"))
                {
                    Direction_REVERSE.IsChecked = false;    // im using normal and reverse for a toggle, so clicking one will uncheck the other

                }
                else
                    if (((string)cb.Content).Equals("Reverse"))
                    {
                        Direction_NORMAL.IsChecked = false;    // im using normal and reverse for a toggle, so clicking one will uncheck the other
                    }

            }
            

            // Runs even when sender is not a CheckBox, so a click always reports the current
            // state.
            ProcessCheckbox();
        }

        private void CheckboxChecked(object sender, RoutedEventArgs e)  // Process the next level
        {

            ProcessCheckbox();

        }

        private void CheckboxUnchecked(object sender, RoutedEventArgs e) // Process the next level
        {

            ProcessCheckbox();

        }

        /// <summary>
        /// Reads every box's current state rather than the one that changed, so each raised event
        /// carries the full picture.
        /// </summary>
        private void ProcessCheckbox()
        {
            TransitionDirectionChangedEventArgs theChangedEventArguments = new TransitionDirectionChangedEventArgs();
            theChangedEventArguments.bReverseState = Direction_REVERSE.IsChecked;
            theChangedEventArguments.bPingPongState = Direction_PINGPONG.IsChecked;
            theChangedEventArguments.TransitionDirection = eTransitionDirection.NORMAL;
            if (Direction_REVERSE.IsChecked == true)
            {
                theChangedEventArguments.TransitionDirection = eTransitionDirection.REVERSE;
            }
            OnTransitionDirectionChanged(theChangedEventArguments);
        }


        private void DoActionOnList<T>(List<T> thelist, Action<T> action)
        {
            thelist.ForEach(t =>
            {
                action(t);
            });
        }
        /// <summary>
        /// Closes the nearest Popup above the button, searched through parents or templated
        /// parents; the sender must be a Button or the cast throws.
        /// </summary>
        private void CloseButton_Click(object sender, EventArgs e)
        {
            ControlsHelper.FindSpecificParentOrTemplatedParentAndDoAction<Popup>(((Button)sender), pop => { pop.IsOpen = false; });
        }

        #region Translation Effect Support Methods

        /// <summary>
        /// The menu is rebuilt on every opening so it includes paths pushed since it was last
        /// shown.
        /// </summary>
        private void PopupOpened(object sender, EventArgs e)
        {
            PopulateDropdownMenu();
        }

        private void MenuItemClicked(object sender, RoutedEventArgs e)
        {
            MenuItem clickedItem = sender as MenuItem;
            

            // The browse entry is recognised by its header text; every other item carries its full
            // path in Tag.
            if (((string)clickedItem.Header).Equals(BrowseOption))
            {
                OpenFileBrowser();  // this will automatically set the TransitionPath                                
            }
            else
            {
                // The path is pushed again even if already present, which moves it to the top;
                // Distinct in PopulateDropdownMenu hides the duplicates.
                RecentPaths.Push((string)clickedItem.Tag);
                TransitionPath = ((string)clickedItem.Tag);     // this should fire the PathChanged static method below
            }

            // Closes the dropdown in both branches, after the file browser call has returned.
            DropdownPopup.IsOpen = false;
        }

        /// <summary>
        /// Runs on each TransitionPath change; for example, a path ending in Wipes\Circle.avi sets
        /// TransitionName to Circle. An empty or null path leaves the previous name in place.
        /// </summary>
        protected static void OnPathChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            EditTransitionPanel editpanel = (EditTransitionPanel)o;
            if (editpanel != null)
            {
                if (!string.IsNullOrEmpty(editpanel.TransitionPath))
                {
                    editpanel.TransitionName = System.IO.Path.GetFileNameWithoutExtension(editpanel.TransitionPath);
                }
            }

        }

        private void PopulateDropdownMenu()
        {
            DropdownMenu.Items.Clear();
            
            // Stack enumeration runs newest first and Distinct keeps the first occurrence, so the
            // most recent distinct paths appear with the latest at the top; pushes a, b, a list a
            // then b.
            foreach(string path in RecentPaths.Distinct().Take(5))
            {
                AddMenuOption(path, System.IO.Path.GetFileNameWithoutExtension(path));
            }

            // The separator is added only when at least one recent path sits above Browse.
            if (RecentPaths.Count > 0)
            {
                AddSeparator();
            }
            
            AddMenuOption(BrowseOption, BrowseOption);
        }

        private void AddMenuOption(string path, string header)
        {
            



            // The item style is looked up by its key each time an item is added.
            Style MenuStyle = ControlsHelper.FindEntryOfTypeInZennoNiaStyles<Style>("DropDownMenuItem");

            MenuItem item = new MenuItem();
            item.Style = MenuStyle;
            item.Header = header;
            item.Tag = path;
            item.Click += MenuItemClicked;
            DropdownMenu.Items.Add(item);
        }

        private void AddSeparator()
        {
            Separator sep = new Separator();
            sep.Width = 120;
            sep.Height = 2;
            DropdownMenu.Items.Add(sep);
        }

        #endregion

        /// <summary>
        /// Does nothing when no handler is subscribed; otherwise handlers run synchronously with
        /// the panel as sender.
        /// </summary>
        private void OnTransitionDirectionChanged(TransitionDirectionChangedEventArgs e)
        {
            if (TransitionDirectionChanged != null)
            {
                TransitionDirectionChanged(this, e);
            }
        }
    }
}
