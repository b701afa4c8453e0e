/*
 * Contract for a Guid-identified macro event that can be enabled and executed.
 */
namespace Components.UI.Macros
{
    using System;

    public interface IMacroEventComponent
    {
        Guid ID { get; set; }

        bool IsEnabled { get; set; }

        int MinimumDelayBetweenTriggers { get; set; }

        bool Execute();
    }
}
