/*
 * Holds one render preset read from a "format" XML element: a display name, a file extension, an
 * encoder, an options string with separate NV and QSV option strings, and PAL/NTSC flags. Create
 * builds an instance and calls Load, which copies the attributes that are present and shortens
 * known names through RemappedValues. Serialize writes the non-empty strings back out as a
 * "format" element. Every property reads and writes its backing field under the inherited
 * SyncContext lock and raises a change notification. Comparer orders presets by extension, then by
 * name.
 */
using Framework;
using Framework.Publishing;
using System;
using System.Xml.Linq;
using System.Windows;
using System.Collections;
using System.Collections.Generic;

namespace Framework.Publishing.Descriptors
{
	public sealed class RenderPreset: BaseNotifier
	{
        /// <summary>
        /// Exact, case-sensitive lookup applied to the name attribute in Load; for example "Scale
        /// to 720 Height, 3 Mbps" is stored as "3 Mbps (720p)", and names not listed are kept as
        /// read.
        /// </summary>
        private static Dictionary<String, String> RemappedValues = new Dictionary<string, string>{
        {"Source Format, 1Mbps", "1 Mbps"},
        {"Scale to 480 Height, 1 Mbps", "1 Mbps (480p)"},
        {"Source Format, 3Mbps", "3 Mbps"},
        {"Scale to 720 Height, 3 Mbps", "3 Mbps (720p)"},
        {"Source Format, 5Mbps", "5 Mbps"},
        {"Source Format, 10Mbps", "10 Mbps"},
        {"Source Format, 15Mbps", "15 Mbps"},
        };

        #region Properties

        /// <summary>
        /// Backing fields, each touched only inside lock (SyncContext) by its property.
        /// </summary>
        private string _Name = null;
        private bool _IsPal = false;
        private bool _IsNTSC = false;
        private string _Ext = null;
        private string _Options = null;
        private string _NV_Options = null;
        private string _QSV_Options = null;

        public string Name
        {
            get
            {
                string name = string.Empty;

                lock (SyncContext)
                {
                    name = _Name;
                }

                return name;
            }
            // Reads the old value through the getter before taking the lock, stores the new one
            // under the lock, then notifies outside it; every setter below follows this pattern.
            // Setting an equal value notifies only when ForceNotifications is true.
            set
            {
                string existingValue = this.Name;

                lock (SyncContext)
                {
                    _Name = value;
                }

                if ((ForceNotifications == true) || (this.Name != existingValue))
                {
                    this.NotifyPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Not locked and not notified; only Load sets it, and it stays null until Load gets past
        /// its element checks.
        /// </summary>
        public string Encoding { get; private set; }

        public string DisplayText
        {
            get
            {
                return Name;
            }
        }

        public string Ext
        {
            get
            {
                string ext = string.Empty;

                lock (SyncContext)
                {
                    ext = _Ext;
                }

                return ext;
            }
            set
            {
                string existingValue = this.Ext;

                lock (SyncContext)
                {
                    _Ext = value;
                }

                if ((ForceNotifications == true) || (this.Ext != existingValue))
                {
                    this.NotifyPropertyChanged("Ext");
                }
            }
        }

        public string Options
        {
            get
            {
                string options = string.Empty;

                lock (SyncContext)
                {
                    options = _Options;
                }

                return options;
            }
            set
            {
                string existingValue = this.Options;

                lock (SyncContext)
                {
                    _Options = value;
                }

                if ((ForceNotifications == true) || (this.Options != existingValue))
                {
                    this.NotifyPropertyChanged("Options");
                }
            }
        }

        public string NV_Options
        {
            get
            {
                string nv_options = string.Empty;

                lock (SyncContext)
                {
                    nv_options = _NV_Options;
                }

                return nv_options;
            }
            set
            {
                string existingValue = this.NV_Options;

                lock (SyncContext)
                {
                    _NV_Options = value;
                }

                if ((ForceNotifications == true) || (this.NV_Options != existingValue))
                {
                    this.NotifyPropertyChanged("NV_Options");
                }
            }
        }

        public string QSV_Options
        {
            get
            {
                string qsv_options = string.Empty;

                lock (SyncContext)
                {
                    qsv_options = _QSV_Options;
                }

                return qsv_options;
            }
            set
            {
                string existingValue = this.QSV_Options;

                lock (SyncContext)
                {
                    _QSV_Options = value;
                }

                if ((ForceNotifications == true) || (this.QSV_Options != existingValue))
                {
                    this.NotifyPropertyChanged("QSV_Options");
                }
            }
        }

        public bool IsPAL
        {
            get
            {
                bool pal = false;

                lock (SyncContext)
                {
                    pal = _IsPal;
                }

                return pal;
            }
            // Set only by Load from the format attribute.
            private set
            {
                bool existingValue = this.IsPAL;

                lock (SyncContext)
                {
                    _IsPal = value;
                }

                if ((ForceNotifications == true) || (this.IsPAL != existingValue))
                {
                    this.NotifyPropertyChanged("IsPal");
                }
            }
        }

        public bool IsNTSC
        {
            get
            {
                bool ntsc = false;

                lock (SyncContext)
                {
                    ntsc = _IsNTSC;
                }

                return ntsc;
            }
            private set
            {
                bool existingValue = this.IsNTSC;

                lock (SyncContext)
                {
                    _IsNTSC = value;
                }

                if ((ForceNotifications == true) || (this.IsNTSC != existingValue))
                {
                    this.NotifyPropertyChanged("IsNTSC");
                }
            }
        }

        #endregion

        /// <summary>
        /// Strings start empty rather than null, so Serialize's emptiness checks and Comparer see
        /// "" on a fresh preset; each assignment here notifies, because every field starts as null.
        /// </summary>
        public RenderPreset()
        {
            Ext = string.Empty;
            Name = string.Empty;
            Options = string.Empty;
            NV_Options = string.Empty;
            QSV_Options = string.Empty;
        }

        #region Public/Private Methods

        /// <summary>
        /// Copies only the attributes that are present, so absent ones keep their current values; a
        /// null element, or one whose local name is not "format", leaves the preset unchanged.
        /// </summary>
        public void Load(XElement element)
        {
            if (element == null)
            { return; }

            if (element.Name.LocalName != "format")
            { return; }

            // Only Encoding is reset, so an encoder from an earlier load does not carry over.
            Encoding = string.Empty;

            if (element.HasAttribute("name"))
            {
                Name = element.GetValueFromAttribute<string>("name");
                if (RemappedValues.ContainsKey(Name))
                {
                  Name = RemappedValues[Name];
                }
            }

            if (element.HasAttribute("ext"))
            {
                Ext = element.GetValueFromAttribute<string>("ext");
            }

            // Read before the lowercase "options" below, so when both are present the lowercase
            // value wins; this one does not trigger the ffmpeg default.
            if (element.HasAttribute("Options"))
            {
              Options = element.GetValueFromAttribute<string>("Options");
            }

            if (element.HasAttribute("encoder"))
            {
                Encoding = element.GetValueFromAttribute<string>("encoder");
            }

            // The comparison ignores case, so "PAL" gives IsPAL true and IsNTSC false; any value
            // other than pal or ntsc clears both flags, and an absent attribute leaves them as
            // they were.
            if (element.HasAttribute("format"))
            {
                string pal = element.GetValueFromAttribute<string>("format");

                IsPAL = (string.Compare(pal, "pal", true) == 0);
                IsNTSC = (string.Compare(pal, "ntsc", true) == 0);
            }
            // With no encoder attribute, any of the three lowercase options attributes sets
            // Encoding to "ffmpeg" unless Options equals the marker literal compared here; the
            // marker test checks Options even in the NV and QSV branches.
            if (element.HasAttribute("options"))
            {
                Options = element.GetValueFromAttribute<string>("options");
                if (string.IsNullOrEmpty(Encoding) && Options != "###NEWTEKFILECOPY###")
                {
                    Encoding = "ffmpeg";
                }
            }

            if (element.HasAttribute("nv_options"))
            {
                NV_Options = element.GetValueFromAttribute<string>("nv_options");
                if (string.IsNullOrEmpty(Encoding) && Options != "###NEWTEKFILECOPY###")
                {
                    Encoding = "ffmpeg";
                }
            }

            if (element.HasAttribute("qsv_options"))
            {
                QSV_Options = element.GetValueFromAttribute<string>("qsv_options");
                if (string.IsNullOrEmpty(Encoding) && Options != "###NEWTEKFILECOPY###")
                {
                    Encoding = "ffmpeg";
                }
            }
        }

        /// <summary>
        /// Emits only non-empty strings, writing Name in its remapped form and Options under the
        /// lowercase "options" name; IsPAL and IsNTSC are not written, so loading the result into a
        /// new preset leaves both false.
        /// </summary>
        public XElement Serialize()
        {
            XElement retval = new XElement("format");

            if (!string.IsNullOrEmpty(Name))
            {
                retval.Add(new XAttribute("name", Name));
            }

            if (!string.IsNullOrEmpty(Ext))
            {
                retval.Add(new XAttribute("ext", Ext));
            }

            if (!string.IsNullOrEmpty(Encoding))
            {
                retval.Add(new XAttribute("encoder", Encoding));
            }

            if (!string.IsNullOrEmpty(Options))
            {
                retval.Add(new XAttribute("options", Options));
            }

            if (!string.IsNullOrEmpty(NV_Options))
            {
                retval.Add(new XAttribute("nv_options", NV_Options));
            }

            if (!string.IsNullOrEmpty(QSV_Options))
            {
                retval.Add(new XAttribute("qsv_options", QSV_Options));
            }

            return retval;
        }

        /// <summary>
        /// Returns 0 at once for the same instance, including when both are null. Extension is
        /// compared case-insensitively and decides the order when it differs; otherwise DisplayText
        /// is compared ordinally and clamped to -1, 0 or 1. Example: "mp4" against "MP4" ties, then
        /// "1 Mbps" against "3 Mbps" gives -1. The signature fits a Comparison&lt;RenderPreset&gt;
        /// delegate.
        /// </summary>
        public static int Comparer(RenderPreset left, RenderPreset right)
        {
            if (object.ReferenceEquals(left, right) == true)
            { return 0; }

            int extCompare = string.Compare(left.Ext, right.Ext, true);

            int nameCompare = String.CompareOrdinal(left.DisplayText, right.DisplayText);
            nameCompare = (nameCompare > 0) ? 1 : ((nameCompare < 0) ? -1 : 0);

            return (extCompare != 0) ? extCompare : nameCompare;
        }

        /// <summary>
        /// Always returns a new preset; if Load rejects the element, the preset keeps the
        /// constructor's empty strings and a null Encoding.
        /// </summary>
        public static RenderPreset Create(XElement element)
        {
            RenderPreset retval = new RenderPreset();
            retval.Load(element);
            return retval;
        }

        #endregion
    }
}
