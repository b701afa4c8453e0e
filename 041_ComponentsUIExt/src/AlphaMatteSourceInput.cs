/*
 * Lets one combine-video input pick an external source as its alpha matte, and keeps three things
 * in step with that choice. These are the list of selectable sources, the FC3 destination and
 * switcher-row lists of the external video inputs, and the ActAsAlphaFor field of the combine
 * input at the alpha index. Setting CurrentAlphaSource drives the chain: HasAlphaEnabled, format
 * matching, FC3 routing, then ActAsAplha. It also records the choice in a session attribute, which
 * DeserializeExtInputAlphasources reads back to restore it. Settings changes arrive through
 * DataChanged and are replayed on the application dispatcher to repopulate the list and restore
 * the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Windows.Threading;
using System.Windows;
using Framework.UI.Video;
using Framework.UI.Video.External;
using Framework.UI.Video.CombineVideo;
using Components.UI.Config;
using Framework.Common.Identifiers;

namespace Components.UI.Ext
{
    public class AlphaMatteSourceInput : INotifyPropertyChanged, IDisposable
    {
        #region MEMBERS

        /// <summary>
        /// The index of the combine input that carries this input's alpha. It is set once in the
        /// constructor and is not recomputed when InputNum changes.
        /// </summary>
        private int m_AlphaIndex = -1;
        private int m_InputNum;
        private object m_CurrentAlphaSource;
        private bool m_HasAlphaEnabled;
        /// <summary>
        /// Replaced in the constructor by the configuration's own Inputs collection. Writes to
        /// ActAsAlphaFor therefore go straight into that shared configuration.
        /// </summary>
        private ThreadSafeObservableCollection<Framework.UI.Video.CombineVideo.Input> m_CombineInputs = new ThreadSafeObservableCollection<Framework.UI.Video.CombineVideo.Input>();
        private ThreadSafeObservableCollection<ExternalSourceModel> m_ExternalAlphaSources;
        /// <summary>
        /// Static, so every instance shares it and each constructor replaces it with its own
        /// argument. The instance field m_SubscribedSettings remembers which object this instance
        /// actually subscribed to.
        /// </summary>
        private static InputSettings m_ExtInputSettings;
        private IExtApp m_App;
        private InputSettings m_SubscribedSettings;

        #endregion

        #region PUBLIC_PROPERTIES
        public AlphaMatteSourceInput(IExtApp theApp, int input_no, InputSettings extInputSetting, Framework.UI.Video.CombineVideo.Configuration combineInput)
        {
            m_App = theApp;
            m_InputNum = input_no;
            // With NumInputs 4 and input_no 2 this gives 6, so the alpha for input 2 sits at
            // combine input 6, one block of inputs further on. Math.Max keeps input_no if
            // NumInputs were negative.
            m_AlphaIndex = Math.Max(input_no, input_no + m_App.NumInputs);
            m_ExtInputSettings = extInputSetting;
            m_CombineInputs = combineInput.Inputs;

             // set up the state of the alpha source selector
            m_ExternalAlphaSources = new ThreadSafeObservableCollection<ExternalSourceModel>();

            // always have the None source as the first in the list
            m_ExternalAlphaSources.Add(new NoneSourceModel("None"));

            // Do this so we get notified when the settings are changed
            if (m_ExtInputSettings != null)
            {
                m_ExtInputSettings.DataChanged += OnExtInputSettingsDataChanged;
                m_SubscribedSettings = m_ExtInputSettings;
                // This call only queues work on the dispatcher. The
                // DeserializeExtInputAlphasources call below therefore runs before the list is
                // populated and can match only the None entry. The queued work later populates the
                // list and restores the selection again.
                OnExtInputSettingsDataChanged(m_ExtInputSettings, EventArgs.Empty);
            }

            // work out which external source was used as a key across last session
            DeserializeExtInputAlphasources();
        }

        void OnExtInputSettingsDataChanged(object sender, EventArgs e)
        {
            // Skips all work when there is no application dispatcher or it has begun shutting
            // down, since BeginInvoke would have nowhere to run.
            if ((Application.Current != null) && (Application.Current.Dispatcher != null) && !Application.Current.Dispatcher.HasShutdownStarted)
            {
                try
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // The queued action may run after Dispose has released the source list, so
                        // it checks the flag first.
                        if (_Disposed)
                            return;
                        // force repopulation
                        PopulateExtInputSourcesIfNecessary();
                        // Repopulation comes first so that the saved name can match a newly added
                        // source.
                        DeserializeExtInputAlphasources();
                    }));
                }
                // if called from Application exit it may throw this Exception
                catch (System.Threading.Tasks.TaskCanceledException)
                {   
                    // ignore
                }
            }
        }

        public int InputNum
        {
            get { return m_InputNum; }
            // Changing the number updates neither AlphaIndex nor the session key used to restore
            // the selection.
            set
            {
                if (m_InputNum == value)
                {
                    return;
                }

                m_InputNum = value;
                NotifyPropertyChanged("InputNum");
            }
        }

        public int AlphaIndex
        {
            get { return m_AlphaIndex; }
            set
            {
                if (m_AlphaIndex == value)
                {
                    return;
                }
                m_AlphaIndex = value;
                NotifyPropertyChanged("AlphaIndex");
            }
        }

        public bool HasAlphaEnabled
        {
            get { return m_HasAlphaEnabled; }
            set
            {
                if (m_HasAlphaEnabled == value)
                {
                    return;
                }
                m_HasAlphaEnabled = value;
                NotifyPropertyChanged("HasAlphaEnabled");
            }
        }

        public object CurrentAlphaSource
        {
            get { return m_CurrentAlphaSource; }
            set
            {
                // Reference comparison: assigning the same object again does nothing.
                if (m_CurrentAlphaSource == value)
                {
                    return;
                }
                m_CurrentAlphaSource = value;
                NotifyPropertyChanged("CurrentAlphaSource");

                // HasAlphaEnabled is set before the update calls because UpdateAlphaSourceFormatNo
                // and the session value written by UpdateExtInputFC3 both read it.
                this.HasAlphaEnabled = this.CurrentAlphaSource.GetType() != typeof(NoneSourceModel);
                UpdateAlphaSourceFormatNo();
                UpdateExtInputFC3();
                // A source other than None makes ActAsAplha claim the alpha input. None releases
                // it.
                ActAsAplha(this.CurrentAlphaSource.GetType() != typeof(NoneSourceModel));
            }
        }

        public ThreadSafeObservableCollection<Framework.UI.Video.CombineVideo.Input> CombineInputs
        {
            get { return m_CombineInputs; }
        }

        public ThreadSafeObservableCollection<ExternalSourceModel> ExternalAlphaSources
        {
            get { return m_ExternalAlphaSources; }
        }

        #endregion

        #region PRIVATE_METHODS

        public void ClearExtInputFC3forAlpha()
        {
            if (this.CurrentAlphaSource == null)
                return;

            //reset the FC3 settings to not include the src video as a Fill
            // this is not 100% valid as if more than one external input uses this index as a Fill then this will fail
            // but it is an unusual use of Alpha keys and this ensures that we don't hang when the input is used as Alpha and fill source
            string destinationId = string.Format("combvid|{0}:frame", m_AlphaIndex);
            // The edit runs inside a ChangeBlock on the settings. The do/while repeats the whole
            // removal pass until ChangedAndSync on the settings owner returns true.
            using (RootViewModel.ChangeBlock change = new RootViewModel.ChangeBlock(m_ExtInputSettings))
            {
                do
                {
                    foreach (VideoInput videoInput in m_ExtInputSettings.VideoInputs)
                    {
                        if (videoInput.Fc3DestinationList.Contains(destinationId))
                        {
                            // Fc3DestinationList and SwitcherRowsList are kept parallel, so the
                            // entry at the same index is removed from both. The separate bounds
                            // checks stop a shorter SwitcherRowsList from throwing. Only the first
                            // matching destination on each input is removed per pass.
                            int ind = videoInput.Fc3DestinationList.IndexOf(destinationId);
                            if (ind >= 0 && ind < videoInput.Fc3DestinationList.Count)
                            {
                                videoInput.Fc3DestinationList.RemoveAt(ind);
                            }
                            if (ind >= 0 && ind < videoInput.SwitcherRowsList.Count)
                            {
                                videoInput.SwitcherRowsList.RemoveAt(ind);
                            }
                        }
                    }
                } while (m_ExtInputSettings.Owner.ChangedAndSync(change) == false);
            }
        }


        public void UpdateExtInputFC3()
        {
            if (this.CurrentAlphaSource == null)
                return;

            // For AlphaIndex 6 the destination is "combvid|6:frame", the same string
            // ClearExtInputFC3forAlpha looks for.
            string destinationId = string.Format("combvid|{0}:frame", m_AlphaIndex);

            if (this.CurrentAlphaSource.GetType() == typeof(ExternalInputModel))
            {
                foreach (VideoInput videoInput in m_ExtInputSettings.VideoInputs)
                {
                    // The chosen external input gains the destination once, guarded by Contains,
                    // paired with this input's number as its switcher row. Every other input that
                    // still lists the destination loses its first occurrence, along with the
                    // matching switcher row.
                    if (videoInput == (this.CurrentAlphaSource as ExternalInputModel).CurrentVideoInput) // Is the right External Input selected ?
                    {
                        if (videoInput.Fc3DestinationList.Contains(destinationId) == false)
                        {
                            videoInput.Fc3DestinationList.Add(destinationId);
                            videoInput.SwitcherRowsList.Add(m_InputNum);
                        }
                    }
                    else if (videoInput.Fc3DestinationList.Contains(destinationId) == true)
                    {
                        int ind = videoInput.Fc3DestinationList.IndexOf(destinationId);
                        if (ind >= 0 && ind < videoInput.Fc3DestinationList.Count)
                        {
                            videoInput.Fc3DestinationList.RemoveAt(ind);
                        }
                        if (ind >= 0 && ind < videoInput.SwitcherRowsList.Count)
                        {
                            videoInput.SwitcherRowsList.RemoveAt(ind);
                        }
                    }
                }
            }
            else
            {
                // Any source that is not an ExternalInputModel, including None, clears the
                // destination from every video input.
                ClearExtInputFC3forAlpha();
            }


            // The key uses InputNum, for example "AlphaSourceName_2".
            // DeserializeExtInputAlphasources reads the same key and restores the selection by
            // matching the stored name.
            string extalphasrc = string.Format("AlphaSourceName_{0}", m_InputNum);
            string exchangevalue = !this.HasAlphaEnabled ? "None" : (this.CurrentAlphaSource as ExternalInputModel).Name;
            SessionHandler.GetSessionHandler().SetAttribute(extalphasrc, exchangevalue, true);
        }

        public void ActAsAplha(bool enable)
        {
            if (this.CurrentAlphaSource == null)
                return;

            using (RootViewModel.ChangeBlock change = new RootViewModel.ChangeBlock(m_App.CombineVideoConfiguration))
            {
                do
                {
                    // The else branch runs whenever enable is false or this input already has
                    // ActAsAlphaFor set; it resets the alpha entry to -1 and removes its FC3
                    // routing. Both branches write into the shared combine configuration inside a
                    // ChangeBlock that is retried until ChangedAndSync returns true.
                    if (m_CombineInputs[m_InputNum].ActAsAlphaFor < 0 & enable)
                    {
                        // this is completely bogus at the moment - it just assumes a one to one mapping for a keyer input
                        m_CombineInputs[m_AlphaIndex].ActAsAlphaFor = m_InputNum;
                        // Repeats the routing the CurrentAlphaSource setter has just done. The
                        // Contains guard keeps it from adding the destination twice.
                        this.UpdateExtInputFC3();
                    }
                    else
                    {
                        m_CombineInputs[m_AlphaIndex].ActAsAlphaFor = -1;
                        this.ClearExtInputFC3forAlpha();
                    }
                } while (m_App.CombineVideoConfiguration.Owner.ChangedAndSync(change) == false);
            }
        }

        public void UpdateAlphaSourceFormatNo()
        {
            if (this.CurrentAlphaSource == null)
                return;

            // Reads the format currently used by this input's own external source. The method
            // stops if that source is not an ExternalInputModel.
            ExternalInputModel cis = m_App.ExtInputVideoSourceControllerList[InputNum].CurrentExternalSource as ExternalInputModel;
            if (cis == null)
                return;

            int fno = (cis.CurrentVideoInput as Framework.UI.Video.External.Input).FormatNo;
            string fname = (cis.CurrentVideoInput as Framework.UI.Video.External.Input).FormatNamesList[fno];

            // lets see if this name is present in the iCurrentAlphaSource input format list
            if (this.CurrentAlphaSource.GetType() == typeof(ExternalInputModel) && this.HasAlphaEnabled == true)
            {
                ExternalInputModel eii = this.CurrentAlphaSource as ExternalInputModel;
                if (eii != null)
                {
                    Framework.UI.Video.External.Input i = eii.CurrentVideoInput as Framework.UI.Video.External.Input;
                    // Looks for the same format name in the alpha source's list and sets its
                    // FormatNo to the first match. For example, if the alpha source lists this
                    // input's format name at position 1, its FormatNo becomes 1. With no match,
                    // FormatNo is left unchanged.
                    for (int cc = 0; cc < i.FormatNamesList.Count; cc++)
                    {
                        if (fname.Equals(i.FormatNamesList[cc]))
                        {
                            // set the alpha index to match the current input index
                            i.FormatNo = cc;
                            break;
                        }
                    }
                }
            }
        }

        private void DeserializeExtInputAlphasources()
        {
            // Deserialize all external inputs for the current session
            string exalphaname = string.Format("AlphaSourceName_{0}", m_InputNum);
            string exalphavalue = SessionHandler.GetSessionHandler().GetAttribute(exalphaname);
            // An absent or empty attribute falls back to "None", the name given to the first list
            // entry in the constructor.
            if (string.IsNullOrEmpty(exalphavalue))
                exalphavalue = "None";

            for (int cc = 0; cc < m_ExternalAlphaSources.Count; cc++)
            {
                if (exalphavalue == m_ExternalAlphaSources[cc].Name)
                {
                    // Goes through the property setter, so a match that differs from the current
                    // source triggers the whole routing and ActAsAplha chain. A name with no match
                    // leaves the selection as it was.
                    this.CurrentAlphaSource = m_ExternalAlphaSources[cc];
                    break;
                }
            }
        }

        private void PopulateExtInputSourcesIfNecessary()
        {
            for (int c = 0; c < m_ExtInputSettings.VideoInputs.Count; c++)
            {
                // Checks whether a non-follow external-source entry already wraps this video
                // input, so repeated DataChanged events do not add duplicates. Entries are only
                // ever added here, never removed, even when an input stops being available.
                List<ExternalSourceModel> external_inputs = m_ExternalAlphaSources.Where(
                    x => x != null && x.InputSourceType == InputSourceType.ExtSource && !x.IsFollow &&
                        (x as ExternalInputModel).ExtInput == m_ExtInputSettings.VideoInputs[c]).ToList();
                if (external_inputs.Count == 0)
                {
                    if (m_ExtInputSettings.VideoInputs[c].Available == true)
                    {
                        // add a new source for every input that is in the admin config and available
                        m_ExternalAlphaSources.Add(new ExternalInputModel(m_InputNum, m_ExtInputSettings.VideoInputs[c].Name, true,
                                                               m_ExtInputSettings.VideoInputs[c]));
                    }
                }
            }
        }

        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
        #endregion

        #region IDisposeable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        bool _Disposed = false;

        /// <summary>
        /// Releases the reference to the shared combine inputs collection that came from the
        /// configuration, without disposing it, as it is not a private copy.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_Disposed == false)
            {
                if (disposing == true)
                {
                    // Unsubscribes through the remembered object rather than the static field,
                    // because another instance may have replaced the static field.
                    if (m_SubscribedSettings != null)
                    {
                        m_SubscribedSettings.DataChanged -= OnExtInputSettingsDataChanged;
                        m_SubscribedSettings = null;
                    }

                    if (m_CombineInputs != null)
                    {
                        m_CombineInputs = null;
                    }

                    if (m_ExternalAlphaSources != null)
                    {
                        // The source list was created by this instance and is disposed here,
                        // unlike the combine inputs.
                        m_ExternalAlphaSources.Dispose();
                        m_ExternalAlphaSources = null;
                    }
                }

                _Disposed = true;
            }
        }

        #endregion
    }
}
