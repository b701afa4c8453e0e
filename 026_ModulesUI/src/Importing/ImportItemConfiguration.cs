/*
 * Holds one import item's settings and media metadata as named values in the bindable base object.
 * It round-trips them through an "item" XML element and runs the item's transcode. Load applies
 * attributes over the current values and, if any read throws, puts back every value it
 * snapshotted. Serialize writes a narrower subset back, so some flags survive a save only for
 * clips. Setting Inpoint or Outpoint recomputes ClipDuration from both points and FullDuration, so
 * FullDuration has to be in place first. BeginTranscoding runs a Transcoder on a background task
 * that writes into Progress, and each Progress change raises ProgressChanged, which is how callers
 * follow an import.
 */
using Components.UI.Controls;
using Components.UI.Services.Interfaces.Entities;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Components.UI.Config;

namespace Modules.UI.Importing
{
    /// <summary>
    /// Every property stores its value in the base object under a string key that matches its name,
    /// and a getter and its setter must use the same key. Some getters cast the stored object while
    /// others use the generic overload. FrameWidth, FrameHeight, IsAudio, IsMov, IsSHQ and
    /// TargetLocation are not given values in the constructor, so reading them before assignment
    /// depends on the base class.
    /// </summary>
    public class ImportItemConfiguration : DynamicBindableObject, IImportableItem
    {
        #region Public Properties

        #region ID
        /// <summary>
        /// ID of item
        /// </summary>
        public Guid ID
        {
            get { return (Guid)GetPropertyValue("ID"); }
            set { SetPropertyValue("ID", value); }
        }
        #endregion ID

        #region IsAudio
        /// <summary>
        /// Gets or sets if this content is audio only
        /// </summary>
        public Boolean IsAudio
        {
            get { return GetPropertyValue<Boolean>("IsAudio"); }
            set { SetPropertyValue("IsAudio", value); }
        }
        #endregion IsAudio

        #region IsClip
        /// <summary>
        /// IsClip
        /// </summary>
        public Boolean IsClip
        {
            get { return (Boolean)GetPropertyValue("IsClip"); }
            set { SetPropertyValue("IsClip", value); }
        }
        #endregion IsClip

        #region ClipAsStill
        /// <summary>
        /// Gets or sets if the clip is used as a still
        /// </summary>
        public Boolean ClipAsStill
        {
            get { return (Boolean)GetPropertyValue("ClipAsStill"); }
            set { SetPropertyValue("ClipAsStill", value); }
        }
        #endregion ClipAsStill

        #region IsProRes
        /// <summary>
        /// IsProRes
        /// </summary>
        public Boolean IsProRes
        {
            get { return (Boolean)GetPropertyValue("IsProRes"); }
            set { SetPropertyValue("IsProRes", value); }
        }
        #endregion IsProRes

        #region HasAlpha
        /// <summary>
        /// HasAlpha
        /// </summary>
        public Boolean HasAlpha
        {
            get { return (Boolean)GetPropertyValue("HasAlpha"); }
            set { SetPropertyValue("HasAlpha", value); }
        }
        #endregion HasAlpha

        #region IsMov
        /// <summary>
        /// Gets or sets the indication of the file is a .mov file
        /// </summary>
        public Boolean IsMov
        {
            get { return GetPropertyValue<Boolean>("IsMov"); }
            set { SetPropertyValue("IsMov", value); }
        }
        #endregion IsMov

        #region IsSHQ
        /// <summary>
        /// Gets or sets the value of .mov file with a SHQ flag
        /// </summary>
        public Boolean IsSHQ
        {
            get { return GetPropertyValue<Boolean>("IsSHQ"); }
            set { SetPropertyValue("IsSHQ", value); }
        }
        #endregion IsSHQ

        #region FrameWidth
        /// <summary>
        /// Framewidth
        /// </summary>
        public Double FrameWidth
        {
            get { return (Double)GetPropertyValue("FrameWidth"); }
            set { SetPropertyValue("FrameWidth", value); }
        }
        #endregion FrameWidth

        #region FrameHeight
        /// <summary>
        /// FrameHeight
        /// </summary>
        public Double FrameHeight
        {
            get { return (Double)GetPropertyValue("FrameHeight"); }
            set { SetPropertyValue("FrameHeight", value); }
        }
        #endregion FrameHeight

        #region FullDuration
        /// <summary>
        /// Duration
        /// </summary>
        public Double FullDuration
        {
            get { return (Double)GetPropertyValue("FullDuration"); }
            set { SetPropertyValue("FullDuration", value); }
        }
        #endregion FullDuration

        #region ClipDuration
        /// <summary>
        /// Duration
        /// </summary>
        public Double ClipDuration
        {
            get { return (Double)GetPropertyValue("ClipDuration"); }
            set { SetPropertyValue("ClipDuration", value); }
        }
        #endregion ClipDuration

        #region Frameposition
        /// <summary>
        /// Frameposition
        /// </summary>
        public Double Frameposition
        {
            get { return (Double)GetPropertyValue("Frameposition"); }
            set { SetPropertyValue("Frameposition", value); }
        }
        #endregion Frameposition

        #region Framerate
        /// <summary>
        /// Framerate
        /// </summary>
        public Double Framerate
        {
            get { return (Double)GetPropertyValue("Framerate"); }
            set { SetPropertyValue("Framerate", value); }
        }
        #endregion Framerate

        #region Inpoint
        /// <summary>
        /// Inpoint
        /// </summary>
        public Double Inpoint
        {
            get { return (Double)GetPropertyValue("Inpoint"); }
            set { SetPropertyValue("Inpoint", value); 
                double inPoint = Inpoint;
                double outPoint = Outpoint;
                // ClipDuration becomes Outpoint minus Inpoint when Outpoint is positive and later
                // than Inpoint, otherwise FullDuration. For example, Inpoint 2 with Outpoint 10
                // gives 8, while Outpoint 0, or Outpoint 1 with Inpoint 2, falls back to
                // FullDuration.
                ClipDuration = (outPoint > 0) && (outPoint > inPoint) ? outPoint - inPoint : FullDuration;
            }

        }
        #endregion Inpoint

        #region Outpoint
        /// <summary>
        /// Outpoint
        /// </summary>
        public Double Outpoint
        {
            get { return (Double)GetPropertyValue("Outpoint"); }
            set { SetPropertyValue("Outpoint", value); 
                double inPoint = Inpoint;
                double outPoint = Outpoint;
                // Same rule as the Inpoint setter, so whichever point is set last, ClipDuration
                // reflects both. For example, with FullDuration 30 and Inpoint 5, setting Outpoint
                // to 20 yields 15.
                ClipDuration = (outPoint > 0) && (outPoint > inPoint) ? outPoint - inPoint : FullDuration;
            }
        }
        #endregion Outpoint

        #region FileLocation
        /// <summary>
        /// FileLocation
        /// </summary>
        public String FileLocation
        {
            get { return (String)GetPropertyValue("FileLocation"); }
            set { SetPropertyValue("FileLocation", value); }
        }
        #endregion FileLocation

        #region TargetLocation
        /// <summary>
        /// Gets the target location on the filesystem where the file should be transcoded to
        /// </summary>
        public String TargetLocation
        {
            get { return GetPropertyValue<String>("TargetLocation"); }
            set { SetPropertyValue("TargetLocation", value); }
        }
        #endregion TargetLocation

        #region ImportLocation
        /// <summary>
        /// ImportLocation
        /// </summary>
        public String ImportLocation
        {
            get { return (String)GetPropertyValue("ImportLocation"); }
            set { SetPropertyValue("ImportLocation", value); }
        }
        #endregion ImportLocation

        #region Title
        /// <summary>
        /// Title
        /// </summary>
        public String Title
        {
            get { return (String)GetPropertyValue("Title"); }
            set { SetPropertyValue("Title", value); }
        }
        #endregion Title

        #region Comment
        /// <summary>
        /// Comment
        /// </summary>
        public String Comment
        {
            get { return (String)GetPropertyValue("Comment"); }
            set { SetPropertyValue("Comment", value); }
        }
        #endregion Comment

        #region Progress
        /// <summary>
        /// Progress 
        /// </summary>
        public Double Progress
        {
            get { return (Double)GetPropertyValue("Progress"); }
            set { SetPropertyValue("Progress", value); }
        }
        #endregion progress

        #region State
        /// <summary>
        /// Gets the current state of the item
        /// </summary>
        public ImportProcessingState State
        {
            get { return (ImportProcessingState)GetPropertyValue("State"); }
            set { SetPropertyValue("State", value); }
        }
        #endregion State

        #endregion Public Properties

        /// <summary>
        /// Raised by the NotifyPropertyChanged override when Progress is notified. Progress is
        /// assigned from the transcoder's callback and from the transcoding task, so handlers can
        /// run on a worker thread.
        /// </summary>
        public event EventHandler ProgressChanged;

        #region Construction
        /// <summary>
        /// FullDuration is assigned before Inpoint and Outpoint because their setters copy it into
        /// ClipDuration when there is no valid out point. For the same reason, the -1 given to
        /// ClipDuration first is overwritten once Inpoint is set.
        /// </summary>
        public ImportItemConfiguration()
        {
            ClipAsStill = false;
            ClipDuration = -1;
            Comment = String.Empty;
            FileLocation = String.Empty;
            Frameposition = 0;
            Framerate = 0;
            FullDuration = 0;
            ID = Guid.Empty;
            ImportLocation = String.Empty;
            Inpoint = 0;
            IsClip = false;
            Outpoint = 0;
            Progress = 0;
            State = ImportProcessingState.Idle;
            Title = String.Empty;
            IsProRes = false;
            HasAlpha = false;
        }
        #endregion Construction

        #region Public Methods
        #region Load
        /// <summary>
        /// Loads XML from XElement
        /// </summary>
        /// <param name="element"></param>
        internal bool Load(XElement element)
        {
            // A null element, or one whose local name is not item, returns false with nothing
            // changed.
            if (element == null)
                return false;

            if (element.Name.LocalName != "item")
                return false;

            // Snapshot of every value this method may change, used by the catch block to undo a
            // partial load. clipasstill holds IsProRes and is restored to IsProRes.
            Guid id = ID;
            string filelocation = FileLocation;
            string importlocation = ImportLocation;
            string title = Title;
            string comment = Comment;
            bool clipasstill = IsProRes;
            bool hasalpha = HasAlpha;
            bool ismov = IsMov;
            bool isshq = IsSHQ;
            bool isaudio = IsAudio;
            double framewidth = FrameWidth;
            double frameheight = FrameHeight;
            double framerate = Framerate;
            double frameposition = Frameposition;
            bool isclip = IsClip;
            bool asstill = ClipAsStill;
            double duration = FullDuration;
            double clipinpoint = Inpoint;
            double clipoutpoint = Outpoint;
            bool loaded = false;
            try
            {
                // Import item identifier
                if (element.HasAttribute("id"))
                    ID = element.GetValueFromAttribute<Guid>("id");

                // Import properties
                if (element.HasElement("properties"))
                {
                    // An absent attribute leaves the current value in place, so loading onto a
                    // used instance merges rather than replaces.
                    XElement properties = element.Element("properties");

                    // Filelocation
                    if (properties.HasAttribute("filelocation"))
                        FileLocation = properties.GetValueFromAttribute<String>("filelocation");

                    // Importlocation
                    if (properties.HasAttribute("importlocation"))
                        ImportLocation = properties.GetValueFromAttribute<String>("importlocation");

                    // Title
                    if (properties.HasAttribute("title"))
                        Title = properties.GetValueFromAttribute<string>("title");

                    // Comment
                    if (properties.HasAttribute("comment"))
                        Comment = properties.GetValueFromAttribute<String>("comment");

                    // Metadata
                    if (properties.HasElement("metadata"))
                    {

                        XElement metadata = properties.Element("metadata");

                        // Framewidth
                        if (metadata.HasAttribute("width"))
                            FrameWidth = metadata.GetValueFromAttribute<double>("width");

                        // Frameheight
                        if (metadata.HasAttribute("height"))
                            FrameHeight = metadata.GetValueFromAttribute<double>("height");

                        // These four flags are read whenever a metadata element exists, although
                        // Serialize writes them only for clips.
                        if (metadata.HasAttribute("isprores"))
                            IsProRes = metadata.GetValueFromAttribute<bool>("isprores");

                        if (metadata.HasAttribute("hasalpha"))
                            HasAlpha = metadata.GetValueFromAttribute<bool>("hasalpha");

                        if (metadata.HasAttribute("ismov"))
                            IsMov = metadata.GetValueFromAttribute<bool>("ismov");

                        if (metadata.HasAttribute("isshq"))
                            IsSHQ = metadata.GetValueFromAttribute<bool>("isshq");

                        // Audio
                        if (metadata.HasAttribute("isaudio"))
                            IsAudio = metadata.GetValueFromAttribute<bool>("isaudio");

                        // Isclip
                        if (metadata.HasAttribute("isclip"))
                        {
                            // The timing values below are read only when an isclip attribute
                            // exists, whatever its value. Duration is read before inpoint and
                            // outpoint, so their setters compute ClipDuration from the loaded
                            // FullDuration; for example, duration 30, inpoint 5 and outpoint 20
                            // give ClipDuration 15.
                            IsClip = metadata.GetValueFromAttribute<Boolean>("isclip");

                            // Frameposition
                            if (metadata.HasAttribute("frameposition"))
                                Frameposition = metadata.GetValueFromAttribute<double>("frameposition");

                            // Framerate
                            if (metadata.HasAttribute("framerate"))
                                Framerate = metadata.GetValueFromAttribute<double>("framerate");

                            // Duration
                            if (metadata.HasAttribute("duration"))
                                FullDuration = metadata.GetValueFromAttribute<double>("duration");

                            // Inpoint
                            if (metadata.HasAttribute("inpoint"))
                                Inpoint = metadata.GetValueFromAttribute<double>("inpoint");

                            // Outpoint
                            if (metadata.HasAttribute("outpoint"))
                                Outpoint = metadata.GetValueFromAttribute<double>("outpoint");

                            // Asstill
                            if (metadata.HasAttribute("asstill"))
                                ClipAsStill = metadata.GetValueFromAttribute<bool>("asstill");
                        }
                    }
                }
                // Reached only if no read threw. It is also true when the element has no
                // properties child and nothing changed.
                loaded = true;
            }
            catch
            {
                // Any exception during reading restores the snapshot. FullDuration is restored
                // before Inpoint and Outpoint, so ClipDuration is recomputed from the old values.
                ID = id; 
                FileLocation = filelocation;
                ImportLocation = importlocation;
                Title = title;
                Comment = comment;

                FrameHeight = frameheight;
                FrameWidth = framewidth;
                Frameposition = frameposition;
                Framerate = framerate;
                IsClip = isclip;
                ClipAsStill = asstill;
                FullDuration = duration;
                Inpoint = clipinpoint;
                Outpoint = clipoutpoint;

                IsProRes = clipasstill;
                HasAlpha = hasalpha;
                IsMov = ismov;
                IsSHQ = isshq;
                IsAudio = isaudio;
                loaded = false;
            }
            return loaded;
        }
        #endregion Load

        #region Serialization
        /// <summary>
        /// Serializes the items contents as an XElement
        /// </summary>
        /// <returns></returns>
        internal String Serialize(SaveOptions options)
        {
            // Same content as the XElement overload, formatted according to the given SaveOptions.
            return Serialize().ToString(options);
        }

        /// <summary>
        /// Serializes the items contents as an XElement
        /// </summary>
        /// <returns></returns>
        internal XElement Serialize()
        {
            // True when at least one of the four strings is non-null and non-empty; the
            // String.Empty receiver only hosts the extension call.
            bool properties =
                String.Empty.ContainsValue(
                    FileLocation,
                    ImportLocation,
                    Title,
                    Comment);

            // The id attribute is always written, Guid.Empty included.
            XElement item = new XElement("item", new XAttribute("id", ID));

            // If all four strings are empty, no properties element is emitted, and the metadata
            // goes with it even when dimensions are set.
            if (properties)
            {
                XElement properties_element = new XElement("properties");

                // Filelocation
                if (!String.IsNullOrEmpty(FileLocation))
                    properties_element.Add(new XAttribute("filelocation", FileLocation));

                // Importlocation
                if (!String.IsNullOrEmpty(ImportLocation))
                    properties_element.Add(new XAttribute("importlocation", ImportLocation));

                // Title
                if (!String.IsNullOrEmpty(Title))
                    properties_element.Add(new XAttribute("title", Title));

                // Comment
                if (!String.IsNullOrEmpty(Comment))
                    properties_element.Add(new XAttribute("comment", Comment));

                // Metadata
                if ((FrameWidth != 0) && (FrameHeight != 0))
                {
                    // Metadata is written only when both frame dimensions are non-zero, so an item
                    // sized 0 x 0 saves no IsAudio or clip data. XAttribute turns doubles and
                    // booleans into invariant text such as 1920 and true.
                    XElement metadata = new XElement("metadata");

                    // Framewidth
                    metadata.Add(new XAttribute("width", FrameWidth));

                    // Frameheight
                    metadata.Add(new XAttribute("height", FrameHeight));

                    // Audio
                    metadata.Add(new XAttribute("isaudio", IsAudio));

                    // Isclip
                    if (IsClip)
                    {
                        // From here on, values are written only for clips. The isprores, hasalpha,
                        // ismov and isshq flags are each left out when false, which Load treats as
                        // keeping the current value. A clip used as a still writes asstill instead
                        // of duration, so its FullDuration is not saved.
                        metadata.Add(new XAttribute("isclip", IsClip.ToString().ToLower()));

                        // Frameposition
                        metadata.Add(new XAttribute("frameposition", Frameposition));

                        // Framerate
                        metadata.Add(new XAttribute("framerate", Framerate));

                        // Inpoint is written whenever it is zero or more.
                        if (Inpoint >= 0)
                            metadata.Add(new XAttribute("inpoint", Inpoint));

                        // Outpoint is written only under the same valid-range test the setters
                        // use. For example, Inpoint 5 with Outpoint 3 writes only the inpoint.
                        if (Outpoint > Inpoint && Outpoint > 0)
                            metadata.Add(new XAttribute("outpoint", Outpoint));

                        // ProRes
                        if (IsProRes)
                            metadata.Add(new XAttribute("isprores", IsProRes.ToString().ToLower()));

                        // Alpha
                        if (HasAlpha)
                            metadata.Add(new XAttribute("hasalpha", HasAlpha.ToString().ToLower()));

                        // Mov
                        if (IsMov)
                            metadata.Add(new XAttribute("ismov", IsMov.ToString().ToLower()));
                        
                        // SHQ
                        if (IsSHQ)
                            metadata.Add(new XAttribute("isshq", IsSHQ.ToString().ToLower()));

                        // Duration or still
                        if (!ClipAsStill)
                            metadata.Add(new XAttribute("duration", FullDuration));
                        else
                            metadata.Add(new XAttribute("asstill", ClipAsStill.ToString().ToLower()));
                    }
                    properties_element.Add(metadata);
                }
                item.Add(properties_element);
            }

            return item;
        }
        #endregion Serialization
        #endregion Public Methods

        /// <summary>
        /// Starts transcoding the file to its target location
        /// </summary>
        Boolean IImportableItem.BeginTranscoding(bool force_copy)
        {
            string targetLocation;
            string fileLocation;
            // While the previous transcoder's process is still alive, the call returns false and
            // nothing starts.
            if (transcoder != null && transcoder.IsRunning)
            {
                return false;
            }
            else
            {
                // The locations are read on the calling thread before the task starts.
                fileLocation = FileLocation;
                targetLocation = TargetLocation;
                double inPoint = Inpoint;
                double outPoint = Outpoint;
                // LongRunning suits this work because Transcoder.Start blocks its thread until the
                // external process exits.
                var importTask = Task.Factory.StartNew(() =>
                    {
                        // The field is replaced only once the task runs, and the running check and
                        // Cancel act on whichever instance it holds at that moment.
                        transcoder = new Transcoder(IsProRes);

                        // Unless force_copy is set, a .mov flagged SHQ is written to a sibling
                        // preview file instead of TargetLocation; for example, clip.mov goes to
                        // clip.mov.preview.
                        if (!force_copy && IsMov && IsSHQ)
                            targetLocation = String.Format("{0}.preview", fileLocation);


                        // The arguments are the quoted source and target, plus -pipe_reader for
                        // non-SHQ files. Each progress value is stored in Progress, which raises
                        // ProgressChanged.
                        if (!transcoder.Start(String.Format("\"{0}\" \"{1}\"", fileLocation, targetLocation) + (!IsSHQ ? " -pipe_reader" : ""), progress => Progress = progress, ProcessPriorityClass.Idle))
                        {
                            // Start returns false for a missing executable, a non-zero exit code
                            // or an exception, and -1 in Progress is how that failure reaches
                            // listeners.
                            Progress = -1; // Error
                        }
                    }, TaskCreationOptions.LongRunning);
                // Status is read right after StartNew, so the result is true unless the task has
                // already faulted. The outcome of the transcode itself arrives later through
                // Progress.
                return importTask.Status != TaskStatus.Faulted;
            }
        }

        #region CancellableImport
        /// <summary>
        /// The transcoder of the running import
        /// </summary>
        Transcoder transcoder = null;

        /// <summary>
        /// Stops the current transcoder on a separate long-running task, so the caller does not
        /// wait for Stop to kill and wait. Does nothing when no process is running.
        /// </summary>
        void IImportableItem.Cancel()
        {
            if (transcoder != null && transcoder.IsRunning)
            {
                Task.Factory.StartNew(item =>
                    {
                        // The transcoder is passed in as task state, so the task stops the
                        // instance captured at call time even if the field changes afterwards.
                        Transcoder process = item as Transcoder;
                        if (process != null)
                            process.Stop();
                    }, transcoder, TaskCreationOptions.LongRunning).ConfigureAwait(false);
            }
        }
        #endregion CancellableImport

        /// <summary>
        /// Override to add events on progress update
        /// </summary>
        protected override void NotifyPropertyChanged(string propertyName)
        {
            // The base notification runs first. A case-insensitive name check then raises
            // ProgressChanged for Progress only.
            base.NotifyPropertyChanged(propertyName);
            if (String.Compare(propertyName, "Progress", true) == 0)
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, EventArgs.Empty);
            }
        }
    }
}
