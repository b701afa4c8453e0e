/*
 * Connects a preset to Azure Media Services, treating the preset's Username as the Azure AD tenant
 * domain and its Password as the REST API endpoint. AuthenticatePreset captures the caller's
 * dispatcher and queries channels on a thread-pool task. It then marshals the list back to refill
 * the preset's PluginChannelCollection, restore the previous selection and invoke the callback;
 * Refresh repeats that whole sequence. PostInitializeChanges copies the chosen channel's URL and
 * stream ID into the preset, and DeleteAuthentication clears the channel list.
 */
#region Using Directives

using System;
using System.Linq;
using System.Net;
using System.Windows;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using Microsoft.WindowsAzure.MediaServices.Client;
using Framework.UI.Localization;
using Components.UI.RemoteStreaming.Items;
using Components.UI.RemoteStreaming.ViewModels;

#endregion

namespace Components.UI.RemoteStreaming.Plugins
{
    public sealed class AzurePlugin : Plugin
    {
        #region Public Properties

        public override string Name
        {
            get
            {
                return "Microsoft Azure";
            }
        }

        public override string SelectableItemName
        {
            get
            {
                return "Select Channel";
            }
        }

        public override string UsernameLabel
        {
            get
            {
                return "Tenent Domain";
            }
        }
        
        public override string PasswordLabel
        {
            get
            {
                return "API Endpoint";
            }
        }

        public override string SignUpUrl
        {
            get
            {
                return @"http://azure.microsoft.com/";
            }
        }

        public override string ManageUrl
        {
            get
            {
                return @"https://manage.windowsazure.com/";
            }
        }

        public override string InfoText
        {
            get
            {
                return string.Format(LocalizedString.GetStringResource("SP_Msg_Azure_Sign_Up"), Name);
            }
        }
        
        public override bool AllowMultiChannelSelections
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// A new Guid is built from the same constant on each call, so every returned value
        /// compares equal.
        /// </summary>
        public override Guid Identifier
        {
            get
            {
                return new Guid("C51C5C61-B2F2-4A80-A858-3F7483101571");
            }
        }

        /// <summary>
        /// Created empty in the constructor and not filled anywhere in this class.
        /// </summary>
        public override ObservableCollection<SelectableItem> SelectableItemCollection
        { get; protected set; }

        #endregion

        #region Constructors

        public AzurePlugin()
        {
            this.SelectableItemCollection = new ObservableCollection<SelectableItem>();
        }

        #endregion

        #region Public Methods

        public override void InitializeConnection(StreamConnectionPreset preset)
        {
            // Each call adds one more subscription of the preset's handler to
            // IsBrowserOpenChanged.
            this.IsBrowserOpenChanged += preset.OnBrowserOpenChanged;
        }

        public override void AuthenticatePreset(StreamConnectionPreset preset, AuthenticationResultEvent callback)
        {
            // Requires a live dispatcher, a callback and a preset; without all three nothing
            // happens and the callback is never called.
            if (Dispatcher.CurrentDispatcher != null && !Dispatcher.CurrentDispatcher.HasShutdownStarted && callback != null && preset != null)
            {
                String AADTenentDomain = preset.Username; // Azure Active Directory Tenent Domain
                String ApiEndpoint = preset.Password; // Azure Media Services REST API Endpoint.
                StreamConnectionPreset connectionPreset = preset;

                Dispatcher dispatcher = Dispatcher.CurrentDispatcher;

                // Process-wide setting, applied before the task starts so its HTTPS calls can
                // negotiate TLS 1.0, 1.1 or 1.2.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls |
                                                       SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                // The channel query runs on the thread pool, while everything that touches the
                // preset's collections runs later on the captured dispatcher.
                Task.Run(() =>
                {
                    bool successful = true;
                    String errorMessage = String.Empty;
                    List<PluginChannel> channelsCollection = new List<PluginChannel>();

                    // Empty inputs skip the network entirely and report a localized prompt
                    // instead.
                    if (String.IsNullOrEmpty(AADTenentDomain) == false && String.IsNullOrEmpty(ApiEndpoint) == false)
                    {
                        try
                        {
                            AzureAdTokenProvider tokenProvider = new AzureAdTokenProvider(
                            new AzureAdTokenCredentials(AADTenentDomain, AzureEnvironments.AzureCloudEnvironment));

                            // Connect to Media Services API
                            CloudMediaContext _context = new CloudMediaContext(new Uri(ApiEndpoint), tokenProvider);

                            foreach (IChannel value in _context.Channels)
                            {
                                // Only channels that are starting or running with RTMP input are
                                // listed, each using its first input endpoint; a channel with no
                                // endpoints is skipped.
                                if ((value.State == ChannelState.Starting || value.State == ChannelState.Running) 
                                    && 
                                     value.Input.StreamingProtocol == StreamingProtocol.RTMP)
                                {
                                    ChannelEndpoint firstOrDefault = value.Input.Endpoints.FirstOrDefault();

                                    if (firstOrDefault != null)
                                    {
                                        // StreamId comes from the preset, not the channel, so
                                        // every listed channel carries the preset's current stream
                                        // ID.
                                        channelsCollection.Add(new PluginChannel()
                                        {
                                            Name = value.Name,
                                            StreamId = preset.StreamID,
                                            Protocol = value.Input.StreamingProtocol.ToString(),
                                            PrimaryUrl = firstOrDefault.Url.ToString()
                                        });
                                    }
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            // Channels added before the exception stay in the list, but the
                            // dispatched handler uses the list only on success.
                            successful = false;
                            errorMessage = string.Format(LocalizedString.GetStringResource("ErrorLoggingInPeriodPleaseCheckCredentials"), exception.Message);                            
                        }
                    }
                    else
                    {
                        successful = false;
                        errorMessage = LocalizedString.GetStringResource("PleaseEnterAADTenentDomainAndRESTapiEndpointFromTheAzurePortalPagePeriodClickOnSignInToOpenTheBrowserPeriod");
                    }

                    // The placeholder keeps the list non-empty, so First() below cannot throw; on
                    // success with no usable channel, the placeholder becomes the selection.
                    if (channelsCollection.Count == 0)
                    {
                        channelsCollection.Add(new PluginChannel()
                        {
                            Name = LocalizedString.GetStringResource("No_Channels"),
                            StreamId = String.Empty,
                            Protocol = String.Empty,
                            PrimaryUrl = String.Empty
                        });
                    }

                    // The previous selection is read before dispatching so it can be matched
                    // against the new list.
                    PluginChannel selectedPreset = connectionPreset.SelectedChannel;

                    Action<AuthenticationResultArgs> a = (AuthenticationResultArgs result) =>
                    {
                        PluginChannel selectedChannel = null;
                        // The collection is cleared on failure too, leaving the preset with no
                        // channels and no selection.
                        connectionPreset.PluginChannelCollection.Clear();

                        if (result.IsSuccessful)
                        {
                            foreach (var channel in channelsCollection)
                            {
                                // A channel is reselected only when its name, protocol and primary
                                // URL all equal the old selection's; the first match wins.
                                if (selectedPreset != null
                                    && selectedChannel == null
                                    && channel.Name == selectedPreset.Name
                                    && channel.Protocol == selectedPreset.Protocol
                                    && channel.PrimaryUrl == selectedPreset.PrimaryUrl
                                    )
                                {
                                    selectedChannel = channel;
                                }

                                connectionPreset.PluginChannelCollection.Add(channel);
                            }

                            // Select first preset if none exist
                            if (selectedChannel == null)
                            {
                                connectionPreset.SelectedChannel = channelsCollection.First();
                            }
                            else
                            {
                                connectionPreset.SelectedChannel = selectedChannel;
                            }
                        }
                        else
                        {
                            connectionPreset.SelectedChannel = null;
                        }

                        // The callback fires for success and failure alike, after the preset has
                        // been updated.
                        callback.Invoke(this, result);
                    };
                    dispatcher.Invoke(a, DispatcherPriority.Background, new AuthenticationResultArgs(errorMessage, successful));
                }).ConfigureAwait(false);
            }
        }

        public override void PostInitializeChanges(StreamConnectionPreset preset)
        {
            // A selected channel supplies BroadcastURL and StreamID. With no selection, both
            // broadcast URLs are cleared and StreamID is left as it was.
            if (preset.SelectedChannel != null)
            {
                preset.BroadcastURL = preset.SelectedChannel.PrimaryUrl;
                preset.StreamID = preset.SelectedChannel.StreamId;
            }
            else
            {
                preset.BroadcastURL = preset.AlternateBroadcastURL = String.Empty;
            }
        }

        public override bool DeleteAuthentication(StreamConnectionPreset preset, bool bOpenBrowser)
        {
            // Only the channel list is cleared; bOpenBrowser is not used and the result is always
            // true.
            preset.PluginChannelCollection.Clear();

            return true;
        }

        public override void Refresh(StreamConnectionPreset preset, AuthenticationResultEvent callback)
        {
            // Refreshing is a full re-authentication with the same preset and callback.
            this.AuthenticatePreset(preset, callback);
        }

        public override string GenerateStreamIDArgs(StreamConnectionPreset preset, StreamingProfile encoderProfile)
        {
            // For example, VideoBitrate 2500 and AudioBitrate 128 give
            // "?videodatarate=2500&audiodatarate=128"; the preset is not used.
            return String.Format("?videodatarate={0}&audiodatarate={1}", encoderProfile.VideoBitrate, encoderProfile.AudioBitrate);
        }

        #endregion
    }
}
