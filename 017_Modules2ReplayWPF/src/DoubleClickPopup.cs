/*
 * A popup that marks left-button releases as handled, before they reach its content, while
 * IgnoreMouseActivity is set. The first mouse move after the popup has opened clears that flag,
 * unless StaysOpen is true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Modules2.Replay.WPF
{
	public class DoubleClickPopup : Popup
	{
		public DoubleClickPopup()
		{
		}

		private bool m_IgnoreMouseActivity;
		public bool IgnoreMouseActivity
		{
			get
			{
				return m_IgnoreMouseActivity;
			}
			set
			{
				m_IgnoreMouseActivity = value;
			}
		}

		protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			if(IgnoreMouseActivity)
			{
				e.Handled = true;
				return;
			}
			base.OnPreviewMouseLeftButtonUp(e);
		}

		protected override void OnPreviewMouseMove(MouseEventArgs e)
		{
			CancelIgnoreMouseActivity(e);
			base.OnPreviewMouseMove(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			CancelIgnoreMouseActivity(e);
			base.OnMouseMove(e);
		}

		private void CancelIgnoreMouseActivity(MouseEventArgs e)
		{
			// With StaysOpen true, only the setter clears the flag.
			if(StaysOpen || !IgnoreMouseActivity)
			{
				return;
			}

			if(m_IsOpened)
			{
				IgnoreMouseActivity = false;
			}
		}

		/// <summary>
		/// Moves that arrive before OnOpened leave the flag set.
		/// </summary>
		bool m_IsOpened;
		protected override void OnOpened(EventArgs e)
		{
			base.OnOpened(e);
			m_IsOpened = true;
		}
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			m_IsOpened = false;
		}
	}
}
