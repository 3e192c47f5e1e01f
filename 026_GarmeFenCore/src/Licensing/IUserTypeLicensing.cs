/*
 * Updates a profile's license user type info and checks licensing for new profiles, given either
 * the profile or an email with roles.
 */
using System.Collections.Generic;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Licensing;

public interface IUserTypeLicensing
{
    bool UpdateLicenseUserTypeInfo(IProfile profile);
    void EnsureLicensedForNewProfile(IProfile profile);
    void EnsureLicensedForNewProfile(string email, IEnumerable<Role> roles);
}
