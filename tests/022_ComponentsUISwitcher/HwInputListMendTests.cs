using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Components.UI.Switcher.Tests
{
    public class HwInputListMendTests
    {
        // The launcher's config reaches the list more than once (one message carries two
        // mappable_hardware_config elements); the inputs it names are listed once.
        [Fact]
        public void RepeatedHardwareConfigListsEachInputOnce()
        {
            var config = XElement.Parse("<mappable_hardware_config>" +
                "<mappable_hardware_input index=\"0\" name=\"Cam 1\"/>" +
                "<mappable_hardware_input index=\"1\" name=\"Cam 2\"/></mappable_hardware_config>");
            var list = new HwInputList();
            list.InitializeWithConfig(config);
            list.InitializeWithConfig(config);
            Assert.Equal(new[] { "Cam 1", "Cam 2" }, list.Select(h => h.DisplayName));
            Assert.Equal(new[] { 0, 1 }, list.Select(h => h.Index));
        }

        // A config may list the inputs out of index order; a display name is that of the input with the index asked for.
        [Fact]
        public void DisplayNameIsThatOfTheInputWithTheIndex()
        {
            HwInputList.Instance.InitializeWithConfig(XElement.Parse("<mappable_hardware_config>" +
                "<mappable_hardware_input index=\"1\" name=\"Cam 2\"/>" +
                "<mappable_hardware_input index=\"0\" name=\"Cam 1\"/></mappable_hardware_config>"));
            Assert.Equal("Cam 1", HwInputList.GetDisplayName(0));
            Assert.Equal("Cam 2", HwInputList.GetDisplayName(1));
        }
    }
}
