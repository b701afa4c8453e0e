namespace Framework.UI.Admin
{
    /// <summary>
    /// Answers of the licensing service (ZennoNiaSubscriptionCheck.ErrorLookup), and InvalidSerial
    /// for a feature stored without a serial.
    /// </summary>
    public enum ZennoNiaLrsError
    {
        OK,
        ServerUnavailable,
        RequiresLegacyRegistration,
        NoActiveLicenseForSerial,
        GracePeriod,
        LicenseNotValidForDevice,
        UnknownError,
        SubscriptionExpired,
        RegAndLicCreated,
        InvalidRegistrationData,
        InvalidSerial,
        // A licence taken back (the registration is wiped), and a cached answer too old (it lapses).
        Revoked,
        CachExpired
    }
}
