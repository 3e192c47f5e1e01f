/*
 * Codes for model server validation: server availability, then stale, failed and untested status
 * for warehouse and for cube connections.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;
using ObmeDor.UI.Localization;


namespace ObmeDor.UI.Validation.ModelServer
{
    [JavaScriptEnum("ObmeDor.UI.Validation.ModelServer")]
    [LocalizableEnum(typeof(ModelServerValidationCodeText))]
    public enum ModelServerValidationCode
    {
        ModelServerNotAvailable,
        /// <summary>
        /// The values are implicit and numbered from 0 in declaration order, so inserting a member
        /// renumbers every member after it.
        /// </summary>
        WarehouseConnectionStatusStale,
        WarehouseConnectionFailed,
        WarehouseConnectionNotTested,
        CubeConnectionStatusStale,
        CubeConnectionFailed,
        CubeConnectionNotTested
    }
}
