// Stand-in for the engine's remote-source bridge (FrameWork.RemoteSource.IdentifySources.CLR.RemoteSource):
// one machine found on the network that can take a render, named by its description.
namespace FrameWork.RemoteSource.IdentifySources.CLR
{
    public class RemoteSource
    {
        public RemoteSource(string description)
        {
            Description = description;
        }

        public string Description { get; private set; }
    }
}
