/*
 * Wrapper and Reader expose a native video reader to WPF. A Wrapper owns a native object built for
 * one file and a frame range, either the in point alone or in to out. Reader keeps the file name,
 * in and out points, still mode and stream properties, and throws away and rebuilds its Wrapper
 * whenever the range or still mode changes. Reader.ReadFrame has the native reader decode one
 * frame into a native bitmap, then copies the pixels into the public WriteableBitmap. Times in
 * seconds become frame numbers through the rate m_framerate_n/m_framerate_d. Failures are not
 * thrown but recorded in m_error.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;



using System.Runtime.ExceptionServices;
using System.Security;
using System.Windows.Media.Imaging;
using System.Windows;

using System.Windows.Threading;

namespace Processing.QuickTime.CLR
{
	public partial class Wrapper : IDisposable
	{
		/// <summary>
		/// Null when native allocation failed or after disposal; CanReadPartial then returns false
		/// and Size returns 0.
		/// </summary>
		unsafe private void* m_wrapper;

		/// <summary>
		/// A still at the in point.
		/// </summary>
		public Wrapper(string filename, long inpoint) : this(filename, inpoint, -1L)
		{
		}

		/// <summary>
		/// The frames from the in point to the out point of the file.
		/// </summary>
		unsafe public Wrapper(string filename, long inpoint, long outpoint)
		{
			// Raw native storage is allocated first and the object is constructed in place only if
			// that succeeded.
			wrapper* allocated = (wrapper*)NativeMethods.@new((ulong)sizeof(wrapper));
			this.m_wrapper = allocated != null ? NativeMethods.WrapperConstruct(allocated, filename, inpoint, outpoint) : null;
		}

		private void DestroyManaged()
		{
			DestroyUnmanaged();
		}

		unsafe private void DestroyUnmanaged()
		{
			{
				wrapper* current = (wrapper*)this.m_wrapper;
				if (current != null)
				{
					// Destroy before delete, for the same reason as the other native handles: the
					// destructor must run on live memory.
					NativeMethods.DestroyWrapper(current);
					NativeMethods.delete((void*)current);
					this.m_wrapper = null;
				}
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool CanReadPartial()
		{
			if (this.m_wrapper == null)
			{
				return false;
			}
			wrapper* ptr = (wrapper*)this.m_wrapper;
			return NativeMethods.WrapperCanReadPartial(ptr);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool Error()
		{
			return true;
		}

		unsafe public long Size()
		{
			// Without a native object, the size is reported as zero rather than failing.
			if (this.m_wrapper == null)
			{
				return 0L;
			}
			wrapper* ptr = (wrapper*)this.m_wrapper;
			return NativeMethods.WrapperSize(ptr);
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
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
			GC.SuppressFinalize(this);
		}
	}

	public class Reader : IDisposable
	{

		/// <summary>
		/// Target of ReadFrame's copies; it must hold at least m_scaled_x by m_scaled_y pixels.
		/// </summary>
		public WriteableBitmap Bitmap;


		/// <summary>
		/// Only ever set to true in this class, so once an operation fails Error() keeps reporting
		/// it.
		/// </summary>
		private bool m_error = false;

		private int m_xres;

		private int m_yres;

		private float m_aspect;

		private bool m_fielded;

		/// <summary>
		/// The frame rate is kept as a fraction, frames per second = m_framerate_n / m_framerate_d,
		/// e.g. 30000/1001 is about 29.97.
		/// </summary>
		private int m_framerate_n;

		private int m_framerate_d;

		private int m_no_frames;

		private int m_scaled_x;

		private int m_scaled_y;

		private string m_filename;

		/// <summary>
		/// In and out points are frame numbers, converted from seconds by SetAll, InPoint and
		/// OutPoint.
		/// </summary>
		private long m_inpoint;

		private long m_outpoint;

		private bool m_asStill = false;

		unsafe private void* m_reader;

		unsafe private void* m_bitmap;

		private Wrapper m_wrapper;

		/// <summary>
		/// Disposes the managed Wrapper first, then releases this object's own native handles.
		/// </summary>
		private void DestroyManaged()
		{
			IDisposable disposable = this.m_wrapper;
			if (disposable != null)
			{
				disposable.Dispose();
			}
			this.m_wrapper = null;
			DestroyUnmanaged();
		}

		unsafe private void DestroyUnmanaged()
		{
			{
				// The bitmap is released before the reader, and each pointer is nulled so a repeat
				// call skips it.
				NativeBitmapOp* bitmapPtr = (NativeBitmapOp*)this.m_bitmap;
				if (bitmapPtr != null)
				{
					NativeMethods.DestroyBitmap(bitmapPtr);
					NativeMethods.delete((void*)bitmapPtr);
					this.m_bitmap = null;
				}
			}
			{
				reader* readerPtr = (reader*)this.m_reader;
				if (readerPtr != null)
				{
					NativeMethods.DestroyReader(readerPtr);
					NativeMethods.delete((void*)readerPtr);
					this.m_reader = null;
				}
			}
			if (this.Bitmap != null)
			{
				this.Bitmap = null;
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool Error()
		{
			return this.m_error;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool AsStill()
		{
			return this.m_asStill;
		}

		public void AsStill([MarshalAs(UnmanagedType.U1)] bool still)
		{
			this.m_asStill = still;
			// Turning still mode on while a Wrapper already exists keeps that Wrapper; any other
			// call rebuilds it to match the new mode.
			if (!this.m_asStill || this.m_wrapper == null)
			{
				if (string.IsNullOrEmpty(this.m_filename))
				{
					this.m_error = true;
					return;
				}
				IDisposable disposable = this.m_wrapper;
				if (disposable != null)
				{
					disposable.Dispose();
				}
				this.m_wrapper = null;
				if (this.m_asStill)
				{
					this.m_wrapper = new Wrapper(this.m_filename, this.m_inpoint);
				}
				else
				{
					this.m_wrapper = new Wrapper(this.m_filename, this.m_inpoint, this.m_outpoint);
				}
				if (this.m_wrapper == null)
				{
					this.m_error = true;
				}
			}
		}

		public int Xres()
		{
			return this.m_xres;
		}

		public int Yres()
		{
			return this.m_yres;
		}

		public float Aspect()
		{
			return this.m_aspect;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool Fielded()
		{
			return this.m_fielded;
		}

		public int FrameRate_N()
		{
			return this.m_framerate_n;
		}

		public int FrameRate_D()
		{
			return this.m_framerate_d;
		}

		public int Num_Frames()
		{
			return this.m_no_frames;
		}

		public double Duration()
		{
			// Example: 300 frames at 30000/1001 gives 300 / 29.97, about 10.01 seconds.
			return this.GetFrameTime(this.m_no_frames);
		}

		public double GetFrameTime(int frame)
		{
			// Frame 0 returns early, so a zero frame rate yields 0 here instead of 0/0 = NaN.
			if (frame == 0)
			{
				return 0.0;
			}
			return (double)frame / ((double)this.m_framerate_n / (double)this.m_framerate_d);
		}

		public void SetAll(double @in, double @out, [MarshalAs(UnmanagedType.U1)] bool still)
		{
			this.m_asStill = still;
			// Seconds are multiplied by the rate and truncated, e.g. 2.5 s at 25/1 becomes frame
			// 62.
			this.m_inpoint = (long)((double)this.m_framerate_n / (double)this.m_framerate_d * @in);
			this.m_outpoint = (long)((double)this.m_framerate_n / (double)this.m_framerate_d * @out);
			// The points and still flag are stored even when the file name is missing; only the
			// Wrapper rebuild is skipped.
			if (string.IsNullOrEmpty(this.m_filename))
			{
				this.m_error = true;
				return;
			}
			IDisposable disposable = this.m_wrapper;
			if (disposable != null)
			{
				disposable.Dispose();
			}
			this.m_wrapper = null;
			if (this.m_asStill)
			{
				this.m_wrapper = new Wrapper(this.m_filename, this.m_inpoint);
			}
			else
			{
				this.m_wrapper = new Wrapper(this.m_filename, this.m_inpoint, this.m_outpoint);
			}
			if (this.m_wrapper == null)
			{
				this.m_error = true;
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool ReadFrame(double time)
		{
			// Rounds to the nearest frame and clamps it to 0..m_no_frames, e.g. 0.99 s at 25/1 is
			// 24.75 + 0.5, giving frame 25.
			int frame_no = Math.Max(0, Math.Min(this.m_no_frames, (int)(time / ((double)this.m_framerate_d / (double)this.m_framerate_n) + 0.5)));
			return this.ReadFrame(frame_no);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		unsafe public bool ReadFrame(int frame_no)
		{
			{
				reader* readerPtr = (reader*)this.m_reader;
				if (readerPtr != null)
				{
					NativeBitmapOp* bitmapPtr = (NativeBitmapOp*)this.m_bitmap;
					if (bitmapPtr != null)
					{
						// The native reader decodes into the native bitmap; a failed decode sets
						// the error and leaves Bitmap unchanged.
						if (!NativeMethods.ReaderReadFrame(readerPtr, frame_no, bitmapPtr))
						{
							this.m_error = true;
							return false;
						}
						// The value from BitmapWidth is used as the row stride in bytes, and the
						// buffer size passed is m_scaled_y rows of that stride.
						int stride = NativeMethods.BitmapWidth(bitmapPtr);
						IntPtr buffer = new IntPtr((void*)NativeMethods.BitmapGetBits(bitmapPtr, 0));
						Int32Rect sourceRect = new Int32Rect(0, 0, this.m_scaled_x, this.m_scaled_y);
						this.Bitmap.WritePixels(sourceRect, buffer, this.m_scaled_y * stride, stride);
						return true;
					}
				}
				// Reached when either native handle is null.
				this.m_error = true;
				return false;
			}
		}

		public void InPoint(double @in)
		{
			if (string.IsNullOrEmpty(this.m_filename))
			{
				this.m_error = true;
				return;
			}
			// Uses the current frame rate, so it must already be set before the in point is
			// converted.
			this.m_inpoint = (long)((double)this.m_framerate_n / (double)this.m_framerate_d * @in);
			IDisposable disposable = this.m_wrapper;
			if (disposable != null)
			{
				disposable.Dispose();
			}
			this.m_wrapper = null;
			if (this.m_asStill)
			{
				this.m_wrapper = new Wrapper(this.m_filename, this.m_inpoint);
			}
			else
			{
				this.m_wrapper = new Wrapper(this.m_filename, this.m_inpoint, this.m_outpoint);
			}
			if (this.m_wrapper == null)
			{
				this.m_error = true;
			}
		}

		public void OutPoint(double @out)
		{
			if (string.IsNullOrEmpty(this.m_filename))
			{
				this.m_error = true;
				return;
			}
			this.m_outpoint = (long)((double)this.m_framerate_n / (double)this.m_framerate_d * @out);
			// A still Wrapper uses only the in point, so in still mode the new out point is stored
			// without rebuilding.
			if (this.m_asStill)
			{
				return;
			}
			IDisposable disposable = this.m_wrapper;
			if (disposable != null)
			{
				disposable.Dispose();
			}
			this.m_wrapper = null;
			Wrapper newWrapper = new Wrapper(this.m_filename, this.m_inpoint, this.m_outpoint);
			this.m_wrapper = newWrapper;
			if (newWrapper == null)
			{
				this.m_error = true;
			}
		}

		public long Size()
		{
			if (string.IsNullOrEmpty(this.m_filename))
			{
				this.m_error = true;
				return 0L;
			}
			Wrapper current = this.m_wrapper;
			long result;
			// An existing Wrapper is reused; otherwise one is created on demand for the current
			// still mode and range and then kept.
			if (current != null)
			{
				result = current.Size();
			}
			else
			{
				if (this.m_asStill)
				{
					this.m_wrapper = new Wrapper(this.m_filename, this.m_inpoint);
				}
				else
				{
					this.m_wrapper = new Wrapper(this.m_filename, this.m_inpoint, this.m_outpoint);
				}
				Wrapper created = this.m_wrapper;
				if (created == null)
				{
					this.m_error = true;
					result = 0L;
				}
				else
				{
					result = created.Size();
				}
			}
			return result;
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Only the disposing path touches the managed Wrapper; both paths free the native
			// handles.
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
			GC.SuppressFinalize(this);
		}
	}
}
