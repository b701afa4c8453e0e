/*
 * Keeps a shared, lazily built collection of transcoding presets in step with the account list.
 * The first read of ConfigurationCollection either runs Initialize or waits for one already in
 * progress; Initialize serializes on a lock and signals a reset event when it is done.
 * UpdateCollection adds a preset for each qualifying export account not yet present, removes
 * presets whose account is gone, and resubscribes to account changes so that each later change
 * triggers another sync. Only non-FTP export accounts that have an encoding whose options do not
 * start with the marker prefix qualify.
 */
using Components.UI.Services.Extensions;
using Components.UI.Switcher;
using Framework.Debug;
using Framework.Publishing;
using Framework.Publishing.Descriptors;
using System;
using System.Collections.Concurrent;
using System.Threading;
using Components.UI.Controls;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace Components.UI.Record.Transcoding
{
    public static class TranscodingServices
    {
        static Boolean IsInitialized = false;
        static Boolean IsInitializing = false;
        /// <summary>
        /// Starts signaled so the first Initialize passes its wait; it is reset during
        /// initialization and set again afterwards.
        /// </summary>
        static ManualResetEventSlim InitializedResetEvent = new ManualResetEventSlim(true);
        static readonly object InitLock = new object();
        static ObservableCollection<PresetConfiguration> m_ConfigurationCollection = new ObservableCollection<PresetConfiguration>();

        public static ObservableCollection<PresetConfiguration> ConfigurationCollection 
        {
            get
            {
                if (!IsInitialized)
                {
                    // Another thread is initializing, so this read blocks until the event is set
                    // instead of returning a half-filled collection.
                    if (IsInitializing)
                        TranscodingServices.InitializedResetEvent.Wait();
                    else
                        TranscodingServices.Initialize();
                }

                return m_ConfigurationCollection;
            }
        }

        public static void Initialize()
        {
            lock (TranscodingServices.InitLock)
            {
                // After the wait, the flags are checked again under the lock, so a caller that
                // queued behind a finished initialization returns without rebuilding.
                TranscodingServices.InitializedResetEvent.Wait();
                if (TranscodingServices.IsInitialized || TranscodingServices.IsInitializing)
                    return;
                TranscodingServices.InitializedResetEvent.Reset();
                TranscodingServices.IsInitializing = true;

                TranscodingServices.UpdateCollection();

                TranscodingServices.IsInitialized = true;
                TranscodingServices.IsInitializing = false;
                TranscodingServices.InitializedResetEvent.Set();
            }
        }

        private static void UpdateCollection()
        {
            // Removing the handler before adding it back keeps a single subscription, however
            // often this runs.
            AccountManager.Accounts.CollectionChanged -= TranscodingServices.OnAccountCollectionChanged;
            if (m_ConfigurationCollection == null)
                m_ConfigurationCollection = new ObservableCollection<PresetConfiguration>();

            var itemsToAdd = new List<PresetConfiguration>();
            var itemsToRemove = new List<PresetConfiguration>();
            var accounts = TranscodingServices.GetExportAccounts().ToList();

            foreach (var account in accounts)
            {
                // Matches by ID only, so an existing preset is not updated when its account's
                // name, options or location change.
                var item = m_ConfigurationCollection.Where(a => a.ID == account.ID).FirstOrDefault();

                if (item == null)
                {
                    PresetConfiguration presetConfiguration = new PresetConfiguration()
                    {

                        ID = account.ID,
                        Name = account.PresetName,
                        CommandLine = account.SelectedEncoding.Options,
                        ExportLocation = account.RemoteMediaLocation
                    };

                    itemsToAdd.Add(presetConfiguration);
                }
            }

            foreach (var item in m_ConfigurationCollection)
            {
                var account = accounts.Where(a => a.ID == item.ID).FirstOrDefault();

                if (account == null)
                    itemsToRemove.Add(item);
            }


            // Changes are gathered first and applied after both loops, because changing the
            // collection while enumerating it would throw.
            foreach (var config in itemsToAdd)
                m_ConfigurationCollection.Add(config);

            foreach (var config in itemsToRemove)
                m_ConfigurationCollection.Remove(config);

            AccountManager.Accounts.CollectionChanged += TranscodingServices.OnAccountCollectionChanged;

            // If the accounts changed during the pass and the counts differ, it syncs again; for
            // example, 3 qualifying accounts but 2 presets triggers another pass.
            if(TranscodingServices.GetExportAccounts().Count() != m_ConfigurationCollection.Count)
                TranscodingServices.UpdateCollection();
        }

        static void OnAccountCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            TranscodingServices.UpdateCollection();
        }

        static IEnumerable<Account> GetExportAccounts()
        {
            var accounts = new List<Account>();

            foreach (var account in AccountManager.Accounts)
            {
                // Accounts whose encoding options start with the marker prefix are excluded; the
                // prefix test is case-sensitive.
                if (account.Site.IsExportPlugin && !account.Site.IsFTPPlugin && account.SelectedEncoding != null && !account.SelectedEncoding.Options.StartsWith("###NEWTEKFILECOPY###"))
                    accounts.Add(account);
            }

            return accounts;
        }
    }
}
