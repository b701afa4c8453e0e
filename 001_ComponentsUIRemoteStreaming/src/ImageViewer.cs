namespace Components.UI.RemoteStreaming
{
    /// <summary>
    /// Shows a received image: the main window keeps one as its receiver (TCHDLive's m_Receiver).
    /// </summary>
    public class ImageViewer : System.Windows.Controls.Image
    {
    }
}
