/*
 * Defines a protocol buffer message holding a repeated list of video settings entries (field 10),
 * plus a static holder class that the message reads on first use. A built message does not change:
 * static ParseFrom overloads push input into a fresh Builder and freeze the result, and
 * SerializedSize and WriteTo produce the wire form. The nested Builder is copy-on-write. It shares
 * a frozen instance until the first change, then copies it into a private mutable instance, which
 * BuildPartial freezes again and hands out.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.VFW.Render.Settings {
  #region Extension registration
  /// <summary>
  /// Static holder whose Descriptor is set to null; output_configuration reads that field in its
  /// static constructor only so this class initializes first.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class VFWRenderSettings {
    internal static readonly object Descriptor;
    #region Extensions
    /// <summary>
    /// The body is empty, so calling this adds nothing to the registry.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    static VFWRenderSettings() {
      Descriptor = null;
    }
  }
  #endregion
  #region Messages
  /// <summary>
  /// Message with one repeated field, outputs (field 10), whose elements are themselves messages
  /// written as length-delimited entries.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class output_configuration : pb::GeneratedMessageLite<output_configuration, output_configuration.Builder> {
    /// <summary>
    /// Shared frozen empty message; new builders start from it, and MergeFrom treats a reference to
    /// it as having nothing to merge.
    /// </summary>
    private static readonly output_configuration defaultInstance = new output_configuration().MakeReadOnly();
    /// <summary>
    /// Field names for name-based lookup in MergeFrom, kept in ordinal sort order because they are
    /// binary-searched; index i matches the tag at index i of the next array.
    /// </summary>
    private static readonly string[] _outputConfigurationFieldNames = new string[] { "outputs" };
    /// <summary>
    /// 82 is the wire tag for field 10 with wire type 2 (length-delimited): (10 &lt;&lt; 3) | 2 =
    /// 82.
    /// </summary>
    private static readonly uint[] _outputConfigurationFieldTags = new uint[] { 82 };
    #region Constructors and property delegates
    private output_configuration() { }
    
    public static output_configuration DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override output_configuration DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override output_configuration ThisMessage {
      get { return this; }
    }
    
    public const int OutputsFieldNumber = 10;
    /// <summary>
    /// Backing list, changed only while a builder owns this instance; MakeReadOnly freezes it when
    /// the message is built.
    /// </summary>
    private pbc::PopsicleList<global::FrameWork.Data.Launcher.configuration.Types.video_settings_type> outputs_ = new pbc::PopsicleList<global::FrameWork.Data.Launcher.configuration.Types.video_settings_type>();
    /// <summary>
    /// Returns the backing list itself rather than a wrapped view, so on a built message callers
    /// get the frozen list.
    /// </summary>
    public scg::IList<global::FrameWork.Data.Launcher.configuration.Types.video_settings_type> OutputsList {
      get { return outputs_; }
    }
    public int OutputsCount {
      get { return outputs_.Count; }
    }
    public global::FrameWork.Data.Launcher.configuration.Types.video_settings_type GetOutputs(int index) {
      return outputs_[index];
    }
    #endregion
    
    /// <summary>
    /// There are no required fields, so every instance counts as initialized.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Writes each element as its own tagged, length-delimited entry under field 10; an empty list
    /// writes nothing.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _outputConfigurationFieldNames;
      if (outputs_.Count > 0) {
        output.WriteMessageArray(10, field_names[0], outputs_);
      }
    }
    
    /// <summary>
    /// -1 marks the size as not yet computed; any real size is zero or more.
    /// </summary>
    private int memoizedSerializedSize = -1;
    /// <summary>
    /// Sums the tagged size of every element and caches it, so later calls skip the walk; an empty
    /// list gives 0.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        foreach (global::FrameWork.Data.Launcher.configuration.Types.video_settings_type element in OutputsList) {
          // ComputeMessageSize counts the tag, the length prefix and the element's own serialized
          // size.
          size += pb::CodedOutputStream.ComputeMessageSize(10, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    /// <summary>
    /// XORs the type hash with each element hash, so equal messages hash alike; element order does
    /// not change the result, and two equal elements cancel each other.
    /// </summary>
    public override int GetHashCode() {
        int hash = GetType().GetHashCode();
        foreach (global::FrameWork.Data.Launcher.configuration.Types.video_settings_type i in outputs_)
          hash ^= i.GetHashCode();
        return hash;
    }
    
    /// <summary>
    /// Equal only to another output_configuration with the same element count and the same elements
    /// at each position.
    /// </summary>
    public override bool Equals(object obj) {
      output_configuration other = obj as output_configuration;
      if (other == null) return false;
      if (outputs_.Count != other.outputs_.Count) return false;
      for (int ix=0; ix < outputs_.Count; ix++) {
        if (!outputs_[ix].Equals(other.outputs_[ix])) return false;
      }
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("outputs", outputs_, writer);
    }
    
    /// <summary>
    /// Each ParseFrom overload feeds its input into a new Builder and returns the frozen result
    /// through BuildParsed.
    /// </summary>
    public static output_configuration ParseFrom(pb::ByteString data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static output_configuration ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static output_configuration ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static output_configuration ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static output_configuration ParseFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static output_configuration ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Reads a length prefix first and then only that many bytes, so several messages can follow
    /// one another in a stream.
    /// </summary>
    public static output_configuration ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static output_configuration ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static output_configuration ParseFrom(pb::ICodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static output_configuration ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Freezes the list in place and returns the same instance; used for the default instance and
    /// by BuildPartial.
    /// </summary>
    private output_configuration MakeReadOnly() {
      outputs_.MakeReadOnly();
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// The new builder shares this instance read-only and copies it only on the first change.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(output_configuration prototype) {
      return new Builder(prototype);
    }
    
    /// <summary>
    /// Copy-on-write builder: result is either a shared frozen message (resultIsReadOnly true) or a
    /// private mutable one that only this builder alters.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<output_configuration, Builder> {
      private bool resultIsReadOnly;
      private output_configuration result;
      protected override Builder ThisBuilder {
        get { return this; }
      }    
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(output_configuration cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// Called before every change. When result is shared, it is swapped for a new empty message
      /// and the old contents are merged in, so frozen messages handed out earlier never change.
      /// resultIsReadOnly is cleared before the merge because MergeFrom calls PrepareBuilder again,
      /// and that nested call must return the new instance instead of copying again.
      /// </summary>
      private output_configuration PrepareBuilder() {
        if (resultIsReadOnly) {
          output_configuration original = result;
          result = new output_configuration();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override output_configuration MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Points back at the shared default without touching the old instance, which may already
      /// have been handed out.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A shared result can be shared by the clone as well; a private one is copied by merging, so
      /// the two builders never alter the same instance.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override output_configuration DefaultInstanceForType {
        get { return global::FrameWork.Data.VFW.Render.Settings.output_configuration.DefaultInstance; }
      }
      
      /// <summary>
      /// Freezes the private result and marks it shared, so the next change here makes a fresh copy
      /// instead of altering the returned message; calling it twice with no change in between
      /// returns the same instance.
      /// </summary>
      public override output_configuration BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      
      /// <summary>
      /// Uses the typed overload when other is an output_configuration; any other message type goes
      /// to the base class.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is output_configuration) {
          return MergeFrom((output_configuration) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Appends other's elements after the existing ones rather than replacing them: merging two
      /// messages with 2 outputs each leaves 4.
      /// </summary>
      public override Builder MergeFrom(output_configuration other) {
        // Reference comparison with the shared empty instance, which has nothing to merge, so no
        // copy is made.
        if (other == global::FrameWork.Data.VFW.Render.Settings.output_configuration.DefaultInstance) return this;
        PrepareBuilder();
        if (other.outputs_.Count != 0) {
          result.outputs_.Add(other.outputs_);
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads tags until ReadTag reports the end of input, appending each field 10 entry to the
      /// current list, so parsing into a non-empty builder adds to what it already holds.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // A zero tag paired with a name comes from readers that identify fields by name; the
          // name is mapped to its wire tag through the sorted name array, and an unknown name is
          // passed to ParseUnknownField and skipped.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_outputConfigurationFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _outputConfigurationFieldTags[field_ordinal];
            else {
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              // A zero tag with no name is not a valid field.
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag ends this message when it is read as a group inside another
              // message; other unrecognised tags go to ParseUnknownField.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            // Each tag 82 entry is parsed against the element type's default instance and appended
            // to result.outputs_.
            case 82: {
              input.ReadMessageArray(tag, field_name, result.outputs_, global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      #region Properties
      /// <summary>
      /// Forces a private copy first, so callers can edit the returned list directly and the edits
      /// land in this builder's result.
      /// </summary>
      public pbc::IPopsicleList<global::FrameWork.Data.Launcher.configuration.Types.video_settings_type> OutputsList {
        get { return PrepareBuilder().outputs_; }
      }
      /// <summary>
      /// Reads from result without copying, whether it is shared or not.
      /// </summary>
      public int OutputsCount {
        get { return result.OutputsCount; }
      }
      public global::FrameWork.Data.Launcher.configuration.Types.video_settings_type GetOutputs(int index) {
        return result.GetOutputs(index);
      }
      /// <summary>
      /// Replaces an existing position, so the index must already be inside the list; a null value
      /// throws before any copy is made.
      /// </summary>
      public Builder SetOutputs(int index, global::FrameWork.Data.Launcher.configuration.Types.video_settings_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.outputs_[index] = value;
        return this;
      }
      /// <summary>
      /// Builds the given builder at once, so later changes to that builder do not reach this list.
      /// </summary>
      public Builder SetOutputs(int index, global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.outputs_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddOutputs(global::FrameWork.Data.Launcher.configuration.Types.video_settings_type value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.outputs_.Add(value);
        return this;
      }
      public Builder AddOutputs(global::FrameWork.Data.Launcher.configuration.Types.video_settings_type.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.outputs_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Adds every element of values to the end of the list.
      /// </summary>
      public Builder AddRangeOutputs(scg::IEnumerable<global::FrameWork.Data.Launcher.configuration.Types.video_settings_type> values) {
        PrepareBuilder();
        result.outputs_.Add(values);
        return this;
      }
      public Builder ClearOutputs() {
        PrepareBuilder();
        result.outputs_.Clear();
        return this;
      }
      #endregion
      
    }
    
    /// <summary>
    /// Reading the static Descriptor field makes VFWRenderSettings initialize before this type is
    /// used; the comparison result is discarded.
    /// </summary>
    static output_configuration() {
      object.ReferenceEquals(global::FrameWork.Data.VFW.Render.Settings.VFWRenderSettings.Descriptor, null);
    }
  }
  
  #endregion
  
}

#endregion Designer generated code
