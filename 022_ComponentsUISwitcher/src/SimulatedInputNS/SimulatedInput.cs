/*
 * Defines property contracts for simulated inputs. A shared base carries effect, preload, overlay
 * and tbar attributes plus an attribute-change event. Two derived contracts add either main and
 * preview sources or a numbered input with four sources, and a separate contract holds matte, crop
 * and procamp settings.
 */
using System;
using System.Collections.Generic;

namespace Components.UI.Switcher.SimulatedInputNS
{
    public interface IDDRSimulatedInput
    {
        Matte matte { get; set; }
        Crop crop { get; set; }
        ProcAmp procamp { get; set; }
    }

    public interface IMASimulatedInput : ISimulatedInput
    {
        // definition
        string main_source { get; set; }
        string main_source_Silent { get; set; }
        string preview_source { get; set; }
        string preview_source_Silent { get; set; }
	}

    public interface IMESimulatedInput : ISimulatedInput
    {
        // definition
        int simulated_input_number { get; set; }
        // attributes
        SourceABCD source_a { get; set; }
        SourceABCD source_b { get; set; }
        SourceABCD source_c { get; set; }
        SourceABCD source_d { get; set; }
    }

    public interface ISimulatedInput
    {
        /// <summary>
        /// OnAttributeChanged is part of the contract, so any holder of the interface can raise
        /// this event, not only the implementer.
        /// </summary>
        event EventHandler<AttributeChangedEventArgs> AttributeChanged;
        void OnAttributeChanged(AttributeChangedEventArgs e);
        // attributes
        string effect { get; set; }
        string effect_Silent { get; set; }
        string default_effect { get; set; }
        bool preload { get; set; }
        List<Overlay> overlay { get; set; }
        MainTBar tbar { get; set; }
    }
}
