/*
 * Defines the combine-video settings as view models: a root Configuration exposing a thread-safe
 * collection of Input items bound to the state's input list, where each Input carries one bound
 * integer, ActAsAlphaFor. Both setters ignore an unchanged value and otherwise raise change
 * notification.
 */
namespace Framework.UI.Video.CombineVideo
{
    using utility = FrameWork.Utility.ProtocolBuffer.utility;

    public class Input : ViewModel
    {
        private int m_ActAsAlphaFor;

        public Input(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
        }

        /// <summary>
        /// The attribute gives -1 as this value's custom default.
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, -1)]
        public int ActAsAlphaFor
        {
            get { return m_ActAsAlphaFor; }
            set
            {
                if (m_ActAsAlphaFor == value)
                    return;

                m_ActAsAlphaFor = value;

                NotifyPropertyChanged("ActAsAlphaFor");
            }
        }
    }

    public class Configuration : RootViewModel<FrameWork.Data.CombineVideo.configuration.Builder>
    {
        private ThreadSafeObservableCollection<Input> m_Inputs;

        public Configuration(string fcName)
			: base(fcName)
        {
        }

        [VmBinding("InputsList")]
        public ThreadSafeObservableCollection<Input> Inputs
        {
            get { return m_Inputs; }
            set
            {
                if (m_Inputs == value)
                    return;

                m_Inputs = value;
                NotifyPropertyChanged("Inputs");
            }
        }
    }
}
