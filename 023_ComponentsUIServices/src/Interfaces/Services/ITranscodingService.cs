/*
 * Starts transcoding source to destination, returning a bool and an IImportableItem through out;
 * also cancels, or creates a transcoder.
 */
using Components.UI.Services.Interfaces.Entities;

namespace Components.UI.Services.Interfaces.Services
{
    public interface ITranscodingService
    {
        bool StartTranscoding(string source, string destination, out IImportableItem result);
        void CancelTranscoding();
        IImportableItem CreateTranscoder(string source, string destination, bool force_copy);
    }
}
