using System;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Components.UI.Shortcuts;
using Components.UI.VideoControls;
using Components.UI.VideoControls.PresetDock;
using Framework.UI.Video.Switcher.Thumbnail;

namespace Components.UI.Switcher
{
    /// <summary>
    /// Memory presets and the pending session save of the pane, as the HLC100 pane does them.
    /// </summary>
    public sealed partial class SwitcherPaneView
    {
        private void OnMemPresetSave(object sender, MemPresetEventArgs e)
        {
            MemPreset memPreset = e.MemPreset;
            SaveToSessionAndMaybeToMemPreset(memPreset, SwitcherViewModel.IsNewPreset.No);
            CreateMemPresetThumbnail(memPreset, memPreset.SavedThumbFilename);
        }

        private void OnMemPresetDefault(object sender, MemPresetEventArgs e)
        {
            SaveToSessionAndMaybeToMemPreset(e.MemPreset, SwitcherViewModel.IsNewPreset.Yes);
        }

        private void OnMemPresetLoad(object sender, MemPresetEventArgs e)
        {
            OnSelectMemPresetShortcut(e.MemPreset.Index);
        }

        private void CreateMemPresetThumbnail(MemPreset memPreset, string CompletePath)
        {
            // The main pane snapshots the whole output (input -1), an ME pane its own simulated input.
            TeeManager.SingletonInstance.TakeSnapshot(IsMain ? Thumbnail.VideoSourceType.WholePort : Thumbnail.VideoSourceType.ET_Processed,
                IsMain ? -1 : m_ViewModel.TheSwitcherPaneData.iSimulatedInputNumber, CompletePath,
                480, 480, true, true, (a, b, c, d) => Framework.UI.NetUtilities.InvokeIfNecessary(() => memPreset.RefreshThumbnail(false)));
        }

        private void OnSelectMemPresetShortcut(int MemPresetIndex)
        {
            m_ViewModel.TheSwitcherPaneData.IsLoadingPreset = true;
            _currentMemPreset = Preset_Dock.Model.MemPresets.ElementAt(MemPresetIndex);
            XElement memPresetNode = _currentMemPreset == null ? null : _currentMemPreset.LoadXmlFromPreset();
            if (memPresetNode != null)
            {
                if (LoadSwitcherXML(SwitcherViewModel.LoadSwitcherXml.FromMemoryPreset, memPresetNode, true))
                {
                    m_ViewModel.ClearTheCompBins();
                    m_ViewModel.ImportCompBinItems(MemPresetIndex);
                    m_ViewModel.CopyCompBinItemsToCompMemPresets(m_ViewModel);
                    m_ViewModel.LoadExtraData4CompBinAliases(memPresetNode);
                    m_ViewModel.SaveSession(SwitcherViewModel.IsNewPreset.No, SimulatedInputData.SaveSourceAsInputName.Yes);
                    // A preset still showing the default picture gets its thumbnail once the load has shown.
                    if (_currentMemPreset.ThumbnailImage.UriSource.AbsoluteUri.Equals(_currentMemPreset.DefaultThumbUri))
                        Task.Delay(255).ContinueWith(_ => Dispatcher.BeginInvoke(new Action(() =>
                            CreateMemPresetThumbnail(_currentMemPreset, _currentMemPreset.SavedThumbFilename))));
                }
                else
                {
                    _currentMemPreset.Clear();
                }
            }
            m_ViewModel.TheSwitcherPaneData.IsLoadingPreset = false;
        }

        private void SaveToSessionAndMaybeToMemPreset(MemPreset memPreset, SwitcherViewModel.IsNewPreset inp = SwitcherViewModel.IsNewPreset.No)
        {
            if (memPreset == null || m_Exiting || _ignoreSaveToPreset || m_ViewModel.TheSwitcherPaneData.IsLoadingPreset || m_ViewModel.TheSwitcherPaneData.IsModeChanging)
                return;

            lock (m_PresetLock)
            {
                try
                {
                    XElement newPresetNode = m_ViewModel.SaveSession(inp, SimulatedInputData.SaveSourceAsInputName.Yes);
                    if (m_ViewModel.SwitcherPaneType == eSwitcherPaneType.PreViz)
                    {
                        _fXTransPreviewSimInp = XElement.Parse(newPresetNode.ToString());
                    }
                    else
                    {
                        memPreset.SaveXmlToPreset(newPresetNode);
                        if (inp == SwitcherViewModel.IsNewPreset.No)
                            m_ViewModel.SaveCompBinItemsForMemPreset(memPreset.Index);
                        if (Switcher.bFinishedLoading && !SwitcherViewModel.IsMETabIndexChanging && !SwitcherViewModel.UndoRedoIgnoreIncDefSave)
                            m_ViewModel.OnPresetChanged();
                        if (SwitcherViewModel.UndoRedoIgnoreIncDefSave)
                            SwitcherViewModel.UndoRedoIgnoreIncDefSave = false;
                    }
                    m_ViewModel.TheSwitcherPaneData.StartedSaveOnVirtualIndex = -1;
                }
                catch
                {
                    FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Could not save Switcher Preset", "UI");
                }
            }
        }

        private void ViewModelUnLoadPreset(object sender, EventArgs e)
        {
            if (m_ViewModel.xeUndoRedoPreset == null || !m_ViewModel.xeUndoRedoPreset.HasElements)
                return;
            SwitcherOutXmlMsg.IgnMinXml();
            LoadSwitcherXML(SwitcherViewModel.LoadSwitcherXml.FromUndoRedo, m_ViewModel.xeUndoRedoPreset, true);
            m_ViewModel.ProcessLookAheadCurrentDelegate();
            m_ViewModel.xeUndoRedoPreset = null;
            SwitcherOutXmlMsg.StartMinXml();
        }

        private void ViewModelForcePresetSaveChanged(object sender, EventArgs e)
        {
            ForcePresetSaveIfPending();
        }

        private void Preset_Dock_DockOpening(object sender, EventArgs e)
        {
        }

        private void CompBinItemUpdateRequestChanged(object sender, CompBinItemUpdateRequestEventArgs e)
        {
            if (e.cdi != null)
                m_ShortCuts.TriggerShortcut(ShortcutPrefix + "_save_compbin", e.cdi.Index);
        }

        private void OnTCHDExit(object sender, EventArgs e)
        {
            m_Exiting = true;
        }
    }
}
