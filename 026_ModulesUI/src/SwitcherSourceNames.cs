using Components.UI.Switcher;

namespace Modules.UI
{
    /// <summary>
    /// The names this program gives the switcher's sources. They are not enum members: the switcher maps its
    /// sources by walking the enum's values, and a value with a second name would be walked twice.
    /// </summary>
    public static class SwitcherSourceNames
    {
        extension(eAllSwitcherSources)
        {
            // MEn is the switcher's Vn: its inputs A-D, and its keys are its DSKs.
            public static eAllSwitcherSources DSK1 => eAllSwitcherSources.Dsk1;
            public static eAllSwitcherSources DSK2 => eAllSwitcherSources.Dsk2;
            public static eAllSwitcherSources DSK3 => eAllSwitcherSources.Dsk3;
            public static eAllSwitcherSources DSK4 => eAllSwitcherSources.Dsk4;
            public static eAllSwitcherSources ME1A => eAllSwitcherSources.V1_InputA;
            public static eAllSwitcherSources ME1B => eAllSwitcherSources.V1_InputB;
            public static eAllSwitcherSources ME1C => eAllSwitcherSources.V1_InputC;
            public static eAllSwitcherSources ME1D => eAllSwitcherSources.V1_InputD;
            public static eAllSwitcherSources ME1Key1 => eAllSwitcherSources.V1_Dsk1;
            public static eAllSwitcherSources ME1Key2 => eAllSwitcherSources.V1_Dsk2;
            public static eAllSwitcherSources ME1Key3 => eAllSwitcherSources.V1_Dsk3;
            public static eAllSwitcherSources ME1Key4 => eAllSwitcherSources.V1_Dsk4;
            public static eAllSwitcherSources ME2A => eAllSwitcherSources.V2_InputA;
            public static eAllSwitcherSources ME2B => eAllSwitcherSources.V2_InputB;
            public static eAllSwitcherSources ME2C => eAllSwitcherSources.V2_InputC;
            public static eAllSwitcherSources ME2D => eAllSwitcherSources.V2_InputD;
            public static eAllSwitcherSources ME2Key1 => eAllSwitcherSources.V2_Dsk1;
            public static eAllSwitcherSources ME2Key2 => eAllSwitcherSources.V2_Dsk2;
            public static eAllSwitcherSources ME2Key3 => eAllSwitcherSources.V2_Dsk3;
            public static eAllSwitcherSources ME2Key4 => eAllSwitcherSources.V2_Dsk4;
            public static eAllSwitcherSources ME3A => eAllSwitcherSources.V3_InputA;
            public static eAllSwitcherSources ME3B => eAllSwitcherSources.V3_InputB;
            public static eAllSwitcherSources ME3C => eAllSwitcherSources.V3_InputC;
            public static eAllSwitcherSources ME3D => eAllSwitcherSources.V3_InputD;
            public static eAllSwitcherSources ME3Key1 => eAllSwitcherSources.V3_Dsk1;
            public static eAllSwitcherSources ME3Key2 => eAllSwitcherSources.V3_Dsk2;
            public static eAllSwitcherSources ME3Key3 => eAllSwitcherSources.V3_Dsk3;
            public static eAllSwitcherSources ME3Key4 => eAllSwitcherSources.V3_Dsk4;
            public static eAllSwitcherSources ME4A => eAllSwitcherSources.V4_InputA;
            public static eAllSwitcherSources ME4B => eAllSwitcherSources.V4_InputB;
            public static eAllSwitcherSources ME4C => eAllSwitcherSources.V4_InputC;
            public static eAllSwitcherSources ME4D => eAllSwitcherSources.V4_InputD;
            public static eAllSwitcherSources ME4Key1 => eAllSwitcherSources.V4_Dsk1;
            public static eAllSwitcherSources ME4Key2 => eAllSwitcherSources.V4_Dsk2;
            public static eAllSwitcherSources ME4Key3 => eAllSwitcherSources.V4_Dsk3;
            public static eAllSwitcherSources ME4Key4 => eAllSwitcherSources.V4_Dsk4;
            public static eAllSwitcherSources ME5A => eAllSwitcherSources.V5_InputA;
            public static eAllSwitcherSources ME5B => eAllSwitcherSources.V5_InputB;
            public static eAllSwitcherSources ME5C => eAllSwitcherSources.V5_InputC;
            public static eAllSwitcherSources ME5D => eAllSwitcherSources.V5_InputD;
            public static eAllSwitcherSources ME5Key1 => eAllSwitcherSources.V5_Dsk1;
            public static eAllSwitcherSources ME5Key2 => eAllSwitcherSources.V5_Dsk2;
            public static eAllSwitcherSources ME5Key3 => eAllSwitcherSources.V5_Dsk3;
            public static eAllSwitcherSources ME5Key4 => eAllSwitcherSources.V5_Dsk4;
            public static eAllSwitcherSources ME6A => eAllSwitcherSources.V6_InputA;
            public static eAllSwitcherSources ME6B => eAllSwitcherSources.V6_InputB;
            public static eAllSwitcherSources ME6C => eAllSwitcherSources.V6_InputC;
            public static eAllSwitcherSources ME6D => eAllSwitcherSources.V6_InputD;
            public static eAllSwitcherSources ME6Key1 => eAllSwitcherSources.V6_Dsk1;
            public static eAllSwitcherSources ME6Key2 => eAllSwitcherSources.V6_Dsk2;
            public static eAllSwitcherSources ME6Key3 => eAllSwitcherSources.V6_Dsk3;
            public static eAllSwitcherSources ME6Key4 => eAllSwitcherSources.V6_Dsk4;
            public static eAllSwitcherSources ME7A => eAllSwitcherSources.V7_InputA;
            public static eAllSwitcherSources ME7B => eAllSwitcherSources.V7_InputB;
            public static eAllSwitcherSources ME7C => eAllSwitcherSources.V7_InputC;
            public static eAllSwitcherSources ME7D => eAllSwitcherSources.V7_InputD;
            public static eAllSwitcherSources ME7Key1 => eAllSwitcherSources.V7_Dsk1;
            public static eAllSwitcherSources ME7Key2 => eAllSwitcherSources.V7_Dsk2;
            public static eAllSwitcherSources ME7Key3 => eAllSwitcherSources.V7_Dsk3;
            public static eAllSwitcherSources ME7Key4 => eAllSwitcherSources.V7_Dsk4;
            public static eAllSwitcherSources ME8A => eAllSwitcherSources.V8_InputA;
            public static eAllSwitcherSources ME8B => eAllSwitcherSources.V8_InputB;
            public static eAllSwitcherSources ME8C => eAllSwitcherSources.V8_InputC;
            public static eAllSwitcherSources ME8D => eAllSwitcherSources.V8_InputD;
            public static eAllSwitcherSources ME8Key1 => eAllSwitcherSources.V8_Dsk1;
            public static eAllSwitcherSources ME8Key2 => eAllSwitcherSources.V8_Dsk2;
            public static eAllSwitcherSources ME8Key3 => eAllSwitcherSources.V8_Dsk3;
            public static eAllSwitcherSources ME8Key4 => eAllSwitcherSources.V8_Dsk4;
            // The program source, retriggered after an external input changed; the main pane's source A.
            public static eAllSwitcherSources ExternalInput => eAllSwitcherSources.Main;
            public static eAllSwitcherSources SourceA => eAllSwitcherSources.Main;
        }
    }
}
