/*
 * A combo box with an extra action button taken from its control template, whose clicks are raised
 * as the Action event. Its item containers can also have their highlight cleared when
 * IsHighlighting is turned off. OnApplyTemplate connects the button. GetContainerForItemOverride
 * makes every item container an ActionComboBoxItem, so the IsHighlighting callback can cast each
 * container and call Unhighlight on it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Modules2.Replay.WPF
{
    /// <summary>
    /// Action only fires when the template supplies a ButtonBase with this name; without one, the
    /// control behaves as a plain combo box.
    /// </summary>
    [TemplatePart(Name = "PART_ActionButton", Type = typeof(ButtonBase))]
    public class ActionComboBox : ComboBox
    {
        /// <summary>
        /// Defaults to true, and the change callback acts only when the value becomes false.
        /// </summary>
        public static readonly DependencyProperty IsHighlightingProperty = DependencyProperty.Register(
         "IsHighlighting", typeof(bool), typeof(ActionComboBox), new UIPropertyMetadata(true, OnIsHighlightingChanged));
        public bool IsHighlighting
        {
            get { return (bool)GetValue(IsHighlightingProperty); }
            set { SetValue(IsHighlightingProperty, value); }
        }

        /// <summary>
        /// Empty by default; this class's own code never reads it, so it only reaches the screen
        /// through the template or bindings.
        /// </summary>
        public static readonly DependencyProperty ActionTextProperty = DependencyProperty.Register("ActionText", typeof(string), typeof(ActionComboBox), new UIPropertyMetadata(string.Empty));
        public string ActionText
        {
            get { return (string)GetValue(ActionTextProperty); }
            set { SetValue(ActionTextProperty, value); }
        }

        public static readonly DependencyProperty DefaultTextProperty = DependencyProperty.Register("DefaultText", typeof(string), typeof(ActionComboBox), new UIPropertyMetadata(string.Empty));
        public string DefaultText
        {
            get { return (string)GetValue(DefaultTextProperty); }
            set { SetValue(DefaultTextProperty, value); }
        }

        /// <summary>
        /// Raised with this combo box as sender and the button's click arguments.
        /// </summary>
        public event RoutedEventHandler Action;



        ButtonBase m_ActionButton;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The handler is detached from the previous template's button first, so re-applying a
            // template neither leaves a stale subscription nor attaches the handler twice.
            if (m_ActionButton != null)
                m_ActionButton.Click -= OnActionButtonClicked;
            m_ActionButton = GetTemplateChild("PART_ActionButton") as ButtonBase;
            if (m_ActionButton != null)
                m_ActionButton.Click += OnActionButtonClicked;
        }

        /// <summary>
        /// Without this, ContainerFromItem would return plain ComboBoxItems and the cast in
        /// OnIsHighlightingChanged would give null, leaving no item unhighlighted.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ActionComboBoxItem();
        }

        protected virtual void OnActionButtonClicked(object sender, RoutedEventArgs e)
        {
            // With no subscribers, the click is dropped.
            if (Action != null)
                Action(this, e);
        }
        private static void OnIsHighlightingChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var comboBox = sender as ActionComboBox;

            if (comboBox == null) return;

            // unhighlight all items when disabling highlighting
            if (e.Property.Equals(IsHighlightingProperty) && !comboBox.IsHighlighting &&
                comboBox.Items != null)
            {
                var comboBoxItems = comboBox.Items;
                foreach (var item in comboBoxItems)
                {
                    // ContainerFromItem returns null for items whose container has not been
                    // generated yet, so those items are skipped by the null check.
                    var actionComboBoxItem = comboBox.ItemContainerGenerator.ContainerFromItem(item) 
                        as ActionComboBoxItem;
                    if (actionComboBoxItem != null) actionComboBoxItem.Unhighlight();
                }
            }
        }
	}

	public class ActionComboBoxItem : ComboBoxItem
	{
		public void Unhighlight()
		{
			// ComboBoxItem only exposes a protected setter for IsHighlighted, so this public
			// method lets the combo box clear it.
			IsHighlighted = false;
		}
	}
}
