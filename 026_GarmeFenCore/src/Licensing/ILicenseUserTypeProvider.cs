using GarmeFen.Core.Security;

namespace GarmeFen.Core.Licensing;

/// <summary>
/// Provides user type entitlements based on a profile
/// </summary>
public interface ILicenseUserTypeProvider
{
    /// <summary>
    /// Excluded emails are passed on every call, so the provider holds no list of its own.
    /// </summary>
    LicenseUserType GetUserType(IProfile profile, string[] excludedEmails);
    bool ExcludedFromLicenseCount(IProfile profile, string[] excludedEmails);
    bool HasExcludedUserType(IProfile profile);
    /// <summary>
    /// Decides whether an email counts towards the license, given the exclusion list.
    /// </summary>
    bool ShouldCountUserEmail(string email, string[] excludedEmails);
}
