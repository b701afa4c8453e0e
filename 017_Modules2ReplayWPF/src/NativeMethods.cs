using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace Modules2.Replay.WPF
{
	/// <summary>
	/// The Win32 calls, messages and input structures this program uses.
	/// </summary>
	internal static class NativeMethods
	{
		public const int WM_MOUSEMOVE = 0x0200;
		public const int WM_LBUTTONDOWN = 0x0201;
		public const int WM_LBUTTONUP = 0x0202;
		public const int WM_LBUTTONDBLCLK = 0x0203;
		public const int WM_RBUTTONDOWN = 0x0204;
		public const int WM_CONTEXTMENU = 0x007B;
		public const int MK_LBUTTON = 0x0001;

		public static int GET_X_LPARAM(IntPtr lParam) { return (short)((long)lParam & 0xFFFF); }
		public static int GET_Y_LPARAM(IntPtr lParam) { return (short)(((long)lParam >> 16) & 0xFFFF); }

		public enum IType : uint { INPUT_MOUSE = 0, INPUT_KEYBOARD = 1, INPUT_HARDWARE = 2 }

		[Flags]
		public enum KEYEVENTF : uint { EXTENDEDKEY = 0x0001, KEYUP = 0x0002, UNICODE = 0x0004, SCANCODE = 0x0008 }

		public enum VK : ushort
		{
			CANCEL = 0x03, SHIFT = 0x10, CONTROL = 0x11, MENU = 0x12, PRIOR = 0x21, NEXT = 0x22, END = 0x23, HOME = 0x24,
			LEFT = 0x25, UP = 0x26, RIGHT = 0x27, DOWN = 0x28, PRINT = 0x2A, INSERT = 0x2D, DELETE = 0x2E, DIVIDE = 0x6F,
			NUMLOCK = 0x90, RCONTROL = 0xA3, RMENU = 0xA5,
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct MOUSEINPUT { public int dx; public int dy; public UInt32 mouseData; public UInt32 dwFlags; public UInt32 time; public IntPtr dwExtraInfo; }

		[StructLayout(LayoutKind.Sequential)]
		public struct KEYBDINPUT { public UInt16 wVk; public UInt16 wScan; public UInt32 dwFlags; public UInt32 time; public IntPtr dwExtraInfo; }

		[StructLayout(LayoutKind.Explicit)]
		public struct INPUTDATA { [FieldOffset(0)] public MOUSEINPUT mi; [FieldOffset(0)] public KEYBDINPUT ki; }

		[StructLayout(LayoutKind.Sequential)]
		public struct INPUT { public UInt32 type; public INPUTDATA data; }

		[DllImport("user32.dll", SetLastError = true)]
		private static extern uint SendInput(uint nInputs, INPUT[] pInputs, int cbSize);

		public static uint SendInput(List<INPUT> inputs)
		{
			return SendInput((uint)inputs.Count, inputs.ToArray(), Marshal.SizeOf(typeof(INPUT)));
		}

		[DllImport("user32.dll")] public static extern IntPtr GetActiveWindow();
		[DllImport("user32.dll", CharSet = CharSet.Auto)] public static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int maxCount);
		[DllImport("user32.dll")] public static extern uint GetDoubleClickTime();
		[DllImport("user32.dll")] public static extern IntPtr GetParent(IntPtr hWnd);
		[DllImport("user32.dll")] public static extern bool SetForegroundWindow(IntPtr hWnd);
		[DllImport("user32.dll")] public static extern bool SetCursorPos(int x, int y);
		[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern bool GetDiskFreeSpaceEx(string directoryName, out UInt64 freeBytesAvailable, out UInt64 totalNumberOfBytes, out UInt64 totalNumberOfFreeBytes);
		[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern IntPtr CreateEvent(IntPtr eventAttributes, bool manualReset, bool initialState, string name);
		[DllImport("kernel32.dll", SetLastError = true)] public static extern bool SetEvent(IntPtr hEvent);
	}
}
