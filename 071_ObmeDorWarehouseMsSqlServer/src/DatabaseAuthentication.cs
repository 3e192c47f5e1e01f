/*
 * Names three database authentication modes with fixed numeric values, exposed as a localizable
 * TypeScript enum.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace ObmeDor.Warehouse.MsSqlServer
{
    [LocalizableEnum(typeof(DatabaseAuthenticationText))]
    [TypeScriptEnum("ObmeDor.Warehouse")]
    public enum DatabaseAuthentication
    {
        Service = 0,
        Sql = 1,
        Windows = 2
    }
}
