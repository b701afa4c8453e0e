/*
 * Relays added media clips to subscribers through MediaAddedEvent. MediaAdded records the input
 * number and selection flag in InputNum and RetrieveSelection before raising the event, so
 * handlers can read them from the sender. With no subscriber, or with a null or empty list,
 * nothing is stored or raised.
 */
using System;
using System.Collections.Generic;

using System.Windows;

using Components.UI.VideoControls;

namespace Components.UI.Ext
{
    public class MediaAddedEventArgs : EventArgs
    {
        public MediaAddedEventArgs(List<ClipModel> mediaAdded)
        {
            MediaFilesAdded = mediaAdded;
        }

        public List<ClipModel> MediaFilesAdded { get; set; }
    }

    public class MediaController
    {
        public delegate void MediaAddedEventHandler(object sender, MediaAddedEventArgs e);
        public event MediaAddedEventHandler MediaAddedEvent;

        public int InputNum { get; set; }
        public bool RetrieveSelection { get; set; }
        public void MediaAdded(List<ClipModel> mediaAdded, int input_no, bool retrieve_selection)
        {

            if (MediaAddedEvent != null && mediaAdded != null && mediaAdded.Count > 0)
            {
                InputNum = input_no;
                RetrieveSelection = retrieve_selection;
                MediaAddedEvent(this, new MediaAddedEventArgs(mediaAdded));
            }
        }
     }
}
