// Stand-in for the engine's native external_app library (a launched process and its limits) behind FrameWork.Win32Utilities.LaunchLimitedProcess: the work is handed to System.Diagnostics.Process; no limits are applied.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace external_app
{
	public struct limits
	{
		internal int unused;
	}

	public struct launch
	{
		internal int id;

		internal uint error;
	}
}

namespace FrameWork.Win32Utilities
{
	using external_app;

	public static unsafe class ExternalAppNative
	{
		private static readonly Dictionary<int, Process> processes = new Dictionary<int, Process>();

		private static int lastId;

		public static void Delete(void* p)
		{
			Marshal.FreeHGlobal((IntPtr)p);
		}

		public static limits* CreateLimits()
		{
			limits* p = (limits*)Marshal.AllocHGlobal(sizeof(limits));
			*p = default;
			return p;
		}

		public static void DestroyLimits(limits* p)
		{
		}

		/// <summary>Starts the program; a failed start leaves its Win32 error code for GetError.</summary>
		public static launch* CreateLaunch(string path, string arguments, limits* limits)
		{
			launch* p = (launch*)Marshal.AllocHGlobal(sizeof(launch));
			*p = default;
			try
			{
				Process process = Process.Start(new ProcessStartInfo(path, arguments) { UseShellExecute = false });
				lock (processes)
				{
					p->id = ++lastId;
					processes[p->id] = process;
				}
			}
			catch (Win32Exception e)
			{
				p->error = (uint)e.NativeErrorCode;
			}
			return p;
		}

		public static void DestroyLaunch(launch* p)
		{
			Process process = Find(p);
			if (process != null)
			{
				lock (processes)
				{
					processes.Remove(p->id);
				}
				process.Dispose();
			}
		}

		public static uint GetError(launch* p)
		{
			return p->error;
		}

		/// <summary>Waits for the process to end; a timeout of 0xFFFFFFFF waits without end.</summary>
		public static void Wait(launch* p, uint timeout, uint flags)
		{
			Find(p)?.WaitForExit(timeout == uint.MaxValue ? -1 : (int)Math.Min(timeout, int.MaxValue));
		}

		public static void Terminate(launch* p)
		{
			Process process = Find(p);
			if (process != null && !process.HasExited)
			{
				process.Kill();
			}
		}

		public static void SetRealtimePriority(launch* p) => SetPriority(p, ProcessPriorityClass.RealTime);

		public static void SetHighPriority(launch* p) => SetPriority(p, ProcessPriorityClass.High);

		public static void SetNormalPriority(launch* p) => SetPriority(p, ProcessPriorityClass.Normal);

		public static void SetLowPriority(launch* p) => SetPriority(p, ProcessPriorityClass.BelowNormal);

		public static void SetIdlePriority(launch* p) => SetPriority(p, ProcessPriorityClass.Idle);

		private static void SetPriority(launch* p, ProcessPriorityClass priority)
		{
			Process process = Find(p);
			if (process == null)
			{
				return;
			}
			try
			{
				process.PriorityClass = priority;
			}
			catch (Win32Exception e)
			{
				p->error = (uint)e.NativeErrorCode;
			}
		}

		private static Process Find(launch* p)
		{
			lock (processes)
			{
				processes.TryGetValue(p->id, out Process process);
				return process;
			}
		}
	}
}
