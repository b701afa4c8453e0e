// Stand-in for the Azure Media Services client (Microsoft.WindowsAzure.MediaServices.Client), which
// no served package holds: its Azure Active Directory sign-in can't be reached from here, so every
// sign-in is refused and no channel is listed.
using System;
using System.Collections.Generic;

namespace Microsoft.WindowsAzure.MediaServices.Client
{
    public enum ChannelState { Stopped, Starting, Running, Stopping, Deleting }

    public enum StreamingProtocol { FragmentedMP4, RTMP, RTPMPEG2TS }

    public sealed class AzureEnvironment
    {
        internal AzureEnvironment() { }
    }

    public static class AzureEnvironments
    {
        public static readonly AzureEnvironment AzureCloudEnvironment = new AzureEnvironment();
    }

    public sealed class AzureAdTokenCredentials
    {
        public AzureAdTokenCredentials(string tenant, AzureEnvironment environment)
        {
            Tenant = tenant;
        }
        public string Tenant { get; private set; }
    }

    public sealed class AzureAdTokenProvider
    {
        private readonly AzureAdTokenCredentials _credentials;
        public AzureAdTokenProvider(AzureAdTokenCredentials credentials) { _credentials = credentials; }

        /// <summary>The sign-in service is not reachable here: always refused.</summary>
        public string GetAccessToken()
        {
            throw new UnauthorizedAccessException("Sign-in to tenant '" + _credentials.Tenant + "' refused: Azure Active Directory is not reachable.");
        }
    }

    public sealed class ChannelEndpoint
    {
        public Uri Url { get; set; }
    }

    public sealed class ChannelInput
    {
        public StreamingProtocol StreamingProtocol { get; set; }
        public IList<ChannelEndpoint> Endpoints { get; set; }
    }

    public interface IChannel
    {
        string Name { get; }
        ChannelState State { get; }
        ChannelInput Input { get; }
    }

    public sealed class CloudMediaContext
    {
        private readonly AzureAdTokenProvider _tokenProvider;
        public CloudMediaContext(Uri apiServer, AzureAdTokenProvider tokenProvider)
        {
            _tokenProvider = tokenProvider;
        }

        /// <summary>Listing channels needs a signed-in token first, which is refused.</summary>
        public IEnumerable<IChannel> Channels
        {
            get
            {
                _tokenProvider.GetAccessToken();
                return new IChannel[0];
            }
        }
    }
}
