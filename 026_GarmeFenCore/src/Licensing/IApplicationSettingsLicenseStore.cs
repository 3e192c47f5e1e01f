/*
 * Keeps the license in application settings: load it, set it from a client Guid and raw bytes,
 * record update time, and read or update license info.
 */
using System;
using GarmeFen.Licensing;
using GarmeFen.Licensing.LicenseProvider;

namespace GarmeFen.Core.Licensing;

public interface IApplicationSettingsLicenseStore
{
    ILicenseWrapper GetLicense();
    void SetLicense(Guid clientGuid, byte[] licenseWad);
    void SaveLicenseUpdateTime();
    LicenseInfo GetLicenseInfo();
    void UpdateLicenseInfo(LicenseInfo updated);
}
