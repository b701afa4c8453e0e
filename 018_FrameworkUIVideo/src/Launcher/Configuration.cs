/*
 * Pairs a root view model for the launcher configuration with a nonblocking state-data reader over
 * the same configuration builder. The view model groups session strings, nested video and audio
 * settings, directory pairs and an exit flag, each notifying only on change. The reader looks up
 * named constants by calling GetData on every access and falls back to null or zero when a name is
 * absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Framework.UI;
using Framework.UI.Update;

namespace Framework.UI.Video.Launcher
{
	public class Configuration : RootViewModel<FrameWork.Data.Launcher.configuration.Builder>
	{
	    public Configuration(string fcName) : base(fcName) { }
		private string _SessionName;
		[VmBinding]
		public string SessionName
		{
			get { return _SessionName; }
			set
			{
				if (value == _SessionName) return;
				_SessionName = value;
				NotifyPropertyChanged("SessionName");
			}
		}
		private string _SessionTag;
		[VmBinding]
		public string SessionTag
		{
			get { return _SessionTag; }
			set
			{
				if (value == _SessionTag) return;
				_SessionTag = value;
				NotifyPropertyChanged("SessionTag");
			}
		}
		private VideoSettings _VideoSettings;
		[VmBinding]
		public VideoSettings VideoSettings
		{
			get { return _VideoSettings; }
			set
			{
				if (value == _VideoSettings) return;
				_VideoSettings = value;
				NotifyPropertyChanged("VideoSettings");
			}
		}
		private AudioSettings _AudioSettings;
		[VmBinding]
		public AudioSettings AudioSettings
		{
			get { return _AudioSettings; }
			set
			{
				if (value == _AudioSettings) return;
				_AudioSettings = value;
				NotifyPropertyChanged("AudioSettings");
			}
		}
		private List<DirectoryPair> _Directories;
		/// <summary>
		/// Bound as DirectoryPairList; the setter compares list references, so changing items
		/// inside the same list raises no notification.
		/// </summary>
		[VmBinding("DirectoryPairList")]
		public List<DirectoryPair> Directories
		{
			get { return _Directories; }
			set
			{
				if (value == _Directories) return;
				_Directories = value;
				NotifyPropertyChanged("Directories");
			}
		}
		private bool _Exit;
		[VmBinding]
		[Fc4Default(Fc4Default.DefaultType. UseCustomDefault, false)]
		public bool Exit
		{
			get { return _Exit; }
			set
			{
				if (value == _Exit) return;
				_Exit = value;
				NotifyPropertyChanged("Exit");
			}
		}
	}

    public class DefinedConstant : FrameWork.Communication4.CLR.StateDataNonblocking<FrameWork.Data.Launcher.configuration.Builder>
    {
        /// <summary>
        /// Without a name, the state data is registered under Launcher.configuration.
        /// </summary>
        public DefinedConstant() : base("Launcher.configuration", FrameWork.Data.Launcher.configuration.CreateBuilder()) { }

        public DefinedConstant(string name) : base(name, FrameWork.Data.Launcher.configuration.CreateBuilder()) { }


        /// <summary>
        /// Linear scan by exact, case-sensitive name; the first match wins when names repeat, and
        /// null is returned when none match.
        /// </summary>
        public string GetConstantValue(string forName)
        {
            for (int i = 0; i < GetData().DefinedConstantList.Count(); i++)
            {
                if (GetData().DefinedConstantList[i].Name == forName)
                {
                    return GetData().DefinedConstantList[i].Value;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns 0 both when the constant is missing or empty and when it does not parse as an
        /// Int32, e.g. "abc" or "99999999999".
        /// </summary>
        public int GetConstantIntValue(string forName)
        {
            string value = GetConstantValue(forName);
            int convertedValue = 0;

            if (!string.IsNullOrEmpty(value))
            {
                Int32.TryParse(value, out convertedValue);
            }

            return convertedValue;
        }
    }
}
