/*
 * Contract for a switcher column: a source with a ColumnType, an id, long and short names and a
 * column index.
 */
using Components.UI.Services.Interfaces.Entities;
using Components.UI.Switcher.Interfaces.Constants;

namespace Components.UI.Switcher.Interfaces.Entities
{
    public interface IColumn : ISource
    {
        ColumnType Type { get; }
        string Id { get; }
        string LongName { get; }
        string ShortName { get; }
        int ColumnIndex { get; }
    }
}
