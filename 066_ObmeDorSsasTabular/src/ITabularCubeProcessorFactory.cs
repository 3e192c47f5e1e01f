using System.Collections.Generic;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Security;
using ObmeDor.Ssas.Common;

namespace ObmeDor.Ssas.Tabular
{
    /// <summary>
    /// Makes the tabular cube processor of one publish or process run (068's configured cube processor factories).
    /// </summary>
    public interface ITabularCubeProcessorFactory
    {
        ICubeProcessor CreateProcessor(IReadOnlyList<IPipeline> pipelines, ModelSecurity security,
            IWarehouseConnectionInfo warehouseConnectionInfo, IAnalysisServicesServerConnectionInfo cubeConnectionInfo);
    }
}
