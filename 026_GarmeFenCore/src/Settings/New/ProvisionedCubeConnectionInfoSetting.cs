/*
 * Organisation-level, secure JSON setting that holds provisioned cube connection details as a
 * ProvisionedCubeConnectionInfo.
 */
namespace GarmeFen.Core.Settings.New;

[InstancePerDependency]
public class ProvisionedCubeConnectionInfoSetting : JsonSetting<IOrgSettingsStore, ProvisionedCubeConnectionInfo>
{
    /// <summary>
    /// Exposed statically so that other code can name this key without resolving the setting.
    /// </summary>
    public static readonly string ProvisionedCubeConnectionInfoKey = "ProvisionedCubeConnectionInfo";
    
    public ProvisionedCubeConnectionInfoSetting(IOrgSettingsStore store) : base(store) { }

    public override string Key => ProvisionedCubeConnectionInfoKey;
    
    public override bool IsSecureSetting => true;
}
