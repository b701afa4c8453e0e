using Components.UI.Styles;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Components.UI.Controls
{
    /// <summary>
    /// Tab strip that sizes every page to the tallest visible page so switching tabs does not
    /// change the control's height.
    /// </summary>
    public class NormalizedTabControl : TabControl
    {
        // Currently normalizing heights
        private bool _normalizing;

        // Constructor
        public NormalizedTabControl()
        {
            // Register for loaded so we can normalize heights
            Loaded += OnLoaded;
        }

        /// <summary>
        /// Heights are normalized once, on the first Loaded while visible; later content changes
        /// are not re-measured.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Nornmalize if visible
            if (IsVisible)
                NormalizeTabHeights();
        }

        /// <summary>
        /// Items are wrapped in OnyxTabItem containers instead of plain TabItems.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new OnyxTabItem();
        }

        /// <summary>
        /// True while NormalizeTabHeights cycles SelectedIndex, so selection handlers can ignore
        /// those temporary changes.
        /// </summary>
        public bool IsNormalizing
        {
            get { return _normalizing; }
        }

        private void NormalizeTabHeights()
        {
            // Save selected index
            int selected = SelectedIndex;
            double height = 0;

            // Set normalizing flag so we only result once
            _normalizing = true;

            // Reset min heights
            for (int i = 0; i < Items.Count; i++)
            {
                // Each tab must be selected in turn because only the selected tab's content is
                // realized and measurable.
                SelectedIndex = i;
                FrameworkElement element = SelectedContent as FrameworkElement;

                // Element is null if content is 'Visibility.Collapsed'
                if (element == null)
                    element = ItemContainerGenerator.ContainerFromItem(SelectedContent) as FrameworkElement;

                // MinHeight is reset first so a previously normalized height does not inflate the
                // new measurement.
                if (element != null)
                    element.MinHeight = 0;
            }

            // Compute max height
            for (int i = 0; i < Items.Count; i++)
            {
                SelectedIndex = i;
                FrameworkElement element = SelectedContent as FrameworkElement;

                // Element is null if content is 'Visibility.Collapsed'
                if (element == null)
                    element = ItemContainerGenerator.ContainerFromItem(SelectedContent) as FrameworkElement;

                if (element != null)
                {
                    // Only consider tabs which are visible
                    if ((Items[i] as FrameworkElement == null || (Items[i] as FrameworkElement).Visibility == Visibility.Visible))
                    {
                        // Collapsed pages and tabs hidden in the strip do not contribute to the
                        // maximum height.
                        if (element.Visibility == Visibility.Visible)
                        {
                            // Layout is forced so ActualHeight reflects the just-selected content
                            // before it is read.
                            element.UpdateLayout();
                            element.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
                            height = Math.Max(height, element.ActualHeight);
                        }
                    }
                }
            }

            // Set heights on all items
            for (int i = 0; i < Items.Count; i++)
            {
                SelectedIndex = i;
                FrameworkElement element = SelectedContent as FrameworkElement;

                // Element is null if content is 'Visibility.Collapsed'
                if (element == null)
                    element = ItemContainerGenerator.ContainerFromItem(SelectedContent) as FrameworkElement;

                // Every page, including hidden ones, gets the maximum height as its minimum.
                if (element != null)
                    element.MinHeight = height;
            }

            // Restore selection
            SelectedIndex = selected;
            _normalizing = false;
        }

    }
}
