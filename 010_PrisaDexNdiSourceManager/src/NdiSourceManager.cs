/*
 * Holds the list of configured camera models, the ordered catalogue of camera brands offered for
 * adding new ones, and the brand currently selected.
 */
using System.Collections.ObjectModel;
using PrisaDex.NdiSourceManager;

namespace PrisaDex.NdiSourceManager
{
    public class NdiSourceManager
    {
        public NdiSourceManager()
        {
            this.CameraList = new ObservableCollection<IpCameraModel>();
            this.CameraBrands = new ObservableCollection<CameraBrand>(); 
            // Order here is display order. The 16 entries include 5 nulls placed between groups,
            // so any code reading the list must allow for null items.
            CameraBrands.Add(new JvcCameraBrand());
            CameraBrands.Add(null);
            CameraBrands.Add(new LorvolinHandheldCameraBrand());
            CameraBrands.Add(new LorvolinPtzCameraBrand());
            CameraBrands.Add(null);
            CameraBrands.Add(new PtzOpticsCameraBrand());
            CameraBrands.Add(null);
            CameraBrands.Add(new SonyCameraBrand());
            CameraBrands.Add(null);
            CameraBrands.Add(new VaddioRoboShotHdCameraBrand());
            CameraBrands.Add(new VaddioRoboShotUsbCameraBrand());
            CameraBrands.Add(new VaddioRoboShotUhdCameraBrand());
            CameraBrands.Add(new VaddioClearShotUsbCameraBrand());
            CameraBrands.Add(null);
            CameraBrands.Add(new CustomCameraBrand());
            CameraBrands.Add(new WebstreamCameraBrand());
        }

        private ObservableCollection<IpCameraModel> _CameraList;
        public ObservableCollection<IpCameraModel> CameraList { 
            get
            {
                return _CameraList;
            }
            // The setter raises no change notification, so replacing the whole collection is not
            // reported to bindings. Adding or removing items is reported by ObservableCollection
            // itself.
            set
            {
                _CameraList = value;
            }
        }

        /// <summary>
        ///  Available camera types to add. Public because we use it to generate the dropdown list of available camera types.
        /// </summary>
        public ObservableCollection<CameraBrand> CameraBrands { get; set; }

        /// <summary>
        /// Null until something assigns it; the constructor sets no default.
        /// </summary>
        public CameraBrand SelectedCameraBrand { get; set; }
    }
}
