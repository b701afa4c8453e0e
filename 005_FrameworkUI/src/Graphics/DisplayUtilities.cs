using System.Windows;

namespace Framework.UI.Graphics
{
    /// <summary>
    /// Places windows on the desktop's monitors.
    /// </summary>
    public static class DisplayUtilities
    {
        /// <summary>
        /// Shows the window centred on the primary monitor's working area. The owner, when given and
        /// shown, becomes the window's owner unless it already has one.
        /// </summary>
        public static void OpenWindowOnPrimaryMonitor(Window window, Window owner)
        {
            if (window.Owner == null && owner != null && owner != window && owner.IsLoaded)
                window.Owner = owner;

            Rect workArea = SystemParameters.WorkArea;
            double width = double.IsNaN(window.Width) ? window.MinWidth : window.Width;
            double height = double.IsNaN(window.Height) ? window.MinHeight : window.Height;
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Left = workArea.Left + (workArea.Width - width) / 2;
            window.Top = workArea.Top + (workArea.Height - height) / 2;
            window.Show();
        }
    }
}
