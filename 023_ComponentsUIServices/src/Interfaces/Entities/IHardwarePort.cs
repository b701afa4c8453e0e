/*
 * A hardware port with a read-only title and a Tag the caller owns.
 */
namespace Components.UI.Services.Interfaces.Entities
{
    public interface IHardwarePort
    {
        string Title { get; }
        object Tag { get; set; }
    }
}
