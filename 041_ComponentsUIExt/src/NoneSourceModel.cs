/*
 * Placeholder for choosing no source: it keeps the given name, InputSourceType None and the shared
 * default picture.
 */
using System;

namespace Components.UI.Ext
{
    public class NoneSourceModel : ExternalSourceModel
    {
        public NoneSourceModel(String name)
        {
            Name = name;
            InputSourceType = InputSourceType.None;
        }

        public override System.Windows.Media.ImageSource Thumbnail
        {
            get { return DefaultThumbnail; }
        }
    }
}
