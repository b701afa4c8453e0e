/*
 * Edits a color-key matte (key color, tolerances, smoothness, spill suppression) and a crop for
 * one switcher input. Each setting is kept in three places: the dependency properties the XAML
 * binds to, per-connection lists indexed by Connection_Selection, and attributes stored through
 * SessionHandler in a section named after FrameServer. Changes to registered properties with a
 * callback go through the static Properties_Changed. That callback updates the current list slot,
 * persists the value unless a mouse drag is under way, raises the change events and calls
 * send_livematte_xml. send_livematte_xml rewrites a shared switcher_update XML tree, serializes it
 * and queues the text, and pool threads send the queued messages one at a time with retries.
 * Nothing is sent until init(true) runs from the first Loaded or LayoutUpdated event and
 * SendXMLReady is true; m_RadioSilence and m_SuppressPropertiesChanged let bulk updates skip
 * sending or skip the callback entirely.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Automation.Peers;
using System.Windows.Controls.Primitives;
using System.Xml.Linq;

using Components.UI.Controls;
using Components.UI.Config;
using FrameWork.Communication3.CLR;
using FrameWork.Versions.CLR;

namespace Components.UI.VideoControls
{
    /// <summary>
    /// Interaction logic for LiveMatteControl.xaml
    /// </summary>
    public partial class LiveMatteControl : UserControl
    {
        #region Dependency Properties
        /// <summary>
        /// Raised from Properties_Changed after LiveMatteEnable or CropEnable changes and after the
        /// new flag has been written to the session; handlers receive this control as sender and
        /// EventArgs.Empty.
        /// </summary>
        public System.EventHandler LiveMatteEnableChanged;
        /// <summary>
        /// Raised from Properties_Changed after every handled property change except FrameServer,
        /// just before the XML is rebuilt and sent; it is not raised while
        /// m_SuppressPropertiesChanged is set, so SyncToLiveMatteControl never triggers it.
        /// </summary>
        public System.EventHandler LiveMattePropertiesChanged;

        /// <summary>
        /// Per-connection storage. Each of these lists holds one slot per Connection_List entry,
        /// with at least one slot, and all of them are grown or cleared together so any index valid
        /// in one is valid in all. The slot in use is Connection_Selection, which is 0 whenever the
        /// per-connection feature is off.
        /// </summary>
        private Collection<bool> cEnabled;
        /// <summary>
        /// Crop flag per connection, backing CropEnable and persisted as the CropEnable attribute.
        /// </summary>
        private Collection<bool> cCropEnabled;
        /// <summary>
        /// Backs MatteTolerance and is sent as the matte element's tolerance_c attribute.
        /// </summary>
        private Collection<double> cMatteTol_C;
		/// <summary>
		/// Backs MatteTolerance_Y and is sent as the matte element's tolerance_y attribute.
		/// </summary>
		private Collection<double> cMatteTol_Y;
		/// <summary>
		/// Backs MatteSmoothness and is sent as the matte element's smoothness attribute.
		/// </summary>
		private Collection<double> cMatteSmooth;
		/// <summary>
		/// Spill suppression values per connection, sent as attributes of the spill_suppression
		/// child element.
		/// </summary>
		private Collection<double> cSpillTol;
		private Collection<double> cSpillSmooth;
        /// <summary>
        /// Crop edges per connection. They reach the message as the top, bottom, left and right
        /// attributes of the crop element, but only while CropEnable is true.
        /// </summary>
        private Collection<double> cGTop;
        private Collection<double> cGBottom;
        private Collection<double> cGLeft;
        private Collection<double> cGRight;
        /// <summary>
        /// Key color per connection. It is persisted as three separate byte attributes (sRColor,
        /// sGColor, sBColor), and alpha is not stored.
        /// </summary>
        private Collection<System.Windows.Media.Color> cSelectedColor;

        /// <summary>
        /// Holds the matte element that sits inside xeSwitcherUpdate. It is registered without a
        /// change callback, so replacing or editing it sends nothing by itself.
        /// </summary>
        public static readonly DependencyProperty xeLiveMatteStateProperty = DependencyProperty.Register("xeLiveMatteState", typeof(XElement), typeof(LiveMatteControl), new UIPropertyMetadata(null));
        /// <summary>
        /// Holds the crop element placed beside the matte element in xeSwitcherUpdate; like the
        /// matte state, it has no change callback.
        /// </summary>
        public static readonly DependencyProperty xeCropStateProperty = DependencyProperty.Register("xeCropState", typeof(XElement), typeof(LiveMatteControl), new UIPropertyMetadata(null));
        #endregion

        #region private members
        /// <summary>
        /// Set only by init(true). Until then send_livematte_xml sends nothing, and the Loaded and
        /// LayoutUpdated handlers still try to initialize.
        /// </summary>
        private bool m_SessionLoaded = false;
        /// <summary>
        /// ProcampEnable value saved when the eyedropper is pressed, so it can be restored when the
        /// eyedropper is released.
        /// </summary>
        private bool m_procampsavedstate = false;
        /// <summary>
        /// While true, send_livematte_xml returns without building or queuing a message.
        /// Properties_Changed still updates the slots and the session, so callers use this flag to
        /// batch several property sets into one send, or into none.
        /// </summary>
        private bool m_RadioSilence;
        /// <summary>
        /// While true, Properties_Changed returns at once. Property sets then only change the
        /// dependency value and whatever the CLR setter does itself; nothing is persisted, raised
        /// or sent.
        /// </summary>
        private bool m_SuppressPropertiesChanged;
        /// <summary>
        /// Backing field of SendXMLReady.
        /// </summary>
        private bool m_SendXmlReady;
        /// <summary>
        /// Root of the message sent to the switcher. It contains xeLiveMatteState and xeCropState
        /// as descendants, so edits to those elements show up in its serialized text.
        /// </summary>
        private XElement xeSwitcherUpdate;
        /// <summary>
        /// Child elements of the matte element, kept as fields so send_livematte_xml can set their
        /// attributes without searching the tree.
        /// </summary>
        private XElement colorelm;
        private XElement spillelm;
        private XElement garbageelm;
        /// <summary>
        /// Serialized messages waiting to be sent. The UI thread fills the queue and
        /// TryToSendCommand drains it on pool threads; each enqueue and dequeue locks the queue
        /// itself.
        /// </summary>
        private readonly Queue<string> m_pendingCommands = new Queue<string>();
        /// <summary>
        /// Held for the whole dequeue, send and sleep sequence, so only one message is in flight at
        /// a time.
        /// </summary>
        private readonly object m_sendLock = new object();
        /// <summary>
        /// Read once for the type from the version settings. Only the exact string "true" enables
        /// per-connection settings, because this comparison is case-sensitive; any other value
        /// leaves one shared slot.
        /// </summary>
        private static bool PerConnectionTypeProcAmpAndLiveMatte = string.Compare(FrameWork.Versions.CLR.Access.Setting("/features/per_connection_type_procamp_and_livematte"), "true") == 0;
        /// <summary>
        /// True from a mouse-down on a slider, the eyedropper or a crop control until the matching
        /// mouse-up. While it is set, Properties_Changed updates the slots but defers most session
        /// writes, and the mouse-up handlers write the final values once.
        /// </summary>
        private bool lmb_is_down = false;
        /// <summary>
        /// True while the eyedropper is held. send_livematte_xml then reports the matte as disabled
        /// even if LiveMatteEnable is true.
        /// </summary>
        public bool IsPicking = false;
        #endregion

        #region default property settings
        /// <summary>
        /// Default key color components. DefColor is built from them, and init and
        /// ResizeConnectionList use the same bytes for new slots.
        /// </summary>
        private static byte DefColorR = 84;
        private static byte DefColorG = 130;
        private static byte DefColorB = 54;
        private static byte DefColorA = 255;
        /// <summary>
        /// Opaque default key color. It is also the registered default of SelectedColor and the
        /// fallback when no stored color exists.
        /// </summary>
        private static System.Windows.Media.Color DefColor = System.Windows.Media.Color.FromArgb(DefColorA, DefColorR, DefColorG, DefColorB);
        /// <summary>
        /// Default for all four crop edges in new slots and in the edge properties' registrations.
        /// </summary>
        private const double DefGarbageMatte = 0.0;
		/// <summary>
		/// Matte and spill defaults. They are used for new slots, for the dependency property
		/// defaults, when a session attribute is missing or does not parse, and by
		/// RestoreGarbageMatteDefaults.
		/// </summary>
		private static double DefMatteTolerance = 0.226190476190476;
		private static double DefMatteTolerance_Y = 0.0; 
		private static double DefMatteSmoothness = 0.212857142857143;
        private static double DefSpillTolerance = 0.268571428571429;
        private static double DefSpillSmoothness = 0.201904761904761;
        #endregion

        /// <summary>
        /// Builds the message tree with default values and gives every per-connection list its
        /// first slots. In design mode it stops right after InitializeComponent, so neither the
        /// tree nor the lists exist there.
        /// </summary>
        public LiveMatteControl()
        {
            InitializeComponent();
			
            // special case... don't run the constructor in design mode
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this)) return;

            // These child elements are created without a parent and then added to the matte
            // element, so the fields and the tree refer to the same objects. Later
            // SetAttributeValue calls on the fields therefore change what xeSwitcherUpdate
            // serializes to.
            colorelm = new XElement("color",
                        new XAttribute("red", DefColorR),
                        new XAttribute("green", DefColorG),
                        new XAttribute("blue", DefColorB));
            spillelm = new XElement("spill_suppression", 
                        new XAttribute("tolerance", DefSpillTolerance),
                        new XAttribute("smoothness", DefSpillSmoothness));
            garbageelm = new XElement("garbage",
                        new XAttribute("top", 0.0),
                        new XAttribute("left", 0.0),
                        new XAttribute("right", 0.0),
                        new XAttribute("bottom", 0.0));
            // Stored through the dependency property; the getter later returns this same element
            // object, which is also placed inside xeSwitcherUpdate below.
            xeLiveMatteState = new XElement("matte",
                                            new XAttribute("enabled", false),
											new XAttribute("tolerance_c", DefMatteTolerance),
											new XAttribute("tolerance_y", DefMatteTolerance_Y),
											new XAttribute("smoothness", DefMatteSmoothness),
                                            colorelm, spillelm, garbageelm);
            xeCropState = new XElement("crop",
                                        new XAttribute("top", 0.0),
                                        new XAttribute("left", 0.0),
                                        new XAttribute("right", 0.0),
                                        new XAttribute("bottom", 0.0));

            // physical_input_number takes FrameServer's value here and is set again before every
            // send, because FrameServer can change after construction. act_as_alpha_for_input
            // starts empty.
            xeSwitcherUpdate = new XElement("switcher_update",
                                     new XElement("inputs",
                                          new XElement("physical_input",
                                            new XAttribute("physical_input_number", FrameServer),
											new XAttribute("act_as_alpha_for_input", ""),
                                            xeLiveMatteState,
                                            xeCropState)));

            // The lists are created only outside design mode. Every later index into them assumes
            // they exist and have equal length.
            cEnabled = new Collection<bool>();
            cCropEnabled = new Collection<bool>();
            cSelectedColor = new Collection<System.Windows.Media.Color>();
            cSpillSmooth = new Collection<double>();
            cMatteSmooth = new Collection<double>();
            cSpillTol = new Collection<double>();
            cMatteTol_C = new Collection<double>();
			cMatteTol_Y = new Collection<double>();
            cGBottom = new Collection<double>();
            cGRight = new Collection<double>();
            cGLeft = new Collection<double>();
            cGTop = new Collection<double>();
            // If Connection_List is still null at this point, count stays at 1 and a single slot
            // is created. ResizeConnectionList and init grow the lists once a list is assigned.
            int count = 1;
            if (LiveMatteControl.PerConnectionTypeProcAmpAndLiveMatte)
            {
                if (Connection_List != null)
                {
                    count = Connection_List.Count;
                }
            }
            // Every list receives the same number of default slots, which keeps the shared-index
            // rule the rest of the class depends on.
            for (int i = 0; i < count; i++)
            {
                cSelectedColor.Add(DefColor);
                cSpillSmooth.Add(DefSpillSmoothness);
                cSpillTol.Add(DefSpillTolerance);
                cMatteSmooth.Add(DefMatteSmoothness);
                cMatteTol_C.Add(DefMatteTolerance);
				cMatteTol_Y.Add(DefMatteTolerance_Y);
				cEnabled.Add(false);
                cCropEnabled.Add(false);
                cGBottom.Add(0.0);
                cGTop.Add(0.0);
                cGLeft.Add(0.0);
                cGRight.Add(0.0);
            }
        }

        #region properties
        //property FrameServer
        [Category("ZennoNia"), Description("The Frame Server number this LiveMatte is attached to (input number)")]
        public int FrameServer
        {
            get { return (int)GetValue(LiveMatteControl.FrameServerProperty); }
            set
            {
                // SetValue runs Properties_Changed only when the value actually differs, so
                // assigning the current input number does not reload the slots.
                SetValue(LiveMatteControl.FrameServerProperty, value);
            }
        }
        /// <summary>
        /// The default of 0 selects the LiveMatte_FrameServer0_Settings session section until the
        /// host assigns the real input number.
        /// </summary>
        public static readonly DependencyProperty FrameServerProperty =
            DependencyProperty.Register("FrameServer", typeof(int), typeof(LiveMatteControl), new FrameworkPropertyMetadata(0, new PropertyChangedCallback(LiveMatteControl.Properties_Changed)));

        // property LiveMatteEnable
        [Category("ZennoNia"), Description("Matte may be differently-abled.")]
        public bool LiveMatteEnable
        {
            get { return (bool)GetValue(LiveMatteControl.LiveMatteEnableProperty); }
            set 
            { 
                SetValue(LiveMatteControl.LiveMatteEnableProperty, value);
                // Bindings and XAML call SetValue directly and bypass this line; for them the
                // callback writes the slot instead. This write matters when
                // m_SuppressPropertiesChanged blocks the callback, as in SyncToLiveMatteControl.
                cEnabled[Connection_Selection] = value;
            }
        }
        // Using a DependencyProperty as the backing store for LiveMatteEnable.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty LiveMatteEnableProperty =
            DependencyProperty.Register("LiveMatteEnable", typeof(bool), typeof(LiveMatteControl), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(LiveMatteControl.Properties_Changed)));

        //property CropEnable
        [Category("ZennoNia"), Description("Is Crop Enabled?")]
        public bool CropEnable
        {
            get { return (bool)GetValue(LiveMatteControl.CropEnableProperty); }
            set 
            { 
                SetValue(LiveMatteControl.CropEnableProperty, value);
                // Same slot write as LiveMatteEnable's setter, here for the crop flag of the
                // current connection.
                cCropEnabled[Connection_Selection] = value;
            }
        }
        // Using a DependencyProperty as the backing store for CropEnable.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CropEnableProperty =
            DependencyProperty.Register("CropEnable", typeof(bool), typeof(LiveMatteControl), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(LiveMatteControl.Properties_Changed)));

        //property Connection_Selection
        [Category("ZennoNia"), Description("Connection Selection")]
        public int Connection_Selection
        {
            get
            {
                // With the feature off, the stored value is ignored and slot 0 is always used, so
                // a single slot in each list is enough.
                if (LiveMatteControl.PerConnectionTypeProcAmpAndLiveMatte)
                {
                    return (int)GetValue(LiveMatteControl.Connection_SelectionProperty);
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                // With the feature off, assignments are dropped and the dependency value never
                // changes, so Properties_Changed does not run for selection changes either.
                if (LiveMatteControl.PerConnectionTypeProcAmpAndLiveMatte)
                {
                    SetValue(LiveMatteControl.Connection_SelectionProperty, value);
                    // A connection in the retro all-channels format disables the whole control,
                    // and any other format enables it. Properties_Changed applies the same rule
                    // again when the selection changes.
                    if (Connection_List != null && Connection_List[value].m_format_type == FormatType.f_RetroAllChannels)
                    {
                        this.IsEnabled = false;
                    }
                    else
                    {
                        this.IsEnabled = true;
                    }
                }
                else
                {
                    // do nothing
                }
            }
        }
        // Using a DependencyProperty as the backing store for Connection_Selection.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty Connection_SelectionProperty =
            DependencyProperty.Register("Connection_Selection", typeof(int), typeof(LiveMatteControl), new FrameworkPropertyMetadata(0, new PropertyChangedCallback(LiveMatteControl.Properties_Changed)));

        /// <summary>
        /// Gate for queuing messages. send_livematte_xml still updates the XML tree while this is
        /// false, but it queues nothing.
        /// </summary>
        public bool SendXMLReady
        {
            get
            {
                return m_SendXmlReady;
            }
            set
            {
                // Only a false-to-true change triggers an immediate send, so the switcher gets the
                // current state as soon as sending is allowed. Setting true again, or setting
                // false, sends nothing.
                bool previouslyNotReady = !m_SendXmlReady;
                m_SendXmlReady = value;
                if (previouslyNotReady && value)
                {
                    send_livematte_xml();
                }
            }
        }

        //property Connection_List
        [Category("ZennoNia"), Description("ConnectionType List Binding")]
        public ObservableCollection<ConnectionFormat> Connection_List
        {
            get { return (ObservableCollection<ConnectionFormat>)GetValue(LiveMatteControl.Connection_ListProperty); }
            set
            { 
                // The null check covers assignments made before the constructor creates the lists,
                // such as during InitializeComponent. The Connection_List callback also grows the
                // lists, and this loop covers assignments made while that callback is suppressed.
                SetValue(LiveMatteControl.Connection_ListProperty, value);
                if (cSelectedColor != null && Connection_List != null)
                {
                    // Slots are only appended here, never removed. Example: with one slot and a
                    // list of three formats, two default slots are added to every list.
                    while (cSelectedColor.Count < Connection_List.Count)
                    {
                        cSelectedColor.Add(DefColor);

                        cSpillSmooth.Add(DefSpillSmoothness);
                        cSpillTol.Add(DefSpillTolerance);
                        cMatteSmooth.Add(DefMatteSmoothness);
                        cMatteTol_C.Add(DefMatteTolerance);
						cMatteTol_Y.Add(DefMatteTolerance_Y);
						cEnabled.Add(false);
                        cCropEnabled.Add(false);
                        cGBottom.Add(0.0);
                        cGTop.Add(0.0);
                        cGLeft.Add(0.0);
                        cGRight.Add(0.0);
                    }
                }

            }
        }
        // Using a DependencyProperty as the backing store for Connection_List.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty Connection_ListProperty =
            DependencyProperty.Register("Connection_List", typeof(ObservableCollection<ConnectionFormat>), typeof(LiveMatteControl), new FrameworkPropertyMetadata((ObservableCollection<ConnectionFormat>)null, new PropertyChangedCallback(LiveMatteControl.Properties_Changed)));

        //property MatteTolerance
        [Category("ZennoNia"), Description("Be tolerant of matte")]
        public double MatteTolerance
        {
            get { return (double)GetValue(LiveMatteControl.MatteToleranceProperty); }
            set 
            { 
                SetValue(LiveMatteControl.MatteToleranceProperty, value);
                // As in the other value setters, the value lands in the current connection's slot,
                // which is slot 0 when the feature is off.
                cMatteTol_C[Connection_Selection] = value;
            }
        }
        // Using a DependencyProperty as the backing store for MatteTolerance.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty MatteToleranceProperty =
            DependencyProperty.Register("MatteTolerance", typeof(double), typeof(LiveMatteControl), new FrameworkPropertyMetadata(DefMatteTolerance, new PropertyChangedCallback(LiveMatteControl.Properties_Changed)));
		
		//property MatteTolerance_Y
        [Category("ZennoNia"), Description("Be tolerant of matte, see")]
        public double MatteTolerance_Y
        {
            get { return (double)GetValue(LiveMatteControl.MatteTolerance_YProperty); }
            set 
            { 
                SetValue(LiveMatteControl.MatteTolerance_YProperty, value);
                // Writes the luma tolerance slot; the callback persists the same value under the
                // MatteTolerance_Y attribute.
                cMatteTol_Y[Connection_Selection] = value;
            }
        }
        // Using a DependencyProperty as the backing store for MatteTolerance_Y.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty MatteTolerance_YProperty =
            DependencyProperty.Register("MatteTolerance_Y", typeof(double), typeof(LiveMatteControl), new FrameworkPropertyMetadata(DefMatteTolerance_Y, new PropertyChangedCallback(LiveMatteControl.Properties_Changed)));

		//property MatteSmoothness
        [Category("ZennoNia"), Description("Matte's Smooth operator.")]
        public double MatteSmoothness
        {
            get { return (double)GetValue(LiveMatteControl.MatteSmoothnessProperty); }
            set 
            { 
                SetValue(LiveMatteControl.MatteSmoothnessProperty, value);
                cMatteSmooth[Connection_Selection] = value;
            }
        }
        // Using a DependencyProperty as the backing store for MatteSmoothness.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty MatteSmoothnessProperty =
            DependencyProperty.Register("MatteSmoothness", typeof(double), typeof(LiveMatteControl), new FrameworkPropertyMetadata(DefMatteSmoothness, new PropertyChangedCallback(LiveMatteControl.Properties_Changed)));

        //property SpillTolerance
        [Category("ZennoNia"), Description("Be tolerant of spill too.")]
        public double SpillTolerance
        {
            get { return (double)GetValue(LiveMatteControl.SpillToleranceProperty); }
            set 
            { 
                SetValue(LiveMatteControl.SpillToleranceProperty, value);
                // Spill values follow the same slot pattern. They are only copied into the
                // spill_suppression element while LiveMatteEnable is true.
                cSpillTol[Connection_Selection] = value;
            }
        }
        // Using a DependencyProperty as the backing store for SpillTolerance.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SpillToleranceProperty =
            DependencyProperty.Register("SpillTolerance", typeof(double), typeof(LiveMatteControl), new FrameworkPropertyMetadata(DefSpillTolerance, new PropertyChangedCallback(LiveMatteControl.Properties_Changed)));

        //property Spill
        [Category("ZennoNia"), Description("Spills's Smooth operator.")]
        public double SpillSmoothness
        {
            get { return (double)GetValue(LiveMatteControl.SpillSmoothnessProperty); }
            set 
            { 
                SetValue(LiveMatteControl.SpillSmoothnessProperty, value);
                cSpillSmooth[Connection_Selection] = value;
            }
        }
        // Using a DependencyProperty as the backing store for SpillSmoothness.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SpillSmoothnessProperty =
            DependencyProperty.Register("SpillSmoothness", typeof(double), typeof(LiveMatteControl), new FrameworkPropertyMetadata(DefSpillSmoothness, new PropertyChangedCallback(LiveMatteControl.Properties_Changed)));

        //property GarbageTop
        [Category("ZennoNia"), Description("Garbage Top")]
        public double GarbageTop
        {
            get { return (double)GetValue(LiveMatteControl.GarbageTopProperty); }
            set 
            { 
                SetValue(LiveMatteControl.GarbageTopProperty, value);
                // Crop edge setters write the current connection's edge slot. The edge reaches the
                // switcher only while CropEnable is true; otherwise zeros are sent.
                cGTop[Connection_Selection] = value;
            }
        }
        // Using a DependencyProperty as the backing store for GarbageTop.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty GarbageTopProperty =
            DependencyProperty.Register("GarbageTop", typeof(double), typeof(LiveMatteControl), new FrameworkPropertyMetadata(DefGarbageMatte, new PropertyChangedCallback(LiveMatteControl.Properties_Changed)));

        //property GarbageLeft
        [Category("ZennoNia"), Description("Garbage Left")]
        public double GarbageLeft
        {
            get { return (double)GetValue(LiveMatteControl.GarbageLeftProperty); }
            set 
            { 
                SetValue(LiveMatteControl.GarbageLeftProperty, value);
                cGLeft[Connection_Selection] = value;
            }
        }
        // Using a DependencyProperty as the backing store for GarbageLeft.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty GarbageLeftProperty =
            DependencyProperty.Register("GarbageLeft", typeof(double), typeof(LiveMatteControl), new FrameworkPropertyMetadata(DefGarbageMatte, new PropertyChangedCallback(LiveMatteControl.Properties_Changed)));

        //property GarbageRight
        [Category("ZennoNia"), Description("Garbage Right")]
        public double GarbageRight
        {
            get { return (double)GetValue(LiveMatteControl.GarbageRightProperty); }
            set 
            { 
                SetValue(LiveMatteControl.GarbageRightProperty, value);
                cGRight[Connection_Selection] = value;
            }
        }
        // Using a DependencyProperty as the backing store for GarbageRight.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty GarbageRightProperty =
            DependencyProperty.Register("GarbageRight", typeof(double), typeof(LiveMatteControl), new FrameworkPropertyMetadata(DefGarbageMatte, new PropertyChangedCallback(LiveMatteControl.Properties_Changed)));

        //property GarbageBottom
        [Category("ZennoNia"), Description("Garbage Bottom")]
        public double GarbageBottom
        {
            get { return (double)GetValue(LiveMatteControl.GarbageBottomProperty); }
            set 
            { 
                SetValue(LiveMatteControl.GarbageBottomProperty, value);
                cGBottom[Connection_Selection] = value;
            }
        }
        // Using a DependencyProperty as the backing store for GarbageBottom.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty GarbageBottomProperty =
            DependencyProperty.Register("GarbageBottom", typeof(double), typeof(LiveMatteControl), new FrameworkPropertyMetadata(DefGarbageMatte, new PropertyChangedCallback(LiveMatteControl.Properties_Changed)));

        //property SelectedColor
        [Category("ZennoNia"), Description("The selected color.")]
        public System.Windows.Media.Color SelectedColor
        {
            get { return (System.Windows.Media.Color)GetValue(LiveMatteControl.SelectedColor_Property); }
            set 
            { 
                SetValue(LiveMatteControl.SelectedColor_Property, value);
                // Writes the color slot. The callback then persists the three byte channels unless
                // a drag is in progress.
                cSelectedColor[Connection_Selection] = value;
            }
        }
        // Using a DependencyProperty as the backing store for SelectedColor.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SelectedColor_Property =
            DependencyProperty.Register("SelectedColor", typeof(System.Windows.Media.Color), typeof(LiveMatteControl), new FrameworkPropertyMetadata(DefColor, new PropertyChangedCallback(LiveMatteControl.Properties_Changed)));

        //property PrevieMode
        [Category("ZennoNia"), Description("Internal use, sets the current preview mode.")]
        public string PreviewMode
        {
            // Set to "background" or "foreground" while a slider or the eyedropper is held, and
            // back to "none" on release. Each change goes through Properties_Changed and so
            // resends the whole matte state.
            get { return (string)GetValue(LiveMatteControl.PreviewModeProperty); }
            set { SetValue(LiveMatteControl.PreviewModeProperty, value); }
        }
        // Using a DependencyProperty as the backing store for PreviewMode.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty PreviewModeProperty =
            DependencyProperty.Register("PreviewMode", typeof(string), typeof(LiveMatteControl), new FrameworkPropertyMetadata("none", new PropertyChangedCallback(LiveMatteControl.Properties_Changed)));

        //property AutoPreview
        [Category("ZennoNia"), Description("Internal use, enables the preview when changing settings function.")]
        public bool AutoPreview
        {
            // Changes go through Properties_Changed, which raises LiveMattePropertiesChanged and
            // resends the XML.
            get { return (bool)GetValue(LiveMatteControl.AutoPreviewProperty); }
            set { SetValue(LiveMatteControl.AutoPreviewProperty, value); }
        }
        // Using a DependencyProperty as the backing store for AutoPreview.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty AutoPreviewProperty =
            DependencyProperty.Register("AutoPreview", typeof(bool), typeof(LiveMatteControl), new FrameworkPropertyMetadata(true, new PropertyChangedCallback(LiveMatteControl.Properties_Changed)));

        //property PopupStaysOpen
        [Category("ZennoNia"), Description("Internal use, allows us to force a parent popup to stay open during color picking.")]
        public bool PopupStaysOpen
        {
            // Like AutoPreview, a change here only causes the event and a resend through
            // Properties_Changed.
            get { return (bool)GetValue(LiveMatteControl.PopupStaysOpenProperty); }
            set { SetValue(LiveMatteControl.PopupStaysOpenProperty, value); }
        }
        // Using a DependencyProperty as the backing store for PopupStaysOpen.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty PopupStaysOpenProperty =
            DependencyProperty.Register("PopupStaysOpen", typeof(bool), typeof(LiveMatteControl), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(LiveMatteControl.Properties_Changed)));

        //property ProcampEnable
        public bool ProcampEnable
        {
            // Saved and cleared by the eyedropper mouse-down handler and restored on mouse-up.
            get { return (bool)GetValue(LiveMatteControl.ProcampEnableProperty); }
            set { SetValue(LiveMatteControl.ProcampEnableProperty, value); }
        }
        /// <summary>
        /// Registered without a callback, so toggling it during eyedropper use does not trigger a
        /// send.
        /// </summary>
        public static readonly DependencyProperty ProcampEnableProperty =
            DependencyProperty.Register("ProcampEnable", typeof(bool), typeof(LiveMatteControl), new FrameworkPropertyMetadata(false));

		public XElement xeLiveMatteState
		{
			// Returns the element stored at construction, the same object that sits inside
			// xeSwitcherUpdate.
			get { return (XElement)GetValue(xeLiveMatteStateProperty); }
			set
			{
				SetValue(xeLiveMatteStateProperty, value);
			}
		}
		public XElement xeCropState
		{
			get { return (XElement)GetValue(xeCropStateProperty); }
			set
			{
				SetValue(xeCropStateProperty, value);
			}
		}

        #endregion

        /// <summary>
        /// Destination name passed to Xml.Send for every queued message.
        /// </summary>
        private string m_output_server = "switcher:command";
        /// <summary>
        /// Reloads every slot from the session and copies the current slot into the properties,
        /// with sending silenced during the copy. It does not mark the session loaded, so before
        /// the first Loaded or LayoutUpdated event it still sends nothing.
        /// </summary>
        public void RefreshUI()
        {
            init(false);
        }
		
        #region public function list
        /// <summary>
        /// Whichever of this handler and OnLoaded fires first while no session is loaded detaches
        /// both handlers and runs init(true). init sets m_SessionLoaded, so the other handler does
        /// nothing if it still arrives.
        /// </summary>
        private void OnLayoutUpdated(object sender, EventArgs e)
        {
            if (m_SessionLoaded == false)
            {
                // Removing with a newly created delegate works because delegates to the same
                // method and target compare equal.
                this.Loaded -= new RoutedEventHandler(OnLoaded);
                this.LayoutUpdated -= new EventHandler(OnLayoutUpdated);
                // send the message..
                init(true);
            }
        }
        /// <summary>
        /// Same one-time initialization as OnLayoutUpdated, triggered by the Loaded event instead.
        /// </summary>
        public void OnLoaded(object sender, EventArgs e)
        {
            if (m_SessionLoaded == false)
            {
                this.Loaded -= new RoutedEventHandler(OnLoaded);
                this.LayoutUpdated -= new EventHandler(OnLayoutUpdated);
                // send the message..
                init(true);
            }
        }
        /// <summary>
        /// Copies another control's current values into this one without persisting or sending.
        /// Both flags are raised, so Properties_Changed returns early and only the CLR setters
        /// write the per-connection slots.
        /// </summary>
        public void SyncToLiveMatteControl(LiveMatteControl otherMatte, bool copyLists)
        {
            // nothing to do with an empty list.
            if (otherMatte.Connection_List == null) return;
            m_RadioSilence = true;
            m_SuppressPropertiesChanged = true;
            // With copyLists, the other control's connection list object is shared rather than
            // copied. ResizeConnectionList then makes sure each list has a slot for every
            // connection before the selection is used as an index.
            if (copyLists == true)
            {
                Connection_List = otherMatte.Connection_List;
                ResizeConnectionList();
                // The selection is copied before the values, so the setters below write into the
                // slot for the same connection the other control has selected.
                Connection_Selection = otherMatte.Connection_Selection;
            }

            // Only the current slot's values are copied; this control's slots for other
            // connections keep what they held.
            SelectedColor = otherMatte.SelectedColor;
            MatteTolerance = otherMatte.MatteTolerance;
            MatteTolerance_Y = otherMatte.MatteTolerance_Y;
            MatteSmoothness = otherMatte.MatteSmoothness;
            SpillTolerance = otherMatte.SpillTolerance;
            SpillSmoothness = otherMatte.SpillSmoothness;
            GarbageTop = otherMatte.GarbageTop;
            GarbageRight = otherMatte.GarbageRight;
            GarbageLeft = otherMatte.GarbageLeft;
            GarbageBottom = otherMatte.GarbageBottom;
            LiveMatteEnable = otherMatte.LiveMatteEnable;
            CropEnable = otherMatte.CropEnable;
            // Because sending was silenced, nothing reaches the switcher until the next
            // unsuppressed change or explicit send.
            m_RadioSilence = false;
            m_SuppressPropertiesChanged = false;
        }

        public void OnVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        #region private functions
        /// <summary>
        /// Grows every list to the length of Connection_List, or to one slot when the list is null
        /// or empty. It never shrinks the lists, and cEnabled's count stands for all of them.
        /// Example: a list of 4 connections with 2 slots adds slots 2 and 3 with default values.
        /// </summary>
        private void ResizeConnectionList()
        {
            int count = 1;
            if (Connection_List != null && Connection_List.Count > 0)
            {
                count = Connection_List.Count;
            }
            while (cEnabled.Count() < count)
            {
                cEnabled.Add(false);
                cCropEnabled.Add(false);
                cMatteSmooth.Add(DefMatteSmoothness);
                cMatteTol_C.Add(DefMatteTolerance);
				cMatteTol_Y.Add(DefMatteTolerance_Y);
				cSpillSmooth.Add(DefSpillSmoothness);
                cSpillTol.Add(DefSpillTolerance);
                cGTop.Add(0.0);
                cGBottom.Add(0.0);
                cGLeft.Add(0.0);
                cGRight.Add(0.0);
                cSelectedColor.Add(System.Windows.Media.Color.FromArgb(DefColorA, DefColorR, DefColorG, DefColorB));
            }
        }

        /// <summary>
        /// Loads every slot from session attributes, falling back to defaults, then copies the
        /// current slot into the dependency properties. With sendMessage it also marks the session
        /// loaded and sends the resulting state; from that point on, property changes reach the
        /// switcher.
        /// </summary>
        private void init(bool sendMessage)
        {
            // special case... don't run the constructor in design mode
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this)) return;

            int count = 1;
            // Luma_stack stays visible only when this setting equals "true" exactly, since Equals
            // is case-sensitive.
            if (!FrameWork.Versions.CLR.Access.Setting("/features/luma_limit").Equals("true"))
            {
                // Don't use the luma sat limit settings
                Luma_stack.Visibility = System.Windows.Visibility.Collapsed;
            }
            // Only with per-connection settings is the slot count taken from Connection_List;
            // otherwise one slot is loaded.
            if (LiveMatteControl.PerConnectionTypeProcAmpAndLiveMatte)
            {
                if (Connection_List != null)
                {
                    count = Connection_List.Count;
                    // A count mismatch, in either direction, discards all slots. The loop below
                    // refills them with defaults before the session values are read.
                    if (cEnabled.Count != Connection_List.Count)
                    {
                        cEnabled.Clear();
                        cCropEnabled.Clear();
                        cMatteSmooth.Clear();
                        cMatteTol_C.Clear();
						cMatteTol_Y.Clear();
						cSpillSmooth.Clear();
                        cSpillTol.Clear();
                        cGTop.Clear();
                        cGBottom.Clear();
                        cGLeft.Clear();
                        cGRight.Clear();
                        cSelectedColor.Clear();
                    }
                }
                // Same color as DefColor, assembled byte by byte.
                System.Windows.Media.Color new_color = new System.Windows.Media.Color();
                new_color.R = DefColorR;
                new_color.G = DefColorG;
                new_color.B = DefColorB;
                new_color.A = DefColorA;
                for (int i = cEnabled.Count; i < count; i++)
                {
                    cEnabled.Add(false);
                    cCropEnabled.Add(false);
                    cMatteSmooth.Add(DefMatteSmoothness);
                    cMatteTol_C.Add(DefMatteTolerance);
					cMatteTol_Y.Add(DefMatteTolerance_Y);
					cSpillSmooth.Add(DefSpillSmoothness);
                    cSpillTol.Add(DefSpillTolerance);
                    cGTop.Add(0.0);
                    cGBottom.Add(0.0);
                    cGLeft.Add(0.0);
                    cGRight.Add(0.0);
                    cSelectedColor.Add(new_color);
                }
            }
            
            // Each value is first reset to its default and replaced only if the stored attribute
            // parses. A missing or malformed attribute therefore yields the default, not the
            // slot's previous value.
            for (int i = 0; i < count; i++)
            {
                // Connections with an empty Friendly_Name are skipped, so their slots keep
                // whatever they held; freshly added slots keep their defaults.
                if (Connection_List != null && String.IsNullOrEmpty(Connection_List[i].Friendly_Name) == true)
                {
                    //yay?!? we don't have one of these.
                    continue;
                }
                cSpillTol[i] = DefSpillTolerance;
                double temp;
                // Attribute names are the connection's XML_Friendly_Name followed by the setting
                // name, in the section for this FrameServer. Example: XML_Friendly_Name "In1" with
                // FrameServer 2 reads "In1SpillTolerance" from "LiveMatte_FrameServer2_Settings";
                // with no list the name is just "SpillTolerance".
                if (Double.TryParse(SessionHandler.GetSessionHandler().GetAttribute((Connection_List != null ? Connection_List[i].XML_Friendly_Name : "") + "SpillTolerance", "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings"), out temp))
                {
                    cSpillTol[i] = temp;
                }

                cSpillSmooth[i] = DefSpillSmoothness;
                if (Double.TryParse(SessionHandler.GetSessionHandler().GetAttribute((Connection_List != null ? Connection_List[i].XML_Friendly_Name : "") + "SpillSmoothness", "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings"), out temp))
                {
                    cSpillSmooth[i] = temp;
                }

                cGTop[i] = 0.0;
                if (Double.TryParse(SessionHandler.GetSessionHandler().GetAttribute((Connection_List != null ? Connection_List[i].XML_Friendly_Name : "") + "GarbageTop", "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings"), out temp))
                {
                    cGTop[i] = temp;
                }

                cGLeft[i] = 0.0;
                if (Double.TryParse(SessionHandler.GetSessionHandler().GetAttribute((Connection_List != null ? Connection_List[i].XML_Friendly_Name : "") + "GarbageLeft", "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings"), out temp))
                {
                    cGLeft[i] = temp;
                }

                cGRight[i] = 0.0;
                if (Double.TryParse(SessionHandler.GetSessionHandler().GetAttribute((Connection_List != null ? Connection_List[i].XML_Friendly_Name : "") + "GarbageRight", "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings"), out temp))
                {
                    cGRight[i] = temp;
                }

                cGBottom[i] = 0.0;
                if (Double.TryParse(SessionHandler.GetSessionHandler().GetAttribute((Connection_List != null ? Connection_List[i].XML_Friendly_Name : "") + "GarbageBottom", "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings"), out temp))
                {
                    cGBottom[i] = temp;
                }
                
                bool bTemp;
                System.Windows.Media.Color colordefault = new System.Windows.Media.Color();
                colordefault.A = 255;
                byte byteTemp = 0;
                // The stored red channel decides whether a saved color exists. If it parses, green
                // and blue are read too, and a channel that fails to parse becomes 0 because
                // TryParse outputs 0 on failure. Example: red "10", green missing and blue "20"
                // give alpha 255, red 10, green 0, blue 20.
                if (byte.TryParse(SessionHandler.GetSessionHandler().GetAttribute((Connection_List != null ? Connection_List[i].XML_Friendly_Name : "") + "sRColor", "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings"), out byteTemp))
                {
                    colordefault.R = byteTemp;
                    byte.TryParse(SessionHandler.GetSessionHandler().GetAttribute((Connection_List != null ? Connection_List[i].XML_Friendly_Name : "") + "sGColor", "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings"), out byteTemp);
                    colordefault.G = byteTemp;
                    byte.TryParse(SessionHandler.GetSessionHandler().GetAttribute((Connection_List != null ? Connection_List[i].XML_Friendly_Name : "") + "sBColor", "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings"), out byteTemp);
                    colordefault.B = byteTemp;
                }
                else
                {
                    // No parsable red value, so the candidate falls back to the default key color.
                    colordefault = DefColor;
                }
                
                cMatteSmooth[i] = DefMatteSmoothness;
                if (Double.TryParse(SessionHandler.GetSessionHandler().GetAttribute((Connection_List != null ? Connection_List[i].XML_Friendly_Name : "") + "MatteSmoothness", "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings"), out temp))
                {
                    cMatteSmooth[i] = temp;
                }

                cMatteTol_C[i] = DefMatteTolerance;
                if (Double.TryParse(SessionHandler.GetSessionHandler().GetAttribute((Connection_List != null ? Connection_List[i].XML_Friendly_Name : "") + "MatteTolerance", "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings"), out temp))
                {
                    cMatteTol_C[i] = temp;
                }
				
				cMatteTol_Y[i] = DefMatteTolerance_Y;
				if (Double.TryParse(SessionHandler.GetSessionHandler().GetAttribute((Connection_List != null ? Connection_List[i].XML_Friendly_Name : "") + "MatteTolerance_Y", "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings"), out temp))
				{
					cMatteTol_Y[i] = temp;
				}

                // Flags follow the same reset-then-parse rule. The "True" and "False" strings
                // written by bool.ToString parse back with Boolean.TryParse.
                cEnabled[i] = false;
                if (Boolean.TryParse(SessionHandler.GetSessionHandler().GetAttribute((Connection_List != null ? Connection_List[i].XML_Friendly_Name : "") + "LiveMatteEnable", "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings"), out bTemp))
                {
                    cEnabled[i] = bTemp;
                }

                cCropEnabled[i] = false;
                if (Boolean.TryParse(SessionHandler.GetSessionHandler().GetAttribute((Connection_List != null ? Connection_List[i].XML_Friendly_Name : "") + "CropEnable", "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings"), out bTemp))
                {
                    cCropEnabled[i] = bTemp;
                }

                // A stored color of opaque black is not applied, and the slot keeps its previous
                // color; every other candidate, including the default fallback, replaces it.
                if (colordefault != System.Windows.Media.Colors.Black)
                {
                    cSelectedColor[i] = colordefault;
                }
            }
            // sync to controls
            m_RadioSilence = true;
            if (LiveMatteControl.PerConnectionTypeProcAmpAndLiveMatte == false)
            {
                Connection_Selection = 0;
            }
            // Each assignment runs Properties_Changed when the value differs. The callback writes
            // the slot and session attribute with the same value and, with m_RadioSilence set,
            // does not send.
            LiveMatteEnable = cEnabled[Connection_Selection];
            CropEnable = cCropEnabled[Connection_Selection];
            MatteSmoothness = cMatteSmooth[Connection_Selection];
            MatteTolerance = cMatteTol_C[Connection_Selection];
			MatteTolerance_Y = cMatteTol_Y[Connection_Selection];
			SpillSmoothness = cSpillSmooth[Connection_Selection];
            SpillTolerance = cSpillTol[Connection_Selection];
            SelectedColor = cSelectedColor[Connection_Selection];

            GarbageBottom = cGBottom[Connection_Selection];
            GarbageTop = cGTop[Connection_Selection];
            GarbageLeft = cGLeft[Connection_Selection];
            GarbageRight = cGRight[Connection_Selection];
            m_RadioSilence = false;
            // m_SessionLoaded must be set before calling send_livematte_xml, because that method
            // returns without sending while the flag is false.
            if(sendMessage&&!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                // start the session tho
                m_SessionLoaded = true;
                // spam the switcher with our message
                send_livematte_xml();
            }
        }
        #endregion

        #region Callback Implementation
        /// <summary>
        /// Shared callback for the registered properties. It mirrors the new value into the current
        /// slot, persists it and raises the events, then resends the whole matte state. Every
        /// branch except FrameServer falls through to the event and send at the end.
        /// </summary>
        static void Properties_Changed(object sender, DependencyPropertyChangedEventArgs e)
        {
            LiveMatteControl matte = (LiveMatteControl)sender;
            if (matte == null || matte.m_SuppressPropertiesChanged == true)
            {
                return;
            }
            // A new FrameServer means a different session section, so all slots are reloaded from
            // it. Sending is silenced during the reload, and the method returns before the event
            // and send.
            if (e.Property.Equals(LiveMatteControl.FrameServerProperty))
            {
                matte.m_RadioSilence = true;
                matte.init(false);
                matte.m_RadioSilence = false;
                return;
            }
            else if (e.Property.Equals(LiveMatteControl.LiveMatteEnableProperty))
            {
                // Enable flags are persisted even during a drag, because the slider and eyedropper
                // mouse-down handlers set LiveMatteEnable themselves.
                bool newValue = (bool)e.NewValue;
                matte.cEnabled[matte.Connection_Selection] = newValue;
                SessionHandler.GetSessionHandler().SetAttribute((matte.Connection_List != null ? matte.Connection_List[matte.Connection_Selection].XML_Friendly_Name : "") + "LiveMatteEnable", matte.cEnabled[matte.Connection_Selection].ToString(), "LiveMatte_FrameServer" + matte.FrameServer.ToString() + "_Settings", false);
                if (matte.LiveMatteEnableChanged != null)
                {
                    matte.LiveMatteEnableChanged(matte, EventArgs.Empty);
                }
            }
            else if (e.Property.Equals(LiveMatteControl.CropEnableProperty))
            {
                // Crop changes also raise LiveMatteEnableChanged, so its subscribers hear about
                // either flag.
                bool newValue = (bool)e.NewValue;
                matte.cCropEnabled[matte.Connection_Selection] = newValue;
                SessionHandler.GetSessionHandler().SetAttribute((matte.Connection_List != null ? matte.Connection_List[matte.Connection_Selection].XML_Friendly_Name : "") + "CropEnable", matte.cCropEnabled[matte.Connection_Selection].ToString(), "LiveMatte_FrameServer" + matte.FrameServer.ToString() + "_Settings", false);
                if (matte.LiveMatteEnableChanged != null)
                {
                    matte.LiveMatteEnableChanged(matte, EventArgs.Empty);
                }
            }
            else if (e.Property.Equals(LiveMatteControl.MatteSmoothnessProperty))
            {
                double newValue;
                // The new value is parsed back from its string form. If parsing failed, the slot
                // would keep its old value, but the send at the end would still happen.
                if (Double.TryParse(e.NewValue.ToString(), out newValue))
                {
                    matte.cMatteSmooth[matte.Connection_Selection] = newValue;
                }
                // While a mouse drag is under way, the session write is skipped; the matching
                // mouse-up handler writes the final slot value once.
                if (!matte.lmb_is_down)
                {
                    SessionHandler.GetSessionHandler().SetAttribute((matte.Connection_List != null ? matte.Connection_List[matte.Connection_Selection].XML_Friendly_Name : "") + "MatteSmoothness", matte.cMatteSmooth[matte.Connection_Selection].ToString(), "LiveMatte_FrameServer" + matte.FrameServer.ToString() + "_Settings", false);
                }
            }
            else if (e.Property.Equals(LiveMatteControl.MatteToleranceProperty))
            {
                double newValue;
                if (Double.TryParse(e.NewValue.ToString(), out newValue))
                {
                    matte.cMatteTol_C[matte.Connection_Selection] = newValue;
                }
                if (!matte.lmb_is_down)
                {
                    SessionHandler.GetSessionHandler().SetAttribute((matte.Connection_List != null ? matte.Connection_List[matte.Connection_Selection].XML_Friendly_Name : "") + "MatteTolerance", matte.cMatteTol_C[matte.Connection_Selection].ToString(), "LiveMatte_FrameServer" + matte.FrameServer.ToString() + "_Settings", false);
                }
            }
			else if (e.Property.Equals(LiveMatteControl.MatteTolerance_YProperty))
            {
                double newValue;
                if (Double.TryParse(e.NewValue.ToString(), out newValue))
                {
                    matte.cMatteTol_Y[matte.Connection_Selection] = newValue;
                }
                if (!matte.lmb_is_down)
                {
                    SessionHandler.GetSessionHandler().SetAttribute((matte.Connection_List != null ? matte.Connection_List[matte.Connection_Selection].XML_Friendly_Name : "") + "MatteTolerance_Y", matte.cMatteTol_Y[matte.Connection_Selection].ToString(), "LiveMatte_FrameServer" + matte.FrameServer.ToString() + "_Settings", false);
                }
            }
            else if (e.Property.Equals(LiveMatteControl.SpillSmoothnessProperty))
            {
                double newValue;
                if (Double.TryParse(e.NewValue.ToString(), out newValue))
                {
                    matte.cSpillSmooth[matte.Connection_Selection] = newValue;
                }
                if (!matte.lmb_is_down)
                {
                    SessionHandler.GetSessionHandler().SetAttribute((matte.Connection_List != null ? matte.Connection_List[matte.Connection_Selection].XML_Friendly_Name : "") + "SpillSmoothness", matte.cSpillSmooth[matte.Connection_Selection].ToString(), "LiveMatte_FrameServer" + matte.FrameServer.ToString() + "_Settings", false);
                }
            }
            else if (e.Property.Equals(LiveMatteControl.SpillToleranceProperty))
            {
                double newValue;
                if (Double.TryParse(e.NewValue.ToString(), out newValue))
                {
                    matte.cSpillTol[matte.Connection_Selection] = newValue;
                }
                if (!matte.lmb_is_down)
                {
                    SessionHandler.GetSessionHandler().SetAttribute((matte.Connection_List != null ? matte.Connection_List[matte.Connection_Selection].XML_Friendly_Name : "") + "SpillTolerance", matte.cSpillTol[matte.Connection_Selection].ToString(), "LiveMatte_FrameServer" + matte.FrameServer.ToString() + "_Settings", false);
                }
            }
            else if (e.Property.Equals(LiveMatteControl.GarbageTopProperty))
            {
                double newValue;
                if (Double.TryParse(e.NewValue.ToString(), out newValue))
                {
                    matte.cGTop[matte.Connection_Selection] = newValue;
                }
                if (!matte.lmb_is_down)
                {
                    SessionHandler.GetSessionHandler().SetAttribute((matte.Connection_List != null ? matte.Connection_List[matte.Connection_Selection].XML_Friendly_Name : "") + "GarbageTop", matte.cGTop[matte.Connection_Selection].ToString(), "LiveMatte_FrameServer" + matte.FrameServer.ToString() + "_Settings", false);
                }
            }
            else if (e.Property.Equals(LiveMatteControl.GarbageRightProperty))
            {
                double newValue;
                if (Double.TryParse(e.NewValue.ToString(), out newValue))
                {
                    matte.cGRight[matte.Connection_Selection] = newValue;
                }
                if (!matte.lmb_is_down)
                {
                    SessionHandler.GetSessionHandler().SetAttribute((matte.Connection_List != null ? matte.Connection_List[matte.Connection_Selection].XML_Friendly_Name : "") + "GarbageRight", matte.cGRight[matte.Connection_Selection].ToString(), "LiveMatte_FrameServer" + matte.FrameServer.ToString() + "_Settings", false);
                }
            }
            else if (e.Property.Equals(LiveMatteControl.GarbageLeftProperty))
            {
                double newValue;
                if (Double.TryParse(e.NewValue.ToString(), out newValue))
                {
                    matte.cGLeft[matte.Connection_Selection] = newValue;
                }
                if (!matte.lmb_is_down)
                {
                    SessionHandler.GetSessionHandler().SetAttribute((matte.Connection_List != null ? matte.Connection_List[matte.Connection_Selection].XML_Friendly_Name : "") + "GarbageLeft", matte.cGLeft[matte.Connection_Selection].ToString(), "LiveMatte_FrameServer" + matte.FrameServer.ToString() + "_Settings", false);
                }
            }
            else if (e.Property.Equals(LiveMatteControl.GarbageBottomProperty))
            {
                double newValue;
                if (Double.TryParse(e.NewValue.ToString(), out newValue))
                {
                    matte.cGBottom[matte.Connection_Selection] = newValue;
                }
                if (!matte.lmb_is_down)
                {
                    SessionHandler.GetSessionHandler().SetAttribute((matte.Connection_List != null ? matte.Connection_List[matte.Connection_Selection].XML_Friendly_Name : "") + "GarbageBottom", matte.cGBottom[matte.Connection_Selection].ToString(), "LiveMatte_FrameServer" + matte.FrameServer.ToString() + "_Settings", false);
                }
            }
            else if (e.Property.Equals(LiveMatteControl.SelectedColor_Property))
            {
                // Color changes store all three channels but not alpha; init always rebuilds alpha
                // as 255.
                System.Windows.Media.Color newValue = (System.Windows.Media.Color)e.NewValue;
                matte.cSelectedColor[matte.Connection_Selection] = newValue;
                if (!matte.lmb_is_down)
                {
                    SessionHandler.GetSessionHandler().SetAttribute((matte.Connection_List != null ? matte.Connection_List[matte.Connection_Selection].XML_Friendly_Name : "") + "sRColor", matte.cSelectedColor[matte.Connection_Selection].R.ToString(), "LiveMatte_FrameServer" + matte.FrameServer.ToString() + "_Settings", false);
                    SessionHandler.GetSessionHandler().SetAttribute((matte.Connection_List != null ? matte.Connection_List[matte.Connection_Selection].XML_Friendly_Name : "") + "sGColor", matte.cSelectedColor[matte.Connection_Selection].G.ToString(), "LiveMatte_FrameServer" + matte.FrameServer.ToString() + "_Settings", false);
                    SessionHandler.GetSessionHandler().SetAttribute((matte.Connection_List != null ? matte.Connection_List[matte.Connection_Selection].XML_Friendly_Name : "") + "sBColor", matte.cSelectedColor[matte.Connection_Selection].B.ToString(), "LiveMatte_FrameServer" + matte.FrameServer.ToString() + "_Settings", false);
                }
            }
            else if (e.Property.Equals(LiveMatteControl.Connection_SelectionProperty))
            {
                // Switching connection loads that connection's stored slot into every property.
                // Each assignment re-enters this callback, which persists the value and sends, so
                // one selection change can produce several sends before the final one below.
                if (LiveMatteControl.PerConnectionTypeProcAmpAndLiveMatte)
                {
                    matte.ResizeConnectionList();
                    // ResizeConnectionList has just grown the slots to cover the list, and this
                    // bounds check skips the load for a negative selection or one past the last
                    // slot.
                    if (matte.Connection_Selection >= 0 && matte.Connection_Selection < matte.cEnabled.Count)
                    {
                        matte.LiveMatteEnable = matte.cEnabled[matte.Connection_Selection];
                        matte.CropEnable = matte.cCropEnabled[matte.Connection_Selection];
                        matte.MatteSmoothness = matte.cMatteSmooth[matte.Connection_Selection];
                        matte.MatteTolerance = matte.cMatteTol_C[matte.Connection_Selection];
						matte.MatteTolerance_Y = matte.cMatteTol_Y[matte.Connection_Selection];
						matte.SpillSmoothness = matte.cSpillSmooth[matte.Connection_Selection];
                        matte.SpillTolerance = matte.cSpillTol[matte.Connection_Selection];
                        matte.GarbageTop = matte.cGTop[matte.Connection_Selection];
                        matte.GarbageRight = matte.cGRight[matte.Connection_Selection];
                        matte.GarbageLeft = matte.cGLeft[matte.Connection_Selection];
                        matte.GarbageBottom = matte.cGBottom[matte.Connection_Selection];
                        matte.SelectedColor = matte.cSelectedColor[matte.Connection_Selection];
						//Disable Matte for the all-channels format
						if (matte.Connection_List != null && matte.Connection_List[matte.Connection_Selection].m_format_type == FormatType.f_RetroAllChannels)
						{
							// Same format rule as the Connection_Selection setter. It is applied
							// here too because bindings change the selection without going through
							// that setter.
							matte.IsEnabled = false;
						}
						else
						{
							matte.IsEnabled = true;
						}
                    }
                }
            }
            else if (e.Property.Equals(LiveMatteControl.Connection_ListProperty))
            {
                // A new list only grows the slots here; reloading them from the session is left to
                // init.
                matte.ResizeConnectionList();
            }
            // Raised before the send, so handlers see the updated property values. The send below
            // runs whether or not a handler is attached.
            if (matte.LiveMattePropertiesChanged != null)
            {
                matte.LiveMattePropertiesChanged(matte, EventArgs.Empty);
            }
            matte.send_livematte_xml();
        }
        #endregion

        /// <summary>
        /// Pressing any crop control turns cropping on first, so edge edits take effect in the very
        /// next message.
        /// </summary>
        private void OnCropMouseDown(object sender, MouseButtonEventArgs e)
        {
            CropEnable = true;
        }

        /// <summary>
        /// Marks a drag as started and selects the preview for the pressed control. Each
        /// PreviewMode or LiveMatteEnable change made here triggers its own send through the
        /// callback.
        /// </summary>
        private void OnTSMouseDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement ctrl = (FrameworkElement)sender;
            if (ctrl == null)
            {
                return;
            }
            // Set before the switch, so even for names not listed below the flag stays true until
            // a mouse-up handler clears it.
            lmb_is_down = true;
            switch (ctrl.Name)
            {
                case "EyeDropper":
                    // ProcampEnable is saved and turned off for the duration of the pick, then
                    // restored from m_procampsavedstate in OnTSMouseUp.
                    m_procampsavedstate = ProcampEnable;
                    ProcampEnable = false;
                    // IsPicking forces enabled="false" in the next message. It is a plain field,
                    // so setting it sends nothing by itself; the PreviewMode change that follows
                    // carries it if that value changes.
                    IsPicking = true;
                    PreviewMode = "background";
                    break;
                case "Sat_Tolerance_value":
                    // Adjusting a key slider forces the matte on and previews the background.
                    PreviewMode = "background";
                    LiveMatteEnable = true;
                    break;
                case "Lum_Tolerance_value":
                    PreviewMode = "background";
                    LiveMatteEnable = true;
                    break;
				case "Hue_Tolerance_Value":
                    PreviewMode = "background";
                    LiveMatteEnable = true;
                    break;
				case "MatteSmoothness_Value":
                    // Matte smoothness previews the foreground instead of the background.
                    PreviewMode = "foreground";
                    LiveMatteEnable = true;
                    break;
                default:
                    return;
            }

        }

        /// <summary>
        /// Ends a crop drag. The released control's edge, or the crop flag, is persisted from its
        /// slot, because the callback skipped edge writes while lmb_is_down was true.
        /// </summary>
        private void OnCropMouseUp(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement ctrl = (FrameworkElement)sender;
            lmb_is_down = false;
            if (ctrl != null)
            {
                switch (ctrl.Name)
                {
                    case "left":
                        // Crop edges are stored under the GarbageLeft, GarbageRight, GarbageTop
                        // and GarbageBottom attribute names.
                        SessionHandler.GetSessionHandler().SetAttribute((Connection_List != null ? Connection_List[Connection_Selection].XML_Friendly_Name : "") + "GarbageLeft", cGLeft[Connection_Selection].ToString(), "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings", false);
                        break;
                    case "right":
                        SessionHandler.GetSessionHandler().SetAttribute((Connection_List != null ? Connection_List[Connection_Selection].XML_Friendly_Name : "") + "GarbageRight", cGRight[Connection_Selection].ToString(), "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings", false);
                        break;
                    case "Top":
                        SessionHandler.GetSessionHandler().SetAttribute((Connection_List != null ? Connection_List[Connection_Selection].XML_Friendly_Name : "") + "GarbageTop", cGTop[Connection_Selection].ToString(), "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings", false);
                        break;
                    case "Bottom":
                        SessionHandler.GetSessionHandler().SetAttribute((Connection_List != null ? Connection_List[Connection_Selection].XML_Friendly_Name : "") + "GarbageBottom", cGBottom[Connection_Selection].ToString(), "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings", false);
                        break;
                    case "Enable":
                        SessionHandler.GetSessionHandler().SetAttribute((Connection_List != null ? Connection_List[Connection_Selection].XML_Friendly_Name : "") + "CropEnable", cCropEnabled[Connection_Selection].ToString(), "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings", false);
                        break;
                    default:
                        break;
                }
            }
            // Returning PreviewMode to "none" also resends through the callback if the value
            // changed.
            PreviewMode = "none";
        }

        /// <summary>
        /// Ends a slider or eyedropper drag by persisting the final slot value for the released
        /// control, chosen by the control's name.
        /// </summary>
        private void OnTSMouseUp(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement ctrl = (FrameworkElement)sender;
            lmb_is_down = false;

            if (ctrl != null)
            {
                switch (ctrl.Name)
                {
                    // Releasing the eyedropper ends picking and restores procamp before the enable
                    // flag and picked color are written to the session.
                    case "EyeDropper":
                        IsPicking = false;
                        ProcampEnable = m_procampsavedstate;
                        SessionHandler.GetSessionHandler().SetAttribute((Connection_List != null ? Connection_List[Connection_Selection].XML_Friendly_Name : "") + "LiveMatteEnable", cEnabled[Connection_Selection].ToString(), "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings", false);
                        SessionHandler.GetSessionHandler().SetAttribute((Connection_List != null ? Connection_List[Connection_Selection].XML_Friendly_Name : "") + "sRColor", cSelectedColor[Connection_Selection].R.ToString(), "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings", false);
                        SessionHandler.GetSessionHandler().SetAttribute((Connection_List != null ? Connection_List[Connection_Selection].XML_Friendly_Name : "") + "sGColor", cSelectedColor[Connection_Selection].G.ToString(), "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings", false);
                        SessionHandler.GetSessionHandler().SetAttribute((Connection_List != null ? Connection_List[Connection_Selection].XML_Friendly_Name : "") + "sBColor", cSelectedColor[Connection_Selection].B.ToString(), "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings", false);
                        // Set after the writes. If the matte was off, the callback persists true
                        // and sends with IsPicking already false; if it was on, nothing changes
                        // here.
                        LiveMatteEnable = true;
                        break;
                    case "Enable":
                        SessionHandler.GetSessionHandler().SetAttribute((Connection_List != null ? Connection_List[Connection_Selection].XML_Friendly_Name : "") + "LiveMatteEnable", cEnabled[Connection_Selection].ToString(), "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings", false);
                        break;
                    case "Sat_Tolerance_value":
						SessionHandler.GetSessionHandler().SetAttribute((Connection_List != null ? Connection_List[Connection_Selection].XML_Friendly_Name : "") + "MatteTolerance", cMatteTol_C[Connection_Selection].ToString(), "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings", false);
                        break;
                    case "Lum_Tolerance_value":
                        SessionHandler.GetSessionHandler().SetAttribute((Connection_List != null ? Connection_List[Connection_Selection].XML_Friendly_Name : "") + "MatteTolerance_Y", cMatteTol_Y[Connection_Selection].ToString(), "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings", false);
                        break;
					case "Hue_Tolerance_Value":
					    // This control name stores the matte smoothness slot.
					    SessionHandler.GetSessionHandler().SetAttribute((Connection_List != null ? Connection_List[Connection_Selection].XML_Friendly_Name : "") + "MatteSmoothness", cMatteSmooth[Connection_Selection].ToString(), "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings", false);
                        break;
					// The control names ending in 1 store the spill tolerance and spill smoothness
					// slots.
					case "Sat_Tolerance_value1":
                        SessionHandler.GetSessionHandler().SetAttribute((Connection_List != null ? Connection_List[Connection_Selection].XML_Friendly_Name : "") + "SpillTolerance", cSpillTol[Connection_Selection].ToString(), "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings", false);
                        break;
					case "Hue_Tolerance_Value1":
                        SessionHandler.GetSessionHandler().SetAttribute((Connection_List != null ? Connection_List[Connection_Selection].XML_Friendly_Name : "") + "SpillSmoothness", cSpillSmooth[Connection_Selection].ToString(), "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings", false);
                        break;
                    default:
                        break;
                }
            }
            PreviewMode = "none";  
        }

        /// <summary>
        /// Resets the key color and the matte and spill values of the current connection, leaving
        /// the crop and enable flags as they are. It sends once, then writes those values and the
        /// enable flag to the session.
        /// </summary>
        private void RestoreGarbageMatteDefaults(object sender, RoutedEventArgs e)
        {
            // Silencing makes the six property sets produce a single send at the end instead of
            // one each.
            m_RadioSilence = true;
            SelectedColor = DefColor;
            MatteTolerance = DefMatteTolerance;
            MatteTolerance_Y = DefMatteTolerance_Y;
            MatteSmoothness = DefMatteSmoothness;
            SpillTolerance = DefSpillTolerance;
            SpillSmoothness = DefSpillSmoothness;
            m_RadioSilence = false;
            send_livematte_xml();
			// These writes run whether or not each value changed. Values that were already at
			// their defaults, whose callbacks did not run, are stored too.
			SessionHandler.GetSessionHandler().SetAttribute((Connection_List != null ? Connection_List[Connection_Selection].XML_Friendly_Name : "") + "LiveMatteEnable", cEnabled[Connection_Selection].ToString(), "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings", false);
            SessionHandler.GetSessionHandler().SetAttribute((Connection_List != null ? Connection_List[Connection_Selection].XML_Friendly_Name : "") + "sRColor", cSelectedColor[Connection_Selection].R.ToString(), "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings", false);
            SessionHandler.GetSessionHandler().SetAttribute((Connection_List != null ? Connection_List[Connection_Selection].XML_Friendly_Name : "") + "sGColor", cSelectedColor[Connection_Selection].G.ToString(), "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings", false);
            SessionHandler.GetSessionHandler().SetAttribute((Connection_List != null ? Connection_List[Connection_Selection].XML_Friendly_Name : "") + "sBColor", cSelectedColor[Connection_Selection].B.ToString(), "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings", false);
            SessionHandler.GetSessionHandler().SetAttribute((Connection_List != null ? Connection_List[Connection_Selection].XML_Friendly_Name : "") + "MatteTolerance", cMatteTol_C[Connection_Selection].ToString(), "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings", false);
            SessionHandler.GetSessionHandler().SetAttribute((Connection_List != null ? Connection_List[Connection_Selection].XML_Friendly_Name : "") + "MatteTolerance_Y", cMatteTol_Y[Connection_Selection].ToString(), "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings", false);
            SessionHandler.GetSessionHandler().SetAttribute((Connection_List != null ? Connection_List[Connection_Selection].XML_Friendly_Name : "") + "MatteSmoothness", cMatteSmooth[Connection_Selection].ToString(), "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings", false);
            SessionHandler.GetSessionHandler().SetAttribute((Connection_List != null ? Connection_List[Connection_Selection].XML_Friendly_Name : "") + "SpillTolerance", cSpillTol[Connection_Selection].ToString(), "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings", false);
            SessionHandler.GetSessionHandler().SetAttribute((Connection_List != null ? Connection_List[Connection_Selection].XML_Friendly_Name : "") + "SpillSmoothness", cSpillSmooth[Connection_Selection].ToString(), "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings", false);
        }

        /// <summary>
        /// Same pattern for the crop: disable it, zero all four edges, send once, then persist the
        /// flag and edges for the current connection.
        /// </summary>
        private void RestoreCropDefaults(object sender, RoutedEventArgs e)
        {
            // Silenced for the same reason as in RestoreGarbageMatteDefaults: five property sets,
            // one send.
            m_RadioSilence = true;
            CropEnable = false;
            GarbageTop = 0.0;
            GarbageRight = 0.0;
            GarbageLeft = 0.0;
            GarbageBottom = 0.0;
            m_RadioSilence = false;
            send_livematte_xml();
            SessionHandler.GetSessionHandler().SetAttribute((Connection_List != null ? Connection_List[Connection_Selection].XML_Friendly_Name : "") + "CropEnable", cCropEnabled[Connection_Selection].ToString(), "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings", false);
            SessionHandler.GetSessionHandler().SetAttribute((Connection_List != null ? Connection_List[Connection_Selection].XML_Friendly_Name : "") + "GarbageLeft", cGLeft[Connection_Selection].ToString(), "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings", false);
            SessionHandler.GetSessionHandler().SetAttribute((Connection_List != null ? Connection_List[Connection_Selection].XML_Friendly_Name : "") + "GarbageRight", cGRight[Connection_Selection].ToString(), "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings", false);
            SessionHandler.GetSessionHandler().SetAttribute((Connection_List != null ? Connection_List[Connection_Selection].XML_Friendly_Name : "") + "GarbageTop", cGTop[Connection_Selection].ToString(), "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings", false);
            SessionHandler.GetSessionHandler().SetAttribute((Connection_List != null ? Connection_List[Connection_Selection].XML_Friendly_Name : "") + "GarbageBottom", cGBottom[Connection_Selection].ToString(), "LiveMatte_FrameServer" + FrameServer.ToString() + "_Settings", false);
        }

        /// <summary>
        /// Brings the shared XML tree up to date with the current properties and, when sending is
        /// allowed, queues its serialized text for a pool thread. It does nothing when FrameServer
        /// is negative, while m_RadioSilence is set, or before init(true) has marked the session
        /// loaded.
        /// </summary>
        private void send_livematte_xml()
        {
            if (FrameServer > -1)
            {
                if (!m_RadioSilence && m_SessionLoaded)
                {
                    string act_as_alpha_for_input = "";
                    // For the retro all-channels format, the input acts as alpha for the input
                    // numbered one below it. Example: FrameServer 5 sends
                    // act_as_alpha_for_input="4"; any other format sends an empty string.
                    if (Connection_List != null && Connection_Selection < Connection_List.Count
                        && Connection_List[Connection_Selection].m_format_type == FormatType.f_RetroAllChannels)
                    {
                        act_as_alpha_for_input = (FrameServer - 1).ToString();
                    }
					// The input number is refreshed on every send because FrameServer may have
					// changed since construction.
					xeSwitcherUpdate.Element("inputs").Element("physical_input").SetAttributeValue("physical_input_number", FrameServer);
					xeSwitcherUpdate.Element("inputs").Element("physical_input").SetAttributeValue("act_as_alpha_for_input", act_as_alpha_for_input);
                    xeLiveMatteState.AddAnnotation(act_as_alpha_for_input);
                    // With the matte off, its parameter attributes keep their last values; only
                    // the enabled attribute set below reports that it is off.
                    if (LiveMatteEnable)
                    {
						// Color channels are scaled from bytes to fractions: 0 gives 0 and 255
						// gives 1.0, so a red of 84 is sent as about 0.329.
						colorelm.SetAttributeValue("red", SelectedColor.R * 0.00392156862745098);
                        colorelm.SetAttributeValue("green", SelectedColor.G * 0.00392156862745098);
                        colorelm.SetAttributeValue("blue", SelectedColor.B * 0.00392156862745098);
                        spillelm.SetAttributeValue("tolerance", SpillTolerance);
                        spillelm.SetAttributeValue("smoothness", SpillSmoothness);
						xeLiveMatteState.SetAttributeValue("tolerance_c", MatteTolerance);
						xeLiveMatteState.SetAttributeValue("tolerance_y", MatteTolerance_Y);
						xeLiveMatteState.SetAttributeValue("smoothness", MatteSmoothness);
                    }
                    // With crop off, all four edges are sent as "0.00", while the stored edge
                    // values stay in the slots until crop is turned back on.
                    if (CropEnable)
                    {
						xeCropState.SetAttributeValue("top", GarbageTop);
                        xeCropState.SetAttributeValue("bottom", GarbageBottom);
                        xeCropState.SetAttributeValue("right", GarbageRight);
                        xeCropState.SetAttributeValue("left", GarbageLeft);
                    }
                    else
                    {
                        xeCropState.SetAttributeValue("top", "0.00");
                        xeCropState.SetAttributeValue("bottom", "0.00");
                        xeCropState.SetAttributeValue("right", "0.00");
                        xeCropState.SetAttributeValue("left", "0.00");
                    }// the effect enable flag
                    // During eyedropper picking, the matte is reported as disabled regardless of
                    // LiveMatteEnable.
                    bool enabled = !IsPicking&&LiveMatteEnable;
                    xeLiveMatteState.SetAttributeValue("enabled", enabled);
                    if (SendXMLReady)
                    {
						// The message text is captured here on the UI thread. Later edits to the
						// shared elements therefore cannot change a send that is already queued.
						// Messages go out one at a time in the order they were queued here.
						lock (m_pendingCommands)
						{
							m_pendingCommands.Enqueue(xeSwitcherUpdate.ToString());
						}
						// One work item is queued per message, so the number of dequeues matches
						// the number of enqueues. The message a worker sends does not depend on
						// which work item it runs.
						System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(TryToSendCommand), null);
                    }
                }
            }
        }
        
        /// <summary>
        /// Runs on a pool thread. The message to send is taken from the queue, not from the
        /// argument.
        /// </summary>
        private void TryToSendCommand(object cmd)
        {
            lock (m_sendLock)
            {
                string next;
                lock (m_pendingCommands)
                {
                    // Takes the oldest queued message. Each work item removes exactly one entry
                    // after its own entry was enqueued, so the queue holds at least one entry
                    // here.
                    next = m_pendingCommands.Dequeue();
                }
                using (FrameWork.Communication3.CLR.Xml xml = new FrameWork.Communication3.CLR.Xml(next))
                {
                    bool result = false;
                    // Sending is retried immediately until Send reports success, with m_sendLock
                    // held, so later messages wait behind this one.
                    while (result == false)
                    {
                        result = xml.Send(m_output_server);
                    }

                    // After a successful send, the thread pauses 10 ms while still holding
                    // m_sendLock, which spaces consecutive messages by at least that much.
                    System.Threading.Thread.Sleep(10);
                }
            }
        }
    }
}
