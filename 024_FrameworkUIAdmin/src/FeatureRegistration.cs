/*
 * Keeps the list of licensed add-on features for this machine in one JSON file shared by all
 * users, and drives the dialog that registers a new feature serial. Each top-level key is the
 * unlock value the subscription service returns. Its entry holds a derived unlock code, the
 * serial, an optional display name and an expiry timestamp encoded with the current hardware id.
 * LoadFromJson reads the file into _jsonObject and rebuilds the two public lists. Continue and
 * CheckOnInstalledFeatures query the service, change _jsonObject, then call SaveToJson and
 * LoadFromJson so the file and the bound lists stay in step. PerformEncryption is the base-36
 * cipher that lets the stored expiry be checked without a server answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Diagnostics;
using System.IO;
using System.ComponentModel;
using System.Windows.Controls;
using System.Xml.Linq;
using Framework.UI.Localization;
using Framework.UI.Commands;
using FrameWork.Versions.Base.CLR;
using FrameWork.Win32Utilities.CLR;
using Framework.Debug.CLR;
using Ionic.Zip;
using Components.UI.WindowedControls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace Framework.UI.Admin
{
    public class FeatureRegistration : DialogModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Raised by the EnteredSerial setter and at the end of LoadFromJson; the list properties'
        /// setters raise nothing.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Static, so the renewal warning in CheckOnInstalledFeatures appears at most once per
		/// process, across every instance of this model.
		/// </summary>
		protected static bool _hasWarnedAboutSubscriptions = false;

        private string _EnteredSerial;
        public string EnteredSerial
        {
            get
            {
                return _EnteredSerial;
            }
            set
            {
                // Only a changed value raises PropertyChanged, so assigning the same text again
                // does not notify listeners.
                if (_EnteredSerial != value)
                {
                    _EnteredSerial = value;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("EnteredSerial"));
                }
            }
        }

        /// <summary>
        /// Display names of the entries in the JSON file, without duplicates or empty names;
        /// LoadFromJson clears and rebuilds it in place.
        /// </summary>
        private List<string> _CurrentlyInstalledFeatures = new List<string>();
        /// <summary>
        /// Top-level keys of the JSON file, the value Continue stores as the unlock code returned
        /// by the server; IsFeatureInstalled searches this list.
        /// </summary>
        private List<string> _CurrentlyInstalledFeatureIds = new List<string>();

        protected string _jsonPath;
        /// <summary>
        /// In-memory copy of the whole file; each top-level property is one feature entry with
        /// unlock, serial, persistence and optional display_name fields. It is not null once the
        /// constructor returns, since LoadFromJson falls back to an empty object.
        /// </summary>
        protected JObject _jsonObject;

		/// <summary>
		/// Static, so every instance serializes its reads and writes of the one shared file within
		/// this process.
		/// </summary>
		protected static readonly Object _jsonFileLock = new Object();

        /// <summary>
        /// Prefixes that Continue refuses to register as features; the test is a prefix match, so
        /// any serial beginning with one of these strings is rejected whatever follows.
        /// </summary>
        private readonly string[] ProductSerials = new string[] {
            #region IxteZo Serial Prefixes
            // IxteZo TC1
            "01AF1", "01AFP", "01AFS", "01DFP", "01DFS", "01DFW", "01EFP", "01EFS", "01ZZ1",

            // IxteZo TC1 (PGM Only Designation)
            "02AF1", "02AFP", "02AFS", "02DFP", "02DFS", "02DFW", "02EFP", "02zz1",

            // IxteZo TC1EX
            "08AF1", "08AFP", "08AFS", "08DFP", "08DFS", "08DFW", "08EFP", "08EFS", "08ZZ1", "08LFS", "08LZ1",

            // IxteZo 40 Gen2
            // track #17612 - added {61D11} and {68D11}
            // track #19754 - added {61ZZZ}
            "61A11", "61D11", "61ZZZ",
            "68A11", "68D11",
            // track #18242 - added {68L11 68L12}
            "68L11", "68L12",

            // IxteZo 440
            // track #17612 - added {81DF1}
            "81AF1", "81DF1", "81EF1", "81PPP",

            // IxteZo 460
            // track #17612 - added {88DF1}
            "88AF1", "88DF1", "88EF1", "88PP1",

            // original non-toaster
            "8NN01", "8NU01", "8NU0E", "8NUB1", "8NUUE", "8PN01", "8PU01", "8PU0E", "8PUB1", "8PUUE", "8PLB1", "8PLUE", "9FUF1", "9FUU1", "9MUF1", "9MUU1", "9NUF1", "9MLU1", "9MLU2",
            #endregion

            #region PowerHouse PER
            "NA204", "NA205", "NA206",
            "NA304", "NA305", "NA306",
            "NB104", "NB105", "NB106",

            // track 17309 2021/04/26
            "NA708", "NA709", "NC105",
            #endregion

            #region The Business's PER
            "NA201", "NA202", "NA203", "NA700", "NA712", "NC712",
            "NA301", "NA302", "NA303", "NA713", "NA714", "NC714",

            "NA507", "NA508", "NA509", "NA704", "NA705", "NC705",
            "NA517", "NA518", "NA519", "NA710", "NA711", "NC711",

            "NA104", "NA105", "NA106", "NA706", "NA707", "NC707",

            // track #18237 - added 2020/04/19
            "NC800", "NC80S", "NC801", "NC802", "NC803", "NC804", "NC805", "NC806",

            // track #17309 2021-04-27
            "NA504", "NA505", "NA506", "NA501", "NA502", "NA503", "NA907", "NA908", "NA909", "NA917", "NA918", "NA919",

            "K1AF1", "K8AF1", "K1LF1", "K8LF1", "71UF1", "72UF1", "71LF1", "72LF1", "M1AF1", "M8AF1", "M1LF1", "M8LF1",
            #endregion

            #region TalkingHeads PER
            "NA114", "NA115", "NA116", "NA904", "NA905", "NA906", "NA119", "NA120", "NA121", "NA801", "NA802", "NA803", "NA805", "NA804", "NA117", "VS100", "NA118", "NA998",
            "VS4000",
            #endregion

            #region Marquee PER
            "NA999", "NA994", "NA995", "NA996", "NC1IN", "NA997", "NA9A6", "NC1IO", "NA9A7", "NA9A8", "NA9A9",
            #endregion

            #region Broadcast NDI Tools
            "NIP00", "NIP01", "NTIP1", "NTIP2", "NTIP3", "NTIP4", "NSP01", "MDS1", "NSP02", "PLV01", "HLC100", "PLV02", "LHEFE",
            #endregion

            #region ProRes
            "PND01", "PND02", "PND03", "PND04", "PND05",
            #endregion

            #region Mapping3D
            "FPR00", "FPR01", "FPR02", "FPR03", "FPR04", "FPR05",
            "FPR10", "FPR11", "FPR12", "FPR13", "FPR14", "FPR15",
            "FPR20", "FPR21", "FPR22", "FPR23", "FPR24", "FPR25",
            "FPR30", "FPR31", "FPR32", "FPR33", "FPR34", "FPR35",
            "FPR40", "FPR41", "FPR42", "FPR43", "FPR44", "FPR45",
            "FPR50", "FPR51", "FPR52", "FPR53", "FPR54", "FPR55"
            #endregion
        };

        public FeatureRegistration()
        {
			// Fallback base folder, used when the AllUsersProfile environment variable is missing
			// or empty.
			string programData = @"C:\ProgramData";

            string allUsersFolder = Environment.GetEnvironmentVariable("AllUsersProfile");
            if (string.IsNullOrEmpty(allUsersFolder))
            {
                allUsersFolder = programData;
            }

            // The relative subpath is placed under whichever base folder was chosen, so every user
            // of the machine shares one file.
            _jsonPath = Path.Combine(allUsersFolder, @"ZennoNia\Features\zennonia-features.v1.json");

			// Loading here fills the lists before any binding reads them; Clone depends on this
			// because it builds a fresh instance.
			LoadFromJson();
        }

        public List<string> CurrentlyInstalledFeatures
        {
            get
            {
                return _CurrentlyInstalledFeatures;
            }
            set
            {
                _CurrentlyInstalledFeatures = value;
            }
        }

        public List<string> CurrentlyInstalledFeatureIds
        {
            get
            {
                return _CurrentlyInstalledFeatureIds;
            }
            set
            {
                _CurrentlyInstalledFeatureIds = value;
            }
        }

        /// <summary>
        /// Case-insensitive ordinal match against the entry keys; an empty key list yields false.
        /// </summary>
        public bool IsFeatureInstalled(string featureId)
        {
            return CurrentlyInstalledFeatureIds.Any(
                delegate(string id)
                {
                    return string.Equals(featureId, id, StringComparison.OrdinalIgnoreCase);
                }
            );
        }

        public bool IsThereAtLeastOneFeature
        {
            get
            {
                // Counts display names, not keys, so if no entry has a display_name this is false
                // even when keys exist.
                return _CurrentlyInstalledFeatures.Count > 0;
            }
        }

        public string FeatureListString
        {
            get
            {
                // One name per line with a newline after each, e.g. names A and B give "A\nB\n";
                // no features give an empty string.
                string result = "";

                foreach (string f in CurrentlyInstalledFeatures)
                {
                    result += f;
                    result += "\n";
                }

                return result;
            }
        }

        public void SaveToJson()
        {
            lock (_jsonFileLock)
            {
                // Recreates the folder if it was removed since loading; this call sits outside the
                // try, so its exceptions reach the caller.
                Directory.CreateDirectory(Path.GetDirectoryName(_jsonPath));

                try
                {
                    // Rewrites the whole file from _jsonObject, so entries removed from the object
                    // disappear from disk here.
                    File.WriteAllText(_jsonPath, _jsonObject.ToString());
                }
                catch
                {
                    // A write failure is reported only by this message; _jsonObject keeps the
                    // unsaved changes until the next LoadFromJson replaces them with what is on
                    // disk.
                    OpenMsgBox("Save Failed", "Failed to write feature data to disk, please reenter serial number.");
                }
            }
        }

        public void LoadFromJson()
        {
            lock (_jsonFileLock)
            {
                // Ensures the folder and an empty JSON object exist, so the read below has a file
                // to open on first run.
                Directory.CreateDirectory(Path.GetDirectoryName(_jsonPath));

                if (!File.Exists(_jsonPath))
                    File.WriteAllText(_jsonPath, "{}");
            }

            try
            {
                lock (_jsonFileLock)
                {
                    string jsonString = File.ReadAllText(_jsonPath);
                    // Parse throws on malformed text or a top-level array, which sends control to
                    // the recovery path.
                    _jsonObject = JObject.Parse(jsonString);
                }
            }
            catch
            {
                try
                {
                    lock (_jsonFileLock)
                    {
                        // A file that cannot be parsed is overwritten with an empty object,
                        // discarding every stored feature entry.
                        File.WriteAllText(_jsonPath, "{}");
                        string jsonString = File.ReadAllText(_jsonPath);
                        _jsonObject = JObject.Parse(jsonString);
                    }
                }
                catch
                {
                    // Last fallback keeps _jsonObject non-null even when the file can be neither
                    // written nor read.
                    _jsonObject = new JObject();
                }
            }

            // The lists follow the file: a feature removed from it is no longer installed.
            CurrentlyInstalledFeatures.Clear();
            CurrentlyInstalledFeatureIds.Clear();
            foreach (KeyValuePair<string, JToken> item in _jsonObject)
            {
                // An entry without display_name gives null here; it stays out of the name list but
                // its key is still added.
                string feature = (string)item.Value["display_name"];
                string hardwareId = item.Key;

                if (!String.IsNullOrEmpty(feature) && !CurrentlyInstalledFeatures.Contains(feature))
                {
                    CurrentlyInstalledFeatures.Add(feature);
                }

                if (!String.IsNullOrEmpty(hardwareId) && !CurrentlyInstalledFeatureIds.Contains(hardwareId))
                {
                    CurrentlyInstalledFeatureIds.Add(hardwareId);
                }
            }

            if (PropertyChanged != null)
            {
                // The lists were changed in place, so the derived properties are announced
                // explicitly for bindings to refresh.
                PropertyChanged(this, new PropertyChangedEventArgs("FeatureListString"));
                PropertyChanged(this, new PropertyChangedEventArgs("IsThereAtLeastOneFeature"));
            }
        }

        public void VisitStore()
        {
            // Opens the store address with the shell's default handler.
            Process.Start("https://store.zennonia.com");
        }

        public ICommand VisitStoreCommand
        {
            get
            {
                // Each read builds a new command object bound to this instance; the same holds for
                // the other two commands.
                return new DelegateCommand(VisitStore);
            }
        }

        public ICommand ContinueCommand
        {
            get
            {
                return new DelegateCommand(Continue);
            }
        }

        public ICommand KeyboardOptionsCommand
        {
            get
            {
                return new DelegateCommand(KeyboardOptions);
            }
        }

        /// <summary>
        /// Revalidates every stored entry, online when the service answers and otherwise from its
        /// encoded expiry. It refreshes or removes entries, warns about ones nearing expiry, and
        /// then saves and reloads the file.
        /// </summary>
        public void CheckOnInstalledFeatures()
        {
            //let's look at every installed feature's serial
            List<string> badFeatures = new List<string>();
            List<string> expiringFeatures = new List<string>();
            // Iterates a copy so the loop can add keys to _jsonObject while enumerating; removals
            // wait in badFeatures until the loop ends.
            foreach (KeyValuePair<string, JToken> item in new JObject(_jsonObject))
            {
                bool isRetryingUsingBackupId = false;
                // Index passed to PluginFeature.HardwareId; raised when the server rejects the
                // current id and a next one exists.
                int backupHardwareNum = 0;

                do
                {
                    // The id sent to the server and used as a cipher key on this pass; the next id
                    // is looked up only to decide whether a retry is possible.
                    string hardwareId = PluginFeature.HardwareId(backupHardwareNum);
                    string backupHardwareId = PluginFeature.HardwareId(backupHardwareNum + 1);

                    // Cleared on each pass, so the loop ends unless this pass decides to retry.
                    isRetryingUsingBackupId = false;

                    //extract the serial
                    string hardwareIdInFile = item.Key;
                    string featureNameInFile = (string)item.Value["display_name"];
                    string savedTimestampInFile = (string)item.Value["persistence"];
                    // Every pass reads the entry afresh from the copy, so values replaced by a
                    // previous pass's response do not carry over.
                    string serialInFile = (string)item.Value["serial"];

                    int daysLeft = 0;
                    ZennoNiaLrsError nttkErr = ZennoNiaLrsError.OK;
                    string errorMessage = null;

                    if (!String.IsNullOrEmpty(serialInFile) && !String.IsNullOrEmpty(hardwareIdInFile))
                    {
                        try
                        {
                            string unlockXmlResp = null;
                            string hardwareIdFromResp;
                            string featureNameFromResp;
                            // The fifth out value, when present, replaces the file key; the
                            // response name replaces the stored name. Both decide what is written
                            // back below.
                            daysLeft = ZennoNiaSubscriptionCheck.GetDaysLeft(serialInFile, hardwareId, out nttkErr, out unlockXmlResp, out hardwareIdFromResp, out featureNameFromResp);
                            if (!String.IsNullOrEmpty(hardwareIdFromResp))
                                hardwareIdInFile = hardwareIdFromResp;
                            if (!String.IsNullOrEmpty(featureNameFromResp))
                                featureNameInFile = featureNameFromResp;

                            // parse error string
                            if (!String.IsNullOrEmpty(unlockXmlResp))
                            {
                                try
                                {
                                    XElement unlockXmlObj = XElement.Parse(unlockXmlResp);
                                    // Takes the text of the error element, or a fixed message when
                                    // it is absent or the XML cannot be parsed, and upper-cases
                                    // its first character.
                                    errorMessage = unlockXmlObj.Element("error") == null ? "Error Message was in an unexpected format" : unlockXmlObj.Element("error").Value;
                                    if (!String.IsNullOrEmpty(errorMessage))
                                    {
                                        errorMessage = errorMessage[0].ToString().ToUpper() + errorMessage.Substring(1);
                                    }

                                }
                                catch
                                {
                                    errorMessage = "Error Message was in an unexpected format";
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        // An entry missing its serial or key is never sent to the server; it goes
                        // to the offline timestamp check below.
                        nttkErr = ZennoNiaLrsError.InvalidSerial;
                    }

                    if (String.IsNullOrEmpty(hardwareIdInFile))
                    {
                        // An empty key forces the offline path even if the server answered.
                        nttkErr = ZennoNiaLrsError.UnknownError;
                    }

                    // Example: the server rejects HardwareId(0) and HardwareId(1) is non-empty, so
                    // the same entry is checked again with HardwareId(1) as the id and
                    // HardwareId(2) as the next candidate.
                    if (nttkErr == ZennoNiaLrsError.LicenseNotValidForDevice && !String.IsNullOrEmpty(backupHardwareId))
                    {
                        isRetryingUsingBackupId = true;
                        backupHardwareNum++;
                    }
                    else
                    {
                        // Accepted normally or in grace; the entry is rewritten only when days
                        // remain, and zero days leaves it untouched and kept by the sign check
                        // below.
                        if (nttkErr == ZennoNiaLrsError.OK || nttkErr == ZennoNiaLrsError.GracePeriod)
                        {
                            //refresh unlock code in JObject
                            if (daysLeft > 0)
                            {
                                // The file key goes where Continue passes the returned unlock
                                // code, so a refresh derives the unlock value the same way
                                // registration did.
                                string unlockCodeToStore = PluginFeature.UnlockCode(hardwareIdInFile, hardwareId);
                                DateTime dateTimeToStore = DateTime.Now;
                                // Expiry is stored as absolute local-time ticks, e.g. 30 days left
                                // stores the tick count of now plus 30 days, encoded below.
                                dateTimeToStore = dateTimeToStore.AddDays(daysLeft);
                                string persistenceData = dateTimeToStore.Ticks.ToString();

                                //updated persistence timestamp with a more secure encryption routine
                                string licenseAccessKey = hardwareIdInFile;
                                // Doubling until at least 19 characters makes the key as long as
                                // any tick count, which has at most 19 digits; PerformEncryption
                                // returns null when a key is shorter than the value. A 6-character
                                // key becomes 24 characters.
                                while (licenseAccessKey.Length < 19)
                                    licenseAccessKey = licenseAccessKey + licenseAccessKey;

                                string keyedTimestamp = PerformEncryption(EncryptionOperation.Encrypt, persistenceData,
                                    hardwareId, licenseAccessKey);


                                // Known key: fields are refreshed in place and any display_name is
                                // kept.
                                if (_jsonObject[hardwareIdInFile] != null)
                                {
                                    _jsonObject[hardwareIdInFile]["unlock"] = unlockCodeToStore;
                                    _jsonObject[hardwareIdInFile]["serial"] = serialInFile;
                                    _jsonObject[hardwareIdInFile]["persistence"] = keyedTimestamp;
                                }
                                else //last resort, recreate empty feature from previously installed features
                                {
                                    JObject featureStore = new JObject();
                                    featureStore.Add("unlock", unlockCodeToStore);
                                    featureStore.Add("serial", serialInFile);
                                    if (!String.IsNullOrEmpty(featureNameInFile))
                                    {
                                        featureStore.Add("display_name", featureNameInFile);
                                    }
                                    featureStore.Add("persistence", keyedTimestamp);
                                    // The new key goes into _jsonObject, not into the copy being
                                    // enumerated, so the loop continues normally.
                                    _jsonObject.Add(hardwareIdInFile, featureStore);
                                    OpenMsgBox("Feature Enabled", "\"" + featureNameInFile + "\" successfully enabled.");
                                    // When the server answered with a different key, the entry
                                    // under the old key is removed after the loop, so the feature
                                    // moves to the new key.
                                    if (item.Key != hardwareIdInFile)
                                    {
                                        //in all cases, delete the old key
                                        badFeatures.Add(item.Key);
                                    }
                                }
                            }
                        }
                        else //all other cases
                        {
                            // Offline path: with no stored timestamp the entry cannot be checked
                            // and is removed. The continue jumps to the loop test, which is false
                            // here and ends this entry.
                            if (String.IsNullOrEmpty(savedTimestampInFile))
                            {
                                //delete bad json key
                                badFeatures.Add(item.Key);
                                continue;
                            }

                            string licenseAccessKey = hardwareIdInFile;
                            while (licenseAccessKey.Length < 19)
                                licenseAccessKey = licenseAccessKey + licenseAccessKey;
                            // Uses the same two keys as when the timestamp was stored, the current
                            // machine id and the padded file key; a timestamp written under
                            // another hardware id decodes to different characters.
                            string decryptedTimestamp = PerformEncryption(EncryptionOperation.Decrypt, savedTimestampInFile, hardwareId, licenseAccessKey);

                            bool isValidInt = false;

                            // The flag is set as soon as a non-digit appears, and such entries are
                            // removed rather than parsed, so long.Parse below only sees digit
                            // strings.
                            foreach (char c in decryptedTimestamp)
                            {
                                if (!Char.IsDigit(c))
                                {
                                    isValidInt = true;
                                    break;
                                }
                            }

                            if (isValidInt)
                            {
                                //delete bad json key
                                badFeatures.Add(item.Key);
                                continue;
                            }

                            long savedTimestamp = long.Parse(decryptedTimestamp);
                            TimeSpan timeLeft = TimeSpan.FromTicks(savedTimestamp - DateTime.Now.Ticks);

                            // The cast truncates toward zero: 30.7 days left gives 30, and half a
                            // day past expiry gives 0, which keeps the entry.
                            daysLeft = (int)timeLeft.TotalDays;
                        }

                        // Negative days remove the entry; 16 to 45 days inclusive queue the name
                        // for the warning; 0 to 15 and anything above 45 leave it as is.
                        if (daysLeft < 0)
                        {
                            badFeatures.Add(item.Key);
                        }
                        else if (daysLeft <= 45 && daysLeft > 15)
                        {
                            //flag for first-time messaging
                            expiringFeatures.Add(featureNameInFile);
                        }
                    }
                } while (isRetryingUsingBackupId);
            }

            foreach (string feature in badFeatures)
            {
                // Keys gathered during the loop are removed in one pass; a key listed twice is not
                // found the second time, and Remove then does nothing.
                _jsonObject.Remove(feature);
            }

            // Shown only while the static flag is unset, so later checks in the same process stay
            // silent even when other features near expiry.
            if (!_hasWarnedAboutSubscriptions && expiringFeatures.Count() > 0)
            {

                string expirationMsg = "";

                foreach (string featureName in expiringFeatures)
                {
                    expirationMsg += string.Format("Your subscription to \"{0}\" has run out.\n",featureName);
                }

                expirationMsg += "\nPlease renew your subscriptions at: \n https://store.zennonia.com/";

                OpenMsgBox("Please Renew", expirationMsg);
                _hasWarnedAboutSubscriptions = true;
            }

            // Saving then reloading writes the refreshed and pruned entries and rebuilds the bound
            // lists from the file.
            SaveToJson();
            LoadFromJson();
        }

        /// <summary>
        /// Registers the serial in EnteredSerial. It checks the input, asks the subscription
        /// service, and on success stores or refreshes the entry keyed by the returned unlock code,
        /// retrying with later hardware ids when the device is rejected.
        /// </summary>
        public void Continue()
        {
            bool isRetryingUsingBackupId = false;
            int backupHardwareNum = 0;

            do
            {
                isRetryingUsingBackupId = false;

                // Empty input and product prefixes end the method before any server call.
                if (String.IsNullOrEmpty(EnteredSerial))
                {
                    OpenMsgBox("Requires Serial", "Please enter a ZennoNia feature serial number.");
                    return;
                }
                else
                {
                    //protective measure to prevent people trying to use the are we online service as feature licensing
                    //it also prevents them from being up selling a product that they already have installed
                    if (ProductSerials.Any(pSerial => EnteredSerial.StartsWith(pSerial)))
                    {
                        // Reached when a prefix matches; StartsWith(string) compares
                        // case-sensitively under the current culture, so each prefix matches only
                        // in the case it is written.
                        OpenMsgBox("Product Serial", "ZennoNia product serials may not be registered as features. Please install and run that product in order to enter this serial number.");
                        return;
                    }
                }

                int daysLeft = 0;
                ZennoNiaLrsError nttkErr = ZennoNiaLrsError.OK;
                string unlockCode = null;
                string errorMessage = null;
                string featureNameFromResp = null;
                // The first pass uses HardwareId(0); each device rejection with a non-empty next
                // id moves one index on.
                string hardwareId = PluginFeature.HardwareId(backupHardwareNum);
                string backupHardwareId = PluginFeature.HardwareId(backupHardwareNum + 1);

                // The wait cursor covers the blocking server call; the try swallows every
                // exception, so the reset below is always reached.
                Mouse.OverrideCursor = Cursors.Wait;

                try
                {
                    string unlockXmlResp = null;
                    // The fifth out value is the unlock code that becomes the entry key; when it
                    // comes back empty, nothing is stored.
                    daysLeft = ZennoNiaSubscriptionCheck.GetDaysLeft(EnteredSerial, hardwareId, out nttkErr, out unlockXmlResp, out unlockCode, out featureNameFromResp);

                    // parse error string
                    if (!String.IsNullOrEmpty(unlockXmlResp))
                    {
                        try
                        {
                            XElement unlockXmlObj = XElement.Parse(unlockXmlResp);
                            errorMessage = unlockXmlObj.Element("error") == null ? "Error Message was in an unexpected format" : unlockXmlObj.Element("error").Value;
                            if (!String.IsNullOrEmpty(errorMessage))
                                errorMessage = errorMessage[0].ToString().ToUpper() + errorMessage.Substring(1);
                        }
                        catch
                        {
                            errorMessage = "Error Message was in an unexpected format";
                        }
                    }
                }
                catch
                {
                }

                Mouse.OverrideCursor = null;

                // Rejected for this device: retry with the next hardware id if there is one,
                // otherwise report the conflict and end.
                if (nttkErr == ZennoNiaLrsError.LicenseNotValidForDevice)
                {
                    if (!String.IsNullOrEmpty(backupHardwareId))
                    {
                        isRetryingUsingBackupId = true;
                        backupHardwareNum++;
                    }
                    else
                    {

                        OpenMsgBox("Conflict", "Serial number already registered to another machine. Please contact ZennoNia customer support. http://www.zennonia.com/contact-us.html");
                    }
                }
                else if (nttkErr == ZennoNiaLrsError.SubscriptionExpired) // hack to get message for expired applications.
                {
                    OpenMsgBox("Subscription Expired", "This feature has no time remaining on its subscription. Please check your account at https://store.zennonia.com/ .");
                }
                else if (nttkErr == ZennoNiaLrsError.ServerUnavailable || nttkErr == ZennoNiaLrsError.RequiresLegacyRegistration ||
                    nttkErr == ZennoNiaLrsError.UnknownError)
                {
                    OpenMsgBox("Internet Connection Required", "ZennoNia server cannot be reached. Registering new features requires an internet connection. Please contact ZennoNia customer support. http://www.zennonia.com/contact-us.html .");
                    // The continue jumps to the loop condition, which is false on this pass, so
                    // the method ends after the message.
                    continue;
                }
                else if (nttkErr == ZennoNiaLrsError.NoActiveLicenseForSerial)
                {
                    OpenMsgBox("License not found", "Feature License not found for this serial number. Please reenter or contact ZennoNia customer support. http://www.zennonia.com/contact-us.html");
                }
                else if (nttkErr == ZennoNiaLrsError.OK || nttkErr == ZennoNiaLrsError.GracePeriod)
                {
                    if (String.IsNullOrEmpty(unlockCode))
                    {
                        // An accepted serial without an unlock code leaves nothing to key an entry
                        // by.
                        OpenMsgBox("No Feature Found", "No ZennoNia Feature found attached to this serial number. This may be the serial number for a ZennoNia Product. Please register your product with Product Registration provided on startup.");
                    }
                    else if (daysLeft <= 0)
                    {
                        OpenMsgBox("No Time Left", "No time left on this subscription. Please visit https://store.zennonia.com to refill your subscription, or contact ZennoNia customer support. http://www.zennonia.com/contact-us.html");
                    }
                    else
                    {
                        // The stored unlock value is derived from the returned code and the
                        // current hardware id, so it differs for each hardware id tried.
                        string unlockCodeToStore = PluginFeature.UnlockCode(unlockCode, hardwareId);
                        DateTime dateTimeToStore = DateTime.Now;
                        dateTimeToStore = dateTimeToStore.AddDays(daysLeft);
                        string persistenceData = dateTimeToStore.Ticks.ToString();

                        //updated persistence timestamp with a more secure encryption routine
                        string licenseAccessKey = unlockCode;
                        while (licenseAccessKey.Length < 19)
                            licenseAccessKey = licenseAccessKey + licenseAccessKey;

                        // Same cipher and key rule as in CheckOnInstalledFeatures, so that method
                        // can later decode this timestamp with the same hardware id and padded
                        // key.
                        string keyedTimestamp = PerformEncryption(EncryptionOperation.Encrypt, persistenceData,
                            hardwareId, licenseAccessKey);

                        // An existing entry is refreshed and keeps its display_name; a new one
                        // gets a name only when the server supplied one.
                        if (_jsonObject[unlockCode] != null)
                        {
                            _jsonObject[unlockCode]["unlock"] = unlockCodeToStore;
                            _jsonObject[unlockCode]["serial"] = EnteredSerial;
                            _jsonObject[unlockCode]["persistence"] = keyedTimestamp;
                            OpenMsgBox("Feature already installed", "This feature, \"" + featureNameFromResp + "\" is already installed. License information has been refreshed.");
                        }
                        else
                        {
                            JObject featureStore = new JObject();
                            featureStore.Add("unlock", unlockCodeToStore);
                            featureStore.Add("serial", EnteredSerial);
                            if (!String.IsNullOrEmpty(featureNameFromResp))
                            {
                                featureStore.Add("display_name", featureNameFromResp);
                            }
                            featureStore.Add("persistence", keyedTimestamp);
                            _jsonObject.Add(unlockCode, featureStore);
                            OpenMsgBox("Feature Enabled", "\"" + featureNameFromResp + "\" successfully enabled.");
                        }
                        // Only this branch writes the file; every error branch leaves the disk
                        // untouched.
                        SaveToJson();
                        LoadFromJson();
                    }
                }
                else
                {
                    OpenMsgBox("License Error", "There was an error checking your serial. Please contact ZennoNia customer support. http://www.zennonia.com/contact-us.html");
                }
            } while (isRetryingUsingBackupId);
        }

        /// <summary>
        /// The template system calls this function when there's a need to clone the model
        /// e.g. when the developer sets the DataContext property of a TemplatedDialog.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Returns a fresh instance that reloads the file; EnteredSerial is not copied.
            return new FeatureRegistration();
        }

        private enum EncryptionOperation
        {
            Decrypt,
            Encrypt
        };

        /// <summary>
        /// Maps each character to 0–35: digits keep their value, letters become 10–35 regardless of
        /// case, and anything else becomes 0. Encrypting adds each key's character at the same
        /// index plus a running carry, decrypting subtracts them, and the result is written as 0–9
        /// or A–Z. Example with one key "A5": encrypting "12" gives 1+10=11 "B" with carry 35, then
        /// 2+35+5=42, wrapped to 6; result "B6". Decrypting "B6" returns "12".
        /// </summary>
        private string PerformEncryption(EncryptionOperation operation, string valueStr, params string[] keyStrs)
        {
            foreach (string key in keyStrs)
            {
                // Every key is read at each index of the value, so any key shorter than the value
                // makes the method return null.
                if (key.Length < valueStr.Length)
                {
                    return null;
                }
            }

            int histCarry = 0;
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < valueStr.Length; i++)
            {
                int valNum = 0;

                int valMod = 0;
                if (Char.IsDigit(valueStr[i]))
                {
                    valMod = valueStr[i] - '0';
                }
                else if (Char.IsLetter(valueStr[i]))
                {
                    valMod = (Char.ToUpper(valueStr[i]) - 'A') + 10;
                }

                valNum = valMod;
                if (operation == EncryptionOperation.Encrypt)
                {
                    // The carry is added before the keys, then lowered by the plain digit and
                    // wrapped to 0–35; decryption rebuilds the same carry from the recovered
                    // digit, keeping both directions in step.
                    valNum += histCarry;
                    //previous value modifies the next value in the chain
                    histCarry -= valMod;
                    while (histCarry > 35) //normalize
                        histCarry -= 36;
                    while (histCarry < 0) //normalize
                        histCarry += 36;
                }

                foreach (string key in keyStrs)
                {
                    int keyMod = 0;

                    if (Char.IsDigit(key[i]))
                    {
                        keyMod = key[i] - '0';
                    }
                    if (Char.IsLetter(key[i]))
                    {
                        keyMod = (Char.ToUpper(key[i]) - 'A') + 10;
                    }

                    if (operation == EncryptionOperation.Encrypt)
                    {
                        valNum += keyMod;
                    }
                    else
                    {
                        valNum -= keyMod;
                    }
                }

                if (operation == EncryptionOperation.Decrypt)
                {
                    // Decryption removes the carry after the keys, then lowers the carry by the
                    // unwrapped result, which equals the plain digit modulo 36, e.g. -34 for plain
                    // 2.
                    valNum -= histCarry;
                    //previous value modifies the next value in the chain
                    histCarry -= valNum;
                    while (histCarry > 35) //normalize
                        histCarry -= 36;
                    while (histCarry < 0) //normalize
                        histCarry += 36;
                }

                // Wraps into 0–35, e.g. 42 becomes 6 and -34 becomes 2.
                while (valNum > 35)
                {
                    valNum -= 36;
                }

                while (valNum < 0)
                {
                    valNum += 36;
                }

                if (valNum < 0)
                {
                    throw new ArgumentOutOfRangeException(); //ERROR
                }

                // Output has the same length as the input and uses only 0–9 and uppercase A–Z.
                if (valNum < 10)
                {
                    result.Append((char)('0' + valNum));
                }
                else
                {
                    result.Append((char)('A' + (valNum - 10)));
                }
            }

            return result.ToString();
        }

        #region MessageBoxStuff
        /// <summary>
        /// Builds a message dialog model and opens it via OpenDialog with this model's
        /// TemplatedDialog, wrapped in NetUtilities.InvokeIfNecessary; every user message in this
        /// class goes through here.
        /// </summary>
        private void OpenMsgBox(string title, string message)
        {
            NetUtilities.InvokeIfNecessary(
                delegate()
                {
                    MessageDialogModel model = new MessageDialogModel(title, message);
                    OpenDialog(model, this.TemplatedDialog);
                }
            );
        }
        #endregion

        private void KeyboardOptions()
        {
            // Runs the Windows control command with input.dll as its argument.
            SystemUtilities.RunCommandLine("control", "input.dll");
        }
    }
}
