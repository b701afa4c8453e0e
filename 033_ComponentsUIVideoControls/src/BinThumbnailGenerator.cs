using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Collections.Concurrent;
using Framework.UI;
using Components.UI.Controls;
using Processing.Text.CLR;
using System.Xml.Linq;
using System.Collections.Generic;

namespace Components.UI.VideoControls
{
	/// <summary>
	/// Dedicated singleton thread runner used to provide thumbnails to live BinDataItems
	/// after they are displayed.  Gathering thumbnails prior to display has failed due to
	/// IO performance issues, even with a dedicated thread.
	/// NOTE: Changes to these items related to threading, timing, images, etc, must be
	/// performed with extreme care as any change is likely to have multiple impacts.
	/// </summary>
	public class BinThumbnailGenerator
	{
		/// <summary>
		/// The cache holds at most 100 thumbnails; the oldest added key is removed
		/// when full.
		/// </summary>
		private const int MAX_IMAGE_CACHE = 100;
		/// <summary>
		/// Thumbnails are requested at 210 by 118 pixels, about 16:9.
		/// </summary>
		private const int ICON_X_RES = 210;
		private const int ICON_Y_RES = 118;

		//
		// Singleton functions
		//
		private static BinThumbnailGenerator m_instance = null;
		private static object m_InstanceCreationLock = new object();

		public static BinThumbnailGenerator Instance
		{
			get
			{
				if (m_instance == null)
				{
					// Double-checked locking so only one generator, and so only one worker thread,
					// is created.
					lock (m_InstanceCreationLock)
					{
						if (m_instance == null)
						{
							m_instance = new BinThumbnailGenerator();
						}
					}
				}
				return m_instance;
			}
		}

		bool exit;

		//
		// Constructor sets exit in exiting message
		// and thread creation
		//
		private BinThumbnailGenerator()
		{
			// Subscribing to Exit is moved to the UI thread, as the first use of Instance may come
			// from another thread.
			NetUtilities.BeginInvokeIfNecessary(() =>
			{
				Application.Current.Exit += (d, e) =>
				{
					exit = true;
				};
			});
			// Background thread so a worker blocked in Take does not keep the process alive after
			// exit.
			new System.Threading.Thread(Thread) { IsBackground = true, Name = "UI:BinThumbnailGeneratorThread" }.Start();
		}

		private BlockingCollection<IBinDataItem> _binDataItems = new BlockingCollection<IBinDataItem>();

		/// <summary>
		/// Static and used only from the worker thread, so a plain Dictionary needs no lock here.
		/// </summary>
		static Dictionary<string, ImageSource> _cachedImages = new Dictionary<string, ImageSource>();
		static List<string> _cacheOrder = new List<string>();

		//
		// Main thread loop
		//
		void Thread(object state)
		{
			//While we are not exiting
			while (!exit)
			{
				try
				{
					IBinDataItem dataItem;
					//try to take a dataitem off of the active items for
					//this bin control
					//This will block until there is a new data item
					dataItem = _binDataItems.Take();

					// The marker value "fade" gets the stock default thumbnail instead of a file
					// lookup.
					if (dataItem.ThumbnailFile == "fade")
					{
						NetUtilities.InvokeIfNecessary(() =>
						{
							// IconImageSource is set on the UI thread since bound items are read
							// there.
							dataItem.IconImageSource = Onyx_Preset.DefaultThumbnailSource;
						});
					}
					else
					{
						WindowsThumbnail(dataItem);
					}
				}
				catch (OperationCanceledException)
				{
					// Stops further adds once taking is cancelled, letting the loop end.
					_binDataItems.CompleteAdding();//causes adding to throw OperationCancelledException
					break;
				}
				catch
				{
				}
			}
		}

		//
		// Non UI thread gathering the actual thumbnails
		//
		static bool WindowsThumbnail(IBinDataItem dataItem)
		{
			//return false if there is no thumbnail from
			//the bin data item
			if (string.IsNullOrEmpty(dataItem.ThumbnailFile))
			{
				return false;
			}
			ImageSource image = null;
            // Exact type checks, so subclasses of FBBinDataItem or CgState take the generic file
            // path.
            if (dataItem.GetType() == typeof(FBBinDataItem))
            {
                FBBinDataItem fbDataItem = dataItem as FBBinDataItem;               
                if (fbDataItem != null)
                {
                    if (fbDataItem.IsTitle && fbDataItem.ExtraData != null)
                    {
                        image = PageEditor.RenderLnkXml(new XElement("lnkxml", new XAttribute("filename", fbDataItem.Filename ?? string.Empty), fbDataItem.ExtraData).ToString(), ICON_X_RES, ICON_Y_RES);
                        // Frozen so the image, built on this worker thread, can be used from the
                        // UI thread.
                        if (image != null)
                            image.Freeze();
                    }
                }
            }
            else if (dataItem.GetType() == typeof(VideoControls.CG.CgState))
            {
                VideoControls.CG.CgState cgDataItem = dataItem as VideoControls.CG.CgState;
                if (cgDataItem == null)
                    return false;

                if (!cgDataItem.HasClear)
                {
                    // A CG item with no clear shows no icon and skips file thumbnail lookup.
                    dataItem.IconImageSource = null;
                    return true;
                }
            }

			// If this image is cached grab it out.
			if (dataItem.CacheThumbnails && image == null && _cachedImages.ContainsKey(dataItem.ThumbnailFile))
			{
				image = _cachedImages[dataItem.ThumbnailFile];
			}
			if (image == null)
			{				
				image = ThumbnailGenerator.GenerateThumbnail(dataItem.ThumbnailFile, ICON_X_RES, ICON_Y_RES, 
                    false, SIIGBF.SIIGBF_RESIZETOFIT);
			}

			if (image != null)
			{
				if (dataItem.CacheThumbnails)
				{
					// Removing before re-adding moves a refreshed key to the end so it is evicted
					// later.
					if (_cachedImages.Keys.Contains(dataItem.ThumbnailFile))
					{
						_cachedImages.Remove(dataItem.ThumbnailFile);
						_cacheOrder.Remove(dataItem.ThumbnailFile);
					}
					_cachedImages.Add(dataItem.ThumbnailFile, image);
					_cacheOrder.Add(dataItem.ThumbnailFile);

					while (_cachedImages.Count > MAX_IMAGE_CACHE)
					{
						_cachedImages.Remove(_cacheOrder[0]);
						_cacheOrder.RemoveAt(0);
					}
				}
				dataItem.IconImageSource = image;
				// Freezing is required for a worker-thread image to be usable from the UI thread.
				dataItem.IconImageSource.Freeze();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Attempt to add the StateBase to the collection of dataItems being watched
		/// by the thumbnail generator
		/// </summary>
		/// <param name="dataItem"></param>
		/// <returns></returns>
		public bool Add(IBinDataItem dataItem)
		{
			//simple argument check
			if (dataItem == null || String.IsNullOrEmpty(dataItem.ThumbnailFile))
			{
				// Items with no thumbnail file are rejected before queueing since the worker could
				// not render them.
				return false;
			}

			try
			{
				//don't add if we already have the item waiting
				if(!_binDataItems.Contains(dataItem))
					_binDataItems.Add(dataItem);
			}
			catch(OperationCanceledException)
			{
				//if we are trying to add items to a BlockingCollection
				//that is closed for adding, we get an OperationCanceledException
				_binDataItems.CompleteAdding();
				return false;
			}
			catch
			{
				return false;
			}
			return true;
		}
	}
}
