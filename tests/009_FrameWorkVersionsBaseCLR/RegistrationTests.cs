using FrameWork.Versions.Base.CLR;
using Xunit;

namespace FrameWork.Versions.Base.CLR.Tests
{
    public class RegistrationTests
    {
        [Fact]
        public void ParsesProductTypeAndCategoryFromTheirDescriptions()
        {
            Assert.Equal(ProductType.TCXD850, Registration.ParseProductType("xd850"));
            Assert.Equal(ProductType.Unknown, Registration.ParseProductType("no such model"));
            Assert.Equal(ProductType.Unknown, Registration.ParseProductType(null));
            Assert.Equal(ProductCategory.Category3Play, Registration.ParseProductCategory("3PLAY"));
            Assert.Equal(ProductCategory.CategoryIxteZo, Registration.ParseProductCategory("no such product"));
        }

        [Fact]
        public void LicenceIsNotGrantedAndTheTrialHasExpired()
        {
            Registration.KillRegistrationObject();
            Registration registration = Registration.InitRegistrationObject(ProductCategory.CategoryHLC);
            try
            {
                Assert.Same(registration, Registration.InitRegistrationObject(ProductCategory.CategoryVSE));
                Assert.Equal(ProductCategory.CategoryHLC, registration.ProductCategory());
                Assert.False(registration.IsRegistered());
                Assert.False(registration.IsDeveloperMode());
                Assert.True(registration.IsTimeLimitedSystem());
                Assert.False(registration.SetRegistrationTimeout(30));
                Assert.True(registration.TimeLimitedSystemHasExpired());
                Assert.Equal(0, registration.TimeLimitedHoursLeft());
                Assert.Equal("", registration.SerialNumber());
                Assert.Equal(ProductType.Unknown, registration.ProductType());
                Assert.False(registration.PermanentDemo());

                registration.RefetchRegistration(ProductCategory.Switcher);
                Assert.Equal(ProductCategory.CategoryIxteZo, registration.ProductCategory());
                Assert.False(registration.IsRegistered());
            }
            finally
            {
                Registration.KillRegistrationObject();
            }
            Assert.Null(Registration.GetRegistrationObject());
            Assert.True(Registration.InitRegistrationObject(ProductCategory.CategoryVSE).PermanentDemo());
            Registration.KillRegistrationObject();
        }
    }
}
