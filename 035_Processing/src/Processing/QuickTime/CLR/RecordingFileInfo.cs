/*
 * Gives managed code a handle to a native recording_file_info object for one file, exposing
 * whether it is recording, its frame count, duration, stream flags and icon rendering. The
 * constructor allocates raw native storage and constructs the object in place. Each query passes
 * the stored pointer to a matching native function. Dispose destroys and frees the object once and
 * nulls the pointer, so a second Dispose does nothing.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;



using System.Runtime.ExceptionServices;
using System.Security;

namespace Processing.QuickTime.CLR
{
	public class RecordingFileInfo : IDisposable
	{
		/// <summary>
		/// Points to the native object; null if native allocation failed or after disposal.
		/// </summary>
		unsafe private void* m_fileinfo;

		private string m_filename;

		unsafe public RecordingFileInfo(string filename)
		{
			this.m_filename = filename;
			// Storage comes from the native allocator rather than the managed heap, so it must
			// later be released with the matching native delete.
			recording_file_info* allocated = (recording_file_info*)NativeMethods.@new((ulong)sizeof(recording_file_info));
			// The native constructor runs only on a non-null block; otherwise m_fileinfo is left
			// null.
			this.m_fileinfo = allocated != null ? NativeMethods.RecordingFileInfoConstruct(allocated, filename) : null;
		}

		/// <summary>
		/// Writes the icon of the given frame as a PNG file; false when the frame is outside the file.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool RenderIcon(string filename, int frame)
		{
			return NativeMethods.RecordingRenderIcon((recording_file_info*)this.m_fileinfo, filename, frame);
		}

		/// <summary>
		/// No managed members are owned, so both disposal paths do the same native cleanup.
		/// </summary>
		private void DestroyManaged()
		{
			DestroyUnmanaged();
		}

		unsafe private void DestroyUnmanaged()
		{
			{
				recording_file_info* current = (recording_file_info*)this.m_fileinfo;
				if (current != null)
				{
					// The native object is destroyed before its storage is freed; freeing first
					// would leave the destructor running on released memory.
					NativeMethods.DestroyRecordingFileInfo(current);
					NativeMethods.delete((void*)current);
					// Nulling the pointer makes repeated disposal a no-op instead of a double
					// free.
					this.m_fileinfo = null;
				}
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool IsRecording()
		{
			return NativeMethods.RecordingIsRecording((recording_file_info*)this.m_fileinfo);
		}

		unsafe public long NumberOfFrames()
		{
			return NativeMethods.RecordingNumberOfFrames((recording_file_info*)this.m_fileinfo);
		}

		unsafe public double Duration()
		{
			return NativeMethods.RecordingDuration((recording_file_info*)this.m_fileinfo);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool CanPlayWhileRecording()
		{
			return NativeMethods.RecordingCanPlayWhileRecording((recording_file_info*)this.m_fileinfo);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool HasPreviewStream()
		{
			return NativeMethods.RecordingHasPreviewStream((recording_file_info*)this.m_fileinfo);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool HasVideoIndexStream()
		{
			return NativeMethods.RecordingHasVideoIndexStream((recording_file_info*)this.m_fileinfo);
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Both branches end in DestroyUnmanaged.
			if (disposing)
			{
				this.DestroyManaged();
				return;
			}
			this.DestroyUnmanaged();
		}

		public void Dispose()
		{
			this.Dispose(true);
			// With the native object already released, finalization is no longer needed.
			GC.SuppressFinalize(this);
		}
	}

}
