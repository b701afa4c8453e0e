/*
 * Macro event component that adds a settable name.
 */
namespace Framework.UI.Video.Macros
{
    public interface IMacroEventTrigger : Components.UI.Macros.IMacroEventComponent
    {
        string Name { get; set; }      
    }
}
