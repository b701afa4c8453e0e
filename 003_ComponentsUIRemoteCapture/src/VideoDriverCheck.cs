using System;
using System.Collections.Generic;
using System.Management;
using System.Windows;

namespace Components.UI.RemoteCapture
{
    /// <summary>
    /// Checks the display drivers against two levels, each a driver version (the last two fields
    /// of the Windows driver version joined, "20.19.15.4835" giving 154835) and a driver date
    /// (yyyymmdd): a driver below the recommended level only warns, one below the minimum level
    /// fails. A driver meets a level when its version or its date does.
    /// </summary>
    public class VideoDriverCheck
    {
        private readonly int m_RecommendedVersion;
        private readonly int m_RecommendedDate;
        private readonly int m_MinimumVersion;
        private readonly int m_MinimumDate;

        public VideoDriverCheck(int recommendedVersion, int recommendedDate, int minimumVersion, int minimumDate)
        {
            m_RecommendedVersion = recommendedVersion;
            m_RecommendedDate = recommendedDate;
            m_MinimumVersion = minimumVersion;
            m_MinimumDate = minimumDate;
        }

        /// <summary>
        /// False when a display driver is below the minimum level. With showMessages the user is
        /// told which driver is too old.
        /// </summary>
        public bool CheckDrivers(bool showMessages)
        {
            bool ok = true;
            foreach (var driver in GetDrivers())
            {
                if (!Meets(driver.Item2, driver.Item3, m_MinimumVersion, m_MinimumDate))
                {
                    ok = false;
                    if (showMessages)
                        MessageBox.Show(string.Format("The display driver of {0} ({1}) is too old. Please update it before starting.", driver.Item1, driver.Item4),
                            "Display driver", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else if (showMessages && !Meets(driver.Item2, driver.Item3, m_RecommendedVersion, m_RecommendedDate))
                {
                    MessageBox.Show(string.Format("A newer display driver is recommended for {0} ({1}).", driver.Item1, driver.Item4),
                        "Display driver", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            return ok;
        }

        private static bool Meets(int version, int date, int minVersion, int minDate)
        {
            return version >= minVersion || date >= minDate;
        }

        /// <summary>
        /// "20.19.15.4835" gives 154835; -1 when the version has fewer than two fields.
        /// </summary>
        public static int VersionKey(string driverVersion)
        {
            string[] parts = (driverVersion ?? string.Empty).Split('.');
            int a, b;
            if (parts.Length < 2 || !int.TryParse(parts[parts.Length - 2], out a) || !int.TryParse(parts[parts.Length - 1], out b))
                return -1;
            return int.Parse(a.ToString() + b.ToString("D4"));
        }

        /// <summary>
        /// Name, version key, date (yyyymmdd) and version text of each display adapter; none when
        /// the system can't be asked.
        /// </summary>
        private static IEnumerable<Tuple<string, int, int, string>> GetDrivers()
        {
            var drivers = new List<Tuple<string, int, int, string>>();
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT Name, DriverVersion, DriverDate FROM Win32_VideoController"))
                {
                    foreach (ManagementBaseObject mo in searcher.Get())
                    {
                        string version = mo["DriverVersion"] as string;
                        string date = mo["DriverDate"] as string;
                        int d;
                        if (date == null || date.Length < 8 || !int.TryParse(date.Substring(0, 8), out d))
                            d = -1;
                        drivers.Add(Tuple.Create(mo["Name"] as string, VersionKey(version), d, version));
                    }
                }
            }
            catch (Exception)
            {
            }
            return drivers;
        }
    }
}
