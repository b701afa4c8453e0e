/*
 * A titled source in a category, with usage flags and a dictionary of extra parameters such as
 * Color.
 */
using Components.UI.Services.Interfaces.Constants;
using System.Collections.Generic;

namespace Components.UI.Services.Interfaces.Entities
{
    public interface ISource
    {
        string Title { get; }

        ISourceCategory SourceCategory { get; }

        SourceUsage SourceUsage { get; }

        IDictionary<string, object> Params { get; }
    }
}
