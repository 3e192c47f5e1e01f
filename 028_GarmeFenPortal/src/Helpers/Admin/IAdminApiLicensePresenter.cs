/*
 * Reads license info for a new client Guid, and sets a client's license.
 */
using System;
using Pelvazo.Web.Core.Licensing;

namespace GarmeFen.Portal.Helpers.Admin;

public interface IAdminApiLicensePresenter
{
    ClientLicenseInfo GetLicenseInfoForNew(Guid clientGuid);
    void SetLicense(Guid clientGuid, bool ignoreLicenseError);
}
