/*
 * Produces a DataSourceObjectDefinition from the same model, version provider, warehouse
 * connection, security and timestamp inputs that IDataSourceAlterGenerator.Generate takes, but
 * returns an object definition instead of an alter.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.AnalyticEngine.AnalysisServices.Processing;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Security;
using ObmeDor.Ssas.Common;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    internal interface IDataSourceObjectDefinitionGenerator
    {
        DataSourceObjectDefinition Generate(IReadOnlyModel model, IPublishedModelVersionProvider modelVersionProvider,
            IWarehouseConnectionInfo warehouseConnectionInfo, ModelSecurity security, CubeLastProcessedTimestamps cubeLastProcessedTimestamps, 
            AccumulatedUpdatedTimestamps updatedTimestamps);
    }
}
