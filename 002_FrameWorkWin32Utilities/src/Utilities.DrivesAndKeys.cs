using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace FrameWork.Win32Utilities;

public partial class Utilities
{
	private const uint IOCTL_STORAGE_GET_DEVICE_NUMBER = 0x2D1080;
	private const uint KEYEVENTF_KEYUP = 2;

	[StructLayout(LayoutKind.Sequential)]
	private struct STORAGE_DEVICE_NUMBER
	{
		public int DeviceType;
		public int DeviceNumber;
		public int PartitionNumber;
	}

	[DllImport("kernel32.dll", SetLastError = true)]
	private static extern bool DeviceIoControl(SafeFileHandle device, uint code, IntPtr inBuffer, uint inSize, out STORAGE_DEVICE_NUMBER outBuffer, uint outSize, out uint returned, IntPtr overlapped);

	[DllImport("user32.dll")]
	private static extern void keybd_event(byte virtualKey, byte scanCode, uint flags, UIntPtr extraInfo);

	/// <summary>
	/// The number of the physical disk that holds the volume of this drive letter (either case),
	/// so that two letters on one disk give the same number; -1 when the volume can't be asked.
	/// </summary>
	public static int GetDriveNumber(char driveLetter)
	{
		using (SafeFileHandle volume = CreateFile(@"\\.\" + char.ToUpperInvariant(driveLetter) + ":", 0, FileShare.ReadWrite, IntPtr.Zero, OpenExisting, 0, IntPtr.Zero))
		{
			STORAGE_DEVICE_NUMBER number;
			uint returned;
			if (volume.IsInvalid || !DeviceIoControl(volume, IOCTL_STORAGE_GET_DEVICE_NUMBER, IntPtr.Zero, 0, out number, (uint)Marshal.SizeOf(typeof(STORAGE_DEVICE_NUMBER)), out returned, IntPtr.Zero))
				return -1;
			return number.DeviceNumber;
		}
	}

	/// <summary>
	/// Presses and releases one virtual key, as if typed, for the window that has the focus.
	/// </summary>
	public static void SendVirtualKey(byte virtualKey)
	{
		keybd_event(virtualKey, 0, 0, UIntPtr.Zero);
		keybd_event(virtualKey, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
	}
}
