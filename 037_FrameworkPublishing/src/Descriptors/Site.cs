/*
 * Describes one publishing destination served by an external executable: its name, identifier,
 * install, logo and export locations, its preset requirements, and nested metadata and
 * media-format records. Reload and TryLoad fill it from a "site" XML element, and Serialize writes
 * one back. SetMetadataDefaults runs after construction and after each reload to copy the
 * identifier and a default media type into the metadata. ProcessQuery applies a response string,
 * either an error code or a site element, and records the outcome in HasQueryError.
 * TryAuthenticate launches the executable on a background task and feeds its output lines to the
 * account.
 */
using Components.UI.Controls;
using Framework.WinFormsInterop;

namespace Framework.Publishing.Descriptors
{
    using System;
    using System.Text.RegularExpressions;
    using System.Xml.Linq;

    /// <summary>
    /// The locked properties follow the same read, lock, write, then notify sequence as in
    /// AccountInfo. Those with private setters are changed only by the constructor, Reload and
    /// ProcessQuery.
    /// </summary>
    public sealed class Site : BaseNotifier
    {
        #region Private Members

        private string _Name;
        private string _LogoLocation;
        private string _AppLocation;
        private string _ExportLocation;

        private bool _RequiresStillPreset;
        private bool _RequiresClipsPreset;

        private Guid _Identifier;

        private SiteMetadata _Metadata;
        private SiteMediaFormat _Formats;

        private bool _HasQueryError;

        #endregion

        #region Public Properties

        public string Name
        {
            get
            {
                var name = string.Empty;

                lock (SyncContext)
                {
                    name = _Name;
                }

                return name;
            }
            set
            {
                var tag = Name;

                lock (SyncContext)
                {
                    _Name = value;
                }

                if (ForceNotifications || Name != tag)
                {
                    NotifyPropertyChanged("Name");
                }
            }
        }

        public string LogoLocation
        {
            get
            {
                var logo = string.Empty;

                lock (SyncContext)
                {
                    logo = _LogoLocation;
                }

                return logo;
            }
            set
            {
                var tag = LogoLocation;

                lock (SyncContext)
                {
                    _LogoLocation = value;
                }

                if (ForceNotifications || LogoLocation != tag)
                {
                    NotifyPropertyChanged("LogoLocation");
                }
            }
        }

        public string AppLocation
        {
            get
            {
                var site = string.Empty;

                lock (SyncContext)
                {
                    site = _AppLocation;
                }

                return site;
            }
            set
            {
                var tag = AppLocation;

                lock (SyncContext)
                {
                    _AppLocation = value;
                }

                if (ForceNotifications || AppLocation != tag)
                {
                    NotifyPropertyChanged("AppLocation");
                }
            }
        }

        public string ExportLocation
        {
            get
            {
                var export = string.Empty;

                lock (SyncContext)
                {
                    export = _ExportLocation;
                }

                return export;
            }
            set
            {
                var tag = ExportLocation;

                lock (SyncContext)
                {
                    _ExportLocation = value;
                }

                if (ForceNotifications || ExportLocation != tag)
                {
                    NotifyPropertyChanged("ExportLocation");
                }
            }
        }

        /// <summary>
        /// The web page where a preset for this site is configured ("configure" in the site's XML).
        /// </summary>
        public string ConfigureURL { get; set; }

        public bool HasQueryError
        {
            get
            {
                var query = false;

                lock (SyncContext)
                {
                    query = _HasQueryError;
                }

                return query;
            }
            private set
            {
                var query = HasQueryError;

                lock (SyncContext)
                {
                    _HasQueryError = value;
                }

                if (ForceNotifications || HasQueryError != query)
                {
                    NotifyPropertyChanged("HasQueryError");
                }
            }
        }

        public SiteMetadata Metadata
        {
            get
            {
                SiteMetadata data = null;

                lock (SyncContext)
                {
                    data = _Metadata;
                }

                return data;
            }
            private set
            {
                var tag = Metadata;

                lock (SyncContext)
                {
                    _Metadata = value;
                }

                if (ForceNotifications || Metadata != tag)
                {
                    NotifyPropertyChanged("Metadata");
                }
            }
        }

        public SiteMediaFormat Formats
        {
            get
            {
                SiteMediaFormat format = null;

                lock (SyncContext)
                {
                    format = _Formats;
                }

                return format;
            }
            private set
            {
                var tag = Formats;

                lock (SyncContext)
                {
                    _Formats = value;
                }

                if (ForceNotifications || Formats != tag)
                {
                    NotifyPropertyChanged("Formats");
                }
            }
        }

        public Guid Identifier
        {
            get
            {
                var id = Guid.Empty;

                lock (SyncContext)
                {
                    id = _Identifier;
                }

                return id;
            }
            set
            {
                var tag = Identifier;

                lock (SyncContext)
                {
                    _Identifier = value;
                }

                if (ForceNotifications || Identifier != tag)
                {
                    NotifyPropertyChanged("Identifier");
                }
            }
        }

        /// <summary>
        /// Reads straight from Metadata, which the constructor always creates. IsRegularPlugin
        /// below is true only when both Metadata flags are false.
        /// </summary>
        public bool IsExportPlugin
        {
            get { return Metadata.ExportSupported; }
        }

        public bool IsFTPPlugin
        {
            get { return Metadata.FTPSupported; }
        }

        public bool IsRegularPlugin
        {
            get { return !IsExportPlugin && !IsFTPPlugin; }
        }

        public bool RequiresStillPreset
        {
            get
            {
                var required = false;

                lock (SyncContext)
                {
                    required = _RequiresStillPreset;
                }

                return required;
            }
            private set
            {
                var required = RequiresStillPreset;

                lock (SyncContext)
                {
                    _RequiresStillPreset = value;
                }

                if (ForceNotifications || RequiresStillPreset != required)
                {
                    NotifyPropertyChanged("RequiresStillPreset");
                }
            }
        }

        public bool RequiresClipsPreset
        {
            get
            {
                var required = false;

                lock (SyncContext)
                {
                    required = _RequiresClipsPreset;
                }

                return required;
            }
            private set
            {
                var required = RequiresClipsPreset;

                lock (SyncContext)
                {
                    _RequiresClipsPreset = value;
                }

                if (ForceNotifications || RequiresClipsPreset != required)
                {
                    NotifyPropertyChanged("RequiresClipsPreset");
                }
            }
        }
        #endregion

        #region Constructor & Override

        public Site(string name, string appLocation, string logoLocation = "")
        {
            // Null and empty arguments both become String.Empty. A site built as new Site("", "")
            // therefore serializes as a bare element until Reload supplies a name and location.
            Name = !String.IsNullOrEmpty(name) ? name : String.Empty;
            AppLocation = !String.IsNullOrEmpty(appLocation) ? appLocation : String.Empty;
            LogoLocation = !String.IsNullOrEmpty(logoLocation) ? logoLocation : String.Empty;
            ExportLocation = String.Empty;

            Metadata = new SiteMetadata();
            Formats = new SiteMediaFormat();

            // A fresh Identifier is generated before SetMetadataDefaults, which needs both Formats
            // and Identifier in place. Reload replaces it only when the XML carries a parsable id.
            Identifier = Guid.NewGuid();
            SetMetadataDefaults();
        }

        #endregion

        #region Public Methods

        public bool Reload(XElement element)
        {
            // An element not named "site" is rejected before anything is touched, and
            // SetMetadataDefaults does not run on that path.
            if (element == null || element.Name.LocalName != "site")
            {
                return false;
            }

            var success = false;

            // Snapshot of the current values, written back in the catch so that a throw midway
            // restores these properties to what they were before the call.
            var name = Name;
            var id = Identifier;

            var app = AppLocation;
            var logo = LogoLocation;
            var export = ExportLocation;

            var meta = Metadata;
            var format = Formats;

            var videoPreset = RequiresClipsPreset;
            var stillPreset = RequiresStillPreset;

            try
            {
                // Each attribute is applied only when present; an absent one keeps the current
                // value rather than resetting it.
                if (element.Attribute("name") != null)
                    Name = element.Attribute("name").Value;

                if (element.Attribute("id") != null)
                {
                    var identifier = Guid.Empty;
                    // An id that does not parse as a Guid is skipped, the existing Identifier
                    // stays, and the reload still reports success.
                    if (Guid.TryParse(element.Attribute("id").Value, out identifier))
                        Identifier = identifier;
                }

                // If converting the attribute value throws, the catch below restores the snapshot
                // and Reload returns false.
                if (element.HasAttribute("requires_video_preset"))
                    RequiresClipsPreset = element.GetValueFromAttribute<bool>("requires_video_preset");
                if (element.HasAttribute("requires_stills_preset"))
                    RequiresStillPreset = element.GetValueFromAttribute<bool>("requires_stills_preset");

                if (element.Attribute("location") != null)
                    AppLocation = element.Attribute("location").Value;

                if (element.Attribute("logo") != null)
                    LogoLocation = element.Attribute("logo").Value;

                if (element.Attribute("export") != null)
                    ExportLocation = element.Attribute("export").Value;

                if (element.Attribute("configure") != null)
                    ConfigureURL = element.Attribute("configure").Value;

                // Metadata and Formats reload their own child elements into the existing objects.
                if (element.Element("metadata") != null)
                    Metadata.Reload(element.Element("metadata"));

                if (element.Element("formats") != null)
                    Formats.Reload(element.Element("formats"));

                success = true;
            }
            catch
            {
                Name = name;
                Identifier = id;
                AppLocation = app;
                LogoLocation = logo;
                ExportLocation = export;
                Metadata = meta;
                Formats = format;
                RequiresClipsPreset = videoPreset;
                RequiresStillPreset = stillPreset;

                success = false;
            }

            // Runs after success and failure alike, so Metadata.ID follows whichever Identifier is
            // now in place and DefaultMediaType follows Formats.
            SetMetadataDefaults();
            return success;
        }

        // The metadata carries the site's identifier, and the media its formats support, which a new account takes.
        private void SetMetadataDefaults()
        {
            Metadata.ID = Identifier;
            // Example: clips and stills both supported gives Both, clips alone gives Clips, and
            // stills alone or neither gives Stills.
            Metadata.DefaultMediaType = (Formats.ClipsSupported && Formats.StillsSupported) ? MediaType.Both : (Formats.ClipsSupported ? MediaType.Clips : MediaType.Stills);
        }

        public string Serialize(SaveOptions options)
        {
            // String form of the element built below, formatted according to options.
            return Serialize().ToString(options);
        }

        public XElement Serialize()
        {
            var root = new XElement("site");

            // Without both a name and a location, the result is a bare site element with no
            // attributes and no children.
            if (string.IsNullOrEmpty(AppLocation) || string.IsNullOrEmpty(Name))
            {
                return root;
            }

            root.Add(new XAttribute("name", Name));
            root.Add(new XAttribute("id", Identifier.ToString()));
            root.Add(new XAttribute("location", AppLocation));

            // Preset flags are written only when true. Reload leaves a flag unchanged when its
            // attribute is missing, so false travels as absence.
            if (RequiresClipsPreset)
                root.Add(new XAttribute("requires_video_preset", "true"));
            if (RequiresStillPreset)
                root.Add(new XAttribute("requires_stills_preset", "true"));

            if (!string.IsNullOrEmpty(LogoLocation))
                root.Add(new XAttribute("logo", LogoLocation));


            if (!string.IsNullOrEmpty(ExportLocation))
                root.Add(new XAttribute("export", ExportLocation));

            if (!string.IsNullOrEmpty(ConfigureURL))
                root.Add(new XAttribute("configure", ConfigureURL));

            // Metadata and Formats always add their own serialized elements as children.
            root.Add(Metadata.Serialize());
            root.Add(Formats.Serialize());

            return root;
        }

        public void ProcessQuery(string response)
        {
            // A null or empty response returns before HasQueryError is touched, so the earlier
            // value is kept.
            if (String.IsNullOrEmpty(response))
            {
                return;
            }

            try
            {
                // Set first, so every path that returns early or throws into the empty catch
                // leaves the flag raised. Only a Success error code or a completed Reload clears
                // it.
                HasQueryError = true;

                if ((response.StartsWith("Error:")))
                {
                    // Responses starting with "Error:" are mapped to an ErrorCode, and any code
                    // other than Success keeps the flag set.
                    var error = ErrorCodes.GetErrorFromString(response);
                    
                    if (error == ErrorCode.Success)
                    {
                        HasQueryError = false;
                    }
                }
                else
                {
                    // Malformed XML throws here and the exception is swallowed, leaving
                    // HasQueryError true. A root not named site also returns with the flag still
                    // set.
                    var result = XElement.Parse(response);
                    
                    if (result.Name.LocalName != "site")
                    {
                        return;
                    }

                    Reload(result);

                    HasQueryError = false;
                }
            }
            catch { }
        }

        public void TryAuthenticate(Account account)
        {
            // A null account, or one already flagged as authorizing, is ignored.
            if (account == null || account.IsAuthorizing)
            {
                return;
            }

            var acct = account;

            System.Threading.Tasks.Task.Run(() =>
            {
                var user = acct;
                // IsAuthorizing is set inside the task, on a thread-pool thread. The pin and
                // continuation fields are reset between IgnoreNotifications true and false.
                user.IsAuthorizing = true;
                user.IgnoreNotifications = true;
                user.Pincode = String.Empty;
                user.RequiresPin = false;
                user.IsContinuing = true;
                user.IgnoreNotifications = false;

                // Example: with web authentication the final line is the mode and inputpin pair
                // followed by -user and the account ID in quotes. Otherwise -user and -auth carry
                // the escaped user name and auth value.
                var arguments = "-mode \"Authenticate\" -inputpin \"ErrCode\" ";
                // Path.Combine drops the earlier parts when AppLocation is rooted, so an absolute
                // AppLocation is used as is. A relative one resolves under the Configuration
                // folder of the base directory.
                var path = System.IO.Path.GetFullPath(System.IO.Path.Combine(System.AssemblyResolver.BaseDirectory, "Configuration", AppLocation));

                if (Metadata.UseWebAuthentication)
                {
                    arguments += string.Format("-user \"{0}\"", user.ID.ToString());
                }
                else
                {
                    arguments += string.Format("-user \"{0}\" -auth \"{1}\"", EscapeArgument(user.UserName), EscapeArgument(user.Auth));
                }

                if (!String.IsNullOrEmpty(user.RemoteMediaLocation))
                {
                    // The export path is appended only when the account has one, escaped like the
                    // other quoted values.
                    arguments += string.Format(" -export \"{0}\"", EscapeArgument(user.RemoteMediaLocation));
                }

                try
                {
                    // Standard output is redirected so its lines can be read asynchronously.
                    // Standard input is redirected too, and the process object is handed to the
                    // response handler along with each line.
                    var psi = new System.Diagnostics.ProcessStartInfo()
                    {
                        FileName = path,
                        Arguments = arguments,
                        CreateNoWindow = true,
                        WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden,
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        RedirectStandardInput = true
                    };

                    var plugin = new System.Diagnostics.Process() { StartInfo = psi };
                    plugin.Start();
                    // The handler is attached after Start but before BeginOutputReadLine, which is
                    // what begins delivering lines, so none are missed. The last event, raised
                    // when the stream closes, carries null Data.
                    plugin.OutputDataReceived += (sender, e) => { user.ProcessAuthResponse(e.Data, plugin); };

                    plugin.BeginOutputReadLine();
                    // Blocks this task's thread until the executable exits, so IsAuthorizing stays
                    // true for the whole run.
                    plugin.WaitForExit();
                }
                catch { }

                // Reached whether the process ran or its launch threw, since the catch above is
                // empty.
                user.IsAuthorizing = false;
            });
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Escapes a value for placement inside double quotes on a Windows-style command line. Null
        /// and empty values come back unchanged.
        /// </summary>
        private static string EscapeArgument(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            // Each quote gets a backslash, and any backslashes just before it are doubled.
            // Example: a, backslash, quote, b matches with one captured backslash and becomes a,
            // three backslashes, quote, b.
            var escaped = Regex.Replace(value, @"(\\*)""", @"$1$1\""");
            // Trailing backslashes are doubled so they do not escape the closing quote the caller
            // adds. Example: a value ending in one backslash ends in two.
            return Regex.Replace(escaped, @"(\\+)$", @"$1$1");
        }

        #endregion

        #region Static Methods

        public static bool TryLoad(XElement element, out Site site)
        {
            // site is never null on return, even when Reload fails or the element is null. An
            // element without an id keeps the Guid the constructor generated.
            site = new Site("", "");

            var success = site.Reload(element);
            return success;
        }

        #endregion
    }
}
