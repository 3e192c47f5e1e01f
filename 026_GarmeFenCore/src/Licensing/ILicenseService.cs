using System;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;

namespace GarmeFen.Core.Licensing;

/// <summary>
/// The licence a licence key (client guid) has at the licence service, read without installing it (written from its
/// caller, the admin API's licence presenter, which shows it for a database that doesn't exist yet).
/// </summary>
public interface ILicenseService
{
    /// <summary>
    /// The downloaded licence; the access point is the installation it is to be judged against. Throws when the
    /// service has no licence for the key.
    /// </summary>
    ILicenseWrapper GetLicense(Guid clientGuid, IAccessPoint accessPoint);
}
