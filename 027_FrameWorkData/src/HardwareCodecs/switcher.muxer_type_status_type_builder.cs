/*
 * Holds the codec status enum and the Builder for a muxer's status_type message, nested under
 * switcher record settings output. The Builder reads three fields from a coded input stream: a
 * frame count, a codec status and an error string. For each field it offers a has-check, a
 * property, a setter and a clear. Each setter and clear calls PrepareBuilder before writing to
 * result. Parsed enum values that fall outside e_codec_status are not stored.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
using System;
namespace FrameWork.Data.HardwareCodecs {

  #region Messages
  public sealed partial class switcher : pb::GeneratedMessageLite<switcher, switcher.Builder> {
    #region Nested types
    public static partial class Types {
    public sealed partial class record : pb::GeneratedMessageLite<record, record.Builder> {
        #region Nested types
    public static partial class Types {
    public sealed partial class settings : pb::GeneratedMessageLite<settings, settings.Builder> {
        #region Nested types
    public static partial class Types {
    public sealed partial class output_type : pb::GeneratedMessageLite<output_type, output_type.Builder> {
        #region Nested types
    public static partial class Types {
    public sealed partial class muxer_type : pb::GeneratedMessageLite<muxer_type, muxer_type.Builder> {
        #region Nested types
    public static partial class Types {
    public sealed partial class status_type : pb::GeneratedMessageLite<status_type, status_type.Builder> {
            #region Nested types
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static class Types {
              /// <summary>
              /// Values travel as varints 110, 120 and 130. The aliases below share those numbers,
              /// so ACTIVE, E_CODEC_STATUS_START and codec_status_open are one value and compare
              /// equal. Enum.ToString on such a value may return any of the names that share it.
              /// </summary>
              public enum e_codec_status {
                codec_status_open = 110,
                codec_status_error = 120,
                codec_status_closed = 130,
                // The names the streaming part uses: a muxer is active while its codec is open.
                ACTIVE = codec_status_open,
                /// <summary>
                /// No alias is given for codec_status_error.
                /// </summary>
                INACTIVE = codec_status_closed,
                // The name the GPU recorder uses: recording while the codec is open.
                E_CODEC_STATUS_START = codec_status_open,
              }
            }
            
            #endregion

        public sealed partial class Builder : pb::GeneratedBuilderLite<status_type, status_type.Builder> {

              /// <summary>
              /// Reads tags until the input ends; an end-group tag returns early. When a field
              /// arrives by name with tag 0, BinarySearch looks it up in _statusTypeFieldNames,
              /// which therefore must stay in ordinal order. The tag at the same index in
              /// _statusTypeFieldTags is then used.
              /// </summary>
              public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                PrepareBuilder();
                uint tag;
                string field_name;
                while (input.ReadTag(out tag, out field_name)) {
                  if(tag == 0 && field_name != null) {
                    int field_ordinal = global::System.Array.BinarySearch(_statusTypeFieldNames, field_name, global::System.StringComparer.Ordinal);
                    if(field_ordinal >= 0)
                      tag = _statusTypeFieldTags[field_ordinal];
                    else {
                      ParseUnknownField(input, extensionRegistry, tag, field_name);
                      continue;
                    }
                  }
                  switch (tag) {
                    // A zero tag with no name is never valid and aborts the parse.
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
                    // Tag 80 is field 10 sent as a varint (10*8+0), holding the signed 64-bit
                    // frame count.
                    case 80: {
                      result.hasNoFramesWritten = input.ReadInt64(ref result.noFramesWritten_);
                      break;
                    }
                    // Tag 160 is field 20 sent as a varint. A number outside e_codec_status makes
                    // ReadEnum return false, which leaves hasCodecStatus unchanged and discards
                    // unknown.
                    case 160: {
                      object unknown;
                      if(input.ReadEnum(ref result.codecStatus_, out unknown)) {
                        result.hasCodecStatus = true;
                      }
                      break;
                    }
                    // Tag 290 is field 36, length-delimited (36*8+2). A later occurrence of the
                    // field replaces any earlier string.
                    case 290: {
                      result.hasCodecError = input.ReadString(ref result.codecError_);
                      break;
                    }
                  }
                }

                return this;
              }


              public bool HasNoFramesWritten {
                get { return result.hasNoFramesWritten; }
              }
              public long NoFramesWritten {
                get { return result.NoFramesWritten; }
                set { SetNoFramesWritten(value); }
              }
              /// <summary>
              /// Runs PrepareBuilder before writing, so result can be modified in place.
              /// </summary>
              public Builder SetNoFramesWritten(long value) {
                PrepareBuilder();
                result.hasNoFramesWritten = true;
                result.noFramesWritten_ = value;
                return this;
              }
              /// <summary>
              /// Resets the count to 0 along with clearing the flag.
              /// </summary>
              public Builder ClearNoFramesWritten() {
                PrepareBuilder();
                result.hasNoFramesWritten = false;
                result.noFramesWritten_ = 0L;
                return this;
              }

              public bool HasCodecStatus {
                get { return result.hasCodecStatus; }
              }
              public global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type.Types.status_type.Types.e_codec_status CodecStatus {
                get { return result.CodecStatus; }
                set { SetCodecStatus(value); }
              }
              public Builder SetCodecStatus(global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type.Types.status_type.Types.e_codec_status value) {
                PrepareBuilder();
                result.hasCodecStatus = true;
                result.codecStatus_ = value;
                return this;
              }
              /// <summary>
              /// The cleared status reads codec_status_closed (130), the same number as INACTIVE.
              /// After clearing, only HasCodecStatus shows that the field is unset.
              /// </summary>
              public Builder ClearCodecStatus() {
                PrepareBuilder();
                result.hasCodecStatus = false;
                result.codecStatus_ = global::FrameWork.Data.HardwareCodecs.switcher.Types.record.Types.settings.Types.output_type.Types.muxer_type.Types.status_type.Types.e_codec_status.codec_status_closed;
                return this;
              }

              public bool HasCodecError {
                get { return result.hasCodecError; }
              }
              public string CodecError {
                get { return result.CodecError; }
                set { SetCodecError(value); }
              }
              /// <summary>
              /// The null check comes before PrepareBuilder, so a rejected null leaves the builder
              /// unchanged.
              /// </summary>
              public Builder SetCodecError(string value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                result.hasCodecError = true;
                result.codecError_ = value;
                return this;
              }
              /// <summary>
              /// Stores the empty string rather than null, so CodecError does not read null after a
              /// clear.
              /// </summary>
              public Builder ClearCodecError() {
                PrepareBuilder();
                result.hasCodecError = false;
                result.codecError_ = "";
                return this;
              }
            }
          }
          }
          #endregion
          }
          }
          #endregion
          }
          }
          #endregion
          }
          }
          #endregion
          }
    }
    #endregion
  }
  #endregion Messages
}

#endregion Designer generated code
