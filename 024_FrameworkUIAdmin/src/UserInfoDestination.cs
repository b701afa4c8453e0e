namespace Framework.UI.Admin
{
    /// <summary>
    /// Where UserInfoDialogModel.OpenDialogAndSendUserInfo sends the user's details.
    /// </summary>
    public enum UserInfoDestination
    {
        ZennoNia,
        Wowza,
        All
    }
}
