/*
 * Holds one input's equalizer: an enable flag and a list of band gains that Init pads to seven
 * entries, one per EqFrequencies value in the audio Configuration. Setting IsEnabled, replacing
 * Bands, or any collection change that reaches ProcessCollectionChanged raises EqChanged. The
 * audio Configuration answers EqChanged by resending the filtering for all inputs.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

using System.Windows;
using Framework.UI.ViewModels;

namespace Framework.UI.Video.TalkShow.Audio
{
    public class Eq : ViewModel
    {
        public event EventHandler EqChanged;

        public Eq(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        { 
        }

        public override void Init()
        {
            base.Init();
            // Pads but never trims, so a list already longer than seven is left as it is.
            while (Bands.Count() < 7)
            {
                AddDefaultItemToList("Bands", null);
            }
        }

        bool _IsEnabled;
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, false)]
        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set
            {
                if (_IsEnabled == value)
                    return;
                _IsEnabled = value;
                NotifyPropertyChanged("IsEnabled");

                // alert if anything changes
                if (EqChanged != null)
                    EqChanged(this, EventArgs.Empty);
            }
        }

        ObservableCollection<float> _Bands;
        [VmBinding("BandsList")]
        public ObservableCollection<float> Bands 
        {
            get { return _Bands; }
            set
            {
                if (value == _Bands)
                    return;
                _Bands = value;

                NotifyPropertyChanged("Bands");

                // alert if anything changes
                if (EqChanged != null)
                    EqChanged(this, EventArgs.Empty);
            }
        }

        protected override void ProcessCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.ProcessCollectionChanged(sender, e);

            // alert if anything changes
            if (EqChanged != null)
                EqChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Calls the base with false whatever the argument, then zeroes every band. Bands already
        /// at zero are skipped, so only real changes become collection changes.
        /// </summary>
        public override void RestoreDefaults(bool isNewViewModel = false)
        {
            base.RestoreDefaults(false);
            for (int i = 0; i < Bands.Count(); i++)
            {
                if (Bands[i] == 0)
                    continue;
                Bands[i] = 0;
            }
        }
    }
}
