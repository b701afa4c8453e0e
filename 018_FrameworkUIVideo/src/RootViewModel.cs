/*
 * Keeps one view-model tree in step with several protocol-buffer state data objects. Each
 * IVmStateData that is added gets subscribed for change notices, and its builder is listed in
 * _buffers, one per builder type. When a state data reports a change, OnDataChanged copies its
 * builder, syncs it, hands the old and new builders to SetNewData and raises DataChanged on the
 * thread pool. Sync and ChangedAndSync do the same on demand for the listed state data. This work
 * runs under _ProtoDataLock, and while any ChangeBlock is open, change notices are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using System.Windows;
using Framework.UI.Admin;

namespace Framework.UI.Video
{
  public class RootViewModel : ViewModel
  {
    public event EventHandler DataChanged;
    protected List<IVmStateData> m_VmDataList = new List<IVmStateData>();

    private HashSet<ChangeBlock> m_ChangeBlocks = new HashSet<ChangeBlock>();

    internal object _ProtoDataLock = new object();

    public RootViewModel(IEnumerable<IVmStateData> vmDataEnum) : base(null, null) 
    {
      _owner = this;
      // Defaults are restored once, after Init, if any one of the state data asks for it.
      bool requireRestore = false;
      foreach(IVmStateData vmData in vmDataEnum)
      {
        AddVmData(vmData);
        if (vmData.RequiresRestoreDefaults()==true)
          requireRestore = true;
      }

      Init();
      if(requireRestore == true)
        RestoreDefaults(false);

    }

    /// <summary>
    /// A root over several state data given one by one, such as a store and its UI store.
    /// </summary>
    public RootViewModel(params IVmStateData[] vmData) : this((IEnumerable<IVmStateData>)vmData)
    {
    }

    protected void OnDataChanged(object sender, EventArgs e)
    {
      lock (_ProtoDataLock)
      {
        // A change notice that arrives while any ChangeBlock is open is dropped, not queued.
        if (m_ChangeBlocks.Count > 0)
          return;

        if (Application.Current != null && Application.Current.Dispatcher != null && !Application.Current.Dispatcher.HasShutdownStarted)
        {

          try
          {
            IVmStateData data = sender as IVmStateData;
            if (data == null)
              return;

            // The copy is taken before Sync so that SetNewData receives the builder both as it was
            // and as it is now.
            Google.ProtocolBuffers.IBuilderLite origData = data == null ? null : data.GetBuilder().WeakClone();

            data.Sync();
            SetNewData(origData, data.GetBuilder(), false);

            TriggerDataChanged();
          }
          catch (Exception) { }
        }
      }
    }

    protected void TriggerDataChanged()
    {
      // Raised through Task.Run, so handlers do not run on the thread that reported the change.
      Task.Run(() =>
        {
          if(DataChanged != null)
            DataChanged(this, EventArgs.Empty);
        });
    }

    public virtual bool AddVmData(IVmStateData vmdata)
    {
      Google.ProtocolBuffers.IBuilderLite builder;

      lock (_ProtoDataLock)
      {
        vmdata.DataChanged += new EventHandler(OnDataChanged);

        builder = vmdata.GetBuilder();

        // Only one state data per builder type is kept; a second with the same builder type
        // returns false and is not listed.
        foreach (Google.ProtocolBuffers.IBuilderLite existingBuild in _buffers)
        {
          if (existingBuild.GetType() == builder.GetType())
            return false;
        }

        m_VmDataList.Add(vmdata);
        _buffers.Add(builder);
      }

      // Before initialization the builder is only listed; after it, the new data is pushed into
      // the tree at once with no previous state.
      if (_isInitialized == true)
      {
        SetNewData(null, builder);
      }

      return true;
    }

    public virtual bool Sync()
    {
      bool retval = false;

      lock (_ProtoDataLock)
      {
        foreach (IVmStateData vmData in m_VmDataList)
        {
          Google.ProtocolBuffers.IBuilderLite origData = vmData.GetBuilder() == null ? null : vmData.GetBuilder().WeakClone();
          if (vmData.SyncNeeded() == true)
          {
            // Sync is evaluated before the ||, so every state data that needs it is synced even
            // once retval is true; the result is true if any Sync returned true.
            retval = vmData.Sync() || retval;

            SetNewData(origData, vmData.GetBuilder(), false);
          }
        }
      }

      return retval;
    }

    public virtual bool ChangedAndSync(ChangeBlock changeBlock = null)
    {
      bool allSynced = true;

      lock (_ProtoDataLock)
      {
        // The caller's own block is not counted: with only that block open the sync goes ahead,
        // while any other open block makes this return true at once.
        int count = m_ChangeBlocks.Where(cb => (cb != changeBlock) && (cb != null)).Count();

        if (count > 0)
          return true;

        if (RequiresSync)
        {
          foreach (IVmStateData vmData in m_VmDataList)
          {
            lock (_ProtoDataLock)
            {
              // ChangedAndSync on the state data is asked only when SyncNeeded is false; either
              // way, a resync makes the overall result false.
              if (vmData.SyncNeeded() || (vmData.ChangedAndSync() == false))
              {
                allSynced = false;
                Google.ProtocolBuffers.IBuilderLite origData = vmData.GetBuilder() == null ? null : vmData.GetBuilder().WeakClone();
                vmData.Sync();
                SetNewData(origData, vmData.GetBuilder(), false);
              }
            }
          }
        }

        if (allSynced)
        {
          ClearRequireSyncs();
        }
      }

      return allSynced;
    }

    public class ChangeBlock : IDisposable
    {
      RootViewModel _Parent;

      public ChangeBlock(RootViewModel parent)
      {
        // With a null parent the block registers nowhere and its Dispose does nothing.
        if (parent != null)
        {
          _Parent = parent;

          lock (_Parent._ProtoDataLock)
          {
            _Parent.m_ChangeBlocks.Add(this);
          }
        }
      }

      ~ChangeBlock()
      {
        Dispose();
      }

      public void Dispose()
      {
        if (_Parent != null)
        {
          lock (_Parent._ProtoDataLock)
          {
            // Remove succeeds only once, so a later Dispose, such as the finalizer's after an
            // explicit Dispose, does nothing more.
            if (_Parent.m_ChangeBlocks.Remove(this))
            {
              var x = _Parent.RequiresSync;
            }
          }
        }
      }
    }
  }

}
