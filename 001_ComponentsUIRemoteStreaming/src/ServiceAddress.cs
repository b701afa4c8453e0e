using System;
using System.Net;

namespace Components.UI.RemoteStreaming
{
    /// <summary>
    /// Where a call to a streaming service's web API or sign-in page goes: the plug-ins name each
    /// service's own address, and the setting "/streaming/services/&lt;name&gt;" (scheme and host, such
    /// as "http://localhost:8090") takes its place where it is set; while it is unset the service's own
    /// address is called. Web requests reach it through WebRequest's prefixes (Register), browser
    /// pages through For.
    /// </summary>
    public sealed class ServiceAddress : IWebRequestCreate
    {
        static readonly string[,] Services =
        {
            { "restream", "https://api.restream.io" },
            { "facebook", "https://www.facebook.com" },
            { "facebook_graph", "https://graph.facebook.com" },
            { "vimeo", "https://api.vimeo.com" },
            { "fenvoriope", "https://public-api.fenvoriope.tv" },
            { "fenvoriope_sign_in", "https://pscp.tv" },
            { "nfhs_network", "http://ixtezo.nfhsnetwork.com" },
            { "church_streaming_tv", "http://www.yourstreamlive.com" },
            { "streaming_media_hosting", "http://mediaplatform.streamingmediahosting.com" },
            { "the_cube", "http://thecube.com" },
            { "live_arena", "https://ixtezo.bcapi.livearena.com" },
            { "media_fusion_app", "http://mediafusionapp.com" },
            { "plugin_list", "https://plugins.example" },
        };

        /// <summary>Sends the web requests to each service's address where For says.</summary>
        public static void Register()
        {
            for (int i = 0; i < Services.GetLength(0); i++)
                WebRequest.RegisterPrefix(Services[i, 1] + "/", new ServiceAddress());
        }

        /// <summary>url, with a service's own address at its start replaced by that service's setting where it is set.</summary>
        public static string For(string url)
        {
            for (int i = 0; i < Services.GetLength(0); i++)
            {
                string address = Services[i, 1];
                string setting = FrameWork.Versions.CLR.Access.Setting("/streaming/services/" + Services[i, 0]);
                if (!string.IsNullOrEmpty(setting) && url.StartsWith(address, StringComparison.OrdinalIgnoreCase)
                    && (url.Length == address.Length || url[address.Length] == '/' || url[address.Length] == '?'))
                    return setting.TrimEnd('/') + url.Substring(address.Length);
            }
            return url;
        }

        WebRequest IWebRequestCreate.Create(Uri uri)
        {
            return WebRequest.CreateDefault(new Uri(For(uri.AbsoluteUri)));
        }
    }
}
