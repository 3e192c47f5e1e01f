/*
 * Returns a DatabaseObjectDefinition from the model, version provider, security, server Version,
 * last-processed and accumulated timestamps, cube configuration and warehouse connection. The
 * order matches the Database and DatabaseAlter generators, so changing one signature means
 * checking the other two.
 */
using System;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.AnalyticEngine.AnalysisServices.Processing;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Security;
using ObmeDor.Ssas.Common;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    internal interface IDatabaseObjectDefinitionGenerator
    {
        DatabaseObjectDefinition Generate(IReadOnlyModel model, IPublishedModelVersionProvider modelVersionProvider, ModelSecurity security,
            Version cubeServerVersion, CubeLastProcessedTimestamps cubeLastProcessedTimestamps, 
            AccumulatedUpdatedTimestamps updatedTimestamps, ICubeConfiguration cubeConfiguration, IWarehouseConnectionInfo warehouseConnectionInfo);
    }
}
