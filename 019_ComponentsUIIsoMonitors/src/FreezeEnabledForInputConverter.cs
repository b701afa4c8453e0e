/*
    FreezeEnabledForInputConverter.cs
 
  ----------------------------------------------------------------------------

 Converts a single source's freeze state based on the cached state for that
 source in the static FreezeEnabledForInput collection
 ( so that it can be programmed from outside the iso monitors )

  ----------------------------------------------------------------------------
*/

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Components.UI.IsoMonitors
{
    /// <summary>
    /// Looks up one input's freeze flag in a shared ObservableCollection&lt;bool&gt;. The
    /// collection is grown on demand, so it can be filled from outside the iso monitors.
    /// </summary>
    public class FreezeEnabledForInputConverter : DependencyObject, IMultiValueConverter
    {
        public object Convert(
                                object[] values,
                                Type TargetType,
                                object param,
                                CultureInfo Culture
                              )
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {   
                // Default behaviour set for design mode
                return false;
            }

            int targetIndex = -1;
            ObservableCollection<bool> targetArray = null;
            // Binding order does not matter. If several ints or collections are passed, the last
            // one of each wins.
            for (int i = 0; i < values.Count(); i++)
            {
                if (values[i] is int)
                {   // basic 
                    targetIndex = (int)values[i];
                }
                if (values[i] is ObservableCollection<bool>)
                {   // IsEnabledForInput - we pass one from the bin
                    targetArray = (ObservableCollection<bool>)values[i];
                }
            }

            // A negative index, no index or no collection gives false.
            if ((targetIndex >= 0) && (targetArray != null))
            {
                // Pads the shared collection with false up to the index. For example, index 3 with
                // Count 1 adds three entries. Each Add raises CollectionChanged on that shared
                // collection.
                while (targetIndex >= targetArray.Count)
                {   // make sure we have an array for this type
                    targetArray.Add(false);
                }
                return targetArray[targetIndex];                  
            }

            return false;
        }

        // This converter is not built for ConvertBack operations.
        public object[] ConvertBack(
                                    object value,
                                    Type[] TargetTypes,
                                    object param,
                                    CultureInfo Culture
                                    )
        {
            // Binding back is not supported.
            return null;
        }
    }
}
