/*
 * Fills a bar with the favorite ("starred") macros by mirroring ConfigurationManager.Favorites
 * into DataCollection, showing a read-only placeholder controller when there are none.
 * OnInitialized does the first fill, and each later Favorites change clears DataCollection and
 * rebuilds it sorted by Name on the UI thread. Playing and recording notifications from
 * ConfigurationManager update IsPlaying and the recording flag, and raise a change notification
 * for the derived CanStopAll. The Stop All button sends a "stopall" configuration XML message.
 */
using FrameWork.Communication3.CLR;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using static System.Extensions;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace Components.UI.Macros
{
	/// <summary>
	/// Interaction logic for MacroBar.xaml
	/// </summary>
	public partial class MacroBar : UserControl, INotifyPropertyChanged
	{
		/// <summary>
		/// Built on the first Favorites change and reused after that, so each later change only
		/// dispatches this same delegate.
		/// </summary>
		private Action CollectionModifierAction;

		private bool _IsRecording;
		/// <summary>
		/// Read-only placeholder that stands in DataCollection whenever Favorites is empty.
		/// </summary>
		private MacroController _EmptyData;

		public static readonly DependencyProperty IsPlayingProperty =
		   DependencyProperty.Register("IsPlaying", typeof(bool),
		   typeof(MacroBar), new PropertyMetadata(false));
		
		public bool IsPlaying
		{
			get { return (bool)GetValue(IsPlayingProperty); }
			set
			{
				// A dependency property may only be set on its owning thread, so the write goes
				// through InvokeIfNecessary.
				Framework.UI.NetUtilities.InvokeIfNecessary(new Action(() =>
				{
					SetValue(IsPlayingProperty, value);
				}));
			}
		}

		public bool CanStopAll
		{
			get
			{
				// Derived from recording and playing state; the setter ignores its value, and
				// changes are announced by the two state handlers.
				return (_IsRecording || IsPlaying);
			}
			set { }
		}

		private System.Collections.ObjectModel.ObservableCollection<MacroController> _DataCollection;
		public System.Collections.ObjectModel.ObservableCollection<MacroController> DataCollection
		{
			get { return _DataCollection; }
			private set
			{
				var oldValue = DataCollection;
				_DataCollection = value;

				// Notifies only when the reference actually changes.
				if (oldValue != DataCollection)
					NotifyPropertyChanged("DataCollection");
			}
		}

		private event PropertyChangedEventHandler PropertyChanged;

		event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
		{
			add { PropertyChanged += value; }
			remove { PropertyChanged -= value; }
		}

		public MacroBar()
		{
			// Skipping setup in the designer keeps ConfigurationManager from being touched there.
			if (!DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow))
			{
				DataCollection = new System.Collections.ObjectModel.ObservableCollection<MacroController>();
				ConfigurationManager.Favorites.CollectionChanged += OnFavoritesCollectionChanged;
				
				if (!DesignerProperties.GetIsInDesignMode(this))
				{
					this.Initialized += OnInitialized;
				}
			}

			InitializeComponent();
		}

		private void OnInitialized(object sender, EventArgs e)
		{
			this.Initialized -= OnInitialized;

			ConfigurationManager.IsPlayingChanged += OnIsPlayingChanged;
			ConfigurationManager.IsRecordingChanged += OnIsRecordingChanged;

			if (_EmptyData == null)
			{
				_EmptyData = new MacroController()
				{
					Name = "(" + Framework.UI.Localization.LocalizedString.GetStringResource("NoStarredMacros") + ")",
					IsReadOnly = true,
				};
			}

			// The initial fill is either the placeholder alone or the favorites in their current
			// collection order.
			if (ConfigurationManager.Favorites.Count == 0)
			{
				DataCollection.Add(_EmptyData);
			}
			else
			{
				foreach (var item in ConfigurationManager.Favorites)
					DataCollection.Add(item);
			}

			StopAll_Button.Click += OnStopAllButtonClicked;
		}

		private void OnIsRecordingChanged(object sender, EventArgs e)
		{
			_IsRecording = ConfigurationManager.IsRecording;
			NotifyPropertyChanged("CanStopAll");
		}

		private void OnIsPlayingChanged(object sender, EventArgs e)
		{
			IsPlaying = ConfigurationManager.IsPlaying;
			NotifyPropertyChanged("CanStopAll");
		}

		private void OnStopAllButtonClicked(object sender, RoutedEventArgs e)
		{
			// Sends <configuration cmd="stopall" /> to the "Macros|input:listener" target with 500
			// as the second argument; the Xml object is disposed when the send returns.
			using (var xml = new Xml(new XElement("configuration",
				new XAttribute("cmd", "stopall")).ToString()))
			{
				xml.Send(@"Macros|input:listener", 500);
			}
		}

		private void OnFavoritesCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (CollectionModifierAction == null)
			{
				CollectionModifierAction = new Action(() =>
				{
					if (_EmptyData == null)
					{
						_EmptyData = new MacroController()
						{
							Name = "(No Starred Macros)",
							IsReadOnly = true,
						};
					}

					// The list is rebuilt from scratch on each change, so it always holds either
					// the favorites ordered by Name or only the placeholder.
					DataCollection.Clear();

					if (ConfigurationManager.Favorites.Count > 0)
					{
						var favorites = ConfigurationManager.Favorites.OrderBy(item => item.Name);

						if (DataCollection.Contains(_EmptyData))
							DataCollection.Remove(_EmptyData);

						DataCollection.AddRange(favorites);
					}
					else
					{
						if (!DataCollection.Contains(_EmptyData))
							DataCollection.Add(_EmptyData);
					}
				});
			}

			// This collection changed because the MacroController.IsFavorite was set from a non-UI thread
			// We can't minipulate the DataCollection on the wrong thread, so post a Delegate to the Dispatcher

			if (this.Dispatcher.CheckAccess())
			{
				// Runs inline when already on the UI thread, and otherwise is queued on the
				// Dispatcher.
				CollectionModifierAction();
			}
			else
			{
				this.Dispatcher.BeginInvoke(CollectionModifierAction);
			}


		}

		private void NotifyPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
