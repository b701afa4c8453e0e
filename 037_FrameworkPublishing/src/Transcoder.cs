/*
 * Runs an external transcoder executable that matches the process bitness, passing the given
 * arguments. Progress is parsed from its standard output and sent to a callback. Start blocks the
 * calling thread until the child process exits. Calling Stop from another thread clears IsRunning,
 * which makes Start kill the child process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Framework.Publishing
{
	public sealed class Transcoder
	{
		#region Members
		private Object SyncObject = new Object();

		private bool _IsRunning;
		public bool IsRunning
		{
			get
			{
				bool isRunning = false;
				lock (SyncObject)
				{
					isRunning = _IsRunning;
				}

				return isRunning;
			}
			private set
			{
				lock (SyncObject)
				{
					_IsRunning = value;
				}
			}
		}
		#endregion

		#region Constructor
		#endregion

		#region Methods
		public bool Start(string args, Action<double> progressCallback)
		{
			bool result = false;
			// A second Start while one is running returns false at once and launches nothing.
			if (IsRunning)
				return result;

			IsRunning = true;

			try
			{
				// IntPtr.Size is 8 in a 64-bit process, so the x64 build is chosen there and the
				// x86 build otherwise.
				string executable = string.Format("./Application.Transcoder.{0}.exe", IntPtr.Size == 8 ? "x64" : "x86");
				string filePath = Path.GetFullPath(AssemblyResolver.BaseDirectory + executable);

				if (File.Exists(filePath))
				{
					ProcessStartInfo startInfo = new ProcessStartInfo(filePath, args)
					{
						CreateNoWindow = true, RedirectStandardOutput = true,
						UseShellExecute = false, WindowStyle = ProcessWindowStyle.Hidden,
					};

					double lastProgress = 0.0;

					Process process = new Process { StartInfo = startInfo };
					process.EnableRaisingEvents = true;
					process.OutputDataReceived += delegate(object sender, DataReceivedEventArgs dataArgs)
					{
						if (progressCallback != null && IsRunning)
						{
							string data = dataArgs.Data;
							if (!string.IsNullOrEmpty(data))
							{
								double currentProgress = 0.0;
								// Output lines shaped like "[42.5%]" become 42.5 once the brackets
								// and percent sign are stripped. Unparseable lines, and values
								// equal to the last one, are skipped. The callback runs
								// asynchronously through BeginInvoke.
								if (double.TryParse(data.Replace("[", "").Replace("%]", ""), out currentProgress) && lastProgress != currentProgress)
								{
									progressCallback.BeginInvoke(currentProgress, progressCallback.EndInvoke, null);
									lastProgress = currentProgress;
								}
							}
						}
					};

					process.Start();
					process.PriorityClass = ProcessPriorityClass.BelowNormal;
					process.BeginOutputReadLine();

					// Polls every 100 ms. A Stop call makes the next poll kill the process and
					// wait for it to exit.
					while (!process.HasExited)
					{
						if (!IsRunning)
						{
							process.Kill();
							process.WaitForExit();
						}
						else
						{
							Thread.Sleep(100);
						}
					}

					// Only exit code 0 counts as success. A missing executable or any exception
					// leaves result false.
					result = process.ExitCode == 0;
				}
			}
			catch (Exception ex)
			{
				var error = ex.Message;
			}

			// Clears IsRunning on every path, so the next Start is allowed.
			Stop();
			return result;
		}//eom

		public void Stop()
		{
			IsRunning = false;
		}//eom
		#endregion
	}
}
