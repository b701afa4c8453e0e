using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Modules2.Replay.WPF
{
	public partial class FrameBuffers
	{
		/// <summary>
		/// The file a Windows shortcut (.lnk) points at, read through the shell's link object; empty for a shortcut that
		/// can't be read.
		/// </summary>
		private string GetShortcutTargetFile(string lnk)
		{
			try
			{
				IShellLinkW link = (IShellLinkW)new ShellLink();
				((IPersistFile)link).Load(lnk, 0);
				StringBuilder target = new StringBuilder(260);
				link.GetPath(target, target.Capacity, IntPtr.Zero, 0);
				return target.ToString();
			}
			catch (Exception)
			{
				return string.Empty;
			}
		}

		[ComImport, Guid("00021401-0000-0000-C000-000000000046")]
		private class ShellLink { }

		[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("000214F9-0000-0000-C000-000000000046")]
		private interface IShellLinkW
		{
			void GetPath([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder file, int maxPath, IntPtr findData, int flags);
		}

		[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("0000010b-0000-0000-C000-000000000046")]
		private interface IPersistFile
		{
			void GetClassID(out Guid classId);
			[PreserveSig] int IsDirty();
			void Load([MarshalAs(UnmanagedType.LPWStr)] string fileName, int mode);
		}
	}
}
