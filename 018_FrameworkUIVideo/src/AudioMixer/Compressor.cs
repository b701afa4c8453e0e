/*
 * View model for a dynamics compressor with an enable flag and five float settings. On a real
 * change, each setter raises its property notice and writes the new value into the shared shortcut
 * state under ShortcutsPrefix plus the suffix named in its ShortcutsSuffix attribute. It then
 * raises CompressorChanged. The prefix handler rebinds the reset shortcut to the new prefix and
 * re-seeds the knob states. GetXmlAttributes turns the current values into the attribute set for
 * one compressor element.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Components.UI.Shortcuts;

namespace Framework.UI.Video.AudioMixer
{
    public class Compressor : ViewModel
    {
        /// <summary>
        /// Raised after any of the six settings changes, once the shortcut state has been updated.
        /// It carries no detail, so listeners must reread the properties.
        /// </summary>
        public event EventHandler CompressorChanged;

        private bool _IsEnabled;
        private float _Threshold, _Ratio, _Attack, _Release, _Level;

        public Compressor(RootViewModel owner, ViewModel parent) : base(owner, parent)
        {
        }

        public override void Init()
        {
            base.Init();
        }

        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        [ShortcutsSuffix("_enable_compressor")]
        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set
            {
                if (value == _IsEnabled)
                {
                    return;
                }
                _IsEnabled = value;
                NotifyPropertyChanged("IsEnabled");
                // This keeps the shortcut state in step with the model. With a null prefix the key
                // is just the suffix, since null concatenates as an empty string.
                Shortcuts.GetShortcuts().SetState(ShortcutsPrefix + "_enable_compressor", value);
                if (CompressorChanged != null)
                    CompressorChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Knob numbering is fixed: Threshold 0, Ratio 1, Attack 2, Release 3, Level 4. The prefix
        /// handler reuses the same suffixes, so both places must stay in step.
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, -10.0f)]
        [ShortcutsSuffix("_cl_knob_0")]
        public float Threshold
        {
            get { return _Threshold; }
            set
            {
                if (value == _Threshold)
                {
                    return;
                }
                _Threshold = value;
                NotifyPropertyChanged("Threshold");
                Shortcuts.GetShortcuts().SetState(ShortcutsPrefix + "_cl_knob_0", value);
                if (CompressorChanged != null)
                    CompressorChanged(this, EventArgs.Empty);
            }
        }

        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 4.0f)]
        [ShortcutsSuffix("_cl_knob_1")]
        public float Ratio
        {
            get { return _Ratio; }
            set
            {
                if (value == _Ratio)
                {
                    return;
                }
                _Ratio = value;
                NotifyPropertyChanged("Ratio");
                Shortcuts.GetShortcuts().SetState(ShortcutsPrefix + "_cl_knob_1", value);
                if (CompressorChanged != null)
                    CompressorChanged(this, EventArgs.Empty);
            }
        }

        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 20.0f)]
        [ShortcutsSuffix("_cl_knob_2")]
        public float Attack
        {
            get { return _Attack; }
            set
            {
                if (value == _Attack)
                {
                    return;
                }
                _Attack = value;
                NotifyPropertyChanged("Attack");
                Shortcuts.GetShortcuts().SetState(ShortcutsPrefix + "_cl_knob_2", value);
                if (CompressorChanged != null)
                    CompressorChanged(this, EventArgs.Empty);
            }
        }

        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.1f)]
        [ShortcutsSuffix("_cl_knob_3")]
        public float Release
        {
            get { return _Release; }
            set
            {
                if (value == _Release)
                {
                    return;
                }
                _Release = value;
                NotifyPropertyChanged("Release");
                Shortcuts.GetShortcuts().SetState(ShortcutsPrefix + "_cl_knob_3", value);
                if (CompressorChanged != null)
                    CompressorChanged(this, EventArgs.Empty);
            }
        }

        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.0f)]
        [ShortcutsSuffix("_cl_knob_4")]
        public float Level
        {
            get { return _Level; }
            set
            {
                if (value == _Level)
                {
                    return;
                }
                _Level = value;
                NotifyPropertyChanged("Level");
                Shortcuts.GetShortcuts().SetState(ShortcutsPrefix + "_cl_knob_4", value);
                if (CompressorChanged != null)
                    CompressorChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Builds a fresh list on each call. multichannel, channel_mask and index are fixed values,
        /// and Level goes out as makeup_gain. Release is multiplied by 1000, so a Release of 0.1 is
        /// written near 100, though not exactly 100 because the float is widened to double first.
        /// </summary>
        public IEnumerable<XAttribute> GetXmlAttributes()
        {
            return new ThreadSafeList<XAttribute>()
            {
                new XAttribute("multichannel", "false"),
                new XAttribute("channel_mask", -1),
                new XAttribute("index", 0),
                new XAttribute("threshold", Threshold),
                new XAttribute("attack", Attack),
                new XAttribute("release", Release * 1000.0),
                new XAttribute("compression_ratio", Ratio),
                new XAttribute("makeup_gain", Level),
            };
        }

        protected override void ProcessShortcutsPrefixChanged(string newValue, string oldValue)
        {
            // The base call runs first. Detaching below uses oldValue, while attaching and seeding
            // read the ShortcutsPrefix property afterwards.
            base.ProcessShortcutsPrefixChanged(newValue, oldValue);
            Shortcuts shortcuts = Shortcuts.GetShortcuts();
            // A null oldValue means no earlier registration exists, so there is nothing to detach.
            if (oldValue != null)
            {
                Shortcuts.GetShortcuts().RemoveFromShortcut(oldValue + "_reset_compressor", OnResetCompressorShortcut);
            }

            // Only the five knob states are seeded for the new prefix; the enable state is written
            // by the IsEnabled setter alone. With a null prefix no handler is attached and nothing
            // is seeded.
            if (ShortcutsPrefix != null)
            {
                Shortcuts.GetShortcuts().AttachToShortcut(ShortcutsPrefix + "_reset_compressor", OnResetCompressorShortcut);
                shortcuts.SetState(ShortcutsPrefix + "_cl_knob_0", Threshold);
                shortcuts.SetState(ShortcutsPrefix + "_cl_knob_1", Ratio);
                shortcuts.SetState(ShortcutsPrefix + "_cl_knob_2", Attack);
                shortcuts.SetState(ShortcutsPrefix + "_cl_knob_3", Release);
                shortcuts.SetState(ShortcutsPrefix + "_cl_knob_4", Level);
            }
        }

        /// <summary>
        /// Triggered by the reset shortcut bound under the current prefix; it delegates entirely to
        /// the inherited RestoreDefaults.
        /// </summary>
        private void OnResetCompressorShortcut(object sender, ShortcutEventArgs args)
        {
            RestoreDefaults();
        }

    }
}
