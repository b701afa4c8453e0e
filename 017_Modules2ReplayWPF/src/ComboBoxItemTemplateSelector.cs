/*
 * Returns SelectedTemplate for the ComboBox's own selection box (the presenter's templated parent
 * is the ComboBox) and DropDownTemplate for presenters in the drop-down list. Containers that are
 * not a ContentPresenter fall back to the base selector.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Modules2.Replay.WPF {
    public class ComboBoxItemTemplateSelector : DataTemplateSelector {
        public DataTemplate SelectedTemplate { get; set; }
        public DataTemplate DropDownTemplate { get; set; }

        public override DataTemplate SelectTemplate(Object item, DependencyObject container) {
            ContentPresenter presenter = container as ContentPresenter;
            if (presenter == null) {
                return base.SelectTemplate(item, container);
            }
            ComboBox comboBox = presenter.TemplatedParent as ComboBox;
            if (comboBox == null) {
                return DropDownTemplate;
            }
            return SelectedTemplate;
        }
    }
}
