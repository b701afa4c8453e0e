/*
 * Root view model that holds the collection of RouterDescVM entries. It raises a change
 * notification only when a different collection instance is assigned.
 */
using static FrameWork.Data.Router.configuration;
using Framework.UI;
using Framework.UI.Video;

namespace Components.UI.VideoControls
{
    public class RouterListVM : RootViewModel<Builder>
    {
        ThreadSafeObservableCollection<RouterDescVM> _Routers;
        [VmBinding("RoutersList")]
        public ThreadSafeObservableCollection<RouterDescVM> Routers
        {
            get { return _Routers; }
            set
            {
                if (value == _Routers)
                    return;
                _Routers = value;
                NotifyPropertyChanged("Routers");
            }
        }

        /// <summary>
        /// The name argument is handed unchanged to the RootViewModel base.
        /// </summary>
        public RouterListVM(string  fc4name) :
            base(fc4name)
        {

        }
    }
}
