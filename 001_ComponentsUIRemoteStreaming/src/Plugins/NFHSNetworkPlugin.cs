/*
 * A plugin set up automatically, whose start and stop hooks each send one GET request to a URL
 * stored on the preset. The hooks read StartStreamURL and StopStreamURL when they run, and an
 * empty URL skips the request and returns true. The response body is read to the end but never
 * inspected. Only an exception, such as a network failure or a non-success status thrown by
 * GetResponse, makes a hook return false.
 */
using System;
using System.Net;
using System.IO;
using Components.UI.RemoteStreaming.ViewModels;

namespace Components.UI.RemoteStreaming.Plugins
{
    public sealed class NFHSNetworkPlugin : AutoconfigurePlugin
    {
        public override String Name { get { return "NFHS Network"; } }
        public override Guid Identifier { get { return new Guid("54C4233E-2801-4078-ADFE-F0119FDBD931"); } }
        public override String AutoConfigURL { get { return "http://ixtezo.nfhsnetwork.com"; } }

        public NFHSNetworkPlugin() { }

        /// <summary>
        /// Runs on the caller's thread and blocks until the response has been read.
        /// </summary>
        public override bool PostStartAPIExec(StreamConnectionPreset preset)
        {
            bool bResult = true;
            if (!string.IsNullOrEmpty(preset.StartStreamURL))
            {
                try
                {
                    string result = string.Empty;
                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create(preset.StartStreamURL);
                    req.Method = "GET";
                    req.Headers.Clear();

                    using (WebResponse resp = req.GetResponse())
                    {
                        using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
                        {
                            result = reader.ReadToEnd();
                        }
                    }
                }
                catch
                {
                    bResult = false;
                }
            }
            return bResult;
        }

        /// <summary>
        /// The outcome depends only on the GET to StopStreamURL.
        /// </summary>
        public override bool PostStopAPIExec(StreamConnectionPreset preset,bool StopResult)
        {
            bool bResult = true;
            if (!string.IsNullOrEmpty(preset.StopStreamURL))
            {
                try
                {
                    string result = string.Empty;
                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create(preset.StopStreamURL);
                    req.Method = "GET";
                    req.Headers.Clear();

                    using (WebResponse resp = req.GetResponse())
                    {
                        using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
                        {
                            result = reader.ReadToEnd();
                        }
                    }
                }
                catch
                {
                    bResult = false;
                }
            }
            return bResult;
        }
    }
}
