/*
 * A named hardware port whose title is fixed at construction, with Tag holding any data the caller
 * attaches.
 */
using Components.UI.Services.Interfaces.Entities;

namespace Components.UI.Services.Entities
{
    public class HardwarePort : IHardwarePort
    {
        public HardwarePort(string title)
        {
            Title = title;
        }

        public string Title { get; private set; }
        public object Tag { get; set; }
    }
}
