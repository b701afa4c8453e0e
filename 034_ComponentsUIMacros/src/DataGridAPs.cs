/*
 * An attached property that lets XAML replace the template of a DataGrid's select-all corner
 * button. When the value changes on a DataGrid outside design mode, a LayoutUpdated handler is
 * attached. On every layout pass the handler walks down the visual tree until it finds a Button
 * bound to DataGrid.SelectAllCommand. Once it finds one, it applies the template and unsubscribes
 * itself.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace Components.UI.Macros
{
    public static class DataGridAPs
    {

        public static System.Windows.Controls.ControlTemplate GetSelectAllButtonTemplate(DataGrid obj)
        {
            return (System.Windows.Controls.ControlTemplate)obj.GetValue(SelectAllButtonTemplateProperty);
        }

        public static void SetSelectAllButtonTemplate(DataGrid obj, System.Windows.Controls.ControlTemplate value)
        {
            obj.SetValue(SelectAllButtonTemplateProperty, value);
        }

        public static readonly DependencyProperty SelectAllButtonTemplateProperty =
            DependencyProperty.RegisterAttached("SelectAllButtonTemplate", typeof(System.Windows.Controls.ControlTemplate),
                typeof(DataGridAPs), new UIPropertyMetadata(null, OnSelectAllButtonTemplateChanged));

        private static void OnSelectAllButtonTemplateChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var dataGrid = d as DataGrid;
            if (dataGrid == null)
            {
                return;
            }
            if (DesignerProperties.GetIsInDesignMode(dataGrid))
            {
                return;
            }
            // Declared as null first so the anonymous method can refer to itself when it
            // unsubscribes.
            EventHandler handler = null;
            handler = delegate
            {
                DependencyObject current = dataGrid;
                // Only child 0 is followed at each level, so the button is found only if it lies
                // on the first-child chain; otherwise the loop stops at a leaf and the handler
                // stays attached for the next layout pass.
                while (current != null && VisualTreeHelper.GetChildrenCount(current) > 0 &&
                       (!(current is Button) || ((Button)current).Command != DataGrid.SelectAllCommand))
                {
                    current = VisualTreeHelper.GetChild(current, 0);
                }
                var button = current as Button;
                if (button != null)
                {
                    // The template is read at layout time rather than taken from e.NewValue, so
                    // the value current at that moment is applied.
                    ControlTemplate template = GetSelectAllButtonTemplate(dataGrid);
                    button.Template = template;
                    dataGrid.LayoutUpdated -= handler;
                }
            };
            // The search runs after layout, when the grid's templated children can be present, and
            // keeps running on later passes until the button turns up.
            dataGrid.LayoutUpdated += handler;
        }
    }
}
