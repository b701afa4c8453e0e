/*
 * Holds one input's compressor settings as bound view-model properties with custom defaults: off,
 * threshold -10, ratio 4, attack 20, release 0.1 and level 0. Each setter ignores an unchanged
 * value; otherwise it stores the value, raises property change and then CompressorChanged. The
 * audio Configuration subscribes to CompressorChanged and answers any change by sending the
 * settings of every input.
 */
using System;

using System.Windows;
using Framework.UI.ViewModels;


namespace Framework.UI.Video.TalkShow.Audio
{
    public class Compressor : ViewModel
    {
        /// <summary>
        /// Carries no detail of what changed, so listeners reread all properties.
        /// </summary>
        public event EventHandler CompressorChanged;

        public Compressor(RootViewModel owner, ViewModel parent)
            : base(owner, parent)
        {
        }

        public override void Init()
        {
            base.Init();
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
                if (CompressorChanged != null)
                    CompressorChanged(this, EventArgs.Empty);
            }
        }

        float _Threshold;
        /// <summary>
        /// Threshold, Attack and Ratio are sent as stored, as the threshold, attack and
        /// compression_ratio attributes.
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, -10f)]
        public float Threshold
        {
            get { return _Threshold; }
            set
            {
                // The comparison is exact float equality, so any difference, however small, raises
                // the event.
                if (value == _Threshold)
                    return;
                _Threshold = value;
                NotifyPropertyChanged("Threshold");

                // alert if anything changes
                if (CompressorChanged != null)
                    CompressorChanged(this, EventArgs.Empty);
            }
        }

        float _Ratio;
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 4.0f)]
        public float Ratio
        {
            get { return _Ratio; }
            set
            {
                if (_Ratio == value)
                    return;
                _Ratio = value;
                NotifyPropertyChanged("Ratio");

                // alert if anything changes
                if (CompressorChanged != null)
                    CompressorChanged(this, EventArgs.Empty);
            }
        }

        float _Attack;
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 20.0f)]
        public float Attack
        {
            get { return _Attack; }
            set
            {
                if (_Attack == value)
                    return;
                _Attack = value;
                NotifyPropertyChanged("Attack");

                // alert if anything changes
                if (CompressorChanged != null)
                    CompressorChanged(this, EventArgs.Empty);
            }
        }


        float _Release;

        /// <summary>
        /// Release is multiplied by 1000 when sent, so the default 0.1 goes out as roughly 100.
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.1f)]
        public float Release
        {
            get { return _Release; }
            set
            {
                if (_Release == value)
                    return;
                _Release = value;
                NotifyPropertyChanged("Release");

                // alert if anything changes
                if (CompressorChanged != null)
                    CompressorChanged(this, EventArgs.Empty);
            }
        }

        float _Level;
        /// <summary>
        /// Level is sent as the makeup_gain attribute.
        /// </summary>
        [VmBinding]
        [Fc4Default(Fc4Default.DefaultType.UseCustomDefault, 0.0f)]
        public float Level
        {
            get { return _Level; }
            set 
            {
                if (_Level == value)
                    return;
                _Level = value;
                NotifyPropertyChanged("Level");

                // alert if anything changes
                if (CompressorChanged != null)
                    CompressorChanged(this, EventArgs.Empty);
            }
        }
    }
}
