/*
 * Reads and edits a shared list of key/value settings held in a StateData object named
 * DataLink.settings, and uses that list to expand %key% placeholders in text. Each read first
 * calls Sync and then works on GetData. Each write syncs, applies its edit to the data returned by
 * GetData, and repeats the whole edit from a fresh GetData while ChangedAndSync returns false.
 * RemoveKey stops after three attempts; the other writers loop until ChangedAndSync returns true.
 */
using System.Collections.Generic;
using System.Linq;

using FrameWork.Communication4.CLR;
using FrameWork.Data.DataLink;

using settings = FrameWork.Data.DataLink.settings;

namespace Framework.UI.Video.DataLink
{
    public class DataLinkStateData
    {
        StateData<settings.Builder> m_dataLinkData;

        public DataLinkStateData()
        {
            m_dataLinkData = new StateData<settings.Builder>("DataLink.settings", settings.CreateBuilder());
        }

        /// <summary>
        /// Method used to get the final string based on the db settings
        /// </summary>
        /// <param name="srcString"></param>
        /// <returns></returns>
        public string GetFinalString(string srcString)
        {
            // Null, empty or whitespace text is returned without touching the state, with null
            // turned into an empty string.
            if (string.IsNullOrWhiteSpace(srcString))
                return srcString ?? string.Empty;

            m_dataLinkData.Sync();
            settings.Builder dataLinkData = m_dataLinkData.GetData();
            if (dataLinkData == null)
                return srcString;

            if (dataLinkData.DatabaseList == null)
                return srcString;

            string resultString = srcString;
            // Entries are applied in list order, so a value that itself contains %other% can be
            // expanded by a later entry. Example: key team with value Red turns "Go %team%!" into
            // "Go Red!", and a null value simply removes the token.
            foreach (settings.Types.key_value_type tmpKeyValue in dataLinkData.DatabaseList)
            {
                if (tmpKeyValue == null)
                    continue;

                if (tmpKeyValue.Key == null)
                    continue;

                string tmpKey = "%" + tmpKeyValue.Key + "%";
                resultString = resultString.Replace(tmpKey, tmpKeyValue.Value ?? string.Empty);
            }

            //Replace left %% with single % at the end if exists!
            resultString = resultString.Replace("%%", "%");

            return resultString;
        }

        public void SetKey(string key, string value)
        {
            if (string.IsNullOrWhiteSpace(key))
                return;

            m_dataLinkData.Sync();

            do
            {
                settings.Builder dataLinkData = m_dataLinkData.GetData();
                settings.Types.key_value_type.Builder keyVal = new settings.Types.key_value_type.Builder();
                keyVal.Key = key;
                keyVal.Value = value;

                // Only the first entry with this key, compared ordinally, is overwritten; if there
                // is none, the pair is appended.
                int index = -1;
                for (int i = 0; i < dataLinkData.DatabaseCount; i++)
                {
                    if (dataLinkData.DatabaseList[i].Key == key)
                    {
                        index = i;
                        break;
                    }
                }

                if (index < 0)
                    dataLinkData.AddDatabase(keyVal);
                else
                    dataLinkData.SetDatabase(index, keyVal);

            }
            while (!m_dataLinkData.ChangedAndSync());
        }

        public void RemoveKey(string key)
        {
            if (string.IsNullOrWhiteSpace(key))
                return;

            m_dataLinkData.Sync();

            // Only the first matching entry is removed. If ChangedAndSync has not returned true
            // after three attempts, the method returns without reporting it.
            int tryCount = 0;

            do
            {
                ++tryCount;

                settings.Builder dataLinkData = m_dataLinkData.GetData();

                for (int i = 0; i < dataLinkData.DatabaseCount; i++)
                {
                    if (dataLinkData.DatabaseList[i].Key == key)
                    {
                        dataLinkData.DatabaseList.RemoveAt(i);
                        break;
                    }
                }

            }
            while (tryCount < 3 && !m_dataLinkData.ChangedAndSync());
        }

        public void SetKeys(Dictionary<string, string> keysd)
        {
            Dictionary<string, string> keys = new Dictionary<string, string>(keysd);

            m_dataLinkData.Sync();

            do
            {
                // The pending set is rebuilt from the caller's dictionary on each attempt, because
                // the previous attempt removed the keys it matched.
                keys = new Dictionary<string, string>(keysd);
                settings.Builder dataLinkData = m_dataLinkData.GetData();

                // Existing keys are updated in place. A key is matched once and then leaves the
                // pending set, so later duplicates of it in the list keep their old values.
                for (int i = 0; i < dataLinkData.DatabaseCount; i++)
                {
                    string tmpKey = dataLinkData.DatabaseList[i].Key;
                    if (keys.Keys.Contains(tmpKey))
                    {
                        string newVal = keys[tmpKey];
                        settings.Types.key_value_type.Builder keyValue = new settings.Types.key_value_type.Builder();
                        keyValue.Key = tmpKey;
                        keyValue.Value = newVal;
                        dataLinkData.SetDatabase(i, keyValue);
                        keys.Remove(tmpKey);
                    }
                }

                // Keys not found in the list are appended, skipping blank keys.
                foreach (var keyPair in keys)
                {
                    if (string.IsNullOrWhiteSpace(keyPair.Key))
                        continue;

                    settings.Types.key_value_type.Builder keyValue = new settings.Types.key_value_type.Builder();
                    keyValue.Key = keyPair.Key;
                    keyValue.Value = keyPair.Value;
                    dataLinkData.AddDatabase(keyValue);
                }
            }
            while (!m_dataLinkData.ChangedAndSync());
        }

        public Dictionary<string,string> GetCurrentDictionary()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            m_dataLinkData.Sync();
            var data = m_dataLinkData.GetData();

            foreach (var keyPair in data.DatabaseList)
            {
                // When the list holds a key twice, the last value wins.
                result[keyPair.Key] = keyPair.Value;
            }

            return result;
        }

        public List<string> GetCurrentKeys()
        {
            List<string> result = new List<string>();
            m_dataLinkData.Sync();
            var data = m_dataLinkData.GetData();

            foreach (var keyPair in data.DatabaseList)
            {
                // Keys come back in list order, with duplicates kept.
                result.Add(keyPair.Key);
            }

            return result;
        }

    }

}
