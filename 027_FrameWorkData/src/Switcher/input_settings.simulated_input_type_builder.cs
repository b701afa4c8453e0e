/*
 * Builds the procamp, matte and crop sub-messages of a simulated_input_type, with each field kept
 * in the builder's result message as a has-flag plus a value. Each mutator calls PrepareBuilder
 * before writing to result, then returns the builder so calls can be chained. Set methods replace
 * the stored value, Merge methods combine an existing non-default value with the argument, and
 * Clear methods drop the flag and null the value. All three fields follow one pattern, so a change
 * to one usually belongs in all three.
 */
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace FrameWork.Data.Switcher {
  public sealed partial class input_settings : pb::GeneratedMessageLite<input_settings, input_settings.Builder> {
    public static partial class Types {
      public sealed partial class simulated_input_type : pb::GeneratedMessageLite<simulated_input_type, simulated_input_type.Builder> {
        public sealed partial class Builder : pb::GeneratedBuilderLite<simulated_input_type, simulated_input_type.Builder> {

          /// <summary>
          /// Rejects a null argument, then either merges into the current procamp or adopts the
          /// argument; the flag is set afterwards in both branches.
          /// </summary>
          public Builder MergeProcamp(global::FrameWork.Data.Switcher.input_settings.Types.procamp_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            // Merging happens only when a procamp is present and differs from the default
            // instance, since otherwise there is nothing to keep.
            if (result.hasProcamp && result.procamp_ != global::FrameWork.Data.Switcher.input_settings.Types.procamp_type.DefaultInstance) {
              // Copies the current value into a new builder, folds in the argument with MergeFrom,
              // and uses BuildPartial, so required fields are not checked.
              result.procamp_ = global::FrameWork.Data.Switcher.input_settings.Types.procamp_type.CreateBuilder(result.procamp_).MergeFrom(value).BuildPartial();
            } else {
              // The argument instance is stored as it is.
              result.procamp_ = value;
            }
            result.hasProcamp = true;
            return this;
          }
          public Builder ClearProcamp() {
            PrepareBuilder();
            result.hasProcamp = false;
            // Flag and value are reset together, so a later MergeProcamp takes the else branch and
            // stores its argument directly.
            result.procamp_ = null;
            return this;
          }

          public bool HasMatte {
            get { return result.hasMatte; }
          }
          /// <summary>
          /// Assigning this property goes through SetMatte, so assigning null throws just as the
          /// method does.
          /// </summary>
          public global::FrameWork.Data.Switcher.input_settings.Types.matte_type Matte {
            get { return result.Matte; }
            set { SetMatte(value); }
          }
          public Builder SetMatte(global::FrameWork.Data.Switcher.input_settings.Types.matte_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasMatte = true;
            result.matte_ = value;
            return this;
          }
          /// <summary>
          /// Uses Build on the passed builder, unlike the Merge methods, which use BuildPartial.
          /// </summary>
          public Builder SetMatte(global::FrameWork.Data.Switcher.input_settings.Types.matte_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasMatte = true;
            result.matte_ = builderForValue.Build();
            return this;
          }
          public Builder MergeMatte(global::FrameWork.Data.Switcher.input_settings.Types.matte_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            // As for procamp: with hasMatte false or the default instance stored, the argument
            // replaces the field outright.
            if (result.hasMatte && result.matte_ != global::FrameWork.Data.Switcher.input_settings.Types.matte_type.DefaultInstance) {
              result.matte_ = global::FrameWork.Data.Switcher.input_settings.Types.matte_type.CreateBuilder(result.matte_).MergeFrom(value).BuildPartial();
            } else {
              result.matte_ = value;
            }
            result.hasMatte = true;
            return this;
          }
          public Builder ClearMatte() {
            PrepareBuilder();
            result.hasMatte = false;
            result.matte_ = null;
            return this;
          }

          public bool HasCrop {
            get { return result.hasCrop; }
          }
          public global::FrameWork.Data.Switcher.input_settings.Types.cropping_type Crop {
            get { return result.Crop; }
            set { SetCrop(value); }
          }
          public Builder SetCrop(global::FrameWork.Data.Switcher.input_settings.Types.cropping_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasCrop = true;
            result.crop_ = value;
            return this;
          }
          public Builder SetCrop(global::FrameWork.Data.Switcher.input_settings.Types.cropping_type.Builder builderForValue) {
            pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
            PrepareBuilder();
            result.hasCrop = true;
            result.crop_ = builderForValue.Build();
            return this;
          }
          public Builder MergeCrop(global::FrameWork.Data.Switcher.input_settings.Types.cropping_type value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            // Example: after SetCrop(a), MergeCrop(b) stores a new message holding a's fields with
            // the fields set in b merged over them; after ClearCrop, MergeCrop(b) stores b itself.
            if (result.hasCrop && result.crop_ != global::FrameWork.Data.Switcher.input_settings.Types.cropping_type.DefaultInstance) {
              result.crop_ = global::FrameWork.Data.Switcher.input_settings.Types.cropping_type.CreateBuilder(result.crop_).MergeFrom(value).BuildPartial();
            } else {
              result.crop_ = value;
            }
            result.hasCrop = true;
            return this;
          }
          public Builder ClearCrop() {
            PrepareBuilder();
            result.hasCrop = false;
            result.crop_ = null;
            return this;
          }
        }
      }
      
    }
  }
  #endregion
  
}

#pragma warning restore 1591, 0612
