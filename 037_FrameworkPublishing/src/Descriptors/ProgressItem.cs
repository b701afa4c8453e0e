/*
 * Holds the progress of one item (machine, state and per-account progress) and converts it to and
 * from a progress_item XML element. Each property keeps its value in a private field that is read
 * and written under SyncContext. After the lock is released, it raises a change notification when
 * the value changed or ForceNotifications is set. Reload fills an existing instance from XML and
 * falls back to the earlier values if an exception escapes. Serialize writes the element that
 * Reload reads, and GetCompleteProgress blends TranscodingProgress with the account progresses
 * into one figure.
 */
namespace Framework.Publishing.Descriptors
{
  using System;
  using System.Globalization;
  using System.Xml.Linq;
  using System.Linq;
  using System.Collections.ObjectModel;

  public sealed class ProgressItem : BaseNotifier
  {
    /// <summary>
    /// Backing fields, reached through the properties below, which only touch them inside lock
    /// (SyncContext).
    /// </summary>
    private Guid _ID = Guid.Empty;
    private String _MachineName = String.Empty;
    private Double _Progress = 0;
    private Double _TranscodingProgress = 0;
    private ProcessingState _State = ProcessingState.Waiting;
    private ObservableCollection<AccountInfo> _Accounts;

    /// <summary>
    /// Gets or sets the ID of the progress item.
    /// </summary>
    public Guid ID
    {
      // The value is copied out under the lock so the read cannot overlap a write from another
      // thread, and the caller receives it after the lock is released.
      get
      {
        Guid result = Guid.Empty;
        lock (SyncContext)
        {
          result = _ID;
        }

        return result;
      }
      // The old value is read through the getter before the lock is taken, and the comparison uses
      // a fresh read; NotifyPropertyChanged runs outside the lock, so handlers execute without it
      // held.
      set
      {
        var old = ID;
        lock (SyncContext)
        {
          _ID = value;
        }

        if (ForceNotifications || ID != old)
        {
          NotifyPropertyChanged("ID");
        }
      }
    }

    public String MachineName
    {
      get
      {
        String result = String.Empty;
        lock (SyncContext)
        {
          result = _MachineName;
        }

        return result;
      }
      set
      {
        var old = MachineName;
        lock (SyncContext)
        {
          _MachineName = value;
        }

        if (ForceNotifications || MachineName != old)
        {
          NotifyPropertyChanged("MachineName");
        }
      }
    }

    public Double Progress
    {
      get
      {
        Double result = 0d;
        lock (SyncContext)
        {
          result = _Progress;
        }

        return result;
      }
      set
      {
        var old = Progress;
        lock (SyncContext)
        {
          _Progress = value;
        }

        if (ForceNotifications || Progress != old)
        {
          NotifyPropertyChanged("Progress");
        }
      }
    }

    public Double TranscodingProgress
    {
      get
      {
        Double result = 0d;
        lock (SyncContext)
        {
          result = _TranscodingProgress;
        }

        return result;
      }
      set
      {
        var old = TranscodingProgress;
        lock (SyncContext)
        {
          _TranscodingProgress = value;
        }

        if (ForceNotifications || TranscodingProgress != old)
        {
          NotifyPropertyChanged("TranscodingProgress");
        }
      }
    }

    public ProcessingState State
    {
      get
      {
        var result = ProcessingState.Waiting;
        lock (SyncContext)
        {
          result = _State;
        }

        return result;
      }
      set
      {
        var old = State;
        lock (SyncContext)
        {
          _State = value;
        }

        if (ForceNotifications || State != old)
        {
          NotifyPropertyChanged("State");
        }
      }
    }

    public ObservableCollection<AccountInfo> Accounts
    {
      get
      {
        ObservableCollection<AccountInfo> result = null;
        lock (SyncContext)
        {
          result = _Accounts;
        }

        return result;
      }
      // Private, so only the constructor and the rollback in Reload replace the collection;
      // everything else changes its contents.
      private set
      {
        var old = Accounts;
        lock (SyncContext)
        {
          _Accounts = value;
        }

        if (ForceNotifications || Accounts != old)
        {
          NotifyPropertyChanged("Accounts");
        }
      }
    }

    /// <summary>
    /// Gets or sets any associated element data for this progress item.
    /// </summary>
    public Object Tag { get; set; }

    /// <summary>
    /// Initializes a new <see cref="ProgressItem"/> object.
    /// </summary>
    public ProgressItem()
    {
      // Each new item gets a fresh random ID, so Compare reports two default-constructed items as
      // different.
      this.ID = Guid.NewGuid();
      this.MachineName = String.Empty;
      this.Progress = 0;
      this.State = ProcessingState.Waiting;
      this.Accounts = new ObservableCollection<AccountInfo>();
    }

    /// <summary>
    /// Returns true when the given item differs from this one in ID, MachineName, Progress or
    /// State, and false when all four match or item is null; TranscodingProgress and Accounts are
    /// not compared.
    /// </summary>
    public Boolean Compare(ProgressItem item)
    {
      Boolean result = false;
      if (item == null)
      {
        return result;
      }

      if (item.ID != this.ID)
        result = true;

      if (item.MachineName != this.MachineName)
        result = true;

      if (item.Progress != this.Progress)
        result = true;

      if (item.State != this.State)
        result = true;

      return result;
    }

    public Boolean Reload(XElement element)
    {
      Boolean result = false;
      // Only an element whose local name is progress_item is accepted, whatever its namespace;
      // anything else returns false without touching the item.
      if (element == null || element.Name.LocalName != "progress_item")
      {
        return result;
      }

      // Current values are captured so the catch block can put them back if something throws
      // part-way through.
      Guid id = this.ID;
      String machineName = this.MachineName;
      Double progress = this.Progress;
      ProcessingState state = this.State;
      ObservableCollection<AccountInfo> accounts = this.Accounts;

      try
      {
        var accountNodes = element.Elements("account");
        // Each attribute is optional: a missing or unparsable value leaves the current property as
        // it is, so a partial element only updates what it carries.
        if (element.Attribute("id") != null)
        {
          Guid itemId = Guid.Empty;
          if (Guid.TryParse(element.Attribute("id").Value, out itemId))
          {
            this.ID = itemId;
          }
        }

        if (element.Attribute("machine") != null)
        {
          this.MachineName = element.Attribute("machine").Value;
        }

        if (element.Attribute("progress") != null)
        {
          Double temp = 0.0;
          // Parsed with the invariant culture to match Serialize, which writes the value through
          // XAttribute, which always uses invariant formatting.
          if (Double.TryParse(element.Attribute("progress").Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out temp))
          {
            this.Progress = temp;
          }
        }

        if (element.Attribute("state") != null)
        {
          ProcessingState procState = ProcessingState.Waiting;
          if (Enum.TryParse<ProcessingState>(element.Attribute("state").Value, out procState))
          {
            this.State = procState;
          }
        }

        // Work through the accounts
        this.Accounts.Clear();
        // The list has already been cleared at this point, so an element without account children
        // leaves Accounts empty.
        if (accountNodes != null && accountNodes.Count() > 0)
        {
          foreach (XElement item in accountNodes)
          {
            AccountInfo account = new AccountInfo();

            // Get the ID
            if (item.Attribute("id") != null)
            {
              Guid accountId = Guid.Empty;
              if (Guid.TryParse(item.Attribute("id").Value, out accountId))
              {
                account.ID = accountId;
              }
            }

            if (item.Attribute("progress") != null)
            {
              Double temp = 0.0;
              if (Double.TryParse(item.Attribute("progress").Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out temp))
              {
                account.Progress = temp;
              }
            }

            if (item.Attribute("state") != null)
            {
              ProcessingState procState = ProcessingState.Waiting;
              if (Enum.TryParse<ProcessingState>(item.Attribute("state").Value, out procState))
              {
                account.State = procState;
              }
            }

            // RenderPreset is only read while the new account has no SelectedEncoding.
            if (item.HasAttribute("medialocation"))
            {
              account.RemoteMediaLocation = item.GetValueFromAttribute<String>("medialocation");
            }

            // pull the RenderPreset
            if (item.HasElement("RenderPreset") && account.SelectedEncoding == null)
            {
              account.SelectedEncoding = RenderPreset.Create(item.Element("RenderPreset"));
            }

            this.Accounts.Add(account);
          }
        }

        // Reached only if nothing above threw; an unparsable attribute on its own does not make
        // Reload return false.
        result = true;
      }
      catch
      {
        // The rollback goes through the property setters, so listeners see the restored values as
        // ordinary change notifications.
        this.ID = id;
        this.MachineName = machineName;
        this.Progress = progress;
        this.State = state;
        this.Accounts = accounts;

        result = false;
      }

      return result;
    }

    public String Serialize(SaveOptions options)
    {
      return Serialize().ToString(options);
    }

    public XElement Serialize()
    {
      XElement result = null;
      // The id is always written, but machine is left out when empty, and Reload then keeps
      // whatever name the target already has.
      result = new XElement("progress_item", new XAttribute("id", this.ID.ToString()));

      if (!String.IsNullOrEmpty(this.MachineName))
      {
        result.Add(new XAttribute("machine", this.MachineName));
      }
      result.Add(new XAttribute("progress", this.Progress));
      // State is written by its enum name, the form Enum.TryParse reads back in Reload.
      result.Add(new XAttribute("state", Enum.GetName(typeof(ProcessingState), this.State)));

      // Each account is written with id, progress and state, and with medialocation only when that
      // is not empty.
      foreach (var item in this.Accounts)
      {
        XElement account = new XElement("account",
          new XAttribute("id", item.ID.ToString()),
          new XAttribute("progress", item.Progress),
          new XAttribute("state", Enum.GetName(typeof(ProcessingState), item.State)));

        if (!String.IsNullOrEmpty(item.RemoteMediaLocation))
        {
          account.Add(new XAttribute("medialocation", item.RemoteMediaLocation));
        }

        result.Add(account);
      }

      return result;
    }

    /// <summary>
    /// Averages the transcoding step with one step per account, all weighted equally. For example,
    /// TranscodingProgress 0.9 with accounts at 0.3 and 0.6 gives (0.9 + 0.3 + 0.6) / 3 = 0.6. The
    /// divisor is at least 1, so with no accounts the result is TranscodingProgress itself.
    /// </summary>
    public Double GetCompleteProgress()
    {
      Int32 totalStepCount = 1 + this.Accounts.Count;

      Double progress = this.TranscodingProgress;
      foreach (var acc in this.Accounts)
      {
        progress += acc.Progress;
      }
      progress /= (Single)totalStepCount;

      return progress;
    }

    /// <summary>
    /// item is always set to a new instance, even when Reload returns false, so callers must check
    /// the return value before using its contents.
    /// </summary>
    public static Boolean TryLoad(XElement element, out ProgressItem item)
    {
      item = new ProgressItem();
      return item.Reload(element);
    }
  }
}
