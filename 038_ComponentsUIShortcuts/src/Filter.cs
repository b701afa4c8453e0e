namespace Components.UI.Shortcuts
{
        /// <summary>
        /// Used to dynamically alter the action of shortcut delegates. Filters are
        /// applied to a shortcut (or state) prior to being acted on.
        /// </summary>

    public class Filter
    {
        /// <summary>
        /// The default passes arguments through unchanged; subclasses override to rewrite them.
        /// </summary>
        public virtual ShortcutEventArgs FilterShortcut(ShortcutEventArgs args)
        {
            return args;
        }

        public virtual FeedbackEventArgs FilterState(FeedbackEventArgs args)
        {
            return args;
        }
    }
}
