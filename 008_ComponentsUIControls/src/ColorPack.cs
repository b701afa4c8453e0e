using System.Windows.Media;

namespace Components.UI.Controls
{
    /// <summary>
    /// A colour group: its brush and its name, shown by a ColorGroupItem.
    /// </summary>
    public class ColorPack
    {
        public ColorPack(Brush brush, string name)
        {
            Brush = brush;
            Name = name;
        }

        public Brush Brush { get; private set; }
        public string Name { get; private set; }
    }
}
