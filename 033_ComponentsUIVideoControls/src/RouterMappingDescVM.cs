/*
 * View model for one router mapping, built on the router_mapping builder, that records which input
 * number feeds a given output number of the named router. Each setter returns early on an equal
 * value, so a property change is raised only for real changes.
 */
using static FrameWork.Data.Router.settings;
using Framework.UI.Video;

namespace Components.UI.VideoControls
{
    public class RouterMappingDescVM : ViewModel<Types.router_mapping.Builder>
    {
        string _RouterName;
        [VmBinding]
        public string RouterName
        {
            get { return _RouterName; }
            set
            {
                if (value == _RouterName)
                    return;
                _RouterName = value;
                NotifyPropertyChanged("RouterName");
            }
        }

        uint _InputNo;
        [VmBinding]
        public uint InputNo
        {
            get { return _InputNo; }
            set
            {
                if (value == _InputNo)
                    return;
                _InputNo = value;
                NotifyPropertyChanged("InputNo");
            }
        }

        uint _OutputNo;
        [VmBinding]
        public uint OutputNo
        {
            get { return _OutputNo; }
            set
            {
                if (value == _OutputNo)
                    return;
                _OutputNo = value;
                NotifyPropertyChanged("OutputNo");
            }
        }

        /// <summary>
        /// RouterName starts null and both numbers start at 0 until they are set, as AddMapping in
        /// the list view model does.
        /// </summary>
        public RouterMappingDescVM(RootViewModel owner, ViewModel parent) :
            base(owner, parent)
        {

        }
    }
}
