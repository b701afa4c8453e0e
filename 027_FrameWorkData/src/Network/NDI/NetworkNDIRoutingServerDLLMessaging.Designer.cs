#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.Network.NDI {
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public sealed class video_format_type : pb::GeneratedMessageLite<video_format_type, video_format_type.Builder> {
    private video_format_type() { }
    private static readonly video_format_type defaultInstance = new video_format_type().MakeReadOnly();
    private static readonly string[] _videoFormatTypeFieldNames = new string[] { "fr_den", "fr_num", "on_air", "xres", "yres" };
    private static readonly uint[] _videoFormatTypeFieldTags = new uint[] { 16, 8, 40, 24, 32 };
    
    public static video_format_type DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override video_format_type DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override video_format_type ThisMessage {
      get { return this; }
    }
    
    public const int FrNumFieldNumber = 1;
    private bool hasFrNum;
    private int frNum_;
    public bool HasFrNum {
      get { return hasFrNum; }
    }
    public int FrNum {
      get { return frNum_; }
    }
    
    public const int FrDenFieldNumber = 2;
    private bool hasFrDen;
    private int frDen_;
    public bool HasFrDen {
      get { return hasFrDen; }
    }
    public int FrDen {
      get { return frDen_; }
    }
    
    public const int XresFieldNumber = 3;
    private bool hasXres;
    private int xres_;
    public bool HasXres {
      get { return hasXres; }
    }
    public int Xres {
      get { return xres_; }
    }
    
    public const int YresFieldNumber = 4;
    private bool hasYres;
    private int yres_;
    public bool HasYres {
      get { return hasYres; }
    }
    public int Yres {
      get { return yres_; }
    }
    
    public const int OnAirFieldNumber = 5;
    private bool hasOnAir;
    private bool onAir_;
    public bool HasOnAir {
      get { return hasOnAir; }
    }
    public bool OnAir {
      get { return onAir_; }
    }
    
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _videoFormatTypeFieldNames;
      if (hasFrNum) {
        output.WriteInt32(1, field_names[1], FrNum);
      }
      if (hasFrDen) {
        output.WriteInt32(2, field_names[0], FrDen);
      }
      if (hasXres) {
        output.WriteInt32(3, field_names[3], Xres);
      }
      if (hasYres) {
        output.WriteInt32(4, field_names[4], Yres);
      }
      if (hasOnAir) {
        output.WriteBool(5, field_names[2], OnAir);
      }
    }
    
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        if (hasFrNum) {
          size += pb::CodedOutputStream.ComputeInt32Size(1, FrNum);
        }
        if (hasFrDen) {
          size += pb::CodedOutputStream.ComputeInt32Size(2, FrDen);
        }
        if (hasXres) {
          size += pb::CodedOutputStream.ComputeInt32Size(3, Xres);
        }
        if (hasYres) {
          size += pb::CodedOutputStream.ComputeInt32Size(4, Yres);
        }
        if (hasOnAir) {
          size += pb::CodedOutputStream.ComputeBoolSize(5, OnAir);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasFrNum) hash ^= frNum_.GetHashCode();
      if (hasFrDen) hash ^= frDen_.GetHashCode();
      if (hasXres) hash ^= xres_.GetHashCode();
      if (hasYres) hash ^= yres_.GetHashCode();
      if (hasOnAir) hash ^= onAir_.GetHashCode();
      return hash;
    }
    
    public override bool Equals(object obj) {
      video_format_type other = obj as video_format_type;
      if (other == null) return false;
      if (hasFrNum != other.hasFrNum || (hasFrNum && !frNum_.Equals(other.frNum_))) return false;
      if (hasFrDen != other.hasFrDen || (hasFrDen && !frDen_.Equals(other.frDen_))) return false;
      if (hasXres != other.hasXres || (hasXres && !xres_.Equals(other.xres_))) return false;
      if (hasYres != other.hasYres || (hasYres && !yres_.Equals(other.yres_))) return false;
      if (hasOnAir != other.hasOnAir || (hasOnAir && !onAir_.Equals(other.onAir_))) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("fr_num", hasFrNum, frNum_, writer);
      PrintField("fr_den", hasFrDen, frDen_, writer);
      PrintField("xres", hasXres, xres_, writer);
      PrintField("yres", hasYres, yres_, writer);
      PrintField("on_air", hasOnAir, onAir_, writer);
    }

    public static video_format_type ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static video_format_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static video_format_type ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static video_format_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static video_format_type ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static video_format_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static video_format_type ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static video_format_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static video_format_type ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static video_format_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    private video_format_type MakeReadOnly() {
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(video_format_type prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<video_format_type, Builder> {
      private bool resultIsReadOnly;
      private video_format_type result;

      protected override Builder ThisBuilder {
        get { return this; }
      }

      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      
      internal Builder(video_format_type cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      private video_format_type PrepareBuilder() {
        if (resultIsReadOnly) {
          video_format_type original = result;
          result = new video_format_type();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override video_format_type MessageBeingBuilt {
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

      public override video_format_type DefaultInstanceForType {
        get { return global::FrameWork.Data.Network.NDI.video_format_type.DefaultInstance; }
      }
      
      public override video_format_type BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is video_format_type) {
          return MergeFrom((video_format_type) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(video_format_type other) {
        if (other == global::FrameWork.Data.Network.NDI.video_format_type.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasFrNum) {
          FrNum = other.FrNum;
        }
        if (other.HasFrDen) {
          FrDen = other.FrDen;
        }
        if (other.HasXres) {
          Xres = other.Xres;
        }
        if (other.HasYres) {
          Yres = other.Yres;
        }
        if (other.HasOnAir) {
          OnAir = other.OnAir;
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_videoFormatTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _videoFormatTypeFieldTags[field_ordinal];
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
            case 8: {
              result.hasFrNum = input.ReadInt32(ref result.frNum_);
              break;
            }
            case 16: {
              result.hasFrDen = input.ReadInt32(ref result.frDen_);
              break;
            }
            case 24: {
              result.hasXres = input.ReadInt32(ref result.xres_);
              break;
            }
            case 32: {
              result.hasYres = input.ReadInt32(ref result.yres_);
              break;
            }
            case 40: {
              result.hasOnAir = input.ReadBool(ref result.onAir_);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      public bool HasFrNum {
        get { return result.hasFrNum; }
      }
      public int FrNum {
        get { return result.FrNum; }
        set { SetFrNum(value); }
      }
      public Builder SetFrNum(int value) {
        PrepareBuilder();
        result.hasFrNum = true;
        result.frNum_ = value;
        return this;
      }
      public Builder ClearFrNum() {
        PrepareBuilder();
        result.hasFrNum = false;
        result.frNum_ = 0;
        return this;
      }
      
      public bool HasFrDen {
        get { return result.hasFrDen; }
      }
      public int FrDen {
        get { return result.FrDen; }
        set { SetFrDen(value); }
      }
      public Builder SetFrDen(int value) {
        PrepareBuilder();
        result.hasFrDen = true;
        result.frDen_ = value;
        return this;
      }
      public Builder ClearFrDen() {
        PrepareBuilder();
        result.hasFrDen = false;
        result.frDen_ = 0;
        return this;
      }
      
      public bool HasXres {
        get { return result.hasXres; }
      }
      public int Xres {
        get { return result.Xres; }
        set { SetXres(value); }
      }
      public Builder SetXres(int value) {
        PrepareBuilder();
        result.hasXres = true;
        result.xres_ = value;
        return this;
      }
      public Builder ClearXres() {
        PrepareBuilder();
        result.hasXres = false;
        result.xres_ = 0;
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
      public Builder ClearYres() {
        PrepareBuilder();
        result.hasYres = false;
        result.yres_ = 0;
        return this;
      }
      
      public bool HasOnAir {
        get { return result.hasOnAir; }
      }
      public bool OnAir {
        get { return result.OnAir; }
        set { SetOnAir(value); }
      }
      public Builder SetOnAir(bool value) {
        PrepareBuilder();
        result.hasOnAir = true;
        result.onAir_ = value;
        return this;
      }
      public Builder ClearOnAir() {
        PrepareBuilder();
        result.hasOnAir = false;
        result.onAir_ = false;
        return this;
      }
    }
    static video_format_type() {
      object.ReferenceEquals(global::FrameWork.Data.Network.NDI.NetworkNDIRoutingServer.Descriptor, null);
    }
  }
  
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public sealed class audio_format_type : pb::GeneratedMessageLite<audio_format_type, audio_format_type.Builder> {
    private audio_format_type() { }
    private static readonly audio_format_type defaultInstance = new audio_format_type().MakeReadOnly();
    private static readonly string[] _audioFormatTypeFieldNames = new string[] { "num_ch", "rate" };
    private static readonly uint[] _audioFormatTypeFieldTags = new uint[] { 56, 48 };
    
    public static audio_format_type DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override audio_format_type DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override audio_format_type ThisMessage {
      get { return this; }
    }
    
    public const int RateFieldNumber = 6;
    private bool hasRate;
    private int rate_;
    public bool HasRate {
      get { return hasRate; }
    }
    public int Rate {
      get { return rate_; }
    }
    
    public const int NumChFieldNumber = 7;
    private bool hasNumCh;
    private int numCh_;
    public bool HasNumCh {
      get { return hasNumCh; }
    }
    public int NumCh {
      get { return numCh_; }
    }
    
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _audioFormatTypeFieldNames;
      if (hasRate) {
        output.WriteInt32(6, field_names[1], Rate);
      }
      if (hasNumCh) {
        output.WriteInt32(7, field_names[0], NumCh);
      }
    }
    
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        if (hasRate) {
          size += pb::CodedOutputStream.ComputeInt32Size(6, Rate);
        }
        if (hasNumCh) {
          size += pb::CodedOutputStream.ComputeInt32Size(7, NumCh);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasRate) hash ^= rate_.GetHashCode();
      if (hasNumCh) hash ^= numCh_.GetHashCode();
      return hash;
    }
    
    public override bool Equals(object obj) {
      audio_format_type other = obj as audio_format_type;
      if (other == null) return false;
      if (hasRate != other.hasRate || (hasRate && !rate_.Equals(other.rate_))) return false;
      if (hasNumCh != other.hasNumCh || (hasNumCh && !numCh_.Equals(other.numCh_))) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("rate", hasRate, rate_, writer);
      PrintField("num_ch", hasNumCh, numCh_, writer);
    }

    public static audio_format_type ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static audio_format_type ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static audio_format_type ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static audio_format_type ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static audio_format_type ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static audio_format_type ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static audio_format_type ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static audio_format_type ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static audio_format_type ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static audio_format_type ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    private audio_format_type MakeReadOnly() {
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(audio_format_type prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<audio_format_type, Builder> {
      private bool resultIsReadOnly;
      private audio_format_type result;

      protected override Builder ThisBuilder {
        get { return this; }
      }

      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      
      internal Builder(audio_format_type cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      private audio_format_type PrepareBuilder() {
        if (resultIsReadOnly) {
          audio_format_type original = result;
          result = new audio_format_type();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override audio_format_type MessageBeingBuilt {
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

      public override audio_format_type DefaultInstanceForType {
        get { return global::FrameWork.Data.Network.NDI.audio_format_type.DefaultInstance; }
      }
      
      public override audio_format_type BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is audio_format_type) {
          return MergeFrom((audio_format_type) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(audio_format_type other) {
        if (other == global::FrameWork.Data.Network.NDI.audio_format_type.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasRate) {
          Rate = other.Rate;
        }
        if (other.HasNumCh) {
          NumCh = other.NumCh;
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_audioFormatTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _audioFormatTypeFieldTags[field_ordinal];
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
            case 48: {
              result.hasRate = input.ReadInt32(ref result.rate_);
              break;
            }
            case 56: {
              result.hasNumCh = input.ReadInt32(ref result.numCh_);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      public bool HasRate {
        get { return result.hasRate; }
      }
      public int Rate {
        get { return result.Rate; }
        set { SetRate(value); }
      }
      public Builder SetRate(int value) {
        PrepareBuilder();
        result.hasRate = true;
        result.rate_ = value;
        return this;
      }
      public Builder ClearRate() {
        PrepareBuilder();
        result.hasRate = false;
        result.rate_ = 0;
        return this;
      }
      
      public bool HasNumCh {
        get { return result.hasNumCh; }
      }
      public int NumCh {
        get { return result.NumCh; }
        set { SetNumCh(value); }
      }
      public Builder SetNumCh(int value) {
        PrepareBuilder();
        result.hasNumCh = true;
        result.numCh_ = value;
        return this;
      }
      public Builder ClearNumCh() {
        PrepareBuilder();
        result.hasNumCh = false;
        result.numCh_ = 0;
        return this;
      }
    }
    static audio_format_type() {
      object.ReferenceEquals(global::FrameWork.Data.Network.NDI.NetworkNDIRoutingServer.Descriptor, null);
    }
  }
  
  #endregion
  
}
#endregion Designer generated code
