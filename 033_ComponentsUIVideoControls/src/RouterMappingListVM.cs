/*
 * Root view model that holds the router mappings and treats a router name together with an output
 * number as the key. Lookups return the first match, and AddMapping either updates the input of an
 * existing entry or adds a new one through a change block.
 */
using static FrameWork.Data.Router.settings;
using Framework.UI;
using Framework.UI.Video;

namespace Components.UI.VideoControls
{
    public class RouterMappingListVM : RootViewModel<Builder>
    {
        ThreadSafeObservableCollection<RouterMappingDescVM> _Mappings;
        [VmBinding("MappingsList")]
        public ThreadSafeObservableCollection<RouterMappingDescVM> Mappings
        {
            get { return _Mappings; }
            set
            {
                if (value == _Mappings)
                    return;
                _Mappings = value;
                NotifyPropertyChanged("Mappings");
            }
        }

        public RouterMappingListVM(string fc4name) :
            base(fc4name)
        {

        }

        /// <summary>
        /// Linear scan that returns the position of the first entry matching both the name and the
        /// output number, or -1 when there is none. Mappings must already be set.
        /// </summary>
        public int FindIndexOf(string name, uint outputNo)
        {
            for (int i = 0; i < this.Mappings.Count; ++i)
            {
                RouterMappingDescVM desc = this.Mappings[i];
                if (desc.RouterName == name && desc.OutputNo == outputNo)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Same match rule as FindIndexOf, but returns the entry itself, or null when none matches.
        /// </summary>
        public RouterMappingDescVM Find(string name, uint outputNo)
        {
            foreach (RouterMappingDescVM desc in this.Mappings)
            {
                if (desc.RouterName == name && desc.OutputNo == outputNo)
                    return desc;
            }
            return null;
        }

        /// <summary>
        /// Returns whether anything changed. For example, if ("A", output 3) already has input 1,
        /// then AddMapping("A", 1, 3) returns false and AddMapping("A", 2, 3) sets input 2 and
        /// returns true.
        /// </summary>
        public bool AddMapping(string name, uint inputNo, uint outputNo)
        {
            RouterMappingDescVM desc = this.Find(name, outputNo);
            if (desc != null)
            {
                bool changed = desc.InputNo != inputNo;
                if (changed)
                    desc.InputNo = inputNo;
                return changed;
            }

            using (var change = new ChangeBlock(this))
            {
                // Each pass calls AddDefaultItemToList again and fills in the item it returns,
                // repeating until Owner.ChangedAndSync accepts the change block. If the returned
                // item is not a RouterMappingDescVM, its fields are left unset.
                do
                {
                    RouterMappingDescVM mappingDesc = this.AddDefaultItemToList("Mappings", null) as RouterMappingDescVM;
                    if (mappingDesc != null)
                    {
                        mappingDesc.InputNo = inputNo;
                        mappingDesc.OutputNo = outputNo;
                        mappingDesc.RouterName = name;
                    }
                } while (!Owner.ChangedAndSync(change));
            }
            return true;
        }
    }
}
