/*
 * Keeps one shared list of outputs, created on first use, that grows on demand and gives each new
 * entry its position as Index and the name "Output N", where N is that position plus one. Output
 * raises change events when its name or index changes. OutputListSource exposes the shared list
 * and reports any change to the list as a change to its OutputList property.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

namespace Components.UI.Switcher
{
    public class OutputList : ObservableCollection<Output>
    {
        public static OutputList Instance
        {
            get
            {
                // The outer check skips the lock once the list exists, and the inner check stops
                // two threads that both passed the outer check from each creating a list.
                if (_Singleton == null)
                {
                    lock (_lockSingleton)
                    {
                        if (_Singleton == null)
                        {
                            _Singleton = new OutputList();
                        }
                    }
                }
                return _Singleton;
            }
        }
        private static OutputList _Singleton = null;
        private static object _lockSingleton = new object();

        /// <summary>
        /// A negative index adds nothing, so the indexer then throws.
        /// </summary>
        public static string GetDisplayName(int index)
        {
            Instance.GrowToIndex(index);
            return Instance[index].DisplayName;
        }


        public void GrowToIndex(int i)
        {
            // Index and name read Count before each Add, so entries match their positions: with
            // Count 2 and i 4, it adds indices 2, 3 and 4, named "Output 3" to "Output 5".
            while (Count <= i)
            {
                Add(new Output()
                {
                    Index = Count,
                    DisplayName = "Output " + (Count + 1)
                });
            }
        }
    }

    public class Output : INotifyPropertyChanged
    {
        private string _DisplayName;
        private int _Index;
        public event PropertyChangedEventHandler PropertyChanged;

        public string DisplayName
        {
            get { return _DisplayName; }
            set
            {
                // Setting an equal value returns early, so no change event fires.
                if (value == _DisplayName) return;
                _DisplayName = value;
                NotifyPropertyChanged("DisplayName");
            }
        }
        public int Index
        {
            get { return _Index; }
            set
            {
                if (value == _Index) return;
                _Index = value;
                NotifyPropertyChanged("Index");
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

    public class OutputListSource : DependencyObject, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public OutputListSource()
        {
            // In the designer it skips subscribing to the shared list.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }
            OutputList.CollectionChanged += OnListChanged;
        }

        public OutputList OutputList
        {
            get { return Components.UI.Switcher.OutputList.Instance; }
        }

        protected void OnListChanged(object sender,
            System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Every kind of list change is reported the same way, as a change to the OutputList
            // property.
            NotifyPropertyChanged("OutputList");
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
