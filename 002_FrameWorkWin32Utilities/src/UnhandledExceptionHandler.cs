/*
 * Implements the dispose pattern, but the overload has an empty body, so disposing only suppresses
 * finalization for the instance.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace FrameWork.Win32Utilities;

public class UnhandledExceptionHandler : IDisposable
{
	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
