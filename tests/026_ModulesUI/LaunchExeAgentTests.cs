using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Components.UI.Shortcuts;
using Xunit;

namespace Modules.UI.Tests
{
    public class LaunchExeAgentTests
    {
        // launch_and_log_exe (TCHDLive makes the agent): the handler runs the tool, waits for its exit and appends what
        // it printed to Logs/<tool>.log beside the program. A tool that prints more than a pipe holds must not block on
        // unread output, or neither it nor the handler ever ends. Under Mono the handler's closing notification (006's
        // NotificationSystem, which needs PresentationCore) fails after the wait, so the end of the wait is what is read.
        [Fact]
        public void LaunchAndLogExeLetsAToolThatPrintsMuchRunToItsEnd()
        {
            string dir = Path.Combine(Path.GetTempPath(), "t026launch_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string end = Path.Combine(dir, "end");
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", "sh.log");
            Directory.CreateDirectory(Path.GetDirectoryName(log));
            File.Delete(log);

            Type agentType = typeof(AuxBusDelegate).Assembly.GetType("Modules.UI.LaunchExeAgent");
            object agent = Activator.CreateInstance(agentType, true);
            var args = new ShortcutEventArgs("launch_and_log_exe");
            args.SetValue("file_path", "/bin/sh");
            args.SetValue("command_line", "-c \"seq 1 100000; touch '" + end + "'\"");
            MethodInfo launchAndLog = agentType.GetMethod("HandleLaunchAndLogExe", BindingFlags.NonPublic | BindingFlags.Instance);
            Task run = Task.Run(() => launchAndLog.Invoke(agent, new object[] { null, args }));

            Assert.True(((IAsyncResult)run).AsyncWaitHandle.WaitOne(30000), "the handler still waits for the tool");
            Assert.True(File.Exists(end));
            using (var reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                Assert.Contains("\n50000\n", reader.ReadToEnd());
        }
    }
}
