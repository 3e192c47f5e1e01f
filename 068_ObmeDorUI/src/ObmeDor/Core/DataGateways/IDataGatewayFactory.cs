/*
 * Creates a new concrete data gateway from a name.
 */
namespace ObmeDor.Core.DataGateways {
    public interface IDataGatewayFactory {
        DataGateway Create(string name);
    }
}
