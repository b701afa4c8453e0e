/*
 * Maps code names to display names through a static table filled once with five entries;
 * GetHumanReadable returns the input unchanged when it has no entry, and SetHumanReadable adds or
 * overwrites an entry.
 */
using System;
using System.Collections.Generic;

namespace Components.UI.Shortcuts
{
	public class SurfaceLookupTable
	{
		public static readonly Dictionary<String, String> Table;

		static SurfaceLookupTable()
		{
			Table = new Dictionary<String, String>();

			Table.Add("LC-24", "XD850CS");
			Table.Add("Shatner", "XD850TW");
			Table.Add("CS-8000", "8000CS");
			Table.Add("CS-450", "450CS");
			Table.Add("3p-830", "4800CS");
		}

		public static String GetHumanReadable(String codeName)
		{
			if ( Table.ContainsKey(codeName) )
				return Table[codeName];
			else
				return codeName;
		}

		public static void SetHumanReadable(String codeName, String humanReadable)
		{
			Table[codeName] = humanReadable;
		}
	}
}
