/*
 * Attaches and removes previews on OpenGL, handles monitor size changes, shows config panels for
 * WPF elements, and exposes replay DDR indices, a non-native clip boost and a timecode server.
 */
using System;

using System.Windows;

namespace Components.UI.Services.Interfaces.Services
{
    public interface ITCHDLiveService
    {
        void AttachPreviewToOpenGL(object preview);
        void RemovePreviewFromOpenGL(object preview);
        void ProcessMonitorsSizeChange();

        event EventHandler ConfigProcessed;
        int[] DDRIndeciesForReplay { get; }

        void ShowConfigPanel(FrameworkElement target, object data, object column=null);
        double BoostNonNativeClipsDb { get; }
        ITimecodeServer TimecodeServer { get; }

    }
}
