/*
 * Builds the XML messages that describe the switcher's inputs and state, and controls when they
 * are sent. A static reference count brackets edits: `BeginChanges` raises it and sets the hold
 * flag, and the `FinishChanges` that brings it back to 0 clears the hold and calls
 * `Switcher.SendXML`. `Construct` must run on the single instance before the other instance
 * methods. It builds template input elements from the column list and keeps frame buffer playback
 * elements in a dictionary so their speed can be edited later. `GetXml` gathers per-input changes
 * under a lock. `BuildAndGetSwitcherUpdate2` adds copies of the stored templates to form a full
 * update.
 */
namespace Components.UI.Switcher
{
	using Components.UI.Switcher.Interfaces;
	using Components.UI.Switcher.Entities;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Linq;
	using System.Threading;
	using System.Diagnostics;
	using System.Windows.Threading;
	using Framework.Debug.CLR;
	using Framework.UI;
	using Components.UI.Controls;
	using Components.UI.Shortcuts;
	using Components.UI.Switcher.Interfaces.Constants;


	public class SwitcherOutXmlMsg
	{
		#region Singleton

		/// <summary>
		/// Created eagerly with the type, so `Instance` never returns null.
		/// </summary>
		private static readonly SwitcherOutXmlMsg _instance = new SwitcherOutXmlMsg();

		public static SwitcherOutXmlMsg Instance { get { return _instance; } }

		#endregion

		// Why this ??? SendXml, FinishChanges need to avoid sending xml because of threading issues
		// where xml gets created = "" since SendXml gets created in the middle of FinishChanges when inputs get reset before the actual XML query gets created
		private static volatile bool bHoldSendXML = false;
		/// <summary>
		/// True from the first `BeginChanges` until the `FinishChanges` that brings the count back
		/// to 0.
		/// </summary>
		public static bool IsHoldingXml { get { return bHoldSendXML; } }

		private ColumnList m_ColumnList;

		private System.Xml.Linq.XElement _xeInputs;
		private System.Xml.Linq.XElement _xePreviewWindows;
		private System.Xml.Linq.XElement _xePreviewMonitor;
		private System.Xml.Linq.XElement _xeWVFrmVectorScope;
		private List<XElement> _xeSimulatedInputs;
		private List<XElement> _xePhysicalInputs;
		/// <summary>
		/// When true, `BuildAndGetChanges` asks only for `Tags` XML. `IgnMinXml` clears it and
		/// `StartMinXml` restores it once its counter is back to 0.
		/// </summary>
		private static bool RunMinimalXml = true;

		/// <summary>
		/// Nesting depth of open change blocks. Only the finish that reaches 0 triggers a send.
		/// </summary>
		private static int changesRefCount = 0;
		private static int IgnMinXmlCnt = 0;

		private object objBuildGetChanges = new object();

		private SwitcherOutXmlMsg() { }

		/// <summary>
		/// Template factories assigned in `Construct`. `creatematte` reads `createcolor`,
		/// `createspill` and `creategarbage` when it is invoked, not when it is assigned, so their
		/// assignment order does not matter as long as all are set before the first call.
		/// </summary>
		private Func<XElement> creatematte;
		private Func<XElement> createcrop;
		private Func<XElement> createcolor;
		private Func<XElement> createspill;
		private Func<XElement> creategarbage;

		/// <summary>
		/// Skipped only when the error check passes, loading has finished, no `IgnMinXml` is
		/// outstanding and a change block is already open. Otherwise it counts the call, switches
		/// off minimal XML and opens a change block that `StartMinXml` closes.
		/// </summary>
		public static void IgnMinXml()
		{
			if (ControlsHelper.CheckForAnyErrors && Switcher.bFinishedLoading && IgnMinXmlCnt == 0 && changesRefCount != 0)
				return;

			Interlocked.Add(ref IgnMinXmlCnt, 1);

			RunMinimalXml = false;
			BeginChanges();
		}
		public static void StartMinXml()
		{
			// With one outstanding call the counter goes 1 to 0 and the block is closed. After a
			// skipped `IgnMinXml` it goes 0 to -1, no block is closed, and the reset below brings
			// it back to 0.
			if (Interlocked.Decrement(ref IgnMinXmlCnt) >= 0)
				FinishChanges();
			if (IgnMinXmlCnt <= 0)
			{
				IgnMinXmlCnt = 0;
				RunMinimalXml = true;
			}
		}
		public static void BeginChanges()
		{
			bool bHadErrors = false;
			// A negative count, which `FinishChangesSilently` can leave behind, is raised back to
			// 0. The pending XML is then sent at once, before the new block holds sending again.
			while (changesRefCount < 0)
			{
				Interlocked.Add(ref changesRefCount, 1);
				bHadErrors = true;
			}
			if (bHadErrors)
			{
				bHoldSendXML = false;
				Switcher.SendXML();
			}
			Interlocked.Add(ref changesRefCount, 1);
			bHoldSendXML = true;

			if (Switcher.DebugSendingXML)
			{
				StackTrace st = new StackTrace();
				// Logs the names of the two calling methods, using "Begin|" plus the new count as
				// the category, only once all presets are loaded.
				Trace.WriteLineIf(Switcher.bLoadedAllSwitcherPreset, st.GetFrames().ElementAt(1).GetMethod().Name, "Begin|" + changesRefCount.ToString());
				Trace.WriteLineIf(Switcher.bLoadedAllSwitcherPreset, st.GetFrames().ElementAt(2).GetMethod().Name, "Begin|" + changesRefCount.ToString());
			}
		}
		public static void FinishChanges()
		{
			// A finish with no open block does nothing.
			if (changesRefCount == 0)
				return;

			Interlocked.Decrement(ref changesRefCount);

			if (changesRefCount < 0)
			{
				Switcher.DebuggerBreak();
			}
			// Nested blocks send once: Begin, Begin, Finish leaves 1 and sends nothing, and the
			// next Finish reaches 0 and sends.
			if (changesRefCount == 0)
			{
				bHoldSendXML = false;
				Switcher.SendXML();
			}

			if (Switcher.DebugSendingXML)
			{
				StackTrace st = new StackTrace();
				Trace.WriteLineIf(Switcher.bLoadedAllSwitcherPreset, st.GetFrames().ElementAt(1).GetMethod().Name, "Finish|" + changesRefCount.ToString());
				Trace.WriteLineIf(Switcher.bLoadedAllSwitcherPreset, st.GetFrames().ElementAt(2).GetMethod().Name, "Finish|" + changesRefCount.ToString());
			}
		}
		/// <summary>
		/// Forces the count to 0 from either side without sending and without changing
		/// `bHoldSendXML`.
		/// </summary>
		public static void CloseAllChangesBlocks()
		{
			while (changesRefCount < 0)
			{
				Interlocked.Add(ref changesRefCount, 1);
			}
			while (changesRefCount > 0)
			{
				Interlocked.Decrement(ref changesRefCount);
			}
		}
		// Should never use FinishChangesSilently !!
		public static void FinishChangesSilently()
		{
			// Decrements even at 0, so the count can go negative until the next `BeginChanges`
			// repairs it. It releases the hold but never sends.
			Interlocked.Decrement(ref changesRefCount);
			if (changesRefCount == 0)
			{
				bHoldSendXML = false;
			}
			if (Switcher.DebugSendingXML)
			{
				StackTrace st = new StackTrace();
			}

		}
		public void Construct()
		{
			m_ColumnList = Switcher.TheColumnList;
			// Only simulated columns of type DDR contribute here. Their full XML goes into both
			// `_xeInputs` and `_xeSimulatedInputs`.
			List<Column> colSimInp = m_ColumnList.Where(col => col.IsSimulated).ToList();

			// DDR, Network, RawDdr and PhysicalDdr columns each count as one physical input.
			int iNumOfPhysInputs = m_ColumnList.Count(col => col.Type == ColumnType.DDR || col.Type == ColumnType.Network || col.Type == ColumnType.RawDdr || col.Type == ColumnType.PhysicalDdr);
			this._xeSimulatedInputs = new List<XElement>();
			this._xePhysicalInputs = new List<XElement>();
			this._xeInputs = new System.Xml.Linq.XElement("inputs");

			creatematte = () =>
				new XElement("matte",
					new XAttribute("enabled", false),
					new XAttribute("tolerance_c", 0.226190476190476),
					new XAttribute("tolerance_y", 0.0),
					new XAttribute("smoothness", 0.212857142857143),
					createcolor(),
					createspill(),
					creategarbage());

			createcrop = () =>
				new XElement("crop",
					new XAttribute("top", 0),
					new XAttribute("left", 0),
					new XAttribute("right", 0),
					new XAttribute("bottom", 0),
					new XAttribute("crop_smooth_horizontal", 0),
					new XAttribute("crop_smooth_vertical", 0));

			createcolor = () =>
				new XElement("color",
					new XAttribute("red", 84),
					new XAttribute("green", 130),
					new XAttribute("blue", 54));

			 createspill = () =>
				new XElement("spill_suppression",
					new XAttribute("tolerance", 0.268571428571429),
					new XAttribute("smoothness", 0.201904761904761));


			 creategarbage = () =>
				new XElement("garbage",
					new XAttribute("top", 0),
					new XAttribute("left", 0),
					new XAttribute("right",0),
					new XAttribute("bottom", 0));

			
			foreach (var col in colSimInp)
			{
				if (col.Type == ColumnType.DDR)
				{
					SimulatedInputData sid = col.SimInpData;
					if (sid != null)
					{
						this._xeInputs.Add(sid.GetChanges(SimulatedInputData.XmlType.Full, ""));
						this._xeSimulatedInputs.Add(sid.GetChanges(SimulatedInputData.XmlType.Full, ""));
					}
				}
			}

			BuildSwitcher(iNumOfPhysInputs);

			// `BuildSwitcher` appends the plain physical inputs before the frame buffer playbacks,
			// which are also named `physical_input`. Taking the first `iNumOfPhysInputs` therefore
			// keeps only the plain ones.
			foreach (var x in this._xeInputs.Elements("physical_input").Take(iNumOfPhysInputs).Select((x, i) => new { Value = x, Index = i }))
			{
				this._xePhysicalInputs.Add(x.Value);
			}

			Shortcuts.GetShortcuts()
				.AttachToShortcut(Components.UI.Shortcuts.Delegate.SWITCHER_BEGIN_CHANGES, OnSwitcherBeginChanges);
			Shortcuts.GetShortcuts()
				.AttachToShortcut(Components.UI.Shortcuts.Delegate.SWITCHER_FINISH_CHANGES, OnSwitcherFinishChanges);
		}
		private void BuildSwitcher(int iNumOfPhysInputs)
		{
			_xePreviewMonitor = new XElement("preview_monitor",
				new XAttribute("bus", "preview"));

			XElement color = new XElement("color",
				new XAttribute("red", 200),
				new XAttribute("green", 137),
				new XAttribute("blue", 119));

			XElement cropTracker = new XElement("crop",
					new XAttribute("top", 0),
					new XAttribute("left", 0),
					new XAttribute("right", 0),
					new XAttribute("bottom", 0),
					new XAttribute("smooth_horizontal", 0),
					new XAttribute("smooth_vertical", 0));
			XElement constraints = new XElement("constraints",
				 new XAttribute("track_rotation", true),
				 new XAttribute("track_size", true),
				 new XAttribute("track_aspect", true),
				 new XAttribute("aspect_ratio", "1.77777777777778"));

			// `TrackerElm` and `HotSpots` are single instances shared by every input lambda. LINQ
			// to XML clones an element that already has a parent when it is added again, so each
			// input after the first receives its own copy.
			XElement TrackerElm = new XElement("tracking",
					new XAttribute("enabled", false),
					new XAttribute("tolerance_c", 0.226190476190476),
					new XAttribute("smoothness", 0.212857142857143),
					new XAttribute("preview", "none"),
					color, cropTracker, constraints);

			XElement HotSpots = new XElement("hot_spots");

			// Inputs are numbered 0..n-1 by their position in the range.
			Func<int, XElement> createPhysicalInput = i =>
				new XElement("physical_input",
					new XAttribute("physical_input_number", i),
					new XAttribute("frozen", "false"),
					new XAttribute("act_as_alpha_for_input", ""),
					new XAttribute("decimation_factor", Switcher.DEFAULT_DECIMATION_FACTOR),
					creatematte(),
					createcrop(),
					// tracking
					TrackerElm,
					HotSpots);

			// Stored under the frame buffer column index. `Dictionary.Add` throws if that index is
			// already present, so the playbacks must be built only once. The same instance goes
			// into `_xeInputs`, which lets later speed edits through the dictionary show up there.
			Func<int, XElement> createPlayback = i =>
			{
				this.ListOfFrmBfrPlaybacks.Add(i,
				new XElement("physical_input",
					new XAttribute("physical_input_number", i),
					new XElement("playback", new XAttribute("speed", 0)),
					this.creatematte(),
					this.createcrop(),
					// tracking
					TrackerElm,
					HotSpots));
				return this.ListOfFrmBfrPlaybacks.Last().Value;
			};

			// Eight x,y pairs, read as `vertices[i*2]` and `vertices[i*2+1]` for spot i.
			double[] vertices = new double[16] {
				0.38268346,
				0.9238795,
				0.9238795,
				0.38268343,
				0.9238795,
				-0.38268352,
				0.38268328,
				-0.92387962,
				-0.38268343,
				-0.9238795,
				-0.92387968,
				-0.38268313,
				-0.92387944,
				0.3826836,
				-0.38268343,
				0.92387956 };
			// Must run before the `_xeInputs.Add` below. The lazy `Select` only builds the inputs
			// during that `Add`, so every copied `hot_spots` element already holds the eight
			// spots.
			for (int i = 0; i < 8; i++)
			{
				HotSpots.Add(new XElement("spot",
					new XAttribute("num", i),
					new XAttribute("enabled", false),
					new XAttribute("x", vertices[i * 2]),
					new XAttribute("y", vertices[i * 2 + 1]),
					new XAttribute("size", 0.03)
					));
			}

			_xeInputs.Add(
				Enumerable.Range(0, iNumOfPhysInputs)
					.Select(i => createPhysicalInput(i)),
				this.m_ColumnList
					.Where(col => col.Type == ColumnType.FrameBuffer)
					.Select(Col => Col.ColumnIndex)
					.Select(i => createPlayback(i)));

			_xeWVFrmVectorScope =
				new XElement("waveform_vectorscope",
				new XAttribute("source", "0"),
				new XElement("waveform",
					new XAttribute("brightness", "0.5"),
					new XAttribute("color", "true"),
					new XAttribute("r", "220"),
					new XAttribute("g", "220"),
					new XAttribute("b", "220")),
				new XElement("vectorscope",
					new XAttribute("brightness", "0.5"),
					new XAttribute("color", "true"),
					new XAttribute("r", "220"),
					new XAttribute("g", "220"),
					new XAttribute("b", "220")));

			_xePreviewWindows = new XElement("preview_windows",
				new XElement("hwnd", new XAttribute("handle", "00000000")));
		}

		public string BuildAndGetChanges()
		{
			XElement xeTemp;
			// Minimal mode wins and asks for `Tags`. Otherwise `Changed` is used after loading has
			// finished and `Full` before.
			return GetXml(RunMinimalXml ? SimulatedInputData.XmlType.Tags : Switcher.bFinishedLoading ? SimulatedInputData.XmlType.Changed : SimulatedInputData.XmlType.Full, out xeTemp);
		}
		internal string GetXml(SimulatedInputData.XmlType xmlType, out XElement xeMsg)
		{
			// Serialises message building, because the per-input `GetChanges` calls and the shared
			// elements are not guarded elsewhere.
			lock (objBuildGetChanges)
			{
				XElement xeInputs = null;
				XElement xeInputEl = null;

				if (Switcher.ListOfAllOutSimulatedInputData != null && Switcher.ListOfAllOutSimulatedInputData.Count > 0)
				{
					foreach (var x in Switcher.ListOfAllOutSimulatedInputData.Select((x, i) => new { Value = x, Index = i }))
					{
						if (x.Value.bIsMain || x.Value.TheeColumn != null)
						{
							// DDR column entries are skipped because `Construct` already lists
							// them among the simulated inputs.
							if (x.Value.TheeColumn == null || x.Value.TheeColumn.Type != ColumnType.DDR)	// this is AddInput also so no need for duplicates
							{
								if (x.Value.bIsMain == true)
								{
									// The main entry's XML becomes the message root. A column
									// entry is nested under its `inputs` child only once a root
									// exists.
									xeInputs = x.Value.GetChanges(xmlType, "switcher_update");
								}
								else
								{
									xeInputEl = x.Value.GetChanges(xmlType, "switcher_update");
								}
								if (xeInputs != null && xeInputEl != null)
								{
									if (xeInputs.Element("inputs") == null)
									{
										xeInputs.Add(new XElement("inputs"));
									}
									xeInputs.Element("inputs").Add(xeInputEl);
								}
							}
						}
					}
				}
				if (xeInputs != null)
				{
					// if we didn't get any changes DO NOT SEND IT !!
					if (xeInputs.HasAttributes || xeInputs.HasElements)
					{
						xeMsg = xeInputs;
						return xeInputs.ToString();
					}
				}
				// When nothing was produced, or the root has no attributes or children, the caller
				// gets an empty string and a null message.
				xeMsg = null;
				return string.Empty;
			}
		}
		internal string BuildAndGetSwitcherUpdate2()
		{
			XElement xeChanges = null;
			this.GetXml(SimulatedInputData.XmlType.Full, out xeChanges);
			if (xeChanges == null)
			{
				return string.Empty;
			}
			if (xeChanges.Element("inputs") == null)
			{
				xeChanges.Add(new XElement("inputs"));
			}
			// Each group is prepended in reverse, so the final order is physical inputs, then
			// playbacks, then simulated inputs, then the gathered changes. The stored elements
			// already have parents, so copies of their current state are added.
			foreach (XElement el in this._xeSimulatedInputs.Reverse<XElement>())
			{
				xeChanges.Element("inputs").AddFirst(el);
			}
			foreach (XElement el in this.ListOfFrmBfrPlaybacks.Values.Reverse())
			{
				xeChanges.Element("inputs").AddFirst(el);
			}
			foreach (XElement el in this._xePhysicalInputs.Reverse<XElement>())
			{
				xeChanges.Element("inputs").AddFirst(el);
			}

			// After the first call these elements have a parent, so later calls add copies of
			// them.
			xeChanges.Add(this._xePreviewMonitor);
			xeChanges.Add(this._xeWVFrmVectorScope);
			xeChanges.Add(this._xePreviewWindows);

			return xeChanges.ToString();
		}
		internal void ClearXML()
		{
			// `_xePhysicalInputs`, `_xeSimulatedInputs` and the playback dictionary keep their
			// elements. Playbacks are named `physical_input`, so they are removed from `_xeInputs`
			// as well.
			if (_xePreviewMonitor.Parent != null)
				_xePreviewMonitor.Remove();

			this._xeInputs.Elements("physical_input").Remove();
			this._xeInputs.Elements("simulated_input").Remove();
		}
		private void OnSwitcherBeginChanges(object sender, ShortcutEventArgs e)
		{
			SwitcherOutXmlMsg.BeginChanges();
		}
		private void OnSwitcherFinishChanges(object sender, ShortcutEventArgs e)
		{
			SwitcherOutXmlMsg.FinishChanges();
		}


		private Dictionary<int, XElement> ListOfFrmBfrPlaybacks = new Dictionary<int, XElement>();


		private void CleanUpFrmBfrXml()
		{
			// if we are not finished loading
			// xml is cleaned by SwitcherGroups
			// if we are loading preset we will get the wrong xml being cleaned here
			if (Switcher.bFinishedLoading == false || this.ListOfFrmBfrPlaybacks == null || this.ListOfFrmBfrPlaybacks.Count() == 0)
			{
				return;
			}
			// Each playback keeps only its `playback` child and attribute. Matte, crop, tracking,
			// hot spot and procamp children are stripped.
			ControlsHelper.ForEach(this.ListOfFrmBfrPlaybacks, FrmBfrXml =>
			{
				if (FrmBfrXml.Value.Element("matte") != null)
				{
					FrmBfrXml.Value.Element("matte").Remove();
				}
				if (FrmBfrXml.Value.Element("crop") != null)
				{
					FrmBfrXml.Value.Element("crop").Remove();
				}
				if (FrmBfrXml.Value.Element("tracking") != null)
				{
					FrmBfrXml.Value.Element("tracking").Remove();
				}
				if (FrmBfrXml.Value.Element("hot_spots") != null)
				{
					FrmBfrXml.Value.Element("hot_spots").Remove();
				}
				if (FrmBfrXml.Value.Element("procamp") != null)
				{
					FrmBfrXml.Value.Element("procamp").Remove();
				}
			});



		}
		public void SetFrameBufferColumnSpeed(int iCol, double dSpeed, double dPosition)
		{
			// The body runs through `NetUtilities.InvokeIfNecessary` with the three values passed
			// as arguments.
			NetUtilities.InvokeIfNecessary<int, double, double>((icol, dspeed, dposition) =>
			{
				this.CleanUpFrmBfrXml();
				if (this.ListOfFrmBfrPlaybacks.ContainsKey(icol))
				{
					// The edit sits inside a change block, so it is sent when the outermost block
					// closes.
					SwitcherOutXmlMsg.BeginChanges();
					this.ListOfFrmBfrPlaybacks[iCol].Element("playback").SetAttributeValue("speed", dspeed);
					this.ListOfFrmBfrPlaybacks[iCol].Element("playback").SetAttributeValue("position", dposition);
					SwitcherOutXmlMsg.FinishChanges();
				}
			}, iCol, dSpeed, dPosition);
		}

	}

}
