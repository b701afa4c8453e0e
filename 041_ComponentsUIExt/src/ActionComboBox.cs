/*
 * A filtered combo box that adds clickable action buttons from its template and raises two events
 * of its own. Action fires when one of those buttons is clicked, and SelectionChangedByUser fires
 * when the selection differs between the drop-down opening and closing. OnApplyTemplate wires the
 * buttons and sets their visibility from ShowActionButton and SupportedComboActions. The click
 * handler turns a button's Tag into the ComboAction carried by the event. Items get
 * ActionComboBoxItem containers, which lets the IsHighlighting callback clear highlighting on them
 * when the property turns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Components.UI.Ext
{
    [TemplatePart(Name = "PART_ActionButton_0", Type = typeof(ButtonBase))]
    [TemplatePart(Name = "PART_ActionButton_1", Type = typeof(ButtonBase))]
    public class ActionComboBox : Components.UI.Controls.FilteredCombo
    {
        /// <summary>
        /// The selected item captured when the drop-down opens. It is compared by reference when
        /// the drop-down closes and is reset to null afterwards.
        /// </summary>
        object m_lastSelection;
        /// <summary>
        /// Buttons found in the template, indexed in the same order as the TemplatePart attributes
        /// read in OnApplyTemplate. A slot holds null when its part is missing or is not a
        /// ButtonBase.
        /// </summary>
        List<ButtonBase> m_ActionButtons = new List<ButtonBase>();

        public event EventHandler<EventArgs> SelectionChangedByUser;

        public string DefaultText
        {
            get { return (string)GetValue(DefaultTextProperty); }
            set { SetValue(DefaultTextProperty, value); }
        }

        public string ActionText
        {
            get { return (string)GetValue(ActionTextProperty); }
            set { SetValue(ActionTextProperty, value); }
        }

        public bool IsHighlighting
        {
            get { return (bool)GetValue(IsHighlightingProperty); }
            set { SetValue(IsHighlightingProperty, value); }
        }

        public bool ShowActionButton
        {
            get { return (bool)GetValue(ShowActionButtonProperty); }
            set { SetValue(ShowActionButtonProperty, value); }
        }

        public IEnumerable<ComboAction> SupportedComboActions
        {
            get { return (IEnumerable<ComboAction>)GetValue(SupportedComboActionsProperty); }
            set { SetValue(SupportedComboActionsProperty, value); }
        }

        public event EventHandler<ComboActionEventArgs> Action;

        /// <summary>
        /// Defaults to true. The change callback only acts when the value becomes false.
        /// </summary>
        public static readonly DependencyProperty IsHighlightingProperty =
                    DependencyProperty.Register("IsHighlighting", typeof(bool), typeof(ActionComboBox),
                    new UIPropertyMetadata(true, OnIsHighlightingChanged));

        public static readonly DependencyProperty ActionTextProperty =
                    DependencyProperty.Register("ActionText", typeof(string), typeof(ActionComboBox),
                    new UIPropertyMetadata(string.Empty));

        public static readonly DependencyProperty DefaultTextProperty =
                    DependencyProperty.Register("DefaultText", typeof(string), typeof(ActionComboBox),
                    new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// No change callback is registered, so a new value only affects the buttons the next time
        /// the template is applied.
        /// </summary>
        public static readonly DependencyProperty ShowActionButtonProperty =
                    DependencyProperty.Register("ShowActionButton", typeof(bool), typeof(ActionComboBox),
                    new UIPropertyMetadata(false));

        public static readonly DependencyProperty SupportedComboActionsProperty =
                    DependencyProperty.Register("SupportedComboActions", typeof(IEnumerable<ComboAction>),
                                                typeof(ActionComboBox), new PropertyMetadata(null));

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            TemplatePartAttribute[] templateParts = (TemplatePartAttribute[])
                            typeof(ActionComboBox).GetCustomAttributes(typeof(TemplatePartAttribute), true);

            for (int i = 0; i < templateParts.Length; i++)
            {
                // Pads the list with null so that index i exists before it is read. On a later
                // template application the existing slots are reused.
                while (m_ActionButtons.Count < i + 1)
                {
                    m_ActionButtons.Add(null);
                }

                // Detaches the handler from the button found by the previous template application.
                // Without this, a replaced template would keep raising Action and a reused button
                // would be subscribed twice.
                if (m_ActionButtons[i] != null)
                {
                    m_ActionButtons[i].Click -= OnActionButtonClicked;
                }

                m_ActionButtons[i] = GetTemplateChild(templateParts[i].Name) as ButtonBase;

                if (m_ActionButtons[i] != null)
                {
                    // The visibility rules apply in order. ShowActionButton sets the starting
                    // state, a null SupportedComboActions collapses every button, and a button
                    // whose Tag is a ComboAction missing from the supported list is collapsed. A
                    // button whose Tag is not a ComboAction keeps the ShowActionButton state.
                    m_ActionButtons[i].Visibility = this.ShowActionButton ? Visibility.Visible : Visibility.Collapsed;

                    if (this.SupportedComboActions == null)
                    {
                        m_ActionButtons[i].Visibility = System.Windows.Visibility.Collapsed;
                    }
                    else if (m_ActionButtons[i].Tag is ComboAction && !SupportedComboActions.Any(
                        act => act == (ComboAction)m_ActionButtons[i].Tag))
                    {
                        m_ActionButtons[i].Visibility = System.Windows.Visibility.Collapsed;
                    }

                    m_ActionButtons[i].Click += OnActionButtonClicked;
                }
            }
        }

        protected override void OnDropDownOpened(EventArgs e)
        {
            m_lastSelection = this.SelectedItem;
            base.OnDropDownOpened(e);
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            // Reference comparison: reopening the drop-down and picking the same item raises
            // nothing. Selections changed in code while the drop-down is closed never raise the
            // event.
            if (m_lastSelection != this.SelectedItem)
            {
                if (this.SelectionChangedByUser != null)
                    this.SelectionChangedByUser(this, EventArgs.Empty);
            }

            m_lastSelection = null;

            base.OnDropDownClosed(e);
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            // OnIsHighlightingChanged casts containers to this type before calling Unhighlight.
            // Containers of any other type would be skipped.
            ActionComboBoxItem item = new ActionComboBoxItem();
            return item;
        }

        protected virtual void OnActionButtonClicked(object sender, RoutedEventArgs e)
        {
            ComboActionEventArgs args = new ComboActionEventArgs();

            if (sender is ButtonBase)
            {
                object temp = (sender as ButtonBase).Tag;
                // A Tag that is a ComboAction or an Int32 becomes the event's Action. Any other
                // Tag leaves Action at its default value, and the event is raised in both cases.
                if (temp is ComboAction || temp is Int32)
                {
                    args.Action = (ComboAction)(sender as ButtonBase).Tag;
                }
            }

            if (Action != null)
                Action(this, args);
        }

        private static void OnIsHighlightingChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ActionComboBox combo = sender as ActionComboBox;
            if (combo == null)
                return;

            // Only a change to false is handled. Turning highlighting back on leaves the items
            // alone.
            if (e.Property.Equals(IsHighlightingProperty) && !combo.IsHighlighting && combo.Items != null)
            {
                foreach (object item in combo.Items)
                {
                    // ContainerFromItem returns null for items that have no generated container,
                    // so those items are skipped.
                    ActionComboBoxItem container = combo.ItemContainerGenerator.ContainerFromItem(item) as ActionComboBoxItem;
                    if (container != null)
                    {
                        container.Unhighlight();
                    }
                }
            }
        }
    }

    public class ComboActionEventArgs
    {
        public ComboAction Action { get; set; }
    }
}
