/*
 * Holds launcher configuration as immutable protocol buffer messages built on the
 * Google.ProtocolBuffers lite base classes: a top-level configuration with session and product
 * strings, an exit flag, nested video and audio settings, and repeated directory pairs and defined
 * constants. Every optional field has a has-flag, so unset fields are skipped by WriteTo,
 * SerializedSize, Equals and GetHashCode, while their getters still return the declared default.
 * Each static ParseFrom creates a Builder, whose MergeFrom loop sends each wire tag into the
 * builder's private result, and finishes with BuildParsed. A Builder shares its result with a
 * built or default message until the first change, when PrepareBuilder copies it; BuildPartial
 * marks it shared again, so later builder calls copy it rather than alter a message already handed
 * out. Sub-messages merge field by field and repeated fields append, whether two messages are
 * merged or a field appears twice in the input.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
#region Messages
namespace FrameWork.Data.Launcher {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public sealed partial class configuration : pb::GeneratedMessageLite<configuration, configuration.Builder> {
    /// <summary>
    /// Shared empty message returned by DefaultInstance; it stands in for unset sub-messages and is
    /// the starting result of every new Builder, so MakeReadOnly freezes its lists before any
    /// caller can reach it.
    /// </summary>
    private static readonly configuration defaultInstance = new configuration().MakeReadOnly();
    /// <summary>
    /// Field names in ordinal sort order, which Array.BinarySearch in the Builder's MergeFrom
    /// requires; each index matches the wire tag at the same index of _configurationFieldTags, and
    /// WriteTo passes names from here by index, not by field number.
    /// </summary>
    private static readonly string[] _configurationFieldNames = new string[] { "audio_settings", "defined_constant", "directory_pair", "exit", "product_long_name", "product_model_name", "product_short_name", "product_version", "session_name", "session_tag", "video_settings" };
    /// <summary>
    /// Wire tags parallel to the names above, each being field number times eight plus the wire
    /// type: session_name is field 105 with length-delimited type 2, so 105 * 8 + 2 = 842, and exit
    /// is field 300 with varint type 0, giving 2400.
    /// </summary>
    private static readonly uint[] _configurationFieldTags = new uint[] { 834, 866, 858, 2400, 1602, 1618, 1610, 1626, 842, 850, 826 };
    
    /// <summary>
    /// Reading LauncherConfiguration.Descriptor makes that class initialize before this message is
    /// first used; the result of the comparison itself is thrown away.
    /// </summary>
    static configuration() {
      object.ReferenceEquals(global::FrameWork.Data.Launcher.LauncherConfiguration.Descriptor, null);
    }
    
    /// <summary>
    /// Private, so instances come only from the static default, from a Builder or from ParseFrom.
    /// </summary>
    private configuration() {
    }
    
    /// <summary>
    /// Field numbers as used on the wire. Each optional field has a has-flag beside it, and that
    /// flag alone decides presence, because the value field keeps a default even when nothing was
    /// set.
    /// </summary>
    public const int SessionNameFieldNumber = 105;
    private bool hasSessionName;
    public const int SessionTagFieldNumber = 106;
    private bool hasSessionTag;
    public const int ProductLongNameFieldNumber = 200;
    private bool hasProductLongName;
    public const int ProductShortNameFieldNumber = 201;
    private bool hasProductShortName;
    public const int ProductModelNameFieldNumber = 202;
    private bool hasProductModelName;
    public const int ProductVersionFieldNumber = 203;
    private bool hasProductVersion;
    /// <summary>
    /// Sub-message fields stay null until set; the getters below fall back to the shared default
    /// instance, so callers never see null.
    /// </summary>
    public const int VideoSettingsFieldNumber = 103;
    private bool hasVideoSettings;
    private global::FrameWork.Data.Launcher.configuration.Types.video_settings_type videoSettings_;
    public const int AudioSettingsFieldNumber = 104;
    private bool hasAudioSettings;
    private global::FrameWork.Data.Launcher.configuration.Types.audio_settings_type audioSettings_;
    /// <summary>
    /// Repeated fields carry no has-flag: a field counts as present when its list is not empty.
    /// </summary>
    public const int DirectoryPairFieldNumber = 107;
    public const int DefinedConstantFieldNumber = 108;
    public const int ExitFieldNumber = 300;
    private bool hasExit;
    private bool exit_;
    /// <summary>
    /// Caches the result of SerializedSize, with -1 meaning not yet computed; nothing here resets
    /// it, so the cached value is only valid for a message that no longer changes.
    /// </summary>
    private int memoizedSerializedSize = -1;
    
    public static configuration DefaultInstance {
      get { return defaultInstance; }
    }
    
    /// <summary>
    /// Lets the library base class reach the shared default typed as configuration, for example
    /// when it needs an empty prototype.
    /// </summary>
    public override configuration DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override configuration ThisMessage {
      get { return this; }
    }
    /// <summary>
    /// Unset strings read as the empty string, never null; HasSessionName tells an explicitly set
    /// empty string apart from an absent one.
    /// </summary>
    private string sessionName_ = "";
    public bool HasSessionName {
      get { return hasSessionName; }
    }
    public string SessionName {
      get { return sessionName_; }
    }
    
    private string sessionTag_ = "";
    public bool HasSessionTag {
      get { return hasSessionTag; }
    }
    public string SessionTag {
      get { return sessionTag_; }
    }
    
    private string productLongName_ = "";
    public bool HasProductLongName {
      get { return hasProductLongName; }
    }
    public string ProductLongName {
      get { return productLongName_; }
    }
    
    private string productShortName_ = "";
    public bool HasProductShortName {
      get { return hasProductShortName; }
    }
    public string ProductShortName {
      get { return productShortName_; }
    }
    
    private string productModelName_ = "";
    public bool HasProductModelName {
      get { return hasProductModelName; }
    }
    public string ProductModelName {
      get { return productModelName_; }
    }
    
    /// <summary>
    /// Fields 200 to 203 have tags of 1602 and above, which need two varint bytes each on the wire,
    /// one more than a field number below 16 would.
    /// </summary>
    private string productVersion_ = "";
    public bool HasProductVersion {
      get { return hasProductVersion; }
    }
    public string ProductVersion {
      get { return productVersion_; }
    }
    
    public bool HasVideoSettings {
      get { return hasVideoSettings; }
    }
    /// <summary>
    /// Returns the default settings, not null, both before any value is set and after
    /// ClearVideoSettings stores null.
    /// </summary>
    public global::FrameWork.Data.Launcher.configuration.Types.video_settings_type VideoSettings {
      get { return videoSettings_ ?? global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.DefaultInstance; }
    }
    
    public bool HasAudioSettings {
      get { return hasAudioSettings; }
    }
    /// <summary>
    /// Same fallback as VideoSettings: an unset or cleared field yields the shared default audio
    /// settings.
    /// </summary>
    public global::FrameWork.Data.Launcher.configuration.Types.audio_settings_type AudioSettings {
      get { return audioSettings_ ?? global::FrameWork.Data.Launcher.configuration.Types.audio_settings_type.DefaultInstance; }
    }
    /// <summary>
    /// DirectoryPairList hands out this very list; once MakeReadOnly has frozen it in a built
    /// message, it can only be read through that property.
    /// </summary>
    private pbc::PopsicleList<global::FrameWork.Data.Launcher.configuration.Types.directory_pair_type> directoryPair_ = new pbc::PopsicleList<global::FrameWork.Data.Launcher.configuration.Types.directory_pair_type>();
    public scg::IList<global::FrameWork.Data.Launcher.configuration.Types.directory_pair_type> DirectoryPairList {
      get { return directoryPair_; }
    }
    public int DirectoryPairCount {
      get { return directoryPair_.Count; }
    }
    /// <summary>
    /// The index must lie in 0 to DirectoryPairCount - 1.
    /// </summary>
    public global::FrameWork.Data.Launcher.configuration.Types.directory_pair_type GetDirectoryPair(int index) {
      return directoryPair_[index];
    }
    
    /// <summary>
    /// Same handling as directoryPair_: exposed directly through DefinedConstantList and frozen by
    /// MakeReadOnly.
    /// </summary>
    private pbc::PopsicleList<global::FrameWork.Data.Launcher.configuration.Types.defined_constant_type> definedConstant_ = new pbc::PopsicleList<global::FrameWork.Data.Launcher.configuration.Types.defined_constant_type>();
    public scg::IList<global::FrameWork.Data.Launcher.configuration.Types.defined_constant_type> DefinedConstantList {
      get { return definedConstant_; }
    }
    public int DefinedConstantCount {
      get { return definedConstant_.Count; }
    }
    public global::FrameWork.Data.Launcher.configuration.Types.defined_constant_type GetDefinedConstant(int index) {
      return definedConstant_[index];
    }
    
    public bool HasExit {
      get { return hasExit; }
    }
    /// <summary>
    /// Reads false when unset; HasExit separates that case from an explicit false.
    /// </summary>
    public bool Exit {
      get { return exit_; }
    }
    
    /// <summary>
    /// Always true, so building or parsing never rejects a configuration for missing fields.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Writes only present fields, in ascending field-number order from 103 to 300, each with its
    /// number and its name looked up by index in the sorted name array.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      // Reading SerializedSize first fills memoizedSerializedSize here and, through
      // ComputeMessageSize, in every set sub-message, so the sizes that WriteMessage needs for
      // length prefixes are cached before writing begins.
      int size = SerializedSize;
      string[] field_names = _configurationFieldNames;
      if (hasVideoSettings) {
        // field_names[10] is video_settings; indexes follow the alphabetical name array, so they
        // bear no relation to field numbers.
        output.WriteMessage(103, field_names[10], VideoSettings);
      }
      if (hasAudioSettings) {
        output.WriteMessage(104, field_names[0], AudioSettings);
      }
      if (hasSessionName) {
        output.WriteString(105, field_names[8], SessionName);
      }
      if (hasSessionTag) {
        output.WriteString(106, field_names[9], SessionTag);
      }
      // Written only when non-empty; each element goes out as its own length-delimited record
      // under tag 858.
      if (directoryPair_.Count > 0) {
        output.WriteMessageArray(107, field_names[2], directoryPair_);
      }
      if (definedConstant_.Count > 0) {
        output.WriteMessageArray(108, field_names[1], definedConstant_);
      }
      // The four product strings come after the repeated fields because their numbers, 200 to 203,
      // are higher.
      if (hasProductLongName) {
        output.WriteString(200, field_names[4], ProductLongName);
      }
      if (hasProductShortName) {
        output.WriteString(201, field_names[6], ProductShortName);
      }
      if (hasProductModelName) {
        output.WriteString(202, field_names[5], ProductModelName);
      }
      if (hasProductVersion) {
        output.WriteString(203, field_names[7], ProductVersion);
      }
      if (hasExit) {
        // Field 300 has the two-byte varint tag 2400, so a set exit flag costs three bytes in all.
        output.WriteBool(300, field_names[3], Exit);
      }
    }
    
    /// <summary>
    /// Adds up the encoded size of each present field once and caches it; addition order does not
    /// matter, so it differs from WriteTo's order without effect.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        if (hasSessionName) {
          // Example: SessionName "main" costs 2 bytes for tag 842, 1 byte for the length and 4
          // data bytes, 7 bytes in all.
          size += pb::CodedOutputStream.ComputeStringSize(105, SessionName);
        }
        if (hasSessionTag) {
          size += pb::CodedOutputStream.ComputeStringSize(106, SessionTag);
        }
        if (hasProductLongName) {
          size += pb::CodedOutputStream.ComputeStringSize(200, ProductLongName);
        }
        if (hasProductShortName) {
          size += pb::CodedOutputStream.ComputeStringSize(201, ProductShortName);
        }
        if (hasProductModelName) {
          size += pb::CodedOutputStream.ComputeStringSize(202, ProductModelName);
        }
        if (hasProductVersion) {
          size += pb::CodedOutputStream.ComputeStringSize(203, ProductVersion);
        }
        if (hasVideoSettings) {
          // ComputeMessageSize counts the tag, the length prefix and the sub-message's own
          // SerializedSize, which is cached in that sub-message as a side effect.
          size += pb::CodedOutputStream.ComputeMessageSize(103, VideoSettings);
        }
        if (hasAudioSettings) {
          size += pb::CodedOutputStream.ComputeMessageSize(104, AudioSettings);
        }
        // Each element is counted with its own tag and length prefix, matching the one record per
        // element that WriteMessageArray writes.
        foreach (global::FrameWork.Data.Launcher.configuration.Types.directory_pair_type element in DirectoryPairList) {
          size += pb::CodedOutputStream.ComputeMessageSize(107, element);
        }
        foreach (global::FrameWork.Data.Launcher.configuration.Types.defined_constant_type element in DefinedConstantList) {
          size += pb::CodedOutputStream.ComputeMessageSize(108, element);
        }
        if (hasExit) {
          // Example: a set exit flag adds 2 tag bytes plus 1 value byte, 3 in all.
          size += pb::CodedOutputStream.ComputeBoolSize(300, Exit);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    /// <summary>
    /// Starts from the type's hash and XORs in every present field, so two messages that are Equal
    /// always hash alike.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
             if (hasSessionName) hash ^= sessionName_.GetHashCode();
            if (hasSessionTag) hash ^= sessionTag_.GetHashCode();
            if (hasProductLongName) hash ^= productLongName_.GetHashCode();
            if (hasProductShortName) hash ^= productShortName_.GetHashCode();
            if (hasProductModelName) hash ^= productModelName_.GetHashCode();
            if (hasProductVersion) hash ^= productVersion_.GetHashCode();
            if (hasVideoSettings) hash ^= VideoSettings.GetHashCode();
            if (hasAudioSettings) hash ^= AudioSettings.GetHashCode();
            // XOR makes the hash ignore element order, and two equal elements cancel each other,
            // leaving the same hash as a list without them.
            foreach(object o in directoryPair_){
              hash ^= o.GetHashCode();
            }
            foreach(object o in definedConstant_){
              hash ^= o.GetHashCode();
            }
            if (hasExit) hash ^= exit_.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Equal only when the other object is a configuration with the same has-flags and, for every
    /// present field, an equal value; values stored in absent fields are not looked at.
    /// </summary>
    public override bool Equals(object obj) {
      configuration other = obj as configuration;
      if (other == null) return false;
      // The has-flags must agree first; only when both are set are the strings compared, ordinally
      // through string.Equals.
      if (hasSessionName != other.hasSessionName || (hasSessionName && !sessionName_.Equals(other.sessionName_))) return false;
      if (hasSessionTag != other.hasSessionTag || (hasSessionTag && !sessionTag_.Equals(other.sessionTag_))) return false;
      if (hasProductLongName != other.hasProductLongName || (hasProductLongName && !productLongName_.Equals(other.productLongName_))) return false;
      if (hasProductShortName != other.hasProductShortName || (hasProductShortName && !productShortName_.Equals(other.productShortName_))) return false;
      if (hasProductModelName != other.hasProductModelName || (hasProductModelName && !productModelName_.Equals(other.productModelName_))) return false;
      if (hasProductVersion != other.hasProductVersion || (hasProductVersion && !productVersion_.Equals(other.productVersion_))) return false;
      // Sub-messages are compared with their own Equals, which applies the same has-flag rule one
      // level down.
      if (hasVideoSettings != other.hasVideoSettings || (hasVideoSettings && !VideoSettings.Equals(other.VideoSettings))) return false;
      if (hasAudioSettings != other.hasAudioSettings || (hasAudioSettings && !AudioSettings.Equals(other.AudioSettings))) return false;
      // Repeated fields must match in length and element by element in the same order, which is
      // stricter than GetHashCode, where order does not count.
      if(directoryPair_.Count != other.directoryPair_.Count) return false;
      for (int ix=0; ix < directoryPair_.Count; ix++) {
        if(!directoryPair_[ix].Equals(other.directoryPair_[ix])) return false;
      }
      if(definedConstant_.Count != other.definedConstant_.Count) return false;
      for (int ix=0; ix < definedConstant_.Count; ix++) {
        if(!definedConstant_[ix].Equals(other.definedConstant_[ix])) return false;
      }
      if (hasExit != other.hasExit || (hasExit && !exit_.Equals(other.exit_))) return false;
      return true;
    }
    
    /// <summary>
    /// Prints each field under its name through the base class PrintField, passing the has-flag for
    /// singular fields and the whole list for repeated ones, in field-number order.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("video_settings", hasVideoSettings, VideoSettings, writer);
      PrintField("audio_settings", hasAudioSettings, AudioSettings, writer);
      PrintField("session_name", hasSessionName, sessionName_, writer);
      PrintField("session_tag", hasSessionTag, sessionTag_, writer);
      PrintField("directory_pair", directoryPair_, writer);
      PrintField("defined_constant", definedConstant_, writer);
      PrintField("product_long_name", hasProductLongName, productLongName_, writer);
      PrintField("product_short_name", hasProductShortName, productShortName_, writer);
      PrintField("product_model_name", hasProductModelName, productModelName_, writer);
      PrintField("product_version", hasProductVersion, productVersion_, writer);
      PrintField("exit", hasExit, exit_, writer);
    }
    #region MergeFrom(...)
    /// <summary>
    /// Every ParseFrom and ParseDelimitedFrom overload starts from a fresh empty Builder, merges
    /// the input into it and returns the message from BuildParsed.
    /// </summary>
    public static configuration ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    /// <summary>
    /// The registry is passed down to nested reads; the overloads without one use
    /// ExtensionRegistry.Empty in the end.
    /// </summary>
    public static configuration ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static configuration ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static configuration ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static configuration ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static configuration ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Delimited forms read a length prefix first and stop after that many bytes, so several
    /// messages can follow each other in one stream.
    /// </summary>
    public static configuration ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static configuration ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static configuration ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static configuration ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    #endregion
    
    /// <summary>
    /// Freezes both repeated lists so a built message cannot be changed through DirectoryPairList
    /// or DefinedConstantList; it returns this so the static default can be created in one
    /// expression.
    /// </summary>
    private configuration MakeReadOnly() {
      this.directoryPair_.MakeReadOnly();
      this.definedConstant_.MakeReadOnly();
      return this;
    }
    
    /// <summary>
    /// ToBuilder and CreateBuilder(prototype) start a Builder that shares the given message until
    /// its first change; CreateBuilderForType starts from the empty default.
    /// </summary>
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(configuration prototype) {
      return new Builder(prototype);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilderLite<configuration, Builder> {
      /// <summary>
      /// True while result may be shared with a built message or the default instance; every change
      /// must pass through PrepareBuilder before touching result.
      /// </summary>
      private bool resultIsReadOnly;
      private configuration result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      /// <summary>
      /// Starts by sharing DefaultInstance, so creating a builder allocates no message until
      /// something is changed.
      /// </summary>
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      /// <summary>
      /// Shares the given message; it is not copied until PrepareBuilder runs.
      /// </summary>
      internal Builder(configuration cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// Copy-on-write step: when result is shared it is replaced by a new message and the old
      /// content is merged in. resultIsReadOnly is cleared before MergeFrom because MergeFrom calls
      /// PrepareBuilder itself, which would otherwise recurse without end. Merging from
      /// DefaultInstance returns at once, leaving the new message empty.
      /// </summary>
      private configuration PrepareBuilder() {
        if (resultIsReadOnly) {
          configuration original = result;
          result = new configuration();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      /// <summary>
      /// Delegates to the message, whose check is always true.
      /// </summary>
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      /// <summary>
      /// The base builder reaches the message through this property, so reading it forces the
      /// private copy.
      /// </summary>
      protected override configuration MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Drops every change by pointing back at the shared default; nothing is copied or allocated.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A shared result is immutable, so the clone may share it too; a result still being edited
      /// is merged into a fresh builder, so later changes to either builder do not show in the
      /// other.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      /// <summary>
      /// Returns the message's shared default, the same instance that Clear and a new Builder start
      /// from.
      /// </summary>
      public override configuration DefaultInstanceForType {
        get { return global::FrameWork.Data.Launcher.configuration.DefaultInstance; }
      }
      
      /// <summary>
      /// Hands out result and marks it shared again, so a later change on this builder makes a new
      /// copy in PrepareBuilder instead of altering the returned message. When result was already
      /// shared, for example right after Clear, that same instance is returned.
      /// </summary>
      public override configuration BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      /// <summary>
      /// Only a configuration is merged here; messages of any other type go to the base class
      /// MergeFrom.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is configuration) {
          return MergeFrom((configuration) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Merges other into this builder: present strings and the exit flag overwrite, sub-messages
      /// merge field by field, and repeated lists append. Example: with one directory pair here and
      /// two in other, the result holds three, the existing one first.
      /// </summary>
      public override Builder MergeFrom(configuration other) {
        // The shared default has nothing to contribute, so the builder returns without making a
        // copy.
        if (other == global::FrameWork.Data.Launcher.configuration.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasSessionName) {
          SessionName = other.SessionName;
        }
        if (other.HasSessionTag) {
          SessionTag = other.SessionTag;
        }
        if (other.HasProductLongName) {
          ProductLongName = other.ProductLongName;
        }
        if (other.HasProductShortName) {
          ProductShortName = other.ProductShortName;
        }
        if (other.HasProductModelName) {
          ProductModelName = other.ProductModelName;
        }
        if (other.HasProductVersion) {
          ProductVersion = other.ProductVersion;
        }
        // Merged, not replaced: a video setting that other leaves unset keeps this builder's
        // value.
        if (other.HasVideoSettings) {
          MergeVideoSettings(other.VideoSettings);
        }
        if (other.HasAudioSettings) {
          MergeAudioSettings(other.AudioSettings);
        }
        // Appends other's elements; this builder's list is not cleared first.
        if (other.directoryPair_.Count != 0) {
          result.directoryPair_.Add(other.directoryPair_);
        }
        if (other.definedConstant_.Count != 0) {
          result.definedConstant_.Add(other.definedConstant_);
        }
        if (other.HasExit) {
          Exit = other.Exit;
        }
        return this;
      }
      
      /// <summary>
      /// Passes the empty registry, so no extensions are recognized.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads tags until ReadTag returns false at the end of the input, storing each known field
      /// straight into result after a single PrepareBuilder call; strings overwrite, sub-messages
      /// merge and repeated fields append, as in MergeFrom(configuration).
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // Readers that name fields instead of numbering them report tag 0 with a field name; the
          // name is looked up in the sorted array and swapped for its wire tag, so "exit" at index
          // 3 gives 2400.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_configurationFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _configurationFieldTags[field_ordinal];
            else {
              // A name not in the array is passed to ParseUnknownField and the loop moves on to
              // the next tag.
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          // Cases are full wire tags, so a known field number arriving with a different wire type
          // falls into default rather than a field case.
          switch (tag) {
            // Tag 0 without a field name is not a valid field and aborts the read with an
            // exception.
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag ends this message when it is being read as a group inside
              // another; any other unmatched tag goes to ParseUnknownField.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            case 826: {
              // Embedded messages that appear more than once in protocol buffer input merge with
              // what was read before, so the sub-builder is first seeded with any settings already
              // present.
              global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Builder subBuilder = global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.CreateBuilder();
              if (result.hasVideoSettings) {
                subBuilder.MergeFrom(VideoSettings);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              // Stores through the property setter, which runs SetVideoSettings and so sets
              // hasVideoSettings.
              VideoSettings = subBuilder.BuildPartial();
              break;
            }
            case 834: {
              // Same seeding as for video settings: a second audio_settings record adds to the
              // first instead of replacing it.
              global::FrameWork.Data.Launcher.configuration.Types.audio_settings_type.Builder subBuilder = global::FrameWork.Data.Launcher.configuration.Types.audio_settings_type.CreateBuilder();
              if (result.hasAudioSettings) {
                subBuilder.MergeFrom(AudioSettings);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              AudioSettings = subBuilder.BuildPartial();
              break;
            }
            case 842: {
              // ReadString fills the field by reference and its return value becomes the has-flag;
              // a later record with the same tag overwrites the earlier string.
              result.hasSessionName = input.ReadString(ref result.sessionName_);
              break;
            }
            case 850: {
              result.hasSessionTag = input.ReadString(ref result.sessionTag_);
              break;
            }
            case 858: {
              // Appends the element or elements read for this tag, parsing each against the
              // default instance's type; earlier elements stay in the list.
              input.ReadMessageArray(tag, field_name, result.directoryPair_, global::FrameWork.Data.Launcher.configuration.Types.directory_pair_type.DefaultInstance, extensionRegistry);
              break;
            }
            case 866: {
              input.ReadMessageArray(tag, field_name, result.definedConstant_, global::FrameWork.Data.Launcher.configuration.Types.defined_constant_type.DefaultInstance, extensionRegistry);
              break;
            }
            case 1602: {
              // Tag 1602 is field 200 with length-delimited type 2, 200 * 8 + 2.
              result.hasProductLongName = input.ReadString(ref result.productLongName_);
              break;
            }
            case 1610: {
              result.hasProductShortName = input.ReadString(ref result.productShortName_);
              break;
            }
            case 1618: {
              result.hasProductModelName = input.ReadString(ref result.productModelName_);
              break;
            }
            case 1626: {
              result.hasProductVersion = input.ReadString(ref result.productVersion_);
              break;
            }
            case 2400: {
              // The exit flag uses varint wire type 0, hence 300 * 8 = 2400.
              result.hasExit = input.ReadBool(ref result.exit_);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      /// <summary>
      /// Builder getters read result directly without PrepareBuilder, because reading needs no
      /// private copy.
      /// </summary>
      public bool HasSessionName {
        get { return result.hasSessionName; }
      }
      public string SessionName {
        get { return result.SessionName; }
        set { SetSessionName(value); }
      }
      /// <summary>
      /// Rejects null, then makes result private before writing; the has-flag is set even for an
      /// empty string, so "" is still written out.
      /// </summary>
      public Builder SetSessionName(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasSessionName = true;
        result.sessionName_ = value;
        return this;
      }
      /// <summary>
      /// Restores the empty default and clears the flag, so the field is left out of WriteTo,
      /// Equals and GetHashCode.
      /// </summary>
      public Builder ClearSessionName() {
        PrepareBuilder();
        result.hasSessionName = false;
        result.sessionName_ = "";
        return this;
      }
      
      public bool HasSessionTag {
        get { return result.hasSessionTag; }
      }
      public string SessionTag {
        get { return result.SessionTag; }
        set { SetSessionTag(value); }
      }
      /// <summary>
      /// Same rules as SetSessionName: null throws, an empty string still counts as present.
      /// </summary>
      public Builder SetSessionTag(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasSessionTag = true;
        result.sessionTag_ = value;
        return this;
      }
      public Builder ClearSessionTag() {
        PrepareBuilder();
        result.hasSessionTag = false;
        result.sessionTag_ = "";
        return this;
      }
      
      public bool HasProductLongName {
        get { return result.hasProductLongName; }
      }
      public string ProductLongName {
        get { return result.ProductLongName; }
        set { SetProductLongName(value); }
      }
      public Builder SetProductLongName(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasProductLongName = true;
        result.productLongName_ = value;
        return this;
      }
      public Builder ClearProductLongName() {
        PrepareBuilder();
        result.hasProductLongName = false;
        result.productLongName_ = "";
        return this;
      }
      
      public bool HasProductShortName {
        get { return result.hasProductShortName; }
      }
      public string ProductShortName {
        get { return result.ProductShortName; }
        set { SetProductShortName(value); }
      }
      /// <summary>
      /// Like every string setter here, it replaces any earlier value outright; only sub-message
      /// fields merge.
      /// </summary>
      public Builder SetProductShortName(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasProductShortName = true;
        result.productShortName_ = value;
        return this;
      }
      public Builder ClearProductShortName() {
        PrepareBuilder();
        result.hasProductShortName = false;
        result.productShortName_ = "";
        return this;
      }
      
      public bool HasProductModelName {
        get { return result.hasProductModelName; }
      }
      public string ProductModelName {
        get { return result.ProductModelName; }
        set { SetProductModelName(value); }
      }
      public Builder SetProductModelName(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasProductModelName = true;
        result.productModelName_ = value;
        return this;
      }
      public Builder ClearProductModelName() {
        PrepareBuilder();
        result.hasProductModelName = false;
        result.productModelName_ = "";
        return this;
      }
      
      public bool HasProductVersion {
        get { return result.hasProductVersion; }
      }
      public string ProductVersion {
        get { return result.ProductVersion; }
        set { SetProductVersion(value); }
      }
      public Builder SetProductVersion(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasProductVersion = true;
        result.productVersion_ = value;
        return this;
      }
      /// <summary>
      /// Clearing works on the private copy only; a configuration built earlier keeps its version
      /// string.
      /// </summary>
      public Builder ClearProductVersion() {
        PrepareBuilder();
        result.hasProductVersion = false;
        result.productVersion_ = "";
        return this;
      }
      
      public bool HasVideoSettings {
        get { return result.hasVideoSettings; }
      }
      /// <summary>
      /// Assigning null through this property throws, since it goes through SetVideoSettings.
      /// </summary>
      public global::FrameWork.Data.Launcher.configuration.Types.video_settings_type VideoSettings {
        get { return result.VideoSettings; }
        set { SetVideoSettings(value); }
      }
      /// <summary>
      /// Replaces any earlier settings as a whole; MergeVideoSettings keeps fields the new value
      /// does not set.
      /// </summary>
      public Builder SetVideoSettings(global::FrameWork.Data.Launcher.configuration.Types.video_settings_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasVideoSettings = true;
        result.videoSettings_ = value;
        return this;
      }
      /// <summary>
      /// Builds the given sub-builder at once, so later changes to that builder do not reach this
      /// message.
      /// </summary>
      public Builder SetVideoSettings(global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasVideoSettings = true;
        result.videoSettings_ = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Merges into existing settings only when some are set and they are not the shared default;
      /// otherwise value is stored as given, and the flag ends set either way. Example: existing
      /// Xres 1280 merged with a value that sets only Yres 720 gives Xres 1280 and Yres 720.
      /// </summary>
      public Builder MergeVideoSettings(global::FrameWork.Data.Launcher.configuration.Types.video_settings_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasVideoSettings &&
            result.videoSettings_ != global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.DefaultInstance) {
            result.videoSettings_ = global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.CreateBuilder(result.videoSettings_).MergeFrom(value).BuildPartial();
        } else {
          result.videoSettings_ = value;
        }
        result.hasVideoSettings = true;
        return this;
      }
      /// <summary>
      /// Stores null; the VideoSettings getter then falls back to the default instance.
      /// </summary>
      public Builder ClearVideoSettings() {
        PrepareBuilder();
        result.hasVideoSettings = false;
        result.videoSettings_ = null;
        return this;
      }
      
      public bool HasAudioSettings {
        get { return result.hasAudioSettings; }
      }
      public global::FrameWork.Data.Launcher.configuration.Types.audio_settings_type AudioSettings {
        get { return result.AudioSettings; }
        set { SetAudioSettings(value); }
      }
      /// <summary>
      /// Replaces the whole audio settings; a field the new value leaves unset is no longer present
      /// afterwards.
      /// </summary>
      public Builder SetAudioSettings(global::FrameWork.Data.Launcher.configuration.Types.audio_settings_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasAudioSettings = true;
        result.audioSettings_ = value;
        return this;
      }
      public Builder SetAudioSettings(global::FrameWork.Data.Launcher.configuration.Types.audio_settings_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasAudioSettings = true;
        result.audioSettings_ = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Same rule as MergeVideoSettings: an existing SampleRate 48000 merged with a value that
      /// sets only NoChannels 2 keeps 48000 and gains NoChannels 2.
      /// </summary>
      public Builder MergeAudioSettings(global::FrameWork.Data.Launcher.configuration.Types.audio_settings_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasAudioSettings &&
            result.audioSettings_ != global::FrameWork.Data.Launcher.configuration.Types.audio_settings_type.DefaultInstance) {
            result.audioSettings_ = global::FrameWork.Data.Launcher.configuration.Types.audio_settings_type.CreateBuilder(result.audioSettings_).MergeFrom(value).BuildPartial();
        } else {
          result.audioSettings_ = value;
        }
        result.hasAudioSettings = true;
        return this;
      }
      /// <summary>
      /// Stores null; the AudioSettings getter falls back to the shared default with 96000 and 4.
      /// </summary>
      public Builder ClearAudioSettings() {
        PrepareBuilder();
        result.hasAudioSettings = false;
        result.audioSettings_ = null;
        return this;
      }
      
      /// <summary>
      /// Returns the live list of the private copy, so edits through it change the message being
      /// built directly; after BuildPartial that list is frozen, and a later call here makes a
      /// fresh copy first.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.Launcher.configuration.Types.directory_pair_type> DirectoryPairList {
        get { return PrepareBuilder().directoryPair_; }
      }
      /// <summary>
      /// Counts and elements come from result without forcing a copy.
      /// </summary>
      public int DirectoryPairCount {
        get { return result.DirectoryPairCount; }
      }
      public global::FrameWork.Data.Launcher.configuration.Types.directory_pair_type GetDirectoryPair(int index) {
        return result.GetDirectoryPair(index);
      }
      /// <summary>
      /// Replaces the element at index, which must already exist; null is rejected before any copy
      /// is made.
      /// </summary>
      public Builder SetDirectoryPair(int index, global::FrameWork.Data.Launcher.configuration.Types.directory_pair_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.directoryPair_[index] = value;
        return this;
      }
      /// <summary>
      /// Builds the sub-builder now; later changes to it do not reach the stored element.
      /// </summary>
      public Builder SetDirectoryPair(int index, global::FrameWork.Data.Launcher.configuration.Types.directory_pair_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.directoryPair_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Appends at the end, so elements keep the order in which they were added, which is also the
      /// order written.
      /// </summary>
      public Builder AddDirectoryPair(global::FrameWork.Data.Launcher.configuration.Types.directory_pair_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.directoryPair_.Add(value);
        return this;
      }
      public Builder AddDirectoryPair(global::FrameWork.Data.Launcher.configuration.Types.directory_pair_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.directoryPair_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends every element of values in order without clearing the list first.
      /// </summary>
      public Builder AddRangeDirectoryPair(scg::IEnumerable<global::FrameWork.Data.Launcher.configuration.Types.directory_pair_type> values) {
        PrepareBuilder();
        result.directoryPair_.Add(values);
        return this;
      }
      /// <summary>
      /// Empties the private copy's list; a configuration built earlier that shared the old list
      /// keeps its elements.
      /// </summary>
      public Builder ClearDirectoryPair() {
        PrepareBuilder();
        result.directoryPair_.Clear();
        return this;
      }
      
      /// <summary>
      /// Same live-list behaviour as DirectoryPairList, for the defined constants.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.Launcher.configuration.Types.defined_constant_type> DefinedConstantList {
        get { return PrepareBuilder().definedConstant_; }
      }
      public int DefinedConstantCount {
        get { return result.DefinedConstantCount; }
      }
      public global::FrameWork.Data.Launcher.configuration.Types.defined_constant_type GetDefinedConstant(int index) {
        return result.GetDefinedConstant(index);
      }
      public Builder SetDefinedConstant(int index, global::FrameWork.Data.Launcher.configuration.Types.defined_constant_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.definedConstant_[index] = value;
        return this;
      }
      public Builder SetDefinedConstant(int index, global::FrameWork.Data.Launcher.configuration.Types.defined_constant_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.definedConstant_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Null is rejected; duplicates are allowed and each is written as its own record.
      /// </summary>
      public Builder AddDefinedConstant(global::FrameWork.Data.Launcher.configuration.Types.defined_constant_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.definedConstant_.Add(value);
        return this;
      }
      public Builder AddDefinedConstant(global::FrameWork.Data.Launcher.configuration.Types.defined_constant_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.definedConstant_.Add(builderForValue.Build());
        return this;
      }
      public Builder AddRangeDefinedConstant(scg::IEnumerable<global::FrameWork.Data.Launcher.configuration.Types.defined_constant_type> values) {
        PrepareBuilder();
        result.definedConstant_.Add(values);
        return this;
      }
      /// <summary>
      /// Only the private copy is emptied; built messages keep their constants.
      /// </summary>
      public Builder ClearDefinedConstant() {
        PrepareBuilder();
        result.definedConstant_.Clear();
        return this;
      }
      
      public bool HasExit {
        get { return result.hasExit; }
      }
      public bool Exit {
        get { return result.Exit; }
        set { SetExit(value); }
      }
      /// <summary>
      /// No null check is needed for a bool; an explicit false is still written because hasExit
      /// becomes true.
      /// </summary>
      public Builder SetExit(bool value) {
        PrepareBuilder();
        result.hasExit = true;
        result.exit_ = value;
        return this;
      }
      /// <summary>
      /// Resets to false and clears the flag, so nothing is written for field 300.
      /// </summary>
      public Builder ClearExit() {
        PrepareBuilder();
        result.hasExit = false;
        result.exit_ = false;
        return this;
      }
    }
    
    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public static partial class Types {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      public sealed partial class video_settings_type : pb::GeneratedMessageLite<video_settings_type, video_settings_type.Builder> {
        /// <summary>
        /// Shared empty settings; MakeReadOnly does nothing here because these settings have no
        /// repeated fields.
        /// </summary>
        private static readonly video_settings_type defaultInstance = new video_settings_type().MakeReadOnly();
        /// <summary>
        /// Sorted field names for the by-name lookup in MergeFrom, parallel to the tags on the next
        /// line.
        /// </summary>
        private static readonly string[] _videoSettingsTypeFieldNames = new string[] { "aspect_ratio", "color_coding", "color_space", "fielded", "frame_rate", "xres", "yres" };
        /// <summary>
        /// aspect_ratio is a float, field 40 with fixed 32-bit type 5, so 40 * 8 + 5 = 325;
        /// frame_rate is a sub-message, 20 * 8 + 2 = 162; the rest are varints, for example xres at
        /// 10 * 8 = 80.
        /// </summary>
        private static readonly uint[] _videoSettingsTypeFieldTags = new uint[] { 325, 480, 400, 240, 162, 80, 88 };
        
        /// <summary>
        /// Same initialization touch as the outer class, so LauncherConfiguration is set up even
        /// when this nested type is used first.
        /// </summary>
        static video_settings_type() {
          object.ReferenceEquals(global::FrameWork.Data.Launcher.LauncherConfiguration.Descriptor, null);
        }
        
        private video_settings_type() {
        }
        
        /// <summary>
        /// Defaults apply while a field is unset: Xres reads 1920 and Yres 1080 even though nothing
        /// is written for them.
        /// </summary>
        public const int XresFieldNumber = 10;
        private bool hasXres;
        private int xres_ = 1920;
        public const int YresFieldNumber = 11;
        private bool hasYres;
        private int yres_ = 1080;
        public const int FrameRateFieldNumber = 20;
        private bool hasFrameRate;
        private global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.frame_rate_type frameRate_;
        public const int FieldedFieldNumber = 30;
        private bool hasFielded;
        /// <summary>
        /// Fielded defaults to true, so an unset flag reads true; only HasFielded shows it was
        /// never given.
        /// </summary>
        private bool fielded_ = true;
        public const int AspectRatioFieldNumber = 40;
        private bool hasAspectRatio;
        /// <summary>
        /// 1.777778 is 1920 / 1080 = 1.7777... rounded to the float literal, in line with the
        /// default resolution.
        /// </summary>
        private float aspectRatio_ = 1.777778F;
        public const int ColorSpaceFieldNumber = 50;
        private bool hasColorSpace;
        /// <summary>
        /// The default is color_space_709 with value 1, not the enum's zero member color_space_601;
        /// ClearColorSpace restores this same default.
        /// </summary>
        private global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.e_color_space colorSpace_ = global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.e_color_space.color_space_709;
        public const int ColorCodingFieldNumber = 60;
        private bool hasColorCoding;
        /// <summary>
        /// Left at the enum's zero value, color_coding_ntsc, which is also what ClearColorCoding
        /// stores.
        /// </summary>
        private global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.e_color_coding colorCoding_;
        private int memoizedSerializedSize = -1;
        
        public static video_settings_type DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override video_settings_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override video_settings_type ThisMessage {
          get { return this; }
        }
        public bool HasXres {
          get { return hasXres; }
        }
        public int Xres {
          get { return xres_; }
        }
        
        public bool HasYres {
          get { return hasYres; }
        }
        public int Yres {
          get { return yres_; }
        }
        
        public bool HasFrameRate {
          get { return hasFrameRate; }
        }
        /// <summary>
        /// Never null: falls back to the default frame rate, whose N and D read 30000 and 1001.
        /// </summary>
        public global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.frame_rate_type FrameRate {
          get { return frameRate_ ?? global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.frame_rate_type.DefaultInstance; }
        }
        
        public bool HasFielded {
          get { return hasFielded; }
        }
        public bool Fielded {
          get { return fielded_; }
        }
        
        public bool HasAspectRatio {
          get { return hasAspectRatio; }
        }
        public float AspectRatio {
          get { return aspectRatio_; }
        }
        
        public bool HasColorSpace {
          get { return hasColorSpace; }
        }
        public global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.e_color_space ColorSpace {
          get { return colorSpace_; }
        }
        
        public bool HasColorCoding {
          get { return hasColorCoding; }
        }
        public global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.e_color_coding ColorCoding {
          get { return colorCoding_; }
        }
        
        /// <summary>
        /// Always true, so nesting these settings never blocks building a configuration.
        /// </summary>
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes set fields in field-number order 10, 11, 20, 30, 40, 50, 60; both enums go out as
        /// their integer values.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _videoSettingsTypeFieldNames;
          if (hasXres) {
            output.WriteInt32(10, field_names[5], Xres);
          }
          if (hasYres) {
            output.WriteInt32(11, field_names[6], Yres);
          }
          if (hasFrameRate) {
            output.WriteMessage(20, field_names[4], FrameRate);
          }
          if (hasFielded) {
            output.WriteBool(30, field_names[3], Fielded);
          }
          if (hasAspectRatio) {
            output.WriteFloat(40, field_names[0], AspectRatio);
          }
          if (hasColorSpace) {
            // The enum is passed both as an int and as itself; its number is what reaches the
            // wire.
            output.WriteEnum(50, field_names[2], (int) ColorSpace, ColorSpace);
          }
          if (hasColorCoding) {
            output.WriteEnum(60, field_names[1], (int) ColorCoding, ColorCoding);
          }
        }
        
        /// <summary>
        /// Example with Xres 1920 and AspectRatio set: xres costs 1 tag byte plus 2 varint bytes, 3
        /// in all; aspect_ratio costs a 2-byte tag (325) plus 4 float bytes, 6 in all, so the size
        /// is 9. A negative int32 takes 10 varint bytes.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasXres) {
              size += pb::CodedOutputStream.ComputeInt32Size(10, Xres);
            }
            if (hasYres) {
              size += pb::CodedOutputStream.ComputeInt32Size(11, Yres);
            }
            if (hasFrameRate) {
              size += pb::CodedOutputStream.ComputeMessageSize(20, FrameRate);
            }
            if (hasFielded) {
              size += pb::CodedOutputStream.ComputeBoolSize(30, Fielded);
            }
            if (hasAspectRatio) {
              size += pb::CodedOutputStream.ComputeFloatSize(40, AspectRatio);
            }
            if (hasColorSpace) {
              size += pb::CodedOutputStream.ComputeEnumSize(50, (int) ColorSpace);
            }
            if (hasColorCoding) {
              size += pb::CodedOutputStream.ComputeEnumSize(60, (int) ColorCoding);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        /// <summary>
        /// Same XOR scheme as the outer message, over the seven optional fields.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
                 if (hasXres) hash ^= xres_.GetHashCode();
                if (hasYres) hash ^= yres_.GetHashCode();
                if (hasFrameRate) hash ^= FrameRate.GetHashCode();
                if (hasFielded) hash ^= fielded_.GetHashCode();
                if (hasAspectRatio) hash ^= aspectRatio_.GetHashCode();
                if (hasColorSpace) hash ^= colorSpace_.GetHashCode();
                if (hasColorCoding) hash ^= colorCoding_.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// A field counts only when set on both sides, so an unset Xres matches another unset Xres
        /// even though both read 1920.
        /// </summary>
        public override bool Equals(object obj) {
          video_settings_type other = obj as video_settings_type;
          if (other == null) return false;
          if (hasXres != other.hasXres || (hasXres && !xres_.Equals(other.xres_))) return false;
          if (hasYres != other.hasYres || (hasYres && !yres_.Equals(other.yres_))) return false;
          if (hasFrameRate != other.hasFrameRate || (hasFrameRate && !FrameRate.Equals(other.FrameRate))) return false;
          if (hasFielded != other.hasFielded || (hasFielded && !fielded_.Equals(other.fielded_))) return false;
          // Floats compare with float.Equals, under which NaN equals NaN and 0.0 equals -0.0.
          if (hasAspectRatio != other.hasAspectRatio || (hasAspectRatio && !aspectRatio_.Equals(other.aspectRatio_))) return false;
          if (hasColorSpace != other.hasColorSpace || (hasColorSpace && !colorSpace_.Equals(other.colorSpace_))) return false;
          if (hasColorCoding != other.hasColorCoding || (hasColorCoding && !colorCoding_.Equals(other.colorCoding_))) return false;
          return true;
        }
        
        /// <summary>
        /// Prints in field-number order under the wire names.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("xres", hasXres, xres_, writer);
          PrintField("yres", hasYres, yres_, writer);
          PrintField("frame_rate", hasFrameRate, frameRate_, writer);
          PrintField("fielded", hasFielded, fielded_, writer);
          PrintField("aspect_ratio", hasAspectRatio, aspectRatio_, writer);
          PrintField("color_space", hasColorSpace, colorSpace_, writer);
          PrintField("color_coding", hasColorCoding, colorCoding_, writer);
        }
        #region MergeFrom(...)
        /// <summary>
        /// Parses a standalone video_settings_type; inside a configuration the same fields are read
        /// through ReadMessage in the outer MergeFrom instead.
        /// </summary>
        public static video_settings_type ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static video_settings_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static video_settings_type ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static video_settings_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static video_settings_type ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static video_settings_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        public static video_settings_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static video_settings_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static video_settings_type ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static video_settings_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        #endregion
        
        /// <summary>
        /// Nothing to freeze: the fields are numbers, a bool, enums and an immutable frame-rate
        /// message.
        /// </summary>
        private video_settings_type MakeReadOnly() {
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(video_settings_type prototype) {
          return new Builder(prototype);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<video_settings_type, Builder> {
          private bool resultIsReadOnly;
          private video_settings_type result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          /// <summary>
          /// Starts on the shared default settings; the first change makes the private copy.
          /// </summary>
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          internal Builder(video_settings_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Same copy-on-write step as the outer builder, clearing the flag before MergeFrom so
          /// the nested PrepareBuilder call does nothing.
          /// </summary>
          private video_settings_type PrepareBuilder() {
            if (resultIsReadOnly) {
              video_settings_type original = result;
              result = new video_settings_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override video_settings_type MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          /// <summary>
          /// Back to the shared default, so every field reads its default and no flag is set.
          /// </summary>
          public override Builder Clear() {
            result = DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          
          /// <summary>
          /// Shares a read-only result; otherwise copies the set fields into a new builder.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override video_settings_type DefaultInstanceForType {
            get { return global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.DefaultInstance; }
          }
          
          /// <summary>
          /// MakeReadOnly has nothing to freeze here, so setting resultIsReadOnly alone keeps the
          /// returned settings safe from this builder's later changes.
          /// </summary>
          public override video_settings_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is video_settings_type) {
              return MergeFrom((video_settings_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Copies each set field of other; FrameRate is merged rather than replaced, so a D from
          /// other does not erase an existing N.
          /// </summary>
          public override Builder MergeFrom(video_settings_type other) {
            // Merging the shared default changes nothing and skips the copy.
            if (other == global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasXres) {
              Xres = other.Xres;
            }
            if (other.HasYres) {
              Yres = other.Yres;
            }
            if (other.HasFrameRate) {
              MergeFrameRate(other.FrameRate);
            }
            if (other.HasFielded) {
              Fielded = other.Fielded;
            }
            if (other.HasAspectRatio) {
              AspectRatio = other.AspectRatio;
            }
            if (other.HasColorSpace) {
              ColorSpace = other.ColorSpace;
            }
            if (other.HasColorCoding) {
              ColorCoding = other.ColorCoding;
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }

          /// <summary>
          /// Same tag loop as the outer builder, over the seven settings fields.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_videoSettingsTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _videoSettingsTypeFieldTags[field_ordinal];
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
                case 80: {
                  result.hasXres = input.ReadInt32(ref result.xres_);
                  break;
                }
                case 88: {
                  result.hasYres = input.ReadInt32(ref result.yres_);
                  break;
                }
                case 162: {
                  global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.frame_rate_type.Builder subBuilder = global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.frame_rate_type.CreateBuilder();
                  // A repeated frame_rate record merges into the one read before it, so the
                  // sub-builder starts from the current value.
                  if (result.hasFrameRate) {
                    subBuilder.MergeFrom(FrameRate);
                  }
                  input.ReadMessage(subBuilder, extensionRegistry);
                  FrameRate = subBuilder.BuildPartial();
                  break;
                }
                case 240: {
                  result.hasFielded = input.ReadBool(ref result.fielded_);
                  break;
                }
                case 325: {
                  // Reads four bytes as a float into aspectRatio_; its return value becomes
                  // hasAspectRatio.
                  result.hasAspectRatio = input.ReadFloat(ref result.aspectRatio_);
                  break;
                }
                case 400: {
                  object unknown;
                  // ReadEnum sets hasColorSpace only when it accepts the number; otherwise the
                  // flag keeps its earlier state and the value handed back in unknown is not
                  // stored.
                  if(input.ReadEnum(ref result.colorSpace_, out unknown)) {
                    result.hasColorSpace = true;
                  }
                  break;
                }
                case 480: {
                  object unknown;
                  // Same acceptance rule for the colour coding.
                  if(input.ReadEnum(ref result.colorCoding_, out unknown)) {
                    result.hasColorCoding = true;
                  }
                  break;
                }
              }
            }
            return this;
          }
          
          
          
          public bool HasXres {
            get { return result.hasXres; }
          }
          public int Xres {
            get { return result.Xres; }
            set { SetXres(value); }
          }
          /// <summary>
          /// Any int is accepted, zero and negatives included; a negative value costs 10 bytes on
          /// the wire.
          /// </summary>
          public Builder SetXres(int value) {
            PrepareBuilder();
            result.hasXres = true;
            result.xres_ = value;
            return this;
          }
          /// <summary>
          /// Resets to the default 1920, not 0, and clears the flag.
          /// </summary>
          public Builder ClearXres() {
            PrepareBuilder();
            result.hasXres = false;
            result.xres_ = 1920;
            return this;
          }
          
          public bool HasYres {
            get { return result.hasYres; }
          }
          public int Yres {
            get { return result.Yres; }
            set { SetYres(value); }
          }
          public Builder SetYres(int value) {
            PrepareBuilder();
            result.hasYres = true;
            result.yres_ = value;
            return this;
          }
          /// <summary>
          /// Resets to the default 1080 and clears the flag.
          /// </summary>
          public Builder ClearYres() {
            PrepareBuilder();
            result.hasYres = false;
            result.yres_ = 1080;
            return this;
          }
          
          public bool HasFrameRate {
            get { return result.hasFrameRate; }
          }
          public global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.frame_rate_type FrameRate {
            get { return result.FrameRate; }
            set { SetFrameRate(value); }
          }
          /// <summary>
          /// Replaces the whole frame rate; a field the new value leaves unset falls back to its
          /// default.
          /// </summary>
          public Builder SetFrameRate(global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.frame_rate_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasFrameRate = true;
            result.frameRate_ = value;
            return this;
          }
          public Builder SetFrameRate(global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.frame_rate_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasFrameRate = true;
            result.frameRate_ = builderForValue.Build();
            return this;
          }
          /// <summary>
          /// Merges into an existing non-default frame rate, otherwise stores value as given.
          /// Example: existing N 24000 and D 1001 merged with a value that sets only N 60000 gives
          /// N 60000 and D 1001.
          /// </summary>
          public Builder MergeFrameRate(global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.frame_rate_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            if (result.hasFrameRate &&
                result.frameRate_ != global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.frame_rate_type.DefaultInstance) {
                result.frameRate_ = global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.frame_rate_type.CreateBuilder(result.frameRate_).MergeFrom(value).BuildPartial();
            } else {
              result.frameRate_ = value;
            }
            result.hasFrameRate = true;
            return this;
          }
          /// <summary>
          /// Stores null; FrameRate then reads the default 30000 and 1001.
          /// </summary>
          public Builder ClearFrameRate() {
            PrepareBuilder();
            result.hasFrameRate = false;
            result.frameRate_ = null;
            return this;
          }
          
          public bool HasFielded {
            get { return result.hasFielded; }
          }
          public bool Fielded {
            get { return result.Fielded; }
            set { SetFielded(value); }
          }
          public Builder SetFielded(bool value) {
            PrepareBuilder();
            result.hasFielded = true;
            result.fielded_ = value;
            return this;
          }
          /// <summary>
          /// Clearing brings Fielded back to true, its default.
          /// </summary>
          public Builder ClearFielded() {
            PrepareBuilder();
            result.hasFielded = false;
            result.fielded_ = true;
            return this;
          }
          
          public bool HasAspectRatio {
            get { return result.hasAspectRatio; }
          }
          public float AspectRatio {
            get { return result.AspectRatio; }
            set { SetAspectRatio(value); }
          }
          public Builder SetAspectRatio(float value) {
            PrepareBuilder();
            result.hasAspectRatio = true;
            result.aspectRatio_ = value;
            return this;
          }
          /// <summary>
          /// Restores 1.777778, the default ratio.
          /// </summary>
          public Builder ClearAspectRatio() {
            PrepareBuilder();
            result.hasAspectRatio = false;
            result.aspectRatio_ = 1.777778F;
            return this;
          }
          
          public bool HasColorSpace {
            get { return result.hasColorSpace; }
          }
          public global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.e_color_space ColorSpace {
            get { return result.ColorSpace; }
            set { SetColorSpace(value); }
          }
          public Builder SetColorSpace(global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.e_color_space value) {
            PrepareBuilder();
            result.hasColorSpace = true;
            result.colorSpace_ = value;
            return this;
          }
          /// <summary>
          /// Restores color_space_709 and clears the flag.
          /// </summary>
          public Builder ClearColorSpace() {
            PrepareBuilder();
            result.hasColorSpace = false;
            result.colorSpace_ = global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.e_color_space.color_space_709;
            return this;
          }
          
          public bool HasColorCoding {
            get { return result.hasColorCoding; }
          }
          public global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.e_color_coding ColorCoding {
            get { return result.ColorCoding; }
            set { SetColorCoding(value); }
          }
          public Builder SetColorCoding(global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.e_color_coding value) {
            PrepareBuilder();
            result.hasColorCoding = true;
            result.colorCoding_ = value;
            return this;
          }
          /// <summary>
          /// Restores the zero member color_coding_ntsc and clears the flag.
          /// </summary>
          public Builder ClearColorCoding() {
            PrepareBuilder();
            result.hasColorCoding = false;
            result.colorCoding_ = global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.e_color_coding.color_coding_ntsc;
            return this;
          }
        }
        #region Nested types
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public static partial class Types {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
          public sealed partial class frame_rate_type : pb::GeneratedMessageLite<frame_rate_type, frame_rate_type.Builder> {
            /// <summary>
            /// Shared empty frame rate; its getters give N 30000 and D 1001.
            /// </summary>
            private static readonly frame_rate_type defaultInstance = new frame_rate_type().MakeReadOnly();
            /// <summary>
            /// "d" sorts before "n", so index 0 holds the name of field 11 (tag 88) and index 1
            /// that of field 10 (tag 80).
            /// </summary>
            private static readonly string[] _frameRateTypeFieldNames = new string[] { "d", "n" };
            private static readonly uint[] _frameRateTypeFieldTags = new uint[] { 88, 80 };
            
            static frame_rate_type() {
              object.ReferenceEquals(global::FrameWork.Data.Launcher.LauncherConfiguration.Descriptor, null);
            }
            
            private frame_rate_type() {
            }
            
            /// <summary>
            /// Field numbers 10 and 11 give the varint tags 80 and 88.
            /// </summary>
            public const int NFieldNumber = 10;
            private bool hasN;
            /// <summary>
            /// Defaults read while unset: 30000 for N and 1001 for D.
            /// </summary>
            private int n_ = 30000;
            public const int DFieldNumber = 11;
            private bool hasD;
            private int d_ = 1001;
            private int memoizedSerializedSize = -1;
            
            public static frame_rate_type DefaultInstance {
              get { return defaultInstance; }
            }
            
            public override frame_rate_type DefaultInstanceForType {
              get { return DefaultInstance; }
            }
            
            protected override frame_rate_type ThisMessage {
              get { return this; }
            }
            public bool HasN {
              get { return hasN; }
            }
            public int N {
              get { return n_; }
            }
            
            public bool HasD {
              get { return hasD; }
            }
            public int D {
              get { return d_; }
            }
            
            public override bool IsInitialized {
              get {
                return true;
              }
            }
            
            /// <summary>
            /// N goes out before D because writing follows field numbers; field_names[1] is "n".
            /// </summary>
            public override void WriteTo(pb::ICodedOutputStream output) {
              int size = SerializedSize;
              string[] field_names = _frameRateTypeFieldNames;
              if (hasN) {
                output.WriteInt32(10, field_names[1], N);
              }
              if (hasD) {
                output.WriteInt32(11, field_names[0], D);
              }
            }
            
            /// <summary>
            /// Example with both set to their defaults: N 30000 takes 1 tag byte and a 3-byte
            /// varint, D 1001 takes 1 tag byte and a 2-byte varint, 7 bytes in all.
            /// </summary>
            public override int SerializedSize {
              get {
                int size = memoizedSerializedSize;
                if (size != -1) return size;
                
                size = 0;
                if (hasN) {
                  size += pb::CodedOutputStream.ComputeInt32Size(10, N);
                }
                if (hasD) {
                  size += pb::CodedOutputStream.ComputeInt32Size(11, D);
                }
                memoizedSerializedSize = size;
                return size;
              }
            }
            /// <summary>
            /// Two frame rates whose set N and D are swapped hash alike, because XOR ignores order;
            /// Equals still tells them apart.
            /// </summary>
            public override int GetHashCode() {
              int hash = GetType().GetHashCode();
                     if (hasN) hash ^= n_.GetHashCode();
                    if (hasD) hash ^= d_.GetHashCode();
              return hash;
            }
            
            /// <summary>
            /// Each of N and D must agree in has-flag and, where set, in value.
            /// </summary>
            public override bool Equals(object obj) {
              frame_rate_type other = obj as frame_rate_type;
              if (other == null) return false;
              if (hasN != other.hasN || (hasN && !n_.Equals(other.n_))) return false;
              if (hasD != other.hasD || (hasD && !d_.Equals(other.d_))) return false;
              return true;
            }
            
            public override void PrintTo(global::System.IO.TextWriter writer) {
              PrintField("n", hasN, n_, writer);
              PrintField("d", hasD, d_, writer);
            }
            #region MergeFrom(...)
            /// <summary>
            /// Lets a frame rate be read on its own, outside video settings.
            /// </summary>
            public static frame_rate_type ParseFrom(pb::ByteString data) {
              return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
            }
            public static frame_rate_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
            }
            public static frame_rate_type ParseFrom(byte[] data) {
              return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
            }
            public static frame_rate_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
            }
            public static frame_rate_type ParseFrom(global::System.IO.Stream input) {
              return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
            }
            public static frame_rate_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
            }
            public static frame_rate_type ParseDelimitedFrom(global::System.IO.Stream input) {
              return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
            }
            public static frame_rate_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
            }
            public static frame_rate_type ParseFrom(pb::ICodedInputStream input) {
              return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
            }
            public static frame_rate_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
              return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
            }
            #endregion
            
            /// <summary>
            /// Both fields are ints, so there is nothing to freeze.
            /// </summary>
            private frame_rate_type MakeReadOnly() {
              return this;
            }
            
            public static Builder CreateBuilder() { return new Builder(); }
            public override Builder ToBuilder() { return CreateBuilder(this); }
            public override Builder CreateBuilderForType() { return new Builder(); }
            public static Builder CreateBuilder(frame_rate_type prototype) {
              return new Builder(prototype);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
            public sealed partial class Builder : pb::GeneratedBuilderLite<frame_rate_type, Builder> {
              private bool resultIsReadOnly;
              private frame_rate_type result;
              
              protected override Builder ThisBuilder {
                get { return this; }
              }
              
              /// <summary>
              /// Starts on the shared default; nothing is copied until the first change.
              /// </summary>
              public Builder() {
                result = DefaultInstance;
                resultIsReadOnly = true;
              }
              internal Builder(frame_rate_type cloneFrom) {
                result = cloneFrom;
                resultIsReadOnly = true;
              }
              
              /// <summary>
              /// Copy on first change, with the flag cleared before merging so the nested
              /// PrepareBuilder inside MergeFrom does nothing.
              /// </summary>
              private frame_rate_type PrepareBuilder() {
                if (resultIsReadOnly) {
                  frame_rate_type original = result;
                  result = new frame_rate_type();
                  resultIsReadOnly = false;
                  MergeFrom(original);
                }
                return result;
              }
              
              public override bool IsInitialized {
                get { return result.IsInitialized; }
              }
              
              protected override frame_rate_type MessageBeingBuilt {
                get { return PrepareBuilder(); }
              }
              
              public override Builder Clear() {
                result = DefaultInstance;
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
              
              public override frame_rate_type DefaultInstanceForType {
                get { return global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.frame_rate_type.DefaultInstance; }
              }
              
              /// <summary>
              /// Marks result shared so later changes copy it; the returned frame rate stays as it
              /// is.
              /// </summary>
              public override frame_rate_type BuildPartial() {
                if (resultIsReadOnly) {
                  return result;
                }
                resultIsReadOnly = true;
                return result.MakeReadOnly();
              }
              
              public override Builder MergeFrom(pb::IMessageLite other) {
                if (other is frame_rate_type) {
                  return MergeFrom((frame_rate_type) other);
                } else {
                  base.MergeFrom(other);
                  return this;
                }
              }
              
              /// <summary>
              /// Copies N and D only where other has them set, so a partial frame rate merges into
              /// a full one.
              /// </summary>
              public override Builder MergeFrom(frame_rate_type other) {
                if (other == global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Types.frame_rate_type.DefaultInstance) return this;
                PrepareBuilder();
                if (other.HasN) {
                  N = other.N;
                }
                if (other.HasD) {
                  D = other.D;
                }
                return this;
              }
              
              public override Builder MergeFrom(pb::ICodedInputStream input) {
                return MergeFrom(input, pb::ExtensionRegistry.Empty);
              }
              
              /// <summary>
              /// Reads N from tag 80 and D from tag 88; any other tag goes to ParseUnknownField,
              /// and an end-group tag ends the read.
              /// </summary>
              public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                PrepareBuilder();
                uint tag;
                string field_name;
                while (input.ReadTag(out tag, out field_name)) {
                  if(tag == 0 && field_name != null) {
                    int field_ordinal = global::System.Array.BinarySearch(_frameRateTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                    if(field_ordinal >= 0)
                      tag = _frameRateTypeFieldTags[field_ordinal];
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
                    case 80: {
                      result.hasN = input.ReadInt32(ref result.n_);
                      break;
                    }
                    case 88: {
                      result.hasD = input.ReadInt32(ref result.d_);
                      break;
                    }
                  }
                }
                
                return this;
              }
              
              
              public bool HasN {
                get { return result.hasN; }
              }
              public int N {
                get { return result.N; }
                set { SetN(value); }
              }
              /// <summary>
              /// Any int is stored, including zero.
              /// </summary>
              public Builder SetN(int value) {
                PrepareBuilder();
                result.hasN = true;
                result.n_ = value;
                return this;
              }
              /// <summary>
              /// Restores 30000 and clears the flag.
              /// </summary>
              public Builder ClearN() {
                PrepareBuilder();
                result.hasN = false;
                result.n_ = 30000;
                return this;
              }
              
              public bool HasD {
                get { return result.hasD; }
              }
              public int D {
                get { return result.D; }
                set { SetD(value); }
              }
              public Builder SetD(int value) {
                PrepareBuilder();
                result.hasD = true;
                result.d_ = value;
                return this;
              }
              /// <summary>
              /// Restores 1001 and clears the flag.
              /// </summary>
              public Builder ClearD() {
                PrepareBuilder();
                result.hasD = false;
                result.d_ = 1001;
                return this;
              }
            }
          }
          
          /// <summary>
          /// Two names share the value 1, so turning that value back into a name may yield either
          /// of them.
          /// </summary>
          public enum e_color_space {
            color_space_601 = 0,
            color_space_709 = 1,
            // The launcher's video settings' name for Rec. 709.
            E_COLOR_SPACE_REC709 = color_space_709,
          }
          
          /// <summary>
          /// Values 0 to 5 travel as plain integers through WriteEnum and ComputeEnumSize, so their
          /// numbers must stay fixed once data has been written.
          /// </summary>
          public enum e_color_coding {
            color_coding_ntsc = 0,
            color_coding_pal = 1,
            // The codings the remote capture names: its video format, and the colour spaces it keys for.
            _1080p_60 = 2,
            CC_CSC_709 = 3,
            CC_CSC_HYBRID_LOG_GAMMA = 4,
            // The launcher's video settings' default: 4:2:2 YUV, a coding of its own.
            E_COLOR_CODING_YUV_422 = 5,
          }
          
        }
        #endregion
        
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      public sealed partial class audio_settings_type : pb::GeneratedMessageLite<audio_settings_type, audio_settings_type.Builder> {
        /// <summary>
        /// Shared empty audio settings; SampleRate reads 96000 and NoChannels 4 on it.
        /// </summary>
        private static readonly audio_settings_type defaultInstance = new audio_settings_type().MakeReadOnly();
        private static readonly string[] _audioSettingsTypeFieldNames = new string[] { "no_channels", "sample_rate" };
        /// <summary>
        /// no_channels, field 20, sorts first and has tag 160; sample_rate, field 10, has tag 80.
        /// </summary>
        private static readonly uint[] _audioSettingsTypeFieldTags = new uint[] { 160, 80 };
        
        /// <summary>
        /// Same initialization touch as the other message types.
        /// </summary>
        static audio_settings_type() {
          object.ReferenceEquals(global::FrameWork.Data.Launcher.LauncherConfiguration.Descriptor, null);
        }
        
        private audio_settings_type() {
        }
        
        public const int SampleRateFieldNumber = 10;
        private bool hasSampleRate;
        /// <summary>
        /// Defaults read while unset: 96000 for the sample rate and 4 for the channel count.
        /// </summary>
        private int sampleRate_ = 96000;
        public const int NoChannelsFieldNumber = 20;
        private bool hasNoChannels;
        private int noChannels_ = 4;
        private int memoizedSerializedSize = -1;
        
        public static audio_settings_type DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override audio_settings_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override audio_settings_type ThisMessage {
          get { return this; }
        }
        public bool HasSampleRate {
          get { return hasSampleRate; }
        }
        public int SampleRate {
          get { return sampleRate_; }
        }
        
        public bool HasNoChannels {
          get { return hasNoChannels; }
        }
        public int NoChannels {
          get { return noChannels_; }
        }
        
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes sample_rate (field 10) before no_channels (field 20); field_names[1] is
        /// sample_rate because the names are sorted.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _audioSettingsTypeFieldNames;
          if (hasSampleRate) {
            output.WriteInt32(10, field_names[1], SampleRate);
          }
          if (hasNoChannels) {
            output.WriteInt32(20, field_names[0], NoChannels);
          }
        }
        
        /// <summary>
        /// Example with both defaults set: 96000 takes 1 tag byte and a 3-byte varint, 4 takes a
        /// 2-byte tag (160 is over 127) and 1 byte, 7 bytes in all.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasSampleRate) {
              size += pb::CodedOutputStream.ComputeInt32Size(10, SampleRate);
            }
            if (hasNoChannels) {
              size += pb::CodedOutputStream.ComputeInt32Size(20, NoChannels);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        /// <summary>
        /// XOR of the type hash and each set field.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
                 if (hasSampleRate) hash ^= sampleRate_.GetHashCode();
                if (hasNoChannels) hash ^= noChannels_.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Equal when the same fields are set with the same values; an unset field matches only
        /// another unset one, even though both read 96000.
        /// </summary>
        public override bool Equals(object obj) {
          audio_settings_type other = obj as audio_settings_type;
          if (other == null) return false;
          if (hasSampleRate != other.hasSampleRate || (hasSampleRate && !sampleRate_.Equals(other.sampleRate_))) return false;
          if (hasNoChannels != other.hasNoChannels || (hasNoChannels && !noChannels_.Equals(other.noChannels_))) return false;
          return true;
        }
        
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("sample_rate", hasSampleRate, sampleRate_, writer);
          PrintField("no_channels", hasNoChannels, noChannels_, writer);
        }
        #region MergeFrom(...)
        /// <summary>
        /// Parses audio settings on their own, outside a configuration.
        /// </summary>
        public static audio_settings_type ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static audio_settings_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static audio_settings_type ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static audio_settings_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static audio_settings_type ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static audio_settings_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        public static audio_settings_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static audio_settings_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static audio_settings_type ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static audio_settings_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        #endregion
        
        /// <summary>
        /// Only int fields, so nothing to freeze.
        /// </summary>
        private audio_settings_type MakeReadOnly() {
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(audio_settings_type prototype) {
          return new Builder(prototype);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<audio_settings_type, Builder> {
          private bool resultIsReadOnly;
          private audio_settings_type result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          internal Builder(audio_settings_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Copy-on-write, with the flag cleared before the merge as in the other builders.
          /// </summary>
          private audio_settings_type PrepareBuilder() {
            if (resultIsReadOnly) {
              audio_settings_type original = result;
              result = new audio_settings_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override audio_settings_type MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          public override Builder Clear() {
            result = DefaultInstance;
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
          
          public override audio_settings_type DefaultInstanceForType {
            get { return global::FrameWork.Data.Launcher.configuration.Types.audio_settings_type.DefaultInstance; }
          }
          
          /// <summary>
          /// Marks result shared so later setter calls copy it instead of changing the returned
          /// settings.
          /// </summary>
          public override audio_settings_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is audio_settings_type) {
              return MergeFrom((audio_settings_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Copies each set field; an unset one in other leaves this builder's value alone.
          /// </summary>
          public override Builder MergeFrom(audio_settings_type other) {
            if (other == global::FrameWork.Data.Launcher.configuration.Types.audio_settings_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasSampleRate) {
              SampleRate = other.SampleRate;
            }
            if (other.HasNoChannels) {
              NoChannels = other.NoChannels;
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Tag 80 reads the sample rate and tag 160 the channel count; other tags go to
          /// ParseUnknownField.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_audioSettingsTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _audioSettingsTypeFieldTags[field_ordinal];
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
                case 80: {
                  result.hasSampleRate = input.ReadInt32(ref result.sampleRate_);
                  break;
                }
                case 160: {
                  result.hasNoChannels = input.ReadInt32(ref result.noChannels_);
                  break;
                }
              }
            }
            
            return this;
          }
          
          
          public bool HasSampleRate {
            get { return result.hasSampleRate; }
          }
          public int SampleRate {
            get { return result.SampleRate; }
            set { SetSampleRate(value); }
          }
          /// <summary>
          /// Any int is stored, zero and negatives included.
          /// </summary>
          public Builder SetSampleRate(int value) {
            PrepareBuilder();
            result.hasSampleRate = true;
            result.sampleRate_ = value;
            return this;
          }
          /// <summary>
          /// Restores 96000 and clears the flag.
          /// </summary>
          public Builder ClearSampleRate() {
            PrepareBuilder();
            result.hasSampleRate = false;
            result.sampleRate_ = 96000;
            return this;
          }
          
          public bool HasNoChannels {
            get { return result.hasNoChannels; }
          }
          public int NoChannels {
            get { return result.NoChannels; }
            set { SetNoChannels(value); }
          }
          public Builder SetNoChannels(int value) {
            PrepareBuilder();
            result.hasNoChannels = true;
            result.noChannels_ = value;
            return this;
          }
          /// <summary>
          /// Restores 4 and clears the flag.
          /// </summary>
          public Builder ClearNoChannels() {
            PrepareBuilder();
            result.hasNoChannels = false;
            result.noChannels_ = 4;
            return this;
          }
        }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      public sealed partial class directory_pair_type : pb::GeneratedMessageLite<directory_pair_type, directory_pair_type.Builder> {
        /// <summary>
        /// Shared empty pair; MakeReadOnly freezes its empty paths list.
        /// </summary>
        private static readonly directory_pair_type defaultInstance = new directory_pair_type().MakeReadOnly();
        private static readonly string[] _directoryPairTypeFieldNames = new string[] { "paths", "tag" };
        /// <summary>
        /// "paths" sorts before "tag", so index 0 is field 11 (tag 90) and index 1 is field 10 (tag
        /// 82); both are length-delimited strings.
        /// </summary>
        private static readonly uint[] _directoryPairTypeFieldTags = new uint[] { 90, 82 };
        
        /// <summary>
        /// Same initialization touch as the other message types.
        /// </summary>
        static directory_pair_type() {
          object.ReferenceEquals(global::FrameWork.Data.Launcher.LauncherConfiguration.Descriptor, null);
        }
        
        private directory_pair_type() {
        }
        
        /// <summary>
        /// Field 10 holds the tag string and field 11 the repeated paths; only the tag has a
        /// has-flag.
        /// </summary>
        public const int TagFieldNumber = 10;
        private bool hasTag;
        private string tag_ = "";
        public const int PathsFieldNumber = 11;
        private int memoizedSerializedSize = -1;
        
        public static directory_pair_type DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override directory_pair_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override directory_pair_type ThisMessage {
          get { return this; }
        }
        public bool HasTag {
          get { return hasTag; }
        }
        public string Tag {
          get { return tag_; }
        }
        
        /// <summary>
        /// The message's PathsList hands out a read-only wrapper around this list, whereas the
        /// Builder's PathsList returns the list itself.
        /// </summary>
        private pbc::PopsicleList<string> paths_ = new pbc::PopsicleList<string>();
        public scg::IList<string> PathsList {
          get { return pbc::Lists.AsReadOnly(paths_); }
        }
        public int PathsCount {
          get { return paths_.Count; }
        }
        public string GetPaths(int index) {
          return paths_[index];
        }
        
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes the tag, then every path as its own record under tag 90, the latter only when the
        /// list is not empty.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _directoryPairTypeFieldNames;
          if (hasTag) {
            output.WriteString(10, field_names[1], Tag);
          }
          if (paths_.Count > 0) {
            output.WriteStringArray(11, field_names[0], paths_);
          }
        }
        
        /// <summary>
        /// Sizes each path's length prefix and bytes with ComputeStringSizeNoTag, then adds one
        /// byte per path for tag 90, which fits in a single varint byte.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasTag) {
              size += pb::CodedOutputStream.ComputeStringSize(10, Tag);
            }
            {
              int dataSize = 0;
              foreach (string element in PathsList) {
                dataSize += pb::CodedOutputStream.ComputeStringSizeNoTag(element);
              }
              size += dataSize;
              // Example: paths "a" and "bc" give (1 + 1) + (1 + 2) = 5 data bytes plus 2 tag
              // bytes, 7 in all.
              size += 1 * paths_.Count;
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        /// <summary>
        /// XOR over the tag and each path; identical paths cancel, as in the outer message.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
                 if (hasTag) hash ^= tag_.GetHashCode();
          foreach(object o in paths_){
            hash ^= o.GetHashCode();
          }
          return hash;
        }
        
        public override bool Equals(object obj) {
          directory_pair_type other = obj as directory_pair_type;
          if (other == null) return false;
          if (hasTag != other.hasTag || (hasTag && !tag_.Equals(other.tag_))) return false;
          // Paths must match in count and order; a path is compared with string.Equals.
          if(paths_.Count != other.paths_.Count) return false;
          for (int ix=0; ix < paths_.Count; ix++) {
            if(!paths_[ix].Equals(other.paths_[ix])) return false;
          }
          return true;
        }
        
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("tag", hasTag, tag_, writer);
          PrintField("paths", paths_, writer);
        }
        #region MergeFrom(...)
        public static directory_pair_type ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static directory_pair_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static directory_pair_type ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static directory_pair_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static directory_pair_type ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static directory_pair_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        public static directory_pair_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static directory_pair_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static directory_pair_type ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static directory_pair_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        #endregion
        
        /// <summary>
        /// Freezes the paths list so a built pair cannot change.
        /// </summary>
        private directory_pair_type MakeReadOnly() {
          paths_.MakeReadOnly();
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(directory_pair_type prototype) {
          return new Builder(prototype);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<directory_pair_type, Builder> {
          private bool resultIsReadOnly;
          private directory_pair_type result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          /// <summary>
          /// Starts on the shared empty pair; the first change copies it.
          /// </summary>
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          internal Builder(directory_pair_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          private directory_pair_type PrepareBuilder() {
            if (resultIsReadOnly) {
              directory_pair_type original = result;
              result = new directory_pair_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override directory_pair_type MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          public override Builder Clear() {
            result = DefaultInstance;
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
          
          public override directory_pair_type DefaultInstanceForType {
            get { return global::FrameWork.Data.Launcher.configuration.Types.directory_pair_type.DefaultInstance; }
          }
          
          /// <summary>
          /// Marks result shared; the frozen paths list then makes the returned pair read-only.
          /// </summary>
          public override directory_pair_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is directory_pair_type) {
              return MergeFrom((directory_pair_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Tag overwrites when other sets it; other's paths are appended after the existing ones.
          /// </summary>
          public override Builder MergeFrom(directory_pair_type other) {
            if (other == global::FrameWork.Data.Launcher.configuration.Types.directory_pair_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasTag) {
              Tag = other.Tag;
            }
            if (other.paths_.Count != 0) {
              result.paths_.Add(other.paths_);
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Tag 82 reads the tag string; tag 90 appends paths through ReadStringArray, so paths
          /// from several records accumulate.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_directoryPairTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _directoryPairTypeFieldTags[field_ordinal];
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
                case 82: {
                  result.hasTag = input.ReadString(ref result.tag_);
                  break;
                }
                case 90: {
                  input.ReadStringArray(tag, field_name, result.paths_);
                  break;
                }
              }
            }
            
            return this;
          }
          
          
          public bool HasTag {
            get { return result.hasTag; }
          }
          public string Tag {
            get { return result.Tag; }
            set { SetTag(value); }
          }
          /// <summary>
          /// Null throws; an empty string is allowed and still marks the tag present.
          /// </summary>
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
          
          /// <summary>
          /// Returns the live list of the private copy; PathsCount and GetPaths read result without
          /// forcing a copy.
          /// </summary>
          public pbc::IPopsicleList<string> PathsList {
            get { return PrepareBuilder().paths_; }
          }
          public int PathsCount {
            get { return result.PathsCount; }
          }
          public string GetPaths(int index) {
            return result.GetPaths(index);
          }
          /// <summary>
          /// Replaces an existing path at index; null is rejected before the copy is made.
          /// </summary>
          public Builder SetPaths(int index, string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.paths_[index] = value;
            return this;
          }
          /// <summary>
          /// Appends one path; duplicates are kept.
          /// </summary>
          public Builder AddPaths(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.paths_.Add(value);
            return this;
          }
          /// <summary>
          /// Appends all values in order.
          /// </summary>
          public Builder AddRangePaths(scg::IEnumerable<string> values) {
            PrepareBuilder();
            result.paths_.Add(values);
            return this;
          }
          /// <summary>
          /// Empties only the private copy; a pair already built keeps its paths.
          /// </summary>
          public Builder ClearPaths() {
            PrepareBuilder();
            result.paths_.Clear();
            return this;
          }
        }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
      public sealed partial class defined_constant_type : pb::GeneratedMessageLite<defined_constant_type, defined_constant_type.Builder> {
        /// <summary>
        /// Shared empty constant with empty name and value.
        /// </summary>
        private static readonly defined_constant_type defaultInstance = new defined_constant_type().MakeReadOnly();
        private static readonly string[] _definedConstantTypeFieldNames = new string[] { "name", "value" };
        /// <summary>
        /// name is field 10 (tag 82) and value is field 11 (tag 90), both length-delimited strings;
        /// here the sorted order matches field order.
        /// </summary>
        private static readonly uint[] _definedConstantTypeFieldTags = new uint[] { 82, 90 };
        
        /// <summary>
        /// Same initialization touch as the other message types.
        /// </summary>
        static defined_constant_type() {
          object.ReferenceEquals(global::FrameWork.Data.Launcher.LauncherConfiguration.Descriptor, null);
        }
        
        private defined_constant_type() {
        }
        
        /// <summary>
        /// Both fields are optional strings defaulting to empty.
        /// </summary>
        public const int NameFieldNumber = 10;
        private bool hasName;
        private string name_ = "";
        public const int ValueFieldNumber = 11;
        private bool hasValue;
        private string value_ = "";
        private int memoizedSerializedSize = -1;
        
        public static defined_constant_type DefaultInstance {
          get { return defaultInstance; }
        }
        
        public override defined_constant_type DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        
        protected override defined_constant_type ThisMessage {
          get { return this; }
        }
        public bool HasName {
          get { return hasName; }
        }
        public string Name {
          get { return name_; }
        }
        
        public bool HasValue {
          get { return hasValue; }
        }
        public string Value {
          get { return value_; }
        }
        
        public override bool IsInitialized {
          get {
            return true;
          }
        }
        
        /// <summary>
        /// Writes name then value, each only when set.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          int size = SerializedSize;
          string[] field_names = _definedConstantTypeFieldNames;
          if (hasName) {
            output.WriteString(10, field_names[0], Name);
          }
          if (hasValue) {
            output.WriteString(11, field_names[1], Value);
          }
        }
        
        /// <summary>
        /// Example: name "abc" and value "de" take 1 tag byte, 1 length byte and 3 bytes, then 1 +
        /// 1 + 2, 9 bytes in all.
        /// </summary>
        public override int SerializedSize {
          get {
            int size = memoizedSerializedSize;
            if (size != -1) return size;
            
            size = 0;
            if (hasName) {
              size += pb::CodedOutputStream.ComputeStringSize(10, Name);
            }
            if (hasValue) {
              size += pb::CodedOutputStream.ComputeStringSize(11, Value);
            }
            memoizedSerializedSize = size;
            return size;
          }
        }
        /// <summary>
        /// XOR of the type hash with whichever of name and value are set.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
                 if (hasName) hash ^= name_.GetHashCode();
                if (hasValue) hash ^= value_.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Name and value are compared only where set; two constants with no fields set are equal.
        /// </summary>
        public override bool Equals(object obj) {
          defined_constant_type other = obj as defined_constant_type;
          if (other == null) return false;
          if (hasName != other.hasName || (hasName && !name_.Equals(other.name_))) return false;
          if (hasValue != other.hasValue || (hasValue && !value_.Equals(other.value_))) return false;
          return true;
        }
        
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("name", hasName, name_, writer);
          PrintField("value", hasValue, value_, writer);
        }
        #region MergeFrom(...)
        public static defined_constant_type ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static defined_constant_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static defined_constant_type ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static defined_constant_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static defined_constant_type ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static defined_constant_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        public static defined_constant_type ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static defined_constant_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static defined_constant_type ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static defined_constant_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        #endregion
        
        /// <summary>
        /// Only strings, so nothing to freeze.
        /// </summary>
        private defined_constant_type MakeReadOnly() {
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(defined_constant_type prototype) {
          return new Builder(prototype);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        public sealed partial class Builder : pb::GeneratedBuilderLite<defined_constant_type, Builder> {
          private bool resultIsReadOnly;
          private defined_constant_type result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          /// <summary>
          /// Starts on the shared empty constant; the first change copies it.
          /// </summary>
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          internal Builder(defined_constant_type cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          private defined_constant_type PrepareBuilder() {
            if (resultIsReadOnly) {
              defined_constant_type original = result;
              result = new defined_constant_type();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          protected override defined_constant_type MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          public override Builder Clear() {
            result = DefaultInstance;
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
          
          public override defined_constant_type DefaultInstanceForType {
            get { return global::FrameWork.Data.Launcher.configuration.Types.defined_constant_type.DefaultInstance; }
          }
          
          /// <summary>
          /// Marks result shared so later setter calls copy it rather than change the returned
          /// constant.
          /// </summary>
          public override defined_constant_type BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is defined_constant_type) {
              return MergeFrom((defined_constant_type) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Name and Value overwrite where other sets them; unset ones leave this builder as it
          /// was.
          /// </summary>
          public override Builder MergeFrom(defined_constant_type other) {
            if (other == global::FrameWork.Data.Launcher.configuration.Types.defined_constant_type.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasName) {
              Name = other.Name;
            }
            if (other.HasValue) {
              Value = other.Value;
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Tag 82 reads the name and tag 90 the value; a later record for either overwrites the
          /// earlier one.
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_definedConstantTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _definedConstantTypeFieldTags[field_ordinal];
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
                case 82: {
                  result.hasName = input.ReadString(ref result.name_);
                  break;
                }
                case 90: {
                  result.hasValue = input.ReadString(ref result.value_);
                  break;
                }
              }
            }
            
            return this;
          }
          
          
          public bool HasName {
            get { return result.hasName; }
          }
          public string Name {
            get { return result.Name; }
            set { SetName(value); }
          }
          /// <summary>
          /// Null throws; an empty string is allowed and still marks the name present.
          /// </summary>
          public Builder SetName(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasName = true;
            result.name_ = value;
            return this;
          }
          /// <summary>
          /// Resets to the empty string and clears the flag.
          /// </summary>
          public Builder ClearName() {
            PrepareBuilder();
            result.hasName = false;
            result.name_ = "";
            return this;
          }
          
          public bool HasValue {
            get { return result.hasValue; }
          }
          public string Value {
            get { return result.Value; }
            set { SetValue(value); }
          }
          /// <summary>
          /// Same null rule as SetName; the value is stored as given.
          /// </summary>
          public Builder SetValue(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasValue = true;
            result.value_ = value;
            return this;
          }
          /// <summary>
          /// Resets to the empty string and clears the flag, so the value is no longer written.
          /// </summary>
          public Builder ClearValue() {
            PrepareBuilder();
            result.hasValue = false;
            result.value_ = "";
            return this;
          }
        }
      }
      
    }
    #endregion
    
  }
  
  
  #endregion
  
}

#endregion Designer generated code
