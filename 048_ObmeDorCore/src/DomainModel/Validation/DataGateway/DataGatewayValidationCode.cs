/*
 * Data gateway validation codes with implicit values: DataGatewayMissing is 0,
 * DataGatewayIncompatible 1 and DataGatewayNotConnected 2.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace ObmeDor.Core.DomainModel.Validation.DataGateway
{
    [LocalizableEnum(typeof(DataGatewayValidationCodeText))]
    [JavaScriptEnum("ObmeDor.Core.DomainModel.Validation.DataGateway")]
    public enum DataGatewayValidationCode
    {
        DataGatewayMissing,
        DataGatewayIncompatible,
        DataGatewayNotConnected
    }
}
