/*
 * Supporting types for the switcher view model: a holder for undo/redo save state, a base class
 * that raises PropertyChanged, event-argument classes for frame-buffer changes, undo/redo limits,
 * undo/redo/save progress and FX view actions, a shortcut record, and SwitcherRow. The
 * event-argument classes only store what their constructors receive and add no logic. SwitcherRow
 * keeps per-row input and frame-buffer selections as plain properties, and raises
 * ColorGroupAttached or ColorGroupDetached each time its color input source is assigned or
 * detached.
 */
using System;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Threading;
using Components.UI.Switcher.Interfaces;
using Framework.Versions.CLR;
using Interfaces = Components.UI.Switcher.Interfaces;


#region COMPONENTS

	using Components.UI.Switcher.Models;
	using Components.UI.Switcher.Behaviors;

	using Components.UI.Shortcuts;
	using Components.UI.VideoControls;
	using Components.UI.Config.Xml;
	using Components.UI.WindowedControls;
	using Components.UI.VideoControls.PresetDock;
	using Components.UI.LiveSetControls.Controls;

	using Components.UI.Controls;
	using Components.UI.Controls.Helpers;
	using Components.UI.Controls.Dialogs;
	using Components.UI.Controls.SideLoadMenu;
	using LSControls = Components.UI.LiveSetControls.Controls;

	using WinInput = WindowsInput;


	using Framework.UI;
		using Framework.UI.Services;
	using System.Windows.Controls.Primitives;


#endregion

#region NAMESPACE ALIASES

	using TP = Components.UI.Switcher.Models.DskModel.TransitionPreset;

#endregion


using Components.UI.CG.Interfaces;
using Components.UI.LiveSetControls.Interfaces;
using Components.UI.Services.Interfaces.Entities;

namespace Components.UI.Switcher {
	#region GENERIC

	/// <summary>
	/// Groups what one undo/redo save carries: the preset maps, where the save came from (SICT) and
	/// what kind of save it is (URST); both enums start at None until a caller sets them.
	/// </summary>
	internal class UndoRedoSaveState {
		public enum UndoRedoSaveType { SaveA1, SaveA2, SaveUndo, None }
		/// <summary>
		/// Neither dictionary has an initializer, so both are null until assigned.
		/// </summary>
		public Dictionary<XElement, XElement> PresetToSave;
		public Dictionary<int, XElement> PresetsToSave;
		public SwitcherViewModel.SaveOriginatingFrom SICT = SwitcherViewModel.SaveOriginatingFrom.None;
		public UndoRedoSaveType URST = UndoRedoSaveType.None;
	}

	/// <summary>
	/// Minimal change-notification base; a derived class calls NotifyPropertyChanged with the
	/// property name after it changes a value.
	/// </summary>
	public class ViewModelBase : INotifyPropertyChanged {
		public event PropertyChangedEventHandler PropertyChanged;

		protected void NotifyPropertyChanged(string propertyName) {
			// With no subscribers nothing is raised and no event args are created.
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	}

	public class FrmBfrChangedEventArgs : EventArgs {
		public  Column	col;
		public	int		RowIndex;
		public  int		FrmBfrIndex;
		public	bool	isMain;

												/// <summary>
												/// frmBfrIndex is optional, so events built without
												/// it carry -1 in FrmBfrIndex.
												/// </summary>
												public FrmBfrChangedEventArgs(	Column Col,
																	 		 		  int  Index,
																	 		 		 bool  IsMain,
																	 		 		  int  frmBfrIndex = -1
																	 		 ) {
															RowIndex = Index;
															FrmBfrIndex = frmBfrIndex;
															col = Col;
															isMain = IsMain;
														}
	}

	public class UndoRedoChangedEventArgs : EventArgs {
		public enum UndoRedoAction { RedoLimit, UndoLimit, NoLimit, UndoLimit1stTime,
			// The main module's names, by what is left to do: at the redo limit only undo is left, at the undo
			// limit only redo; no limit allows both; before the first change neither.
			UndoOnly = RedoLimit, RedoOnly = UndoLimit, Both = NoLimit, Neither = UndoLimit1stTime }
		public readonly UndoRedoAction URA;

														public UndoRedoChangedEventArgs(UndoRedoAction ura) {
															URA = ura;
														}
	}

	public class UndoRedoSaveChangedArgs : EventArgs {
		/// <summary>
		/// Each action comes as a Started/Finished pair, so a listener can bracket a whole undo,
		/// redo or save.
		/// </summary>
		public enum UndoRedoSaveAction { UndoStarted, UndoFinished, RedoStarted, RedoFinished, SaveStarted, SaveFinished }
		public readonly UndoRedoSaveAction URSA;

														public UndoRedoSaveChangedArgs(UndoRedoSaveAction ursa) {
															URSA = ursa;
														}
	}

	public class FXViewEventArgs : EventArgs {
		public enum FXViewAction { None, Start, Stop, Take, AutoStarted, AutoComplete, Finished }
		public readonly FXViewAction FXTransPreviewAction;
		public readonly bool IsMain;
		public readonly int SimInpNumber;

																/// <summary>
																/// Stores the action, whether it concerns the main
																/// side, and the number exactly as given, with no
																/// checks.
																/// </summary>
																public FXViewEventArgs(FXViewAction fxtransAction, bool isMain, int siminpnum) {
																	FXTransPreviewAction	= fxtransAction;
																	IsMain					= isMain;
																	SimInpNumber			= siminpnum;
																}
	}
	#endregion

	#region SHORTCUTS

	/// <summary>
	/// Bundles a shortcut event with the handler that will process it and a flag telling whether
	/// saving is skipped for it.
	/// </summary>
	public class SwitcherBtnShrtCutInfo {
		public readonly ShortcutEventArgs shrtCut;
		/// <summary>
		/// The handler takes the shortcut args and a bool, and returns bool?, so it can answer
		/// true, false or null.
		/// </summary>
		public readonly Func<ShortcutEventArgs, bool, bool?> SwitcherButtonShortCutHandlerFunc;
        public readonly List<Action> Actions;
		public readonly bool bIgnoreSaving;

		public SwitcherBtnShrtCutInfo(
			  ShortcutEventArgs e
			, Func<ShortcutEventArgs, bool, bool?> switcherButtonShortCutHandlerFunc
			, bool IgnSaving) {
							shrtCut = e;
							SwitcherButtonShortCutHandlerFunc = switcherButtonShortCutHandlerFunc;
							bIgnoreSaving = IgnSaving;
		}
	}
	#endregion

	#region SWITCHER ROWS
public partial class SwitcherRow : IViewModelSwitcherRow {
    /// <summary>
    /// Written by the ColorInputSource setter and by Detach, each of which raises exactly one
    /// attach or detach event.
    /// </summary>
    IColorInputSource m_ColorInputSource;
    
    public SwitcherRow() {}
    #region IViewModelSwitcherRow Members

    /// <summary>
    /// SwitcherRow does not derive from ViewModelBase, so these auto-properties raise no change
    /// notification when set.
    /// </summary>
    public string RowNamedInput { get;set; }

    public string RowInput { get;set; }

    public int RowIndex  { get;set; }

    public string SelectedNameInput  { get;set; }
   /// <summary>
   /// Nullable, so a row can have no selected input at all.
   /// </summary>
   public int? SelectedInput { get;set; }

   public int CurrentFrmBfrIndex {get;set;}

   public string CurrentFrmBfrName { get;set; }

   public string ShrtCtFrmBfrInd { get;set; }

   /// <summary>
   /// Gets or sets the color input source. This will be NULL
   /// if the row is not being driven by any controls.
   /// </summary>
   public IColorInputSource ColorInputSource {
    get { return m_ColorInputSource; }
    // An event fires on every assignment, even when the value is unchanged: assigning null twice
    // raises ColorGroupDetached twice.
    set {
     m_ColorInputSource = value;
     if ( m_ColorInputSource == null )
      OnColorGroupDetached();
     else
      OnColorGroupAttached();
    }
   }

   public event EventHandler ColorGroupAttached;
   public event EventHandler ColorGroupDetached;

   /// <summary>
   /// Detaches this instance from the color input source.
   /// </summary>
   public void Detach() {
    // Clearing the backing field does not raise ColorGroupDetached; the next line raises it once.
    m_ColorInputSource = null;
    OnColorGroupDetached();
   }

   /// <summary>
   /// Returns early when no handler is attached; virtual, so a derived row can act around raising
   /// the event.
   /// </summary>
   protected virtual void OnColorGroupAttached() {
    if ( ColorGroupAttached == null )
     return;

    ColorGroupAttached( this, new EventArgs() );
   }

   protected virtual void OnColorGroupDetached() {
    if ( ColorGroupDetached == null )
     return;

    // Handlers get a new empty EventArgs, so the sender is the only information they receive.
    ColorGroupDetached( this, new EventArgs() );
   }
    #endregion


   #region IViewModelSwitcherRow Members


   /// <summary>
   /// Plain auto-property; unlike ColorInputSource, setting it raises nothing.
   /// </summary>
   public bool IsInFXViewMode { get; set; }


   #endregion




}
	#endregion
}
