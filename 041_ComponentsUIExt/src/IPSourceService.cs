/*
 * Keeps one IP source notifier per save name and offers them as a service. A static constructor
 * creates the shared instance and registers it with ServiceResolver as ISourceService, so the
 * first use of this type makes it available to resolver lookups.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Framework.UI.Video.RemoteSource;
using Components.UI.Services.Interfaces.Services;


namespace Components.UI.Ext
{
	/// <summary>
	///     Service that provides IP source notifiers in a centralized fashion
	/// </summary>
	public class IPSourceService : ISourceService, INotifyPropertyChanged
	{
		#region Members

		protected Dictionary<string, IPSourceNotifier> _notifierDict = new Dictionary<string, IPSourceNotifier>();
		/// <summary>
		/// Created once per service instance and handed to every notifier that instance creates.
		/// </summary>
		private readonly IdentifySources m_identify_sources;
        private static object _syncSingleton;

        static IPSourceService()
        {
            _syncSingleton = new Object();
            if (Singleton == null)
            {
                lock (_syncSingleton)
                {
                    if (Singleton == null)
                    {
                        Singleton = new IPSourceService();
                        ServiceResolver.Register<ISourceService>(Singleton);
                    }
                }
            }
        }

        public static IPSourceService Singleton { get; private set; }

		#endregion

		public IPSourceService()
		{
			m_identify_sources = new IdentifySources("RemoteSource.identify_sources");
		}

		/// <summary>
		///     Returns the IP source notifiers.
		/// </summary>
		public IEnumerable<ISourceNotifier> IpNotifiers
		{
			get {return _notifierDict.Values; }
		}


		/// <summary>
		/// Keys are lower-cased, so "Cam1" and "CAM1" get the same notifier. The first request for
		/// a key creates the notifier and stores it. A null saveName throws at ToLower.
		/// </summary>
		public ISourceNotifier GetNotifierForExternalInputViewModel(string saveName)
		{
			IPSourceNotifier notifier = null;
			_notifierDict.TryGetValue(saveName.ToLower(), out notifier);
			if (notifier == null)
			{
				notifier = new IPSourceNotifier(m_identify_sources);
				_notifierDict[saveName.ToLower()] = notifier;
			}

			return notifier;
		}


		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string prop)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(prop));
			}
		}
		#endregion
	}
}
