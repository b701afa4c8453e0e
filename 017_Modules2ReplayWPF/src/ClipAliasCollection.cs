using System;
using System.Collections.ObjectModel;

namespace	Modules2	.Replay	.WPF
{
	/// <summary>
	/// Collection of strings for clips aliases. Is observable.
	/// </summary>
	[Serializable]
	class ClipAliasCollection : ObservableCollection<string>
	{
		/// <summary>
		/// Setting a string equal to the current one returns early and raises no change
		/// notification.
		/// </summary>
		protected override void SetItem(int index, string item)
		{
			if (index < this.Count && 
				(item == this.Items[index]) )
			{
				return;
			}
			base.SetItem(index, item);

		}
	}
}
