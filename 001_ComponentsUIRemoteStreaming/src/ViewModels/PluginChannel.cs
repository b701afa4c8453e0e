/*
 * Holds one streaming channel's details as bindable string properties: a name, protocol, stream
 * id, primary and backup URLs, an id, access and refresh tokens and a format. Each property
 * forwards to the inherited GetPropertyValue and SetPropertyValue with a key string equal to the
 * property's name, so the class has no fields or logic of its own.
 */
using Components.UI.Controls;
using Components.UI.RemoteStreaming.Streaming;

namespace Components.UI.RemoteStreaming.ViewModels
{
    /// <summary>
    /// Sealed, so the set of stored keys is fixed by the properties below.
    /// </summary>
    public sealed class PluginChannel : DynamicBindableObject
    {
        #region Plugin Channel Properties

        public string Name
        {
            get
            {
                return this.GetPropertyValue<string>("Name");
            }
            set
            {
                this.SetPropertyValue("Name", value);
            }
        }

        public string Protocol
        {
            get
            {
                return this.GetPropertyValue<string>("Protocol");
            }
            set
            {
                this.SetPropertyValue("Protocol", value);
            }
        }

        public string StreamId
        {
            get
            {
                return this.GetPropertyValue<string>("StreamId");
            }
            set
            {
                this.SetPropertyValue("StreamId", value);
            }
        }

        public string PrimaryUrl
        {
            get
            {
                return this.GetPropertyValue<string>("PrimaryUrl");
            }
            set
            {
                this.SetPropertyValue("PrimaryUrl", value);
            }
        }

        public string BackupUrl
        {
            get
            {
                return this.GetPropertyValue<string>("BackupUrl");
            }
            set
            {
                this.SetPropertyValue("BackupUrl", value);
            }
        }
        /// <summary>
        /// ID and StreamId use different keys, so they hold separate values.
        /// </summary>
        public string ID
        {
            get
            {
                return this.GetPropertyValue<string>("ID");
            }
            set
            {
                this.SetPropertyValue("ID", value);
            }
        }

        /// <summary>
        /// The tokens are stored as plain strings in the same property store as the other fields.
        /// </summary>
        public string AccessToken
        {
            get
            {
                return this.GetPropertyValue<string>("AccessToken");
            }
            set
            {
                this.SetPropertyValue("AccessToken", value);
            }
        }
        public string RefreshToken
        {
            get
            {
                return this.GetPropertyValue<string>("RefreshToken");
            }
            set
            {
                this.SetPropertyValue("RefreshToken", value);
            }
        }
        /// <summary>
        /// The key "Foramt" must match exactly in the getter, the setter and any binding path,
        /// because the stored value is looked up by that text.
        /// </summary>
        public string Foramt
        {
            get
            {
                return this.GetPropertyValue<string>("Foramt");
            }
            set
            {
                this.SetPropertyValue("Foramt", value);
            }
        }
        #endregion
    }
}
