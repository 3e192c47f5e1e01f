/*
 * Declares how DataGatewayMsiInfo is derived from a gateway and a NuGet SemanticVersion.
 */
using NuGet;

namespace ObmeDor.UI.DataGateways;

public interface IDataGatewayMsiInfoGenerator
{
    DataGatewayMsiInfo DeriveFromGateway(SanitizedDataGateway dataGateway, SemanticVersion gatewayVersion);
}
