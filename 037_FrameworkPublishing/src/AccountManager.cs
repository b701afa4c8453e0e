/*
 * Keeps a process-wide static list of publishing accounts. It loads the list from XML, writes it
 * back, and filters it by media type against the sites that SiteManager reports. Load replaces the
 * list from an "accounts" element and fills each account's SiteName from SiteManager, and
 * Serialize writes the entries back under "Accounts". The Accounts getter, Clear, Load and
 * Serialize take one static SyncObject. A separate Guid list records identifiers through TryAddID
 * and RemoveUID, and GenerateUniqueID avoids those values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using Framework.Publishing.Descriptors;
using System.Windows;
namespace Framework.Publishing
{
    public sealed class AccountManager : BaseNotifier
    {
        #region Member Declaration
        /// <summary>
        /// Static lock taken by the Accounts getter, Clear, Load and Serialize.
        /// </summary>
        private static object SyncObject = new object();
        /// <summary>
        /// Filled only by TryAddID. GenerateUniqueID reads it but never adds to it, so a generated
        /// ID is not reserved until it is passed to TryAddID.
        /// </summary>
        private static List<Guid> UniqueIdentifiers = new List<Guid>();
        #endregion

        #region Member Properties
        private static ObservableCollection<Account> _Accounts = new ObservableCollection<Account>();
        public static ObservableCollection<Account> Accounts
        {
            get
            {
                // The lock covers only reading the reference, and callers get the live collection,
                // so enumerating or changing it afterwards happens outside the lock.
                ObservableCollection<Account> result = null;
                lock (SyncObject)
                {
                    result = _Accounts;
                }
                return result;
            }
        }
        #endregion

        #region Member Getters and Setters
        #endregion

        #region Event Declarations
        #endregion

        #region Constructors and Destructors
        #endregion

        #region Member Events and Handlers
        #endregion

        #region Member Methods
        public static void Clear()
        {
            lock (SyncObject)
            {
                // Goes through the Accounts getter, which takes SyncObject again; C# locks are
                // reentrant on the same thread, so this does not block.
                Accounts.Clear();
            }
        }

        public static Account Find(Guid id)
        {
            // Linear search that returns null when no account has the ID.
            return Accounts.Where(item => id == item.ID).FirstOrDefault();
        }

        public static Guid GenerateUniqueID()
        {
            // Retries until the Guid is not in UniqueIdentifiers. The result is returned without
            // being recorded.
            Guid id = Guid.NewGuid();
            while (UniqueIdentifiers.Contains(id))
            {
                id = Guid.NewGuid();
            }
            return id;
        }

        public static void RemoveUID(Guid value)
        {
            UniqueIdentifiers.Remove(value);
        }

        public static void TryAddID(ref Guid value)
        {
            // Duplicates are skipped, so each Guid appears at most once. The ref parameter is
            // never reassigned.
            if (!UniqueIdentifiers.Contains(value))
                UniqueIdentifiers.Add(value);
        }

        public static void Load(XElement element)
        {
            // The name is lowercased before comparing, so the "Accounts" root written by Serialize
            // is accepted. A null or differently named element leaves the current list untouched.
            if (element == null || element.Name.LocalName.ToLower() != "accounts")
                return;

            // Runs only after the name check passes, so an "accounts" element with no "user"
            // children empties the list.
            Clear();

            IEnumerable<XElement> nodeElements = element.Elements("user");
            if (nodeElements != null && nodeElements.Count() > 0)
            {
                foreach (XElement nodeElement in nodeElements)
                {
                    Account account = null;
                    // Entries that Account.TryLoad rejects are skipped without notice.
                    if (Account.TryLoad(nodeElement, out account))
                        lock (SyncObject)
                        {
                            // SiteName is taken from SiteManager at load time. If no site matches
                            // SiteID, the account keeps whatever name TryLoad gave it.
                            Site site = SiteManager.Find(account.SiteID);
                            if (site != null)
                                account.SiteName = site.Name;
                            _Accounts.Add(account);
                        }
                }
            }
        }

        public static XElement Serialize()
        {
            XElement result = new XElement("Accounts");
            lock (SyncObject)
            {
                foreach (Account account in _Accounts)
                {
                    result.Add(account.Serialize());
                }
            }
            return result;
        }

        public static event EventHandler AccountsPropertyChanged;
        public static void TriggerAccountsPropertyChanged()
        {
            if (AccountsPropertyChanged != null)
            {
                // The sender is null because the event is static and has no instance to pass.
                AccountsPropertyChanged(null, EventArgs.Empty);
            }
        }

        public static string Serialize(SaveOptions options)
        {
            return Serialize().ToString(options);
        }

        public static List<Account> GetClipAccounts()
        {
            // Keeps accounts whose MediaType is Both or Clips and whose SiteID matches an
            // Identifier among the clip sites. For example, a Stills account is skipped even if
            // its site is a clip site.
            List<Site> activeSites = SiteManager.GetClipSites();

            // The loop runs over a copied list, not the live collection.
            List<Account> currentAccounts = new List<Account>(Accounts);
            List<Account> result = new List<Account>();
            foreach (Account account in currentAccounts)
            {
                if (account.MediaType == MediaType.Both || account.MediaType == MediaType.Clips)
                {
                    Site site = activeSites.Where(siteQuery => siteQuery.Identifier == account.SiteID).FirstOrDefault();
                    // The Contains check keeps a repeated reference to the same account from being
                    // added twice. Order follows Accounts.
                    if (site != null && !result.Contains(account))
                        result.Add(account);
                }
            }
            return result;
        }

        public static List<Account> GetStillAccounts()
        {
            // Mirrors GetClipAccounts, but filters on Stills or Both against
            // SiteManager.GetStillsSites.
            List<Site> activeSites = SiteManager.GetStillsSites();

            List<Account> currentAccounts = new List<Account>(Accounts);
            List<Account> result = new List<Account>();
            foreach (Account account in currentAccounts)
            {
                if (account.MediaType == MediaType.Both || account.MediaType == MediaType.Stills)
                {
                    Site site = activeSites.Where(siteQuery => siteQuery.Identifier == account.SiteID).FirstOrDefault();
                    if (site != null && !result.Contains(account))
                        result.Add(account);
                }
            }
            return result;
        }
        #endregion

        #region Member Private Methods
        #endregion

    }
}
