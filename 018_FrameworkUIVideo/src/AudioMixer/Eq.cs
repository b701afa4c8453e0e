/*
 * View model for a graphic equalizer: an enable flag plus a collection of band gains, where band i
 * is paired with entry i of the fixed frequency table. Changes to the flag, to the collection
 * reference or to any item raise EqChanged. Item changes also push every band value into shortcut
 * state and on to macros. Slider shortcuts named prefix plus "_eq_slider_" plus the band index
 * write back into Bands, and GetXmlElements emits one filter element per band.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using Components.UI.Shortcuts;

namespace Framework.UI.Video.AudioMixer
{
    public class Eq : ViewModel
    {
        public event EventHandler EqChanged;

        private bool _IsEnabled;
        private ThreadSafeObservableCollection<float> _Bands;
        /// <summary>
        /// Seven frequencies in a read-only wrapper. GetXmlElements indexes it by band position, so
        /// Bands may hold at most seven entries; otherwise enumeration throws
        /// ArgumentOutOfRangeException at the eighth.
        /// </summary>
        public static readonly IList<int> EqFrequencies = new ReadOnlyCollection<int>( 
            new ThreadSafeList<int>
                                                                                            {
                                                                                                60, 150, 400, 1000, 2400, 6000, 12000
                                                                                            });

        public Eq(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
        }

        public override void Init()
        {
            base.Init();
        }

        protected override void ProcessShortcutsPrefixChanged(string newValue, string oldValue)
        {
            base.ProcessShortcutsPrefixChanged(newValue, oldValue);
            Components.UI.Shortcuts.Shortcuts shortcuts = Components.UI.Shortcuts.Shortcuts.GetShortcuts();
            // Handlers are detached under the old prefix, one per current band. Bands must
            // therefore be non-null and still have the count it had when they were attached.
            if (oldValue != null)
            {
                Components.UI.Shortcuts.Shortcuts.GetShortcuts().RemoveFromShortcut(oldValue + "_reset_equalizer", OnResetEqShortcut);
                for (int i = 0; i < Bands.Count; ++i)
                {
                    string shortcut = oldValue + "_eq_slider_" + i;
                    Components.UI.Shortcuts.Shortcuts.GetShortcuts().RemoveFromShortcut(shortcut, OnEqSliderShortcut);
                }
            }

            if (ShortcutsPrefix != null)
            {
                Components.UI.Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(ShortcutsPrefix + "_reset_equalizer", OnResetEqShortcut);
                for (int i = 0; i < Bands.Count; ++i)
                {
                    string shortcut = ShortcutsPrefix + "_eq_slider_" + i;
                    // Each slider's state is seeded with the current band value before its handler
                    // is attached.
                    Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState(shortcut, Bands[i]);
                    Components.UI.Shortcuts.Shortcuts.GetShortcuts().AttachToShortcut(shortcut, OnEqSliderShortcut);
                }
            }
        }

        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        [ShortcutsSuffix("_enable_equalizer")]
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
                // Unlike the compressor, no shortcut state is written for the enable flag here.
                NotifyPropertyChanged("IsEnabled");
                if (EqChanged != null)
                    EqChanged(this, EventArgs.Empty);
            }
        }

        [VmBinding("BandsList")]
        public ThreadSafeObservableCollection<float> Bands
        {
            get { return _Bands; }
            set
            {
                if (value == _Bands)
                {
                    return;
                }
                _Bands = value;
                NotifyPropertyChanged("Bands");
                if (EqChanged != null)
                    EqChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Any collection change reported by the base raises EqChanged first. Changes to Bands then
        /// resend all band values, not just the edited one, so editing band 2 of seven issues seven
        /// state writes.
        /// </summary>
        protected override void ProcessCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.ProcessCollectionChanged(sender, e);
            if (EqChanged != null)
                EqChanged(this, EventArgs.Empty);
            if (sender == Bands)
            {
                for (int i = 0; i < Bands.Count; ++i)
                {
                    SetStateAndSpoof(ShortcutsPrefix + "_eq_slider_" + i, Bands[i]);
                }
            }
        }

        public override void RestoreDefaults(bool isNewViewModel = false)
        {
            // The base is called with its default argument, and then each band is set to 0. Bands
            // already at zero are skipped, so only real changes reach the collection.
            base.RestoreDefaults();
            for (int i = 0; i < Bands.Count(); i++)
            {
                if (Bands[i] != 0.0f)
                    Bands[i]= 0.0f;
            }
        }

        public IEnumerable<XElement> GetXmlElements()
        {
            foreach (var band in Bands
                .Select((band, bandInd) =>
                {
                    var bandFreq = EqFrequencies[bandInd];
                    return new { Value = band, Freq = bandFreq };
                }))
            {
                // Width is half the frequency by integer division, so 150 gives 75. Gain is
                // written with three decimals in invariant culture, so -2.5 becomes "-2.500" with
                // a dot in any locale.
                yield return new XElement("butterworth_eq",
                    new XAttribute("freq", band.Freq),
                    new XAttribute("order", 3),
                    new XAttribute("width", band.Freq / 2),
                    new XAttribute("gain", string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:F3}", band.Value)));
            }
        }

        private void OnEqSliderShortcut(object sender, ShortcutEventArgs args)
        {
            // The band index is the text after the last underscore, so "p_eq_slider_3" gives 3. A
            // suffix that fails to parse or is not below Bands.Count is ignored, as are values
            // that are neither float nor double.
            string suffix = args.ShortcutName.Split('_').Last();
            int index = -1;
            if (int.TryParse(suffix, out index) && index < Bands.Count)
            {
                if (args.Value is Single)
                {
                    Bands[index] = (Single)args.Value;
                }
                else if (args.Value is Double)
                {
                    Bands[index] = (float)(Double)args.Value;
                }
            }
        }

        private void OnResetEqShortcut(object sender, ShortcutEventArgs args)
        {
            RestoreDefaults();
        }

        protected bool SetStateAndSpoof(string shortcut, object state_value)
        {
            // Macros receive the value only when SetState reports success, and the return value
            // passes that result on.
            bool ret = Components.UI.Shortcuts.Shortcuts.GetShortcuts().SetState(shortcut, state_value);
            if (ret)
            {
                Components.UI.Shortcuts.Shortcuts.GetShortcuts().SendShortcutToMacro(shortcut, state_value);
                return true;
            }
            return false;
        }
    }
}
