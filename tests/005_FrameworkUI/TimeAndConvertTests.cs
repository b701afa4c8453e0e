using System;
using System.Globalization;
using System.Threading;
using Xunit;

namespace Framework.UI.Tests
{
    public class TimeAndConvertTests
    {
        [Fact]
        public void TimeCodeShowsSignColumnAndFramesAndReadsBack()
        {
            Assert.Equal(" 01:01:05.12", TimeCodeUtilities.ConvertSecondsToString(3665.4, 30));
            Assert.Equal("-00:00:02.00", TimeCodeUtilities.ConvertSecondsToString(-2, 25));
            Assert.Equal(" 00:00:01.00", TimeCodeUtilities.ConvertSecondsToString(1 - 1e-12, 30));
            Assert.Equal(3665.4, TimeCodeUtilities.ConvertStringToSeconds(" 01:01:05.12", 30), 6);
        }

        [Theory]
        [InlineData("2.00", 2.0)]
        [InlineData("15", 0.5)]
        [InlineData("+1.00", 11.0)]
        [InlineData("-0.15", 9.5)]
        [InlineData("1:2:3:4:5", 10.0)]
        [InlineData("1.x", 10.0)]
        [InlineData("  ", 10.0)]
        public void TypedTimeCodeIsAbsoluteRelativeOrKeepsTheCurrentValue(string typed, double expected)
        {
            Assert.Equal(expected, TimeCodeUtilities.ConvertStringToSeconds(typed, 30, 10), 6);
        }

        [Fact]
        public void FixedConvertIgnoresTheMachineCulture()
        {
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(1.5, FixedConvert.ChangeType("1.5", typeof(double)));
                Assert.Equal(DayOfWeek.Friday, FixedConvert.ChangeType("friday", typeof(DayOfWeek?)));
                Assert.Throws<FormatException>(() => FixedConvert.ChangeType("1,5x", typeof(int)));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        [Fact]
        public void TimeOfDayRoundTripsAndNonsenseMeansNoTime()
        {
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                TimeSpan time = TimeUtilities.ConvertStringToTimeSpan("14:30:05");
                Assert.Equal(new TimeSpan(14, 30, 5), time);
                Assert.Equal("14:30:05", TimeUtilities.ConvertTimeToString(time, "HH:mm:ss"));
                Assert.Equal("14:30:05", TimeUtilities.ConvertTimeSpanToString(time));
                Assert.Equal(TimeSpan.MinValue, TimeUtilities.ConvertStringToTimeSpan("soon"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }
    }
}
