/*
 * Represents one entry of the publishing queue: title and comment with undo, selection and editing
 * flags, processing state, media information and the accounts it may be published to. Most
 * properties guard their field with SyncContext and notify outside the lock when the value changes
 * or ForceNotifications is set. Reload rebuilds the item from a queue_item element, keeping saved
 * accounts that AccountManager still knows and adding other known accounts that fit the media
 * type. Serialize writes that element back. Changes to the account list rewire handlers so that
 * account selection changes surface as SelectionsChanged.
 */
namespace Framework.Publishing.Descriptors
{
  using System;
  using System.Collections.Specialized;
  using System.ComponentModel;
  using System.Linq;
  using System.Xml.Linq;
  using System.Collections.ObjectModel;
  using Framework.Publishing.Services.YouTubeService;

  /// <summary>
  /// Signature of SelectionsChanged; item is the account whose IsSelected changed, or null when the
  /// sender was not an AccountInfo.
  /// </summary>
  public delegate void SelectionChangedEvent(object sender, AccountInfo item);

  public sealed class QueueItem : BaseNotifier
  {
    #region Events
    /// <summary>
    /// Raised from OnAccountPropertyChanged each time an account in Accounts reports an IsSelected
    /// change.
    /// </summary>
    public event SelectionChangedEvent SelectionsChanged;

    /// <summary>
    /// Raised by TriggerIntialized, always on the Dispatcher's thread.
    /// </summary>
    public event EventHandler Initialized;

    /// <summary>
    /// Raised by TriggerFinalizeInputText on the calling thread with null event arguments.
    /// </summary>
    public event EventHandler FinalizeInputText;
    #endregion
    #region Members
    private Guid _ID = Guid.Empty;
    private String _Title = String.Empty;
    private String _Comment = String.Empty;
    /// <summary>
    /// _OldTitle and _OldComment hold the text as it was when editing began, for UndoTitleChanges
    /// and UndoCommentChanges.
    /// </summary>
    private String _OldTitle = String.Empty;
    private String _OldComment = String.Empty;
    private Boolean _IsTitleSelected = false;
    private Boolean _IsTitleEditing = false;
    private Boolean _IsCommentSelected = false;
    private Boolean _IsCommentEditing = false;
    private Boolean _IsPublishing = false;
    private Boolean _IsRecording = false;
    private Boolean _IsQueued = false;
    private Boolean _IsSelected = false;
    private Boolean _HasAccountError = false;
    private Boolean _EnableParallelProcessing;
    private Boolean _IsTopbarVisible = false;
    private Boolean _IsBottombarVisible = false;
    private Double _Progress = 0;
    private ProcessingState _ProcessingState = ProcessingState.Waiting;
    private MediaInfo _MediaInfo = null;
    private ObservableCollection<AccountInfo> _Accounts;
    #endregion

    /// <summary>
    /// Unlike the other flags, this is a plain auto-property: it takes no lock and raises no
    /// notification.
    /// </summary>
    public Boolean IsInitialized { get; set; }

    /// <summary>
    /// Gets or sets the ID of the queue item.
    /// </summary>
    public Guid ID
    {
      get
      {
        Guid result = Guid.Empty;
        lock (SyncContext)
        {
          result = _ID;
        }

        return result;
      }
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

    public Boolean IsSelected
    {
      get
      {
        Boolean result = false;
        lock (SyncContext)
        {
          result = _IsSelected;
        }

        return result;
      }
      set
      {
        Boolean old = IsSelected;
        lock (SyncContext)
        {
          _IsSelected = value;
        }

        if (ForceNotifications || IsSelected != old)
        {
          NotifyPropertyChanged("IsSelected");
        }
      }
    }

    public Boolean IsTitleEditing
    {
      get
      {
        Boolean result = false;
        lock (SyncContext)
        {
          result = _IsTitleEditing;
        }

        return result;
      }
      set
      {
        Boolean old = IsTitleEditing;
        lock (SyncContext)
        {
          _IsTitleEditing = value;
        }

        if (ForceNotifications || IsTitleEditing != old)
        {
          NotifyPropertyChanged("IsTitleEditing");

          // The snapshot is taken only when editing switches on, or when ForceNotifications is
          // set. Setting true twice without ForceNotifications keeps the first snapshot, so undo
          // returns to the title from before the editing session.
          if (IsTitleEditing)
            _OldTitle = this.Title;
        }
      }
    }

    public Boolean IsTitleSelected
    {
      get
      {
        Boolean result = false;
        lock (SyncContext)
        {
          result = _IsTitleSelected;
        }

        return result;
      }
      set
      {
        var old = IsTitleSelected;
        lock (SyncContext)
        {
          _IsTitleSelected = value;
        }

        if (ForceNotifications || IsTitleSelected != old)
        {
          NotifyPropertyChanged("IsTitleSelected");
        }
      }
    }

    public Boolean IsCommentEditing
    {
      get
      {
        Boolean result = false;
        lock (SyncContext)
        {
          result = _IsCommentEditing;
        }

        return result;
      }
      set
      {
        var old = IsCommentEditing;
        lock (SyncContext)
        {
          _IsCommentEditing = value;
        }

        if (ForceNotifications || IsCommentEditing != old)
        {
          NotifyPropertyChanged("IsCommentEditing");

          // The same snapshot rule as IsTitleEditing, applied to Comment for UndoCommentChanges.
          if (IsCommentEditing)
            _OldComment = this.Comment;
        }
      }
    }

    public Boolean IsCommentSelected
    {
      get
      {
        Boolean result = false;
        lock (SyncContext)
        {
          result = _IsCommentSelected;
        }

        return result;
      }
      set
      {
        var old = IsCommentSelected;
        lock (SyncContext)
        {
          _IsCommentSelected = value;
        }

        if (ForceNotifications || IsCommentSelected != old)
        {
          NotifyPropertyChanged("IsCommentSelected");
        }
      }
    }

    public Boolean IsQueued
    {
      get
      {
        Boolean result = false;
        lock (SyncContext)
        {
          result = _IsQueued;
        }

        return result;
      }
      // Queuing an item that has account errors does not queue it. The setter clears HasError on
      // each account and clears HasAccountError. It then sets State back to Configured, calls
      // PublishingServices.UpdateErrorState and returns with _IsQueued unchanged. A second
      // assignment of true, made after the errors are cleared, then queues the item.
      set
      {
        var access = IsQueued;

        if (HasAccountError && value)
        {
          foreach (var item in Accounts)
          {
            item.HasError = false;
          }

          HasAccountError = false;

          State = ProcessingState.Configured;
          PublishingServices.UpdateErrorState();
          return;
        }

        lock (SyncContext)
        {
          _IsQueued = value;
        }

        // Besides the item's own notification, a change of the queued flag also calls
        // AccountManager.TriggerAccountsPropertyChanged.
        if (ForceNotifications || IsQueued != access)
        {
          NotifyPropertyChanged("IsQueued");

          AccountManager.TriggerAccountsPropertyChanged();
        }
      }
    }

    public Boolean IsRecording
    {
      get
      {
        Boolean result = false;
        lock (SyncContext)
        {
          result = _IsRecording;
        }

        return result;
      }
      set
      {
        var old = IsRecording;
        lock (SyncContext)
        {
          _IsRecording = value;
        }

        if (ForceNotifications || IsRecording != old)
        {
          NotifyPropertyChanged("IsRecording");
        }
      }
    }

    public Boolean IsPublishing
    {
      get
      {
        Boolean result = false;
        lock (SyncContext)
        {
          result = _IsPublishing;
        }

        return result;
      }
      set
      {
        var old = IsPublishing;
        lock (SyncContext)
        {
          _IsPublishing = value;
        }

        if (ForceNotifications || IsPublishing != old)
        {
          NotifyPropertyChanged("IsPublishing");
        }
      }
    }

    public Boolean IsTopbarVisible
    {
      get
      {
        Boolean result = false;
        lock (SyncContext)
        {
          result = _IsTopbarVisible;
        }

        return result;
      }
      set
      {
        var old = IsTopbarVisible;
        lock (SyncContext)
        {
          _IsTopbarVisible = value;
        }

        if (ForceNotifications || IsTopbarVisible != old)
        {
          NotifyPropertyChanged("IsTopbarVisible");
        }
      }
    }

    public Boolean IsBottombarVisible
    {
      get
      {
        Boolean result = false;
        lock (SyncContext)
        {
          result = _IsBottombarVisible;
        }

        return result;
      }
      set
      {
        var old = IsBottombarVisible;
        lock (SyncContext)
        {
          _IsBottombarVisible = value;
        }

        if (ForceNotifications || IsBottombarVisible != old)
        {
          NotifyPropertyChanged("IsBottombarVisible");
        }
      }
    }

    public Boolean HasAccountError
    {
      get
      {
        Boolean result = false;
        lock (SyncContext)
        {
          result = _HasAccountError;
        }

        return result;
      }
      set
      {
        var old = HasAccountError;
        lock (SyncContext)
        {
          _HasAccountError = value;
        }

        if (ForceNotifications || HasAccountError != old)
        {
          NotifyPropertyChanged("HasAccountError");
        }
      }
    }

    public Boolean EnableParallelProcessing
    {
      get
      {
        Boolean result = false;
        lock (SyncContext)
        {
          result = _EnableParallelProcessing;
        }

        return result;
      }
      set
      {
        var old = EnableParallelProcessing;
        lock (SyncContext)
        {
          _EnableParallelProcessing = value;
        }

        if (ForceNotifications || EnableParallelProcessing != old)
        {
          NotifyPropertyChanged("EnableParallelProcessing");
        }
      }
    }

    public String Title
    {
      get
      {
        String result = String.Empty;
        lock (SyncContext)
        {
          result = _Title;
        }

        return result;
      }
      set
      {
        var old = Title;
        lock (SyncContext)
        {
          _Title = value;
        }

        if (ForceNotifications || Title != old)
        {
          NotifyPropertyChanged("Title");
        }
      }
    }

    public String Comment
    {
      get
      {
        String result = String.Empty;
        lock (SyncContext)
        {
          result = _Comment;
        }

        return result;
      }
      set
      {
        var old = Comment;
        lock (SyncContext)
        {
          _Comment = value;
        }

        if (ForceNotifications || Comment != old)
        {
          NotifyPropertyChanged("Comment");
        }
      }
    }

    public Double Progress
    {
      get
      {
        Double result = 0;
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

    /// <summary>
    /// Derived from State; the private setter ignores its value and only raises the IsComplete
    /// notification.
    /// </summary>
    public Boolean IsComplete
    {
      get
      {
        return this.State == ProcessingState.Complete;
      }
      private set
      {
        NotifyPropertyChanged("IsComplete");
      }
    }

    public ProcessingState State
    {
      get
      {
        ProcessingState result = ProcessingState.Waiting;
        lock (SyncContext)
        {
          result = _ProcessingState;
        }

        return result;
      }
      set
      {
        var old = State;
        lock (SyncContext)
        {
          _ProcessingState = value;
        }

        if (ForceNotifications || State != old)
        {
          NotifyPropertyChanged("State");

          // A State change alters what IsComplete returns, so IsComplete is re-announced through
          // its setter; the assigned true is not stored anywhere.
          this.IsComplete = true;
        }
      }
    }

    public MediaInfo MediaInfo
    {
      get
      {
        MediaInfo result = null;
        lock (SyncContext)
        {
          result = _MediaInfo;
        }

        return result;
      }
      set
      {
        var old = MediaInfo;
        lock (SyncContext)
        {
          _MediaInfo = value;
        }

        if (ForceNotifications || MediaInfo != old)
        {
          NotifyPropertyChanged("MediaInfo");
        }
      }
    }

    /// <summary>
    /// Unlike Progress, this is a plain auto-property with no locking or notification;
    /// GetCompleteProgress reads it.
    /// </summary>
    public Double TranscodingProgress { get; set; }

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
      // Private: besides the constructor, only the rollback in Reload assigns it, and it puts back
      // the same collection object, so the CollectionChanged subscription survives.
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
    /// Initializes a new <see cref="QueueItem"/> object.
    /// </summary>
    public QueueItem()
    {
      // IDs come from QueueManager, not from Guid.NewGuid as in ProgressItem.
      this.ID = QueueManager.GenerateUniqueID();

      this.IsPublishing = false;
      this.IsSelected = false;
      // A new item starts in Configured rather than Waiting, so IsComplete is false from the
      // start.
      this.State = ProcessingState.Configured;

      this.MediaInfo = new MediaInfo();

      this.Accounts = new ObservableCollection<AccountInfo>();
      // The handler is subscribed after the collection is assigned, so every later add, remove or
      // Clear reaches OnAccountCollectionChanged.
      this.Accounts.CollectionChanged += new NotifyCollectionChangedEventHandler(OnAccountCollectionChanged);
    }

    public Boolean EditNextField()
    {
      return false;
    }

    public Boolean EditCurrentField()
    {
      return false;
    }

    public Boolean EditPreviousField()
    {
      return false;
    }

    /// <summary>
    /// Updates the values of this queue item from the deserialized representation specified.
    /// </summary>
    /// <param name="element">The XElement object to use for updating the data.</param>
    public Boolean Reload(XElement element)
    {
      Boolean result = false;
      // Only an element whose local name is queue_item is accepted; anything else returns false
      // and leaves the item untouched.
      if (element == null || element.Name.LocalName != "queue_item")
      {
        return result;
      }

      // These six values are restored through their setters if an exception escapes the try block.
      Guid id = this.ID;
      ProcessingState state = this.State;
      ObservableCollection<AccountInfo> accounts = this.Accounts;
      String title = this.Title;
      String comment = this.Comment;
      Boolean queued = this.IsQueued;

      try
      {
        if (element.HasAttribute("id"))
        {
          this.ID = element.GetValueFromAttribute<Guid>("id");
        }

        if (element.HasAttribute("state"))
        {
          this.State = element.GetValueFromAttribute<ProcessingState>("state");
        }

        if (element.HasAttribute("title"))
        {
          this.Title = element.GetValueFromAttribute<String>("title");
        }

        if (element.HasAttribute("comment"))
        {
          this.Comment = element.GetValueFromAttribute<String>("comment");
        }

        if (element.HasAttribute("queued"))
        {
          // The assignment goes through the IsQueued setter. So if HasAccountError is already set,
          // a saved queued value of true clears the errors instead of queuing the item.
          this.IsQueued = element.GetValueFromAttribute<Boolean>("queued");
        }

        // MediaInfo is reloaded before the accounts because the filtering below reads its IsClip
        // and ClipAsStill.
        if (element.HasElement("media_info"))
        {
          this.MediaInfo.Reload(element.Element("media_info"));
        }

        if (element.HasElement("accounts"))
        {
          var accountNodes = element.Element("accounts").Elements("account");
          // The list is rebuilt only when at least one account child exists. With a missing or
          // empty accounts element, the current list stays as it is and no further AccountManager
          // accounts are added.
          if (accountNodes != null && accountNodes.Count() > 0)
          {
            this.Accounts.Clear();
            foreach (XElement item in accountNodes)
            {
              // A saved account is kept only if AccountManager.Find still returns an account for
              // its id. PresetName and SiteID are copied from that account, and only the selected
              // flag comes from the XML.
              Boolean include = false;

              AccountInfo account = new AccountInfo();

              // Get the ID
              if (item.HasAttribute("id"))
              {
                Account actual = null;
                account.ID = item.GetValueFromAttribute<Guid>("id");

                actual = AccountManager.Find(account.ID);
                if (actual != null)
                {
                  account.PresetName = actual.PresetName;
                  account.SiteID = actual.SiteID;

                  include = true;
                }
              }

              if (include)
              {
                if (item.HasAttribute("selected"))
                {
                  account.IsSelected = item.GetValueFromAttribute<Boolean>("selected");
                }

                this.Accounts.Add(account);
              }
            }

            // don't duplicate accounts
            var AvailableAccounts = AccountManager.Accounts;
            // Each AccountManager account whose ID is not yet in the list is appended, selected
            // when it is the default. MediaType.Both always qualifies, Clips only when the media
            // is a clip or ClipAsStill, and Stills only when it is neither. For example, with a
            // still and no ClipAsStill, a Clips account missing from the XML is not added.
            foreach (var account in AvailableAccounts)
            {
              if (this.Accounts.Where(item => item.ID == account.ID).FirstOrDefault() == null)
              {
                AccountInfo info = new AccountInfo();

                if (account.MediaType == MediaType.Both)
                {
                  info.ID = account.ID;
                  info.PresetName = account.PresetName;
                  info.SiteID = account.SiteID;
                  info.IsSelected = account.IsDefault;
                  this.Accounts.Add(info);
                }
                else
                {
                  var isClip =
                    this.MediaInfo.IsClip || this.MediaInfo.ClipAsStill;

                  if (isClip && account.MediaType == MediaType.Clips)
                  {
                    info.ID = account.ID;
                    info.PresetName = account.PresetName;
                    info.SiteID = account.SiteID;
                    info.IsSelected = account.IsDefault;
                    this.Accounts.Add(info);
                  }
                  else if (!isClip && account.MediaType == MediaType.Stills)
                  {
                    info.ID = account.ID;
                    info.PresetName = account.PresetName;
                    info.SiteID = account.SiteID;
                    info.IsSelected = account.IsDefault;
                    this.Accounts.Add(info);
                  }
                }
              }
            }
          }
        }

        // True here only means nothing in the try block threw; saved accounts that AccountManager
        // no longer knows are dropped without failing the reload.
        result = true;
      }
      catch
      {
        this.ID = id;
        this.State = state;
        this.Accounts = accounts;
        this.Title = title;
        this.Comment = comment;
        this.IsQueued = queued;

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
      result = new XElement("queue_item", new XAttribute("id", this.ID.ToString()));
      result.Add(new XAttribute("state", Enum.GetName(typeof(ProcessingState), this.State)));

      if (!String.IsNullOrEmpty(this.Title))
      {
        result.Add(new XAttribute("title", this.Title));
      }

      if (!String.IsNullOrEmpty(this.Comment))
      {
        result.Add(new XAttribute("comment", this.Comment));
      }

      // queued is written only when true, in lower case; when the attribute is absent, Reload
      // leaves IsQueued as it was.
      if (this.IsQueued)
      {
        result.Add(new XAttribute("queued", this.IsQueued.ToString().ToLower()));
      }

      // MediaInfo can be set to null through its public setter, and in that case no media_info
      // child is written.
      if (this.MediaInfo != null)
      {
        result.Add(this.MediaInfo.Serialize());
      }

      // An item with no accounts writes no accounts element, so a later Reload of this element
      // keeps the target's current list.
      if (this.Accounts.Count > 0)
      {
        XElement accounts = new XElement("accounts");

        foreach (var item in this.Accounts)
        {
          // Only id and selected are stored per account, because Reload takes PresetName and
          // SiteID from AccountManager instead.
          XElement serialized = new XElement("account",
            new XAttribute("id", item.ID),
            new XAttribute("selected", item.IsSelected.ToString()));

          accounts.Add(serialized);
        }

        result.Add(accounts);
      }

      return result;
    }

    /// <summary>
    /// Restores the title captured the last time IsTitleEditing switched on.
    /// </summary>
    public void UndoTitleChanges()
    {
      this.Title = this._OldTitle;
    }

    public void UndoCommentChanges()
    {
      this.Comment = this._OldComment;
    }

    /// <summary>
    /// Same averaging as in ProgressItem: TranscodingProgress plus each account's Progress, divided
    /// by one more than the account count. For example, 1.0 with one account at 0.5 gives (1.0 +
    /// 0.5) / 2 = 0.75.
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

    public void CheckForAccountErrors()
    {
      // HasAccountError becomes true when at least one account is Failed and false otherwise, so a
      // later call resets the flag once no account has failed.
      var account = this.Accounts.Where(p => p.State == ProcessingState.Failed).FirstOrDefault();
      this.HasAccountError = account != null;
    }

    public static Boolean TryLoad(XElement element, out QueueItem item)
    {
      // The new item already has its ID and Configured state before Reload runs, and it is handed
      // back even when Reload returns false.
      item = new QueueItem();
      return item.Reload(element);
    }

    /// <summary>
    /// Runs on every change to Accounts and re-registers OnAccountPropertyChanged on every current
    /// account. Removing the handler before adding it keeps one subscription per account however
    /// often the list changes. Each item is cast to INotifyPropertyChanged, so an element that does
    /// not implement it throws InvalidCastException.
    /// </summary>
    private void OnAccountCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
    {
      if (e.OldItems != null && e.OldItems.Count > 0)
      {
        foreach (var obj in e.OldItems)
        {
          if (obj is Account)
          {
            (obj as Account).PropertyChanged -= new PropertyChangedEventHandler(OnAccountPropertyChanged);
          }
        }
      }

      // watch the property changes of every account
      foreach (var acc in this.Accounts)
      {
        ((INotifyPropertyChanged)acc).PropertyChanged -= new PropertyChangedEventHandler(OnAccountPropertyChanged);
        ((INotifyPropertyChanged)acc).PropertyChanged += new PropertyChangedEventHandler(OnAccountPropertyChanged);
      }
    }

    /// <summary>
    /// Only IsSelected changes are forwarded; other account properties are ignored here.
    /// </summary>
    private void OnAccountPropertyChanged(Object sender, PropertyChangedEventArgs e)
    {
      if (SelectionsChanged != null && e.PropertyName == "IsSelected")
      {
        SelectionsChanged(this, (sender as AccountInfo));
      }
    }

    /// <summary>
    /// When the calling thread has no access to Dispatcher, the Initialized handlers run through
    /// Dispatcher.Invoke, so they always execute on the Dispatcher's thread while the caller waits.
    /// </summary>
    public void TriggerIntialized()
    {
      if (Initialized != null)
      {
        if (Dispatcher.CheckAccess())
        {
          Initialized(this, EventArgs.Empty);
        }
        else
        {
          Dispatcher.Invoke(Initialized, this, null);
        }
      }
    }

    /// <summary>
    /// Unlike TriggerIntialized, this does not marshal, so handlers run on whatever thread calls
    /// it.
    /// </summary>
    public void TriggerFinalizeInputText()
    {
      if (FinalizeInputText != null)
      {
        FinalizeInputText(this, null);
      }
    }
  }
}
