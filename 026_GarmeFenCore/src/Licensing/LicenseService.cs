using System;
using System.Threading;
using Autofac.AttributeExtensions;
using GarmeFen.Core.ApiService;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;

namespace GarmeFen.Core.Licensing;

/// <summary>
/// Reads a licence key's licence file from the licence service (the API service) and loads it with the licence file
/// loader; nothing is stored. The access point isn't sent: judging the licence against it is the caller's.
/// </summary>
[SingleInstance(As = [typeof(ILicenseService)])]
public class LicenseService : ILicenseService
{
    private readonly IApiServiceClient _apiServiceClient;
    private readonly ISwitchingLicenseFileLoader _licenseFileLoader;

    public LicenseService(IApiServiceClient apiServiceClient, ISwitchingLicenseFileLoader licenseFileLoader)
    {
        _apiServiceClient = apiServiceClient;
        _licenseFileLoader = licenseFileLoader;
    }

    public ILicenseWrapper GetLicense(Guid clientGuid, IAccessPoint accessPoint)
    {
        var licenseWad = _apiServiceClient.LicenseFile(clientGuid, CancellationToken.None).GetAwaiter().GetResult();
        if (licenseWad == null || licenseWad.Length == 0)
        {
            throw new LicenseNotFoundException(clientGuid);
        }

        return _licenseFileLoader.LoadLicense(licenseWad);
    }
}

/// <summary>The licence service has no licence file for the key.</summary>
public class LicenseNotFoundException : Exception
{
    public LicenseNotFoundException(Guid clientGuid)
        : base("No license was found for the license key " + clientGuid + ".")
    {
    }
}
