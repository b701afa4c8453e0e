namespace Components.UI.Switcher
{
    /// <summary>
    /// An element with its position in the sequence it was taken from.
    /// </summary>
    internal class IndexedItem<TValue, TIndex>
    {
        public IndexedItem(TValue value, TIndex index)
        {
            Value = value;
            Index = index;
        }

        public TValue Value { get; private set; }

        public TIndex Index { get; private set; }
    }
}
