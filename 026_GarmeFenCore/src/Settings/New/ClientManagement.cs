/*
 * Declares the client-identity and licensing settings. Each is a single-instance class bound to
 * ISystemSettingsStore through a typed base class and is identified by the string returned from
 * Key. Classes that also implement IVisibleSystemSetting add a category, caption and description,
 * all in the licensing category here. ClientGuid, SerializedLicense and the encrypted timestamp
 * expose only a key. The numeric and time span settings declare their own default, minimum and
 * maximum, and the visible ones also set IsDebugSetting to true.
 */
using System;
using Autofac.AttributeExtensions;
using Pelvazo.Cryptography;

namespace GarmeFen.Core.Settings.New;

[SingleInstance]
public class ClientGuid : GuidSetting<ISystemSettingsStore>
{
    public ClientGuid(ISystemSettingsStore store) : base(store) { }

    public override string Key => "ClientGuid";
}
[SingleInstance]
public class SerializedLicense : XmlSetting<ISystemSettingsStore, byte[]>
{
    public SerializedLicense(ISystemSettingsStore store) : base(store) { }

    /// <summary>
    /// The default is an empty byte array rather than null, so a default value never needs a null
    /// check.
    /// </summary>
    protected override byte[] DefaultValue => Array.Empty<byte>();

    public override string Key => "SerializedLicense";
}
[SingleInstance]
public class LicenseUpdateScheduleInterval : TimeSpanSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public LicenseUpdateScheduleInterval(ISystemSettingsStore store) : base(store) { }

    public override string Key => "LicenseUpdateScheduleInterval";
    public string Category => CoreSettingsText.cLicensing;
    public string Caption => CoreSettingsText.pLicenseUpdateScheduleInterval;
    public string Description => CoreSettingsText.pLicenseUpdateScheduleInterval_Desc;


    public override bool IsDebugSetting => true;

    /// <summary>
    /// The one-day default sits inside the declared range of 5 seconds to 60 days.
    /// </summary>
    protected override TimeSpan DefaultValue => TimeSpan.FromDays(1);
    public override TimeSpan Minimum => TimeSpan.FromSeconds(5);
    public override TimeSpan Maximum => TimeSpan.FromDays(60);
}

[SingleInstance]
public class DaysLicenseBecomeInvalidIfNotUpdated : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public DaysLicenseBecomeInvalidIfNotUpdated(ISystemSettingsStore store) : base(store) { }

    public override string Key => "DaysLicenseBecomeInvalidIfNotUpdated";
    public string Category => CoreSettingsText.cLicensing;
    /// <summary>
    /// Caption and description here are literal strings, not CoreSettingsText entries, and the
    /// description is empty.
    /// </summary>
    public string Caption => "Days License Become Invalid If Not updated";
    public string Description => String.Empty;

    public override bool IsDebugSetting => true;

    public override int Maximum => 90;

    /// <summary>
    /// The default equals the 90-day Maximum, so the declared range is 1 to 90 with the default at
    /// its top.
    /// </summary>
    protected override int DefaultValue => 90;
    public override int Minimum => 1;
}

[SingleInstance]
public class AllProfilesLicenseUserTypeLastUpdateTime: DateTimeSetting<ISystemSettingsStore>
{
    public AllProfilesLicenseUserTypeLastUpdateTime(ISystemSettingsStore store) : base(store) { }

    /// <summary>
    /// Serialize lets the base class turn the date into a string and then encrypts it. Deserialize
    /// reverses this: it decrypts first and then lets the base class parse. Both must keep this
    /// order and use the same EncryptionSettingsProvider.KeyProvider for a value to round-trip.
    /// </summary>
    protected override string Serialize(DateTime value) => base.Serialize(value).Encrypt(EncryptionSettingsProvider.KeyProvider);
    protected override DateTime Deserialize(string serializedValue) => base.Deserialize(serializedValue.Decrypt(EncryptionSettingsProvider.KeyProvider));

    public override string Key => "AllProfilesLicenseUserTypeLastUpdateTime";
}

[SingleInstance]
public class LicenseReportAgeDays : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public LicenseReportAgeDays(ISystemSettingsStore store) : base(store) { }

    public override string Key => "LicenseReportAgeDays";
    public string Category => CoreSettingsText.cLicensing;
    public string Caption => CoreSettingsText.pLicenseReportAgeDays;
    public string Description => CoreSettingsText.pLicenseReportAgeDays_Desc;

    public override bool IsDebugSetting => true;

    /// <summary>
    /// Default and Maximum are both 730 and Minimum is 0, so the declared range is 0 to 730 with
    /// the default at the upper end.
    /// </summary>
    protected override int DefaultValue => 730;
    public override int Minimum => 0;
    public override int Maximum => 730;
}

[SingleInstance]
public class LicenseTypeOverrideSetting : EnumSetting<ISystemSettingsStore, LicenseTypeOverride>, IVisibleSystemSetting
{
    public LicenseTypeOverrideSetting(ISystemSettingsStore store) : base(store)
    {
    }

    public override string Key => "LicenseTypeOverride";
    public string Category => CoreSettingsText.cLicensing;
    public string Caption => CoreSettingsText.LicenseTypeOverride;
    public string Description => CoreSettingsText.LicenseTypeOverride_Desc;

    public override bool IsDebugSetting => true;

    protected override LicenseTypeOverride DefaultValue => LicenseTypeOverride.None;
}
[SingleInstance]
public class ProvisionedAzureWarehouseSizeBufferGB : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public ProvisionedAzureWarehouseSizeBufferGB(ISystemSettingsStore store) : base(store)
    {
    }

    public override string Key => "ProvisionedAzureWarehouseSizeBufferGB";
    public string Category => CoreSettingsText.cLicensing;
    /// <summary>
    /// Caption and description repeat the same literal text instead of using resource strings.
    /// </summary>
    public string Caption => "Provisioned Azure Warehouse Size Buffer (GB)";
    public string Description => "Provisioned Azure Warehouse Size Buffer (GB)";

    public override bool IsDebugSetting => true;

    /// <summary>
    /// The default of 5 lies within the declared range of 1 to 10.
    /// </summary>
    protected override int DefaultValue => 5;
    public override int Minimum => 1;
    public override int Maximum => 10;
}
