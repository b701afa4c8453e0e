/*
 * Holds per-source editing data as six collections of XML elements, exposed as dependency
 * properties, and reports changes through PropertyChanged under each property's registered name.
 * Three paths raise the event: replacing a collection (XMLChanged), adding or removing items
 * (CollectionChanged), and any edit inside an added element (ElementChanged). The last two map the
 * sender back to its property with CollectionName, which walks up the XML parent chain. The
 * tracker and hot-spot collections are created only when their feature settings read "true".
 * Otherwise those properties stay null, and the lookup skips them.
 */
namespace Components.UI.Switcher
{
    using FrameWork.Versions.CLR;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Xml.Linq;
    using Components.UI.FileBrowsers;
    using System.Collections.Specialized;
    using System.Windows;

    public class SourceData : DependencyObject, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        //Processamp dependency property
        public static readonly DependencyProperty ProcampDataProperty;
        public ObservableCollection<XElement> ProcampData { get { return (ObservableCollection<XElement>)GetValue(ProcampDataProperty); } set { SetValue(ProcampDataProperty, value); } }

        //Live Matte dependency property
        public static readonly DependencyProperty LiveMatteDataProperty;
        public ObservableCollection<XElement> LiveMatteData { get { return (ObservableCollection<XElement>)GetValue(LiveMatteDataProperty); } set { SetValue(LiveMatteDataProperty, value); } }

        //Input Tracker dependency property
        public static readonly DependencyProperty TrackerDataProperty;
        public ObservableCollection<XElement> TrackerData { get { return (ObservableCollection<XElement>)GetValue(TrackerDataProperty); } set { SetValue(TrackerDataProperty, value); } }

        //Hotspots dependency property
        public static readonly DependencyProperty HotSpotsDataProperty;
        public ObservableCollection<XElement> HotSpotsData { get { return (ObservableCollection<XElement>)GetValue(HotSpotsDataProperty); } set { SetValue(HotSpotsDataProperty, value); } }

        //Crop dependency property
        public static readonly DependencyProperty CropDataProperty;
        public ObservableCollection<XElement> CropData { get { return (ObservableCollection<XElement>)GetValue(CropDataProperty); } set { SetValue(CropDataProperty, value); } }

        // Virtual Input dependency property
        public static DependencyProperty VirtualInputDataProperty;
        public ObservableCollection<XElement> VirtualInputData { get { return (ObservableCollection<XElement>)GetValue(VirtualInputDataProperty); } set { SetValue(VirtualInputDataProperty, value); } }

        /// <summary>
        /// Each registration gets its own metadata object, each with a null default and XMLChanged
        /// as its change callback.
        /// </summary>
        static SourceData()
        {
            PropertyMetadata PropMeta = new PropertyMetadata(null, new PropertyChangedCallback(XMLChanged));
            ProcampDataProperty = DependencyProperty.Register("ProcampData", typeof(ObservableCollection<XElement>), typeof(SourceData), PropMeta);

            PropMeta = new PropertyMetadata(null, new PropertyChangedCallback(XMLChanged));
            LiveMatteDataProperty = DependencyProperty.Register("LiveMatteData", typeof(ObservableCollection<XElement>), typeof(SourceData), PropMeta);

            PropMeta = new PropertyMetadata(null, new PropertyChangedCallback(XMLChanged));
            TrackerDataProperty = DependencyProperty.Register("TrackerData", typeof(ObservableCollection<XElement>), typeof(SourceData), PropMeta);

            PropMeta = new PropertyMetadata(null, new PropertyChangedCallback(XMLChanged));
            HotSpotsDataProperty = DependencyProperty.Register("HotSpotsData", typeof(ObservableCollection<XElement>), typeof(SourceData), PropMeta);

            PropMeta = new PropertyMetadata(null, new PropertyChangedCallback(XMLChanged));
            CropDataProperty = DependencyProperty.Register("CropData", typeof(ObservableCollection<XElement>), typeof(SourceData), PropMeta);

            PropMeta = new PropertyMetadata(null, new PropertyChangedCallback(XMLChanged));
            VirtualInputDataProperty = DependencyProperty.Register("VirtualInputData", typeof(ObservableCollection<XElement>), typeof(SourceData), PropMeta);
        }

        /// <summary>
        /// Setting the properties here runs XMLChanged while nothing is listening yet. Collection
        /// events are hooked only on the collections created here.
        /// </summary>
        public SourceData()
        {
            ProcampData = new ObservableCollection<XElement>();
            LiveMatteData = new ObservableCollection<XElement>();
            CropData = new ObservableCollection<XElement>();
            VirtualInputData = new ObservableCollection<XElement>();
            ProcampData.CollectionChanged += new NotifyCollectionChangedEventHandler(this.CollectionChanged);
            LiveMatteData.CollectionChanged += new NotifyCollectionChangedEventHandler(this.CollectionChanged);
            CropData.CollectionChanged += new NotifyCollectionChangedEventHandler(this.CollectionChanged);
            VirtualInputData.CollectionChanged += new NotifyCollectionChangedEventHandler(this.CollectionChanged);

            // string.Compare is case-sensitive here, so only the exact value "true" enables the
            // tracker; any other value leaves TrackerData null.
            if (string.Compare(Access.Setting("/features/input_tracker"), "true") == 0)
            {
                TrackerData = new ObservableCollection<XElement>();
                TrackerData.CollectionChanged += new NotifyCollectionChangedEventHandler(this.CollectionChanged);
            }
            if (string.Compare(Access.Setting("/features/livematte_hotspots"), "true") == 0)
            {
                HotSpotsData = new ObservableCollection<XElement>();
                HotSpotsData.CollectionChanged += new NotifyCollectionChangedEventHandler(this.CollectionChanged);
            }
        }

        /// <summary>
        /// Raises PropertyChanged for the collection itself, then subscribes to Changed on each
        /// newly added element so later edits inside it are reported too.
        /// </summary>
        private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The sender here is one of the collections, reported with its dependency property name.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(CollectionName(sender)));

            if (sender.GetType() == typeof(ObservableCollection<XElement>) && e.NewItems != null)
            {
                foreach (XElement XMLItem in e.NewItems)
                {
                    // Null items are skipped. XElement.Changed also fires for edits to
                    // descendants, which is why CollectionName has to walk up through parents.
                    if (XMLItem != null)
                        XMLItem.Changed += this.ElementChanged; ;
                }
            }
        }

        /// <summary>
        /// sender is the XObject that actually changed, which may be a nested element, an attribute
        /// or a text node of a tracked element.
        /// </summary>
        private void ElementChanged(object sender, XObjectChangeEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(CollectionName(sender)));
        }

        /// <summary>
        /// Starting at source and moving to each Parent, returns the name of the first property
        /// whose collection is that object or contains it as an item. Example: for an attribute
        /// changed on a child of an element in CropData, it checks the attribute, then the child,
        /// then the top element, which CropData contains, giving "CropData". Null collections are
        /// skipped, and an object that matches none gives an empty string.
        /// </summary>
        private string CollectionName(object source)
        {
            DependencyProperty[] properties = { ProcampDataProperty, LiveMatteDataProperty, TrackerDataProperty, HotSpotsDataProperty, CropDataProperty, VirtualInputDataProperty };
            object current = source;
            while (current != null)
            {
                foreach (DependencyProperty property in properties)
                {
                    ObservableCollection<XElement> collection = (ObservableCollection<XElement>)GetValue(property);
                    if (collection != null && (collection == current || (current is XElement && collection.Contains((XElement)current))))
                        return property.Name;
                }
                // A sender that is not an XML object, such as a collection, ends the walk after
                // one round of checks.
                current = current is XObject ? (object)((XObject)current).Parent : null;
            }
            return string.Empty;
        }

        /// <summary>
        /// Reports a change under the Name of the sending FrameworkElement.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs((sender as FrameworkElement).Name));
        }

        /// <summary>
        /// Change callback for all six properties. It fires when a property is assigned a different
        /// collection, not when that collection's contents change, and forwards the property's
        /// registered name.
        /// </summary>
        private static void XMLChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            if (dependencyObject is SourceData)
            {
                if ((dependencyObject as SourceData).PropertyChanged != null)
                    (dependencyObject as SourceData).PropertyChanged(dependencyObject as SourceData, new PropertyChangedEventArgs(e.Property.Name));
            }
        }
    }
}
