/*
 * Holds one recorded macro command: a key, a cleaned value, an enabled flag, optional absolute or
 * relative timing and a list of key/value arguments. Each backing field is read and written under
 * SyncObject, and setters raise change notifications outside the lock. The entry serializes three
 * ways: as a shortcut XML string, as a command XElement with timing attributes, and as a JSON
 * object whose delay is measured from a previous time code. Create parses the shortcut string
 * shape back into an entry.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Xml.Linq;

namespace Components.UI.Macros
{
    public sealed class ShortcutEntry : BaseNotifier
    {
        public const uint MAX_DELAY = 500U;

        private double _TimeCode;
        private DateTime _AbsDateTime = DateTime.MinValue;
        private TimeSpan _RelativeTimeSpan = new TimeSpan(0L);
        private bool _IsEnabled;
        private string _Key;
        private string _Value;

        public double TimeCode
        {
            get
            {
                double result = 0.0;
                lock (SyncObject)
                {
                    result = _TimeCode;
                }
                return result;
            }
            set
            {
                // Every setter follows one pattern: the old value is read through the getter, the
                // new one is stored under the lock, and the event fires only when the re-read
                // value differs or ForceNotification is set.
                double time = TimeCode;
                lock (SyncObject)
                {
                    _TimeCode = value;
                }
                if (ForceNotification || TimeCode != time)
                    NotifyPropertyChanged("TimeCode");
            }
        }
        public bool IsAbsTime { get; set; }
        public DateTime AbsDateTime
        {
            get
            {
                DateTime result = DateTime.MinValue;
                lock (SyncObject)
                {
                    result = _AbsDateTime;
                }
                return result;
            }
            set
            {
                DateTime currDateTime = AbsDateTime;
                lock (SyncObject)
                {
                    _AbsDateTime = value;
                }
                if (ForceNotification || AbsDateTime != currDateTime)
                    NotifyPropertyChanged("AbsDateTime");
            }
        }
        public bool IsRelativeTimeSpan { get; set; }
        public TimeSpan RelativeTimeSpan
        {
            get
            {
                TimeSpan result = new TimeSpan(0);
                lock (SyncObject)
                {
                    result = _RelativeTimeSpan;
                }
                return result;
            }
            set
            {
                TimeSpan currTimeSpan = RelativeTimeSpan;
                lock (SyncObject)
                {
                    _RelativeTimeSpan = value;
                }
                if (ForceNotification || RelativeTimeSpan != currTimeSpan)
                    NotifyPropertyChanged("RelativeTimeSpan");
            }
        }
        public string Key
        {
            get
            {
                string result = string.Empty;
                lock (SyncObject)
                {
                    result = _Key;
                }
                return result;
            }
            set
            {
                string key = Key;
                lock (SyncObject)
                {
                    _Key = value;
                }
                // IsInterupt is computed from Key, so its notification is raised alongside Key's.
                if (ForceNotification || Key != key)
                {
                    NotifyPropertyChanged("Key");
                    NotifyPropertyChanged("IsInterupt");
                }
            }
        }
        public string Value
        {
            get
            {
                string result = string.Empty;
                lock (SyncObject)
                {
                    result = _Value;
                }
                return result;
            }
            set
            {
                string val = Value;
                lock (SyncObject)
                {
                    // The stored value has control characters stripped, so Value can differ from
                    // what was assigned, and the comparison below uses the stripped text.
                    // PerformValueFixup locks SyncObject again, which C# allows because a lock is
                    // reentrant on the same thread.
                    _Value = PerformValueFixup(value);
                }
                if (ForceNotification || Value != val)
                    NotifyPropertyChanged("Value");
            }
        }
        public bool IsEnabled
        {
            get
            {
                bool result = false;
                lock (SyncObject)
                {
                    result = _IsEnabled;
                }
                return result;
            }
            set
            {
                bool enabled = IsEnabled;
                lock (SyncObject)
                {
                    _IsEnabled = value;
                }
                if (ForceNotification || IsEnabled != enabled)
                    NotifyPropertyChanged("IsEnabled");
            }
        }
        public bool IsInterupt
        {
            get
            {
                // The comparison is exact and case-sensitive, so a key with surrounding spaces,
                // such as " #pause", is not an interrupt.
                return (Key == "#waitforcontinue" || Key == "#pause");
            }
        }
        public ObservableCollection<ShortcutArg> EntryCollection { get; private set; }
        public ShortcutEntry()
        {
            // Assigning through the properties stores an empty Value via PerformValueFixup; no
            // handler can be attached yet, so no event fires.
            TimeCode = 0;
            IsEnabled = true;
            Key = string.Empty;
            Value = string.Empty;
            EntryCollection = new ObservableCollection<ShortcutArg>();
            IsRelativeTimeSpan = false;
            IsAbsTime = false;
        }
        public string GetShortcut(string sender)
        {
            // Key is trimmed for the name attribute, while Value and the argument texts are
            // written as stored; the sender attribute is written but Create never reads it back.
            XElement entryElement = new XElement("shortcut",
                new XAttribute("sender", sender),
                new XAttribute("name", Key.Trim()));

            if (!string.IsNullOrEmpty(Value))
            {
                entryElement.Add(new XAttribute("value", Value));
            }

            // Arguments without a key are skipped; an argument that has a key but no value becomes
            // an entry element with only a key attribute.
            foreach (ShortcutArg entry in this.EntryCollection)
            {
                if (!string.IsNullOrEmpty(entry.Key))
                {
                    XElement argElement = new XElement("entry", new XAttribute("key", entry.Key));
                    if (!string.IsNullOrEmpty(entry.Value))
                    {
                        argElement.Add(new XAttribute("value", entry.Value));
                    }
                    entryElement.Add(argElement);
                }
            }

            return entryElement.ToString(System.Xml.Linq.SaveOptions.None);
        }

        public XElement GetObjectData()
        {
            XElement entryElement = new XElement("command");

            // A TimeCode of zero or below writes no time attribute.
            if (this.TimeCode > 0)
            {
                entryElement.Add(new XAttribute("time", string.Format("{0:0.#0}", this.TimeCode)));
            }

            // Only a disabled entry writes the enabled attribute, as the string false; an enabled
            // entry carries no attribute.
            if (!this.IsEnabled)
            {
                entryElement.Add(new XAttribute("enabled", "false"));
            }

            if (!string.IsNullOrEmpty(this.Key))
            {
                entryElement.Add(new XAttribute("key", this.Key));
            }
            if (!string.IsNullOrEmpty(this.Value))
            {
                entryElement.Add(new XAttribute("value", this.Value));
            }
            // Each timing flag writes both itself and its value, and neither is written while the
            // flag is false, even if the stored DateTime or TimeSpan is non-default.
            if (this.IsAbsTime)
            {
                entryElement.Add(new XAttribute("is_abs_time", this.IsAbsTime));
                entryElement.Add(new XAttribute("abs_time", this.AbsDateTime));
            }

            if (this.IsRelativeTimeSpan)
            {
                entryElement.Add(new XAttribute("is_rel_time", this.IsRelativeTimeSpan));
                entryElement.Add(new XAttribute("rel_time", this.RelativeTimeSpan));
            }

            // Arguments follow the same rule as in GetShortcut.
            foreach (ShortcutArg entry in this.EntryCollection)
            {
                if (!string.IsNullOrEmpty(entry.Key))
                {
                    XElement argElement = new XElement("entry", new XAttribute("key", entry.Key));
                    if (!string.IsNullOrEmpty(entry.Value))
                    {
                        argElement.Add(new XAttribute("value", entry.Value));
                    }
                    entryElement.Add(argElement);
                }
            }

            return entryElement;
        }

        public JObject GetJsonObject(ref double lastTime)
        {
            dynamic json = new JObject();
            json.name = string.IsNullOrEmpty(this.Key) ? "" : this.Key;
            json.value = string.IsNullOrEmpty(this.Value) ? "" : this.Value;
            // The delay is the time since lastTime, clamped so it is never negative: TimeCode 3.25
            // with lastTime 1.0 gives "2.25", while TimeCode 1.0 with lastTime 2.5 gives "0.0".
            double delay = Math.Max(0, (this.TimeCode - lastTime));
            json.delay = string.Format("{0:0.0####}", Math.Round((delay / 1), 5));

            json.fields = new JArray();
            foreach (ShortcutArg entry in this.EntryCollection)
            {
                // Unlike the XML forms, JSON fields need both a key and a value, so an argument
                // that has only a key is left out.
                if (!string.IsNullOrEmpty(entry.Key) && !string.IsNullOrEmpty(entry.Value))
                {
                    json.fields.Add(new JObject(
                            new JProperty("key", entry.Key),
                            new JProperty("value", entry.Value)
                        ));
                }
            }
            return (JObject)json;
        }

        public static ShortcutEntry Create(string shortcut)
        {
            // Null or empty input returns null, as does any exception thrown while parsing, so
            // callers must check for null.
            if (string.IsNullOrEmpty(shortcut))
                return null;

            try
            {
                ShortcutEntry entry = new ShortcutEntry();

                XElement xmlRoot = XElement.Parse(shortcut);
                if (xmlRoot.HasAttribute("name"))
                {
                    entry.Key = xmlRoot.Attribute("name").Value;
                }
                if (xmlRoot.HasAttribute("value"))
                {
                    entry.Value = xmlRoot.Attribute("value").Value;
                }
                // Only text that parses as false disables the entry (Boolean.TryParse ignores
                // case, so "FALSE" counts too); unparsable text leaves it enabled.
                if (xmlRoot.HasAttribute("enabled"))
                {
                    bool isEnabled = true;
                    if (Boolean.TryParse(xmlRoot.Attribute("enabled").Value, out isEnabled))
                    {
                        if (!isEnabled)
                        {
                            entry.IsEnabled = false;
                        }
                    }
                    else
                    {
                        entry.IsEnabled = true;
                    }
                }

                if (xmlRoot.HasElements)
                {
                    // Every child element is read whatever its name, and children with no key
                    // attribute or an empty key are discarded.
                    foreach (var xEntry in xmlRoot.Elements())
                    {
                        ShortcutArg arg = new ShortcutArg();
                        if (xEntry.HasAttribute("key"))
                        {
                            arg.Key = xEntry.Attribute("key").Value;
                        }
                        if (xEntry.HasAttribute("value"))
                        {
                            arg.Value = xEntry.Attribute("value").Value;
                        }
                        if (!string.IsNullOrEmpty(arg.Key))
                        {
                            entry.EntryCollection.Add(arg);
                        }
                    }
                }
                return entry;
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Removes every control character except carriage return and line feed, so "a", tab, "b"
        /// becomes "ab" while line breaks survive; null or empty input returns an empty string.
        /// </summary>
        private string PerformValueFixup(string newValue)
        {
            if (string.IsNullOrEmpty(newValue))
                return string.Empty;

            StringBuilder sb = new StringBuilder(newValue.Length + 1);

            lock (SyncObject)
            {
                foreach (char c in newValue)
                {
                    if (char.IsControl(c) && c != '\r' && c != '\n')
                        continue;

                    sb.Append(c);
                }
            }

            return sb.ToString();
        }
    }
}
