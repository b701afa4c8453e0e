/*
 * View model for the macro bar. It mirrors the playing and recording state of ConfigurationManager
 * and offers a StopAll command that forwards to ConfigurationManager.StopAll. It also keeps
 * FavoritesCollection as a name-sorted copy of ConfigurationManager.Favorites. State lives in
 * named property slots of DynamicBindableObject, and the constructor subscribes to
 * ConfigurationManager's change events so later updates flow in. When there are no favorites, the
 * collection holds a single read-only placeholder instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Xml.Linq;

using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;


using System.Collections.ObjectModel;
using System.Collections.Specialized;

using Components.UI.Controls;

namespace Components.UI.Macros.ViewModels
{
    public sealed class Macrobar : DynamicBindableObject
    {       

        Dispatcher m_Dispatcher = null;
        /// <summary>
        /// Placeholder shown when there are no favorites; the same instance is reused each time the
        /// list becomes empty.
        /// </summary>
        private MacroController m_EmptyData = null;
        /// <summary>
        /// Created on the first favorites change and reused for every later rebuild.
        /// </summary>
        Action m_UpdateFavoritesCollectionDelegate = null;
        /// <summary>
        /// Lock object registered with WPF for FavoritesCollection, so the binding system takes it
        /// when accessing the collection from other threads.
        /// </summary>
        private object collectionSyncContext = new object();

        #region Public Properties - These expose backing data properties to external classes
        public bool CanStopAll 
        { 
            get 
            { 
                return GetPropertyValue<bool>("CanStopAll"); 
            } 
            set 
            { 
                SetPropertyValue("CanStopAll", value); 
            } 
        }

        public bool IsRecording 
        { 
            get 
            { 
                return GetPropertyValue<bool>("IsRecording"); 
            } 
            set 
            { 
                SetPropertyValue("IsRecording", value); 
            } 
        }

        public bool IsPlaying 
        { 
            get 
            { 
                return GetPropertyValue<bool>("IsPlaying"); 
            }
            set 
            { 
                SetPropertyValue("IsPlaying", value); 
            } 
        }

        public ICommand StopAll 
        { 
            get 
            { 
                // The command is stored under the slot name "StopAllCommand", not "StopAll".
                return GetPropertyValue<ICommand>("StopAllCommand"); 
            }
            private set 
            { 
                SetPropertyValue("StopAllCommand", value); 
            } 
        }

        public ObservableCollection<MacroController> FavoritesCollection { get { return GetPropertyValue<ObservableCollection<MacroController>>("FavoritesCollection"); } private set { SetPropertyValue("FavoritesCollection", value); } }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="Macrobar"/> class.
        /// </summary>
        public Macrobar()
        {
          this.CanStopAll = false;
          this.IsRecording = false;
          this.IsPlaying = false;
          this.StopAll = new BindableCommand(() => this.StopAll_Implementation());
          this.FavoritesCollection = new ObservableCollection<MacroController>();          
          BindingOperations.EnableCollectionSynchronization(FavoritesCollection, collectionSyncContext);

          m_EmptyData = new MacroController()
          {
              Name = "(No Starred Macros)",
              IsReadOnly = true
          };

          // Captured here so that favorites rebuilds run on the thread that built this view model.
          m_Dispatcher = Dispatcher.CurrentDispatcher;

          // The first fill keeps ConfigurationManager's order; sorting by name happens only in
          // later rebuilds.
          if (ConfigurationManager.Favorites.Count > 0)
          {
            foreach (MacroController entry in ConfigurationManager.Favorites)
            {
              FavoritesCollection.Add(entry);
            }
          }
          else
          {
            FavoritesCollection.Add(m_EmptyData);
          }


          ConfigurationManager.IsPlayingChanged += OnIsPlayingChanged;
          ConfigurationManager.IsRecordingChanged += OnIsRecordingChanged;
          ConfigurationManager.Favorites.CollectionChanged += OnFavoritesCollectionChanged;

        }

        private void StopAll_Implementation()
        {
            ConfigurationManager.StopAll();
        }

        private void OnIsPlayingChanged(object sender, EventArgs e)
        {
            // Only IsPlaying is refreshed here; CanStopAll then reads IsRecording as it was last
            // set.
            this.IsPlaying = ConfigurationManager.IsPlaying;
            this.CanStopAll = IsRecording || IsPlaying;
        }

        private void OnIsRecordingChanged(object sender, EventArgs e)
        {
            // Invoke runs synchronously, so IsRecording is already updated when CanStopAll is
            // recomputed below.
            base.Dispatcher.Invoke((Action)(() =>
            {
                this.IsRecording = ConfigurationManager.IsRecording;
            }));

            this.CanStopAll = IsRecording || IsPlaying;
        }

        private void OnFavoritesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (m_UpdateFavoritesCollectionDelegate == null)
            {
                m_UpdateFavoritesCollectionDelegate = new Action(() =>
                {
                    // Each rebuild replaces the whole contents: either the favorites sorted by
                    // Name with the default string comparer, or the placeholder alone.
                    FavoritesCollection.Clear();                   

                    if(ConfigurationManager.Favorites.Count > 0 )
                    {
                        // Instead of operating on our actual collections, copy the collection, use linq commands to sort them
                        var sortedFavorites = ConfigurationManager.Favorites.OrderBy((Item) => 
                        {
                            return Item.Name;
                        });

                        FavoritesCollection.Clear();

                        if(FavoritesCollection.Contains(m_EmptyData))
                        {
                            FavoritesCollection.Remove(m_EmptyData);
                        }
                        

                        FavoritesCollection.AddRange(sortedFavorites);                        
                    }
                    else
                    {
                        this.FavoritesCollection.Add(m_EmptyData);
                    }
                });
            }

            // BeginInvoke queues the rebuild without waiting. Several quick changes each queue
            // their own rebuild, and the last one to run decides the contents.
            m_Dispatcher.BeginInvoke(m_UpdateFavoritesCollectionDelegate);
        }

        /// <summary>
        /// Minimal ICommand: CanExecute always reports true, CanExecuteChanged is never raised, and
        /// Execute runs the stored action when one was given.
        /// </summary>
        private class BindableCommand : ICommand
        {
            private Action m_CommandAction = null;
            public BindableCommand(Action action)
            {
                m_CommandAction = action;
            }

            bool ICommand.CanExecute(object parameter)
            {
                return true;
            }

            private event EventHandler m_CanExecuteChanged;
            event EventHandler ICommand.CanExecuteChanged
            {
                add { this.m_CanExecuteChanged += value; }
                remove { this.m_CanExecuteChanged -= value; }
            }


            void ICommand.Execute(object parameter)
            {
                if (m_CommandAction != null)
                {
                    m_CommandAction();
                }
            }
        }
    }
}
