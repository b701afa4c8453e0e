/*
 * Connects streaming presets to a Vimeo account and turns a selected event into a live broadcast
 * address. Sign-in runs on a background STA thread: a browser opens the OAuth authorize page, a
 * local HttpListener catches the redirect that carries the code, and the code is exchanged for an
 * access token stored on the preset. Results and the rebuilt channel list are handed back on the
 * caller's dispatcher thread. Before a stream starts, GenerateBroadcastUrl checks the live quota,
 * creates or reuses a live video, pushes its metadata and polls until its status reads ready;
 * PostStopAPIExec marks it done afterwards. The QuotaExceeded and NoLiveAccess flags are shared by
 * these calls and reset by every quota fetch.
 */
using Components.UI.Config;
using Components.UI.RemoteStreaming.Items;
using Components.UI.RemoteStreaming.ViewModels;
using FrameWork.Win32Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Framework.UI.Localization;

namespace Components.UI.RemoteStreaming.Plugins
{
	public sealed class VimeoPlugin : Plugin
	{
	    /// <summary>
	    /// Set by callers when the quota fetch shows no remaining streams or monthly time;
	    /// GetUserQuota clears it at the start of each fetch, so it reflects only the latest check.
	    /// </summary>
	    bool QuotaExceeded = false;
	    /// <summary>
	    /// Set by GetUserQuota when the account field reads basic, and cleared at the start of each
	    /// fetch; callers use it only to put the no-live-streaming message in place of a quota
	    /// message.
	    /// </summary>
	    bool NoLiveAccess = false;

	    /// <summary>
	    /// Holds the live_quota numbers copied one by one from the /me response; any field that is
	    /// missing or fails to convert stays 0, which callers read as exhausted.
	    /// </summary>
	    private class UserQuota
		{
		    public long Streams_max;
		    public long Streams_remaining;
		    public long Time_event_max;
		    public long Time_month_max;
		    public long Time_month_remaining;
        }

		/// <summary>
		/// Body of the token exchange; the lowercase property names are kept because JsonConvert
		/// writes them unchanged as the JSON keys of the request.
		/// </summary>
		private class TokenRequest
		{
			public string grant_type { get; set; }
			public string code { get; set; }
			public string redirect_uri { get; set; }
		}
        override public string Name
		{
			get { return "Vimeo"; }
		}

		override public bool IsTCDefault
		{
			get { return true; }
		}

		override public string SelectableItemName
		{
			get { return "Select an event"; }
		}

		override public string InfoText
		{
			// The localized resource is a format string whose {0} is filled with this plugin's
			// Name.
			get { return string.Format(LocalizedString.GetStringResource("SP_Msg_Sign_Up2"), Name); }
		}

		override public bool AllowMultiChannelSelections
		{
			// Only one event can be chosen per preset.
			get { return false; }
		}

		override public string SignUpUrl
		{
			get { return "http://www.vimeo.com/"; }
		}

		/// <summary>
		/// A new Guid is built on each read, but from the same fixed text, so every read compares
		/// equal.
		/// </summary>
		public override Guid Identifier
		{
			get { return new Guid("38CC4BAF-90EF-45D2-B0F5-856C2399B827"); }
		}

        /// <summary>
        /// Filled once in the constructor with the four privacy choices; each Value is sent as
        /// privacy.view by UpdateVideoFields.
        /// </summary>
        override public ObservableCollection<SelectableItem> SelectableItemCollection { get; protected set; }

        /// <summary>
        /// Sent as client_id in the authorize URL and, together with the secret, as the basic
        /// credentials of the token exchange.
        /// </summary>
        const string ClientID = "YOUR_VIMEO_CLIENT_ID";
        const string ClientSecret = "YOUR_VIMEO_CLIENT_SECRET";
        /// <summary>
        /// Passed as redirect_uri both in the authorize URL and in the token exchange body; OAuth
        /// requires the two to match for the code to be accepted.
        /// </summary>
        const string RedirectUrl = "https://www.oauth-redirect.example/oauth/";
        /// <summary>
        /// Video IDs hold the resource path returned in a video's uri field, so appending one to
        /// this root gives that video's API address.
        /// </summary>
        const string APIRoot = "https://api.vimeo.com";

		public override bool BrowserPompt
		{
			get { return true; }
		}

		public override bool UsesFirefox
		{
			get { return true; }
		}

		/// <summary>
		/// Assigned on the sign-in thread and kept as a field so the browser-exit handler can stop
		/// it and unblock the waiting GetContext call.
		/// </summary>
		System.Net.HttpListener listener;

		public VimeoPlugin() : base()
		{
			// The third entry is matched by its Name in OnSelectableItemChanged to show the
			// password control, so that Name must stay in step with that check.
			SelectableItemCollection = new ObservableCollection<SelectableItem>() { 
                new VimeoSelectableItem() { Name = "Anyone can see this", Value = "anybody" },
                new VimeoSelectableItem() { Name = "Only people I follow", Value = "contacts" },
                new VimeoSelectableItem() { Name = "Only people with a password", Value = "password" },
                new VimeoSelectableItem() { Name = "Only I can see this", Value = "nobody" } };
            }

		public override void InitializeConnection(StreamConnectionPreset preset)
		{
			// Both handlers are attached per preset; calling this twice for the same preset
			// attaches them twice.
			preset.IsChannelChanged += OnChannelSelectionChanged;
			preset.IsSelectableItemChanged += OnSelectableItemChanged;
		}

		void OnChannelSelectionChanged(object sender, ChannelSelectionChangedEventArgs e)
		{
			// GetVideoList stores each channel's title in RefreshToken and its description in
			// Foramt, so selecting a channel copies them back into the preset's Title and
			// Description.
			if (((StreamConnectionPreset)sender).SelectedChannel != null)
			{
				((StreamConnectionPreset)sender).Title = e.NewValue.RefreshToken;
				((StreamConnectionPreset)sender).Description = e.NewValue.Foramt;
			}
		}

		/// <summary>
		/// Shows the preset's extra control only when the chosen privacy item is the password one,
		/// matched by its display Name.
		/// </summary>
		void OnSelectableItemChanged(object sender, SelectableItemChangedEventArgs e)
		{
			((StreamConnectionPreset)sender).IsCtrlVisible = e.NewValue.Name == "Only people with a password";
		}

        /// <summary>
        /// Returns at once, without calling back, when preset is null or when there is no live
        /// dispatcher or no callback; otherwise the work runs on a background thread and the
        /// callback fires later on the dispatcher captured here.
        /// </summary>
        override public void AuthenticatePreset(StreamConnectionPreset preset, AuthenticationResultEvent callback)
		{
			if (preset == null)
			{
				return;
			}

			StreamConnectionPreset connectionPreset = preset;

            string errorMessage = string.Empty;
            bool isAuthenticated = false;

            // Dispatcher.CurrentDispatcher belongs to the calling thread, so this must be called
            // from the UI thread whose dispatcher is meant to run the callback.
            if (System.Windows.Threading.Dispatcher.CurrentDispatcher != null &&
                !System.Windows.Threading.Dispatcher.CurrentDispatcher.HasShutdownStarted && callback != null)
			{
				var dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
                // Sets the protocols process-wide, so every later ServicePointManager-based
                // request uses them, not only this plugin's.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                Thread thread = new Thread(new ThreadStart(delegate ()
                {
					// Authentication
                    try
                    {
                        // A random 32-character hex value sent as state and compared ordinally
                        // with the one echoed in the redirect, so a reply that doesn't carry it is
                        // ignored.
                        string state = System.Guid.NewGuid().ToString().Replace("-", "");

                        //generate OAuth URL
                        string scope = System.Uri.EscapeDataString("public private edit upload");
                        // The '+' host wildcard binds the listener to port 8080 on any host name
                        // for the /oauth/ path; if adding the prefix or starting fails, the silent
                        // catch below leaves code empty and the caller gets the connection error.
                        string oauthurl = "http://+:8080/oauth/";  //re-direct request URL
                        // The scope is escaped once, so its spaces become %20 in the query.
                        string AuthUrl = string.Format(@"https://api.vimeo.com/oauth/authorize?client_id={0}&response_type=code&redirect_uri={1}&scope={2}&state={3}",
				                                 ClientID, RedirectUrl, scope, state);

                        string code = string.Empty;
                        List<PluginChannel> selectableChannels = null;


                        using (listener = new HttpListener())
                        {
                            try
                            {
                                listener.Prefixes.Add(oauthurl);
                                listener.Start();

                                // Closing the browser fires this, stopping the listener so the
                                // blocking GetContext throws and the thread falls through to the
                                // no-code error instead of waiting forever.
                                EventHandler handler = delegate (object sendeer, EventArgs Args)
                                {
                                    try
                                    {
                                        if (listener != null && listener.IsListening)
                                        {
                                            listener.Stop();
                                        }
                                    }
                                    catch { } //eat it...   important code gets run later...
                                };

                                LaunchOrShowBrowser(AuthUrl, false, eBrowser.Firefox, true); 

                                // The handler is attached after the launch, so it relies on
                                // m_browser_process having been set by that call.
                                m_browser_process.Exited += handler; //register a callback for when the web process "ends"


                                // get the connection and set up a watch for the redirect...  
                                // Max 2 tries for misc redirects...
                                //  during the orginal dev it was found that Vimeo that may get multiple redirects. before the auth code was received.
                                int iMaxIterations = 2;
                                // With two passes, when the fragment-rewrite page uses the first
                                // request, the rewritten request must be the second; a state
                                // mismatch also uses up a pass, and when both passes end without a
                                // match, code stays empty.
                                while (iMaxIterations-- > 0)
                                {
                                    // Blocks until a request arrives or the listener is stopped; a
                                    // stop throws, and the outer catch swallows it.
                                    HttpListenerContext context = listener.GetContext();

                                    if (context != null)
                                    {
                                        NameValueCollection coll = context.Request.QueryString;
                                        // An empty query means the parameters, if any, came in the
                                        // URL fragment, which browsers never send to the server.
                                        if (coll.Count == 0)
                                        {
                                            //try and inject some javascript to push the query string back (hash is not passed to the server - only available client-side)

                                            // Sadly - there is no good way to accomplish this. Most of the response data does not get past the CEF and wind up being presented on the page.
                                            using (System.IO.StreamWriter s = new System.IO.StreamWriter(context.Response.OutputStream))
                                            {
                                                // The script moves the fragment into the query
                                                // string and reloads the page, so the next
                                                // GetContext call can see the parameters as a query.
                                                s.WriteLine(@"<html>
                              <head><title>OAuth 2.0 Authentication Token Received</title></head>
                              <body>
                                Redirecting...<br>
                                <script type='text/javascript'>
                                  var refstr = window.location.href;
                                  var hashpos = refstr.indexOf('#');
                                  if( hashpos > 0 ) {
                                    var addr = refstr.substr(0, hashpos);
                                    var args = refstr.substr(hashpos + 1, (refstr.length - hashpos));
                                    if( addr.lastIndexOf('/?') == -1 ) {
                                      if( addr.indexOf('/') == addr.length-1 ) { addr += '?'; } else { addr += '/?'; }
                                    }
                                    var str = addr + args;
                                  }  
                                  window.location.replace(str);
                                </script>
                              </body>
                            </html>");
                                                s.Flush();
                                                context.Response.OutputStream.Close(); //done with the output stream
                                                // Moves on to the next pass to wait for the reloaded
                                                // request.
                                                continue;
                                            }
                                        }
                                        else
                                        {
                                            //request page close...
                                            using (System.IO.StreamWriter s = new System.IO.StreamWriter(context.Response.OutputStream))
                                            {
                                                // This page is written before the state and code are
                                                // checked, so every request that has a query gets
                                                // the closing page.
                                                s.WriteLine(@"<html>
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
                                                s.Flush();
                                                try
                                                {
                                                    context.Response.OutputStream.Close(); //done with the output stream
                                                }
                                                catch { }
                                            }

                                            Dictionary<string, string> qscoll =
                                                coll.AllKeys.ToDictionary(k => k, k => coll[k]);

                                            string returnedState;
                                            // A missing state yields null, which never equals the
                                            // generated value.
                                            qscoll.TryGetValue("state", out returnedState);
                                            // A mismatched or missing state discards the reply and
                                            // waits for another request, if a pass remains.
                                            if (!string.Equals(returnedState, state, StringComparison.Ordinal))
                                            {
                                                code = string.Empty;
                                                continue;
                                            }

			                                // Throws when the query has no code key; the outer
			                                // catch swallows it, code stays empty, and the caller
			                                // gets the connection error.
			                                code = qscoll["code"];

                                            // A value containing '?code=' is cut at that point, so
                                            // 'abc?code=abc' becomes 'abc'; any other value, empty
                                            // included, is kept as is.
                                            if (string.IsNullOrEmpty(code) || !code.Contains("?code="))
                                            {
                                                // success
                                                break;
                                            }
                                            else
                                            {
                                                int ucode = code.IndexOf("?code=");
                                                code = code.Substring(0, ucode);
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        continue;// try again - no connection or no context.
                                    }
                                }
                                if (m_browser_process != null)
                                {
                                    // Detaches the handler so a later browser exit can't reach a
                                    // listener that has already been closed.
                                    m_browser_process.Exited -= handler;   //remove the event when done
                                }
                            }
                            catch
                            {
                            }
                            finally
                            {
                                if (listener != null)
                                    listener.Close();
                            }
                        }
                        // end of using HttpListener() listener...

                        // now take the code from the response and get an Auth token - and create 
                        if (!string.IsNullOrEmpty(code))
                        {
                            // Exchanges the one-time code for an access token, authenticating the
                            // client with HTTP basic credentials made from the client ID and
                            // secret.
                            HttpWebRequest hRequest = (HttpWebRequest)HttpWebRequest.Create("https://api.vimeo.com/oauth/access_token");

                            string postData = JsonConvert.SerializeObject(new TokenRequest
                            {
                                grant_type = "authorization_code",
                                code = code,
                                redirect_uri = RedirectUrl
                            });

                            var data = System.Text.Encoding.UTF8.GetBytes(postData);

                            // The header value is 'basic ' followed by base64 of
                            // 'ClientID:ClientSecret'.
                            hRequest.Headers.Add("Authorization", "basic " +
			                    Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes($"{ClientID}:{ClientSecret}")));
                            hRequest.Method = "POST";
                            hRequest.ContentType = "application/json";
                            hRequest.ContentLength = data.Length;

                            // The request stream is written outside the try below, so a failure
                            // here reaches the outer catch and reports 'Vimeo Authentication
                            // Failed' with the exception message.
                            var stream = hRequest.GetRequestStream();
                            stream.Write(data, 0, data.Length);
                            stream.Close();

                            try
                            {
                                using (System.Net.WebResponse hResponse = hRequest.GetResponse())
                                {
                                    using (System.IO.StreamReader sr = new System.IO.StreamReader(hResponse.GetResponseStream()))
                                    {
                                        string JSON_result = sr.ReadToEnd();
                                        JObject authresult = JObject.Parse(JSON_result);
                                        // A reply without access_token makes this throw, which the
                                        // catch turns into 'Unable to get access token.'; an empty
                                        // token leaves isAuthenticated false.
                                        preset.AuthToken = authresult["access_token"].ToString();
                                        if (!string.IsNullOrEmpty(preset.AuthToken))
                                        {
                                            isAuthenticated = true;
                                        }
                                    }
                                }
                            }
                            catch
                            {
                                errorMessage = "Unable to get access token.";
                            }
                        }
                        else
                        {
                            // A missing code gives the generic connection error.
                            if (string.IsNullOrEmpty(errorMessage))
                            {
                                errorMessage = "Unable to connect to " + Name;
                            }
                        }

                        // Quota problems change only the message; isAuthenticated stays true, so
                        // the callback gets a success flag together with a non-empty message.
                        if (isAuthenticated)
                        {
                            // A failed quota fetch returns zeros, so Streams_remaining of 0
                            // reports 'Max streams already Active.'
                            var quota = GetUserQuota(preset.AuthToken);
                            if (quota.Streams_remaining <= 0)
                            {
                                QuotaExceeded = true;
                                errorMessage = "Max streams already Active.";
                            }
                            else if (quota.Time_month_remaining <= 0)
                            {
                                QuotaExceeded = true;
                                errorMessage = "Account quota has been reached.";
                            }
                            // A basic account with an exhausted quota gets the no-live-streaming
                            // message in place of either quota message.
                            if (QuotaExceeded && NoLiveAccess)
                            {
                                errorMessage = "This account does not support live streaming.";
                            }
                        }

                        // Runs on the dispatcher thread: the channel list is cleared even on
                        // failure, refilled from GetVideoList only when authenticated, and its
                        // first entry is selected before the callback fires.
                        Action<AuthenticationResultArgs> act = delegate (AuthenticationResultArgs result)
                        {
                            connectionPreset.PluginChannelCollection.Clear();
                            if (isAuthenticated)
                            {
                                // GetVideoList makes its web request here, on the dispatcher
                                // thread, so that thread waits for the response.
                                selectableChannels = GetVideoList(preset);
                            }
                            if (selectableChannels != null)
                            {
                                // Add each channel/stream/account/etc to the connection Preset
                                foreach (PluginChannel channel in selectableChannels)
                                {
                                    connectionPreset.PluginChannelCollection.Add(channel);
                                }
                                connectionPreset.SelectedChannel = connectionPreset.PluginChannelCollection.FirstOrDefault();
                            }
                            // Set the data
                            callback(this, result);
                        };

                        // Invoke blocks this worker until the action finishes on the dispatcher;
                        // Background priority lets higher-priority work such as input and
                        // rendering run first.
                        dispatcher.Invoke(act, DispatcherPriority.Background, new AuthenticationResultArgs(errorMessage, isAuthenticated));

                    }
                    catch (Exception ex)
                    {
                        // Any exception from the steps above, the token request write included,
                        // ends here; the callback still runs, with isAuthenticated as it was last
                        // set.
                        Utilities.FrameworkDebugOutput("Vimeo Authentication Failed: " + ex.Message, "STREAMING");
                        errorMessage = "Vimeo Authentication Failed: " + ex.Message;
                        Action<AuthenticationResultArgs> act = delegate (AuthenticationResultArgs result)
                        {
                            callback(this, result);
                        };
                        dispatcher.Invoke(act, DispatcherPriority.Background, new AuthenticationResultArgs(errorMessage, isAuthenticated));
                    }
                }));

					// As a background thread it won't keep the process alive if the app exits
					// during sign-in; the apartment state is set before Start, as
					// SetApartmentState requires.
					thread.IsBackground = true;
					thread.Name = "VimeoPlugin:Configuration";
					thread.SetApartmentState(ApartmentState.STA);
					thread.Start();
			}
		}

        /// <summary>
        /// Checks the stored token with a light /me request. When the token answers, the quota is
        /// checked and the channel list rebuilt on a worker thread, keeping the current selection;
        /// when it fails, IsAuthenticated is cleared so the full sign-in runs.
        /// </summary>
        override public void Refresh(StreamConnectionPreset preset, AuthenticationResultEvent callback)
		{
			StreamConnectionPreset connectionPreset = preset;
			string errorMessage = string.Empty;
			bool isAuthenticated = false;

			// With no token, no dispatcher or no callback, nothing is probed, and only the
			// preset's existing IsAuthenticated value decides whether to sign in again.
			if (!string.IsNullOrEmpty(preset.AuthToken) && Dispatcher.CurrentDispatcher != null &&
				!Dispatcher.CurrentDispatcher.HasShutdownStarted && callback != null)
			{
				Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
                string text = string.Empty;

                HttpWebRequest hRequest = (HttpWebRequest)WebRequest.Create(@"https://api.vimeo.com/me?fields=uri");

                hRequest.Method = "GET";
                hRequest.Headers.Clear();
                hRequest.Headers.Add("Authorization", "bearer " + preset.AuthToken);
                hRequest.Accept = "application/vnd.vimeo.*+json;version=3.3.12";

                try
                {
                    using (WebResponse response = hRequest.GetResponse())
                    {
                        using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                        {
                            text = sr.ReadToEnd();
                        }
                    }
                }
                catch { }

                // Any non-empty body counts as a valid token; a failed request leaves text empty
                // and takes the else branch.
                if (!string.IsNullOrEmpty(text))
                {
                    // our token is still good
                    var quota = GetUserQuota(preset.AuthToken);
                    if (quota.Streams_remaining <= 0)
                    {
                        QuotaExceeded = true;
                        errorMessage = "Max streams already Active.";
                    }
                    else if (quota.Time_month_remaining <= 0)
                    {
                        QuotaExceeded = true;
                        errorMessage = "Account quota has been reached.";
                    }
                    if (QuotaExceeded && NoLiveAccess)
                    {
                        errorMessage = "This account does not support live streaming.";
                    }

                    // GetVideoList runs on this worker, unlike in AuthenticatePreset, so the
                    // dispatcher only has to rebuild the collection.
                    Thread thread = new Thread(new ThreadStart(delegate ()
                        {
                            List<PluginChannel> selectableChannels = GetVideoList(preset);
                            // Set before the result object is built at the Invoke below, so this
                            // path reports success; quota problems arrive only through the
                            // message.
                            isAuthenticated = true;

                            Action<AuthenticationResultArgs> act = delegate (AuthenticationResultArgs result)
                            {
                                // Store the currently selected channel
                                PluginChannel selectedChannel = connectionPreset.SelectedChannel;

                                // Start fresh with channels
                                connectionPreset.PluginChannelCollection.Clear();

                                if (selectableChannels.Count > 0)
                                {
                                    // Add each channel/stream/account/etc to the connection Preset
                                    foreach (PluginChannel channel in selectableChannels)
                                    {
                                        connectionPreset.PluginChannelCollection.Add(channel);
                                    }

                                    // Restore the previously selected Channel
                                    if (selectedChannel == null)
                                    {
                                        selectedChannel = connectionPreset.PluginChannelCollection.FirstOrDefault();
                                    }

                                    // Picks the new entry with the same name, ignoring case, and
                                    // falls back to the first entry; a previous 'Stream now'
                                    // selection is matched to the new 'Stream now' entry.
                                    connectionPreset.SelectedChannel = connectionPreset.PluginChannelCollection.FirstOrDefault(
                                        (item) => string.Compare(item.Name, selectedChannel?.Name, StringComparison.OrdinalIgnoreCase) == 0)
                                        ?? connectionPreset.PluginChannelCollection.FirstOrDefault();
                                }

                                // Set the data
                                callback(this, result);
                            };

                            dispatcher.Invoke(act, DispatcherPriority.Background, new AuthenticationResultArgs(errorMessage, isAuthenticated));
                        }));

						thread.IsBackground = true;
						thread.Name = "VimeoPlugin:Configuration";
						thread.SetApartmentState(ApartmentState.STA);
						thread.Start();
				}
				else
				{
					// Forces the AuthenticatePreset call below, which opens the browser sign-in
					// again.
					preset.IsAuthenticated = false;
				}
			}

			// Check Authentication
			if (!preset.IsAuthenticated)
			{
				// Authenticate
				AuthenticatePreset(preset, callback);
			}
		}

        /// <summary>
        /// Revokes the current token with DELETE /tokens, ignoring the reply and any error, then
        /// clears the token, channels, selection, title and description; it returns true in every
        /// case.
        /// </summary>
        override public bool DeleteAuthentication(StreamConnectionPreset preset, bool bOpenBrowser)
		{
            //kill the auth token...
            HttpWebRequest hRequest = (HttpWebRequest)WebRequest.Create(@"https://api.vimeo.com/tokens");
            hRequest.Method = "DELETE";
            hRequest.Headers.Clear();
            hRequest.Headers.Add("Authorization", "bearer " + preset.AuthToken);
            hRequest.Accept = "application/vnd.vimeo.*+json;version=3.3.12";

            //https://developer.vimeo.com/api/authentication#sign-out
            // Returns 204 - N/C
            try
            {
                // The reply is not inspected; a failure is ignored and local state is cleared
                // anyway.
                var response = hRequest.GetResponse();
            }
            catch
            {
            }


            // When bOpenBrowser is set, Signup is called with the site's home page.
            if (bOpenBrowser)
            {
                //open the browser to Vimeo
                Signup("http://www.vimeo.com");
            }

            preset.PluginChannelCollection.Clear();
            preset.SelectedChannel = null;

            preset.Title = string.Empty;
            preset.Description = string.Empty;

            preset.AuthToken = string.Empty;

            return true;
        }

        /// <summary>
        /// Returns an empty string when there is no token or the quota is exhausted, null when a
        /// setup step fails, and otherwise the broadcast link stored on the preset. The steps run
        /// in order: quota check, create a live video for an unused 'Stream now' entry, push
        /// metadata, read or set the live status, then poll until ready.
        /// </summary>
        override public string GenerateBroadcastUrl(StreamConnectionPreset preset)
        {
            if (string.IsNullOrEmpty(preset.AuthToken))
            {
                return string.Empty;
            }

            // Error is cleared here so it holds only messages from this call.
            Error = string.Empty;

            // GetUserQuota resets both flags first, so they reflect the account right now; a
            // failed fetch gives zero streams and counts as exceeded.
            var quota = GetUserQuota(preset.AuthToken);
            if (quota.Streams_remaining <= 0)
            {
                QuotaExceeded = true;
                Error = "Max streams already Active.";
            } else if(quota.Time_month_remaining <= 0)
            {
                QuotaExceeded = true;
                Error = "Account quota has been reached.";
            }
            if (QuotaExceeded && NoLiveAccess)
            {
                Error = "This account does not support live streaming.";
            }
            // The notice is posted with a general text, while Error keeps the more specific reason
            // set above.
            if (QuotaExceeded)
            {
                var msg = "Account quota exceeded or, max streams running.";
                NotificationSystem.Instance.AddMessage(msg, PriorityLevel.Moderate);
                return string.Empty;
            }

            // Without a selected channel or privacy item the steps are skipped and whatever
            // BroadcastURL the preset already holds is returned.
            if (preset != null && preset.SelectedChannel != null && preset.SelectableItem != null)
            {
                bool bUsedStreamNow = false;
                // An empty ID on 'Stream now' means no live video exists yet, so one is created
                // and its uri stored as the ID.
                if (preset.SelectedChannel.Name == "Stream now" &&
                    string.IsNullOrEmpty(preset.SelectedChannel.ID))
                {
                    if (!GenerateUploadTicket(preset))
                    {
                        return null;    //bail - do not continue.
                    }
                    // Marks the video as new, so the status read below is skipped and the status
                    // goes straight to ready.
                    bUsedStreamNow = true;
                }

                // Metadata is applied before going live; on failure a 'Stream now' ID is cleared
                // and saved, so the next attempt creates a fresh video.
                if (!(UpdateVideoFields(preset)))
                {
                    if (preset.SelectedChannel.Name == "Stream now" &&
                        !string.IsNullOrEmpty(preset.SelectedChannel.ID))
	                {
                        preset.SelectedChannel.ID = string.Empty;
                        // Save the data
                        StreamingConfiguration.ApplyStreamConnectionChanges(preset);
                    }
                    return null;    //bail - do not continue.
                }

                string selectedID = preset.SelectedChannel.ID;

                // Asks only for the live object, which carries the status, link and key.
                string requestUrl = APIRoot + selectedID + "?fields=live";

                if (!string.IsNullOrEmpty(selectedID))
				{
					string statusResult = string.Empty;

                    // An existing event is read first: its link and key are taken, and an empty or
                    // 'done' status rejects it with null.
                    if (!bUsedStreamNow)
                    {
                        using (WebClient wClient = new WebClient())
                        {
                            wClient.Headers.Clear();
                            wClient.Headers.Add("Authorization", string.Format("bearer {0}", preset.AuthToken));
                            wClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                            wClient.Headers.Add("Accept", "application/vnd.vimeo.*+json;version=3.3.12");
                            wClient.Encoding = System.Text.Encoding.UTF8;
                            try
                            {
                                string result = wClient.DownloadString(requestUrl);

                                if (!string.IsNullOrEmpty(result))
                                {
                                    JObject oResult = JObject.Parse(result);
                                    statusResult = oResult["live"]["status"].ToString();
                                    preset.BroadcastURL = oResult["live"]["link"].ToString();
                                    // The stream key is escaped with EscapeUriString before it is
                                    // stored as the StreamID.
                                    preset.StreamID = Uri.EscapeUriString(oResult["live"]["key"].ToString());

                                }
                            }
                            catch
                            {
                                //failed for some reason.....
                            }
                        }
                        if (String.IsNullOrEmpty(statusResult) || statusResult == "done")
                        {
                            return null;
                        }
                    }

                    // Only an empty status, as for a new video, or 'unavailable' is changed to
                    // ready; any other status is left to the poll below.
                    if (String.IsNullOrEmpty(statusResult) || statusResult == "unavailable")
                    {
                        string status = "live.status=ready";

                        using (WebClient wClient = new WebClient())
                        {
                            wClient.Headers.Clear();
                            wClient.Headers.Add("Authorization", string.Format("bearer {0}", preset.AuthToken));
                            wClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                            wClient.Headers.Add("Accept", "application/vnd.vimeo.*+json;version=3.3.12");
                            wClient.Encoding = System.Text.Encoding.UTF8;
                            try
                            {
                                // PATCH with the form body live.status=ready; its reply carries
                                // the link and key.
                                string result = wClient.UploadString(requestUrl, "PATCH", status);

                                if (!string.IsNullOrEmpty(result))
                                {
                                    JObject oResult = JObject.Parse(result);
                                    preset.BroadcastURL = oResult["live"]["link"].ToString();
                                    preset.StreamID = Uri.EscapeUriString(oResult["live"]["key"].ToString());
                                }
                            }
                            catch
                            {
                                //failed for some reason.....
                            }
                        }
                    }

                    // No link means neither the read nor the update succeeded, so there is nothing
                    // to stream to.
                    if (string.IsNullOrEmpty(preset.BroadcastURL))
                    {
                        return null;    //bail - do not continue.
                    }


                    // -----------------------------------------------------------
                    // Wait for THE STream to go "ready" - or time out.  do not continue till then... (callback could or should show msg)
                    // -----------------------------------------------------------
                    int iTimeout = 64;
                    // Polls every 250 ms up to 64 times, about 16 seconds plus request time; a
                    // read error ends the loop at once.
                    while (statusResult != "ready" && iTimeout-- > 0)
                    {
                        using (WebClient wClient = new WebClient())
                        {
                            wClient.Headers.Clear();
                            wClient.Headers.Add("Authorization", string.Format("bearer {0}", preset.AuthToken));
                            wClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                            wClient.Headers.Add("Accept", "application/vnd.vimeo.*+json;version=3.3.12");
                            wClient.Encoding = System.Text.Encoding.UTF8;
                            try
                            {
                                string result = wClient.DownloadString(requestUrl);

                                if (!string.IsNullOrEmpty(result))
                                {
                                    JObject oResult = JObject.Parse(result);
                                    statusResult = oResult["live"]["status"].ToString();
                                }
                            }
                            catch
                            {
                                // status fail...
                                break;
                            }
                        }

                        // Turning this into a periodic update so users see.....
                        string msg = "Vimeo stream status: " + statusResult;
                        // Each pass posts the current status so the user sees progress.
                        NotificationSystem.Instance.AddMessage(msg, PriorityLevel.Moderate);
                        Thread.Sleep(250);
                    }
                    // iTimeout drops below zero only when all 64 polls pass without 'ready', since
                    // the last check turns 0 into -1; reaching ready leaves it at 0 or more.
                    if (iTimeout < 0)
                    {
                        preset.BroadcastURL = string.Empty;
                    }
                }
            }
            // The link is returned for the caller to stream to; it is empty after a timeout.
            return preset.BroadcastURL;
        }

        /// <summary>
        /// Marks the live video done after streaming stops and logs the reply or the failure, then
        /// clears the link and ID so a later 'Stream now' start creates a new video; it returns
        /// true whatever happened.
        /// </summary>
        override public bool PostStopAPIExec(StreamConnectionPreset preset, bool StopResult)
        {
            // Precondition: the preset has a selected channel.
            string selectedID = preset.SelectedChannel.ID;

            if (!string.IsNullOrEmpty(selectedID))
            {
                string requestUrl = APIRoot + selectedID;
                string status = "live.status=done";

                using (WebClient wClient = new WebClient())
                {
                    wClient.Headers.Clear();
                    wClient.Headers.Add("Authorization", string.Format("bearer {0}", preset.AuthToken));
                    wClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    wClient.Headers.Add("Accept", "application/vnd.vimeo.*+json;version=3.3.12");
                    wClient.Encoding = System.Text.Encoding.UTF8;
                    Utilities.FrameworkDebugOutput("setting Vimeo status=done", "VIMEO");
                    try
                    {
                        string result = wClient.UploadString(requestUrl, "PATCH", status);
                        Utilities.FrameworkDebugOutput("patch request resopose: " + result, "VIMEO");
                    }
                    catch
                    {
                        Utilities.FrameworkDebugOutput("Vimeo patch request failed.", "VIMEO");
                    }
                }
            }

            preset.BroadcastURL = string.Empty;
            preset.SelectedChannel.ID = string.Empty;

            return true;
        }

        /// <summary>
        /// Fetches uri, live_quota and account from /me and copies the five quota numbers, after
        /// resetting both flags. Errors are swallowed, so a failed call returns a quota of all
        /// zeros, which callers treat as no streams remaining.
        /// </summary>
        UserQuota GetUserQuota(string authToken)
        {
            UserQuota userQuota = new UserQuota();

            NoLiveAccess = false;
            QuotaExceeded = false;

            HttpWebRequest hRequest = (HttpWebRequest)WebRequest.Create(@"https://api.vimeo.com/me?fields=uri%2Clive_quota%2Caccount");
            hRequest.Method = "GET";
            hRequest.Headers.Clear();
            hRequest.Headers.Add("Authorization", "bearer " + authToken);
            hRequest.Accept = "application/vnd.vimeo.*+json;version=3.3.12";

            try
            {
                using (WebResponse response = hRequest.GetResponse())
                {
                    using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                    {
                        string result = sr.ReadToEnd();
                        if (!string.IsNullOrEmpty(result))
                        {
                            JObject oResult = JObject.Parse(result);
                            // A 'basic' account sets NoLiveAccess; any other value, or none,
                            // leaves it false.
                            string accountType = (string)oResult["account"];
			                if (accountType == "basic")
			                {
			                    NoLiveAccess = true;
                            }
                            // Each cast throws if its path is missing; the catch then leaves that
                            // field and the ones after it at 0.
                            userQuota.Streams_max            = (long)oResult["live_quota"]["streams"]["maximum"];
                            userQuota.Streams_remaining      = (long)oResult["live_quota"]["streams"]["remaining"];
                            userQuota.Time_event_max         = (long)oResult["live_quota"]["time"]["event_maximum"];
                            userQuota.Time_month_max         = (long)oResult["live_quota"]["time"]["monthly_maximum"];
                            userQuota.Time_month_remaining   = (long)oResult["live_quota"]["time"]["monthly_remaining"];

                            Utilities.FrameworkDebugOutput(
			                    $"account '{accountType}'  streams_remaining = {userQuota.Streams_remaining}" +
			                    $"  month_remaining = {userQuota.Time_month_remaining}", "VIMEO");
                        }
                    }
                }
            }
            catch
            {

            }
            return userQuota;
        }

        // Create Empty Streaming Video on Vimeo - get URL to stream to
        bool GenerateUploadTicket(StreamConnectionPreset preset)
        {
            // Posts type=live to the user's videos to create an empty live video; on success its
            // uri becomes the ID of the 'Stream now' entry, or of the first entry, and the preset
            // is saved. Returns false when the post fails, with Error holding the server's error
            // text or the exception message.
            bool result = true;

            string requestUrl = @"https://api.vimeo.com/me/videos";
            WebClient wReq = new WebClient();
            string videoUri = string.Empty;
            using (wReq)
            {
                string postDataString = string.Format(@"type=live");

                wReq.Headers.Clear();
                wReq.Headers.Add("Authorization", string.Format("bearer {0}", preset.AuthToken));
                wReq.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                wReq.Headers.Add("Accept", "application/vnd.vimeo.*+json;version=3.3.12");
                wReq.Encoding = System.Text.Encoding.UTF8;

                try
                {
                    var resultText = wReq.UploadString(requestUrl, "POST", postDataString);
                    JObject oResult = JObject.Parse(resultText);
                    videoUri = oResult["uri"].ToString();
                }
                catch (WebException we)
                {
                    // A WebException with no response, such as a network failure, keeps only its
                    // message.
                    if (we.Response == null)
                    {
                        Error = we.Message;
                    }
                    else
                    {
                        using (WebResponse respStream = we.Response)
                        {
                            using (StreamReader sr = new StreamReader(respStream.GetResponseStream()))
                            {
                                string respText = sr.ReadToEnd();
                                JObject jResp = null;
                                // A body that isn't JSON, or JSON without an error field, falls
                                // back to the exception message.
                                try { jResp = JObject.Parse(respText); } catch (JsonReaderException) { }
                                if (jResp != null && jResp["error"] != null)
                                {
                                    Error = jResp["error"].ToString();

                                }
                                else
                                {
                                    Error = we.Message;
                                }
                            }
                        }
                    }
                    result = false;
                }
                catch
                {
                    result = false;
                }
            }

            // Only a successful post reaches this block, since videoUri stays empty after any
            // failure.
            if (!string.IsNullOrEmpty(videoUri))
            {
                // Matches 'Stream now' ignoring case, falling back to the first entry.
                PluginChannel channel = preset.PluginChannelCollection.Where((item) =>
                {
                    return string.Compare(item.Name, @"Stream now", StringComparison.OrdinalIgnoreCase) == 0;
                }).FirstOrDefault() ?? preset.PluginChannelCollection.FirstOrDefault();

                if (channel != null)
                {
                    channel.ID = videoUri;
                }
                // Saves the preset so the stored ID is kept.
                StreamingConfiguration.ApplyStreamConnectionChanges(preset);
            }

            return result;
        }

        /// <summary>
        /// PATCHes the selected video with a form body built from the non-empty title, description,
        /// privacy value and password, joined by '&amp;'. For example, title 'A B', no description,
        /// privacy 'anybody' and no password give 'name=A%20B&amp;privacy.view=anybody'. Returns
        /// false when there is no video ID or the request fails.
        /// </summary>
        bool UpdateVideoFields(StreamConnectionPreset preset)
        {
            bool result = true;

            string requestUrl = @"https://api.vimeo.com/me/videos";
            WebClient wReq = new WebClient();
            if (preset == null || preset.SelectedChannel == null || string.IsNullOrEmpty(preset.SelectedChannel.ID))
            {
                return false;
            }
            string selectedID = preset.SelectedChannel.ID;
            if (!string.IsNullOrEmpty(selectedID))
            {
                requestUrl = APIRoot + selectedID;

                using (wReq)
                {
                    var postData = new StringBuilder();
                    if (!string.IsNullOrEmpty(preset.Title))
                    {
                        postData.Append("name=" + Uri.EscapeDataString(preset.Title));
                    }

                    if (!string.IsNullOrEmpty(preset.Description))
                    {
                        if (postData.Length > 0)
                        {
                            postData.Append("&");
                        }

                        postData.Append("description=" + Uri.EscapeDataString(preset.Description));
                    }

                    // The privacy value is sent unescaped; the constructor's values contain only
                    // letters.
                    if (!string.IsNullOrEmpty((preset.SelectableItem as VimeoSelectableItem)?.Value))
                    {
                        if (postData.Length > 0)
                        {
                            postData.Append("&");
                        }

                        postData.Append("privacy.view=" + (preset.SelectableItem as VimeoSelectableItem)?.Value);
                    }

                    if (!string.IsNullOrEmpty(preset.Password))
                    {
                        if (postData.Length > 0)
                        {
                            postData.Append("&");
                        }

                        postData.Append("password=" + Uri.EscapeDataString(preset.Password));
                    }

                    wReq.Headers.Clear();
                    wReq.Headers.Add("Authorization", string.Format("bearer {0}", preset.AuthToken));
                    wReq.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    wReq.Headers.Add("Accept", "application/vnd.vimeo.*+json;version=3.3.12");
                    wReq.Encoding = System.Text.Encoding.UTF8;
                    try
                    {
                        // The body is sent even when empty, and the reply is not read.
                        wReq.UploadString(requestUrl, "PATCH", postData.ToString()); //update it.
                    }
                    catch
                    {
                        result = false;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the channel list: first the 'Stream now' entry, reused or new, carrying the
        /// preset's title and description, then one entry for each scheduled event still to come.
        /// </summary>
        List<PluginChannel> GetVideoList(StreamConnectionPreset preset)
        {
            List<PluginChannel> result = new List<PluginChannel>();


            // The string.Compare overload with true ignores case; when no entry is named 'Stream
            // now', the first existing entry, whatever its name, is reused.
            PluginChannel existing = preset.PluginChannelCollection.Where((item) =>
            {
                return string.Compare(item.Name, @"Stream now", true) == 0;
            }).FirstOrDefault() ?? preset.PluginChannelCollection.FirstOrDefault();
            if (existing == null)
            {
                //no previous streaming record type.
                //just add the 'Stream now' option
                result.Add(new PluginChannel()
                {
                    Name = "Stream now",
                    ID = "",
                    RefreshToken = preset.Title,    //used for holding title @ interface
                    Foramt = preset.Description,    //used for holding description @ interface
                });
            }
            else
            {
                // update title and description...
                existing.RefreshToken = preset.Title;    //used for holding title @ interface
                existing.Foramt = preset.Description;    //used for holding description @ interface
                result.Add(existing);
            }
            
            // The first entry's ID is the live video from an earlier start, if any; listed videos
            // are compared against it.
            string isStreamActive = result[0].ID;   //check to see if theres is a stream running...

            // Requests name, description, live and uri for the user's videos; the entries are read
            // from the data array.
            HttpWebRequest hRequest = (HttpWebRequest)WebRequest.Create(@"https://api.vimeo.com/me/videos?fields=name%2Cdescription%2Clive%2Curi");
            hRequest.Method = "GET";
            hRequest.Headers.Clear();
            hRequest.Headers.Add("Authorization", "bearer " + preset.AuthToken);
            hRequest.Accept = "application/vnd.vimeo.*+json;version=3.3.12";

            try
            {
                using (WebResponse response = hRequest.GetResponse())
                {
                    using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                    {
                        string result2 = sr.ReadToEnd();

                        if (!string.IsNullOrEmpty(result2))
                        {
                            JEnumerable<JToken> items = JObject.Parse(result2)["data"].Children();

                            foreach (var item in items)
                            {
                                try
                                {
                                    // A field missing from an item makes ToString throw, and the
                                    // per-item catch skips just that item.
                                    string uid = item["uri"].ToString();
                                    string name = item["name"].ToString();
                                    string alt = item["description"].ToString();
                                    //is it live - or did it finish..
                                    if (item["live"] == null)
                                    {
                                        continue;   // invalid stream..
                                    }
                                    // Any status other than 'done', compared ignoring case, counts
                                    // as still usable; a 'done' video that matches the 'Stream
                                    // now' ID clears that ID so the next start creates a new
                                    // video.
                                    if (string.Compare(item["live"]["status"].ToString(), "done", true) != 0)
                                    {
                                        // An event with a future scheduled start becomes an entry
                                        // whose name has the start text appended, so 'Show' with
                                        // start text S is listed as 'Show S'.
                                        string scheduledStart = item["live"]["scheduled_start_time"].ToString();

                                        if (!string.IsNullOrEmpty(scheduledStart))
                                        {
                                            // Convert.ToDateTime parses with the current culture
                                            // and the result is compared with local time; a parse
                                            // failure skips the item through the catch.
                                            if (Convert.ToDateTime(scheduledStart) > DateTime.Now)
                                            {
                                                result.Add(new PluginChannel()
                                                {
                                                    Name = name + " " + scheduledStart,
                                                    RefreshToken = name,    //used for holding title @ interface
                                                    ID = uid,   // id where the data belongs...
                                                    Foramt = alt,   //place holder - store desc at connection... (not used in meta)
                                                });
                                            }
                                        }
                                        else
                                        {
                                            //No start time... just re-use the stream...?
                                            if (uid == isStreamActive)
                                            {
                                                // An unscheduled live video stays only as the
                                                // 'Stream now' entry, and only when it matches that
                                                // entry's current ID.
                                                result[0].ID = uid;
                                                //select this one...
                                            }
                                        }
                                    }
                                    else
                                    {
                                        //no longer active ...
                                        if (uid == isStreamActive)
                                        {
                                            // they are no longer active... just send 
                                            //select this one...
                                            result[0].ID = string.Empty;
                                        }
                                    }

                                }
                                catch
                                {
                                    //this record was bad... was not a live user element... but was used by one..
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                //cant get the data for somereason -
            }
            // Request failures are swallowed, so the list always holds at least the 'Stream now'
            // entry added before the request.
            return result;
        }

    }
}
