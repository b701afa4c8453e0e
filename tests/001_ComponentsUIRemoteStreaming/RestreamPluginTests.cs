using System;
using System.Net;
using System.Runtime.Serialization;
using Components.UI.RemoteStreaming.Plugins;
using Components.UI.RemoteStreaming.ViewModels;
using Xunit;

namespace Components.UI.RemoteStreaming.Tests
{
    public class RestreamPluginTests
    {
        // Made as in StreamingTests: the preset's own constructor can't run under Mono.
        static StreamConnectionPreset NewPreset()
        {
            var preset = (StreamConnectionPreset)FormatterServices.GetUninitializedObject(typeof(StreamConnectionPreset));
            typeof(StreamConnectionPreset).BaseType.GetConstructor(Type.EmptyTypes).Invoke(preset, null);
            return preset;
        }

        [Fact]
        public void SigningInLeavesSsl3OffForTheProcess()
        {
            SecurityProtocolType protocols = ServicePointManager.SecurityProtocol;
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                new RestreamPlugin().AuthenticatePreset(NewPreset(), null);
                Assert.Equal((SecurityProtocolType)0, ServicePointManager.SecurityProtocol & SecurityProtocolType.Ssl3);
                Assert.Equal(SecurityProtocolType.Tls12, ServicePointManager.SecurityProtocol & SecurityProtocolType.Tls12);
            }
            finally
            {
                ServicePointManager.SecurityProtocol = protocols;
            }
        }
    }
}
