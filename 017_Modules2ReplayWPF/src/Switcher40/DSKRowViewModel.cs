using System;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using Components.UI.Shortcuts;
using Components.UI.Macros;

namespace Modules2.Replay.WPF.Switcher40
{
	// ------------------------------------------------------
	// 
	public class DSKRowViewModel
	{
		/// <summary>
		/// Order matters: RefreshView maps source types to these by index (0 live, 1 clip, 2
		/// buffer, 3 net, 4 output, 5 black), so reordering or inserting entries changes which
		/// button lights.
		/// </summary>
		public static readonly string[] DelegateOptionSuffixes = { "_live", "_clip", "_buffer", "_net", "_output", "_black" };


		/// <summary>
		/// One keyer row per output; outputIndex is 0-based and becomes the 1-based "dsk1"/"dsk2"
		/// shortcut prefix, so index 0 listens to "dsk1_tbar_value".
		/// </summary>
		public
		DSKRowViewModel (ViewModel parent, int outputIndex)
		{
			m_parent = parent;
			m_outputIndex = outputIndex;

			m_overlays = parent.MainController.Model.GetOverlays();

			Shortcuts shortcuts = Shortcuts.GetShortcuts ();	

			string dsk_prefix = string.Format ("dsk{0}", outputIndex+1);

			// listen to dsk tbar
			shortcuts.AttachToShortcut (dsk_prefix + "_tbar_value", new EventHandler<ShortcutEventArgs>(HandleTbarShortcut));

			// listen to dsk onscreen fxRate (length multiplier) arrow adjustments
			shortcuts.AttachToShortcut (dsk_prefix + "_adjust_fxrate", new EventHandler<ShortcutEventArgs>(HandleAdjustFXRate));
			
			//-----------input select handling ---------
			//
			m_input_delegate = new RowInputDelegate (dsk_prefix, DelegateOptionSuffixes);

			// listen to num keys
			for (int row_option = 0; row_option < DelegateOptionSuffixes.Length; row_option++)
				{
				// One num-select shortcut per source option, all routed to a single handler that
				// tells the source type apart by searching the shortcut name.
				string shortcut = dsk_prefix + DelegateOptionSuffixes [row_option] + RowInputDelegate.SelectNumSuffix;
				shortcuts.AttachToShortcut (shortcut, new EventHandler<ShortcutEventArgs> (HandleSelectSourceInstNumShortcut));
				}

			// listen to direct input select
			shortcuts.AttachToShortcut (dsk_prefix + "_sel_source", new EventHandler<ShortcutEventArgs> (HandleSelSrcDirectlyShortcut));


			//------------
			m_InputNumSelectedState = new ShortcutStateBinder (dsk_prefix + RowInputDelegate.SelectNumSuffix);


			// refresh view to latest values
			RefreshView ();

			// listen to dataModel property changes
			m_overlays.GetDSKOnOutput (m_outputIndex).PropertyChanged += DataModelPropertyChanged;

			}

		// ------------------------------------------------------
		// listening for MACRO initiated push changes of tbar/change fx speed from on-screen control 
		// do not update mac actions on screen if internally dispatched by mac delegate
		//
		private void
		HandleTbarShortcut (object sender, ShortcutEventArgs e)
		{
			// listen only for numerical shortcuts - must be double because init shortcuts handle values as double
			double? value = e.Value as double?;
			if (value != null)
				{
				// Only an exact 100.0 sets Inverse; any other value, including 0, clears it.
				m_overlays.GetDSKOnOutput (m_outputIndex).Fader.Inverse = ( (value == 100.0 ) ? true : false );

				// Values this row sent itself are forwarded only when the keyer fader's filter
				// accepts them against the surface bar position; external pushes always pass. The
				// switcher takes 0..1, so 50.0 becomes 0.5.
				if (e.CreatedByDelegate == false || m_overlays.GetDSKOnOutput (m_outputIndex).Fader.FilterSurfaceTbar( m_parent.SurfaceTbarPos, value.Value ) )
					m_parent.SwitControl.DSKTbar (m_outputIndex, value.Value / 100.0);
				}
			}

		// ------------------------------------------------------
		// 
		private void
		HandleAdjustFXRate (object sender, ShortcutEventArgs e)
		{
			// Assumes Value is non-null; a non-double value is ignored.
			if (e.Value.GetType () == typeof(double))
				{
				double changeBy = (double)e.Value;
				DSKModel dsk = m_overlays.GetDSKOnOutput (m_outputIndex);

				// The multiplier is clamped at zero, so a current 0.2 with a step of -0.5 yields
				// 0.0, never a negative length.
				double length = Math.Max (0.0, dsk.LengthMultiplier + changeBy);
				dsk.LengthMultiplier = length;
				}
			}

		// ------------------------------------------------------
		// 
		private void
		HandleSelectSourceInstNumShortcut (object sender, ShortcutEventArgs e)
		{
			// input selections are 1 based (0 means undefined) and their shortcuts pass value as a string in form of "input1"
			int selected_inst_num = 0;		
			if (e.Value is string)
				{
				// extract the input number passed in shortcut
				string selected_input = (string)e.Value;
				if (selected_input.StartsWith ("input"))
					{
					// Convert.ToInt32 throws on a non-numeric tail such as "inputX"; "input3"
					// gives 3.
					selected_inst_num = Convert.ToInt32 (selected_input.Replace ("input", ""));
					}
				}
			else if (e.Value.GetType() == typeof(int) || e.Value.GetType() == typeof(Int32))
				selected_inst_num = (int)e.Value;


			// make the Source selection
			if (0 < selected_inst_num)
				{
				// remove 1 to make 0 based
				selected_inst_num--;

				// use the instance num and shortcut name (which tells what output we are dealing with) to set source
				DSKModel dsk = m_overlays.GetDSKOnOutput (m_outputIndex);
				// Both fields are set before use, which a local struct needs before it can be
				// assigned as a whole.
				DSKSource source;

				source.InstanceNum = selected_inst_num;
				source.Type = DSKSource.TypeEnum.LiveCamera;

				// The order of these Contains checks decides the type; a name matching none, such
				// as one ending "_live", stays LiveCamera.
				if (e.ShortcutName.Contains ("clip"))
					source.Type = DSKSource.TypeEnum.LowRezPlayback;

				else if (e.ShortcutName.Contains ("buffer"))
					source.Type = DSKSource.TypeEnum.FrameBuffer;

				else if (e.ShortcutName.Contains ("output"))
					source.Type = DSKSource.TypeEnum.Output;

				else if (e.ShortcutName.Contains ("black"))
					source.Type = DSKSource.TypeEnum.Black;

				else if (e.ShortcutName.Contains ("net"))
					source.Type = DSKSource.TypeEnum.NetInputs;

				dsk.Source = source;
				}
			}

		// ------------------------------------------------------
		// handles direct select of output or black source
		//
		private void
		HandleSelSrcDirectlyShortcut (object sender, ShortcutEventArgs e)
		{
			string selected = null;

			// make the Source selection
			if (e.Value is string)
				{
				selected = (string)e.Value;
				}

			if (string.IsNullOrEmpty (selected))
				return;


			DSKModel dsk = m_overlays.GetDSKOnOutput (m_outputIndex);

			DSKSource source;
			// Net, output and black sources carry no instance, so -1 marks it as unused.
			source.InstanceNum = -1;
			// Any value other than "output" or "black" selects network inputs.
			source.Type = DSKSource.TypeEnum.NetInputs;

			if (selected == "output")
				source.Type = DSKSource.TypeEnum.Output;

			else if (selected == "black")
				source.Type = DSKSource.TypeEnum.Black;
			


			// Read before the assignment below, because afterwards the types would always match.
			bool type_match = (dsk.Source.Type == source.Type);			// if we're doing same same again
			
			dsk.Source = source;

			// Only a repeated press of the same source type clears the blinker.
			if (type_match == true)
				m_input_delegate.ClearBlinker ();
			}

		// ------------------------------------------------------
		// called by base when it gets (viewModel) DataModel notice that a PropertyChanged has occured
		public void
		DataModelPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			// Other property changes leave the lights unchanged.
			if (e.PropertyName == "Source")
				RefreshView ();
			}

		// ------------------------------------------------------
		// 
		private void
		RefreshView ()
		{
			DSKModel dsk = m_overlays.GetDSKOnOutput (m_outputIndex);

			// Left as "undefined" if the type matches no case.
			string delegate_option = "undefined";
			// "input0" matches no 1-based button, so net, output and black sources leave no number
			// selected.
			string selection_num =   "input0";	
			string dsk_name = string.Format ("dsk{0}", m_outputIndex + 1);

			switch (dsk.Source.Type)
				{
					case DSKSource.TypeEnum.LiveCamera:
						delegate_option = dsk_name + DelegateOptionSuffixes[0];
						selection_num = "input" + (dsk.Source.InstanceNum+1);
						break;

					case DSKSource.TypeEnum.LowRezPlayback:
						delegate_option = dsk_name + DelegateOptionSuffixes[1];
						selection_num = "input" + (dsk.Source.InstanceNum+1);
						break;

					case DSKSource.TypeEnum.FrameBuffer:
						delegate_option = dsk_name + DelegateOptionSuffixes[2];
						selection_num = "input" + (dsk.Source.InstanceNum+1);
						break;

					case DSKSource.TypeEnum.NetInputs:
						delegate_option = dsk_name + DelegateOptionSuffixes[3];
						break;

					case DSKSource.TypeEnum.Output:
						delegate_option = dsk_name + DelegateOptionSuffixes[4];
						break;

					case DSKSource.TypeEnum.Black:
						delegate_option = dsk_name + DelegateOptionSuffixes[5];
						break;
				}

			// The option is set before the number so that the number applies to the newly selected
			// row.
			m_input_delegate.SetDelegateOption(delegate_option);

			m_InputNumSelectedState.Set (selection_num);
			}


		// private vars
		private ViewModel m_parent;
		private int m_outputIndex;
		private Overlays m_overlays;
		private RowInputDelegate m_input_delegate;
		private ShortcutStateBinder m_InputNumSelectedState;
		}


	}
