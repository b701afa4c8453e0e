/*
 * Contract for a named page that is updated from an XML string.
 */
namespace Components.UI.Macros
{
    public interface IMacroWebInterface
    {
        string PageName { get; }

        void UpdatePage(string xmlString);
    }
}
