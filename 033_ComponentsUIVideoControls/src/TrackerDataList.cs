/*
 * Holds tracker settings for one video source as a list of TrackerData entries and exposes the
 * entry at SelectedIndex as SelectedData. Changing the index or replacing the list calls
 * FindSelectedData, which pads the list with new entries up to that index and then sets
 * SelectedData. That change, or a DataChanged raised by the selected entry, is passed on through
 * SelectedDataChanged. The source kind and name come from the constructor strings and shape both
 * the names of new entries and the XML built by GetTrackerState.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;

namespace Components.UI.VideoControls
{
    public class TrackerDataList : DependencyObject
    {
        #region Dependency Properties

        private string m_inputName;

        private ProcampType m_procampType;

        private bool m_isSilent;

        /// <summary>
        /// -1 marks a list built from a type name alone, with no input index.
        /// </summary>
        private int m_inputIndex = -1;

        public event DependencyPropertyChangedEventHandler SelectedDataChanged;

        /// <summary>
        /// The getter first runs FindSelectedData, so a plain read can grow Collection and raise
        /// SelectedDataChanged when the stored entry changes.
        /// </summary>
        public TrackerData SelectedData
        {
            get
            {
                FindSelectedData();
                return (TrackerData)GetValue(SelectedDataProperty);
            }
            private set { SetValue(SelectedDataProperty, value); }
        }

        public List<TrackerData> Collection
        {
            get { return (List<TrackerData>)GetValue(CollectionProperty); }
            private set { SetValue(CollectionProperty, value); }
        }


        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public string InputName
        {
            get { return m_inputName; }
        }

        public int InputIndex
        {
            get { return m_inputIndex; }
        }

        public ProcampType ProcampType
        {
            get { return m_procampType; }
        }

        /// <summary>
        /// Switching to false re-announces the current selection with equal old and new values so
        /// listeners can refresh; setting true raises nothing here.
        /// </summary>
        public bool IsSilent
        {
            get { return m_isSilent; }
            set
            {
                m_isSilent = value;
                if (!m_isSilent && SelectedDataChanged != null)
                {
                    SelectedDataChanged(this, new DependencyPropertyChangedEventArgs(SelectedDataProperty, SelectedData, SelectedData));
                }
            }
        }

        /// <summary>
        /// Default 0, so the first entry is selected unless told otherwise.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register("SelectedIndex", typeof(int), typeof(TrackerDataList),
            new UIPropertyMetadata(0, SelectedIndexChanged));

        public static readonly DependencyProperty CollectionProperty =
            DependencyProperty.Register("Collection", typeof(List<TrackerData>), typeof(TrackerDataList),
            new UIPropertyMetadata(null, CollectionChanged));

        /// <summary>
        /// WPF calls SelectionChanged only when the stored entry actually changes, so setting the
        /// same TrackerData again raises nothing.
        /// </summary>
        public static readonly DependencyProperty SelectedDataProperty =
            DependencyProperty.Register("SelectedData", typeof(TrackerData), typeof(TrackerDataList),
            new UIPropertyMetadata(null, SelectionChanged));


        #endregion

        #region Changed Handlers

        private static void SelectedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TrackerDataList).FindSelectedData();
        }

        private static void CollectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TrackerDataList).FindSelectedData();
        }

        /// <summary>
        /// Relays the property change, with its old and new entries, to SelectedDataChanged.
        /// </summary>
        private static void SelectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TrackerDataList tdl = d as TrackerDataList;
            if (tdl.SelectedDataChanged != null)
            {
                tdl.SelectedDataChanged(tdl, e); 
            }
        }

        #endregion Changed Handlers

        #region Helper Methods

        private void FindSelectedData()
        {
            // no reason to keep a copy of this data - just get it from source
            if (Collection == null) return;

            // Setting the index back to 0 re-enters FindSelectedData through SelectedIndexChanged
            // before this call goes on.
            if (SelectedIndex < 0) SelectedIndex = 0;

            // Pads the list up to the index. With an empty list, ProcampType Main and
            // SelectedIndex 2, it adds Tracker_main_0, Tracker_main_1 and Tracker_main_2, each
            // wired to HandleDataChanged.
            while (Collection.Count() <= SelectedIndex)
            {
                TrackerData td = new TrackerData("Tracker_" + GetTrackerName() + "_" + Collection.Count());
                Collection.Add(td);
                td.DataChanged += HandleDataChanged;
            }

            if (Collection != null && SelectedIndex < Collection.Count()) SelectedData = Collection[SelectedIndex];
        }

        /// <summary>
        /// Input-like kinds use the stored input name, fixed kinds use a fixed word, and any other
        /// value gives unknown.
        /// </summary>
        private string GetTrackerName()
        {
            switch (ProcampType)
            {
                case ProcampType.Input: return m_inputName;
                case ProcampType.VirtualInput: return m_inputName;
                case ProcampType.FrameBuffer: return m_inputName;
                case ProcampType.Main: return "main";
                case ProcampType.Output: return "output";
                case ProcampType.Preview: return "preview";
                case ProcampType.Vga: return "vga";
            }
            return "unknown";
        }

        /// <summary>
        /// Any unrecognised string, null included, maps to Input.
        /// </summary>
        private ProcampType NameToType(string typeName)
        {
            ProcampType newProcampType = ProcampType.Input;
            switch (typeName)
            {
                case "output": newProcampType = ProcampType.Output; break;
                case "input": newProcampType = ProcampType.Input; break;
                case "virtual_input": newProcampType = ProcampType.VirtualInput; break;
                case "frame_buffer": newProcampType = ProcampType.FrameBuffer; break;
                case "preview": newProcampType = ProcampType.Preview; break;
                case "vga": newProcampType = ProcampType.Vga; break;
                case "main": newProcampType = ProcampType.Main; break;
            }
            return newProcampType;
        }

        /// <summary>
        /// Only changes from the selected entry are passed on; changes in other entries raise
        /// nothing.
        /// </summary>
        private void HandleDataChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((sender as TrackerData) == SelectedData)
            {
                if (SelectedDataChanged != null) SelectedDataChanged(this, e);
            }
        }

        #endregion

        #region Constructors

        public TrackerDataList(string inputName, int inputIndex, string type)
        {
            m_inputName = inputName;
            m_inputIndex = inputIndex;
            m_procampType = NameToType(type);
            Collection = new List<TrackerData>();
        }

        /// <summary>
        /// The type string also becomes the input name, so input-like kinds name their entries
        /// after the type, e.g. Tracker_input_0.
        /// </summary>
        public TrackerDataList(string type)
        {
            m_inputName = type;
            m_inputIndex = -1;
            m_procampType = NameToType(type);
            Collection = new List<TrackerData>();
        }

        /// <summary>
        /// Replacing the list triggers CollectionChanged, which at once refills it up to
        /// SelectedIndex, so the list holds at least one entry after this call; size only sets the
        /// capacity.
        /// </summary>
        public void CreateNewList(int size)
        {
            Collection = new List<TrackerData>(size);
        }

        #endregion

        #region Edit Methods

        /// <summary>
        /// Goes through the getter, so an entry is created first when the list is shorter than
        /// SelectedIndex + 1.
        /// </summary>
        public void SerializeSelectedData()
        {
            SelectedData.SaveToSession();
        }

        #endregion

        #region Serialization Method

        /// <summary>
        /// Returns null when nothing is selected; otherwise builds a switcher_update fragment for
        /// this input.
        /// </summary>
        public XElement GetTrackerState()
        {
            if (SelectedData == null) return null;
            
            int iIndex = InputIndex;

            // Colour bytes are scaled by 1/255 into the range 0 to 1: 255 gives 1.0 and 128 about
            // 0.502.
            XElement color = new XElement("color",
                new XAttribute("red", SelectedData.SelectedColor.R * 0.00392156862745098),
                new XAttribute("green", SelectedData.SelectedColor.G * 0.00392156862745098),
                new XAttribute("blue", SelectedData.SelectedColor.B * 0.00392156862745098));

            XElement crop = new XElement("crop",
               new XAttribute("top", SelectedData.CropTop),
               new XAttribute("left", SelectedData.CropLeft),
               new XAttribute("right", SelectedData.CropRight),
               new XAttribute("bottom", SelectedData.CropBottom)
               );

            // Lock flags are inverted, so a locked rotation is sent as track_rotation false.
            XElement track_constraints = new XElement("constraints",
                new XAttribute("track_rotation", !SelectedData.LockTrackerRotation),
                new XAttribute("track_size", !SelectedData.LockTrackerScale),
                new XAttribute("track_aspect", !SelectedData.LockTrackerAspect),
                new XAttribute("aspect_ratio", SelectedData.TrackerAspectRatio)
                );

            // preview carries the lowercased PreviewMode only while AutoPreview is on, and none
            // otherwise.
            XElement track = new XElement("tracking",
               new XAttribute("enabled", SelectedData.TrackerEnabled),
               new XAttribute("tolerance_c", SelectedData.TrackerTolerance),
               new XAttribute("smoothness", SelectedData.TrackerSmoothness),
               new XAttribute("preview", SelectedData.AutoPreview ? SelectedData.PreviewMode.ToLower() : "none"),
               color, crop, track_constraints);

            // The number sent is InputIndex, not SelectedIndex.
            string idx = iIndex.ToString(); ;
            string inputType = "physical_input";
            string inputIndex = "physical_input_number";
            // Virtual inputs use the simulated element and attribute names; every other kind, main
            // and output included, is sent as physical_input.
            if (ProcampType == ProcampType.VirtualInput)
            {
                inputType = "simulated_input";
                inputIndex = "simulated_input_number";
            }
            
            // For example, InputIndex 3 on a physical input yields switcher_update, then inputs,
            // then physical_input with physical_input_number 3 wrapping the tracking element.
            XElement serializedTracker =
                new XElement("switcher_update",
                    new XElement("inputs",
                        new XElement(inputType,
                            new XAttribute(inputIndex, idx),
                            track))
                           );

            return serializedTracker;
        }

        #endregion
    }
}
