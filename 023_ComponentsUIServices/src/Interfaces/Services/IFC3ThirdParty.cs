/*
 * Receives recording start and finish notices, keyed by record module index with video and audio
 * paths, plus capture-finished notices carrying one path.
 */
namespace Components.UI.Services.Interfaces.Services
{
    public interface IFC3ThirdParty
    {
        #region Methods
        void NotifyRecordStarted(int recordModuleIndex, string videoFilePath, string audioFilePath);
        void NotifyRecordFinished(int recordModuleIndex, string videoFilePath, string audioFilePath);
        void NotifyCaptureFinished(string path);
        #endregion
    }
}
