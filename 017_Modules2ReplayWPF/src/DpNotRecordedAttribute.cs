using System;

namespace Modules2.Replay.WPF
{
    /// <summary>
    /// This class should only be used for dependency propery registration
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class DpNotRecordedAttribute : Attribute
    {
    }
}
