/*
 * Creates an ICubeProcessor from the pipelines, the model security, the warehouse and cube
 * connection info, and the cube configuration. The return type is the general cube processor
 * interface, not one specific to Analysis Services.
 */
using System.Collections.Generic;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Security;
using ObmeDor.Ssas.Common;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public interface IAnalysisServicesCubeProcessorFactory
    {
        ICubeProcessor CreateProcessor(
            IReadOnlyList<IPipeline> pipelines,
            ModelSecurity security,
            IWarehouseConnectionInfo warehouseConnectionInfo,
            IAnalysisServicesServerConnectionInfo cubeConnectionInfo,
            ICubeConfiguration cubeConfiguration);
    }
}
