/*
 * Root view model over the vu_meters Builder, holding the input and output meter entries as two
 * lists of VuLevel.
 */
using System.Collections.Generic;
using System.Dynamic;
using static FrameWork.Data.AudioMixer.vu_meters;
using Framework.UI.IdControl;
using Google.ProtocolBuffers;

namespace Framework.UI.Video.AudioMixer
{
    public class VuMeters : RootViewModel<Builder>
    {
        /// <summary>
        /// These are plain List fields, so adding or removing entries raises no collection notice.
        /// Bound views see changes only when a whole new list is assigned through the setter.
        /// </summary>
        private List<VuLevel> _Input;
        private List<VuLevel> _Output;

        public VuMeters(string fc4name) : base(fc4name)
        {
        }

        public override void Init()
        {
            base.Init();
        }

        [VmBinding("InputList")]
        public List<VuLevel> Input
        {
            get { return _Input; }
            set
            {
                // Assigning the same instance again is a no-op.
                if (value == _Input)
                {
                    return;
                }
                _Input = value;
                NotifyPropertyChanged("Input");
            }
        }

        [VmBinding("OutputList")]
        public List<VuLevel> Output
        {
            get { return _Output; }
            set
            {
                if (value == _Output)
                {
                    return;
                }
                _Output = value;
                NotifyPropertyChanged("Output");
            }
        }
    }
}
