using System;
using System.Management;

namespace FrameWork.Win32Utilities;

public partial class Utilities
{
	/// <summary>
	/// Whether a ZennoNia device is plugged into this machine (a Plug and Play device of that
	/// maker); read once, then kept.
	/// </summary>
	public static bool HasZennoNiaHardware()
	{
		if (_HasZennoNiaHardware == null)
		{
			try
			{
				using (var searcher = new ManagementObjectSearcher("SELECT DeviceID FROM Win32_PnPEntity WHERE Manufacturer LIKE '%ZennoNia%'"))
				using (var devices = searcher.Get())
				{
					_HasZennoNiaHardware = devices.Count > 0;
				}
			}
			catch (Exception)
			{
				// No device query on this machine: no device found.
				_HasZennoNiaHardware = false;
			}
		}
		return _HasZennoNiaHardware.Value;
	}
}
