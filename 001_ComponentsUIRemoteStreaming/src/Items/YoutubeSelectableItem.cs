/*
 * Selectable account entry that keeps an ID plus Token, RefreshToken and TokenType strings
 * alongside Name and IsSelected, all held in the base property store under keys equal to the
 * property names.
 */
using Components.UI.Controls;


namespace Components.UI.RemoteStreaming.Items
{
    public sealed class YoutubeSelectableItem : SelectableItem
    {
        public override string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue("Name", value); }
        }

        public string ID
        {
            get { return GetPropertyValue<string>("ID"); }
            set { SetPropertyValue("ID", value); }
        }

        /// <summary>
        /// The token strings are stored exactly as assigned; nothing in this class validates,
        /// refreshes or expires them.
        /// </summary>
        public string Token
        {
            get { return GetPropertyValue<string>("Token"); }
            set { SetPropertyValue("Token", value); }
        }

        public string RefreshToken
        {
            get { return GetPropertyValue<string>("RefreshToken"); }
            set { SetPropertyValue("RefreshToken", value); }
        }

        public string TokenType
        {
            get { return GetPropertyValue<string>("TokenType"); }
            set { SetPropertyValue("TokenType", value); }
        }

        public override bool IsSelected
        {
            get { return GetPropertyValue<bool>("IsSelected"); }
            set { SetPropertyValue("IsSelected", value); }
        }

        public YoutubeSelectableItem()
        {
        }
    }
}
