namespace Application.UI.NDIRouting
{
    //
    // Handles communication to and from backend server, used in NDI routing tab.
    // 
    public class Controllers
    {
        /// <summary>
        /// One controller per tree; each writes into the collection passed from vms.
        /// </summary>
        public Controllers(ViewModels vms)
        {
            ViewModels = vms;

            ReceiversController = new RxController(vms.RxHostTreeItems);
            SendersController = new TxController(vms.TxHostTreeItems);
        }

        //---
        public RxController ReceiversController { get; private set; }
        public TxController SendersController { get; private set; }

        //--- View models 
        public ViewModels ViewModels { get; private set; }
    }
}
