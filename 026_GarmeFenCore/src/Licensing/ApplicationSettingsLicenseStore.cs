/*
 * Keeps the installed licence and its bookkeeping in system settings. Each setting object is
 * injected once, read through its Value and written through the store's ChangeSettings callback.
 * GetLicense turns the stored bytes into a licence wrapper with the loader, or gives the null
 * licence when nothing is stored.
 */
using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing.LicenseProvider;

namespace GarmeFen.Core.Licensing;

/// <summary>
/// The licence as the system settings hold it: the licence file's bytes (SerializedLicense, read
/// through the licence file loader) under the installation's ClientGuid, its last refresh time and
/// its usage bookkeeping. Nothing stored means the null licence.
/// </summary>
[SingleInstance(As = [typeof(IApplicationSettingsLicenseStore)])]
public class ApplicationSettingsLicenseStore : IApplicationSettingsLicenseStore
{
    private readonly ISystemSettingsStore _store;
    private readonly SerializedLicense _serializedLicense;
    private readonly ClientGuid _clientGuid;
    private readonly LicenseUpdateTime _licenseUpdateTime;
    private readonly StoredLicenseInfo _licenseInfo;
    private readonly ISwitchingLicenseFileLoader _licenseFileLoader;

    public ApplicationSettingsLicenseStore(ISystemSettingsStore store, SerializedLicense serializedLicense, ClientGuid clientGuid,
        LicenseUpdateTime licenseUpdateTime, StoredLicenseInfo licenseInfo, ISwitchingLicenseFileLoader licenseFileLoader)
    {
        _store = store;
        _serializedLicense = serializedLicense;
        _clientGuid = clientGuid;
        _licenseUpdateTime = licenseUpdateTime;
        _licenseInfo = licenseInfo;
        _licenseFileLoader = licenseFileLoader;
    }

    public ILicenseWrapper GetLicense()
    {
        var licenseWad = _serializedLicense.Value;
        // A null or zero-length byte array both give LicenseWrapper.NullLicense, so the loader is
        // only called when some bytes are stored.
        return licenseWad == null || licenseWad.Length == 0 ? LicenseWrapper.NullLicense : _licenseFileLoader.LoadLicense(licenseWad);
    }

    /// <summary>
    /// The key and the licence bytes are set in one ChangeSettings callback rather than in two
    /// separate changes.
    /// </summary>
    public void SetLicense(Guid clientGuid, byte[] licenseWad)
        => _store.ChangeSettings(w =>
        {
            w.Set(_clientGuid, clientGuid);
            w.Set(_serializedLicense, licenseWad);
        });

    /// <summary>
    /// The time is taken when this is called, in UTC, not from the licence itself.
    /// </summary>
    public void SaveLicenseUpdateTime() => _store.ChangeSettings(w => w.Set(_licenseUpdateTime, DateTime.UtcNow));

    public LicenseInfo GetLicenseInfo() => _licenseInfo.Value;

    /// <summary>
    /// The whole LicenseInfo value replaces the stored one.
    /// </summary>
    public void UpdateLicenseInfo(LicenseInfo updated) => _store.ChangeSettings(w => w.Set(_licenseInfo, updated));
}
