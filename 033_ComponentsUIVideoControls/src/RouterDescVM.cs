/*
 * View model for a single router, built on the router_type builder, that exposes the router's name
 * and its input and output name lists for binding. Each setter returns early when the new value
 * equals the current one and raises a property change only on a real change.
 */
using System;
using static FrameWork.Data.Router.configuration;
using Framework.UI.Video;
using Framework.UI;

namespace Components.UI.VideoControls
{
    public class RouterDescVM : ViewModel<Types.router_type.Builder>
    {
        ThreadSafeObservableCollection<String> _InputNames;
        [VmBinding("InputNamesList")]
        public ThreadSafeObservableCollection<String> InputNames
        {
            get { return _InputNames; }
            set
            {
                // Compares references, so assigning the same collection instance raises nothing.
                // Edits made inside the collection are not reported through this setter either.
                if (value == _InputNames)
                    return;
                _InputNames = value;
                NotifyPropertyChanged("InputNames");
            }
        }

        ThreadSafeObservableCollection<String> _OutputNames;
        [VmBinding("OutputNamesList")]
        public ThreadSafeObservableCollection<String> OutputNames
        {
            get { return _OutputNames; }
            set
            {
                if (value == _OutputNames)
                    return;
                _OutputNames = value;
                NotifyPropertyChanged("OutputNames");
            }
        }

        string _Name;
        [VmBinding]
        public string Name
        {
            get { return _Name; }
            set
            {
                if (value == _Name)
                    return;
                _Name = value;
                NotifyPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Passes its owner and parent straight to the base ViewModel; the fields start null until
        /// they are assigned.
        /// </summary>
        public RouterDescVM(RootViewModel owner, ViewModel parent) :
            base(owner, parent)
        {

        }
    }
}
