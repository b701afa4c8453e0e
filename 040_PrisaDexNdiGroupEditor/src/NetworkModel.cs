/*
 * Models one remote source for a configuration dialog: a device kind, an optional name and
 * channel, and an address. The kind can be set through its number in DeviceIndex or through a
 * NetworkDevice in Device. Each of these setters updates the other's backing field and raises
 * change events for the properties that depend on the kind. The address is stored without a
 * scheme, and DeviceIp adds the kind's scheme back when it is read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;

namespace PrisaDex.NdiGroupEditor
{
    public class NetworkModel : BaseModel, IDataErrorInfo
    {
		bool _IsValid;
		string _DeviceName;
		string _DeviceChannel;
		int _DeviceIndex;
		NetworkDevice _Device;
		string _Ip;

		public override string DialogTitle
		{
			get { return "Configure Remote NDI Source"; }
		}

		public List<NetworkDevice> NetworkDevices
		{
			get { 
				// A new list is built on every read. Distinct drops the second 0 that NONE adds,
				// which leaves nine entries, so position n holds the kind whose value is n.
				var list = new List<NetworkDevice>();
				var values = Enum.GetValues(typeof(NetworkDeviceType)).Cast<NetworkDeviceType>();
				values = values.Distinct();
				foreach (var value in values)
				{
					list.Add(new NetworkDevice(value));
				}
				return list;
			}
		}

		public bool IsValid {
			get {
				return _IsValid;
			}
			set {
				if (value == _IsValid) { return; }
				_IsValid = value;
				NotifyPropertyChanged("IsValid");
			}
		}

		public string DeviceName {
			get {
				if (!HasDeviceNameAndChannel)
				{
					return string.Empty;
				}

				if (!string.IsNullOrEmpty(_DeviceName))
				{
					return _DeviceName;
				}
				// With no stored name, the kind's display name is used instead; for example, a
				// Lumens kind reads as "Lumens Camera".
				return _Device.ToString();
			}
			set {
				if (value == _DeviceName) { return; }
				_DeviceName = value;
				NotifyPropertyChanged("DeviceName");
			}
		}

		public string DeviceChannel {
			get {
				if (!HasDeviceNameAndChannel)
				{
					return string.Empty;
				}

				if (!string.IsNullOrEmpty(_DeviceChannel)) { return _DeviceChannel; }
				return "Chan 1";
			}
			set {
				// Null or empty input is ignored, so once a channel is stored, this setter cannot
				// clear it back to the "Chan 1" default.
				if (value == _DeviceChannel || string.IsNullOrEmpty(value)) { return; }
				_DeviceChannel = value;
			}
		}

		public int DeviceIndex
		{
			get { return _DeviceIndex; }
			set
			{
				if (value == _DeviceIndex) { return; }
				_DeviceIndex = value;
				_Device = new NetworkDevice((NetworkDeviceType)value);
				NotifyPropertyChanged("Device");
				NotifyPropertyChanged("DeviceName");
				NotifyPropertyChanged("DeviceChannel");
				NotifyPropertyChanged("HasDeviceNameAndChannel");
			}
		}

		public NetworkDevice Device {
			get {
				if (_Device != null) { return _Device; }
				return new NetworkDevice((NetworkDeviceType)_DeviceIndex);
			}
			set {
				if (value == _Device) { return; }
				_Device = value;
				_DeviceIndex = (int)_Device.DeviceType;
				NotifyPropertyChanged("Device");
				NotifyPropertyChanged("DeviceName");
				NotifyPropertyChanged("DeviceChannel");
				NotifyPropertyChanged("HasDeviceNameAndChannel");
			}
		}

		public bool HasDeviceNameAndChannel {
			get {
				return Device.DeviceType != NetworkDeviceType.NDISource;
			}
		}

		public string Ip {
			get {
				return _Ip;
			}
			set {
				if (value == _Ip) { return; }
				var urlParse = value.Split (new string[] { "://" }, StringSplitOptions.None);
				if (urlParse.Length == 2)
				{
					_Ip = urlParse [1];
				}
				else
				{
					_Ip = value;
				}
			}
		}

		public string DeviceIp
		{
			get
			{
				if (Device.DeviceType != NetworkDeviceType.NDISource)
				{
					return Device.IpSchema + "://" + _Ip;
				}
				else
				{
					return _Ip;
				}

			}
		}

		string IDataErrorInfo.Error
		{
			get { return null; }
		}

		string IDataErrorInfo.this[string columnName]
		{
			get
			{
				if (columnName == "Ip")
				{
					if (!Regex.IsMatch((Ip ?? "").ToLower().Replace("https://", "").Replace("http://", ""), 
						@"^[a-z0-9-.]+[.][a-z0-9-.]+$"))
					{
						IsValid = false;
						return "IP or Domains only. Ex: 192.0.2.0 or example.com";
					} else {
						IsValid = true;
					}
				}

				return null;
			}
		}

		public NetworkModel() { }

		public NetworkModel(string ipAddress, string deviceName, string deviceChannel, NetworkDeviceType deviceType)
		{
			// Ip goes through its setter so any scheme is stripped, while the other fields are
			// written directly and raise no events.
			Ip = ipAddress;
			_DeviceName = deviceName;
			_DeviceChannel = deviceChannel;
			_Device = new NetworkDevice(deviceType);
			_DeviceIndex = (int)_Device.DeviceType;
		}

		public NetworkModel (string ipAddress, string deviceName, string deviceChannel, NetworkDevice device) {
			Ip = ipAddress;
			_DeviceName = deviceName;
			_DeviceChannel = deviceChannel;
			_Device = device;
			_DeviceIndex = (int)_Device.DeviceType;
		}

		public override object Clone()
		{
			// DeviceChannel is read through its getter, so an unset channel is copied as "Chan 1",
			// or as empty for NDISource; the copy shares the same Device instance.
			return new NetworkModel(Ip, _DeviceName, DeviceChannel, Device);
		}
	}
}
