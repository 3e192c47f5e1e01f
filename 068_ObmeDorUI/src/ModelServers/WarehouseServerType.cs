using Pelvazo.Attributes;
using Pelvazo.Localization;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.ModelServers
{
    /// <summary>
    /// Defines the types of data warehouses.
    /// </summary>
    [LocalizableEnum(typeof(ModelServerText))]
    [TypeScriptEnum("ObmeDor.UI.ModelServer")]
    public enum WarehouseServerType
    {
        /// <summary>
        /// The members are exported to TypeScript and localized by name, so renaming one affects
        /// both.
        /// </summary>
        OnPremSql,
        ByoAzureSql,
        ProvisionedAzureSql,
        ProvisionedMsSql
    }
}
