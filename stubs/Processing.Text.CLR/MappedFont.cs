// Stand-in for the engine's title renderer bridge (Processing.Text.CLR.MappedFont): an installed
// GDI font family under its GDI name.
namespace Processing.Text.CLR
{
    public class MappedFont
    {
        public string GDIName { get; set; }

        public override string ToString()
        {
            return GDIName;
        }
    }
}
