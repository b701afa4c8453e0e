using System.Globalization;
using System.Windows;
using Components.UI.Config;

namespace Modules2.Replay.WPF
{
	public partial class MainWindow
	{
		/// <summary>
		/// Puts back the row heights and monitor column widths that closing stored in the session (GridSplitterPos1...,
		/// MonitorSplitterPos0...). The values were stored without their unit, so each keeps the unit it has now; a
		/// missing or unreadable value leaves its row or column as it is.
		/// </summary>
		void RestoreSplitterPositions()
		{
			SessionHandler session = SessionHandler.GetSessionHandler();
			for (int row_index = 1; row_index < ReplayMainGrid.RowDefinitions.Count; row_index++)
			{
				double value;
				if (TryReadSize(session.GetAttribute("GridSplitterPos" + row_index.ToString()), out value))
					ReplayMainGrid.RowDefinitions[row_index].Height = new GridLength(value, ReplayMainGrid.RowDefinitions[row_index].Height.GridUnitType);
			}

			for (int col_index = 0; col_index < Monitoring.ColumnDefinitions.Count; col_index++)
			{
				double value;
				if (TryReadSize(session.GetAttribute("MonitorSplitterPos" + col_index.ToString()), out value))
					Monitoring.ColumnDefinitions[col_index].Width = new GridLength(value, Monitoring.ColumnDefinitions[col_index].Width.GridUnitType);
			}
		}

		// Stored with the current culture's ToString; a negative size is refused.
		static bool TryReadSize(string text, out double value)
		{
			return double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) && value >= 0;
		}
	}
}
