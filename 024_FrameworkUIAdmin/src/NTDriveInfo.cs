using System;
using System.Linq;
using System.IO;

namespace Framework.UI.Admin
{
  /// <summary>
  /// This is a stand-in for a regular DriveInfo object. It wraps a regular DriveInfo object and exposes its members.
  /// </summary>
  public sealed class NTDriveInfo
  {
    private DriveInfo m_driveinfo;

    /// <summary>
    /// CTOR with the drive name as a string.
    /// </summary>
    /// <param name="driveName"></param>
    public NTDriveInfo(String driveName)
    {
      // DriveInfo accepts a drive letter or a root, e.g. "C" or "C:\".
      m_driveinfo = new DriveInfo(driveName);
    }
    
    public NTDriveInfo(DriveInfo drive)
    {
      m_driveinfo = drive;
    }

    /// <summary>
    /// Wrapped method from System.IO.DriveInfo
    /// </summary>
    public long AvailableFreeSpace
    {
      get 
      {
        // Reading this and most other members throws when the drive is not ready. Check IsReady
        // first.
        return m_driveinfo.AvailableFreeSpace;
      }
    }

    /// <summary>
    /// Wrapped method from System.IO.DriveInfo
    /// </summary>
    public String DriveFormat
    {
      get 
      {
        return m_driveinfo.DriveFormat;
      }
    }
    /// <summary>
    /// Wrapped method from System.IO.DriveInfo
    /// </summary>
    public System.IO.DriveType DriveType
    {
      get 
      {
        return m_driveinfo.DriveType;
      }
    }
    /// <summary>
    /// Wrapped method from System.IO.DriveInfo
    /// </summary>
    public bool IsReady
    {
      get 
      {
        return m_driveinfo.IsReady;
      }
    }
    /// <summary>
    /// Wrapped method from System.IO.DriveInfo
    /// </summary>
    public String Name
    {
      get 
      {
        return m_driveinfo.Name;
      }
    }
    /// <summary>
    /// Wrapped method from System.IO.DriveInfo
    /// </summary>
    public System.IO.DirectoryInfo RootDirectory
    {
      get 
      {
        return m_driveinfo.RootDirectory;
      }
    }
    /// <summary>
    /// Wrapped method from System.IO.DriveInfo
    /// </summary>
    public long TotalFreeSpace
    {
      get 
      {
        return m_driveinfo.TotalFreeSpace;
      }
    }
    /// <summary>
    /// Wrapped method from System.IO.DriveInfo
    /// </summary>
    public long TotalSize
    {
      get 
      {
        return m_driveinfo.TotalSize;
      }
    }
    /// <summary>
    /// Wrapped method from System.IO.DriveInfo
    /// </summary>
    public String VolumeLabel
    {
      get 
      {
        return m_driveinfo.VolumeLabel;
      }
      set 
      {
        // Setting this renames the volume itself, not just this object.
        m_driveinfo.VolumeLabel = value;
      }
    }

    public string DriveLetterPretty
    {
      get
      {
        // "C:\" gives " (C:)". The leading space lets it be appended to a label.
        return " (" + m_driveinfo.Name.Replace("\\", "") + ")";
      }
    }
    public override string ToString()
    {
      // A volume labelled "Data" on "C:\" gives "Data (C:)". Reading the label needs the drive to
      // be ready.
      return m_driveinfo.VolumeLabel + " (" + m_driveinfo.Name.Replace("\\", "") + ")";
    }
  }
}
