/*
 * Implements the dispose pattern with an empty overload, so disposing only suppresses
 * finalization.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace FrameWork.Win32Utilities;

public class SubApplicationWrapper : IDisposable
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
