/*
 * Connects a streaming preset to Facebook: a browser sign-in yields a user access token, the Graph
 * API turns it into channels (the token owner plus pages the user may create content on), and the
 * chosen channel is used to create a live video and read its ingest address. AuthenticatePreset
 * and Refresh do their network work on a worker thread and hand results back through the caller's
 * dispatcher, where the channel collection is filled and the callback invoked.
 * GenerateBroadcastUrl stores the live video id in preset.Pin, which PostStopAPIExec later needs
 * to end the broadcast.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Components.UI.RemoteStreaming.ViewModels;
using Components.UI.RemoteStreaming.Items;
using FrameWork.Win32Utilities;
using Framework.UI.Localization;

namespace Components.UI.RemoteStreaming.Plugins
{
    public sealed class FacebookPlugin : Plugin
    {
		/// <summary>
		/// ClientID and RedirectUrl are sent as client_id and redirect_uri in the sign-in dialog
		/// address built in AuthenticatePreset.
		/// </summary>
		private const string ClientID	 = @"YOUR_FACEBOOK_APP_ID";
		private const string ClientSecret = @"YOUR_FACEBOOK_APP_SECRET";
		private const string RedirectUrl = @"https://www.vendor.example/oauth/";

		/// <summary>
		/// Holds the listener of the sign-in in progress; the browser-exit handler, the wait loop
		/// and the finally block all check it before use.
		/// </summary>
		private System.Net.HttpListener listener;

		#region implement the abstract methods

		public override string Name { get { return "Facebook"; } }
		public override bool IsTCDefault { get { return true; } }

		public override string SelectableItemName { get { return "Post live to"; } }
		/// <summary>
		/// Labels the preset option that, when set, makes GenerateBroadcastUrl use the secure
		/// stream address instead of the plain one.
		/// </summary>
		public override string OptionName { get { return LocalizedString.GetStringResource("Secure"); } }

		public override string InfoText { get { return string.Format(LocalizedString.GetStringResource("SP_Msg_Sign_Up2"), Name); } }

		public override string InfoText2 { get { return LocalizedString.GetStringResource("SP_Msg_FacebookPrivacy"); } }

		public override bool BrowserPompt { get { return true; } }

		/// <summary>
		/// Subscribes to channel changes so PrivacyEnabled follows the selected channel; see
		/// OnChannelSelectionChanged.
		/// </summary>
		public override void InitializeConnection(StreamConnectionPreset preset)
		{
			// installation point for event handling or other proactive Plugin requirements
			preset.IsChannelChanged += OnChannelSelectionChanged;
        }


		public override bool AllowMultiChannelSelections { get { return false; } }

		public override string SignUpUrl { get { return "http://www.facebook.com/"; } }

		public override Guid Identifier { get { return new Guid("88C41CB0-FB53-4188-979F-B6D0EAA53E49"); } }

		public override System.Collections.ObjectModel.ObservableCollection<SelectableItem> SelectableItemCollection
		{
			get;
			protected set;
		}

        public FacebookPlugin()
        {
			// Each Value is already a quoted JSON string because GenerateBroadcastUrl inserts it
			// verbatim, so Public yields privacy={"value":"EVERYONE"}.
			this.SelectableItemCollection = new System.Collections.ObjectModel.ObservableCollection<SelectableItem>()
                                            {
												 new FacebookSelectableItem() {Name="Public",Value="\"EVERYONE\""},
												 new FacebookSelectableItem() {Name="Friends",Value="\"ALL_FRIENDS\""},
												 new FacebookSelectableItem() {Name="Private",Value="\"SELF\""}
                                            };
        }

        /// <summary>
        /// Runs the browser OAuth sign-in and reports through callback on the caller's dispatcher.
        /// Nothing happens when preset or callback is null or the dispatcher is shutting down;
        /// otherwise the work runs on a separate thread and this method returns at once.
        /// </summary>
        public override void AuthenticatePreset(StreamConnectionPreset preset, AuthenticationResultEvent callback)
        {
			if(preset == null)
				return;


            StreamConnectionPreset connectionPreset = preset;
            string errorMessage = string.Empty;
            bool isAuthenticated = false;

			// Sets the process-wide protocol list before any HTTPS call the thread below makes; it
			// affects every ServicePointManager connection in the process.
			System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12
				| System.Net.SecurityProtocolType.Tls
				| System.Net.SecurityProtocolType.Tls11;

			if (System.Windows.Threading.Dispatcher.CurrentDispatcher != null &&
                 !System.Windows.Threading.Dispatcher.CurrentDispatcher.HasShutdownStarted &&
                 callback != null)
            {
			    // Captured on the calling thread, because Dispatcher.CurrentDispatcher read on the
			    // worker thread would give that thread's own dispatcher; results are marshalled
			    // back through this one.
			    System.Windows.Threading.Dispatcher currentDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;

				System.Threading.Thread t = new System.Threading.Thread(() =>
                {
					try
					{
						string			facebook_access_token = string.Empty;
						bool			bStateMatch = false;
	                    List<PluginChannel> selectableChannels = null;

						string			scope = "publish_actions,publish_pages";
						// Random value without dashes; a returned token is only accepted when the
						// redirect brings back this same state.
						string			state = Guid.NewGuid().ToString().Replace("-", "");
	                    // The + wildcard makes the listener accept any host name on port 8080
	                    // under /oauth/.
	                    string prefix = "http://+:8080/oauth/";

						string oauth2query =
							string.Format(
								@"https://www.facebook.com/v2.9/dialog/oauth?client_id={0}&redirect_uri={1}&scope={2}&response_type=token&display=popup&auth_type=reauthenticate&state={3}",
								FacebookPlugin.ClientID,
								FacebookPlugin.RedirectUrl,
								scope,
								state);
						// The address returned by ServiceAddress.For is what the local page below
						// opens.
						oauth2query = ServiceAddress.For(oauth2query);
			            
			            // Local page that sizes and centres the window, then replaces itself with
			            // the sign-in dialog; the leading saved-from-url comment makes the browser
			            // treat the file as an internet page so its script runs.
			            string formattedHTMLText = string.Format(@"<!-- saved from url=(0014)about:internet -->
                            <html>
                              <head><title>Facebook Sign in</title></head>
                              <body>
                                <script type='text/javascript'>
                                  window.resizeTo(600, 800);
                                  window.moveTo(window.screen.width/2 - 300, window.screen.height/2 - 400);
                                  window.open('{0}', '_self');
                                </script>
                              </body>
                            </html>", oauth2query);

						// Fixed file name in the user's temp folder; it is deleted once the
						// listener has closed.
						string tempFile = System.IO.Path.GetTempPath() + "temp.htm";

			            // Write the text to a file
						System.IO.File.WriteAllText(tempFile, formattedHTMLText);
						
			            // Create a http listener to obtain oauth2 response after 
			            // user consent
			            using (this.listener = new System.Net.HttpListener())
			            {
							try
							{
								// Add or Start throw HttpListenerException when the prefix cannot
								// be registered; the catch below logs it and the sign-in ends with
								// no token.
								this.listener.Prefixes.Add(prefix);
			                    this.listener.Start();

			                    // Stops the listener when the browser process exits, so closing
			                    // the window ends the wait instead of leaving the loop blocked in
			                    // GetContext.
			                    EventHandler closeBrowserNow =
	                                (sendeer, Args) =>
	                                {
										try
										{
											if (this.listener != null && this.listener.IsListening)
												this.listener.Stop();
										}
										catch
										{
										}
	                                };

			                    // start a web-browser process with temp.htm as the url - which will auto redirect to Facebook  authentication
			                    LaunchOrShowBrowser(tempFile, true, eBrowser.InternetExplorer, true);

			                    // m_browser_process is the process started by LaunchOrShowBrowser;
			                    // the handler is detached again after the loop.
			                    m_browser_process.Exited += closeBrowserNow;

			                    // maintain current instance of HttpListener and wait for user consent in the window
			                    // the program will resume after the following code snippet when user consents
			                    // even if the program was closed inbetween

			                    int ct = 2;

			                    // At most two requests are handled: the redirect carries the token
			                    // in the URL fragment, which browsers don't send, so the first
			                    // request arrives with an empty query and gets a page that resends
			                    // the fragment arguments as a query; the second carries
			                    // access_token and state.
			                    while (ct-- > 0)
			                    {
			                        // Ends the wait once closeBrowserNow has stopped the listener.
			                        if (this.listener == null || !this.listener.IsListening)
			                            break;

			                        var context = this.listener.GetContext();

			                        if (context != null)
			                        {
			                            var coll = context.Request.QueryString;

			                            // Empty query means the first hop: answer with the
			                            // fragment-to-query page and go round again.
			                            if (coll.Count == 0)
			                            {
			                                using (var writer = new System.IO.StreamWriter(context.Response.OutputStream))
			                                {
			                                    writer.WriteLine(@"<html>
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

			                                    writer.Flush();
			                                    context.Response.OutputStream.Close();
			                                    continue;
			                                }
			                            }

			                            // Any request with a query gets this closing page and then
			                            // ends the loop at the break below.
			                            using(var resulteTextWriter  = new System.IO.StreamWriter(context.Response.OutputStream))
			                            {
			                                resulteTextWriter.WriteLine(@"<html>
                              <head><title>OAuth 2.0 Authentication Token Received</title></head>
                              <body>
                                Received verification code. Closing...
                                <script type='text/javascript'>
                                  window.setTimeout(function() {
                                      window.open('', '_self', ''); 
                                      window.close(); 
                                    }, 1000);
                                </script>
                              </body>
                            </html>");

			                                resulteTextWriter.Flush();
			                                context.Response.OutputStream.Close();
			                            }

			                            // NameValueCollection returns several values for one key
			                            // joined by commas, which is why the error text is split
			                            // below.
			                            var dict =
			                                coll
			                                    .AllKeys
			                                    .ToDictionary(k => k, k => coll[k]);

			                            if (dict.ContainsKey("access_token"))
			                                facebook_access_token = dict["access_token"];

			                            {
			                                string facebook_state = string.Empty;
			                                if (dict.ContainsKey("state"))
			                                    facebook_state = dict["state"];

			                                // Case-sensitive comparison; a missing state becomes
			                                // an empty string and so never matches.
			                                bStateMatch = (string.Compare(facebook_state, state, false) == 0);

			                                // error_reason takes precedence over error_message.
			                                if (dict.ContainsKey("error_reason"))
			                                    errorMessage = dict["error_reason"];
			                                else if (dict.ContainsKey("error_message"))
			                                    errorMessage = dict["error_message"];

			                                // if this is a comma separated list, then take the first one
			                                if (errorMessage.Contains(","))
			                                {
			                                    // For example "user_denied,user_denied" becomes
			                                    // "user_denied".
			                                    string[] msgs = errorMessage.Split(',');
			                                    errorMessage = msgs[0];
			                                }
			                                break;
			                            }
			                        }
			                    }

			                    if( m_browser_process != null )
			                        m_browser_process.Exited -= closeBrowserNow;
			                }
							catch (System.Net.HttpListenerException exc)
							{
								if (exc.Message != null)
								{
									Utilities.FrameworkDebugOutput("Http Listener: " + exc.Message, "STREAMING");
								}
							}
							finally
							{
			                    if (this.listener != null)
			                    {
			                        if (this.listener.IsListening)
			                            this.listener.Stop();

			                        this.listener.Close();
			                    }
							}
						}

	                    // Runs whether or not a token arrived; if deleting throws, control goes to
	                    // the outer catch and failure is reported.
	                    System.IO.File.Delete(tempFile);

						try
	                    {
				            // record token only on successful code acquisition
				            if(!string.IsNullOrEmpty(facebook_access_token))
				            {
				                // The token is stored on the preset only when the state matches;
				                // channels come from the /me response plus the pages list.
				                if (bStateMatch)
				                {
				                    connectionPreset.AuthToken = facebook_access_token;

				                    string   accntResponse = this.ReadTopAccountInfo(facebook_access_token);

				                    selectableChannels = this.GetAccountList(facebook_access_token, accntResponse, ref errorMessage);
				                }
				            }

				            // account information refresh caused a null instance
				            if (selectableChannels == null || selectableChannels.Count <= 0)
				            {
				                // Reached with no channels when no token arrived, the state didn't
				                // match or /me returned nothing; the default text is used only if
				                // the redirect gave no error.
				                if (string.IsNullOrEmpty(errorMessage))
				                    errorMessage = @"Unable to verify application permissions";
				            }
				            else
	                        {
	                            isAuthenticated = true;
				            }

				            // Runs on the captured dispatcher so the collection change and the
				            // callback happen on the caller's thread; the first channel, the token
				            // owner's entry, becomes the selection.
				            Action<AuthenticationResultArgs> authSucceed =
					            result =>
					            {
									// load the observable collection as the results are already complete
									connectionPreset.PluginChannelCollection.Clear();

									if (selectableChannels != null)
									{
										foreach (PluginChannel channel in selectableChannels)
											connectionPreset.PluginChannelCollection.Add(channel);

										// set the selectedchannel
										connectionPreset.SelectedChannel =
											connectionPreset
											    .PluginChannelCollection
												.FirstOrDefault();
									}

									callback.Invoke(this, result);
								};

	                    	// Dispatcher.Invoke is synchronous, so this worker waits until
	                    	// authSucceed has run at Background priority.
	                    	currentDispatcher.Invoke(
	                                    authSucceed,
	                                    System.Windows.Threading.DispatcherPriority.Background,
	                                    new AuthenticationResultArgs(errorMessage,
	                                                                    isAuthenticated));

						}
	                    catch { }
					}
					catch (Exception ex)
					{
						// Any failure before the result stage still reports through callback, with
						// whatever error text was gathered and isAuthenticated false.
						Utilities.FrameworkDebugOutput("Facebook Authentication Failed: " + ex.Message, "STREAMING");

						Action<AuthenticationResultArgs> authFailed =
							result =>
							{
								callback.Invoke(this, result);
							};

						currentDispatcher.Invoke(authFailed, System.Windows.Threading.DispatcherPriority.Background,
							new AuthenticationResultArgs(errorMessage,
																isAuthenticated));
					}

		        }); // end thread

                // Background thread, so a pending sign-in wait doesn't keep the process alive at
                // exit.
                t.SetApartmentState(System.Threading.ApartmentState.STA);
                t.IsBackground = true;
                t.Name = "FacebookPlugin:Configuration";
                t.Start();

            } // end-if
        }

        /// <summary>
        /// Validates a stored token by reading /me on the calling thread; if that returns a body, a
        /// worker re-reads channels for a new preset and the callback runs on the caller's
        /// dispatcher. An unreadable /me marks the preset unauthenticated, and a preset still not
        /// marked authenticated then goes through AuthenticatePreset.
        /// </summary>
        public override void Refresh(StreamConnectionPreset preset, AuthenticationResultEvent callback)
        {
			StreamConnectionPreset connectionPreset = preset;
			string errorMessage = string.Empty;
			bool isAuthenticated = false;

			if (string.IsNullOrEmpty(preset.AuthToken) == false &&
				System.Windows.Threading.Dispatcher.CurrentDispatcher != null &&
				System.Windows.Threading.Dispatcher.CurrentDispatcher.HasShutdownStarted == false &&
				callback != null)
			{
				System.Windows.Threading.Dispatcher currentDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;

				string accntResponse = this.ReadTopAccountInfo(preset.AuthToken);

				if (string.IsNullOrEmpty(accntResponse) == false)
				{
					// Given access token was valid, let's try to parse.
					System.Threading.Thread t = new System.Threading.Thread(() =>
										{
											List<PluginChannel> selectableChannels = new List<PluginChannel>();

											isAuthenticated = true;

											// Existing presets keep their channels; only a new
											// instance is re-queried, so for others
											// isAuthenticated stays true without a channel check.
											if (preset.IsNewInstance == true)
											{
												selectableChannels = this.GetAccountList(preset.AuthToken, accntResponse, ref errorMessage);

												// account information refresh caused a null instance
												if (selectableChannels.Count <= 0)
												{
													if (string.IsNullOrEmpty(errorMessage) == true)
														errorMessage = "Unable to verify application permissions";

													isAuthenticated = false;
												}
											}

											// bug 34203 ensure that this is serialized after the process is valid
											Action<AuthenticationResultArgs> authSucceed =
												result =>
												{
													if (preset.IsNewInstance == true)
													{
														// Remembered before Clear so the same channel,
														// matched by name ignoring case, is selected again;
														// for example a previous "My Page" matches a new "my
														// page". With no match the first entry is used.
														PluginChannel selectedChannel = connectionPreset.SelectedChannel;

														// load the observable collection as the results are already complete
														connectionPreset.PluginChannelCollection.Clear();

														if (selectableChannels.Count > 0)
														{
															foreach (PluginChannel channel in selectableChannels)
																connectionPreset.PluginChannelCollection.Add(channel);

															// set the selectedchannel
															connectionPreset.SelectedChannel =
																connectionPreset
																	.PluginChannelCollection
																	.Where(item => selectedChannel != null && string.Compare(item.Name, selectedChannel.Name, true) == 0)
																	.FirstOrDefault()
																?? connectionPreset
																	.PluginChannelCollection
																	.FirstOrDefault();
														}

														// Cleared so later refreshes of this preset skip the
														// channel reload.
														preset.IsNewInstance = false;
													}

													callback.Invoke(this, result);
												};

											// success
											currentDispatcher.Invoke(
												authSucceed,
												System.Windows.Threading.DispatcherPriority.Background,
												new AuthenticationResultArgs(errorMessage,
																				isAuthenticated));

										}); // end thread

					t.SetApartmentState(System.Threading.ApartmentState.STA);
					t.IsBackground = true;
					t.Name = "FacebookPlugin:Configuration";

					t.Start();
				}
				else
				{
					preset.IsAuthenticated = false;
				}
			}

			// Covers an empty token, a failed /me read, or a preset that was never authenticated.
			if (preset.IsAuthenticated == false)
			{
				this.AuthenticatePreset(preset, callback);
			}

		}

		/// <summary>
		/// Clears the channel list, selection, title and description and always returns true; with
		/// bOpenBrowser it also opens the Facebook home page.
		/// </summary>
		public override bool DeleteAuthentication(StreamConnectionPreset preset, bool bOpenBrowser)
		{
			// direct user to the Facebook Application dialog page
			if(bOpenBrowser == true)
				this.LaunchOrShowBrowser(@"http://www.facebook.com", false, eBrowser.InternetExplorer, true);

			// clear out any previously discovered properties
			preset.PluginChannelCollection.Clear();
			preset.SelectedChannel = null;
			preset.Title = string.Empty;
			preset.Description = string.Empty;

			return true;
		}

		/// <summary>
		/// Creates a live video for the selected channel and derives the ingest address from the
		/// response. Returns BroadcastURL, or AlternateBroadcastURL when preset.Option is set; both
		/// are reset first, so a failed request yields an empty string. The new video id is kept in
		/// preset.Pin for PostStopAPIExec.
		/// </summary>
		public override string GenerateBroadcastUrl(StreamConnectionPreset preset)
		{
			preset.BroadcastURL = string.Empty;
			preset.AlternateBroadcastURL = string.Empty;


			if (preset != null)
			{
				if (preset.SelectedChannel != null && preset.SelectableItem != null)
				{
					// Returns early only when both ID and AccessToken are missing; either one
					// alone still proceeds.
					if (string.IsNullOrEmpty(preset.SelectedChannel.ID) == true &&
					    string.IsNullOrEmpty(preset.SelectedChannel.AccessToken) == true)
					{
						return string.Empty; // no return value
					}

					string uri = string.Format(
						@"https://graph.facebook.com/v2.9/{0}/live_videos?fields=status,stream_url,secure_stream_url,id,creation_time", preset.SelectedChannel.ID);

					// Form body: token T with Public gives
					// access_token=T&privacy={"value":"EVERYONE"}; the braces are doubled for
					// string.Format. A SelectableItem that isn't a FacebookSelectableItem leaves
					// the value empty.
					string jsonParams = string.Format(@"access_token={0}&privacy={{""value"":{1}}}", 
                        preset.SelectedChannel.AccessToken, (preset.SelectableItem as FacebookSelectableItem)?.Value ?? "");

					// Only & is escaped in title and description, since an unescaped one would
					// start a new form field.
					if (string.IsNullOrEmpty(preset.Title) == false)
						jsonParams += string.Format(@"&title={0}", preset.Title.Replace("&", "%26"));

					if (string.IsNullOrEmpty(preset.Description) == false)
						jsonParams += string.Format(@"&description={0}", preset.Description.Replace("&", "%26"));

					try
					{
						using (System.Net.WebClient	webClient = new System.Net.WebClient())
						{
							webClient.Headers[System.Net.HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
							webClient.Encoding = System.Text.Encoding.UTF8;

							// A non-success HTTP status makes UploadString throw; the catch below
							// swallows it and the reset URLs stay empty.
							var livevideo = Newtonsoft.Json.Linq.JObject.Parse(webClient.UploadString(uri, jsonParams));

							string errortext;
							if (StreamingConfiguration.TryGetValue(livevideo, "error", out errortext))
							{
								// Error is recorded, but the method goes on to read id and stream
								// URLs anyway.
								Error = errortext;
							}

							string strID;
							if (StreamingConfiguration.TryGetValue(livevideo, "id", out strID))
							{
								preset.Pin = strID;
							}

							if (preset.Option == false)
							{
								string stream_url;
								if (StreamingConfiguration.TryGetValue(livevideo, "stream_url", out stream_url))
								{
									int end = stream_url.LastIndexOf(@"/");

									// temporary hack to address broken Facebook URL - we'll see how this evolves...!?
									string url = stream_url.Substring(0, end) 
										.Replace(".com:80", ".com:1935");

									string id1 = stream_url.Substring(end + 1);

									preset.BroadcastURL = url;
									preset.StreamID = Uri.EscapeUriString(id1);
								}
							}
							else
							{
								string streamUrl;
								if (
									StreamingConfiguration.TryGetValue(livevideo, "secure_stream_url", out streamUrl)
								)
								{
									// Same split without the port rewrite; this branch returns the
									// secure address directly.
									int end = streamUrl.LastIndexOf(@"/");
									string url = streamUrl.Substring(0, end);
									string id1 = streamUrl.Substring(end + 1);

									preset.AlternateBroadcastURL = url;
									preset.StreamID = Uri.EscapeUriString(id1);
									return preset.AlternateBroadcastURL;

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
		#endregion
		#region private helpers

		/// <summary>
		/// Returns the raw JSON of the token owner's /me, or null when the token is empty or the
		/// request fails; callers treat a non-empty result as proof the token works.
		/// </summary>
		private string ReadTopAccountInfo(string authToken)
		{
			if (string.IsNullOrEmpty(authToken) == true)
				return null;

			// define our endpoint
			string baseUrl = string.Format(@"https://graph.facebook.com/v2.9/me?access_token={0}", authToken);

			string mainAccountInfo = null;

			try
			{
				using (System.Net.WebClient webClient = new System.Net.WebClient())
				{
					webClient.Encoding = System.Text.Encoding.UTF8;
					mainAccountInfo = webClient.DownloadString(baseUrl);
				}
			}
			catch { }

			return mainAccountInfo;
		}

        /// <summary>
        /// Builds the channel list: first the token owner's entry from TopAccountResponse with the
        /// user token, then each page from /me/accounts whose tasks include CREATE_CONTENT, with
        /// that page's own token. Pages are followed through paging.next until it is absent. A
        /// failure fetching or parsing a page stops paging and returns what was gathered; a failure
        /// on one entry skips only that entry.
        /// </summary>
        private List<PluginChannel> GetAccountList(string authToken, string TopAccountResponse, ref string errorMessage)
        {
            var selectableChannels = new List<PluginChannel>();

			if (string.IsNullOrEmpty(authToken) == false &&
				string.IsNullOrEmpty(TopAccountResponse) == false)
            {
				string accountID = string.Empty, accountName = string.Empty, userAccessToken = authToken;

				Newtonsoft.Json.Linq.JObject main = Newtonsoft.Json.Linq.JObject.Parse(TopAccountResponse);
				if (main["id"] != null)
					accountID = main["id"].ToString();
				if (main["name"] != null)
					accountName = main["name"].ToString();

				// OnChannelSelectionChanged enables privacy choices when PrimaryUrl is non-empty,
				// and the page entries added below leave it unset.
				selectableChannels.Add(
					new PluginChannel
					{
						Name = accountName,
						ID = accountID,
						AccessToken = authToken,
						PrimaryUrl = "string"	// not an empty string
					}
				);
                
				// get the accounts corresponding to the user id
				// resolves each account access token that we can use for streaming
				string nextPageUrl = string.Empty;
				string userAccount = string.Format(@"https://graph.facebook.com/v2.9/me/accounts?access_token={0}", authToken);

				using (System.Net.WebClient webClient = new System.Net.WebClient())
				{
					try
					{
						do
						{
							accountID = string.Empty; accountName = string.Empty; userAccessToken = string.Empty;

							string jsonRespose = string.Empty;
							webClient.Encoding = System.Text.Encoding.UTF8;

							// The first pass uses the /me/accounts address, later passes the full
							// next link the API returned.
							if (string.IsNullOrEmpty(nextPageUrl))
								jsonRespose = webClient.DownloadString(userAccount);
							else
								jsonRespose = webClient.DownloadString(nextPageUrl);

							Newtonsoft.Json.Linq.JObject content = Newtonsoft.Json.Linq.JObject.Parse(jsonRespose);

							// data property is an array of nested objects
							Newtonsoft.Json.Linq.JEnumerable<Newtonsoft.Json.Linq.JToken>   data = content["data"].Children();

							// error_reason is recorded but doesn't stop the paging.
							if (content["error_reason"] != null)
								errorMessage = content["error_reason"].ToString();

							// With no next link the do-while ends after this page.
							if (content["paging"]["next"] != null)
								nextPageUrl = content["paging"]["next"].ToString();
							else
								nextPageUrl = string.Empty;

							// Each entry becomes a channel at most once, on its first
							// CREATE_CONTENT task compared ignoring case.
							foreach (Newtonsoft.Json.Linq.JToken token in data)
							{
								try
								{
									if (token["id"] != null)
										accountID = token["id"].ToString();
									if (token["name"] != null)
										accountName = token["name"].ToString();

									if (token["access_token"] != null)
										userAccessToken = token["access_token"].ToString();

									// obtain the tasks member, which is a list
									Newtonsoft.Json.Linq.JEnumerable<Newtonsoft.Json.Linq.JToken> tasks = token["tasks"].Children();

									// for each task
									foreach (Newtonsoft.Json.Linq.JToken task in tasks)
									{
										// we need a list of IDs with CREATE privilege
										if (string.Compare(task.Value<string>(), @"CREATE_CONTENT", true) == 0)
										{
											// group named account
											selectableChannels.Add(new PluginChannel
											{
												Name = accountName,
												ID = accountID,
												AccessToken = userAccessToken
											}
											);

											// avoid duplicates
											break;
										} // end-if string comparison
									} // end-foreach task
								}
								catch { }
							} // end-foreach b.data

						} while (string.IsNullOrEmpty(nextPageUrl) == false);

					}
					catch
					{
						// errors during de-serialization are server-side
						// continue, but out result has no value
					}
				} // end using - web client end
            } // end-if authToken

			return selectableChannels;
		}

		#endregion

        /// <summary>
        /// Sets PrivacyEnabled from the new selection's PrimaryUrl and raises its change
        /// notification; a null selection leaves it unchanged.
        /// </summary>
        private void OnChannelSelectionChanged(object sender, ChannelSelectionChangedEventArgs e)
        {
            var preset = (StreamConnectionPreset)sender;
			if (preset.SelectedChannel != null)
			{
				PrivacyEnabled = string.IsNullOrEmpty(preset.SelectedChannel.PrimaryUrl) == false;
				NotifyPropertyChanged("PrivacyEnabled");
			}
        }

		/// <summary>
		/// Ends the live video whose id GenerateBroadcastUrl stored in Pin by posting
		/// end_live_video=true with the channel's token. Returns true only when a response was
		/// read; any error gives false. Whenever preset isn't null, the broadcast URLs and Pin are
		/// cleared, even if no request was sent or it failed.
		/// </summary>
		public override bool PostStopAPIExec(StreamConnectionPreset preset, bool StopResult)
		{
			bool bResult = false;

			if (preset != null &&
				preset.SelectedChannel != null &&
				string.IsNullOrEmpty(preset.Pin) == false
				)
			{
				System.Net.HttpWebRequest request =
					(System.Net.HttpWebRequest)System.Net.HttpWebRequest.Create(
						string.Format(@"https://graph.facebook.com/v2.9/{0}", preset.Pin));

				string postData = string.Format(@"access_token={0}", preset.SelectedChannel.AccessToken);
				postData += "&end_live_video=true";

				byte[] data = System.Text.Encoding.UTF8.GetBytes(postData);

				request.Method = "POST";
				request.ContentType = @"application/x-www-form-urlencoded";
				// ContentLength must equal the number of bytes written to the request stream
				// below.
				request.ContentLength = data.Length;

				try
				{
					System.IO.Stream streamOut = request.GetRequestStream();
					streamOut.Write(data, 0, data.Length);
					streamOut.Close();

					using (System.Net.WebResponse response = request.GetResponse())
					{
						using (var reader = new System.IO.StreamReader(response.GetResponseStream()))
						{
							reader.ReadToEnd();
							bResult = true;
						}
					}
				}
				catch
				{
					bResult = false;
				}
			}

			if (preset != null)
			{
				preset.BroadcastURL = string.Empty;
				preset.AlternateBroadcastURL = string.Empty;
				preset.Pin = string.Empty; ;
			}
			return bResult;
		}
    }
}
