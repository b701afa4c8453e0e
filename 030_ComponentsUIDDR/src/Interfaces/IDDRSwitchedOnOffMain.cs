/*
 * Lets an object receive DDR on/off switching calls and carry a settable name and tag.
 */
namespace Components.UI.DDR.Interfaces
{
    public interface IDDRSwitchedOnOffMain
    {
        void DDRSwitchedOnMain();
        void DDRSwitchedOffMain(bool extendPlay = false);
        string Name { get; set; }

        object Tag { get; set; }
    }

    
}
