/*
 * Groups the input and output stream view-models of one preset into two observable collections for
 * binding. The setters replace a whole collection and notify only when the reference differs;
 * items added or removed inside a collection are reported by the collection's own events, not by
 * these properties.
 */
using Framework.UI.Video;
using System.Collections.ObjectModel;

namespace Components.UI.AudioMixer
{
    public class Preset : ViewModel
    {
        #region members

        private ObservableCollection<InputStream> _Inputs;
        private ObservableCollection<OutputStream> _Outputs;

        #endregion

        #region construction

        public Preset(RootViewModel owner, ViewModel parent) : base(owner, parent)
        {
        }

        public override void Init()
        {
            base.Init();
        }

        #endregion

        #region api

        #region VmBindings

        /// <summary>
        /// Bound under the name InputsList rather than the property name; Outputs likewise binds as
        /// OutputsList.
        /// </summary>
        [VmBinding("InputsList")]
        public ObservableCollection<InputStream> Inputs
        {
            get
            {
                return _Inputs;
            }

            set
            {
                if (value != _Inputs)
                {
                    _Inputs = value;

                    NotifyPropertyChanged("Inputs");
                }
            }
        }

        [VmBinding("OutputsList")]
        public ObservableCollection<OutputStream> Outputs
        {
            get
            {
                return _Outputs;
            }

            set
            {
                if (value != _Outputs)
                {
                    _Outputs = value;

                    NotifyPropertyChanged("Outputs");
                }
            }
        }

        #endregion
        #endregion
    }
}
