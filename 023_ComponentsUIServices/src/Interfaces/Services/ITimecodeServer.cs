namespace Components.UI.Services.Interfaces.Services
{
    /// <summary>
    /// The program's timecode server as ITCHDLiveService hands it on; users cast it to the
    /// interface they need (the DDR's IDdrTimecodeServer).
    /// </summary>
    public interface ITimecodeServer
    {
    }
}
