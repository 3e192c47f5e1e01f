/*
 * Produces the full Database from the same parameter list that IDatabaseAlterGenerator uses,
 * including the cube server Version and the cube configuration. Because the lists are identical,
 * one set of inputs can feed all three database generators.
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
    internal interface IDatabaseGenerator
    {
        Database Generate(IReadOnlyModel model, IPublishedModelVersionProvider modelVersionProvider, ModelSecurity security,
            Version cubeServerVersion, CubeLastProcessedTimestamps cubeLastProcessedTimestamps, 
            AccumulatedUpdatedTimestamps updatedTimestamps, ICubeConfiguration cubeConfiguration, IWarehouseConnectionInfo warehouseConnectionInfo);
    }
}
