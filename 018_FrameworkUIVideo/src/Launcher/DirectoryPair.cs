/*
 * View model pairing a tag with a list of paths; the list binds as PathsList, and its setter
 * notifies only when a different list instance is assigned, not when items change.
 */
using System.Collections.Generic;
using Framework.UI;

namespace Framework.UI.Video.Launcher
{
	public class DirectoryPair : ViewModel
	{
	    public DirectoryPair(RootViewModel owner, ViewModel parent) : base(owner, parent) { }
		private string _Tag;
		[VmBinding]
		public string Tag
		{
			get { return _Tag; }
			set
			{
				if (value == _Tag) return;
				_Tag = value;
				NotifyPropertyChanged("Tag");
			}
		}
		private List<string> _Paths;
		[VmBinding("PathsList")]
		public List<string> Paths
		{
			get { return _Paths; }
			set
			{
				if (value == _Paths) return;
				_Paths = value;
				NotifyPropertyChanged("Paths");
			}
		}
	}

}
