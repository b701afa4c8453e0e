/*
 * Keeps one shared set of DDR view models and saves each one's changes to its own XML file in a
 * "DDR" folder under the session directory. GetModelAsync lazily creates the static root model,
 * pads the DDR list up to the requested index and fills that DDR from its saved file or another
 * source before handing it to a callback. Saving runs from a 500 ms timer, from ChangedAndSync, on
 * application exit and on Dispose, and it is skipped while another save is running or any
 * ChangeBlock is open. The ViewModel and RootViewModel base classes give the tree of models an
 * owner, a parent chain for change reports and helpers that create child items.
 */
using Components.UI.Config;
using Components.UI.Macros;
using Components.UI.VideoControls;
using Framework.UI;
using Framework.UI.Video;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;

namespace Components.UI.DDR.Models
{
    public class AllDDRsModel : RootViewModel, IDisposable
    {
        private ThreadSafeObservableCollection<DDRModel> _ddrs;
        private bool _serializing;
        private Timer _serializing_timer;
        private object _serialize_lock = new object();
        /// <summary>
        /// The format string has no placeholders, so the folder name is just "DDR".
        /// </summary>
        private string _serializing_path = Path.Combine(SessionHandler.GetSessionHandler().GetDirectory(), string.Format("DDR", new object[0]));

        public AllDDRsModel()
        {
            this.RegisterList<DDRModel>(ref _ddrs);
            NetUtilities.InvokeIfNecessary(new Action(() => 
            {
                Application.Current.Exit += new ExitEventHandler(ApplicationExit);
            }));

            if (!Directory.Exists(_serializing_path))
            {
                Directory.CreateDirectory(_serializing_path);
            }
            // The first tick comes 500 ms after construction and then every 500 ms; ticks that
            // land while a save is still running return at once through the _serializing flag.
            _serializing_timer = new Timer(delegate (object c)
            {
                Serialize();
            }, null, 500, 500);
        }

        
        /// <summary>
        /// Both the lazy creation of RootModel and the whole setup of the DDR run under
        /// _rootModelLock on a pool thread, so concurrent callers are set up one at a time. The
        /// callback also runs inside that lock, before UnsuppressChanges.
        /// </summary>
        public static void GetModelAsync(int ddrIndex, int numPresets, bool IsHlcPlayback, Action<DDRModel> callback)
        {
            // The default transition names are read on the caller's thread before the task starts;
            // HLC playback gets an empty array, so no slots are filled from it.
            var defaultTransitions = !IsHlcPlayback ? Onyx_TransitionCombo.GetDefaultTransitions(true) : new string[] { };
            Task.Run(() => {
                lock(_rootModelLock) {
                    if (RootModel == null) {
                        RootModel = new AllDDRsModel();
                    }
                }

                if (RootModel == null) {
                    return;
                }

                DDRModel ddr = null;

                lock (_rootModelLock) {
                    // Missing DDRs up to the requested index are added; for example, ddrIndex 2
                    // with an empty list adds three DDRs, at indexes 0, 1 and 2.
                    while (RootModel.DDRs.Count < (ddrIndex + 1)) {
                        RootModel.AddDefaultDDR(RootModel.DDRs);
                    }
                    ddr = RootModel.DDRs[ddrIndex];
                    ddr.SuppressChanges();
                    ddr.IsHlcPlayback = IsHlcPlayback;
                    // Nine transition slots are guaranteed. Only empty or null slots receive
                    // defaults, so names that are already set stay as they are.
                    while (ddr.TransitionPresets.Count < 9) {
                        ddr.TransitionPresets.Add(string.Empty);
                    }
                    if (!IsHlcPlayback) {
                        for (int i = 0; i < Math.Min(ddr.TransitionPresets.Count, defaultTransitions.Length); i++) {
                            if (string.IsNullOrEmpty(ddr.TransitionPresets[i])) {
                                ddr.TransitionPresets[i] = defaultTransitions[i];
                            }
                        }
                    }

                    string xmlPath = Path.Combine(RootModel._serializing_path, string.Format("{0}.xml", ddrIndex));
                    XElement xml = null;
                    // Any error while reading the saved file is swallowed, and the code then falls
                    // through to the next source as if no file existed.
                    try {
                        if (File.Exists(xmlPath)) {
                            xml = XElement.Load(xmlPath);
                        }
                    }
                    catch { }
                    // Sources are tried in order: the saved "{index}.xml" file, then
                    // DDRFC4.GetXML, then an empty "ddr" element. SetXML therefore always receives
                    // a non-null element.
                    if (xml == null) {
                        xml = DDRFC4.GetXML(ddrIndex);
                    }
                    if (xml == null) {
                        xml = new XElement("ddr");
                    }
                    ddr.SetXML(xml);
                    while (ddr.Presets.Count < numPresets) {
                        ddr.AddDefaultPreset(ddr.Presets);
                    }
                    // When no preset is current, index 0 is selected first. Only if that still
                    // leaves CurrentPreset null is it taken directly from Presets.
                    if (ddr.CurrentPreset == null) {
                        ddr.SelectedPresetIndex = 0;
                    }
                    if (ddr.CurrentPreset == null) {
                        ddr.CurrentPreset = ddr.Presets[ddr.SelectedPresetIndex];
                    }
                    ddr.PlayingPreset = ddr.CurrentPreset;
                    if (callback != null) {
                        callback(ddr);
                    }
                    ddr.UnsuppressChanges();
                }
            });
        }
        /// <summary>
        /// Static, so it serialises root creation and DDR setup across all callers.
        /// </summary>
        private static Object _rootModelLock = new Object();
        [VmBinding("DdrsList")]
		public ThreadSafeObservableCollection<DDRModel> DDRs
		{
			get
			{
				return this._ddrs;
			}
			set
			{
				// Only a different collection raises DDRs; pcd is false, so nothing is reported up
				// the parent chain.
				if (value != this._ddrs)
				{
					this._ddrs = value;
					base.NotifyPropertyChanged("DDRs", false);
				}
			}
		}

		public static AllDDRsModel RootModel 
        {
            get; private set;
        }
        private void ApplicationExit(object sender, ExitEventArgs e)
        {
            this.Serialize();
        }
        /// <summary>
        /// Closes the given ChangeBlock through the base class and then saves at once. With other
        /// blocks still open, Changing stays true and the save returns without writing.
        /// </summary>
        public override bool ChangedAndSync(ChangeBlock block)
        {
            base.ChangedAndSync(block);
            this.Serialize();
            return true;
        }

        private void Serialize()
        {
            // The flag is checked and set under the lock so that only one thread goes on to write.
            // The writing itself happens outside the lock.
            lock (this._serialize_lock)
            {
                if (this._serializing || base.Changing)
                {
                    return;
                }
                this._serializing = true;
            }
            try
            {
                foreach (DDRModel model in this.DDRs)
                {
                    var xml = new XElement("ddr");
                    // Only models whose GetChanges returns true are written. UpdatePlaylistXml
                    // runs after a successful save, and a failure in either call is ignored so the
                    // remaining DDRs are still processed.
                    if (model.GetChanges(xml))
                    {
                        try
                        {
                            xml.Save(Path.Combine(this._serializing_path, string.Format("{0}.xml", model.DDRIndex)));
                            model.UpdatePlaylistXml();
                        }
                        catch
                        {
                            // ignore 
                        }
                    }
                }
            }
            finally
            {
                // The flag is cleared even when the loop throws; otherwise every later save would
                // return early.
                lock (this._serialize_lock)
                {
                    this._serializing = false;
                }
            }
        }

        public void Dispose()
        {
            this.Serialize();
        }
    }

    public class RootViewModel : ViewModel
    {
        private List<RootViewModel.ChangeBlock> _changeBlocks;

        /// <summary>
        /// The root has no owner or parent when the base constructor runs, so it sets itself as
        /// Owner afterwards; descendants built with this root share its _changeBlocks list.
        /// </summary>
        public RootViewModel() : base(null, null)
        {
            base.Owner = this;
            _changeBlocks = new List<ChangeBlock>();
        }

        /// <summary>
        /// True while at least one ChangeBlock registered with the owner has not been disposed or
        /// passed to ChangedAndSync.
        /// </summary>
        public bool Changing
        {
            get
            {
                lock (base.Owner._changeBlocks)
                {
                    return (base.Owner._changeBlocks.Count > 0);
                }
            }
        }

        public virtual bool ChangedAndSync(RootViewModel.ChangeBlock block)
        {
            lock (_changeBlocks)
            {
                // Removing a block that is not in the list is a no-op, so a block disposed earlier
                // can still be passed here.
                if (_changeBlocks.Contains(block))
                {
                    _changeBlocks.Remove(block);
                }
            }
            return true;
        }

        /// <summary>
        /// Each new block is added to the owner's list in its constructor. Dispose or
        /// ChangedAndSync takes it out, and only ChangedAndSync also saves.
        /// </summary>
        public class ChangeBlock : IDisposable
        {
            public RootViewModel Owner { get; private set; }
            public ChangeBlock(RootViewModel owner)
            {
                Owner = owner;
                lock (Owner._changeBlocks)
                {
                    Owner._changeBlocks.Add(this);
                }
            }

            public void Dispose()
            {
                lock (this.Owner._changeBlocks)
                {
                    if (Owner._changeBlocks.Contains(this))
                    {
                        Owner._changeBlocks.Remove(this);
                    }
                }
            }
        }
    }
    public class ViewModel : INotifyPropertyChanged
    {
        public RootViewModel Owner { get; protected set; }
        public ViewModel Parent { get; protected set; }
        public virtual string ShortcutsPrefix { get; set; }

        /// <summary>
        /// Init runs here in the base constructor, before any fields of the derived class are set
        /// in its constructor body.
        /// </summary>
        public ViewModel(RootViewModel owner, ViewModel parent)
        {
            Owner = owner;
            Parent = parent;
            this.Init();
        }

        public virtual void Init()
        {
        }

        /// <summary>
        /// The new item is added to the list before Init is called again, so this second Init runs
        /// with the item already in the collection. For a registered list, the add has already
        /// reported Changed.
        /// </summary>
        public ClipModel AddDefaultClip(ICollection<ClipModel> list)
        {
            var clip = new ClipModel(this.Owner, this);
            list.Add(clip);
            clip.Init();
            return clip;
        }

        public ClipModel AddDefaultTransition(ICollection<ClipModel> list)
        {
            var transition = new TransitionModel(this.Owner, this);
            list.Add(transition);
            transition.Init();
            return transition;
        }

        public DDRModel AddDefaultDDR(ICollection<DDRModel> list)
        {
            var ddr = new DDRModel(this.Owner, this);
            list.Add(ddr);
            ddr.Init();
            return ddr;
        }

        public PresetModel AddDefaultPreset(ICollection<PresetModel> list)
        {
            var preset = new PresetModel(this.Owner, this);
            list.Add(preset);
            preset.Init();
            return preset;
        }

        public ClipModel InsertDefaultClip(int index, IList<ClipModel> list)
        {
            var clip = new ClipModel(this.Owner, this);
            list.Insert(index, clip);
            clip.Init();
            return clip;
        }

        public ClipModel InsertDefaultTransition(int index, IList<ClipModel> list)
        {
            var transition = new TransitionModel(this.Owner, this);
            list.Insert(index, transition);
            transition.Init();
            return transition;
        }

        /// <summary>
        /// An index below zero or at or past Count leaves the list untouched and returns false.
        /// </summary>
        public bool RemoveFromList<T>(int index, IList<T> list) where T : ViewModel
        {
            if (index < 0 || index >= list.Count)
            {
                return false;
            }
            list.RemoveAt(index);
            return true;
        }

        /// <summary>
        /// Empty names are ignored. With pcd (persist the change) set, the change also goes up the parent chain.
        /// </summary>
        protected void NotifyPropertyChanged(string prop, bool pcd = false)
        {
            if (String.IsNullOrEmpty(prop))
            {
                return;
            }
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
            if (pcd)
            {
                this.Changed();
            }
        }
        public virtual string GetRoutedPrefix(int index)
        {
            return string.Empty;
        }
        public virtual bool IsRoutedPrefixEnabled(int index)
        {
            return false;
        }

        /// <summary>
        /// Replaces the passed field with a new collection whose add, remove and other changes call
        /// Changed on this model.
        /// </summary>
        protected virtual void RegisterList<T>(ref ThreadSafeObservableCollection<T> list)
        {
            list = new ThreadSafeObservableCollection<T>();
            list.CollectionChanged += this.ProcessCollectionChanged;
        }

        protected virtual void ProcessCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.Changed();
        }

        protected virtual void ProcessShortcutsPrefixChanged(string newValue, string oldValue)
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual bool GetXML(XElement elm)
        {
            return false;
        }

        public virtual void SetXML(XElement elm)
        {

        }

        internal void OnChildChanged()
        {
            Changed();
        }
        /// <summary>
        /// Each level passes the change to its parent through OnChildChanged. Because Changed is
        /// virtual, a subclass can react to it or stop it, and the chain ends at a model with no
        /// Parent, such as the root.
        /// </summary>
        protected virtual void Changed()
        {
            if (this.Parent != null)
            {
                this.Parent.OnChildChanged();
            }
        }
    }
}
