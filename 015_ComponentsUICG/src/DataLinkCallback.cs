/*
 * Relays each state change callback to an IHasDatalink window as a bare change signal.
 */
using FrameWork.Communication4.CLR;

namespace Components.UI.CG
{
    public class DataLinkCallback : ManagedCallback
    {
        protected IHasDatalink _titleWindow;
        public DataLinkCallback(IHasDatalink titleWindow)
        {
            _titleWindow = titleWindow;
        }

        public override void Changed<T>(StateData<T> data)
        {
            // The StateData payload is not passed on.
            _titleWindow.OnDataLinkChanged();
        }
    }
}
