/*
 * Three descriptor classes move a site's capabilities between XML and observable properties:
 * SiteMetadata maps a <metadata> element, SiteMediaFormat a <formats> element, and
 * SiteMediaFormatConstraints the <constraints> element nested inside formats. Each scalar property
 * keeps its field under a lock on the inherited SyncContext and calls NotifyPropertyChanged after
 * releasing it, when the value differs or ForceNotifications is set. Each Reload checks the root's
 * local name, snapshots current values, applies what it parses, and on an exception writes values
 * back and returns false. TryLoad runs Reload on a new instance. Serialize writes the reverse,
 * emitting only true flags, positive limits and non-empty text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;

namespace Framework.Publishing.Descriptors
{
    /// <summary>
    /// Holds twelve capability flags, a category table and a list of privacy option names. Only
    /// EncryptionEnabled, ImportSupported, UseWebAuthentication and SMTPSupported have public
    /// setters; the other flags change only through Reload and the constructor.
    /// </summary>
    public sealed class SiteMetadata : BaseNotifier
    {
        /// <summary>
        /// Flag backing fields. Each is touched only by its own property, under the SyncContext
        /// lock; Reload, Serialize and the constructor always go through the properties.
        /// </summary>
        private bool _AuthorizationRequired;

        private bool _CommentsSupported;

        private bool _CompressionEnabled;

        private bool _EncryptionEnabled;

        private bool _ImportSupported;

        private bool _ExportSupported;

        private bool _FTPSupported;

        private bool _TagsSupported;

        private bool _TitlesSupported;

        private bool _UsernameRequired;
        private bool _UseWebAuthentication;
        private bool _SMTPSupported;

        /// <summary>
        /// Mirrors the required attribute of the &lt;auth&gt; element. All the flags below follow
        /// the same pattern: the getter copies the field inside the lock and returns that copy.
        /// </summary>
        public bool AuthorizationRequired
        {
            get
            {
                bool retr = false;
                lock (this.SyncContext)
                {
                    retr = this._AuthorizationRequired;
                }
                return retr;
            }
            // The old value is read through the getter, the field is replaced under the lock, and
            // the comparison re-reads through the getter, so the notification is raised with no
            // lock held. Example: setting true over false notifies once; setting false over false
            // notifies only when ForceNotifications is true.
            private set
            {
                bool oldValue = this.AuthorizationRequired;

                lock (this.SyncContext)
                {
                    this._AuthorizationRequired = value;
                }

                if (this.ForceNotifications || this.AuthorizationRequired != oldValue)
                {
                    this.NotifyPropertyChanged("AuthorizationRequired");
                }
            }
        }

        /// <summary>
        /// Mirrors the supported attribute of &lt;comments&gt;; false when Reload finds no such
        /// element.
        /// </summary>
        public bool CommentsSupported
        {
            get
            {
                bool retr = false;
                lock (this.SyncContext)
                {
                    retr = this._CommentsSupported;
                }
                return retr;
            }
            private set
            {
                bool oldValue = this.CommentsSupported;
                lock (this.SyncContext)
                {
                    this._CommentsSupported = value;
                }
                if (this.ForceNotifications || this.CommentsSupported != oldValue)
                {
                    this.NotifyPropertyChanged("CommentsSupported");
                }
            }
        }

        /// <summary>
        /// Mirrors the enabled attribute of &lt;compress&gt;.
        /// </summary>
        public bool CompressionEnabled
        {
            get
            {
                bool retr = false;
                lock (this.SyncContext)
                {
                    retr = this._CompressionEnabled;
                }
                return retr;
            }
            private set
            {
                bool oldValue = this.CompressionEnabled;
                lock (this.SyncContext)
                {
                    this._CompressionEnabled = value;
                }
                if (this.ForceNotifications || this.CompressionEnabled != oldValue)
                {
                    this.NotifyPropertyChanged("CompressionEnabled");
                }
            }
        }

        /// <summary>
        /// Public setter, so code outside the class can switch it; Reload and Serialize map it to
        /// the enabled attribute of &lt;encryption&gt;.
        /// </summary>
        public bool EncryptionEnabled
        {
            get
            {
                bool retr = false;
                lock (this.SyncContext)
                {
                    retr = this._EncryptionEnabled;
                }
                return retr;
            }
            set
            {
                bool oldValue = this.EncryptionEnabled;
                lock (this.SyncContext)
                {
                    this._EncryptionEnabled = value;
                }
                if (this.ForceNotifications || this.EncryptionEnabled != oldValue)
                {
                    this.NotifyPropertyChanged("EncryptionEnabled");
                }
            }
        }

        /// <summary>
        /// Public setter; mirrors the supported attribute of &lt;import&gt;.
        /// </summary>
        public bool ImportSupported
        {
            get
            {
                bool retr = false;
                lock (this.SyncContext)
                {
                    retr = this._ImportSupported;
                }
                return retr;
            }
            set
            {
                bool oldValue = this.ImportSupported;
                lock (this.SyncContext)
                {
                    this._ImportSupported = value;
                }
                if (this.ForceNotifications || this.ImportSupported != oldValue)
                {
                    this.NotifyPropertyChanged("ImportSupported");
                }
            }
        }

        /// <summary>
        /// Private setter; mirrors the supported attribute of &lt;export&gt;.
        /// </summary>
        public bool ExportSupported
        {
            get
            {
                bool retr = false;
                lock (this.SyncContext)
                {
                    retr = this._ExportSupported;
                }
                return retr;
            }
            private set
            {
                bool oldValue = this.ExportSupported;
                lock (this.SyncContext)
                {
                    this._ExportSupported = value;
                }
                if (this.ForceNotifications || this.ExportSupported != oldValue)
                {
                    this.NotifyPropertyChanged("ExportSupported");
                }
            }
        }

        /// <summary>
        /// Mirrors the supported attribute of &lt;ftp&gt;.
        /// </summary>
        public bool FTPSupported
        {
            get
            {
                bool retr = false;
                lock (this.SyncContext)
                {
                    retr = this._FTPSupported;
                }
                return retr;
            }
            private set
            {
                bool oldValue = this.FTPSupported;
                lock (this.SyncContext)
                {
                    this._FTPSupported = value;
                }
                if (this.ForceNotifications || this.FTPSupported != oldValue)
                {
                    this.NotifyPropertyChanged("FTPSupported");
                }
            }
        }

        /// <summary>
        /// Mirrors the supported attribute of &lt;tags&gt;.
        /// </summary>
        public bool TagsSupported
        {
            get
            {
                bool retr = false;
                lock (this.SyncContext)
                {
                    retr = this._TagsSupported;
                }

                return retr;
            }
            private set
            {
                bool oldValue = this.TagsSupported;

                lock (this.SyncContext)
                {
                    this._TagsSupported = value;
                }

                if (this.ForceNotifications || this.TagsSupported != oldValue)
                {
                    this.NotifyPropertyChanged("TagsSupported");
                }
            }
        }

        /// <summary>
        /// Mirrors the supported attribute of &lt;titles&gt;.
        /// </summary>
        public bool TitlesSupported
        {
            get
            {
                bool retr = false;
                lock (this.SyncContext)
                {
                    retr = this._TitlesSupported;
                }
                return retr;
            }
            private set
            {
                bool oldValue = this.TitlesSupported;

                lock (this.SyncContext)
                {
                    this._TitlesSupported = value;
                }

                if (this.ForceNotifications || this.TitlesSupported != oldValue)
                {
                    this.NotifyPropertyChanged("TitlesSupported");
                }
            }
        }

        /// <summary>
        /// Mirrors the required attribute of the &lt;user&gt; element.
        /// </summary>
        public bool UsernameRequired
        {
            get
            {
                bool retr = false;
                lock (this.SyncContext)
                {
                    retr = this._UsernameRequired;
                }
                return retr;
            }
            private set
            {
                bool oldValue = this.UsernameRequired;
                lock (this.SyncContext)
                {
                    this._UsernameRequired = value;
                }
                if (this.ForceNotifications || this.UsernameRequired != oldValue)
                {
                    this.NotifyPropertyChanged("UsernameRequired");
                }
            }
        }

        /// <summary>
        /// Public setter; mirrors the enabled attribute of &lt;webauth&gt;.
        /// </summary>
        public bool UseWebAuthentication
        {
            get
            {
                bool retr = false;
                lock (this.SyncContext)
                {
                    retr = this._UseWebAuthentication;
                }
                return retr;
            }
            set
            {
                bool oldValue = this.UseWebAuthentication;
                lock (this.SyncContext)
                {
                    this._UseWebAuthentication = value;
                }
                if (this.ForceNotifications || this.UseWebAuthentication != oldValue)
                {
                    this.NotifyPropertyChanged("UseWebAuthentication");
                }
            }
        }

        /// <summary>
        /// Public setter; mirrors the supported attribute of &lt;smtp&gt;. Its Reload rule differs
        /// from the other flags when the attribute does not parse.
        /// </summary>
        public bool SMTPSupported
        {
            get
            {
                bool retr = false;
                lock (this.SyncContext)
                {
                    retr = this._SMTPSupported;
                }
                return retr;
            }
            set
            {
                bool oldValue = this.SMTPSupported;
                lock (this.SyncContext)
                {
                    this._SMTPSupported = value;
                }
                if (this.ForceNotifications || this.SMTPSupported != oldValue)
                {
                    this.NotifyPropertyChanged("SMTPSupported");
                }
            }
        }

        /// <summary>
        /// Created once and never replaced. Reload clears and refills this same list, so a
        /// reference obtained earlier from PrivacyOptions sees later reloads.
        /// </summary>
        private List<string> _PrivacyOptions
            = new List<string>();

        /// <summary>
        /// Returns the live list with no lock and no notification. Changes a caller makes to it
        /// show up in the next Serialize.
        /// </summary>
        public List<string> PrivacyOptions
        {
            get
            {
                return this._PrivacyOptions;
            }
        }

        /// <summary>
        /// Maps a numeric category id to its name. The name is null when the source category had no
        /// name attribute.
        /// </summary>
        private Dictionary<int, string> _Categories
           = new Dictionary<int, string>();

        /// <summary>
        /// Same live-object rule as PrivacyOptions: callers can add or remove entries directly,
        /// bypassing both the lock and NotifyPropertyChanged.
        /// </summary>
        public Dictionary<int, string> Categories
        {
            get
            {
                return this._Categories;
            }
        }

        private Guid _ID;

        private MediaType _DefaultMediaType;

        /// <summary>
        /// The identifier of the site this metadata describes; the site sets it to its own.
        /// </summary>
        public Guid ID
        {
            get
            {
                lock (this.SyncContext)
                {
                    return this._ID;
                }
            }
            // Internal setter guarded only by the lock; it raises no change notification, unlike
            // the flags.
            internal set
            {
                lock (this.SyncContext)
                {
                    this._ID = value;
                }
            }
        }

        /// <summary>
        /// The media a new account of the site takes: what the site's formats support (the site sets it).
        /// </summary>
        public MediaType DefaultMediaType
        {
            get
            {
                lock (this.SyncContext)
                {
                    return this._DefaultMediaType;
                }
            }
            // Like ID, this setter raises no change notification.
            internal set
            {
                lock (this.SyncContext)
                {
                    this._DefaultMediaType = value;
                }
            }
        }

        /// <summary>
        /// Every flag starts false, so these assignments raise notifications only when
        /// ForceNotifications is already true. ImportSupported, UseWebAuthentication and
        /// SMTPSupported are not assigned here and keep the bool default, which is also false.
        /// </summary>
        public SiteMetadata()
        {
            this.CommentsSupported = false;
            this.CompressionEnabled = false;
            this.AuthorizationRequired = false;
            this.EncryptionEnabled = false;
            this.ExportSupported = false;
            this.FTPSupported = false;
            this.UsernameRequired = false;
            this.TagsSupported = false;
            this.TitlesSupported = false;
        }

        /// <summary>
        /// Returns true when parsing finishes without an exception, even if every optional element
        /// is absent. For each flag, a missing element or a missing attribute sets it to false, and
        /// a value bool.TryParse accepts is applied. A value it rejects leaves the flag unchanged,
        /// except smtp, which becomes false. Categories and privacy options are replaced only when
        /// their container element exists.
        /// </summary>
        public bool Reload(XElement element)
        {
            // Only the local name is compared, so a namespaced metadata element passes; its
            // children are then looked up by plain names without a namespace. A null or
            // differently named element returns false before anything changes.
            if (null == element || element.Name.LocalName != "metadata")
            {
                return false;
            }

            // Flag that will get returned at the end of the function
            bool retr = false;

            // Keep track of the original settings

            bool _authorizationRequired = this.AuthorizationRequired;
            bool _compressionEnabled = this.CompressionEnabled;
            bool _commentsSupported = this.CommentsSupported;
            bool _encryptionEnabled = this.EncryptionEnabled;
            bool _importSupported = this.ImportSupported;
            bool _exportSupported = this.ExportSupported;
            bool _ftpSupported = this.FTPSupported;
            bool _tagsSupported = this.TagsSupported;
            bool _titlesSupported = this.TitlesSupported;
            bool _userRequired = this.UsernameRequired;
            bool _newUseWeb = this.UseWebAuthentication;
            bool _newSmtp = this.SMTPSupported;


            try
            {
                // Get the authorization flag
                // This is optional, so if the 
                // element is missing, that means
                // that it is not required

                if (element.Element("auth") != null)
                {
                    // Gets a value only when TryParse succeeds. bool.TryParse ignores letter case
                    // and surrounding spaces, so required=" TRUE " sets the flag, while
                    // required="yes" fails and the flag keeps its earlier value.
                    bool _required = false;

                    XElement _auth = element.Element("auth");

                    if (_auth.Attribute("required") != null)
                    {
                        if (bool.TryParse(_auth.Attribute("required").Value, out _required))
                        {
                            this.AuthorizationRequired = _required;
                        }
                    }
                    else
                    {
                        // The element exists but has no required attribute, so authorization is
                        // treated as not required.
                        this.AuthorizationRequired = false;
                    }
                }
                else
                {
                    // A missing <auth> element also means false. This matches Serialize, which
                    // writes the element only when the flag is true.
                    this.AuthorizationRequired = false;
                }

                // Same three-way rule for <comments supported>: missing element or attribute gives
                // false, a parseable value is taken, and an unparseable one changes nothing.
                if (element.Element("comments") != null)
                {
                    bool _support = false;

                    XElement _comment = element.Element("comments");

                    if (_comment.Attribute("supported") != null)
                    {
                        if (bool.TryParse(_comment.Attribute("supported").Value, out _support))
                        {
                            this.CommentsSupported = _support;
                        }
                    }
                    else
                    {
                        this.CommentsSupported = false;
                    }
                }
                else
                {
                    this.CommentsSupported = false;
                }


                // Reads <compress enabled> with the same rule.
                if (element.Element("compress") != null)
                {
                    bool _enabled = false;

                    XElement _compress = element.Element("compress");

                    if (_compress.Attribute("enabled") != null)
                    {
                        if (bool.TryParse(_compress.Attribute("enabled").Value, out _enabled))
                        {
                            this.CompressionEnabled = _enabled;
                        }
                    }
                    else
                    {
                        this.CompressionEnabled = false;
                    }
                }
                else
                {
                    this.CompressionEnabled = false;
                }

                if (element.Element("compress") != null)
                {
                    bool _enabled = false;

                    XElement _compress = element.Element("compress");

                    if (_compress.Attribute("enabled") != null)
                    {
                        if (bool.TryParse(_compress.Attribute("enabled").Value, out _enabled))
                        {
                            this.CompressionEnabled = _enabled;
                        }
                    }
                    else
                    {
                        this.CompressionEnabled = false;
                    }
                }
                else
                {
                    this.CompressionEnabled = false;
                }

                // Reads <encryption enabled>; this property also has a public setter, but here it
                // follows the same rule as the private ones.
                if (element.Element("encryption") != null)
                {
                    bool _enabled = false;

                    XElement _encrypt = element.Element("encryption");

                    if (_encrypt.Attribute("enabled") != null)
                    {
                        if (bool.TryParse(_encrypt.Attribute("enabled").Value, out _enabled))
                        {
                            this.EncryptionEnabled = _enabled;
                        }
                    }
                    else
                    {
                        this.EncryptionEnabled = false;
                    }
                }
                else
                {
                    this.EncryptionEnabled = false;
                }

                // Reads <import supported>.
                if (element.Element("import") != null)
                {
                    bool _support = false;

                    XElement _import = element.Element("import");

                    if (_import.Attribute("supported") != null)
                    {
                        if (bool.TryParse(_import.Attribute("supported").Value, out _support))
                        {
                            this.ImportSupported = _support;
                        }
                    }
                    else
                    {
                        this.ImportSupported = false;
                    }
                }
                else
                {
                    this.ImportSupported = false;
                }

                // Reads <export supported>.
                if (element.Element("export") != null)
                {
                    bool _support = false;

                    XElement _export = element.Element("export");

                    if (_export.Attribute("supported") != null)
                    {
                        if (bool.TryParse(_export.Attribute("supported").Value, out _support))
                        {
                            this.ExportSupported = _support;
                        }
                    }
                    else
                    {
                        this.ExportSupported = false;
                    }
                }
                else
                {
                    this.ExportSupported = false;
                }


                // Reads <ftp supported>.
                if (element.Element("ftp") != null)
                {
                    bool _support = false;

                    XElement _ftp = element.Element("ftp");

                    if (_ftp.Attribute("supported") != null)
                    {
                        if (bool.TryParse(_ftp.Attribute("supported").Value, out _support))
                        {
                            this.FTPSupported = _support;
                        }
                    }
                    else
                    {
                        this.FTPSupported = false;
                    }
                }
                else
                {
                    this.FTPSupported = false;
                }

                // Reads <tags supported>.
                if (element.Element("tags") != null)
                {
                    bool _support = false;

                    XElement _tag = element.Element("tags");

                    if (_tag.Attribute("supported") != null)
                    {
                        if (bool.TryParse(_tag.Attribute("supported").Value, out _support))
                        {
                            this.TagsSupported = _support;
                        }
                    }
                    else
                    {
                        this.TagsSupported = false;
                    }
                }
                else
                {
                    this.TagsSupported = false;
                }

                // Reads <titles supported>.
                if (element.Element("titles") != null)
                {
                    bool _support = false;

                    XElement _title = element.Element("titles");

                    if (_title.Attribute("supported") != null)
                    {
                        if (bool.TryParse(_title.Attribute("supported").Value, out _support))
                        {
                            this.TitlesSupported = _support;
                        }
                    }
                    else
                    {
                        this.TitlesSupported = false;
                    }
                }
                else
                {
                    this.TitlesSupported = false;
                }

                // Reads <user required>; the attribute here is required, not supported, matching
                // what Serialize writes for this flag.
                if (element.Element("user") != null)
                {
                    bool _required = false;

                    XElement _user = element.Element("user");

                    if (_user.Attribute("required") != null)
                    {
                        if (bool.TryParse(_user.Attribute("required").Value, out _required))
                        {
                            this.UsernameRequired = _required;
                        }
                    }
                    else
                    {
                        this.UsernameRequired = false;
                    }
                }
                else
                {
                    this.UsernameRequired = false;
                }

                // HasElement and HasAttribute from NewExtensions make the same null checks as the
                // blocks above, written as extension calls.
                if (element.HasElement("webauth"))
                {
                    bool _enabled = false;

                    XElement _use = element.Element("webauth");
                    if (_use.HasAttribute("enabled"))
                    {
                        if (bool.TryParse(_use.Attribute("enabled").Value, out _enabled))
                        {
                            this.UseWebAuthentication = _enabled;
                        }
                    }
                    else
                    {
                        this.UseWebAuthentication = false;
                    }
                }
                else
                {
                    this.UseWebAuthentication = false;
                }

                // Unlike the other flags, SMTPSupported is assigned even when parsing fails.
                // bool.TryParse sets _support to false on failure, so supported="maybe" gives
                // false instead of keeping the old value.
                if (element.HasElement("smtp"))
                {
                    bool _support = false;

                    XElement _smtp = element.Element("smtp");
                    if(_smtp.HasAttribute("supported"))
                    {
                       bool.TryParse(_smtp.Attribute("supported").Value, out _support);
                    }
                    this.SMTPSupported = _support;
                }
                else
                {
                    this.SMTPSupported = false;
                }

                // Without a <categories> element the existing table stays as it was, so Reload
                // never empties it unless the container is present.
                if (element.Element("categories") != null)
                {
                    // Cleared before refilling, so entries from an earlier load do not survive. An
                    // empty <categories/> leaves the table empty.
                    this.Categories.Clear();

                    foreach (XElement category in element.Element("categories").Elements("category"))
                    {
                        // Casting a missing attribute to string yields null, and int.TryParse then
                        // fails, so a category without an id is skipped.
                        string _itemID = (string)category.Attribute("id");
                        string _itemName = (string)category.Attribute("name");

                        int _nID = -1;

                        // Example: id="12" name="News" adds key 12, and id="abc" is skipped. A
                        // repeated id makes Dictionary.Add throw, which is caught below and turns
                        // the whole call into false.
                        if (int.TryParse(_itemID, out _nID))
                        {
                            // _itemName may be null. Serialize later writes such an entry with an
                            // id only.
                            Categories.Add(_nID, _itemName);
                        }
                    }
                }

                // Privacy options follow the same rule: they are replaced only when
                // <privacy_options> is present.
                if (element.Element("privacy_options") != null)
                {
                    this.PrivacyOptions.Clear();

                    foreach (XElement option in element.Element("privacy_options").Elements("option"))
                    {
                        // Options with a missing or empty name are dropped. Repeated names are all
                        // kept, in document order.
                        if (!string.IsNullOrEmpty((string)option.Attribute("name")))
                        {
                            this.PrivacyOptions.Add((string)option.Attribute("name"));
                        }
                    }
                }


                // Everything appears to have worked
                retr = true;
            }
            catch
            {
                // Puts back the twelve snapshotted flags through their setters, so each restore
                // may notify again. Categories and PrivacyOptions are not in the snapshot and keep
                // whatever the interrupted loop left.
                this.AuthorizationRequired = _authorizationRequired;
                this.CommentsSupported = _commentsSupported;
                this.CompressionEnabled = _compressionEnabled;
                this.EncryptionEnabled = _encryptionEnabled;
                this.ImportSupported = _importSupported;
                this.ExportSupported = _exportSupported;
                this.FTPSupported = _ftpSupported;
                this.TagsSupported = _tagsSupported;
                this.TitlesSupported = _titlesSupported;
                this.UsernameRequired = _userRequired;
                this.UseWebAuthentication = _newUseWeb;
                this.SMTPSupported = _newSmtp;

                retr = false;
            }

            return retr;
        }

        /// <summary>
        /// Convenience overload. SaveOptions.DisableFormatting, for example, produces the XML on a
        /// single line, while None indents it.
        /// </summary>
        public string Serialize(SaveOptions options)
        {
            return this.Serialize().ToString(options);
        }

        /// <summary>
        /// Builds a &lt;metadata&gt; element that Reload reads back to the same flags: false flags
        /// are simply omitted, and Reload turns a missing element into false. XAttribute writes
        /// bools as lowercase true, which bool.TryParse accepts.
        /// </summary>
        public XElement Serialize()
        {
            
            XElement retr
                = new XElement("metadata");

            if (this.AuthorizationRequired)
            {
                retr.Add(new XElement("auth",
                    new XAttribute("required", this.AuthorizationRequired)));
            }

            if (this.CommentsSupported)
            {
                retr.Add(new XElement("comments",
                    new XAttribute("supported", this.CommentsSupported)));
            }

            if (this.CompressionEnabled)
            {
                retr.Add(new XElement("compress",
                    new XAttribute("enabled", this.CompressionEnabled)));
            }

            if (this.EncryptionEnabled)
            {
                retr.Add(new XElement("encryption",
                    new XAttribute("enabled", this.EncryptionEnabled)));
            }

            if (this.ImportSupported)
            {
                retr.Add(new XElement("import",
                    new XAttribute("supported", this.ImportSupported)));
            }

            if (this.ExportSupported)
            {
                retr.Add(new XElement("export",
                    new XAttribute("supported", this.ExportSupported)));
            }

            if (this.FTPSupported)
            {
                retr.Add(new XElement("ftp",
                    new XAttribute("supported", this.FTPSupported)));
            }

            if (this.TagsSupported)
            {
                retr.Add(new XElement("tags",
                    new XAttribute("supported", this.TagsSupported)));
            }

            if (this.TitlesSupported)
            {
                retr.Add(new XElement("titles",
                    new XAttribute("supported", this.TitlesSupported)));
            }

            if (this.UsernameRequired)
            {
                retr.Add(new XElement("user",
                    new XAttribute("required", this.UsernameRequired)));
            }

            if (this.UseWebAuthentication)
            {
                retr.Add(new XElement("webauth",
                    new XAttribute("enabled", this.UseWebAuthentication)));
            }

            if (this.SMTPSupported)
            {
                retr.Add(new XElement("smtp",
                    new XAttribute("supported", this.SMTPSupported)));
            }

            // The containers are written only when non-empty. Reload leaves its collections
            // untouched when a container is absent, so loading this output into an instance that
            // already has categories keeps those entries.
            if (this.Categories != null
                && this.Categories.Count > 0)
            {
                XElement _cats = new XElement("categories");

                foreach (KeyValuePair<int, string> kvp in this.Categories)
                {
                    // A null name yields a null content item, which XElement ignores, so the entry
                    // becomes <category id="3" /> with no name attribute.
                    _cats.Add(new XElement("category", 
                        new XAttribute("id", kvp.Key), 
                        kvp.Value != null ? new XAttribute("name", kvp.Value) : null));
                }

                retr.Add(_cats);
            }

            if (this.PrivacyOptions != null
                && this.PrivacyOptions.Count > 0)
            {
                XElement _priv = new XElement("privacy_options");

                foreach (string option in this.PrivacyOptions)
                {
                    // Each string becomes <option name="..."/>. XAttribute throws on a null value,
                    // so a null entry added to the list by a caller makes Serialize throw.
                    _priv.Add(new XElement("option", 
                        new XAttribute("name", option)));
                }

                retr.Add(_priv);
            }

            return retr;
        }

        /// <summary>
        /// metadata is always assigned a new instance, even when Reload returns false. Callers must
        /// test the returned bool rather than the out value.
        /// </summary>
        public static bool TryLoad(XElement element, out SiteMetadata metadata)
        {
            metadata = new SiteMetadata();
            return metadata.Reload(element);
        }
    }

    /// <summary>
    /// Records whether a site accepts clips and stills, plus the SiteMediaFormatConstraints that go
    /// with them, read from and written to a &lt;formats&gt; element.
    /// </summary>
    public sealed class SiteMediaFormat : BaseNotifier
    {
        private bool _ClipsSupported;

        private bool _StillsSupported;

        private SiteMediaFormatConstraints _Constraints;

        /// <summary>
        /// Same locked get and notify-on-change set as SiteMetadata's flags. The setter is private,
        /// so only the constructor and Reload change it.
        /// </summary>
        public bool ClipsSupported
        {
            get
            {
                bool retr = false;
                lock (this.SyncContext)
                {
                    retr = this._ClipsSupported;

                }

                return retr;
            }
            private set
            {
                bool oldValue = this.ClipsSupported;
                lock (this.SyncContext)
                {
                    this._ClipsSupported = value;
                }
                if (this.ForceNotifications || this.ClipsSupported != oldValue)
                {
                    this.NotifyPropertyChanged("ClipsSupported");
                }
            }
        }


        /// <summary>
        /// Mirrors the supported attribute of &lt;stills&gt;; same access rules as ClipsSupported.
        /// </summary>
        public bool StillsSupported
        {
            get
            {
                bool retr = false;
                lock (this.SyncContext)
                {
                    retr = this._StillsSupported;

                }

                return retr;
            }
            private set
            {
                bool oldValue = this.StillsSupported;
                lock (this.SyncContext)
                {
                    this._StillsSupported = value;
                }
                if (this.ForceNotifications || this.StillsSupported != oldValue)
                {
                    this.NotifyPropertyChanged("StillsSupported");
                }
            }
        }


        /// <summary>
        /// Hands out the shared constraints object. Its own properties have public setters and
        /// notify for themselves; this property notifies only when the object itself is replaced.
        /// </summary>
        public SiteMediaFormatConstraints Constraints
        {
            get
            {
                SiteMediaFormatConstraints retr = null;
                lock (this.SyncContext)
                {
                    retr = this._Constraints;

                }

                return retr;
            }
            private set
            {
                SiteMediaFormatConstraints oldValue = this.Constraints;
                lock (this.SyncContext)
                {
                    this._Constraints = value;
                }
                if (this.ForceNotifications || this.Constraints != oldValue)
                {
                    this.NotifyPropertyChanged("Constraints");
                }
            }
        }

        /// <summary>
        /// Starts with both kinds unsupported and a fresh constraints object holding -1 limits and
        /// an empty command, so Constraints is non-null when Serialize calls it.
        /// </summary>
        public SiteMediaFormat()
        {
            this.ClipsSupported = false;
            this.StillsSupported = false;
            this.Constraints = new SiteMediaFormatConstraints();
        }

        /// <summary>
        /// Unlike SiteMetadata.Reload, a missing &lt;clips&gt; or &lt;stills&gt; element leaves
        /// that flag as it was. Only a present element without a supported attribute forces false,
        /// and an unparseable value keeps the current flag.
        /// </summary>
        public bool Reload(XElement element)
        {
            if (null == element || element.Name.LocalName != "formats")
            {
                return false;
            }

            // Flag that will get returned at the end of the function
            bool retr = false;

            // Keep track of the original settings
            bool _ClipsSupported = this.ClipsSupported;
            bool _StillsSupported = this.StillsSupported;
            // Only the reference is captured here, not the limits inside the object.
            SiteMediaFormatConstraints _Constraints = this.Constraints;

            try
            {
                // 'Clips' is an optional element

                if (element.Element("clips") != null)
                {
                    bool _supported = false;

                    XElement _clips = element.Element("clips");

                    if (_clips.Attribute("supported") != null)
                    {
                        if (bool.TryParse(_clips.Attribute("supported").Value, out _supported))
                        {
                            this.ClipsSupported = _supported;
                        }
                    }
                    else
                    {
                        this.ClipsSupported = false;
                    }
                }


                // 'Stills' is an optional element

                if (element.Element("stills") != null)
                {
                    bool _supported = false;

                    XElement _clips = element.Element("stills");

                    if (_clips.Attribute("supported") != null)
                    {
                        if (bool.TryParse(_clips.Attribute("supported").Value, out _supported))
                        {
                            this.StillsSupported = _supported;
                        }
                    }
                    else
                    {
                        this.StillsSupported = false;
                    }
                }

                // 'Constraints' is an optional element

                if (element.Element("constraints") != null)
                {
                    // Updates the existing constraints object in place. The bool it returns is not
                    // checked; its name check passes because the element was found by that name.
                    this.Constraints.Reload(element.Element("constraints"));
                }

                // Everything appears to have worked
                retr = true;
            }
            catch
            {
                // Writes back the two flags and the constraints reference captured before parsing.
                this.ClipsSupported = _ClipsSupported;
                this.StillsSupported = _StillsSupported;
                this.Constraints = _Constraints;

                retr = false;
            }

            return retr;
        }

        public string Serialize(SaveOptions options)
        {
            return this.Serialize().ToString(options);
        }

        /// <summary>
        /// Flags are written only when true, and a constraints element is always appended, even an
        /// empty one. Reading that output back clears TranscodingCommand but keeps any limit that
        /// was not written.
        /// </summary>
        public XElement Serialize()
        {
            XElement retr
                = new XElement("formats");

            if (this.ClipsSupported)
            {
                retr.Add(new XElement("clips",
                    new XAttribute("supported", this.ClipsSupported)));
            }
            if (this.StillsSupported)
            {
                retr.Add(new XElement("stills",
                    new XAttribute("supported", this.StillsSupported)));
            }

            retr.Add(this.Constraints.Serialize());

            return retr;
        }

        /// <summary>
        /// Like SiteMetadata.TryLoad, format is always a new instance, whatever Reload returns.
        /// </summary>
        public static bool TryLoad(XElement element, out SiteMediaFormat format)
        {
            format = new SiteMediaFormat();
            return format.Reload(element);
        }

    }

    /// <summary>
    /// Holds a maximum duration, a maximum file size and a command line. Values of zero or below,
    /// including the -1 default, are left out of the XML by Serialize.
    /// </summary>
    public sealed class SiteMediaFormatConstraints : BaseNotifier
    {
        private double _MaxDuration;

        private double _MaxFileSize;

        private string _TranscodingCommand;

        /// <summary>
        /// Public setter. The change test uses double inequality, so assigning NaN notifies every
        /// time, because NaN never equals itself.
        /// </summary>
        public double MaxDuration
        {
            get
            {
                double retr = -1;
                lock (this.SyncContext)
                {
                    retr = this._MaxDuration;

                }

                return retr;
            }
            set
            {
                double oldValue = this.MaxDuration;
                lock (this.SyncContext)
                {
                    this._MaxDuration = value;
                }
                if (this.ForceNotifications || this.MaxDuration != oldValue)
                {
                    this.NotifyPropertyChanged("MaxDuration");
                }
            }
        }

        /// <summary>
        /// The number passes through Reload and Serialize unchanged; this class sets no unit for
        /// it.
        /// </summary>
        public double MaxFileSize
        {
            get
            {
                double retr = -1;
                lock (this.SyncContext)
                {
                    retr = this._MaxFileSize;

                }

                return retr;
            }
            set
            {
                double oldValue = this.MaxFileSize;
                lock (this.SyncContext)
                {
                    this._MaxFileSize = value;
                }
                if (this.ForceNotifications || this.MaxFileSize != oldValue)
                {
                    this.NotifyPropertyChanged("MaxFileSize");
                }
            }
        }


        /// <summary>
        /// Can hold null if a caller assigns it; Serialize treats null like empty and writes no
        /// command_line.
        /// </summary>
        public string TranscodingCommand
        {
            get
            {
                string retr = string.Empty;
                lock (this.SyncContext)
                {
                    retr = this._TranscodingCommand;

                }

                return retr;
            }
            set
            {
                string oldValue = this.TranscodingCommand;
                lock (this.SyncContext)
                {
                    this._TranscodingCommand = value;
                }
                if (this.ForceNotifications || this.TranscodingCommand != oldValue)
                {
                    this.NotifyPropertyChanged("TranscodingCommand");
                }
            }
        }

        /// <summary>
        /// These starting values are exactly the ones Serialize omits, so a fresh instance
        /// serializes to an empty &lt;constraints /&gt;.
        /// </summary>
        public SiteMediaFormatConstraints()
        {
            this.MaxDuration = -1;
            this.MaxFileSize = -1;
            this.TranscodingCommand = string.Empty;
        }

        /// <summary>
        /// Reads the maxduration and maxsize attributes and a command_line child. A missing limit
        /// attribute keeps the current value, while one that does not parse becomes -1. A missing
        /// command_line clears the command.
        /// </summary>
        public bool Reload(XElement element)
        {
            if (null == element || element.Name.LocalName != "constraints")
            {
                return false;
            }

            // Flag that will get returned at the end of the function
            bool retr = false;

            // Keep track of the original settings
            double _MaxDuration = this.MaxDuration;
            double _MaxFileSize = this.MaxFileSize;
            string _TranscodingCommand = this.TranscodingCommand;

            try
            {

                if (element.Attribute("maxduration") != null)
                {
                    double _result = 0;

                    // double.TryParse here uses the invariant culture, matching how Serialize
                    // writes the value.
                    if (double.TryParse(element.Attribute("maxduration").Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out _result))
                    {
                        this.MaxDuration = _result;
                    }
                    else
                    {
                        this.MaxDuration = -1;
                    }
                }



                if (element.Attribute("maxsize") != null)
                {
                    double _result = 0;

                    // Example: maxsize="1,048,576" parses to 1048576 because AllowThousands is
                    // set, while maxsize="10MB" fails and gives -1.
                    if (double.TryParse(element.Attribute("maxsize").Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out _result))
                    {
                        this.MaxFileSize = _result;
                    }
                    else
                    {
                        this.MaxFileSize = -1;
                    }
                }

                if (element.Element("command_line") != null)
                {
                    // Value joins all text inside the element, including the text of any nested
                    // children.
                    this.TranscodingCommand = element.Element("command_line").Value;

                }
                else
                {
                    this.TranscodingCommand = string.Empty;

                }

                // Everything appears to have worked
                retr = true;
            }
            catch
            {
                this.MaxDuration = _MaxDuration;
                this.MaxFileSize = MaxFileSize;
                this.TranscodingCommand = _TranscodingCommand;

                retr = false;
            }

            return retr;
        }

        public string Serialize(SaveOptions options)
        {
            return this.Serialize().ToString(options);
        }

        /// <summary>
        /// Limits become attributes only when above zero, so 0 and -1 both disappear. XAttribute
        /// formats the double in the invariant culture, so 2.5 becomes maxduration="2.5" and reads
        /// back through the Reload above.
        /// </summary>
        public XElement Serialize()
        {
            XElement retr
                = new XElement("constraints");

            if (this.MaxDuration > 0)
            {
                retr.Add(new XAttribute("maxduration", this.MaxDuration));

            }

            if (this.MaxFileSize > 0)
            {
                retr.Add(new XAttribute("maxsize", this.MaxFileSize));

            }

            if (!string.IsNullOrEmpty(this.TranscodingCommand))
            {
                // SetValue stores the command as text and escapes characters such as < and &, so
                // Reload gets the same string back through Value.
                XElement _TranscodeCommand = new XElement("command_line");
                _TranscodeCommand.SetValue(this.TranscodingCommand);
                retr.Add(_TranscodeCommand);
            }



            return retr;
        }

        /// <summary>
        /// Always assigns a new instance to format; check the returned bool for success.
        /// </summary>
        public static bool TryLoad(XElement element, out SiteMediaFormatConstraints format)
        {
            format = new SiteMediaFormatConstraints();
            return format.Reload(element);
        }
    }
}
