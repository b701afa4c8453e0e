using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Components.UI.Switcher.Entities;
using Components.UI.Switcher.Interfaces.Constants;
using Components.UI.Switcher.Interfaces.Models;
using Components.UI.Switcher.Interfaces.Views;

namespace Components.UI.Switcher
{
    /// <summary>
    /// The pane's virtual-input sources, session loading and pending preset save, as the
    /// simple pane and the HLC100 pane have them.
    /// </summary>
    public sealed partial class SwitcherPaneView
    {
        public IVirtualInputsContainer VirtualInputsContainer { get; set; }

        public string Title { get; set; }

        IInputSource[] IVirtualInput.ActiveInputSources
        {
            get
            {
                // In LiveSet mode the LiveSet's own source count (0 without info), else the main sources.
                int activeCount = m_ViewModel.TheSwitcherPaneData.FXMIXModel.Mode == SwitcherConfigurationMode.LiveSet
                    ? (m_ViewModel.TheSwitcherPaneData.LiveSet.First().Info == null ? 0 : m_ViewModel.TheSwitcherPaneData.LiveSet.First().Info.SourcesCount)
                    : MaximumMainSources;
                return (((IVirtualInput)this).InputSources ?? new IInputSource[0]).Take(activeCount).ToArray();
            }
        }

        IInputSource[] IVirtualInput.InputSources
        {
            get
            {
                // One source a row, built once, and only with color groups on.
                if (m_ViewModel != null && _inputSources == null && Versioning.IsColorGroupEnabled)
                {
                    int count = Math.Min(MaximumVirtualInputSources, Math.Min(m_RowControls.Count, AllRowOptions.Count()));
                    _inputSources = Enumerable.Range(0, count)
                        .Select(i => (IInputSource)new SwitcherRowInputSource(m_ViewModel.SwitcherName.ToString(), m_RowControls[i] as IUISwitcherRow, AllRowOptions[i].RowLabel, i))
                        .ToArray();
                }
                return _inputSources;
            }
        }

        public IDsk GetDskByIndex(int layerIndex)
        {
            throw new NotSupportedException();
        }

        public XElement GetXML(int SimInpNum)
        {
            throw new NotSupportedException();
        }

        public void SetTBar(bool holdAtBottom, params KeyValuePair<string, double>[] plist)
        {
            m_ViewModel.SetTBar(holdAtBottom, plist);
        }

        public bool IsCurrentlySavingPreset()
        {
            return m_ViewModel.TheSwitcherPaneData.StartedSaveOnVirtualIndex != -1;
        }

        public void ForcePresetSaveIfPending()
        {
            if (Switcher.bFinishedLoading && m_ViewModel.TheSwitcherPaneData.StartedSaveOnVirtualIndex != -1)
            {
                if (m_DeferSaveToPresetAction != null)
                    m_DeferSaveToPresetAction.Defer(TimeSpan.FromMilliseconds(-1));
                m_ViewModel.SaveSession(SwitcherViewModel.IsNewPreset.No, SimulatedInputData.SaveSourceAsInputName.Yes);
                m_ViewModel.TheSwitcherPaneData.StartedSaveOnVirtualIndex = -1;
            }
        }

        public void LoadSession(SwitcherViewModel.LoadSwitcherXml lsx = SwitcherViewModel.LoadSwitcherXml.FromTCStart)
        {
            XElement allElements = m_ViewModel.RetrieveSessionXml();
            // Without a session, a fresh state is saved under the switcher's name.
            if (allElements == null || !allElements.HasElements)
                allElements = new XElement(m_ViewModel.SwitcherName.ToString(), m_ViewModel.SaveNewStateToPreset(SimulatedInputData.SaveSourceAsInputName.Yes));

            LoadSwitcherXML(lsx, allElements.Elements().First(), true);
        }
    }
}
