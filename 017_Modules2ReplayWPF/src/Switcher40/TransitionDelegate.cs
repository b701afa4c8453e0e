/*
 * Delegates the "fx" transition shortcuts among four options (main, dsk1, dsk2, ftb) through the
 * base class, and records the last double value sent to the fx T-bar. The constructor subscribes
 * CheckFTB to both the flagged select state and the "ftb_tbar_value" state, so one handler
 * branches on which state changed. From those two inputs it keeps bit 64 of the flagged select
 * state set while the last fade-to-black T-bar value is nonzero and bit 8 is clear, and clears it
 * otherwise.
 */
using System;
using System.Collections.Generic;
using Components.UI.Shortcuts;
using Framework.UI;

namespace	Modules2.Replay.WPF.Switcher40
{
	public class TransitionDelegate : Components.UI.Shortcuts.Delegate
	{
		private static readonly string Prefix = "fx";
		private static readonly string DelegateSelectShortcut = "trans_delegate";
		private static readonly string[] DelegateOptions = new string[]{ "main", "dsk1", "dsk2", "ftb" };
		
		/// <summary>
		/// Full list of shortcut names that this delegate reports as its client shortcuts.
		/// </summary>
		private static readonly string[] DelegatedShortcuts = new string[]
			{ 
				"fx_auto", 
				"fx_take",
				"fx_tbar_value",
				"fx_adjust_fxrate",
				"fx_next_fxrate_preset",
				"fx_sel_num",
				"fx_delegate_flags",
				"fx_blinker_flags",
				"fx_live_sel_num",
				"fx_clip_sel_num",
				"fx_buffer_sel_num",
				"fx_sel_source",
				"fx_net_sel_num",
				"fx_output_sel_num",
				"fx_black_sel_num"
			};

		/// <summary>
		/// Last double received on "fx_tbar_value"; a value of any other type leaves it unchanged.
		/// </summary>
		private double m_SurfaceTbarPos = 0;
		/// <summary>
		/// Last value seen on the flagged select state.
		/// </summary>
		private int m_LastDelegateValue = 0;
		/// <summary>
		/// Last fade-to-black T-bar value; double.MinValue when the value was neither a non-empty
		/// string nor a double.
		/// </summary>
		private double m_LastFTBValue = 0;
		
		public TransitionDelegate() : base( Prefix, DelegateSelectShortcut )
		{
			Init();
			m_LastDelegateValue = 0;
			m_LastFTBValue = 0;
			ms_shortcuts.AttachToStateChange( m_delegateFlaggedSelectShortcut, CheckFTB );
			ms_shortcuts.AttachToStateChange( "ftb_tbar_value", CheckFTB );
			
		}

		public override string[] Options
		{
			get { return DelegateOptions; }
		}
		
		public override string[] ClientShortcuts
		{
			get { return DelegatedShortcuts; }
		}

		protected override void DelegateShortcut(object sender, ShortcutEventArgs e)
		{
			// Base handling runs first, and the T-bar position is recorded afterwards.
			base.DelegateShortcut( sender, e );

			if( e.ShortcutName == ( Prefix + "_tbar_value" ) && e.Value.GetType() == typeof(double) )
			{
				m_SurfaceTbarPos = (double)e.Value;
			}
		}

		protected override void DelegateState(object sender, FeedbackEventArgs e)
		{
			base.DelegateState( sender, e );
			
		}
		
		protected virtual void CheckFTB( object sender, FeedbackEventArgs e )
		{
			if( e.ShortcutName == "ftb_tbar_value" )
			{
				// An empty string or a value of another type stays at double.MinValue, which
				// counts as nonzero below.
				double ftbValue = double.MinValue;
				if( ( e.Value is string ) && !string.IsNullOrEmpty( (string)e.Value ) )
				{
					ftbValue = FixedConvert.ToDouble( e.Value );
				}
				else if( e.Value is double )
				{
					ftbValue = (double)e.Value;
				}

				// Acts only when the value leaves zero or reaches zero. For example, with select
				// state 1, going from 0 to 0.3 writes 65, going back to 0 writes 1, and going from
				// 0.3 to 0.5 writes nothing.
				bool isSelect = m_LastFTBValue == 0 || ftbValue == 0;
				m_LastFTBValue = ftbValue;
				object curDelegate = ms_shortcuts.GetState( m_delegateFlaggedSelectShortcut );
				if( isSelect && curDelegate is int )
				{

					int selType = (int)curDelegate;
					// When bit 8 is set, bit 64 is cleared even while the T-bar is off zero.
					bool isNext = ftbValue != 0 && ( selType & 8 ) == 0;
					
					ms_shortcuts.SetState( m_delegateFlaggedSelectShortcut, isNext ? selType | 64 : selType & ~64 );
				}
			}

			if( e.ShortcutName == m_delegateFlaggedSelectShortcut )
			{
				int curValue = Convert.ToInt32( e.Value );
				// A new select value has bit 64 added again while the fade-to-black T-bar is off
				// zero and bit 8 is clear.
				if( m_LastFTBValue != 0 && ( curValue & 8 ) == 0 )
				{
					ms_shortcuts.SetState( e.ShortcutName, curValue | 64 );
				}
				m_LastDelegateValue = curValue;
			}
		}

		protected override void SendStates()
		{
			base.SendStates();
		}

		public double SurfaceTbarPos
		{
			get
			{
				return m_SurfaceTbarPos;
			}

		}
		/// <summary>
		/// Exposes the base class's option list itself, so callers can change it.
		/// </summary>
		public List<DelegateOption> OptionList
		{
			get { return m_optionList; }
		}
	}
}
