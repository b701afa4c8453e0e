/*
 * Shared base for the camera models. It holds the name, memo and address, raises change
 * notifications for the bound properties, and checks the address through IDataErrorInfo, storing
 * the result in IsValid. Subclasses supply the type label, the stream URL and the registry write.
 * Manufacturer, ClockType and Enabled are virtual defaults that those registry writers read.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using Framework.UI;
using Microsoft.Win32;

namespace PrisaDex.NdiSourceManager
{
    public abstract class IpCameraModel : DialogModel, INotifyPropertyChanged, IDataErrorInfo
    {
        public abstract String CameraType { get; }

        public abstract String Url { get; }

        public abstract void SaveToRegistry(RegistryKey key);

        private String _CameraName;
        public String CameraName 
        { 
            get
            {
                return _CameraName;
            }
            set
            {
                // An equal value returns early, so a no-op assignment raises no PropertyChanged.
                if (value == _CameraName)
                {
                    return;
                }

                _CameraName = value;
                this.NotifyPropertyChanged("CameraName");
            }
        }

        private String _Memo;
        public String Memo 
        { 
            get
            {
                return _Memo;
            }
            set
            {
                if (value == _Memo)
                {
                    return;
                }

                _Memo = value;
                this.NotifyPropertyChanged("Memo");
            }
        }

        /// <summary>
        /// Unlike CameraName and Memo, Ip raises no PropertyChanged of its own.
        /// </summary>
        public String Ip { get; set; }

        public virtual String Manufacturer
        {
            get
            {
                return this.CameraType;
            }
        }

        public virtual Int32 ClockType
        {
            get
            {
                return 1;
            }
        }

        public virtual Boolean Enabled
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Set as a side effect of the validation indexer, so it only reflects the last time the
        /// "Ip" column was queried.
        /// </summary>
        private bool _IsValid;
        public bool IsValid
        {
            get
            {
                return _IsValid;
            }
            set
            {
                if (value == _IsValid)
                {
                    return;
                }

                _IsValid = value;
                this.NotifyPropertyChanged("IsValid");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        String IDataErrorInfo.Error
        {
            get { return null; }
        }

        String IDataErrorInfo.this[string columnName]
        {
            get
            {
                if (columnName == "Ip")
                {
                    if (Regex.IsMatch(this.Ip != null ? this.Ip.ToLower().Replace("https://", "").Replace("http://", "") : "", @"^[a-z0-9-.]+[.][a-z0-9-.]+$") == false)
                    {
                        this.IsValid = false;
                        return "IP or Domains only. Ex: 192.0.2.0 or example.com";
                    }

                    this.IsValid = true;
                }

                return null;
            }
        }

        /// <summary>
        /// Builds the credentials part of an RTSP URL. ("admin", "pw") gives "admin:pw@", ("admin",
        /// "") gives "admin:@", and a null or empty username gives "" whatever the password. Values
        /// are inserted as they are, with no escaping.
        /// </summary>
        public static String formatUsernameAndPassword(String username, String password)
        {
            if (String.IsNullOrEmpty(username)) {
                return "";
            }
            else if (String.IsNullOrEmpty(password))
            {
                return username + ":" + "@";
            }
            else {
                return username + ":" + password + "@";
            }
        }
    }
}
