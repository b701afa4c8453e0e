// ReSharper disable IdentifierTypo

namespace Components.UI.RemoteStreaming.Plugins
{
    using System;
    using System.Net;
    using System.Windows.Threading;
    using System.IO;
    using Components.UI.RemoteStreaming.ViewModels;
    using System.Collections.Generic;

    using Framework.UI.Localization;
    using Components.UI.RemoteStreaming.Items;
    using Newtonsoft.Json.Linq;
    using Newtonsoft.Json;
    using System.Text;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading;

    using FrameWork.Versions.CLR;
    using System.Diagnostics;

    // ReSharper restore IdentifierTypo

    public sealed class Fenvoriope : Plugin
    {
        /// <summary>
        /// Shape of the JSON body posted to the token endpoint. The property names are lower case
        /// with underscores because JsonConvert writes them unchanged as the JSON field names, for
        /// example "grant_type".
        /// </summary>
        private class TokenRequest
        {
            public string grant_type { get; set; }
            public string code { get; set; }
            public string redirect_uri { get; set; }
            public string client_id { get; set; }
            public string client_secret { get; set; }
        }

        /// <summary>
        /// The AuthenticatePreset worker thread assigns this, and the StopEvent handler reads it.
        /// Because they share this field, the handler can stop the same listener the worker is
        /// blocked on.
        /// </summary>
        private HttpListener listener;
        /// <summary>
        /// BuildUserAgent fills this once, from the constructor. It stays unset if the wmic query
        /// or the parsing of its output fails, and the header calls below pass whatever value it
        /// holds.
        /// </summary>
        private string UserAgent;
        /// <summary>
        /// Collects each non-empty wmic output line except the header, in the order the lines
        /// arrive. Only index 0, the first data row, is used.
        /// </summary>
        private List<string> StringList = new List<string>();
        /// <summary>
        /// Holds a start and a length for each wmic column. Rows 0 to 3 are Caption, CSDVersion,
        /// OSArchitecture and Version. The length of row 3 is never set, because the last column is
        /// cut to the end of the line.
        /// </summary>
        private int[,] FieldPos = new int[4, 2];


        /// <summary>
        /// Base for the region and broadcast endpoints used by Refresh, GenerateBroadcastUrl,
        /// PostStartAPIExec and PostStopAPIExec.
        /// </summary>
        private const string APIRoot = "https://public-api.fenvoriope.tv/v1";
        private const string ClientID = "YOUR_CLIENT_ID";
        private const string ClientSecret = "YOUR_CLIENT_SECRET";

        public override string Name { get { return "Fenvoriope/Twitter"; } }
        public override Boolean IsTCDefault { get { return true; } }
        public override string InfoText
        {
            get
            {
                return (String.Format(LocalizedString.GetStringResource("SP_Msg_Sign_Up2"), this.Name));
            }
        }

        public override bool AllowMultiChannelSelections

        {
            get { return false; }
        }
        public override string SignUpUrl
        {
            get { return "http://www.pscp.tv/"; }
        }

        public override Guid Identifier
        {
            get { return new Guid("66BBAC98-3F58-4E38-A71D-3E4A30F9A5DF"); }
        }

        public override String OptionName { get { return "Tweet on publish"; } }

        public override Boolean UsesFirefox { get { return true; } }

        public override ObservableCollection<SelectableItem> SelectableItemCollection
        {
            get;
            protected set;
        }

        public override bool BrowserPompt
        {
            get { return true; }
        }


        /// <summary>
        /// BuildUserAgent starts an external process and waits for it to exit, so constructing the
        /// plugin blocks until that query finishes.
        /// </summary>
        public Fenvoriope()
        {
            this.SelectableItemCollection = new ObservableCollection<SelectableItem>();


            BuildUserAgent();
        }

        /// <summary>
        /// Nothing happens, and the callback is never invoked, unless a callback is given and the
        /// current dispatcher is not shutting down. Otherwise a background STA thread does the
        /// work. It waits on a local listener for the browser redirect that carries the
        /// authorization code, then posts the code for an access token, and stores the token in
        /// preset.AuthToken. Last, it reports the outcome on the caller's dispatcher.
        /// </summary>
        public override void AuthenticatePreset(StreamConnectionPreset preset, AuthenticationResultEvent callback)
        {
            if (Dispatcher.CurrentDispatcher != null && !Dispatcher.CurrentDispatcher.HasShutdownStarted && callback != null)
            {
                // Hooked to the browser process's Exited event. If the user closes the browser
                // without authorizing, the listener is stopped, so the thread does not wait
                // forever in GetContext.
                var StopEvent = new EventHandler((sendeer, Args) =>
                {
                    if (listener != null)
                    {
                        if (listener.IsListening)
                        {
                            listener.Stop();
                        }
                    }

                });


                // The thread lambda captures both values and sends them back in
                // AuthenticationResultArgs. On success errorMessage stays empty.
                var isAuthenticated = false;
                var errorMessage = string.Empty;
                // Captured here, on the calling thread. Inside the worker,
                // Dispatcher.CurrentDispatcher would give that thread's own dispatcher instead of
                // the caller's.
                var dispatcher = Dispatcher.CurrentDispatcher;


                // This setting is process-wide. It applies to later HTTPS connections made through
                // ServicePointManager, including the token exchange below.
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                var auth = new Thread(() =>
                {
                    var token = string.Empty;
                    // HttpListener prefixes must end in a slash. GetContext returns only for a
                    // request whose URL matches this prefix.
                    string[] prefixes = { "http://+:8080/oauth/" };
                    string redirect_uri = "https://www.zennonia.com/oauth/";
                    // The page the browser is sent to. It carries the client id and the same
                    // redirect_uri string that the token request sends later.
                    var authUrl = string.Format("https://pscp.tv/oauth?client_id=\"{0}\"&redirect_uri=\"{1}\"", ClientID, redirect_uri);

                    // The using statement assigns the field itself, so StopEvent and the finally
                    // block act on this same instance.
                    using (listener = new HttpListener())
                    {
                        try
                        {
                            listener.Prefixes.Add(prefixes[0]);
                            listener.Start();
                            this.LaunchOrShowBrowser(authUrl, false, Plugin.eBrowser.Firefox, true);

                            // True only when a process object exists and its name is not the one
                            // handled by the fallback branch. Reading ProcessName throws once the
                            // process has exited, and the empty catch then leaves this false.
                            bool bFireFox = false;
                            try
                            {
                                // in case we don't launch process, process may be null
                                bFireFox = (m_browser_process != null && (m_browser_process.ProcessName != "iexplore"));
                            }
                            catch { }

                            // The redirect is awaited only in this branch. Every other path leaves
                            // token empty and ends with the default error message.
                            if (bFireFox)
                            {
                                m_browser_process.Exited += StopEvent;

                                // Blocks until the first request reaches the prefix. Only that one
                                // request is handled.
                                HttpListenerContext context = listener.GetContext();
                                System.Collections.Specialized.NameValueCollection coll = context.Request.QueryString;

                                // The reply shown in the browser tab. Its script tries to close
                                // the tab after one second.
                                using (var writer = new StreamWriter(context.Response.OutputStream))
                                {
                                    writer.WriteLine(@"<html>
                          <head><title>OAuth 2.0 Authentication Token Received</title></head>
                          <body>
                            Received verification code. Closing...<p>
                            If this window does not close, Please close it manaully.<p>
                            If you prefer to have it close automatically,<br>
                            Open a new tab and enter 'about:config' into the address bar.<br>
                            Then scroll down until you find 'dom.allow_scripts_to_close_windows'.<br>
                            Right click and select 'Toggle' to change the value to 'true'.
                            <script type='text/javascript'>
                              window.setTimeout(function() {
                                  window.open('', '_self', ''); 
                                  window.close(); 
                                }, 1000);
                            </script>
                          </body>
                        </html>");
                                    writer.Flush();
                                }

                                // Closing the output stream completes the response, so the browser
                                // can render the page.
                                context.Response.OutputStream.Close();
                                // remove it; the process reference is cleared in the "finally"
                                if (m_browser_process != null)
                                {
                                    // Detached once the request has arrived, so a later exit of
                                    // the browser no longer runs the handler.
                                    m_browser_process.Exited -= StopEvent;
                                }

                                // Takes the "code" query parameter. Example: a redirect ending in
                                // ?code=abc&state=x gives token "abc".
                                token =
                                    coll.AllKeys.ToDictionary(k => k, k => coll[k])["code"];



                            }
                            // we only want to do this if the process failed for some reason OR we know it was IE
                            else if (m_browser_process == null
                                     || (m_browser_process.ProcessName != null && m_browser_process.ProcessName == "iexplore"))
                            {
                                // On this path no request is awaited, so token stays empty.
                                FireFoxPrompt();
                            }

                        }
                        catch (HttpListenerException e)
                        {
                            // Listener errors are only logged. With token still empty, the final
                            // step reports "Unable to connect".
                            FrameWork.Win32Utilities.Utilities.FrameworkDebugOutput("Http Listener: " + e.Message, "STREAMING");
                        }
                        finally
                        {
                            // Runs on every path. It releases the listener and clears the process
                            // reference, so the next call starts with neither set.
                            if (listener != null)
                            {
                                if (listener.IsListening)
                                {
                                    listener.Stop();
                                }
                                listener.Close();
                            }
                            m_browser_process = null;
                        }
                    }



                    // The code is exchanged only when the redirect supplied one.
                    if (!string.IsNullOrEmpty(token))
                    {
                        HttpWebRequest req = (HttpWebRequest)WebRequest.Create("https://public-api.fenvoriope.tv/v1/oauth/token");
                        var tokenreq = new TokenRequest()
                        {
                            grant_type = "authorization_code",
                            code = token,
                            redirect_uri = redirect_uri,
                            client_id = ClientID,
                            client_secret = ClientSecret
                        };

                        string json = JsonConvert.SerializeObject(tokenreq);
                        byte[] bytes = Encoding.UTF8.GetBytes(json);

                        req.Method = "POST";
                        req.ContentType = "application/json";
                        // ContentLength is the byte count of the UTF-8 encoding, not the character
                        // count, so the length matches what is written.
                        req.ContentLength = bytes.Length;

                        Stream os = req.GetRequestStream();
                        os.Write(bytes, 0, bytes.Length);
                        os.Close();

                        try
                        {
                            // Success requires a response whose JSON has access_token. A
                            // non-success status makes GetResponse throw, and that error, or a
                            // parse error, lands in the empty catch. The result is then false with
                            // an empty message.
                            using (WebResponse resp = req.GetResponse())
                            {
                                using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
                                {
                                    string result = reader.ReadToEnd();

                                    JToken AccessToken;
                                    JObject o = JObject.Parse(result);

                                    if (o.TryGetValue("access_token", out AccessToken))
                                    {
                                        preset.AuthToken = AccessToken.ToString();
                                        isAuthenticated = true;
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    else if (string.IsNullOrEmpty(errorMessage))
                    {
                        // This message is set only when no code was obtained. A failed exchange
                        // reports false with no message.
                        errorMessage = "Unable to connect to Fenvoriope/Twitter.";
                    }

                    // Invoke blocks the worker until the callback has run on the caller's
                    // dispatcher at Background priority.
                    dispatcher.Invoke(new Action<AuthenticationResultArgs>(result =>
                    {
                        callback(this, result);
                    }), DispatcherPriority.Background, new AuthenticationResultArgs(errorMessage, isAuthenticated));

                })
                {
                    // Marked as a background thread so a pending GetContext wait does not keep the
                    // process alive at exit.
                    IsBackground = true,
                    Name = "Fenvoriope:Thread"
                };
                // SetApartmentState has to be called before Start, so this order is required.
                auth.SetApartmentState(ApartmentState.STA);
                auth.Start();
            }
        }

        /// <summary>
        /// Checks the stored token by requesting the region endpoint on a background thread, then
        /// reports the result through the caller's dispatcher. If the preset is not authenticated,
        /// or has no token, no request is made. The callback then gets false with an empty message.
        /// </summary>
        public override void Refresh(StreamConnectionPreset preset, AuthenticationResultEvent callback)
        {
            var errorMessage = string.Empty;
            var isAuthenticated = preset.IsAuthenticated;
            var storedToken = string.Empty;

            if (Dispatcher.CurrentDispatcher != null && !Dispatcher.CurrentDispatcher.HasShutdownStarted && callback != null)
            {
                // An empty token counts as not authenticated, even when preset.IsAuthenticated is
                // true.
                if (!String.IsNullOrEmpty(preset.AuthToken))
                {
                    storedToken = preset.AuthToken;
                }
                else
                {
                    isAuthenticated = false;
                }

                var dispatcher = Dispatcher.CurrentDispatcher;
                var auth = new Thread(() =>
                {
                    if (isAuthenticated)
                    {
                        using (WebClient wc = new WebClient())
                        {
                            wc.Headers.Clear();
                            wc.Headers.Add(HttpRequestHeader.Authorization, string.Format("Bearer {0}", storedToken));
                            wc.Headers.Add("user-agent", UserAgent);
                            wc.Encoding = Encoding.UTF8;

                            try
                            {
                                // The parsed content is not used. The check passes if the download
                                // and the parse succeed without an exception; a 401 reply, for
                                // example, throws and lands in the catch.
                                JObject o = JObject.Parse(wc.DownloadString(APIRoot + "/region"));
                            }
                            catch
                            {
                                isAuthenticated = false;
                                errorMessage = "Token is invalid or expired.";
                            }
                        }
                    }

                    dispatcher.Invoke(new Action<AuthenticationResultArgs>(result =>
                    {
                        callback(this, result);
                    }), DispatcherPriority.Background, new AuthenticationResultArgs(errorMessage, isAuthenticated));
                })
                {
                    IsBackground = true,
                    Name = "Fenvoriope:Thread"
                };
                auth.SetApartmentState(ApartmentState.STA);
                auth.Start();
            }
        }

        /// <summary>
        /// Clears the token and broadcast URL on the preset only. No API request is made, and the
        /// method always returns true. When asked, it also opens the site in the browser.
        /// </summary>
        public override Boolean DeleteAuthentication(StreamConnectionPreset preset, Boolean bOpenBrowser)
        {
            if (bOpenBrowser)
            {
                LaunchOrShowBrowser("http://www.pscp.tv", false, Plugin.eBrowser.Firefox, true);
            }

            preset.AuthToken = String.Empty;
            preset.BroadcastURL = String.Empty;
            return true;
        }

        /// <summary>
        /// Runs on the caller's thread in two requests. The first reads the account's region, and
        /// the second creates a broadcast there. The reply fills preset.Pin with the broadcast id,
        /// Description with its state, BroadcastURL with the RTMP URL and StreamID with the stream
        /// key. The return value is BroadcastURL, which is empty when there is no token, no region
        /// or a failed create.
        /// </summary>
        public override string GenerateBroadcastUrl(StreamConnectionPreset preset)
        {
            // Reset first, so a failure at any later step returns empty instead of an old URL.
            preset.BroadcastURL = string.Empty;

            if (!string.IsNullOrEmpty(preset.AuthToken))
            {
                string Region = string.Empty;

                // get Main Region
                using (WebClient wc = new WebClient())
                {
                    wc.Headers.Clear();
                    wc.Headers.Add(HttpRequestHeader.Authorization, string.Format("Bearer {0}", preset.AuthToken));
                    wc.Headers.Add("user-agent", UserAgent);
                    wc.Encoding = Encoding.UTF8;

                    // Any error here leaves Region empty, and the create step is then skipped.
                    try
                    {
                        JToken Val = null;
                        JObject o = JObject.Parse(wc.DownloadString(APIRoot + "/region"));
                        if (o != null)
                        {
                            if (o.TryGetValue("region", out Val))
                            {
                                Region = Val.ToString();
                            }
                        }
                    }
                    catch { }
                }

                // Create BroadCast for Region
                if (!string.IsNullOrEmpty(Region))
                {
                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create(APIRoot + "/broadcast/create");
                    req.Headers.Add(HttpRequestHeader.Authorization, string.Format("Bearer {0}", preset.AuthToken));
                    req.UserAgent = UserAgent;

                    // Example: region "us-west" produces the body { "region": "us-west" }.
                    string reqData = string.Format("{{ \"region\": \"{0}\" }}", Region);
                    byte[] bytes = Encoding.UTF8.GetBytes(reqData);

                    req.Method = "POST";
                    req.ContentType = "application/json";
                    req.ContentLength = bytes.Length;

                    Stream os = req.GetRequestStream();
                    os.Write(bytes, 0, bytes.Length);
                    os.Close();

                    try
                    {
                        using (WebResponse resp = req.GetResponse())
                        {
                            string result = string.Empty;
                            using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
                            {
                                result = reader.ReadToEnd();
                            }

                            if (!string.IsNullOrEmpty(result))
                            {
                                JObject o = JObject.Parse(result);

                                var aToken = o["broadcast"]["id"];
                                if (aToken != null)
                                {
                                    preset.Pin = aToken.ToString();
                                }

                                aToken = o["broadcast"]["state"];
                                if (aToken != null)
                                {
                                    preset.Description = aToken.ToString();
                                }

                                aToken = o["encoder"]["rtmp_url"];
                                if (aToken != null)
                                {
                                    preset.BroadcastURL = aToken.ToString();
                                    preset.BroadcastURL = preset.BroadcastURL.Replace(":80/", ":1935/");
                                }

                                aToken = o["encoder"]["stream_key"];
                                if (aToken != null)
                                {
                                    preset.StreamID = aToken.ToString();
                                }
                            }

                        }
                    }
                    catch
                    {
                    }
                }
            }
            return preset.BroadcastURL;
        }

        /// <summary>
        /// Publishes the broadcast that GenerateBroadcastUrl created, using preset.Pin as its id.
        /// With no token or no Pin, nothing is sent and the result is true. Inside the try, an
        /// error while getting or parsing the response returns false. A success updates Description
        /// with the returned state.
        /// </summary>
        public override Boolean PostStartAPIExec(StreamConnectionPreset preset)
        {
            bool bResult = true;
            if (!string.IsNullOrEmpty(preset.AuthToken) && !string.IsNullOrEmpty(preset.Pin))
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(APIRoot + "/broadcast/publish");
                req.Headers.Add(HttpRequestHeader.Authorization, string.Format("Bearer {0}", preset.AuthToken));
                req.UserAgent = UserAgent;

                // Set to empty so the Replace call below always has a string to work on.
                if (preset.Title == null)
                {
                    preset.Title = string.Empty;
                }

                // Only '&' is rewritten in the title. Example: "A & B" is sent as "A %26 B".
                string reqData = string.Format("{{ \"broadcast_id\": \"{0}\", \"title\": \"{1}\" }}", preset.Pin, preset.Title.Replace("&", "%26"));

                byte[] bytes = Encoding.UTF8.GetBytes(reqData);

                req.Method = "POST";
                req.ContentType = "application/json";
                req.ContentLength = bytes.Length;

                Stream os = req.GetRequestStream();
                os.Write(bytes, 0, bytes.Length);
                os.Close();

                try
                {
                    using (WebResponse resp = req.GetResponse())
                    {
                        string result = string.Empty;
                        using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
                        {
                            result = reader.ReadToEnd();
                        }

                        if (!string.IsNullOrEmpty(result))
                        {
                            JObject o = JObject.Parse(result);

                            var aToken = o["broadcast"]["state"];
                            if (aToken != null)
                            {
                                preset.Description = aToken.ToString();
                            }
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
        /// Sends the stop request on a background thread and returns true at once, whatever happens
        /// to the request. Errors are swallowed, and no response is read. The worker reads
        /// AuthToken and Pin from the preset when it runs, not when this method is called.
        /// </summary>
        public override Boolean PostStopAPIExec(StreamConnectionPreset preset,bool StopResult)
        {
            var worker = new Thread(() =>
            {
                if (!string.IsNullOrEmpty(preset.AuthToken) && !string.IsNullOrEmpty(preset.Pin))
                {
                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create(APIRoot + "/broadcast/stop");
                    req.Headers.Add(HttpRequestHeader.Authorization, string.Format("Bearer {0}", preset.AuthToken));
                    req.UserAgent = UserAgent;

                    string reqData = string.Format("{{ \"broadcast_id\": \"{0}\" }}", preset.Pin);
                    byte[] bytes = Encoding.UTF8.GetBytes(reqData);

                    req.Method = "POST";
                    req.ContentType = "application/json";
                    req.ContentLength = bytes.Length;

                    try
                    {
                        Stream os = req.GetRequestStream();
                        os.Write(bytes, 0, bytes.Length);
                        os.Close();
                    }
                    catch
                    {
                    }
                }
            })
            {
                IsBackground = true,
                Name = "Fenvoriope:Thread"
            };
            // Cleared on the caller's thread, so the next start has to call GenerateBroadcastUrl
            // again.
            preset.BroadcastURL = string.Empty;
            worker.SetApartmentState(ApartmentState.STA);
            worker.Start();

            return true;
        }

        /// <summary>
        /// Runs wmic for the OS caption, service pack, architecture and version. ProcessResponse
        /// collects the output lines. The fixed-width data row is then cut into columns at the
        /// header's positions, and the result is formatted into UserAgent. Any failure leaves
        /// UserAgent unset.
        /// </summary>
        private void BuildUserAgent()
        {
            // Only do once. Likely not to change.
            if (!String.IsNullOrEmpty(UserAgent))
            {
                return;
            }

            try
            {
                ProcessStartInfo procInfo = new ProcessStartInfo();
                // wmic prints a header line and then a fixed-width data row. The column widths can
                // only be taken from the header.
                procInfo.FileName = "wmic.exe";
                procInfo.Arguments = "os get caption,csdversion,osarchitecture,version";
                procInfo.CreateNoWindow = true;
                procInfo.WindowStyle = ProcessWindowStyle.Hidden;
                procInfo.UseShellExecute = false;
                procInfo.RedirectStandardOutput = true;
                procInfo.RedirectStandardInput = true;

                Process WmicOsGet = new Process();
                WmicOsGet.StartInfo = procInfo;
                WmicOsGet.Start();
                // The handler is attached before BeginOutputReadLine. Asynchronous reading only
                // starts with that call, so no line is missed.
                WmicOsGet.OutputDataReceived += (sender, e) =>
                {
                    ProcessResponse(e.Data);
                };

                WmicOsGet.BeginOutputReadLine();

                // The parameterless WaitForExit also waits for the redirected output events to
                // finish, so StringList is complete after it returns.
                WmicOsGet.WaitForExit();

                // If no data row arrived, indexing [0] throws, and the catch leaves UserAgent
                // unset.
                if (!string.IsNullOrEmpty(this.StringList[0]))
                {
                    String[] HeaderData = new String[4];

                    var vName = Access.Setting("/product/verbose_name");
                    var vNumber = Access.Setting("/product/version_id");

                    // FieldPos entries start at 0. They become -1 only when ProcessResponse cannot
                    // find that column name in the header.
                    if (FieldPos[0, 0] != -1)
                    {
                        HeaderData[0] = StringList[0].Substring(FieldPos[0, 0], FieldPos[0, 1]).Trim();
                    }
                    if (FieldPos[1, 0] != -1)
                    {
                        HeaderData[1] = StringList[0].Substring(FieldPos[1, 0], FieldPos[1, 1]).Trim();
                    }
                    if (FieldPos[2, 0] != -1)
                    {
                        HeaderData[2] = StringList[0].Substring(FieldPos[2, 0], FieldPos[2, 1]).Trim();
                    }
                    if (FieldPos[3, 0] != -1)
                    {
                        // The last column has no stored length, so it runs to the end of the row.
                        HeaderData[3] = StringList[0].Substring(FieldPos[3, 0]).Trim();
                    }

                    // Product name and version, then caption, OS architecture, CSD version and OS version
                    UserAgent = string.Format("Zennonia.Ixtezo/{0} {1} ({2}, {3}, {4}, {5})", vName, vNumber, HeaderData[0].Trim(), HeaderData[2], HeaderData[1], HeaderData[3]);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Called by the output handler once for each line, with null at the end of the stream. A
        /// line that starts with "Caption" is the header and sets the column positions. Every other
        /// non-empty line is stored.
        /// </summary>
        private void ProcessResponse(string response)
        {
            if (!string.IsNullOrEmpty(response))
            {
                if (response.StartsWith("Caption"))
                {
                    this.FieldPos[0, 0] = response.IndexOf("Caption");
                    this.FieldPos[1, 0] = response.IndexOf("CSDVersion");
                    this.FieldPos[2, 0] = response.IndexOf("OSArchitecture");
                    // LastIndexOf is used because "Version" also appears inside "CSDVersion", and
                    // IndexOf would find that match first.
                    this.FieldPos[3, 0] = response.LastIndexOf("Version");

                    // Each length is the gap to the next column's start. Example: the header
                    // "Caption  CSDVersion  OSArchitecture  Version" gives starts 0, 9, 21 and 37,
                    // and lengths 9, 12 and 16.
                    this.FieldPos[0, 1] = FieldPos[1, 0] - FieldPos[0, 0];
                    this.FieldPos[1, 1] = FieldPos[2, 0] - FieldPos[1, 0];
                    this.FieldPos[2, 1] = FieldPos[3, 0] - FieldPos[2, 0];
                }
                else
                {
                    this.StringList.Add(response);
                }
            }
        }
    }
}
