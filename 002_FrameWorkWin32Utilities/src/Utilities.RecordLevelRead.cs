using System;
using System.Globalization;
using System.IO;
using System.Text;
using Microsoft.Win32.SafeHandles;

namespace FrameWork.Win32Utilities;

public partial class Utilities
{
	private const uint GenericRead = 0x80000000;
	private const uint OpenExisting = 3;

	/// <summary>
	/// The text of a file's hidden RecordLevel stream (the one SetRecordLevel writes), or null when
	/// the file has none or can't be read.
	/// </summary>
	public static string GetHiddenStream(string filename)
	{
		if (String.IsNullOrEmpty(filename))
			return null;
		SafeFileHandle handle = CreateFile(filename + RecordLevelStream, GenericRead, FileShare.Read, IntPtr.Zero, OpenExisting, 0, IntPtr.Zero);
		if (handle.IsInvalid)
			return null;
		using (var stream = new FileStream(handle, FileAccess.Read))
		using (var reader = new StreamReader(stream, Encoding.ASCII))
			return reader.ReadToEnd();
	}

	/// <summary>The level SetRecordLevel stored with a file, or -1 when there is none.</summary>
	public static float GetRecordLevel(string filename)
	{
		float level;
		string text = GetHiddenStream(filename);
		return text != null && float.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out level) ? level : -1;
	}
}
