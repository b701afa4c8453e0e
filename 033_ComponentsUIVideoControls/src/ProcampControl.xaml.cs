/*
 * A WPF panel for proc-amp and colour-balance settings (brightness, contrast, saturation, hue, U/V
 * gain, U/V offset and a Y colour swatch) for one video input or output. Each setting is a
 * dependency property, and each also has a per-connection slot in parallel collections indexed by
 * Connection_Selection. Every property change goes through Properties_Changed. That handler
 * updates the slot, writes the value to the session handler unless a mouse drag is in progress,
 * and sends the state as XML. OnLoaded must run init first: until then m_SessionLoaded is false
 * and SendProcampXml sends nothing. CreateProcampState builds the XML shape for the current output
 * or input mode, and SendProcampXml routes it to the hardware or switcher server.
 */
using System;
using System.Text;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Components.UI.Styles;
using Components.UI.Controls;
using Components.UI.Config;

namespace Components.UI.VideoControls
{
	public partial class ProcampControl : UserControl
	{
		public const string DBGNAME = "UIProcamp";

		/// <summary>
		/// These defaults are the neutral settings. CreateProcampState also sends these same
		/// numbers whenever the procamp is off or the control is disabled.
		/// </summary>
		public const double c_DEF_Brightness = 0.0;
		public const double c_DEF_Contrast = 1.0;
		public const double c_DEF_Saturation = 1.0;
		public const double c_DEF_Hue = 0.0;
		public const double c_DEF_U_Gain = 1.0;
		public const double c_DEF_U_Offset = 0.0;
		public const double c_DEF_V_Gain = 1.0;
		public const double c_DEF_V_Offset = 0.0;
		/// <summary>
		/// The Y colour is a swatch whose R, G and B bytes ProcessUVOffset and OnEyeDropperMouseUp
		/// treat as Y, U and V. At 50/255 ≈ 0.196 per channel with zero U/V offsets, it maps back
		/// to itself through ProcessUVOffset.
		/// </summary>
		public static readonly Color c_DEF_Y_Color = Color.FromRgb(50, 50, 50);
		#region dependency member constants

		/// <summary>
		/// SendProcampXml picks one of these two destinations from ToHardware.
		/// </summary>
		private const string c_output_server = "switcher:command";
		private const string c_HW_Input_server = "hd_input:command";

		public static readonly DependencyProperty FrameServerProperty;
		public static readonly DependencyProperty IsOutputProperty;
		public static readonly DependencyProperty ToHardwareProperty;

		public static readonly DependencyProperty OutputTypeProperty;
		public static readonly DependencyProperty OutputNumberProperty;

		public static readonly DependencyProperty ProcampEnableProperty;
		public static readonly DependencyProperty SaturationProperty;
		public static readonly DependencyProperty HueProperty;
		public static readonly DependencyProperty BrightnessProperty;
		public static readonly DependencyProperty ContrastProperty;
		public static readonly DependencyProperty UgainProperty;
		public static readonly DependencyProperty VgainProperty;
		public static readonly DependencyProperty UoffsetProperty;
		public static readonly DependencyProperty VoffsetProperty;
		public static readonly DependencyProperty YColorProperty;
		/// <summary>
		/// Connection_Selection indexes every m_cXxx collection and also indexes Connection_List.
		/// Its getter returns 0 when the per-connection feature is off.
		/// </summary>
		public static readonly DependencyProperty Connection_SelectionProperty;
		public static readonly DependencyProperty Connection_ListProperty;

		/// <summary>
		/// These are parallel lists with one slot per connection, all indexed by
		/// Connection_Selection. The constructor, ResizeConnectionList and init grow them together,
		/// so a shorter list would throw on indexing.
		/// </summary>
		private Collection<bool> m_cEnabled;
		private Collection<double> m_cSaturation;
		private Collection<double> m_cHue;
		private Collection<double> m_cBrightness;
		private Collection<double> m_cContrast;
		private Collection<double> m_cUgain;
		private Collection<double> m_cVgain;
		private Collection<double> m_cUoff;
		private Collection<double> m_cVoff;
		private Collection<Color> m_cYColor;


		// XML
		private XElement m_XE_ProcampState;
		#endregion

		/// <summary>
		/// This flag is set only by init(true), which is reached from OnLoaded. Until then
		/// SendProcampXml returns without sending.
		/// </summary>
		private bool m_SessionLoaded = false;
		/// <summary>
		/// This gate is set from outside through SendXMLReady. It stops the final send even after
		/// the state has been rebuilt.
		/// </summary>
		private bool m_SendXmlReady = false;
		
		/// <summary>
		/// This flag is read once in the static constructor, so it is shared by every instance.
		/// When it is false, all settings live in slot 0.
		/// </summary>
		private static bool m_PerConnectionTypeProcAmpAndLiveMatte;


		/// <summary>
		/// This is the session storage prefix chosen in init. It stays null when no output type or
		/// input number matches, and then init loads nothing.
		/// </summary>
		private string m_ComponentName;
		/// <summary>
		/// This is the full session key for the selected connection, built by
		/// build_m_ComponentName_connectiontype. While it is empty, the mouse-up handlers skip
		/// their session writes.
		/// </summary>
		private string m_ComponentName_connectiontype;

		/// <summary>
		/// This flag is true while a slider or eyedropper is held. Properties_Changed then skips
		/// the session write, and the mouse-up handlers clear the flag and do the write.
		/// </summary>
		private bool m_lmb_is_down = false;
		/// <summary>
		/// This flag blocks only SendProcampXml. Property callbacks still update the collections
		/// and the session.
		/// </summary>
		private bool m_RadioSilence = false;
		/// <summary>
		/// This flag blocks the whole instance Properties_Changed handler. Collections are then
		/// updated only by the CLR setters, with no session writes, events or sends.
		/// </summary>
		private bool m_SuppressPropertiesChanged = false;

		#region ctor
		/// <summary>
		/// The constructor stops after InitializeComponent in the designer, so the collections stay
		/// null there.
		/// </summary>
		public ProcampControl()
		{
			this.InitializeComponent();

			if (DesignerProperties.GetIsInDesignMode(this))
				return;

			// set up initial collection lengths
			m_cEnabled = new Collection<bool>();
			m_cBrightness = new Collection<double>();
			m_cSaturation = new Collection<double>();
			m_cContrast = new Collection<double>();
			m_cHue = new Collection<double>();
			m_cUgain = new Collection<double>();
			m_cVgain = new Collection<double>();
			m_cUoff = new Collection<double>();
			m_cVoff = new Collection<double>();
			m_cYColor = new Collection<Color>();

			// Connection_List normally has no value yet at construction, so each list usually
			// starts with a single default slot.
			int max_index = 1;
			
			if(m_PerConnectionTypeProcAmpAndLiveMatte && Connection_List != null)
				max_index = Connection_List.Count;

			for (int i = 0; i < max_index; i++)
			{
				m_cEnabled.Add(false);
				m_cBrightness.Add(c_DEF_Brightness);
				m_cContrast.Add(c_DEF_Contrast);
				m_cSaturation.Add(c_DEF_Saturation);
				m_cHue.Add(c_DEF_Hue);
				m_cUgain.Add(c_DEF_U_Gain);
				m_cUoff.Add(c_DEF_U_Offset);
				m_cVgain.Add(c_DEF_V_Gain);
				m_cVoff.Add(c_DEF_V_Offset);
				m_cYColor.Add(c_DEF_Y_Color);
			}
		}
		#endregion // ctor

		#region static initializer
		// static
		static ProcampControl()
		{
			// PropertyMetadata options
			m_PerConnectionTypeProcAmpAndLiveMatte = (0 == string.Compare( FrameWork.Versions.CLR.Access.Setting(@"/features/per_connection_type_procamp_and_livematte"), "true"));

			// Every property except Connection_List routes its changes through the static
			// Properties_Changed. WPF calls it only when the new value differs from the old one.
			FrameworkPropertyMetadata frame_server = new FrameworkPropertyMetadata(0, Properties_Changed);
            FrameServerProperty = DependencyProperty.Register("FrameServer", typeof(int), typeof(ProcampControl), frame_server);
			
			FrameworkPropertyMetadata procamp_enable = new FrameworkPropertyMetadata(false, Properties_Changed);
			ProcampEnableProperty = DependencyProperty.Register("ProcampEnable", typeof(bool), typeof(ProcampControl), procamp_enable);

			FrameworkPropertyMetadata saturation = new FrameworkPropertyMetadata(c_DEF_Saturation, Properties_Changed);
			SaturationProperty = DependencyProperty.Register("Saturation", typeof(double), typeof(ProcampControl), saturation);

			FrameworkPropertyMetadata hue = new FrameworkPropertyMetadata(c_DEF_Hue, Properties_Changed);
			HueProperty = DependencyProperty.Register("Hue", typeof(double), typeof(ProcampControl), hue);

			FrameworkPropertyMetadata brightness = new FrameworkPropertyMetadata(c_DEF_Brightness, Properties_Changed);
			BrightnessProperty = DependencyProperty.Register("Brightness", typeof(double), typeof(ProcampControl), brightness);

			FrameworkPropertyMetadata contrast = new FrameworkPropertyMetadata(c_DEF_Contrast, Properties_Changed);
			ContrastProperty = DependencyProperty.Register("Contrast", typeof(double), typeof(ProcampControl), contrast);

			FrameworkPropertyMetadata ugain = new FrameworkPropertyMetadata(c_DEF_U_Gain, Properties_Changed);
			UgainProperty = DependencyProperty.Register("Ugain", typeof(double), typeof(ProcampControl), ugain);

			FrameworkPropertyMetadata vgain = new FrameworkPropertyMetadata(c_DEF_V_Gain, Properties_Changed);
			VgainProperty = DependencyProperty.Register("Vgain", typeof(double), typeof(ProcampControl), vgain);

			FrameworkPropertyMetadata uoffset = new FrameworkPropertyMetadata(c_DEF_U_Offset, Properties_Changed);
			UoffsetProperty = DependencyProperty.Register("Uoffset", typeof(double), typeof(ProcampControl), uoffset);

			FrameworkPropertyMetadata voffset = new FrameworkPropertyMetadata(c_DEF_V_Offset, Properties_Changed);
			VoffsetProperty = DependencyProperty.Register("Voffset", typeof(double), typeof(ProcampControl), voffset);


			FrameworkPropertyMetadata output_type = new FrameworkPropertyMetadata("program", Properties_Changed);
			OutputTypeProperty = DependencyProperty.Register("OutputType", typeof (string), typeof (ProcampControl), output_type);

			FrameworkPropertyMetadata output_number = new FrameworkPropertyMetadata(-1, Properties_Changed);
			OutputNumberProperty = DependencyProperty.Register("OutputNumber", typeof (int), typeof (ProcampControl), output_number);

			FrameworkPropertyMetadata is_output = new FrameworkPropertyMetadata(false, Properties_Changed);
			IsOutputProperty = DependencyProperty.Register("IsOutput", typeof(bool), typeof(ProcampControl), is_output);

			FrameworkPropertyMetadata to_hardware = new FrameworkPropertyMetadata(false, Properties_Changed);
			ToHardwareProperty = DependencyProperty.Register("ToHardware", typeof (bool), typeof (ProcampControl), to_hardware);

			FrameworkPropertyMetadata connection_selection = new FrameworkPropertyMetadata(0, Properties_Changed);
			Connection_SelectionProperty = DependencyProperty.Register("Connection_Selection", typeof(int), typeof(ProcampControl), connection_selection);

			// Connection_List is registered with no change callback, so assigning a new list does
			// not reach Properties_Changed. ResizeConnectionList is called explicitly where the
			// list is copied.
			FrameworkPropertyMetadata connection_list = new FrameworkPropertyMetadata();
			Connection_ListProperty = DependencyProperty.Register("Connection_List", typeof(ObservableCollection<ConnectionFormat>), typeof(ProcampControl), connection_list);

			FrameworkPropertyMetadata y_color = new FrameworkPropertyMetadata( c_DEF_Y_Color, Properties_Changed);
			YColorProperty = DependencyProperty.Register("YColor", typeof(Color), typeof(ProcampControl), y_color);
		}

		#endregion  // static initializer

		#region event handling


		/// <summary>
		/// ProcampEnableChanged is raised only for ProcampEnable changes. ProcampPropertiesChanged
		/// is raised after every change handled by the instance Properties_Changed.
		/// </summary>
		public EventHandler ProcampEnableChanged;
		public EventHandler ProcampPropertiesChanged;

		#region ctor methods
		/// <summary>
		/// This loads the session values only once. Later loads do nothing because init(true) sets
		/// m_SessionLoaded.
		/// </summary>
		public void OnLoaded(object sender, EventArgs e)
		{
			if (!m_SessionLoaded)
				init(true);
		}
		#endregion // ctor methods

		#endregion // event handling


		#region properties

		/// <summary>
		/// This returns the last XML built by CreateProcampState. It is null until a layout pass or
		/// a send has built it.
		/// </summary>
		public XElement ProcampXml
		{
			get { return m_XE_ProcampState; }
		}

		#region ZennoNia Properties

		#region FrameServer
		[Category("ZennoNia"),
		Description("The Frame Server number this Procamp is attached to (input number)")]
		public int FrameServer
		{
			get { return (int)GetValue(FrameServerProperty); }
			set { SetValue(FrameServerProperty, value); }
		}
		#endregion // FrameServer

		#region IsOutput
		[Category("ZennoNia"),
		Description("Is this an Output procamp?")]
		public bool IsOutput
		{
			get { return (bool)GetValue(IsOutputProperty); }
			set { SetValue(IsOutputProperty, value); }
		}
		#endregion // IsOutput

		#region ToHardware
		[Category("ZennoNia"),
		Description("Does procamp send messages directly to hardware (e.g. 3play does)?")]
		public bool ToHardware
		{
			get { return (bool)GetValue(ToHardwareProperty); }
			set { SetValue(ToHardwareProperty, value); }
		}
		#endregion // ToHardware

		#region Connection List
		[Category("ZennoNia"),
		Description("Connection Type List Binding")]
		public ObservableCollection<ConnectionFormat> Connection_List
		{
			get { return (ObservableCollection<ConnectionFormat>)GetValue(Connection_ListProperty); }
			set { SetValue(Connection_ListProperty, value); }
		}
		#endregion // Connection List

		#region Which connection is selected
		/// <summary>
		/// The setter does nothing when the per-connection feature is off. When the feature is on,
		/// it also disables the whole control if the chosen connection has the KEYER format type.
		/// </summary>
		[Category("ZennoNia"),
		Description("Which connection is selected")]
		public int Connection_Selection
		{
			get { return (m_PerConnectionTypeProcAmpAndLiveMatte) ? (int)GetValue(Connection_SelectionProperty) : 0; }
			set 
			{
				if (m_PerConnectionTypeProcAmpAndLiveMatte)
				{
					SetValue(Connection_SelectionProperty, value);
					// With the list present, value must be a valid index into Connection_List.
					if (Connection_List != null && Connection_List[value].m_format_type == FormatType.KEYER)
						this.IsEnabled = false;
					else
						this.IsEnabled = true;
				}
			}
		}
		#endregion // Which connection is selected

		/// <summary>
		/// Only a false-to-true transition sends immediately. Setting true again, or setting false,
		/// just stores the flag.
		/// </summary>
		public bool SendXMLReady
		{
			get
			{
				return m_SendXmlReady;
			}
			set
			{
				bool old_xml_ready = m_SendXmlReady;
				m_SendXmlReady = value;
				if (!old_xml_ready & value == true)
				{
					SendProcampXml();
				}
			}
		}

		#region ProcampEnable
		/// <summary>
		/// Every settings setter below follows the same pattern. SetValue triggers
		/// Properties_Changed, which stores the value, persists it and sends XML. The setter then
		/// writes the same slot of the matching collection for the current Connection_Selection.
		/// </summary>
		[Category("ZennoNia"),
		Description("Duh")]
		public bool ProcampEnable
		{
			get { return (bool)GetValue(ProcampEnableProperty); }
			set 
			{ 
				SetValue(ProcampEnableProperty, value);
				m_cEnabled[Connection_Selection] = value;
			}
		}
		#endregion // ProcampEnable


		#region Saturation
		[Category("ZennoNia"),
		Description("Saturation")]
		public double Saturation
		{
			get { return (double)GetValue(SaturationProperty); }
			set 
			{
				SetValue(SaturationProperty, value);
				m_cSaturation[Connection_Selection] = value;
			}
		}
		#endregion // Saturation


		#region Hue
		[Category("ZennoNia"),
		Description("Hugh")]
		public double Hue
		{
			get { return (double)GetValue(HueProperty); }
			set
			{
				SetValue(HueProperty, value);
				m_cHue[Connection_Selection] = value;
			}
		}
		#endregion // Hue


		#region Brightness
		[Category("ZennoNia"),
		Description("Brightness")]
		public double Brightness
		{
			get { return (double)GetValue(BrightnessProperty); }
			set
			{
				SetValue(BrightnessProperty, value);
				m_cBrightness[Connection_Selection] = value;
			}
		}
		#endregion // Brightness


		#region U Gain
		[Category("ZennoNia"),
		Description("U Gain")]
		public double Ugain
		{
			get { return (double)GetValue(UgainProperty); }
			set
			{
				SetValue(UgainProperty, value);
				m_cUgain[Connection_Selection] = value;
			}
		}
		#endregion // U Gain


		#region V Gain
		[Category("ZennoNia"),
		Description("V Gain")]
		public double Vgain
		{
			get { return (double)GetValue(VgainProperty); }
			set
			{
				SetValue(VgainProperty, value);
				m_cVgain[Connection_Selection] = value;
			}
		}
		#endregion // V Gain


		#region U Offset
		[Category("ZennoNia"),
		Description("U offset")]
		public double Uoffset
		{
			get { return (double)GetValue(UoffsetProperty); }
			set
			{
				SetValue(UoffsetProperty, value);
				m_cUoff[Connection_Selection] = value;
			}
		}
		#endregion // U Offset


		#region V Offset
		[Category("ZennoNia"),
		Description("V offset")]
		public double Voffset
		{
			get { return (double)GetValue(VoffsetProperty); }
			set
			{
				SetValue(VoffsetProperty, value);
				m_cVoff[Connection_Selection] = value;
			}
		}
		#endregion // V Offset


		#region Y Color
		[Category("ZennoNia"),
		Description("Y Balance Color")]
		public Color YColor
		{
			get { return (Color)GetValue(YColorProperty); }
			set 
			{
				SetValue(YColorProperty, value);
				m_cYColor[Connection_Selection] = value;
			}
		}
		#endregion // YColor


		#region Contrast
		[Category("ZennoNia"),
		Description("Contrast")]
		public double Contrast
		{
			get { return (double)GetValue(ContrastProperty); }
			set
			{
				SetValue(ContrastProperty, value);
				m_cContrast[Connection_Selection] = value;
			}
		}
		#endregion // Contrast


		#region OutputType
		[Category("ZennoNia"),
		Description("If an output, then program or vga goes here.")]
		public string OutputType
		{
			get { return (string)GetValue(OutputTypeProperty); }
			set { SetValue(OutputTypeProperty, value); }
		}
		#endregion // OutputType


		#region OutputNumber
		[Category("ZennoNia"),
		Description("If OutputType is 'program', then 0 or 1 goes here.")]
		public int OutputNumber
		{
			get { return (int)GetValue(OutputNumberProperty); }
			set { SetValue(OutputNumberProperty, value); }
		}
		#endregion // OutputNumber
		#endregion // ZennoNia properties
		#endregion // properties

		#region public methods

		/// <summary>
		/// This copies another control's list, selection and settings into this one with the change
		/// handler suppressed. So nothing is written to the session, no events are raised and
		/// nothing is sent. The copied values go out with the next SendProcampXml. It returns early
		/// when the other control has no connection list.
		/// </summary>
		public void SyncToProcampControl(ProcampControl otherProcamp, bool copyLists)
		{
			if (otherProcamp.Connection_List == null)
				return;

			m_RadioSilence = true;
			m_SuppressPropertiesChanged = true;

			// The list reference itself is shared, not duplicated. ResizeConnectionList must run
			// before the selection is set so the collections have a slot at the new index.
			if (copyLists)
			{
				Connection_List = otherProcamp.Connection_List;
				ResizeConnectionList();
				Connection_Selection = otherProcamp.Connection_Selection;
			}

			// Each setter stores its value in this control's slot for the selection just copied.
			ProcampEnable = otherProcamp.ProcampEnable;
			Saturation = otherProcamp.Saturation;
			Hue = otherProcamp.Hue;
			Brightness = otherProcamp.Brightness;
			Ugain = otherProcamp.Ugain;
			Vgain = otherProcamp.Vgain;
			Uoffset = otherProcamp.Uoffset;
			Voffset = otherProcamp.Voffset;
			YColor = otherProcamp.YColor;
			Contrast = otherProcamp.Contrast;

			// Both flags are reset here, and nothing restores an earlier value. Nesting this call
			// inside another silenced block would end that block's silence early.
			m_RadioSilence = false;
			m_SuppressPropertiesChanged = false;
		}
		#region Send procamp XML
		/// <summary>
		/// This rebuilds m_XE_ProcampState before deciding whether to send. So ProcampXml stays
		/// current even when the SendXMLReady gate blocks the send.
		/// </summary>
		public void SendProcampXml()
		{
			if (m_RadioSilence || !m_SessionLoaded)
				return;

			CreateProcampState();

			// The send happens only when SendXMLReady is true and a state element exists.
			if (SendXMLReady && (m_XE_ProcampState != null) && ((object)m_XE_ProcampState != (object)XElement.EmptySequence))
			{
				FrameWork.Communication3.CLR.Xml xml_doc = new FrameWork.Communication3.CLR.Xml(m_XE_ProcampState.ToString());
				// The whole element is serialised as text and sent to the hardware input server or
				// to the switcher server.
				if (ToHardware)
					xml_doc.Send(c_HW_Input_server);
				else
					xml_doc.Send(c_output_server);
			}
		}
		#endregion // Send?
		#endregion // public methods

		#region private methods

		/// <summary>
		/// This builds the state lazily on the first layout pass, so ProcampXml has content before
		/// any send.
		/// </summary>
		private void OnLayoutUpdated(object sender, EventArgs e)
		{
			if (m_XE_ProcampState == null)
				CreateProcampState();
		}

		/// <summary>
		/// This only grows the lists, to Connection_List.Count or to at least one slot. It never
		/// shrinks them, so slots for connections no longer listed keep their values.
		/// </summary>
		private void ResizeConnectionList()
		{
			int new_max = 1;
			if (Connection_List != null && Connection_List.Count != 0)
				new_max = Connection_List.Count;
			// All ten lists grow in step, so their lengths stay equal as long as they started
			// equal.
			while (m_cEnabled.Count() < new_max)
			{
				m_cEnabled.Add(false);
				m_cBrightness.Add(c_DEF_Brightness);
				m_cContrast.Add(c_DEF_Contrast);
				m_cSaturation.Add(c_DEF_Saturation);
				m_cHue.Add(c_DEF_Hue);
				m_cUgain.Add(c_DEF_U_Gain);
				m_cUoff.Add(c_DEF_U_Offset);
				m_cVgain.Add(c_DEF_V_Gain);
				m_cVoff.Add(c_DEF_V_Offset);
				m_cYColor.Add(c_DEF_Y_Color);
			}			
		}
		#region Session Init
		/// <summary>
		/// This loads every connection's settings from the session into the collections. It then
		/// pushes the selected slot into the properties, and when sendMessage is true it marks the
		/// session loaded and sends. The FrameServer change path calls it with false under radio
		/// silence, so switching inputs reloads values without sending.
		/// </summary>
		private void init(bool sendMessage)
		{
			if (DesignerProperties.GetIsInDesignMode(this))
				return;

			// The Y balance panel is hidden unless the feature setting is exactly "true".
			if (!(FrameWork.Versions.CLR.Access.Setting(@"/features/y_balance").Equals(@"true")))
				Y_Balance.Visibility = Visibility.Collapsed;

			//Build a unique identifying name for component in session storage.
			if (IsOutput && OutputType == "program")
				m_ComponentName = "Program_Out_Procamp_Settings";
			else if (IsOutput && OutputType == "vga")
				m_ComponentName = "VGA_Out_Procamp_Settings";
            else if (IsOutput && OutputType == "main")
                m_ComponentName = "Main_Out_Procamp_Settings";
            else if (IsOutput && OutputType == "preview")
                m_ComponentName = "Preview_Out_Procamp_Settings";
            else if ((!IsOutput) && (FrameServer > -1))
                m_ComponentName = "Input_" + FrameServer.ToString() + "_Procamp_Settings";

			// Output types other than the four listed, or an input with FrameServer of -1, leave
			// the name unset. In that case nothing below runs and m_SessionLoaded stays false.
			if (!string.IsNullOrEmpty(m_ComponentName))
			{
				int tot_connections = 1;

				// With the feature off, only slot 0 is loaded, even if a list is present.
				if(m_PerConnectionTypeProcAmpAndLiveMatte && Connection_List != null)
				{
					tot_connections = Connection_List.Count;

					// If the list changed size before ResizeConnectionList could run, the nine
					// numeric and flag lists are cleared and rebuilt at defaults. For example, a
					// list of 3 with one slot each gives three default slots before the session
					// values are read.
					if(m_cEnabled.Count != Math.Max(1, Connection_List.Count))
					{
						//fail due to resize event not firing before now.
						m_cEnabled.Clear();
						m_cBrightness.Clear();
						m_cContrast.Clear();
						m_cSaturation.Clear();
						m_cHue.Clear();
						m_cUgain.Clear();
						m_cVgain.Clear();
						m_cUoff.Clear();
						m_cVoff.Clear();

						for(int i=0; i < Math.Max(1, Connection_List.Count); i++)
						{
							m_cEnabled.Add(false);
							m_cBrightness.Add(c_DEF_Brightness);
							m_cContrast.Add(c_DEF_Contrast);
							m_cSaturation.Add(c_DEF_Saturation);
							m_cHue.Add(c_DEF_Hue);
							m_cUgain.Add(c_DEF_U_Gain);
							m_cVgain.Add(c_DEF_V_Gain);
							m_cUoff.Add(c_DEF_U_Offset);
							m_cVoff.Add(c_DEF_V_Offset);
							m_cYColor.Add(c_DEF_Y_Color);
						}
					}
				}

				//isolated [i] values pulled from/and sent to session handler
				for(int i=0; i < tot_connections; i++)
				{
					// Connections with no friendly name are skipped. Their slots keep whatever
					// values they already had, and the session key is not rebuilt for them.
					if(Connection_List != null)
					{
						if(string.IsNullOrEmpty(Connection_List[i].Friendly_Name))
						{
							continue; //skip anything that doesn't have a friendlyname, it won't be used
						}					
					}

					// This gives a key such as "Input_3_Procamp_Settings_SDI_1_2" for input 3 and
					// a connection friendly-named "SDI 1/2".
					build_m_ComponentName_connectiontype(i);

					//running defaults
					m_cUgain[i] = c_DEF_U_Gain;
					// Each value is reset to its default first and replaced only when the stored
					// attribute parses. A missing or malformed entry therefore falls back to the
					// default instead of keeping the old value.
					double temp = 0.0;
					if(Double.TryParse(SessionHandler.GetSessionHandler().GetAttribute("Ugain", m_ComponentName_connectiontype), out temp))
						m_cUgain[i] = temp;
					m_cVgain[i] = c_DEF_V_Gain;
					if(Double.TryParse(SessionHandler.GetSessionHandler().GetAttribute("Vgain", m_ComponentName_connectiontype), out temp))
						m_cVgain[i] = temp;
					m_cSaturation[i] = c_DEF_Saturation;
					if(Double.TryParse(SessionHandler.GetSessionHandler().GetAttribute("Saturation", m_ComponentName_connectiontype), out temp))
						m_cSaturation[i] = temp;
					m_cUoff[i] = c_DEF_U_Offset;
					if(Double.TryParse(SessionHandler.GetSessionHandler().GetAttribute("Uoffset", m_ComponentName_connectiontype), out temp))
						m_cUoff[i] = temp;
					m_cVoff[i] = c_DEF_V_Offset;
					if(Double.TryParse(SessionHandler.GetSessionHandler().GetAttribute("Voffset", m_ComponentName_connectiontype), out temp))
						m_cVoff[i] = temp;
					m_cHue[i] = c_DEF_Hue;
					if(Double.TryParse(SessionHandler.GetSessionHandler().GetAttribute("Hue", m_ComponentName_connectiontype), out temp))
						m_cHue[i] = temp;
					m_cBrightness[i] = c_DEF_Brightness;
					if(Double.TryParse(SessionHandler.GetSessionHandler().GetAttribute("Brightness", m_ComponentName_connectiontype), out temp))
						m_cBrightness[i] = temp;
					m_cContrast[i] = c_DEF_Contrast;
					if(Double.TryParse(SessionHandler.GetSessionHandler().GetAttribute("Contrast", m_ComponentName_connectiontype), out temp))
						m_cContrast[i] = temp;
					bool bTemp = false;
					m_cEnabled[i] = false;
					if(bool.TryParse(SessionHandler.GetSessionHandler().GetAttribute("ProcampEnable", m_ComponentName_connectiontype), out bTemp))
						m_cEnabled[i] = bTemp;
				}
				
				
				//set current m_cXxx and update controls to match
				int outer_sel = Connection_Selection;
				// After the loop, the key belongs to the last connection processed. With more than
				// one connection it is rebuilt for the selected one, so mouse-up writes go to the
				// right key.
				if (Connection_List != null)
				{
					if (Connection_List.Count > 1)
					{
						build_m_ComponentName_connectiontype(outer_sel);
					}
				}

				//set current settings
				ProcampEnable = m_cEnabled[outer_sel];
				// Each assignment runs Properties_Changed. m_SessionLoaded is still false here, so
				// those calls write values back to the session but cannot send.
				Saturation = m_cSaturation[outer_sel];
				Brightness = m_cBrightness[outer_sel];
				Contrast = m_cContrast[outer_sel];
				Hue = m_cHue[outer_sel];
				Ugain = m_cUgain[outer_sel];
				Vgain = m_cVgain[outer_sel];
				Uoffset = m_cUoff[outer_sel];
				Voffset = m_cVoff[outer_sel];
				YColor = m_cYColor[outer_sel];

				// 500 for pc input
				// 200 for hardware input
				if (!IsOutput)
					Sat_Input1.Maximum = (ToHardware) ? 200.0 : 500.0;

				// tell the world it's time to send bar messages.
				if (sendMessage)
				{
					// this is so it doesn't keep sending
					m_SessionLoaded = true;
					SendProcampXml();
				}
			}
		}
		#endregion

		#region Dependency prop changes

		/// <summary>
		/// This is the central reaction to a setting change. It stores the new value in the
		/// selected slot and writes it to the session unless a drag is in progress. It then raises
		/// ProcampPropertiesChanged and tries to send the whole state. Because it runs on every
		/// change, setting N properties in a row tries N sends unless m_RadioSilence is set.
		/// </summary>
		private void Properties_Changed(DependencyPropertyChangedEventArgs e)
		{
			// SyncToProcampControl sets this flag so its bulk copy skips session writes, events
			// and sends.
			if (m_SuppressPropertiesChanged)
				return;

			if (e.Property.Equals(ProcampEnableProperty))
			{
				bool check = (bool)e.NewValue;
				m_cEnabled[Connection_Selection] = check;
				// The enable state is always persisted at once, with no drag check. Calling
				// OnEnableMouseUp also clears m_lmb_is_down.
				OnEnableMouseUp(this, new System.Windows.Input.MouseButtonEventArgs(System.Windows.Input.Mouse.PrimaryDevice, 0, System.Windows.Input.MouseButton.Left));
				if (ProcampEnableChanged != null)
					ProcampEnableChanged(this, EventArgs.Empty);
			}
			else if (e.Property.Equals(BrightnessProperty))
			{
				// The value is round-tripped through a string to get a double. If parsing fails,
				// the slot is left unchanged.
				double val = 1.0;
				if (Double.TryParse(e.NewValue.ToString(), out val))
				{
					m_cBrightness[Connection_Selection] = val;
				}
				// While a slider is held, only the collection and the XML are updated. The session
				// write waits for the mouse-up handler.
				if (!m_lmb_is_down)
					OnBrightnessMouseUp(this, new System.Windows.Input.MouseButtonEventArgs(System.Windows.Input.Mouse.PrimaryDevice, 0, System.Windows.Input.MouseButton.Left));
			}
			else if (e.Property.Equals(ContrastProperty))
			{
				double val = 1.0;
				if (Double.TryParse(e.NewValue.ToString(), out val))
				{
					m_cContrast[Connection_Selection] = val;
				}
				if (!m_lmb_is_down)
					OnContrastMouseUp(this, new System.Windows.Input.MouseButtonEventArgs(System.Windows.Input.Mouse.PrimaryDevice, 0, System.Windows.Input.MouseButton.Left));
			}
			else if (e.Property.Equals(SaturationProperty))
			{
				double val = 1.0;
				if (Double.TryParse(e.NewValue.ToString(), out val))
				{
					m_cSaturation[Connection_Selection] = val;
				}
				if (!m_lmb_is_down)
					OnSaturationMouseUp(this, new System.Windows.Input.MouseButtonEventArgs(System.Windows.Input.Mouse.PrimaryDevice, 0, System.Windows.Input.MouseButton.Left));
			}
			else if (e.Property.Equals(HueProperty))
			{
				double val = 1.0;
				if (Double.TryParse(e.NewValue.ToString(), out val))
				{
					m_cHue[Connection_Selection] = val;
				}
				if (!m_lmb_is_down)
					OnHueMouseUp(this, new System.Windows.Input.MouseButtonEventArgs(System.Windows.Input.Mouse.PrimaryDevice, 0, System.Windows.Input.MouseButton.Left));
			}
			else if (e.Property.Equals(UgainProperty))
			{
				double val = 1.0;
				if (Double.TryParse(e.NewValue.ToString(), out val))
				{
					m_cUgain[Connection_Selection] = val;
				}
				if (!m_lmb_is_down)
					OnUgainMouseUp(this, new System.Windows.Input.MouseButtonEventArgs(System.Windows.Input.Mouse.PrimaryDevice, 0, System.Windows.Input.MouseButton.Left));
			}
			else if (e.Property.Equals(VgainProperty))
			{
				double val = 1.0;
				if (Double.TryParse(e.NewValue.ToString(), out val))
				{
					m_cVgain[Connection_Selection] = val;
				}
				if (!m_lmb_is_down)
					OnVgainMouseUp(this, new System.Windows.Input.MouseButtonEventArgs(System.Windows.Input.Mouse.PrimaryDevice, 0, System.Windows.Input.MouseButton.Left));
			}
			else if (e.Property.Equals(UoffsetProperty))
			{
				double val = 1.0;
				if (Double.TryParse(e.NewValue.ToString(), out val))
				{
					m_cUoff[Connection_Selection] = val;
				}
				// A U or V offset change recomputes the Y colour swatch. That change comes back
				// through this handler as a YColor change, with its own event and send attempt.
				ProcessUVOffset();
				if (!m_lmb_is_down)
					OnUoffMouseUp(this, new System.Windows.Input.MouseButtonEventArgs(System.Windows.Input.Mouse.PrimaryDevice, 0, System.Windows.Input.MouseButton.Left));
			}
			else if (e.Property.Equals(VoffsetProperty))
			{
				double val = 1.0;
				if (Double.TryParse(e.NewValue.ToString(), out val))
				{
					m_cVoff[Connection_Selection] = val;
				}
				ProcessUVOffset();
				if (!m_lmb_is_down)
					OnVoffMouseUp(this, new System.Windows.Input.MouseButtonEventArgs(System.Windows.Input.Mouse.PrimaryDevice, 0, System.Windows.Input.MouseButton.Left));
			}
			else if (e.Property.Equals(YColorProperty))
			{
				// The colour is stored per connection but not written to the session and not
				// included in the XML.
				Color color = (Color)e.NewValue;
				m_cYColor[Connection_Selection] = color;
			}
			else if (e.Property.Equals(Connection_SelectionProperty))
			{
				// The lists are grown first so that indexing with the new selection cannot go past
				// their end.
				ResizeConnectionList();

				if(m_PerConnectionTypeProcAmpAndLiveMatte && Connection_List != null)
				{
					// Switching connections rebuilds the session key and then loads that
					// connection's stored slot into every property. Each of those assignments
					// comes back through this handler, writing to the session under the new key
					// and trying a send.
					build_m_ComponentName_connectiontype(Connection_Selection);

					//set current settings
					ProcampEnable = m_cEnabled[Connection_Selection];
					Saturation = m_cSaturation[Connection_Selection];
					Brightness = m_cBrightness[Connection_Selection];
					Contrast = m_cContrast[Connection_Selection];
					Hue = m_cHue[Connection_Selection];
					Ugain = m_cUgain[Connection_Selection];
					Vgain = m_cVgain[Connection_Selection];
					Uoffset = m_cUoff[Connection_Selection];
					Voffset = m_cVoff[Connection_Selection];
					YColor = m_cYColor[Connection_Selection];
					// A KEYER connection disables the control. CreateProcampState then sends
					// neutral values for it.
					if (Connection_List[Connection_Selection].m_format_type == FormatType.KEYER)
						this.IsEnabled = false;
					else
						this.IsEnabled = true;
				}
			}
			else if (e.Property.Equals(Connection_ListProperty))
			{
				ResizeConnectionList();
			}

			// FrameServer changes never reach this point, because the static handler sends them to
			// init instead.
			if (ProcampPropertiesChanged != null)
				ProcampPropertiesChanged(this, EventArgs.Empty);
			
			SendProcampXml();
		}

		/// <summary>
		/// This is the WPF property-changed callback shared by the registered properties. A
		/// FrameServer change reloads the session under the new input's name with sends blocked.
		/// Every other property goes to the instance handler.
		/// </summary>
		private static void Properties_Changed(object sender, DependencyPropertyChangedEventArgs e)
		{
			// sender is the object in which a dependency property was changed.
			ProcampControl ctl = (ProcampControl)sender;

			// m_RadioSilence is cleared after init, even if it was set before this call.
			if (ctl != null && e.Property == FrameServerProperty)
			{
				ctl.m_RadioSilence = true;
				ctl.init(false);
				ctl.m_RadioSilence = false;
			}
			else
				ctl.Properties_Changed(e);
		}
		#endregion // Dependency prop changes

		/// Determine which connection type is currently selected and set
		/// the appropriate data type values to whatever the settings are.
		/// Transposes session.info key value from SHORT-NAMES to FRIENDLY-NAMES 
		private void build_m_ComponentName_connectiontype(int which_connection)
		{
			// The key is the component name, followed for a listed connection by "_" and its
			// friendly name. StringBuilder.Replace acts on the whole buffer, so the characters
			// space, comma, colon, slash and both parentheses in the name all become underscores.
			StringBuilder str = new StringBuilder(64);
			str.Append(m_ComponentName);

			if(Connection_List != null)
			{
				ConnectionFormat thisconnection = Connection_List[which_connection];
				str.Append("_").Append(thisconnection.Friendly_Name).Replace(" ","_").Replace(",","_").Replace(":","_").Replace("/","_").Replace("(","_").Replace(")","_");
			}

			// Without a list, the key is just m_ComponentName, for example
			// "Program_Out_Procamp_Settings".
			m_ComponentName_connectiontype = str.ToString();

		}

		#region procamp control stuff
		/// <summary>
		/// Pressing a control marks a drag in progress, so slider changes skip session writes until
		/// the matching mouse-up handler runs.
		/// </summary>
		private void OnTSMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			FrameworkElement el = sender as FrameworkElement;
			if (el != null)
			{
				m_lmb_is_down = true;
				// Touching a control while the procamp is off switches it on. That goes through
				// Properties_Changed, which persists the enable state and sends XML with the live
				// values.
				if (!ProcampEnable)
				{
						ProcampEnable = true;
						OnEnableMouseUp(this, new System.Windows.Input.MouseButtonEventArgs(System.Windows.Input.Mouse.PrimaryDevice, 0, System.Windows.Input.MouseButton.Left));
				}
			}
		}

		/// <summary>
		/// While the eyedropper is held, the procamp is switched off, so the sent XML carries
		/// neutral values.
		/// </summary>
		private void OnEyeDropperMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			FrameworkElement el = sender as FrameworkElement;

			if (el != null)
			{
				m_lmb_is_down = true;
				ProcampEnable = false;
			}
		}

		/// <summary>
		/// This re-enables the procamp and turns the picked Y colour into U and V offsets. It reads
		/// the swatch's R, G and B as Y, U and V on a 0..1 scale, applies a linear transform
		/// centred on 0.502, and negates the result around 0.502. A grey of (50,50,50) gives dU ≈
		/// 0.5018 and dV = 0.502, so both offsets come out almost zero.
		/// </summary>
		private void OnEyeDropperMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			ProcampEnable = true;
			m_lmb_is_down = false;

			//convert Y Color to UV
			double Y = YColor.R / 255.0;
			double U = YColor.G / 255.0;
			double V = YColor.B / 255.0;

			// dUColor and dVColor are computed from the colour before either offset is set.
			// Setting Uoffset recomputes YColor through ProcessUVOffset, and that must not change
			// the V result.
			double dUColor = -0.101*Y - 0.339*U + 0.439*V + 0.502;
			double dVColor = 0.439*Y - 0.399*U - 0.040*V + 0.502;
			
			// The U offset is set under radio silence, so only the following Voffset change sends
			// an XML message, and it carries both new offsets.
			m_RadioSilence = true;
			Uoffset = -dUColor + 0.502;
			m_RadioSilence = false;
			Voffset = -dVColor + 0.502;
		}
		
		/// <summary>
		/// This recomputes the Y colour swatch from its current Y component and the U/V offsets. It
		/// forms a luma value from the swatch, treats an offset of 0 as the 0.502 midpoint,
		/// converts back to RGB, clamps each channel to 0..1 and writes YColor.
		/// </summary>
		void ProcessUVOffset()
		{
			//ASSUMPTION:
			//Fake uoffset and voffset offer 0.0 == (255 / 2) offset value
			//True U and V both use (255/2) as zero (since they're unsigned bytes)
			//Compute the YUV color to pass to user to display in RGB required.

			//get color values
			double cy = YColor.R / 255.0;
			double cu = YColor.G / 255.0;
			double cv = YColor.B / 255.0;

			//math stuff (lots of assumptions)
			double rY = 0.183 * cy + 0.614 * cu + 0.062 * cv + 0.0627;

			// The offsets are applied with a negated sign. For example, Uoffset of 0.1 gives rU =
			// 0.402, a chroma of -0.1 relative to the midpoint.
			double rU = 0.502 - Uoffset;
			double rV = 0.502 - Voffset;

			// With zero offsets, both chroma terms vanish, and each channel is just a scale of (rY
			// - 0.0627). For the default 0.196 grey, each channel comes out near 0.196, which is
			// about 50 as a byte. The byte cast truncates, so a channel can land one below.
			double dNewRed = 1.16414 * (rY - 0.0627) - 0.0011 * (rU - 0.502) + 1.7923 * (rV - 0.502);
			double dNewGreen = 1.1639 * (rY - 0.0627) - 0.2131 * (rU - 0.502) - 0.5342 * (rV - 0.502);
			double dNewBlue = 1.1666 * (rY - 0.0627) + 2.1131 * (rU - 0.502) - 0.0001 * (rV - 0.502);
			
			//checks
			if(dNewRed > 1.0) dNewRed = 1.0;
			// Clamping keeps the byte cast below within 0..255, since large offsets can push a
			// channel outside 0..1.
			if(dNewRed < 0.0) dNewRed = 0.0;
			if(dNewGreen > 1.0) dNewGreen = 1.0;
			if(dNewGreen < 0.0) dNewGreen = 0.0;
			if(dNewBlue > 1.0) dNewBlue = 1.0;
			if(dNewBlue < 0.0) dNewBlue = 0.0;

			//set the new YColor
			YColor = Color.FromRgb((byte)(dNewRed * 255), (byte)(dNewGreen * 255), (byte)(dNewBlue * 255));
		}

		/// <summary>
		/// Each mouse-up handler clears the drag flag and writes the selected slot's value to the
		/// session under the current key. Properties_Changed also calls these handlers after a
		/// change when no drag is in progress.
		/// </summary>
		private void OnBrightnessMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			m_lmb_is_down = false;

			if(!string.IsNullOrEmpty(m_ComponentName_connectiontype))
			SessionHandler.GetSessionHandler().SetAttribute("Brightness", m_cBrightness[Connection_Selection].ToString(), m_ComponentName_connectiontype, false);
		}
		private void OnContrastMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			m_lmb_is_down = false;
			if(!string.IsNullOrEmpty(m_ComponentName_connectiontype))
			SessionHandler.GetSessionHandler().SetAttribute("Contrast", m_cContrast[Connection_Selection].ToString(), m_ComponentName_connectiontype, false);
		}
		private void OnSaturationMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			m_lmb_is_down = false;
			if(!string.IsNullOrEmpty(m_ComponentName_connectiontype))
			SessionHandler.GetSessionHandler().SetAttribute("Saturation", m_cSaturation[Connection_Selection].ToString(), m_ComponentName_connectiontype, false);
		}
		private void OnHueMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			m_lmb_is_down = false;
			if(!string.IsNullOrEmpty(m_ComponentName_connectiontype))
			SessionHandler.GetSessionHandler().SetAttribute("Hue", m_cHue[Connection_Selection].ToString(), m_ComponentName_connectiontype, false);
		}
		private void OnUgainMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			m_lmb_is_down = false;
			if(!string.IsNullOrEmpty(m_ComponentName_connectiontype))
			SessionHandler.GetSessionHandler().SetAttribute("Ugain", m_cUgain[Connection_Selection].ToString(), m_ComponentName_connectiontype, false);
		}
		private void OnVgainMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			m_lmb_is_down = false;
			if(!string.IsNullOrEmpty(m_ComponentName_connectiontype))
			SessionHandler.GetSessionHandler().SetAttribute("Vgain", m_cVgain[Connection_Selection].ToString(), m_ComponentName_connectiontype, false);
		}
		private void OnUoffMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			m_lmb_is_down = false;
			if(!string.IsNullOrEmpty(m_ComponentName_connectiontype))
			SessionHandler.GetSessionHandler().SetAttribute("Uoffset", m_cUoff[Connection_Selection].ToString(), m_ComponentName_connectiontype, false);

		}
		private void OnVoffMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			m_lmb_is_down = false;
			if(!string.IsNullOrEmpty(m_ComponentName_connectiontype))
			SessionHandler.GetSessionHandler().SetAttribute("Voffset", m_cVoff[Connection_Selection].ToString(), m_ComponentName_connectiontype, false);
		}

		/// <summary>
		/// This persists the enable flag as "True" or "False", the format that bool.TryParse in
		/// init reads back.
		/// </summary>
		private void OnEnableMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			m_lmb_is_down = false;
			if(!string.IsNullOrEmpty(m_ComponentName_connectiontype))
			SessionHandler.GetSessionHandler().SetAttribute("ProcampEnable", m_cEnabled[Connection_Selection].ToString(), m_ComponentName_connectiontype, false);
		}

		/// <summary>
		/// This builds the XML for the current mode into m_XE_ProcampState. When ProcampEnable is
		/// false or the control is disabled, neutral values are sent instead of the live ones. If
		/// no mode below matches, the previous state is kept unchanged.
		/// </summary>
		private void CreateProcampState()
		{
			XElement child = null;
			// Create child node
			if (ProcampEnable && this.IsEnabled)
			{
				// The attributes take their values straight from the dependency properties, not
				// from the per-connection collections.
				child = new XElement("procamp",
					new XAttribute("brightness", Brightness),
					new XAttribute("contrast", Contrast),
					new XAttribute("saturation", Saturation),
					new XAttribute("hue", Hue),
					new XAttribute("u_gain", Ugain),
					new XAttribute("v_gain", Vgain),
					new XAttribute("u_offset", Uoffset),
					new XAttribute("v_offset", Voffset));
			}
			else
			{
				// These literals equal the c_DEF_ constants.
				child = new XElement("procamp",
					new XAttribute("brightness", 0.0),
					new XAttribute("contrast", 1.0),
					new XAttribute("saturation", 1.0),
					new XAttribute("hue", 0.0),
					new XAttribute("u_gain", 1.0),
					new XAttribute("v_gain", 1.0),
					new XAttribute("u_offset", 0.0),
					new XAttribute("v_offset", 0.0));
	
			}

			// Create parent node
			if (IsOutput)
			{
				// The program output writes to the switcher outputs and also to the onscreen
				// output procamp. LINQ to XML clones a child that already has a parent, so adding
				// the same child element more than once is allowed.
				if (OutputType == "program")
				{
					XElement output_node = new XElement("outputs");

					// OutputNumber -1 targets both outputs, 0 targets only output 0, and 1 targets
					// only output 1. Any other value adds no output element, so only the onscreen
					// entry remains.
					if (OutputNumber < 0 || OutputNumber == 0)
						output_node.Add(
							new XElement("output",
								new XAttribute("output_number", 0),
								child));
					if (OutputNumber < 0 || OutputNumber == 1)
						output_node.Add(
							new XElement("output",
								new XAttribute("output_number", 1),
								child));

					XElement onscreen_procamps = new XElement("onscreen_procamps",
						new XElement("onscreen_output_procamp",	child));

					m_XE_ProcampState = new XElement("switcher_update",
						output_node, onscreen_procamps);
				}
				else if (OutputType == "vga")
				{
					// The VGA output has only an onscreen procamp and no switcher output.
					m_XE_ProcampState = new XElement("switcher_update",
						new XElement("onscreen_procamps",
							new XElement("onscreen_output_vga_procamp", child)));
				}
                else if (OutputType == "main")
                {
                    // The main output is sent as output 0 and the preview output as output 1, each
                    // with its own onscreen procamp element.
                    XElement outputs_node = new XElement("outputs",
                        new XElement("output",
                            new XAttribute("output_number", 0),
                            child));

                    XElement onscreen_procamps = new XElement("onscreen_procamps",
                        new XElement("onscreen_main_procamp", child));

                    m_XE_ProcampState = new XElement("switcher_update",
                        outputs_node, onscreen_procamps);
                }
                else if (OutputType == "preview")
                {
                    XElement outputs_node = new XElement("outputs",
                        new XElement("output",
                            new XAttribute("output_number", 1),
                            child));

                    XElement onscreen_procamps = new XElement("onscreen_procamps",
                        new XElement("onscreen_preview_procamp", child));

                    m_XE_ProcampState = new XElement("switcher_update",
                        outputs_node, onscreen_procamps);
                }
            }
			else if (FrameServer > -1)
			{
				// An input goes either to a hardware input row or to a switcher physical input.
				// This must agree with the server that SendProcampXml chooses from the same
				// ToHardware flag.
				if (ToHardware)
				{
					m_XE_ProcampState = new XElement("hardware_input",
						new XAttribute("row", FrameServer),
						new XElement("video", child));

				}
				else
				{
					// The input number sent is FrameServer, the same number used in the session
					// name "Input_N_Procamp_Settings".
					m_XE_ProcampState = new XElement("switcher_update",
						new XElement("inputs",
							new XElement("physical_input",
								new XAttribute("physical_input_number", FrameServer),
								child)));
				}
			}
		}
		#endregion // procamp control stuff

		#region buttons controls
		/// <summary>
		/// This resets every setting except ProcampEnable to its default under radio silence, so
		/// only one XML message is sent for the whole reset. The session writes are queued on the
		/// dispatcher at background priority.
		/// </summary>
		private void RestoreDefaults(object sender, RoutedEventArgs e)
		{
			m_RadioSilence = true;

			// procamp references
			Brightness = c_DEF_Brightness;
			// Each assignment here still runs Properties_Changed, so the collections and the
			// session are updated as the values change. Only the sends are blocked.
			Contrast = c_DEF_Contrast;
			Saturation = c_DEF_Saturation;
			Hue = c_DEF_Hue;
			Ugain = c_DEF_U_Gain;
			Uoffset = c_DEF_U_Offset;
			Vgain = c_DEF_V_Gain;
			Voffset = c_DEF_V_Offset;
			// YColor is set last because the Uoffset and Voffset assignments above recompute it
			// through ProcessUVOffset. Setting it last leaves it at the default swatch.
			YColor = c_DEF_Y_Color;

			// force this guy to send a new bar
			m_RadioSilence = false;
			// This single send carries all the restored values.
			SendProcampXml();

			// The queued handlers persist the selected slot's values under the key that is current
			// when they run. YColor and ProcampEnable are not written here.
			Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
									(Action)(()=>
										{
											OnBrightnessMouseUp(null, new System.Windows.Input.MouseButtonEventArgs(System.Windows.Input.Mouse.PrimaryDevice, 0, System.Windows.Input.MouseButton.Left));
											OnContrastMouseUp(null, new System.Windows.Input.MouseButtonEventArgs(System.Windows.Input.Mouse.PrimaryDevice, 0, System.Windows.Input.MouseButton.Left));
											OnSaturationMouseUp(null, new System.Windows.Input.MouseButtonEventArgs(System.Windows.Input.Mouse.PrimaryDevice, 0, System.Windows.Input.MouseButton.Left));
											OnHueMouseUp(null, new System.Windows.Input.MouseButtonEventArgs(System.Windows.Input.Mouse.PrimaryDevice, 0, System.Windows.Input.MouseButton.Left));
											OnUgainMouseUp(null, new System.Windows.Input.MouseButtonEventArgs(System.Windows.Input.Mouse.PrimaryDevice, 0, System.Windows.Input.MouseButton.Left));
											OnVgainMouseUp(null, new System.Windows.Input.MouseButtonEventArgs(System.Windows.Input.Mouse.PrimaryDevice, 0, System.Windows.Input.MouseButton.Left));
											OnUoffMouseUp(null, new System.Windows.Input.MouseButtonEventArgs(System.Windows.Input.Mouse.PrimaryDevice, 0, System.Windows.Input.MouseButton.Left));
											OnVoffMouseUp(null, new System.Windows.Input.MouseButtonEventArgs(System.Windows.Input.Mouse.PrimaryDevice, 0, System.Windows.Input.MouseButton.Left));
										}));
		}
		#endregion // button controls

		#region change handlers

		/// <summary>
		/// CreateProcampState checks IsEnabled, so a change of enabled state changes the payload.
		/// The send here pushes it, subject to the usual radio-silence and session gates.
		/// </summary>
		private void OnEnableChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Send an updated bar message when the "Enable" property gets
			// set to true or false, and don't check to see if it has just
			// been enabled (IE is in a control container like an Expander)
			// since this means a procamp has been "turned on" (Session 15272).
			SendProcampXml();
		}

		#endregion // change handlers
	}

	#endregion // private methods
}
