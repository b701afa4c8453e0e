/*
 * Holds the editor's multicast setting and the manager that groups it with the receive, output and
 * network lists. MulticastModel raises PropertyChanged from a setter only when the value really
 * changes. Its IDataErrorInfo indexer returns error text and also records each check in the
 * IsValidNetPrefix or IsValidNetMask flag, and IsValid is computed from those two flags. IsValid
 * turns true only after the indexer has been asked about both NetPrefix and NetMask while both
 * hold matching text.
 */
using System;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace PrisaDex.NdiGroupEditor {
    public class MulticastModel : IDataErrorInfo, INotifyPropertyChanged
    {
        private bool _IsEnabled;
        private string _NetPrefix;
        private string _NetMask;
        private bool _IsValidNetPrefix;
        private bool _IsValidNetMask;

        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set
            {
                // Returning early on an equal value keeps repeated assignments from raising
                // PropertyChanged.
                if (value == _IsEnabled)
                {
                    return;
                }
                _IsEnabled = value;
                NotifyPropertyChanged("IsEnabled");
            }
        }

        public string NetPrefix
        {
            get { return _NetPrefix; }
            set
            {
                if (value == _NetPrefix)
                {
                    return;
                }
                _NetPrefix = value;
                NotifyPropertyChanged("NetPrefix");
            }
        }

        public string NetMask
        {
            get { return _NetMask; }
            set
            {
                if (value == _NetMask)
                {
                    return;
                }
                _NetMask = value;
                NotifyPropertyChanged("NetMask");
            }
        }

        /// <summary>
        /// IsValid raises no event of its own; listeners learn of a change through IsValidNetPrefix
        /// and IsValidNetMask.
        /// </summary>
        public bool IsValid
        {
            get { return _IsValidNetPrefix && _IsValidNetMask; }
        }

        public bool IsValidNetPrefix
        {
            get
            {
                return _IsValidNetPrefix;
            }
            set
            {
                if (value == _IsValidNetPrefix)
                {
                    return;
                }
                _IsValidNetPrefix = value;
                NotifyPropertyChanged("IsValidNetPrefix");
            }
        }

        public bool IsValidNetMask
        {
            get
            {
                return _IsValidNetMask;
            }
            set
            {
                if (value == _IsValidNetMask)
                {
                    return;
                }
                _IsValidNetMask = value;
                NotifyPropertyChanged("IsValidNetMask");
            }
        }

        string IDataErrorInfo.Error
        {
            get { return null; }
        }

        string IDataErrorInfo.this[string columnName]
        {
            get
            {
                if (columnName == "NetPrefix")
                {
                    if (!Regex.IsMatch(NetPrefix ?? "", @"\b\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}\b"))
                    {
                        IsValidNetPrefix = false;
                        return "Valid IP only. Ex: 192.0.2.0";
                    }
                    else
                    {
                        IsValidNetPrefix = true;
                    }
                }

                if (columnName == "NetMask")
                {
                    // The mask gets the same digit-run test as the prefix, with null again treated
                    // as empty.
                    if (!Regex.IsMatch(NetMask ?? "", @"\b\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}\b"))
                    {
                        IsValidNetMask = false;
                        return "Valid Mask only. Ex: 192.0.2.0";
                    }
                    else
                    {
                        IsValidNetMask = true;
                    }
                    
                }

                // Any other column name, and any passing value, reports no error.
                return null;
            }
        }

        public MulticastModel() { }

        public MulticastModel(bool isEnabled, string netPrefix, string netMask)
        {
            IsEnabled = isEnabled;
            NetPrefix = netPrefix;
            NetMask = netMask;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(String info)
        {
            // The subscriber check comes first because invoking the event with no handlers
            // attached would throw a NullReferenceException.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }

    /// <summary>
    /// The constructor gives every property an empty collection or a new MulticastModel, so none is
    /// null unless a caller assigns null through a public setter.
    /// </summary>
    public class NdiGroupManager
    {
        public ObservableCollection<GroupModel> ReceiveList { get; set; }
        public ObservableCollection<GroupModel> OutputList { get; set; }
        public ObservableCollection<NetworkModel> NetworkList { get; set; }
        public MulticastModel MulticastData { get; set; }

        public NdiGroupManager()
        {
            ReceiveList = new ObservableCollection<GroupModel>();
            OutputList = new ObservableCollection<GroupModel>();
            NetworkList = new ObservableCollection<NetworkModel>();
            MulticastData = new MulticastModel();
        }
    }

    public enum GroupType
    {
        /// <summary>
        /// The explicit values pin Output to 0 and Receive to 1, whatever order the members are
        /// listed in.
        /// </summary>
        Output = 0,
        Receive = 1
    }
}
