using GarmeFen.Core.Security;

namespace GarmeFen.Core.Licensing
{
    /// <summary>
    /// The licence user-count exclusion rule of LicenseUserTypeProvider, as LegacyUserCountsBuilder
    /// calls it on a profile.
    /// </summary>
    public static class LicenseUserTypeExtensions
    {
        public static bool ExcludedFromLicenseCount(this IProfile profile, string[] excludedEmails)
            => new LicenseUserTypeProvider().ExcludedFromLicenseCount(profile, excludedEmails);
    }
}
