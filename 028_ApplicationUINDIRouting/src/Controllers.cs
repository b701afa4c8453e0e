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
            VMs = vms;

            ReceiversController = new RxController(vms.RxHostTreeItems);
            SendersController = new TxController(vms.TxHostTreeItems);
        }

        //---
        public RxController ReceiversController { get; private set; }
        public TxController SendersController { get; private set; }

        //--- View models 
        public ViewModels VMs { get; private set; }

        /// <summary>
        /// The same view models as VMs, under the name that MainWindow.xaml binds.
        /// </summary>
        public ViewModels ViewModels { get { return VMs; } }
    }
}
