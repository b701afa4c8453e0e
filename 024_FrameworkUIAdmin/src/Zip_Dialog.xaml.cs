/*
 * Runs a zip extract, add-directory or save on a background thread while this window shows
 * progress for the current entry and the whole job, a finished-entry count and an estimated time
 * remaining. Window_Loaded starts the animation and the worker thread. The worker sums sizes,
 * checks free disk space, hooks the library's progress events and calls into the zip file. Each
 * progress event goes through CalculateProgress onto the UI thread, which resizes the bars,
 * updates the text and adds to m_ProcessedSize and m_Count. The worker's finally block closes the
 * window through the dispatcher, whether the work succeeded or not.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Components.UI.WindowedControls;
using System.Net.Mail;
using System.Net.NetworkInformation;
using Framework.UI.Commands;
using System.Windows.Media.Animation;
using System.Threading;
using FrameWork.Debug.CLR;
using Components.UI;
using Components.UI.Config;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Windows.Interop;
using Framework.UI.Localization;
using System.Windows.Media.Effects;
using Microsoft.Win32;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Xml.Serialization;
using System.Windows.Threading;
using System.ServiceModel;
using Framework;




namespace Framework.UI.Admin
{
  /// <summary>
  /// Interaction logic for Zip_Dialog.xaml
  /// </summary>
  public partial class Zip_Dialog : Window
  {
    Storyboard m_ZipStoryboard;
    /// <summary>
    /// 0 on success; set to 1 when the target drive lacks space or the worker catches an exception,
    /// including an abort from Cancel_Backup.
    /// </summary>
    public int ExitCode { get; set; }
    private DateTime m_OpenedTime = DateTime.Now;
    private DateTime m_LastETAUpdate = DateTime.Now;
    public enum ZipAction
    {
      Extract,
      AddDirectory,
      Save
    }

    Ionic.Zip.ZipFile m_ZipFile;
    string m_Path;
    string m_PathInArchive;
    ZipAction m_Action;

    Thread m_ProcessingThread;
    /// <summary>
    /// Overall byte total for the total bar and ETA. For Extract the worker adds up the entries'
    /// uncompressed sizes; for Save it comes only from the totalSize constructor. When it stays
    /// zero, the total bar and ETA are never updated.
    /// </summary>
    ulong m_TotalSize;
    /// <summary>
    /// Bytes of entries already finished. It is added to the current entry's bytes to give overall
    /// progress.
    /// </summary>
    ulong m_ProcessedSize;
    int m_Count;

    public Zip_Dialog(Ionic.Zip.ZipFile zf, ZipAction action)
    {
      m_ZipFile = zf;
      m_Path = "";
      m_PathInArchive = "";
      m_Action = action;
      InitializeComponent();
      ExitCode = 0;
    }

    public Zip_Dialog(Ionic.Zip.ZipFile zf, ZipAction action, string dir)
    {
      m_ZipFile = zf;
      m_Path = dir;
      m_PathInArchive = "";
      m_Action = action;
      InitializeComponent();
      ExitCode = 0;
    }

    public Zip_Dialog(Ionic.Zip.ZipFile zf, ZipAction action, long totalSize)
    {
      m_ZipFile = zf;
      m_Path = "";
      m_PathInArchive = "";
      m_Action = action;
      m_TotalSize = (ulong)totalSize;
      InitializeComponent();
      ExitCode = 0;
    }

    public Zip_Dialog(Ionic.Zip.ZipFile zf, ZipAction action, string dir, string pathInArchive)
    {
      m_ZipFile = zf;
      m_Path = dir;
      m_PathInArchive = pathInArchive;
      m_Action = action;
      InitializeComponent();
      ExitCode = 0;
    }

    /// <summary>
    /// Leaves m_ZipFile null, so the worker skips all work and the window closes as soon as it
    /// loads.
    /// </summary>
    public Zip_Dialog()
    {
      InitializeComponent();
    }

    public void Complete()
    {
      this.Close();
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      m_OpenedTime = DateTime.Now;
      m_LastETAUpdate = DateTime.Now;
      m_ZipStoryboard = this.FindResource("Zip Animation") as Storyboard;
      if (m_ZipStoryboard != null)
      {
        m_ZipStoryboard.Begin();
      }

      m_ProcessingThread = new Thread(() =>
      {
        try
        {
          if (m_ZipFile != null && m_Path != null)
          {
            if (m_Action == ZipAction.Extract)
            {
              foreach (Ionic.Zip.ZipEntry entry in m_ZipFile.Entries)
              {
                m_TotalSize += (ulong)entry.UncompressedSize;
              }

              this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { Count_Text.Text = "0 of " + m_ZipFile.Entries.Count.ToString(); }));

              // Needed bytes must be strictly less than the figure DiskSpaceChecker gives for the
              // target path, so an exact match counts as not enough.
              if (m_TotalSize < DiskSpaceChecker.BytesOnDriveForPath(m_Path))
              {
                m_ZipFile.ExtractProgress += ZipExtractProgress;
                m_ZipFile.ExtractAll(m_Path);
              }
              else
              {
                ExitCode = 1;
                MessageBox.Show("Not enough space on drive to complete Session archive operation.");
              }
            }
            else if (m_Action == ZipAction.AddDirectory)
            {
              m_ZipFile.AddDirectory(m_Path, m_PathInArchive);
            }
            else if (m_Action == ZipAction.Save)
            {
              this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { Count_Text.Text = "0 of " + m_ZipFile.Entries.Count.ToString(); }));

              // For Save the space check uses the archive's own file name as the target path.
              if (m_TotalSize < DiskSpaceChecker.BytesOnDriveForPath(m_ZipFile.Name))
              {
                m_ZipFile.SaveProgress += ZipSaveProgress;
                m_ZipFile.Save();
              }
              else
              {
                ExitCode = 1;
                MessageBox.Show("Not enough space on drive to complete Session archive operation.");
              }
            }
          }
        }
        catch
        {
          ExitCode = 1;
        }
        finally
        {
          // Close must run on the UI thread. Doing it in finally means the dialog closes after
          // success, failure or abort alike.
          this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { Complete(); }));
        }

      });
      // A background thread does not keep the process alive if the application exits
      // mid-operation.
      m_ProcessingThread.IsBackground = true;
      m_ProcessingThread.Start();
    }

    /// <summary>
    /// Extract and save events carry the same three values, so both handlers funnel into one
    /// routine.
    /// </summary>
    private void ZipExtractProgress(object sender, Ionic.Zip.ExtractProgressEventArgs e)
    {
      CalculateProgress(e.BytesTransferred, e.TotalBytesToTransfer, e.CurrentEntry);
    }

    private void ZipSaveProgress(object sender, Ionic.Zip.SaveProgressEventArgs e)
    {
      CalculateProgress(e.BytesTransferred, e.TotalBytesToTransfer, e.CurrentEntry);
    }

    private void CalculateProgress(Int64 bytesTransfered, Int64 totalBytesToTransfer, Ionic.Zip.ZipEntry currentEntry)
    {
      // Invoke is synchronous, so the worker waits while the controls and the counters m_Count and
      // m_ProcessedSize are updated on the UI thread only.
      this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
      {
        if (totalBytesToTransfer > 0)
        {
          // The width is the grid width times the fraction done. For example, 50 of 200 bytes in a
          // 400-wide grid gives 100.
          Int32 progressInt = (Int32)(ProgressGrid.ActualWidth * ((double)bytesTransfered / (double)totalBytesToTransfer));
          ProgressRect.Width = progressInt;

          Filename_Text.Text = currentEntry.FileName;
          if (m_TotalSize > 0)
          {
            ulong overallAmountTransferred = ((ulong)bytesTransfered) + m_ProcessedSize;
            Int32 progressIntTotal = (Int32)(TotalProgressGrid.ActualWidth * ((double)overallAmountTransferred / (double)m_TotalSize));
            TotalProgressRect.Width = progressIntTotal;

            DateTime now = DateTime.Now;
            TimeSpan timeSinceLastETAUpdate = now.Subtract(m_LastETAUpdate);
            // The ETA refreshes at most every two seconds and uses the average rate since the
            // window loaded. For example, 30 MB of 100 MB after 15 s gives 2 MB/s and 35 s left;
            // that rounds up to "40 secs remaining". At 95 s left it shows "1 min, 40 secs
            // remaining".
            if (timeSinceLastETAUpdate.TotalSeconds > 2)
            {
              var diff = DateTime.Now.Subtract(m_OpenedTime);
              double bytesPerSecond = (double)overallAmountTransferred / diff.TotalSeconds;

              var etaRemaining = TimeSpan.FromSeconds((double)(m_TotalSize - overallAmountTransferred) / bytesPerSecond);
              string timeString = "";
              if (Math.Floor(etaRemaining.TotalMinutes) > 0)
              {
                timeString = ((int)Math.Floor(etaRemaining.TotalMinutes)).ToString() + " min, ";
              }
              string secondsString = ((int)(Math.Ceiling(etaRemaining.Seconds / 10.0) * 10.0)).ToString() + " secs remaining";
              Time_Remaining_Text.Text = timeString + secondsString;
              m_LastETAUpdate = DateTime.Now;
            }
          }
        }
        // An entry counts as finished when an event reports all of its bytes. Its size then moves
        // into m_ProcessedSize so the next entry's bytes add on top.
        if (bytesTransfered > 0 && bytesTransfered == totalBytesToTransfer)
        {
          m_Count++;
          Count_Text.Text = m_Count.ToString() + " of " + m_ZipFile.Entries.Count.ToString();
          m_ProcessedSize += (ulong)bytesTransfered;
        }
      }));
    }

    #region TitleBarAndMainWindowButtons
    private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
    }

    private void Cancel_Backup(object sender, RoutedEventArgs e)
    {
      if (m_ProcessingThread != null)
      {
        // The abort lands in the worker's catch, which sets ExitCode to 1, and its finally still
        // closes the window.
        m_ProcessingThread.Abort();
      }
    }

    #endregion
  }
}
