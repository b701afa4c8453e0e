/*
 * Rewrites a stored preset's simulated-input XML so that every source reference points at a column
 * of the current column list, then loads that XML into the pane's data and refreshes the buttons,
 * DSKs and datalinks. A preset load goes OnMemPresetLoad, then LoadSession, then DeSerialization,
 * which calls UnFluff (in-place source rewriting, guarded by a "processed" attribute so it runs
 * once per element) and PrepareSources before handing the simulated_input element to
 * OutSimInpData. During undo or redo, DeSerialization caches the last preset elements, and
 * ResetPreviousXE clears that cache. UpdateSwitcherDatalink publishes the chosen source's long
 * name and comment through the shortcut system.
 */
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Shortcuts;
using Components.UI.Switcher.Entities;
using Components.UI.Switcher.Interfaces;
using Components.UI.VideoControls.Helpers;
using Components.UI.VideoControls.Interfaces;
using Components.UI.VideoControls.PresetDock;
using FrameWork.Events.Args;
using Components.UI.Controls;
using Framework.UI;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Xml.XPath;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Config;
using Components.UI.Controls.InfoMessages;
using Components.UI.Switcher.Helper;
using Components.UI.FileBrowsers.Helpers;
namespace Components.UI.Switcher
{
	public sealed partial class SwitcherViewModel : ViewModelBase, ISwitcherViewModel, IPreviewModeSupport, IShortcutProvider, ISwitcherPane, IDisposable
	{
		/// <summary>
		/// Resolves every source reference in siminp/simulated_input to a column module id, editing
		/// the element in place. It does nothing when the element is null, has no children or no
		/// attributes, is already marked processed, or when undoing or redoing unless the second
		/// argument forces it.
		/// </summary>
		internal void UnFluff(ref XElement xeDeserialize, bool YouBettaUnFluffCuzIDontKareAboutUndoRedo = false)
		{
			// Undo and redo reuse elements that were already rewritten, so rewriting is skipped
			// for them unless the caller insists.
			bool IsDoRedoWithoutReCreation = (Redoing || Undoing) && !YouBettaUnFluffCuzIDontKareAboutUndoRedo;
			// The "processed" attribute is set at the end of the method, so a second call on the
			// same element is a no-op; an element without simulated_input returns early and stays
			// unmarked.
			if (xeDeserialize != null && xeDeserialize.HasElements && xeDeserialize.HasAttributes && xeDeserialize.Attribute("processed") is null && !IsDoRedoWithoutReCreation)
			{
				var xeSimulatedInput = xeDeserialize.Element("siminp") == null ? null : xeDeserialize.Element("siminp").Element("simulated_input");
				if (xeSimulatedInput is null)
				{
					return;
				}
                // The Main pane keeps its two sources as main_source and preview_source
                // attributes, while the other pane types keep source_a to source_d child elements
                // with their own source attribute.
                if (IsMain)
                {
                    if (xeSimulatedInput.IsXAttributeExistAndNotNull("main_source"))
                    {
                        var src = xeSimulatedInput.Attribute("main_source").Value;
                        // Looking up by name first and then by module id lets presets saved either
                        // way resolve to the same column.
                        var cmh = _columnList.GetColumnByName(src) ?? _columnList.GetColumnByInternalSwitcherModuleId(src);
                        var sc = _columnList.GetColumnByName(Switcher.DefSourceASource);
                        // A RawDdr match is swapped for the DDR column of the same name; if there
                        // is none, cmh becomes null and the default handling below applies.
                        if (cmh is { Type: ColumnType.RawDdr })
                        {
                            cmh = _columnList.GetColumnByName(src, ColumnType.DDR);
                        }
                        // Unresolved with a default column present: the default's id is written
                        // only when SaveSourceAsInputName is on, otherwise the value stays as
                        // saved; resolved: its module id; neither: 0. Example: main_source "Cam 3"
                        // is missing, DefSourceASource exists and the flag is on, so main_source
                        // becomes that default column's module id.
                        if (cmh == null && sc != null)
                        {//The Source Column doest Exist ------
                            if (Entities.Versioning.SaveSourceAsInputName)
                            {
                                xeSimulatedInput.SetAttributeValue("main_source", sc.SwitcherModuleId);
                            }
                        } else if (cmh != null)
                        {
                            xeSimulatedInput.SetAttributeValue("main_source", cmh.SwitcherModuleId);
                        }else
                        {
                            xeSimulatedInput.SetAttributeValue("main_source", 0);
                        }

                    } else if (xeSimulatedInput.Element("source_a") != null)
                    {
                        if (xeSimulatedInput.Element("source_a").Attribute("source") is not null)
                        {
                            var src = xeSimulatedInput.Element("source_a").Attribute("source").Value;
                            // The value is read before removal, so dropping source_a here loses
                            // nothing.
                            xeSimulatedInput.Element("source_a").Remove();
                            var cmh = _columnList.GetColumnByName(src);
                            var sc = _columnList.GetColumnByName(Switcher.DefSourceASource);
                            if (cmh == null && sc != null)
                            {//The Source Column doest Exist ------
                                if (Entities.Versioning.SaveSourceAsInputName)
                                {
                                    xeSimulatedInput.SetAttributeValue("main_source", sc.SwitcherModuleId);
                                }
                            }
                            else if (cmh != null)
                            {
                                xeSimulatedInput.SetAttributeValue("main_source", cmh.SwitcherModuleId);
                            }
                            else
                            {
                                xeSimulatedInput.SetAttributeValue("main_source", 0);
                            }                            
                            // The Main pane uses two sources, so any leftover source_c and
                            // source_d elements are discarded.
                            if (xeSimulatedInput.Element("source_c") != null)
                            {
                                xeSimulatedInput.Element("source_c").Remove();
                            }
                            if (xeSimulatedInput.Element("source_d") != null)
                            {
                                xeSimulatedInput.Element("source_d").Remove();
                            }
                        }
                    } else
                    {
                        // With neither the attribute nor source_a present, main_source gets the
                        // default A column's id, or 0 when that column is absent.
                        var sc = _columnList.GetColumnByName(Switcher.DefSourceASource);
                        if (sc != null)
                        {
                            xeSimulatedInput.SetAttributeValue("main_source", sc.SwitcherModuleId);
                        }
                        else
                        {
                            xeSimulatedInput.SetAttributeValue("main_source", 0);
                        }
                    }
                    // Same resolution as for main_source, with DefSourceBSource as the default and
                    // source_b as the layout to convert.
                    if (xeSimulatedInput.IsXAttributeExistAndNotNull("preview_source"))
                    {
                        var src = xeSimulatedInput.Attribute("preview_source").Value;
                        var cmh = _columnList.GetColumnByName(src) ?? _columnList.GetColumnByInternalSwitcherModuleId(src);
                        var sc = _columnList.GetColumnByName(Switcher.DefSourceBSource);
                        if (cmh is { Type: ColumnType.RawDdr })
                        {
                            cmh = _columnList.GetColumnByName(src, ColumnType.DDR);
                        }
                        if (cmh == null && sc != null)
                        {//The Source Column doest Exist ------
                            if (Entities.Versioning.SaveSourceAsInputName)
                            {
                                xeSimulatedInput.SetAttributeValue("preview_source", sc.SwitcherModuleId);
                            }
                        }
                        else if (cmh != null)
                        {
                            xeSimulatedInput.SetAttributeValue("preview_source", cmh.SwitcherModuleId);
                        }else
                        {
                            xeSimulatedInput.SetAttributeValue("preview_source", 0);
                        }
                    }
                    else if (xeSimulatedInput.Element("source_b") != null)
                    {
                        if (xeSimulatedInput.Element("source_b").Attribute("source") is not null)
                        {
                            var src = xeSimulatedInput.Element("source_b").Attribute("source").Value;
                            xeSimulatedInput.Element("source_b").Remove();
                            var cmh = _columnList.GetColumnByName(src);
                            var sc = _columnList.GetColumnByName(Switcher.DefSourceBSource);
                            if (cmh == null && sc != null)
                            {//The Source Column doest Exist ------
                                if (Entities.Versioning.SaveSourceAsInputName)
                                {
                                    xeSimulatedInput.SetAttributeValue("preview_source", sc.SwitcherModuleId);
                                }
                            }
                            else if (cmh != null)
                            {
                                xeSimulatedInput.SetAttributeValue("preview_source", cmh.SwitcherModuleId);
                            }else
                            {
                                xeSimulatedInput.SetAttributeValue("preview_source", 0);
                            }
                        }
                    }
					else
                    {
                        var sc = _columnList.GetColumnByName(Switcher.DefSourceBSource);
                        if (sc != null)
                        {
                            xeSimulatedInput.SetAttributeValue("preview_source", sc.SwitcherModuleId);
                        }
                        else
                        {
                            xeSimulatedInput.SetAttributeValue("preview_source", 0);
                        }
                    }
				}
				else
				{
					// Positions 0 to 3 of this list are the defaults for source_a to source_d and
					// are indexed by element position below.
					var ListOfDefSources = new List<string> { Switcher.DefSourceASource, Switcher.DefSourceBSource, Switcher.DefSourceCSource, Switcher.DefSourceDSource };
					// A preset in the attribute layout is converted into four source elements,
					// each with a neutral position block (scale 1.0, zero offsets, crops and
					// rotations); c and d take the default sources, a and b take the saved main
					// and preview values.
					if(xeSimulatedInput.Attribute("main_source") != null && xeSimulatedInput.Attribute("preview_source") != null)
					{
						xeSimulatedInput.SetAttributeValue("simulated_input_number", TheSwitcherPaneData.OutSimInpData.SimulatedInputColumnIndex.Value);
						Func<string, string, XElement> XElement_SetSimulatedInput_SourceSection = (string sourceName, string sourceNumber) =>
							   new XElement("source_" + sourceName, new XAttribute("source", sourceNumber),
							   new XElement("position", new XAttribute("scale_x", "1.0"), new XAttribute("scale_y", "1.0"), new XAttribute("offset_x", "0.0"), new XAttribute("offset_y", "0.0"), new XAttribute("crop_left", "0.0"),
							   new XAttribute("crop_right", "0.0"), new XAttribute("crop_top", "0.0"), new XAttribute("crop_bottom", "0.0"), new XAttribute("crop_smooth_horizontal", 0.000000),
							   new XAttribute("crop_smooth_vertical", 0.000000), new XAttribute("rotation_x", "0.0"), new XAttribute("rotation_y", "0.0"), new XAttribute("rotation_z", "0.0"), 
                               new XAttribute("border_name",string.Empty)));
						// Each AddFirst inserts at the front, so adding d, c, b, a in that order
						// leaves a, b, c, d first, matching ListOfDefSources.
						xeSimulatedInput.AddFirst(XElement_SetSimulatedInput_SourceSection("d", Switcher.DefSourceDSource));
						xeSimulatedInput.AddFirst(XElement_SetSimulatedInput_SourceSection("c", Switcher.DefSourceCSource));
						xeSimulatedInput.AddFirst(XElement_SetSimulatedInput_SourceSection("b", xeSimulatedInput.Attribute("preview_source").Value));
						xeSimulatedInput.AddFirst(XElement_SetSimulatedInput_SourceSection("a", xeSimulatedInput.Attribute("main_source").Value));
						// Setting an attribute to null removes it, so the loop below sees only the
						// new child source attributes.
						xeSimulatedInput.SetAttributeValue("main_source", null);
						xeSimulatedInput.SetAttributeValue("preview_source", null);
					}
					// Every non-overlay child gets a position index in document order, and that
					// index picks the fallback default, so the defaults line up with a to d only
					// while the source elements come first.
					xeSimulatedInput.Elements().Where(XE => XE.Name.LocalName.NotEquals("overlay")).Select<XElement, IndexedItem<XElement, int>>((XElement x, int i) => new IndexedItem<XElement, int>(x, i)).ForEach(xe =>
					 {
						 // A child with its own source resolves by name or module id, with the
						 // RawDdr redirect and the same three-way fallback as the Main branch.
						 if (xe.Value.Attribute("source") != null)
						 {
							 var src = xe.Value.Attribute("source").Value;
							 var cmh_for_a = _columnList.GetColumnByName(src) ?? _columnList.GetColumnByInternalSwitcherModuleId(src);
							 var when_no_a_sc = _columnList.GetColumnByName(ListOfDefSources[xe.Index]);
							 if (cmh_for_a is { Type: ColumnType.RawDdr })
							 {
								 cmh_for_a = _columnList.GetColumnByName(src, ColumnType.DDR);
							 }
							 if (cmh_for_a == null && when_no_a_sc != null)
							 {
								 if (Entities.Versioning.SaveSourceAsInputName)
								 {
									 xe.Value.SetAttributeValue("source", when_no_a_sc.SwitcherModuleId);
								 }
							 }
							 else if (cmh_for_a != null)
							 {
								 xe.Value.SetAttributeValue("source", cmh_for_a.SwitcherModuleId);
							 }else
                             {
								 xe.Value.SetAttributeValue("source", 0);
                             }
						 }else if (xeSimulatedInput.IsXAttributeExistAndNotNull("main_source") && xe.Index == 0)
                         {
							 var src = xeSimulatedInput.Attribute("main_source").Value;
							 var cmh_for_a = _columnList.GetColumnByName(src);
							 var when_no_a_sc = _columnList.GetColumnByName(ListOfDefSources[xe.Index]);
							 if (cmh_for_a == null && when_no_a_sc != null)
							 {
								 if (Entities.Versioning.SaveSourceAsInputName)
								 {
									 xe.Value.SetAttributeValue("source", when_no_a_sc.SwitcherModuleId);
								 }
							 }
							 else if (cmh_for_a != null)
							 {
								 xe.Value.SetAttributeValue("source", cmh_for_a.SwitcherModuleId);
							 }else
                             {
								 xe.Value.SetAttributeValue("source", 0);
							 }
						 }
						 else if (xeSimulatedInput.IsXAttributeExistAndNotNull("preview_source") && xe.Index == 1)
						 {
							 var src = xeSimulatedInput.Attribute("preview_source").Value;
							 var cmh_for_a = _columnList.GetColumnByName(src);
							 var when_no_a_sc = _columnList.GetColumnByName(ListOfDefSources[xe.Index]);
							 if (cmh_for_a == null && when_no_a_sc != null)
							 {
                                 if (Entities.Versioning.SaveSourceAsInputName)
                                 {
									 xe.Value.SetAttributeValue("source", when_no_a_sc.SwitcherModuleId);
								 }
							 }
							 else if (cmh_for_a != null)
							 {
								 xe.Value.SetAttributeValue("source", cmh_for_a.SwitcherModuleId);
							 }else
                             {
								 xe.Value.SetAttributeValue("source", 0);
							 }
						 }
					 });
				}
				// Overlay fallbacks by overlay position: the four overlay defaults, then the
				// DefFTBSource entry at index 4.
				var ListOfDefOverlaySources = new List<string> { Switcher.DefOvr1Source, Switcher.DefOvr2Source, Switcher.DefOvr3Source, Switcher.DefOvr4Source, Switcher.DefFTBSource };
				xeSimulatedInput.Elements("overlay").Select<XElement, IndexedItem<XElement, int>>((XElement x, int i) => new IndexedItem<XElement, int>(x, i)).ForEach(overlay =>
				{
					if (overlay.Value.IsXAttributeExistAndNotNull("source"))
					{
						var src = overlay.Value.Attribute("source").Value;
						var cmh_for_a = _columnList.GetColumnByName(src) ?? _columnList.GetColumnByInternalSwitcherModuleId(src);
						// The "Black" column is substituted for one overlay position below.
						var tmp_when_no_a_sc = _columnList.GetColumnByName("Black");
						var when_no_a_sc = _columnList.GetColumnByName(ListOfDefOverlaySources[overlay.Index]);
						if (cmh_for_a is { Type: ColumnType.RawDdr })
						{
							cmh_for_a = _columnList.GetColumnByName(src, ColumnType.DDR);
						}
						if (cmh_for_a == null && when_no_a_sc != null)
						{
                            if (Entities.Versioning.SaveSourceAsInputName)
                            {
                                overlay.Value.SetAttributeValue("source", when_no_a_sc.SwitcherModuleId);
                            }
						}
						else if (cmh_for_a != null)
						{
							// The overlay whose index equals the DSK count configured for this
							// pane type gets the Black column's ColumnIndex instead of the
							// resolved id. Example: with MainNumDSKs of 4 on the Main pane,
							// overlay index 4 is set to Black's index.
							overlay.Value.SetAttributeValue("source", ((IsMain && Entities.Versioning.MainNumDSKs == overlay.Index) ||
								(!IsMain && Entities.Versioning.MENumDSKs == overlay.Index)) ? tmp_when_no_a_sc.ColumnIndex.ToString() : cmh_for_a.SwitcherModuleId);
						}else
                        {
							overlay.Value.SetAttributeValue("source", 0);

						}
					}
				});
				// Marks the root so later calls skip it; without this the rewrite would run again
				// on already converted values.
				xeDeserialize.SetAttributeValue("processed", true);
			}
		}

        /// <summary>
        /// Drops the preset and simulated-input elements that DeSerialization caches during undo
        /// and redo.
        /// </summary>
        internal void ResetPreviousXE(  )
        {
			_previousSavedPreset = null;
			_previousSavedSimInp = null;
        }



        /// <summary>
        /// Reads SourcesCount from extra_data, defaulting to 2. With no extra_data the current
        /// value is kept, and a result of 0 is always raised to 2.
        /// </summary>
        internal void LoadSourceCount ( XElement xeDeserialize )
        {
            if (xeDeserialize.Element("extra_data") != null)
            {
                TheSwitcherPaneData.SourcesCount = xeDeserialize.Element("extra_data").Attribute("SourcesCount").GetXAttrValueOrDefault<int>(2);
            }
            if (TheSwitcherPaneData.SourcesCount == 0)
            {
                TheSwitcherPaneData.SourcesCount = 2;
            }
        }

		/// <summary>
		/// The order matters: comp bins are cleared first, and only once all presets are loaded and
		/// no tab change or PreViz transfer is running; the source count is set before
		/// deserializing; comp bin import uses Index; aliases load last.
		/// </summary>
		private void LoadSession(XElement Session, bool DoImportCompBins = false, int Index = -1)
		{
			if (Switcher.bLoadedAllSwitcherPreset && !IsMETabIndexChanging && !IsPreparingToSendPreViz && !IsSendingToPreViz && !IsTakingFromPreViz)
			{
				ClearTheCompBins();
			}
			LoadSourceCount(Session);
			// Passing true makes DeSerialization run UnFluff, so the session XML is rewritten in
			// place.
			DeSerialization(Session, true);
			if (DoImportCompBins)
			{
				ImportCompBinItems(Index);
				if (Switcher.bLoadedAllSwitcherPreset)
				{
					CopyCompBinItemsToCompMemPresets(this);
				}
			}
			LoadExtraData4CompBinAliases(Session);
			if (Switcher.bLoadedAllSwitcherPreset)
			{
				// Once all presets are loaded, the session is saved again right after loading;
				// before that, the background value shortcut is reset to 0 instead.
				SaveSession(IsNewPreset.No, SimulatedInputData.SaveSourceAsInputName.Yes);
			}else
            {
                shortCuts.SetState(SwitcherName + "_background_value", 0.0);
            }
		}

		#region DeSerialize and Serialization
		#region MemPresetDockModel_Events
		/// <summary>
		/// Loads the memory preset named in the event into this pane; panes connected to the
		/// switcher view ignore the request.
		/// </summary>
		private void OnMemPresetLoad(object sender, MemPresetEventArgs e)
		{
			if (ConnectedToSwitcherView)
			{
				return;  // Not allowed to do that as a view connected pane
			}
			// Get the preset
			MemPreset memPreset = MemPresetDockModel.MemPresets.ElementAt(e.MemPreset.Index);

			XElement xelPreset = null;
			if ((xelPreset = memPreset.LoadXmlFromPreset()) != null)
			{
				// AreAllSourcesNamed is false until every preset is loaded, so the current session
				// is saved first only after startup and only when every source resolves.
				if (AreAllSourcesNamed(xelPreset))
				{
					SaveSession(IsNewPreset.No, SimulatedInputData.SaveSourceAsInputName.Yes);
				}
                // IsLoadingPreset and the BeginChanges/FinishChanges pair bracket the whole load,
                // so other code can tell a preset load from a user edit.
                TheSwitcherPaneData.IsLoadingPreset = true;
				SwitcherOutXmlMsg.BeginChanges();
				LoadSession(xelPreset, true, e.MemPreset.Index);
				SwitcherOutXmlMsg.FinishChanges();
				TheSwitcherPaneData.IsLoadingPreset = false;
			}
		}


		/// <summary>
		/// Only deletions are handled: the preset's folder, SessionPath plus "Preset" and its index
		/// (for example Preset3), is removed with all its contents.
		/// </summary>
		private void MemPresetChanged(object sender, MemPresetChangedEventArgs e)
		{
			if (e.MemPresetChangeType == MemPresetChangeType.Deleted)
			{
				// Delete the corresponding preset folder
				MemPreset mp = sender as MemPreset;
				if (!(mp is null))
				{
					String MemPresetPath = System.IO.Path.Combine(TheSwitcherPaneData.SessionPath, "Preset" + mp.Index);
					if (!String.IsNullOrEmpty(MemPresetPath) && Directory.Exists(MemPresetPath))
					{
						Directory.Delete(MemPresetPath, true);
					}
				}
			}
		}

		#endregion MemPresetDockModel_Events

		/// <summary>
		/// Applies a preset element to the pane; a null preset is replaced by a snapshot of the
		/// current state before anything else runs.
		/// </summary>
		internal bool DeSerialization(XElement xePreset, bool unFluFF, bool bettaFluff4Sure = false)
		{
			bool IsHasBeenModified = false;
			if (xePreset == null)
			{
				xePreset = SaveNewStateToPreset(SimulatedInputData.SaveSourceAsInputName.Yes);
            }
			// UnFluff must come before PrepareSources, which resolves the attributes by module id
			// only.
			if (unFluFF)
			{
				this.UnFluff(ref xePreset, bettaFluff4Sure);
			}


			PrepareSources(xePreset.Element("siminp"));
            XElement simXe = xePreset.Element("siminp") == null ? null : xePreset.Element("siminp").Element("simulated_input");
			if (simXe is null)
			{
				return IsHasBeenModified;
			}
			// Under undo or redo, the elements are kept so ResetPreviousXE can later drop them.
			if(Redoing || Undoing)
			{
				_previousSavedPreset = xePreset;
				_previousSavedSimInp = simXe;
			}
			// A preset counts as a PreViz paste when its simulated_input_number equals the PREVIZ
			// column's input number; without that attribute it is not.
			TheSwitcherPaneData.IsPreVizPasting = simXe.IsXAttributeExistAndNotNull("simulated_input_number") ?
				(int)simXe.Attribute("simulated_input_number") == _columnList.GetColumnByName("PREVIZ").SwitcherInputNumber.Value : false;
			// Tab changes keep the already loaded simulated-input data and skip all reloading
			// here.
			if (LoadSwitcherXmlStatus != LoadSwitcherXml.FromTabChange)
			{
                if(TheSwitcherPaneData.IsPreVizPasting)
                {
					// A PreViz paste takes only positioning data, leaving the rest of the current
					// simulated input as it is.
					TheSwitcherPaneData.OutSimInpData.LoadPositioningDataOnly(simXe);
				}
                else
                {
					TheSwitcherPaneData.OutSimInpData.LoadSimulatedInput(simXe, false, TheSwitcherPaneData.IsPreVizPasting);
				}
                 // The background default effect is "fade" in Dsk mode and "zoom" in every other
                 // mode.
                 TheSwitcherPaneData.OutSimInpData.BCKDDefaultEffect = SwitcherPaneMode == SwitcherConfigurationMode.Dsk ? "fade" : "zoom";
                // Range(1, n) yields DSK indices 1 to n; for example, 4 DSKs reset indices 1, 2, 3
                // and 4.
                Enumerable.Range(1,IsMain ? Switcher.iMain_num_dsks : Switcher.iME_num_dsks).ForEach(dskIndex =>
                {
                    TheSwitcherPaneData.OutSimInpData.ResetDskAutomationSmoothnessAndSpeedByIndex(dskIndex);
                });
            }

            // The Main pane refreshes button state for its two rows only; the other pane types
            // refresh four rows and also update color groups and datalinks.
            if (IsMain)
            {
                SetSwitcherButtonState(ListOfSwitcherRows.ElementAt(0).RowNamedInput, TheSwitcherPaneData.OutSimInpData.GetSourceByIndex(0));
                SetSwitcherButtonState(ListOfSwitcherRows.ElementAt(1).RowNamedInput, TheSwitcherPaneData.OutSimInpData.GetSourceByIndex(1));
            }
            else
            {
                if (!Switcher.bFinishedLoading && !_connectedToSwitcherView)
                {
                    UpdateSwitBtnStateAndColorGrp(0);
                }
                if (!Switcher.bFinishedLoading && !_connectedToSwitcherView)
                {
                    UpdateSwitBtnStateAndColorGrp(1);
                }
                if (!Switcher.bFinishedLoading && !_connectedToSwitcherView)
                {
                    UpdateSwitBtnStateAndColorGrp(2);
                }
                if (!Switcher.bFinishedLoading && !_connectedToSwitcherView)
                {
                    UpdateSwitBtnStateAndColorGrp(3);
                }
                // In LiveSet mode, the tbar position is parsed as comma-separated
                // invariant-culture numbers. "0.5,0.25" gives x 0.5, y 0.25, z 0; two or three
                // commas fill x, y and z and ignore a fourth value; more than three commas set
                // only x; no comma parses the whole value as x, defaulting to 0.0.
                if (!Switcher.bFinishedLoading && SwitcherPaneMode == SwitcherConfigurationMode.LiveSet)
                {
                    if (xePreset.Element("siminp") != null && xePreset.Element("siminp").Element("simulated_input") != null)
                    {
                        var simInpElement = xePreset.Element("siminp").Element("simulated_input");
                        if (simInpElement.Element("tbar") != null && simInpElement.Element("tbar").Attribute("position") != null)
                        {
                            var xaPos = simInpElement.Element("tbar").Attribute("position");
                            if (xaPos != null)
                            {
                                var iCountCommas = 0;
                                var fvaluex = 0.0;
                                var fvaluey = 0.0;
                                var fvaluez = 0.0;
                                if ((iCountCommas = xaPos.Value.ToCharArray().Count(ch => ch.Equals(','))) > 0)
                                {
                                    fvaluex = Convert.ToDouble(xaPos.Value.Split(',')[0], CultureInfo.InvariantCulture);
                                    if (iCountCommas == 1)
                                    {
                                        fvaluey = Convert.ToDouble(xaPos.Value.Split(',')[1], CultureInfo.InvariantCulture);
                                    }
                                    else if (iCountCommas == 2 || iCountCommas == 3)
                                    {
                                        fvaluey = Convert.ToDouble(xaPos.Value.Split(',')[1], CultureInfo.InvariantCulture);
                                        fvaluez = Convert.ToDouble(xaPos.Value.Split(',')[2], CultureInfo.InvariantCulture);
                                    }
                                }
                                else
                                {
                                    fvaluex = xaPos.GetXAttrValueOrDefault<double>(0.0);
                                }
                                // The parsed values go to the first LiveSet entry only.
                                TheSwitcherPaneData.LiveSet.First().SetPreview(fvaluex, fvaluey, fvaluez);
                            }
                        }
                    }
                }
            }
			// Hidden sources are locked only during the initial load and not on tab changes.
			if (!Switcher.bFinishedLoading && LoadSwitcherXmlStatus != LoadSwitcherXml.FromTabChange)
			{
				LockHiddenSourceCAndOrD();
			}
			// DSKs and row color groups are always deserialized, including on tab changes; the
			// PreViz flag is passed through to the DSK load.
			DeserializeDSKs(xePreset, true, TheSwitcherPaneData.IsPreVizPasting);
			DeserializeRowOptionsColorGroup(xePreset);
			return IsHasBeenModified;
		}

		/// <summary>
		/// For each element selected by the source XPath, each non-empty attribute named in
		/// ListXPaths is replaced by the module id of the column with that internal id, or by the
		/// "black" column's id when none matches.
		/// </summary>
		private void PrepareSources(XElement xeDeserialize)
		{

			var tmp = _columnList.GetColumnByName("black");
			StringBuilder sb = new StringBuilder(255);
			foreach (var xe in xeDeserialize.XPathSelectElements(_main_source_preview_source_source))
			{
				foreach (var xp in ListXPaths)
				{
					if (xe.TryGetValueFromAttribute(xp, sb) && !string.IsNullOrEmpty(sb.ToString()))
					{
						var cmh_for_a = _columnList.GetColumnByInternalSwitcherModuleId(sb.ToString());
                        

						xe.SetAttributeValue(xp, cmh_for_a is null ? tmp.SwitcherModuleId : cmh_for_a.SwitcherModuleId);
					}
				}
			}
		}
		/// <summary>
		/// Reports whether every non-empty source attribute resolves to a column by name or module
		/// id. It returns false before all presets are loaded, and true when no source attributes
		/// are found, because All on an empty list is true.
		/// </summary>
		internal bool AreAllSourcesNamed(XElement xeDeserialize)
		{
			if (!Switcher.bLoadedAllSwitcherPreset)
			{
				return false;
			}
			List<bool> sources = new List<bool>();
			StringBuilder sb = new StringBuilder(255);
			foreach (var xe in xeDeserialize.XPathSelectElements(_main_source_preview_source_source))
			{
				foreach (var xp in ListXPaths)
				{
					if (xe.TryGetValueFromAttribute(xp, sb) && !string.IsNullOrEmpty(sb.ToString()))
					{
						var cmh_for_a = _columnList.GetColumnByName(sb.ToString()) ?? _columnList.GetColumnByInternalSwitcherModuleId(sb.ToString());
						
						sources.Add(cmh_for_a != null);
					}
				}
			}

			return sources.All(src => src);
		}

		#endregion DeSerialization and Serialization
		#region Setter discardsAndUpdateBtnState

		/// <summary>
		/// Refreshes one row in three steps: button state, color group and datalink, all based on
		/// the row's current source.
		/// </summary>
		private void UpdateSwitBtnStateAndColorGrp(int Index)
		{
			SetSwitcherButtonState(ListOfSwitcherRows.ElementAt(Index).RowNamedInput, TheSwitcherPaneData.OutSimInpData.GetSourceByIndex(Index));
			UpdateSwitcherButtonColorGroupInfo(ListOfSwitcherRows.ElementAt(Index).RowNamedInput, TheSwitcherPaneData.OutSimInpData.GetSourceByIndex(Index));
			UpdateSwitcherDatalink(Index);
		}
		/// <summary>
		/// Publishes the source name and comment of a row as two set_datalink shortcuts. When
		/// VirtualInputIndex is 0 only row 0 publishes, and PreViz panes publish nothing.
		/// </summary>
		public void UpdateSwitcherDatalink(int switcherRowIndex)
		{
			if (VirtualInputIndex == 0 && switcherRowIndex != 0)
			{
				return;
			}
			if (SwitcherPaneType == eSwitcherPaneType.PreViz)
			{
				return;
			}
			string colName = string.Empty;
			string colComment = string.Empty;
			string shortcutRow = ListOfSwitcherRows.ElementAt(switcherRowIndex).RowNamedInput;
			string sourceName = TheSwitcherPaneData.OutSimInpData.GetSourceByIndex(switcherRowIndex);
			// Rows at or beyond SourcesCount, and sources with no matching column, publish empty
			// strings.
			if (switcherRowIndex < TheSwitcherPaneData.SourcesCount)
			{
				// Every row whose named or plain input matches is checked, but each one looks up
				// the same source, so all matches give the same values.
				ListOfSwitcherRows.ForEach(switcherRow =>
				{
					if ((switcherRow != null && switcherRow.RowNamedInput.Equals(shortcutRow)) ||
						switcherRow.RowInput.Equals(shortcutRow))
					{
						var col = _columnList.GetColumnByInternalSwitcherModuleId(sourceName);
						if (col != null)
						{
							colName = col.CustomLongName ?? "";
							colComment = col.Comment ?? "";
						}
					}
				});
			}
			string shortcutName = "PGM Source Name";
			string shortcutComment = "PGM Source Comment";
			// The VI pane uses per-row keys; for example, VirtualInputIndex 2 and row 1 give "ME2
			// B Source Name".
			if (SwitcherPaneType == eSwitcherPaneType.SwitcherVI)
			{
				char rowChar = (char)('A' + switcherRowIndex);
				shortcutName = "ME" + VirtualInputIndex + " " + rowChar + " Source Name";
				shortcutComment = "ME" + VirtualInputIndex + " " + rowChar + " Source Comment";
			}
			var sca = new ShortcutEventArgs();
			// Both datalink triggers are sent unlogged, name first and comment second, each as a
			// separate event.
			sca.IsLogged = false;
			sca.ShortcutName = "set_datalink";
			sca.SetValue("datalink_key", shortcutName);
			sca.SetValue("datalink_value", colName);
			shortCuts.TriggerShortcut(sca.ShortcutName, sca);
			var scb = new ShortcutEventArgs();
			scb.IsLogged = false;
			scb.ShortcutName = "set_datalink";
			scb.SetValue("datalink_key", shortcutComment);
			scb.SetValue("datalink_value", colComment);
			shortCuts.TriggerShortcut(scb.ShortcutName, scb);
		}

		#endregion Setter discardsAndUpdateBtnState
	}
}
