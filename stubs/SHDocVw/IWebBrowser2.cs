// Stand-in for the SHDocVw COM interop assembly (Windows' web browser control, tlbimp output):
// only the IWebBrowser2 members that Browser_Dialog calls, reached through IDispatch by their
// dispatch ids on the browser object that Windows hands out.
using System.Runtime.InteropServices;

namespace SHDocVw
{
    [ComImport, Guid("D30C1661-CDAF-11D0-8A3E-00C04FC9E26E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IWebBrowser2
    {
        [DispId(106)]
        void Stop();

        [DispId(551)]
        bool Silent { get; set; }
    }
}
