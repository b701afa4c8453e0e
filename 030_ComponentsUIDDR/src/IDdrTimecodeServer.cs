/*
 * Declares a timecode server contract that, beyond the base timecode server members, accepts
 * pushed timecode updates and replacement playlist XML.
 */
using System.Xml.Linq;
using System.Timers;

using Components.UI.DDR;
using Components.UI.Services.Interfaces.Entities;
using Microsoft.Win32;

namespace Components.UI.DDR
{ 
        public interface IDdrTimecodeServer: Components.UI.Services.Interfaces.Services.ITimecodeServer
        {
            void UpdateTimecode(DdrTcUpdate timecodeUpdate);
            void UpdatePlaylistXml(XElement newListXml);
        }     
}
