/*
 * Keeps a fixed table of three buses (preview, program and FX). Each bus pairs an internal name, a
 * localized display name, a switcher row and the name used in switcher XML. One shared instance is
 * created on first use under a static lock. Lookups by row, by internal name or by XML name walk
 * that instance.
 */
using System.Collections.ObjectModel;
using Framework.UI.Localization;

namespace Components.UI.Switcher
{
	public class Bus
	{
		public string DisplayName { get; set; }

		public Rows Row { get; set; }

		public string SwitcherXmlName { get; set; }

		public string InternalName { get; set; }

		public Bus(string internal_name, string display_name, Rows row, string switcher_xml_name)
		{
			DisplayName = display_name;
			Row = row;
			InternalName = internal_name;
			SwitcherXmlName = switcher_xml_name;
		}
	}

	public class BusList : ObservableCollection<Bus>
	{
		/// <summary>
		/// The display names are resolved through LocalizedString when each BusList is constructed.
		/// BUSES is an instance field, so every new BusList gets its own three Bus objects.
		/// </summary>
		public readonly Bus[] BUSES = { new Bus("Preview", LocalizedString.GetStringResource("Preview"), Rows.PREVIEW, "preview"),
										new Bus("Program", LocalizedString.GetStringResource("Program"), Rows.PROGRAM, "output"),
										new Bus("FX", LocalizedString.GetStringResource("FX"), Rows.FX, "effects")				
		};

		public const int NUM_BUSES = 3;

		private static BusList m_BusListSingleton = null;
		private static object m_BusListLock = new object();

		public BusList()
		{
			foreach (Bus bus in BUSES)
			{
				Add(bus);
			}
		}

		/// <summary>
		/// A name that contains "program" or "output", in any case, maps to PROGRAM before the
		/// table is consulted: "MainOutput" gives PROGRAM. Any other name is compared with
		/// InternalName ignoring case, so "fx" gives FX. Because these checks sit inside the loop,
		/// an empty list returns NONE for every name.
		/// </summary>
		public Rows GetRowType(string busName)
		{
			for (int i = 0; i < Count; i++)
			{
				if (busName.ToLower().Contains("program") || busName.ToLower().Contains("output"))
					return Rows.PROGRAM;
				if (busName.ToLower().Equals("bus2") || busName.ToLower().Equals("fx)"))
					return Rows.FX;
				// preview is probably useless.

				lock (m_BusListLock)
				{
					if (this[i].InternalName.ToLower() == (busName.ToLower()))
					{
						return this[i].Row;
					}
				}
			}
			return Rows.NONE;
		}

		/// <summary>
		/// Double-checked locking means only the first caller pays for the lock, and at most one
		/// instance is built even when threads race.
		/// </summary>
		public static BusList GetBusList()
		{
			if (m_BusListSingleton == null)
			{
				lock (m_BusListLock)
				{
					if (m_BusListSingleton == null)
					{
						m_BusListSingleton = new BusList();
					}
				}
			}
			return m_BusListSingleton;
		}

		public static Bus GetBus(Rows row)
		{

			BusList busList = GetBusList();
			lock (m_BusListLock)
			{
				foreach (Bus b in busList)
				{
					if (b.Row == row)
					{
						return b;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Matches on SwitcherXmlName, exactly and case-sensitively: "output" returns the Program
		/// bus, while "Program" returns null.
		/// </summary>
		public static Bus GetBus(string busInternalName)
		{

			BusList busList = GetBusList();
			lock (m_BusListLock)
			{
				foreach (Bus b in busList)
				{
					if (b.SwitcherXmlName == busInternalName)
					{
						return b;
					}
				}
			}
			return null;
		}
	}
}
