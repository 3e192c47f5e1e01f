/*
 * Declares conversion from the persistence DataGateway to IDataGateway, and an in-place update
 * going the other way.
 */
using GarmeFen.Core.Persistence.Sql;
using ObmeDor.Core.DataGateways;
using DataGateway = GarmeFen.Core.Persistence.Sql.DataGateway;

namespace ObmeDor.UI.DataGateways;

public interface IDataGatewayConverter
{
    IDataGateway ToDomainModel(DataGateway sqlGateway);
    void UpdateSerializationModel(DataGateway sqlGateway, IDataGateway gateway);
}
