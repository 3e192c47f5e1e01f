/*
 * Declares two version checks whose nullable bool results allow a third answer, null.
 */
using System.Diagnostics.CodeAnalysis;
using ObmeDor.Core.DataGateways;

namespace ObmeDor.UI.DataGateways;

public interface IDataGatewayVersionStatusChecker
{
    bool? IsCompatible(IDataGateway gateway);
    bool? CanVersionConnect(IDataGateway gateway);
}
