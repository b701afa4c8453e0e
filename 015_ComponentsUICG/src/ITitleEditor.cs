/*
 * Window-like surface a title editor exposes, so a host can place, show, own and close it, with
 * Closed reporting the close. It also carries the playlist item, file and title-bar text being
 * edited, and the ITitleHost serving it.
 */
using System;

using System.Windows;

using Components.UI.CG;

namespace Components.UI.CG
{
    public interface ITitleEditor
    {
        // Event declaration
        event EventHandler Closed;

        /// <summary>
        /// Window Property Intefaces
        /// Only include ones that are needed
        /// </summary>
        double Top { get; set; }
        double Left{ get; set; }

        double Width { get; set; }
        double Height { get; set; }

        Window Owner { get; set; }

        // Methods
        void Show();
        void Close();

        // Properties
        object CurrentPlaylistItem { get; set; }

        string Filename { get; set; }
        string TitleBarText{ get; set; }

        ITitleHost TitleHost { get; set; }

        bool UseDataLink { get; set; }
        bool OpenedPlaying { get; set; }
    }
}
