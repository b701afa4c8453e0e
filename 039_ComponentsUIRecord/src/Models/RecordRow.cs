/*
 * Models one row of a recording panel as a bindable object: its per-row settings (name, folder,
 * gain, AGC, VU level, check state) raise PropertyChanged only when a value really changes. The
 * row keeps its own copy of the transcoding presets, synced from the shared
 * TranscodingServices.ConfigurationCollection when built and on every change to that collection,
 * until Dispose detaches the handler. A source is chosen through SourceIndex, which asks the
 * attached Recorder through CanSetCheck before accepting it. CanReplay is recomputed whenever the
 * check state or the source's CanRecord changes, and also for NDI rows when the recorder's
 * IsRecording changes. SourceIndex uses Recorder without a null check, so Recorder must be
 * assigned before a source is chosen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

using Framework.UI.Localization;

using Components.UI.Record.Interfaces;
using Components.UI.Record.Transcoding;

namespace Components.UI.Record.Models
{
  public class RecordRow : IRecordRow, INotifyPropertyChanged, IDisposable
  {
    private RecordConfiguration _control;
    private IRecordSource _source;
    private int _sourceIndex = -1;
    private bool _isChecked;
    private string _baseName;
    private string _folder;
    private double _gain = 1.0;
    private bool _agc;
    private double _vulevel;
    private bool _canReplay;
    private IRecorder _recorder;
    /// <summary>
    /// Reset in the constructor so each new row starts from a clean chop state.
    /// </summary>
    internal ChopState ChopState;

    public event PropertyChangedEventHandler PropertyChanged;

    public ObservableCollection<PresetConfiguration> TranscodingPresetCollection { get; private set; }

    public RecordRow (RecordConfiguration control, RecordTypeEnum recordType, int index, int localIndex)
    {
      this._control = control;
      this.RecordType = recordType;
      this.Index = index;
      this.LocalIndex = localIndex;
      this.ChopState.Reset ();

      this.TranscodingPresetCollection = new ObservableCollection<PresetConfiguration> ();
      // The shared collection's event keeps a reference to this row, so the row stays reachable
      // and keeps syncing until Dispose removes the handler.
      TranscodingServices.ConfigurationCollection.CollectionChanged += OnTranscodingConfigruationCollectionChanged;
      this.UpdatePresetCollection ();
    }

    private void OnTranscodingConfigruationCollectionChanged (object sender, NotifyCollectionChangedEventArgs e)
    {
      UpdatePresetCollection ();
    }

    /// <summary>
    /// Matches presets by ID. Local copies that match are updated in place, so anything bound to
    /// those objects keeps the same instances. Unknown IDs are appended as new copies. Local
    /// presets whose ID has left the shared list are removed only while no recording is running.
    /// For example, with a shared list of A and C and a local list of A, B and C, B is dropped
    /// unless the recorder is recording.
    /// </summary>
    private void UpdatePresetCollection ()
    {
      // Takes a snapshot of the shared collection, so the loops below work on a fixed list.
      var presets = new List<PresetConfiguration> (TranscodingServices.ConfigurationCollection);
      
      foreach (var preset in presets)
      {
        var existing = this.TranscodingPresetCollection.Where (p => p.ID == preset.ID).FirstOrDefault ();
        if (existing != null)
        {
          existing.Name = preset.Name;
          existing.ExportLocation = preset.ExportLocation;
          existing.CommandLine = preset.CommandLine;
        } else {
          existing = new PresetConfiguration ();
          existing.CommandLine = preset.CommandLine;
          existing.ExportLocation = preset.ExportLocation;
          existing.ID = preset.ID;
          existing.Name = preset.Name;

          this.TranscodingPresetCollection.Add (existing);
        }
      }
      
      if (this.Recorder == null || (this.Recorder != null && !this.Recorder.IsRecording))
      {
        PresetConfiguration existing = null;
        // Walks backwards so that RemoveAt does not shift the indices still to be visited.
        for (int index = this.TranscodingPresetCollection.Count - 1; index >= 0; index--)
        {
          existing = this.TranscodingPresetCollection [index];
          var preset = presets.Where (p => p.ID == existing.ID).FirstOrDefault ();
          if (preset == null)
          {
            this.TranscodingPresetCollection.RemoveAt (index);
          }
        }
      }
    }

    public void Dispose()
    {
      TranscodingServices.ConfigurationCollection.CollectionChanged -= OnTranscodingConfigruationCollectionChanged;
    }

    public int Index {get; private set;}

    /// <summary>
    /// Moves the PropertyChanged subscription from the old recorder to the new one, so only the
    /// current recorder triggers CanReplay updates. The setter raises no notification itself.
    /// </summary>
    public IRecorder Recorder
    {
      get
      {
        return this._recorder;
      }
      set
      {
        if (value == this._recorder)
        {
          return;
        }

        if (this._recorder != null)
        {
          this._recorder.PropertyChanged -= this.Recorder_PropertyChanged;
        }

        this._recorder = value;

        if (this._recorder != null)
        {
          this._recorder.PropertyChanged += this.Recorder_PropertyChanged;
        }
      }
    }

    private void Recorder_PropertyChanged (object sender, PropertyChangedEventArgs e)
    {
      if (this.RecordType == RecordTypeEnum.NDI)
      {
        if (e.PropertyName == "IsRecording")
        {
          this.UpdateCanReplay ();
        }
      }
    }

    /// <summary>
    /// Raises PropertyChanged for the given property name, or does nothing if there are no
    /// subscribers.
    /// </summary>
    protected void OnPropertyChanged (string prop)
    {
      if (this.PropertyChanged != null)
      {
        this.PropertyChanged (this, new PropertyChangedEventArgs (prop));
      }
    }

    public int SourceIndex
    {
      get
      {
        return this._sourceIndex;
      }
      set
      {
        if (value == this._sourceIndex)
        {
          return;
        }

        // A negative or out-of-range index, or a recorder with no source list, resolves to a null
        // source, so -1 clears the selection. If CanSetCheck refuses, the row is left unchanged
        // and no event is raised.
        var source = this.Recorder.Sources != null && value >= 0 && value < this.Recorder.Sources.Count ? this.Recorder.Sources [value] : null;
        if (!this.Recorder.CanSetCheck (source, this.IsChecked, false))
        {
          return;
        }

        // Unhooks the old source before replacing it so that its CanRecord changes stop affecting
        // this row.
        if (this.Source is INotifyPropertyChanged)
        {
          ((INotifyPropertyChanged)this.Source).PropertyChanged -= Source_PropertyChanged;
        }

        this.Source = source;
        this._sourceIndex = this.Source == null ? -1 : value;
        this._sourceIndex = value;

        this.OnPropertyChanged ("SourceIndex");

        this.UpdateCanReplay ();

        // The new source is hooked only after CanReplay has been recomputed.
        if (this.Source is INotifyPropertyChanged)
        {
          ((INotifyPropertyChanged)this.Source).PropertyChanged += Source_PropertyChanged;
        }
      }
    }

    public bool CanReplay
    {
      get
      {
        return this._canReplay;
      }
      private set
      {
        if (this._canReplay == value)
        {
          return;
        }

        this._canReplay = value;
        this.OnPropertyChanged ("CanReplay");
      }
    }

    public int AudioSourceIndex { get; set; }

    public bool IsChecked
    {
      get
      {
        return this._isChecked;
      }
      set
      {
        // When IsAlwaysChecked is set, every assigned value becomes true. Because the field is
        // written before the comparison below, the setter then returns early without raising
        // IsChecked or updating CanReplay.
        if (this.IsAlwaysChecked)
        {
          value = this._isChecked = true;
        }

        // Without a recorder nothing changes. Unchecking is accepted without asking, but checking
        // needs CanSetCheck to approve the current source.
        if (value == this._isChecked || this.Recorder == null || (value && !this.Recorder.CanSetCheck (this.Source, value, false)))
        {
          return;
        }

        this._isChecked = value;

        this.OnPropertyChanged ("IsChecked");

        this.UpdateCanReplay ();
      }
    }

    public string BaseName
    {
      get
      {
        return this._baseName;
      }
      set
      {
        if (value == this._baseName)
        {
          return;
        }

        this._baseName = value;

        this.OnPropertyChanged ("BaseName");
      }
    }

    public string Folder
    {
      get
      {
        return this._folder;
      }
      set
      {
        if (value == this._folder)
        {
          return;
        }

        this._folder = value;

        this.OnPropertyChanged ("Folder");
      }
    }

    public double Gain
    {
      get
      {
        return this._gain;
      }
      set
      {
        if (value == this._gain)
        {
          return;
        }

        this._gain = value;

        this.OnPropertyChanged ("Gain");
      }
    }

    public bool AGC
    {
      get
      {
        return this._agc;
      }
      set
      {
        if (value == this._agc)
        {
          return;
        }

        this._agc = value;

        this.OnPropertyChanged ("AGC");
      }
    }

    public double VULevel
    {
      get
      {
        return this._vulevel;
      }
      set
      {
        if (value == this._vulevel)
        {
          return;
        }

        this._vulevel = value;

        this.OnPropertyChanged ("VULevel");
      }
    }

    public RecordTypeEnum RecordType { get; private set; }

    public int LocalIndex { get; private set; }

    /// <summary>
    /// Never returns the null field: with no source chosen, callers get RecordSource.Empty. The
    /// setter is private and is reached only through SourceIndex.
    /// </summary>
    public IRecordSource Source
    {
      get
      {
        if (this._source != null)
        {
          return this._source;
        }
        
        return RecordSource.Empty;
      }

      private set
      {
        if (value == this._source)
        {
          return;
        }

        this._source = value;

        this.OnPropertyChanged ("Source");
      }
    }

    /// <summary>
    /// Reads through to the owning configuration, so it reflects that configuration's current rows.
    /// </summary>
    public IEnumerable<IRecordRow> AllRows
    {
      get
      {
        return this._control.AllRecordRows;
      }
    }

    /// <summary>
    /// Only a CanRecord change on the source matters here; the source's other property changes are
    /// ignored.
    /// </summary>
    private void Source_PropertyChanged (object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "CanRecord")
      {
        this.UpdateCanReplay ();
      }
    }

    /// <summary>
    /// Replay needs all three: a checked row, a source, and a source that reports CanRecord. Going
    /// through the CanReplay setter raises an event only when the result flips.
    /// </summary>
    private void UpdateCanReplay ()
    {
      this.CanReplay = this.IsChecked && this.Source != null && this.Source.CanRecord;
    }
    
    public bool IsAlwaysChecked { get; set;}

    public int Headroom { get; set; }
  }
}
