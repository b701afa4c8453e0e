using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Threading;
using Components.UI.WindowedControls;
using Xunit;
using RunArgs = Components.UI.WindowedControls.WPFThreadedAppService.RunWPFInThreadChangedEventArgs;

namespace Components.UI.WindowedControls.Tests
{
    public class WindowedControlsTests
    {
        /// <summary>Runs func through RunWPFInThread and waits for its completion event.</summary>
        private static (string id, RunArgs done) RunAndWait(Func<object, object> func, object args)
        {
            RunArgs done = null;
            var finished = new ManualResetEventSlim();
            EventHandler<RunArgs> handler = (s, e) => { done = e; finished.Set(); };
            WPFThreadedAppService.FuncDelegateCompleted += handler;
            try
            {
                string id = WPFThreadedAppService.RunWPFInThread(func, args);
                Assert.True(finished.Wait(5000), "no completion event");
                return (id, done);
            }
            finally
            {
                WPFThreadedAppService.FuncDelegateCompleted -= handler;
            }
        }

        [Fact]
        public void RunWPFInThreadReportsTheResultUnderItsIDFromAnStaThread()
        {
            var (id, done) = RunAndWait(o =>
            {
                var args = (Dictionary<string, object>)o;
                Assert.IsType<Action>(args["AbortAction"]);
                return (string)args["name"] + "@" + Thread.CurrentThread.GetApartmentState();
            }, new Dictionary<string, object> { { "name", "dialog" } });

            Assert.Equal(id, done.ID);
            Assert.Null(done.Error);
            Assert.Equal("dialog@STA", done.returnedData);
        }

        [Fact]
        public void RunWPFInThreadReportsAnErrorWithAnEmptyIDWhenTheArgsAreNoDictionary()
        {
            var (id, done) = RunAndWait(o => "never", "not a dictionary");

            Assert.NotEqual("", id);
            Assert.Equal("", done.ID);
            Assert.NotNull(done.Error);
        }

        [Fact]
        public void DisposedOfResourcesEndsTheDispatcherLoopOfAThreadedWindow()
        {
            var (id, done) = RunAndWait(o =>
            {
                ((Action)((Dictionary<string, object>)o)["AbortAction"])();
                ThreadPool.QueueUserWorkItem(_ => { Thread.Sleep(200); WPFThreadedAppService.DisposedOfResources(); });
                Dispatcher.Run();
                return "closed";
            }, new Dictionary<string, object>());

            Assert.Equal(id, done.ID);
            Assert.Equal("closed", done.returnedData);
        }

        [Fact]
        public void WaitDialogCloneIsAWaitDialogWithTheSameText()
        {
            var clone = new WaitDialogModel("Please Wait", "Sending...").Clone();

            var message = Assert.IsType<WaitDialogModel>(clone);
            Assert.Equal("Please Wait", message.Title);
            Assert.Equal("Sending...", message.Message);
        }

        [Fact]
        public void RunInAppDomainReturnsTheValueFromAnotherDomain()
        {
            object result = AppDomainService.RunInAppDomain(o => AppDomain.CurrentDomain.FriendlyName + ((object[])o)[0], "!");

            Assert.StartsWith("Domain_", (string)result);
            Assert.EndsWith("!", (string)result);
            Assert.NotEqual(AppDomain.CurrentDomain.FriendlyName + "!", result);
        }
    }
}
