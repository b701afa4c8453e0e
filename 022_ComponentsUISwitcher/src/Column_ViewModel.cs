namespace Components.UI.Switcher
{
    using Components.UI.CG;
    using Components.UI.Config;
    using Components.UI.FileBrowsers;
    using Components.UI.Services.Interfaces.Constants;
    using Components.UI.Services.Interfaces.Entities;
    using Components.UI.Services.Interfaces.Services;
    using Components.UI.Shortcuts;
    using Components.UI.Switcher.Interfaces.Constants;
    using Components.UI.Switcher.Interfaces.Entities;
    using Components.UI.VideoControls;
    using Framework.Data.Messages;
    using Framework.UI;
    using Framework.UI.Commands;
    using Framework.UI.Localization;
    using Framework.UI.Video.AutoColor;
    using Framework.UI.Video.HotSpots;
    using Framework.Versions.Data;
    using Framework.Versions.Data.Xml;
    using FrameWork.Win32Utilities;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Input;
    using ICommand = System.Windows.Input.ICommand;
    using DelegateCommand = Framework.UI.Commands.DelegateCommand;
    using InputTallyMacros = Framework.UI.Video.InputTallyMacros;

    using Framework.UI.Video;
    /// <summary>
    /// Class for the routing switchers' columns.
    /// </summary>
    public sealed class Column : IColumn, ISource, INotifyPropertyChanged
    {
        #region Constants and Fields

        ///<summary>
        /// Internal id of the column.
        ///</summary>
        private string _Id = null;

        /// <summary>
        /// Whether the column is connected to a router.
        /// </summary>
        private bool _IsConnectedToRouter = false;

        ///<summary>
        /// Name of the current router source.
        ///</summary>
        private string _CurrentRouterSourceName = "";

        ///<summary>
        /// Determines whether to use the external long name as the long name
        ///</summary>
        private bool _UseExternalNameForLongName = false;

        ///<summary>
        /// Custom long name for the column.
        ///</summary>
        private string _CustomLongName;

        ///<summary>
        /// Custom short name for the column.
        ///</summary>
        private string _CustomShortName;

        ///<summary>
        /// Name of the current IP source.
        ///</summary>
        private string _CurrentIpSourceName = "";

        ///<summary>
        /// Address of the current IP source.
        ///</summary>
        private string _CurrentIpSourceAddress = "";

        ///<summary>
        /// Full name of the current IP source.
        ///</summary>
        private string _CurrentIpSourceFullName = "";

        ///<summary>
        /// Audio signals assigned to this switcher column. (It must be a list because Multi column switchers can have multiple audio signals.)
        ///</summary>
        private List<int> _AudioNums = new List<int>();

        /// <summary>
        /// Default long name for the column.
        /// </summary>
        private readonly string m_default_long_name;

        /// <summary>
        /// Default short name for the column.
        /// </summary>
        private readonly string m_default_short_name;

        /// <summary>
        /// Response name for the column.
        /// </summary>
        private string m_response_name;

        /// <summary>
        /// Command name for the column.
        /// </summary>
        private string m_command_name;

        /// <summary>
        /// Whether the external source in the column is clear black.
        /// </summary>
        private bool _isExternalSourceBlack = false;

        /// <summary>
        /// Alternative names of the column.
        /// </summary>
        private List<string> _Aliases = new List<string>();

        /// <summary>
        /// Switcher type
        /// </summary>
        private ColumnType _type;

        /// <summary>
        /// Input item on the video control bar
        /// </summary>
        private IInput m_input;

        /// <summary>
        /// Comment on the column
        /// </summary>
        private string m_comment = "";

        /// <summary>
        /// Active DDR source.
        /// </summary>
        private ActiveSource _DdrActiveSource = ActiveSource.None;

        /// <summary>
        /// The physical source corresponding to DDR input A (if DDR).
        /// </summary>
        internal int? _DdrSourceA = null;

        /// <summary>
        /// The physical source corresponding to DDR input B (if DDR).
        /// </summary>
        internal int? _DdrSourceB = null;

        /// <summary>
        /// Column's simulated input data (if a simulated input).
        /// </summary>
        private SimulatedInputData _simInpData = null;
        #endregion

        #region Events
        /// <summary>
        /// Event that is raised before the ShortName is changed.
        /// Registered to by the ColumnViewModel.
        /// </summary>
        public event EventHandler<StringChangedEventArgs> PreviewShortNameChanged;

        /// <summary>
        /// Event that is raised when the LongName is changed.
        /// Registered to by the ColumnViewModel.
        /// </summary>
        public event EventHandler LongNameChanged;

        /// <summary>
        /// Event that is raised when the ShortName is changed.
        /// Registered to by the ColumnViewModel.
        /// </summary>
        public event EventHandler ShortNameChanged;

        /// <summary>
        /// Event that is raised when the Ip Source Name is changed.
        /// Registered to by the ColumnViewModel.
        /// </summary>
        public event EventHandler CurrentIpSourceNameChanged;
        /// <summary>
        /// Event that is raised when the Ip Source Address is changed.
        /// Registered to by the ColumnViewModel.
        /// </summary>
        public event EventHandler CurrentIpSourceAddressChanged;

        /// <summary>
        /// Event that is raised when the Ip Source Full Name is changed.
        /// Registered to by the ColumnViewModel.
        /// </summary>
        public event EventHandler CurrentIpSourceFullNameChanged;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the default long name for the switcher column.
        /// </summary>
        public string DefLongName
        {
            get { return this.m_default_long_name; }
        }

        /// <summary>
        /// Gets the default short name for the switcher column.
        /// </summary>
        public string DefShrtName
        {
            get { return this.m_default_short_name; }
        }

        /// <summary>
        /// Gets or sets the flag for the external source in the column that is Clear Black.
        /// </summary>
        public bool IsExternalSourceBlack
        {
            get
            {
                return _isExternalSourceBlack;
            }
            set
            {
                if (_isExternalSourceBlack != value)
                {
                    // Both the write and the notification are marshalled together, so the
                    // comparison can run against a value that is still pending.
                    NetUtilities.BeginInvokeIfNecessary(delegate
                                                  {
                                                      _isExternalSourceBlack = value;
                                                      NotifyPropertyChanged("IsExternalSourceBlack");
                                                  });
                }
            }
        }

        /// <summary>
        /// Gets the Id for a column.
        /// This is how set/cfg files store switcher source names.
        /// </summary>
        public string Id
        {
            get { return _Id; }
        }

        /// <summary>
        /// Gets or sets the Aliases for a column.
        /// </summary>
        public List<string> Aliases
        {
            get { return _Aliases; }
            set { _Aliases = value; }
        }

        /// <summary>
        /// Gets if this Column represents an IP input or not.
        /// </summary>
        public bool IsIPSource { get; private set; }

        /// <summary>
        /// Gets or sets if the column is connected to a router
        /// </summary>
        public bool IsConnectedToRouter
        {
            get { return _IsConnectedToRouter; }
            set
            {
                if (_IsConnectedToRouter != value)
                {
                    _IsConnectedToRouter = value;
                    NotifyPropertyChanged("IsConnectedToRouter");
                    // The displayed names depend on the router connection, so they are re-notified
                    // along with the flag.
                    NotifyPropertyChanged("CustomLongName");
                    NotifyPropertyChanged("CustomLongNameWithLeadingSpace");
                    NotifyPropertyChanged("CustomShortName");
                }
            }
        }

        /// <summary>
        /// Gets or sets the current router source.
        /// </summary>
        public string CurrentRouterSourceName
        {
            get { return _CurrentRouterSourceName; }
            set
            {
                // A null value is ignored while the stored name is already null or empty. This
                // keeps the setter from marking the column as connected.
                if ((value == null) && (string.IsNullOrEmpty(_CurrentRouterSourceName)))
                {
                    return; // value not being changed (still, or back, to null/empty)
                }

                if (!string.Equals(_CurrentRouterSourceName, value, StringComparison.Ordinal))
                {
                    _CurrentRouterSourceName = value;
                    // The backing field is written directly, so no IsConnectedToRouter
                    // notification is raised. Any non-equal assignment marks the column connected,
                    // including one to an empty string.
                    _IsConnectedToRouter = true;
                    NotifyPropertyChanged("CurrentRouterSourceName");
                    NotifyPropertyChanged("CustomLongName");
                    NotifyPropertyChanged("CustomLongNameWithLeadingSpace");
                    NotifyPropertyChanged("CustomShortName");

                    // Only names that pass the guard are persisted, under
                    // "CurrentRouterSourceName_<ColumnIndex>".
                    SessionHandler.GetSessionHandler().SetAttribute("CurrentRouterSourceName_" + ColumnIndex, _CurrentRouterSourceName);
                }
            }
        }

        /// <summary>
        /// Gets or sets if the external name should be used for the long name
        /// </summary>
        public bool UseExternalNameForLongName
        {
            get { return _UseExternalNameForLongName; }
            set
            {
                if (_UseExternalNameForLongName != value)
                {
                    _UseExternalNameForLongName = value;
                    SessionHandler.GetSessionHandler().SetAttribute("UseExternalNameForLongName_" + ColumnIndex, _UseExternalNameForLongName.ToString());

                    NotifyPropertyChanged("UseExternalNameForLongName");
                    NotifyPropertyChanged("CustomLongName");
                    NotifyPropertyChanged("CustomLongNameWithLeadingSpace");
                    NotifyPropertyChanged("CustomShortName");
                }
            }
        }

        /// <summary>
        /// Gets or sets the current IP source name.
        /// </summary>
        public string CurrentIpSourceName
        {
            get { return _CurrentIpSourceName; }
            set
            {
                if (!string.Equals(_CurrentIpSourceName, value, StringComparison.Ordinal))
                {
                    _CurrentIpSourceName = value;
                    NotifyPropertyChanged("CurrentIpSourceName");
                    NotifyPropertyChanged("CustomLongName");
                    NotifyPropertyChanged("CustomLongNameWithLeadingSpace");
                    NotifyPropertyChanged("CustomShortName");
                    if (CurrentIpSourceNameChanged != null)
                    {
                        CurrentIpSourceNameChanged(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the current IP source.
        /// </summary>
        public string CurrentIpSourceAddress
        {
            get { return _CurrentIpSourceAddress; }
            set
            {
                if (!string.Equals(_CurrentIpSourceAddress, value, StringComparison.Ordinal))
                {
                    _CurrentIpSourceAddress = value;
                    NotifyPropertyChanged("CurrentIpSourceAddress");
                    if (CurrentIpSourceAddressChanged != null)
                    {
                        CurrentIpSourceAddressChanged(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the current IP source full name.
        /// </summary>
        public string CurrentIpSourceFullName
        {
            get { return _CurrentIpSourceFullName; }
            set
            {
                if (!string.Equals(_CurrentIpSourceFullName, value, StringComparison.Ordinal))
                {
                    _CurrentIpSourceFullName = value;
                    NotifyPropertyChanged("CurrentIpSourceFullName");
                    if (CurrentIpSourceFullNameChanged != null)
                    {
                        CurrentIpSourceFullNameChanged(this, new EventArgs());
                    }
                }
            }
        }


        /// <summary>
        /// Gets or sets the custom name for the switcher column.
        /// When external names are used, the router or IP source name is returned instead.
        /// </summary>
        public string CustomLongName
        {
            get
            {
                // Precedence when external names are on: a connected router with a non-empty name
                // first, then a non-empty IP source name, then the custom name.
                if (_UseExternalNameForLongName)
                {
                    if (_IsConnectedToRouter && !string.IsNullOrEmpty(_CurrentRouterSourceName))
                    {
                        return _CurrentRouterSourceName;
                    }
                    else if (!string.IsNullOrEmpty(_CurrentIpSourceName))
                    {
                        return _CurrentIpSourceName;
                    }
                    else
                    {
                        return _CustomLongName;
                    }
                }
                else
                {
                    return _CustomLongName;
                }
            }
            set
            {
                if (!string.Equals(_CustomLongName, value, StringComparison.Ordinal))
                {
                    _CustomLongName = value;
                    SessionHandler.GetSessionHandler().SetAttribute("CustomLongName_" + ColumnIndex, _CustomLongName);

                    // _Id must be non-null; the shortcut key is "<id lowercased>_long_name".
                    Shortcuts.GetShortcuts().SetState( _Id.ToLower() + "_long_name", _CustomLongName );
                    NotifyPropertyChanged("CustomLongName");
                    NotifyPropertyChanged("CustomLongNameWithLeadingSpace");
                    Shortcuts.GetShortcuts().SendShortcutToMacro( _Id.ToLower() + "_long_name", _CustomLongName );
                    // Only long-name and comment changes refresh the switcher datalink; short-name
                    // changes do not.
                    Switcher.UpdateSwitcherDatalink();
                    if (LongNameChanged != null)
                    {
                        LongNameChanged(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Gets the Long Name of a switcher column for display.
        /// This isn't a property with a setter because notification is only required when changing the custom long name.
        /// </summary>
        public string CustomLongNameWithLeadingSpace
        {
            get
            {
                return " " + CustomLongName;
            }
        }

        /// <summary>
        /// Gets or sets the custom short name for the switcher column.
        /// A short name without spaces is cut to ten characters and split after the fifth; one with spaces is cut to eleven.
        /// </summary>
        public string CustomShortName
        {
            get
            {
                if (_UseExternalNameForLongName)
                {
                    // An external name is used as the short name only when it has at least two
                    // words and every word is at most four characters long. For example, "CAM 1"
                    // qualifies, while "CAMERA 1" or "STAGE" falls back to _CustomShortName.
                    bool useExternalForShort = true;
                    string currentSourceName = null;
                    if (_IsConnectedToRouter && !string.IsNullOrEmpty(_CurrentRouterSourceName))
                    {
                        currentSourceName = _CurrentRouterSourceName;
                    }
                    else if (!string.IsNullOrEmpty(_CurrentIpSourceName))
                    {
                        currentSourceName = _CurrentIpSourceName;
                    }

                    if (!string.IsNullOrEmpty(currentSourceName))
                    {
                        // An empty separator array makes Split break on whitespace.
                        string[] splits = currentSourceName.Split(new char[] { });
                        if (splits.Length < 2)
                        {
                            useExternalForShort = false;
                        }

                        foreach (string split in splits)
                        {
                            if (split.Length > 4)
                            {
                                useExternalForShort = false;
                            }
                        }
                    }
                    else
                    {
                        useExternalForShort = false;
                    }

                    if (useExternalForShort)
                    {
                        return currentSourceName;
                    }
                    else
                    {
                        return _CustomShortName;
                    }
                }
                else
                {
                    return _CustomShortName;
                }
            }
            set
            {
                // Subscribers may veto the change by setting Cancel. The check runs before the
                // equality test, so a cancelled or unchanged value leaves everything as it was.
                if (PreviewShortNameChanged != null)
                {
                    StringChangedEventArgs new_string = new StringChangedEventArgs(_CustomShortName, value);
                    PreviewShortNameChanged(this, new_string);
                    if (new_string.Cancel)
                    {
                        return;
                    }
                }

                // put some space between the first 5 and the 2nd 5 characters
                if (!string.Equals(_CustomShortName, value, StringComparison.Ordinal))
                {
                    string source_name_short = value;
                    // A value containing a space is only cut to 11 characters. One with no space
                    // is cut to 10 and then split after the fifth character, so "CAMERANORTH"
                    // becomes "CAMER ANORT". A null value throws here.
                    if (source_name_short.Contains(" "))
                    {
                        if (source_name_short.Length > 11)
                        {
                            source_name_short = source_name_short.Substring(0, 11);
                        }
                    }
                    else
                    {
                        if (source_name_short.Length > 10)
                        {
                            source_name_short = source_name_short.Substring(0, 10);
                        }

                        if (source_name_short.Length > 5)
                        {
                            source_name_short = source_name_short.Insert(5, " ");
                        }
                    }

                    // The stored value is the trimmed one, so reading the property back can differ
                    // from what was assigned.
                    _CustomShortName = source_name_short;
                    SessionHandler.GetSessionHandler().SetAttribute("CustomShortName_" + ColumnIndex, _CustomShortName);

                    // State is set before the notification and the macro send, so listeners that
                    // read the shortcut state see the new value.
                    Shortcuts.GetShortcuts().SetState( _Id.ToLower() + "_short_name", _CustomShortName );
                    NotifyPropertyChanged("CustomShortName");
                    Shortcuts.GetShortcuts().SendShortcutToMacro( _Id.ToLower() + "_short_name", _CustomShortName );
                    if (ShortNameChanged != null)
                    {
                        ShortNameChanged(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the audio channels routed through this column
        /// </summary>
        public List<int> AudioNums
        {
            get { return _AudioNums; }
            set { _AudioNums = value; }
        }

        /// <summary>
        /// Gets first audio channel routed through this column.
        /// </summary>
        public int AudioNum
        {
            get
            {
                if (_AudioNums.Count > 0)
                {
                    return _AudioNums[0];
                }
                else
                {
                    // -1 means no audio channel is assigned.
                    return -1;  // INVALID
                }
            }
        }

        /// <summary>
        /// Gets or sets the custom comment for the switcher column
        /// </summary>
        public string Comment
        {
            get
            {
                return m_comment;
            }
            set
            {
                if (!string.Equals(m_comment, value, StringComparison.Ordinal))
                {
                    m_comment = value;
                    SessionHandler.GetSessionHandler().SetAttribute("Comment_" + ColumnIndex, m_comment);

                    Shortcuts.GetShortcuts().SetState( _Id.ToLower() + "_comment", m_comment );
                    NotifyPropertyChanged("Comment");
                    Shortcuts.GetShortcuts().SendShortcutToMacro( _Id.ToLower() + "_comment", m_comment );
                    Switcher.UpdateSwitcherDatalink();
                }
            }
        }

        /// <summary>
        /// Gets the default response macro string of the column.
        /// </summary>
        public string ResponseName
        {
            get { return m_response_name; }
        }

        /// <summary>
        /// Gets the command macro string of the column.
        /// </summary>
        public string CommandName
        {
            get { return m_command_name; }
        }

        /// <summary>
        /// Gets the default short name for the switcher column.
        /// </summary>
        public string DefaultName
        {
            get { return m_default_short_name; }
        }

        /// <summary>
        /// Gets the Input item on the video control bar
        /// </summary>
        public IInput Input
        {
            get { return m_input; }
            set
            {
                // value must be non-null; the next line dereferences it.
                m_input = value;
                // Each tally macro's flags and events are restored from session keys. The
                // "IsEnabledGlobally." key has a dot after the prefix while the others do not, and
                // InputTallyMacroChanged writes the same key forms.
                if (m_input.InputTallyMacrosS != null)
                {
                    foreach (KeyValuePair<InputTallyMacros.InputTallyMacrosTriggers, InputTallyMacros> pair in m_input.InputTallyMacrosS)
                    {
                        // A missing attribute reads as false for the flags, since only an exact
                        // bool.TrueString match counts.
                        pair.Value.IsEnabledGlobally = bool.TrueString == SessionHandler.GetSessionHandler().GetAttribute("IsEnabledGlobally." + pair.Key.ToString() + "." + ColumnIndex);
                        pair.Value.IsEnabled = bool.TrueString == SessionHandler.GetSessionHandler().GetAttribute("IsEnabled" + pair.Key.ToString() + "." + ColumnIndex);
                        pair.Value.SelectedOnEvent = SessionHandler.GetSessionHandler().GetAttribute("SelectedOnEvent" + pair.Key.ToString() + "." + ColumnIndex);
                        pair.Value.SelectedOffEvent = SessionHandler.GetSessionHandler().GetAttribute("SelectedOffEvent" + pair.Key.ToString() + "." + ColumnIndex);
                        // Setting Input again adds another handler to each macro, and handlers
                        // from the earlier input are not removed.
                        pair.Value.InputTallyMacroChanged += this.InputTallyMacroChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the Title for the input. This is a required member of the <see cref="ISource"/> interface.
        /// </summary>
        /// <remarks>Explicitly implemented for clarity.</remarks>
        string ISource.Title { get { return CustomShortName; } }

        /// <summary>
        /// Gets or sets the category with which this source is associated.
        /// This is a required member of the <see cref="ISource"/> interface.
        /// </summary>
        public ISourceCategory SourceCategory { get; set; }

        /// <summary>
        /// Gets source usage for this column.
        /// This is a required member of the <see cref="ISource"/> interface.
        /// </summary>
        public SourceUsage SourceUsage { get; private set; }

        public FBBinDataItem BufferDataItem { get; set; }

        /// <summary>
        /// Gets the short name of the column.
        /// </summary>
        string IColumn.ShortName { get { return CustomShortName; } }

        /// <summary>
        /// Gets the long name of the column.
        /// </summary>
        string IColumn.LongName { get { return CustomLongName; } }

        #endregion

        #region Private Methods
        /// <summary>
        /// Updates the Source Usage based on the type of source.
        /// </summary>
        private void UpdateSourceUsage()
        {
            // Other gets no usage. Every other type is a Monitor, with a flag added for
            // FrameBuffer, VirtualInput, Black or a user DDR (its drive).
            SourceUsage = Type == ColumnType.Other
                ? SourceUsage.None
                : SourceUsage.Monitor
                 | (Type == ColumnType.FrameBuffer ? SourceUsage.RealtimeVideoSource : SourceUsage.None)
                 | (Type == ColumnType.VirtualInput ? SourceUsage.VirtualLiveSource : SourceUsage.None)
                 | (Type == ColumnType.Black ? SourceUsage.BlackSource : SourceUsage.None)
                 | (IsUserDdr ? SourceUsage.UserDrive : SourceUsage.None);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Restores default name for the column.
        /// </summary>
        public void LoadDefaultLongName()
        {
            CustomLongName = m_default_long_name;
        }

        /// <summary>
        /// Restores default name for the column.
        /// </summary>
        public void LoadDefaultShortName()
        {
            CustomShortName = m_default_short_name;
        }

        /// <summary>
        /// Gets column index of this source
        /// </summary>
        public int ColumnIndex { get; set; }

        public ColumnType Type
        {
            get
            {
                return _type;
            }

            set
            {
                _type = value;
                // SourceUsage is recomputed on every Type change, so the two cannot drift apart.
                this.UpdateSourceUsage();
            }
        }

        public SwitcherType SwitcherType
        {
            get
            {
                switch (Type)
                {
                    case ColumnType.DDR:
                    case ColumnType.VirtualInput:
                    case ColumnType.Previews:
                        return SwitcherType.Simulated;
                    default:
                        return SwitcherType.Physical;
                }
            }
        }


        /// <summary>
        /// Indicates if the column is a simulated (workstation) input.
        /// </summary>
        public bool IsSimulated
        {
            get { return Type == ColumnType.VirtualInput || Type == ColumnType.DDR || Type == ColumnType.Previews; }
        }


        /// <summary>
        /// Indicates if the column is a DDR (SIMULATED OR PHYSICAL).
        /// </summary>
        public bool IsUserDdr
        {
            get { return (Type == ColumnType.DDR || Type == ColumnType.PhysicalDdr); }
        }



        /// <summary>
        /// Enumerates active source for DDR.
        /// </summary>
        public enum ActiveSource
        {
            SourceA,
            SourceB,
            None,
            // The DDR part's status: the DDR shows its live source; on air (source index below 0.5)
            // is its source A, on preview its source B.
            LiveSource,
            OnAir = SourceA,
            Preview = SourceB,
            // The names 026 uses: A and B are the DDR's two sources; Playout is its second slot.
            A = SourceA,
            B = SourceB,
            Playout = SourceB
        };


        /// <summary>
        /// Gets/sets active DDR source.
        /// </summary>
        public ActiveSource DdrActiveSource
        {
            get { return _DdrActiveSource; }
            set
            {
                if (value != _DdrActiveSource)
                {
                    _DdrActiveSource = value;
                    NotifyPropertyChanged("DdrActiveSource");
                    NotifyPropertyChanged("CurrentPhysicalSource");
                    if (DdrActiveSourceChanged != null)
                    {
                        DdrActiveSourceChanged(this, EventArgs.Empty);
                    }
                }
            }
        }


        /// <summary>
        /// Gets the physical source corresponding to DDR A (if DDR).
        /// </summary>
        public int? DdrSourceA
        {
            get { return _DdrSourceA; }
        }

        /// <summary>
        /// Gets the physical source corresponding to DDR B (if DDR).
        /// </summary>
        public int? DdrSourceB
        {
            get { return _DdrSourceB; }
        }


        /// <summary>
        /// Gets the physical source corresponding to the current DDR source.
        /// </summary>
        public int? CurrentPhysicalSource
        {
            // When the active source is None or SourceA, this returns the A source.
            get { return DdrActiveSource == ActiveSource.SourceB ? _DdrSourceB : _DdrSourceA; }
        }

        /// <summary>
        /// Gets current simulated input data (if column is SimInput).
        /// </summary>
        public SimulatedInputData SimInpData
        {
            get { return this._simInpData; }
            set { this._simInpData = value; }
        }
        #endregion

        /// <summary>
        /// The name the switcher knows this column by: its Id, the I/O name its config panel shows.
        /// </summary>
        public string SwitcherName
        {
            get { return Id; }
        }

        public string SwitcherModuleId
        {
            get;
            private set;
        }

        public int? SwitcherInputNumber
        {
            get;
            private set;
        }

        public IDictionary<string, object> Params
        {
            get;
            private set;
        }

        public Column(string internal_name, string long_name, string short_name,
            ColumnType type, int switcherIndex, string switcherInputIdStr,
            string switcherResponseName = null, string switcherCommandName = null, string[] switcherAliases = null, bool isIpSource = false)
        {
            Params = new Dictionary<string, object>();
            this.ColumnIndex = switcherIndex;
            this._Id = internal_name;
            this._CustomLongName = long_name;
            this.m_default_long_name = long_name;
            this._CustomShortName = short_name;
            this.m_default_short_name = short_name;
            // An empty or null module id becomes "-1"; simulated types (DDR, VirtualInput,
            // Previews) get a "v" prefix, matching the types that SwitcherType reports as
            // Simulated.
            this.SwitcherModuleId = (String.IsNullOrEmpty(switcherInputIdStr))
                                        ? "-1" // No module id was provided - use '-1'
                                        : (type == ColumnType.DDR || type == ColumnType.VirtualInput
                                           || type == ColumnType.Previews)
                                            ? "v" + switcherInputIdStr
                                            : switcherInputIdStr; // Physical input
            // This parses the raw argument, not the prefixed SwitcherModuleId. An empty or null id
            // gives -1 like SwitcherModuleId, while a non-numeric id throws a FormatException.
            this.SwitcherInputNumber = (String.IsNullOrEmpty(switcherInputIdStr)) ? -1 : Convert.ToInt32(switcherInputIdStr);

            // Type must be set before LoadSerializedData and before the shortcut block, because
            // ListensToShortcuts reads Type.
            this.Type = type;

            // The Black column never loads session data. Its names stay at the constructor values,
            // and ListensToShortcuts also excludes it.
            if (!_Id.Equals("Black", StringComparison.InvariantCultureIgnoreCase))
            {
                // This runs after ColumnIndex and _Id are assigned, since every session key is
                // built as "<name>_" + ColumnIndex.
                this.LoadSerializedData();
            }

            this.m_response_name = switcherResponseName;
            this.m_command_name = switcherCommandName;
            this.UpdateSourceUsage();

            // initialize the simulated input data to null
            this._simInpData = null;

            // Initialize DDR active source
            if ((type == ColumnType.DDR))
            {
                // Going through the property raises DdrActiveSource and CurrentPhysicalSource
                // notifications, but subscribers can hardly be attached yet inside the
                // constructor.
                this.DdrActiveSource = ActiveSource.SourceA;
            }

            if (switcherAliases != null)
            {
                for (int index = 0; index < switcherAliases.Length; index++)
                {
                    _Aliases.Add(switcherAliases[index]);
                }
            }

            IsIPSource = isIpSource;
            if (isIpSource)
            {
                // The delegate runs when the ISourceService becomes available, so IP names may
                // arrive after construction. The IP setters notify CustomLongName and
                // CustomShortName so bindings refresh.
                ServiceResolver.AddServiceNotifier<ISourceService>(delegate(ISourceService obj)
                {
                    ISourceNotifier notifier = ServiceResolver.ResolveService<ISourceService>().GetNotifierForExternalInputViewModel("Video");
                    if (notifier.GetSourceOnSwitcher(this.ColumnIndex) != null)
                    {
                        this.CurrentIpSourceAddress = notifier.GetSourceOnSwitcher(this.ColumnIndex).URL;
                        this.CurrentIpSourceFullName = notifier.GetSourceOnSwitcher(this.ColumnIndex).Name;
                        // A label shaped like "Text (Name)" splits into exactly three parts, and
                        // the middle part becomes the name. For example, "Cam 1 (Stage)" gives
                        // ["Cam 1 ", "Stage", ""]. Any other shape keeps the whole label.
                        string[] parts = notifier.GetSourceOnSwitcher(this.ColumnIndex).DisplayItemLabel.Split(new char[] { '(', ')' });
                        if (parts.Length == 3)
                        {
                            this.CurrentIpSourceName = parts[1];
                        }
                        else
                        {
                            this.CurrentIpSourceName = notifier.GetSourceOnSwitcher(this.ColumnIndex).DisplayItemLabel;
                        }
                    }
                    // This subscribes even when no source is on the switcher yet, so a later
                    // assignment is still picked up.
                    notifier.SourceChanged += this.IpSourceChanged;
                });
            }

            // Only columns that listen to shortcuts publish their names and comment as shortcut
            // state or react to incoming changes.
            if (ListensToShortcuts)
            {
                Shortcuts.GetShortcuts().AttachToShortcut(_Id.ToLower() + "_long_name", OnChangeLongName);
                Shortcuts.GetShortcuts().AttachToShortcut(_Id.ToLower() + "_short_name", OnChangeShortName);

                // The initial state is published after LoadSerializedData, so it reflects the
                // restored session names.
                Shortcuts.GetShortcuts().SetState( _Id.ToLower() + "_long_name", _CustomLongName );
                Shortcuts.GetShortcuts().SetState( _Id.ToLower() + "_short_name", _CustomShortName );
                Shortcuts.GetShortcuts().AttachToShortcut(_Id.ToLower() + "_comment", OnChangeComment);
                Shortcuts.GetShortcuts().SetState( _Id.ToLower() + "_comment", m_comment );
            }
        }

        /// <summary>
        /// When the source in the ip router changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IpSourceChanged(object sender, SourceChangedEventArgs e)
        {
            NetUtilities.InvokeIfNecessary(delegate
            {
                // Events for other switcher indexes, or with no source, are ignored.
                if (e.SwitcherIndex == this.ColumnIndex && e.Source != null)
                {
                    CurrentIpSourceAddress = e.Source.URL;
                    CurrentIpSourceFullName = e.Source.Name;
                    string[] parts = e.Source.DisplayItemLabel.Split(new char[] { '(', ')' });
                    if (parts.Length == 3)
                    {
                        this.CurrentIpSourceName = parts[1];
                    }
                    else
                    {
                        this.CurrentIpSourceName = e.Source.DisplayItemLabel;
                    }

                    FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Ip Source Changed checking SupportsAutoColor.", "ACQUERY");
                    // When the new source cannot auto-color, hotspots, object tracking UI and this
                    // column's auto-color config are turned off. The range check protects against
                    // a ColumnIndex with no config entry.
                    if (!e.Source.SupportsAutoColor && this.Input != null)
                    {
                        this.Input.HotspotsEnabled = false;
                        this.Input.ObjectTracking.IsUiEnabled = false;
                        InputAutoColorConfig config = ColumnIndex >= 0 && ColumnIndex < ColumnList.AutoColorConfig.InputConfigs.Count
                                                ? ColumnList.AutoColorConfig.InputConfigs[ColumnIndex]
                                                : null;
                        if (config != null)
                        {
                            config.IsEnabled = false;
                        }
                    }
                }
            });
        }

        public bool AnswersToName(string nameParam)
        {
            foreach (string alias in _Aliases)
            {
                // The comparison is case-insensitive through ToLower. nameParam must be non-null,
                // and a null alias is skipped.
                if ((alias != null) && alias.ToLower().Equals(nameParam.ToLower()))
                {
                    return true;
                }
            }
            return Id.ToLower().Equals(nameParam.ToLower());
        }

        /// <summary>
        /// Restore original long name, short name, and comment.
        /// </summary>
        public void ResetAllNames()
        {
            LoadDefaultLongName();
            LoadDefaultShortName();
            // This goes through the Comment setter, so the cleared comment is persisted and
            // published.
            Comment = "";
        }

        /// <summary>
        /// Gets a command that resets all names and comment.
        /// </summary>
        public ICommand ResetCommand
        {
            get
            {
                // A new command instance is returned on every read.
                return new DelegateCommand(ResetAllNames);
            }
        }

        /// <summary>
        /// Gets whether a column listens to shortcuts for
        /// changing its name and comments.
        /// </summary>
        public bool ListensToShortcuts
        {
            get
            {
                return Type != ColumnType.RawDdr
                    && Type != ColumnType.Previews
                    && Type != ColumnType.Audio
                    && !string.Equals(Id, "Black", StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Sets the custom names using session handler properties
        /// </summary>
        private void LoadSerializedData()
        {
            // An empty stored value counts as absent, so a cleared custom name comes back as the
            // default after reload.
            if (!string.IsNullOrEmpty(SessionHandler.GetSessionHandler().GetAttribute("CustomLongName_" + ColumnIndex)))
            {
                _CustomLongName = SessionHandler.GetSessionHandler().GetAttribute("CustomLongName_" + ColumnIndex);
            }
            else
            {
                // This goes through the setter while ListensToShortcuts may already hold, so it
                // can persist and publish the default name.
                LoadDefaultLongName();
            }

            if (!string.IsNullOrEmpty(SessionHandler.GetSessionHandler().GetAttribute("CustomShortName_" + ColumnIndex)))
            {
                _CustomShortName = SessionHandler.GetSessionHandler().GetAttribute("CustomShortName_" + ColumnIndex);
            }
            else
            {
                LoadDefaultShortName();
            }

            if (!string.IsNullOrEmpty(SessionHandler.GetSessionHandler().GetAttribute("CurrentRouterSourceName_" + ColumnIndex)))
            {
                _CurrentRouterSourceName = SessionHandler.GetSessionHandler().GetAttribute("CurrentRouterSourceName_" + ColumnIndex);
                // The column is marked connected only when a non-empty router name was saved.
                if (!string.IsNullOrEmpty(_CurrentRouterSourceName))
                {
                    _IsConnectedToRouter = true;
                }
            }
            else
            {
                _CurrentRouterSourceName = string.Empty;
            }

            if (!string.IsNullOrEmpty(SessionHandler.GetSessionHandler().GetAttribute("Comment_" + ColumnIndex)))
            {
                m_comment = SessionHandler.GetSessionHandler().GetAttribute("Comment_" + ColumnIndex);
            }
            else
            {
                m_comment = "";
            }

            // A missing attribute reads as false.
            _UseExternalNameForLongName = bool.TrueString == SessionHandler.GetSessionHandler().GetAttribute("UseExternalNameForLongName_" + ColumnIndex);
        }

        private void OnChangeLongName(object sender, ShortcutEventArgs e)
        {
            // A shortcut-driven change bypasses the property setter. There is no short-name
            // trimming, preview veto, macro send, datalink update or changed event, so the
            // shortcut is not echoed back.
            _CustomLongName = e.Value as string;
            SessionHandler.GetSessionHandler().SetAttribute("CustomLongName_" + ColumnIndex, _CustomLongName);
            Shortcuts.GetShortcuts().SetState( _Id.ToLower() + "_long_name", _CustomLongName );
            NotifyPropertyChanged("CustomLongName");
            NotifyPropertyChanged("CustomLongNameWithLeadingSpace");
        }

        private void OnChangeShortName(object sender, ShortcutEventArgs e)
        {
            // The trimming and the PreviewShortNameChanged veto are skipped here, so shortcut
            // values are stored exactly as received.
            _CustomShortName = e.Value as string;
            SessionHandler.GetSessionHandler().SetAttribute("CustomShortName_" + ColumnIndex, _CustomShortName);
            Shortcuts.GetShortcuts().SetState( _Id.ToLower() + "_short_name", _CustomShortName );
            NotifyPropertyChanged("CustomShortName");
        }

        private void OnChangeComment(object sender, ShortcutEventArgs e)
        {
            m_comment = e.Value as string;
            SessionHandler.GetSessionHandler().SetAttribute("Comment_" + ColumnIndex, m_comment);
            Shortcuts.GetShortcuts().SetState( _Id.ToLower() + "_comment", m_comment );
            NotifyPropertyChanged("Comment");
        }

        private void InputTallyMacroChanged(object sender, EventArgs e)
        {
            if (m_input.InputTallyMacrosS != null)
            {
                foreach (KeyValuePair<InputTallyMacros.InputTallyMacrosTriggers, InputTallyMacros> pair in m_input.InputTallyMacrosS)
                {
                    SessionHandler.GetSessionHandler().SetAttribute("IsEnabledGlobally." + pair.Key.ToString() + "." + ColumnIndex, pair.Value.IsEnabledGlobally.ToString());
                    SessionHandler.GetSessionHandler().SetAttribute("IsEnabled" + pair.Key.ToString() + "." + ColumnIndex, pair.Value.IsEnabled.ToString());
                    SessionHandler.GetSessionHandler().SetAttribute("SelectedOnEvent" + pair.Key.ToString() + "." + ColumnIndex, pair.Value.SelectedOnEvent);
                    SessionHandler.GetSessionHandler().SetAttribute("SelectedOffEvent" + pair.Key.ToString() + "." + ColumnIndex, pair.Value.SelectedOffEvent);
                }
            }
        }
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler DdrActiveSourceChanged;

        private void NotifyPropertyChanged(string property)
        {
            // Changes to CurrentIpSourceAddress are never raised through PropertyChanged. Only the
            // CurrentIpSourceAddressChanged event reports them.
            if ((!String.Equals("CurrentIpSourceAddress", property, StringComparison.OrdinalIgnoreCase)) && PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        #endregion
    }
    /// <summary>
    /// Cancellable event parameters for a string change
    /// </summary>
    public class StringChangedEventArgs : CancelEventArgs
    {
        public StringChangedEventArgs(string oldString, string newString)
        {
            OldString = oldString;
            NewString = newString;
        }

        public string OldString { get; set; }

        public string NewString { get; set; }
    }

    /// <summary>
    /// Event parameters carrying a column
    /// </summary>
    public class ColumnEventArgs : EventArgs
    {
        private Column _Column;

        public Column Column
        {
            get { return _Column; }
            set { _Column = value; }
        }

        public ColumnEventArgs()
        {
        }
    }
}
