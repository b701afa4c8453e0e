/*
 * Represents a recently used file as a bindable model whose file name follows its location, and
 * produces a thumbnail through a file-reader assembly loaded at runtime. Thumbnail generation
 * blocks the caller: three auto-reset events serialize callers, wait for the reader's
 * initialization callback, then wait for its thumbnail callback, which builds and freezes the
 * bitmap. Equality compares clip flag, creation time, and location and name without regard to
 * case.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Components.UI.Controls;
using Components.UI.Services.Interfaces.Entities;
using Framework.UI.Localization;
using Processing.FileReader.Main.CLR;
using Processing.FileReader.Main.CLR.Base;

namespace Components.UI.DDR.Models
{
	public sealed class RecentFileModel : DynamicBindableObject, IRecentFile, IEquatable<RecentFileModel>
	{
		/// <summary>
		/// Loaded from the folder of the executing assembly, and the reader type is looked up
		/// inside it by name.
		/// </summary>
		public const string FileReaderDllName = "Processing.FileReader.Main.CLR.x64.dll";		

		/// <summary>
		/// Starts signalled so the first caller passes; each WaitOne resets it, so concurrent
		/// callers queue until the finally block sets it again.
		/// </summary>
		private AutoResetEvent ImageProcessingEvent;
		/// <summary>
		/// Both start unsignalled and are set only by the reader callbacks below, letting
		/// GenerateThumbnail wait for each asynchronous step.
		/// </summary>
		private AutoResetEvent ReaderInitializationEvent;
		private AutoResetEvent ThumbnailGeneratedEvent;

		public event EventHandler FileNameChanged;

		public string FileLocation
		{
			get { return GetPropertyValue<string>("FileLocation"); }
			set { SetPropertyValue("FileLocation", value); }
		}

		public string FileName
		{
			get { return GetPropertyValue<string>("FileName"); }
			private set { SetPropertyValue("FileName", value); }
		}

		public bool IsClip
		{
			get { return GetPropertyValue<bool>("IsClip"); }
			private set { SetPropertyValue("IsClip", value); }
		}

		public DateTime DateCreated
		{
			get { return GetPropertyValue<DateTime>("DateCreated"); }
			private set { SetPropertyValue("DateCreated", value); }
		}

		public ImageSource Thumbnail
		{
			get { return GetPropertyValue<ImageSource>("Thumbnail"); }
			private set { SetPropertyValue("Thumbnail", value); }
		}

		/// <summary>
		/// DateCreated defaults to now, but CreateModel overwrites it with the source value.
		/// </summary>
		private RecentFileModel()
		{
			ImageProcessingEvent = new AutoResetEvent(true);
			ReaderInitializationEvent = new AutoResetEvent(false);
			ThumbnailGeneratedEvent = new AutoResetEvent(false);

			DateCreated = DateTime.Now;
		}

		/// <summary>
		/// This can be run on any thread - the control which is using this data will need to do the invoke requirement, if any
		/// </summary>
		/// <returns>the generated thumbnail, or null if the file does not exist</returns>
		public ImageSource GenerateThumbnail()
		{
			// A cached thumbnail is returned without creating a reader.
			if (Thumbnail != null)
				return Thumbnail;

			if (string.IsNullOrEmpty(FileLocation) || !System.IO.File.Exists(FileLocation))
			{
				if (Thumbnail != null)
					Thumbnail = null;

				return null;
			}

			ImageProcessingEvent.WaitOne();

			Type FileReaderType = null;

			try
			{
				// Any load failure leaves the type null, so no reader is made and the current
				// Thumbnail (null) is returned.
				FileReaderType = Assembly.LoadFrom(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + FileReaderDllName).GetType("Processing.FileReader.Main.CLR.Reader", false, true);
			}
			catch
			{
				FileReaderType = null;
			}

			BaseReader Reader = null;

			try
			{
			if (FileReaderType != null)
			{
				// Builds an EventHandler bound to this instance's private callback and passes it,
				// with the path, to the reader's constructor.
				var OnReaderInitializationCompleteMethodInfo = GetType().GetMethod("OnReaderInitializationComplete", BindingFlags.Instance | BindingFlags.NonPublic, null,
					new[] { typeof(object), typeof(EventArgs) }, null);

				var Handler = Delegate.CreateDelegate(typeof(EventHandler), this, OnReaderInitializationCompleteMethodInfo);

				Reader = (BaseReader)Activator.CreateInstance(FileReaderType, new object[] { FileLocation, Handler });
			}

			if (Reader != null)
			{
				// WaitOne has no timeout, so this returns only once the reader raises its
				// initialization callback.
				ReaderInitializationEvent.WaitOne();

				// Subscribed before UpdateThumb so the thumbnail callback cannot be missed.
				Reader.OnThumbnailUpdated += OnThumbnailGenerationComplete;
				Reader.UpdateThumb(0);

				ThumbnailGeneratedEvent.WaitOne();

				Reader.Flush();
				Reader.OnInitialized -= OnReaderInitializationComplete;
				Reader.OnThumbnailUpdated -= OnThumbnailGenerationComplete;
				Reader.Dispose();
				// Cleared so the finally block does not dispose it a second time.
				Reader = null;
			}
			}
			finally
			{
				// Reached with a live reader only if an exception cut the block above short.
				if (Reader != null)
					Reader.Dispose();

				// Released whether or not a reader was created, so later callers are not blocked.
				ImageProcessingEvent.Set();
			}

			return Thumbnail;
		}

		public bool Equals(RecentFileModel other)
		{
			if (other == null)
				return false;

			return other.IsClip == IsClip
				&& other.DateCreated == DateCreated
				&& string.Compare(other.FileLocation, FileLocation, true) == 0
				&& string.Compare(other.FileName, FileName, true) == 0;
		}

		public override bool Equals(object obj)
		{
			bool ret = false;

			if (obj == null)
			{
				return ret;
			}

			// Only the exact type uses field equality; anything else falls back to base equality.
			if (obj.GetType() == typeof(RecentFileModel))
			{
				ret = Equals(obj as RecentFileModel);
			}
			else
			{
				ret = base.Equals(obj);
			}

			return ret;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		protected override void NotifyPropertyChanged(string propertyName)
		{
			base.NotifyPropertyChanged(propertyName);

			// A new location rewrites FileName, e.g. "C:\clips\a.mxf" gives "a.mxf", and null or
			// empty gives an empty name; the early return skips the dispatch below in this call.
			if (string.Compare(propertyName, "FileLocation", false) == 0)
			{
				if (!string.IsNullOrEmpty(FileLocation))
				{
					FileName = System.IO.Path.GetFileName(FileLocation);
					return;
				}

				FileName = string.Empty;
				return;
			}

			// FileNameChanged is invoked synchronously on the dispatcher at ApplicationIdle
			// priority, and only while the dispatcher is not shutting down.
			if (FileNameChanged != null && string.Compare(propertyName, "FileName", true) == 0 && Dispatcher != null && !Dispatcher.HasShutdownStarted)
				Dispatcher.Invoke(FileNameChanged, System.Windows.Threading.DispatcherPriority.ApplicationIdle, this, EventArgs.Empty);
		}

		public static RecentFileModel CreateModel(IRecentFile file)
		{
			// FileLocation is assigned before FileName, so the name derived from the location is
			// then replaced by the source's own FileName.
			return new RecentFileModel
			{
				DateCreated = file.DateCreated,
				FileLocation = file.FileLocation,
				FileName = file.FileName,
				IsClip = file.IsClip
			};
		}

		private void OnReaderInitializationComplete(object sender, EventArgs args)
		{
			ReaderInitializationEvent.Set();
		}

		private void OnThumbnailGenerationComplete(object sender, BitmapUpdatedEventArgs args)
		{
			double DPI = 96;// fixed too 96 dpi for convientience
			System.Windows.Media.PixelFormat Format = PixelFormats.Bgra32;
			BitmapPalette Palette = BitmapPalettes.WebPaletteTransparent;

			// The buffer length is stride times height, e.g. stride 640 and height 90 give 57600
			// bytes of BGRA32 pixels at 96 DPI.
			Thumbnail = BitmapSource.Create(args.Xres, args.Yres, DPI, DPI, Format, Palette, args.ImageData, args.Stride * args.Yres, args.Stride);
			// Freezing lets the bitmap be read on threads other than the reader callback thread
			// that created it.
			Thumbnail.Freeze();

			// Releases the GenerateThumbnail call waiting on this event.
			ThumbnailGeneratedEvent.Set();
		}
	}
}
