/*
 * Builds a DataSourceAlter from a read-only model, a published model version provider, the
 * warehouse connection info, ModelSecurity and two sets of processing timestamps: last processed
 * per cube, and accumulated updates.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.AnalyticEngine.AnalysisServices.Processing;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Security;
using ObmeDor.Ssas.Common;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    public interface IDataSourceAlterGenerator
    {
        DataSourceAlter Generate(IReadOnlyModel model, IPublishedModelVersionProvider modelVersionProvider,
            IWarehouseConnectionInfo warehouseConnectionInfo, ModelSecurity security, CubeLastProcessedTimestamps cubeLastProcessedTimestamps, 
            AccumulatedUpdatedTimestamps updatedTimestamps);

        /// <summary>
        /// Takes the same inputs plus an explicit databaseId. Generate, by contrast, leaves the
        /// choice of database to the implementation.
        /// </summary>
        DataSourceAlter GenerateWithId(string databaseId, IReadOnlyModel model, IPublishedModelVersionProvider modelVersionProvider,
            IWarehouseConnectionInfo warehouseConnectionInfo, ModelSecurity security, CubeLastProcessedTimestamps cubeLastProcessedTimestamps, 
            AccumulatedUpdatedTimestamps updatedTimestamps);
    }
}
