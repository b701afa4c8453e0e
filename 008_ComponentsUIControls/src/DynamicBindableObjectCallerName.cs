using System.Runtime.CompilerServices;

namespace Components.UI.Controls
{
    public abstract partial class DynamicBindableObject
    {
        /// <summary>
        /// Sets the value of the calling property. A call with a name first, SetPropertyValue("Name",
        /// value), still goes to SetPropertyValue(string, object), which has the higher priority.
        /// </summary>
        public void SetPropertyValue(object value, [CallerMemberName] string propertyName = null)
        {
            SetPropertyValue(propertyName, value);
        }
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// The compiler's overload priority marker, which .NET Framework lacks: among applicable
    /// overloads, the one with the higher priority is chosen.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    internal sealed class OverloadResolutionPriorityAttribute : Attribute
    {
        public OverloadResolutionPriorityAttribute(int priority) { Priority = priority; }
        public int Priority { get; }
    }
}
