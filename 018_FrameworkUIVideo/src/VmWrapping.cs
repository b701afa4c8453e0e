using System;
using System.Linq;

using FrameWork.Communication4.CLR;
using FrameWork.RemoteSource.CLR;


namespace Framework.UI.Video
{
  /// <summary>
  /// Base class for generic versions.
  /// </summary>
  public class VmStateDataBase<TBuilder, TCallback> : StateData<TBuilder> 
          where TBuilder : Google.ProtocolBuffers.IBuilderLite
          where TCallback : ICallbackInterface, new()
  {
    #region - Construct -

    /// <summary>
    /// Constructor
    /// </summary>
    public VmStateDataBase(string fcName)
      : base(fcName, Activator.CreateInstance(typeof(TBuilder)) as Google.ProtocolBuffers.IBuilderLite, new TCallback())
    {
    }

    #endregion
    #region - Methods -

    /// <summary>
    /// Returns the current buffer of the client data
    /// </summary>
    public Google.ProtocolBuffers.IBuilderLite GetBuilder()
    {
      return this.GetData();
    }

    #endregion
  }

  /// <summary>
  /// Version of StateData when you want to use a callback to ViewModel.
  /// </summary>
  public class VmStateData<TBuilder> : VmStateDataBase<TBuilder, VmStateData<TBuilder>.Callback>, IVmStateData
          where TBuilder : Google.ProtocolBuffers.IBuilderLite
  {
    public event EventHandler DataChanged;

    #region - Callback -

    /// <summary>
    /// Callback class.
    /// </summary>
    public class Callback : ManagedCallback
    {
      /// <summary>
      /// The event is raised with the StateData as sender, which is what
      /// RootViewModel.OnDataChanged casts.
      /// </summary>
      public override void Changed<ValueType>(StateData<ValueType> data)
      {
        VmStateData<TBuilder> ourSd = data as VmStateData<TBuilder>;

        if (ourSd.DataChanged != null)
          ourSd.DataChanged(data, EventArgs.Empty);
      }
    }

    #endregion
    #region - Construct -

    /// <summary>
    /// Constructor
    /// </summary>
    public VmStateData(string fcName)
      : base(fcName)
    {
    }

    #endregion

    #region IVmStateData Members

    bool IVmStateData.Sync()
    {
      return base.Sync();
    }

    bool IVmStateData.SyncNeeded()
    {
      return base.SyncNeeded();
    }

    bool IVmStateData.ChangedAndSync()
    {
      return base.ChangedAndSync();
    }

    bool IVmStateData.RequiresRestoreDefaults()
    {
      return base.RequiresRestoreDefaults();
    }

    #endregion
  }

  /// <summary>
  /// Version of StateData when you want to use a callback to ViewModel.
  /// </summary>
  public class VmStateDataEvent<TBuilder> : VmStateDataBase<TBuilder, ManagedEvent>, IVmStateData
          where TBuilder : Google.ProtocolBuffers.IBuilderLite
  {
    /// <summary>
    /// No callback in this class raises this event.
    /// </summary>
    public event EventHandler DataChanged;

    #region - Construct -

    /// <summary>
    /// Constructor
    /// </summary>
    public VmStateDataEvent(string fcName)
      : base(fcName)
    {
    }

    #endregion

    #region IVmStateData Members

    bool IVmStateData.Sync()
    {
      return base.Sync();
    }

    bool IVmStateData.SyncNeeded()
    {
      return base.SyncNeeded();
    }

    bool IVmStateData.ChangedAndSync()
    {
      return base.ChangedAndSync();
    }

    bool IVmStateData.RequiresRestoreDefaults()
    {
      return base.RequiresRestoreDefaults();
    }

    #endregion
  }

  /// <summary>
  /// Derives from RoootViewModel to automatically construct and maintain VmStateData object.
  /// </summary>
  public class RootViewModel<TBuilder> : RootViewModel
          where TBuilder : Google.ProtocolBuffers.IBuilderLite
  {
    /// <summary>
    /// A root with exactly one state data of TBuilder, created from the fcName that is passed in.
    /// </summary>
    public RootViewModel(string fcName)
      : base(new VmStateData<TBuilder>[] { new VmStateData<TBuilder>(fcName) })
    {
    }
    public static System.Windows.DependencyProperty RegisterList<I>(string propertyName, Type ownerType)
    {
      return System.Windows.DependencyProperty.Register(propertyName, typeof(System.Collections.ObjectModel.ObservableCollection<I>), ownerType);
    }

  }
}
