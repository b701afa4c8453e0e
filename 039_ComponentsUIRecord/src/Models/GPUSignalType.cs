/*
 * Holds the signal formats offered for GPU recording, built once in the static constructor into
 * UIItems. Separator objects split the groups for a menu, and readers filter them out by type.
 * Frame rate is FramerateN over FramerateD: for NTSC, 60000/1001 is about 59.94 and 30000/1001
 * about 29.97 frames per second. Interlaced is the only field that separates entries such as
 * 1080i30 and 1080p30, which share rate and size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace Components.UI.Record.Models
{
    public class GPUSignalType
    {
        public String Title { get; set; }
        public int FramerateD { get; set; }
        public int FramerateN { get; set; }
        public int Xres { get; set; }
        public int Yres { get; set; }
        public bool Interlaced { get; set; }

        /// <summary>
        /// Mixed array of GPUSignalType and Separator items in menu order; the order matters
        /// because lookups take the first match.
        /// </summary>
        public static object[] UIItems { get; private set; }

        static GPUSignalType()
        {
            List<object> newUIItems = new List<object>();

            // Read only once, when the type is first used, so the table chosen stays fixed even if
            // the setting changes afterwards.
            if(Components.UI.Config.SwitcherProperties.PAL == false)
            { 
                // NTSC Items
                newUIItems.Add(new GPUSignalType() { Title = "2160p60", FramerateN = 60000, FramerateD = 1001, Yres = 2160, Xres = 3840 });
                newUIItems.Add(new GPUSignalType() { Title = "2160p30", FramerateN = 30000, FramerateD = 1001, Yres = 2160, Xres = 3840 });

                newUIItems.Add(new Separator());


                newUIItems.Add(new GPUSignalType() { Title = "1080p60", FramerateN = 60000, FramerateD = 1001, Yres = 1080, Xres = 1920 });
                newUIItems.Add(new GPUSignalType() { Title = "1080i30", FramerateN = 30000, FramerateD = 1001, Yres = 1080, Xres = 1920, Interlaced = true });
                newUIItems.Add(new GPUSignalType() { Title = "1080p30", FramerateN = 30000, FramerateD = 1001, Yres = 1080, Xres = 1920 });

                newUIItems.Add(new Separator());

                newUIItems.Add(new GPUSignalType() { Title = "720p60", FramerateN = 60000, FramerateD = 1001, Yres = 720, Xres = 1280 });
                newUIItems.Add(new GPUSignalType() { Title = "720p30", FramerateN = 30000, FramerateD = 1001, Yres = 720, Xres = 1280 });

                newUIItems.Add(new Separator());

                newUIItems.Add(new GPUSignalType() { Title = "480p60", FramerateN = 60000, FramerateD = 1001, Yres = 480, Xres = 720 });
                newUIItems.Add(new GPUSignalType() { Title = "480i30", FramerateN = 30000, FramerateD = 1001, Yres = 480, Xres = 720, Interlaced = true });
                newUIItems.Add(new GPUSignalType() { Title = "480p30", FramerateN = 30000, FramerateD = 1001, Yres = 480, Xres = 720 });
            }
            else
            { 
                // PAL Items
                newUIItems.Add(new GPUSignalType() { Title = "2160p50", FramerateN = 60000, FramerateD = 1200, Yres = 2160, Xres = 3840 });
                newUIItems.Add(new GPUSignalType() { Title = "2160p25", FramerateN = 30000, FramerateD = 1200, Yres = 2160, Xres = 3840 });

                newUIItems.Add(new Separator());

                newUIItems.Add(new GPUSignalType() { Title = "1080p50", FramerateN = 60000, FramerateD = 1200, Yres = 1080, Xres = 1920 });
                newUIItems.Add(new GPUSignalType() { Title = "1080i25", FramerateN = 30000, FramerateD = 1200, Yres = 1080, Xres = 1920, Interlaced = true });
                newUIItems.Add(new GPUSignalType() { Title = "1080p25", FramerateN = 30000, FramerateD = 1200, Yres = 1080, Xres = 1920 });

                newUIItems.Add(new Separator());

                newUIItems.Add(new GPUSignalType() { Title = "720p50", FramerateN = 60000, FramerateD = 1200, Yres = 720, Xres = 1280});
                newUIItems.Add(new GPUSignalType() { Title = "720p25", FramerateN = 30000, FramerateD = 1200, Yres = 720, Xres = 1280 });

                newUIItems.Add(new Separator());

                newUIItems.Add(new GPUSignalType() { Title = "480p50", FramerateN = 60000, FramerateD = 1200, Yres = 480, Xres = 720 });
                newUIItems.Add(new GPUSignalType() { Title = "480i25", FramerateN = 30000, FramerateD = 1200, Yres = 480, Xres = 720, Interlaced = true });
                newUIItems.Add(new GPUSignalType() { Title = "480p25", FramerateN = 30000, FramerateD = 1200, Yres = 480, Xres = 720 });
            }

            UIItems = newUIItems.ToArray();
        }

    }
}
