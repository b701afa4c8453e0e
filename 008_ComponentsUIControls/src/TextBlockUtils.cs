using System.Windows;
using System.Windows.Controls;

namespace Components.UI.Controls
{
    /// <summary>
    /// AutoTooltip: set on a TextBlock, it shows the whole text as a tooltip while the text does
    /// not fit in the width the TextBlock was given, and no tooltip while it does.
    /// </summary>
    public static class TextBlockUtils
    {
        public static readonly DependencyProperty AutoTooltipProperty = DependencyProperty.RegisterAttached(
            "AutoTooltip", typeof(bool), typeof(TextBlockUtils), new PropertyMetadata(false, OnAutoTooltipChanged));

        public static bool GetAutoTooltip(DependencyObject element)
        {
            return (bool)element.GetValue(AutoTooltipProperty);
        }

        public static void SetAutoTooltip(DependencyObject element, bool value)
        {
            element.SetValue(AutoTooltipProperty, value);
        }

        private static void OnAutoTooltipChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textBlock = d as TextBlock;
            if (textBlock == null)
                return;
            textBlock.SizeChanged -= TextBlockSizeChanged;
            if ((bool)e.NewValue)
            {
                textBlock.SizeChanged += TextBlockSizeChanged;
                ComputeAutoTooltip(textBlock);
            }
            else
            {
                ToolTipService.SetToolTip(textBlock, null);
            }
        }

        private static void TextBlockSizeChanged(object sender, SizeChangedEventArgs e)
        {
            ComputeAutoTooltip((TextBlock)sender);
        }

        private static void ComputeAutoTooltip(TextBlock textBlock)
        {
            // The width the whole text asks for, against the width it got.
            textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            bool trimmed = textBlock.ActualWidth < textBlock.DesiredSize.Width - textBlock.Margin.Left - textBlock.Margin.Right;
            ToolTipService.SetToolTip(textBlock, trimmed ? textBlock.Text : null);
        }
    }
}
