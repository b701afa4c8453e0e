using System;

namespace Framework.UI.BaseControls
{
    /// <summary>
    /// An item of a list that was clicked or executed: its text and its index.
    /// </summary>
    public class ItemEventArgs : EventArgs
    {
        public string Content { get; private set; }
        public int Index { get; private set; }

        public ItemEventArgs(string content, int index)
        {
            Content = content;
            Index = index;
        }
    }
}
