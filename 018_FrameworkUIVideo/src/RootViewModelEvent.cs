namespace Framework.UI.Video
{
  /// <summary>
  /// A root view model over one state data of TBuilder that is kept by a ManagedEvent rather than
  /// a callback: it is brought up to date by Sync and ChangedAndSync, not by change notifications.
  /// </summary>
  public class RootViewModelEvent<TBuilder> : RootViewModel
          where TBuilder : Google.ProtocolBuffers.IBuilderLite
  {
    public RootViewModelEvent(string fcName)
      : base(new VmStateDataEvent<TBuilder>[] { new VmStateDataEvent<TBuilder>(fcName) })
    {
    }
  }
}
