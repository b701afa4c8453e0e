namespace Framework.UI.Admin
{
    /// <summary>
    /// The licence agreement an EULA window shows and records as accepted.
    /// </summary>
    public enum EulaType
    {
        FreeSoftware,
        GenericSoftware,
        GenericHardwareAndSoftware,
        LorvolinHardwareAndSoftware,
        Wowza,
        ISOEULA,
        ProEULA,
        LiveEULA,
        LrsEula
    }
}
