using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using Framework.Publishing.Descriptors;
using Framework.Publishing.Descriptors.Test;
using Framework.Publishing.NotificationsLib;

namespace Framework.Publishing.Descriptors
{
  /// <summary>
  /// Privates Class Account, describes all related account information
  /// User Name, Site Name, Authorization Code, Error messages and so on.
  /// implements a set of properties to change the account status.
  /// </summary>
  public sealed class Account : AccountInfo
  {
    /// <summary>
    /// User name for selected site.
    /// </summary>
    private string _UserName;

    /// <summary>
    /// Site name.
    /// </summary>
    private string _SiteName;

    /// <summary>
    /// Pin code to get authorized.
    /// </summary>
    private string _Pincode;

    /// <summary>
    /// Authorization code.
    /// </summary>
    private string _Auth;

    /// <summary>
    /// Error message.
    /// </summary>
    private string _ErrorMessage;

    /// <summary>
    /// Page selection string.
    /// </summary>
    private string _PageSelection;

    /// <summary>
    /// Privacy Selection
    /// </summary>
    private string _PrivacySelection = null;

    /// <summary>
    /// Category Selection
    /// </summary>
    private int? _CategorySelection = null;

    /// <summary>
    /// Clips Dependency
    /// </summary>
    private Guid _SelectedClipsDependency = new Guid();

    /// <summary>
    /// Clips Dependency collection.
    /// </summary>
    private List<Account> _AvailableClipDependencies;

    /// <summary>
    /// Flag to tell whether user can authorize.
    /// </summary>
    private bool _CanAuthorize = false;

    /// <summary>
    /// Flag to tell whether user is authorized.
    /// </summary>
    private bool _IsAuthorized = false;

    /// <summary>
    /// Flag to tell whether user is authenticated.
    /// </summary>
    private bool _IsAuthenticated = false;

    /// <summary>
    /// Flag to tell whether user is authorizing.
    /// </summary>
    private bool _IsAuthorizing = false;

    /// <summary>
    /// Flag to tell whether user need to continue after authorization. 
    /// </summary>
    private bool _IsContinuing = true;

    /// <summary>
    /// Flag to tell whether this account is a default account.
    /// </summary>
    private bool _IsDefault = false;

    /// <summary>
    /// Flag to tell whether this account requires a pin.
    /// </summary>
    private bool _RequiresPin = false;

    /// <summary>
    /// Flag to tell whether this account requires a page selection.
    /// </summary>
    private bool _RequiresPageSelection = false;

    /// <summary>
    /// List of auth changed handlers attached to this instance.
    /// </summary>
    private List<EventHandler> _AuthChangedHandlers;

    /// <summary>
    /// Pages available for page selection.
    /// </summary>
    private ObservableCollection<string> _PagesAvailable = new ObservableCollection<string>();

    /// <summary>
    /// User name for selected site.
    /// </summary>
    public string UserName
    {
      get
      {
        string value = string.Empty;
        lock (SyncContext)
        {
          value = _UserName;
        }
        return value;
      }
      set
      {
        string before = UserName;
        lock (SyncContext)
        {
          _UserName = value;
        }
        // Changing the user name also clears any earlier error, since the error usually belongs to
        // the old credentials.
        if (ForceNotifications || UserName != before)
        {
          HasError = false;
          ErrorMessage = string.Empty;
          NotifyPropertyChanged("UserName");
        }
      }
    }

    /// <summary>
    /// The web page where this preset is configured, given by its site when the preset is made
    /// and saved with it; null when the site gives none.
    /// </summary>
    public string ConfigureURL { get; set; }

    /// <summary>
    /// Site name.
    /// </summary>
    public string SiteName
    {
      get
      {
        string value = string.Empty;
        lock (SyncContext)
        {
          value = _SiteName;
        }
        return value;
      }
      set
      {
        string before = SiteName;
        lock (SyncContext)
        {
          _SiteName = value;
        }
        if (ForceNotifications || SiteName != before)
        {
          NotifyPropertyChanged("SiteName");
        }
      }
    }

    /// <summary>
    /// Authorization code.
    /// </summary>
    public string Auth
    {
      get
      {
        return GetAuthValue();
      }
      set
      {
        SetAuthValue(value);
      }
    }

    /// <summary>
    /// Pin code to get authorized.
    /// </summary>
    public string Pincode
    {
      get
      {
        string value = string.Empty;
        lock (SyncContext)
        {
          value = _Pincode;
        }
        return value;
      }
      set
      {
        string before = Pincode;
        lock (SyncContext)
        {
          _Pincode = value;
        }
        if (ForceNotifications || Pincode != before)
        {
          NotifyPropertyChanged("Pincode");
        }
      }
    }

    /// <summary>
    /// Page Selection string.
    /// </summary>
    public string PageSelection
    {
      get
      {
        string value = "";
        lock (SyncContext)
        {
          value = _PageSelection;
        }
        return value;
      }
      set
      {
        string before = PageSelection;
        lock (SyncContext)
        {
          _PageSelection = value;
        }
        if (ForceNotifications || PageSelection != before)
        {
          NotifyPropertyChanged("PageSelection");
        }
      }
    }

    /// <summary>
    /// Error message.
    /// </summary>
    public string ErrorMessage
    {
      get
      {
        string value = string.Empty;
        lock (SyncContext)
        {
          value = _ErrorMessage;
        }
        return value;
      }
      set
      {
        string before = ErrorMessage;
        lock (SyncContext)
        {
          _ErrorMessage = value;
        }
        if (ForceNotifications || ErrorMessage != before)
        {
          NotifyPropertyChanged("ErrorMessage");
        }
      }
    }

    /// <summary>
    /// Flag to tell whether user can authorize.
    /// </summary>
    public bool CanAuthorize
    {
      get
      {
        bool value = false;
        lock (SyncContext)
        {
          value = _CanAuthorize;
        }
        return value;
      }
      set
      {
        bool before = CanAuthorize;
        lock (SyncContext)
        {
          _CanAuthorize = value;
        }
        if (ForceNotifications || CanAuthorize != before)
        {
          NotifyPropertyChanged("CanAuthorize");
        }
      }
    }

    /// <summary>
    /// Flag to tell whether user is authorized.
    /// </summary>
    public bool IsAuthorized
    {
      get
      {
        bool value = false;
        lock (SyncContext)
        {
          value = _IsAuthorized;
        }
        return value;
      }
      set
      {
        bool before = IsAuthorized;
        lock (SyncContext)
        {
          _IsAuthorized = value;
        }
        if (ForceNotifications || IsAuthorized != before)
        {
          NotifyPropertyChanged("IsAuthorized");
        }
      }
    }

    /// <summary>
    /// Flag to tell whether user is authenticated.
    /// </summary>
    public bool IsAuthenticated
    {
      get
      {
        bool value = false;
        lock (SyncContext)
        {
          value = _IsAuthenticated;
        }
        return value;
      }
      set
      {
        bool before = IsAuthenticated;
        lock (SyncContext)
        {
          _IsAuthenticated = value;
        }
        if (ForceNotifications || IsAuthenticated != before)
        {
          NotifyPropertyChanged("IsAuthenticated");
        }
      }
    }

    /// <summary>
    /// Flag to tell whether user is authorizing.
    /// </summary>
    public bool IsAuthorizing
    {
      get
      {
        bool value = false;
        lock (SyncContext)
        {
          value = _IsAuthorizing;
        }
        return value;
      }
      set
      {
        bool before = IsAuthorizing;
        lock (SyncContext)
        {
          _IsAuthorizing = value;
        }
        if (ForceNotifications || IsAuthorizing != before)
        {
          NotifyPropertyChanged("IsAuthorizing");
        }
      }
    }

    /// <summary>
    /// Flag to tell whether user need to continue after authorization. 
    /// </summary>
    public bool IsContinuing
    {
      get
      {
        bool value = false;
        lock (SyncContext)
        {
          value = _IsContinuing;
        }
        return value;
      }
      set
      {
        bool before = IsContinuing;
        lock (SyncContext)
        {
          _IsContinuing = value;
        }
        if (ForceNotifications || IsContinuing != before)
        {
          NotifyPropertyChanged("IsContinuing");
        }
      }
    }

    /// <summary>
    /// Flag to tell whether this account is a default account.
    /// </summary>
    public bool IsDefault
    {
      get
      {
        bool value = false;
        lock (SyncContext)
        {
          value = _IsDefault;
        }
        return value;
      }
      set
      {
        bool before = IsDefault;
        lock (SyncContext)
        {
          _IsDefault = value;
        }
        if (ForceNotifications || IsDefault != before)
        {
          NotifyPropertyChanged("IsDefault");
        }
      }
    }

    /// <summary>
    /// Flag to tell whether this account requires a pin.
    /// </summary>
    public bool RequiresPin
    {
      get
      {
        bool value = false;
        lock (SyncContext)
        {
          value = _RequiresPin;
        }
        return value;
      }
      set
      {
        bool before = RequiresPin;
        lock (SyncContext)
        {
          _RequiresPin = value;
        }
        if (ForceNotifications || RequiresPin != before)
        {
          NotifyPropertyChanged("RequiresPin");
        }
      }
    }

    /// <summary>
    /// Flag to tell whether this account requires a page selection.
    /// </summary>
    public bool RequiresPageSelection
    {
      get
      {
        bool value = false;
        lock (SyncContext)
        {
          value = _RequiresPageSelection;
        }
        return value;
      }
      set
      {
        bool before = RequiresPageSelection;
        lock (SyncContext)
        {
          _RequiresPageSelection = value;
        }
        if (ForceNotifications || RequiresPageSelection != before)
        {
          NotifyPropertyChanged("RequiresPageSelection");
        }
      }
    }

    /// <summary>
    /// Pages available for Page Selection.
    /// </summary>
    public ObservableCollection<string> PagesAvailable
    {
      // Read without the lock, unlike the other properties; the setter compares references, so
      // replacing the collection with an equal but different instance still notifies.
      get { return _PagesAvailable; }
      set
      {
        ObservableCollection<string> before = PagesAvailable;
        lock (SyncContext)
        {
          _PagesAvailable = value;
        }
        if (ForceNotifications || PagesAvailable != before)
        {
          NotifyPropertyChanged("PagesAvailable");
        }
      }
    }
    
    /// <summary>
    /// Flag to tell whether privacy option selection is required
    /// </summary>
    public bool RequiresPrivacySelection
    {
      // True only when the site, its metadata and a non-empty option list all exist;
      // PrivacyOptions depends on this check so it never dereferences a missing site.
      get { return (Site != null && Site.Metadata != null && Site.Metadata.PrivacyOptions != null && Site.Metadata.PrivacyOptions.Count > 0); }
    }

    /// <summary>
    /// Flag to tell whether category selection is required
    /// </summary>
    public bool RequiresCategorySelection
    {
      // Same chain of null checks as for privacy; an empty category dictionary counts as not
      // required.
      get { return (Site != null && Site.Metadata != null && Site.Metadata.Categories != null && Site.Metadata.Categories.Count > 0); }
    }

    /// <summary>
    /// Flag to tell whether clips dependency setting is required
    /// </summary>
    public bool RequiresClipsPreset
    {
      get { return Site != null && Site.RequiresClipsPreset; }
    }

    /// <summary>
    /// Privacy options offered by the site, or null if there are none.
    /// </summary>
    public List<string> PrivacyOptions
    {
      get
      {
        // Returns the site's own list, so callers changing it change the site metadata.
        return RequiresPrivacySelection ? Site.Metadata.PrivacyOptions : null;
      }
    }

    /// <summary>
    /// Categories offered by the site, or null if there are none.
    /// </summary>
    public Dictionary<int, string> Categories
    {
      get
      {
        return RequiresCategorySelection ? Site.Metadata.Categories : null;
      }
    }

    /// <summary>
    /// Property to allow storing of the currently selected category.
    /// </summary>
    public int? CategorySelection
    {
      get
      {
        int? value = null;

        lock (SyncContext)
        {
          value = _CategorySelection;
        }
        return value;
      }
      set
      {
        int? before = CategorySelection;
        lock (SyncContext)
        {
          _CategorySelection = value;
        }
        if (ForceNotifications || CategorySelection != before)
        {
          NotifyPropertyChanged("CategorySelection");
        }
      }
    }

    /// <summary>
    /// Property to allow storing of the currently selected privacy option.
    /// </summary>
    public string PrivacySelection
    {
      get
      {
        string value = null;

        lock (SyncContext)
        {
          value = _PrivacySelection;
        }
        return value;
      }
      set
      {
        string before = PrivacySelection;
        lock (SyncContext)
        {
          _PrivacySelection = value;
        }
        if (ForceNotifications || PrivacySelection != before)
        {
          NotifyPropertyChanged("PrivacySelection");
        }
      }
    }

    /// <summary>
    /// Clips dependencies available in the current configuration
    /// </summary>
    public List<Account> AvailableClipDependencies
    {
      get
      {
        if (_AvailableClipDependencies == null)
        {

          // Built once and cached; later changes to the account list or site list are not seen
          // until this field is reset to null.
          var sites = SiteManager.GetClipSites().Where(item => item.IsRegularPlugin && !item.Formats.StillsSupported && !item.RequiresClipsPreset).ToList();
          // An account qualifies only when the site its SiteID resolves to is one of the filtered
          // clip sites above.
          _AvailableClipDependencies = AccountManager.Accounts.Where(account => sites.Contains(SiteManager.Find(account.SiteID))).ToList();
          // Only when nothing is selected and at least one candidate exists is the first candidate
          // chosen; otherwise a "None Available" entry with an empty ID is appended, even when
          // candidates exist but a selection is already set.
          if (SelectedClipsDependency == new Guid() && _AvailableClipDependencies.Count > 0)
          {
            SelectedClipsDependency = _AvailableClipDependencies[0].ID;
          }
          else
          {
            _AvailableClipDependencies.Add(new Account { PresetName = "None Available", ID = new Guid() });
          }
        }

        return _AvailableClipDependencies;
      }
    }

    /// <summary>
    /// Dependent dependency for Clips providers
    /// </summary>
    public Guid SelectedClipsDependency
    {
      get
      {
        return _SelectedClipsDependency;
      }
      // Unlike the other settable properties, this one takes no lock and raises no change
      // notification.
      set
      {
        _SelectedClipsDependency = value;
      }
    }
    /// <summary>
    /// Event handler triggered when auth responds are processed.
    /// </summary>
    public event EventHandler AuthChanged
    {
      add
      {
        lock (SyncContext)
        {
          // Each handler is kept in the list at most once, so adding the same delegate twice
          // subscribes it only once and a single remove unsubscribes it.
          if (!_AuthChangedHandlers.Contains(value))
          {
            _AuthChangedHandlers.Add(value);
            _AuthChanged += value;
          }
        }
      }
      remove
      {
        lock (SyncContext)
        {
          // The private event is detached only when the handler was in the list, keeping the list
          // and the event in step.
          if (_AuthChangedHandlers.Remove(value))
          {
            _AuthChanged -= value;
          }
        }
      }
    }

    /// <summary>
    /// Default constructor initialize account instance.
    /// </summary>
    public Account()
    {
      // The setters are used instead of the fields so each initial value also goes through change
      // notification.
      UserName = string.Empty;
      SiteName = string.Empty;
      Auth = string.Empty;
      ErrorMessage = string.Empty;
      WatermarkLocation = string.Empty;
      PageSelection = string.Empty;
      IsAuthorized = false;
      IsAuthorizing = false;
      IsDefault = false;
      HasError = false;
      Progress = 0d;
      State = ProcessingState.Waiting;
      MediaType = Framework.Publishing.Descriptors.MediaType.Both;

      // The ID is generated up front; Reload may later replace it with a stored ID.
      ID = AccountManager.GenerateUniqueID();

      // Created last; any AuthChanged subscription before this point would fail on a null list.
      _AuthChangedHandlers = new List<EventHandler>();
    }

    /// <summary>
    /// Process authorization response string.
    /// </summary>
    /// <param name="response">authorization response string.</param>
    /// <param name="process">process object.</param>
    public void ProcessAuthResponse (string response, System.Diagnostics.Process process)
    {
      // Null or empty responses are ignored, and so is any response not starting with "Error:", so
      // the state changes only through the error path.
      if (string.IsNullOrEmpty(response))
      {
        return;
      }

      try
      {
        if (response.StartsWith("Error:", StringComparison.OrdinalIgnoreCase))
        {
          // Expects text such as "Error: 0x1F rest"; the prefix is stripped, the first
          // space-separated token is read as hexadecimal, so "Error: 0x1F ..." gives 31. A token
          // that does not parse throws and is swallowed by the empty catch below.
          int errorcode = Convert.ToInt32(response.Replace("Error: 0x", "").Split(' ')[0], 16);
          // A zero code counts as success and marks the account authorized; any non-zero code
          // resets the pin and page-selection state so the flow can start again.
          if (0 != errorcode)
          {
            HasError = true;
            ErrorMessage = ErrorCodes.GetVerboseErrorMessage((ErrorCode) errorcode);
            HasError = true;
            IsContinuing = true;
            Pincode = string.Empty;
            RequiresPin = false;
            RequiresPageSelection = false;
          }
          else
          {
            IsAuthorized = true;
          }
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Reload account object with xml element.
    /// </summary>
    /// <param name="element">xml element.</param>
    /// <returns>true on sucess, false otherwise.</returns>
    public bool Reload(XElement element)
    {
      // Only an element named "user" is accepted; anything else returns false without touching the
      // account.
      if (null == element || element.Name.LocalName != "user")
      {
        return false;
      }

      bool value = false;

      // Saving current states.
      string username = UserName;
      string sitename = SiteName;
      string auth = Auth;
      string watermarklocation = WatermarkLocation;
      string pageselection = PageSelection;
      bool isdefault = IsDefault;
      double progress = Progress;
      Guid id = ID;
      Guid siteid = SiteID;
      bool isauthorized = IsAuthorized;
      string privacyselection = PrivacySelection;
      int? categoryselection = CategorySelection;

      try
      {
        // Loading ID.
        if (null != element.Attribute("id"))
        {
          Guid guid = new Guid();
          if (Guid.TryParse(element.Attribute("id").Value, out guid))
          {
            // A stored ID different from the current one is handed to AccountManager.TryAddID,
            // which may change it before it is assigned.
            if (ID != guid)
            {
              AccountManager.TryAddID(ref  guid);
              ID = guid;
            }
          }
        }

        // Loading Site ID.
        if (null != element.Attribute("siteid"))
        {
          Guid guid = new Guid();
          if (Guid.TryParse(element.Attribute("siteid").Value, out guid))
          {
            if (SiteID != guid)
            {
              AccountManager.TryAddID(ref  guid);
              SiteID = guid;
              // A new site ID clears the cached site name so it no longer names the old site.
              SiteName = string.Empty;

            }
          }
        }

        // Loading preset name.
        if (null != element.Attribute("preset"))
        {
          PresetName = element.Attribute("preset").Value;
        }

        if (null != element.Attribute("configure_url"))
        {
          ConfigureURL = element.Attribute("configure_url").Value;
        }

        // Loading watermark location.
        if (null != element.Attribute("watermark"))
        {
          WatermarkLocation = element.Attribute("watermark").Value;
        }
        else
        {
          // A missing watermark attribute clears the location instead of keeping the old one.
          WatermarkLocation = string.Empty;
        }

        // Loading page selection.
        if (null != element.Attribute("page_selection"))
        {
          PageSelection = element.Attribute("page_selection").Value;
        }

        // Loading category selection.
        int categorySelection = -1;
        if (null != element.Attribute("category_selection"))
        {
          int.TryParse(element.Attribute("category_selection").Value, out categorySelection);
        }
        // A missing or unparsable attribute stores -1 rather than null, so a selection always
        // exists after a load; SiteChanged replaces it when -1 is not a key of the site's
        // categories.
        CategorySelection = categorySelection;

        // Loading clips presets selection
        if (element.HasAttribute("clip_dependency"))
        {
          SelectedClipsDependency = element.GetValueFromAttribute<Guid>("clip_dependency");
        }
        
        // Loading privacy selection.
        if (null != element.Attribute("privacy_selection"))
        {
          PrivacySelection = element.Attribute("privacy_selection").Value;
        }
        
        // Loading isdefault.
        if (null != element.Attribute("isdefault"))
        {
          bool isDefault = false;
          if (bool.TryParse(element.Attribute("isdefault").Value, out isDefault))
          {
            IsDefault = isDefault;
          }
          else
          {
            IsDefault = false;
          }
        }
        else
        {
          // IsDefault is true only for an attribute that parses as true; missing or malformed
          // values give false.
          IsDefault = false;
        }

        // Loading username.
        if (null != element.Element("username"))
        {
          // User name and auth are stored encrypted; a decryption failure throws and triggers the
          // rollback.
          UserName = Encryption.Decrypt(element.Element("username").Value);
        }

        // Loading auth.
        if (null != element.Element("auth"))
        {
          Auth = Encryption.Decrypt(element.Element("auth").Value);
        }

        //Loading authorized.
        if (element.HasAttribute("authorized"))
        {
          IsAuthorized = element.GetValueFromAttribute<bool>("authorized");
        }

        // Load media type settings and remote media settings

        var site = SiteManager.Find(SiteID);
        if (site != null)
        {
          var supportsClips = site.Formats.ClipsSupported;
          var supportsStills = site.Formats.StillsSupported;
          var supportsBoth = (supportsClips && supportsStills);
          // Example: a site with clips only gives Clips; with neither clips nor stills the default
          // falls to Stills.
          var defaultMediaType = supportsBoth ? MediaType.Both : supportsClips ? MediaType.Clips : MediaType.Stills;
          
          if (null != element.Attribute("mediatype"))
          {
            var mediatype = MediaType.Both;
            if (System.Enum.TryParse(element.Attribute("mediatype").Value, out mediatype))
            {
              // A stored type is kept only if the site supports it; for example a stored Stills on
              // a clips-only site becomes the default, Clips.
              MediaType = supportsBoth ? mediatype : (supportsClips && mediatype == MediaType.Clips) ? MediaType.Clips : (supportsStills && mediatype == MediaType.Stills) ? MediaType.Stills : defaultMediaType;
            }
            else
            {
              MediaType = defaultMediaType;
            }
          }
          else
          {
            MediaType = defaultMediaType;
          }

          // The user may choose the media type only on sites that take both kinds.
          CanSetMediaType = (supportsClips && supportsStills);
        }
        else
        {
          MediaType = MediaType.Both;
        }

        if (element.HasAttribute("remotelocation"))
        {
          RemoteMediaLocation = element.GetValueFromAttribute<string>("remotelocation");
        }
        if (element.HasElement("format"))
        {
          // Load the media format that the user chose from the drop down menu.
          var tempEncoding = RenderPreset.Create(element.Element("format"));

          // The group is chosen by matching name and extension, but the encoding inside it below
          // is matched by name alone.
          SelectedEncodingGroup = EncodingGroup.Where(group => group.Collection.Where(item => item.Name == tempEncoding.Name && item.Ext == tempEncoding.Ext).FirstOrDefault() != null).FirstOrDefault();
          if (SelectedEncodingGroup != null && SelectedEncodingGroup.Collection.Count > 0)
          {
            SelectedEncoding = SelectedEncodingGroup.Collection.Where(cItem => cItem.Name == tempEncoding.Name).FirstOrDefault();
          }
          else
          {
            SelectedEncoding = null;
          }
          
        }

        // If this is an app store account, and the user previously saved a remote media format setting,
        // then don't allow them to modify the media type from what was originally chosen.
        if (SelectedEncodingGroup != null)
        {
          if (!SelectedEncodingGroup.SupportsClips)
          {
            CanSetMediaType = false;
            MediaType = MediaType.Stills;
          }
          else if (!SelectedEncodingGroup.SupportsStills)
          {
            CanSetMediaType = false;
            MediaType = MediaType.Clips;
          }
        }                

        value = true;
      }
      catch
      {
        // Restore states to previous version.
        UserName = username;
        SiteName = sitename;
        Auth = auth;
        WatermarkLocation = watermarklocation;
        PageSelection = pageselection;
        CategorySelection = categoryselection;
        PrivacySelection = privacyselection;
        IsDefault = isdefault; 
        Progress = progress;
        ID = id;
        SiteID = siteid;
        value = false;
      }

      return value;
    }

    /// <summary>
    /// Method to serialize current object instance with options provided.
    /// </summary>
    /// <param name="option">save option</param>
    /// <returns>string.</returns>
    public string Serialize(SaveOptions option)
    {
      return Serialize().ToString(option);
    }

    /// <summary>
    /// Method to serialize current object instance with default option.
    /// </summary>
    /// <returns>xml element.</returns>
    public XElement Serialize()
    {
      XElement element = new XElement("user");

      // Without a site ID only an empty "user" element is written, so such an account does not
      // keep its ID or settings.
      if (Guid.Empty != SiteID)
      {
        element.Add(new XAttribute("id", ID.ToString()));
        element.Add(new XAttribute("siteid", SiteID.ToString()));
        if (!string.IsNullOrEmpty(PresetName))
        {
          element.Add(new XAttribute("preset", PresetName));
        }

        if (!string.IsNullOrEmpty(ConfigureURL))
        {
          element.Add(new XAttribute("configure_url", ConfigureURL));
        }

        if (!string.IsNullOrEmpty(WatermarkLocation))
        {
          element.Add(new XAttribute("watermark", WatermarkLocation));
        }

        // Default and false values are left out; Reload treats missing attributes as false or
        // empty.
        if (IsDefault)
        {
          element.Add(new XAttribute("isdefault", IsDefault));
        }

        if (SelectedClipsDependency != Guid.Empty)
        {
          element.Add(new XAttribute("clip_dependency", SelectedClipsDependency.ToString()));
        }

        if (!string.IsNullOrEmpty(PageSelection))
        {
          element.Add(new XAttribute("page_selection", PageSelection));
        }

        if (!string.IsNullOrEmpty(PrivacySelection))
        {
          element.Add(new XAttribute("privacy_selection", PrivacySelection));
        }

        if (CategorySelection != null)
        {
          // A stored -1 is written as well and read back as -1.
          element.Add(new XAttribute("category_selection", CategorySelection));
        }

        if (!string.IsNullOrEmpty(UserName))
        {
          element.Add(new XElement("username", Encryption.Encrypt(UserName)));
        }

        if (!string.IsNullOrEmpty(Auth))
        {
          element.Add(new XElement("auth", Encryption.Encrypt(Auth)));
        }

        if (IsAuthorized)
        {
          element.Add(new XAttribute("authorized", IsAuthorized));
        }

        if (Site != null)
        {
          var supportsClips = Site.Formats.ClipsSupported;
          var supportsStills = Site.Formats.StillsSupported;
          var supportsBoth = (supportsClips && supportsStills);
          // Serializing has a side effect: a Both selection on a site without both kinds is
          // narrowed to one kind and locked.
          if ((! supportsBoth) && (MediaType == MediaType.Both))
          {
            MediaType = supportsClips ? MediaType.Clips : MediaType.Stills;
            CanSetMediaType = false;
          }

          element.Add(new XAttribute("mediatype", SelectedMediaType));
        }

        // The remote location and format are written only together, because Reload pairs the
        // format with the location.
        if (!string.IsNullOrEmpty(RemoteMediaLocation) && SelectedEncoding != null)
        {
          element.Add(new XAttribute("remotelocation", RemoteMediaLocation));
          element.Add(SelectedEncoding.Serialize());
        }
      }

      return element;
    }

    /// <summary>
    /// Method to remove all handlers and stop notifying.  This method is to be
    /// called before a reference to this account is lost.
    /// </summary>
    public override void RemoveNotificationHandlers()
    {
      // When RemoveHandlers is false the auth handlers stay attached, but the base handlers are
      // still removed.
      if (RemoveHandlers)
      {
        lock (SyncContext)
        {
          // Iterates over a copy because removing through AuthChanged changes _AuthChangedHandlers
          // during the loop.
          foreach (EventHandler handler in new List<EventHandler>(_AuthChangedHandlers))
          {
            AuthChanged -= handler;
          }
          _AuthChangedHandlers.Clear();
        }
      }
      base.RemoveNotificationHandlers();
    }

    /// <summary>
    /// The account is created even when loading fails, so callers get an object with defaults plus
    /// whatever was rolled back.
    /// </summary>
    public static bool TryLoad(XElement element, out Account account)
    {
      account = new Account();
      return account.Reload(element);
    }

    /// <summary>
    /// Keeps the selections valid for the new site by falling back to the first offered option or
    /// category when the current one is missing or not offered.
    /// </summary>
    protected override void SiteChanged()
    {
      // If privacy options are available and one isn't selected, select one
      if (PrivacyOptions != null)
      {
        if (string.IsNullOrEmpty(PrivacySelection) || !PrivacyOptions.Contains(PrivacySelection))
        {
          PrivacySelection = PrivacyOptions.First<string>();
        }
      }

      // If categories are available and one isn't selected, select one
      if (Categories != null)
      {
        if (CategorySelection == null || !Categories.ContainsKey((int)CategorySelection))
        {
          CategorySelection = Categories.Keys.First<int>();
        }
      }
    }
    
    /// <summary>
    /// Get the value for _Auth
    /// </summary>
    /// <returns></returns>
    private string GetAuthValue()
    {
      string value = string.Empty;

      lock (SyncContext)
      {
        value = _Auth;
      }
      return value;
    }

    private void SetAuthValue(string value)
    {
      string before = GetAuthValue();
      lock (SyncContext)
      {
        _Auth = value;
      }
      // Auth is compared after the write; any real change or forced notification clears the error
      // state before handlers and the property notification run.
      if (ForceNotifications || GetAuthValue() != before)
      {
        HasError = false;
        ErrorMessage = string.Empty;
        // Invoke, if this member is there.
        if (null != _AuthChanged)
        {
          // Handlers run directly on the dispatcher's thread; from any other thread they are
          // queued asynchronously, so they may run after this setter has already returned.
          if (Dispatcher.CheckAccess()) // Current thread is the owner thread, invoke directly.
          {
            _AuthChanged(this, EventArgs.Empty);
          }
          else
          {
            Dispatcher.BeginInvoke(_AuthChanged, new object[] { this, EventArgs.Empty });
          }
        }
        // The property notification is raised after AuthChanged is invoked or queued.
        NotifyPropertyChanged("Auth");
      }
    }

    /// <summary>
    /// Handlers notified when the authorization code changes.
    /// </summary>
    private event EventHandler _AuthChanged;

  }
}
