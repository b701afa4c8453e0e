using System.Runtime.InteropServices;

namespace FrameWork.Win32Utilities;

public partial class Utilities
{
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	private struct DEVMODE
	{
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string dmDeviceName;
		public short dmSpecVersion;
		public short dmDriverVersion;
		public short dmSize;
		public short dmDriverExtra;
		public int dmFields;
		public int dmPositionX;
		public int dmPositionY;
		public int dmDisplayOrientation;
		public int dmDisplayFixedOutput;
		public short dmColor;
		public short dmDuplex;
		public short dmYResolution;
		public short dmTTOption;
		public short dmCollate;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string dmFormName;
		public short dmLogPixels;
		public int dmBitsPerPel;
		public int dmPelsWidth;
		public int dmPelsHeight;
		public int dmDisplayFlags;
		public int dmDisplayFrequency;
		public int dmICMMethod;
		public int dmICMIntent;
		public int dmMediaType;
		public int dmDitherType;
		public int dmReserved1;
		public int dmReserved2;
		public int dmPanningWidth;
		public int dmPanningHeight;
	}

	private const int ENUM_CURRENT_SETTINGS = -1;
	private const int DM_BITSPERPEL = 0x40000;
	private const int DM_PELSWIDTH = 0x80000;
	private const int DM_PELSHEIGHT = 0x100000;
	private const int DM_DISPLAYFREQUENCY = 0x400000;
	private const int CDS_UPDATEREGISTRY = 0x1;
	private const int DISP_CHANGE_SUCCESSFUL = 0;

	[DllImport("user32.dll", CharSet = CharSet.Unicode)]
	private static extern bool EnumDisplaySettings(string deviceName, int modeNum, ref DEVMODE devMode);

	[DllImport("user32.dll", CharSet = CharSet.Unicode)]
	private static extern int ChangeDisplaySettingsEx(string deviceName, ref DEVMODE devMode, System.IntPtr hwnd, int flags, System.IntPtr lParam);

	/// <summary>
	/// The refresh rate of the named display, in Hz; 0 when it can't be read.
	/// </summary>
	public static int GetMonitorFrequency(string deviceName)
	{
		DEVMODE mode = new DEVMODE { dmSize = (short)Marshal.SizeOf(typeof(DEVMODE)) };
		return EnumDisplaySettings(deviceName, ENUM_CURRENT_SETTINGS, ref mode) ? mode.dmDisplayFrequency : 0;
	}

	/// <summary>
	/// Sets the named display's mode; an argument of -1 keeps that setting as it is. True when
	/// Windows applied the mode.
	/// </summary>
	public static bool SetMonitorResolution(string deviceName, int width, int height, int bitsPerPixel, int frequency)
	{
		DEVMODE mode = new DEVMODE { dmSize = (short)Marshal.SizeOf(typeof(DEVMODE)) };
		if (!EnumDisplaySettings(deviceName, ENUM_CURRENT_SETTINGS, ref mode))
			return false;
		mode.dmFields = 0;
		if (width != -1) { mode.dmPelsWidth = width; mode.dmFields |= DM_PELSWIDTH; }
		if (height != -1) { mode.dmPelsHeight = height; mode.dmFields |= DM_PELSHEIGHT; }
		if (bitsPerPixel != -1) { mode.dmBitsPerPel = bitsPerPixel; mode.dmFields |= DM_BITSPERPEL; }
		if (frequency != -1) { mode.dmDisplayFrequency = frequency; mode.dmFields |= DM_DISPLAYFREQUENCY; }
		return ChangeDisplaySettingsEx(deviceName, ref mode, System.IntPtr.Zero, CDS_UPDATEREGISTRY, System.IntPtr.Zero) == DISP_CHANGE_SUCCESSFUL;
	}
}
