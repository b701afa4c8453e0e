/*
 * Describes one row of the recording list: base name and folder, recorder, record type, source
 * with its index, gain and AGC settings, Index and LocalIndex, check and replay state, and all
 * rows. Being INotifyPropertyChanged, implementers raise change events for these values.
 */
using System;
using System.Collections.Generic;
using Components.UI.Record.Drives;

using Common.Net;
using CommServer.Requests;
using System.ComponentModel;

namespace Components.UI.Record.Interfaces
{
	public interface IRecordRow : INotifyPropertyChanged
	{
		string BaseName { get; }
		string Folder { get; }
		IRecorder Recorder { get; }
		RecordTypeEnum RecordType { get; }
        IRecordSource Source { get; }
		int SourceIndex { get; set; }
	    double Gain { get; set; }
        bool AGC { get; set; }

		int Index { get; }
		int LocalIndex { get; }
		bool IsChecked { get; }
		bool CanReplay { get; }
		IEnumerable<IRecordRow> AllRows { get; }
	}

	
}
