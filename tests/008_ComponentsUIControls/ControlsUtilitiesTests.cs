using System;
using System.Threading;
using System.Threading.Tasks;
using Components.UI.Controls;
using Components.UI.Controls.Utilities;
using Xunit;

namespace Components.UI.Controls.Tests
{
    public class ControlsUtilitiesTests
    {
        [Theory]
        [InlineData(Timeout.Infinite, -1, 1)]
        [InlineData(5, 0, 0)]
        [InlineData(5, 3, 3)]
        public void PeriodicTaskFactoryRunsTheCountedNumberOfTimes(int interval, int maxIterations, int expected)
        {
            int runs = 0;
            PeriodicTaskFactory.Start(() => Interlocked.Increment(ref runs), interval, maxIterations: maxIterations, synchronous: true)
                .Wait(TimeSpan.FromSeconds(10));
            Assert.Equal(expected, runs);
        }

        [Fact]
        public void PeriodicTaskFactoryStopsOnCancel()
        {
            int runs = 0;
            var cancel = new CancellationTokenSource();
            Task task = PeriodicTaskFactory.Start(() => Interlocked.Increment(ref runs), 5, synchronous: true, cancelToken: cancel.Token);
            SpinWait.SpinUntil(() => runs >= 2, TimeSpan.FromSeconds(10));
            cancel.Cancel();

            Assert.ThrowsAny<AggregateException>(() => task.Wait(TimeSpan.FromSeconds(10)));
            Assert.True(task.IsCanceled);
            int stopped = runs;
            Thread.Sleep(50);
            Assert.Equal(stopped, runs);
        }

        [Fact]
        public void FirstCharToUpperCapitalizesOnlyTheFirstCharacter()
        {
            Assert.Equal("Abc def", StringUtilities.FirstCharToUpper("abc def"));
            Assert.Equal("", StringUtilities.FirstCharToUpper(""));
            Assert.Null(StringUtilities.FirstCharToUpper(null));
        }

        // As LiveTCDMon sends the tally page again only when the tally differs from the last one.
        [Fact]
        public void TalliesDifferingByAnAddedAttributeAreNotEqual()
        {
            Assert.False(ControlsHelper.XElementsEqual(System.Xml.Linq.XElement.Parse("<tally><src name='1'/></tally>"),
                                                       System.Xml.Linq.XElement.Parse("<tally><src name='1' pgm='true'/></tally>")));
        }

        [Fact]
        public void WriteLockIsReleasedWhenTheBodyThrows()
        {
            var rwLock = new ReaderWriterLockSlim();
            Assert.Throws<InvalidOperationException>((Action)(() =>
            {
                using (rwLock.Write())
                    throw new InvalidOperationException();
            }));
            Assert.False(rwLock.IsWriteLockHeld);

            IDisposable read = rwLock.Read();
            read.Dispose();
            read.Dispose();
            Assert.Equal(0, rwLock.CurrentReadCount);
        }
    }
}
