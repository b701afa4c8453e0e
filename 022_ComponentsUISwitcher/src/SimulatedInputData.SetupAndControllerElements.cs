/*
 * Builds and tracks the simulated input object behind one switcher column. A Setup method must run
 * first: it picks the concrete main, DDR or ME object from the column's kind, fills it with
 * default sources, subscribes to its attribute changes and, for incoming data, sets the background
 * and fade-to-black T-bar slots. Each later attribute change is recorded in DataChanged under an
 * enum key and, for outgoing data, mirrored into _simInpFullXml and into a delta tree in
 * _simInpChangedXml. FinishedSourceChanges then hands snapshots of the recorded changes to
 * subscribers and empties the outgoing delta. The properties below wrap the class's own getters
 * and setters for sources, effects and T-bar positions.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using System.Xml.Linq;
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Controls.Utilities;
using Components.UI.Switcher.Interfaces;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Switcher.SimulatedInputNS;
using Framework.Versions;


namespace Components.UI.Switcher
{
    /// <summary>
    /// Not thread safe
    /// </summary>
    public partial class SimulatedInputData
    {

        #region Controllers data elements special handling

        #region Variables

        #region assigned private variables

        #region always zero based index
        #endregion

        #endregion

        #endregion

        #region Event handlers
        /// <summary>
        /// Fires at the end of a batch of source messages and only acts on batches whose direction
        /// matches this instance's XMLDirection. A batch with no recorded changes raises no event,
        /// but the outgoing delta XML is still emptied.
        /// </summary>
        private void FinishedSourceChanges(Object sender, FinishedProcessingMsgsEventArgs e)
        {
            if (XMLDirection == e.Direction)
            {
                if (DataChanged.Count > 0)
                {
                    // Both dictionaries are copied before being cleared, so subscribers keep a
                    // fixed view of this batch and changes that arrive during or after the event
                    // start in empty collections.
                    var tmpChgs = DataChanged.ToDictionary(kv => kv.Key, kv => kv.Value);
                    DataChanged.Clear();
                    var tmpPrev = PreviousData.ToDictionary(kv => kv.Key, kv => kv.Value);
                    PreviousData.Clear();

                    OnSimulatedInputDataChanged(new SimulatedInputDataChangedEventArgs(tmpChgs, tmpPrev));
                }

                // For an outgoing batch this empties the delta tree. BuildXElement then sees an
                // empty element and rebuilds it from the template on the next change.
                ClearSimInpChangedXml(e.Direction);
            }
        }
        #endregion

        #region Constructors, deconstructors

        /// <summary>
        /// Creates the root of a fresh delta tree from the _defXml template. A non-main input also
        /// stamps its simulated_input_number so the receiver can tell which ME the delta belongs
        /// to.
        /// </summary>
        XElement SetDefaultSimInpChangedXml(ISimulatedInput ISI)
        {
            // The XElement copy constructor clones the template, so edits to the delta never reach
            // _defXml.
            XElement xElm = new XElement(_defXml);

            // Non-main inputs are cast to IMESimulatedInput to read the number; an object of any
            // other type here would raise an invalid cast.
            if (!bIsMain)
            {
                xElm.SetAttributeValue("simulated_input_number", ((Components.UI.Switcher.SimulatedInputNS.IMESimulatedInput)ISI).simulated_input_number);
            }
            return xElm;
        }

        /// <summary>
        /// Only the outgoing delta is reset; an incoming direction leaves the element untouched.
        /// </summary>
        void ClearSimInpChangedXml(ProcessSourceChanges.xml_direction Direction)
        {
            if (Direction == ProcessSourceChanges.xml_direction.Outgoing)
            {
                if (_simInpChangedXml != null)
                {
                    if (_simInpChangedXml.HasAttributes || _simInpChangedXml.HasElements)
                    {
                        // RemoveAll drops both the attributes and the child nodes. The emptied
                        // element is the signal BuildXElement uses to restart from the template.
                        _simInpChangedXml.RemoveAll();
                    }
                }
            }
        }

        /// <summary>
        /// Prepares an ME input. Both directions compute the same T-bar slots; they differ only in
        /// whether this happens before or after the object is built.
        /// </summary>
        void SetupMESimInp(Column col)
        {
            if (XMLDirection == ProcessSourceChanges.xml_direction.Outgoing)
            {
                // Main always starts at slot 0. An ME starts after all main T-bars plus one pane's
                // worth per earlier ME, so VirtualIndex 1 is the first slot after the main bars.
                // Example: iTotalMainTBars 6, 5 T-bars per pane, VirtualIndex 2 gives 6 + 10 − 5 =
                // 11.
                iBkgdIndex = bIsMain ? 0 : ((Switcher.iTotalMainTBars) + ((VirtualIndex.Value * (Switcher.iTotalMETBarsPerSwitcherPane)) - (Switcher.iTotalMETBarsPerSwitcherPane)));
                // The fade-to-black slot follows the background slot and its DSKs. Continuing the
                // example, with iME_num_dsks 4 it is 11 + 4 + 1 = 16.
                iFtbIndex = bIsMain ? iBkgdIndex + Switcher.iMain_num_dsks + 1 : iBkgdIndex + Switcher.iME_num_dsks + 1;

                SetupExpandoObj();
            }
            else
            {
                // Incoming data builds the object first and then calls PrepareIncomingAUTOing,
                // which repeats the same index formulas.
                SetupExpandoObj();
                PrepareIncomingAUTOing();
            }
        }

        /// <summary>
        /// Replaces DynSimInp with a new object chosen from the column and attaches the change
        /// handler to it. The branch order matters: the WEB_FOLLOW preview test has to come before
        /// the general preview test, or that column would get ordinary defaults.
        /// </summary>
        void SetupExpandoObj()
        {
            // The module id of the column named "black" fills every slot that has no configured
            // source.
            string src = Switcher.TheColumnList.GetColumnByName("black").SwitcherModuleId;

            string defaultSourceA, defaultSourceB, defaultSourceC, defaultSourceD, defaultDSK1Source, defaultDSK2Source, defaultDSK3Source, defaultDSK4Source;
            ProcessSourceChanges.GetDefaultSources(SimulatedInputData.SaveSourceAsInputName.No, out defaultSourceA, out defaultSourceB, out defaultSourceC, out defaultSourceD, out defaultDSK1Source, out defaultDSK2Source, out defaultDSK3Source, out defaultDSK4Source);

            if (bIsMain)
            {
                // The main input starts with empty A and B sources and only the DSK slots take
                // defaults.
                DynSimInp = new SimulatedInputMain(string.Empty, string.Empty, defaultDSK1Source, defaultDSK2Source, defaultDSK3Source, defaultDSK4Source, src);
            }
            else if (bIsDDR)
            {
                // A DDR input takes its A and B sources from the column's DDR settings and
                // defaults for the rest.
                DynSimInp = new SimulatedInputDDR(TheeColumn.SwitcherInputNumber.Value, TheeColumn.DdrSourceA.Value.ToString(), TheeColumn.DdrSourceB.Value.ToString(), defaultSourceC, defaultSourceD, defaultDSK1Source, defaultDSK2Source, defaultDSK3Source, defaultDSK4Source, src);
            }
            else if (TheeColumn.Type.Equals(Interfaces.Constants.ColumnType.VirtualInput))
            {
                // A virtual input leaves A to D empty and gives only the DSK slots defaults.
                DynSimInp = new SimulatedInputME(SwitcherInputNumber.Value, string.Empty, string.Empty, string.Empty, string.Empty, defaultDSK1Source, defaultDSK2Source, defaultDSK3Source, defaultDSK4Source, src);
            }
            else if (TheeColumn.Type.Equals(Interfaces.Constants.ColumnType.Previews) && ControlsHelper.FastEquals(TheeColumn.Id, "WEB_FOLLOW"))
            {
                // The program source is the first VirtualInput column's module id; with no such
                // column, FirstOrDefault returns null and reading SwitcherModuleId throws.
                string pgmModuleId = Switcher.TheColumnList.GetColumnByType(Interfaces.Constants.ColumnType.VirtualInput).FirstOrDefault().SwitcherModuleId;

                // A non-empty WEB_FOLLOW session attribute overrides that module id. Every other
                // slot of this input is set to black.
                if (!string.IsNullOrEmpty(SessionHandler.GetSessionHandler().GetAttribute("WEB_FOLLOW")))
                {
                    pgmModuleId = SessionHandler.GetSessionHandler().GetAttribute("WEB_FOLLOW");
                }

                DynSimInp = new SimulatedInputME(SwitcherInputNumber.Value, pgmModuleId,
                    src,
                    src,
                    src,
                    src,
                    src,
                    src,
                    src,
                    src);

            }
            else if (TheeColumn.Type.Equals(Interfaces.Constants.ColumnType.Previews))
            {
                // Any other preview column gets the full set of default sources.
                DynSimInp = new SimulatedInputME(SwitcherInputNumber.Value,
                    defaultSourceA,
                    defaultSourceB,
                    defaultSourceC,
                    defaultSourceD,
                    defaultDSK1Source,
                    defaultDSK2Source,
                    defaultDSK3Source,
                    defaultDSK4Source,
                    src);
            }

            // If no branch matched, DynSimInp keeps whatever object it held before, and the
            // handler is attached to that object.
            DynSimInp.AttributeChanged += new EventHandler<AttributeChangedEventArgs>(_dynSimInp_AttributeChanged);
        }

        /// <summary>
        /// Recomputes the same background and fade-to-black slots as SetupMESimInp's outgoing
        /// branch, for inputs whose data arrives from outside.
        /// </summary>
        void PrepareIncomingAUTOing()
        {
            iBkgdIndex = bIsMain ? 0 : ((Switcher.iTotalMainTBars) + ((VirtualIndex.Value * (Switcher.iTotalMETBarsPerSwitcherPane)) - (Switcher.iTotalMETBarsPerSwitcherPane)));
            iFtbIndex = bIsMain ? iBkgdIndex + Switcher.iMain_num_dsks + 1 : iBkgdIndex + Switcher.iME_num_dsks + 1;
        }

        /// <summary>
        /// Preview inputs always use slot 0 for background, so fade-to-black sits right after the
        /// DSKs; with iME_num_dsks 4 on an ME that is slot 5.
        /// </summary>
        void PreparePreviewIncomingAUTOing()
        {
            iBkgdIndex = 0;
            iFtbIndex = bIsMain ? iBkgdIndex + Switcher.iMain_num_dsks + 1 : iBkgdIndex + Switcher.iME_num_dsks + 1;
        }

        /// <summary>
        /// Same slot layout as the plain preview: background 0, fade-to-black after the DSK count.
        /// </summary>
        void PrepareMEPreviewIncomingAUTOing()
        {
            iBkgdIndex = 0;
            iFtbIndex = bIsMain ? iBkgdIndex + Switcher.iMain_num_dsks + 1 : iBkgdIndex + Switcher.iME_num_dsks + 1;
        }

        /// <summary>
        /// ME follow columns use the same zero-based layout as the previews.
        /// </summary>
        void PrepareMEFOLLOWIncomingAUTOing()
        {
            iBkgdIndex = 0;
            iFtbIndex = bIsMain ? iBkgdIndex + Switcher.iMain_num_dsks + 1 : iBkgdIndex + Switcher.iME_num_dsks + 1;
        }

        #endregion

        #region Methods

        #region public

        /// <summary>
        /// Builds a default XML description for a column without touching any instance state or
        /// event wiring. SaveAsInputName is passed on to choose how the default sources are
        /// written.
        /// </summary>
        public static XElement CreateSimInpInOutXml(Column col, SimulatedInputType sit, SaveSourceAsInputName SaveAsInputName = SaveSourceAsInputName.No)
        {
            string defaultSourceA, defaultSourceB, defaultSourceC, defaultSourceD, defaultDSK1Source, defaultDSK2Source, defaultDSK3Source, defaultDSK4Source;
            string src = Switcher.TheColumnList.GetColumnByName("black").SwitcherModuleId;

            ProcessSourceChanges.GetDefaultSources(SaveAsInputName, out defaultSourceA, out defaultSourceB, out defaultSourceC, out defaultSourceD, out defaultDSK1Source, out defaultDSK2Source, out defaultDSK3Source, out defaultDSK4Source);

            if (sit == SimulatedInputType.Main) 
            {
                // Unlike the main object built in SetupExpandoObj, this one fills A and B with
                // defaults instead of empty strings.
                return new SimulatedInputMain(defaultSourceA, defaultSourceB, defaultDSK1Source, defaultDSK2Source, defaultDSK3Source, defaultDSK4Source, src).ToXElement();
            }
            else
            {
                return new SimulatedInputME(col.SwitcherInputNumber.Value,
                    defaultSourceA,
                    defaultSourceB,
                    defaultSourceC,
                    defaultSourceD,
                    defaultDSK1Source,
                    defaultDSK2Source,
                    defaultDSK3Source,
                    defaultDSK4Source,
                    src).ToXElement();
            }
        }

        /// <summary>
        /// Sets up the columns that are neither main nor a plain ME. The column's default name
        /// picks the branch, and an unknown name stops in the debugger without creating a new
        /// object.
        /// </summary>
        void SetupOtherSimInps(Column col)
        {
            // DDR columns only need the object; the source-slot identifiers below are left
            // unchanged.
            if (col.Type == Interfaces.Constants.ColumnType.DDR)
            {
                SetupExpandoObj();
                return;
            }

            // For incoming preview data the pane is switched to DSK mode, which IsBKGDAUTOing
            // needs before it will report an auto transition.
            if (ControlsHelper.FastEquals(col.DefaultName, "PREVIEW"))
            {
                if (XMLDirection == ProcessSourceChanges.xml_direction.Outgoing)
                {
                    SetupExpandoObj();
                }
                else
                {
                    SetupExpandoObj();
                    PreparePreviewIncomingAUTOing();
                    SwitcherPaneMode = SwitcherConfigurationMode.Dsk;
                }

                // These identifiers link each slot of this input to its preview source; the
                // ME_PREVIEW branch below does the same with the MEPrev values.
                eSourceA = eAllSwitcherSources.Prev_InputA;
                eSourceB = eAllSwitcherSources.Prev_InputB;
                eSourceC = eAllSwitcherSources.Prev_InputC;
                eSourceD = eAllSwitcherSources.Prev_InputD;
                eDSK1Source = eAllSwitcherSources.Prev_Dsk1;
                eDSK2Source = eAllSwitcherSources.Prev_Dsk2;
                eDSK3Source = eAllSwitcherSources.Prev_Dsk3;
                eDSK4Source = eAllSwitcherSources.Prev_Dsk4;
            }
            else if (ControlsHelper.FastEquals(col.DefaultName, "ME_PREVIEW")) 
            {
                // Same pattern as PREVIEW, with ME preview slot identifiers.
                if (XMLDirection == ProcessSourceChanges.xml_direction.Outgoing)
                {
                    SetupExpandoObj();
                }
                else
                {
                    SetupExpandoObj();
                    PrepareMEPreviewIncomingAUTOing();
                    SwitcherPaneMode = SwitcherConfigurationMode.Dsk;
                }

                eSourceA = eAllSwitcherSources.MEPrev_InputA;
                eSourceB = eAllSwitcherSources.MEPrev_InputB;
                eSourceC = eAllSwitcherSources.MEPrev_InputC;
                eSourceD = eAllSwitcherSources.MEPrev_InputD;
                eDSK1Source = eAllSwitcherSources.MEPrev_Dsk1;
                eDSK2Source = eAllSwitcherSources.MEPrev_Dsk2;
                eDSK3Source = eAllSwitcherSources.MEPrev_Dsk3;
                eDSK4Source = eAllSwitcherSources.MEPrev_Dsk4;
            }
            else if (ControlsHelper.FastEquals(col.DefaultName, "ME_FOLLOW"))
            {
                // ME follow only builds the object and, for incoming data, sets its slots; it
                // changes neither the pane mode nor the source identifiers.
                if (XMLDirection == ProcessSourceChanges.xml_direction.Outgoing)
                {
                    SetupExpandoObj();
                }
                else
                {
                    SetupExpandoObj();
                    PrepareMEFOLLOWIncomingAUTOing();
                }
            }
            else
            {
                // An unrecognised default name breaks into the debugger and returns, leaving
                // DynSimInp as it was.
                Switcher.DebuggerBreak();
                return;
            }
        }



        /// <summary>
        /// Prepares the main input; incoming data also computes its slots, giving background 0 and
        /// fade-to-black at iMain_num_dsks + 1.
        /// </summary>
        void SetupMainSimInp()
        {
            SetupExpandoObj();

            if (XMLDirection == ProcessSourceChanges.xml_direction.Incoming)
            {
                PrepareIncomingAUTOing();
            }
        }


        /// <summary>
        /// Handler attached in SetupExpandoObj; it forwards every change event from the object to
        /// DynSimInpAttrChanged.
        /// </summary>
        private void _dynSimInp_AttributeChanged(object sender, AttributeChangedEventArgs e)
        {
            DynSimInpAttrChanged(sender, e);
        }

        /// <summary>
        /// Records one attribute change. The dotted attribute path is looked up in
        /// DataChangeToESIDC to find its enum key, and the path is then handed to BuildXElement
        /// even when it has no key.
        /// </summary>
        void DynSimInpAttrChanged(object sender, AttributeChangedEventArgs e)
        {
            // xmlChged is reused for every event, so it is emptied first to keep paths from piling
            // up.
            xmlChged.Length = 0;

            // Events whose name is the literal "AttributeChanged" are ignored entirely and reach
            // neither DataChanged nor the XML.
            if (ControlsHelper.NotEquals(e.attrChgd, "AttributeChanged"))
            {


                xmlChged.Append(e.attrChgd);

                eSimInpDataChanged eVal = eSimInpDataChanged.None;
                // Only paths listed in the map are recorded in DataChanged; a repeated key keeps
                // the latest value of the batch.
                if (DataChangeToESIDC.TryGetValue(xmlChged.ToString(), out eVal))
                {
                    // Strings, doubles and ints are unboxed to their own types before storing; any
                    // other non-null value is stored as an object.
                    if (e.NewValue is string)
                    {
                        DataChanged.AddOrUpdate(eVal, (string)e.NewValue);
                    }
                    else if (e.NewValue is double)
                    {
                        DataChanged.AddOrUpdate(eVal, (double)e.NewValue);
                    }
                    else if (e.NewValue is int)
                    {
                        DataChanged.AddOrUpdate(eVal, (int)e.NewValue);
                    }
                    else if (e.NewValue != null)
                    {
                        DataChanged.AddOrUpdate(eVal, e.NewValue);
                    }
                    else
                    {
                        // A null new value breaks into the debugger and is not recorded, though
                        // the XML step below still runs.
                        Switcher.DebuggerBreak();
                    }
                }

                BuildXElement(e);
            }
        }

        /// <summary>
        /// Outgoing only: refreshes the full XML snapshot on every change and, unless the path is
        /// silent, writes the changed value into the delta tree.
        /// </summary>
        void BuildXElement(AttributeChangedEventArgs e)
        {
            if (XMLDirection == ProcessSourceChanges.xml_direction.Outgoing)
            {

                // The cast follows the same flags as SetupExpandoObj: main, then DDR, otherwise an
                // ME object.
                _simInpFullXml = bIsMain ? ((SimulatedInputMain)DynSimInp).ToXElement() : bIsDDR ? ((SimulatedInputDDR)DynSimInp).ToXElement() : ((SimulatedInputME)DynSimInp).ToXElement();

                // if its the first change call
                // only properties names should be attributes
                if (_simInpChangedXml == null || (!_simInpChangedXml.HasAttributes && !_simInpChangedXml.HasElements))
                {
                    _simInpChangedXml = SetDefaultSimInpChangedXml(DynSimInp);
                }

                // Paths ending in SuffixSilent still refresh the full snapshot and DataChanged but
                // leave the delta tree unchanged.
                if (!xmlChged.ToString().EndsWith(SuffixSilent))
                {
                    // Each dot-separated segment becomes one level of the delta tree, and the last
                    // segment is an attribute name.
                    List<string> aList = xmlChged.ToString().Split('.').ToList();

                    UpdateSimInpChgedXml(_simInpChangedXml, aList, e.NewValue);
                }
            }
        }

        /// <summary>
        /// Walks or builds the element path one level per call. Segment 0 stands for xe itself and
        /// is never compared with its name, and the path needs at least two segments. Example: path
        /// "a.b#2.c" at Level 0 ensures a child b with z_order_position 2, recurses into it, and at
        /// Level 1 sets attribute c to the value.
        /// </summary>
        void UpdateSimInpChgedXml(XElement xe, List<string> ListOfNodeNames, object value, int Level = 0)
        {
            if (xe == null)
            {
                return;
            }

            // The second-to-last level holds the element that owns the attribute.
            // XElement.SetAttributeValue replaces an existing attribute and removes it when the
            // value is null.
            if (Level == ListOfNodeNames.Count - 2)
            {
                xe.SetAttributeValue(ListOfNodeNames[Level + 1], value);
            }
            else
            {
                if (xe.HasElements)
                {
                    bool bElmName = false;

                    // A segment such as "overlay#3" names element overlay whose z_order_position
                    // is 3, so several same-named siblings can be told apart.
                    if (ListOfNodeNames[Level + 1].Contains('#'))
                    {
                        bElmName = xe.Elements().Any((XE) => 
                        {
                            return ControlsHelper.FastEquals(XE.Name.LocalName, ListOfNodeNames[Level + 1].Split('#')[0]) &&
                                XE.Attribute("z_order_position") != null &&
                                ControlsHelper.FastEquals(XE.Attribute("z_order_position").Value, ListOfNodeNames[Level + 1].Split('#')[1]);
                        });
                    }
                    else
                    {
                        bElmName = xe.Elements().Select((XE) => { return XE.Name.LocalName; }).Any((xeName) => { return ControlsHelper.FastEquals(xeName, ListOfNodeNames[Level + 1]); });
                    }

                    // A missing child is added exactly once, so repeated changes to the same path
                    // reuse one element instead of adding duplicates.
                    if (!bElmName)
                    {
                        if (ListOfNodeNames[Level + 1].Contains('#'))
                        {
                            xe.Add(new XElement(ListOfNodeNames[Level + 1].Split('#')[0], new XAttribute("z_order_position", ListOfNodeNames[Level + 1].Split('#')[1])));
                        }
                        else
                        {
                            xe.Add(new XElement(ListOfNodeNames[Level + 1]));
                        }
                    }
                }
                else
                {
                    if (ListOfNodeNames[Level + 1].Contains('#'))
                    {
                        xe.Add(new XElement(ListOfNodeNames[Level + 1].Split('#')[0], new XAttribute("z_order_position", ListOfNodeNames[Level + 1].Split('#')[1])));
                    }
                    else
                    {
                        xe.Add(new XElement(ListOfNodeNames[Level + 1]));
                    }
                }

                // Looks the child up again by the same name and position rules. A null result ends
                // the recursion at the null check.
                XElement xeElement = null;

                if (ListOfNodeNames[Level + 1].Contains('#'))
                {
                    string ElementName = ListOfNodeNames[Level + 1].Split('#')[0];
                    string OverlayIndex = ListOfNodeNames[Level + 1].Split('#')[1];
                    xeElement = xe.Elements(ElementName).FirstOrDefault((elem) => { return elem.Attribute("z_order_position") != null && elem.Attribute("z_order_position").Value.Equals(OverlayIndex); });
                }
                else
                {
                    xeElement = xe.Element(ListOfNodeNames[Level + 1]);
                }
                // Level is incremented before the call, so the next call works one segment deeper.
                UpdateSimInpChgedXml(xeElement, ListOfNodeNames, value, ++Level);
            }
        }


        #endregion

        #region internal public
        /// <summary>
        /// Source-slot identifiers for this input. SetupOtherSimInps assigns them only for PREVIEW
        /// and ME_PREVIEW columns; other setups leave them unchanged.
        /// </summary>
        public eAllSwitcherSources eSourceA { get; internal set; }
        public eAllSwitcherSources eSourceB { get; internal set; }
        public eAllSwitcherSources eSourceC { get; internal set; }
        public eAllSwitcherSources eSourceD { get; internal set; }
        public eAllSwitcherSources eDSK1Source { get; internal set; }
        public eAllSwitcherSources eDSK2Source { get; internal set; }
        public eAllSwitcherSources eDSK3Source { get; internal set; }
        public eAllSwitcherSources eDSK4Source { get; internal set; }
        #endregion

        #endregion

        #endregion

        #region Public Properties

        #region Backward Compatible Controllers get-only data elements

        /// <summary>
        /// True only in DSK pane mode and while the background T-bar speed is non-zero; the
        /// position string returned with the speed is ignored.
        /// </summary>
        public bool IsBKGDAUTOing
        {
            get
            {
                string strDummy;
                return SwitcherPaneMode == SwitcherConfigurationMode.Dsk ? GetTBarSpeed(eElements.bkgd, out strDummy) != 0 : false;
            }
        }

        /// <summary>
        /// Maps a slot number to a transition element: 0 is background, 1 is DSK1, and 2 to 4
        /// become fade-to-black when they equal iDSKCount + 1, otherwise the matching DSK. Example:
        /// with iDSKCount 2, index 3 checks fade-to-black and index 2 checks DSK2. Index 5 is
        /// always fade-to-black, and any other index returns false.
        /// </summary>
        public bool GetIfDskAutoingByIndex(int iIndex)
        {
            bool isAutoing = false;
            string strDummy;
            switch (iIndex)
            {
                case 0:
                    isAutoing = GetTBarSpeed(eElements.bkgd, out strDummy) != 0;
                    break;
                case 1:
                    isAutoing = GetTBarSpeed(eElements.dsk1, out strDummy) != 0;
                    break;
                case 2:
                    isAutoing = GetTBarSpeed((iIndex == (iDSKCount + 1)) ? eElements.ftb : eElements.dsk2, out strDummy) != 0;
                    break;
                case 3:
                    isAutoing = GetTBarSpeed((iIndex == (iDSKCount + 1)) ? eElements.ftb : eElements.dsk3, out strDummy) != 0;
                    break;
                case 4:
                    isAutoing = GetTBarSpeed((iIndex == (iDSKCount + 1)) ? eElements.ftb : eElements.dsk4, out strDummy) != 0;
                    break;
                case 5:
                    isAutoing = GetTBarSpeed(eElements.ftb, out strDummy) != 0;
                    break;
                default:
                    isAutoing = false;
                    break;
            }
            return isAutoing;
        }
        #endregion

        #region Controllers data elements

        public bool PreLoad
        {
            get
            {
                return GetPreLoad();
            }
            internal set
            {
                SetPreLoad(value);
            }
        }

        public string BCKDEffect
        {
            get
            {
                return GetBCKDEffect();
            }
            internal set
            {
                SetBCKDEffect(value, false);
            }
        }

        /// <summary>
        /// Reads the same value as BCKDEffect; only the setter differs, passing true as the silent
        /// flag to SetBCKDEffect.
        /// </summary>
        public string BCKDEffectSilent
        {
            get
            {
                return GetBCKDEffect();
            }
            internal set
            {
                SetBCKDEffect(value, true);
            }
        }

        public string BCKDDefaultEffect
        {
            get
            {
                return GetBCKDDefaultEffect();
            }
            internal set
            {
                SetBCKDDefaultEffect(value);
            }
        }

        /// <summary>
        /// The four DSK effect properties differ only in the element passed to the shared effect
        /// getter and setter.
        /// </summary>
        public string DSK1Effect
        {
            get { return GetEffectForDSK(eElements.dsk1); }
            internal set { SetEffectForDSK(eElements.dsk1, value); }
        }

        public string DSK2Effect
        {
            get { return GetEffectForDSK(eElements.dsk2); }
            internal set { SetEffectForDSK(eElements.dsk2, value); }
        }

        public string DSK3Effect
        {
            get { return GetEffectForDSK(eElements.dsk3); }
            internal set { SetEffectForDSK(eElements.dsk3, value); }
        }

        public string DSK4Effect
        {
            get { return GetEffectForDSK(eElements.dsk4); }
            internal set { SetEffectForDSK(eElements.dsk4, value); }
        }

        /// <summary>
        /// Slot numbers are 1-based. Index 1 is always accepted; 2 to 4 only up to iDSKCount.
        /// Example: with iDSKCount 2, index 3 matches no branch and is dropped without a debugger
        /// break, while 0 or below and above 4 do break.
        /// </summary>
        internal void SetDSKEffectByIndex(int iIndex, string source)
        {
            if (iIndex <= 0)
            {
                Switcher.DebuggerBreak();
            }
            else if (iIndex == 1)
            {
                DSK1Effect = source;
            }
            else if (iDSKCount > 1 && iIndex == 2)
            {
                DSK2Effect = source;
            }
            else if (iDSKCount > 2 && iIndex == 3)
            {
                DSK3Effect = source;
            }
            else if (iDSKCount > 3 && iIndex == 4)
            {
                DSK4Effect = source;
            }
            else if (iIndex > 4)
            {
                Switcher.DebuggerBreak();
            }
        }

        /// <summary>
        /// Uses the same rules as the setter; any index that is rejected or beyond iDSKCount
        /// returns an empty string.
        /// </summary>
        public string GetDSKEffectByIndex(int iIndex)
        {
            if (iIndex <= 0)
            {
                Switcher.DebuggerBreak();
            }
            else if (iIndex == 1)
            {
                return DSK1Effect;
            }
            else if (iDSKCount > 1 && iIndex == 2)
            {
                return DSK2Effect;
            }
            else if (iDSKCount > 2 && iIndex == 3)
            {
                return DSK3Effect;
            }
            else if (iDSKCount > 3 && iIndex == 4)
            {
                return DSK4Effect;
            }
            else if (iIndex > 4)
            {
                Switcher.DebuggerBreak();
            }
            return string.Empty;
        }

        public string SourceASource
        {
            get
            {
                return GetSourceASource();
            }
            internal set
            {
                SetSourceASource(value, false);
            }
        }

        /// <summary>
        /// Write-only; it passes true as the silent flag to SetSourceASource.
        /// </summary>
        internal string SourceASourceSilent
        {
            set
            {
                SetSourceASource(value, true);
            }
        }

        /// <summary>
        /// Turns the stored module id into the matching column's Id. It returns an empty string
        /// when the source is blank or no column has that module id.
        /// </summary>
        public string SourceASwitcherID
        {
            get
            {
                if (ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(GetSourceASource()))
                {
                    Column col = Switcher.TheColumnList.GetColumnByInternalSwitcherModuleId(GetSourceASource());
                    if (col == null)
                    {
                        return string.Empty;
                    }
                    return col.Id;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Looks up the column by module id with no blank check. The B, C, D and DSK column methods
        /// below follow the same pattern.
        /// </summary>
        public Column SourceAColumn()
        {
            return Switcher.TheColumnList.GetColumnByInternalSwitcherModuleId(SourceASource);
        }

        public string SourceBSource
        {
            get
            {
                return GetSourceBSource();
            }
            internal set
            {
                SetSourceBSource(value, false);
            }
        }

        internal string SourceBSourceSilent
        {
            set
            {
                SetSourceBSource(value, true);
            }
        }

        public string SourceBSwitcherID
        {
            get
            {
                if (ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(GetSourceBSource()))
                {
                    Column col = Switcher.TheColumnList.GetColumnByInternalSwitcherModuleId(GetSourceBSource());
                    if (col == null)
                    {
                        return string.Empty;
                    }
                    return col.Id;
                }
                return string.Empty;
            }
        }

        public Column SourceBColumn()
        {
            return Switcher.TheColumnList.GetColumnByInternalSwitcherModuleId(SourceBSource);
        }

        /// <summary>
        /// C and D have no silent variant; their setters take only the value.
        /// </summary>
        public string SourceCSource
        {
            get { return GetSourceCSource(); }
            internal set { SetSourceCSource(value); }
        }

        public string SourceCSwitcherID
        {
            get
            {
                if (ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(GetSourceCSource()))
                {
                    Column col = Switcher.TheColumnList.GetColumnByInternalSwitcherModuleId(GetSourceCSource());
                    if (col == null)
                    {
                        return string.Empty;
                    }
                    return col.Id;
                }
                return string.Empty;
            }
        }

        public Column SourceCColumn()
        {
            return Switcher.TheColumnList.GetColumnByInternalSwitcherModuleId(SourceCSource);
        }

        public string SourceDSource
        {
            get { return GetSourceDSource(); }
            internal set { SetSourceDSource(value); }
        }

        public string SourceDSwitcherID
        {
            get
            {
                if (ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(GetSourceDSource()))
                {
                    Column col = Switcher.TheColumnList.GetColumnByInternalSwitcherModuleId(GetSourceDSource());
                    if (col == null)
                    {
                        return string.Empty;
                    }
                    return col.Id;
                }
                return string.Empty;
            }
        }

        public Column SourceDColumn()
        {
            return Switcher.TheColumnList.GetColumnByInternalSwitcherModuleId(SourceDSource);
        }

        /// <summary>
        /// The DSK source properties share one getter and setter keyed by the DSK element.
        /// </summary>
        public string DSK1Source
        {
            get { return GetSourceForDSK(eElements.dsk1); }
            internal set { SetSourceForDSK(eElements.dsk1, value); }
        }

        public Column DSK1SourceColumn()
        {
            return Switcher.TheColumnList.GetColumnByInternalSwitcherModuleId(DSK1Source);
        }

        public string DSK2Source
        {
            get { return GetSourceForDSK(eElements.dsk2); }
            internal set { SetSourceForDSK(eElements.dsk2, value); }
        }

        public Column DSK2SourceColumn()
        {
            return Switcher.TheColumnList.GetColumnByInternalSwitcherModuleId(DSK2Source);
        }

        public string DSK3Source
        {
            get { return GetSourceForDSK(eElements.dsk3); }
            internal set { SetSourceForDSK(eElements.dsk3, value); }
        }

        public Column DSK3SourceColumn()
        {
            return Switcher.TheColumnList.GetColumnByInternalSwitcherModuleId(DSK3Source);
        }

        public string DSK4Source
        {
            get { return GetSourceForDSK(eElements.dsk4); }
            internal set { SetSourceForDSK(eElements.dsk4, value); }
        }

        public Column DSK4SourceColumn()
        {
            return Switcher.TheColumnList.GetColumnByInternalSwitcherModuleId(DSK4Source);
        }

        /// <summary>
        /// A null, empty or whitespace source is ignored entirely, even for an out-of-range index.
        /// Otherwise the same 1-based rules as SetDSKEffectByIndex apply.
        /// </summary>
        internal void SetDSKSourceByIndex(int iIndex, string source)
        {
            if (ControlsHelper.IsNOTNullOrEmptyOrEmptySpace(source))
            {
                if (iIndex <= 0)
                {
                    Switcher.DebuggerBreak();
                }
                else if (iIndex == 1)
                {
                    DSK1Source = source;
                }
                else if (iDSKCount > 1 && iIndex == 2)
                {
                    DSK2Source = source;
                }
                else if (iDSKCount > 2 && iIndex == 3)
                {
                    DSK3Source = source;
                }
                else if (iDSKCount > 3 && iIndex == 4)
                {
                    DSK4Source = source;
                }
                else if (iIndex > 4)
                {
                    Switcher.DebuggerBreak();
                }
            }
        }

        /// <summary>
        /// Mirrors GetDSKEffectByIndex, returning an empty string for any slot it rejects.
        /// </summary>
        public string GetDSKSourceByIndex(int iIndex)
        {
            if (iIndex <= 0)
            {
                Switcher.DebuggerBreak();
            }
            else if (iIndex == 1)
            {
                return DSK1Source;
            }
            else if (iDSKCount > 1 && iIndex == 2)
            {
                return DSK2Source;
            }
            else if (iDSKCount > 2 && iIndex == 3)
            {
                return DSK3Source;
            }
            else if (iDSKCount > 3 && iIndex == 4)
            {
                return DSK4Source;
            }
            else if (iIndex > 4)
            {
                Switcher.DebuggerBreak();
            }
            return string.Empty;
        }

        /// <summary>
        /// Numeric view of the background T-bar position; the setter passes the number with an
        /// empty string, so only the numeric form is supplied.
        /// </summary>
        public double? BKGDTBarPositionDbl
        {
            get
            {
                string tPosition = string.Empty;
                return GetTBarPosition(eElements.bkgd, out tPosition);
            }
            internal set
            {
                SetTBarPosition(eElements.bkgd, value, string.Empty, false);
            }
        }

        /// <summary>
        /// Text view of the same position; the setter passes a null number, so only the string form
        /// is supplied.
        /// </summary>
        public string BKGDTBarPositionStr
        {
            get
            {
                string tPosition = string.Empty;
                GetTBarPosition(eElements.bkgd, out tPosition);
                return tPosition;
            }
            internal set
            {
                SetTBarPosition(eElements.bkgd, null, value, false);
            }
        }
        
        public double BKGD_Z_TBarPositionDbl
        {
            get
            {
                return Convert.ToDouble(BKGDTBarPositionStr.Split(',')[0], CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// X is the second field; "0.5" alone gives 0.0. The string is split again on each call.
        /// </summary>
        public double BKGD_X_TBarPositionDbl
        {
            get
            {
                if (BKGDTBarPositionStr.Split(',').Count() > 1)
                {
                    return Convert.ToDouble(BKGDTBarPositionStr.Split(',')[1], CultureInfo.InvariantCulture);
                }
                else
                {
                    return 0.0;
                }
            }
        }

        /// <summary>
        /// Y is the third field, or 0.0 when fewer than three fields are present.
        /// </summary>
        public double BKGD_Y_TBarPositionDbl
        {
            get
            {
                if (BKGDTBarPositionStr.Split(',').Count() > 2)
                {
                    return Convert.ToDouble(BKGDTBarPositionStr.Split(',')[2], CultureInfo.InvariantCulture);
                }
                else
                {
                    return 0.0;
                }
            }
        }

        /// <summary>
        /// Silent counterparts of the two setters above, passing true as the silent flag to
        /// SetTBarPosition.
        /// </summary>
        internal double? BKGDTBarPositionDblSilent
        {
            set
            {
                SetTBarPosition(eElements.bkgd, value, string.Empty, true);
            }
        }

        internal string BKGDTBarPositionStrSilent
        {
            set
            {
                SetTBarPosition(eElements.bkgd, null, value, true);
            }
        }

        #endregion

        #endregion
    }

}
