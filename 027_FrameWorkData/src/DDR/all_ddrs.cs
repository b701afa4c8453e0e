/*
 * Defines an immutable, nested message model that the Google.ProtocolBuffers lite runtime reads
 * and writes. all_ddrs holds a list of ddr_type; each ddr_type holds a list of preset_type, a list
 * of strings and a selected index; each preset_type holds playback settings plus a list of
 * clip_type. Every message type keeps a has flag beside each singular field and computes and
 * caches its encoded size. It compares and hashes singular fields only when their flags are set,
 * and has no public setters, so only its nested Builder writes its fields. A Builder shares a
 * frozen instance until its first write, then copies it into a private one through PrepareBuilder;
 * BuildPartial freezes that instance again and hands it out. Parsing runs from the static
 * ParseFrom methods into Builder.MergeFrom, which maps each wire tag, or each field name on
 * streams that report names, to one field of the instance under construction.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.DDR {
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class all_ddrs : pb::GeneratedMessageLite<all_ddrs, all_ddrs.Builder> {
    /// <summary>
    /// Private, so instances come either from the static defaultInstance below or from a Builder,
    /// which creates them inside PrepareBuilder.
    /// </summary>
    private all_ddrs() {}
    /// <summary>
    /// Shared empty message, frozen by MakeReadOnly before anyone can see it; a new Builder starts
    /// from it, and MergeFrom compares against it by reference to skip merging an empty message.
    /// </summary>
    private static readonly all_ddrs defaultInstance = new all_ddrs().MakeReadOnly();
    /// <summary>
    /// Field names in ordinal sort order, as Array.BinarySearch in Builder.MergeFrom requires;
    /// _allDdrsFieldTags holds the wire tag for the name at the same index, so the two arrays must
    /// change together.
    /// </summary>
    private static readonly string[] _allDdrsFieldNames = new string[] { "ddrs" };
    /// <summary>
    /// Wire tag for ddrs: field number 120 shifted left three bits is 960, and adding wire type 2
    /// for a length-delimited embedded message gives 962.
    /// </summary>
    private static readonly uint[] _allDdrsFieldTags = new uint[] { 962 };
    
    /// <summary>
    /// Static access to the frozen empty message; DefaultInstanceForType returns the same object
    /// through the instance API the runtime uses.
    /// </summary>
    public static all_ddrs DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override all_ddrs DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    /// <summary>
    /// Lets the runtime's base class hand back this object typed as all_ddrs rather than as the
    /// generic base type.
    /// </summary>
    protected override all_ddrs ThisMessage {
      get { return this; }
    }
    
    #region message Types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static partial class Types {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed partial class ddr_type : pb::GeneratedMessageLite<ddr_type, ddr_type.Builder> {
        /// <summary>
        /// Private constructor; a fresh ddr_type starts with empty, still writable presets_ and
        /// transitionPresets_ lists and no selected preset.
        /// </summary>
        private ddr_type() {}
        /// <summary>
        /// Frozen empty ddr_type whose two lists reject changes; Builder() and Clear() point result
        /// at it until a write forces a copy.
        /// </summary>
        private static readonly ddr_type defaultInstance = new ddr_type().MakeReadOnly();
        /// <summary>
        /// Sorted names: selected_preset falls between presets and transition_presets although its
        /// field number, 122, is the highest, so sort order and field-number order differ and
        /// WriteTo's indices follow the sort.
        /// </summary>
        private static readonly string[] _ddrTypeFieldNames = new string[] { "presets", "selected_preset", "transition_presets" };
        /// <summary>
        /// Tags for the names above at the same indices: 962 is 120 times 8 plus wire type 2, 976
        /// is 122 times 8 plus wire type 0 for a varint, and 970 is 121 times 8 plus 2 for
        /// length-delimited strings.
        /// </summary>
        private static readonly uint[] _ddrTypeFieldTags = new uint[] { 962, 976, 970 };
        
        public static ddr_type DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override ddr_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override ddr_type ThisMessage {
          get { return this; }
        }
        
        #region message Types
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static partial class Types {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          public sealed partial class preset_type : pb::GeneratedMessageLite<preset_type, preset_type.Builder> {
            /// <summary>
            /// Private constructor; every singular field starts at its declared default and clips_
            /// starts as an empty, still writable list.
            /// </summary>
            private preset_type() {}
            private static readonly preset_type defaultInstance = new preset_type().MakeReadOnly();
            /// <summary>
            /// Thirteen names sorted ordinally: autoplay sorts before its longer autoplay_ variants
            /// because it is their prefix, and clipindex before clips because 'i' sorts before 's'.
            /// </summary>
            private static readonly string[] _presetTypeFieldNames = new string[] { "autoplay", "autoplay_in_selected_transition_index", "autoplay_in_transition_type", "autoplay_out_selected_transition_index", "autoplay_out_transition_type", "autoplay_switcher_index", "clipindex", "clips", "loop", "name", "onPGMAutoplay", "singleclip", "speed" };
            /// <summary>
            /// Tags for those names at the same indices, for example autoplay is 104 times 8 plus
            /// wire type 0, giving 832; speed is 106 times 8 plus wire type 1 for a 64-bit double,
            /// giving 849; clips is 120 times 8 plus 2, giving 962.
            /// </summary>
            private static readonly uint[] _presetTypeFieldTags = new uint[] { 832, 880, 864, 888, 872, 856, 816, 962, 824, 810, 896, 840, 849 };
            
            public static preset_type DefaultInstance {
              get { return defaultInstance; }
            }
            
            public override preset_type DefaultInstanceForType {
              get { return DefaultInstance; }
            }
            
            protected override preset_type ThisMessage {
              get { return this; }
            }
            
            #region message Types
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static partial class Types {
              [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
              public sealed partial class clip_type : pb::GeneratedMessageLite<clip_type, clip_type.Builder> {
                /// <summary>
                /// Private constructor; a clip_type starts with no has flags set, empty strings,
                /// zero doubles except audioLevel_ at 1 and speed_ at 100, and chopIndex_ at 0.
                /// </summary>
                private clip_type() {}
                /// <summary>
                /// Frozen empty clip; it also serves as the prototype that preset_type's parser
                /// passes to ReadMessageArray for each element of clips.
                /// </summary>
                private static readonly clip_type defaultInstance = new clip_type().MakeReadOnly();
                /// <summary>
                /// Fourteen names in ordinal order, for example speed before start_macro_name
                /// before stop_macro_name because 'p' precedes 't' and 'a' precedes 'o'; WriteTo
                /// indexes this array, so inserting a name shifts the indices it uses.
                /// </summary>
                private static readonly string[] _clipTypeFieldNames = new string[] { "alias", "audio_level", "chop_index", "comment", "duration", "filename", "in", "out", "speed", "start_macro_name", "stop_macro_name", "tag", "thumbnail_path", "view_model_class" };
                /// <summary>
                /// Wire tags at the same indices: strings use wire type 2 (view_model_class is 100
                /// times 8 plus 2, giving 802), doubles use wire type 1 (duration is 108 times 8
                /// plus 1, giving 865) and chop_index uses wire type 0 (112 times 8, giving 896).
                /// </summary>
                private static readonly uint[] _clipTypeFieldTags = new uint[] { 818, 889, 896, 826, 865, 810, 873, 881, 929, 938, 946, 834, 906, 802 };
                
                public static clip_type DefaultInstance {
                  get { return defaultInstance; }
                }
                
                public override clip_type DefaultInstanceForType {
                  get { return DefaultInstance; }
                }
                
                protected override clip_type ThisMessage {
                  get { return this; }
                }
                
                /// <summary>
                /// Field numbers in this message run from 100 to 118 with gaps; every tag built
                /// from them lies between 128 and 16383, so each encoded tag takes two bytes.
                /// </summary>
                public const int ViewModelClassFieldNumber = 100;
                /// <summary>
                /// Set by the Builder or the parser; while false, ViewModelClass reads as the empty
                /// string, WriteTo and SerializedSize skip the field, and Equals compares only the
                /// flag.
                /// </summary>
                private bool hasViewModelClass;
                public bool HasViewModelClass {
                  get { return hasViewModelClass; }
                }
                /// <summary>
                /// The initial value doubles as the value reported when unset; ClearViewModelClass
                /// writes the same empty string back.
                /// </summary>
                private string viewModelClass_ = "";
                public string ViewModelClass {
                  get { return viewModelClass_; }
                }
                
                public const int FilenameFieldNumber = 101;
                private bool hasFilename;
                public bool HasFilename {
                  get { return hasFilename; }
                }
                private string filename_ = "";
                public string Filename {
                  get { return filename_; }
                }
                
                public const int AliasFieldNumber = 102;
                private bool hasAlias;
                public bool HasAlias {
                  get { return hasAlias; }
                }
                private string alias_ = "";
                public string Alias {
                  get { return alias_; }
                }
                
                public const int CommentFieldNumber = 103;
                private bool hasComment;
                public bool HasComment {
                  get { return hasComment; }
                }
                private string comment_ = "";
                public string Comment {
                  get { return comment_; }
                }
                
                public const int TagFieldNumber = 104;
                private bool hasTag;
                public bool HasTag {
                  get { return hasTag; }
                }
                private string tag_ = "";
                public string Tag {
                  get { return tag_; }
                }
                
                public const int DurationFieldNumber = 108;
                private bool hasDuration;
                /// <summary>
                /// No initializer, so an unset Duration reads 0; ClearDuration also writes 0D back.
                /// </summary>
                private double duration_;
                public bool HasDuration {
                  get { return hasDuration; }
                }
                public double Duration {
                  get { return duration_; }
                }
                
                public const int InFieldNumber = 109;
                private bool hasIn;
                private double in_;
                public bool HasIn {
                  get { return hasIn; }
                }
                public double In {
                  get { return in_; }
                }
                
                public const int OutFieldNumber = 110;
                private bool hasOut;
                private double out_;
                public bool HasOut {
                  get { return hasOut; }
                }
                public double Out {
                  get { return out_; }
                }
                
                public const int AudioLevelFieldNumber = 111;
                private bool hasAudioLevel;
                /// <summary>
                /// Defaults to 1 rather than 0, so an unset AudioLevel reads 1; ClearAudioLevel
                /// restores 1D, and PrepareBuilder's copy depends on new instances starting at that
                /// same value.
                /// </summary>
                private double audioLevel_ = 1D;
                public bool HasAudioLevel {
                  get { return hasAudioLevel; }
                }
                public double AudioLevel {
                  get { return audioLevel_; }
                }
                
                public const int ChopIndexFieldNumber = 112;
                private bool hasChopIndex;
                /// <summary>
                /// An int32 and the only integer field in a clip; negative values are accepted and
                /// take a ten-byte varint on the wire, which ComputeInt32Size counts.
                /// </summary>
                private int chopIndex_;
                public bool HasChopIndex {
                  get { return hasChopIndex; }
                }
                public int ChopIndex {
                  get { return chopIndex_; }
                }
                
                public const int ThumbnailPathFieldNumber = 113;
                private bool hasThumbnailPath;
                private string thumbnailPath_ = "";
                public bool HasThumbnailPath {
                  get { return hasThumbnailPath; }
                }
                public string ThumbnailPath {
                  get { return thumbnailPath_; }
                }
                
                public const int SpeedFieldNumber = 116;
                private bool hasSpeed;
                /// <summary>
                /// Defaults to 100, matching ClearSpeed; an explicitly set 100 still counts as
                /// present, because HasSpeed follows the flag and not the value.
                /// </summary>
                private double speed_ = 100D;
                public bool HasSpeed {
                  get { return hasSpeed; }
                }
                public double Speed {
                  get { return speed_; }
                }
                
                public const int StartMacroNameFieldNumber = 117;
                private bool hasStartMacroName;
                private string startMacroName_ = "";
                public bool HasStartMacroName {
                  get { return hasStartMacroName; }
                }
                public string StartMacroName {
                  get { return startMacroName_; }
                }
                
                public const int StopMacroNameFieldNumber = 118;
                private bool hasStopMacroName;
                private string stopMacroName_ = "";
                public bool HasStopMacroName {
                  get { return hasStopMacroName; }
                }
                public string StopMacroName {
                  get { return stopMacroName_; }
                }
                
                /// <summary>
                /// Returns true regardless of which fields are set, so the runtime's initialization
                /// check passes for any clip.
                /// </summary>
                public override bool IsInitialized {
                  get {
                    return true;
                  }
                }
                
                /// <summary>
                /// Writes the set fields in ascending field-number order, 100 through 118, passing
                /// the field number, the field's name from the sorted array and the value; unset
                /// fields write nothing, so an empty clip writes zero bytes.
                /// </summary>
                public override void WriteTo(pb::ICodedOutputStream output) {
                  // Reading SerializedSize here fills memoizedSerializedSize before any bytes are
                  // written.
                  int size = SerializedSize;
                  string[] field_names = _clipTypeFieldNames;
                  if (hasViewModelClass) {
                    // Index 13 is view_model_class's position in _clipTypeFieldNames; each index
                    // in this method follows the sorted names, not the field number.
                    output.WriteString(100, field_names[13], ViewModelClass);
                  }
                  if (hasFilename) {
                    output.WriteString(101, field_names[5], Filename);
                  }
                  if (hasAlias) {
                    output.WriteString(102, field_names[0], Alias);
                  }
                  if (hasComment) {
                    output.WriteString(103, field_names[3], Comment);
                  }
                  if (hasTag) {
                    output.WriteString(104, field_names[11], Tag);
                  }
                  if (hasDuration) {
                    // Doubles go out as eight fixed bytes after the tag, so a Duration of 0 still
                    // costs ten bytes once HasDuration is true.
                    output.WriteDouble(108, field_names[4], Duration);
                  }
                  if (hasIn) {
                    output.WriteDouble(109, field_names[6], In);
                  }
                  if (hasOut) {
                    output.WriteDouble(110, field_names[7], Out);
                  }
                  if (hasAudioLevel) {
                    output.WriteDouble(111, field_names[1], AudioLevel);
                  }
                  if (hasChopIndex) {
                    // Written as a varint under tag 896.
                    output.WriteInt32(112, field_names[2], ChopIndex);
                  }
                  if (hasThumbnailPath) {
                    output.WriteString(113, field_names[12], ThumbnailPath);
                  }
                  if (hasSpeed) {
                    output.WriteDouble(116, field_names[8], Speed);
                  }
                  if (hasStartMacroName) {
                    output.WriteString(117, field_names[9], StartMacroName);
                  }
                  if (hasStopMacroName) {
                    output.WriteString(118, field_names[10], StopMacroName);
                  }
                }
                
                /// <summary>
                /// -1 marks a size not yet computed; a real encoded size is zero or more, so the
                /// sentinel can't be mistaken for one.
                /// </summary>
                private int memoizedSerializedSize = -1;
                public override int SerializedSize {
                  get {
                    int size = memoizedSerializedSize;
                    // Returns the cached size once it has been computed, so later calls do no
                    // work.
                    if (size != -1) return size;
                    
                    size = 0;
                    if (hasViewModelClass) {
                      // Worked size: a ViewModelClass of "abc" costs two bytes for tag 802, one
                      // length byte and three UTF-8 bytes, 6 in total.
                      size += pb::CodedOutputStream.ComputeStringSize(100, ViewModelClass);
                    }
                    if (hasFilename) {
                      size += pb::CodedOutputStream.ComputeStringSize(101, Filename);
                    }
                    if (hasAlias) {
                      size += pb::CodedOutputStream.ComputeStringSize(102, Alias);
                    }
                    if (hasComment) {
                      size += pb::CodedOutputStream.ComputeStringSize(103, Comment);
                    }
                    if (hasTag) {
                      size += pb::CodedOutputStream.ComputeStringSize(104, Tag);
                    }
                    if (hasDuration) {
                      // A set double costs 10 bytes: two for tag 865 and eight for the value.
                      size += pb::CodedOutputStream.ComputeDoubleSize(108, Duration);
                    }
                    if (hasIn) {
                      size += pb::CodedOutputStream.ComputeDoubleSize(109, In);
                    }
                    if (hasOut) {
                      size += pb::CodedOutputStream.ComputeDoubleSize(110, Out);
                    }
                    if (hasAudioLevel) {
                      size += pb::CodedOutputStream.ComputeDoubleSize(111, AudioLevel);
                    }
                    if (hasChopIndex) {
                      // A ChopIndex of 5 costs 3 bytes, two for the tag and one varint byte; a
                      // ChopIndex of -1 costs 12, because a negative int32 is widened to a
                      // ten-byte varint.
                      size += pb::CodedOutputStream.ComputeInt32Size(112, ChopIndex);
                    }
                    if (hasThumbnailPath) {
                      size += pb::CodedOutputStream.ComputeStringSize(113, ThumbnailPath);
                    }
                    if (hasSpeed) {
                      size += pb::CodedOutputStream.ComputeDoubleSize(116, Speed);
                    }
                    if (hasStartMacroName) {
                      size += pb::CodedOutputStream.ComputeStringSize(117, StartMacroName);
                    }
                    if (hasStopMacroName) {
                      size += pb::CodedOutputStream.ComputeStringSize(118, StopMacroName);
                    }
                    // Stores the sum so later reads reuse it; preset_type's SerializedSize calls
                    // ComputeMessageSize on each clip, which needs this size.
                    memoizedSerializedSize = size;
                    return size;
                  }
                }
                
                /// <summary>
                /// XORs the type's hash with the hash of each set field; unset fields add nothing,
                /// so two clips that Equals accepts get the same hash.
                /// </summary>
                public override int GetHashCode() {
                  int hash = GetType().GetHashCode();
                  if (hasViewModelClass) hash ^= viewModelClass_.GetHashCode();
                  if (hasFilename) hash ^= filename_.GetHashCode();
                  if (hasAlias) hash ^= alias_.GetHashCode();
                  if (hasComment) hash ^= comment_.GetHashCode();
                  if (hasTag) hash ^= tag_.GetHashCode();
                  if (hasDuration) hash ^= duration_.GetHashCode();
                  if (hasIn) hash ^= in_.GetHashCode();
                  if (hasOut) hash ^= out_.GetHashCode();
                  if (hasAudioLevel) hash ^= audioLevel_.GetHashCode();
                  if (hasChopIndex) hash ^= chopIndex_.GetHashCode();
                  if (hasThumbnailPath) hash ^= thumbnailPath_.GetHashCode();
                  if (hasSpeed) hash ^= speed_.GetHashCode();
                  if (hasStartMacroName) hash ^= startMacroName_.GetHashCode();
                  if (hasStopMacroName) hash ^= stopMacroName_.GetHashCode();
                  return hash;
                }
                
                /// <summary>
                /// Field-by-field equality: for each field the has flags must match, and the values
                /// must match only when both are set. A null or non-clip_type argument gives false.
                /// </summary>
                public override bool Equals(object obj) {
                  clip_type other = obj as clip_type;
                  if (other == null) return false;
                  if (hasViewModelClass != other.hasViewModelClass || (hasViewModelClass && !viewModelClass_.Equals(other.viewModelClass_))) return false;
                  if (hasFilename != other.hasFilename || (hasFilename && !filename_.Equals(other.filename_))) return false;
                  if (hasAlias != other.hasAlias || (hasAlias && !alias_.Equals(other.alias_))) return false;
                  if (hasComment != other.hasComment || (hasComment && !comment_.Equals(other.comment_))) return false;
                  if (hasTag != other.hasTag || (hasTag && !tag_.Equals(other.tag_))) return false;
                  // double.Equals treats two NaN values as equal, unlike ==, so a clip with a NaN
                  // duration still equals itself.
                  if (hasDuration != other.hasDuration || (hasDuration && !duration_.Equals(other.duration_))) return false;
                  if (hasIn != other.hasIn || (hasIn && !in_.Equals(other.in_))) return false;
                  if (hasOut != other.hasOut || (hasOut && !out_.Equals(other.out_))) return false;
                  if (hasAudioLevel != other.hasAudioLevel || (hasAudioLevel && !audioLevel_.Equals(other.audioLevel_))) return false;
                  if (hasChopIndex != other.hasChopIndex || (hasChopIndex && !chopIndex_.Equals(other.chopIndex_))) return false;
                  if (hasThumbnailPath != other.hasThumbnailPath || (hasThumbnailPath && !thumbnailPath_.Equals(other.thumbnailPath_))) return false;
                  if (hasSpeed != other.hasSpeed || (hasSpeed && !speed_.Equals(other.speed_))) return false;
                  if (hasStartMacroName != other.hasStartMacroName || (hasStartMacroName && !startMacroName_.Equals(other.startMacroName_))) return false;
                  if (hasStopMacroName != other.hasStopMacroName || (hasStopMacroName && !stopMacroName_.Equals(other.stopMacroName_))) return false;
                  return true;
                }
                
                /// <summary>
                /// Writes a readable listing in field-number order, handing the name, has flag and
                /// value of each field to the base class's PrintField.
                /// </summary>
                public override void PrintTo(global::System.IO.TextWriter writer) {
                  PrintField("view_model_class", hasViewModelClass, viewModelClass_, writer);
                  PrintField("filename", hasFilename, filename_, writer);
                  PrintField("alias", hasAlias, alias_, writer);
                  PrintField("comment", hasComment, comment_, writer);
                  PrintField("tag", hasTag, tag_, writer);
                  PrintField("duration", hasDuration, duration_, writer);
                  PrintField("in", hasIn, in_, writer);
                  PrintField("out", hasOut, out_, writer);
                  PrintField("audio_level", hasAudioLevel, audioLevel_, writer);
                  PrintField("chop_index", hasChopIndex, chopIndex_, writer);
                  PrintField("thumbnail_path", hasThumbnailPath, thumbnailPath_, writer);
                  PrintField("speed", hasSpeed, speed_, writer);
                  PrintField("start_macro_name", hasStartMacroName, startMacroName_, writer);
                  PrintField("stop_macro_name", hasStopMacroName, stopMacroName_, writer);
                }
                #region Parsing Constructors
                /// <summary>
                /// Every ParseFrom overload takes the same path: a fresh Builder merges the input,
                /// and BuildParsed freezes and returns the result.
                /// </summary>
                public static clip_type ParseFrom(pb::ByteString data) {
                  return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
                }
                public static clip_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
                  return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
                }
                public static clip_type ParseFrom(byte[] data) {
                  return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
                }
                public static clip_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
                  return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
                }
                public static clip_type ParseFrom(global::System.IO.Stream input) {
                  return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
                }
                public static clip_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
                  return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
                }
                /// <summary>
                /// Delimited variants read a length prefix first, so several clips can be read one
                /// after another from a single stream.
                /// </summary>
                public static clip_type ParseDelimitedFrom(global::System.IO.Stream input) {
                  return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
                }
                public static clip_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
                  return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
                }
                public static clip_type ParseFrom(pb::ICodedInputStream input) {
                  return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
                }
                public static clip_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                  return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
                }
                #endregion
                
                
                /// <summary>
                /// A clip has no list fields, so there is nothing to freeze; the instance stays
                /// unchanged because its Builder stops writing to it once resultIsReadOnly is true.
                /// </summary>
                private clip_type MakeReadOnly() {
                  return this;
                }
                
                public static Builder CreateBuilder() { return new Builder(); }
                /// <summary>
                /// Starts a Builder that shares this frozen clip until its first change.
                /// </summary>
                public override Builder ToBuilder() { return CreateBuilder(this); }
                public override Builder CreateBuilderForType() { return new Builder(); }
                public static Builder CreateBuilder(clip_type prototype) {
                  return new Builder(prototype);
                }
                
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                public sealed partial class Builder : pb::GeneratedBuilderLite<clip_type, Builder> {
                  /// <summary>
                  /// True while result is a shared, frozen instance: DefaultInstance, a prototype,
                  /// or a message already returned by BuildPartial. Every mutating method goes
                  /// through PrepareBuilder, which checks it first.
                  /// </summary>
                  private bool resultIsReadOnly;
                  /// <summary>
                  /// The instance being built, or the frozen one being shared until the first
                  /// write.
                  /// </summary>
                  private clip_type result;
                  
                  protected override Builder ThisBuilder {
                    get { return this; }
                  }
                  
                  public Builder() {
                    result = clip_type.DefaultInstance;
                    resultIsReadOnly = true;
                  }
                  /// <summary>
                  /// Used by ToBuilder and CreateBuilder(prototype); the prototype is not copied
                  /// until PrepareBuilder runs.
                  /// </summary>
                  internal Builder(clip_type cloneFrom) {
                    result = cloneFrom;
                    resultIsReadOnly = true;
                  }
                  
                  /// <summary>
                  /// Copy-on-write step: if result is frozen, swaps in a new writable clip and
                  /// merges the frozen one into it, so writes never reach DefaultInstance or a
                  /// message already handed out. Example: new Builder().SetAlias("x") replaces
                  /// DefaultInstance with a new clip, MergeFrom returns at once because its
                  /// argument is DefaultInstance, then alias_ is set.
                  /// </summary>
                  private clip_type PrepareBuilder() {
                    if (resultIsReadOnly) {
                      clip_type original = result;
                      result = new clip_type();
                      // Cleared before MergeFrom because MergeFrom and the setters it calls invoke
                      // PrepareBuilder again; with the flag still true, each of those calls would
                      // start another copy without end.
                      resultIsReadOnly = false;
                      MergeFrom(original);
                    }
                    return result;
                  }
                  
                  public override bool IsInitialized {
                    get { return result.IsInitialized; }
                  }
                  
                  /// <summary>
                  /// The base class reaches the instance through this property, which forces the
                  /// copy first, so its writes land on a private instance.
                  /// </summary>
                  protected override clip_type MessageBeingBuilt {
                    get { return PrepareBuilder(); }
                  }
                  
                  /// <summary>
                  /// Drops the current instance rather than emptying it, so a message already built
                  /// from this builder keeps its values.
                  /// </summary>
                  public override Builder Clear() {
                    result = clip_type.DefaultInstance;
                    resultIsReadOnly = true;
                    return this;
                  }
                  
                  /// <summary>
                  /// A frozen result can be shared by both builders because the first write on
                  /// either one copies it; a writable result is merged into a new Builder so that
                  /// later edits on the two builders stay apart.
                  /// </summary>
                  public override Builder Clone() {
                    if (resultIsReadOnly) {
                      return new Builder(result);
                    } else {
                      return new Builder().MergeFrom(result);
                    }
                  }
                  
                  public override clip_type DefaultInstanceForType {
                    get { return global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Types.clip_type.DefaultInstance; }
                  }
                  
                  /// <summary>
                  /// Freezes and returns the instance, and later writes on this builder go to a new
                  /// copy through PrepareBuilder. Calling it twice with no write in between returns
                  /// the same object.
                  /// </summary>
                  public override clip_type BuildPartial() {
                    if (resultIsReadOnly) {
                      return result;
                    }
                    resultIsReadOnly = true;
                    return result.MakeReadOnly();
                  }
                  
                  /// <summary>
                  /// Sends a clip_type to the typed overload below; any other message type goes to
                  /// the base class's MergeFrom.
                  /// </summary>
                  public override Builder MergeFrom(pb::IMessageLite other) {
                    if (other is clip_type) {
                      return MergeFrom((clip_type) other);
                    } else {
                      base.MergeFrom(other);
                      return this;
                    }
                  }
                  
                  /// <summary>
                  /// Copies each field that other has set, overwriting this builder's value; fields
                  /// that other lacks are left alone. Merging DefaultInstance is skipped by the
                  /// reference check.
                  /// </summary>
                  public override Builder MergeFrom(clip_type other) {
                    if (other == global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Types.clip_type.DefaultInstance) return this;
                    PrepareBuilder();
                    if (other.HasViewModelClass) {
                      // Goes through the property setter, which repeats the null check and calls
                      // PrepareBuilder; PrepareBuilder does nothing now because the copy has
                      // already happened.
                      ViewModelClass = other.ViewModelClass;
                    }
                    if (other.HasFilename) {
                      Filename = other.Filename;
                    }
                    if (other.HasAlias) {
                      Alias = other.Alias;
                    }
                    if (other.HasComment) {
                      Comment = other.Comment;
                    }
                    if (other.HasTag) {
                      Tag = other.Tag;
                    }
                    if (other.HasDuration) {
                      Duration = other.Duration;
                    }
                    if (other.HasIn) {
                      In = other.In;
                    }
                    if (other.HasOut) {
                      Out = other.Out;
                    }
                    if (other.HasAudioLevel) {
                      AudioLevel = other.AudioLevel;
                    }
                    if (other.HasChopIndex) {
                      ChopIndex = other.ChopIndex;
                    }
                    if (other.HasThumbnailPath) {
                      ThumbnailPath = other.ThumbnailPath;
                    }
                    if (other.HasSpeed) {
                      Speed = other.Speed;
                    }
                    if (other.HasStartMacroName) {
                      StartMacroName = other.StartMacroName;
                    }
                    if (other.HasStopMacroName) {
                      StopMacroName = other.StopMacroName;
                    }
                    return this;
                  }
                  
                  public override Builder MergeFrom(pb::ICodedInputStream input) {
                    return MergeFrom(input, pb::ExtensionRegistry.Empty);
                  }
                  
                  /// <summary>
                  /// Reads tag after tag until the stream ends or an end-group tag appears, storing
                  /// each known field into result and passing other tags to ParseUnknownField. A
                  /// field seen twice keeps its last value, since each read overwrites the field.
                  /// </summary>
                  public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                    // Makes result writable before any field is read into it by reference.
                    PrepareBuilder();
                    uint tag;
                    string field_name;
                    // ReadTag yields false at the end of input; on streams that report names, tag
                    // comes back as 0 with field_name set.
                    while (input.ReadTag(out tag, out field_name)) {
                      if(tag == 0 && field_name != null) {
                        // Looks the name up in the sorted name array, and a hit becomes the tag at
                        // the same index; for example "in" sits at index 6 and maps to 873.
                        int field_ordinal = global::System.Array.BinarySearch(_clipTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                        if(field_ordinal >= 0)
                          tag = _clipTypeFieldTags[field_ordinal];
                        else {
                          // A name that isn't in the array goes to ParseUnknownField, and the loop
                          // moves on to the next tag.
                          ParseUnknownField(input, extensionRegistry, tag, field_name);
                          continue;
                        }
                      }
                      switch (tag) {
                        case 0: {
                          // A zero tag with no name can't identify any field, so parsing stops
                          // with InvalidTag.
                          throw pb::InvalidProtocolBufferException.InvalidTag();
                        }
                        default: {
                          // An end-group tag ends this message when it is being read as a group
                          // and returns control to the caller; any other unmatched tag is handed
                          // to ParseUnknownField.
                          if (pb::WireFormat.IsEndGroupTag(tag)) {
                            return this;
                          }
                          ParseUnknownField(input, extensionRegistry, tag, field_name);
                          break;
                        }
                        case 802: {
                          // Reads into the private field by reference and sets the has flag from
                          // ReadString's result.
                          result.hasViewModelClass = input.ReadString(ref result.viewModelClass_);
                          break;
                        }
                        case 810: {
                          result.hasFilename = input.ReadString(ref result.filename_);
                          break;
                        }
                        case 818: {
                          result.hasAlias = input.ReadString(ref result.alias_);
                          break;
                        }
                        case 826: {
                          result.hasComment = input.ReadString(ref result.comment_);
                          break;
                        }
                        case 834: {
                          result.hasTag = input.ReadString(ref result.tag_);
                          break;
                        }
                        case 865: {
                          // Tag 865 is field 108 carrying a fixed 64-bit value; a duration sent
                          // with another wire type produces a different tag and falls to the
                          // default case.
                          result.hasDuration = input.ReadDouble(ref result.duration_);
                          break;
                        }
                        case 873: {
                          result.hasIn = input.ReadDouble(ref result.in_);
                          break;
                        }
                        case 881: {
                          result.hasOut = input.ReadDouble(ref result.out_);
                          break;
                        }
                        case 889: {
                          result.hasAudioLevel = input.ReadDouble(ref result.audioLevel_);
                          break;
                        }
                        case 896: {
                          // Tag 896 reads chop_index as a varint; preset_type uses the same 896
                          // for onPGMAutoplay, which doesn't clash because each type parses with
                          // its own switch.
                          result.hasChopIndex = input.ReadInt32(ref result.chopIndex_);
                          break;
                        }
                        case 906: {
                          result.hasThumbnailPath = input.ReadString(ref result.thumbnailPath_);
                          break;
                        }
                        case 929: {
                          result.hasSpeed = input.ReadDouble(ref result.speed_);
                          break;
                        }
                        case 938: {
                          result.hasStartMacroName = input.ReadString(ref result.startMacroName_);
                          break;
                        }
                        case 946: {
                          result.hasStopMacroName = input.ReadString(ref result.stopMacroName_);
                          break;
                        }
                      }
                    }
                    
                    
                    return this;
                  }
                  
                  
                  #region Properties
                  /// <summary>
                  /// Reads the flag straight from result without calling PrepareBuilder, so queries
                  /// never trigger a copy.
                  /// </summary>
                  public bool HasViewModelClass {
                    get { return result.hasViewModelClass; }
                  }
                  public string ViewModelClass {
                    get { return result.ViewModelClass; }
                    set { SetViewModelClass(value); }
                  }
                  /// <summary>
                  /// Rejects null through ThrowHelper before copying, so a failed call leaves the
                  /// builder as it was; it then marks the field present and stores the value.
                  /// </summary>
                  public Builder SetViewModelClass(string value) {
                    pb::ThrowHelper.ThrowIfNull(value, "value");
                    PrepareBuilder();
                    result.hasViewModelClass = true;
                    result.viewModelClass_ = value;
                    return this;
                  }
                  /// <summary>
                  /// Resets both the flag and the value to the empty default, so the cleared clip
                  /// equals one that never had the field.
                  /// </summary>
                  public Builder ClearViewModelClass() {
                    PrepareBuilder();
                    result.hasViewModelClass = false;
                    result.viewModelClass_ = "";
                    return this;
                  }
                  
                  public bool HasFilename {
                    get { return result.hasFilename; }
                  }
                  public string Filename {
                    get { return result.Filename; }
                    set { SetFilename(value); }
                  }
                  public Builder SetFilename(string value) {
                    pb::ThrowHelper.ThrowIfNull(value, "value");
                    PrepareBuilder();
                    result.hasFilename = true;
                    result.filename_ = value;
                    return this;
                  }
                  public Builder ClearFilename() {
                    PrepareBuilder();
                    result.hasFilename = false;
                    result.filename_ = "";
                    return this;
                  }
                  
                  public bool HasAlias {
                    get { return result.hasAlias; }
                  }
                  public string Alias {
                    get { return result.Alias; }
                    set { SetAlias(value); }
                  }
                  public Builder SetAlias(string value) {
                    pb::ThrowHelper.ThrowIfNull(value, "value");
                    PrepareBuilder();
                    result.hasAlias = true;
                    result.alias_ = value;
                    return this;
                  }
                  public Builder ClearAlias() {
                    PrepareBuilder();
                    result.hasAlias = false;
                    result.alias_ = "";
                    return this;
                  }
                  
                  public bool HasComment {
                    get { return result.hasComment; }
                  }
                  public string Comment {
                    get { return result.Comment; }
                    set { SetComment(value); }
                  }
                  public Builder SetComment(string value) {
                    pb::ThrowHelper.ThrowIfNull(value, "value");
                    PrepareBuilder();
                    result.hasComment = true;
                    result.comment_ = value;
                    return this;
                  }
                  public Builder ClearComment() {
                    PrepareBuilder();
                    result.hasComment = false;
                    result.comment_ = "";
                    return this;
                  }
                  
                  public bool HasTag {
                    get { return result.hasTag; }
                  }
                  public string Tag {
                    get { return result.Tag; }
                    set { SetTag(value); }
                  }
                  public Builder SetTag(string value) {
                    pb::ThrowHelper.ThrowIfNull(value, "value");
                    PrepareBuilder();
                    result.hasTag = true;
                    result.tag_ = value;
                    return this;
                  }
                  public Builder ClearTag() {
                    PrepareBuilder();
                    result.hasTag = false;
                    result.tag_ = "";
                    return this;
                  }
                  
                  public bool HasDuration {
                    get { return result.hasDuration; }
                  }
                  public double Duration {
                    get { return result.Duration; }
                    set { SetDuration(value); }
                  }
                  /// <summary>
                  /// A double needs no null check; any value, including NaN or infinity, is stored
                  /// and marked present.
                  /// </summary>
                  public Builder SetDuration(double value) {
                    PrepareBuilder();
                    result.hasDuration = true;
                    result.duration_ = value;
                    return this;
                  }
                  public Builder ClearDuration() {
                    PrepareBuilder();
                    result.hasDuration = false;
                    result.duration_ = 0D;
                    return this;
                  }
                  
                  public bool HasIn {
                    get { return result.hasIn; }
                  }
                  public double In {
                    get { return result.In; }
                    set { SetIn(value); }
                  }
                  public Builder SetIn(double value) {
                    PrepareBuilder();
                    result.hasIn = true;
                    result.in_ = value;
                    return this;
                  }
                  public Builder ClearIn() {
                    PrepareBuilder();
                    result.hasIn = false;
                    result.in_ = 0D;
                    return this;
                  }
                  
                  public bool HasOut {
                    get { return result.hasOut; }
                  }
                  public double Out {
                    get { return result.Out; }
                    set { SetOut(value); }
                  }
                  public Builder SetOut(double value) {
                    PrepareBuilder();
                    result.hasOut = true;
                    result.out_ = value;
                    return this;
                  }
                  public Builder ClearOut() {
                    PrepareBuilder();
                    result.hasOut = false;
                    result.out_ = 0D;
                    return this;
                  }
                  
                  public bool HasAudioLevel {
                    get { return result.hasAudioLevel; }
                  }
                  public double AudioLevel {
                    get { return result.AudioLevel; }
                    set { SetAudioLevel(value); }
                  }
                  public Builder SetAudioLevel(double value) {
                    PrepareBuilder();
                    result.hasAudioLevel = true;
                    result.audioLevel_ = value;
                    return this;
                  }
                  /// <summary>
                  /// Restores 1D, not 0, matching the field initializer, so a cleared clip and a
                  /// fresh one agree on AudioLevel.
                  /// </summary>
                  public Builder ClearAudioLevel() {
                    PrepareBuilder();
                    result.hasAudioLevel = false;
                    result.audioLevel_ = 1D;
                    return this;
                  }
                  
                  public bool HasChopIndex {
                    get { return result.hasChopIndex; }
                  }
                  public int ChopIndex {
                    get { return result.ChopIndex; }
                    set { SetChopIndex(value); }
                  }
                  public Builder SetChopIndex(int value) {
                    PrepareBuilder();
                    result.hasChopIndex = true;
                    result.chopIndex_ = value;
                    return this;
                  }
                  public Builder ClearChopIndex() {
                    PrepareBuilder();
                    result.hasChopIndex = false;
                    result.chopIndex_ = 0;
                    return this;
                  }
                  
                  public bool HasThumbnailPath {
                    get { return result.hasThumbnailPath; }
                  }
                  public string ThumbnailPath {
                    get { return result.ThumbnailPath; }
                    set { SetThumbnailPath(value); }
                  }
                  public Builder SetThumbnailPath(string value) {
                    pb::ThrowHelper.ThrowIfNull(value, "value");
                    PrepareBuilder();
                    result.hasThumbnailPath = true;
                    result.thumbnailPath_ = value;
                    return this;
                  }
                  public Builder ClearThumbnailPath() {
                    PrepareBuilder();
                    result.hasThumbnailPath = false;
                    result.thumbnailPath_ = "";
                    return this;
                  }
                  
                  public bool HasSpeed {
                    get { return result.hasSpeed; }
                  }
                  public double Speed {
                    get { return result.Speed; }
                    set { SetSpeed(value); }
                  }
                  public Builder SetSpeed(double value) {
                    PrepareBuilder();
                    result.hasSpeed = true;
                    result.speed_ = value;
                    return this;
                  }
                  /// <summary>
                  /// Restores 100D, matching speed_'s initializer.
                  /// </summary>
                  public Builder ClearSpeed() {
                    PrepareBuilder();
                    result.hasSpeed = false;
                    result.speed_ = 100D;
                    return this;
                  }
                  
                  public bool HasStartMacroName {
                    get { return result.hasStartMacroName; }
                  }
                  public string StartMacroName {
                    get { return result.StartMacroName; }
                    set { SetStartMacroName(value); }
                  }
                  public Builder SetStartMacroName(string value) {
                    pb::ThrowHelper.ThrowIfNull(value, "value");
                    PrepareBuilder();
                    result.hasStartMacroName = true;
                    result.startMacroName_ = value;
                    return this;
                  }
                  public Builder ClearStartMacroName() {
                    PrepareBuilder();
                    result.hasStartMacroName = false;
                    result.startMacroName_ = "";
                    return this;
                  }
                  
                  public bool HasStopMacroName {
                    get { return result.hasStopMacroName; }
                  }
                  public string StopMacroName {
                    get { return result.StopMacroName; }
                    set { SetStopMacroName(value); }
                  }
                  public Builder SetStopMacroName(string value) {
                    pb::ThrowHelper.ThrowIfNull(value, "value");
                    PrepareBuilder();
                    result.hasStopMacroName = true;
                    result.stopMacroName_ = value;
                    return this;
                  }
                  public Builder ClearStopMacroName() {
                    PrepareBuilder();
                    result.hasStopMacroName = false;
                    result.stopMacroName_ = "";
                    return this;
                  }
                  #endregion
                }
                /// <summary>
                /// Reading DDR.Descriptor here makes that class's static initialization run before
                /// this type is first used; the comparison's result is discarded.
                /// </summary>
                static clip_type() {
                  object.ReferenceEquals(global::FrameWork.Data.DDR.DDR.Descriptor, null);
                }
              }
              
            }
            #endregion
            
            /// <summary>
            /// Preset fields are numbered 101 to 112, with clips at 120.
            /// </summary>
            public const int NameFieldNumber = 101;
            private bool hasName;
            private string name_ = "";
            public bool HasName {
              get { return hasName; }
            }
            public string Name {
              get { return name_; }
            }
            
            public const int ClipindexFieldNumber = 102;
            private bool hasClipindex;
            /// <summary>
            /// No initializer, so an unset Clipindex reads 0.
            /// </summary>
            private int clipindex_;
            public bool HasClipindex {
              get { return hasClipindex; }
            }
            public int Clipindex {
              get { return clipindex_; }
            }
            
            public const int LoopFieldNumber = 103;
            private bool hasLoop;
            private bool loop_;
            public bool HasLoop {
              get { return hasLoop; }
            }
            public bool Loop {
              get { return loop_; }
            }
            
            public const int AutoplayFieldNumber = 104;
            private bool hasAutoplay;
            private bool autoplay_;
            public bool HasAutoplay {
              get { return hasAutoplay; }
            }
            public bool Autoplay {
              get { return autoplay_; }
            }
            
            public const int SingleclipFieldNumber = 105;
            private bool hasSingleclip;
            /// <summary>
            /// Defaults to true, so an unset Singleclip reads true; ClearSingleclip restores true.
            /// </summary>
            private bool singleclip_ = true;
            public bool HasSingleclip {
              get { return hasSingleclip; }
            }
            public bool Singleclip {
              get { return singleclip_; }
            }
            
            public const int SpeedFieldNumber = 106;
            private bool hasSpeed;
            /// <summary>
            /// The preset's speed is its own field, number 106, separate from each clip's speed at
            /// 116; it also defaults to 100.
            /// </summary>
            private double speed_ = 100D;
            public bool HasSpeed {
              get { return hasSpeed; }
            }
            public double Speed {
              get { return speed_; }
            }
            
            public const int AutoplaySwitcherIndexFieldNumber = 107;
            private bool hasAutoplaySwitcherIndex;
            private int autoplaySwitcherIndex_;
            public bool HasAutoplaySwitcherIndex {
              get { return hasAutoplaySwitcherIndex; }
            }
            public int AutoplaySwitcherIndex {
              get { return autoplaySwitcherIndex_; }
            }
            
            public const int AutoplayInTransitionTypeFieldNumber = 108;
            private bool hasAutoplayInTransitionType;
            /// <summary>
            /// Defaults to transition_type_background, value 0; the out transition below has the
            /// same default.
            /// </summary>
            private global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Types.autoplay_transition_type_enum autoplayInTransitionType_ = global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Types.autoplay_transition_type_enum.transition_type_background;
            public bool HasAutoplayInTransitionType {
              get { return hasAutoplayInTransitionType; }
            }
            public global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Types.autoplay_transition_type_enum AutoplayInTransitionType {
              get { return autoplayInTransitionType_; }
            }
            
            public const int AutoplayOutTransitionTypeFieldNumber = 109;
            private bool hasAutoplayOutTransitionType;
            private global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Types.autoplay_transition_type_enum autoplayOutTransitionType_ = global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Types.autoplay_transition_type_enum.transition_type_background;
            public bool HasAutoplayOutTransitionType {
              get { return hasAutoplayOutTransitionType; }
            }
            public global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Types.autoplay_transition_type_enum AutoplayOutTransitionType {
              get { return autoplayOutTransitionType_; }
            }
            
            public const int AutoplayInSelectedTransitionIndexFieldNumber = 110;
            private bool hasAutoplayInSelectedTransitionIndex;
            private int autoplayInSelectedTransitionIndex_;
            public bool HasAutoplayInSelectedTransitionIndex {
              get { return hasAutoplayInSelectedTransitionIndex; }
            }
            public int AutoplayInSelectedTransitionIndex {
              get { return autoplayInSelectedTransitionIndex_; }
            }
            
            public const int AutoplayOutSelectedTransitionIndexFieldNumber = 111;
            private bool hasAutoplayOutSelectedTransitionIndex;
            private int autoplayOutSelectedTransitionIndex_;
            public bool HasAutoplayOutSelectedTransitionIndex {
              get { return hasAutoplayOutSelectedTransitionIndex; }
            }
            public int AutoplayOutSelectedTransitionIndex {
              get { return autoplayOutSelectedTransitionIndex_; }
            }
            
            public const int OnPGMAutoplayFieldNumber = 112;
            private bool hasOnPGMAutoplay;
            private bool onPGMAutoplay_;
            public bool HasOnPGMAutoplay {
              get { return hasOnPGMAutoplay; }
            }
            public bool OnPGMAutoplay {
              get { return onPGMAutoplay_; }
            }
            
            public const int ClipsFieldNumber = 120;
            /// <summary>
            /// Repeated clips; writable while the preset is being built, and frozen by
            /// MakeReadOnly.
            /// </summary>
            private pbc::PopsicleList<global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Types.clip_type> clips_ = new pbc::PopsicleList<global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Types.clip_type>();
            /// <summary>
            /// Returns the list itself rather than a wrapper; on a built preset this is the frozen
            /// PopsicleList.
            /// </summary>
            public scg::IList<global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Types.clip_type> ClipsList {
              get { return clips_; }
            }
            public int ClipsCount {
              get { return clips_.Count; }
            }
            /// <summary>
            /// Indexes the list directly, so an index outside 0 to ClipsCount - 1 throws from the
            /// list.
            /// </summary>
            public global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Types.clip_type GetClips(int index) {
              return clips_[index];
            }
            
            public override bool IsInitialized {
              get {
                return true;
              }
            }
            
            /// <summary>
            /// Scalar fields go out in field-number order from 101 to 112, then each clip under
            /// field 120; an empty clips list writes nothing.
            /// </summary>
            public override void WriteTo(pb::ICodedOutputStream output) {
              // Reading SerializedSize computes and caches the preset's size, including each
              // clip's, before writing.
              int size = SerializedSize;
              string[] field_names = _presetTypeFieldNames;
              if (hasName) {
                output.WriteString(101, field_names[9], Name);
              }
              if (hasClipindex) {
                output.WriteInt32(102, field_names[6], Clipindex);
              }
              if (hasLoop) {
                // A bool costs three bytes, two for the tag and one for the value.
                output.WriteBool(103, field_names[8], Loop);
              }
              if (hasAutoplay) {
                output.WriteBool(104, field_names[0], Autoplay);
              }
              if (hasSingleclip) {
                output.WriteBool(105, field_names[11], Singleclip);
              }
              if (hasSpeed) {
                output.WriteDouble(106, field_names[12], Speed);
              }
              if (hasAutoplaySwitcherIndex) {
                output.WriteInt32(107, field_names[5], AutoplaySwitcherIndex);
              }
              if (hasAutoplayInTransitionType) {
                // Enums are written as their integer value, so BKGD and transition_type_background
                // both encode as 0.
                output.WriteEnum(108, field_names[2], (int) AutoplayInTransitionType, AutoplayInTransitionType);
              }
              if (hasAutoplayOutTransitionType) {
                output.WriteEnum(109, field_names[4], (int) AutoplayOutTransitionType, AutoplayOutTransitionType);
              }
              if (hasAutoplayInSelectedTransitionIndex) {
                output.WriteInt32(110, field_names[1], AutoplayInSelectedTransitionIndex);
              }
              if (hasAutoplayOutSelectedTransitionIndex) {
                output.WriteInt32(111, field_names[3], AutoplayOutSelectedTransitionIndex);
              }
              if (hasOnPGMAutoplay) {
                output.WriteBool(112, field_names[10], OnPGMAutoplay);
              }
              // WriteMessageArray writes each clip as its own field-120 entry with a length
              // prefix.
              if (clips_.Count > 0) {
                output.WriteMessageArray(120, field_names[7], clips_);
              }
            }
            
            /// <summary>
            /// -1 until the first SerializedSize call; the cached total includes every clip's size.
            /// </summary>
            private int memoizedSerializedSize = -1;
            public override int SerializedSize {
              get {
                int size = memoizedSerializedSize;
                if (size != -1) return size;
                
                size = 0;
                if (hasName) {
                  size += pb::CodedOutputStream.ComputeStringSize(101, Name);
                }
                if (hasClipindex) {
                  size += pb::CodedOutputStream.ComputeInt32Size(102, Clipindex);
                }
                if (hasLoop) {
                  size += pb::CodedOutputStream.ComputeBoolSize(103, Loop);
                }
                if (hasAutoplay) {
                  size += pb::CodedOutputStream.ComputeBoolSize(104, Autoplay);
                }
                if (hasSingleclip) {
                  size += pb::CodedOutputStream.ComputeBoolSize(105, Singleclip);
                }
                if (hasSpeed) {
                  size += pb::CodedOutputStream.ComputeDoubleSize(106, Speed);
                }
                if (hasAutoplaySwitcherIndex) {
                  size += pb::CodedOutputStream.ComputeInt32Size(107, AutoplaySwitcherIndex);
                }
                if (hasAutoplayInTransitionType) {
                  // An enum costs two tag bytes plus one varint byte for each of the values 0 to 2
                  // defined below.
                  size += pb::CodedOutputStream.ComputeEnumSize(108, (int) AutoplayInTransitionType);
                }
                if (hasAutoplayOutTransitionType) {
                  size += pb::CodedOutputStream.ComputeEnumSize(109, (int) AutoplayOutTransitionType);
                }
                if (hasAutoplayInSelectedTransitionIndex) {
                  size += pb::CodedOutputStream.ComputeInt32Size(110, AutoplayInSelectedTransitionIndex);
                }
                if (hasAutoplayOutSelectedTransitionIndex) {
                  size += pb::CodedOutputStream.ComputeInt32Size(111, AutoplayOutSelectedTransitionIndex);
                }
                if (hasOnPGMAutoplay) {
                  size += pb::CodedOutputStream.ComputeBoolSize(112, OnPGMAutoplay);
                }
                // Each clip adds ComputeMessageSize: two bytes for tag 962, the length varint and
                // the clip's own SerializedSize. A clip of 5 bytes adds 2 + 1 + 5 = 8.
                foreach (global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Types.clip_type element in ClipsList) {
                  size += pb::CodedOutputStream.ComputeMessageSize(120, element);
                }
                memoizedSerializedSize = size;
                return size;
              }
            }
            
            /// <summary>
            /// Same XOR scheme as clip_type, extended with each clip's hash.
            /// </summary>
            public override int GetHashCode() {
              int hash = GetType().GetHashCode();
              if (hasName) hash ^= name_.GetHashCode();
              if (hasClipindex) hash ^= clipindex_.GetHashCode();
              if (hasLoop) hash ^= loop_.GetHashCode();
              if (hasAutoplay) hash ^= autoplay_.GetHashCode();
              if (hasSingleclip) hash ^= singleclip_.GetHashCode();
              if (hasSpeed) hash ^= speed_.GetHashCode();
              if (hasAutoplaySwitcherIndex) hash ^= autoplaySwitcherIndex_.GetHashCode();
              if (hasAutoplayInTransitionType) hash ^= autoplayInTransitionType_.GetHashCode();
              if (hasAutoplayOutTransitionType) hash ^= autoplayOutTransitionType_.GetHashCode();
              if (hasAutoplayInSelectedTransitionIndex) hash ^= autoplayInSelectedTransitionIndex_.GetHashCode();
              if (hasAutoplayOutSelectedTransitionIndex) hash ^= autoplayOutSelectedTransitionIndex_.GetHashCode();
              if (hasOnPGMAutoplay) hash ^= onPGMAutoplay_.GetHashCode();
              // XOR ignores list order and cancels pairs: two equal clips contribute nothing, so a
              // preset with clips [a, a] hashes like one with no clips, even though Equals tells
              // them apart.
              foreach (global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Types.clip_type i in clips_)
                hash ^= i.GetHashCode();
              return hash;
            }
            
            public override bool Equals(object obj) {
              preset_type other = obj as preset_type;
              if (other == null) return false;
              if (hasName != other.hasName || (hasName && !name_.Equals(other.name_))) return false;
              if (hasClipindex != other.hasClipindex || (hasClipindex && !clipindex_.Equals(other.clipindex_))) return false;
              if (hasLoop != other.hasLoop || (hasLoop && !loop_.Equals(other.loop_))) return false;
              if (hasAutoplay != other.hasAutoplay || (hasAutoplay && !autoplay_.Equals(other.autoplay_))) return false;
              if (hasSingleclip != other.hasSingleclip || (hasSingleclip && !singleclip_.Equals(other.singleclip_))) return false;
              if (hasSpeed != other.hasSpeed || (hasSpeed && !speed_.Equals(other.speed_))) return false;
              if (hasAutoplaySwitcherIndex != other.hasAutoplaySwitcherIndex || (hasAutoplaySwitcherIndex && !autoplaySwitcherIndex_.Equals(other.autoplaySwitcherIndex_))) return false;
              if (hasAutoplayInTransitionType != other.hasAutoplayInTransitionType || (hasAutoplayInTransitionType && !autoplayInTransitionType_.Equals(other.autoplayInTransitionType_))) return false;
              if (hasAutoplayOutTransitionType != other.hasAutoplayOutTransitionType || (hasAutoplayOutTransitionType && !autoplayOutTransitionType_.Equals(other.autoplayOutTransitionType_))) return false;
              if (hasAutoplayInSelectedTransitionIndex != other.hasAutoplayInSelectedTransitionIndex || (hasAutoplayInSelectedTransitionIndex && !autoplayInSelectedTransitionIndex_.Equals(other.autoplayInSelectedTransitionIndex_))) return false;
              if (hasAutoplayOutSelectedTransitionIndex != other.hasAutoplayOutSelectedTransitionIndex || (hasAutoplayOutSelectedTransitionIndex && !autoplayOutSelectedTransitionIndex_.Equals(other.autoplayOutSelectedTransitionIndex_))) return false;
              if (hasOnPGMAutoplay != other.hasOnPGMAutoplay || (hasOnPGMAutoplay && !onPGMAutoplay_.Equals(other.onPGMAutoplay_))) return false;
              // Clips must match in count and in order; the same clips in a different order make
              // the presets unequal.
              if (clips_.Count != other.clips_.Count) return false;
              for (int ix=0; ix < clips_.Count; ix++)
                if (!clips_[ix].Equals(other.clips_[ix])) return false;
              return true;
            }
            
            public override void PrintTo(global::System.IO.TextWriter writer) {
              PrintField("name", hasName, name_, writer);
              PrintField("clipindex", hasClipindex, clipindex_, writer);
              PrintField("loop", hasLoop, loop_, writer);
              PrintField("autoplay", hasAutoplay, autoplay_, writer);
              PrintField("singleclip", hasSingleclip, singleclip_, writer);
              PrintField("speed", hasSpeed, speed_, writer);
              PrintField("autoplay_switcher_index", hasAutoplaySwitcherIndex, autoplaySwitcherIndex_, writer);
              PrintField("autoplay_in_transition_type", hasAutoplayInTransitionType, autoplayInTransitionType_, writer);
              PrintField("autoplay_out_transition_type", hasAutoplayOutTransitionType, autoplayOutTransitionType_, writer);
              PrintField("autoplay_in_selected_transition_index", hasAutoplayInSelectedTransitionIndex, autoplayInSelectedTransitionIndex_, writer);
              PrintField("autoplay_out_selected_transition_index", hasAutoplayOutSelectedTransitionIndex, autoplayOutSelectedTransitionIndex_, writer);
              PrintField("onPGMAutoplay", hasOnPGMAutoplay, onPGMAutoplay_, writer);
              // Repeated fields use the list overload of PrintField, which takes no has flag.
              PrintField("clips", clips_, writer);
            }
            #region Parsing Constructors
            /// <summary>
            /// Parses a whole preset; clip entries are appended through ReadMessageArray in the
            /// order they appear.
            /// </summary>
            public static preset_type ParseFrom(pb::ByteString data) {
              return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
            }
            public static preset_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
            }
            public static preset_type ParseFrom(byte[] data) {
              return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
            }
            public static preset_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
            }
            public static preset_type ParseFrom(global::System.IO.Stream input) {
              return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
            }
            public static preset_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
            }
            public static preset_type ParseDelimitedFrom(global::System.IO.Stream input) {
              return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
            }
            public static preset_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
            }
            public static preset_type ParseFrom(pb::ICodedInputStream input) {
              return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
            }
            public static preset_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
            }
            #endregion
            
            
            /// <summary>
            /// Freezes clips_ so the list rejects edits once the preset is shared.
            /// </summary>
            private preset_type MakeReadOnly() {
              clips_.MakeReadOnly();
              return this;
            }
            
            public static Builder CreateBuilder() { return new Builder(); }
            public override Builder ToBuilder() { return CreateBuilder(this); }
            public override Builder CreateBuilderForType() { return new Builder(); }
            public static Builder CreateBuilder(preset_type prototype) {
              return new Builder(prototype);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public sealed partial class Builder : pb::GeneratedBuilderLite<preset_type, Builder> {
              private bool resultIsReadOnly;
              private preset_type result;
              
              protected override Builder ThisBuilder {
                get { return this; }
              }
              
              public Builder() {
                result = preset_type.DefaultInstance;
                resultIsReadOnly = true;
              }
              internal Builder(preset_type cloneFrom) {
                result = cloneFrom;
                resultIsReadOnly = true;
              }
              
              /// <summary>
              /// Same copy-on-write step as clip_type's Builder; here MergeFrom also appends the
              /// frozen preset's clips to the new, writable clips_ list.
              /// </summary>
              private preset_type PrepareBuilder() {
                if (resultIsReadOnly) {
                  preset_type original = result;
                  result = new preset_type();
                  resultIsReadOnly = false;
                  MergeFrom(original);
                }
                return result;
              }
              
              public override bool IsInitialized {
                get { return result.IsInitialized; }
              }
              
              protected override preset_type MessageBeingBuilt {
                get { return PrepareBuilder(); }
              }
              
              public override Builder Clear() {
                result = preset_type.DefaultInstance;
                resultIsReadOnly = true;
                return this;
              }
              
              /// <summary>
              /// When result is writable, a new Builder merges it, which appends the clips into
              /// that builder's separate list.
              /// </summary>
              public override Builder Clone() {
                if (resultIsReadOnly) {
                  return new Builder(result);
                } else {
                  return new Builder().MergeFrom(result);
                }
              }
              
              public override preset_type DefaultInstanceForType {
                get { return global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.DefaultInstance; }
              }
              
              /// <summary>
              /// Freezes clips_ through MakeReadOnly as it hands the preset out.
              /// </summary>
              public override preset_type BuildPartial() {
                if (resultIsReadOnly) {
                  return result;
                }
                resultIsReadOnly = true;
                return result.MakeReadOnly();
              }
              
              public override Builder MergeFrom(pb::IMessageLite other) {
                if (other is preset_type) {
                  return MergeFrom((preset_type) other);
                } else {
                  base.MergeFrom(other);
                  return this;
                }
              }
              
              /// <summary>
              /// Scalars set on other overwrite this builder's values; clips are appended, not
              /// replaced or merged element by element. Example: a builder with 3 clips merged with
              /// a preset holding 2 ends up with 5.
              /// </summary>
              public override Builder MergeFrom(preset_type other) {
                if (other == global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.DefaultInstance) return this;
                PrepareBuilder();
                if (other.HasName) {
                  Name = other.Name;
                }
                if (other.HasClipindex) {
                  Clipindex = other.Clipindex;
                }
                if (other.HasLoop) {
                  Loop = other.Loop;
                }
                if (other.HasAutoplay) {
                  Autoplay = other.Autoplay;
                }
                if (other.HasSingleclip) {
                  Singleclip = other.Singleclip;
                }
                if (other.HasSpeed) {
                  Speed = other.Speed;
                }
                if (other.HasAutoplaySwitcherIndex) {
                  AutoplaySwitcherIndex = other.AutoplaySwitcherIndex;
                }
                if (other.HasAutoplayInTransitionType) {
                  AutoplayInTransitionType = other.AutoplayInTransitionType;
                }
                if (other.HasAutoplayOutTransitionType) {
                  AutoplayOutTransitionType = other.AutoplayOutTransitionType;
                }
                if (other.HasAutoplayInSelectedTransitionIndex) {
                  AutoplayInSelectedTransitionIndex = other.AutoplayInSelectedTransitionIndex;
                }
                if (other.HasAutoplayOutSelectedTransitionIndex) {
                  AutoplayOutSelectedTransitionIndex = other.AutoplayOutSelectedTransitionIndex;
                }
                if (other.HasOnPGMAutoplay) {
                  OnPGMAutoplay = other.OnPGMAutoplay;
                }
                // Adds other's clips after the current ones, keeping their order.
                if (other.clips_.Count != 0) {
                  result.clips_.Add(other.clips_);
                }
                return this;
              }
              
              public override Builder MergeFrom(pb::ICodedInputStream input) {
                return MergeFrom(input, pb::ExtensionRegistry.Empty);
              }
              
              /// <summary>
              /// Same parse loop as clip_type's, with cases for enums and the repeated message
              /// field.
              /// </summary>
              public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                PrepareBuilder();
                uint tag;
                string field_name;
                while (input.ReadTag(out tag, out field_name)) {
                  if(tag == 0 && field_name != null) {
                    // Name lookup as in clip_type; for example "onPGMAutoplay" sits at index 10
                    // and maps to 896.
                    int field_ordinal = global::System.Array.BinarySearch(_presetTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                    if(field_ordinal >= 0)
                      tag = _presetTypeFieldTags[field_ordinal];
                    else {
                      ParseUnknownField(input, extensionRegistry, tag, field_name);
                      continue;
                    }
                  }
                  switch (tag) {
                    case 0: {
                      throw pb::InvalidProtocolBufferException.InvalidTag();
                    }
                    default: {
                      if (pb::WireFormat.IsEndGroupTag(tag)) {
                        return this;
                      }
                      ParseUnknownField(input, extensionRegistry, tag, field_name);
                      break;
                    }
                    case 810: {
                      result.hasName = input.ReadString(ref result.name_);
                      break;
                    }
                    case 816: {
                      result.hasClipindex = input.ReadInt32(ref result.clipindex_);
                      break;
                    }
                    case 824: {
                      // ReadBool stores any nonzero varint as true.
                      result.hasLoop = input.ReadBool(ref result.loop_);
                      break;
                    }
                    case 832: {
                      result.hasAutoplay = input.ReadBool(ref result.autoplay_);
                      break;
                    }
                    case 840: {
                      result.hasSingleclip = input.ReadBool(ref result.singleclip_);
                      break;
                    }
                    case 849: {
                      // Tag 849 is field 106 carrying a 64-bit double.
                      result.hasSpeed = input.ReadDouble(ref result.speed_);
                      break;
                    }
                    case 856: {
                      result.hasAutoplaySwitcherIndex = input.ReadInt32(ref result.autoplaySwitcherIndex_);
                      break;
                    }
                    case 864: {
                      object unknown;
                      // ReadEnum reports false for a number that isn't a defined member, for
                      // example 7; the has flag then stays unset, and the number passed out in
                      // unknown isn't stored anywhere.
                      if(input.ReadEnum(ref result.autoplayInTransitionType_, out unknown)) {
                        result.hasAutoplayInTransitionType = true;
                      }
                      break;
                    }
                    case 872: {
                      object unknown;
                      if(input.ReadEnum(ref result.autoplayOutTransitionType_, out unknown)) {
                        result.hasAutoplayOutTransitionType = true;
                      }
                      break;
                    }
                    case 880: {
                      result.hasAutoplayInSelectedTransitionIndex = input.ReadInt32(ref result.autoplayInSelectedTransitionIndex_);
                      break;
                    }
                    case 888: {
                      result.hasAutoplayOutSelectedTransitionIndex = input.ReadInt32(ref result.autoplayOutSelectedTransitionIndex_);
                      break;
                    }
                    case 896: {
                      result.hasOnPGMAutoplay = input.ReadBool(ref result.onPGMAutoplay_);
                      break;
                    }
                    case 962: {
                      // Reads clips using clip_type.DefaultInstance as the prototype for each
                      // element and appends them to result.clips_.
                      input.ReadMessageArray(tag, field_name, result.clips_, global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Types.clip_type.DefaultInstance, extensionRegistry);
                      break;
                    }
                  }
                }
                
                
                return this;
              }
              
              
              #region Properties
              public bool HasName {
                get { return result.hasName; }
              }
              public string Name {
                get { return result.Name; }
                set { SetName(value); }
              }
              public Builder SetName(string value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                result.hasName = true;
                result.name_ = value;
                return this;
              }
              public Builder ClearName() {
                PrepareBuilder();
                result.hasName = false;
                result.name_ = "";
                return this;
              }
              
              public bool HasClipindex {
                get { return result.hasClipindex; }
              }
              public int Clipindex {
                get { return result.Clipindex; }
                set { SetClipindex(value); }
              }
              public Builder SetClipindex(int value) {
                PrepareBuilder();
                result.hasClipindex = true;
                result.clipindex_ = value;
                return this;
              }
              public Builder ClearClipindex() {
                PrepareBuilder();
                result.hasClipindex = false;
                result.clipindex_ = 0;
                return this;
              }
              
              public bool HasLoop {
                get { return result.hasLoop; }
              }
              public bool Loop {
                get { return result.Loop; }
                set { SetLoop(value); }
              }
              public Builder SetLoop(bool value) {
                PrepareBuilder();
                result.hasLoop = true;
                result.loop_ = value;
                return this;
              }
              public Builder ClearLoop() {
                PrepareBuilder();
                result.hasLoop = false;
                result.loop_ = false;
                return this;
              }
              
              public bool HasAutoplay {
                get { return result.hasAutoplay; }
              }
              public bool Autoplay {
                get { return result.Autoplay; }
                set { SetAutoplay(value); }
              }
              public Builder SetAutoplay(bool value) {
                PrepareBuilder();
                result.hasAutoplay = true;
                result.autoplay_ = value;
                return this;
              }
              public Builder ClearAutoplay() {
                PrepareBuilder();
                result.hasAutoplay = false;
                result.autoplay_ = false;
                return this;
              }
              
              public bool HasSingleclip {
                get { return result.hasSingleclip; }
              }
              public bool Singleclip {
                get { return result.Singleclip; }
                set { SetSingleclip(value); }
              }
              public Builder SetSingleclip(bool value) {
                PrepareBuilder();
                result.hasSingleclip = true;
                result.singleclip_ = value;
                return this;
              }
              /// <summary>
              /// Restores true, matching singleclip_'s initializer.
              /// </summary>
              public Builder ClearSingleclip() {
                PrepareBuilder();
                result.hasSingleclip = false;
                result.singleclip_ = true;
                return this;
              }
              
              public bool HasSpeed {
                get { return result.hasSpeed; }
              }
              public double Speed {
                get { return result.Speed; }
                set { SetSpeed(value); }
              }
              public Builder SetSpeed(double value) {
                PrepareBuilder();
                result.hasSpeed = true;
                result.speed_ = value;
                return this;
              }
              public Builder ClearSpeed() {
                PrepareBuilder();
                result.hasSpeed = false;
                result.speed_ = 100D;
                return this;
              }
              
              public bool HasAutoplaySwitcherIndex {
                get { return result.hasAutoplaySwitcherIndex; }
              }
              public int AutoplaySwitcherIndex {
                get { return result.AutoplaySwitcherIndex; }
                set { SetAutoplaySwitcherIndex(value); }
              }
              public Builder SetAutoplaySwitcherIndex(int value) {
                PrepareBuilder();
                result.hasAutoplaySwitcherIndex = true;
                result.autoplaySwitcherIndex_ = value;
                return this;
              }
              public Builder ClearAutoplaySwitcherIndex() {
                PrepareBuilder();
                result.hasAutoplaySwitcherIndex = false;
                result.autoplaySwitcherIndex_ = 0;
                return this;
              }
              
              public bool HasAutoplayInTransitionType {
                get { return result.hasAutoplayInTransitionType; }
              }
              public global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Types.autoplay_transition_type_enum AutoplayInTransitionType {
                get { return result.AutoplayInTransitionType; }
                set { SetAutoplayInTransitionType(value); }
              }
              public Builder SetAutoplayInTransitionType(global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Types.autoplay_transition_type_enum value) {
                PrepareBuilder();
                result.hasAutoplayInTransitionType = true;
                result.autoplayInTransitionType_ = value;
                return this;
              }
              public Builder ClearAutoplayInTransitionType() {
                PrepareBuilder();
                result.hasAutoplayInTransitionType = false;
                // Back to transition_type_background, the same default as the field initializer.
                result.autoplayInTransitionType_ = global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Types.autoplay_transition_type_enum.transition_type_background;
                return this;
              }
              
              public bool HasAutoplayOutTransitionType {
                get { return result.hasAutoplayOutTransitionType; }
              }
              public global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Types.autoplay_transition_type_enum AutoplayOutTransitionType {
                get { return result.AutoplayOutTransitionType; }
                set { SetAutoplayOutTransitionType(value); }
              }
              public Builder SetAutoplayOutTransitionType(global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Types.autoplay_transition_type_enum value) {
                PrepareBuilder();
                result.hasAutoplayOutTransitionType = true;
                result.autoplayOutTransitionType_ = value;
                return this;
              }
              public Builder ClearAutoplayOutTransitionType() {
                PrepareBuilder();
                result.hasAutoplayOutTransitionType = false;
                result.autoplayOutTransitionType_ = global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Types.autoplay_transition_type_enum.transition_type_background;
                return this;
              }
              
              public bool HasAutoplayInSelectedTransitionIndex {
                get { return result.hasAutoplayInSelectedTransitionIndex; }
              }
              public int AutoplayInSelectedTransitionIndex {
                get { return result.AutoplayInSelectedTransitionIndex; }
                set { SetAutoplayInSelectedTransitionIndex(value); }
              }
              public Builder SetAutoplayInSelectedTransitionIndex(int value) {
                PrepareBuilder();
                result.hasAutoplayInSelectedTransitionIndex = true;
                result.autoplayInSelectedTransitionIndex_ = value;
                return this;
              }
              public Builder ClearAutoplayInSelectedTransitionIndex() {
                PrepareBuilder();
                result.hasAutoplayInSelectedTransitionIndex = false;
                result.autoplayInSelectedTransitionIndex_ = 0;
                return this;
              }
              
              public bool HasAutoplayOutSelectedTransitionIndex {
                get { return result.hasAutoplayOutSelectedTransitionIndex; }
              }
              public int AutoplayOutSelectedTransitionIndex {
                get { return result.AutoplayOutSelectedTransitionIndex; }
                set { SetAutoplayOutSelectedTransitionIndex(value); }
              }
              public Builder SetAutoplayOutSelectedTransitionIndex(int value) {
                PrepareBuilder();
                result.hasAutoplayOutSelectedTransitionIndex = true;
                result.autoplayOutSelectedTransitionIndex_ = value;
                return this;
              }
              public Builder ClearAutoplayOutSelectedTransitionIndex() {
                PrepareBuilder();
                result.hasAutoplayOutSelectedTransitionIndex = false;
                result.autoplayOutSelectedTransitionIndex_ = 0;
                return this;
              }
              
              public bool HasOnPGMAutoplay {
                get { return result.hasOnPGMAutoplay; }
              }
              public bool OnPGMAutoplay {
                get { return result.OnPGMAutoplay; }
                set { SetOnPGMAutoplay(value); }
              }
              public Builder SetOnPGMAutoplay(bool value) {
                PrepareBuilder();
                result.hasOnPGMAutoplay = true;
                result.onPGMAutoplay_ = value;
                return this;
              }
              public Builder ClearOnPGMAutoplay() {
                PrepareBuilder();
                result.hasOnPGMAutoplay = false;
                result.onPGMAutoplay_ = false;
                return this;
              }
              
              /// <summary>
              /// Hands out the builder's own writable list after PrepareBuilder, so callers may
              /// edit clips directly; a reference kept across BuildPartial points at the frozen
              /// list, so fetch ClipsList again after building.
              /// </summary>
              public pbc::IPopsicleList<global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Types.clip_type> ClipsList {
                get { return PrepareBuilder().clips_; }
              }
              /// <summary>
              /// Counts on result without triggering a copy.
              /// </summary>
              public int ClipsCount {
                get { return result.ClipsCount; }
              }
              public global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Types.clip_type GetClips(int index) {
                return result.GetClips(index);
              }
              /// <summary>
              /// Replaces the clip at index; the index must already exist, since the list's indexer
              /// doesn't grow the list.
              /// </summary>
              public Builder SetClips(int index, global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Types.clip_type value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                result.clips_[index] = value;
                return this;
              }
              /// <summary>
              /// Builds the given clip builder first, then stores the resulting message; later
              /// writes to that clip builder go to a fresh copy and don't alter the stored clip.
              /// </summary>
              public Builder SetClips(int index, global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Types.clip_type.Builder builderForValue) {
                pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                PrepareBuilder();
                result.clips_[index] = builderForValue.Build();
                return this;
              }
              public Builder AddClips(global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Types.clip_type value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                result.clips_.Add(value);
                return this;
              }
              public Builder AddClips(global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Types.clip_type.Builder builderForValue) {
                pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                PrepareBuilder();
                result.clips_.Add(builderForValue.Build());
                return this;
              }
              /// <summary>
              /// Appends every clip from values after the existing ones, in enumeration order.
              /// </summary>
              public Builder AddRangeClips(scg::IEnumerable<global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Types.clip_type> values) {
                PrepareBuilder();
                result.clips_.Add(values);
                return this;
              }
              /// <summary>
              /// Empties the builder's writable list; presets already built keep their frozen
              /// lists.
              /// </summary>
              public Builder ClearClips() {
                PrepareBuilder();
                result.clips_.Clear();
                return this;
              }
              #endregion
            }
            
            #region Nested message and enum types
            public static partial class Types {
              /// <summary>
              /// Three distinct values, 0 to 2; the two extra names are aliases for the first two.
              /// </summary>
              public enum autoplay_transition_type_enum {
                transition_type_background = 0,
                transition_type_cut = 1,
                transition_type_custom = 2,
                /// <summary>
                /// BKGD and SHOW_ON share the values 0 and 1 with the names above, so comparisons,
                /// casts and encoding can't tell them apart.
                /// </summary>
                BKGD = transition_type_background,
                SHOW_ON = transition_type_cut,
              }
            
            }
            #endregion
            /// <summary>
            /// Same static initialization trigger as clip_type's.
            /// </summary>
            static preset_type() {
              object.ReferenceEquals(global::FrameWork.Data.DDR.DDR.Descriptor, null);
            }
          }
          
        }
        #endregion
        
        /// <summary>
        /// Field numbers belong to each message type, so presets here can use 120 just as clips do
        /// in preset_type.
        /// </summary>
        public const int PresetsFieldNumber = 120;
        /// <summary>
        /// Writable until MakeReadOnly freezes it.
        /// </summary>
        private pbc::PopsicleList<global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type> presets_ = new pbc::PopsicleList<global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type>();
        public scg::IList<global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type> PresetsList {
          get { return presets_; }
        }
        public int PresetsCount {
          get { return presets_.Count; }
        }
        public global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type GetPresets(int index) {
          return presets_[index];
        }
        
        public const int TransitionPresetsFieldNumber = 121;
        /// <summary>
        /// Repeated strings, field 121; elements keep their order and duplicates are kept.
        /// </summary>
        private pbc::PopsicleList<string> transitionPresets_ = new pbc::PopsicleList<string>();
        public scg::IList<string> TransitionPresetsList {
          // Wrapped in a read-only view, unlike PresetsList, so callers can't edit this list
          // through the message even before it is frozen.
          get { return pbc::Lists.AsReadOnly(transitionPresets_); }
        }
        public int TransitionPresetsCount {
          get { return transitionPresets_.Count; }
        }
        public string GetTransitionPresets(int index) {
          return transitionPresets_[index];
        }
        
        public const int SelectedPresetFieldNumber = 122;
        private bool hasSelectedPreset;
        /// <summary>
        /// No initializer, so an unset SelectedPreset reads 0; HasSelectedPreset tells an explicit
        /// 0 apart from unset.
        /// </summary>
        private int selectedPreset_;
        public bool HasSelectedPreset {
          get { return hasSelectedPreset; }
        }
        public int SelectedPreset {
          get { return selectedPreset_; }
        }
        
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes presets, then the strings, then selected_preset; each list writes nothing when it
        /// is empty.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _ddrTypeFieldNames;
          if (presets_.Count > 0) {
            output.WriteMessageArray(120, field_names[0], presets_);
          }
          if (transitionPresets_.Count > 0) {
            // Each string becomes its own entry under tag 970; the strings aren't packed together.
            output.WriteStringArray(121, field_names[2], transitionPresets_);
          }
          if (hasSelectedPreset) {
            output.WriteInt32(122, field_names[1], SelectedPreset);
          }
        }
        
        private int memoizedSerializedSize = -1;
        /// <summary>
        /// Sums the presets' message sizes, each string's size with its tag, and the selected
        /// index.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            foreach (global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type element in PresetsList) {
              size += pb::CodedOutputStream.ComputeMessageSize(120, element);
            }
            {
              // Adds the length varint plus the UTF-8 bytes of each string, without its tag; the
              // tags are added below.
              int dataSize = 0;
              foreach (string element in TransitionPresetsList) {
                dataSize += pb::CodedOutputStream.ComputeStringSizeNoTag(element);
              }
              size += dataSize;
              // Adds two bytes of tag 970 per string. Example: "cut" and "mix" give a dataSize of
              // 4 + 4 = 8, plus 2 × 2 = 4, for 12 bytes.
              size += 2 * transitionPresets_.Count;
            }
            if (hasSelectedPreset) {
              size += pb::CodedOutputStream.ComputeInt32Size(122, SelectedPreset);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        
        /// <summary>
        /// XOR of the type hash, every preset hash, every string hash and, when set, the selected
        /// index.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          foreach (global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type i in presets_)
            hash ^= i.GetHashCode();
          // Equal strings cancel in pairs here as well, so ["a", "a"] adds nothing to the hash.
          foreach (string i in transitionPresets_)
            hash ^= i.GetHashCode();
          if (hasSelectedPreset) hash ^= selectedPreset_.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Presets and strings must match in count and order; selected_preset compares by flag,
        /// then by value.
        /// </summary>
        public override bool Equals(object obj) {
          ddr_type other = obj as ddr_type;
          if (other == null) return false;
          if (presets_.Count != other.presets_.Count) return false;
          for (int ix=0; ix < presets_.Count; ix++)
            if (!presets_[ix].Equals(other.presets_[ix])) return false;
          if (transitionPresets_.Count != other.transitionPresets_.Count) return false;
          for (int ix=0; ix < transitionPresets_.Count; ix++)
            if (!transitionPresets_[ix].Equals(other.transitionPresets_[ix])) return false;
          if (hasSelectedPreset != other.hasSelectedPreset || (hasSelectedPreset && !selectedPreset_.Equals(other.selectedPreset_))) return false;
          return true;
        }
        
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("presets", presets_, writer);
          PrintField("transition_presets", transitionPresets_, writer);
          PrintField("selected_preset", hasSelectedPreset, selectedPreset_, writer);
        }
        #region Parsing Constructors
        public static ddr_type ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static ddr_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static ddr_type ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static ddr_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static ddr_type ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static ddr_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        public static ddr_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static ddr_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static ddr_type ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static ddr_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        #endregion
        
        
        /// <summary>
        /// Freezes both lists before the instance is shared.
        /// </summary>
        private ddr_type MakeReadOnly() {
          presets_.MakeReadOnly();
          transitionPresets_.MakeReadOnly();
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(ddr_type prototype) {
          return new Builder(prototype);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<ddr_type, Builder> {
          private bool resultIsReadOnly;
          private ddr_type result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          public Builder() {
            result = ddr_type.DefaultInstance;
            resultIsReadOnly = true;
          }
          internal Builder(ddr_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Copy-on-write step; the new ddr_type receives the frozen instance's presets and
          /// strings through MergeFrom's list appends.
          /// </summary>
          private ddr_type PrepareBuilder() {
            if (resultIsReadOnly) {
              ddr_type original = result;
              result = new ddr_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override ddr_type MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          public override Builder Clear() {
            result = ddr_type.DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override ddr_type DefaultInstanceForType {
            get { return global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.DefaultInstance; }
          }
          
          public override ddr_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is ddr_type) {
              return MergeFrom((ddr_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Appends presets and strings, and overwrites SelectedPreset when other has it. Example:
          /// merging a ddr with 2 presets and SelectedPreset 1 into one with 1 preset and
          /// SelectedPreset 0 leaves 3 presets and SelectedPreset 1.
          /// </summary>
          public override Builder MergeFrom(ddr_type other) {
            if (other == global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.presets_.Count != 0) {
              result.presets_.Add(other.presets_);
            }
            // Duplicates are kept: merging a ddr into a copy of itself doubles its strings.
            if (other.transitionPresets_.Count != 0) {
              result.transitionPresets_.Add(other.transitionPresets_);
            }
            if (other.HasSelectedPreset) {
              SelectedPreset = other.SelectedPreset;
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Same parse loop as the nested types, with three known tags.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              if(tag == 0 && field_name != null) {
                // For example "selected_preset" sits at index 1 and maps to 976.
                int field_ordinal = global::System.Array.BinarySearch(_ddrTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _ddrTypeFieldTags[field_ordinal];
                else {
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  continue;
                }
              }
              switch (tag) {
                case 0: {
                  throw pb::InvalidProtocolBufferException.InvalidTag();
                }
                default: {
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    return this;
                  }
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  break;
                }
                // Each presets entry is parsed against preset_type.DefaultInstance and appended to
                // result.presets_.
                case 962: {
                  input.ReadMessageArray(tag, field_name, result.presets_, global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.DefaultInstance, extensionRegistry);
                  break;
                }
                // Appends the strings read under tag 970 to transitionPresets_.
                case 970: {
                  input.ReadStringArray(tag, field_name, result.transitionPresets_);
                  break;
                }
                // Tag 976 is a plain varint; a later occurrence overwrites an earlier one.
                case 976: {
                  result.hasSelectedPreset = input.ReadInt32(ref result.selectedPreset_);
                  break;
                }
              }
            }
            
            
            return this;
          }
          
          
          #region Properties
          /// <summary>
          /// Returns the builder's writable list after PrepareBuilder; edits made through it show
          /// up in the next BuildPartial.
          /// </summary>
          public pbc::IPopsicleList<global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type> PresetsList {
            get { return PrepareBuilder().presets_; }
          }
          public int PresetsCount {
            get { return result.PresetsCount; }
          }
          public global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type GetPresets(int index) {
            return result.GetPresets(index);
          }
          /// <summary>
          /// Replaces an existing preset at index with a finished preset; null is rejected before
          /// any copy.
          /// </summary>
          public Builder SetPresets(int index, global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.presets_[index] = value;
            return this;
          }
          /// <summary>
          /// Builds the nested preset builder first, then stores the frozen result at index.
          /// </summary>
          public Builder SetPresets(int index, global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.presets_[index] = builderForValue.Build();
            return this;
          }
          public Builder AddPresets(global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.presets_.Add(value);
            return this;
          }
          public Builder AddPresets(global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.presets_.Add(builderForValue.Build());
            return this;
          }
          public Builder AddRangePresets(scg::IEnumerable<global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Types.preset_type> values) {
            PrepareBuilder();
            result.presets_.Add(values);
            return this;
          }
          public Builder ClearPresets() {
            PrepareBuilder();
            result.presets_.Clear();
            return this;
          }
          
          /// <summary>
          /// Unlike the message's read-only view, the builder returns the writable list itself
          /// after PrepareBuilder.
          /// </summary>
          public pbc::IPopsicleList<string> TransitionPresetsList {
            get { return PrepareBuilder().transitionPresets_; }
          }
          public int TransitionPresetsCount {
            get { return result.TransitionPresetsCount; }
          }
          public string GetTransitionPresets(int index) {
            return result.GetTransitionPresets(index);
          }
          /// <summary>
          /// Null-checked; replaces an existing entry and doesn't append.
          /// </summary>
          public Builder SetTransitionPresets(int index, string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.transitionPresets_[index] = value;
            return this;
          }
          public Builder AddTransitionPresets(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.transitionPresets_.Add(value);
            return this;
          }
          /// <summary>
          /// Appends each string from values after the existing entries.
          /// </summary>
          public Builder AddRangeTransitionPresets(scg::IEnumerable<string> values) {
            PrepareBuilder();
            result.transitionPresets_.Add(values);
            return this;
          }
          public Builder ClearTransitionPresets() {
            PrepareBuilder();
            result.transitionPresets_.Clear();
            return this;
          }
          
          public bool HasSelectedPreset {
            get { return result.hasSelectedPreset; }
          }
          public int SelectedPreset {
            get { return result.SelectedPreset; }
            set { SetSelectedPreset(value); }
          }
          /// <summary>
          /// Any int is accepted; nothing here checks it against PresetsCount.
          /// </summary>
          public Builder SetSelectedPreset(int value) {
            PrepareBuilder();
            result.hasSelectedPreset = true;
            result.selectedPreset_ = value;
            return this;
          }
          public Builder ClearSelectedPreset() {
            PrepareBuilder();
            result.hasSelectedPreset = false;
            result.selectedPreset_ = 0;
            return this;
          }
          #endregion
        }
        /// <summary>
        /// Same static initialization trigger as the nested types.
        /// </summary>
        static ddr_type() {
          object.ReferenceEquals(global::FrameWork.Data.DDR.DDR.Descriptor, null);
        }
      }
      
    }
    #endregion
    
    /// <summary>
    /// Top-level field: the list of ddr_type messages, sent under tag 962.
    /// </summary>
    public const int DdrsFieldNumber = 120;
    /// <summary>
    /// Writable while an all_ddrs is being built, and frozen by MakeReadOnly.
    /// </summary>
    private pbc::PopsicleList<global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type> ddrs_ = new pbc::PopsicleList<global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type>();
    /// <summary>
    /// Returns the list itself; on a built message it is the frozen list.
    /// </summary>
    public scg::IList<global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type> DdrsList {
      get { return ddrs_; }
    }
    public int DdrsCount {
      get { return ddrs_.Count; }
    }
    public global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type GetDdrs(int index) {
      return ddrs_[index];
    }
    
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// An empty all_ddrs writes zero bytes; otherwise there is one length-delimited entry per ddr.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      // Reading SerializedSize caches the sizes of this message before writing.
      int size = SerializedSize;
      string[] field_names = _allDdrsFieldNames;
      if (ddrs_.Count > 0) {
        output.WriteMessageArray(120, field_names[0], ddrs_);
      }
    }
    
    private int memoizedSerializedSize = -1;
    /// <summary>
    /// Each ddr costs two tag bytes, its length varint and its own size; a ddr of 200 bytes needs a
    /// 2-byte length, so it adds 204.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        foreach (global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type element in DdrsList) {
          size += pb::CodedOutputStream.ComputeMessageSize(120, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    /// <summary>
    /// XOR of the type hash and each ddr's hash; equal ddrs cancel in pairs.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach (global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type i in ddrs_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Equal only when both lists hold equal ddrs in the same order.
    /// </summary>
    public override bool Equals(object obj) {
      all_ddrs other = obj as all_ddrs;
      if (other == null) return false;
      if (ddrs_.Count != other.ddrs_.Count) return false;
      for (int ix=0; ix < ddrs_.Count; ix++)
        if (!ddrs_[ix].Equals(other.ddrs_[ix])) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("ddrs", ddrs_, writer);
    }
    #region Parsing Constructors
    /// <summary>
    /// Entry point for decoding a whole all_ddrs from bytes; parsing cascades through the ddr_type,
    /// preset_type and clip_type builders via ReadMessageArray.
    /// </summary>
    public static all_ddrs ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static all_ddrs ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static all_ddrs ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static all_ddrs ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static all_ddrs ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static all_ddrs ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Reads a length prefix before the message, so several all_ddrs can follow one another in a
    /// stream.
    /// </summary>
    public static all_ddrs ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static all_ddrs ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static all_ddrs ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static all_ddrs ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    #endregion
    
    
    /// <summary>
    /// Freezes ddrs_, the single list in all_ddrs.
    /// </summary>
    private all_ddrs MakeReadOnly() {
      ddrs_.MakeReadOnly();
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(all_ddrs prototype) {
      return new Builder(prototype);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilderLite<all_ddrs, Builder> {
      private bool resultIsReadOnly;
      private all_ddrs result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      public Builder() {
        result = all_ddrs.DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(all_ddrs cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// Copy-on-write step: a frozen result is replaced by a new all_ddrs that receives its ddrs
      /// through MergeFrom.
      /// </summary>
      private all_ddrs PrepareBuilder() {
        if (resultIsReadOnly) {
          all_ddrs original = result;
          result = new all_ddrs();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override all_ddrs MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      public override Builder Clear() {
        result = all_ddrs.DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A frozen result is shared; a writable one is merged into a new Builder with its own list.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override all_ddrs DefaultInstanceForType {
        get { return global::FrameWork.Data.DDR.all_ddrs.DefaultInstance; }
      }
      
      /// <summary>
      /// Freezes ddrs_ and hands out the instance; the next write on this builder starts a new
      /// copy.
      /// </summary>
      public override all_ddrs BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is all_ddrs) {
          return MergeFrom((all_ddrs) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Appends other's ddrs after the current ones; merging DefaultInstance is skipped by the
      /// reference check.
      /// </summary>
      public override Builder MergeFrom(all_ddrs other) {
        if (other == global::FrameWork.Data.DDR.all_ddrs.DefaultInstance) return this;
        PrepareBuilder();
        if (other.ddrs_.Count != 0) {
          result.ddrs_.Add(other.ddrs_);
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Same parse loop as the nested types, with ddrs as the only known tag.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            // ddrs is the only name, and a match yields tag 962.
            int field_ordinal = global::System.Array.BinarySearch(_allDdrsFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _allDdrsFieldTags[field_ordinal];
            else {
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            // Each ddrs entry is parsed against ddr_type.DefaultInstance and appended to
            // result.ddrs_.
            case 962: {
              input.ReadMessageArray(tag, field_name, result.ddrs_, global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }
        
        
        return this;
      }
      
      
      #region Properties
      /// <summary>
      /// Returns the builder's writable list after PrepareBuilder; after BuildPartial, fetch it
      /// again to get the new copy.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type> DdrsList {
        get { return PrepareBuilder().ddrs_; }
      }
      public int DdrsCount {
        get { return result.DdrsCount; }
      }
      public global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type GetDdrs(int index) {
        return result.GetDdrs(index);
      }
      /// <summary>
      /// Replaces the ddr at an existing index; null is rejected before the copy.
      /// </summary>
      public Builder SetDdrs(int index, global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.ddrs_[index] = value;
        return this;
      }
      public Builder SetDdrs(int index, global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.ddrs_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Appends a finished ddr after the existing ones.
      /// </summary>
      public Builder AddDdrs(global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.ddrs_.Add(value);
        return this;
      }
      /// <summary>
      /// Builds the nested ddr builder and appends the frozen result.
      /// </summary>
      public Builder AddDdrs(global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.ddrs_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends each ddr from values in enumeration order.
      /// </summary>
      public Builder AddRangeDdrs(scg::IEnumerable<global::FrameWork.Data.DDR.all_ddrs.Types.ddr_type> values) {
        PrepareBuilder();
        result.ddrs_.Add(values);
        return this;
      }
      /// <summary>
      /// Empties the builder's writable list; messages built earlier keep their frozen lists.
      /// </summary>
      public Builder ClearDdrs() {
        PrepareBuilder();
        result.ddrs_.Clear();
        return this;
      }
      #endregion
    }
    /// <summary>
    /// Same static initialization trigger as the nested types, run before all_ddrs is first used.
    /// </summary>
    static all_ddrs() {
      object.ReferenceEquals(global::FrameWork.Data.DDR.DDR.Descriptor, null);
    }
  }
  
  #endregion
  
}

#endregion Designer generated code
