/*
 * Lists validation failures for warehouse connection settings: an empty server, user name or
 * password. The values are localizable and exported as a JavaScript enum.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace ObmeDor.Warehouse.MsSqlServer.Validation
{
    [LocalizableEnum(typeof(MsSqlServerWarehouseValidationCodeText))]
    [JavaScriptEnum("ObmeDor.Warehouse.MsSqlServer.Validation")]
    public enum MsSqlServerWarehouseValidationCode
    {
        ServerIsEmpty,
        UserNameIsEmpty,
        PasswordIsEmpty
    }
}
