using FrameWork.Versions.Base.CLR;

namespace Framework.UI.Admin
{
    /// <summary>
    /// Identity of this system, as the registration reads it.
    /// </summary>
    public static class SystemIdentityBase
    {
        /// <summary>The registered product type, or Unknown before the registration is read.</summary>
        public static ProductType GetCurrentProductType()
        {
            Registration registration = Registration.GetRegistrationObject();
            return registration == null ? ProductType.Unknown : registration.ProductType();
        }
    }
}
