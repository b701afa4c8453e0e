using System;
using System.Linq;
using System.Windows;

using Components.UI.Shortcuts;

namespace Modules2.Replay.WPF.Switcher40
{
	// ------------------------------------------------------
	// 
	public class ViewModel
	{
		public ViewModel(MainController parent)
		{
			m_parent = parent;
			m_transDelegate = new TransitionDelegate (); 
			
			m_dskRows = new DSKRowViewModel[2];
			// Output index 0 is preview and 1 is program; the rows build their shortcut names from
			// this.
			m_buses = new BusRowViewModel[2];		// always two buses/outputs only - index in order 0 is pvw/prev, 1 is prog

			for (int output = 0;  output < 2;  ++output)
				{
				m_dskRows[output] = new DSKRowViewModel (this, output);		// dsk outputs in order as well
				m_buses[output] = new BusRowViewModel (this, output);
				}


			// listen for the delegated "Transition" triggers from MACRO UI
			m_transDelegate.SelectionChanged += HandleSelectionChanged;

			Shortcuts shortcuts = Shortcuts.GetShortcuts ();	

			// listen for the macro main fader tbar push triggers from PROGRAM framework
			shortcuts.AttachToShortcut ("main_tbar_value", new EventHandler<ShortcutEventArgs>(HandleTbarShortcut));

			// listen for arrow button push triggers from PROGRAM framework
			shortcuts.AttachToShortcut ("main_adjust_fxrate", new EventHandler<ShortcutEventArgs>(HandleAdjustFXRate));

			// listen for the macro main fader FXReverse toggle triggers from PROGRAM framework
			shortcuts.AttachToShortcut ("main_toggle_fxreverse", new EventHandler<ShortcutEventArgs>(HandleToggleFXReverse));

			// listen for the macro ftb tbar push triggers from PROGRAM framework
			shortcuts.AttachToShortcut ("ftb_tbar_value", new EventHandler<ShortcutEventArgs>(HandleFadeToBlackTbarShortcut));

			// listen to akl button triggers from UI (takes also get caught in handleSelChange)
			shortcuts.AttachToShortcut ("ftb_auto", new EventHandler<ShortcutEventArgs>(HandleToggleFadeToBlackShortcut));
			shortcuts.AttachToShortcut ("ftb_take", new EventHandler<ShortcutEventArgs>(HandleToggleFadeToBlackShortcut));


			// finally set the bar state ON inital transition delegate / UI set up
			shortcuts.SetState ("tbar_light_top", !m_parent.Model.AutoTransParams.Fader.Inverse);
			// Top and bottom lights are always opposite and follow the fader's Inverse flag.
			shortcuts.SetState ("tbar_light_bottom", m_parent.Model.AutoTransParams.Fader.Inverse);
			}

		// ------------------------------------------------------
		// The MUI shortcuts to drive XPT delegate are registered several places (all forms of wipe selection triggers on UI)
		// 
		private void
		HandleSelectionChanged(object sender, DelegateSelectionChangedArgs e)
			{
			// lit surface XPT tbar if selected delegate is background
			bool isInverse = false;

			for (int i=0; i<m_transDelegate.Options.Count (); i++)
				{
				// determine which of the 4 bottom row MUI buttons has selected state, there can be an empty value to skip (namely "SmartDelegate")
				DelegateOption delegate_for_button_num = m_transDelegate.OptionList [i];

				// Null entries in the option list are skipped.
				if (delegate_for_button_num != null  &&  delegate_for_button_num.IsSelected)
					{
					// prefix are the keys for these values
					string selected_prefix = delegate_for_button_num.Prefix;

					// if this choice is a background macro
					if (selected_prefix == "main")
						{
						isInverse = m_parent.Model.AutoTransParams.Fader.Inverse;
						break;
						}

					// else go through other backn options until we are done
					else if (selected_prefix == "dsk1" || selected_prefix == "dsk2")
						{
						// set these to true, but note that there is no button to set dsk tbar to full (will happen automatically as XPT fades in)
						int dsk_index = (selected_prefix == "dsk1") ? 0 : 1;
						// Chained assignment: the keyer fader's Inverse is cleared, and false also
						// lights the top light.
						isInverse =  m_parent.Model.GetOverlays().GetDSKOnOutput(dsk_index).Fader.Inverse = false;
						break;
						}

					else if (selected_prefix == "ftb")
						{
						// Selecting fade-to-black likewise resets its Inverse and lights the top
						// light.
						isInverse = m_parent.Model.FaderToBlack.Inverse = false;
						break;
						}
					}
				}

			// set the surface lights ON correctly

			Shortcuts.GetShortcuts ().SetState ("tbar_light_top", !isInverse);
			Shortcuts.GetShortcuts ().SetState ("tbar_light_bottom", isInverse);
			}


		// ------------------------------------------------------
		// listening for push changes of tbar/change fx speed from on-screen control 
		// do not update mac actions on screen if internally dispatched by mac delegate
		//
		private void
		HandleTbarShortcut (object sender, ShortcutEventArgs e)
		{
			// listen only for numerical shortcuts - must be double because init shortcuts handle values as double
			double? value = e.Value as double?;
			if (value != null)
				{
				// Stays 0.0 when the value is filtered out; the end check below then runs only for
				// values that were passed on.
				double convertedValue = 0.0;

				// if this event was NOT triggered by delegate, then pass it on to program model to pass on to switcher
				// else we have checked to see if it has already been initiated, is the same value, and if so ignore it

				bool passedOn = e.CreatedByDelegate == false  ||  MainController.Model.AutoTransParams.Fader.FilterSurfaceTbar( SurfaceTbarPos, value.Value );
				if (passedOn)
					{
					// values are passed as 0-100.0 double so will need to convert to between 0 and 1 for switchcontrol
					convertedValue = m_parent.Model.AutoTransParams.Fader.ProcessBkgdSurfaceTbarValue( value.Value );
					// The processed value is still on a 0..100 scale, and the switcher expects
					// 0..1.
					SwitControl.MainTbar( convertedValue / 100.0 );
					}
					
				if (passedOn  &&  m_parent.Model.AutoTransParams.Fader.IsTbarAtTopOrBottom (convertedValue))
					{
					m_parent.Model.AutoTransParams.Fader.AutoTakeApplied ();						// let the fader know so it can set itself to bottom if it was inverse
					// Reaching an end of travel counts as a completed transition, so a take is
					// triggered.
					Shortcuts.GetShortcuts().TriggerShortcut ("main_take");		// generates a switcher take on main bkgnd fader
					}
				}
			}

		// ------------------------------------------------------
		// 
		private void
		HandleAdjustFXRate (object sender, ShortcutEventArgs e)
		{
			if (e.Value.GetType () == typeof(double))
				{
				double changeBy = (double)e.Value;
				AutoTransitionParams fader = MainController.Model.AutoTransParams;

				// Clamped at zero, as for the keyers.
				double length = Math.Max (0.0, fader.LengthMultiplier + changeBy);
				fader.LengthMultiplier = length;
				}
			}

		// ------------------------------------------------------
		private void
		HandleToggleFXReverse (object sender, ShortcutEventArgs e)
		{
			AutoTransitionParams fader = MainController.Model.AutoTransParams;
			fader.Reverse = !fader.Reverse;
			}

		// ------------------------------------------------------
		// FTB's are strange as "value" does not alert which tbar nor which output, but sender is still a ushort pointer (passed as object - how weird is that?)
		//
		private void
		HandleFadeToBlackTbarShortcut (object sender, ShortcutEventArgs e)
		{
			// listen only for numerical shortcuts - value 0 or non-zero
			double? value = e.Value as double?;
			if (value != null)
				{
				// if this FTB TBAR is maxed at the ends, then set correct lighting - if this is software trigger of HW then ignore
				m_parent.Model.FaderToBlack.Inverse = ( (value == 100.0) ? true : false );

				if (e.CreatedByDelegate == false  ||  MainController.Model.FaderToBlack.FilterSurfaceTbar( SurfaceTbarPos, value.Value ) )			// if NOT triggered by delegate then set the switcher
					SwitControl.SetFadeToBlackTbar(value.Value / 100.0);

				// Echoes the raw 0..100 value back into the shortcut state so the on-screen bar
				// follows.
				Shortcuts.GetShortcuts ().SetState (e.ShortcutName, value.Value);
				}
			}


		// ------------------------------------------------------
		// 
		private void
		HandleToggleFadeToBlackShortcut (object sender, ShortcutEventArgs e)
		{
			// "ftb_auto" asks for an automatic fade; "ftb_take" passes false.
			SwitControl.FadeToBlack(e.ShortcutName.EndsWith("auto"));
			}


		// ------------------------------------------------------
		// ------------------------------------------------------
		public SwitcherConfig 
		SwitControl
			{
			get {return MainController.GetSwitcherConfig ();}
			}


		// ------------------------------------------------------
		// 
		public MainController
		MainController
			{
			get {return m_parent;}
			}

		// ------------------------------------------------------
		// 
		public double
		SurfaceTbarPos
		{
			get {return m_transDelegate.SurfaceTbarPos;}
			}

		// ------------------------------------------------------
		// private vars
		private MainController m_parent;
		private TransitionDelegate m_transDelegate;
		private DSKRowViewModel [] m_dskRows;
		private BusRowViewModel [] m_buses;
	}
}
