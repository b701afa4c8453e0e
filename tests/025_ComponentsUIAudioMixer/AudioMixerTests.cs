using System;
using FrameWork.Communication3.CLR;
using Xunit;

namespace Components.UI.AudioMixer.Tests
{
    // Under Mono, AudioMixer4 can't be loaded (its meter-selection combo field is a WPF type), and
    // every stream and preset is one of 018's view models, whose bindings need WPF
    // (DependencyPropertyDescriptor). This test follows the one bus job that rests on neither: the
    // focus server that tells the mixer which inputs are active.
    public class AudioMixerTests
    {
        static void Send(string mailbox, string xml)
        {
            using (Xml message = new Xml(xml))
                Assert.True(message.Send(mailbox));
        }

        static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!condition() && DateTime.Now < end)
                System.Threading.Thread.Sleep(10);
            Assert.True(condition());
        }

        [Fact]
        public void FocusTriggerSetsActiveInputsAndOtherTriggersAreIgnored()
        {
            FocusServer focus = new FocusServer();
            const string mailbox = "UI|Audiomixer.FocusServer:server";

            Send(mailbox, "<trigger name='audio_focus_filtered' value='2,x,5'/>");
            WaitFor(() => focus.ActiveInputs.Count == 2);
            Assert.Equal(new[] { 2, 5 }, focus.ActiveInputs);

            // Only the filtered trigger is applied; then 2 leaves and 7 joins, 5 stays where it was.
            Send(mailbox, "<trigger name='audio_focus' value='1'/>");
            Send(mailbox, "<trigger name='AUDIO_FOCUS_FILTERED' value='5,7'/>");
            WaitFor(() => focus.ActiveInputs.Contains(7));
            Assert.Equal(new[] { 5, 7 }, focus.ActiveInputs);
        }
    }
}
