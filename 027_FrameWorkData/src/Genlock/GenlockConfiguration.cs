/*
 * Defines the genlock configuration message with five optional fields: centre frequency, vertical
 * and horizontal position, phase and a reference type enum. Each field has a has-flag that records
 * whether it is present, separately from its value. Parsing starts in the static ParseFrom and
 * ParseDelimitedFrom overloads, which create a Builder, merge the input into it and build the
 * message. The Builder shares an immutable message until its first change, when PrepareBuilder
 * copies it. WriteTo, SerializedSize, Equals, GetHashCode and PrintTo all skip fields whose
 * has-flag is false.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
using System;
namespace FrameWork.Data.Genlock {
  #region Messages

  #region Extensions
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class GenlockConfiguration {
    /// <summary>
    /// Always null, because the field is readonly and the static constructor assigns null. The
    /// configuration message reads it only so that this class's type initializer runs first.
    /// </summary>
    internal static readonly object Descriptor;
    #region Extensions
    /// <summary>
    /// Leaves the registry unchanged.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion Extensions
    static GenlockConfiguration() {
      Descriptor = null;
    }
  }
  #endregion
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class configuration : pb::GeneratedMessageLite<configuration, configuration.Builder> {
    /// <summary>
    /// Shared empty message: every has-flag is false and ReferenceType is disabled. New builders
    /// start from it, and MergeFrom skips it by reference.
    /// </summary>
    private static readonly configuration defaultInstance = new configuration().MakeReadOnly();
    /// <summary>
    /// Must stay in ordinal sort order because MergeFrom binary-searches it by name.
    /// _configurationFieldTags holds the tag for each name at the same index, and WriteTo picks
    /// names by these indexes, so reordering either array breaks both parsing and writing.
    /// </summary>
    private static readonly string[] _configurationFieldNames = { "center_freq", "horizontal_position", "phase", "reference_type", "vertical_position" };
    /// <summary>
    /// Each tag is the field number shifted left three bits plus the wire type. For example,
    /// center_freq is 100*8+1 = 801 (64-bit double), vertical_position is 200*8+1 = 1601, and
    /// reference_type is 500*8+0 = 4000 (varint enum).
    /// </summary>
    private static readonly uint[] _configurationFieldTags = { 801, 2401, 3201, 4000, 1601 };
    public const int CenterFreqFieldNumber = 100;
    private bool hasCenterFreq;
    private double centerFreq_;
    public const int VerticalPositionFieldNumber = 200;
    private bool hasVerticalPosition;
    private double verticalPosition_;
    public const int HorizontalPositionFieldNumber = 300;
    private bool hasHorizontalPosition;
    private double horizontalPosition_;
    public const int PhaseFieldNumber = 400;
    private bool hasPhase;
    private double phase_;
    public const int ReferenceTypeFieldNumber = 500;
    private bool hasReferenceType;
    /// <summary>
    /// Starts at disabled rather than default(reference_type_enum), because the enum has no member
    /// numbered 0. This way an unset field still reads back a declared value.
    /// </summary>
    private global::FrameWork.Data.Genlock.configuration.Types.reference_type_enum referenceType_ = global::FrameWork.Data.Genlock.configuration.Types.reference_type_enum.disabled;
    /// <summary>
    /// A value of -1 means the size has not been computed yet. SerializedSize fills it on first use
    /// and returns the cached value afterwards.
    /// </summary>
    private int memoizedSerializedSize = -1;

    /// <summary>
    /// Only this class creates instances: the default instance, and the fresh copy that
    /// PrepareBuilder makes before an edit.
    /// </summary>
    private configuration() { }

    public static configuration DefaultInstance {
      get { return defaultInstance; }
    }

    public override configuration DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override configuration ThisMessage {
      get { return this; }
    }
    

    public bool HasCenterFreq {
      get { return hasCenterFreq; }
    }
    /// <summary>
    /// Returns 0 when the field is unset. Use HasCenterFreq to tell an unset field from one that
    /// was set to 0; the other double properties behave the same way.
    /// </summary>
    public double CenterFreq {
      get { return centerFreq_; }
    }

    public bool HasVerticalPosition {
      get { return hasVerticalPosition; }
    }
    public double VerticalPosition {
      get { return verticalPosition_; }
    }

    public bool HasHorizontalPosition {
      get { return hasHorizontalPosition; }
    }
    public double HorizontalPosition {
      get { return horizontalPosition_; }
    }

    public bool HasPhase {
      get { return hasPhase; }
    }
    public double Phase {
      get { return phase_; }
    }
    
    public bool HasReferenceType {
      get { return hasReferenceType; }
    }
    /// <summary>
    /// Reads disabled when unset, which is the same value ClearReferenceType restores.
    /// HasReferenceType is therefore the only way to tell the two states apart.
    /// </summary>
    public global::FrameWork.Data.Genlock.configuration.Types.reference_type_enum ReferenceType {
      get { return referenceType_; }
    }

    /// <summary>
    /// No field is required, so this is true for every instance, including the default one.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Writes the present fields in field-number order, 100 through 500. The field_names indexes
    /// point into the sorted name array, so vertical_position uses index 4 even though it is
    /// written second.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _configurationFieldNames;
      if (hasCenterFreq) {
        output.WriteDouble(CenterFreqFieldNumber, field_names[0], CenterFreq);
      }
      if (hasVerticalPosition) {
        output.WriteDouble(VerticalPositionFieldNumber, field_names[4], VerticalPosition);
      }
      if (hasHorizontalPosition) {
        output.WriteDouble(HorizontalPositionFieldNumber, field_names[1], HorizontalPosition);
      }
      if (hasPhase) {
        output.WriteDouble(PhaseFieldNumber, field_names[2], Phase);
      }
      if (hasReferenceType) {
        output.WriteEnum(ReferenceTypeFieldNumber, field_names[3], (int) ReferenceType, ReferenceType);
      }
    }

    /// <summary>
    /// Each present double adds its tag size plus 8 bytes, and the enum adds its tag plus a varint.
    /// Example: with only center_freq set, tag 801 takes 2 varint bytes, plus 8, giving 10. With
    /// only reference_type = disabled, tag 4000 takes 2 bytes and the value 3 takes 1, giving 3.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasCenterFreq) {
          size += pb::CodedOutputStream.ComputeDoubleSize(CenterFreqFieldNumber, CenterFreq);
        }
        if (hasVerticalPosition) {
          size += pb::CodedOutputStream.ComputeDoubleSize(VerticalPositionFieldNumber, VerticalPosition);
        }
        if (hasHorizontalPosition) {
          size += pb::CodedOutputStream.ComputeDoubleSize(HorizontalPositionFieldNumber, HorizontalPosition);
        }
        if (hasPhase) {
          size += pb::CodedOutputStream.ComputeDoubleSize(PhaseFieldNumber, Phase);
        }
        if (hasReferenceType) {
          size += pb::CodedOutputStream.ComputeEnumSize(ReferenceTypeFieldNumber, (int) ReferenceType);
        }
        // Nothing in this class resets the cache, so the value stays fixed once it has been
        // computed.
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    /// <summary>
    /// Starts from the type's hash and XORs in only the present fields. This matches Equals, which
    /// ignores the values of absent fields, so equal messages produce equal hashes.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasCenterFreq) hash ^= centerFreq_.GetHashCode();
      if (hasVerticalPosition) hash ^= verticalPosition_.GetHashCode();
      if (hasHorizontalPosition) hash ^= horizontalPosition_.GetHashCode();
      if (hasPhase) hash ^= phase_.GetHashCode();
      if (hasReferenceType) hash ^= referenceType_.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Two messages are equal only if every field has the same presence and, when present, the same
    /// value. A field set to 0 therefore differs from an unset one. double.Equals treats NaN as
    /// equal to NaN, so NaN fields still compare equal.
    /// </summary>
    public override bool Equals(object obj) {
      configuration other = obj as configuration;
      if (other == null) return false;
      if (hasCenterFreq != other.hasCenterFreq || (hasCenterFreq && !centerFreq_.Equals(other.centerFreq_))) return false;
      if (hasVerticalPosition != other.hasVerticalPosition || (hasVerticalPosition && !verticalPosition_.Equals(other.verticalPosition_))) return false;
      if (hasHorizontalPosition != other.hasHorizontalPosition || (hasHorizontalPosition && !horizontalPosition_.Equals(other.horizontalPosition_))) return false;
      if (hasPhase != other.hasPhase || (hasPhase && !phase_.Equals(other.phase_))) return false;
      if (hasReferenceType != other.hasReferenceType || (hasReferenceType && !referenceType_.Equals(other.referenceType_))) return false;
      return true;
    }
    
    /// <summary>
    /// Prints the fields under their lowercase wire names, in field-number order, passing each
    /// field's has-flag to PrintField along with its value.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("center_freq", hasCenterFreq, centerFreq_, writer);
      PrintField("vertical_position", hasVerticalPosition, verticalPosition_, writer);
      PrintField("horizontal_position", hasHorizontalPosition, horizontalPosition_, writer);
      PrintField("phase", hasPhase, phase_, writer);
      PrintField("reference_type", hasReferenceType, referenceType_, writer);
    }
    
    /// <summary>
    /// Every ParseFrom overload follows the same path: a fresh Builder merges the input, then
    /// BuildParsed returns the message. The overloads that take an ExtensionRegistry pass it on to
    /// MergeFrom, where unknown fields are handed to ParseUnknownField.
    /// </summary>
    public static configuration ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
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
    /// Reads a varint length prefix first, then parses only that many bytes. This lets several
    /// messages be read one after another from the same stream.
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
    /// <summary>
    /// Returns the same instance and freezes nothing. Read-only status exists only in the Builder's
    /// resultIsReadOnly flag.
    /// </summary>
    private configuration MakeReadOnly() {
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// The new Builder shares this message until its first change, so ToBuilder does not copy
    /// anything up front.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(configuration prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilderLite<configuration, Builder> {
      /// <summary>
      /// True while result may be shared: the default instance, a prototype, or a message already
      /// built. Any change must copy result first.
      /// </summary>
      private bool resultIsReadOnly;
      private configuration result;

      

      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(configuration cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      /// <summary>
      /// Copy-on-write step. On the first change after construction, Clear or a build, it replaces
      /// result with a new mutable message and copies the old values in with MergeFrom. When the
      /// original is the default instance, MergeFrom returns immediately and the new message stays
      /// empty.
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

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override configuration MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Drops all values by sharing the default instance again. A result that was already built is
      /// not modified.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      /// <summary>
      /// A read-only result can be shared by both builders. A mutable one is copied into a fresh
      /// Builder, so later changes in either builder do not leak into the other.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override configuration DefaultInstanceForType {
        get { return global::FrameWork.Data.Genlock.configuration.DefaultInstance; }
      }
      
      /// <summary>
      /// Returns result and marks it read-only. The next setter on this builder then copies first,
      /// so the returned message keeps its values.
      /// </summary>
      public override configuration BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      
      
      /// <summary>
      /// Message types other than configuration fall through to the base class merge.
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
      /// Copies only the fields that are present in other, overwriting the current values; fields
      /// other lacks keep what they had. The default instance has no fields set, so it is skipped
      /// by reference.
      /// </summary>
      public override Builder MergeFrom(configuration other) {
        if (other == global::FrameWork.Data.Genlock.configuration.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasCenterFreq) {
          CenterFreq = other.CenterFreq;
        }
        if (other.HasVerticalPosition) {
          VerticalPosition = other.VerticalPosition;
        }
        if (other.HasHorizontalPosition) {
          HorizontalPosition = other.HorizontalPosition;
        }
        if (other.HasPhase) {
          Phase = other.Phase;
        }
        if (other.HasReferenceType) {
          ReferenceType = other.ReferenceType;
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads tags until the input ends or an end-group tag appears. An end-group tag returns
      /// early so that an enclosing group parse can continue.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // A tag of 0 together with a field name means the input identified the field by name.
          // The name is mapped to its tag through the two parallel arrays, and names that are not
          // found go to ParseUnknownField.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_configurationFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _configurationFieldTags[field_ordinal];
            else {
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            // A zero tag with no name is not valid and aborts the parse.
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
            // Tags are matched whole, including the wire type: 801 is field 100 sent as 64-bit.
            // The same field number sent with another wire type falls to the default case and is
            // treated as unknown.
            case 801: {
              result.hasCenterFreq = input.ReadDouble(ref result.centerFreq_);
              break;
            }
            case 1601: {
              result.hasVerticalPosition = input.ReadDouble(ref result.verticalPosition_);
              break;
            }
            case 2401: {
              result.hasHorizontalPosition = input.ReadDouble(ref result.horizontalPosition_);
              break;
            }
            case 3201: {
              result.hasPhase = input.ReadDouble(ref result.phase_);
              break;
            }
            // ReadEnum returns false when the number is not an enum member. In that case
            // hasReferenceType is left unchanged and the raw number in unknown is dropped.
            case 4000: {
              object unknown;
              if(input.ReadEnum(ref result.referenceType_, out unknown)) {
                result.hasReferenceType = true;
              }
              break;
            }
          }
        }
        return this;
      }

      

      public bool HasCenterFreq {
        get { return result.hasCenterFreq; }
      }
      public double CenterFreq {
        get { return result.CenterFreq; }
        set { SetCenterFreq(value); }
      }
      /// <summary>
      /// Every setter runs PrepareBuilder first, so a message that is shared or already built is
      /// not modified.
      /// </summary>
      public Builder SetCenterFreq(double value) {
        PrepareBuilder();
        result.hasCenterFreq = true;
        result.centerFreq_ = value;
        return this;
      }
      /// <summary>
      /// Resets the value to 0 as well as clearing the flag, so a cleared field reads the same as
      /// one that was never set.
      /// </summary>
      public Builder ClearCenterFreq() {
        PrepareBuilder();
        result.hasCenterFreq = false;
        result.centerFreq_ = 0D;
        return this;
      }
      
      public bool HasVerticalPosition {
        get { return result.hasVerticalPosition; }
      }
      public double VerticalPosition {
        get { return result.VerticalPosition; }
        set { SetVerticalPosition(value); }
      }
      public Builder SetVerticalPosition(double value) {
        PrepareBuilder();
        result.hasVerticalPosition = true;
        result.verticalPosition_ = value;
        return this;
      }
      public Builder ClearVerticalPosition() {
        PrepareBuilder();
        result.hasVerticalPosition = false;
        result.verticalPosition_ = 0D;
        return this;
      }
      
      public bool HasHorizontalPosition {
        get { return result.hasHorizontalPosition; }
      }
      public double HorizontalPosition {
        get { return result.HorizontalPosition; }
        set { SetHorizontalPosition(value); }
      }
      public Builder SetHorizontalPosition(double value) {
        PrepareBuilder();
        result.hasHorizontalPosition = true;
        result.horizontalPosition_ = value;
        return this;
      }
      public Builder ClearHorizontalPosition() {
        PrepareBuilder();
        result.hasHorizontalPosition = false;
        result.horizontalPosition_ = 0D;
        return this;
      }
      
      public bool HasPhase {
        get { return result.hasPhase; }
      }
      public double Phase {
        get { return result.Phase; }
        set { SetPhase(value); }
      }
      public Builder SetPhase(double value) {
        PrepareBuilder();
        result.hasPhase = true;
        result.phase_ = value;
        return this;
      }
      public Builder ClearPhase() {
        PrepareBuilder();
        result.hasPhase = false;
        result.phase_ = 0D;
        return this;
      }
      
      public bool HasReferenceType {
        get { return result.hasReferenceType; }
      }
      public global::FrameWork.Data.Genlock.configuration.Types.reference_type_enum ReferenceType {
        get { return result.ReferenceType; }
        set { SetReferenceType(value); }
      }
      public Builder SetReferenceType(global::FrameWork.Data.Genlock.configuration.Types.reference_type_enum value) {
        PrepareBuilder();
        result.hasReferenceType = true;
        result.referenceType_ = value;
        return this;
      }
      /// <summary>
      /// Restores disabled, the same value an unset field reads.
      /// </summary>
      public Builder ClearReferenceType() {
        PrepareBuilder();
        result.hasReferenceType = false;
        result.referenceType_ = global::FrameWork.Data.Genlock.configuration.Types.reference_type_enum.disabled;
        return this;
      }
    }
    /// <summary>
    /// Reading GenlockConfiguration.Descriptor forces that class's static constructor to run before
    /// this type is used. The result of the comparison is discarded.
    /// </summary>
    static configuration() {
      object.ReferenceEquals(global::FrameWork.Data.Genlock.GenlockConfiguration.Descriptor, null);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      /// <summary>
      /// Numbers start at 1, and the enum is written as its int value, so 1, 2 or 3 appears on the
      /// wire.
      /// </summary>
      public enum reference_type_enum {
        sd = 1,
        hd = 2,
        disabled = 3,
      }
      
    }
  }
  #endregion
}

#endregion Designer generated code
