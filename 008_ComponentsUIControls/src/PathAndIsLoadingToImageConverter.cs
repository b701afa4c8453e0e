using Framework.UI;
using static Framework.UI.AlternateStreams;
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Components.UI.Controls
{
	/// <summary>
	/// Turns [file path, bool] into an image. It uses the file's NTK_Thumbnail data stream when
	/// that exists and decodes, otherwise the shell thumbnail fitted into 90×51. Returns null when
	/// the inputs don't match.
	/// </summary>
	public class PathAndIsLoadingToImageConverter : IMultiValueConverter
	{
		#region DLL Imports
		[DllImport("kernel32.dll", EntryPoint = "CreateFile", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern Microsoft.Win32.SafeHandles.SafeFileHandle CreateFile([MarshalAs(UnmanagedType.LPTStr)] string lpFileName,
		System.IO.FileAccess dwDesiredAccess, System.IO.FileShare dwShareMode, IntPtr lpSecurityAttributes,
		System.IO.FileMode dwCreationDisposition, int dwFlagsAndAttributes, IntPtr hTemplateFile);

		/// <summary>
		/// Opens through Win32 CreateFile because the .NET Framework FileStream path constructors
		/// reject a colon after the drive, which "file:stream" names need.
		/// </summary>
		public static FileStream CreateFileStream(string path, System.IO.FileAccess access, FileMode mode, FileShare share)
		{
			// FileMode values 1 to 5 equal the Win32 creation dispositions and pass straight
			// through. Append has no counterpart, so it becomes open-or-create.
			if (mode == System.IO.FileMode.Append)
				mode = System.IO.FileMode.OpenOrCreate;

			Microsoft.Win32.SafeHandles.SafeFileHandle handle = CreateFile(path, access, share, IntPtr.Zero, mode, 0x00000000, IntPtr.Zero);

			// Win32Exception picks up the last error kept via SetLastError, so the inner exception
			// carries the reason.
			if (handle.IsInvalid)
				throw new IOException("Could not open file stream.", new Win32Exception());

			// The returned FileStream owns the handle and closes it when disposed.
			return new FileStream(handle, access);
		}
		#endregion

		#region Methods
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// If there's not at least two values, the second isn't a bool, the first isn't a string or the string is empty, return null
			if (values == null || values.Length < 2 || !(values[0] is string) || !(values[1] is bool) || String.IsNullOrEmpty((string)values[0]))
				return null;

			// Grab the value for the path
			string valPath = (string)values[0];

			// Create an enumeration to hold the streams
			System.Collections.Generic.IEnumerable<string> foundStreams = null;

			// Try to get the streams, but suppress exceptions
			try
			{
				// A failure listing the streams only skips the embedded thumbnail; the shell
				// thumbnail is still tried.
				foundStreams = FileStreamSearcher.GetStreams(valPath);
			}
			catch
			{
			}

			// If there are streams
			if (foundStreams != null)
			{
				// If one of the streams is the NTK_Thumbnail
				if (foundStreams.Any(x => x.StartsWith(":ntk_thumbnail", StringComparison.OrdinalIgnoreCase)))
				{
					// Try to do the following
					try
					{
						// Create the file stream
						using (FileStream fileStream = CreateFileStream(valPath + ":NTK_Thumbnail", System.IO.FileAccess.Read, System.IO.FileMode.Open, System.IO.FileShare.Read))
						{
							// Create a byte array that can hold the file data
							byte[] bufferFile = new byte[fileStream.Length];

							// Put the file data into the byte array
							fileStream.Read(bufferFile, 0, bufferFile.Length);

							// Create a memory stream with the bytes
							using (MemoryStream memoryStreamFile = new MemoryStream(bufferFile))
							{
								// Get the bitmap frame (image) from the memory stream
								BitmapFrame fileImage = BitmapFrame.Create(memoryStreamFile, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);

								// If the image was created
								if (fileImage != null)
								{
									// Freeze the image so it can be used across threads
									fileImage.Freeze();

									// Return the image from the file
									return fileImage;
								}
							}
						}
					}
					catch
					{
					}
				}
			}

			// If there is no thumbnail in the file or if it can't be read, use the shell thumbnail
			return ThumbnailGenerator.GenerateThumbnail(valPath, 90, 51, false, SIIGBF.SIIGBF_RESIZETOFIT);
		}

		/// <summary>
		/// One-way only.
		/// </summary>
		public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
		#endregion
	}
}
