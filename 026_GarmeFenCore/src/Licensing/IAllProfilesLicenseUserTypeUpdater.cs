/*
 * Updates license user type information for all profiles, accepting a cancellation token.
 */
using System.Threading;

namespace GarmeFen.Core.Licensing;

public interface IAllProfilesLicenseUserTypeUpdater
{
    void UpdateAllProfilesLicenseUserTypeInfo(CancellationToken cancellationToken);
}
