/*
 * Holds static state for plugin updates: three flags read and written under one shared lock, an
 * ignore-updates switch, a last-update time, and three lists of PublishingItem descriptors. The
 * lists are created once in the static constructor, so they are never null. Initialize and
 * CheckForUpdates return early while their busy flags are set. UpdatePluginByID and
 * UpdateDependencies return false.
 */
using Framework.Publishing.Descriptors;
using System;
using System.Collections.Generic;

namespace Framework.Publishing
{
	public static class UpdatingService
	{
		#region Members
		private static object SyncObject = new object();

		private static bool _IsInitialized = false;
		public static bool IsInitialized
		{
			get
			{
				bool isInitialized = false;
				lock (SyncObject)
				{
					isInitialized = _IsInitialized;
				}

				return isInitialized;
			}
			private set
			{
				lock (SyncObject)
				{
					_IsInitialized = value;
				}
			}
		}

		private static bool _IsInitializing = false;
		public static bool IsInitializing
		{
			get
			{
				bool isInitializing = false;
				lock (SyncObject)
				{
					isInitializing = _IsInitializing;
				}

				return isInitializing;
			}
			private set
			{
				lock (SyncObject)
				{
					_IsInitializing = value;
				}
			}
		}

		private static bool _IsUpdating = false;
		public static bool IsUpdating
		{
			get
			{
				bool isUpdating = false;
				lock (SyncObject)
				{
					isUpdating = _IsUpdating;
				}

				return isUpdating;
			}
			private set
			{
				lock (SyncObject)
				{
					_IsUpdating = value;
				}
			}
		}

		/// <summary>
		/// Inverse view of IgnoreUpdates: setting AllowAutoUpdates to false sets IgnoreUpdates to
		/// true, and the other way round.
		/// </summary>
		public static bool AllowAutoUpdates
		{
			get
			{
				return !IgnoreUpdates;
			}
			set
			{
				IgnoreUpdates = !value;
			}
		}//eom

		public static bool IgnoreUpdates
		{
			get;
			set;
		}//eom

		/// <summary>
		/// Has a private setter and is not assigned in this class, so it keeps DateTime.MinValue.
		/// </summary>
		public static DateTime LastUpdate
		{
			get;
			private set;
		}//eom

		public static List<PublishingItem> Dependencies
		{
			get;
			private set;
		}//eom

		public static List<PublishingItem> CurrentCollection
		{
			get;
			private set;
		}//eom

		public static List<PublishingItem> PluginCollection
		{
			get;
			private set;
		}//eom
		#endregion

		#region Constructor
		static UpdatingService()
		{
			CurrentCollection = new List<PublishingItem>();
			PluginCollection = new List<PublishingItem>();
			Dependencies = new List<PublishingItem>();
		}//eom
		#endregion

		#region Methods
		/// <summary>
		/// Returns immediately when already initialized or initializing. IsInitialized and
		/// IsInitializing are not changed by this method.
		/// </summary>
		public static void Initialize()
		{
			if (IsInitialized)
			{
				return;
			}
			else if (IsInitializing)
			{
				return;
			}
		}//eom

		/// <summary>
		/// Returns immediately while IsUpdating is set. IsUpdating is not changed by this method.
		/// </summary>
		public static void CheckForUpdates()
		{
			if (IsUpdating)
				return;
		}//eom

		/// <summary>
		/// Returns false for every id.
		/// </summary>
		public static bool UpdatePluginByID(Guid id)
		{
			return false;
		}//eom

		private static bool UpdateDependencies()
		{
			return false;
		}//eom

		private static void UpdateAllPlugins()
		{

		}//eom
		#endregion
	}
}
