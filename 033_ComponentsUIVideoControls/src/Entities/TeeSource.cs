/*
 * Pairs a source kind with an index in a small mutable holder that its constructor fills.
 */
using System;

namespace Components.UI.VideoControls.Entities
{
    public class TeeSource
    {
        public TeeSource(TeeSourceType type, int index)
        {
            Type = type;
            Index = index;
        }

        public TeeSourceType Type { get; set; }

        public int Index { get; set; }


    }
}
