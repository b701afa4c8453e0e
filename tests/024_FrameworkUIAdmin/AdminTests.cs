using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using Framework.UI.Admin;
using FrameWork.Versions.Base.CLR;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Framework.UI.Admin.Tests
{
    public class AdminTests
    {
        [Fact]
        public void ProductConfigIsChosenByProductTypeOrName()
        {
            ProductConfig config = ProductConfigRetriever.GetProductConfig(ProductType.VS4000);
            Assert.Equal("VS4000", config.Name);
            Assert.Equal("TalkShow", ProductConfigRetriever.ProductName);
            Assert.Same(config, ProductConfigRetriever.GetProductConfig());

            Assert.Equal(ProductType.XD860, ProductConfigRetriever.GetProductConfig("XD860").ProductType);
            Assert.Null(ProductConfigRetriever.GetProductConfig("no such product"));
            Assert.Null(ProductConfigRetriever.GetProductConfig());
        }

        [Fact]
        public void FeatureRegistrationRemovesFeaturesTheLicenceServerDoesNotConfirm()
        {
            string allUsers = Path.Combine(Path.GetTempPath(), "admin-tests-" + Guid.NewGuid().ToString("N"));
            string jsonPath = Path.Combine(allUsers, @"ZennoNia\Features\zennonia-features.v1.json");
            string previous = Environment.GetEnvironmentVariable("AllUsersProfile");
            Environment.SetEnvironmentVariable("AllUsersProfile", allUsers);
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(jsonPath));
                var features = new JObject
                {
                    ["TAMPERED-FEATURE-1"] = new JObject { ["display_name"] = "Tampered", ["serial"] = "QKT01AAAA", ["persistence"] = "NOT-A-TIMESTAMP" },
                    ["NO-TIMESTAMP-FEATURE"] = new JObject { ["display_name"] = "No timestamp", ["serial"] = "QKT01BBBB" },
                };
                File.WriteAllText(jsonPath, features.ToString());

                var registration = new FeatureRegistration();
                Assert.True(registration.IsFeatureInstalled("tampered-feature-1"));

                registration.CheckOnInstalledFeatures();

                Assert.False(registration.IsFeatureInstalled("TAMPERED-FEATURE-1"));
                Assert.False(registration.IsThereAtLeastOneFeature);
                Assert.Empty(JObject.Parse(File.ReadAllText(jsonPath)));
                Assert.False(new FeatureRegistration().IsFeatureInstalled("NO-TIMESTAMP-FEATURE"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("AllUsersProfile", previous);
                Directory.Delete(allUsers, true);
            }
        }

        [Fact]
        public void RegistrationIsRefusedByTheLicenceServerAndTheRegistrationLibrary()
        {
            ZennoNiaLrsError error;
            string errorXml;
            Assert.Equal(0, ZennoNiaSubscriptionCheck.GetDaysLeft("AB123", PluginFeature.HardwareId(0), out error, out errorXml));
            Assert.Equal(ZennoNiaLrsError.ServerUnavailable, error);
            Assert.Contains("server_unavailable", errorXml);

            Registration.KillRegistrationObject();
            try
            {
                var model = new RegistrationDialogModel(ProductCategory.CategoryHLC, false);
                Assert.False(model.RegistrationObject.SetSerialNumber("AB123"));
                Assert.False(model.RegistrationObject.SetRegistrationCode("CODE"));
                Assert.False(model.RegistrationObject.IsRegistered());
                Assert.Equal("", model.EnteredSerial);
                Assert.Equal("", PluginFeature.UnlockCode("FEATURE", PluginFeature.HardwareId(0)));
            }
            finally
            {
                Registration.KillRegistrationObject();
            }
        }

        [Fact]
        public void UserInfoRejectsAnEmptyOrMalformedEmail()
        {
            var model = new UserInfoDialogModel();
            Assert.False(model.HasValidEmail);
            model.Email = "Someone <someone@example.com>";
            Assert.False(model.HasValidEmail);
            model.Email = "someone@example.com";
            Assert.True(model.HasValidEmail);
        }

        [Fact]
        public void RegistrySecurityLetsEveryoneWriteButNotDeleteTheKeys()
        {
            RegistrySecurity security = ZennoNiaRegistrySecurity.GetZennoNiaRegistrySecurity();
            var rule = (RegistryAccessRule)Assert.Single(security.GetAccessRules(true, false, typeof(SecurityIdentifier)));
            Assert.Equal(new SecurityIdentifier(WellKnownSidType.WorldSid, null), rule.IdentityReference);
            Assert.Equal(RegistryRights.ReadKey | RegistryRights.WriteKey, rule.RegistryRights);
        }
    }
}
