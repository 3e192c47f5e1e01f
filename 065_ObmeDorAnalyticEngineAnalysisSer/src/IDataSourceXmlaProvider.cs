/*
 * Produces the data source XMLA for a given database id. It is built from the model, the published
 * model version provider, the warehouse connection info and the model security. It also uses both
 * the cube's last-processed timestamps and the accumulated updated timestamps.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.Processing;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Security;
using ObmeDor.Ssas.Common;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public interface IDataSourceXmlaProvider
    {
        string GetDataSourceXmlaWithId(
                    string databaseId,
                    IReadOnlyModel model,
                    IPublishedModelVersionProvider modelVersionProvider,
                    IWarehouseConnectionInfo warehouseConnectionInfo,
                    ModelSecurity security,
                    CubeLastProcessedTimestamps cubeLastProcessedTimestamps,
                    AccumulatedUpdatedTimestamps updatedTimestamps);
    }
}
