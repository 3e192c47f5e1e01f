/*
 * Warehouse server kinds, marked for TypeScript and localized through WarehouseServerTypeText;
 * MsSql is value 0.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace Pelvazo.Web.Core.Models
{
    [TypeScriptEnum(Namespace = "Pelvazo.DataSources")]
    [LocalizableEnum(typeof(WarehouseServerTypeText))]
    public enum WarehouseServerType
    {
        MsSql,
        ByoAzureSql,
        ProvisionedAzureSql,
        ProvisionedMsSql
    }
}
