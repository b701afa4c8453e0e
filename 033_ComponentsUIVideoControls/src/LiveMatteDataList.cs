/*
 * Keeps a growable list of LiveMatteData presets for one switcher source and tracks the selected
 * preset by index. Reading SelectedData, or changing SelectedIndex or Collection, runs
 * FindSelectedData. That method creates presets on demand up to the index and attaches
 * HandleDataChanged to each new one. Edits to the selected preset and changes of selection are
 * re-raised through SelectedDataChanged unless IsSilent is set. GetSwitcherState turns the
 * selected preset into a switcher_update XML element holding matte, crop, alpha and frame-sync
 * settings for the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;

namespace Components.UI.VideoControls
{
	public class LiveMatteDataList : DependencyObject
	{
		#region Properties

		/// <summary>
		/// Changing the index only reselects; presets beyond the end of the list are created lazily
		/// by FindSelectedData.
		/// </summary>
		public static readonly DependencyProperty SelectedIndexProperty = DependencyProperty.Register("SelectedIndex", typeof(int), typeof(LiveMatteDataList),
		  new UIPropertyMetadata(0, SelectedIndexChanged));

		public static readonly DependencyProperty CollectionProperty = DependencyProperty.Register("Collection", typeof(List<LiveMatteData>), typeof(LiveMatteDataList),
		  new UIPropertyMetadata(null, CollectionChanged));

		public static readonly DependencyProperty SelectedDataProperty = DependencyProperty.Register("SelectedData", typeof(LiveMatteData), typeof(LiveMatteDataList),
		  new UIPropertyMetadata(null, SelectionChanged));

		public LiveMatteData SelectedData
		{
			get
			{
				// Because the getter refreshes the selection before reading, any read can grow the
				// collection, and it raises SelectedDataChanged through SelectionChanged when the
				// stored selection differs.
				FindSelectedData();
				return (LiveMatteData)GetValue(SelectedDataProperty);
			}
			private set { SetValue(SelectedDataProperty, value); }
		}

		public List<LiveMatteData> Collection
		{
			get { return (List<LiveMatteData>)GetValue(CollectionProperty); }
			private set { SetValue(CollectionProperty, value); }
		}

		public int SelectedIndex
		{
			get { return (int)GetValue(SelectedIndexProperty); }
			set { SetValue(SelectedIndexProperty, value); }
		}

		public event DependencyPropertyChangedEventHandler SelectedDataChanged;

		String m_inputName = null;
		/// <summary>
		/// The index stays -1 for lists built from a type name alone, and GetSwitcherState then
		/// writes "-1" as the input number.
		/// </summary>
		int m_inputIndex = -1;
		ProcampType m_procampType;
		bool m_isSilent = false;

		public String InputName { get { return m_inputName; } }
		public int InputIndex { get { return m_inputIndex; } }
		public ProcampType ProcampType { get { return m_procampType; } }
		public bool IsSilent
		{
			get { return m_isSilent; }
			set
			{
				// Setting this to false sends SelectedDataChanged with the same object as both old
				// and new value, so listeners can resync after edits they missed while silent;
				// setting it to true raises nothing.
				m_isSilent = value;
				if (!m_isSilent && SelectedDataChanged != null)
				{
					SelectedDataChanged(this, new DependencyPropertyChangedEventArgs(SelectedDataProperty, this.SelectedData, this.SelectedData));
				}
			}
		}

		private XElement xeSwitcherUpdate;

		#endregion Properties

		#region Helpers

		public LiveMatteDataList(String inputName, int inputIndex, String type)
		{
			this.m_inputName = inputName;
			this.m_inputIndex = inputIndex;
			this.m_procampType = NameToType(type);
			// The procamp type and input name must be assigned before this line, because it
			// triggers FindSelectedData, which immediately creates preset 0 and names it from
			// them.
			this.Collection = new List<LiveMatteData>();

		}

		public LiveMatteDataList(String type)
		{
			// The type name doubles as the input name, which GetLiveMatteName uses in preset save
			// names for Input, VirtualInput and FrameBuffer types.
			this.m_inputName = type;
			this.m_inputIndex = -1 ;
			this.m_procampType = NameToType(type);
			this.Collection = new List<LiveMatteData>();
		}

		public void CreateNewList(int size)
		{
			// Replacing the list drops the existing presets, and the property change then
			// recreates presets from index 0 up to SelectedIndex. The size sets only the initial
			// capacity, not the number of presets.
			Collection = new List<LiveMatteData>(size);
		}

		public void SerializeSelectedData()
		{
			SelectedData.SaveToSession();
		}

		public XElement GetCropState()
		{
			XElement state = null;
			// When cropping is disabled, the crop element is still written, with every value at
			// zero. The one feathering value feeds both smooth_horizontal and smooth_vertical.
			if (SelectedData.CropEnabled)
				state = new XElement("crop",
								new XAttribute("top", SelectedData.CropTop),
								new XAttribute("left", SelectedData.CropLeft),
								new XAttribute("right", SelectedData.CropRight),
								new XAttribute("bottom", SelectedData.CropBottom),
								new XAttribute("smooth_horizontal", SelectedData.CropFeathering),
								new XAttribute("smooth_vertical", SelectedData.CropFeathering)
								);
			else
				state = new XElement("crop",
								new XAttribute("top", 0),
								new XAttribute("left", 0),
								new XAttribute("right", 0),
								new XAttribute("bottom", 0),
								new XAttribute("smooth_horizontal", 0),
								new XAttribute("smooth_vertical", 0)
								);
			return state;
		}

		public XElement GetLiveMatteState()
		{
			// Each color byte is scaled by about 1/255 into the range 0 to 1; for example, a green
			// value of 130 becomes about 0.51.
			XElement color = new XElement("color",
								new XAttribute("red", SelectedData.SelectedColor.R * 0.00392156862745098),
								new XAttribute("green", SelectedData.SelectedColor.G * 0.00392156862745098),
								new XAttribute("blue", SelectedData.SelectedColor.B * 0.00392156862745098));
			XElement spill = new XElement("spill_suppression",
							new XAttribute("tolerance", SelectedData.SpillTolerance),
							new XAttribute("smoothness", SelectedData.SpillSmoothness));
			// The garbage-matte bounds are always written as zero, whatever the preset holds.
			XElement garbage = new XElement("garbage",
							new XAttribute("top", 0.0),
							new XAttribute("left", 0.0),
							new XAttribute("right", 0.0),
							new XAttribute("bottom", 0.0));

			// The matte is reported as disabled while a color is being picked, even if
			// LiveMatteEnabled is true.
			XElement state = new XElement("matte",
							new XAttribute("enabled", SelectedData.LiveMatteEnabled && !SelectedData.IsColorPicking),
							new XAttribute("tolerance_c", SelectedData.MatteTolerance),
							new XAttribute("tolerance_y", SelectedData.MatteToleranceY),
							new XAttribute("smoothness", SelectedData.MatteSmoothness),
							color, spill, garbage);
			return state;
		}

		public XElement GetSwitcherState()
		{
			// Null here means no preset is selected, as when Collection is null; otherwise the
			// getter creates one itself.
			if (SelectedData == null)
				return null;

			XElement matteState = GetLiveMatteState();
			XElement cropState = GetCropState();
			String iIndex = InputIndex.ToString();
			String procampIndexName = "physical_input";
			String procampName = "physical_input_number";
			// Virtual inputs use the simulated_input element and attribute names, and every other
			// type is written as physical_input.
			if (this.ProcampType == ProcampType.VirtualInput)
			{
				procampIndexName = "simulated_input";
				procampName = "simulated_input_number";
			}

			XElement inputState = new XElement(procampIndexName,
									new XAttribute(procampName, iIndex),
									matteState,
									cropState);

			// SetAttributeValue removes the attribute when the value is null, so a null
			// AlphaString omits act_as_alpha_for_input, while an empty string writes the attribute
			// as empty.
			inputState.SetAttributeValue("act_as_alpha_for_input", SelectedData.AlphaString);
			// Boolean.ToString produces "True" or "False" with a capital letter.
			inputState.SetAttributeValue("frame_sync", SelectedData.FrameSyncEnabled.ToString());

			// The built element is also kept in xeSwitcherUpdate, replacing the one from the
			// previous call.
			xeSwitcherUpdate = new XElement("switcher_update",
							new XElement("inputs",
							  inputState));

			return xeSwitcherUpdate;
		}
		#endregion Helpers

		#region Event Handlers

		private static void SelectedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as LiveMatteDataList).FindSelectedData();
		}

		private static void CollectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as LiveMatteDataList).FindSelectedData();
		}

		private static void SelectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			LiveMatteDataList data = d as LiveMatteDataList;
			if (!data.m_isSilent && data.SelectedDataChanged != null)
			{
				data.SelectedDataChanged(data, e);
			}
		}

		private void FindSelectedData()
		{
			if (Collection == null)
				return;
			// A negative index is clamped to 0. That assignment re-enters this method through
			// SelectedIndexChanged, which completes the selection before the outer call continues.
			if (SelectedIndex < 0)
				SelectedIndex = 0;
			// The list grows until the index is valid, and each new preset is named by its
			// position. For example, with an empty list, SelectedIndex 2 and an input named cam,
			// the presets livematte_cam_0, livematte_cam_1 and livematte_cam_2 are created.
			while (Collection.Count() <= SelectedIndex)
			{
				LiveMatteData d = new LiveMatteData("livematte_" + GetLiveMatteName() + "_" + Collection.Count().ToString());
				Collection.Add(d);
				// Attaching the handler to each new preset is what lets edits to it reach
				// SelectedDataChanged.
				d.DataChanged += new DependencyPropertyChangedEventHandler(HandleDataChanged);
			}
			if ((Collection != null) && (SelectedIndex < Collection.Count()))
				SelectedData = Collection[SelectedIndex];
		}

		private String GetLiveMatteName()
		{
			// Presets for individual sources are named after the input name, the fixed buses use
			// constant names, and any other type gets "unknown".
			switch (ProcampType)
			{
				case ProcampType.Input:
					return m_inputName;
				case ProcampType.VirtualInput:
					return m_inputName;
				case ProcampType.FrameBuffer:
					return m_inputName;
				case ProcampType.Main:
					return "main";
				case ProcampType.Output:
					return "output";
					case ProcampType.Preview:
					return "preview";
				case ProcampType.Vga:
					return "vga";
				default:
					return "unknown";
			}
		}

		private ProcampType NameToType(String typeName)
		{
			// Any name not listed, with matching that is case-sensitive, maps to Input, and so
			// does null.
			ProcampType type = ProcampType.Input;
			switch (typeName)
			{
				case "output":
					type = ProcampType.Output; break;
				case "input":
					type = ProcampType.Input; break;
				case "virtual_input":
					type = ProcampType.VirtualInput; break;
					case "frame_buffer":
					type = ProcampType.FrameBuffer;break;
				case "preview":
					type = ProcampType.Preview; break;
				case "vga":
					type = ProcampType.Vga; break;
				case "main":
					type = ProcampType.Main; break;
			}
			return type;
		}

		private void HandleDataChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Only edits to the currently selected preset are forwarded, carrying the edited
			// property's own args; each check also runs FindSelectedData through the SelectedData
			// getter.
			if (((sender as LiveMatteData) == SelectedData) &&
			  !m_isSilent && SelectedDataChanged != null)
			{
				SelectedDataChanged(this, e);
			}
		}
		#endregion Event Handlers
	}
}
