using System.Linq;
using Framework.UI.Video;

namespace Components.UI.DDR.Models
{
    public partial class ClipModel
    {
        /// <summary>
        /// Sets back every property that declares a custom default ([Fc4Default(Value, x)]), as a
        /// clip settings shortcut with no value asks.
        /// </summary>
        public void Reset()
        {
            foreach (var prop in GetType().GetProperties().Where(p => p.CanWrite))
            {
                var attr = prop.GetCustomAttributes(typeof(Fc4Default), true).Cast<Fc4Default>().FirstOrDefault();
                if (attr != null && attr.Value == Fc4Default.DefaultType.UseCustomDefault && attr.CustomDefault != null)
                    prop.SetValue(this, System.Convert.ChangeType(attr.CustomDefault, prop.PropertyType), null);
            }
        }
    }
}
