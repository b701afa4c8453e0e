/*
 * Builds the routing for a DDR transition tee and for the shared main tee when constructed, then
 * keeps a TCPIP preview output routed as output sources or the preview row change. The constructor
 * sizes the DDR tee's video and audio groups from the DDR column count and two feature settings.
 * It maps each DDR's two source regions onto passthrough blocks and maps each DDR's active source
 * onto switch destinations, re-mapping it whenever that column's active source changes. It then
 * maps fixed inputs on the singleton TeeManager. SetOutputSource and the PreviewRow setter both
 * store their value and rerun the preview selection, which tries a preview bus, then the selected
 * column, then PvwOut 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Components.UI.VideoControls;
using Components.UI.Switcher;
using Components.UI.VideoControls.Entities;
using Components.UI.Switcher.Interfaces;
using Columns = Components.UI.Switcher.Interfaces.Constants.ColumnType;

namespace Modules.UI
{
    public class IxteZoTeeConfiguration
    {
        public const int NumberOfSides = 2;
        /// <summary>
        /// Holds the DDR transition mappings; the column event handlers attached in the constructor
        /// keep sending through it after construction.
        /// </summary>
        TeeManager                  m_ddrTransTeeManager = null;
        private ColumnList          m_Columns = null;         

        public IxteZoTeeConfiguration()
        {
            // Requires the setting to be exactly "true", while the audio_inputs_out_to_ext setting
            // below is compared ignoring case; this flag adds a second video switch destination,
            // plus one audio passthrough and one audio switch destination per DDR.
            m_ddrsAsNdiSources = FrameWork.Versions.CLR.Access.Setting("/features/ddrs_as_ndi_sources").Equals("true");

            int numberOfVideoPassthroughs = 2;
            int numberOfAudioPassthroughs = m_ddrsAsNdiSources ? 1 : 0;

            int numberOfVideoSwitchDestinations = m_ddrsAsNdiSources ? 2 : 1;
            int numberOfAudioSwitchDestinations = m_ddrsAsNdiSources ? 1 : 0;

            m_Columns = ColumnList.GetColumnList();            
            int numDdrs = m_Columns.CountOfType(Columns.DDR);

            bool audioInputsOutToExt = string.Equals(FrameWork.Versions.CLR.Access.Setting("/features/audio_inputs_out_to_ext"), "true", StringComparison.OrdinalIgnoreCase);

            // Each DDR has two source regions. With 2 DDRs and without the NDI flag, video is
            // 2*(2*2+1)=10 and audio 0; with the flag and audio_inputs_out_to_ext, video is
            // 2*(4+2)=12 and audio 2*2*1+2*1*2=8.
            TeeGroupDefinition[] ddrTransTeeGroupDefs = { new TeeGroupDefinition("video", numDdrs * (2 * numberOfVideoPassthroughs + numberOfVideoSwitchDestinations), true),
                                                        new TeeGroupDefinition("audio", numDdrs * 2 * numberOfAudioPassthroughs + numDdrs * numberOfAudioSwitchDestinations * (audioInputsOutToExt ? 2 : 1), true) };

            m_ddrTransTeeManager = new TeeManager("ddr_transition_tee:command", "ddr_transition_tee:response", ddrTransTeeGroupDefs);

            List<Column> ddrTransColumns = m_Columns.Where(col => col.Type == Columns.DDR).ToList();
            ddrTransColumns.ForEach(col =>
            {
                int colIdx = ddrTransColumns.IndexOf(col);
                // Each DDR at position k owns source regions 2k and 2k+1, and passthrough block i
                // starts at destination 2*numDdrs*i, so with 2 DDRs the DDR at k=1 maps 2,3 to 2,3
                // and to 6,7.
                int currentSourceRegionStartIndex = 2 * colIdx;
                for (int i = 0; i < numberOfVideoPassthroughs; ++i)
                {
                    int currentDestinationRegionStartIndex  = currentSourceRegionStartIndex + (numDdrs * 2 * i);
                    m_ddrTransTeeManager.SetAndSendMapping("video", currentSourceRegionStartIndex,       currentDestinationRegionStartIndex);
                    m_ddrTransTeeManager.SetAndSendMapping("video", currentSourceRegionStartIndex + 1,   currentDestinationRegionStartIndex + 1);
                }
                for (int i = 0; i < numberOfAudioPassthroughs; ++i)
                {
                    int currentDestinationRegionStartIndex  = currentSourceRegionStartIndex + (numDdrs * 2 * i);
                    m_ddrTransTeeManager.SetAndSendMapping("audio", currentSourceRegionStartIndex,      currentDestinationRegionStartIndex);
                    m_ddrTransTeeManager.SetAndSendMapping("audio", currentSourceRegionStartIndex + 1,  currentDestinationRegionStartIndex + 1);
                }
            });

            // Switch destinations start after all passthrough blocks; these offsets are the sizes
            // of those blocks.
            int totalNumVideoPassthroughsSkipped = numDdrs * 2 * numberOfVideoPassthroughs;
            int totalNumAudioPassthroughsSkipped = numDdrs * 2 * numberOfAudioPassthroughs;
            ddrTransColumns.ForEach(col => 
            {
                int ddrIndex = ddrTransColumns.IndexOf(col);
                // Picks the DDR's second source region while it plays out and its first otherwise.
                int sourceRegionIndex = (ddrIndex * 2) + (col.DdrActiveSource == Column.ActiveSource.Playout ? 1 : 0);
                for (int i = 0; i < numberOfVideoSwitchDestinations; ++i)
                {
                    // With 2 DDRs, the DDR at k=1 uses video destination 9 and, with a second
                    // switch destination, 11.
                    int destinationRegionIndex = ddrIndex + totalNumVideoPassthroughsSkipped + (i * numDdrs);
                    m_ddrTransTeeManager.SetAndSendMapping("video", sourceRegionIndex, destinationRegionIndex);
                }
                for (int i = 0; i < 2; ++i)
                    for (int j = 0; j < numberOfAudioSwitchDestinations; ++j)
                    {
                        if (i > 0 && !audioInputsOutToExt)
                            continue;
                        // The i loop adds a second audio destination numDdrs further on only when
                        // audio_inputs_out_to_ext is set; with 2 DDRs and an offset of 4, k=1 maps
                        // to 5 and 7, the last slot of the 8-entry group.
                        int destinationRegionIndex = ddrIndex + totalNumAudioPassthroughsSkipped + (j * numDdrs) + (i * numDdrs);
                        m_ddrTransTeeManager.SetAndSendMapping("audio", sourceRegionIndex, destinationRegionIndex);
                    }

                // Repeats the switch routing for the new active source, reassigning the captured
                // ddrIndex and sourceRegionIndex; the passthrough mappings are not touched.
                col.DdrActiveSourceChanged += (sender, args) => 
                {
                    ddrIndex = ddrTransColumns.IndexOf(col);
                    sourceRegionIndex = (ddrIndex * 2) + (col.DdrActiveSource == Column.ActiveSource.Playout ? 1 : 0);
                    for (int i = 0; i < numberOfVideoSwitchDestinations; ++i)
                    {
                        int destinationRegionIndex = ddrIndex + totalNumVideoPassthroughsSkipped + (i * numDdrs);
                        m_ddrTransTeeManager.SetAndSendMapping("video", sourceRegionIndex, destinationRegionIndex);
                    }
                    for (int i = 0; i < 2; ++i)
                        for (int j = 0; j < numberOfAudioSwitchDestinations; ++j)
                        {
                            if (i > 0 && !audioInputsOutToExt)
                                continue;
                            int destinationRegionIndex = ddrIndex + totalNumAudioPassthroughsSkipped + (j * numDdrs) + (i * numDdrs);
                            m_ddrTransTeeManager.SetAndSendMapping("audio", sourceRegionIndex, destinationRegionIndex);
                        }
                };


            });

            // Route each matching input to the output whose index follows the number of inputs routed so far.
            int numberOfInputs = 0;
            for (int i = 0; i < TeeManager.InputVideoElements.Count(); ++i)
            {
                if ((TeeManager.InputVideoElements[i].SourceType == TeeSourceType.PgmOut) ||
                                                      (TeeManager.InputVideoElements[i].SourceType == TeeSourceType.Transition) ||
                                                      (TeeManager.InputVideoElements[i].SourceType == TeeSourceType.Still1))
                {
                    for (int j = 0; j < TeeManager.OutputVideoElements.Count(); ++j)
                    {
                        // Outputs are matched by an index equal to the count routed so far, so the
                        // first matching input goes to Still1_Out 0 and the next to Still1_Out 1;
                        // an input with no such output is skipped without advancing the count.
                        if (TeeManager.OutputVideoElements[j].SourceType == TeeSourceType.Still1_Out &&
                            TeeManager.OutputVideoElements[j].Index == numberOfInputs)
                        {
                            TeeManager.SingletonInstance.SetMapping("video",
                                        new TeeSource(TeeManager.InputVideoElements[i].SourceType, TeeManager.InputVideoElements[i].Index),
                                        new TeeSource(TeeManager.OutputVideoElements[j].SourceType, TeeManager.OutputVideoElements[j].Index));
                            ++numberOfInputs;
                            break;
                        }
                    }
                }
            }

            // Pass each of these source types straight through from input to output.
            foreach (TeeSourceType passThroughType in new TeeSourceType[] { TeeSourceType.PgmOut, TeeSourceType.Transition, TeeSourceType.Still1 })
            {
                // Only indexes present both as Multizone_Background and as Output elements of the
                // type are mapped; with 3 of one and 2 of the other, indexes 0 and 1 are mapped.
                int numElements = TeeManager.GetElements(TeeElementType.Multizone_Background, passThroughType).Length;
                numElements = Math.Min(numElements, TeeManager.GetElements(TeeElementType.Output, passThroughType).Length);
                if (numElements < 1)
                    continue;

                for (int i = 0; i < numElements; i++)
                    TeeManager.SingletonInstance.SetMapping("video", new TeeSource(passThroughType, i), new TeeSource(passThroughType, i));
            }

            // Maps Input i to stereo input i for as many indexes as both the Mix_Bus inputs and
            // the accumulator's stereo inputs have.
            int numAudioIns = TeeManager.GetElements(TeeElementType.Mix_Bus, TeeSourceType.Input).Length;
            numAudioIns = Math.Min(numAudioIns, TeeManager.GetElements(TeeElementType.Accumulator, TeeSourceType.AudioBusConfLinear_pipStereoIn).Length);

            for (int i = 0; i < numAudioIns; ++i)
                TeeManager.SingletonInstance.SetMapping("audio", new TeeSource(TeeSourceType.Input, i), new TeeSource(TeeSourceType.AudioBusConfLinear_pipStereoIn, i));

            // The main-tee routes above use SetMapping rather than SetAndSendMapping, and the
            // constructor closes with these calls on the same singleton, ending with SendXml.
            TeeManager.SingletonInstance.ClearResend();
            TeeManager.SingletonInstance.SendXml(true);
        }

        public TeeManager MainTeeMgr
        {
            get { return TeeManager.SingletonInstance; }
        }

        /// <summary>
        /// Puts socket preview on the source that is being routed to given output.
        /// </summary>
        /// <param name="outputNum">Output number</param>
        /// <param name="src">Source class that handles what is routed to given output.</param>
        Dictionary<int, Source> m_IxteZoOutputSources = new Dictionary<int, Source>();
        /// <summary>
        /// Keys are output numbers, and a later call for the same output replaces its source; a
        /// null source is stored but skipped by the preview search.
        /// </summary>
        public void SetOutputSource(int outputNum, Source src)
        {
            m_IxteZoOutputSources[outputNum] = src;
            ProcessTcpipPreview();
        }


        /// <summary>
        /// Row of m_Columns used by the column fallback; it is -1 until the setter runs.
        /// </summary>
        private int m_PreviewRow = -1;

        public int PreviewRow
        {
            set
            {
                m_PreviewRow = value;
                ProcessTcpipPreview();
            }
        }

        bool m_ddrsAsNdiSources = false;

        private void ProcessTcpipPreview()
        {
            TeeElement tcpipPreviewOut = TeeManager.OutputVideoElements.Where(teeElement => teeElement.SourceType == TeeSourceType.TCPIP_ForOutput).FirstOrDefault();
            // Without a TCPIP_ForOutput element nothing is routed.
            if (tcpipPreviewOut == null)
                return;

            int previewIndex = -1;
            // An output whose source bus is named preview, ignoring case, gives the index of the
            // PresetPendingPvw input to show; if several match, the last one enumerated wins.
            foreach (var source in m_IxteZoOutputSources)
                if (source.Value != null                                &&
                    source.Value.Bus != null                            &&
                    source.Value.Bus.SwitcherXmlName != null            &&
                    source.Value.Bus.SwitcherXmlName.Equals("preview", StringComparison.OrdinalIgnoreCase))
                    previewIndex = source.Key;

            bool connected = false;
            // The index is used only if there are more PresetPendingPvw inputs than its value, so
            // output 2 needs at least three.
            if (previewIndex >= 0 && TeeManager.InputVideoElements.Where(element => (element.SourceType == TeeSourceType.PresetPendingPvw)).Count() > previewIndex)
            {
                TeeManager.SingletonInstance.SetAndSendMapping("video",
                        new TeeSource(TeeSourceType.PresetPendingPvw, previewIndex),
                        new TeeSource(tcpipPreviewOut.SourceType, tcpipPreviewOut.Index));
                connected = true;
            }
            if (!connected)
            {
    			var selectedColumn = m_Columns.GetColumn(m_PreviewRow);

				if (selectedColumn != null)
				{
					var selectedColumnType = selectedColumn.Type;
					// The column's position among columns of its own type selects which input
					// element of the matching source type is routed.
					var indexOfColumn = ColumnList.GetColumnList(selectedColumnType).IndexOf(selectedColumn);

					TeeSourceType tcpipSrcType = TeeSourceType.Undefined_pipLayout;
					// Other column types keep Undefined_pipLayout, so the search below matches
					// only if an input element has that type; otherwise the PvwOut fallback
					// applies.
					switch (selectedColumnType)
					{
						case Columns.PvwOnly:
							tcpipSrcType = TeeSourceType.Input;
							break;
						case Columns.PgmOnly:
							tcpipSrcType = TeeSourceType.PgmOut;
							break;
						case Columns.DDR:
							tcpipSrcType = TeeSourceType.Transition;
							break;
						case Columns.Effect:
							tcpipSrcType = TeeSourceType.Still1;
							break;
					}

					int typeCount = 0;
					for (int i = 0; i < TeeManager.InputVideoElements.Count(); i++)
					{
						if (TeeManager.InputVideoElements[i].SourceType == tcpipSrcType)
						{
							// For example the second DDR column, index 1, routes the second
							// Transition input element in InputVideoElements order.
							if (typeCount == indexOfColumn)
							{
								TeeManager.SingletonInstance.SetAndSendMapping("video",
											new TeeSource(TeeManager.InputVideoElements[i].SourceType, TeeManager.InputVideoElements[i].Index),
											new TeeSource(tcpipPreviewOut.SourceType, tcpipPreviewOut.Index));
								connected = true;
								break;
							}
							typeCount++;
						}
					}
				}
            }

			// Defaults to PvwOut if no matches.
			if (!connected)
			{
				TeeManager.SingletonInstance.SetAndSendMapping("video",
						new TeeSource(TeeSourceType.PvwOut, 0),
						new TeeSource(tcpipPreviewOut.SourceType, tcpipPreviewOut.Index));
			}
        }
    }
}
