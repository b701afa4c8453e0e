using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Components.UI.Config;
using Components.UI.Macros;
using Components.UI.VideoControls;
using Components.UI.VideoControls.Interfaces;

namespace Modules2.Replay.WPF
{
	public partial class PlaylistTransition
	{
		public PlaylistTransition()
		{
			// Set before InitializeComponent so the preset state is in place before any
			// XAML-created content uses it.
			Onyx_Preset.HasCut = true;
			InitializeComponent();
		}

		/// <summary>
		/// Changing the type resets every preset to its default path. The all-null array makes the
		/// Presets setter fall back to defaults for each slot.
		/// </summary>
		public eTransitionTypes TransitionType
		{
		    get { return _transitionType; }
		    set
		    {
		        if (_transitionType == value)
		            return;

		        _transitionType = value;
		    
                // Reset the paths to the defaults of the new transition type.
		        Presets = new string[PresetList.Count];
		    }
		}

	    public string[] Presets
		{
			get
			{
				return PresetList.Select(x => x.Path).ToArray();
			}
			// Each slot keeps its given path if that file exists. Otherwise it uses the default
			// for that index under the shortcut directory's grandparent, or null when there is no
			// default or the file is missing. Slots beyond value.Length are left unchanged.
			set
			{
				int i;
				string path = DirectoryProperties.GetDirectory(TransitionType == eTransitionTypes.Playlist ?
					DirectoryProperties.ShortcutType.PlaylistTransitionData : DirectoryProperties.ShortcutType.OverlayDataPath);

				// move up 1 directory because location data is split between a pair of 
				// sub-directories, one for form and another for data.
				var parent = Directory.GetParent(path);
				// Only parent is checked for null; parent.Parent is assumed to exist.
				if (parent != null)
					path = parent.Parent.FullName;

				var defaults = (TransitionType == eTransitionTypes.Playlist ?
					Defaults.PlaylistTransitionEffects : Defaults.OverlayEffects) as string[];

				for (i = 0; i < value.Length && i < PresetList.Count; i++)
				{
					// if we have a path assigned and the file exists, just use it.
					if (!string.IsNullOrEmpty(value[i]) && File.Exists(value[i]))
					{
						PresetList[i].Path = value[i];
						continue;
					}

					string defaultPath = i >= 0 && i < defaults.Length && !string.IsNullOrEmpty(defaults[i])
						? Path.Combine(path, defaults[i])
						: null;

					PresetList[i].Path = string.IsNullOrEmpty(defaultPath) || !File.Exists(defaultPath)
						? null
						: defaultPath;
				}
			}
		}

		/// <summary>
		/// Occurs when the index of the selected preset changes.
		/// </summary>
		public event EventHandler SelectedIndexChanged;

		/// <summary>
		/// Specifies the preset list for each button in the Play List Transition panel.
		/// </summary>
		public List<Onyx_TransitionPreset> PresetList;

		private eTransitionTypes _transitionType = eTransitionTypes.Overlay;
		private int _selectedIndex = -1;

		/// <summary>
		/// Gets or sets the index of the selected preset within a collection of presets.
		/// </summary>
		/// <value>
		/// The integer index of the selected preset.
		/// </value>
		public int SelectedIndex
		{
			get { return _selectedIndex; }
			set
			{
				// All presets are cleared only when the index actually changes. Selection is then
				// reasserted and the change event is raised on every set, even when the same index
				// is set again.
				if (_selectedIndex != value)
				{
					_selectedIndex = value;

					foreach (Onyx_TransitionPreset preset in PresetList)
					{
						preset.IsSelected = false;
					}
				}

				if ((_selectedIndex >= 0) && (_selectedIndex < PresetList.Count))
					PresetList[_selectedIndex].IsSelected = true;

				if ((value >= 0) && (value < PresetList.Count))
				{
					UpdateEffectInfo();
				}

				OnIndexChanged();
			}
		}

		private void UpdateEffectInfo()
		{
			// The caller guarantees SelectedIndex is in range. This copies the preset's effect
			// data into the flat properties that consumers read.
			Onyx_TransitionPreset _value = PresetList[SelectedIndex];
			_value.IsSelected = true;

			EffectPath = _value.Path;

			EffectDuration = _value.Duration;

			EffectAudioFilePath = _value.AudioPathFwd;

			EffectReverseAudioFilePath = _value.AudioPathRev;

			TransitionName = _value.TransitionName;
		}

		/// <summary>
		/// Gets or set the asset path for the selected effect.
		/// </summary>
		/// <value>
		/// The string path to the effect asset.
		/// </value>
		public string EffectPath
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the duration of the selected preset.
		/// </summary>
		/// <value>
		/// The double duration of the selected preset in seconds.
		/// </value>
		public double EffectDuration
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the forward path for the audio file of the selected preset.
		/// </summary>
		/// <value>
		/// The forward path.
		/// </value>
		public string EffectAudioFilePath
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the reverse path for the audio file of the selected preset.
		/// </summary>
		/// <value>
		/// The reverse path.
		/// </value>
		public string EffectReverseAudioFilePath
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the name of the transition.
		/// </summary>
		/// <value>
		/// The string name of the transition.
		/// </value>
		public string TransitionName
		{
			get;
			set;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is set to Fade transition.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is fade transition; otherwise, <c>false</c>.
		/// </value>
		public bool IsFade
		{
			// Throws when SelectedIndex is -1 or out of range; IsCut has the same rule.
			get
			{
				return PresetList[SelectedIndex].IsFade;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is set to Cut transition.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is cut transition; otherwise, <c>false</c>.
		/// </value>
		public bool IsCut
		{
			get
			{
				return PresetList[SelectedIndex].IsCut;
			}
		}

		private void OnIndexChanged()
		{
			// Raise the selected index change event.
			if (SelectedIndexChanged != null)
			{
				SelectedIndexChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// Replaces the list by reference; the selection and effect properties are not refreshed.
		/// </summary>
		public void SendPresetLists(List<Onyx_TransitionPreset> Presets)
		{
			PresetList = Presets;
		}
	}
}
