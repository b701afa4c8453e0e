/*
 * Formats a drive entry for WPF display as the upper-case drive name, its free space in the
 * Windows shell byte-size style and its volume label, or as "(Not ready)". Convert prefers the
 * entry cached by DriveManager.Singleton, which may refresh the figures, over the object bound in.
 * ConvertBack is not supported.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Data;
using Components.UI.Config;
using Framework.Data;
using Framework.Utilities;
using System.Runtime.InteropServices;
using Components.UI.Record.Drives;

namespace Components.UI.Record
{
	public class DriveInfoConverter : IValueConverter
	{
		/// <summary>
		/// Shell function that writes a byte count as a short text with a unit into buffer, limited
		/// to bufferSize characters.
		/// </summary>
		[DllImport("Shlwapi.dll", CharSet = CharSet.Auto)]
		public static extern long StrFormatByteSize(long fileSize,[MarshalAs(UnmanagedType.LPTStr)] StringBuilder buffer, int bufferSize);
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				var driveInfo = value as DriveManager.DriveSpaceInfo;
				// Anything other than a DriveSpaceInfo, including null, passes through unchanged.
				if(driveInfo == null) return value;
				var drive = DriveManager.Singleton.GetDriveSpaceInfo(driveInfo.Drive) as DriveManager.DriveSpaceInfo;
				if (drive == null) drive = driveInfo;
				var sb = new StringBuilder();
				
				StrFormatByteSize((long)drive.AvailableFreeSpace, sb, sb.Capacity);
			    return drive.IsReady
			               ? string.Format("{0} ({1}) {2}", drive.Drive.ToUpper(), sb.ToString(), drive.VolumeLabel)
			               : string.Format("{0} (Not ready)", driveInfo.Drive.ToUpper());
			}
			catch
			{
				// Any failure in lookup or formatting leaves the bound value on screen unchanged.
				return value;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}


		#endregion
	}
}
