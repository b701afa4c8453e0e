/*
 * A source entry whose title, category and usage flags are set once by the constructor, while Tag
 * and the contents of Params stay open to callers.
 */
using Components.UI.Services.Interfaces.Constants;
using Components.UI.Services.Interfaces.Entities;
using System.Collections.Generic;

namespace Components.UI.Services.Entities
{
    public class Source : ISource
    {
        public Source(string title, ISourceCategory category, SourceUsage usage)
        {
            Title = title;
            SourceCategory = category;
            SourceUsage = usage;
            // Params starts empty, so readers such as SourceHelper can look up keys like Color
            // without a null check.
            Params = new Dictionary<string, object>();
        }

        public string Title { get; private set; }

        public ISourceCategory SourceCategory { get; private set; }

        public SourceUsage SourceUsage { get; private set; }

        public object Tag { get; set; }

        public IDictionary<string, object> Params { get; private set; }
    }
}
