namespace Components.UI.Controls
{
    /// <summary>
    /// A list of tags as the replay program's code names it when it asks whether a tab holds one; the replay
    /// program's Tags is one.
    /// </summary>
    public interface Tags
    {
    }
}
