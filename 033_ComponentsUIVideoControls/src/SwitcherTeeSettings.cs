/*
 * Exposes one shared view model over the "Switcher.tee_settings" data builder, holding a list of
 * physical inputs that each carry a list of destination strings. Add and Clear(int, string) edit
 * one input's destinations by index. Clear with a predicate removes the matching destinations, and
 * Clear with null removes every input, both inside a ChangeBlock. Both classes pass false for
 * sendChanges to the base SetNewData whatever the caller gives.
 */
using System;
using System.Linq;
using System.Collections.Specialized;

using Google.ProtocolBuffers;

using Types = FrameWork.Data.Switcher.tee_settings.Types;
using Framework.UI.Video;
using System.Collections.ObjectModel;

namespace Components.UI.VideoControls
{
    public class SwitcherTeeSettings : RootViewModel<FrameWork.Data.Switcher.tee_settings.Builder>
    {
		/// <summary>
		/// The static constructor creates this once, and the private constructor prevents any other
		/// instance.
		/// </summary>
		public static SwitcherTeeSettings Instance { get; private set; }

		static SwitcherTeeSettings()
		{
			Instance = new SwitcherTeeSettings ();
		}

        private SwitcherTeeSettings() : base("Switcher.tee_settings") { }

        private ObservableCollection<Input> _Inputs;
        /// <summary>
        /// Bound to PhysicalList. Setting the same reference again raises no change notification.
        /// </summary>
        [VmBinding("PhysicalList")]
        public ObservableCollection<Input> Inputs
        {
            get
            {
                return _Inputs;
            }

            set
            {
                if (value == _Inputs)
                {
                    return;
                }

				_Inputs = value;
                NotifyPropertyChanged("Inputs");
            }
        }


        public void Clear(Func<Input, string, bool> clearFunc)
        {
            // The body repeats until Owner.ChangedAndSync(block) returns true.
            using (ChangeBlock block = new ChangeBlock(this))
            {
                do
                {
                    if (clearFunc != null)
                    {
                        // The ToArray snapshots let items be removed from the live collections
                        // while the loops run.
                        var localInputs = Inputs.ToArray();
                        for (int index = 0; index < localInputs.Length; index++)
                        {
                            foreach(var output in localInputs[index].Destinations.ToArray())
                            {
                                if (clearFunc(localInputs[index], output))
                                {
                                    // IndexOf finds the first equal string, so duplicates are
                                    // removed one per matching snapshot entry.
                                    localInputs[index].RemoveFromList(localInputs[index].Destinations.IndexOf(output), "Destinations");
                                }
                            }
                        }
                    }
                    else
                    {
                        // A null predicate removes every input, not just destinations.
                        while (Inputs.Count > 0)
                            RemoveFromList(0, "Inputs");
                    }
                } while (!Owner.ChangedAndSync(block));
            }
        }

        public void Clear(Int32 switcherNumber, String dest)
        {
			// Indexes above 100, or inputs not yet present, are ignored.
			if(switcherNumber < 0 || switcherNumber > 100)
                return;
            
            if (switcherNumber >= Inputs.Count)
                return;

            int index = 0;
            // index advances only when nothing was removed, because a removal shifts later items
            // down; every copy of dest is removed.
            while (Inputs[switcherNumber].Destinations.Count > index)
            {
				if(Inputs[switcherNumber].Destinations[index] == dest)
                    Inputs[switcherNumber].RemoveFromList(index, "Destinations");
                else
                    ++index;
            }
        }

        /// <summary>
        /// Creates default inputs up to switcherNumber, so Add(3, ...) on an empty list adds four.
        /// </summary>
        public void Add(Int32 switcherNumber, String dest)
        {
			if(switcherNumber < 0 || switcherNumber > 100)
                return;

			while (Inputs.Count < switcherNumber + 1)
				AddDefaultItemToList("Inputs", null);
            
            // Covers the case where no default input was actually added.
            if (Inputs.Count <= switcherNumber)
                return;

            var old = Inputs[switcherNumber].Destinations.Count;
            // A slot is added only if dest is absent. For example, ["A"] plus "A" changes nothing,
            // while plus "B" grows the list to two and sets the new last slot to "B".
            if (old < 1 || !Inputs[switcherNumber].Destinations.Any(x => x == dest))
                Inputs[switcherNumber].AddDefaultItemToList("Destinations");
            
            var cur = Inputs[switcherNumber].Destinations.Count;
            if (cur > old)
            {
                Inputs[switcherNumber].Destinations[cur - 1] = dest;
            }
        }

        #region Overrides

        public override Boolean SetNewData(Google.ProtocolBuffers.IBuilderLite oldData, Google.ProtocolBuffers.IBuilderLite newData, Boolean sendChanges = false)
        {
            // The sendChanges argument is ignored and false is always passed.
            return base.SetNewData(oldData, newData, false);
        }

        protected override void ProcessCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            base.ProcessCollectionChanged(sender, e);
        }

        #endregion

        public class Input : ViewModel<Types.physical_input_type.Builder>
        {
            public Input(RootViewModel owner, ViewModel parent) : base(owner, parent) { }

            private ObservableCollection<String> _Destinations;
            /// <summary>
            /// Bound to DestinationList, with the same no-notify rule for an unchanged reference.
            /// </summary>
            [VmBinding("DestinationList")]
            public ObservableCollection<String> Destinations
            {
                get
                {
                    return _Destinations;
                }

                set
                {
                    if (value == _Destinations)
                    {
                        return;
                    }

					_Destinations = value;
                    NotifyPropertyChanged("Destinations");
                }
            }

            #region Overrides

            public override Boolean SetNewData(Google.ProtocolBuffers.IBuilderLite oldData, Google.ProtocolBuffers.IBuilderLite newData, Boolean sendChanges = false)
            {
                return base.SetNewData(oldData, newData, false);
            }

            protected override void ProcessCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
            {
                base.ProcessCollectionChanged(sender, e);
            }

            #endregion
        }
    }
}
