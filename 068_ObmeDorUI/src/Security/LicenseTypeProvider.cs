/*
 * Answers license-type questions from the license type override setting. Each check reads the
 * setting's current value and compares it with one enum member, so any other override value makes
 * both checks false.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;

namespace ObmeDor.UI.Security
{
    [SingleInstance(As = new[] { typeof(ILicenseTypeProvider) })]
    public class LicenseTypeProvider : ILicenseTypeProvider
    {
        private readonly LicenseTypeOverrideSetting licenseTypeOverrideSetting;

        public LicenseTypeProvider(LicenseTypeOverrideSetting licenseTypeOverrideSetting)
        {
            this.licenseTypeOverrideSetting = licenseTypeOverrideSetting;
        }


        public bool IsBasicPlan()
        {
            return GetLicenseTypeOverride() == LicenseTypeOverride.BasicPlan;
        }

        public bool IsFreeTrial()
        {
            return GetLicenseTypeOverride() == LicenseTypeOverride.FreeTrial;
        }

        // Shared by both checks so they read the same setting in the same way.
        private LicenseTypeOverride GetLicenseTypeOverride()
        {
            return licenseTypeOverrideSetting.Value;
        }

    }
}
