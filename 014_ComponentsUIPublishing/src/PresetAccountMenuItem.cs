namespace Components.UI.Publishing
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Controls.Primitives;
    using System.ComponentModel;
    using System.Linq;
    using Framework.Publishing;
    using Components.UI.Styles;
    using Framework.Publishing.Descriptors;
    using System.Collections.Specialized;

    public partial class PresetAccountMenuItem
    {
        /// <summary>
        /// Occurs when clicked.
        /// </summary>
        public RoutedEventHandler Clicked;
        /// <summary>
        /// Occurs when deleted.
        /// </summary>
        public RoutedEventHandler OnDeletedEventHandler;
        /// <summary>
        /// Occurs when configure.
        /// </summary>
        public RoutedEventHandler OnConfigureEventHandler;
        //Initialize Variables
        private bool _CanChangeSelection = true;
        /// <summary>
        /// Initializes a new instance of the <see cref="PresetAccountMenuItem" /> class.
        /// </summary>
        public PresetAccountMenuItem()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Raises the <see cref="E:System.Windows.FrameworkElement.Initialized" /> event. This method is invoked whenever <see cref="P:System.Windows.FrameworkElement.IsInitialized" /> is set to true internally.
        /// </summary>
        /// <param name="e">The <see cref="T:System.Windows.RoutedEventArgs" /> that contains the event data.</param>
        protected override void OnInitialized(EventArgs e)
        {
            // Loaded is only wired outside the designer, so design view never touches
            // AccountManager.
            if (!DesignerProperties.GetIsInDesignMode(element: this))
            {
                Loaded += OnLoaded;
            }

            base.OnInitialized(e: e);
        }
        /// <summary>
        /// Called when [loaded].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unhooked at once, so this setup runs only on the first Loaded, even if the control
            // is reloaded.
            Loaded -= OnLoaded;
            if (DataContext != null)
            {
                if (DataContext as Account is Account account)
                {
                    _CanChangeSelection = !account.IsDefault;
                }
            }
            else
            {
                // The data context is not set yet, so the selection lock is computed when it
                // arrives.
                DataContextChanged += OnDataContextChanged;
            }

            // Any change to the shared account list, such as a removal, can force this item's box
            // on.
            AccountManager.Accounts.CollectionChanged += OnAccountCollectionChanged;
        }
        /// <summary>
        /// Called when [account collection changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void OnAccountCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // When exactly one account remains, it always becomes a default target.
            if (AccountManager.Accounts.Count == 1) 
            {
                Checkbox_otb.IsChecked = true;
            }
        }
        /// <summary>
        /// Called when [data context changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DataContext != null)
            {
                if (DataContext as Account is Account account)
                {
                    _CanChangeSelection = !account.IsDefault;
                }
            }
        }

        /// <summary>
        /// Called when [configure gear clicked].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void OnConfigureGearClicked(object sender, RoutedEventArgs e)
        {
            if (OnConfigureEventHandler != null)
            {
                OnConfigureEventHandler(sender: this, e: e);
            }

            // Marked handled so the gear click does not also count as a row click.
            e.Handled = true;
        }
        /// <summary>
        /// Called when [delete button clicked].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void OnDeleteButtonClicked(object sender, RoutedEventArgs e)
        {
            if (OnDeletedEventHandler != null)
            {
                OnDeletedEventHandler(sender: this, e: e);
            }

            // Marked handled so the delete click does not also count as a row click.
            e.Handled = true;
        }
        /// <summary>
        /// Called when [clicked].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private void OnClicked(object sender, MouseButtonEventArgs e)
        {
            // Starts as true, so any path that skips the toggle leaves the box checked rather than
            // unchecked.
            var check = true;
            // With selection locked and only one account, the click skips the toggle and forces
            // the box checked.
            if (_CanChangeSelection || AccountManager.Accounts.Count > 1)
            {
                var item = DataContext as Account;
                var defaults = AccountManager.Accounts.Where(predicate: account => account.IsDefault).Count();
                if (item != null)
                {
                    // The default export account can only be toggled while another default exists.
                    // When it is the sole default, check stays true and the click cannot clear it.
                    if (defaults > 1 || item.ID != PublishingServices.DefaultExportID)
                    {
                        // Toggle: a checked box becomes unchecked and an unchecked box becomes
                        // checked.
                        check = Checkbox_otb.IsChecked != true;
                        // This unchecks the only default, for example an item that is not the
                        // default export account. The default export account is then marked
                        // default, so at least one default stays selected.
                        if (defaults == 1 && !check)
                        {
                            var defaultItem = AccountManager.Find(id: PublishingServices.DefaultExportID);
                            if (defaultItem != null)
                            {
                                defaultItem.IsDefault = true;
                            }
                        }
                    }
                }
            }
            // The toggle is bound two-way to IsDefault, so this also writes the result back to the
            // account.
            Checkbox_otb.IsChecked = check;

            if (Clicked != null)
            {
                Clicked(sender: this, e: e);
            }

            e.Handled = true;
        }
    }
}
