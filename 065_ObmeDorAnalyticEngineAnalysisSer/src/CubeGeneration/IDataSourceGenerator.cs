/*
 * Builds the CubeModel DataSource from an IReadOnlyDatabaseOwner rather than a full model, plus
 * the version, connection, security and timestamp inputs.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.AnalyticEngine.AnalysisServices.Processing;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Security;
using ObmeDor.Ssas.Common;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    using DataSource = ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.DataSource;

    internal interface IDataSourceGenerator
    {
        DataSource Generate(IReadOnlyDatabaseOwner databaseOwner, IPublishedModelVersionProvider modelVersionProvider,
            IWarehouseConnectionInfo warehouseConnectionInfo, ModelSecurity security, CubeLastProcessedTimestamps cubeLastProcessedTimestamps,
            AccumulatedUpdatedTimestamps updatedTimestamps);
    }
}
