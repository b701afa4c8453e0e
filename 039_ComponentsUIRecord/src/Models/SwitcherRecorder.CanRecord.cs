namespace Components.UI.Record.Models
{
    using System;
    using Components.UI.Services.Interfaces.Services;
    using Framework.UI.Video.Network.Output;

    public partial class SwitcherRecorder
    {
        /// <summary>
        /// Refreshes IsRemote and CanRecord of the type's cached input sources (all of them when
        /// index is null). An input whose network recorder is enabled records on the machine it
        /// comes from (not for iso rows); any other input records here when its local recorder
        /// can. Output sources always record.
        /// </summary>
        static void UpdateCanRecord(Type type, bool isoRecorder, int? index)
        {
            SwitcherRecordSource[] sources;
            lock (_lockStatic)
            {
                if (!_sourcesDicStatic.TryGetValue(type, out sources))
                {
                    return;
                }
            }

            var service = ServiceResolver.ResolveService<IRecordService>();
            foreach (var source in sources)
            {
                if (source.Type == RecordSourceType.Output || (index.HasValue && source.Index != index.Value))
                {
                    continue;
                }

                var remote = source.Index < _networkInputRecord.Recorders.Count ? _networkInputRecord.Recorders[source.Index] : null;
                source.IsRemote = !isoRecorder && remote != null && remote.Enabled;
                var local = service != null && service.NetworkInputRecorders != null && source.Index < service.NetworkInputRecorders.Count
                    ? service.NetworkInputRecorders[source.Index] as Recorder : null;
                source.CanRecord = source.IsRemote || (local != null && local.CanRecord);
            }
        }

        /// <summary>
        /// Enables this row's local recorder in the shared record configuration, with the row's
        /// path; remote sources are started by StartRecording instead.
        /// </summary>
        public void SetupRecording(FrameWork.Data.Network.Output.@record.Builder recordConfig)
        {
            if (_source == null || _source.IsRemote || _output_recorder == null)
            {
                return;
            }

            var owner = _output_recorder.Owner as Framework.UI.Video.Network.Output.Record;
            int i = owner == null ? -1 : owner.Recorders.IndexOf(_output_recorder);
            if (i < 0 || i >= recordConfig.RecordersList.Count)
            {
                return;
            }

            var recorder = recordConfig.GetRecorders(i).ToBuilder();
            recorder.Enabled = true;
            this.SetPath(false, recorder);
            recordConfig.SetRecorders(i, recorder.Build());
        }
    }
}
