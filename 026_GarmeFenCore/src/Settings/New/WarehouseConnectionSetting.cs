/*
 * Two organisation-level, secure JSON settings, each holding provisioned warehouse connection
 * details for one kind of database target.
 */
namespace GarmeFen.Core.Settings.New;

[InstancePerDependency]
public class ProvisionedAzureSqlWarehouseConnectionInfoSetting : JsonSetting<IOrgSettingsStore, ProvisionedAzureSqlWarehouseConnectionInfo>
{
    public ProvisionedAzureSqlWarehouseConnectionInfoSetting(IOrgSettingsStore store) : base(store) { }

    public override string Key => "ProvisionedAzureSqlWarehouseConnectionInfo";
    
    public override bool IsSecureSetting => true;
}

[InstancePerDependency]
public class ProvisionedMsSqlServerWarehouseConnectionInfoSetting : JsonSetting<IOrgSettingsStore, ProvisionedWarehouseConnectionInfo>
{
    public ProvisionedMsSqlServerWarehouseConnectionInfoSetting(IOrgSettingsStore store) : base(store) { }

    /// <summary>
    /// The stored key says SqlServer while the class says MsSqlServer. The value type is the
    /// general ProvisionedWarehouseConnectionInfo, not the Azure-specific type used above.
    /// </summary>
    public override string Key => "ProvisionedSqlServerWarehouseConnectionInfo";
    
    public override bool IsSecureSetting => true;
}
