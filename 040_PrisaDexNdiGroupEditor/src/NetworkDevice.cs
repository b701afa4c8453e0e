/*
 * Lists the device kinds a network source entry can have, and gives each kind a display name and a
 * scheme prefix that NetworkModel puts in front of the address.
 */
namespace PrisaDex.NdiGroupEditor
{
	public enum NetworkDeviceType
	{
		/// <summary>
		/// NDISource is 0, so the later members run from ZennoNiaConnectSpark at 1 to BXBCamera at
		/// 8; NetworkModel casts its DeviceIndex straight to this enum.
		/// </summary>
		NDISource,
		// No device type: a plain NDI source. The members after it keep counting from NDISource.
		NONE = NDISource,
		ZennoNiaConnectSpark,
		ZennoNiaPTZCamera,
		PTZOpticsCamera,
		LorvolinCamera,
		LumensCamera,
		MarshallCamera,
		MulticamCamera,
		BXBCamera
	}

	public class NetworkDevice
	{
		private NetworkDeviceType _DeviceType;
		public NetworkDeviceType DeviceType {
			get {
				return _DeviceType;
			}
		}

		public NetworkDevice(NetworkDeviceType deviceType)
		{
			_DeviceType = deviceType;
		}

		public string IpSchema
		{
			get
			{
				// NDISource, and any number that has no case, falls through to default and yields
				// an empty scheme.
				switch(_DeviceType)
				{
					case NetworkDeviceType.ZennoNiaConnectSpark:
						return "NDI-HX-NTK-ENC-V1";
					case NetworkDeviceType.ZennoNiaPTZCamera:
						return "NDI-HX-NTK-PTZ-V1";
					case NetworkDeviceType.PTZOpticsCamera:
						return "NDI-HX-PTZO-PTZ-V1";
					case NetworkDeviceType.LorvolinCamera:
						return "NDI-HX-PANA-PTZ-V1";
					case NetworkDeviceType.LumensCamera:
						return "NDI-HX-LMNS-PTZ-V1";
					case NetworkDeviceType.MarshallCamera:
						return "NDI-HX-MRSH-PTZ-V1";
					case NetworkDeviceType.MulticamCamera:
						return "NDI-HX-MCAM-PTZ-V1";
					case NetworkDeviceType.BXBCamera:
						return "NDI-HX-BXB-PTZ-V1";
					default:
						return string.Empty;
				}
			}
		}

		public override string ToString() {
			switch(_DeviceType)
			{
				// NONE has the same value as NDISource, so this case labels NONE too; a separate
				// NONE case would be a duplicate label and would not compile.
				case NetworkDeviceType.NDISource:
					return "NDI Source";
				case NetworkDeviceType.ZennoNiaConnectSpark:
					return "ZennoNia Connect Spark";
				case NetworkDeviceType.ZennoNiaPTZCamera:
					return "ZennoNia PTZ Camera";
				case NetworkDeviceType.PTZOpticsCamera:
					return "PTZ Optics Camera";
				case NetworkDeviceType.LorvolinCamera:
					return "Lorvolin Camera";
				case NetworkDeviceType.LumensCamera:
					return "Lumens Camera";
				case NetworkDeviceType.MarshallCamera:
					return "Marshall Camera";
				case NetworkDeviceType.MulticamCamera:
					return "Multicam mCam Camera";
				case NetworkDeviceType.BXBCamera:
					return "BXB Camera";
				default:
					return string.Empty;
			}
		}
	}
}
