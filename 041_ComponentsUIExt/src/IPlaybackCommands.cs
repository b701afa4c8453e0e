/*
 * Playback controls: render a clip at an angle, seek to an index, recue, set looping, play and
 * stop.
 */
using System;

namespace Components.UI.Ext
{
    public interface IPlaybackCommands
    {
        void do_render(ClipModel clip, int angle);
        void do_seek(Int32 index);
        void do_recue();
        void do_loop(Boolean b_loop);
        void do_play();
        void do_stop();
    }
}
