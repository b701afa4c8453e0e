namespace Framework.UI.Admin
{
    /// <summary>
    /// Where UserInfoDialogModel.OpenDialogAndSendUserInfo sends the user's details.
    /// </summary>
    public enum UserInfoDestination
    {
        ZennoNia,
        Wowza,
        All,
        /// <summary>ZennoNia and the media encoder's streaming engine: the same as All.</summary>
        Both = All
    }
}
