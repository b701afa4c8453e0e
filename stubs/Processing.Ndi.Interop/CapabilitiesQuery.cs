// Stand-in for Processing.Ndi.Interop: the bridge over the NDI runtime that connects to a network source and hands on the capabilities XML it sends. The NDI runtime and its sources are not here: the query connects to nothing, so no answer comes and the callback is never called.
using System;

namespace Processing.Ndi.Interop
{
    public class CapabilitiesQuery
    {
        public CapabilitiesQuery(string sourceName, string url, Action<string> onCapabilities)
        {
        }
    }
}
