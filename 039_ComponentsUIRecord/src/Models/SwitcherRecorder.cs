/*
 * Declares two switcher recorder types that pass the record service, data provider and row to the
 * base unchanged. They differ only in the final flag, which is false for NDIRecorder and true for
 * ISORecorder.
 */
using Components.UI.Record.Interfaces;
using Components.UI.Services.Interfaces.Services;
using Components.UI.VideoControls;
using Framework.UI.Video;

namespace Components.UI.Record.Models
{
    public class NDIRecorder : SwitcherRecorder
    {
        public NDIRecorder(IRecordService recordService, DataLinkDataProvider dtp, IRecordRow row)
            : base(recordService, dtp, row, false)
        {
        }
    }

    public class ISORecorder : SwitcherRecorder
    {
        public ISORecorder(IRecordService recordService, DataLinkDataProvider dtp, IRecordRow row)
            : base(recordService, dtp, row, true)
        {
        }
    }
}
