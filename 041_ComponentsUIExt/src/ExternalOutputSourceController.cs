/*
 * Keeps the list of selectable destinations for one external output channel, either video or
 * audio, and applies whichever one is chosen. The constructor builds the list from a None entry,
 * an optional follow-video entry for audio, and the available outputs of a process-wide settings
 * object. It then restores the last choice from the session store or picks a default. Setting
 * CurrentExternalSource drives the rest: its change callback writes the choice to the session and
 * to a static list shared by all instances, adjusts the input's display reference count, and
 * rewrites which output carries this channel's destination before routing or announcing it.
 * Shortcut handlers and settings changes feed back into that same path.
 */
using FrameWork.Communication3.CLR;
using Framework.UI;
using Framework.UI.Localization;
using Framework.UI.Video;
using Framework.UI.Video.External;
using External = Framework.UI.Video.External;
using FrameWork.Versions.CLR;
using Components.UI.Config;
using Components.UI.Switcher;
using Components.UI.VideoControls;
using Components.UI.Services;
using Components.UI.Shortcuts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;

namespace Components.UI.Ext {
	public class ExternalOutputSourceController : DependencyObject, IDisposable {

		#region Public Enums and Consts

		/// <summary>
		/// Selects video or audio behaviour for the whole instance. The upper-case names and AUD
		/// are aliases that share the values of Video and Audio, so they compare equal to them.
		/// </summary>
		public enum ExtOutModelType {
			Video,
			Audio,
			EXT_OUT_VIDEO = Video,
			EXT_OUT_AUDIO = Audio,
			AUD = Audio
		}

		#endregion

		#region Public Events

		/// <summary>
		/// Raised from the CurrentExternalSource change callback after the selection has been
		/// processed, and only when the new value is not null. It passes on the dependency-property
		/// arguments unchanged.
		/// </summary>
		public event EventHandler<DependencyPropertyChangedEventArgs> SelectedSourceChanged;

		#endregion

		#region Dependency Properties

		public static readonly DependencyProperty CurrentExternalSourceProperty;
		public static readonly DependencyProperty IsExtOutVideoSourceAvailableProperty;
		public static readonly DependencyProperty IsExtOutAudioSourceAvailableProperty;
		public static readonly DependencyProperty SelectedSourceDisplayNameProperty;

		#endregion



		#region static members

		/// <summary>
		/// Created once in the static constructor and shared by every instance, so all controllers
		/// read and edit the same output objects. Each instance adds its own DataChanged handler.
		/// </summary>
		private static External.OutputSettings m_ExtOutputSettings = null;
		/// <summary>
		/// Static, so video and audio controllers for every index share one list. Entries are told
		/// apart only by ModelType and MappingIndex, and GetSerializedObject returns the last match
		/// when there are several.
		/// </summary>
		private static List<SerializedObject> m_ActiveOutputSources = null;

		#endregion

		#region private members

		private IExtApp                 m_App = null;
		private ExtOutModelType         m_ModelType = ExtOutModelType.Video;
		/// <summary>
		/// The choices offered to the UI. The None model is added first, then the follow model
		/// (audio only), then one ExternalInputModel per available output. Models are added but
		/// never removed, except when the whole list is disposed.
		/// </summary>
		private ThreadSafeObservableCollection<ExternalSourceModel> m_ExternalOutSources = null;
		/// <summary>
		/// The CollectionChanged handler is attached to this instance in the constructor. A
		/// collection assigned later through the setter does not get that handler.
		/// </summary>
		private ObservableCollection<object> m_FollowOutSourceSelections = new ObservableCollection<object>();
		private bool                    m_EnableFollowSrc = true;
		private bool                    m_includeDefaultAudioDevice = true;
		/// <summary>
		/// When false, outputs whose Manufacturer equals the vendor string checked in
		/// PopulateExtOutputSourcesIfNecessary are left out of the list.
		/// </summary>
		private bool                    m_includeZennoNiaSources = true;

		/// <summary>
		/// Read once in the static constructor with a case-insensitive comparison. It later decides
		/// whether UpdateExtOutputFC3 sets Clocked on that vendor's outputs.
		/// </summary>
		public static bool              EnableZennoNiaSourcesOut = false;
		/// <summary>
		/// When true, inputs at or above NUM_SMPTE_OUT_SOURCES ignore their saved session record,
		/// and the default video source comes from SetDefaultMatroxOutputVideoSource.
		/// </summary>
		public static bool              EnableSmpte2110SourcesOut = false;

		private int                     m_input_num = -1;
		private string                  m_SaveName = "";
		private bool                    _Disposed = false;
		/// <summary>
		/// Records whether this instance has already added one to the input's DisplayRefCount. This
		/// prevents repeated ExtSource selections from adding to the count more than once.
		/// </summary>
		private bool                    m_DisplayRefCounted = false;
		/// <summary>
		/// Read per instance and compared case-sensitively, unlike the two flags read in the static
		/// constructor. It gates the XML commands for audio destinations.
		/// </summary>
		private bool                    _using_audio_ctrl_module = Access.Setting("/features/using_audio_control_module").Equals("true");

		private const int NUM_SMPTE_OUT_SOURCES = 4;

		/// <summary>
		/// The {0} placeholder receives the input number plus one.
		/// </summary>
		private static readonly string HardwareInputFormatStr = "ZennoNia {0}";
		/// <summary>
		/// Takes a channel number and a port letter; see SetDefaultMatroxOutputVideoSource for how
		/// both are derived.
		/// </summary>
		private static readonly string MatroxOutputNameFormatStr = "IP Out ch {0} on SFP {1}";

		private string                  m_shortcutPrefix;

		#endregion

		#region constructor/destructor

		static ExternalOutputSourceController( )
		{
			m_ExtOutputSettings = null;
		    // Both feature flags match "true" in any letter case, so "TRUE" also enables them.
		    EnableZennoNiaSourcesOut = Access.Setting("/features/enable_zennonia_sources_out").Equals("true", StringComparison.OrdinalIgnoreCase);
            EnableSmpte2110SourcesOut = Access.Setting("/features/supports_smpte_2110").Equals("true", StringComparison.OrdinalIgnoreCase);

			// The settings object is created here, before any instance exists. Instance code
			// checks it for null only in the constructor and in Dispose.
			if (m_ExtOutputSettings == null)
				m_ExtOutputSettings = new External.OutputSettings("ext.output");

			// Only this property has a change callback. The three properties that follow are plain
			// state for bindings.
			CurrentExternalSourceProperty = DependencyProperty.Register("CurrentExternalSource",
				typeof(object),
				typeof(ExternalOutputSourceController), new UIPropertyMetadata(null,
				new PropertyChangedCallback(OnCurrentExternalSourcePropertyChanged)));
			IsExtOutVideoSourceAvailableProperty = DependencyProperty.Register("IsExtOutVideoSourceAvailable",
				typeof(bool),
				typeof(ExternalOutputSourceController),
				new UIPropertyMetadata(false));
			IsExtOutAudioSourceAvailableProperty = DependencyProperty.Register("IsExtOutAudioSourceAvailable",
				typeof(bool),
				typeof(ExternalOutputSourceController),
				new UIPropertyMetadata(false));
			SelectedSourceDisplayNameProperty = DependencyProperty.Register("SelectedSourceDisplayName",
				typeof(string),
				typeof(ExternalOutputSourceController), new UIPropertyMetadata("Unknown"));
		}

		/// <summary>
		/// input_no is used as an index into the switcher inputs, the tee outputs and the input
		/// source controllers, so it must be valid for all of them. prefix replaces the default
		/// shortcut prefix when it is not empty.
		/// </summary>
		public ExternalOutputSourceController( IExtApp extApp, int input_no, string save_name, ExtOutModelType type, bool enableFollowSrc = true, bool includeDefaultAudioDevice = true, bool includeZennoNiaSources = true, string prefix = "" )
		{
			m_App = extApp;
			m_input_num = input_no;
			m_SaveName = save_name;
			m_ModelType = type;
			m_EnableFollowSrc = enableFollowSrc;
			m_includeDefaultAudioDevice = includeDefaultAudioDevice;
			m_includeZennoNiaSources = includeZennoNiaSources;
			m_ExternalOutSources = new ThreadSafeObservableCollection<ExternalSourceModel>();
			m_shortcutPrefix = prefix;

			// The None entry must exist before any restore, because the default paths can choose
			// "None" and PopulateInitialOfflineOutputSources looks it up by name.
			PopulateNoneSources();
			if (enableFollowSrc)
				PopulateFollowSources();
			if (m_ExtOutputSettings != null) {
				m_ExtOutputSettings.DataChanged += m_ExtOutputSettings_DataChanged;
				PopulateExtOutputSourcesIfNecessary();
			}
			// This must run before PopulateInitialOfflineOutputSources, which reads the record
			// added here. The selection made there fires the change callback and writes the record
			// back to the session.
			AddOutputSerializedSources();
			PopulateInitialOfflineOutputSources();

			// The handler is attached after the initial selection, so that restore does not go
			// through it.
			FollowOutSourceSelections.CollectionChanged += OnFollowOutSourceSelectionsCollectionChanged;

			// Registration happens last, once the list and the selection are in place for the
			// handlers to use.
			AttachToShortcuts();
		}
		#endregion

		#region public properties
		public ExtOutModelType          ModelType { get { return m_ModelType; } }
		public ThreadSafeObservableCollection<ExternalSourceModel> ExternalOutSources { get { return m_ExternalOutSources; } }
		public ObservableCollection<object> FollowOutSourceSelections {
			get { return m_FollowOutSourceSelections; }
			// Replacing the collection does not move the CollectionChanged handler. Assigning the
			// same instance again is ignored.
			set { if (value == m_FollowOutSourceSelections) return; m_FollowOutSourceSelections = value; }
		}

		public int                      InputNum { get { return m_input_num; } }
		public string                   SaveName { get { return m_SaveName; } }
		/// <summary>
		/// The session section name is this value plus "_" and the input number. For example, save
		/// name "Main" with input 1 gives section "ExternalOutputsMain_1".
		/// </summary>
		private string                  FullSaveName { get { return ("ExternalOutputs" + m_SaveName); } }

		#endregion

		#region dependency property wrappers
		public object CurrentExternalSource {
			get { return GetValue(CurrentExternalSourceProperty); }
			set { SetValue(CurrentExternalSourceProperty, value); }
		}
		public bool IsExtOutVideoSourceAvailable {
			get { return (bool)GetValue(IsExtOutVideoSourceAvailableProperty); }
			set { SetValue(IsExtOutVideoSourceAvailableProperty, value); }
		}
		public bool IsExtOutAudioSourceAvailable {
			get { return (bool)GetValue(IsExtOutAudioSourceAvailableProperty); }
			set { SetValue(IsExtOutAudioSourceAvailableProperty, value); }
		}
		public string SelectedSourceDisplayName {
			get { return (string)GetValue(SelectedSourceDisplayNameProperty); }
			set { SetValue(SelectedSourceDisplayNameProperty, value); }
		}
		/// <summary>
		/// A plain auto-property; nothing in this class reads or writes it.
		/// </summary>
		public int TeeIndex { get; set; }
		#endregion

		#region dependency property handler overrides

		private void OnFollowOutSourceSelectionsCollectionChanged( object sender, NotifyCollectionChangedEventArgs e )
		{
		    // Follow selections matter only to an audio controller that currently has a follow
		    // model selected.
		    if (CurrentExternalSource == null || m_ModelType == ExtOutModelType.Video)
		        return;
		    if (e.NewItems != null && CurrentExternalSource.GetType() == typeof(FollowInputModel))
		    {
		        var followExtOutputAudioSource = CurrentExternalSource as FollowInputModel;
		        // Only the first added item is used. Removals and resets have no NewItems, so they
		        // fall through without effect.
		        var selectedExtAudioOutSource = e.NewItems[0];
		        SetFollowVideoSource(selectedExtAudioOutSource, followExtOutputAudioSource);
		    }
		}
		/// <summary>
		/// A null new value is skipped, so clearing the property neither persists anything nor
		/// raises SelectedSourceChanged.
		/// </summary>
		private static void OnCurrentExternalSourcePropertyChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			var extOutSourcesController = d as ExternalOutputSourceController;
			if (extOutSourcesController != null && extOutSourcesController.CurrentExternalSource != null)
			{
				// Audio handles the follow model; the video path ignores it because a video list
				// never contains one.
				if (extOutSourcesController.ModelType == ExtOutModelType.Video)
					extOutSourcesController.ProcessVideoSourceOutputSelectionChanges();
				else if (extOutSourcesController.ModelType == ExtOutModelType.Audio)
					extOutSourcesController.ProcessAudioSourceOutputSelectionChanges();

				if (extOutSourcesController.SelectedSourceChanged != null)
					extOutSourcesController.SelectedSourceChanged(extOutSourcesController, e);
			}
		}
		/// <summary>
		/// Called when an output's FormatNo changes, so the session keeps the chosen format name.
		/// </summary>
		private void OnExtOutputFormatNoChanged( object sender, EventArgs e )
		{
			var output = sender as Input;
			if (output == null)
				return;
			SetFormatNameSettings(output);
		}
		private void HandleAudioFormatShortcut(object sender, ShortcutEventArgs e)
		{
			if (e == null)
				return;
			string formatName = string.Empty;
			// A named "format_name" value takes priority over the shortcut's plain value. An empty
			// result leaves the format unchanged.
			if (e.HasValue("format_name"))
				formatName = (string)e.GetValue("format_name");
			else
				formatName = e.Value.ToString();

			if (string.IsNullOrEmpty(formatName))
				return;
			// Goes through the current selection, so the shortcut has no effect while nothing is
			// selected.
			SetFormatByName(formatName);
		}

		private void HandleAudioDestShortcut(object sender, ShortcutEventArgs e)
		{
			if (e == null)
				return;
			string destName = string.Empty;
			// As with formats, "destination_name" takes priority over the plain value. The name is
			// matched case-insensitively by SetDestByName.
			if (e.HasValue("destination_name"))
				destName = (string)e.GetValue("destination_name");
			else
				destName = e.Value.ToString();

			if (string.IsNullOrEmpty(destName))
				return;
			SetDestByName(destName);
		}

		private void HandleVideoFormatShortcut(object sender, ShortcutEventArgs e)
		{
			if (e == null)
				return;
			string formatName = string.Empty;
			if (e.HasValue("format_name"))
				formatName = (string)e.GetValue("format_name");
			else
				formatName = e.Value.ToString();

			if (string.IsNullOrEmpty(formatName))
				return;
			// Same steps as the audio format handler; both end in SetFormatByName.
			SetFormatByName(formatName);
		}

		private void HandleVideoDestShortcut(object sender, ShortcutEventArgs e)
		{
			if (e == null)
				return;
			string destName = string.Empty;
			if (e.HasValue("destination_name"))
				destName = (string)e.GetValue("destination_name");
			else
				destName = e.Value.ToString();

			if (string.IsNullOrEmpty(destName))
				return;
			// Same steps as the audio destination handler.
			SetDestByName(destName);
		}


		private void m_ExtOutputSettings_DataChanged( object sender, EventArgs e )
		{
			// Nothing is queued once the application dispatcher is gone or shutting down.
			if (Application.Current != null && Application.Current.Dispatcher != null && !Application.Current.Dispatcher.HasShutdownStarted)
			{
				try
				{
					// The refresh is posted to the dispatcher, so the list changes and
					// dependency-property sets run on the UI thread, after the event handler
					// returns.
					var result = Application.Current.Dispatcher.BeginInvoke(new Action(
					() =>
					{
						// The posted work can run after Dispose, when the source list is already
						// null, so it stops here.
						if (_Disposed)
							return;
						PopulateExtOutputSourcesIfNecessary();
						PopulateInitialOfflineOutputSources();
					}));
				}
				catch (TaskCanceledException) { }
			}
		}
		private void AttachToShortcuts() {
			string prefix = string.Empty;
			if (string.IsNullOrEmpty(m_shortcutPrefix))
				prefix = string.Format("output{0}", m_input_num + 1);
			else
				prefix = m_shortcutPrefix;
			Shortcuts.Shortcuts myShortcuts = Shortcuts.Shortcuts.GetShortcuts();
			// Each instance registers only the two shortcuts for its own model type.
			if (ModelType == ExtOutModelType.Video) {
				myShortcuts.AttachToShortcut(prefix + "_video_destination", this.HandleVideoDestShortcut);
				myShortcuts.AttachToShortcut(prefix + "_video_format", this.HandleVideoFormatShortcut);
			} else {
				myShortcuts.AttachToShortcut(prefix + "_audio_destination", this.HandleAudioDestShortcut);
				myShortcuts.AttachToShortcut(prefix + "_audio_format", this.HandleAudioFormatShortcut);
			}
		}

		#endregion


		#region Core public methods

		/// <summary>
		/// Set the current output source to the one corresponding to the input string.
		/// </summary>
		public void SetDestByName(string destName)
		{
			// Uses the first model whose name matches in any letter case. If none matches, the
			// current selection stays as it is.
			for (int i = 0; i < m_ExternalOutSources.Count; i++)
			{
				if (string.Equals(destName, m_ExternalOutSources[i].Name, StringComparison.OrdinalIgnoreCase)) 
				{
					this.CurrentExternalSource = m_ExternalOutSources[i];
					return;
				}
			}
		}

		/// <summary>
		/// Set the currently outputted Video format of the external output to the
		/// corresponding one in the input string.
		/// </summary>
		public void SetFormatByName(string formatName) {
			// Finds the output to change: directly for an external model, or, for a follow model,
			// its CurrentAudioInput when that follow model resolves to an external output with the
			// same index.
			if (CurrentExternalSource == null)
				return;
			External.Input input = null;
			if (CurrentExternalSource.GetType() == typeof(ExternalInputModel))
			{
				input = (CurrentExternalSource as ExternalInputModel).ExtInput;
			}
			else if (CurrentExternalSource.GetType() == typeof(FollowInputModel))
			{
				var followOutput = CurrentExternalSource as FollowInputModel;
				if (followOutput != null && followOutput.CurrentAudioInput != null && followOutput.InputSourceType == InputSourceType.ExtSource && followOutput.FollowingIndex == m_input_num)
					input = followOutput.CurrentAudioInput as External.Input;
			}
			if (input != null)
			{
				// A case-insensitive name match sets FormatNo to that position. For example, list
				// ["1080i","720p"] with "720P" sets FormatNo to 1. An unknown name changes
				// nothing.
				for (int i = 0; i < input.FormatNamesList.Count; i++) {
					if (string.Equals(formatName, input.FormatNamesList[i], StringComparison.OrdinalIgnoreCase)) {
						input.FormatNo = i;
						return;
					}
				}
			}
		}

		#endregion

		#region private methods
		private void ProcessAudioSourceOutputSelectionChanges( )
		{
			// Types are compared exactly, so a subclass of these models matches no branch and is
			// not processed.
			if (CurrentExternalSource.GetType() == typeof(ExternalInputModel))
			{
				HandleSelectedSourceChanged(InputSourceType.ExtSource);
			}
			else if (CurrentExternalSource.GetType() == typeof(NoneSourceModel))
			{
				HandleSelectedSourceChanged(InputSourceType.None);
			}
			else if (CurrentExternalSource.GetType() == typeof(FollowInputModel))
			{
				HandleSelectedSourceChanged(InputSourceType.FollowSource);
			}
		}

		private void ProcessVideoSourceOutputSelectionChanges()
		{
		    // The video path has no follow branch; a video list never contains a follow model.
		    if (CurrentExternalSource.GetType() == typeof(ExternalInputModel))
		    {
				HandleSelectedSourceChanged(InputSourceType.ExtSource);
			}
			else if (CurrentExternalSource.GetType() == typeof(NoneSourceModel))
			{
				HandleSelectedSourceChanged(InputSourceType.None);
			}
		}

		private void HandleSelectedSourceChanged(InputSourceType srcType)
		{
			//update the serialized info
			SerializedObject cachedSerializedObjBeforActiveUpdate = GetSerializedObject();

			int index = m_ActiveOutputSources.IndexOf(cachedSerializedObjBeforActiveUpdate);
			if (m_input_num >= 0 && CurrentExternalSource != null) {

				while (m_ActiveOutputSources.Count <= index) {
					m_ActiveOutputSources.Add(new SerializedObject());
				}
				// A new record replaces the old one. The saved format name is not copied into it,
				// though the session still holds FormatName.
				SerializedObject obj = new SerializedObject();
				if (srcType == InputSourceType.ExtSource) {
					obj.Name = (CurrentExternalSource as ExternalInputModel).Name;
				}
				else if (srcType == InputSourceType.None) {
					obj.Name = (CurrentExternalSource as NoneSourceModel).Name;
				}
				else if (srcType == InputSourceType.FollowSource) {
					obj.Name = (CurrentExternalSource as FollowInputModel).Name;
				}
				obj.SrcType = srcType;
				// The stored model type is translated to ExternalInputSourceController's enum, so
				// that records for input and output controllers share one shape.
				obj.ModelType = (m_ModelType == ExtOutModelType.Video) ? ExternalInputSourceController.ExtInModelType.Video : ExternalInputSourceController.ExtInModelType.Audio;
				obj.MappingIndex = m_input_num;
				m_ActiveOutputSources[index] = obj;

				SessionHandler sessionHandler = SessionHandler.GetSessionHandler();
				// Each attribute is written under the same section that AddOutputSerializedSources
				// reads at start-up.
				string section = string.Format("{0}_{1}", FullSaveName, m_input_num);
				sessionHandler.SetAttribute("SourceName", m_ActiveOutputSources[index].Name, section, true);
				sessionHandler.SetAttribute("SourceType", srcType.ToString(), section, true);
				sessionHandler.SetAttribute("ModelType", ModelType.ToString(), section, true);
				sessionHandler.SetAttribute("MappingIn", m_input_num.ToString(), section, true);

				this.SelectedSourceDisplayName = obj.Name;

				if (srcType == InputSourceType.None) {
					// Lowers the count only when this instance had raised it before, and
					// SetInputQuality keeps it from going below zero.
					SetInputQuality(false); //There is no output configured here; decrement input's reference count accordingly
					m_DisplayRefCounted = false;

					List<ExternalSourceModel> availableSourceModels = m_ExternalOutSources.Where(x => x != null &&
						x.InputSourceType == InputSourceType.None && x.IsFollow == false).ToList();
					// The name comparison runs against the record just stored, so clearing happens
					// only for the None model that is actually selected.
					for ( int i = 0; i < availableSourceModels.Count; i++ )
					{
						if (CurrentExternalSource == availableSourceModels[i])
						{
							if (m_ActiveOutputSources[index].Name == ((availableSourceModels[i]) as NoneSourceModel).Name)
							{
								// Detaches this channel's destination from every output and
								// removes its route.
								SetExtSourcesToBlack();
							}
						}
					}
				} else if (srcType == InputSourceType.ExtSource) {
					// The guard keeps switching from one external output to another from raising
					// the count twice.
					if (!m_DisplayRefCounted) {
						SetInputQuality(true); //There is an output configured here; increment input's reference count accordingly
						m_DisplayRefCounted = true;
					}

					List<ExternalSourceModel> availableSourceModels = m_ExternalOutSources.Where(x => x != null &&
						x.InputSourceType == InputSourceType.ExtSource && x.IsFollow == false).ToList();
					for (int i = 0; i < availableSourceModels.Count; i++)
					{
						ExternalInputModel model = availableSourceModels[i] as ExternalInputModel;
						if (CurrentExternalSource == model)
						{
							if (m_ActiveOutputSources[index].Name == model.Name)
							{
								// A handler is added on every such selection and is not removed in
								// this class, so later format changes on that output update the
								// session.
								model.ExtInput.FormatNoChanged += OnExtOutputFormatNoChanged;
								// Moves this channel's destination onto the selected output and
								// routes it.
								UpdateExtOutputFC3(model);
							}
						}
					}
				} else if (srcType == InputSourceType.FollowSource) {
					// The follow model takes its target from the first entry of
					// FollowOutSourceSelections, or from null when that list is empty. A null
					// target makes SetFollowVideoSource do nothing.
					object selectedVideoSource = (m_FollowOutSourceSelections.Count > 0 )? m_FollowOutSourceSelections[0] : null;

					List<ExternalSourceModel> availableSourceModels = m_ExternalOutSources.Where(x => x != null &&
						x.GetType() == typeof(FollowInputModel) && x.IsFollow == true).ToList();
					for (int i = 0; i < availableSourceModels.Count; i++)
					{
						FollowInputModel model = availableSourceModels[i] as FollowInputModel;
						if (CurrentExternalSource == model)
						{
							if (m_ActiveOutputSources[index].Name == model.Name)
							{
								SetFollowVideoSource(selectedVideoSource, model);
							}
						}
					}
				}
			}
		}
		private void PopulateExtOutputSourcesIfNecessary( )
		{
			// For each available output not yet wrapped by a model, a model is added. Wrapping is
			// checked by object reference to ExtInput, so calling this again adds only outputs
			// that are new. The availability flag is set to true here and never back to false.
			if (ModelType == ExtOutModelType.Video)
			{
				for (int i = 0; i < m_ExtOutputSettings.VideoOutputs.Count; i++)
				{
					if (m_ExternalOutSources.Where
						(x => x != null &&
						x.InputSourceType == InputSourceType.ExtSource &&
						x.IsFollow == false &&
						(x as ExternalInputModel).ExtInput == m_ExtOutputSettings.VideoOutputs[i]).ToList().Count == 0 &&
						m_ExtOutputSettings.VideoOutputs[i].Available )
					{
						// Outputs from the vendor string checked here are skipped only when the
						// constructor excluded them.
						if (m_includeZennoNiaSources || m_ExtOutputSettings.VideoOutputs[i].Manufacturer != "ZennoNia") {
							m_ExternalOutSources.Add(new ExternalInputModel(m_input_num, m_ExtOutputSettings.VideoOutputs[i].Name, true,
								m_ExtOutputSettings.VideoOutputs[i]));
							IsExtOutVideoSourceAvailable = true;
						}
					}
				}
			}
			else if (ModelType == ExtOutModelType.Audio)
			{
				for (int i = 0; i < m_ExtOutputSettings.AudioOutputs.Count; i++)
				{
					if (m_ExternalOutSources.Where
						(x => x != null &&
						x.InputSourceType == InputSourceType.ExtSource &&
						x.IsFollow == false &&
						(x as ExternalInputModel).ExtInput == m_ExtOutputSettings.AudioOutputs[i]).ToList().Count == 0 &&
						m_ExtOutputSettings.AudioOutputs[i].Available &&
						m_ExtOutputSettings.AudioOutputs[i].Name != null ) {

						// Names that contain "(Default)" are dropped when the caller asked not to
						// include the default audio device.
						if (m_includeDefaultAudioDevice || !m_ExtOutputSettings.AudioOutputs[i].Name.Contains("(Default)"))
						{
							if (m_includeZennoNiaSources || m_ExtOutputSettings.AudioOutputs[i].Manufacturer != "ZennoNia") {
							    // One fixed output name, compared case-insensitively, is never
							    // offered as an audio destination.
							    if (!string.Equals(m_ExtOutputSettings.AudioOutputs[i].Name, "Skype TX Caller", StringComparison.OrdinalIgnoreCase))
							    {
							       m_ExternalOutSources.Add(new ExternalInputModel(m_input_num, m_ExtOutputSettings.AudioOutputs[i].Name, false,
							           m_ExtOutputSettings.AudioOutputs[i]));
							       IsExtOutAudioSourceAvailable = true;
							    }
							}
						}
					}
				}
			}
		}

		private void PopulateFollowSources()
		{
			if (m_ModelType == ExtOutModelType.Audio)
			{
				// Uses the same localized resource as SetDefaultOutputAudioSource, so a default
				// follow record finds this model by name.
				m_ExternalOutSources.Add(new FollowInputModel(LocalizedString.GetStringResource("FollowVideoSource"),
					m_input_num, InputSourceType.FollowSource));
			}
		}

		private void PopulateNoneSources()
		{
			// The name "None" is the key that the default paths, saved records and
			// SetExtSourceToNone all look up.
			m_ExternalOutSources.Add(new NoneSourceModel("None"));
		}

		/// <summary>
		/// The default video destination is the ZennoNia output named "ZennoNia n", where n is the
		/// input number plus one. For example, input 0 looks for "ZennoNia 1". If no such output
		/// exists, or the input number is not below the ZennoNia output count, it falls back to
		/// None.
		/// </summary>
		private void SetDefaultOutputVideoSource()
		{
			SerializedObject obj = new SerializedObject();

			// Only outputs with that exact Manufacturer value are searched, in the order of
			// VideoOutputs.
			List<External.VideoOutput> newTeksrcs = (from x in m_ExtOutputSettings.VideoOutputs where x != null && x.Manufacturer == "ZennoNia" select x).ToList();
			if (newTeksrcs.Count > 0 && m_input_num < newTeksrcs.Count) {
				string inputDevStr = string.Format(HardwareInputFormatStr, this.m_input_num + 1);
				for (int i = 0; i < newTeksrcs.Count; i++) {
					if (String.Equals(inputDevStr, newTeksrcs[i].Name, StringComparison.OrdinalIgnoreCase)) {
						obj.Name = newTeksrcs[i].Name;
						obj.SrcType = InputSourceType.ExtSource;
						break;
					}
				}
			}
			if (string.IsNullOrEmpty(obj.Name)) { 
				obj.Name = "None";
				obj.SrcType = InputSourceType.None;
			}
			obj.ModelType = ExternalInputSourceController.ExtInModelType.Video;
			obj.MappingIndex = m_input_num;

			this.SelectedSourceDisplayName = obj.Name;
			// The default is added to the shared list only. It reaches the session when the
			// restore selects it and the change callback writes it.
			m_ActiveOutputSources.Add(obj);
		}

		private void SetDefaultMatroxOutputVideoSource()
		{
			SessionHandler sessionHandler = SessionHandler.GetSessionHandler();
			string section = string.Format("{0}_{1}", FullSaveName, m_input_num);
			// The saved format is kept even though the saved source is not, so the default record
			// still carries it.
			string formatname = sessionHandler.GetAttribute("FormatName", section);

			List<External.VideoOutput> matrox_sources = (from x in m_ExtOutputSettings.VideoOutputs where x != null && x.Manufacturer == "Matrox" select x).ToList();
			// Input 5 gives (5 - 4) + 1 = 2 and input 7 gives 4; inputs below 4 give 0.
			int matrox_output_no = ((m_input_num >= 4) ? (m_input_num - 4) + 1 : 0); //Display numbers start at 1 for Matrox outputs, and we skip out for the 4 out SDI 12Gb section
			// Channels up to 2 use port "A" and higher ones "B". Input 5 gives "IP Out ch 2 on SFP
			// A"; input 7 gives "IP Out ch 4 on SFP B".
			string sfp_name = ((matrox_output_no <= 2 ) ? "A" : "B");
			string matroxOutputNameStr = string.Format(MatroxOutputNameFormatStr, matrox_output_no, sfp_name);
			SerializedObject obj = new SerializedObject();
			obj.Name = matroxOutputNameStr;
			obj.SrcType = InputSourceType.ExtSource;
			// A partial name match takes the output's full name. Without a match, the built name
			// is kept as an ExtSource record, and the restore then finds no model with that name.
			for (int i = 0; i < matrox_sources.Count; i++)
			{
				if (matrox_sources[i].Name.Contains(matroxOutputNameStr) && m_input_num >= 4) {//this is only the last four, assume they are in order...
					obj.Name = matrox_sources[i].Name;
					obj.SrcType = InputSourceType.ExtSource;
					break;
				}
			}
			// This overrides any match above, so inputs 0 to 3 always default to None on this
			// path.
			if (m_input_num < 4) { //We haven't selected a 4 out SDI source
				obj.Name = "None";
				obj.SrcType = InputSourceType.None;
			}
			obj.ModelType = ExternalInputSourceController.ExtInModelType.Video;
			obj.MappingIndex = m_input_num;
			obj.FormatName = formatname;
			this.SelectedSourceDisplayName = obj.Name;
			m_ActiveOutputSources.Add(obj);
		}

		private void SetDefaultOutputAudioSource()
		{
			SerializedObject obj = new SerializedObject();

			List<External.AudioOutput> newteks = (from x in m_ExtOutputSettings.AudioOutputs where x != null && x.Manufacturer == "ZennoNia" select x).ToList();
			// The lookup matches SetDefaultOutputVideoSource: input n looks for the vendor output
			// named with n plus one, and only if there are more than n such outputs.
			if (newteks.Count > 0 && m_input_num < newteks.Count) {
				string inputDevStr = string.Format(HardwareInputFormatStr, this.m_input_num + 1);
				for (int i = 0; i < newteks.Count; i++) {
					if (String.Equals(inputDevStr, newteks[i].Name, StringComparison.OrdinalIgnoreCase)) {
						obj.Name = newteks[i].Name;
						obj.SrcType = InputSourceType.ExtSource;
						break;
					}
				}
			}
			if (string.IsNullOrEmpty(obj.Name)) {
				// The fallback is the follow model's localized name when follow is enabled,
				// otherwise None. Either way it matches a model the constructor added.
				obj.Name = m_EnableFollowSrc ? LocalizedString.GetStringResource("FollowVideoSource") : "None";
				obj.SrcType = m_EnableFollowSrc ? InputSourceType.FollowSource : InputSourceType.None;
			}
			obj.ModelType = ExternalInputSourceController.ExtInModelType.Audio;
			obj.MappingIndex = m_input_num;

			this.SelectedSourceDisplayName = obj.Name;
			m_ActiveOutputSources.Add(obj);
		}

		/// <summary>
		/// Set the currently outputted Video format of the external output to the
		/// corresponding one in the input string.
		/// </summary>
		private void SetOutputFormatName(string formatName) {
			if (CurrentExternalSource == null)
				return;
			External.Input input = null;
			// Same resolution and matching as SetFormatByName; it is used for restoring a saved
			// format name.
			if (CurrentExternalSource.GetType() == typeof(ExternalInputModel)) {
				input = (CurrentExternalSource as ExternalInputModel).ExtInput;
			}
			else if (CurrentExternalSource.GetType() == typeof(FollowInputModel))
			{
				var followOutput = CurrentExternalSource as FollowInputModel;
				if (followOutput != null && followOutput.CurrentAudioInput != null && followOutput.InputSourceType == InputSourceType.ExtSource && followOutput.FollowingIndex == m_input_num)
					input = followOutput.CurrentAudioInput as External.Input;
			}
			if (input != null)
			{
				for (int i = 0; i < input.FormatNamesList.Count; i++) {
					if (string.Equals(formatName, input.FormatNamesList[i], StringComparison.OrdinalIgnoreCase)) {
						input.FormatNo = i;
						return;
					}
				}
			}
		}


		private void SetFormatNameSettings(Input extOutput)
		{
			string formatName = string.Empty;

			// A FormatNo outside the list stores an empty name. The restore treats an empty name
			// as "keep the first available format".
			if (extOutput.FormatNo >= 0 && extOutput.FormatNo < extOutput.FormatNamesList.Count()) {
				formatName = extOutput.FormatNamesList[extOutput.FormatNo];
			}
			SessionHandler sessionHandler = SessionHandler.GetSessionHandler();
			string section = string.Format("{0}_{1}", FullSaveName, this.m_input_num);
			// This attribute is read back at start-up and again when a follow target is chosen.
			sessionHandler.SetAttribute("FormatName", formatName, section, true);
		}

		public InputSourceType GetSelectedSourceType( )
		{
			if (CurrentExternalSource == null)
				return InputSourceType.None;
			// Exact type checks; a null selection or an unknown type counts as None.
			if (CurrentExternalSource.GetType() == typeof(NoneSourceModel))
				return InputSourceType.None;
			else if (CurrentExternalSource.GetType() == typeof(ExternalInputModel))
				return InputSourceType.ExtSource;
			else if (CurrentExternalSource.GetType() == typeof(FollowInputModel))
			{
				return InputSourceType.FollowSource;
			}
			return InputSourceType.None;
		}

		private void AddOutputSerializedSources( )
		{
			//Load the info from the file
			try
			{
				// The static list is created by the first instance and shared by every later one.
				if (m_ActiveOutputSources == null)
					m_ActiveOutputSources = new List<SerializedObject>();

				SessionHandler sessionHandler = SessionHandler.GetSessionHandler();
				string section = string.Format("{0}_{1}", FullSaveName, this.m_input_num);
				var sourceName = sessionHandler.GetAttribute("SourceName", section);
				string sourceType = sessionHandler.GetAttribute("SourceType", section);
				string modelType = sessionHandler.GetAttribute("ModelType", section);
				string mappingIndex = sessionHandler.GetAttribute("MappingIn", section);
				string formatName = sessionHandler.GetAttribute("FormatName", section);
				SerializedObject externalSource = new SerializedObject();

				// With the 2110 flag on, inputs at or above 4 skip the saved record for both video
				// and audio, and take the default path every time.
				bool isSMPTE2110_Available = EnableSmpte2110SourcesOut && m_input_num >= NUM_SMPTE_OUT_SOURCES;

				// A record is used only when all four key attributes are present. A missing
				// attribute makes this a first run for this section.
				if (!string.IsNullOrEmpty(sourceName) && !string.IsNullOrEmpty(sourceType) && !string.IsNullOrEmpty(modelType) && !string.IsNullOrEmpty(mappingIndex) && isSMPTE2110_Available == false)
				{
					externalSource.Name = sourceName;
					// A malformed saved value throws during parsing. The empty catch below then
					// leaves no record for this index, so the restore finds nothing to select.
					externalSource.SrcType = (InputSourceType)Enum.Parse(typeof(InputSourceType), sourceType);
					externalSource.ModelType = (ExternalInputSourceController.ExtInModelType)Enum.Parse(typeof(ExternalInputSourceController.ExtInModelType), modelType);
					externalSource.MappingIndex = int.Parse(mappingIndex);
					externalSource.FormatName = formatName;
					this.SelectedSourceDisplayName = externalSource.Name;
					m_ActiveOutputSources.Add(externalSource);
				}
				else
				{
					//Default output value
					if (ModelType == ExtOutModelType.Video)
					{
						if (!EnableSmpte2110SourcesOut)
						{
							this.SetDefaultOutputVideoSource();
						}
						else
						{
							// The flag alone chooses this method, so video inputs below 4 still
							// reach it and end up with None.
							this.SetDefaultMatroxOutputVideoSource();
						}
					}
					else
					{
						this.SetDefaultOutputAudioSource();
					}
				}
			}
			catch {
			}
		}

	    private void SetFollowVideoSource(object selectedVideoSource, FollowInputModel followInput)
	    {
	        // Acts only on a follow model. A target of another type, or a null target, leaves it
	        // unchanged.
	        if (selectedVideoSource != null && followInput != null && followInput.IsFollow == true)
	        {
	            if (selectedVideoSource.GetType() == typeof (ExternalInputModel))
	            {
	                var extInput = selectedVideoSource as ExternalInputModel;
	                if (extInput != null)
	                {
	                    // The follow model takes the target's type, which lets SetFormatByName
	                    // resolve it to an output later.
	                    followInput.InputSourceType = InputSourceType.ExtSource;
	                    // Refreshes the list so that the target's model exists, then clears
	                    // whatever this channel was carrying before the match is rewired.
	                    this.PopulateExtOutputSourcesIfNecessary();
	                    this.SetExtSourcesToBlack();
	                    List<ExternalSourceModel> availableSourceModels = m_ExternalOutSources.Where(x => x != null &&
	                                                                                                      x.InputSourceType ==
	                                                                                                      InputSourceType.ExtSource &&
	                                                                                                      x.IsFollow == false).ToList();
	                    for (int i = 0; i < availableSourceModels.Count; i++)
	                    {
	                        if (availableSourceModels[i].GetType() != typeof (ExternalInputModel))
	                            continue;
	                        var model = availableSourceModels[i] as ExternalInputModel;
	                        // Matching is by display name, because the target comes from another
	                        // controller's list and is a different object.
	                        if (model != null && model.Name == extInput.Name)
	                        {
	                            // The follow model adopts the matched model's audio input, which
	                            // is the output that SetFormatByName and SetOutputFormatName
	                            // change.
	                            followInput.CurrentAudioInput = model.CurrentAudioInput;
	                            model.ExtInput.FormatNoChanged += OnExtOutputFormatNoChanged;

	                            string section = string.Format("{0}_{1}", FullSaveName, m_input_num);

	                            string formatName = SessionHandler.GetSessionHandler().GetAttribute("FormatName", section);
	                            // A saved format is restored only when this output offers it.
	                            // Otherwise the output's current format is saved, so the session
	                            // matches what is running.
	                            if (!string.IsNullOrEmpty(formatName) && model.ExtInput.FormatNamesList.Contains(formatName))
	                            {
	                                SetOutputFormatName(formatName);
	                            }
	                            else
	                            {
	                                this.SetFormatNameSettings(model.ExtInput);
	                            }
	                            UpdateExtOutputFC3(model);
	                        }
	                    }
	                }
	            }
	            else if (selectedVideoSource.GetType() == typeof (NoneSourceModel))
	            {
	                // Following None leaves this channel with no destination.
	                followInput.InputSourceType = InputSourceType.None;
	                this.SetExtSourcesToBlack();
	            }
	        }
	    }

	    private SerializedObject GetSerializedObject()
		{
			var objs = new List<SerializedObject>();
			if (ModelType == ExtOutModelType.Video)
			{
				// Filters by this instance's model type and index. Several matches can build up in
				// the shared list, and the most recently added one wins.
				objs = (from src in m_ActiveOutputSources where src.ModelType == ExternalInputSourceController.ExtInModelType.Video && src.MappingIndex == m_input_num select src).ToList();
			}
			else
			{
				objs = (from src in m_ActiveOutputSources where src.ModelType == ExternalInputSourceController.ExtInModelType.Audio && src.MappingIndex == m_input_num select src).ToList();
			}
			//only return the last one if there is more that is matching
			if (objs.Count == 0)
				return new SerializedObject();
			return objs.Last();
		}

		private void PopulateInitialOfflineOutputSources( )
		{
			SerializedObject cachedSerializedObjBeforeActiveUpdate = GetSerializedObject();
			// No record was found or restored for this index, so nothing is selected and
			// CurrentExternalSource stays null.
			if (cachedSerializedObjBeforeActiveUpdate.Name == null)
				return;
			string srcName = cachedSerializedObjBeforeActiveUpdate.Name;
			InputSourceType type = cachedSerializedObjBeforeActiveUpdate.SrcType;
			string formatName = cachedSerializedObjBeforeActiveUpdate.FormatName;

			// The name is checked before the type, so a record named "None" selects the None model
			// whatever its stored type.
			if (srcName == "None") {
				var availableSourceModels = m_ExternalOutSources.Where(x => x != null &&
				   x.InputSourceType == InputSourceType.None && x.IsFollow == false).ToList();
				foreach (var model in availableSourceModels) {
					if ((model as NoneSourceModel).Name == srcName) {
						// Setting the property runs the change callback. Setting the same object
						// again does not, because a dependency property ignores an unchanged
						// value, so a later refresh leaves routing alone.
						this.CurrentExternalSource = model;						
						return;
					}
				}
			} else if (type == InputSourceType.ExtSource) {
				var availableSourceModels = m_ExternalOutSources.Where(x => x != null &&
				   x.InputSourceType == InputSourceType.ExtSource && x.IsFollow == false).ToList();
				foreach (var model in availableSourceModels) {
					ExternalInputModel ext_model = model as ExternalInputModel;
					if (ext_model.Name == srcName)
					{
						this.CurrentExternalSource = ext_model;
						if (string.IsNullOrEmpty(formatName))
							break;//we will go ahead a 'select' the the first available format during adjustment after switcher in & outs have been populated.
						SetOutputFormatName(formatName);
						return;
					}
				}
			} else if (type == InputSourceType.FollowSource) {
				for (int i = 0; i < m_ExternalOutSources.Count; i++) {
					if (m_ExternalOutSources[i].GetType() != typeof(FollowInputModel))
						continue;
					// Only a model with IsFollow set qualifies, and its name must equal the saved
					// name.
					if (srcName == (m_ExternalOutSources[i] as FollowInputModel).Name && (m_ExternalOutSources[i] as FollowInputModel).IsFollow) {
						this.CurrentExternalSource = m_ExternalOutSources[i];
						if (string.IsNullOrEmpty(formatName))
							break;//we will go ahead a 'select' the the first available format during adjustment after switcher in & outs have been populated.
						SetOutputFormatName(formatName);
						return;
					}
				}
			}
		}

		private void SetExtSourcesToBlack()
		{
			// The destination key holds the direction and the index. Video input 2 gives
			// "extout|video|2:frame".
			string destName = (ModelType == ExtOutModelType.Video) ? string.Format("extout|video|{0}:frame", m_input_num) : string.Format("extout|audio|{0}:frame", m_input_num);

			using (RootViewModel.ChangeBlock chgBlock = new RootViewModel.ChangeBlock(m_ExtOutputSettings))
			{
				// The body runs again until ChangedAndSync accepts the block, so it must give the
				// same result when it is repeated.
				do
				{
					if (ModelType == ExtOutModelType.Video)
					{
						foreach (External.VideoOutput output in m_ExtOutputSettings.VideoOutputs)
						{
							// Every output that holds this channel's key loses both the key and
							// its clock flag.
							if (output.Fc3Destination.Contains(destName))
							{
								output.Clocked = false;
								output.Fc3Destination = string.Empty;
							}
						}
					}
					else
					{
						foreach (External.AudioOutput output in m_ExtOutputSettings.AudioOutputs)
						{
							if (output.Fc3Destination.Contains(destName))
							{
								output.Clocked = false;
								output.Fc3Destination = string.Empty;
							}
						}
					}
				}
				while (!m_ExtOutputSettings.Owner.ChangedAndSync(chgBlock));
			}

			// The route is removed after the settings commit, outside the change block.
			RemoveFC3Destination(destName);
		}

		public void SetExtSourceToNone()
		{
			if (CurrentExternalSource == null)
				return;

			// Selects the model named "None" from the list. When nothing is selected yet, the
			// method does nothing.
			var availableSourceModels = m_ExternalOutSources.Where(x => x != null &&
			  x.InputSourceType == InputSourceType.None && x.IsFollow == false).ToList();
			for (int i = 0; i < availableSourceModels.Count; i++)
			{
				if (availableSourceModels[i].Name == "None")
				{
					this.CurrentExternalSource = availableSourceModels[i];
				}
			}
		}

		private void UpdateExtOutputFC3(ExternalInputModel model)
		{
			string destName = (ModelType == ExtOutModelType.Video) ? string.Format("extout|video|{0}:frame", m_input_num) : string.Format("extout|audio|{0}:frame", m_input_num);
			// The model's video or audio input is the output object itself, so the loops below
			// find it by reference.
			object selectedOutput = (ModelType == ExtOutModelType.Video) ? model.CurrentVideoInput : model.CurrentAudioInput;
			
			// Existing routing for this index is cleared first, so the route is built fresh even
			// when the same output is chosen again.
			RemoveFC3Destination(destName);

			using (RootViewModel.ChangeBlock chgBlock = new RootViewModel.ChangeBlock( m_ExtOutputSettings )) {
				do {
					if ( ModelType == ExtOutModelType.Video ) {
						foreach ( External.VideoOutput output in m_ExtOutputSettings.VideoOutputs ) {
							if ( output == selectedOutput ) {
								// An output already holding the key and clocked is left untouched.
								// Otherwise it takes the key, and Clocked follows the feature flag
								// and the manufacturer.
								if ( ! output.Fc3Destination.Contains( destName ) || ! output.Clocked ) {
									// Clocking is enabled only for ZennoNia devices, and only when
									// the feature flag is set.
									output.Clocked = EnableZennoNiaSourcesOut && output.Manufacturer == "ZennoNia";
									output.Fc3Destination = destName;
								}
							} else if ( output.Fc3Destination.Contains( destName ) ) {
								output.Clocked = false;
								output.Fc3Destination = string.Empty;
							}
						}
					} else {
						foreach ( External.AudioOutput output in m_ExtOutputSettings.AudioOutputs ) {
							if ( output == selectedOutput ) {
								if ( ! output.Fc3Destination.Contains( destName ) || ! output.Clocked ) {
									output.Clocked = EnableZennoNiaSourcesOut && output.Manufacturer == "ZennoNia";
									output.Fc3Destination = destName;
								}
							} else if ( output.Fc3Destination.Contains( destName ) ) {
								output.Clocked = false;
								output.Fc3Destination = string.Empty;
							}
						}
					}

					// Routing is requested inside the retry loop, after the edits, and only when
					// some output actually carries the key. It can therefore run again if the
					// commit is retried.
					if ( ( ModelType == ExtOutModelType.Video && m_ExtOutputSettings.VideoOutputs.Any( x => x.Fc3Destination.Contains( destName ) ) ) 
						|| ( ModelType == ExtOutModelType.Audio && m_ExtOutputSettings.AudioOutputs.Any( x => x.Fc3Destination.Contains( destName ) ) ) ) {
						AddFC3Destination(destName);
					}
				} while ( ! m_ExtOutputSettings.Owner.ChangedAndSync( chgBlock ) );
			}
		}

		private void SetInputQuality(bool isOutputConfigured)
		{
			if (m_App == null)
				return;

			// Only video selections change the count, so audio calls return here.
			if (ModelType != ExtOutModelType.Video)//We don't explicitly count audio output usage
				return;

			using (RootViewModel.ChangeBlock chgBlock = new RootViewModel.ChangeBlock(m_App.SwitcherInputPriority))
			{
				do
				{
					if (isOutputConfigured)
					{
						// Indexes the switcher inputs by this controller's input number. The
						// change block retries until the change is committed.
						m_App.SwitcherInputPriority.Inputs[m_input_num].DisplayRefCount++;
					}
					else
					{
						// Decrements stop at zero, so an extra release cannot make the count
						// negative.
						if (m_App.SwitcherInputPriority.Inputs[m_input_num].DisplayRefCount > 0)
							m_App.SwitcherInputPriority.Inputs[m_input_num].DisplayRefCount--;
					}
				}
				while (!m_App.SwitcherInputPriority.Owner.ChangedAndSync(chgBlock));
			}
		}

		private void AddFC3Destination(string fc3name)
		{
			if ( ModelType == ExtOutModelType.Video ) {
				var teeConfig = m_App.TeeConfig;
				// The route source comes from the input controller at the same index as this
				// output. When it reports no video, no route is made.
				TeeInID_Video teeSrcID = m_App.ExtInputVideoSourceControllerList[ m_input_num ].GetTeeInIDForVideo();
				if (teeSrcID == TeeInID_Video.TEE_VID_INID_NONE)
					return;//no active video, bail out.
				var teeDstID = teeConfig.IndexToVidOutID_ExtOut( m_input_num );
				// The tee destination is cleared before the new route, so the output receives only
				// one source.
				teeConfig.Clear( teeDstID );
				teeConfig.Route( teeSrcID, teeDstID );
			} else {
				if (_using_audio_ctrl_module) {
					// Sends <audio_update><audio><add_destination name="..."
					// in="n"/></audio></audio_update> to the audio control module, and only when
					// that module is enabled.
					XElement add_destination = new XElement("audio_update");
					add_destination.Add(new XElement("audio", new XElement("add_destination", new XAttribute("name", fc3name), new XAttribute("in", m_input_num))));
					SendXml(add_destination.ToString(), "audio_control:command");
				}
			}
		}

		public void SetExternalOutputFC3OnInputSourceChange( int index )
		{
			// Builds the key for the given index rather than this instance's own index. Routing is
			// repeated only when some video output already carries that key.
			string destName = ( ModelType == ExtOutModelType.Video ) ? string.Format( "extout|video|{0}:frame", index ) : string.Format( "extout|audio|{0}:frame", index );

            if ( m_ExtOutputSettings.VideoOutputs.Any( x => x.Fc3Destination.Contains( destName ) ) ) {
				AddFC3Destination( destName );
			}
		}

		private void RemoveFC3Destination(string fc3name)
		{
			if (ModelType == ExtOutModelType.Video)
			{
			    var teeConfig = m_App.TeeConfig;
			    // For video, the tee output for this index is cleared; fc3name is not used on this
			    // path.
			    teeConfig.Clear( teeConfig.IndexToVidOutID_ExtOut(m_input_num));
			}
			else
			{
			    if (_using_audio_ctrl_module)
			    {
			        XElement remove_destination = new XElement("audio_update");
			        // The audio removal names only the destination, not the input.
			        remove_destination.Add(new XElement("audio", new XElement("remove_destination", new XAttribute("name", fc3name))));
			        SendXml(remove_destination.ToString(), "audio_control:command");
			    }
			}
		}

		private void SendXml(string msg, string dest)
		{
			var xml = new FrameWork.Communication3.CLR.Xml(msg);
			int attemtCount = 0;
			bool successful = true;
			// Tries up to 10 sends, sleeping 100 ms after each failure. Ten failures take about
			// one second and end without an error reported to the caller.
			do
			{
				successful = xml.Send(dest);
				if (!successful)
				{
					attemtCount++;
					System.Threading.Thread.Sleep(100);
				}
			}
			while (!successful && attemtCount < 10);
		}

		#endregion

		#region members from IDisposable

		public void Dispose( )
		{
			// The managed cleanup runs once through the guarded overload.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposes the sources list and detaches from the static settings DataChanged event.
		/// The shortcut handlers stay attached.
		/// </summary>
		protected virtual void Dispose( bool disposing )
		{
			if (!_Disposed)
			{
				if (disposing)
				{
					if (m_ExtOutputSettings != null)
						m_ExtOutputSettings.DataChanged -= m_ExtOutputSettings_DataChanged;
					if (m_ExternalOutSources != null)
					{
						m_ExternalOutSources.Dispose();
						m_ExternalOutSources = null;
					}
				}
				// The flag is set even when disposing is false. A dispatcher callback posted from
				// DataChanged checks it and then does nothing.
				_Disposed = true;
			}
		}
		#endregion
	}
}
