using Components.UI.Switcher;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;

namespace Components.UI.Switcher
{
    /// <summary>
    /// Exposes the shared column list for binding and tells
    /// listeners when that list changes.
    /// </summary>
    public class ColumnListSource : DependencyObject, INotifyPropertyChanged
    {
        /// <summary>
        /// Creates the source and listens for changes to the shared column list.
        /// </summary>
        public ColumnListSource()
        {
            // Without this check the designer would build the shared column list just to show a
            // preview; at design time no change handler is attached.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            this.ColumnList.CollectionChanged += new NotifyCollectionChangedEventHandler(OnListChanged);
        }
        public ColumnList ColumnList
        {
            get
            {
                // Each read goes back to the shared list, so every source in the program sees and
                // listens to the same instance.
                return ColumnList.GetColumnList();
            }
        }

        protected void OnListChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The list object itself never changes, so raising "ColumnList" is how bindings are
            // told to read its contents again.
            NotifyPropertyChanged("ColumnList");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Lets XAML bind with an indexer path such as [Input1]; the setter ignores every value, so
        /// such bindings work one way only.
        /// </summary>
        public object this[string columnId]
        {
            get
            {
                return this.ColumnList.GetColumnById(columnId);
            }
            set
            {

            }
        }

        /// <summary>
        /// Called to send INotifyPropertyChanged event
        /// if there is anybody listening.
        /// </summary>
        /// <param name="property">The property that changed</param>
        protected void NotifyPropertyChanged(string property)
        {
            //If someone is listening
            if (PropertyChanged != null)
            {
                //Pass the changed property to them.
                PropertyChanged(this,
                    new PropertyChangedEventArgs(property));
            }
        }
    }
}
