using System;
using System.Diagnostics;
using System.IO;
using FrameWork.Win32Utilities;
using Xunit;

public class LaunchLimitedProcessTests
{
	[Fact]
	public void StartsTheProgramAndReleasesOnce()
	{
		string file = Path.GetTempFileName();
		var launch = new LaunchLimitedProcess("sh", "-c \"echo ran > '" + file + "'\"");
		launch.Wait(10000);
		Assert.Equal(0, launch.GetError());
		Assert.Equal("ran", File.ReadAllText(file).Trim());
		launch.Dispose();
		launch.Dispose();
		Assert.Equal(1, launch.GetError());
		File.Delete(file);
	}

	[Fact]
	public void TerminateEndsAnEndlessWait()
	{
		using (var launch = new LaunchLimitedProcess("sleep", "30"))
		{
			var watch = Stopwatch.StartNew();
			launch.Terminate();
			launch.Wait(-1);
			Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10));
		}
	}

	[Fact]
	public void AMissingProgramLeavesAnError()
	{
		using (var launch = new LaunchLimitedProcess("/no/such/program", ""))
		{
			Assert.NotEqual(0, launch.GetError());
			launch.Wait(-1);
			launch.Terminate();
		}
	}
}
