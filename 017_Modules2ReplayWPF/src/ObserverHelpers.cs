/*
 * Static checks shared by the observable types: one tells whether a change notice means all
 * properties, and the other looks up a named property in DEBUG builds.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Reflection;

namespace Modules2.Replay.WPF
{
	public static class ObserverHelpers
	{

		#region Refresh helpers

		[DebuggerStepThrough]
        public static bool IsRefreshPropertyChange(PropertyChangedEventArgs e)
        {
            // Null arguments, or a null or empty name, mean every property changed, per the
            // PropertyChanged convention.
            return e == null || string.IsNullOrEmpty(e.PropertyName);
        }

        /// <summary>
        /// Calls to this method are left out of any caller built without the DEBUG symbol.
        /// </summary>
        [DebuggerStepThrough]
        [Conditional("DEBUG")]
        public static void VerifyProperty(object obj, PropertyChangedEventArgs e)
        {
            if (e != null)
                VerifyProperty(obj, e.PropertyName);
        }

        [DebuggerStepThrough]
        [Conditional("DEBUG")]
        public static void VerifyProperty(object obj, string propertyName)
        {
            // Names ending in [] are skipped, such as the Item[] name collections use for indexer
            // changes.
            if (string.IsNullOrEmpty(propertyName) || propertyName.EndsWith("[]"))
                return;

            var property = obj.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
        }

		#endregion
	}
}
