/*
 * A titled node in a source tree. Only Title is fixed; child categories, sources and Tag can be
 * set after construction.
 */
using Components.UI.Services.Interfaces.Entities;

namespace Components.UI.Services.Entities
{
    public class SourceCategory : ISourceCategory
    {
        public SourceCategory(string title)
        {
            Title = title;
        }

        public string Title { get; private set; }

        public ISourceCategory[] Categories { get; set; }

        public ISource[] Sources { get; set; }

        public object Tag { get; set; }
    }
}
