/*
 * Holds the GPU recording settings edited in a dialog: video bitrate, audio bitrate, audio channel
 * count, signal type and codec. The constructor fills these with defaults, and Clone copies them
 * into a new instance. A nested generic command lets a UI command invoke a typed delegate.
 */
using System;
using System.Windows.Input;
using Framework.UI;

namespace Components.UI.Record.Models
{
    public class GPURecorderProperties : DialogModel
    {
        /// <summary>
        /// CanExecute always returns true, and CanExecuteChanged is never raised, so bound controls
        /// stay enabled.
        /// </summary>
        public class DelegateCommand<T> : ICommand
        {
            private readonly Action<T> _action;

            public event EventHandler CanExecuteChanged;

            //---------------------------------------------------------------------

            public DelegateCommand(Action<T> action)
            {
                _action = action;
            }

            //---------------------------------------------------------------------

            public bool CanExecute(object parameter)
            {
                return true;
            }

            //---------------------------------------------------------------------

            public void Execute(object parameter)
            {
                // A null parameter or one of another type reaches the action as default(T), for
                // example 0 when T is int; a null action makes the call do nothing.
                _action?.Invoke(parameter is T ? (T) parameter : default(T));
            }
        }

        //---------------------------------------------------------------------

        public GPURecorderProperties()
        {
            Bitrate = 100000;
            // Defaults to the first entry of the signal type list shown in the UI.
            SignalType = GPUSignalType.UIItems[0] as GPUSignalType;
            Codec = GPUCodecEnum.H264High;
            AudioBitrate = 256;
            AudioChannels = 2;
        }

        public int Bitrate { get; set; }
        public int AudioBitrate { get; set; }

        public GPUSignalType SignalType { get; set; }

        public GPUCodecEnum Codec { get; set; }

        public int AudioChannels { get; set; }


        //---------------------------------------------------------------------

        public override object Clone()
        {
            // The copy gets the same SignalType reference, so both instances share that object.
            return new GPURecorderProperties
            {
                Bitrate = Bitrate, SignalType = SignalType, Codec = Codec, AudioBitrate = AudioBitrate,
                AudioChannels = AudioChannels
            };
        }
    }
}
