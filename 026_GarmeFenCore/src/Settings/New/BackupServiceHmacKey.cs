namespace GarmeFen.Core.Settings.New;

/// <summary>
/// Shared secret with which the backup service signs the bearer tokens it sends to the modeller's
/// backup routes (068 BackupServiceTokenValidator). No value ships: until one is stored every
/// token is rejected.
/// </summary>
[SingleInstance]
public class BackupServiceHmacKey : StringSetting<ISystemSettingsStore>
{
    public BackupServiceHmacKey(ISystemSettingsStore store) : base(store) { }

    public override string Key => "BackupServiceHmacKey";
    public override bool IsSecureSetting => true;
}
