namespace Components.UI.Ext
{
     /// <summary>
     /// Kind of entry shown in an input source list. Separator marks a divider row rather than a
     /// real source.
     /// </summary>
     public enum InputSourceType
        {
            None,
            NDISource,
            ExtSource,
            MediaSource,
            FollowSource,
            Separator
        }

}
