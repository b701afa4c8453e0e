/*
 * Describes one file queued for import: its source and export paths, progress, processing state
 * and an ID. Every ID an instance receives is registered in one static list that all instances
 * share, so new or loaded IDs can be checked against IDs already taken. State changes raise
 * property notifications. Reaching Complete also raises Completed on the dispatcher thread. Items
 * round-trip through an <import_item> element: Serialize writes it, and Create or Reload reads it
 * back.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Framework.Publishing.Descriptors
{
	public sealed class ImportItem : BaseNotifier
	{
		#region Members
		private Guid _ID;
		private ProcessingState _State;
		
		/// <summary>
		/// Static, so it is shared by every ImportItem. It holds every ID handed out by
		/// CreateUniqueID or accepted by SetID.
		/// </summary>
		private static List<Guid> _UniqueIdentifiers = new List<Guid>();

		public event EventHandler Completed;
		#endregion

		#region Constructor
		static ImportItem()
		{
		}//eom

		/// <summary>
		/// Used only by Create. _ID stays Guid.Empty until Reload or Create assigns one.
		/// </summary>
		private ImportItem()
		{
		}//eom

		public ImportItem(string fileLocation, string exportLocation)
		{
			FileLocation = fileLocation;
			ExportLocation = exportLocation;
			Progress = 0.0;
			State = ProcessingState.Waiting;

			// Registers the new ID in the shared list, so no later item can be given it.
			_ID = CreateUniqueID();
		}//eom
		#endregion

		#region Properties
		public Guid ID
		{
			get
			{
				Guid id = default(Guid);
				lock (SyncContext)
				{
					id = _ID;
				}

				return id;
			}
			set
			{
				// Goes through SetID rather than assigning _ID, so the shared list stays in step
				// and duplicates are replaced.
				SetID(value);
			}
		}//eop

		public string FileLocation
		{
			get;
			set;
		}//eop

		public string ExportLocation
		{
			get;
			set;
		}//eop

		public double Progress
		{
			get;
			set;
		}//eop

		public ProcessingState State
		{
			get
			{
				ProcessingState state = ProcessingState.Waiting;
				lock (SyncContext)
				{
					state = _State;
				}

				return state;
			}
			set
			{
				// The old value is read before storing, so a change can be detected.
				// ForceNotifications makes the notification fire even when the value is unchanged.
				ProcessingState state = State;
				lock (SyncContext)
				{
					_State = value;
				}

				if (ForceNotifications || State != state)
				{
					NotifyPropertyChanged("State");

					if (Completed != null && State == ProcessingState.Complete)
					{
						// On the dispatcher thread, handlers run synchronously and the return
						// skips the queued call. On any other thread, BeginInvoke queues them to
						// the dispatcher instead.
						if (Dispatcher.CheckAccess())
						{
							Completed(this, EventArgs.Empty);
							return;
						}

						Dispatcher.BeginInvoke(Completed, this, EventArgs.Empty);
					}
				}
			}
		}//eop
		#endregion

		#region Methods
		public void Reload(XElement element)
		{
			if (element == null)
				return;

			if (element.Name.LocalName != "import_item")
				return;

			// Snapshot of every property, so a parse failure part-way through leaves the item as
			// it was.
			Guid currID = ID;
			string currFileLocation = FileLocation;
			string currExportLocation = ExportLocation;
			double currProgress = Progress;
			ProcessingState currState = State;

			try
			{
				if (element.HasAttribute("id"))
				{
					ID = element.GetValueFromAttribute<Guid>("id");
				}

				if (element.HasAttribute("location"))
				{
					FileLocation = element.GetValueFromAttribute<string>("location");
				}

				if (element.HasAttribute("export"))
				{
					ExportLocation = element.GetValueFromAttribute<string>("export");
				}

				if (element.HasAttribute("progress"))
				{
					Progress = element.GetValueFromAttribute<double>("progress");
				}

				if (element.HasAttribute("state"))
				{
					State = element.GetValueFromAttribute<ProcessingState>("state");
				}
			}
			catch
			{
				lock (SyncContext)
				{
					// _ID is restored directly, bypassing SetID, so restoring does not register or
					// release anything in the shared list.
					_ID = currID;
				}

				FileLocation = currFileLocation;
				ExportLocation = currExportLocation;
				Progress = currProgress;
				State = currState;
			}
		}//eom

		public string Serialize(SaveOptions options)
		{
			return Serialize().ToString(options);
		}//eom

		public XElement Serialize()
		{
			XElement element = new XElement("import_item");
			// Without a FileLocation the element is written bare, with no id or state. Create then
			// gives such an element a fresh ID.
			if (!string.IsNullOrEmpty(FileLocation))
			{
				element.Add(new XAttribute("id", ID.ToString()));
				element.Add(new XAttribute("location", FileLocation));

				if (!string.IsNullOrEmpty(ExportLocation))
				{
					element.Add(new XAttribute("export", ExportLocation));
				}

				// Progress 0.0 is not written, and Reload leaves Progress unchanged when the
				// attribute is absent.
				if (Progress > 0.0)
				{
					element.Add(new XAttribute("progress", Progress));
				}

				element.Add(new XAttribute("state", Enum.GetName(typeof(ProcessingState), State)));
			}

			return element;
		}//eom

		public static ImportItem Create(XElement element)
		{
			ImportItem result = null;

			if (element == null)
				return result;

			if (element.Name.LocalName != "import_item")
				return result;

			result = new ImportItem();
			result.Reload(element);

			// An element with no id attribute leaves ID at Guid.Empty, so a fresh registered ID is
			// assigned here.
			if (result.ID == default(Guid))
			{
				result._ID = result.CreateUniqueID();
			}

			return result;
		}//eom

		/// <summary>
		/// Releases the old ID from the shared list and registers the new one. If value is already
		/// registered by another item, a freshly generated ID is stored instead of value.
		/// </summary>
		private void SetID(Guid value)
		{
			Guid currID = ID;
			// Computed before the old ID is released. Setting the ID an item already holds skips
			// the lookup and leaves the list unchanged, but still notifies.
			bool uniqueContains = currID != value && _UniqueIdentifiers.Contains(value);

			lock (SyncContext)
			{
				if (currID != value)
				{
					_UniqueIdentifiers.Remove(currID);
				}
			}

			if (uniqueContains)
			{
				Guid newID = CreateUniqueID();

				lock (SyncContext)
				{
					_ID = newID;
				}
			}
			else
			{
				_ID = value;
				lock (SyncContext)
				{
					if (currID != value)
						_UniqueIdentifiers.Add(value);
				}
			}

			NotifyPropertyChanged("ID");
		}//eom
		#endregion

		#region Unique IDs
		private Guid CreateUniqueID()
		{
			Guid unique = Guid.NewGuid();
			// Loops until the GUID is absent from the shared list, then registers it, so the
			// returned ID is never one the list already holds.
			while (_UniqueIdentifiers.Contains(unique))
			{
				unique = Guid.NewGuid();
			}

			lock (SyncContext)
			{
				_UniqueIdentifiers.Add(unique);
			}

			return unique;
		}//eom
		#endregion
	}
}
