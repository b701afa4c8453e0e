using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Windows;

using System.Xml.Linq;

namespace Components.UI.Switcher
{
    /// <summary>
    /// HwInput has name and HW Input index
    /// </summary>
    public class HwInput : INotifyPropertyChanged
    {
        #region <DisplayName Property>
        private string _DisplayName;
        public string DisplayName
        {
            get { return _DisplayName; }
            set
            {
                if (value == _DisplayName)
                    return;

                _DisplayName = value;
                NotifyPropertyChanged("DisplayName");
            }
        }
        #endregion </DisplayName Property>

        #region <Index Property>
        private int _Index;
        public int Index
        {
            get { return _Index; }
            set
            {
                if (value == _Index)
                    return;

                _Index = value;
                NotifyPropertyChanged("Index");
            }
        }
        #endregion </Index Property>

        /// <summary>Implementation of INotifyPropertyChanged notifier</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Check whether there are subscribers</summary>
        protected void NotifyPropertyChanged(String property)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
        }
    }

    /// <summary>
    /// HwInputList is a List of HwInputs that's keeps in sync with switcher
    /// Instance is a static member, but behind public methods looks like a normal class. 
    /// It is possible to add standard binding and access the it
    /// There is HwInputListSource to work as a data source for controls
    /// </summary>
    public class HwInputList : ObservableCollection<HwInput>
    {
        private static HwInputList _Singleton = null;
        private static object _lockSingleton = new object();
        public static HwInputList Instance
        {
            get
            {
                if (_Singleton == null)
                {
                    lock (_lockSingleton)
                    {
                        if (_Singleton == null)
                        {
                            _Singleton = new HwInputList();
                        }
                    }
                }
                return _Singleton;
            }
        }

        /// <summary>
        /// Grows the list first, so any non-negative index returns a name; for example, index 3 on
        /// an empty list creates IN 1 to IN 4. The name is that of the input whose Index is index,
        /// else of the entry at that position.
        /// </summary>
        public static string GetDisplayName(int index)
        {
            Instance.GrowToIndex(index);
            return (Instance.FirstOrDefault(h => h.Index == index) ?? Instance[index]).DisplayName;
        }

        /// <summary>
        /// Add yet unknown inputs, keep the list in sync with hardware
        /// </summary>
        /// <param name="config"></param>
        public void InitializeWithConfig(XElement config)
        {
            // Entries whose index is already in the list are skipped, and a missing or invalid index
            // attribute gives index 0.
            foreach(var hwInput in config.Elements("mappable_hardware_input"))
            {
                int index = 0;
                int.TryParse((string)hwInput.Attribute("index"), out index);
                string name = (string)hwInput.Attribute("name");
                
                if (!this.Any(h => h.Index == index))
                    Add(new HwInput() { Index = index, DisplayName = name });
            }            
        }

        /// <summary>
        /// Fills gaps with defaults whose Index is their position, so list position and Index match
        /// only for entries added here.
        /// </summary>
        public void GrowToIndex(int i)
        {
            while(Count <= i)
            {
                Add(new HwInput() { Index = Count, DisplayName = "IN " + (Count + 1).ToString() });
            }
        }
    }

    /// <summary>
    /// Provides the shared HwInputList as a bindable data source
    /// </summary>
    public class HwInputListSource : DependencyObject, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;    
        /// <summary>
        /// In the designer no subscription is made, so the shared list is never touched at design
        /// time.
        /// </summary>
        public HwInputListSource()
        {
            if (DesignerProperties.GetIsInDesignMode(this) == true)
                return;

            // This subscription to the shared list is never removed, so the list holds a reference
            // to every source object created.
            HwInputList.CollectionChanged += OnListChanged;
        }

        public HwInputList HwInputList
        {
            get { return Components.UI.Switcher.HwInputList.Instance; }
        }

        /// <summary>Every time the list changed there's a notify about a property called HwInputList</summary>
        protected void OnListChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            NotifyPropertyChanged("HwInputList");
        }

        protected void NotifyPropertyChanged(String property)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
        }
    }
}
