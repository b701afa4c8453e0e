using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;

namespace FrameWork.Win32Utilities;

/// <summary>
/// Finds the windows that a process owns.
/// </summary>
public static class WindowEnumerater
{
	private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

	[DllImport("user32.dll")]
	private static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

	[DllImport("user32.dll")]
	private static extern bool EnumChildWindows(IntPtr hWndParent, EnumWindowsProc lpEnumFunc, IntPtr lParam);

	[DllImport("user32.dll")]
	private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

	[DllImport("user32.dll", CharSet = CharSet.Unicode)]
	private static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

	/// <summary>
	/// The process's top-level windows (and their child windows when asked) whose window class is
	/// className; an empty className takes every window of the process.
	/// </summary>
	public static List<IntPtr> GetWindowHandleList(Process process, bool includeChildWindows, string className)
	{
		var handles = new List<IntPtr>();
		EnumWindowsProc add = null;
		add = (hWnd, lParam) =>
		{
			uint processId;
			GetWindowThreadProcessId(hWnd, out processId);
			if (processId == (uint)process.Id)
			{
				var name = new StringBuilder(256);
				GetClassName(hWnd, name, name.Capacity);
				if (string.IsNullOrEmpty(className) || name.ToString() == className)
					handles.Add(hWnd);
				if (includeChildWindows && lParam == IntPtr.Zero)
					EnumChildWindows(hWnd, add, new IntPtr(1));
			}
			return true;
		};
		EnumWindows(add, IntPtr.Zero);
		GC.KeepAlive(add);
		return handles;
	}
}
