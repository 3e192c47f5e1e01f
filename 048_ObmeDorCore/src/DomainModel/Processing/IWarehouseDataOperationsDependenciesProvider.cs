using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Core.DomainModel.Processing
{
    /// <summary>
    /// Given a list of data operations (i.e. load warehouse steps), tracks down all dependencies of those operations, including
    /// data scripts including all upstream dependees
    /// </summary>
    public interface IWarehouseDataOperationsDependenciesProvider
    {
        /// <summary>
        /// The result contains the root nodes together with all of their dependencies.
        /// </summary>
        IWarehouseOperationNodes GetAllDependencyNodes(IWarehouseOperationNodes rootNodes);
    }
}
