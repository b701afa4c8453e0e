/*
 * Edits a routing matrix packed into the 64-bit Data property. Bit output*8+input records whether
 * an input goes to an output. On first load, Init builds Bits as NumChannels collections of
 * NumChannels booleans read from Data. Changing a boolean writes its bit back into Data through
 * OnCollectionChanged. Changing Data updates only the cells that differ, through OnDataChanged.
 * Because WPF skips the change callback when a dependency property is set to its current value,
 * this two-way sync settles instead of looping.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace Components.UI.VideoControls
{
    /// <summary>
    /// Interaction logic for RoutingPane.xaml
    /// </summary>
    public partial class RoutingPane : System.Windows.Controls.UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Null until Init runs; OnDataChanged relies on that to skip updates before the grid
        /// exists.
        /// </summary>
        List<ObservableCollection<bool>> _Bits;
        protected bool _HasLoaded = false;

        public static readonly DependencyProperty DataProperty = DependencyProperty.Register("Data", typeof(UInt64), typeof(RoutingPane), new PropertyMetadata(default(UInt64), new PropertyChangedCallback(OnDataChanged)));
        public static readonly DependencyProperty NumChannelsProperty = DependencyProperty.Register("NumChannels", typeof(int), typeof(RoutingPane), new PropertyMetadata(4));

        public RoutingPane()
        {
            InitializeComponent();
        }

        private void TheRoutingPane_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control re-enters the visual tree, so the grid is
            // built only once, at the NumChannels value of that moment.
            if (!_HasLoaded)
            {
                Init();
                _HasLoaded = true;
            }
        }

        void OnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            var collection = sender as ObservableCollection<bool>;
            int outputNumber = Bits.IndexOf(collection);
            int inputNumber = e.NewStartingIndex;
            // For example, output 1 and input 2 give bit 10, the mask 0x400. NewStartingIndex is
            // the position of the replaced element.
            ulong bitOffset = ((ulong)1) << (outputNumber * 8 + inputNumber);
            if (collection[inputNumber])
            {
                Data |= bitOffset;
            }
            else
            {
                Data &= ~bitOffset;
            }
        }

        public UInt64 Data
        {
            get { return (UInt64)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }
        public int NumChannels
        {
            get { return (int)GetValue(NumChannelsProperty); }
            set { SetValue(NumChannelsProperty, value); }
        }
        public List<ObservableCollection<bool>> Bits
        {
            get { return _Bits; }
            set { _Bits = value; }
        }

        protected void Init()
        {
            _Bits = new List<ObservableCollection<bool>>();
            for (int i = 0; i < NumChannels; ++i)
            {
                var collection = new ObservableCollection<bool>();
                for (int inputIndex = 0; inputIndex < NumChannels; inputIndex++)
                {
                    // Rows or columns at index 8 or above have no bits in Data and always start
                    // false.
                    collection.Add(i < 8 && inputIndex < 8 && ((Data >> (i * 8 + inputIndex)) & 1) == 1);
                }

                _Bits.Add(collection);
                _Bits.Last().CollectionChanged += OnCollectionChanged;
            }
            // The Bits setter raises no notification, so bindings learn of the new list here.
            NotifyPropertyChanged("Bits");
        }

        private static void OnDataChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            RoutingPane routingPane = sender as RoutingPane;
            // Data set before Init has no grid to update. Init builds the grid from the current
            // value instead.
            if (routingPane != null && routingPane._Bits != null)
            {
                for (int valueIndex = 0; valueIndex < 64; valueIndex++)
                {
                    // Each of the 64 bits maps to row valueIndex/8 and column valueIndex%8. Cells
                    // outside the NumChannels by NumChannels grid are skipped, and only cells that
                    // differ are written.
                    if (valueIndex / 8 < routingPane.NumChannels &&
                        valueIndex % 8 < routingPane.NumChannels &&
                        routingPane._Bits[valueIndex / 8][valueIndex % 8] != (((routingPane.Data >> valueIndex) & 1) == 1))
                    {
                        // This assignment raises CollectionChanged, which writes the same bit back
                        // into Data. That leaves Data unchanged, so no further callback follows.
                        routingPane._Bits[valueIndex / 8][valueIndex % 8] = ((routingPane.Data >> valueIndex) & 1) == 1;
                    }
                }
            }
        }


        protected void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

    }
}
