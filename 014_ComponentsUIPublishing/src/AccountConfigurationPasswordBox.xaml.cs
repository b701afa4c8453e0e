/*
 * Keeps the string Text dependency property and the inner PasswordBox's password equal in both
 * directions, so the password can be read or set through Text. Changes to Text reach the box
 * through OnTextPropertyChanged, and typing reaches Text through OnPasswordChanged. Each side
 * writes only when the two values differ, which stops the pair of handlers from triggering each
 * other.
 */
using System.Windows;
using System.Windows.Controls;

namespace Components.UI.Publishing
{
    /// <summary>
    /// Interaction logic for AccountConfigurationPasswordBox.
    /// </summary>
    public partial class AccountConfigurationPasswordBox : UserControl
    {
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Text.
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register
            ("Text",
            typeof(string),
            typeof(AccountConfigurationPasswordBox),
            new PropertyMetadata(string.Empty, OnTextPropertyChanged));

        static AccountConfigurationPasswordBox()
        {
        }

        public AccountConfigurationPasswordBox()
        {
            // Required to initialize variables
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this) == false)
            {
                // Outside the designer only, so at design time typing never updates Text.
                Loaded += OnLoaded;
            }

            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Detaches itself, so a later Loaded cannot attach PasswordChanged a second time.
            Loaded -= OnLoaded;

            Password_pwb.PasswordChanged += OnPasswordChanged;
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            // Setting Text runs OnTextPropertyChanged, which then finds both values equal and
            // leaves the box alone.
            if (Text != Password_pwb.Password)
            {
                Text = Password_pwb.Password;
            }
        }

        private static void OnTextPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is AccountConfigurationPasswordBox)
            {
                AccountConfigurationPasswordBox apb = sender as AccountConfigurationPasswordBox;

                // When the change came from typing, the box already holds the value and is not
                // written again.
                if (apb.Text != apb.Password_pwb.Password)
                {
                    apb.Password_pwb.Password = e.NewValue as string;
                }
            }
        }
    }
}
