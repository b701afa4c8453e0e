/*
 * Three EventArgs types, each carrying one new value (a bool, a PluginChannel or a
 * SelectableItem), which the constructor sets and which stays writable through NewValue.
 */
using Components.UI.RemoteStreaming.Items;
using System;

namespace Components.UI.RemoteStreaming.ViewModels
{
    public class BoolSelectionChangedEventArgs : EventArgs
	{
		#region Properties
		/// <summary>
		/// Plain backing field; the public setter lets handlers replace the value after
		/// construction.
		/// </summary>
		private bool _newValue;
		public bool NewValue
		{
			get { return _newValue; }
			set { _newValue = value; }
		}
		#endregion
		#region Constructor
		public BoolSelectionChangedEventArgs(bool newValue)
		{
			NewValue = newValue;
		}
		#endregion
	}
    public class ChannelSelectionChangedEventArgs : EventArgs
	{
		#region Properties
		private PluginChannel _newValue;
		public PluginChannel NewValue
		{
			get { return _newValue; }
			set { _newValue = value; }
		}
		#endregion
		#region Constructor
		public ChannelSelectionChangedEventArgs(PluginChannel newValue)
		{
			NewValue = newValue;
		}
		#endregion
	}
    public class SelectableItemChangedEventArgs : EventArgs
	{
		#region Properties
		private SelectableItem _newValue;
		public SelectableItem NewValue
		{
			get { return _newValue; }
			set { _newValue = value; }
		}
		#endregion
		#region Constructor
		public SelectableItemChangedEventArgs(SelectableItem newValue)
		{
			NewValue = newValue;
		}
		#endregion
	}
}
