/*
    ColumnNumToIsoTypeConverter.cs
 
  ----------------------------------------------------------------------------

 The converter maps the column # of a monitor's source to a general type.

  ----------------------------------------------------------------------------
*/

using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Components.UI.Switcher;
using Components.UI.Switcher.Interfaces;
using Constants = Components.UI.Switcher.Interfaces.Constants;

namespace Components.UI.IsoMonitors
{
    /// <summary>
    /// Maps a bound column number, given as an int or a numeric string, to the IsoType of the
    /// monitor's source. It looks the number up in the shared column list: a missing column gives
    /// Unknown, and a found column's type, and for Video and Ddr columns its id, picks the IsoType,
    /// with Other for column types that set nothing. In design mode, or with no running
    /// Application, it returns Unknown without touching the column list. ConvertBack does not
    /// invert this mapping.
    /// </summary>
    public class ColumnNumToIsoTypeConverter : IValueConverter
    {
        public object Convert(
                                object value, 
                                Type TargetType, 
                                object param, 
                                CultureInfo Culture
                                )
        {
            // Application.Current is checked first so the MainWindow lookup in the design-mode
            // test is skipped when no application is running.
            if ((Application.Current == null) || (DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow)))
            {
                // Default behaviour set for design mode
                return IsoType.Unknown;
            }

            // -1 stays as the lookup key when the value is neither int nor string, for example a
            // long or null.
            int Value = -1;
            if (value is int)
            {   
                // basic
                Value = (int)value; 
            }
            else if ((value is string) && (value != null))
            {   // Magic strings
                // A failed parse sets Value to 0, so a string such as "abc" is looked up as column
                // 0 rather than -1.
                int.TryParse(value as string, out Value);              
            }

            // Unknown is kept for numbers the column list cannot resolve, which is distinct from
            // Other, the result for resolved columns with no specific mapping.
            if (ColumnList.GetColumnList().GetColumn(Value) == null)
            {
                return IsoType.Unknown;
            }

            // Generic, EDL, Gpi and any unlisted column types leave this as Other, as does a Me
            // column when its setting is not enabled.
            IsoType field = IsoType.Other;

            if (ColumnList.GetColumnList().GetColumn(Value) != null)
            {
                Constants.ColumnType column = ColumnList.GetColumnList().GetColumn(Value).Type;
                string id = ColumnList.GetColumnList().GetColumn(Value).Id;

                // The type picks the IsoType, and for Video and Ddr columns the id can override
                // it.
                switch (column)
                {
                    case Constants.ColumnType.Camera:
                        {   // Camera type
                            field = IsoType.Camera;
                            break;
                        }
                    case Constants.ColumnType.Generic:
                        {   // Generic field types
                            break;
                        }
                    case Constants.ColumnType.Video:
                        {   // Video 
                            // The id is lower-cased before comparing, so "GFX1" and "gfx1" both
                            // give SilentDdr, and any other id gives Ddr.
                            if(id.ToLower().Equals("gfx2"))
                            {
                                field = IsoType.SilentDdr;
                            }
                            else if (id.ToLower().Equals("gfx1"))
                            {
                                field = IsoType.SilentDdr;
                            }
                            else
                            {
                                field = IsoType.Ddr;
                            }
                            break;
                        }
                    // Ddr columns follow exactly the same id rule as Video columns above.
                    case Constants.ColumnType.Ddr:
                        {   // Ddr types
                            if(id.ToLower().Equals("gfx2"))
                            {
                                field = IsoType.SilentDdr;
                            }
                            else if (id.ToLower().Equals("gfx1"))
                            {
                                field = IsoType.SilentDdr;
                            }
                            else
                            {
                                field = IsoType.Ddr;
                            }
                            break;
                        }
                    case Constants.ColumnType.EDL:
                        {   // EDL types
                            break;
                        }
                    case Constants.ColumnType.Network:
                        {
                            field = IsoType.Network;
                            break;
                        }
                    case Constants.ColumnType.Me:
                        {   // Me types
                            // The comparison is exact and case-sensitive, so only the string
                            // "true" turns a Me column into MeRow, and "True" leaves it as Other.
                            if(FrameWork.Versions.CLR.Access.Setting("/iso_monitors/mes").Equals("true"))
                            {
                                field = IsoType.MeRow;
                            }
                            break;
                        }
                    case Constants.ColumnType.FrameBuffer:
                        {   // External
                            field = IsoType.FrameBuffer;
                            break;
                        }
                    case Constants.ColumnType.Gpi:
                        {   // Gpi
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }

            return field;
        }

        // This converter is not built for ConvertBack operations.
        public object ConvertBack(
                                    object value, 
                                    Type TargetType, 
                                    object param, 
                                    CultureInfo Culture
                                 )
        {
            // -1 comes back whatever the input, so a two-way binding would write -1 to its source.
            return -1;
        }
    }
}
