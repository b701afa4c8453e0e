/*
 * Nested enums of the partial SwitcherViewModel, naming where DSK state is read from, why switcher
 * XML loads, where a save originates, whether a preset is new, and the last undo/redo step.
 */
using System;
using System.ComponentModel;
using Components.UI.Switcher.Interfaces;
using Components.UI.Services.Interfaces.Entities;

namespace Components.UI.Switcher {
	public sealed partial class SwitcherViewModel : ViewModelBase, ISwitcherViewModel, IPreviewModeSupport, IShortcutProvider, ISwitcherPane, INotifyPropertyChanged, IDisposable
	{
		#region ENUMS

		internal enum GetDSKStateFrom { Switcher, UpateWebPage }

		/// <summary>
		/// Each member is a distinct bit, so values combine: _background | _dsk2 is 1 | 4 = 5.
		/// </summary>
		[Flags]
		public enum BkgdDskDelegateFlag { _background = 1 << 0, _dsk1 = 1 << 1, _dsk2 = 1 << 2, _dsk3 = 1 << 3, _dsk4 = 1 << 4 }

		internal enum SaveOriginatingFrom { MainSourceA, MainPresetLoad, Other, None, Undo_Redo }

		public enum LoadSwitcherXml { // Loading Reasons

			/* Start */
			FromTCStart,

			/* PRESETS */
			FromMemoryPreset,
			FromPreViz,

			/* REDO/UNDO */
			FromUndoRedo,

			/* TAB CHANGE */
			FromTabChange,

			None
		}

		public enum IsNewPreset { Yes, No }

		private enum UndoRedoLastAction { None, Undo, Redo }

		#endregion
	}
}
