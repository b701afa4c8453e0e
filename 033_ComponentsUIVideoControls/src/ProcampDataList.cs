/*
 * Keeps a list of ProcampData entries for one input or output, tracks which entry is selected by
 * index and builds the XML message carrying the selected values. Setting SelectedIndex or
 * Collection, or reading SelectedData, runs FindSelectedData, which grows the list with newly
 * named entries until the index is valid, then selects that entry. SelectedDataChanged is raised
 * when the selection changes, when the selected entry changes its data, and whenever IsSilent is
 * set to false. IsSilent starts true and mutes the first two cases. GetProcampState picks the XML
 * layout from the ProcampType parsed out of the constructor's type string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using Components.UI.Config;

namespace Components.UI.VideoControls
{
    public class ProcampDataList : DependencyObject
    {
        #region Dependency Properties

        /// <summary>
        /// The default index is 0, and each change runs FindSelectedData through its callback.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty = DependencyProperty.Register("SelectedIndex", typeof(Int32), typeof(ProcampDataList), new UIPropertyMetadata(0, SelectedIndexChanged));

        public static readonly DependencyProperty CollectionProperty = DependencyProperty.Register("Collection", typeof(List<ProcampData>), typeof(ProcampDataList), new UIPropertyMetadata(null, CollectionChanged));

        /// <summary>
        /// Its change callback forwards the change as SelectedDataChanged unless the list is
        /// silent.
        /// </summary>
        public static readonly DependencyProperty SelectedDataProperty = DependencyProperty.Register("SelectedData", typeof(ProcampData), typeof(ProcampDataList), new UIPropertyMetadata(null, SelectionChanged));

        /// <summary>
        /// While true, GetProcampState sends default values instead of the selected entry's values.
        /// </summary>
        public static readonly DependencyProperty IsColorPickingProperty = DependencyProperty.Register("IsColorPicking", typeof(System.Boolean), typeof(Components.UI.VideoControls.ProcampDataList), new UIPropertyMetadata(false));

        #endregion

        #region Public Events

        public event DependencyPropertyChangedEventHandler SelectedDataChanged;
 
        #endregion

        #region Public Properties

        public ProcampData SelectedData
        {
            // Reading this runs FindSelectedData first, so a read can add entries to Collection
            // and change SelectedData.
            get { FindSelectedData(); return  (ProcampData)GetValue(SelectedDataProperty); }
            private set { SetValue(SelectedDataProperty, value); }
        }

        public List<ProcampData> Collection
        {
            get { return (List<ProcampData>)GetValue(CollectionProperty); }
            private set { SetValue(CollectionProperty, value); }
        }

        public Int32 SelectedIndex
        {
            get { return (Int32)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public String InputName
        {
            get { return m_inputName; }
        }

        public Int32 InputIndex
        {
            get { return m_inputIndex; }
        }

        public ProcampType ProcampType
        {
            get { return m_procampType; }
        }

        public Boolean IsColorPicking
        {
            get { return (Boolean)GetValue(IsColorPickingProperty); }
            set { SetValue(IsColorPickingProperty, value); }
        }

        public Boolean IsSilent
        {
            get { return m_isSilent; }
            // Setting false, even when it is already false, raises SelectedDataChanged with the
            // current entry as both old and new value. Setting true raises nothing.
            set
            {
                m_isSilent = value;

                if (m_isSilent == false)
                {
                    if (this.SelectedDataChanged != null)
                        this.SelectedDataChanged(this, new DependencyPropertyChangedEventArgs(ProcampDataList.SelectedDataProperty, SelectedData, SelectedData));
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The name and type are stored before Collection is set because that assignment's callback
        /// runs FindSelectedData, which names the first entry from them. It adds and selects an
        /// entry named "procamp_&lt;name&gt;_0" without raising an event, since the list starts
        /// silent.
        /// </summary>
        public ProcampDataList(string inputName, int inputIndex, string type)
        {
            m_inputName = inputName;
            m_inputIndex = inputIndex;
            m_procampType = NameToType(type);
            Collection = new List<ProcampData>();
        }

        /// <summary>
        /// InputIndex -1 means the input-type branches of GetProcampState build no message.
        /// </summary>
        public ProcampDataList(string type)
        {
            m_inputName = type;
            m_inputIndex = -1;
            m_procampType = NameToType(type);
            Collection = new List<ProcampData>();
        }

        /// <summary>
        /// size is only a capacity, and the change callback then fills the list up to
        /// SelectedIndex: with SelectedIndex 2, entries _0, _1 and _2 are created.
        /// </summary>
        public void CreateNewList(int size)
        {
            Collection = new List<ProcampData>(size);
        }

        public void SerializeSelectedData()
        {
            SelectedData.SaveToSession();
        }

        public XElement GetProcampState(bool toHardware)
        {
            // The SelectedData getter fills the list first, so this is null only when Collection
            // is null.
            if (SelectedData == null)  // Can't do anything without an actual procamp to work from!
                return null;

            #region New Procamp

            XElement xe_Procamp = null;

            // A disabled entry, or color picking in progress, sends the values of m_DefaultData.
            if (SelectedData.Enabled == true && IsColorPicking == false)  // If the Procamp is enabled, add its values, otherwise, set the procamp values back to defaults
            {
                xe_Procamp = new XElement("procamp",
                new XAttribute("brightness", SelectedData.Brightness),
                new XAttribute("contrast", SelectedData.Contrast),
                new XAttribute("saturation", SelectedData.Saturation),
                new XAttribute("hue", SelectedData.Hue),
                new XAttribute("u_gain", SelectedData.UGain),
                new XAttribute("v_gain", SelectedData.VGain),
                new XAttribute("u_offset", SelectedData.UOffset),
                new XAttribute("v_offset", SelectedData.VOffset));
            }
            else
            {
                xe_Procamp = new XElement("procamp",
                new XAttribute("brightness", m_DefaultData.Brightness),
                new XAttribute("contrast", m_DefaultData.Contrast),
                new XAttribute("saturation", m_DefaultData.Saturation),
                new XAttribute("hue", m_DefaultData.Hue),
                new XAttribute("u_gain", m_DefaultData.UGain),
                new XAttribute("v_gain", m_DefaultData.VGain),
                new XAttribute("u_offset", m_DefaultData.UOffset),
                new XAttribute("v_offset", m_DefaultData.VOffset));
            }
            #endregion

            #region Create XML

            // Input and FrameBuffer both use the physical_input names, and VirtualInput uses the
            // simulated ones. toHardware selects a hardware_input element keyed by row instead of
            // the switcher_update wrapper.
            if (ProcampType == ProcampType.Input || ProcampType == ProcampType.VirtualInput || ProcampType == ProcampType.FrameBuffer)
            {
                if (this != null && this.InputIndex > -1)
                {
                    if (toHardware == true)
                    {
                        m_XE_ProcampState = new XElement("hardware_input",
                            new XAttribute("row", this.InputIndex),
                            new XElement("video", xe_Procamp));
                    }
                    else
                    {
                        String inputIndex = this.InputIndex.ToString();
                        String inputElement = "physical_input";
                        String inputNumberAttr = "physical_input_number";

                        if (this.ProcampType == ProcampType.VirtualInput)
                        {
                            inputElement = "simulated_input";
                            inputNumberAttr = "simulated_input_number";
                        }

                        m_XE_ProcampState = new XElement("switcher_update",
                            new XElement("inputs",
                                new XElement(inputElement,
                                new XAttribute(inputNumberAttr, inputIndex),
                                    xe_Procamp)));
                    }
                }
            }
            else
            {
                if (this.ProcampType == ProcampType.Output)
                {
                    // The same xe_Procamp is added under three parents. LINQ to XML copies an
                    // element that already has a parent, so each location gets its own copy.
                    XElement xe_Output_0 = new XElement("output",
                        new XAttribute("output_number", 0),
                        xe_Procamp);

                    XElement xe_Output_1 = new XElement("output",
                        new XAttribute("output_number", 1),
                        xe_Procamp);

                    XElement xe_Outputs = new XElement("outputs",
                        xe_Output_0,
                        xe_Output_1);

                    XElement xe_Function = new XElement("onscreen_procamps",
                        new XElement("onscreen_output_procamp",
                            xe_Procamp));

                    m_XE_ProcampState = new XElement("switcher_update",
                        xe_Outputs,
                        xe_Function);
                }
                else if (this.ProcampType == ProcampType.Vga)
                {
                    m_XE_ProcampState = new XElement("switcher_update",
                        new XElement("onscreen_procamps",
                            new XElement("onscreen_output_vga_procamp",
                                xe_Procamp)));
                }
                else if (this.ProcampType == ProcampType.Main)
                {
                    // Main writes to output 0 and Preview to output 1, while Output writes both.
                    XElement xe_Outputs = new XElement("outputs",
                        new XElement("output",
                            new XAttribute("output_number", 0),
                            xe_Procamp));

                    XElement xe_Function = new XElement("onscreen_procamps",
                            new XElement("onscreen_main_procamp",
                                xe_Procamp));

                    m_XE_ProcampState = new XElement("switcher_update",
                        xe_Outputs,
                        xe_Function);
                }
                else if (this.ProcampType == ProcampType.Preview)
                {
                    XElement xe_Outputs = new XElement("outputs",
                        new XElement("output",
                            new XAttribute("output_number", 1),
                            xe_Procamp));

                    XElement xe_Function = new XElement("onscreen_procamps",
                            new XElement("onscreen_preview_procamp",
                                xe_Procamp));

                    m_XE_ProcampState = new XElement("switcher_update",
                        xe_Outputs,
                        xe_Function);
                }
            }
            #endregion

            // When no branch assigns a message, such as an input type with InputIndex -1, the
            // message from the previous call is returned, or null if there was none.
            return m_XE_ProcampState;
        }

        #endregion

        #region Private Methods

        private static void SelectedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProcampDataList).FindSelectedData();
        }

        private static void CollectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProcampDataList).FindSelectedData();
        }

        private static void SelectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProcampDataList pdl = d as ProcampDataList;

            if (pdl.m_isSilent == false)
            {
                if (pdl.SelectedDataChanged != null)
                    pdl.SelectedDataChanged(pdl, e);
            }
        }

        /// <summary>
        /// Setting a negative SelectedIndex to 0 re-enters this method through the change callback,
        /// and that inner call does the work. The outer call then finds nothing left to add.
        /// </summary>
        private void FindSelectedData()
        {
            if (Collection == null)
                return;

            if (SelectedIndex < 0)
                SelectedIndex = 0;

            while (Collection.Count() <= SelectedIndex)
            {
                // The name joins the type's name with the entry's position: an input named "cam"
                // with two entries gets "procamp_cam_2". The handler added below makes edits to
                // the selected entry raise SelectedDataChanged.
                ProcampData data = new ProcampData("procamp_" + GetProcampName() + "_" + Collection.Count().ToString());
                Collection.Add(data);
                data.DataChanged += new DependencyPropertyChangedEventHandler(HandleDataChanged);
            }

            if (Collection != null && SelectedIndex < Collection.Count())
            {
                // Assigning the already selected entry raises no change callback, because a
                // dependency property only reports real value changes.
                SelectedData = Collection[SelectedIndex];
            }
        }

        private string GetProcampName()
        {
            // Input-type entries are named after the input, and the other types use fixed words.
            switch (ProcampType)
            {
                case ProcampType.Input: return m_inputName;
                case ProcampType.VirtualInput: return m_inputName;
                case ProcampType.FrameBuffer: return m_inputName;
                case ProcampType.Main: return "main";
                case ProcampType.Output: return "output";
                case ProcampType.Preview: return "preview";
                case ProcampType.Vga: return "vga";
                default: return "unknown";
            }
        }

        private ProcampType NameToType(String typeName)
        {
            // Any unrecognized type string, null included, falls through to Input.
            ProcampType type = ProcampType.Input;

            switch (typeName)
            {
                case "output": type = ProcampType.Output; break;
                case "input": type = ProcampType.Input; break;
                case "virtual_input": type = ProcampType.VirtualInput; break;
                case "frame_buffer": type = ProcampType.FrameBuffer; break;
                case "preview": type = ProcampType.Preview; break;
                case "vga": type = ProcampType.Vga; break;
                case "main": type = ProcampType.Main; break;
                default: break;
            }

            return type;
        }

        /// <summary>
        /// Only changes from the selected entry are forwarded. Reading SelectedData here also runs
        /// FindSelectedData.
        /// </summary>
        private void HandleDataChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ProcampData procampData = sender as ProcampData;
            if (procampData == SelectedData && m_isSilent == false)
            {
                if (this.SelectedDataChanged != null)
                    this.SelectedDataChanged(this, e);
            }
        }
        #endregion

        String m_inputName;

        Int32 m_inputIndex = -1;

        ProcampType m_procampType;

        /// <summary>
        /// Built with ProcampData's parameterless constructor and used for disabled or
        /// color-picking output.
        /// </summary>
        readonly ProcampData m_DefaultData = new ProcampData();

        /// <summary>
        /// Starts true, so no SelectedDataChanged fires until a caller sets IsSilent to false.
        /// </summary>
        bool m_isSilent = true;

        /// <summary>
        /// Holds the last message built and is kept between calls.
        /// </summary>
        XElement m_XE_ProcampState;
    }
}
