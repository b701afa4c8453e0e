/*
 * Contract for a switcher input's names, alias, type string and input number, visible only inside
 * this assembly.
 */
namespace Components.UI.Switcher
{
    internal interface ISwitcherInput
    {
        string InternalName { get; set; }
        string DefaultLongName { get; set; }
        string DefaultShortName { get; set; }
        string Alias { get; set; }
        string Type { get; set; }
        int SwitcherInputNumber { get; set; }
    }
}
