/*
 * Chooses the data template for a row of the output configuration list: the Empty sentinel gets a
 * separator, rows with an output index the standard row template, and others a display,
 * case-display or streaming template by the index they carry, checked in that order.
 */
using System.Windows;
using System.Windows.Controls;

namespace Modules.UI.OutputConfig
{
  public class OutputConfigRowTemplateSelector : DataTemplateSelector
  {
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      var element = container as FrameworkElement;
      var configRow = item as OutputConfigRow;
      string templateKey = null;
      if (configRow == OutputConfigRow.Empty)
        templateKey = "SeparatorTemplate";
      else if (configRow == null || configRow.OutputIndex.HasValue)
        templateKey = "OutputConfigRowTemplate";
      else if (configRow.DisplayIndex.HasValue)
        templateKey = "DisplayTemplate";
      else if (configRow.CaseDisplayIndex.HasValue)
        templateKey = "CaseDisplayTemplate";
      else if (configRow.StreamingIndex.HasValue)
        templateKey = "StreamingTemplate";

      // A missing key or resource falls back to the standard row template.
      var template = templateKey == null ? null : element.TryFindResource(templateKey) as DataTemplate;

      if (template == null)
        template = element.TryFindResource("OutputConfigRowTemplate") as DataTemplate;
      return template;
    }
  }
}
