namespace Components.UI.DDR
{
    /// <summary>
    /// One recorded camera angle of a clip, as listed in the clip's "angles" XML: the title shown
    /// in the menu and the file that plays it.
    /// </summary>
    public class Angle
    {
        public Angle(string title, string path)
        {
            Title = title;
            Path = path;
        }

        public string Title { get; }
        public string Path { get; }
    }
}
