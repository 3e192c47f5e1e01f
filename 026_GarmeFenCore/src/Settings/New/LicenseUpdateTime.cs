using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Settings.New;

/// <summary>
/// When the installed licence was last refreshed (ILicenseStore.SaveLicenseUpdateTime); a licence
/// without an end date is refused once this is DaysLicenseBecomeInvalidIfNotUpdated days old.
/// Never stored means never refreshed.
/// </summary>
[SingleInstance]
public class LicenseUpdateTime : DateTimeSetting<ISystemSettingsStore>
{
    public LicenseUpdateTime(ISystemSettingsStore store) : base(store) { }

    public override string Key => "LicenseUpdateTime";
}

/// <summary>
/// The usage bookkeeping kept beside the licence (ILicenseStore.GetLicenseInfo), as XML; a fresh
/// one while nothing is stored.
/// </summary>
[SingleInstance]
public class StoredLicenseInfo : XmlSetting<ISystemSettingsStore, GarmeFen.Licensing.LicenseProvider.LicenseInfo>
{
    public StoredLicenseInfo(ISystemSettingsStore store) : base(store) { }

    protected override GarmeFen.Licensing.LicenseProvider.LicenseInfo DefaultValue => new();

    public override string Key => "LicenseInfo";
}
