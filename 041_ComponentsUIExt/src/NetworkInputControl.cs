/*
 * Writes per-input entries into a shared inputs_ui state object named "Network.inputs_ui". The
 * entries are delays for switcher and mixer destinations, and source mappings that point an input
 * at either a local hardware capture index or a network address. Each setter ignores a negative
 * input and pads the target list with default entries until the index exists. It then sets the
 * entry and repeats until ChangedAndSync reports success. An id given at construction replaces the
 * generated label on each mapping that sets InputId.
 */
using System;
using FrameWork.Communication4.CLR;
using FrameWork.Data.Network;

namespace Components.UI.Ext
{
    /// <summary>
    /// class to control inputs state and interaction with RMP
    /// </summary>
    public class NetworkInputControl : StateDataNonblocking<inputs_ui.Builder>
    {
        /// <summary>
        /// When this is null or empty, mappings fall back to generated labels such as "Video In 1"
        /// for input 0.
        /// </summary>
        private readonly string m_inputID;

        public NetworkInputControl(string inputID = null)
            : base("Network.inputs_ui", inputs_ui.CreateBuilder())
        {
            m_inputID = inputID;
        }

        /// <summary>
        /// Sets the switcher input latency.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="delay">The delay.</param>
        public void SetSwitcherInputLatency(int input, float delay)
        {
            if (input < 0)
            {
                return;
            }
            // A fresh entry carrying only Delay replaces whatever was at this index.
            inputs_ui.Types.destination_type.Builder destination = inputs_ui.Types.destination_type.CreateBuilder();
            destination.Delay = delay;
            // Padding keeps the set in range: with a count of 1 and input 3, entries 1 to 3 are
            // added as defaults before entry 3 is set.
            while(input >= GetData().SwitcherDestinationsCount)
            {
                GetData().AddSwitcherDestinations(inputs_ui.Types.destination_type.DefaultInstance);
            }
            // Only the set is repeated when the sync fails; the padding above runs once.
            do
            {
                GetData().SetSwitcherDestinations(input, destination);
            }
            while(!ChangedAndSync());
        }

        /// <summary>
        /// Sets the mixer input latency.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="delay">The delay.</param>
        public void SetMixerInputLatency(int input, float delay)
        {
            if (input < 0)
            {
                return;
            }

            inputs_ui.Types.destination_type.Builder destination = inputs_ui.Types.destination_type.CreateBuilder();
            destination.Delay = delay;
            // The same padding as the switcher path is applied to the mixer destination list.
            while(input >= GetData().MixerDestinationsCount)
            {
                GetData().AddMixerDestinations(inputs_ui.Types.destination_type.DefaultInstance);
            }
            do
            {
                GetData().SetMixerDestinations(input, destination);
            }
            while(!ChangedAndSync());
        }

        /// <summary>
        /// Sets the switcher input source.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="source">The source.</param>
        public void SetSwitcherInputSource(int input, NDISourceModel source)
        {
            if (input < 0)
            {
                return;
            }
            inputs_ui.Types.source_type.Builder mapping = inputs_ui.Types.source_type.CreateBuilder();

            // A positive local hardware number selects the hardware branch, and 0 or less is
            // treated as a network source. Number 2 maps to HwIndex 1.
            if (source.LocalHardwareInNumber > 0)
            {
                mapping.Type = inputs_ui.Types.source_type.Types.e_type.HARDWARE;
                mapping.HwIndex = source.LocalHardwareInNumber - 1; // 0-based index for frame capture manager
                mapping.Online = true;
            }
            else
            {
                mapping.Type = inputs_ui.Types.source_type.Types.e_type.NETWORK;
                mapping.IpAddress = source.URL;
                // The machine name is filled only for sources of type Network; other types send an
                // empty name.
                mapping.MachineName = source.Type == ExternalSourceModel.TypeEnum.Network ? source.Name : string.Empty;
                mapping.Online = true;
                // This overload sets InputId only on the network branch; its hardware mappings
                // carry no InputId.
                mapping.InputId = !string.IsNullOrEmpty(m_inputID) ? m_inputID : string.Format("Video In {0}", input + 1);
            }

            while(input >= GetData().SwitcherMappingCount)
            {
                GetData().AddSwitcherMapping(inputs_ui.Types.source_type.DefaultInstance);
            }

            do
            {
                GetData().SetSwitcherMapping(input, mapping);
            }
            while(!ChangedAndSync());              
        }

        /// <summary>
        /// Sets the mixer input source.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="source">The source.</param>
        public void SetMixerInputSource(int input, NDISourceModel source)
        {
            if (input < 0)
            {
                return;
            }

            inputs_ui.Types.source_type.Builder mapping = inputs_ui.Types.source_type.CreateBuilder();

            if (source.LocalHardwareInNumber > 0)
            {
                mapping.Type = inputs_ui.Types.source_type.Types.e_type.HARDWARE;
                mapping.HwIndex = source.LocalHardwareInNumber - 1; // 0-based index for frame capture manager
                mapping.Online = true;
            }
            else
            {
                mapping.Type = inputs_ui.Types.source_type.Types.e_type.NETWORK;
                mapping.IpAddress = source.URL;
                // Unlike the switcher overload, the mixer fills the machine name whenever the
                // source has a URL, whatever the source type.
                mapping.MachineName = string.IsNullOrEmpty(source.URL) ? string.Empty : source.Name;
                mapping.Online = true;
                // Mixer labels use the "Audio In" prefix, so input 0 becomes "Audio In 1".
                mapping.InputId = !string.IsNullOrEmpty(m_inputID) ? m_inputID : string.Format("Audio In {0}", input + 1);
            }

            while(input >= GetData().MixerMappingCount)
            {
                GetData().AddMixerMapping(inputs_ui.Types.source_type.DefaultInstance);
            }

            do
            {
                GetData().SetMixerMapping(input, mapping);
            }
            while(!ChangedAndSync());         
        }

        /// <summary>
        /// Sets the switcher input source.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="InIndex">Index of the in.</param>
        public void SetSwitcherInputSource(int input, int InIndex)
        {
            if (input < 0)
            {
                return;
            }

            inputs_ui.Types.source_type.Builder mapping = inputs_ui.Types.source_type.CreateBuilder();

            mapping.Type = inputs_ui.Types.source_type.Types.e_type.HARDWARE;
            // InIndex is used as given, already zero-based, unlike the model overload, which
            // subtracts one from LocalHardwareInNumber.
            mapping.HwIndex = InIndex; // Add zero-based index for frame capture manager
            mapping.Online = true;
            // This hardware-only overload sets InputId, with the same fallback label.
            mapping.InputId = !string.IsNullOrEmpty(m_inputID) ? m_inputID : string.Format("Video In {0}", input + 1);

            while(input >= GetData().SwitcherMappingCount)
            {
                GetData().AddSwitcherMapping(inputs_ui.Types.source_type.DefaultInstance);
            }

            do
            {
                GetData().SetSwitcherMapping(input, mapping);
            }
            while(!ChangedAndSync());          
        }

        /// <summary>
        /// Sets the mixer input source.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="InIndex">Index of the in.</param>
        public void SetMixerInputSource(int input, int InIndex)
        {
            if (input < 0)
            {
                return;
            }

            inputs_ui.Types.source_type.Builder mapping = inputs_ui.Types.source_type.CreateBuilder();

            mapping.Type = inputs_ui.Types.source_type.Types.e_type.HARDWARE;
            mapping.HwIndex = InIndex; // Add zero-based index for frame capture manager
            mapping.Online = true;
            // The mixer version of the index overload makes the same hardware mapping with an
            // "Audio In" label.
            mapping.InputId = !string.IsNullOrEmpty(m_inputID) ? m_inputID : string.Format("Audio In {0}", input + 1);

            while(input >= GetData().MixerMappingCount)
            {
                GetData().AddMixerMapping(inputs_ui.Types.source_type.DefaultInstance);
            }

            do
            {
                GetData().SetMixerMapping(input, mapping);
            }
            while(!ChangedAndSync());            
        }
    }
}
