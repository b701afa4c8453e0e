/*
 * Loads monitor workspaces, the record folder and the folder-sharing flag from session attributes
 * on construction, and Save writes them back.
 */
using System;
using Components.UI.Config;

namespace Components.UI.RemoteCapture
{
  public class SerializedSettings
  {
    public int PrimaryMonitorWorkspace { get; set; }

    public int SecondaryMonitorWorkspace { get; set; }

    public string RecordFolder { get; set; }

    public string GrabFolder { get; set; }

    public bool CanShareRecFolders { get; set; }

    public SerializedSettings(int num_inputs)
    {
      // Defaults are workspace 0 and sharing on; RecordFolder stays null when its attribute is
      // empty.
      this.PrimaryMonitorWorkspace = this.SecondaryMonitorWorkspace = 0;
      this.CanShareRecFolders = true;
      string attribute = SessionHandler.GetSessionHandler().GetAttribute("Layout", "Monitor_1");
      // Convert.ToInt32 and bool.Parse throw on non-numeric or non-boolean text.
      if (!string.IsNullOrEmpty(attribute))
        this.PrimaryMonitorWorkspace = Convert.ToInt32(attribute);
      attribute = SessionHandler.GetSessionHandler().GetAttribute("Layout", "Monitor_2");
      if (!string.IsNullOrEmpty(attribute))
        this.SecondaryMonitorWorkspace = Convert.ToInt32(attribute);
      attribute = SessionHandler.GetSessionHandler().GetAttribute("RecordFolderPath");
      if (!string.IsNullOrEmpty(attribute))
        this.RecordFolder = attribute;
      attribute = SessionHandler.GetSessionHandler().GetAttribute("CanShareRecFolders");
      // The early return only skips the last assignment, keeping the sharing default.
      if (string.IsNullOrEmpty(attribute))
        return;
      this.CanShareRecFolders = bool.Parse(attribute);
    }

    public void Save()
    {
      // Empty values are written too, since each property is saved unconditionally.
      SessionHandler.GetSessionHandler().SetAttribute("Layout", this.PrimaryMonitorWorkspace.ToString(), "Monitor_1", true);
      SessionHandler.GetSessionHandler().SetAttribute("Layout", this.SecondaryMonitorWorkspace.ToString(), "Monitor_2", true);
      SessionHandler.GetSessionHandler().SetAttribute("RecordFolderPath", this.RecordFolder, true);
      SessionHandler.GetSessionHandler().SetAttribute("CanShareRecFolders", this.CanShareRecFolders.ToString(), true);
    }
  }
}
