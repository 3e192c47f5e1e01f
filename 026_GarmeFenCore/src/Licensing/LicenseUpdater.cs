using System;
using System.Threading;
using Autofac.AttributeExtensions;
using GarmeFen.Core.ApiService;
using GarmeFen.Licensing;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;
using Pelvazo.Utilities;

namespace GarmeFen.Core.Licensing;

/// <summary>
/// Downloads a licence key's licence file from the licence service (through the runner given), loads it and judges it
/// against this installation; only a licence that passes is installed (with the key) in the licence store. The result
/// carries the downloaded licence (none when nothing was downloaded), whether it is licensed and installed, and why not.
/// The Safe variant reports an error as a failed update instead of throwing it.
/// </summary>
[SingleInstance(As = [typeof(ILicenseUpdater)])]
public class LicenseUpdater : ILicenseUpdater
{
    private readonly IApiServiceClient _apiServiceClient;
    private readonly ISwitchingLicenseFileLoader _licenseFileLoader;
    private readonly ILicenseValidator _licenseValidator;
    private readonly IAccessPointProvider _accessPointProvider;
    private readonly ILicenseStore _licenseStore;

    public LicenseUpdater(IApiServiceClient apiServiceClient, ISwitchingLicenseFileLoader licenseFileLoader, ILicenseValidator licenseValidator,
        IAccessPointProvider accessPointProvider, ILicenseStore licenseStore)
    {
        _apiServiceClient = apiServiceClient;
        _licenseFileLoader = licenseFileLoader;
        _licenseValidator = licenseValidator;
        _accessPointProvider = accessPointProvider;
        _licenseStore = licenseStore;
    }

    public LicenseUpdateResult UpdateLicenseSafe(IRetryableOperationRunner retryableOperationRunner, Guid licenseKey)
    {
        try
        {
            return UpdateLicense(retryableOperationRunner, licenseKey);
        }
        catch (Exception exception)
        {
            return new LicenseUpdateResult { FailureDetails = exception.Message };
        }
    }

    public LicenseUpdateResult UpdateLicense(IRetryableOperationRunner retryableOperationRunner, Guid licenseKey)
    {
        var licenseWad = retryableOperationRunner.RunWithRetry(() =>
            _apiServiceClient.LicenseFile(licenseKey, CancellationToken.None).GetAwaiter().GetResult());
        if (licenseWad == null || licenseWad.Length == 0)
        {
            return new LicenseUpdateResult { FailureDetails = new LicenseNotFoundException(licenseKey).Message };
        }

        var license = _licenseFileLoader.LoadLicense(licenseWad);
        var isLicensed = _licenseValidator.IsLicensed(license, _accessPointProvider.GetAccessPoint());
        if (isLicensed)
        {
            _licenseStore.SetLicense(licenseKey, licenseWad);
            _licenseStore.SaveLicenseUpdateTime();
        }

        return new LicenseUpdateResult
        {
            NewLicense = license,
            IsLicensed = isLicensed,
            LicenseUpdated = isLicensed,
            FailureDetails = isLicensed ? null : "The license of the license key " + licenseKey + " is not valid for this installation."
        };
    }
}
