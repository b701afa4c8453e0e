/*
 * Starts an external program under a native limits object and exposes its error code, waiting,
 * termination and priority changes through the native launch object. The constructor creates the
 * limits first and hands them to the launch, so the launch must be released before the limits.
 * Dispose does this and then nulls both pointers. Every other method checks the launch pointer
 * first and does nothing once it is null, so calls after Dispose are no-ops and a second Dispose
 * has no effect.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using FrameWork.Threads;

namespace FrameWork.Win32Utilities;

public class LaunchLimitedProcess : IDisposable
{
	/// <summary>
	/// Native limits handed to the launch at construction; they are freed only after the launch has
	/// been destroyed.
	/// </summary>
	private unsafe external_app.limits* m_p_process_limits;

	private unsafe external_app.launch* m_p_process;

	/// <summary>
	/// Starts the program with its arguments; a failed start is read from GetError.
	/// </summary>
	public unsafe LaunchLimitedProcess(string path, string arguments)
	{
		m_p_process_limits = ExternalAppNative.CreateLimits();
		m_p_process = ExternalAppNative.CreateLaunch(path, arguments, m_p_process_limits);
	}

	/// <summary>
	/// Destroys and deletes the launch before the limits it was created with, then nulls each
	/// pointer so a repeated call finds nothing to free.
	/// </summary>
	private unsafe void ReleaseResources()
	{
		external_app.limits* limits;
		external_app.launch* launch = m_p_process;
		if (launch != null)
		{
			ExternalAppNative.DestroyLaunch(launch);
			ExternalAppNative.Delete(launch);
			m_p_process = null;
			limits = m_p_process_limits;
			if (limits != null)
			{
				ExternalAppNative.DestroyLimits(limits);
				ExternalAppNative.Delete(limits);
			}
			m_p_process_limits = null;
		}
	}

	/// <summary>
	/// Runs the same release steps as ReleaseResources, on the non-disposing path.
	/// </summary>
	private unsafe void FinalizeResources()
	{
		external_app.limits* limits;
		external_app.launch* launch = m_p_process;
		if (launch != null)
		{
			ExternalAppNative.DestroyLaunch(launch);
			ExternalAppNative.Delete(launch);
			m_p_process = null;
			limits = m_p_process_limits;
			if (limits != null)
			{
				ExternalAppNative.DestroyLimits(limits);
				ExternalAppNative.Delete(limits);
			}
			m_p_process_limits = null;
		}
	}

	/// <summary>
	/// Returns 1 once the launch has been released, otherwise the native error code cast to int.
	/// </summary>
	public unsafe int GetError()
	{
		external_app.launch* launch = m_p_process;
		if (launch != null)
		{
			return (int)ExternalAppNative.GetError(launch);
		}
		return 1;
	}

	/// <summary>
	/// The short is sign-extended before the cast, so a timeout of -1 reaches the native call as
	/// 4294967295.
	/// </summary>
	public unsafe void Wait(short timeout)
	{
		external_app.launch* launch = m_p_process;
		if (launch != null)
		{
			ExternalAppNative.Wait(launch, (uint)timeout, 0u);
		}
	}

	public unsafe void Terminate()
	{
		external_app.launch* launch = m_p_process;
		if (launch != null)
		{
			ExternalAppNative.Terminate(launch);
		}
	}

	public unsafe void realtime_priority()
	{
		external_app.launch* launch = m_p_process;
		if (launch != null)
		{
			ExternalAppNative.SetRealtimePriority(launch);
		}
	}

	public unsafe void high_priority()
	{
		external_app.launch* launch = m_p_process;
		if (launch != null)
		{
			ExternalAppNative.SetHighPriority(launch);
		}
	}

	public unsafe void normal_priority()
	{
		external_app.launch* launch = m_p_process;
		if (launch != null)
		{
			ExternalAppNative.SetNormalPriority(launch);
		}
	}

	public unsafe void low_priority()
	{
		external_app.launch* launch = m_p_process;
		if (launch != null)
		{
			ExternalAppNative.SetLowPriority(launch);
		}
	}

	public unsafe void idle_priority()
	{
		external_app.launch* launch = m_p_process;
		if (launch != null)
		{
			ExternalAppNative.SetIdlePriority(launch);
		}
	}

	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			ReleaseResources();
			return;
		}
		FinalizeResources();
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
