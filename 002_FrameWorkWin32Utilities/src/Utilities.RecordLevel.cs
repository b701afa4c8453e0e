using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32.SafeHandles;

namespace FrameWork.Win32Utilities;

public partial class Utilities
{
	/// <summary>The NTFS alternate data stream, beside a recording's media, that holds its record level.</summary>
	public const string RecordLevelStream = ":RecordLevel";

	private const uint GenericWrite = 0x40000000;
	private const uint CreateAlways = 2;

	[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
	private static extern SafeFileHandle CreateFile(string lpFileName, uint dwDesiredAccess, FileShare dwShareMode,
		IntPtr lpSecurityAttributes, uint dwCreationDisposition, int dwFlagsAndAttributes, IntPtr hTemplateFile);

	/// <summary>
	/// Writes a recorded file's level, as invariant text, into its RecordLevel stream. Opened
	/// through Win32 CreateFile: the .NET Framework FileStream refuses the colon of a "file:stream"
	/// name. Throws IOException when the stream can't be written (no such file, not NTFS).
	/// </summary>
	public static void SetRecordLevel(string filename, float level)
	{
		SafeFileHandle handle = CreateFile(filename + RecordLevelStream, GenericWrite, FileShare.Read, IntPtr.Zero, CreateAlways, 0, IntPtr.Zero);
		if (handle.IsInvalid)
			throw new IOException("Could not write the record level of " + filename, new Win32Exception());
		using (var stream = new FileStream(handle, FileAccess.Write))
		{
			byte[] text = Encoding.ASCII.GetBytes(level.ToString(CultureInfo.InvariantCulture));
			stream.Write(text, 0, text.Length);
		}
	}
}
