/*
 * Pairs a file path with its last-use time, which the constructor sets from local DateTime.Now.
 */
using System;

namespace Components.UI.Holoset.Models
{
    public class RecentFile
    {
        public RecentFile(string path)
        {
            this.Path = path;
            this.LastUse = DateTime.Now;
        }
        public string Path { get; set; }
        public DateTime LastUse { get; set; }
    }
}
