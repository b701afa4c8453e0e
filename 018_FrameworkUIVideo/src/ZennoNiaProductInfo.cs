/*
 * Builds a product description by running a Version.exe found relative to the entry assembly and
 * adding the primary display adapter's name; if the file is missing, cannot be started or fails on
 * IO, a fixed unknown-version text is returned instead.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Diagnostics;
using System.IO;

using Framework.UI.Graphics;

namespace Framework.UI.Video
{
  public class ZennoNiaProductInfo
  {
    public const string VERSION_EXE_PATH = "\\Drivers\\HDBins\\Version.exe";

    private static string m_VideoCardName;

    public static string VideoCardName 
    {
      get
      {
        // Read from DisplayManager on every get; the static field only keeps the last value read.
        m_VideoCardName = DisplayManager.PrimaryDisplay.AdapterName;

        return m_VideoCardName;
      }
    }

    public static string VersionInfo
    {
      get
      {
        //Check to make sure the Version.exe in the HDBins directory exists
        try
        {
          //Get the current executing directory of this application
          string currentdir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
          DirectoryInfo di = new DirectoryInfo(currentdir);
          //Get parent of executing directory
          string toolsDir = di.Parent.FullName;
          //Append the full path to the current Version.exe
          string versionFile = toolsDir + VERSION_EXE_PATH;
          if (!File.Exists(versionFile))
          {
            return "Hardware Version Unknown\n";
          }

          Process extProc = new Process
          {
            StartInfo =
            {
              FileName = versionFile,
              UseShellExecute = false,
              RedirectStandardOutput = true,
              CreateNoWindow = true,
              WindowStyle = ProcessWindowStyle.Hidden
            }
          };

          extProc.Start();
          // Output is read to the end before WaitForExit, so the child cannot block on a full
          // output pipe while this thread waits for it to exit.
          string sOut = extProc.StandardOutput.ReadToEnd();
          extProc.WaitForExit();

          return "Hardware Version\n" + sOut + "\nVideo Card\n" + VideoCardName;
        }
        catch (IOException)
        {
          return "Hardware Version Unknown\n";
        }
        catch (Win32Exception)
        {
          // Process.Start raises Win32Exception when the file cannot be started; it and
          // IOException are the only exceptions turned into the unknown text, and any other
          // propagates.
          return "Hardware Version Unknown\n";
        }
      }
    }
  }
}
