/*
 * Routes the shortcuts of one input row to one of several delegate options, each named by the row
 * prefix plus a suffix, and keeps a blinker state that names an option which has been pointed at
 * but is not yet selected. The select shortcuts and the flags shortcut feed UpdateBlinkState,
 * which writes either an option prefix or "none" into the blinker state. DelegateShortcut reads
 * that state: while it names an option, a shortcut under the row prefix is rewritten to that
 * option's name and triggered again; otherwise the base class handles it. m_setDelegateFlags holds
 * the bit of the option last set through SetDelegateOption, and the flags handler compares
 * incoming bits against it.
 */
using Components.UI.Shortcuts;
using System.Linq;
using System;
namespace Modules2.Replay.WPF.Switcher40
{
	public class RowInputDelegate : Components.UI.Shortcuts.Delegate
	{
		private string[] m_DelegateOptions;
		private string m_blinkShortcut;
		private string m_blinkFlagsShortcut;
		/// <summary>
		/// Bit of the last option set through SetDelegateOption, one bit per position in
		/// m_optionList; 1 is the bit of index 0.
		/// </summary>
		private int m_setDelegateFlags = 1;
		public RowInputDelegate( string prefix, string[] delegateOptionSuffixes )
			: base( prefix, "" )
		{
			// Option names are built as prefix + suffix, for example prefix "row" and suffix "_a"
			// give "row_a".
			m_DelegateOptions = new string[delegateOptionSuffixes.Length];
			for( int i = 0; i < delegateOptionSuffixes.Length; ++i )
			{
				m_DelegateOptions[i] = prefix + delegateOptionSuffixes[i];
			}
			
			ms_shortcuts.AttachToShortcut( prefix + "_delegate", SelectDelegateShortcutTriggered );
			ms_shortcuts.AttachToShortcut( prefix + "_delegate_flags", SelectDelegateFlagsShortcutTriggered );
			Init();
			m_delegateShortcut = prefix + "_delegate";
			m_delegateFlaggedSelectShortcut = prefix + "_delegate_flags";
			
			// Blinker state names are derived from the prefix, so "row" uses "row_blinker" and
			// "row_blinker_flags".
			m_blinkShortcut = prefix+"_blinker";
			m_blinkFlagsShortcut = m_blinkShortcut + "_flags";
			// Starts with the flags state at 0 and the blinker at "none".
			ClearBlinker();
		}

		
		
		public void SetDelegateOption( string option )
		{
			// The option string may hold several names separated by '|'; the first entry of
			// m_optionList whose Prefix is among them wins, and if none matches nothing changes.
			for( int i = 0; i < m_optionList.Count(); ++i )
			{
				if( option.Split( new char[]{ '|' } ).Contains( m_optionList[i].Prefix ) )
				{
					// Index i maps to bit 2^i, so index 2 gives 4; the blinker is cleared only
					// when this bit differs from the stored one.
					int newValue = (int)Math.Pow( 2, i );
					if( newValue != m_setDelegateFlags  )
					{
						m_setDelegateFlags = newValue;
						ClearBlinker();
					}
					// The whole option string is passed on, not just the matched name.
					SelectDelegate( option );
					break;
				}
			}			
		}

		public void ClearBlinker()
		{
			ms_shortcuts.SetState( m_blinkFlagsShortcut, 0 );
			UpdateBlinkState( null );
		}

		
		private void SelectDelegateShortcutTriggered( object sender, ShortcutEventArgs e )
		{
			
			// The shortcut value is taken as an option name; its option blinks unless it is
			// already selected.
			string t = (string)e.Value;
			DelegateOption option = GetDelegateOption( t );
			UpdateBlinkState( option );
			
		}

		private void SelectDelegateFlagsShortcutTriggered( object sender, ShortcutEventArgs e )
		{
			int flags;
			// Accepts an int or a numeric string; any other value type is ignored, and a
			// non-numeric string makes Convert.ToInt32 throw.
			if( e.Value.GetType() == typeof( int ) || e.Value.GetType() == typeof( Int32 ) )
			{
				flags = (int)e.Value;
			}
			else if( e.Value is string )
			{
				flags = Convert.ToInt32( (string)e.Value );
			}
			else
			{
				return;
			}

			// The lowest set bit whose option prefix does not contain "empty" decides; with flags
			// 6, index 1 (value 2) is checked before index 2 (value 4). With no such bit, no state
			// changes.
			for( int i = 0; i < m_optionList.Count; ++i )
			{
				int value = (int)Math.Pow( 2, i );
				if( ( ( flags & value ) == value ) && !m_optionList[i].Prefix.Contains("empty"))
				{
					// A bit equal to the already-set option writes 0 to the flags blinker state
					// instead of the bit.
					if( value == m_setDelegateFlags )
					{
						ms_shortcuts.SetState( m_blinkFlagsShortcut, 0 );
					}
					else
					{
						ms_shortcuts.SetState( m_blinkFlagsShortcut, value );
					}
					UpdateBlinkState( m_optionList[i] );
					break;
				}
			}
		}

		private void UpdateBlinkState( DelegateOption forOption )
		{
			// "none" covers both a null option and an option that is already selected.
			string newState = "none";
			if( forOption != null )
			{
				if( forOption.IsSelected == false )
				{
					newState = forOption.Prefix;
				}
			}
			ms_shortcuts.SetState( m_blinkShortcut, newState );
		}

		public static readonly string SelectNumSuffix = "_sel_num";
		public override string[] Options 
		{
			get {
				return m_DelegateOptions;
			}
		}

		public override string[] ExcludeFromMultiSelect
		{
			get 
			{
				return m_DelegateOptions;
			}
		}
		public override string[] ClientShortcuts 
		{
			get 
			{
				// The only client shortcut is the row prefix plus "_sel_num".
				return new string[]{m_delegatePrefix + SelectNumSuffix};
			}
		}

		protected override void DelegateShortcut( object sender, ShortcutEventArgs e )
		{

			string blinkState = ms_shortcuts.GetState(m_blinkShortcut) as string;
			// Redirects only while the blinker names an option and the shortcut starts with the
			// row prefix; for example, with prefix "row" and blinker "row_a", "row_take" is
			// triggered again as "row_a_take".
			if( string.IsNullOrEmpty( blinkState ) == false && "none" != blinkState && e.ShortcutName.StartsWithPrefix( m_delegatePrefix ) )
			{
				string newName = e.ShortcutName.ReplaceFirst( m_delegatePrefix, blinkState );
				ShortcutEventArgs newArgs = e.Clone();
				newArgs.ShortcutName = newName;
				newArgs.CreatedByDelegate = true;
				// The original event is marked as delegated, and the clone is marked as created by
				// a delegate, so the two can be told apart downstream.
				e.Delegated = true;
				ms_shortcuts.TriggerShortcut( newName, newArgs, ShortcutProcessing.TriggeredFromAnother );

			}
			else
				base.DelegateShortcut( sender, e );
		}
		protected override void DelegateState( object sender, FeedbackEventArgs e )
		{
			base.DelegateState( sender, e );
		}

		protected override void SendStates()
		{
			base.SendStates();
		}
	}
}
