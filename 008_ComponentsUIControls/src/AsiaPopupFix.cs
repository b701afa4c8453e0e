using System;
using System.Runtime.InteropServices;
using System.Management;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;

namespace Components.UI.Controls
{
	public class AsiaPopupFix
	{
		/// <summary>
		/// Passed to GetWindow to request the owner window.
		/// </summary>
		public const int GW_OWNER = 6;

		/// <summary>
		/// Calls existing Win32 function with __stdcall calling convention to change focus to a window.
		/// </summary>
		/// <param name="hWnd">The handle of the window to focus.</param>
		/// <returns>If the function succeeds, the return value is the handle to the window that had the keyboard focus prior to the call. If the function fails, the return value is NULL.</returns>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr SetFocus(IntPtr hWnd);

		/// <summary>
		/// Calls existing Win32 function with __stdcall calling convention to get window handle.
		/// </summary>
		/// <param name="hWnd">The window handle.</param>
		/// <param name="uCmd">Relation commands.</param>
		/// <returns>If the function succeeds, the return value is a window handle. If no window exists with the specified relationship to the specified window, the return value is NULL.</returns>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr GetWindow(IntPtr hWnd, uint uCmd);

		/// <summary>
		/// Calls existing Win32 function with __stdcall calling convention to get parent window handle.
		/// </summary>
		/// <param name="hWnd">The child window handle.</param>
		/// <returns>If the function succeeds, the return value is the window handle to the parent or owner window. If the function fails, the return value is NULL.</returns>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr GetParent(IntPtr hWnd);

		/// <summary>
		/// Check platform support IME
		/// </summary>
		private static bool bCheckIME = true;
		private static bool bUseIME = false;

		// Workaround for Microsoft .Net bug 
		// http://support.microsoft.com/kb/968643
		public static void PopupOpened(object sender, EventArgs e)
		{
			// wmi get platform support language list
			if(bCheckIME)
			{
				// The WMI query runs only on the first popup opened in the process. Every later
				// call reuses the result kept in bUseIME.
				bCheckIME = false;
				ManagementClass os = new ManagementClass("Win32_OperatingSystem");
				ManagementObjectCollection moc = os.GetInstances();
				bool bPlatformSupport = false;
				bool bOSSupport = false;

				foreach(ManagementObject mo in moc)
				{
					int nMajorVersion;
					int nMinorVersion;

					string[] VersionSets = mo["Version"].ToString().Split('.');

					nMajorVersion = Convert.ToInt32(VersionSets[0]);
					nMinorVersion = Convert.ToInt32(VersionSets[1]);

					// Version is read as major.minor: "6.1.7601" qualifies and "6.0.6002" does
					// not. Any major version above 6 qualifies.
					if(nMajorVersion > 6)
						bOSSupport = true;
					else if(nMajorVersion == 6 && nMinorVersion >= 1)
						bOSSupport = true;

					int nCodeSet = Convert.ToInt32(mo["CodeSet"].ToString());
					switch(nCodeSet)
					{
						case 932:	// Japanese
						case 936:	// Chinese Simplify
						case 949:	// Korean
						case 950:	// Chinese Traditional
						case 1361:	// Korean(Johab)
							bPlatformSupport = true;
							break;
						default:
							break;
					}
				}

				// Both flags must be set, though they may come from different instances in the
				// collection.
				bUseIME = (bPlatformSupport && bOSSupport);
			}

			// if current platform supports IME
			// switch focus to window
			if(bUseIME)
			{
				Popup popup = sender as Popup;

				if(popup == null)
				{
					return;
				}

				HwndSource hwndsource;

				// The placement target's window is preferred when one is set.
				if(popup.PlacementTarget == null)
				{
					hwndsource = (HwndSource)PresentationSource.FromVisual(popup);
				}
				else
				{
					hwndsource = (HwndSource)PresentationSource.FromVisual(popup.PlacementTarget);
				}

				if(hwndsource != null)
				{
					// Walks up from that window through its parents and gives Win32 focus to the
					// first owner window found, then stops. Nothing happens if no window in the
					// chain has an owner.
					for(IntPtr hWnd = hwndsource.Handle; hWnd != IntPtr.Zero; hWnd = GetParent(hWnd))
					{
						IntPtr retHWnd = GetWindow(hWnd, GW_OWNER);
						if(retHWnd != IntPtr.Zero)
						{
							SetFocus(retHWnd);
							return;
						}
					}
				}
			}
		}
	}
}
