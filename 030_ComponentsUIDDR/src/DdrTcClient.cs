/*
 * Holds a named client together with a failure count that starts at zero.
 */
namespace Components.UI.DDR
{
    public class DdrTcClient
    {
        public string Name { get; set; }

        public int NumFailures { get; set; }

        public DdrTcClient(string name)
        {
            this.Name = name;
            NumFailures = 0;
        }
    }
}
