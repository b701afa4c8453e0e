/*
 * Connects the streaming UI to a remote RTMP restreaming service. It downloads the list of ingest
 * servers into SelectableItemCollection, runs an OAuth authorization-code sign-in, and fetches the
 * user's stream key into the preset. Sign-in runs on a background STA thread: it opens a browser,
 * waits on a local HttpListener for the request that carries the code, exchanges the code for
 * tokens, and then reports to the caller's dispatcher through the callback. The access token lives
 * only in this instance's AccessToken property, while the refresh token is stored in
 * preset.AuthToken. PostInitializeChanges and Refresh therefore renew the access token from the
 * preset when it is empty, and GetUserStreamKey renews it once more on a 401. Any failure along
 * these paths calls ClearSettings, which wipes both tokens and the preset's URLs so the user must
 * sign in again.
 */
namespace Components.UI.RemoteStreaming.Plugins
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.IO;
  using System.Linq;
  using System.Net;
  using System.Text;
  using System.Threading;
  using System.Windows.Threading;

  using Components.UI.RemoteStreaming.Items;

  using FrameWork.Win32Utilities;

  using Framework.UI.Localization;

  using Newtonsoft.Json.Linq;

  using Components.UI.RemoteStreaming.ViewModels;

  public sealed class RestreamPlugin : SDKPlugin
  {
    #region SignUpUrl

    public override string SignUpUrl => @"https://restream.io/signup";

    #endregion

    #region ManageUrl

    public override string ManageUrl => @"https://restream.io/";

    #endregion

    #region Fields

    /// <summary>
    /// Stored Base64-encoded. AuthenticatePreset decodes it as UTF-8 to fill the client_id
    /// parameter of the authorization URL.
    /// </summary>
    const string ClientID = "";
    /// <summary>
    /// Sent unchanged after "basic" as the Authorization header of both token requests, so under
    /// HTTP Basic it must already be the Base64 form of the client credentials.
    /// </summary>
    const string Auth = "YOUR_BASE64_CLIENT_CREDENTIALS";

    /// <summary>
    /// Passed as redirect_uri in the authorization URL and in both token requests; under OAuth the
    /// code exchange must repeat the value used at authorization.
    /// </summary>
    const string RedirectUrl = "https://www.zennonia.com/oauth/";

    /// <summary>
    /// Kept in a field rather than a local so the browser-exit handler can stop it. Stopping it
    /// makes a pending GetContext throw HttpListenerException, which ends the wait.
    /// </summary>
    HttpListener listener;

    #endregion

    #region SelectableItem Support

    /// <summary>
    /// Server entry in the selection list. Name is the display label and Value is the server's RTMP
    /// ingest URL, which PostInitializeChanges and GenerateBroadcastUrl copy into
    /// preset.BroadcastURL.
    /// </summary>
    internal class RestreamSelectableItem : SelectableItem
    {
      public override string Name
      {
        get; set;
      }
      public string Value
      {
        get; set;
      }

      /// <summary>
      /// Passes straight through to the base implementation; selecting an item adds no behavior
      /// here.
      /// </summary>
      public override bool IsSelected
      {
        get
        {
          return base.IsSelected;
        }

        set
        {
          {
            base.IsSelected = value;
          }
        }
      }

    }


    #endregion

    #region Plugin Properties

    /// <summary>
    /// Localized display name, also inserted into InfoText and prefixed to authentication failure
    /// log lines.
    /// </summary>
    public override string Name => LocalizedString.GetStringResource("RestreamPeriodio");

    public override string SelectableItemName => LocalizedString.GetStringResource("SelectServer");

    public override string OptionName => LocalizedString.GetStringResource("Option");

////// InfoText is the 1st paragraph of text instructing the user what to do next
    public override string InfoText => string.Format(LocalizedString.GetStringResource("SP_Msg_Sign_Up2"), Name);

////// 2nd paragraph of additional instructions
    public override string InfoText2 => LocalizedString.GetStringResource("SelectTtheClosestServer");

////// Set to TRUE if the plugin requires the external browser to show so the user can accept the streaming request.
    public override bool BrowserPompt => false;
    public override bool AllowMultiChannelSelections => false;

    public override ObservableCollection<SelectableItem> SelectableItemCollection
    {
      get; protected set;
    }

    /// <summary>
    /// A new Guid instance is built on each read, but Guid compares by value, so the identifier
    /// stays stable.
    /// </summary>
    public override Guid Identifier => new Guid("A6DD94D3-C3EC-4E2E-A3AB-32BEDD1A0289");

    public override bool UsesFirefox => true;

    /// <summary>
    /// Held only in memory on this instance. The refresh token in preset.AuthToken is what
    /// persists, so an empty value here triggers a renewal before the stream key is requested.
    /// </summary>
    private string AccessToken
    {
      get; set;
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Fetches the ingest server list synchronously over the network during construction. Any
    /// failure, including a missing name or rtmpUrl field, is swallowed and leaves the collection
    /// empty or partly filled. Refresh reloads the list only when it is completely empty.
    /// </summary>
    public RestreamPlugin()
    {
      this.SelectableItemCollection = new ObservableCollection<SelectableItem>();
      try
      {
        // Each array element is cast to JObject, so a non-object entry throws and stops filling
        // the list at that point.
        foreach (JObject serv in this.GetIngestServers())
        {
          var name = serv["name"].ToString();
          var url = serv["rtmpUrl"].ToString();
          var ssi = new RestreamSelectableItem()
          {
            Name = name,
            Value = url
          };
          this.SelectableItemCollection.Add(ssi);
        }
      }
      catch
      {
      }
    }

    #endregion

    #region Plugin Methods

    public override void Initialize()
    {
    }

    public override void InitializeConnection(StreamConnectionPreset preset)
    {
      // Each call adds one more subscription to the preset's IsChannelChanged event.
      preset.IsChannelChanged += this.OnChannelSelectionChanged;
    }

////// called after the UI is initialized in case something requires post UI intitialization
///// and after SelectItem Collection is populated
    public override void PostInitializeChanges(StreamConnectionPreset preset)
    {
      // The cast requires SelectableItem to be a RestreamSelectableItem; any other item type
      // throws InvalidCastException here, outside the try block.
      if (preset != null && preset.SelectableItem != null)
      {
        // the server settings - should load ALWAYS the value from the SelectableItem
        preset.BroadcastURL = ((RestreamSelectableItem)preset.SelectableItem).Value; 

        // For a signed-in preset, the access token is renewed only when this instance has none and
        // a refresh token exists, and the stream key is then fetched. Any failure clears
        // everything, including the BroadcastURL just set above.
        if (preset.IsAuthenticated)
        {
          try
          {
            if(string.IsNullOrEmpty(this.AccessToken))
            {
              if (!string.IsNullOrEmpty(preset.AuthToken))
              {
                this.RefreshAccessToken(preset);
              }
            }
            // With neither an access token nor a refresh token, GetUserStreamKey throws, so a
            // preset marked authenticated but holding no tokens ends up cleared.
            preset.StreamID = this.GetUserStreamKey(preset);
          }
          catch 
          {
            this.ClearSettings(preset);
          }
        }
        else
        {
          this.ClearSettings(preset);
        }

      }
    }

    /// <summary>
    /// Returns at once for a null preset. The sign-in thread starts only when a callback is given
    /// and the current dispatcher is not shutting down; otherwise the method only sets the security
    /// protocol and IsAuthenticating, and reports nothing.
    /// </summary>
    public override void AuthenticatePreset(StreamConnectionPreset preset, AuthenticationResultEvent callback)
    {
      if (preset == null)
        return;

      var connectionPreset = preset;
      var errorMessage = string.Empty;
      var isAuthenticated = false;

////// This is necessary for Windows 7, as apparently TSL 1.2 is not part of the default connection protocols.
      // .NET Framework network security protocol configuration - this is a process wide settings
      ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls
                                           | SecurityProtocolType.Tls11
                                           | SecurityProtocolType.Tls12
                                           ;

// be sure to also do this locally 
      preset.IsAuthenticating = true;

      // Captures the calling thread's dispatcher so the worker can marshal the result back to that
      // thread.
      if (Dispatcher.CurrentDispatcher != null && !Dispatcher.CurrentDispatcher.HasShutdownStarted && callback != null)
      {
        var dispatcher = Dispatcher.CurrentDispatcher;
        // A background thread does not keep the process alive at exit, and this one blocks in
        // GetContext until a browser request arrives or the listener stops.
        var thread = new Thread(() =>
          {
            try
            {
              ////// These parameters will be returned to us as a response on the querystring with a result code.
              var authReq = string.Empty;
              var code = string.Empty;
              var state = string.Empty;
              errorMessage = string.Empty;
              List<PluginChannel> selectableChannels = null;
              var Scopes = "profile.default.read " +
                           "channels.default.read " +
                           "channels.toggle " +
                           "chat.default.read " +
                           "stream.default.read";

              // One-time value: a GUID's 36-character text minus its four dashes gives 32 hex
              // characters, which the server echoes back and the state check below compares.
              state = Guid.NewGuid().ToString().Replace("-", "");
              // The "+" wildcard makes the listener accept requests for any host name on port 8080
              // under the /oauth/ path.
              var authUrl = "http://+:8080/oauth/";
              var client_id = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(ClientID));

              //// Authorization Request
              //// Exchange code for tokens
              //// Refresh tokens (optional)

              authReq =
                $"https://api.restream.io/oauth/authorize?" +
                $"client_id={client_id}&" +
                $"redirect_uri={RedirectUrl}&" +
                $"scope=\"{Scopes}\"&" +
                $"response_type=code&" +
                $"state={state}";

              // The using disposes the listener on exit, after the finally below has already
              // stopped and closed it.
              using (this.listener = new HttpListener())
              {
                try
                {
                  ////// Add the response uri as an 'acceptable' response URI for a response from a browser request
                  this.listener.Prefixes.Add(authUrl);
                  ////// activate a listener using the URI as a socket address (long -> listens only on the given port -> requires elevated security
                  this.listener.Start();

                  ////// if the user prematurely closes the browser, close the listener that's waiting
                  EventHandler onExited =
                    (sendeer, Args) =>
                    {
                      // Exceptions while stopping are ignored, because the worker thread may be
                      // closing the listener at the same moment.
                      try
                      {
                        if (this.listener != null && this.listener.IsListening)
                        {
                          listener.Stop();
                        }
                      }
                      catch { }
                    };

                  // Opens the authorization URL in the browser; the listener then waits for the
                  // browser's request carrying code and state.
                  this.LaunchOrShowBrowser(authReq, false, ViewModels.Plugin.eBrowser.Firefox, true);
                  this.m_browser_process.Exited += onExited;
                
                  // Post-decrement allows at most two requests: 2 passes the test and becomes 1, 1
                  // passes and becomes 0, then 0 fails.
                  var numberOfTries = 2;
                  
                  while (numberOfTries-- > 0)
                  {
                    if (this.listener == null || !this.listener.IsListening)
                      break;

                    // Blocks until a browser request arrives. If the browser exits first, onExited
                    // stops the listener and GetContext throws HttpListenerException. Code then
                    // stays empty, so the exchange below fails with the localized error.
                    var Ctx = this.listener.GetContext();
                    if (Ctx != null)
                    {
                      ////// The authorization code is contained within the reponse from restream.io.
                      var coll = Ctx.Request.QueryString;
                      // An empty query string means any parameters are still in the URL fragment,
                      // which browsers never send. The served script moves them into the query
                      // string and reloads the page, and the loop waits for that second request.
                      if( coll.Count == 0 )
                      {
                        using (StreamWriter w = new StreamWriter(Ctx.Response.OutputStream))
                        {
                          string str = @"<html>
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
                            </html>";

                          w.WriteLine(str);
                          w.Flush();
                          Ctx.Response.OutputStream.Close();
                          // Continue leaves the using block, so the writer is disposed before the
                          // next GetContext.
                          continue;
                        }
                      }

                      // Every request that carries a query string gets this closing page, even one
                      // whose state will not match.
                      using (StreamWriter w = new StreamWriter(Ctx.Response.OutputStream))
                      {
                        w.WriteLine(@"<html>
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
                        w.Flush();
                        Ctx.Response.OutputStream.Close();
                      }

                      // A state mismatch leaves code empty, which ExchangeCode rejects, so an
                      // unrelated request cannot complete the sign-in.
                      if (coll[@"state"] != state) break;
                      // The dictionary indexer throws KeyNotFoundException when the query has no
                      // "code" key, as in an error redirect. That exception is not an
                      // HttpListenerException, so it reaches the outer catch after the finally
                      // closes the listener.
                      code = coll.AllKeys.ToDictionary(k => k, k => coll[k])[@"code"];

                      break;
                    }
                  }

                  // The exit handler reads the listener field, so it is detached here to keep a
                  // later browser exit from stopping the listener of a newer attempt.
                  if (this.m_browser_process != null)
                  {
                    this.m_browser_process.Exited -= onExited;
                  }
                }
                catch (HttpListenerException Ex)
                {
                  if (Ex.Message != null)
                  {
                    System.Diagnostics.Debug.WriteLine("Http Listener: " + Ex.Message);
                    Utilities.FrameworkDebugOutput("Http Listener: " + Ex.Message, "STREAMING");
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

              // An empty code from any earlier exit path makes ExchangeCode throw, so every
              // abandoned or failed wait ends here with the localized error and a cleared preset.
              try
              {
                this.ExchangeCode(preset, code);
                // Set even if the token response lacked access_token, since ExchangeCode raises no
                // error for missing fields.
                isAuthenticated = true;
              }
              catch
              {
                this.ClearSettings(preset);
                errorMessage = LocalizedString.GetStringResource("UnableToConnectYourRestreamAccountCommaPleaseTryAgainExclaimation");
                isAuthenticated = false;
              }

              // Runs on the captured dispatcher, so the preset's collections and the callback are
              // touched only on that thread.
              Action<AuthenticationResultArgs> r = (result) =>
                {
                  // pulled from the completed post of the Plugin
                  connectionPreset.PluginChannelCollection.Clear();
                  // Channels are added only when a list was collected; otherwise the preset keeps
                  // an empty channel list and SelectedChannel is not assigned.
                  if (selectableChannels != null)
                  {
                    foreach (var c in selectableChannels)
                    {
                      connectionPreset.PluginChannelCollection.Add(c);
                    }
                    connectionPreset.SelectedChannel = connectionPreset.PluginChannelCollection.FirstOrDefault();
                  }

                  callback.Invoke(this, result);
                };

              // Invoke is synchronous: the worker stays blocked until the dispatcher has run the
              // action at Background priority. An exception thrown by the action or the callback
              // comes back here and lands in the catch below.
              dispatcher.Invoke(r, DispatcherPriority.Background, new AuthenticationResultArgs(errorMessage, isAuthenticated));
            }
            catch (Exception ex)
            {
              this.ClearSettings(preset);
              Debug.WriteLine(this.Name + " Authentication Failed: " + ex.Message);
              Utilities.FrameworkDebugOutput(this.Name + " Authentication Failed: " + ex.Message, "STREAMING");
              Action<AuthenticationResultArgs> r = (result) =>
              {
                callback.Invoke(this, result);
              };
              dispatcher.Invoke(r, DispatcherPriority.Background, new AuthenticationResultArgs(errorMessage, isAuthenticated));
            }
          })
        { IsBackground = true, Name = "Plugin:Configuration" };
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
      }
    }

    /// <summary>
    /// Unauthenticated GET of the server list. Error statuses normally surface as WebException from
    /// GetResponse, and the explicit check also rejects any other non-200 code. The body must be a
    /// JSON array, or JArray.Parse throws.
    /// </summary>
    private JArray GetIngestServers()
    {
      var query = "https://api.restream.io/v2/server/all";
      var req = (HttpWebRequest)WebRequest.Create(query);
      req.Method = "GET";
      using (var resp = (HttpWebResponse)req.GetResponse())
      {
        if (resp.StatusCode != HttpStatusCode.OK)
        {
          throw new Exception("Could not obtain server list!");
        }

        using (var streamReader = new StreamReader(resp.GetResponseStream()))
        {
          var getJSON = streamReader.ReadToEnd();
          var result = JArray.Parse(getJSON);
          return result;
        }
      }
    }

    /// <summary>
    /// Requires an in-memory access token. On a 401 it renews the token from preset.AuthToken and
    /// calls itself once with wasRefreshed set, so a second 401 goes to the caller instead of
    /// looping.
    /// </summary>
    private string GetUserStreamKey(StreamConnectionPreset preset, bool wasRefreshed = false)
    {
      if (string.IsNullOrEmpty(this.AccessToken))
        throw new Exception("No AccessToken set!");

      var query = "https://api.restream.io/v2/user/streamKey";
      var req = (HttpWebRequest)WebRequest.Create(query);
      req.Headers.Add("Authorization", $"Bearer {this.AccessToken}");
      req.Method = "GET";
      req.ContentType = "application/json";

      try
      {
        var resp = (HttpWebResponse)req.GetResponse();
        // Only statuses that GetResponse does not throw on reach this check, and it applies only
        // on the retry.
        if (wasRefreshed && resp.StatusCode != HttpStatusCode.OK)
        {
          throw new Exception("Refresh token expired, please reauthenticate!");
        }

        using (var streamReader = new StreamReader(resp.GetResponseStream()))
        {
          var getJSON = streamReader.ReadToEnd();
          var result = JObject.Parse(getJSON);
          // Returns null rather than throwing when the body has no streamKey field, since a null
          // JToken casts to a null string.
          return (string)result.SelectToken("streamKey");
        }
      }
      catch (WebException ex)
      {
        try
        {
          // 401 is the only status that triggers a renewal; every other web error, and any error
          // on the retry, is rethrown.
          if (!wasRefreshed && ((HttpWebResponse)ex.Response).StatusCode == HttpStatusCode.Unauthorized)
          {
////// refresh the token if the access token is invalid and try a second time
            this.RefreshAccessToken(preset);
            // The argument assigns true to the parameter and passes it, marking the nested call as
            // the retry.
            return GetUserStreamKey(preset, wasRefreshed = true);
          }
          else
            throw ex;
        }
        catch (Exception ex1)
        {
          throw ex1;
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// Authorization-code grant: posts the code with the client credentials and stores the returned
    /// tokens, the access token on this instance and the refresh token in preset.AuthToken. A field
    /// missing from the response leaves the old value in place without an error, and HTTP errors
    /// surface as WebException.
    /// </summary>
    private void ExchangeCode(StreamConnectionPreset preset, string code)
    {
      if (string.IsNullOrEmpty(code)) throw new Exception("No `code` was provided!");
      var query = "https://api.restream.io/oauth/token";
      var req = (HttpWebRequest)WebRequest.Create(query);

      //// Obviously this is sent as a whole FormUrlEncoded content type - it is still a URI form-string
      string postString = $"grant_type=authorization_code&redirect_uri={RedirectUrl}&code={code}";

      byte[] postBytes = Encoding.UTF8.GetBytes(postString);
      req.Headers.Add("Authorization", $"basic {Auth}");
      req.Method = "POST";
      req.ContentType = "application/x-www-form-urlencoded";
      // ContentLength must be set before GetRequestStream, because HttpWebRequest sends the
      // headers once the body stream is opened.
      req.ContentLength = postBytes.Length;

      var stream = req.GetRequestStream();
      stream.Write(postBytes, 0, postBytes.Length);
      stream.Close();

      using (var resp = req.GetResponse())
      {
        using (var streamReader = new StreamReader(resp.GetResponseStream()))
        {
          var getJSON = streamReader.ReadToEnd();
          var result = JObject.Parse(getJSON);
          JToken token;
          if (result.TryGetValue("access_token", out token))
          {
            this.AccessToken = token.ToString();
          }
          if (result.TryGetValue("refresh_token", out token))
          {
            preset.AuthToken = token.ToString();
          }
        }
      }
    }

    /// <summary>
    /// Same request shape as ExchangeCode, but with the refresh_token grant. A new refresh token in
    /// the response replaces preset.AuthToken; if none is returned, the existing one is kept for
    /// the next renewal.
    /// </summary>
    private void RefreshAccessToken(StreamConnectionPreset preset)
    {
      // Throws before any network call when there is nothing to renew with; callers treat this
      // like any other failure and clear the preset.
      if (string.IsNullOrEmpty(preset.AuthToken))
        throw new Exception("No RefreshToken set!");

      var query = "https://api.restream.io/oauth/token";
      var req = (HttpWebRequest)WebRequest.Create(query);
      string postString = $"grant_type=refresh_token&redirect_uri={RedirectUrl}&refresh_token={preset.AuthToken}";

      byte[] postBytes = Encoding.UTF8.GetBytes(postString);
      req.Headers.Add("Authorization", $"basic {Auth}");
      req.Method = "POST";
      req.ContentType = "application/x-www-form-urlencoded";
      req.ContentLength = postBytes.Length;

      var stream = req.GetRequestStream();
      stream.Write(postBytes, 0, postBytes.Length);
      stream.Close();

      using (var resp = req.GetResponse())
      {
        using (var streamReader = new StreamReader(resp.GetResponseStream()))
        {
          var getJSON = streamReader.ReadToEnd();
          var result = JObject.Parse(getJSON);
          JToken token;
          if (result.TryGetValue("access_token", out token))
          {
            this.AccessToken = token.ToString();
          }
          if (result.TryGetValue("refresh_token", out token))
          {
            preset.AuthToken = token.ToString();
          }
        }
      }
    }

////// refresh a connection before colleting the current streaming configuration monikers
    public override void Refresh(StreamConnectionPreset preset, AuthenticationResultEvent callback)
    {
      StreamConnectionPreset connectionPreset = preset;
      var errorMessage = string.Empty;
      // Snapshot taken on the calling thread; the worker lowers it to false on failure but never
      // raises it.
      var isAuthenticated = connectionPreset.IsAuthenticated;
      if (Dispatcher.CurrentDispatcher != null && !Dispatcher.CurrentDispatcher.HasShutdownStarted && callback != null)
      {
        var dispatcher = Dispatcher.CurrentDispatcher;
        var thread = new Thread(() =>
          {
            if (SelectableItemCollection.Count < 1)
            {
              try
              {
                foreach (JObject serv in this.GetIngestServers())
                {
                  var name = serv["name"].ToString();
                  var url = serv["rtmpUrl"].ToString();
                  var ssi = new RestreamSelectableItem()
                  {
                    Name = name,
                    Value = url
                  };
                  SelectableItemCollection.Add(ssi);
                }
              }
              catch
              {
              }
            }
            // Runs even for a preset that is not signed in. With no refresh token this throws,
            // clears the preset and reports the refresh message.
            if (string.IsNullOrEmpty(this.AccessToken))
            {
              try
              {
                this.RefreshAccessToken(preset);
              }
              catch
              {
                this.ClearSettings(preset);
                isAuthenticated = false;
                errorMessage = LocalizedString.GetStringResource("CannotRefreshAccessTokenPeriodPleaseSignInAgainPeriod");
              }
            }
            // Skipped when the renewal above failed, so only one error message is set.
            if (isAuthenticated)
            {
              try
              {
                preset.StreamID = this.GetUserStreamKey(preset);
              }
              catch
              {
                this.ClearSettings(preset);
                isAuthenticated = false;
                errorMessage = LocalizedString.GetStringResource("CannotGetStreamKeyPeriodPleaseSignInAgainPeriod");
              }
            }

            // Chooses a server only if none is selected: the first item whose IsDefault property
            // reads true, else the first item, else null when the list is empty.
            Action<AuthenticationResultArgs> r = (result) =>
              {
                if (preset.SelectableItem == null)
                {
                  var itm = SelectableItemCollection.Where(item => item.GetPropertyValue<bool>("IsDefault")).FirstOrDefault();
                  if (itm != null)
                  {
                    preset.SelectableItem = itm;
                  }
                  else
                    preset.SelectableItem = SelectableItemCollection.FirstOrDefault();
                }

                callback.Invoke(this, result);
              };

            dispatcher.Invoke(r, DispatcherPriority.Background, new AuthenticationResultArgs(errorMessage, isAuthenticated));
          })
        { IsBackground = true, Name = "Plugin:Configuration" };
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
      }
    }

    /// <summary>
    /// Drops both tokens and every stream setting, so the next use requires a full sign-in. It is
    /// called from the worker threads as well as from the caller's thread.
    /// </summary>
    private void ClearSettings(StreamConnectionPreset preset)
    {
      preset.IsAuthenticated = false;
      preset.IsAuthenticating = false;
      preset.PluginChannelCollection.Clear();
      preset.SelectedChannel = null;
      preset.Title = string.Empty;
      preset.Description = string.Empty;
      preset.AuthToken = string.Empty;
      preset.BroadcastURL = string.Empty;
      preset.StreamID = string.Empty;
      this.AccessToken = string.Empty;
    }

    /// <summary>
    /// Optionally opens the service's home page in the browser, then always clears the preset and
    /// reports success.
    /// </summary>
    public override bool DeleteAuthentication(StreamConnectionPreset preset, bool bOpenBrowser)
    {
      if (bOpenBrowser)
      {
        this.LaunchOrShowBrowser("https://restream.io", false, Plugin.eBrowser.InternetExplorer, true);
      }

      this.ClearSettings(preset);
      return true;
    }

    /// <summary>
    /// The preset must be non-null, since its URLs are reset before the check. Returns the selected
    /// server's ingest URL, or an empty string when no server is selected; AlternateBroadcastURL
    /// always ends up empty.
    /// </summary>
    public override string GenerateBroadcastUrl(StreamConnectionPreset preset)
    {
      preset.BroadcastURL = string.Empty;
      preset.AlternateBroadcastURL = string.Empty;

      if (preset != null && preset.SelectableItem != null)
      {
        preset.BroadcastURL = ((RestreamSelectableItem)preset.SelectableItem).Value;
      }
      return preset.BroadcastURL;
    }

    #endregion

    #region ChannelSelectionChanged

    /// <summary>
    /// Attached to each preset in InitializeConnection; takes no action when the channel changes.
    /// </summary>
    private void OnChannelSelectionChanged(object sender, ChannelSelectionChangedEventArgs e)
    {
    }

    #endregion

  }
}
