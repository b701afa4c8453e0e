/*
 * Lets a type expose a settable InfoCreated flag to recording code.
 */
using Framework.UI;

namespace Components.UI.Record.Interfaces
{
    public interface IAnglesSupporter
    {
        bool InfoCreated { get; set; } 
    }
}
