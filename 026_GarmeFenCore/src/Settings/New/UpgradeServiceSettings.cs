/*
 * Three system settings for an upgrade service: its URL with a local default, a secure shared key,
 * and a flag that reads true only for the current build.
 */
namespace GarmeFen.Core.Settings.New;

[SingleInstance]
public class UpgradeServiceUrl : StringSetting<ISystemSettingsStore>
{
    public UpgradeServiceUrl(ISystemSettingsStore store) : base(store) { }

    public override string Key => "UpgradeServiceUrl";
    protected override string DefaultValue => "http://localhost:2322";
}

[SingleInstance]
public class UpgradeServiceSharedKey : StringSetting<ISystemSettingsStore>
{
    public UpgradeServiceSharedKey(ISystemSettingsStore store) : base(store) { }

    public override string Key => "UpgradeServiceSharedKey";
    public override bool IsSecureSetting => true;
}

[GetUncached]
[SingleInstance]
public class UpgradeToCurrentVersionHasBeenTriggered : SettingBase<ISystemSettingsStore, bool>
{
    public UpgradeToCurrentVersionHasBeenTriggered(ISystemSettingsStore store) : base(store) { }

    public override string Key => "TriggeredUpgradeVersion";

    /// <summary>
    /// True stores the current build version as text, and false stores an empty string.
    /// </summary>
    protected override string Serialize(bool value)
    {
        return value ? ProductInformation.Current.BuildVersionNumber.ToString() : string.Empty;
    }

    /// <summary>
    /// Reads true only when the stored text equals the current build's version. For example, a
    /// value stored as "1234" reads false once the build becomes 1235, and an empty value reads
    /// false.
    /// </summary>
    protected override bool Deserialize(string serializedValue)
    {
        return serializedValue == ProductInformation.Current.BuildVersionNumber.ToString();
    }
}
