/*
 * Combines a recording flag and dashboard recording start/stop calls with settable slots for
 * recording-view state: output and input recorder lists, an output view model and a config panel.
 */
using System.Collections.Generic;
using Components.UI.Services.Interfaces.Entities;

namespace Components.UI.Services.Interfaces.Services
{
    public interface IRecordService
    {
        #region Properties
        bool IsRecording { get; }
        #endregion
        #region Methods
        void StartDashboardRecording();
        void StopDashboardRecording();
        #endregion
        #region Recording View Properties
        System.Collections.IList NetworkOutputRecorders { get; set; }
        System.Collections.IList NetworkInputRecorders { get; set; }
        object OutputRecordViewModel { get; set; }
        IOutputConfigPanel OutputConfigPanel { get; set; }
        #endregion
    }
}
