/*
 * Protocol descriptor bound from the PTZ config. It holds the id, name, parent id, connection
 * type, whether the IP port and chain index can be set, the supported baud rates and a default IP
 * port. These auto-properties raise no change notification.
 */
using Framework.UI;
using Framework.UI.Video;
using System.Collections.ObjectModel;

namespace Components.UI.PTZ.Models
{
    public class Protocol : ViewModel<FrameWork.Data.PTZ.config.Types.protocol.Builder>
    {
        public Protocol(RootViewModel owner, ViewModel parent)
            :base(owner, parent)
        {
        }

        [VmBinding]
        public string Id { get; set; }
        
        [VmBinding]
        public string Name { get; set; }

        [VmBinding]
        public string ParentId { get; set; }

        [VmBinding]
        public FrameWork.Data.PTZ.config.Types.connection_type_enum Type { get; set; }

        [VmBinding]
        public bool CanSetIpPort { get; set; }

        [VmBinding]
        public bool CanSetChainIndex { get; set; }

        [VmBinding("SupportedBaudRatesList")]
        public ObservableCollection<int> SupportedBaudRates { get; set; }

        [VmBinding]
        public int DefaultIpPort { get; set; }
    }
}
