/*
 * Marker attribute for fields, allowed once per field, carrying no data.
 */
using System;

namespace Modules2.Replay.WPF
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple=false)]
    public class DpSerializeAttribute : System.Attribute
    {
        public DpSerializeAttribute()
        {
        }
    }
}
