using System.Globalization;
using System.Linq;
using System.Reflection;
using Framework.UI.Localization;
using Xunit;

namespace Framework.UI.Localization.Tests
{
    public class LocalizationTests
    {
        [Fact]
        public void StringsReadTheirEnglishTextUnderAnotherCulture()
        {
            Strings.Culture = CultureInfo.GetCultureInfo("de-DE");
            try
            {
                Assert.Equal("FTP:", Strings.FtpSite);
                Assert.Equal("{0} Input Settings", Strings.InputSettingsOverlay);
                Assert.Equal("Automatic Gain Control", Strings.AutomaticGainControl);
                Assert.StartsWith("Source image has same or different image layer type as destination image.\n", Strings.InfoMsg19);

                var unread = typeof(Strings).GetProperties(BindingFlags.Public | BindingFlags.Static)
                    .Where(p => p.PropertyType == typeof(string) && p.GetValue(null) == null)
                    .Select(p => p.Name).ToList();
                Assert.Empty(unread);
            }
            finally { Strings.Culture = null; }
        }

        [Fact]
        public void LocalizedStringLooksUpKeysAndMarksMissingOnes()
        {
            Assert.Equal(Strings.Cancel, LocalizedString.GetStringResource("Cancel"));
            Assert.True(LocalizedString.DoesStringResourceExist("SelectSingleFile"));
            Assert.False(LocalizedString.DoesStringResourceExist("NoSuchKey"));
            Assert.Equal("%s%", LocalizedString.GetStringResource("NoSuchKey"));
            Assert.Equal(Strings.Cancel, LocalizedString.GetStringResourceIfInsideCurlies("{Cancel}"));
            Assert.Equal("Cancel", LocalizedString.GetStringResourceIfInsideCurlies("Cancel"));
        }
    }
}
