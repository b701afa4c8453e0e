/*
 * Presents a 64-bit value both as Data and as an 8 by 8 grid of observable bools, kept in step
 * both ways. Editing a bool sets or clears its bit. Assigning Data rewrites every bool. Bit col*8
 * + row maps to _Bits[col][row].
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Linq;

namespace Framework.UI.Video
{
    public class MaskedViewModel2d : INotifyPropertyChanged
    {
        #region "Public Members"
        public MaskedViewModel2d()
        {
            _Bits = new List<ObservableCollection<bool>>();

            for (int j = 0; j < 8; j++)
            {
                _Bits.Add(new ObservableCollection<bool>() { false, false, false, false, false, false, false, false });
                _Bits.Last<ObservableCollection<bool>>().CollectionChanged += OnCollectionChanged;
            }
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var coll = sender as ObservableCollection<bool>;
            var col = _Bits.IndexOf(coll);
            var row = e.NewStartingIndex;

            // Addition binds tighter than the shift, so the shift count is col*8 + row; collection
            // 2, item 3 is bit 19.
            var mask = (UInt64)1 << (col * 8) + row;

            if (coll[row])
            {
                _Data |= mask;
            }
            else
            {
                _Data &= ~(mask);
            }

            NotifyPropertyChanged("Data");
        }

        public UInt64 Data
        {
            get { return _Data; }
            set
            {
                if (_Data != value)
                {
                    // _Data is set before the loop. Each element write fires the CollectionChanged
                    // handler, which finds the bit already agreeing and only raises extra Data
                    // notifications.
                    _Data = value;
                    for (int j = 0; j < 64; j++)
                    {
                        _Bits[j/8][j%8] = ((Data >> j) & 1UL) == 1UL;
                    }

                    NotifyPropertyChanged("Data");
                }
            }
        }

        public List<ObservableCollection<bool>> Bits
        {
            get { return _Bits; }
            set { _Bits = value; }
        }
        #endregion

        #region "Private Members"
        protected void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        private UInt64 _Data;
        private List<ObservableCollection<bool>> _Bits;
        #endregion

        #region "Event Handlers"
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
