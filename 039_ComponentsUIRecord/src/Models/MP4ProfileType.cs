/*
 * Builds, once, the list of MP4 bitrate profiles: three at the switcher's own format, with size
 * left null, then after a Separator fixed-size 720p and 480p entries at 5 Mbps. Example: with YRes
 * 1080 and Interlaced false the segment is 1080p, giving 1080p 15Mbps, 10Mbps and 5Mbps, followed
 * by both smaller entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace Components.UI.Record.Models
{
    public class MP4ProfileType
    {
        public String Title { get; set; }
        public int Bitrate { get; set; }
        public Int32? Yres { get; set; }
        public Int32? Xres { get; set; }

        public static object[] UIItems { get; private set; }

        static MP4ProfileType()
        {
            List<object> newUIItems = new List<object>();

            String segment = String.Format("{0}{1}", Components.UI.Config.SwitcherProperties.YRes, Components.UI.Config.SwitcherProperties.Interlaced == true ? "i" : "p");
            newUIItems.Add(new MP4ProfileType() { Title = String.Format("{0} 15Mbps", segment), Bitrate = 15000000 });
            newUIItems.Add(new MP4ProfileType() { Title = String.Format("{0} 10Mbps", segment), Bitrate = 10000000 });
            newUIItems.Add(new MP4ProfileType() { Title = String.Format("{0} 5Mbps", segment), Bitrate = 5000000 });

            newUIItems.Add(new Separator());

            // A smaller entry is skipped when the native format already has that size, so with a
            // 720p switcher only the 480p entry is added.
            if (segment != "720p")
                newUIItems.Add(new MP4ProfileType() { Title = "720p 5Mbps", Bitrate = 5000000, Xres = 1280, Yres = 720 });

            if (segment != "480p")
                newUIItems.Add(new MP4ProfileType() { Title = "480p 5Mbps", Bitrate = 5000000, Xres = 720, Yres = 480 });

            UIItems = newUIItems.ToArray();
        }

    }
}
