/*
 * Builds a DatabaseAlter from the read-only model, version provider and security, the cube
 * server's System.Version, both timestamp sets, the cube configuration and the warehouse
 * connection info. IDatabaseGenerator and IDatabaseObjectDefinitionGenerator take this exact
 * parameter list.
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
    public interface IDatabaseAlterGenerator
    {
        DatabaseAlter Generate(IReadOnlyModel model, IPublishedModelVersionProvider modelVersionProvider,
            ModelSecurity security, Version cubeServerVersion, CubeLastProcessedTimestamps cubeLastProcessedTimestamps, 
            AccumulatedUpdatedTimestamps updatedTimestamps, ICubeConfiguration cubeConfiguration, IWarehouseConnectionInfo warehouseConnectionInfo);
    }
}
