/*
 * Contract for a recorder: start and stop with events for each and for timecode updates, read its
 * state, timecodes, frame rate, sources, path and audio name, and get or set its Options dialog
 * model and XML as XObject sequences. Macro support turns two dialog models into name-value pairs
 * and applies one pair at a time. StopRecording and CanSetCheck default their flag parameters to
 * false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Linq;
using Framework.UI;

namespace Components.UI.Record.Interfaces
{
    public interface IRecorder : INotifyPropertyChanged
    {
        event EventHandler StartedRecording;
        event EventHandler StoppedRecording;
        event EventHandler TimecodeUpdated;

        bool IsRecording { get; }
        double Timecode { get; }
        double RecordedTimecode { get; }
        double Framerate { get; }

        IRecordRow Row { get; }

        IList<IRecordSource> Sources { get; }
        string RecordPath { get; }
        string AudioName { get; }

        bool HasOptions { get; }

        DialogModel Options { get; set; }

        void StartRecording();
        void StopRecording(bool force = false);
        bool CanSetCheck(IRecordSource source, bool isChecked, bool noISO = false);
        IEnumerable<XObject> XML { get; set; }

        Dictionary<string, string> GetChangesForMacroRecording(DialogModel old_data, DialogModel new_data);
        void ApplyMacorCommand(string name, string value);
    }
    
}
