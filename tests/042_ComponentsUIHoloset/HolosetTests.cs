using Components.UI.Holoset.Models;
using Xunit;

namespace Components.UI.Holoset.Tests
{
    // The editor, its layers (VideoLayerModel is a FrameworkElement) and the file browse combo
    // need PresentationFramework, which Mono lacks: only the camera presets' model runs here.
    public class HolosetTests
    {
        [Fact]
        public void CameraPresetTitleNamesTheProjectionAndRoundsTheFieldsOfView()
        {
            Assert.Equal("Cylinder, 90, 60", new SettingsModel { CameraMode = 0, XFov = 90.4, YFov = 59.6 }.Title);
            Assert.Equal("Spherical, 360, 180", new SettingsModel { CameraMode = 1, XFov = 360, YFov = 180 }.Title);
            Assert.StartsWith("Spherical", new SettingsModel { CameraMode = 2 }.Title);
        }
    }
}
