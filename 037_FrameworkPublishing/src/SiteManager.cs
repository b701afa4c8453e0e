/*
 * Keeps the program-wide list of Site descriptors in a static ObservableCollection guarded by a
 * static lock. Load appends sites parsed from a <sites> element, and Serialize writes them back
 * out under a <Sites> root. The query methods return name-sorted copies filtered by whether a site
 * supports clips or stills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;

namespace Framework.Publishing
{
	public sealed class SiteManager : BaseNotifier
	{
		#region Members
		private static Object SyncObject = new Object();

		private static ObservableCollection<Framework.Publishing.Descriptors.Site> _Sites = new ObservableCollection<Framework.Publishing.Descriptors.Site>();
		public static ObservableCollection<Framework.Publishing.Descriptors.Site> Sites
		{
			get
			{
				ObservableCollection<Framework.Publishing.Descriptors.Site> sites = null;
				lock (SyncObject)
				{
					sites = _Sites;
				}

				return sites;
			}
		}
		#endregion

		#region Constructor
		#endregion

		#region Methods
		public static void Clear()
		{
			lock (SyncObject)
			{
				_Sites.Clear();
			}
		}//eom

		public static Framework.Publishing.Descriptors.Site Find(Guid id)
		{
			// Returns the first site whose Identifier matches, or null when none does.
			return Sites.Where(item => item.Identifier == id).FirstOrDefault();
		}//eom

		public static void Load(XElement element)
		{
			if (element == null)
				return;

			// The name is compared lower-cased, so the "Sites" root written by Serialize is
			// accepted on reload.
			if (element.Name.LocalName.ToLower() != "sites")
				return;

			// Only direct <site> children are read. Children that fail Site.TryLoad are dropped
			// silently.
			IEnumerable<XElement> siteElements = element.Elements("site");
			if (siteElements != null && siteElements.Count() > 0)
			{
				List<Framework.Publishing.Descriptors.Site> tempList = new List<Framework.Publishing.Descriptors.Site>();

				Framework.Publishing.Descriptors.Site site = null;
				foreach (XElement item in siteElements)
				{
					site = null;
					if (Framework.Publishing.Descriptors.Site.TryLoad(item, out site))
					{
						lock (SyncObject)
						{
							tempList.Add(site);
						}
					}
				}

				// Sorted by Name with the default string comparer before adding. Load never clears
				// _Sites, so calling it twice appends the sites again unless Clear is called
				// first.
				tempList = tempList.OrderBy(item => item.Name).ToList();
				foreach (Framework.Publishing.Descriptors.Site item in tempList)
				{
					lock (SyncObject)
					{
						_Sites.Add(item);
					}
				}
			}
		}//eom

		public static XElement Serialize()
		{
			XElement element = new XElement("Sites");

			lock (SyncObject)
			{
				foreach (Framework.Publishing.Descriptors.Site item in _Sites)
				{
					element.Add(item.Serialize());
				}
			}

			return element;
		}//eom

		public static string Serialize(SaveOptions options)
		{
			return Serialize().ToString(options);
		}//eom
		#endregion

		#region Comparison
		public static List<Framework.Publishing.Descriptors.Site> GetClipSites()
		{
			// Sorts a copy, so _Sites keeps its order. The name comparison here ignores case,
			// unlike the ordering in Load.
			List<Framework.Publishing.Descriptors.Site> sites = new List<Framework.Publishing.Descriptors.Site>(Sites);
			sites.Sort((left, right) => (string.Compare(left.Name, right.Name, true)));

			return sites.Where(site => site.Formats.ClipsSupported).ToList();
		}//eom

		public static List<Framework.Publishing.Descriptors.Site> GetStillsSites()
		{
			List<Framework.Publishing.Descriptors.Site> sites = new List<Framework.Publishing.Descriptors.Site>(Sites);
			sites.Sort((left, right) => (string.Compare(left.Name, right.Name, true)));

			return sites.Where(site => site.Formats.StillsSupported).ToList();
		}//eom
		#endregion
	}
}
