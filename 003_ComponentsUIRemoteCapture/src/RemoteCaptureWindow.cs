/*
 * Manages a viewer window's network sharing of local recorder folders, per-input display reference
 * counts in a shared switcher state, and a KVM mode and group kept under a local-machine registry
 * key. Share state lives in m_NetworkSharePaths, which a background task fills from the machine's
 * share list before it applies the saved sharing setting through ShareLocalRecorderFolders. The
 * two Adjust methods keep one flag per switcher input, so each source adds at most one reference
 * per input, and they retry the edit until ChangedAndSync returns true. InitKvm reads the mode,
 * SyncKvmMode and SetKvmRegistrySecurity write the key, and Dispose releases the switcher state.
 */
using Components.UI.Config;
using Components.UI.Controls;
using Components.UI.Controls.BaseControls;
using Components.UI.Controls.Slider;
using Components.UI.VideoControls.API;
using Components.UI.VideoUILib;
using Components.UI.VideoUILib.Helpers;
using FrameWork.Communication4.CLR;
using FrameWork.Data.Switcher;
using Framework.Remote;
using Framework.Serialization;
using Framework.UI;
using Framework.UI.Admin;
using Framework.UI.Localization;
using Framework.UI.ViewModels;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Components.UI.RemoteCapture
{
  public class RemoteCaptureWindow : NDIViewerWindow, IDisposable
  {
    /// <summary>
    /// IsAnySourceRecording treats any nonzero count as recording.
    /// </summary>
    protected int m_num_sources_recording = 0;
    protected ShortcutManager m_shortcutManager;
    protected bool m_IsWindowInitialized;
    protected List<string> m_RecordPaths = new List<string>();
    protected bool m_ShareLocalRecorderFolders;
    /// <summary>
    /// Directory paths this window has shared or found already shared, used to avoid sharing a
    /// directory twice.
    /// </summary>
    private List<string> m_NetworkSharePaths = new List<string>();
    /// <summary>
    /// Last recording state reported per switcher input, indexed by input number and grown on
    /// demand with false.
    /// </summary>
    private List<bool> m_RecordQualities = new List<bool>();
    private List<bool> m_HWInputQualities = new List<bool>();
    /// <summary>
    /// Shared switcher state whose per-input DisplayRefCount both Adjust methods raise and lower.
    /// </summary>
    private StateDataNonblocking<input_priority.Builder> m_switcher_input_qualities = new StateDataNonblocking<input_priority.Builder>("Switcher.input_priority", input_priority.CreateBuilder());
    protected const string VIDEO_MODE_REGISTRY_PATH = "Software\\ZennoNia\\Version";
    protected const string KVM_REGISTRY_PATH = "SOFTWARE\\ZennoNia\\KVM";
    /// <summary>
    /// Stays Off unless InitKvm finds an integer Enable value in the registry.
    /// </summary>
    protected RemoteCaptureWindow.KvmMode _kvmMode = RemoteCaptureWindow.KvmMode.Off;
    /// <summary>
    /// Copy of the application's KVM support flag, which decides how SyncKvmMode encodes the stored
    /// mode.
    /// </summary>
    protected bool _kvmReg;
    private bool _Disposed;

    public List<string> RecordPath => this.m_RecordPaths;

    public bool IsAnySourceRecording => this.m_num_sources_recording != 0;

    public string SessionTag { get; set; }

    public string SessionName { get; set; }

    public ShortcutManager ShortcutManager => this.m_shortcutManager;

    public bool IsWindowInitialized
    {
      get => this.m_IsWindowInitialized;
      // The event fires only on a real change, so setting the same value twice raises it once.
      set
      {
        if (this.m_IsWindowInitialized == value)
          return;
        this.m_IsWindowInitialized = value;
        EventHandler windowInitializedEvent = this.OnWindowInitializedEvent;
        if (windowInitializedEvent == null)
          return;
        windowInitializedEvent(this, EventArgs.Empty);
      }
    }

    public bool ShareLocalRecorderFolders
    {
      get => this.m_ShareLocalRecorderFolders;
      // A change is announced first and then applied to every recorder folder at once.
      set
      {
        if (this.m_ShareLocalRecorderFolders == value)
          return;
        this.m_ShareLocalRecorderFolders = value;
        this.NotifyPropertyChanged(nameof (ShareLocalRecorderFolders));
        this.SetNetShareOnLocalRecordFolders(value);
      }
    }

    /// <summary>
    /// Shares or unshares the parent directory of each recorder path under that directory's own
    /// name, e.g. "D:\Media\Rec1" shares "D:\Media\" as "Media", while "D:\Rec1" yields parent
    /// "D:\" with an empty name and is skipped.
    /// </summary>
    protected void SetNetShareOnLocalRecordFolders(bool share)
    {
      try
      {
        // Recorders is indexed by the external input count, so it must hold at least that many
        // entries; any exception ends the loop silently and leaves later recorders untouched.
        for (int index = 0; index < this.m_ExternalInputViewModels.Count; ++index)
        {
          string path = this.m_App.RecordConfiguration.Recorders[index].Path;
          if (!string.IsNullOrEmpty(path) && !WNetConnectionMethods.IsUNCPath(path))
          {
            string directoryName = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(directoryName))
            {
              string fileName = Path.GetFileName(directoryName);
              if (!string.IsNullOrEmpty(fileName))
              {
                if (share)
                {
                  // Several recorders with the same parent share it only once.
                  if (!this.m_NetworkSharePaths.Contains(directoryName))
                  {
                    UiUtils.SharePath(directoryName + "\\", fileName);
                    this.m_NetworkSharePaths.Add(directoryName);
                  }
                }
                else
                {
                  // The unshare call is made even when the directory was never tracked.
                  UiUtils.UnshareSharePath(fileName);
                  if (this.m_NetworkSharePaths.Contains(directoryName))
                    this.m_NetworkSharePaths.Remove(directoryName);
                }
              }
            }
          }
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Unshares the parent of recordPath only when no configured recorder has the same parent
    /// directory, compared as exact, case-sensitive strings.
    /// </summary>
    protected void UnShareRecordFolder(string recordPath)
    {
      try
      {
        if (WNetConnectionMethods.IsUNCPath(recordPath))
          return;
        bool folderUnused = true;
        for (int index = 0; index < this.m_App.RecordConfiguration.Recorders.Count; ++index)
        {
          if (Path.GetDirectoryName(recordPath) == Path.GetDirectoryName(this.m_App.RecordConfiguration.Recorders[index].Path))
          {
            folderUnused = false;
            break;
          }
        }
        if (!folderUnused)
          return;
        string directoryName = Path.GetDirectoryName(recordPath);
        if (string.IsNullOrEmpty(directoryName))
          return;
        string fileName = Path.GetFileName(directoryName);
        if (string.IsNullOrEmpty(fileName))
          return;
        UiUtils.UnshareSharePath(fileName);
        if (!this.m_NetworkSharePaths.Contains(directoryName))
          return;
        this.m_NetworkSharePaths.Remove(directoryName);
      }
      catch
      {
      }
    }

    protected void ShareRecordFolder(string recordPath)
    {
      try
      {
        if (WNetConnectionMethods.IsUNCPath(recordPath))
          return;
        bool notYetShared = true;
        // Each listed share's path is recorded as tracked, and the scan stops at a share whose
        // path matches recordPath ignoring case.
        foreach (WNetConnectionMethods.SHARE_INFO_2 networkShare in WNetConnectionMethods.EnumerateNetworkShares(NetworkUtilities.GetComputerName()))
        {
          // Entries whose net name contains "ERROR" are ignored.
          if (!networkShare.shi2_netname.Contains("ERROR"))
          {
            if (!this.m_NetworkSharePaths.Contains(networkShare.shi2_path))
              this.m_NetworkSharePaths.Add(networkShare.shi2_path);
            if (string.Compare(networkShare.shi2_path, recordPath, StringComparison.OrdinalIgnoreCase) == 0)
            {
              notYetShared = false;
              break;
            }
          }
        }
        if (!notYetShared)
          return;
        DirectoryInfo directoryInfo = new DirectoryInfo(recordPath);
        string name = new DirectoryInfo(recordPath).Name;
        // A drive root such as "D:\" has no parent, so it is never shared; unlike the recorder
        // loop above, the folder itself is shared under its own name.
        if (string.IsNullOrEmpty(name) || directoryInfo.Parent == null)
          return;
        UiUtils.SharePath(recordPath + "\\", name);
        if (this.m_NetworkSharePaths.Contains(recordPath))
          return;
        this.m_NetworkSharePaths.Add(recordPath);
      }
      catch
      {
      }
    }

    /// <summary>
    /// Runs on the thread pool; the final assignment triggers sharing or unsharing only if the
    /// saved setting differs from the current flag.
    /// </summary>
    protected void PopulateNetworkSharePaths()
    {
      Task.Run(() =>
      {
        foreach (WNetConnectionMethods.SHARE_INFO_2 networkShare in WNetConnectionMethods.EnumerateNetworkShares(NetworkUtilities.GetComputerName()))
        {
          if (!networkShare.shi2_netname.Contains("ERROR"))
            this.m_NetworkSharePaths.Add(networkShare.shi2_path);
        }
        this.ShareLocalRecorderFolders = this.m_SerializedSettings.CanShareRecFolders;
      });
    }

    /// <summary>
    /// Example: the first call with input 2 and true grows the flag list to three, pads the
    /// switcher inputs to three and adds 1 to input 2's DisplayRefCount; a repeat call with true
    /// returns early, and a later call with false subtracts 1.
    /// </summary>
    public void AdjustQualityForRecordingState(int switcher_in, bool recording)
    {
      while (this.m_RecordQualities.Count <= switcher_in)
        this.m_RecordQualities.Add(false);
      if (this.m_RecordQualities[switcher_in] == recording)
        return;
      this.m_RecordQualities[switcher_in] = recording;
      // The builder is fetched anew on each pass, so a retry applies the increment to the current
      // state.
      do
      {
        while (this.m_switcher_input_qualities.GetData().InputsCount <= switcher_in)
          this.m_switcher_input_qualities.GetData().AddInputs(new input_priority.Types.input_type.Builder());
        input_priority.Types.input_type.Builder builder = this.m_switcher_input_qualities.GetData().GetInputs(switcher_in).ToBuilder();
        builder.DisplayRefCount += recording ? 1 : -1;
        this.m_switcher_input_qualities.GetData().SetInputs(switcher_in, builder);
      }
      while (!this.m_switcher_input_qualities.ChangedAndSync());
    }

    /// <summary>
    /// Uses its own flag list, so an input that is both recording and a hardware input holds two
    /// references.
    /// </summary>
    public void AdjustQualityForHardwareInputs(int switcher_in, bool isHWInput)
    {
      while (this.m_HWInputQualities.Count <= switcher_in)
        this.m_HWInputQualities.Add(false);
      if (this.m_HWInputQualities[switcher_in] == isHWInput)
        return;
      this.m_HWInputQualities[switcher_in] = isHWInput;
      do
      {
        while (this.m_switcher_input_qualities.GetData().InputsCount <= switcher_in)
          this.m_switcher_input_qualities.GetData().AddInputs(new input_priority.Types.input_type.Builder());
        input_priority.Types.input_type.Builder builder = this.m_switcher_input_qualities.GetData().GetInputs(switcher_in).ToBuilder();
        builder.DisplayRefCount += isHWInput ? 1 : -1;
        this.m_switcher_input_qualities.GetData().SetInputs(switcher_in, builder);
      }
      while (!this.m_switcher_input_qualities.ChangedAndSync());
    }

    protected void InitKvm()
    {
      // Read before the try, so the support flag is set even when the registry cannot be read.
      this._kvmReg = this.m_App.EnableKvmSupport;
      try
      {
        RegistryKey registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\ZennoNia\\KVM");
        if (registryKey == null)
          return;
        // A missing key or a non-integer value leaves the current mode; the stored integer is
        // reinterpreted as the enum.
        if (registryKey.GetValue("Enable") is int storedMode)
          this._kvmMode = (RemoteCaptureWindow.KvmMode) storedMode;
      }
      catch
      {
        // Any registry error resets the mode to Off.
        this._kvmMode = RemoteCaptureWindow.KvmMode.Off;
      }
    }

    /// <summary>
    /// Writes the mode as a DWORD. When KVM support is off, the mode value is shifted right by 3
    /// before it is stored. The key is created with explicit security; if that fails it is opened
    /// for writing, and nothing is stored when that also fails.
    /// </summary>
    protected void SyncKvmMode()
    {
      RegistryKey registryKey;
      try
      {
        registryKey = Registry.LocalMachine.CreateSubKey("SOFTWARE\\ZennoNia\\KVM", RegistryKeyPermissionCheck.ReadWriteSubTree, ZennoNiaRegistrySecurity.GetZennoNiaRegistrySecurity());
      }
      catch
      {
        try
        {
          registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\ZennoNia\\KVM", true);
        }
        catch
        {
          registryKey = null;
        }
      }
      if (registryKey == null)
        return;
      // When _kvmReg is true the enum's uint value is cast to int unchecked, so values above
      // int.MaxValue are stored as negative DWORD bit patterns.
      registryKey.SetValue("Enable", this._kvmReg ? (int) this._kvmMode : ((int) this._kvmMode >> 3), RegistryValueKind.DWord);
    }

    protected void SetKvmRegistrySecurity()
    {
      // Stays empty if the key is missing; a non-string Group value becomes null through the as
      // cast.
      string storedGroup = string.Empty;
      try
      {
        RegistryKey registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\ZennoNia\\KVM");
        if (registryKey != null)
          storedGroup = registryKey.GetValue("Group") as string;
      }
      catch
      {
      }
      NdiSecurityDialog ndiSecurityDialog = new NdiSecurityDialog();
      ndiSecurityDialog.Owner = this;
      ndiSecurityDialog.Group = storedGroup;
      // ShowDialog returns bool?, so both false and null cancel without writing.
      if (ndiSecurityDialog.ShowDialog() != true)
        return;
      string newGroup = ndiSecurityDialog.Group ?? string.Empty;
      RegistryKey registryKey1;
      // Same create-then-open fallback as SyncKvmMode.
      try
      {
        registryKey1 = Registry.LocalMachine.CreateSubKey("SOFTWARE\\ZennoNia\\KVM", RegistryKeyPermissionCheck.ReadWriteSubTree, ZennoNiaRegistrySecurity.GetZennoNiaRegistrySecurity());
      }
      catch
      {
        try
        {
          registryKey1 = Registry.LocalMachine.OpenSubKey("SOFTWARE\\ZennoNia\\KVM", true);
        }
        catch
        {
          registryKey1 = null;
        }
      }
      if (registryKey1 == null)
        return;
      registryKey1.SetValue("Group", newGroup, RegistryValueKind.String);
    }

    public event EventHandler OnWindowInitializedEvent;

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The flag makes repeat calls no-ops, and the switcher state is released only on the Dispose()
    /// path.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (this._Disposed)
        return;
      if (disposing && this.m_switcher_input_qualities != null)
      {
        this.m_switcher_input_qualities.Dispose();
        this.m_switcher_input_qualities = null;
      }
      this._Disposed = true;
    }

    /// <summary>
    /// Values are stored in and read from the registry Enable value.
    /// </summary>
    protected enum KvmMode : uint
    {
      Off = 541281737,
      MonitorOnly = 658844857,
      FullControl = 2706408686,
    }
  }
}
